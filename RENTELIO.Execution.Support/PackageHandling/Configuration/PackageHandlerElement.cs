/*
 * Configuration entry that maps a package type name to a handler type name. After the element's
 * attributes are read, it resolves the handler type and checks it. The type must implement
 * IPackageHandler and have a public parameterless constructor. Any failure surfaces as an
 * InvalidPackageHandlingConfigurationException, so a bad entry stops configuration loading instead
 * of failing later.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace RENTELIO.Execution.Support.PackageHandling.Configuration
{
    public class PackageHandlerElement : ConfigurationElement
    {
        private const string PackageTypeNameAttribute = "packageTypeName";
        private const string HandlerTypeNameAttribute = "handlerType";

        [ConfigurationProperty(PackageTypeNameAttribute)]
        public string PackageTypeName
        {
            get
            {
                return (string)base[PackageTypeNameAttribute];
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
        /// Runs when configuration is read, so HandlerType is set and checked before the element is
        /// used.
        /// </summary>
        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            // Must run first, because LoadHandlerType reads HandlerTypeName, which the base call
            // fills from the attributes.
            base.DeserializeElement(reader, serializeCollectionKey);
            try
            {
                HandlerType = LoadHandlerType();
            }
            catch (Exception exception)
            {
                // Type-load, cast and constructor errors all reach callers as this single
                // exception type.
                throw new InvalidPackageHandlingConfigurationException(exception);
            }
        }

        private Type LoadHandlerType()
        {
            // The second argument makes an unknown name throw instead of returning null.
            var handlerType = Type.GetType(HandlerTypeName, true);
            if (!typeof(IPackageHandler).IsAssignableFrom(handlerType))
            {
                throw new InvalidCastException(string.Format("The type {0} is not a valid IPackageHandler", HandlerTypeName));
            }

            // The constructor itself is not kept; this only checks that one with no parameters
            // exists.
            ConstructorInfo handlerTypeConstructor = handlerType.GetConstructor(new Type[] { });
            if (handlerTypeConstructor == null)
            {
                throw new Exception(string.Format("The type {0} is not a valid IPackageHandler", HandlerTypeName));
            }

            return handlerType;
        }
    }
}
