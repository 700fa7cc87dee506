/*
 * Groups templates of one kind of content, storing the editor converter type name and view name
 * used to edit that content. The three factory methods build an activation, deactivation or
 * deployment template bound to this type and add it through AddTemplate, which enforces
 * case-insensitive name uniqueness across all templates of the type, whatever their kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Infrastructure
{
    public class TemplateType : Model<TemplateType>, ITemplateType
    {

        #region Fields

        private IList<ITemplate> templates = new List<ITemplate>();

        #endregion

        #region Constructor

        protected TemplateType()
        {
            Enabled = true;
        }

        public TemplateType(string name, string description, string templateContentEditorConverterType, string templateContentEditorViewName)
            : this()
        {
            Name = name;
            Description = description;
            TemplateContentEditorConverterType = templateContentEditorConverterType;
            TemplateContentEditorViewName = templateContentEditorViewName;
        }

        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual string TemplateContentEditorConverterType { get; set; }

        public virtual string TemplateContentEditorViewName { get; set; }

        public virtual IEnumerable<ITemplate> Templates
        {
            get { return templates; }
        }

        #endregion

        #region Behavior

        /// <summary>
        /// The template is constructed first; if AddTemplate then throws on a duplicate name, the
        /// new template is returned to no one and is not in the list.
        /// </summary>
        public virtual IActivationTemplate CreateActivationTemplate(string name, string description, byte[] content)
        {
            var template = new ActivationTemplate(this, name, description,content);

            AddTemplate(template);

            return template;
        }

        public virtual IDeactivationTemplate CreateDeactivationTemplate(string name, string description, byte[] content)
        {
            var template = new DeactivationTemplate(this, name, description, content);

            AddTemplate(template);

            return template;
        }

        public virtual IDeploymentTemplate CreateDeploymentTemplate(string name, string description, byte[] content)
        {
            var template = new DeploymentTemplate(this, name, description, content);

            AddTemplate(template);

            return template;
        }

        /// <summary>
        /// A template whose Type is not this one is silently ignored, with no error and no change.
        /// </summary>
        public virtual void AddTemplate(ITemplate template)
        {
            if (Equals(template.Type))
            {
                // Names are compared case-insensitively across every kind: an activation template
                // "Setup" blocks a deployment template named "setup" in the same type.
                if (templates.Count(x => x.Name.Equals(template.Name, StringComparison.InvariantCultureIgnoreCase)) > 0)
                {
                    throw new DuplicateChildException(this, template);
                }

                templates.Add(template);
            }
        }

        /// <summary>
        /// Removing a template not in the list does nothing; there is no check of the template's
        /// Type.
        /// </summary>
        public virtual void RemoveTemplate(ITemplate template)
        {
            if (templates.Contains(template))
            {
                templates.Remove(template);
            }
        }
        #endregion

    }
}
