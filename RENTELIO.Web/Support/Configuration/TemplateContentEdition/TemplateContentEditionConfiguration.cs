/*
 * Reads the template content edition settings from web.config and applies them to the template
 * content editor registry. Configure gives the partial view definitions the configured virtual
 * views path, gives the registry the physical path mapped from it, then loads each listed assembly
 * by name and has the registry scan it for binary content converters.
 */
using System.Configuration;
using System.Reflection;
using System.Web;

using RENTELIO.Web.Support.TemplateContentEdition;

namespace RENTELIO.Web.Support.Configuration.TemplateContentEdition
{
    /// <summary>
    /// Custom configuration element to be used in web.config to configure the template content edition.
    /// </summary>
    public class TemplateContentEditionConfiguration : ConfigurationElement
    {
        /// <summary>
        /// These names are the attribute and child element that web.config must use.
        /// </summary>
        private const string TemplateContentEditorViewsBasePathAttribute = "templateContentEditorViewsBasePath";
        private const string BinaryConverterAssembliesElement = "inspectAssembliesForBinaryConverters";

        /// <summary>
        /// Gets the TemplateContentEditorViewsBasePath. 
        /// </summary>
        [ConfigurationProperty(TemplateContentEditorViewsBasePathAttribute)]
        public string TemplateContentEditorViewsBasePath
        {
            get
            {
                return (string)this[TemplateContentEditorViewsBasePathAttribute];
            }
        }

        /// <summary>
        /// Gets the BinaryConverterAssemblies 
        /// </summary>
        [ConfigurationProperty(BinaryConverterAssembliesElement, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(BinaryConverterAssemblyConfigurationCollection),
            AddItemName = "add",
            ClearItemsName = "clear",
            RemoveItemName = "remove")]
        public BinaryConverterAssemblyConfigurationCollection BinaryConverterAssemblies
        {
            get
            {
                return (BinaryConverterAssemblyConfigurationCollection)this[BinaryConverterAssembliesElement];
            }
        }

        /// <summary>
        /// Configure maps the path through HttpContext.Current, so it needs a live HTTP request and
        /// cannot run where no request context exists.
        /// </summary>
        internal void Configure(TemplateContentEditorRegistry registry)
        {
            // The views are rendered through this virtual path, while the registry needs the
            // physical path so that it can list the view files on disk.
            PartialViewUserInterfaceDefinition.TemplateContentEditionViewsBasePath =
                this.TemplateContentEditorViewsBasePath;
            registry.TemplateContentEditorViewsBasePath =
                HttpContext.Current.Server.MapPath(this.TemplateContentEditorViewsBasePath);

            Assembly assembly;
            foreach (BinaryConverterAssemblyConfiguration assemblyConfiguration in this.BinaryConverterAssemblies)
            {
                // Assembly.Load throws if the named assembly cannot be found, and the rest of the
                // list is then not registered. The registry skips any assembly it has already
                // scanned.
                assembly = Assembly.Load(assemblyConfiguration.AssemblyName);
                registry.RegisterAssemblyToInspectForBinaryContentConverters(assembly,
                                                                             assemblyConfiguration.SpecificVersion);
            }
        }
    }
}
