/*
 * Holds the release deployment logs shown in an audit list and derives the choices for its filter
 * controls from those same logs, so each filter only offers values that occur in the list.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using System.Linq;

namespace RENTELIO.Web.Models.Audit
{
    public class ReleaseDeploymentLogListViewModel
    {
        public IEnumerable<ReleaseDeploymentLog> ReleaseDeploymentLogs { get; private set; }
        /// <summary>
        /// Each filter property re-enumerates the logs on every access, and Distinct uses the
        /// element types' own equality, so two separate objects with equal data are listed twice
        /// unless those types override equality.
        /// </summary>
        public IEnumerable<IRelease> FilterReleases { get { return ReleaseDeploymentLogs.Select(x => x.Release).Distinct(); } }
        public IEnumerable<IEnvironment> FilterEnvironments { get { return ReleaseDeploymentLogs.Select(x => x.Environment).Distinct(); } }
        public IEnumerable<DeploymentStatus> FilterStatus { get { return ReleaseDeploymentLogs.Select(x => x.Status).Distinct(); } }
        public IEnumerable<IUser> FilterResponsibles { get { return ReleaseDeploymentLogs.Select(x => x.Responsible).Distinct(); } }

        public ReleaseDeploymentLogListViewModel(IEnumerable<ReleaseDeploymentLog> releaseDeploymentLogs)
        {
            this.ReleaseDeploymentLogs = releaseDeploymentLogs;
        }
    
    }
}
