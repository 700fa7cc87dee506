/*
 * Creates a parameter value that starts out holding a neutral default for its parameter's type. A
 * static map, filled once in the static constructor, links each ParameterType to a setter. The
 * internal constructor runs the setter for the parameter's type only after the base constructor
 * has stored the definition and parameter, so the typed property's type check passes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Infrastructure
{
	public class DefaultParameterValue : ParameterValue, IDefaultParameterValue
	{
		/// <summary>
		/// Needs an entry for every ParameterType member, because the constructor indexes it
		/// directly; a missing type would throw KeyNotFoundException there.
		/// </summary>
		private static readonly Dictionary<ParameterType, Action<DefaultParameterValue>> SetDefaultValueMethodsMap;
		
		/// <summary>
		/// Seeds no default; only the internal constructor writes an initial value.
		/// </summary>
		protected DefaultParameterValue()
		{
		}	
		
		internal DefaultParameterValue(IDefinition definition, IParameter parameter) : base(definition, parameter)
		{
			SetDefaultValueMethodsMap[parameter.Type].Invoke(this);
		}

		private static void SetDefaultStringValue(DefaultParameterValue parameterValue)
		{
			parameterValue.StringValue = String.Empty;
		}

		private static void SetDefaultIntegerValue(DefaultParameterValue parameterValue)
		{
			parameterValue.IntegerValue = 0;
		}

		private static void SetDefaultDecimalValue(DefaultParameterValue parameterValue)
		{
			parameterValue.DecimalValue = 0M;
		}

		private static void SetDefaultDateTimeValue(DefaultParameterValue parameterValue)
		{
			parameterValue.DateTimeValue = default(DateTime);
		}

		private static void SetDefaultBooleanValue(DefaultParameterValue parameterValue)
		{
			parameterValue.BooleanValue = false;
		}

		private static void SetDefaultUniqueIdentifierValue(DefaultParameterValue parameterValue)
		{
			parameterValue.UniqueIdentifierValue = Guid.Empty;
		}

		private static void SetDefaultXmlValue(DefaultParameterValue parameterValue)
		{
			var defaultXml = new XmlDocument();
			// The XML default is a document with an empty root element, not an empty document, so
			// it can later be read back as XML.
			defaultXml.LoadXml("<?xml version=\"1.0\"?><root></root>");
			parameterValue.XmlValue = defaultXml;
		}

		static DefaultParameterValue()
		{
			SetDefaultValueMethodsMap = new Dictionary<ParameterType,Action<DefaultParameterValue>>();
			SetDefaultValueMethodsMap.Add(ParameterType.String, SetDefaultStringValue);
			SetDefaultValueMethodsMap.Add(ParameterType.Integer, SetDefaultIntegerValue);
			SetDefaultValueMethodsMap.Add(ParameterType.Decimal, SetDefaultDecimalValue);
			SetDefaultValueMethodsMap.Add(ParameterType.DateTime, SetDefaultDateTimeValue);
			SetDefaultValueMethodsMap.Add(ParameterType.Boolean, SetDefaultBooleanValue);
			SetDefaultValueMethodsMap.Add(ParameterType.UniqueIdentifier, SetDefaultUniqueIdentifierValue);
			SetDefaultValueMethodsMap.Add(ParameterType.Xml, SetDefaultXmlValue);
		}
	}
}
