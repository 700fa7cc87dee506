/*
 * Purpose values that TemplateController.CreateModel switches on to choose a factory.
 */
namespace RENTELIO.Web.Models.Infrastructure
{
    public enum TemplatePurpose
    {
        Activation = 0,
        Deactivation = 1,
        Deployment = 2
    }
}
