using System.Configuration;
using System.Web.Mvc;
using System.Web.Routing;
using NailsFramework;
using RENTELIO.Web.Support;
using RENTELIO.Web.Support.Configuration;
using RENTELIO.Web.Support.TemplateContentEdition;

namespace RENTELIO.Web
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            // Runs first so the container and the data mapper exist before the rest of startup.
            ConfigureNails();

            // The ignore rule must come before the default route, or .axd requests would match
            // {controller}/{action}/{id}.
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });

            GlobalFilters.Filters.Add(new HandleErrorAttribute());
            ModelMetadataProviders.Current = new InterfaceCrawlerMetadataProvider();

            // If the section is missing, GetSection returns null and the next line throws, which
            // fails startup.
            var configuration = (ApplicationConfiguration)ConfigurationManager.GetSection(ApplicationConfiguration.SectionName);
            configuration.TemplateContentEdition.Configure(TemplateContentEditorRegistry.Instance);
        }

        public static void ConfigureNails()
        {
            Nails.Configure()
                .IoC.Container<NailsFramework.IoC.Unity>()
                .Persistence.DataMapper<NailsFramework.Persistence.NHibernate>(RENTELIO.Domain.Persistence.Configuration.Configure)
                .UserInterface.Platform<NailsFramework.UserInterface.Mvc>()
                .Logging.Logger<NailsFramework.Logging.Log4net>()
                .InspectAssemblyOf<RENTELIO.Domain.IEntity>()
                .InspectAssemblyOf<MvcApplication>()
                .Initialize();
        }
    }
}
