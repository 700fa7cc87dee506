// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using NailsFramework.Persistence;
using NHibernate;

namespace NailsFramework.UnitOfWork
{
    /// <summary>One session (and transaction) of the data mapper, bound to the running thread while the work runs:
    /// committed at its end, rolled back on an exception or after a Cancel.</summary>
    public class ConnectionBoundUnitOfWork
    {
        [ThreadStatic]
        private static ConnectionBoundUnitOfWork current;

        internal static IDataMapper DataMapper = new NullDataMapper();
        internal static bool Transactional = true;

        private readonly ISession session;
        private readonly ITransaction transaction;
        private bool cancelled;

        private ConnectionBoundUnitOfWork()
        {
            session = DataMapper.OpenSession();
            if (Transactional)
                transaction = session.BeginTransaction();
        }

        public static ISession CurrentSession
        {
            get
            {
                if (current == null)
                    throw new InvalidOperationException("There is no unit of work running");
                return current.session;
            }
        }

        /// <summary>Runs the work in the running unit of work, or in a new one that ends with it.</summary>
        public static void Run(Action work)
        {
            if (current != null)
            {
                work();
                return;
            }

            current = new ConnectionBoundUnitOfWork();
            try
            {
                work();
                current.End();
            }
            catch
            {
                current.Rollback();
                throw;
            }
            finally
            {
                current.session.Dispose();
                current = null;
            }
        }

        internal static void CancelCurrent()
        {
            if (current != null)
            {
                current.cancelled = true;
                current.session.FlushMode = FlushMode.Manual;
            }
        }

        private void End()
        {
            if (cancelled)
            {
                Rollback();
                return;
            }

            session.Flush();
            if (transaction != null)
                transaction.Commit();
        }

        private void Rollback()
        {
            if (transaction != null && transaction.IsActive)
                transaction.Rollback();
        }
    }

    /// <summary>Gives the code a hold on the running unit of work.</summary>
    public class CurrentUnitOfWork
    {
        public void Cancel()
        {
            ConnectionBoundUnitOfWork.CancelCurrent();
        }
    }
}
