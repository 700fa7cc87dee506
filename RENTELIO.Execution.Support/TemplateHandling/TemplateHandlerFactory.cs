/*
 * Process-wide registry that maps template type names to handler types and creates handlers on
 * demand. Types are checked when registered: they must implement ITemplateHandler, be concrete and
 * have a public parameterless constructor. CreateTemplateHandler can therefore build a new
 * instance by name alone.
 */
using System;
using System.Collections.Generic;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.TemplateHandling
{
    public sealed class TemplateHandlerFactory
    {
        /// <summary>
        /// Single shared instance; the private constructor stops any other being created.
        /// </summary>
        public static readonly TemplateHandlerFactory Instance = new TemplateHandlerFactory();
        /// <summary>
        /// Keys are template type names, compared with the default case-sensitive string
        /// comparison.
        /// </summary>
        private Dictionary<string, Type> templateHandlerTypesMap;

        private TemplateHandlerFactory()
        {
            this.templateHandlerTypesMap = new Dictionary<string, Type>();
        }

        /// <summary>
        /// Lookup uses only the template type's Name, and each call returns a new handler instance.
        /// </summary>
        public ITemplateHandler CreateTemplateHandler(TemplateTypeInfo templateType)
        {
            if (!templateHandlerTypesMap.ContainsKey(templateType.Name))
            {
                // An unregistered name fails here, before any instance is built.
                throw new TemplateHandlerNotFoundException(templateType);
            }
            return (ITemplateHandler)Activator.CreateInstance(templateHandlerTypesMap[templateType.Name]);
        }

        public void RegisterTemplateHandlerType(string templateTypeName, Type templateHandlerType)
        {
            if (!typeof(ITemplateHandler).IsAssignableFrom(templateHandlerType))
            {
                throw new InvalidCastException(string.Format("Type {0} is not a valid ITemplateHandler", templateHandlerType));
            }

            // Abstract types and types without a no-parameter constructor are rejected, because
            // Activator.CreateInstance later calls that constructor.
            if (templateHandlerType.IsAbstract || templateHandlerType.GetConstructor(new Type[] { }) == null)
            {
                throw new InvalidCastException(string.Format("Type {0} can't be instantiated with a parameterless constructor", templateHandlerType));
            }

            // Registering a name that already exists replaces its handler type instead of
            // throwing.
            if (!this.templateHandlerTypesMap.ContainsKey(templateTypeName))
            {
                this.templateHandlerTypesMap.Add(templateTypeName, null);
            }
            this.templateHandlerTypesMap[templateTypeName] = templateHandlerType;
        }


        /// <summary>
        /// Removing a name that isn't registered does nothing.
        /// </summary>
        public void UnregisterTemplateHandlerType(string templateTypeName)
        {
            if (this.templateHandlerTypesMap.ContainsKey(templateTypeName))
            {
                this.templateHandlerTypesMap.Remove(templateTypeName);
            }
        }
    }
}
