/*
 * Represents one server-role-environment assignment as ids plus display names, with optional pick
 * lists for editing. The model constructor fills each id/name pair only when the referenced object
 * exists, leaving the nullable id null otherwise so the Required checks catch it. Each Available
 * list projects the input of the matching Set call into view models, so that setter must be called
 * before the getter is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using Newtonsoft.Json;

namespace RENTELIO.Web.Models.Operations
{
    public class ServerAssignmentViewModel : BaseViewModel<IServerAssignment>
    {
        private IEnumerable<ServerRole> availableServerRoles;
        private IEnumerable<Server> availableServers;
        private IEnumerable<Environment> availableEnvironments;

        [HiddenInput(DisplayValue = false)]
        [Required(ErrorMessage = "You must provide a Server")]
        public int? ServerId { get; set; }

        public string Server { get; set; }

        [HiddenInput(DisplayValue = false)]
        [Required(ErrorMessage = "You must provide a Server Role")]
        public int? ServerRoleId { get; set; }

        public string ServerRole { get; set; }

        [HiddenInput(DisplayValue = false)]
        [Required(ErrorMessage = "You must provide an Environment")]
        public int? EnvironmentId { get; set; }

        public string Environment { get; set; }

        /// <summary>
        /// Marks the row for deletion; EnvironmentViewModel unassigns rows that have a non-zero Id
        /// and this flag set, and skips new rows that carry it.
        /// </summary>
        public bool _destroy { get; set; }

        public ServerAssignmentViewModel()
        {
        }

        public ServerAssignmentViewModel(IServerAssignment model)
            : base(model)
        {
            if (model.Environment != null)
            {
                EnvironmentId = model.Environment.Id;
                Environment = model.Environment.Name;
            }
            if (model.ServerRole != null)
            {
                ServerRoleId = model.ServerRole.Id;
                ServerRole = model.ServerRole.Name;
            }
            if (model.Server != null)
            {
                ServerId = model.Server.Id;
                Server = model.Server.Name;
            }
        }

        [JsonIgnore]
        public IEnumerable<ServerRoleViewModel> AvailableServerRoles
        {
            get
            {
                // ToList runs the stored source before projecting, and the Select is deferred, so
                // every enumeration creates fresh view models.
                return availableServerRoles.ToList().Select(x => new ServerRoleViewModel(x));
            }
        }

        /// <summary>
        /// Stores the reference as given, unlike the setters of EnvironmentViewModel, so a lazy
        /// query is rerun on each read.
        /// </summary>
        public void SetAvailableServerRoles(IEnumerable<ServerRole> availableServerRoles)
        {
            this.availableServerRoles = availableServerRoles;
        }

        [JsonIgnore]
        public IEnumerable<ServerViewModel> AvailableServers
        {
            get
            {
                return availableServers.ToList().Select(x => new ServerViewModel(x));
            }
        }

        public void SetAvailableServers(IEnumerable<Server> availableServers)
        {
            this.availableServers = availableServers;
        }

        [JsonIgnore]
        public IEnumerable<EnvironmentViewModel> AvailableEnvironments
        {
            get
            {
                // Each EnvironmentViewModel built here also copies that environment's own
                // assignments.
                return availableEnvironments.ToList().Select(x => new EnvironmentViewModel(x));
            }
        }

        public void SetAvailableEnvironments(IEnumerable<Environment> availableEnvironments)
        {
            this.availableEnvironments = availableEnvironments;
        }
    }
}
