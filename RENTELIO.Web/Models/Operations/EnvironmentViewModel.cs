/*
 * Moves an environment's flags, responsible user and server assignments between the domain object
 * and an editable form. The model constructor copies the environment out. Before UpdateModel or
 * AvailableUsers is used, the three Set methods must be called, because the responsible user,
 * servers and roles are resolved by id against those lists. Each assignment row's Id and _destroy
 * flag say whether it is new, removed or kept, and UpdateModel turns that into Assign and Unassign
 * calls.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Users;
using Newtonsoft.Json;

namespace RENTELIO.Web.Models.Operations
{
    public class EnvironmentViewModel : BaseDescribedViewModel<IEnvironment>, IAjaxEnabledViewModel
    {
        private IEnumerable<User> availableUsers;
        private IEnumerable<ServerRole> availableServerRoles;
        private IEnumerable<Server> availableServers;

        [Display(Name = "Is Production")]
        public bool IsProduction { get; set; }

        public bool Enabled { get; set; }

        [Required(ErrorMessage = "You must provide a Responsible")]
        [HiddenInput(DisplayValue = false)]
        public int? ResponsibleId { get; set; }

        public string Responsible { get; set; }

        public List<ServerAssignmentViewModel> Assignments { get; set; }

        public string PostUrl { get; set; }

        public EnvironmentViewModel()
        {
            this.Assignments = new List<ServerAssignmentViewModel>();
        }

        public EnvironmentViewModel(IEnvironment model)
            : base(model)
        {
            this.Assignments = new List<ServerAssignmentViewModel>();
            this.Enabled = model.Enabled;
            this.IsProduction = model.IsProduction;
            if(model.Responsible != null)
            {
                ResponsibleId = model.Responsible.Id;
                Responsible = model.Responsible.Name;
            }
            foreach (var assignment in model.Assignments)
            {
                Assignments.Add(new ServerAssignmentViewModel(assignment));
            }

        }

        public override void UpdateModel(IEnvironment model)
        {
            base.UpdateModel(model);
            model.Enabled = this.Enabled;
            model.IsProduction = this.IsProduction;
            // SingleOrDefault leaves Responsible null when the id is not among the users given to
            // SetAvailableUsers.
            model.Responsible = availableUsers.SingleOrDefault(x => x.Id == this.ResponsibleId.Value);
            // Removals run before insertions. Each removed row's Id must match one of the
            // environment's assignments, otherwise the lookup returns null and reading its Server
            // throws.
            foreach (var assignmentModel in RemovedAssignments)
            {
                IServerAssignment assignment = model.Assignments.SingleOrDefault(x => x.Id == assignmentModel.Id);
                model.Unassign(assignment.Server, assignment.ServerRole);
            }
            foreach (var assignmentModel in InsertedAssignments)
            {
                model.Assign(GetServer(assignmentModel), GetServerRole(assignmentModel));
            }
        }

        /// <summary>
        /// Example: a row (Id 0, kept) is assigned, (Id 5, destroyed) is unassigned, (Id 0,
        /// destroyed) is ignored since it never existed, and (Id 7, kept) is left as is even if its
        /// server or role changed.
        /// </summary>
        private IEnumerable<ServerAssignmentViewModel> InsertedAssignments
        {
            get { return Assignments.Where(x => x.Id == 0 && !x._destroy); }
        }

        private IEnumerable<ServerAssignmentViewModel> RemovedAssignments
        {
            get
            {
                return Assignments.Where(x => x.Id != 0 && x._destroy);
            }
        }
        [JsonIgnore]
        public IEnumerable<UserViewModel> AvailableUsers
        {
            get
            {
                return availableUsers.ToList().Select(x => new UserViewModel(x));
            }
        }

        /// <summary>
        /// ToArray snapshots the source, so later enumeration neither reruns a query nor sees later
        /// changes.
        /// </summary>
        public void SetAvailableUsers(IEnumerable<User> availableUsers)
        {
            this.availableUsers = availableUsers.ToArray();
        }

        public void SetAvailableServerRoles(IEnumerable<ServerRole> availableServerRoles)
        {
            this.availableServerRoles = availableServerRoles.ToArray();
        }

        public void SetAvailableServers(IEnumerable<Server> availableServers)
        {
            this.availableServers = availableServers.ToArray();
        }

        /// <summary>
        /// Gives a blank row the same server and role arrays for adding assignments on the form;
        /// its environment list is not set.
        /// </summary>
        public ServerAssignmentViewModel NewServerAssignment()
        {
            ServerAssignmentViewModel result = new ServerAssignmentViewModel();
            result.SetAvailableServers(availableServers);
            result.SetAvailableServerRoles(availableServerRoles);
            return result;
        }

        private IServer GetServer(ServerAssignmentViewModel assignment)
        {
            return availableServers.SingleOrDefault(x=>x.Id == assignment.ServerId);
        }

        private IServerRole GetServerRole(ServerAssignmentViewModel assignment)
        {
            return availableServerRoles.SingleOrDefault(x => x.Id == assignment.ServerRoleId);
        }
    }
}
