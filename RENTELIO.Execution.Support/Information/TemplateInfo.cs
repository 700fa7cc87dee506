/*
 * Serializable copy of a template: its id, name, type snapshot, multi-server flag and raw content
 * bytes. TemplateHandlerBase reads MultipleServersSupport to choose between one run for all
 * servers and one run per server.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class TemplateInfo
    {
        #region Constructors

        /// <summary>
        /// Used by Clone to start from an empty instance.
        /// </summary>
        internal TemplateInfo()
        {
        }

        public TemplateInfo(ITemplate template)
            : this()
        {
            Type = new TemplateTypeInfo(template.Type);
            Id = template.Id;
            Name = template.Name;
            MultipleServersSupport = template.MultipleServersSupport;
            Content = template.Content;
        }

        #endregion

        #region Properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public TemplateTypeInfo Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool MultipleServersSupport { get; set; }

        [DataMember]
        public byte[] Content { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Content is copied into a new array and Type through its own Clone, so the copy's bytes
        /// can change without touching the original. Content and Type must both be set.
        /// </summary>
        internal TemplateInfo Clone()
        {
            return new TemplateInfo
                       {
                           Id = Id,
                           Name = Name,
                           MultipleServersSupport = MultipleServersSupport,
                           Content = (byte[]) Content.Clone(),
                           Type = Type.Clone()
                       };
        }

        #endregion
    }
}
