// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System.Web.Mvc;

namespace NailsFramework.UserInterface
{
    public interface IUIPlatform
    {
        void Initialize();
    }

    public class NullUIPlatform : IUIPlatform
    {
        public void Initialize()
        {
        }
    }

    /// <summary>ASP.NET MVC: Nails' controllers, and the unit of work of each request.</summary>
    public class Mvc : IUIPlatform
    {
        public void Initialize()
        {
        }
    }

    /// <summary>A controller whose [Inject] properties are set and whose request runs in one unit of work.</summary>
    public abstract class NailsController : Controller
    {
        protected override void ExecuteCore()
        {
            Nails.ObjectFactory.Inject(this);
            UnitOfWork.ConnectionBoundUnitOfWork.Run(base.ExecuteCore);
        }

        /// <summary>An exception that a filter handles still discards the request's changes.</summary>
        protected override void OnException(ExceptionContext filterContext)
        {
            UnitOfWork.ConnectionBoundUnitOfWork.CancelCurrent();
            base.OnException(filterContext);
        }
    }
}
