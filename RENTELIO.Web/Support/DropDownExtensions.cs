/*
 * Renders drop-down lists for enum properties and for properties that reference other entities.
 * Each list gets a "Select..." empty option and the shared combo box CSS class. The overloads that
 * take an anonymous object turn it into an attribute dictionary and call the dictionary overloads.
 */
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using RENTELIO.Web.Models;

namespace RENTELIO.Web.Support
{
    public static class DropDownExtensions
    {
        /// <summary>
        /// Maps each enum member name to its Description attribute text, or to the member name
        /// itself when the member has none.
        /// </summary>
        private static Dictionary<string, string> GetEnumDescriptions(this Type enumeration)
        {
            if (!enumeration.IsEnum)
            {
                throw new ArgumentException("passed type must be of Enum type","enumerationValue");
            }

            var enumDescriptionMap = new Dictionary<string, string>();

            // Filtering out special-name fields drops the hidden value__ field that every enum
            // carries, so only the real members remain.
            var items = from m in enumeration.GetFields()
            where !m.IsSpecialName
            select m;

            foreach (var memberInfo in items)
            {
                var attrs = memberInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if(attrs.Count() != 0)
                {
                    // Member names are unique within an enum, so Add never meets a duplicate key.
                    enumDescriptionMap.Add(memberInfo.Name, ((DescriptionAttribute)attrs[0]).Description);
                }
                else
                {
                    enumDescriptionMap.Add(memberInfo.Name, memberInfo.Name);
                    
                }
            }

            return enumDescriptionMap;
        }

        public static MvcHtmlString DropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Type enumType, object selectedValue, object htmlAttributes)
        {
            return DropDownListForEnum(htmlHelper, expression, enumType, selectedValue, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString DropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Type enumType, object selectedValue=null, IDictionary<string, object> htmlAttributes = null)
        {
            var dictionaryOfEnumValues = enumType.GetEnumDescriptions();

            // Option values are the member names and the option texts are the descriptions, so the
            // form posts the member name back for the model binder to parse into the enum.
            return htmlHelper.DropDownListFor(expression, new SelectList(dictionaryOfEnumValues, "Key", "Value", selectedValue), "Select...", htmlAttributes.DecorateWithClass(Styling.ComboBoxClass));
        }

        public static MvcHtmlString DropDownListForEntity<TModel, TProperty, TReferencedEntityViewModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<TReferencedEntityViewModel> values, int? selectedId, object htmlAttributes) where TReferencedEntityViewModel : INamedViewModel
        {
            return DropDownListForEntity(htmlHelper, expression, values, selectedId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString DropDownListForEntity<TModel, TProperty, TReferencedEntityViewModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<TReferencedEntityViewModel> values, int? selectedId, IDictionary<string, object> htmlAttributes = null) where TReferencedEntityViewModel : INamedViewModel
        {
            // Ids become option values as strings. Checking HasValue keeps an entity with Id 0
            // from being selected when selectedId is null, because GetValueOrDefault would then
            // return 0.
            var selectListItems =
                values.Select(x => new SelectListItem {Value = x.Id.ToString(), Text = x.Name, Selected = (x.Id == selectedId.GetValueOrDefault() && selectedId.HasValue)}).ToArray();

            return htmlHelper.DropDownListFor(expression, selectListItems, "Select...", htmlAttributes.DecorateWithClass(Styling.ComboBoxClass) );
        }
    }
}
