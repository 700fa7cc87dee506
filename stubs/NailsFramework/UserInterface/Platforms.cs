// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System.Web.Mvc;

namespace NailsFramework.UserInterface
{
    public interface IUIPlatform
    {
    }

    public class NullUIPlatform : IUIPlatform
    {
    }

    /// <summary>ASP.NET MVC: Nails' controllers (NailsController), each request in one unit of work.</summary>
    public class Mvc : IUIPlatform
    {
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
