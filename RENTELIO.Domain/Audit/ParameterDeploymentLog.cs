/*
 * Base for the per-parameter entries of a version deployment log. Each entry keeps the parameter's
 * name and its value as text, both captured at construction. A static table maps each
 * ParameterType to a function that reads the matching typed property of the value and hands it to
 * ParameterValueSerializer. Subclasses add a check on the template kind after this base
 * constructor has run.
 */
using System.Collections.Generic;
using System.Xml;

using RENTELIO.Domain.Infrastructure;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Audit
{
	public abstract class ParameterDeploymentLog : NailsFramework.Persistence.Model<ParameterDeploymentLog>, IParameterDeploymentLog
	{
		/// <summary>
		/// Keyed by ParameterType. A type with no entry makes the constructor's lookup throw
		/// KeyNotFoundException.
		/// </summary>
		private static Dictionary<ParameterType, System.Func<IParameterValue, string>> serializationMethodsMap = new Dictionary<ParameterType, System.Func<IParameterValue, string>>();
		
		static ParameterDeploymentLog()
		{
			serializationMethodsMap.Add(ParameterType.Boolean, x => ParameterValueSerializer.Serialize(x.BooleanValue));
			serializationMethodsMap.Add(ParameterType.DateTime, x => ParameterValueSerializer.Serialize(x.DateTimeValue));
			serializationMethodsMap.Add(ParameterType.Decimal, x => ParameterValueSerializer.Serialize(x.DecimalValue));
			serializationMethodsMap.Add(ParameterType.Integer, x => ParameterValueSerializer.Serialize(x.IntegerValue));
			serializationMethodsMap.Add(ParameterType.String, x => ParameterValueSerializer.Serialize(x.StringValue));
			serializationMethodsMap.Add(ParameterType.UniqueIdentifier, x => ParameterValueSerializer.Serialize(x.UniqueIdentifierValue));
			serializationMethodsMap.Add(ParameterType.Xml, x => ParameterValueSerializer.Serialize(x.XmlValue));
		}
		
		public virtual int Id { get; private set; }
		
		public virtual IVersionDeploymentLog VersionDeploymentLog { get; private set; }
		
		public virtual string ParameterName { get; private set; }
		public virtual string ParameterValue { get; private set; }

		#region Constructors

		protected ParameterDeploymentLog()
        {
        }
        
        protected ParameterDeploymentLog(IVersionDeploymentLog versionDeploymentLog, IParameterValue parameterValue)
        	: this()
        {
        	this.VersionDeploymentLog = versionDeploymentLog;
			this.ParameterName = parameterValue.Parameter.Name;
			// The lookup uses the parameter's declared Type. Example: an Integer parameter with
			// IntegerValue 42 passes through XmlConvert and is stored as "42".
			this.ParameterValue = serializationMethodsMap[parameterValue.Parameter.Type].Invoke(parameterValue);
        }
		#endregion
	}
}
