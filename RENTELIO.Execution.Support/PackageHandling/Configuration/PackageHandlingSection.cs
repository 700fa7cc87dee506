/*
 * Configuration section holding the list of package handler entries, each mapping a package type
 * name to a handler type.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.PackageHandling.Configuration
{
    public class PackageHandlingSection : ConfigurationSection
    {
        private const string HandlersElement = "handlers";
        public const string SectionName = "packageHandling";

        /// <summary>
        /// Entries are edited with add, clear and remove child elements inside the handlers
        /// element.
        /// </summary>
        [ConfigurationProperty(HandlersElement, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(PackageHandlerElementCollection), AddItemName = "add",
          ClearItemsName = "clear", RemoveItemName = "remove")]
        public PackageHandlerElementCollection Handlers
        {
            get
            {
                return (PackageHandlerElementCollection)base[HandlersElement];
            }
        }
    }
}
