/*
 * Form model for a server and its environment/role assignments, also serialised to JSON for AJAX
 * pages. The controller supplies locations, environments and roles through the SetAvailable
 * methods. Those snapshots fill the dropdowns and new assignment rows, and let UpdateModel turn
 * posted ids into domain objects. UpdateModel copies the simple fields, then unassigns the rows
 * marked for removal before assigning the new ones.
 */
namespace RENTELIO.Web.Models.Operations
{
    using System.Collections.Generic;
    using System.Linq;
    using RENTELIO.Domain.Operations;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;
    using Newtonsoft.Json;
    using RENTELIO.Domain;

    public class ServerViewModel : BaseNamedViewModel<IServer>, IAjaxEnabledViewModel
    {
        [Required(ErrorMessage = "You must provide an Address")]
        public string Address { get; set; }
        public bool Enabled { get; set; }
        [Required(ErrorMessage = "You must provide a Location")]
        public int? LocationId { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Rows posted back from the form: Id 0 marks a row added on the client, and _destroy marks
        /// a row to be removed.
        /// </summary>
        public List<ServerAssignmentViewModel> Assignments { get; set; }
        public string PostUrl { get; set; }

        private IEnumerable<Location> availableLocations;
        private IEnumerable<ServerRole> availableServerRoles;
        private IEnumerable<Environment> availableEnvironments;


        public ServerViewModel()
        {
            // Both constructors start with an empty list, so a server without assignments still
            // gives a non-null collection.
            this.Assignments = new List<ServerAssignmentViewModel>();
        }

        public ServerViewModel(IServer model) : base(model)
        {
            this.Assignments = new List<ServerAssignmentViewModel>();
            this.Enabled = model.Enabled;
            this.Address = model.Address;


            if (model.Location != null)
            {
                this.LocationId = model.Location.Id;
                this.Location = model.Location.Name;
            }

            foreach (var assignment in model.Assignments)
            {
                this.Assignments.Add(new ServerAssignmentViewModel(assignment));
            }
        }

        public override void UpdateModel(IServer model)
        {
            base.UpdateModel(model);

            model.Enabled = this.Enabled;
            model.Address = this.Address;
            // LocationId is Required, so it has a value once validation passed; an id not among
            // the available locations leaves the server with a null location.
            model.Location = this.availableLocations.SingleOrDefault(x => x.Id == this.LocationId.Value);

            foreach (ServerAssignmentViewModel removedAssignment in this.RemovedAssignments)
            {
                // Removed rows are matched to the server's assignments by Id, then unassigned by
                // their environment and role pair.
                var assignment = model.Assignments.SingleOrDefault(x => x.Id == removedAssignment.Id);
                model.Unassign(assignment.Environment, assignment.ServerRole);
            }           

            foreach (ServerAssignmentViewModel  insertedAssignment in this.InsertedAssignments)
            {
                model.Assign(this.GetEnvironment(insertedAssignment), this.GetServerRole(insertedAssignment));
            }
        }


        private IEnumerable<ServerAssignmentViewModel> InsertedAssignments
        {
            get{
                // Example: rows {Id 0, keep}, {Id 0, destroy}, {Id 7, destroy} and {Id 9, keep}
                // give one insert (the first) and one removal (Id 7). The second row was added and
                // dropped on the client, and Id 9 is left untouched.
                return this.Assignments.Where(x => x.Id == 0 && !x._destroy);
            }
        }

        private IEnumerable<ServerAssignmentViewModel> RemovedAssignments
        {
            get
            {
                return this.Assignments.Where(x => x.Id != 0 && x._destroy);                
            }
        }


        public void SetAvailableLocations(IEnumerable<Location> availableLocations)
        {
            // ToArray takes a snapshot, so a lazy query passed in is run once here rather than on
            // each lookup.
            this.availableLocations = availableLocations.ToArray();
        }

        /// <summary>
        /// Newtonsoft leaves this list out when the view model is serialised to JSON.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<LocationViewModel> AvailableLocations
        {
            get
            {
                return this.availableLocations.Select(x => new LocationViewModel(x));
            }
        }


        public void SetAvailableServerRoles(IEnumerable<ServerRole> availableServerRoles)
        {
            this.availableServerRoles = availableServerRoles.ToArray();
        }


        public void SetAvailableEnvironments(IEnumerable<Environment> availableEnvironments)
        {
            this.availableEnvironments = availableEnvironments.ToArray();
        }

        public ServerAssignmentViewModel NewServerAssignment()
        {
            // Blank row carrying the same environment and role choices; SetAvailableEnvironments
            // and SetAvailableServerRoles must have run first.
            var result = new ServerAssignmentViewModel();
            result.SetAvailableEnvironments(this.availableEnvironments);
            result.SetAvailableServerRoles(this.availableServerRoles);

            return result;
        }

        private IEnvironment GetEnvironment(ServerAssignmentViewModel assignment)
        {
            // Returns null when the posted id is not among the supplied environments;
            // GetServerRole does the same for roles.
            return this.availableEnvironments.SingleOrDefault(x => x.Id == assignment.EnvironmentId);
        }

        private IServerRole GetServerRole(ServerAssignmentViewModel assignment)
        {
            return this.availableServerRoles.SingleOrDefault(x => x.Id == assignment.ServerRoleId);
        }
    }
}
