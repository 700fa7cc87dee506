/*
 * View-model bases copy entity data in both directions: each constructor taking an entity fills
 * the view model from it, and each UpdateModel override calls its base first, so the Id check runs
 * before Name and then Description are written back to the entity.
 */
namespace RENTELIO.Web.Models {
	using System;
	using System.Web.Mvc;
	using Domain;

	public abstract class BaseViewModel<T> : IViewModel where T : IEntity {

		[HiddenInput(DisplayValue = false)]
		public Int32 Id { get; set; }

		public BaseViewModel() {
		}

		public BaseViewModel(T model) {
			Id = model.Id;
		}

		/// <summary>
		/// Throws when the view model's Id differs from the entity's, so posted values are never
		/// written onto another record; derived overrides rely on calling this first.
		/// </summary>
		public virtual void UpdateModel(T model) {
			if (Id != model.Id)
				throw new Exception("The IDs don't match");
		}
	}

	public abstract class BaseNamedViewModel<T> : BaseViewModel<T>, INamedViewModel where T : INamedEntity {

		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "You must provide a name")]
		public String Name { get; set; }

		public BaseNamedViewModel() {
		}

		public BaseNamedViewModel(T model) : base(model) {
			Name = model.Name;
		}

		public override void UpdateModel(T model) {
			base.UpdateModel(model);
			model.Name = Name;
		}
	}

	public abstract class BaseDescribedViewModel<T> : BaseNamedViewModel<T>, IDescribedViewModel where T : IDescribedEntity {

		[System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.MultilineText)]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "You must provide a description")]
		public String Description { get; set; }

		public BaseDescribedViewModel() {
		}

		public BaseDescribedViewModel(T model) : base(model) {
			this.Description = model.Description;
		}

		public override void UpdateModel(T model) {
			base.UpdateModel(model);
			model.Description = this.Description;
		}
	}
}
