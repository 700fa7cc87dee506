/*
 * Lists and shows release deployment log entries for all four marked roles. Logs come from an
 * injected bag, which is read as an IQueryable and narrowed by optional filters before being
 * wrapped in a list view model.
 */
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Audit;
using RENTELIO.Web.Support;
using NailsFramework.IoC;
using NailsFramework.Persistence;
using NailsFramework.UserInterface;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Manager, UserRole.Developer, UserRole.Readonly)]
    public class DeploymentLogController : NailsController
    {
        [Inject]
        public IBag<ReleaseDeploymentLog> DeploymentLogs
        {
            private get;
            set;
        }

        public ViewResult Index()
        {
            // The plain GET passes all nulls to the filtering overload, so no filter applies and
            // every entry is listed.
            return Index(null, null, null, null);
        }

        [HttpPost]
        public ViewResult Index(int? releaseId = null, int? environmentId = null, int? responsibleId = null, DeploymentStatus? status = null)
        {
            // Each supplied filter adds another Where, so filters combine with AND. For example,
            // releaseId 3 with status 2 keeps only entries for release 3 that also have status
            // value 2.
            IQueryable<ReleaseDeploymentLog> logEntries = DeploymentLogs;
            if (releaseId.HasValue)
            {
                logEntries = logEntries.Where(x => x.Release.Id == releaseId.Value);
            }

            if (environmentId.HasValue)
            {
                logEntries = logEntries.Where(x => x.Environment.Id == environmentId.Value);
            }

            if (responsibleId.HasValue)
            {
                logEntries = logEntries.Where(x => x.Responsible.Id == responsibleId.Value);
            }

            if (status.HasValue)
            {
                // The status filter compares both enum values as integers.
                logEntries = logEntries.Where(x => (int)x.Status == (int)status.Value);
            }

            return View(new ReleaseDeploymentLogListViewModel(logEntries));
        }

        public ViewResult Details(int id)
        {
            return View(DeploymentLogs.GetById(id));
        }
    }
}
