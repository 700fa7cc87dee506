/*
 * Edits a version of a component: the entity constructor flattens release, deployment template,
 * parameter values, dependencies and packages into bindable properties, and UpdateModel writes the
 * posted values back. UpdateModel and the AvailableReleases and AvailableDeploymentTemplates
 * getters read the lists passed through the SetAvailable methods, so those must be called first.
 * Parameter values are only written back while the chosen deployment template matches the one the
 * view model was built with.
 */
namespace RENTELIO.Web.Models.Development {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using System.Web.Mvc;
	using RENTELIO.Web.Models.Infrastructure;
	using Domain.Development;
	using Domain.Infrastructure;
	using Domain.Operations;
	using Newtonsoft.Json;
	using Environment = Domain.Operations.Environment;

	public class VersionViewModel : BaseDescribedViewModel<IVersion>, IAjaxEnabledViewModel {

		/// <summary>
		/// Lookup lists used to resolve posted ids to entities; each stays null until its matching
		/// SetAvailable method is called.
		/// </summary>
		private IEnumerable<Release> availableReleases;
		private IEnumerable<DeploymentTemplate> availableDeploymentTemplates;
		private IEnumerable<Environment> availableEnvironments;
		private IEnumerable<Component> availableDependencies;

		[HiddenInput(DisplayValue = false)]
		[Required]
		public Int32 ComponentId { get; set; }
		public String ComponentName { get; set; }
		[HiddenInput(DisplayValue = false)]
		public Int32? ReleaseId { get; set; }
		public String Release { get; set; }
		[HiddenInput(DisplayValue = false)]
		[Required(ErrorMessage = "You must provide a Deployment Template")]
		public Int32? DeploymentTemplateId { get; set; }
		[Display(Name = "Deployment Template")]
		public String DeploymentTemplate { get; set; }
		/// <summary>
		/// Template id the view model was built with, round-tripped as a hidden field so
		/// UpdateModel can tell whether the user switched templates.
		/// </summary>
		[HiddenInput(DisplayValue = false)]
		public Int32? OriginalDeploymentTemplateId { get; set; }
		public List<ParameterValueViewModel> DeploymentParameterValues { get; set; }
		[Display(Name = "Depends On")]
		public List<DependencyComponentViewModel> DependsOn { get; set; }
		public List<PackageViewModel> Packages { get; set; }
		public string PostUrl { get; set; }

		public VersionViewModel() {
			DeploymentParameterValues = new List<ParameterValueViewModel>();
			DependsOn = new List<DependencyComponentViewModel>();
			Packages = new List<PackageViewModel>();
		}

		public VersionViewModel(IVersion model, params IEnvironment[] environments) : base(model) {
			DeploymentParameterValues = new List<ParameterValueViewModel>();
			DependsOn = model.DependsOn.Select(x => new DependencyComponentViewModel(x)).ToList();
			Packages = model.Packages.Select(x => new PackageViewModel(x)).ToList();
			SetComponentData(model.Component);
			if (model.Release != null) {
				ReleaseId = model.Release.Id;
				Release = model.Release.Name;
			}
			if (model.DeploymentDefinition.DeploymentTemplate != null) {
				DeploymentTemplateId = model.DeploymentDefinition.DeploymentTemplate.Id;
				DeploymentTemplate = model.DeploymentDefinition.DeploymentTemplate.Name;

				foreach (IDefaultParameterValue defaultParameterValue in model.DeploymentDefinition.DefaultParameterValues)
					DeploymentParameterValues.Add(new ParameterValueViewModel(defaultParameterValue));

				foreach (IEnvironmentParameterValue environmentParameterValue in model.DeploymentDefinition.EnvironmentParameterValues)
					DeploymentParameterValues.Add(new ParameterValueViewModel(environmentParameterValue));

				// For every environment passed in, adds an empty entry for each template parameter
				// that has no value for that environment yet, so the form can offer a field for
				// it; with no environments passed, only stored values are listed.
				foreach (var environment in environments)
					foreach (var parameter in model.DeploymentDefinition.DeploymentTemplate.Parameters)
						if (model.DeploymentDefinition.GetEnvironmentParameterValue(parameter, environment) == null)
							DeploymentParameterValues.Add(new ParameterValueViewModel(parameter, environment));
			}
			OriginalDeploymentTemplateId = DeploymentTemplateId;
		}

		public VersionViewModel(IComponent component) : this() {
			SetComponentData(component);
		}

		private void SetComponentData(IComponent component) {
			if (component == null)
				throw new ArgumentNullException("The component can't be null");
			ComponentId = component.Id;
			ComponentName = component.Name;
		}

		public override void UpdateModel(IVersion model) {
			base.UpdateModel(model);

			// Resolves the posted template id against the available templates; a null id, or one
			// matching no template, clears the template.
			model.DeploymentDefinition.DeploymentTemplate = availableDeploymentTemplates.SingleOrDefault(x => x.Id == DeploymentTemplateId);
			// Posted parameter values refer to the original template's parameters, so they are
			// only applied when the template is unchanged and was set before.
			if (model.DeploymentDefinition.DeploymentTemplate != null && model.DeploymentDefinition.DeploymentTemplate.Id == OriginalDeploymentTemplateId && OriginalDeploymentTemplateId != null)
				UpdateDeploymentParameterValues(model);

			UpdateRelease(model);

			UpdateDependencies(model);
		}

		private void UpdateDeploymentParameterValues(IVersion model) {
			// Starts with every stored value; each one matched by a posted entry is taken out of
			// this list, and environment values still left at the end are deleted.
			var existingDeploymentParameterValues = model.DeploymentDefinition.DefaultParameterValues.Cast<IParameterValue>()
																					.Concat(model.DeploymentDefinition.EnvironmentParameterValues).ToList();
			// Entries without a value are skipped, so an environment value whose field was left
			// empty gets deleted below; for example, with stored values for environments A and B
			// and only A filled in, B's value is removed.
			foreach (var deploymentParameterValueViewModel in DeploymentParameterValues.Where(x => x.HasValue)) {
				IParameterValue parameterValue = null;

				var parameter = model.DeploymentDefinition.DeploymentTemplate.Parameters.SingleOrDefault(x => x.Id == deploymentParameterValueViewModel.ParameterId);
				// No environment id means the entry is the parameter's default value, which is
				// only updated here, never added.
				if (!deploymentParameterValueViewModel.EnvironmentId.HasValue) {
					parameterValue = model.DeploymentDefinition.GetDefaultParameterValue(parameter);
				}
				else {
					var environment = availableEnvironments.SingleOrDefault(x => x.Id == deploymentParameterValueViewModel.EnvironmentId.Value);
					parameterValue = model.DeploymentDefinition.GetEnvironmentParameterValue(parameter, environment);
					if (parameterValue == null)
						parameterValue = model.DeploymentDefinition.AddEnvironmentParameterValue(parameter, environment);
				}

				if (parameterValue != null) {
					deploymentParameterValueViewModel.UpdateModel(parameterValue);
					existingDeploymentParameterValues.Remove(parameterValue);
				}
			}
			// Default values left unmatched are kept; only environment-specific values are
			// removed.
			foreach (var environmentParameterValue in existingDeploymentParameterValues.Where(x => x is IEnvironmentParameterValue).Cast<IEnvironmentParameterValue>())
				model.DeploymentDefinition.RemoveEnvironmentParameterValue(environmentParameterValue);
		}

		/// <summary>
		/// A null ReleaseId detaches the version from its release; a different id moves it by
		/// removing it from the old release before adding it to the new one, and an unchanged id
		/// does nothing.
		/// </summary>
		private void UpdateRelease(IVersion model) {
			if (ReleaseId == null) {
				if (model.Release != null)
					model.Release.RemoveVersion(model);
			}
			else {
				var newRelease = availableReleases.SingleOrDefault(x => x.Id == ReleaseId);
				if (model.Release == null)
					newRelease.AddVersion(model);
				else if (model.Release.Id != ReleaseId.Value) {
					model.Release.RemoveVersion(model);
					newRelease.AddVersion(model);
				}
			}
		}

		/// <summary>
		/// Syncs dependencies by id: with current dependencies 1 and 2 and posted ids 2 and 3,
		/// dependency 1 is removed and 3 is added, but only if 3 is among the available
		/// dependencies.
		/// </summary>
		private void UpdateDependencies(IVersion model) {
			var selectedDependenciesIds = DependsOn.Select(x => x.Id).ToArray();
			var dependenciesToRemove = model.DependsOn.Where(x => !selectedDependenciesIds.Contains(x.Id)).ToArray();
			var dependenciesToAddIds = selectedDependenciesIds.Where(x => model.DependsOn.Count(y => y.Id == x) == 0).ToArray();

			foreach (var x in dependenciesToRemove)
				model.RemoveDependency(x);
			foreach (var x in availableDependencies.Where(x => dependenciesToAddIds.Contains(x.Id)))
				model.AddDependency(x);
		}

		public void SetAvailableReleases(IEnumerable<Release> availableReleases) { this.availableReleases = availableReleases; }
		/// <summary>
		/// The list is copied before projecting, and JsonIgnore keeps this property out of
		/// Newtonsoft.Json serialization of the view model.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<ReleaseViewModel> AvailableReleases { get { return availableReleases.ToList().Select(x => new ReleaseViewModel(x)); } }
		public void SetAvailableDeploymentTemplates(IEnumerable<DeploymentTemplate> availableDeploymentTemplates) { this.availableDeploymentTemplates = availableDeploymentTemplates; }
		[JsonIgnore]
		public IEnumerable<TemplateViewModel> AvailableDeploymentTemplates { get { return availableDeploymentTemplates.ToList().Select(x => new TemplateViewModel(x)); } }
		public void SetAvailableEnvironments(IEnumerable<Environment> availableEnvironments) { this.availableEnvironments = availableEnvironments; }
		/// <summary>
		/// Keeps the entities for UpdateDependencies and also builds the AvailableDependencies list
		/// from them, which, unlike the other available lists, is not JSON-ignored.
		/// </summary>
		public void SetAvailableDependencies(IEnumerable<Component> availableDependencies) {
			this.availableDependencies = availableDependencies;
			AvailableDependencies = availableDependencies.Select(x => new DependencyComponentViewModel(x)).ToList();
		}
		public List<DependencyComponentViewModel> AvailableDependencies { get; set; }
	}
}
