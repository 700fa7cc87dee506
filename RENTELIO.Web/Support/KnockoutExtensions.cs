/*
 * HtmlHelper extensions that render standard MVC inputs with a Knockout data-bind attribute added.
 * Each helper builds its HTML attributes, and DecorateHtmlAttributesWithDataBind appends "binding:
 * PropertyName" taken from the expression. The helper then hands off to the matching MVC helper,
 * or to DropDownListForEnum or DropDownListForEntity. Two more helpers support child editors: one
 * renders a form that never posts, and one renders a partial typed to the child model under a
 * field name prefix.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Linq.Expressions;
using RENTELIO.Web.Models;
using System.Web.Routing;
using System.Web.Mvc.Html;

namespace RENTELIO.Web.Support
{
	public static class KnockoutExtensions
	{
		/// <summary>
		/// Given data-bind "visible: open", the expression m =&gt; m.Name and the binding "value",
		/// the attribute becomes "visible: open, value: Name". Only the last member name is used,
		/// so m =&gt; m.A.B binds "B". A body that is not a member access makes the cast null, and
		/// the call throws. The passed dictionary is changed in place.
		/// </summary>
		private static IDictionary<string, object> DecorateHtmlAttributesWithDataBind<TModel, TValue>(this Expression<Func<TModel, TValue>> expression, IDictionary<string, object> dictionary = null, string bindingName = "value")
		{
			if (dictionary == null)
				dictionary = new Dictionary<string, object>();
			if (!dictionary.ContainsKey("data-bind"))
				dictionary.Add("data-bind", string.Empty);
			string dataBind = dictionary["data-bind"].ToString();
			dataBind += (string.IsNullOrEmpty(dataBind) ? "" : ", ") + string.Format("{0}: {1}", bindingName, (expression.Body as MemberExpression).Member.Name);
			dictionary["data-bind"] = dataBind;
			return dictionary;
		}

		public static MvcHtmlString KOTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
		{
			// The text box class is added first, then the data-bind entry is appended to the same
			// dictionary.
			return html.TextBoxFor(expression, DecorateHtmlAttributesWithDataBind(expression, new RouteValueDictionary().DecorateWithClass(Styling.TextBoxClass), "value"));
		}

		public static MvcHtmlString KOTextAreaFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes = null)
		{
			return html.TextAreaFor(expression, DecorateHtmlAttributesWithDataBind(expression, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes).DecorateWithClass(Styling.TextBoxClass, Styling.MultiLineClass), "value"));
		}

		public static MvcHtmlString KOHiddenFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
		{
			return html.HiddenFor(expression, DecorateHtmlAttributesWithDataBind(expression, dictionary: null, bindingName: "value"));
		}

		public static MvcHtmlString KOCheckBoxFor<TModel>(this HtmlHelper<TModel> html, Expression<Func<TModel, bool>> expression)
		{
			// Check boxes bind through Knockout's "checked" rather than "value".
			return html.CheckBoxFor(expression, DecorateHtmlAttributesWithDataBind(expression, dictionary: null, bindingName: "checked"));
		}

		public static MvcHtmlString KODropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Type enumType, object selectedValue, object htmlAttributes)
		{
			return htmlHelper.KODropDownListForEnum(expression, enumType, selectedValue, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
		}

		public static MvcHtmlString KODropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Type enumType, object selectedValue = null, IDictionary<string, object> htmlAttributes = null)
		{
			return htmlHelper.DropDownListForEnum(expression, enumType, selectedValue, DecorateHtmlAttributesWithDataBind(expression, htmlAttributes, "value"));
		}

		public static MvcHtmlString KODropDownListForEntity<TModel, TProperty, TReferencedEntityViewModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<TReferencedEntityViewModel> values, int? selectedId, object htmlAttributes) where TReferencedEntityViewModel : INamedViewModel
		{
			return htmlHelper.KODropDownListForEntity(expression, values, selectedId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
		}

		public static MvcHtmlString KODropDownListForEntity<TModel, TProperty, TReferencedEntityViewModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TModel, string>> expressionText, IEnumerable<TReferencedEntityViewModel> values, int? selectedId, IDictionary<string, object> htmlAttributes = null) where TReferencedEntityViewModel : INamedViewModel
		{
			// The data-bind here uses "valueText" on the property from expressionText. The main
			// expression only names the select and sets its selected value.
			return htmlHelper.KODropDownListForEntity(expression, values, selectedId, DecorateHtmlAttributesWithDataBind(expressionText, htmlAttributes, "valueText"));
		}

		public static MvcHtmlString KODropDownListForEntity<TModel, TProperty, TReferencedEntityViewModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<TReferencedEntityViewModel> values, int? selectedId, IDictionary<string, object> htmlAttributes = null) where TReferencedEntityViewModel : INamedViewModel
		{
			return htmlHelper.DropDownListForEntity(expression, values, selectedId, DecorateHtmlAttributesWithDataBind(expression, htmlAttributes, "value"));
		}

		public static MvcForm KOBeginFormChildEditor(this HtmlHelper htmlHelper, string id)
		{
			// The onsubmit handler returns false, so the browser never posts this form itself.
			return htmlHelper.BeginForm("", "", FormMethod.Post, new { id = id, onsubmit = "javascript: return false;" });
		}

		public static MvcHtmlString KOPartialChildEditor<TModel, TChild>(this HtmlHelper<TModel> htmlHelper, string partialViewName, string htmlFieldPrefix, TChild child)
		{
			// A helper typed to TChild with its own view data lets the partial's expressions refer
			// to the child. The prefix turns a field such as ServerId into "prefix.ServerId".
			var newHtmlHelper = new HtmlHelper<TChild>(htmlHelper.ViewContext, new ViewDataContainer<TChild>());
			newHtmlHelper.ViewData.TemplateInfo.HtmlFieldPrefix = htmlFieldPrefix;
			return newHtmlHelper.Partial(partialViewName, child);
		}
	}
}
