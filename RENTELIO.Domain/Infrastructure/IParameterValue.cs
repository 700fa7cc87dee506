/*
 * Describes one parameter's value within a definition, with a typed accessor for every
 * ParameterType and a method that copies the value into another instance.
 */
using System;
using System.Xml;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IParameterValue : IEntity
	{
		IDefinition Definition { get; }		
		
		IParameter Parameter { get; }

		bool BooleanValue { get; set; }

		DateTime DateTimeValue { get; set; }

		decimal DecimalValue { get; set; }

		int IntegerValue { get; set; }

		string StringValue { get; set; }

		Guid UniqueIdentifierValue { get; set; }
		
		XmlDocument XmlValue { get; set; }

		void CopyTo(IParameterValue target);
	}
}
