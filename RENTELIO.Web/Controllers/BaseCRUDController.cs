/*
 * Generic create/read/update controller for one entity kind: TModel is the stored class,
 * TModelInterface its interface and TViewModel the form model. Entities come from an injected bag
 * and become view models through a constructor found once by reflection. Each view model passes
 * through PrepareViewModelForView before it is rendered or saved, so subclasses can load option
 * lists there. POST actions validate, apply the view model to the entity, and on a DomainException
 * cancel the current unit of work and show the form again with the message.
 */
using System.Reflection;
using System;

namespace RENTELIO.Web.Controllers
{
    using System.Linq;
    using System.Web.Mvc;
    using RENTELIO.Domain;
    using RENTELIO.Support.Exceptions;
    using RENTELIO.Web.Models;
    using NailsFramework.IoC;
    using NailsFramework.Persistence;
    using NailsFramework.UnitOfWork;
    using NailsFramework.UserInterface;

    public abstract class BaseCRUDController<TModelInterface, TModel, TViewModel> : NailsController where TModelInterface : IEntity
                                                                                                     where TModel : class, TModelInterface
                                                                                                     where TViewModel : BaseViewModel<TModelInterface>, new()
    {
        private ConstructorInfo constructorInfo;
        protected abstract TModel CreateModel(TViewModel viewModel);


        public BaseCRUDController()
        {
            // Looked up once per controller instance, so TViewModel needs a public constructor
            // accepting a TModel for GetViewModel to work.
            this.constructorInfo = typeof(TViewModel).GetConstructor(new[] { typeof(TModel) });
        }


        [Inject]
        public virtual CurrentUnitOfWork CurrentUnitOfWork { protected get; set; }

        [Inject]
        public virtual IBag<TModel> Entities { protected get; set; }

        protected virtual TModel GetModel(int id)
        {
            // Single throws when no entity, or more than one, has this id.
            return this.Entities.Single(x => x.Id == id);
        }

        protected virtual TViewModel CreateViewModel()
        {
            var viewModel = new TViewModel();
            this.PrepareViewModelForView(viewModel);
            return viewModel;
        }

        protected virtual TViewModel GetViewModel(int id)
        {            
            var viewModel = (TViewModel)this.constructorInfo.Invoke(new object[] { this.GetModel(id) });
            this.PrepareViewModelForView(viewModel);

            return viewModel;
        }

        protected virtual void PrepareViewModelForView(TViewModel viewModel)
        {
            
        }

        public virtual ViewResult Index()
        {
            return View(this.Entities);
        }

        public virtual ViewResult Details(int id)
        {
            return View(this.GetViewModel(id));
        }

        public virtual ViewResult Create()
        {
            return View(this.CreateViewModel());
        }

        [HttpPost]
        public virtual ActionResult Create(TViewModel viewModel)
        {
            // Runs before validation and before UpdateModel, so a redisplayed form gets its option
            // lists back and the view model's UpdateModel can resolve related entities from them.
            this.PrepareViewModelForView(viewModel);

            if (!this.ModelState.IsValid)
            {                
                return this.View(viewModel);
            }

            try
            {
                // CreateModel builds the entity from its required values, then UpdateModel copies
                // the remaining fields before Put adds it to the bag.
                var model = this.CreateModel(viewModel);
                viewModel.UpdateModel(model);
                this.Entities.Put(model);

                return this.RedirectToAction("Index");
            }
            catch (DomainException ex)
            {
                // The unit of work is cancelled before the error is shown; the empty key makes it
                // a model-level error rather than one tied to a field.
                this.CurrentUnitOfWork.Cancel();

                this.ModelState.AddModelError("", ex.Message);                

                return this.View(viewModel);
            }
        }

        public virtual ViewResult Edit(int id)
        {
            return View(this.GetViewModel(id));            
        }

        [HttpPost]
        public virtual ActionResult Edit(int id, TViewModel viewModel)
        {
            this.PrepareViewModelForView(viewModel);

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            try
            {
                // The loaded entity is changed in place by UpdateModel; no Put follows here.
                var model = this.GetModel(id);
                viewModel.UpdateModel(model);
                return this.RedirectToAction("Index");
            }
            catch (DomainException ex)
            {
                this.CurrentUnitOfWork.Cancel();

                this.ModelState.AddModelError("", ex.Message);
                return this.View(viewModel);
            }
        }
    }
}
