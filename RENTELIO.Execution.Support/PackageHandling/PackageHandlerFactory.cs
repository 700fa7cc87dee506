/*
 * Process-wide registry, reached through the static Instance, that maps package type names to
 * handler types and creates handlers on demand. Types are checked when they are registered, so
 * CreatePackageHandler can build them with Activator without further checks. Each call returns a
 * new handler.
 */
using System;
using System.Collections.Generic;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.PackageHandling
{
    public sealed class PackageHandlerFactory
    {
        #region Constructors

        /// <summary>
        /// Keys are compared with the default ordinal, case-sensitive string comparer.
        /// </summary>
        private Dictionary<string, Type> packageHandlerTypesMap;
		
        private PackageHandlerFactory()
        {
            packageHandlerTypesMap = new Dictionary<string, Type>();
        }

        #endregion

        #region Operations

        public IPackageHandler CreatePackageHandler(PackageTypeInfo packageType)
        {
            // An unregistered name throws PackageHandlerNotFoundException instead of
            // KeyNotFoundException.
            if (!packageHandlerTypesMap.ContainsKey(packageType.Name))
                throw new PackageHandlerNotFoundException(packageType);
            return (IPackageHandler)Activator.CreateInstance(packageHandlerTypesMap[packageType.Name]);
        }

        public void RegisterPackageHandlerType(string packageTypeName, Type packageHandlerType)
        {
            if (!typeof(IPackageHandler).IsAssignableFrom(packageHandlerType)) throw new InvalidCastException(string.Format("Type {0} is not a valid IPackageHandler", packageHandlerType));
            // GetConstructor finds only public instance constructors, and IsAbstract also rejects
            // interfaces.
            if (packageHandlerType.IsAbstract || packageHandlerType.GetConstructor(Type.EmptyTypes) == null) throw new InvalidCastException(string.Format("Type {0} can't be instantiated with a parameterless constructor", packageHandlerType));
            
            // Registering a name that already exists replaces its type.
            if (!packageHandlerTypesMap.ContainsKey(packageTypeName))
                packageHandlerTypesMap.Add(packageTypeName, null);
            packageHandlerTypesMap[packageTypeName] = packageHandlerType;
        }

		public void UnregisterPackageHandlerType(string packageTypeName)
		{
		    // Unregistering an unknown name does nothing.
		    if (packageHandlerTypesMap.ContainsKey(packageTypeName))
		        packageHandlerTypesMap.Remove(packageTypeName);
		}

        #endregion

        #region Singleton Definition

        public static readonly PackageHandlerFactory Instance = new PackageHandlerFactory();

        #endregion
    }
}
