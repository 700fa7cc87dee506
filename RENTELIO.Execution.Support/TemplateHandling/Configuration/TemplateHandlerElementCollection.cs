/*
 * Configuration collection that creates TemplateHandlerElement entries and keys each one by its
 * TemplateTypeName, so entries are looked up by template type name.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.TemplateHandling.Configuration
{
    public class TemplateHandlerElementCollection : ConfigurationElementCollection
    {
        #region Inherited Operations

        protected override ConfigurationElement CreateNewElement()
        {
            return new TemplateHandlerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as TemplateHandlerElement).TemplateTypeName;
        }

        #endregion
    }
}
