/*
 * Configuration section holding the list of template handler entries, each mapping a template type
 * name to a handler type.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.TemplateHandling.Configuration
{
    public class TemplateHandlingSection : ConfigurationSection
    {
        public const string SectionName = "templateHandling";
        private const string HandlersElement = "handlers";

        /// <summary>
        /// Entries are edited with add, clear and remove child elements inside the handlers
        /// element.
        /// </summary>
        [ConfigurationProperty(HandlersElement, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(TemplateHandlerElementCollection), AddItemName = "add",
          ClearItemsName = "clear", RemoveItemName = "remove")]
        public TemplateHandlerElementCollection Handlers
        {
            get
            {
                return (TemplateHandlerElementCollection)base[HandlersElement];
            }
        }
    }
}
