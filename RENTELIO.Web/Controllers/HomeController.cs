/*
 * Serves five pages that have no model: each action returns the view named after itself, and
 * HandleError lets MVC show its error view for unhandled exceptions.
 */
using System;
using System.Web;
using System.Web.Mvc;
using RENTELIO.Web.Support;
using NailsFramework.UserInterface;

namespace RENTELIO.Web.Controllers
{
    [HandleError]
    public class HomeController : NailsController
    {
        public ViewResult Index()
        {
            return View();
        }

        public ViewResult Development()
        {
            return View();
        }

        public ViewResult Operations()
        {
            return View();
        }

        public ViewResult Infrastructure()
        {
            return View();
        }

        public ViewResult Audit()
        {
            return View();
        }
    }
}
