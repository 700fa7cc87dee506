/*
 * Keeps the single registry of template content editors. It collects the names of binary content
 * converter classes found in registered assemblies and lists the editor view files found on disk.
 * For each template type it builds an editor from the stored converter type and view name, or
 * falls back to a default editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Web.Mvc;

using RENTELIO.Domain.Infrastructure;
using RENTELIO.Support.BinaryContentConverters;

namespace RENTELIO.Web.Support.TemplateContentEdition
{
    internal sealed class TemplateContentEditorRegistry
    {
        public static readonly TemplateContentEditorRegistry Instance = new TemplateContentEditorRegistry();

        /// <summary>
        /// This list stops an assembly from being scanned twice, so its converter names are not
        /// added again.
        /// </summary>
        private List<Assembly> assembliesAlreadyInspectedForBinaryContentConverters;
        private List<string> availableTemplateContentEditorConverterTypes;

        public TemplateContentEditor DefaultEditor { get; private set; }

        private TemplateContentEditorRegistry()
        {
            // The default editor uses the Unicode converter with the view named DefaultEditor.
            this.DefaultEditor = new TemplateContentEditor(
                new UnicodeBinaryContentConverter(),
                new PartialViewUserInterfaceDefinition("DefaultEditor"));

            this.availableTemplateContentEditorConverterTypes = new List<string>();

            this.assembliesAlreadyInspectedForBinaryContentConverters = new List<Assembly>();
            // The assembly that defines the converter interface is always scanned first, with
            // names that do not include its version.
            this.RegisterAssemblyToInspectForBinaryContentConverters(typeof(IBinaryContentConverter).Assembly, false);
        }

        public IEnumerable<string> GetAvailableTemplateContentEditorConverterTypes()
        {
            return this.availableTemplateContentEditorConverterTypes;
        }

        public void RegisterAssemblyToInspectForBinaryContentConverters(Assembly assembly, bool versionSpecific)
        {
            if (!this.assembliesAlreadyInspectedForBinaryContentConverters.Contains(assembly))
            {
                var types =
                    from type in assembly.GetTypes()
                    where type.IsClass && !type.IsAbstract && typeof(IBinaryContentConverter).IsAssignableFrom(type)
                    select type;

                foreach (var type in types)
                {
                    // With versionSpecific the name includes the version, culture and public key
                    // token; otherwise it takes the form "Full.Type.Name, AssemblyName", which
                    // Type.GetType resolves to whatever version of that assembly loads.
                    var name = versionSpecific ? type.AssemblyQualifiedName : string.Format("{0}, {1}", type.FullName, assembly.GetName().Name);
                    this.availableTemplateContentEditorConverterTypes.Add(name);
                }

                this.assembliesAlreadyInspectedForBinaryContentConverters.Add(assembly);
            }
        }

        public IEnumerable<string> GetAvailableTemplateContentEditorViewNames()
        {
            var viewNames = new List<string>();

            // This needs TemplateContentEditorViewsBasePath to be set first, which the
            // configuration's Configure method does. Only top-level .cshtml files are listed, and
            // the extension is removed.
            var fileNames = Directory.GetFiles(this.TemplateContentEditorViewsBasePath, "*.cshtml");
            foreach (var fileName in fileNames)
            {
                viewNames.Add(Path.GetFileNameWithoutExtension(fileName));
            }

            return viewNames;
        }

        public string TemplateContentEditorViewsBasePath
        {
            get;
            set;
        }

        public TemplateContentEditor GetEditor(ITemplateType templateType)
        {
            var editor = this.DefaultEditor;
            // Type.GetType returns null for a name it cannot resolve, and the default editor is
            // used in that case.
            var converterType = Type.GetType(templateType.TemplateContentEditorConverterType);

            if (converterType != null && !string.IsNullOrEmpty(templateType.TemplateContentEditorViewName))
            {
                // A new converter instance is created on every call, so the converter type needs a
                // public parameterless constructor.
                editor = new TemplateContentEditor(
                    (IBinaryContentConverter)Activator.CreateInstance(converterType),
                    new PartialViewUserInterfaceDefinition(templateType.TemplateContentEditorViewName));
            }

            return editor;
        }
    }
}
