/*
 * Stores a parameter's value as one serialized string and exposes it through seven typed
 * properties. Each getter and setter first checks that the parameter's declared type matches the
 * property's type, throwing InvalidParameterValueTypeException otherwise, and then converts
 * through ParameterValueSerializer. As a result, only the property matching Parameter.Type can be
 * used. CopyTo moves a value between two values whose parameters compare equal, rebuilding XML
 * rather than passing the same document.
 */
using System.Xml;
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;
using System;

namespace RENTELIO.Domain.Infrastructure
{
	public abstract class ParameterValue : Model<ParameterValue>, IParameterValue
	{
        public virtual int Id { get; private set; }

		public virtual IParameter Parameter { get; private set; }		
		
		public virtual IDefinition Definition { get; private set; }

		protected ParameterValue()
		{
		}		
		
		/// <summary>
		/// Parameter must be set before any typed property is used, because each access reads
		/// Parameter.Type.
		/// </summary>
		internal ParameterValue(IDefinition definition, IParameter parameter) : this()
		{
			this.Definition = definition;
			this.Parameter = parameter;
		}

        /// <summary>
        /// The single storage slot shared by all seven typed properties; writing through any
        /// property replaces whatever string was stored there.
        /// </summary>
        public virtual string SerializedValue { get; private set; }

		public virtual string StringValue
		{	
			get { return DeserializeAsString(); }
			set { Serialize(value); }
		}

		public virtual int IntegerValue
		{	
			get { return DeserializeAsInteger(); }
			set { Serialize(value); }
		}

		public virtual decimal DecimalValue
		{	
			get { return DeserializeAsDecimal(); }
			set { Serialize(value); }
		}

		public virtual DateTime DateTimeValue
		{	
			get { return DeserializeAsDateTime(); }
			set { Serialize(value); }
		}

		public virtual bool BooleanValue
		{	
			get { return DeserializeAsBoolean(); }
			set { Serialize(value); }
		}

		public virtual Guid UniqueIdentifierValue
		{	
			get { return DeserializeAsUniqueIdentifier(); }
			set { Serialize(value); }
		}

		public virtual XmlDocument XmlValue
		{	
			get { return DeserializeAsXml(); }
			set { Serialize(value); }
		}		
		
		/// <summary>
		/// Guards every typed read and write; for example, reading IntegerValue on a String
		/// parameter throws, passing the parameter's actual type and the requested Integer type.
		/// </summary>
		private void CheckParameterType(ParameterType requiredType)
		{
			if (Parameter.Type != requiredType)
				throw new InvalidParameterValueTypeException(Parameter.Type, requiredType);
		}

		/// <summary>
		/// Each Serialize overload is picked by the setter's value type, so overload resolution
		/// ties every property to its required ParameterType.
		/// </summary>
		private void Serialize(string value)
		{
			CheckParameterType(ParameterType.String);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(int value)
		{
			CheckParameterType(ParameterType.Integer);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(decimal value)
		{
			CheckParameterType(ParameterType.Decimal);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(DateTime value)
		{
			CheckParameterType(ParameterType.DateTime);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(bool value)
		{
			CheckParameterType(ParameterType.Boolean);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(Guid value)
		{
			CheckParameterType(ParameterType.UniqueIdentifier);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		private void Serialize(XmlDocument value)
		{
			CheckParameterType(ParameterType.Xml);
			SerializedValue = ParameterValueSerializer.Serialize(value);
		}

		/// <summary>
		/// Until a setter has run, SerializedValue is null, and it is handed to the serializer
		/// unchanged.
		/// </summary>
		private string DeserializeAsString()
		{
			CheckParameterType(ParameterType.String);
			return ParameterValueSerializer.DeserializeAsString(SerializedValue);
		}

		private int DeserializeAsInteger()
		{
			CheckParameterType(ParameterType.Integer);
			return ParameterValueSerializer.DeserializeAsInteger(SerializedValue);
		}

		private decimal DeserializeAsDecimal()
		{
			CheckParameterType(ParameterType.Decimal);
			return ParameterValueSerializer.DeserializeAsDecimal(SerializedValue);
		}

		private DateTime DeserializeAsDateTime()
		{   
			CheckParameterType(ParameterType.DateTime);
			return ParameterValueSerializer.DeserializeAsDateTime(SerializedValue);
		}

		private bool DeserializeAsBoolean()
		{
			CheckParameterType(ParameterType.Boolean);
			return ParameterValueSerializer.DeserializeAsBoolean(SerializedValue);
		}

		private Guid DeserializeAsUniqueIdentifier()
		{   
			CheckParameterType(ParameterType.UniqueIdentifier);
			return ParameterValueSerializer.DeserializeAsUniqueIdentifier(SerializedValue);
		}

		private XmlDocument DeserializeAsXml()
		{   
			CheckParameterType(ParameterType.Xml);
			return ParameterValueSerializer.DeserializeAsXml(SerializedValue);
		}

		/// <summary>
		/// Requires both values to belong to equal parameters; otherwise InvalidActionException is
		/// thrown before anything is written.
		/// </summary>
		public virtual void CopyTo(IParameterValue target)
		{
			if (!Parameter.Equals(target.Parameter))
				throw new InvalidActionException("Unable to copy the parameter value as the target belongs to a different parameter");

			// Reads through this value's typed getter and writes through the target's matching
			// setter, so the type checks run on both sides.
			switch (Parameter.Type)
			{
				case ParameterType.String: target.StringValue = StringValue; break;
				case ParameterType.Integer: target.IntegerValue = IntegerValue; break;
				case ParameterType.Decimal: target.DecimalValue = DecimalValue; break;
				case ParameterType.Boolean: target.BooleanValue = BooleanValue; break;
				case ParameterType.DateTime: target.DateTimeValue = DateTimeValue; break;
				case ParameterType.UniqueIdentifier: target.UniqueIdentifierValue = UniqueIdentifierValue; break;
				case ParameterType.Xml: 
					// Re-parsing OuterXml into a new XmlDocument gives the target its own
					// instance, so later edits to it do not touch the document read from this
					// value.
					var newXml = new XmlDocument();
					newXml.LoadXml(XmlValue.OuterXml);
					target.XmlValue = newXml;
				break;
			}
		}
	}
}
