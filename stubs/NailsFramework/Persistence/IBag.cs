// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NailsFramework.UnitOfWork;
using NHibernate.Linq;

namespace NailsFramework.Persistence
{
    /// <summary>The entities of one type, queried and stored through the current unit of work.</summary>
    public interface IBag<T> : IQueryable<T> where T : class
    {
        T GetById(int id);

        T GetById(int? id);

        void Put(T entity);
    }

    public class Bag<T> : IBag<T> where T : class
    {
        private IQueryable<T> Query
        {
            get { return ConnectionBoundUnitOfWork.CurrentSession.Query<T>(); }
        }

        public T GetById(int id)
        {
            return ConnectionBoundUnitOfWork.CurrentSession.Get<T>(id);
        }

        public T GetById(int? id)
        {
            return id.HasValue ? GetById(id.Value) : null;
        }

        public void Put(T entity)
        {
            ConnectionBoundUnitOfWork.CurrentSession.SaveOrUpdate(entity);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return Query.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return Query.Provider; }
        }
    }
}
