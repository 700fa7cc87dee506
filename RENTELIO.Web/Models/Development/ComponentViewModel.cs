/*
 * Maps a component to an editable form and writes the edited form back to the component. The
 * constructors copy the enabled flag, server role, responsible user and the two template names and
 * ids. They also build one list of parameter value rows for the activation template and one for
 * the deactivation template. UpdateModel resolves the posted ids against selection lists that must
 * first be supplied through the Set methods, then applies the posted parameter rows. Each row is
 * sorted by its Id and HasValue into an insert, a removal or a modification.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Models.Operations;
using RENTELIO.Web.Models.Users;

using Newtonsoft.Json;

namespace RENTELIO.Web.Models.Development
{
	public class ComponentViewModel : BaseDescribedViewModel<IComponent>, IAjaxEnabledViewModel
	{
		#region Initialization

		/// <summary>
		/// Starts both lists empty so they are never null before binding fills them; the private
		/// getters call Where on them, which would throw on null.
		/// </summary>
		public ComponentViewModel()
		{
			ActivationParameterValues = new List<ParameterValueViewModel>();
			DeactivationParameterValues = new List<ParameterValueViewModel>();
		}

		/// <summary>
		/// Passes an empty environment array, so no placeholder rows are added for missing
		/// environment values.
		/// </summary>
		public ComponentViewModel(IComponent model)
			: this(model, new IEnvironment[] {})
		{}
		public ComponentViewModel(IComponent model, params IEnvironment[] environments)
			: base(model)
		{
			ActivationParameterValues = new List<ParameterValueViewModel>();
			DeactivationParameterValues = new List<ParameterValueViewModel>();

			Enabled = model.Enabled;
			// Role and responsible are optional here; when absent, their ids stay null and fail
			// the Required checks on the next post.
			if (model.RequiredServerRole != null)
			{
				RequiredServerRole = model.RequiredServerRole.Name;
				RequiredServerRoleId = model.RequiredServerRole.Id;
			}
			if (model.Responsible != null)
			{
				Responsible = model.Responsible.Name;
				ResponsibleId = model.Responsible.Id;
			}

			// ActivationDeactivationDefinition is dereferenced without a null check and must
			// exist. Rows are filtered by the parameter's template id, so values that belong to
			// the deactivation template stay out of this list.
			if (model.ActivationDeactivationDefinition.ActivationTemplate != null)
			{
				ActivationTemplate = model.ActivationDeactivationDefinition.ActivationTemplate.Name;
				ActivationTemplateId = model.ActivationDeactivationDefinition.ActivationTemplate.Id;

				foreach (IDefaultParameterValue defaultParameterValue in model.ActivationDeactivationDefinition.DefaultParameterValues.Where(x => x.Parameter.Template.Id == ActivationTemplateId))
				{
					ActivationParameterValues.Add(new ParameterValueViewModel(defaultParameterValue));
				}

				foreach (IEnvironmentParameterValue environmentParameterValue in model.ActivationDeactivationDefinition.EnvironmentParameterValues.Where(x => x.Parameter.Template.Id == ActivationTemplateId))
				{
					ActivationParameterValues.Add(new ParameterValueViewModel(environmentParameterValue));
				}

				// Adds a placeholder row for each environment and template parameter pair that has
				// no stored value. With 2 environments, 3 parameters and one stored value, 5
				// placeholders are added. An environment passed twice gets its placeholders twice.
				foreach (IEnvironment environment in environments)
				{
					foreach (IParameter parameter in model.ActivationDeactivationDefinition.ActivationTemplate.Parameters)
					{
						if (model.ActivationDeactivationDefinition.GetEnvironmentParameterValue(parameter, environment) == null)
						{
							ActivationParameterValues.Add(new ParameterValueViewModel(parameter, environment));
						}
					}
				}
			}

			// Mirrors the activation block for the deactivation template and its parameter rows.
			if (model.ActivationDeactivationDefinition.DeactivationTemplate != null)
			{
				DeactivationTemplate = model.ActivationDeactivationDefinition.DeactivationTemplate.Name;
				DeactivationTemplateId = model.ActivationDeactivationDefinition.DeactivationTemplate.Id;

				foreach (IDefaultParameterValue defaultParameterValue in model.ActivationDeactivationDefinition.DefaultParameterValues.Where(x => x.Parameter.Template.Id == DeactivationTemplateId))
				{
					DeactivationParameterValues.Add(new ParameterValueViewModel(defaultParameterValue));
				}

				foreach (IEnvironmentParameterValue environmentParameterValue in model.ActivationDeactivationDefinition.EnvironmentParameterValues.Where(x => x.Parameter.Template.Id == DeactivationTemplateId))
				{
					DeactivationParameterValues.Add(new ParameterValueViewModel(environmentParameterValue));
				}

				foreach (IEnvironment environment in environments)
				{
					foreach (IParameter parameter in model.ActivationDeactivationDefinition.DeactivationTemplate.Parameters)
					{
						if (model.ActivationDeactivationDefinition.GetEnvironmentParameterValue(parameter, environment) == null)
						{
							DeactivationParameterValues.Add(new ParameterValueViewModel(parameter, environment));
						}
					}
				}
			}
		}
		#endregion

		#region Properties

		public string PostUrl { get; set; }
		public bool Enabled { get; set; }

		/// <summary>
		/// The id is nullable so that an unselected value binds as null and fails this check,
		/// rather than binding as 0.
		/// </summary>
		[Required(ErrorMessage = "You must provide a Required Server Role")]
		public int? RequiredServerRoleId { get; set; }

		[Display(Name = "Required Server Role")]
		public string RequiredServerRole { get; set; }

		[Required(ErrorMessage = "You must provide a Responsible")]
		public int? ResponsibleId { get; set; }
		public string Responsible { get; set; }

		[Required(ErrorMessage = "You must provide an Activation Template")]
		public int? ActivationTemplateId { get; set; }

		[Display(Name = "Activation Template")]
		public string ActivationTemplate { get; set; }

		[Required(ErrorMessage = "You must provide an Deactivation Template")]
		public int? DeactivationTemplateId { get; set; }

		[Display(Name = "Deactivation Template")]
		public string DeactivationTemplate { get; set; }

		public List<ParameterValueViewModel> ActivationParameterValues { get; set; }
		public List<ParameterValueViewModel> DeactivationParameterValues { get; set; }
		#endregion

		#region Methods

		public override void UpdateModel(IComponent model)
		{
			base.UpdateModel(model);

			// Captures the current templates before they are overwritten, so the checks below can
			// tell whether the user switched templates.
			IActivationTemplate oldActivationTemplate = model.ActivationDeactivationDefinition.ActivationTemplate;
			IDeactivationTemplate oldDeactivationTemplate = model.ActivationDeactivationDefinition.DeactivationTemplate;

			model.Enabled = Enabled;
			// SingleOrDefault yields null when no entry matches, so an unknown or null id clears
			// the reference. Two entries with the same id make it throw. The matching selection
			// list must have been set, because LINQ throws on a null source.
			model.RequiredServerRole = availableServerRoles.SingleOrDefault(x => x.Id == RequiredServerRoleId);
			model.Responsible = availableUsers.SingleOrDefault(x => x.Id == ResponsibleId);
			model.ActivationDeactivationDefinition.ActivationTemplate = availableActivationTemplates.SingleOrDefault(x => x.Id == ActivationTemplateId);
			model.ActivationDeactivationDefinition.DeactivationTemplate = availableDeactivationTemplates.SingleOrDefault(x => x.Id == DeactivationTemplateId);

			// Reference equality. If the template was changed or cleared, the posted rows describe
			// the old template's parameters, so all of them are skipped.
			if (model.ActivationDeactivationDefinition.ActivationTemplate != null &&
				model.ActivationDeactivationDefinition.ActivationTemplate == oldActivationTemplate)
			{
				// New values are always created as environment values. The parameter is looked up
				// in the current template, and the environment in the list given to
				// SetAvailableEnvironments.
				foreach (ParameterValueViewModel insertedParameterValue in InsertedActivationParameterValues)
				{
					IParameter parameter = model.ActivationDeactivationDefinition.ActivationTemplate.Parameters.SingleOrDefault(x => x.Id == insertedParameterValue.ParameterId);
					IEnvironmentParameterValue environmentParameterValue = model.ActivationDeactivationDefinition.AddEnvironmentParameterValue(parameter, availableEnvironments.SingleOrDefault(x => x.Id == insertedParameterValue.EnvironmentId));
					insertedParameterValue.UpdateModel(environmentParameterValue);
				}
				// Removal is searched only among environment values, so a default value that
				// arrives without a value is left as it is.
				foreach (ParameterValueViewModel removedParameterValue in RemovedActivationParameterValues)
				{
					IEnvironmentParameterValue environmentParameterValue = model.ActivationDeactivationDefinition.EnvironmentParameterValues.SingleOrDefault(x => x.Id == removedParameterValue.Id);
					if (environmentParameterValue != null)
						model.ActivationDeactivationDefinition.RemoveEnvironmentParameterValue(environmentParameterValue);
				}
				foreach (ParameterValueViewModel modifiedParameterValue in ModifiedActivationParameterValues)
				{
					// The row id is tried among default values first and then among environment
					// values. The cast gives both operands of ?? the same type.
					IParameterValue parameterValue = model.ActivationDeactivationDefinition.DefaultParameterValues.SingleOrDefault(x => x.Id == modifiedParameterValue.Id)
						?? (IParameterValue) model.ActivationDeactivationDefinition.EnvironmentParameterValues.SingleOrDefault(x => x.Id == modifiedParameterValue.Id);
					if (parameterValue != null)
						modifiedParameterValue.UpdateModel(parameterValue);
				}
			}

			// Mirrors the activation block for deactivation rows, again only when the template is
			// unchanged.
			if (model.ActivationDeactivationDefinition.DeactivationTemplate != null &&
				model.ActivationDeactivationDefinition.DeactivationTemplate == oldDeactivationTemplate)
			{
				foreach (ParameterValueViewModel insertedParameterValue in InsertedDeactivationParameterValues)
				{
					IParameter parameter = model.ActivationDeactivationDefinition.DeactivationTemplate.Parameters.SingleOrDefault(x => x.Id == insertedParameterValue.ParameterId);
					IEnvironmentParameterValue environmentParameterValue = model.ActivationDeactivationDefinition.AddEnvironmentParameterValue(parameter, availableEnvironments.SingleOrDefault(x => x.Id == insertedParameterValue.EnvironmentId));
					insertedParameterValue.UpdateModel(environmentParameterValue);
				}
				foreach (ParameterValueViewModel removedParameterValue in RemovedDeactivationParameterValues)
				{
					IEnvironmentParameterValue environmentParameterValue = model.ActivationDeactivationDefinition.EnvironmentParameterValues.SingleOrDefault(x => x.Id == removedParameterValue.Id);
					if (environmentParameterValue != null)
						model.ActivationDeactivationDefinition.RemoveEnvironmentParameterValue(environmentParameterValue);
				}
				foreach (ParameterValueViewModel modifiedParameterValue in ModifiedDeactivationParameterValues)
				{
					IParameterValue parameterValue = model.ActivationDeactivationDefinition.DefaultParameterValues.SingleOrDefault(x => x.Id == modifiedParameterValue.Id)
						?? (IParameterValue) model.ActivationDeactivationDefinition.EnvironmentParameterValues.SingleOrDefault(x => x.Id == modifiedParameterValue.Id);
					if (parameterValue != null)
						modifiedParameterValue.UpdateModel(parameterValue);
				}
			}
		}
		#endregion

		#region Selection Lists

		/// <summary>
		/// Kept out of JSON output. ToList materializes the stored source on each get. Select is
		/// lazy, so every enumeration builds new UserViewModel instances.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<UserViewModel> AvailableUsers
		{
			get
			{
				return availableUsers
					.ToList()
					.Select(x => new UserViewModel(x));
			}
		}
		/// <summary>
		/// Also feeds the lookup of ResponsibleId in UpdateModel, so it must be called before that
		/// method runs.
		/// </summary>
		public void SetAvailableUsers(IEnumerable<RENTELIO.Domain.Users.User> availableUsers)
		{
			this.availableUsers = availableUsers;
		}
		private IEnumerable<RENTELIO.Domain.Users.User> availableUsers;

		[JsonIgnore]
		public IEnumerable<ServerRoleViewModel> AvailableServerRoles
		{
			get
			{
				return availableServerRoles
					.ToList()
					.Select(x => new ServerRoleViewModel(x));
			}
		}
		/// <summary>
		/// Supplies the server roles that UpdateModel searches for RequiredServerRoleId.
		/// </summary>
		public void SetAvailableServerRoles(IEnumerable<ServerRole> availableServerRoles)
		{
			this.availableServerRoles = availableServerRoles;
		}
		private IEnumerable<ServerRole> availableServerRoles;

		[JsonIgnore]
		public IEnumerable<TemplateViewModel> AvailableActivationTemplates
		{
			get
			{
				return availableActivationTemplates
					.ToList()
					.Select(x => new TemplateViewModel(x));
			}
		}
		/// <summary>
		/// Supplies the templates that UpdateModel searches for ActivationTemplateId.
		/// </summary>
		public void SetAvailableActivationTemplates(IEnumerable<ActivationTemplate> availableActivationTemplates)
		{
			this.availableActivationTemplates = availableActivationTemplates;
		}
		private IEnumerable<ActivationTemplate> availableActivationTemplates;

		[JsonIgnore]
		public IEnumerable<TemplateViewModel> AvailableDeactivationTemplates
		{
			get
			{
				return availableDeactivationTemplates
					.ToList()
					.Select(x => new TemplateViewModel(x));
			}
		}
		/// <summary>
		/// Supplies the templates that UpdateModel searches for DeactivationTemplateId.
		/// </summary>
		public void SetAvailableDeactivationTemplates(IEnumerable<DeactivationTemplate> availableDeactivationTemplates)
		{
			this.availableDeactivationTemplates = availableDeactivationTemplates;
		}
		private IEnumerable<DeactivationTemplate> availableDeactivationTemplates;

		/// <summary>
		/// Environments have no public view list. They are used only to resolve EnvironmentId on
		/// inserted rows.
		/// </summary>
		public void SetAvailableEnvironments(IEnumerable<Environment> availableEnvironments)
		{
			this.availableEnvironments = availableEnvironments;
		}
		private IEnumerable<Environment> availableEnvironments;
		#endregion

		#region Private Getters

		/// <summary>
		/// Id 0 marks a row that is not yet stored, and HasValue decides whether it is kept. The
		/// four cases work out as follows: Id 0 with a value is inserted; Id 5 without a value is
		/// removed; Id 5 with a value is modified; Id 0 without a value appears in no list and is
		/// ignored.
		/// </summary>
		private IEnumerable<ParameterValueViewModel> InsertedActivationParameterValues
		{
			get
			{
				return ActivationParameterValues.Where(x => x.Id == 0 && x.HasValue);
			}
		}
		private IEnumerable<ParameterValueViewModel> RemovedActivationParameterValues
		{
			get
			{
				// A stored row whose value was cleared; UpdateModel deletes the matching
				// environment value if one exists.
				return ActivationParameterValues.Where(x => x.Id != 0 && !x.HasValue);
			}
		}
		private IEnumerable<ParameterValueViewModel> ModifiedActivationParameterValues
		{
			get
			{
				// A stored row that still has a value; its value is copied onto the matching
				// default or environment value.
				return ActivationParameterValues.Where(x => x.Id != 0 && x.HasValue);
			}
		}
		private IEnumerable<ParameterValueViewModel> InsertedDeactivationParameterValues
		{
			get
			{
				// The same rule applied to the deactivation rows. These getters are re-evaluated
				// each time they are enumerated.
				return DeactivationParameterValues.Where(x => x.Id == 0 && x.HasValue);
			}
		}
		private IEnumerable<ParameterValueViewModel> RemovedDeactivationParameterValues
		{
			get
			{
				return DeactivationParameterValues.Where(x => x.Id != 0 && !x.HasValue);
			}
		}
		private IEnumerable<ParameterValueViewModel> ModifiedDeactivationParameterValues
		{
			get
			{
				return DeactivationParameterValues.Where(x => x.Id != 0 && x.HasValue);
			}
		}
		#endregion
	}
}
