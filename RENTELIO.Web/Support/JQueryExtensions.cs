/*
 * Exposes the current UI culture's date format and decimal separator as raw HTML strings for
 * scripts, converting .NET short date pattern parts into jQuery-style date format codes.
 */
namespace RENTELIO.Web.Support {
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using System.Web.Mvc;

	public static class JQueryExtensions {

		/// <summary>
		/// Maps .NET pattern tokens to jQuery codes: in jQuery a single y is a two-digit year and
		/// yy a four-digit one, while M and MM there are month names.
		/// </summary>
		private static readonly Dictionary<string, string> NetToJQueryDatePartFormattersConversions;

		static JQueryExtensions() {
			NetToJQueryDatePartFormattersConversions = new Dictionary<string, string>();
			NetToJQueryDatePartFormattersConversions.Add("d", "d");
			NetToJQueryDatePartFormattersConversions.Add("dd", "dd");
			NetToJQueryDatePartFormattersConversions.Add("ddd", "D");
			NetToJQueryDatePartFormattersConversions.Add("dddd", "DD");
			NetToJQueryDatePartFormattersConversions.Add("M", "m");
			NetToJQueryDatePartFormattersConversions.Add("MM", "mm");
			NetToJQueryDatePartFormattersConversions.Add("MMM", "M");
			NetToJQueryDatePartFormattersConversions.Add("MMMM", "MM");
			NetToJQueryDatePartFormattersConversions.Add("y", "y");
			NetToJQueryDatePartFormattersConversions.Add("yy", "y");
			NetToJQueryDatePartFormattersConversions.Add("yyy", "yy");
			NetToJQueryDatePartFormattersConversions.Add("yyyy", "yy");
		}

		public static IHtmlString GetCurrentDateFormat(this HtmlHelper html) {
			// Only the first character of the culture's date separator is used to split the
			// pattern.
			char separator = CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator[0];
			string[] dateParts = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Split(separator);
			StringBuilder format = new StringBuilder();
			// For a pattern such as M/d/yyyy this builds m/d/yy/, and the trailing separator is
			// then dropped to give m/d/yy; parts missing from the table are skipped along with
			// their separator.
			foreach (string datePart in dateParts) {
				if (NetToJQueryDatePartFormattersConversions.ContainsKey(datePart)) {
					format.Append(NetToJQueryDatePartFormattersConversions[datePart]);
					format.Append(separator);
				}
			}
			format.Remove(format.Length - 1, 1);
			return html.Raw(format.ToString());
		}

		public static IHtmlString GetCurrentDecimalSeparator(this HtmlHelper html) {
			return html.Raw(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);
		}
	}
}
