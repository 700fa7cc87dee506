namespace RENTELIO.Web.Support {
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using System.Web.Mvc;

	public static class JQueryExtensions {

		private static readonly Dictionary<string, string> NetToJQueryDatePartFormattersConvertions;

		static JQueryExtensions() {
			NetToJQueryDatePartFormattersConvertions = new Dictionary<string, string>();
			NetToJQueryDatePartFormattersConvertions.Add("d", "d");
			NetToJQueryDatePartFormattersConvertions.Add("dd", "dd");
			NetToJQueryDatePartFormattersConvertions.Add("ddd", "D");
			NetToJQueryDatePartFormattersConvertions.Add("dddd", "DD");
			NetToJQueryDatePartFormattersConvertions.Add("M", "m");
			NetToJQueryDatePartFormattersConvertions.Add("MM", "mm");
			NetToJQueryDatePartFormattersConvertions.Add("MMM", "M");
			NetToJQueryDatePartFormattersConvertions.Add("MMMM", "MM");
			NetToJQueryDatePartFormattersConvertions.Add("y", "y");
			NetToJQueryDatePartFormattersConvertions.Add("yy", "y");
			NetToJQueryDatePartFormattersConvertions.Add("yyy", "yy");
			NetToJQueryDatePartFormattersConvertions.Add("yyyy", "yy");
		}

		public static IHtmlString GetCurrentDateFormat(this HtmlHelper html) {
			char separator = CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator[0];
			string[] dateParts = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.Split(separator);
			StringBuilder format = new StringBuilder();
			foreach (string datePart in dateParts) {
				if (NetToJQueryDatePartFormattersConvertions.ContainsKey(datePart)) {
					format.Append(NetToJQueryDatePartFormattersConvertions[datePart]);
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
