using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using NailsFramework;
using RENTELIO.Web;
using RENTELIO.Web.Support;

namespace RENTELIO.Tests
{
    /// <summary>The web site as its start (Global.asax) wires it, on the tests' database: requests go through the MVC
    /// pipeline (routing data, authorization through the site's RoleProvider, model binding, the controller's unit of
    /// work); views are not rendered but recorded (name and model).</summary>
    public class WebSite
    {
        public WebSite()
        {
            Nails.Configure()
                .IoC.Container<NailsFramework.IoC.Unity>()
                .Persistence.DataMapper<NailsFramework.Persistence.NHibernate>(RENTELIO.Domain.Persistence.Configuration.Configure)
                .UserInterface.Platform<NailsFramework.UserInterface.Mvc>()
                .Logging.Logger<NailsFramework.Logging.Log4net>()
                .InspectAssemblyOf<RENTELIO.Domain.IEntity>()
                .InspectAssemblyOf<MvcApplication>()
                .Initialize();
            if (RouteTable.Routes.Count == 0)
                RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            ModelMetadataProviders.Current = new InterfaceCrawlerMetadataProvider();
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new RecordingViewEngine());
        }

        /// <summary>Sends a request as the signed-in user: GET when form is null, else POST with the form's fields.</summary>
        public static Response Request(string userName, string controller, string action, object id = null, IDictionary<string, string> form = null, bool ajax = false)
        {
            var context = new Context(userName, form, ajax);
            var routeData = new RouteData(RouteTable.Routes[0], new MvcRouteHandler());
            routeData.Values["controller"] = controller;
            routeData.Values["action"] = action;
            if (id != null)
                routeData.Values["id"] = id.ToString();
            var requestContext = new RequestContext(context, routeData);
            var instance = (IController)ControllerBuilder.Current.GetControllerFactory().CreateController(requestContext, controller);
            instance.Execute(requestContext);
            return context.Result;
        }

        public class Response
        {
            public int StatusCode = 200;
            public string RedirectLocation, ViewName, Output;
            public object Model;
            public ModelStateDictionary ModelState;

            public T ModelAs<T>() { return (T)Model; }
        }

        private class Context : HttpContextBase
        {
            private readonly FakeRequest request;
            private readonly ResponseBase response;
            private readonly Hashtable items = new Hashtable();

            public Context(string userName, IDictionary<string, string> form, bool ajax)
            {
                Result = new Response();
                request = new FakeRequest(form, ajax);
                response = new ResponseBase(Result);
                var roles = userName == null ? new string[0] : new RoleProvider().GetRolesForUser(userName);
                User = new GenericPrincipal(new GenericIdentity(userName ?? string.Empty, "Basic"), roles);
            }

            public Response Result { get; private set; }
            public override HttpRequestBase Request { get { return request; } }
            public override HttpResponseBase Response { get { return response; } }
            public override IDictionary Items { get { return items; } }
            public override IPrincipal User { get; set; }
            public override HttpSessionStateBase Session { get { return null; } }
        }

        private class FakeRequest : HttpRequestBase
        {
            private readonly NameValueCollection form = new NameValueCollection();
            private readonly NameValueCollection headers = new NameValueCollection();
            private readonly string method;

            public FakeRequest(IDictionary<string, string> form, bool ajax)
            {
                method = form == null ? "GET" : "POST";
                if (form != null)
                    foreach (var field in form)
                        this.form[field.Key] = field.Value;
                if (ajax)
                    headers["X-Requested-With"] = "XMLHttpRequest";
            }

            public override string HttpMethod { get { return method; } }
            public override NameValueCollection Form { get { return form; } }
            public override NameValueCollection QueryString { get { return new NameValueCollection(); } }
            public override NameValueCollection Headers { get { return headers; } }
            public override NameValueCollection ServerVariables { get { return new NameValueCollection(); } }
            public override HttpCookieCollection Cookies { get { return new HttpCookieCollection(); } }
            public override HttpFileCollectionBase Files { get { return null; } }
            public override string this[string key] { get { return form[key] ?? headers[key]; } }
            public override string ApplicationPath { get { return "/"; } }
            public override string AppRelativeCurrentExecutionFilePath { get { return "~/"; } }
            public override string PathInfo { get { return string.Empty; } }
            public override Uri Url { get { return new Uri("http://127.0.0.1/"); } }
            public override bool IsLocal { get { return true; } }
            public override bool IsAuthenticated { get { return true; } }
            public override Stream InputStream { get { return new MemoryStream(); } }
            public override string ContentType { get { return method == "POST" ? "application/x-www-form-urlencoded" : null; } set { } }
            public override HttpBrowserCapabilitiesBase Browser { get { return null; } }
            public override NameValueCollection Params { get { return form; } }
        }

        private class ResponseBase : HttpResponseBase
        {
            private readonly Response result;
            private readonly StringWriter output = new StringWriter();

            public ResponseBase(Response result) { this.result = result; }

            public override int StatusCode { get { return result.StatusCode; } set { result.StatusCode = value; } }
            public override string StatusDescription { get; set; }
            public override string ContentType { get; set; }
            public override System.Text.Encoding ContentEncoding { get; set; }
            public override string RedirectLocation { get { return result.RedirectLocation; } set { result.RedirectLocation = value; } }
            public override TextWriter Output { get { return output; } }
            public override HttpCachePolicyBase Cache { get { return null; } }
            public override bool TrySkipIisCustomErrors { get; set; }
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
            public override void Redirect(string url, bool endResponse) { result.StatusCode = 302; result.RedirectLocation = url; }
            public override void Redirect(string url) { Redirect(url, true); }
            public override void Write(string s) { output.Write(s); result.Output = output.ToString(); }
            public override void AppendHeader(string name, string value) { }
            public override void AddHeader(string name, string value) { }
            public override void Clear() { }
            public override void ClearContent() { }
            public override void End() { }
        }

        private class RecordingViewEngine : IViewEngine
        {
            public ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
            {
                return new ViewEngineResult(new RecordingView(partialViewName), this);
            }

            public ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
            {
                return new ViewEngineResult(new RecordingView(viewName), this);
            }

            public void ReleaseView(ControllerContext controllerContext, IView view) { }
        }

        private class RecordingView : IView
        {
            private readonly string name;

            public RecordingView(string name) { this.name = name; }

            public void Render(ViewContext viewContext, TextWriter writer)
            {
                var result = ((Context)viewContext.HttpContext).Result;
                result.ViewName = name;
                result.Model = viewContext.ViewData.Model;
                result.ModelState = viewContext.ViewData.ModelState;
            }
        }
    }
}
