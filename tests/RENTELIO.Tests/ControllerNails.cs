using System;
using NailsFramework;
using NailsFramework.IoC;
using NailsFramework.Logging;
using NailsFramework.Persistence;
using NailsFramework.UnitOfWork;
using NailsFramework.UserInterface;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Controller;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.DeploymentInitiation;
using RENTELIO.Execution.Support.PackageRegistration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENTELIO.Tests
{
    /// <summary>Nails configured as RENTELIO.Execution.Controller.Service's Program configures it, on the tests' database.</summary>
    public class ControllerNails
    {
        /// <summary>
        /// The tests call these services outside InUnitOfWork and read the results in a later unit
        /// of work. UnitOfWorkBehavior therefore gives each call a unit of work of its own.
        /// </summary>
        public ControllerNails()
        {
            Nails.Configure().IoC.Container<NailsFramework.IoC.Unity>()
                .UnitOfWork.ConnectionBoundUnitOfWork(true)
                .Persistence.DataMapper<NailsFramework.Persistence.NHibernate>(RENTELIO.Domain.Persistence.Configuration.Configure)
                .UserInterface.Platform<NullUIPlatform>()
                .Logging.Logger<Log4net>()
                .InspectAssemblyOf<IComponent>()
                .InspectAssemblyOf<Controller>()
                .InspectAssemblyOf<IPackageRegistrator>()
                .Aspects.ApplyBehavior<UnitOfWorkBehavior>().ToInheritorsOf<IControllerService>()
                .Aspects.ApplyBehavior<UnitOfWorkBehavior>().ToInheritorsOf<IDeploymentInitiator>()
                .Aspects.ApplyBehavior<UnitOfWorkBehavior>().ToInheritorsOf<IPackageRegistrator>()
                .Initialize(true);
        }

        /// <summary>Runs the work in a unit of work of its own, committed at its end.</summary>
        public static void InUnitOfWork(Action work)
        {
            ConnectionBoundUnitOfWork.Run(work);
        }

        public static IBag<T> BagOf<T>() where T : class
        {
            // Resolved on each call, from the container Nails configured.
            return Nails.ObjectFactory.GetObject<IBag<T>>();
        }

        /// <summary>Stores the entity in the running unit of work and hands it back.</summary>
        public static T Put<T>(T entity) where T : class
        {
            BagOf<T>().Put(entity);
            return entity;
        }

        /// <summary>Reads in a unit of work of its own.</summary>
        public static T Read<T>(Func<T> read)
        {
            // The result is captured inside the work and returned after the commit. An exception
            // from read propagates, and no result is returned.
            var result = default(T);
            InUnitOfWork(() => result = read());
            return result;
        }

        /// <summary>Stores a user with the roles; hands back its user name.</summary>
        public static string UserWith(params UserRole[] roles)
        {
            // A unique user name lets every call add a new user, whatever users earlier tests left
            // behind.
            var user = new User("Someone", Unique("user"), "someone@example.com");
            foreach (var role in roles)
                user.AssignRole(role);
            InUnitOfWork(() => BagOf<User>().Put(user));
            return user.UserName;
        }

        public static string Unique(string name)
        {
            // Eight hex digits of a new GUID. Unique("cam") gives "cam-" plus eight characters,
            // twelve in all.
            return name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
