<%@ Application Inherits="RENTELIO.Web.MvcApplication" Language="C#" %>
