/*
 * Maps a template, together with its parameter list, to a model for forms and ajax, and back. The
 * constructor takes an editor for the template type from the registry to turn binary content into
 * text. It derives Purpose from the template interface the model implements and wraps each
 * parameter. UpdateModel writes the scalar fields and converts the text back to binary with the
 * same editor. It then applies parameter edits, split by Id and the client-set _destroy flag:
 * modified first, then removed, then inserted. PackageViewModel maps a package and flags whether
 * it is its version's active package.
 */
using System.Collections.Generic;
using RENTELIO.Domain;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Web.Models.Development;
using RENTELIO.Domain.Development;
using System;
using System.Linq;
using RENTELIO.Web.Support.TemplateContentEdition;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace RENTELIO.Web.Models.Infrastructure
{
	public class TemplateViewModel : BaseDescribedViewModel<ITemplate>, IAjaxEnabledViewModel
	{
		public bool Enabled { get; set; }

		public string Content { get; set; }

		[Required(ErrorMessage = "You must provide a Template Type")]
		[HiddenInput(DisplayValue = false)]
		public int? TemplateTypeId { get; set; }

		[Display(Name = "Template Type")]
		public string TemplateType { get; set; }

		[Display(Name = "Support For Multiple Servers")]
		public bool MultipleServersSupport { get; set; }

		[Required(ErrorMessage = "You must select a Purpose")]
		[JsonConverter(typeof(StringEnumConverter))]
		public TemplatePurpose Purpose { get; set; }

		public List<ParameterViewModel> Parameters { get; set; }

		public string PostUrl { get; set; }

		public TemplateViewModel()
			: base()
		{
			// Starts with an empty list so the parameter filters and views work on a fresh model.
			Parameters = new List<ParameterViewModel>();
		}

		public TemplateViewModel(ITemplate model)
			: base(model)
		{
			Parameters = new List<ParameterViewModel>();
			Enabled = model.Enabled;
			MultipleServersSupport = model.MultipleServersSupport;
			if (model.Type != null)
			{
				TemplateTypeId = model.Type.Id;
				TemplateType = model.Type.Name;
				// ContentEditor is only set here when the template has a type. UpdateModel uses it
				// without a check, so it must be assigned before UpdateModel runs.
				ContentEditor = TemplateContentEditorRegistry.Instance.GetEditor(model.Type);
				Content = ContentEditor.Converter.ToString(model.Content);
			}
			// The first interface that matches wins. If none match, Purpose keeps the enum's
			// default value.
			if (model is IActivationTemplate)
				Purpose = TemplatePurpose.Activation;
			else if (model is IDeactivationTemplate)
				Purpose = TemplatePurpose.Deactivation;
			else if (model is IDeploymentTemplate)
				Purpose = TemplatePurpose.Deployment;
			foreach (var parameter in model.Parameters)
				Parameters.Add(new ParameterViewModel(parameter));
		}

		public override void UpdateModel(ITemplate model)
		{
			base.UpdateModel(model);
			model.Enabled = Enabled;
			model.MultipleServersSupport = MultipleServersSupport;
			model.Content = ContentEditor.Converter.ToBinaryContent(Content);
			// Each posted parameter is matched to the stored one by Id with SingleOrDefault. An Id
			// that is not on the model passes null to UpdateModel.
			foreach (var modifiedParameter in ModifiedParameters)
			{
				var parameter = model.Parameters.SingleOrDefault(x => x.Id == modifiedParameter.Id);
				modifiedParameter.UpdateModel(parameter);
			}
			foreach (var removedParameter in RemovedParameters)
			{
				var parameter = model.Parameters.SingleOrDefault(x => x.Id == removedParameter.Id);
				model.RemoveParameter(parameter);
			}
			foreach (var insertedParameter in InsertedParameters)
			{
				// Name, description and type are given at creation, and UpdateModel then copies
				// the remaining described fields.
				var parameter = model.CreateParameter(insertedParameter.Name, insertedParameter.Description, insertedParameter.Type);
				insertedParameter.UpdateModel(parameter);
			}
		}

		/// <summary>
		/// Id 0 means the parameter is not saved yet. A row with Id 0 and _destroy true falls into
		/// none of the three sets, so a parameter added and deleted in the same edit is simply
		/// dropped.
		/// </summary>
		private IEnumerable<ParameterViewModel> InsertedParameters
		{
			get
			{
				return Parameters.Where(x => x.Id == 0 && !x._destroy);
			}
		}

		private IEnumerable<ParameterViewModel> RemovedParameters
		{
			get
			{
				return Parameters.Where(x => x.Id != 0 && x._destroy);
			}
		}

		private IEnumerable<ParameterViewModel> ModifiedParameters
		{
			get
			{
				return Parameters.Where(x => x.Id != 0 && !x._destroy);
			}
		}

		private IEnumerable<Domain.Infrastructure.TemplateType> availableTemplateTypes;

		public void SetAvailableTemplateTypes(IEnumerable<Domain.Infrastructure.TemplateType> availableTemplateTypes)
		{
			this.availableTemplateTypes = availableTemplateTypes;
		}

		[JsonIgnore]
		public IEnumerable<TemplateTypeViewModel> AvailableTemplateTypes
		{
			get
			{
				// SetAvailableTemplateTypes must be called first. Each enumeration creates new
				// TemplateTypeViewModel objects.
				return availableTemplateTypes.ToList().Select(x => new TemplateTypeViewModel(x));
			}
		}

		[JsonIgnore]
		public TemplateContentEditor ContentEditor { get; set; }
	}

	public class ParameterViewModel : BaseDescribedViewModel<IParameter>
	{
		[Required(ErrorMessage = "You must provide a Type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public ParameterType Type { get; set; }

		[HiddenInput(DisplayValue = false)]
		public bool _destroy { get; set; }

		public ParameterViewModel()
			: base()
		{ }

		public ParameterViewModel(IParameter model)
			: base(model)
		{
			Type = model.Type;
		}

		public override void UpdateModel(IParameter model)
		{
			base.UpdateModel(model);
			model.Type = Type;
		}
	}

	public class PackageViewModel : BaseViewModel<IPackage>
	{
		public string PackageType { get; set; }

		public string Comment { get; set; }

		public bool IsActive { get; set; }

		public PackageViewModel()
			: base()
		{ }

		public PackageViewModel(IPackage model)
			: base(model)
		{
			PackageType = model.Type.Name;
			Comment = model.Comment;
			// Active means this package's Id equals the Id of the active package of its own
			// version.
			IsActive = model.Id.Equals(model.Version.ActivePackage.Id);
		}
	}
}
