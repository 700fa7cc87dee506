/*
 * Configuration entry that maps a template type name to a handler type name. Once the attributes
 * are read, it resolves the handler type and checks it. The type must implement ITemplateHandler
 * and have a public parameterless constructor. Any failure surfaces as an
 * InvalidTemplateHandlingConfigurationException, so a bad entry stops configuration loading.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace RENTELIO.Execution.Support.TemplateHandling.Configuration
{
    public class TemplateHandlerElement : ConfigurationElement
    {
        private const string TemplateTypeNameAttribute = "templateTypeName";
        private const string HandlerTypeNameAttribute = "handlerType";

        [ConfigurationProperty(TemplateTypeNameAttribute)]
        public string TemplateTypeName
        {
            get
            {
                return (string)base[TemplateTypeNameAttribute];
            }
        }

        [ConfigurationProperty(HandlerTypeNameAttribute)]
        public string HandlerTypeName
        {
            get
            {
                return (string)base[HandlerTypeNameAttribute];
            }
        }

        public Type HandlerType { get; private set; }

        /// <summary>
        /// Runs when configuration is read, so HandlerType is ready before the entry is used.
        /// </summary>
        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            // Must run first, because HandlerTypeName is only filled from the attributes by this
            // base call.
            base.DeserializeElement(reader, serializeCollectionKey);
            try
            {
                HandlerType = LoadHandlerType();
            }
            catch (Exception exception)
            {
                // Type-load, cast and constructor failures all reach callers as this single
                // exception type.
                throw new InvalidTemplateHandlingConfigurationException(exception);
            }
        }

        private Type LoadHandlerType()
        {
            // The second argument makes an unknown type name throw instead of returning null.
            var handlerType = Type.GetType(HandlerTypeName, true);
            if (!typeof(ITemplateHandler).IsAssignableFrom(handlerType))
            {
                throw new InvalidCastException(string.Format("The type {0} is not a valid ITemplateHandler", HandlerTypeName));
            }

            // Only checks that a no-parameter constructor exists; the result is not kept.
            ConstructorInfo handlerTypeConstructor = handlerType.GetConstructor(new Type[] { });
            if (handlerTypeConstructor == null)
            {
                throw new Exception(string.Format("The type {0} is not a valid ITemplateHandler", HandlerTypeName));
            }

            return handlerType;
        }
    }
}
