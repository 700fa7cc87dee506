/*
 * Reads the applicationConfiguration section of the .NET configuration file and exposes its
 * templateContentEdition child element as a typed property.
 */
using System;
using System.Configuration;
using RENTELIO.Web.Support.Configuration.TemplateContentEdition;
using NailsFramework.IoC;

namespace RENTELIO.Web.Support.Configuration
{
    public class ApplicationConfiguration : ConfigurationSection
    {
        public const String SectionName = "applicationConfiguration";

        private const String TemplateContentEditionElement = "templateContentEdition";
        [ConfigurationProperty(TemplateContentEditionElement)]
        public TemplateContentEditionConfiguration TemplateContentEdition
        {
            // The element is read from the section's property collection under the same name the
            // attribute declares, then cast to its typed class.
            get { return (TemplateContentEditionConfiguration) base[TemplateContentEditionElement]; }
        }
    }
}
