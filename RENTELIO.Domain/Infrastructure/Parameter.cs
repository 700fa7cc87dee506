/*
 * Defines a named, typed parameter that belongs to a template. The name is checked against a fixed
 * set of reserved names on every assignment, including the one in the internal constructor, and a
 * match throws InvalidParameterNameException. Type defaults to String. RemoveFromTemplate clears
 * only this side of the template link.
 */
using System;
using System.Linq;

using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Infrastructure
{
	public class Parameter : NailsFramework.Persistence.Model<Parameter>, IParameter
	{
		public virtual int Id { get; private set; }
		
		string name;
		public virtual string Name {
			get { return name; }
			set {
				// The comparison is case-sensitive: "componentName" is accepted while
				// "ComponentName" is refused. A null name is not reserved.
				if (ReservedNames.IsReserved(value))
					throw new InvalidParameterNameException(value);
				
				name = value;
			}
		}
		
		public virtual string Description { get; set; }
		public virtual ParameterType Type { get; set; }
		
		public virtual ITemplate Template { get; private set; }
		
		#region Constructors
		
		/// <summary>
		/// This path sets no name, so it skips the reserved-name check.
		/// </summary>
		protected Parameter()
		{
			this.Type = ParameterType.String;
		}
		
		internal Parameter(string name, string description, ParameterType type, ITemplate template)
			: this()
		{
			this.Name = name;
			this.Description = description;
			this.Type = type;
			
			this.Template = template;
		}
		#endregion
		
		#region Methods

		public override bool Equals(object obj)
		{
			return EntityEqualityHelper.Equals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		
		public virtual void RemoveFromTemplate()
		{
			this.Template = null;
		}

		#endregion
		
		#region Reserved Names
		
		public static class ReservedNames
		{
			public const string ComponentName = "ComponentName";
			public const string VersionName = "VersionName";
			public const string ReleaseName = "ReleaseName";
			public const string PackageComment = "PackageComment";
			public const string PackagePath = "PackagePath";
			public const string TargetServerAddress = "TargetServerAddress";
			public const string TargetServersAddresses = "TargetServersAddresses";
			
			public static bool IsReserved(string name)
			{
				return All.Contains(name);
			}
			
			/// <summary>
			/// This is the list IsReserved searches. A new constant is reserved only if it is also
			/// added here.
			/// </summary>
			public static readonly System.Collections.Generic.IEnumerable<string> All = new string[] {
				ComponentName,
				VersionName,
				ReleaseName,
				PackageComment,
				PackagePath,
				TargetServerAddress,
				TargetServersAddresses
			};
		}
		#endregion
	}
}
