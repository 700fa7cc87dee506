/*
 * Runs a web controller action inside the test process, with no web server. The constructor
 * applies the site's Nails configuration and replaces MVC's global route, value-provider and
 * view-engine settings. Request then builds a fake HttpContext around a signed-in user, resolves
 * the controller by name and executes it. The fake response and the recording view both write into
 * one Response object, which Request returns. Request reads the first registered route, so a
 * WebSite must be constructed before Request is called.
 */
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
            MvcApplication.ConfigureNails();
            // The route table is process-wide; mapping only when it is empty lets several WebSite
            // instances be created without adding a second route named Default, which the route
            // collection would reject.
            if (RouteTable.Routes.Count == 0)
                RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            ModelMetadataProviders.Current = new InterfaceCrawlerMetadataProvider();
            // The factory list is rebuilt so values come only from the posted form, a JSON body
            // and the route data, in that order; MVC asks the providers in list order and takes
            // the first that has a value.
            ValueProviderFactories.Factories.Clear();
            ValueProviderFactories.Factories.Add(new FormValues());
            ValueProviderFactories.Factories.Add(new JsonValueProviderFactory());
            ValueProviderFactories.Factories.Add(new RouteDataValueProviderFactory());
            // With only the recording engine, every view result finds a view, and rendering stores
            // its name and model in the Response instead of producing HTML.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new RecordingViewEngine());
        }

        /// <summary>Sends a request as the signed-in user: GET when form and json are null, else POST with the form's
        /// fields, or (as the knockout pages do) the JSON of the model by Ajax.</summary>
        public static Response Request(string userName, string controller, string action, object id = null, IDictionary<string, string> form = null, string json = null)
        {
            var context = new Context(userName, form, json);
            var routeData = new RouteData(RouteTable.Routes[0], new MvcRouteHandler());
            routeData.Values["controller"] = controller;
            routeData.Values["action"] = action;
            if (id != null)
                routeData.Values["id"] = id.ToString();
            var requestContext = new RequestContext(context, routeData);
            // The controller class is looked up by name in the web assembly; with throwOnError
            // set, an unknown name throws instead of yielding null, and Activator needs a public
            // parameterless constructor.
            var instance = (IController)Activator.CreateInstance(typeof(MvcApplication).Assembly.GetType("RENTELIO.Web.Controllers." + controller + "Controller", true));
            instance.Execute(requestContext);
            // Result holds whatever the fake response and the recording view wrote during Execute.
            return context.Result;
        }

        public class Response
        {
            /// <summary>
            /// Stays 200 unless the action sets a status code or redirects, which sets 302.
            /// </summary>
            public int StatusCode = 200;
            public string RedirectLocation, ViewName, Output;
            public object Model;
            public ModelStateDictionary ModelState;

            /// <summary>
            /// A direct cast, so asking for the wrong type throws InvalidCastException.
            /// </summary>
            public T ModelAs<T>() { return (T)Model; }
        }

        /// <summary>
        /// One instance per request: it creates the Response that the fake response and the
        /// recording view both fill, plus a fresh Items table; Session is always null.
        /// </summary>
        private class Context : HttpContextBase
        {
            private readonly FakeRequest request;
            private readonly ResponseBase response;
            private readonly Hashtable items = new Hashtable();

            public Context(string userName, IDictionary<string, string> form, string json)
            {
                Result = new Response();
                request = new FakeRequest(form, json);
                response = new ResponseBase(Result);
                User = new SignedIn(userName);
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

            private readonly string json;

            public FakeRequest(IDictionary<string, string> form, string json)
            {
                this.json = json;
                // Any form or JSON body makes the request a POST; with neither it is a GET.
                method = form == null && json == null ? "GET" : "POST";
                if (form != null)
                    foreach (var field in form)
                        this.form[field.Key] = field.Value;
                // The header makes MVC treat a JSON request as Ajax; it is visible through Headers
                // and through the indexer, which looks in the form first.
                if (json != null)
                    headers["X-Requested-With"] = "XMLHttpRequest";
            }

            public override string HttpMethod { get { return method; } }
            public override NameValueCollection Form { get { return form; } }
            /// <summary>
            /// Query string, server variables and cookies are always empty, with a new collection
            /// made on each read.
            /// </summary>
            public override NameValueCollection QueryString { get { return new NameValueCollection(); } }
            public override NameValueCollection Headers { get { return headers; } }
            public override NameValueCollection ServerVariables { get { return new NameValueCollection(); } }
            public override HttpCookieCollection Cookies { get { return new HttpCookieCollection(); } }
            public override HttpFileCollectionBase Files { get { return null; } }
            public override string this[string key] { get { return form[key] ?? headers[key]; } }
            public override string ApplicationPath { get { return "/"; } }
            public override string AppRelativeCurrentExecutionFilePath { get { return "~/"; } }
            public override string PathInfo { get { return string.Empty; } }
            public override string Path { get { return "/"; } }
            public override void ValidateInput() { }
            public override Uri Url { get { return new Uri("http://127.0.0.1/"); } }
            public override bool IsLocal { get { return true; } }
            public override bool IsAuthenticated { get { return true; } }
            /// <summary>
            /// A new stream over the JSON text is made on every read, so a reader always starts at
            /// the beginning; with no JSON the stream is empty.
            /// </summary>
            public override Stream InputStream { get { return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json ?? string.Empty)); } }
            /// <summary>
            /// The JSON content type is what lets JsonValueProviderFactory parse the body;
            /// assignments are ignored.
            /// </summary>
            public override string ContentType { get { return json != null ? "application/json" : "application/x-www-form-urlencoded"; } set { } }
            public override HttpBrowserCapabilitiesBase Browser { get { return null; } }
            public override NameValueCollection Params { get { return form; } }
        }

        private class ResponseBase : HttpResponseBase
        {
            private readonly Response result;
            private readonly StringWriter output = new StringWriter();

            public ResponseBase(Response result) { this.result = result; }

            /// <summary>
            /// Status code and redirect location are written straight into the Response returned by
            /// Request.
            /// </summary>
            public override int StatusCode { get { return result.StatusCode; } set { result.StatusCode = value; } }
            public override string StatusDescription { get; set; }
            public override string ContentType { get; set; }
            public override System.Text.Encoding ContentEncoding { get; set; }
            public override string RedirectLocation { get { return result.RedirectLocation; } set { result.RedirectLocation = value; } }
            public override TextWriter Output { get { return output; } }
            /// <summary>
            /// Each read gives a new policy whose two overridden methods do nothing, so caching
            /// settings from filters are discarded.
            /// </summary>
            public override HttpCachePolicyBase Cache { get { return new CachePolicy(); } }
            public override bool TrySkipIisCustomErrors { get; set; }
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
            /// <summary>
            /// A redirect only records status 302 and the target; endResponse is ignored.
            /// </summary>
            public override void Redirect(string url, bool endResponse) { result.StatusCode = 302; result.RedirectLocation = url; }
            public override void Redirect(string url) { Redirect(url, true); }
            /// <summary>
            /// Output holds the whole text written so far, refreshed after each write; header,
            /// clear and end calls below do nothing.
            /// </summary>
            public override void Write(string s) { output.Write(s); result.Output = output.ToString(); }
            public override void AppendHeader(string name, string value) { }
            public override void AddHeader(string name, string value) { }
            public override void Clear() { }
            public override void ClearContent() { }
            public override void End() { }
        }

        /// <summary>The signed-in user, whose roles the site's RoleProvider decides (as Mono's RolePrincipal asks it).</summary>
        private class SignedIn : IPrincipal
        {
            /// <summary>
            /// GenericIdentity reports itself authenticated only for a non-empty name, and a null
            /// name throws.
            /// </summary>
            public SignedIn(string userName) { Identity = new GenericIdentity(userName, "Basic"); }

            public IIdentity Identity { get; private set; }

            public bool IsInRole(string role) { return new RoleProvider().IsUserInRole(Identity.Name, role); }
        }

        private class FormValues : ValueProviderFactory
        {
            public override IValueProvider GetValueProvider(ControllerContext controllerContext)
            {
                // Posted form fields are converted with the current culture, so numbers and dates
                // are parsed as that culture writes them.
                return new NameValueCollectionValueProvider(controllerContext.HttpContext.Request.Form, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        private class CachePolicy : HttpCachePolicyBase
        {
            public override void SetProxyMaxAge(TimeSpan delta) { }
            public override void AddValidationCallback(HttpCacheValidateHandler handler, object data) { }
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
                // The cast holds only for requests built by Request, whose Context carries the
                // Response.
                var result = ((Context)viewContext.HttpContext).Result;
                // Nothing is written to the writer, so rendering leaves Output unchanged; if more
                // than one view renders, the last one's name and model remain.
                result.ViewName = name;
                result.Model = viewContext.ViewData.Model;
                result.ModelState = viewContext.ViewData.ModelState;
            }
        }
    }
}
