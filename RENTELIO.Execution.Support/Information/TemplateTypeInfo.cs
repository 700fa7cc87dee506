/*
 * Serializable id and name of a template type. TemplateInfo holds and clones one, and
 * TemplateHandlerNotFoundException prints both fields.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class TemplateTypeInfo
    {
        #region Constructors

        protected TemplateTypeInfo()
        {
        }

        public TemplateTypeInfo(ITemplateType templateType)
        {
            Id = templateType.Id;
            Name = templateType.Name;
        }

        #endregion

        #region Properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Returns a new instance with the same Id and Name. The protected constructor can be used
        /// here because the call is inside the class.
        /// </summary>
        internal TemplateTypeInfo Clone()
        {
            return new TemplateTypeInfo
                       {
                           Id = Id,
                           Name = Name
                       };
        }

        #endregion
    }
}
