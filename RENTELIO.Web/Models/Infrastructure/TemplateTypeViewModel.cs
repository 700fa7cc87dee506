/*
 * Form model for a template type. Besides the name and description handled by its base, it copies
 * the Enabled flag and the converter type and view name used for editing template content. These
 * are copied in both directions between form and domain object, and the two editor settings are
 * required fields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RENTELIO.Domain;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Web.Models.Infrastructure
{
    public class TemplateTypeViewModel : BaseDescribedViewModel<ITemplateType>
    {
        public bool Enabled { get; set; }

        [Required(ErrorMessage = "You must provide the type to be used for converting the Template Content for edition")]
        [Display(Name = "Converter type for the Template's Content edition")]
        public string TemplateContentEditorConverterType { get; set; }

        [Display(Name = "View name for the Template's Content edition")]
        [Required(ErrorMessage = "You must provide the name of the Template Content edition view")]
        public string TemplateContentEditorViewName { get; set; }

        /// <summary>
        /// Neither constructor sets these option lists, so they stay null until something assigns
        /// them.
        /// </summary>
        public IEnumerable<string> AvailableTemplateContentEditorConverterTypes { get; set; }
        public IEnumerable<string> AvailableTemplateContentEditorViewNames { get; set; }


        /// <summary>
        /// Parameterless constructor used for model binding and for new template types.
        /// </summary>
        public TemplateTypeViewModel() { }

        public TemplateTypeViewModel(ITemplateType model)
            : base(model)
        {
            this.Enabled = model.Enabled;
            this.TemplateContentEditorConverterType = model.TemplateContentEditorConverterType;
            this.TemplateContentEditorViewName = model.TemplateContentEditorViewName;
        }

        /// <summary>
        /// All three fields are overwritten from the form, so the posted values fully replace the
        /// stored ones.
        /// </summary>
        public override void UpdateModel(ITemplateType model)
        {
            base.UpdateModel(model);

            model.Enabled = this.Enabled;
            model.TemplateContentEditorConverterType = this.TemplateContentEditorConverterType;
            model.TemplateContentEditorViewName = this.TemplateContentEditorViewName;
        }
    }
}
