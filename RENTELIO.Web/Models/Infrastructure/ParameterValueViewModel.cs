/*
 * Converts a stored parameter value into a form that can be edited and sent as JSON, and then
 * writes it back. The constructors first copy the parameter's id, name and type, and then copy
 * only the one typed field that matches that type. XML content is turned into text with
 * ParameterValueSerializer. The environment and default overloads chain to that constructor and
 * then label the environment. HasValue, DisplayValue and UpdateModel all pick the same field by
 * ParameterType, and UpdateModel first checks that the value still belongs to the same parameter.
 */
using System;
using RENTELIO.Domain;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace RENTELIO.Web.Models.Infrastructure
{
	public class ParameterValueViewModel : BaseViewModel<IParameterValue>
	{
		public int ParameterId { get; set; }

		public string Parameter { get; set; }

		/// <summary>
		/// The type is serialized by its enum name rather than its number, so client script sees
		/// values such as "String" or "Xml".
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public ParameterType ParameterType { get; set; }

		public int? EnvironmentId { get; set; }

		public string Environment { get; set; }

		public string StringValue { get; set; }

		public int? IntegerValue { get; set; }

		public decimal? DecimalValue { get; set; }

		public DateTime? DateTimeValue { get; set; }

		public Guid? UniqueIdentifierValue { get; set; }

		public bool? BooleanValue { get; set; }

		public string XmlValue { get; set; }

		public ParameterValueViewModel()
			: base()
		{ }

		public ParameterValueViewModel(IParameterValue model)
			: base(model)
		{
			// This must run before the switch, because the switch reads the ParameterType set
			// here.
			SetParameterProperties(model.Parameter);
			// Only the field that matches the type is filled and the others stay null. A type not
			// listed here copies no value at all.
			switch (ParameterType)
			{
				case ParameterType.String:
					StringValue = model.StringValue;
					break;
				case ParameterType.Integer:
					IntegerValue = model.IntegerValue;
					break;
				case ParameterType.Decimal:
					DecimalValue = model.DecimalValue;
					break;
				case ParameterType.Boolean:
					BooleanValue = model.BooleanValue;
					break;
				case ParameterType.DateTime:
					DateTimeValue = model.DateTimeValue;
					break;
				case ParameterType.UniqueIdentifier:
					UniqueIdentifierValue = model.UniqueIdentifierValue;
					break;
				case ParameterType.Xml:
					XmlValue = ParameterValueSerializer.Serialize(model.XmlValue);
					break;
			}
		}

		public ParameterValueViewModel(IEnvironmentParameterValue model)
			: this(model as IParameterValue)
		{
			SetEnvironmentProperties(model.Environment);
		}

		/// <summary>
		/// A default value gets the fixed label "*Default*" while EnvironmentId stays null.
		/// </summary>
		public ParameterValueViewModel(IDefaultParameterValue model)
			: this(model as IParameterValue)
		{
			Environment = "*Default*";
		}

		/// <summary>
		/// Builds an empty value for a parameter and environment pair: every typed field is null,
		/// so HasValue is false.
		/// </summary>
		public ParameterValueViewModel(IParameter parameter, IEnvironment environment)
		{
			SetParameterProperties(parameter);
			SetEnvironmentProperties(environment);
		}

		private void SetParameterProperties(IParameter parameter)
		{
			ParameterId = parameter.Id;
			Parameter = parameter.Name;
			ParameterType = parameter.Type;
		}

		private void SetEnvironmentProperties(IEnvironment environment)
		{
			EnvironmentId = environment.Id;
			Environment = environment.Name;
		}

		[JsonIgnore]
		public bool HasValue
		{
			get
			{
				var result = false;
				switch (ParameterType)
				{
					case ParameterType.String:
						// For text, an empty string counts as no value. For the nullable types,
						// any set value counts, including 0 or false.
						result = !string.IsNullOrEmpty(StringValue);
						break;
					case ParameterType.Integer:
						result = IntegerValue.HasValue;
						break;
					case ParameterType.Decimal:
						result = DecimalValue.HasValue;
						break;
					case ParameterType.Boolean:
						result = BooleanValue.HasValue;
						break;
					case ParameterType.DateTime:
						result = DateTimeValue.HasValue;
						break;
					case ParameterType.UniqueIdentifier:
						result = UniqueIdentifierValue.HasValue;
						break;
					case ParameterType.Xml:
						result = !string.IsNullOrEmpty(XmlValue);
						break;
				}
				return result;
			}
		}

		public override void UpdateModel(IParameterValue model)
		{
			// Throws before any field is written, so form data never lands on another parameter's
			// value.
			if (ParameterId != model.Parameter.Id)
				throw new Exception("The IDs don't match");

			switch (ParameterType)
			{
				case ParameterType.String:
					model.StringValue = StringValue;
					break;
				case ParameterType.Integer:
					// Value throws InvalidOperationException when the field is null. Non-string
					// types therefore need HasValue to be true before UpdateModel is called.
					model.IntegerValue = IntegerValue.Value;
					break;
				case ParameterType.Decimal:
					model.DecimalValue = DecimalValue.Value;
					break;
				case ParameterType.Boolean:
					model.BooleanValue = BooleanValue.Value;
					break;
				case ParameterType.DateTime:
					model.DateTimeValue = DateTimeValue.Value;
					break;
				case ParameterType.UniqueIdentifier:
					model.UniqueIdentifierValue = UniqueIdentifierValue.Value;
					break;
				case ParameterType.Xml:
					// Parses the edited text back into XML, the reverse of the Serialize call in
					// the constructor.
					model.XmlValue = ParameterValueSerializer.DeserializeAsXml(XmlValue);
					break;
				default:
					break;
			}
		}

		[JsonIgnore]
		public string DisplayValue
		{
			get
			{
				// Types not listed below display as an empty string.
				var result = string.Empty;

				switch (ParameterType)
				{
					case ParameterType.String:
						result = ParameterValueSerializer.Serialize(StringValue);
						break;
					case ParameterType.Integer:
						// As in UpdateModel, reading an empty non-string value throws here. XML is
						// returned as stored because the constructor already holds it as text.
						result = ParameterValueSerializer.Serialize(IntegerValue.Value);
						break;
					case ParameterType.Decimal:
						result = ParameterValueSerializer.Serialize(DecimalValue.Value);
						break;
					case ParameterType.Boolean:
						result = ParameterValueSerializer.Serialize(BooleanValue.Value);
						break;
					case ParameterType.DateTime:
						result = ParameterValueSerializer.Serialize(DateTimeValue.Value);
						break;
					case ParameterType.UniqueIdentifier:
						result = ParameterValueSerializer.Serialize(UniqueIdentifierValue.Value);
						break;
					case ParameterType.Xml:
						result = XmlValue;
						break;
				}

				return result;
			}
		}
	}
}
