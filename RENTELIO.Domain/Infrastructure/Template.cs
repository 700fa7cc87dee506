/*
 * Provides a base template with content, flags and a list of parameters with unique names, plus
 * deployment, activation and deactivation subclasses. CreateParameter builds a parameter, rejects
 * a name already in the list, and only then adds it. Each subclass's CreateCopy builds a
 * blank-named instance of its own kind, and CopyMembersTo then copies the flags and content and
 * recreates every parameter on the copy. Equality is by id through EntityEqualityHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NailsFramework.Persistence;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Infrastructure
{
	public abstract class Template : Model<Template>, ITemplate
	{
		private IList<IParameter> parameters = new List<IParameter>();

        public virtual int Id { get; private set;}

		public virtual string Name { get; set; }

		public virtual string Description { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual bool MultipleServersSupport { get; set; }
			
        public virtual byte[] Content { get; set; }

        public virtual ITemplateType Type { get; private set; }

		public virtual IEnumerable<IParameter> Parameters
		{
			get { return this.parameters; }
		}

        protected Template()
        {
        }

        /// <summary>
        /// New templates start enabled and hold no parameters.
        /// </summary>
        internal Template(ITemplateType type, string name, string description, 
                          byte[] content)
        {
			this.Type = type;
			this.Name = name;
			this.Description = description;
			this.Content = content;
			this.Enabled = true;
        }

		public virtual IParameter CreateParameter(string name, string description, ParameterType type)
		{
			// The parameter is constructed before the duplicate check and is never added to the
			// list when the check throws.
			var parameter = new Parameter(name, description, type, this);

			// Names are compared with string.Equals, which is ordinal and case-sensitive, so
			// "Port" and "port" are both accepted.
			if ((from x in this.parameters 
				where parameter.Name.Equals(x.Name) 
				select x).Count() > 0)
				throw new DuplicateChildException(this, parameter);
			
			
			this.parameters.Add(parameter);
			
			return parameter;
		}

		public virtual void RemoveParameter(IParameter parameter)
		{
            // Only a parameter already in this list is detached; any other parameter is ignored
            // without error.
            if (this.parameters.Contains(parameter))
            {                
                this.parameters.Remove(parameter);
                parameter.RemoveFromTemplate();
            }
		}

		public abstract ITemplate CreateCopy();

		/// <summary>
		/// Name and Description are not copied, so the copy keeps the empty strings CreateCopy
		/// passed in.
		/// </summary>
		protected virtual void CopyMembersTo(ITemplate target)
		{
			target.Enabled = this.Enabled;
			target.MultipleServersSupport = this.MultipleServersSupport;
			target.Content = this.Content;

			// Parameters are recreated through the target's CreateParameter, so the
			// name-uniqueness check still applies and the copy gets its own parameter objects.
			foreach (var parameter in this.Parameters)
			{
				target.CreateParameter(parameter.Name, parameter.Description, parameter.Type);
			}
		}

		public override bool Equals(object obj)
		{
            return EntityEqualityHelper.Equals(this, obj);
		}

		/// <summary>
		/// Hashes by id only, to match Equals; every unsaved template shares the hash of id 0.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
    }

	public class DeploymentTemplate : Template, IDeploymentTemplate
	{
		protected DeploymentTemplate()
		{
		}

		internal DeploymentTemplate(ITemplateType type, string name, string description, 
                                    byte[] content) : base(type, name, description, content)
		{
		}
		
		public override ITemplate CreateCopy()
		{
			var deploymentTemplate = new DeploymentTemplate(this.Type, String.Empty, String.Empty, this.Content);
			CopyMembersTo(deploymentTemplate);
			return deploymentTemplate;
		}
	}

	public class ActivationTemplate : Template, IActivationTemplate
	{
		protected ActivationTemplate()
		{
		}

		internal ActivationTemplate(ITemplateType type, string name, string description, 
                                    byte[] content) : base(type, name, description, content)
		{
		}
		
		public override ITemplate CreateCopy()
		{
			var activationTemplate = new ActivationTemplate(this.Type, String.Empty, String.Empty, this.Content);
			CopyMembersTo(activationTemplate);
			return activationTemplate;
		}
	}
	
	public class DeactivationTemplate : Template, IDeactivationTemplate
	{
		protected DeactivationTemplate()
		{
		}

		internal DeactivationTemplate(ITemplateType type, string name, string description, 
                                      byte[] content) : base(type, name, description, content)
		{
		}
		
		public override ITemplate CreateCopy()
		{
			var deactivationTemplate = new DeactivationTemplate(this.Type, String.Empty, String.Empty, this.Content);
			CopyMembersTo(deactivationTemplate);
			return deactivationTemplate;
		}
	}
}
