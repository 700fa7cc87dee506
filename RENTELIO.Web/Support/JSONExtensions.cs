/*
 * Serializes a view model to JSON for embedding in a page. Strings are HTML-escaped, and DateTime
 * values are written as short date strings in the current UI culture.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RENTELIO.Web.Support
{
    public static class JSONExtensions
    {
        public static MvcHtmlString JSON<TModel>(this HtmlHelper<TModel> html, TModel model)
        {
            // EscapeHtml writes characters such as <, > and quotes as escape sequences, so the
            // JSON can sit inside a script block without closing it early.
            return MvcHtmlString.Create(JsonConvert.SerializeObject(model, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml, Converters = { new ShortDateTimeConverter() } }));
        }
        
        private class ShortDateTimeConverter : DateTimeConverterBase
        {
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // The converter only writes dates; reading JSON back through it always fails.
                throw new NotSupportedException();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var date = (DateTime)value;
                // For example, under the en-US culture the short pattern is M/d/yyyy, so the time
                // of day is dropped.
                writer.WriteValue(date.ToString(CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern));
            }
        }
    }
}
