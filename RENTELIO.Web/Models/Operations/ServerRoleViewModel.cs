/*
 * Maps a server role with its server assignments and components for editing, and writes back
 * changes to enabled state and assignments. UpdateModel removes deleted assignments and then adds
 * new ones. New assignments are resolved by id against the server and environment lists given
 * through SetAvailableServers and SetAvailableEnvironments. Those calls must come before
 * UpdateModel or NewServerAssignment.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Operations;
using System.Linq;
using RENTELIO.Web.Models.Development;
using Newtonsoft.Json;
using RENTELIO.Domain.Development;

namespace RENTELIO.Web.Models.Operations
{
	public class ServerRoleViewModel : BaseDescribedViewModel<IServerRole>, IAjaxEnabledViewModel
	{
		public bool Enabled { get; set; }

		public List<ServerAssignmentViewModel> Assignments { get; set; }

		/// <summary>
		/// Components are display-only: they are left out of JSON and UpdateModel never writes them
		/// back.
		/// </summary>
		[JsonIgnore]
		public List<ComponentViewModel> Components { get; set; }

		public string PostUrl { get; set; }

		private IEnumerable<Server> availableServers;

		private IEnumerable<Environment> availableEnvironments;

		public ServerRoleViewModel()
			: base()
		{
			Assignments = new List<ServerAssignmentViewModel>();
			Components = new List<ComponentViewModel>();
		}

		public ServerRoleViewModel(IServerRole model)
			: base(model)
		{
			Assignments = new List<ServerAssignmentViewModel>();
			Components = new List<ComponentViewModel>();
			Enabled = model.Enabled;
			foreach (var assignment in model.Assignments)
				Assignments.Add(new ServerAssignmentViewModel(assignment));
			foreach (var component in model.Components)
				Components.Add(new ComponentViewModel(component));
		}

		public override void UpdateModel(IServerRole model)
		{
			base.UpdateModel(model);
			model.Enabled = Enabled;
			// Each removal unassigns the server and environment of the stored assignment that has
			// the posted Id.
			foreach (var removedAssignment in RemovedAssignments)
			{
				var assignment = model.Assignments.SingleOrDefault(x => x.Id == removedAssignment.Id);
				model.Unassign(assignment.Server, assignment.Environment);
			}
			foreach (var insertedAssignment in InsertedAssignments)
				model.Assign(GetServer(insertedAssignment), GetEnvironment(insertedAssignment));
			// We don't support updates, so modifiedAssignments are not relevant.
		}

		private IEnumerable<ServerAssignmentViewModel> InsertedAssignments
		{
			get
			{
				return Assignments.Where(x => x.Id == 0 && !x._destroy);
			}
		}

		private IEnumerable<ServerAssignmentViewModel> RemovedAssignments
		{
			get
			{
				return Assignments.Where(x => x.Id != 0 && x._destroy);
			}
		}

		public void SetAvailableServers(IEnumerable<Server> availableServers)
		{
			// ToArray takes a snapshot, so the repeated lookups in GetServer do not re-enumerate
			// the source.
			this.availableServers = availableServers.ToArray();
		}

		public void SetAvailableEnvironments(IEnumerable<Environment> availableEnvironments)
		{
			this.availableEnvironments = availableEnvironments.ToArray();
		}

		/// <summary>
		/// Returns a blank assignment that shares this role's server and environment lists, for use
		/// as a new row.
		/// </summary>
		public ServerAssignmentViewModel NewServerAssignment()
		{
			var result = new ServerAssignmentViewModel();
			result.SetAvailableServers(availableServers);
			result.SetAvailableEnvironments(availableEnvironments);
			return result;
		}

		private IServer GetServer(ServerAssignmentViewModel assignment)
		{
			return availableServers.SingleOrDefault(x => x.Id == assignment.ServerId);
		}

		private IEnvironment GetEnvironment(ServerAssignmentViewModel assignment)
		{
			return availableEnvironments.SingleOrDefault(x => x.Id == assignment.EnvironmentId);
		}
	}
}
