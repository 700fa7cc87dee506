/*
 * Converts parameter values of each supported type to text and back. It uses XmlConvert's
 * culture-independent formats, so the text is the same whatever culture the machine uses. Each
 * Serialize overload is paired with a DeserializeAs method for the same type.
 */
using System;
using System.Xml;

namespace RENTELIO.Domain.Infrastructure
{
	public static class ParameterValueSerializer
	{
		public static string Serialize(string value)
		{
			return value;
		}

		public static string Serialize(int value)
		{
			return XmlConvert.ToString(value);
		}
		
		public static string Serialize(decimal value)
		{
			return XmlConvert.ToString(value);
		}
		
		public static string Serialize(DateTime value)
		{
			// Values are stored as UTC, and DeserializeAsDateTime converts them back to local
			// time. A DateTime of Unspecified kind is treated as local by ToUniversalTime.
			return XmlConvert.ToString(value.ToUniversalTime(), XmlDateTimeSerializationMode.Utc);
		}
		
		public static string Serialize(bool value)
		{
			return XmlConvert.ToString(value);
		}

		public static string Serialize(Guid value)
		{
			return XmlConvert.ToString(value);
		}

		public static string Serialize(XmlDocument value)
		{
			// A null document becomes null text. DeserializeAsXml turns null or empty text back
			// into null.
			return value == null ? null : value.OuterXml;
		}

		public static string DeserializeAsString(string value)
		{
			return value;
		}

		public static int DeserializeAsInteger(string value)
		{
			return XmlConvert.ToInt32(value);
		}
		
		public static decimal DeserializeAsDecimal(string value)
		{
			return XmlConvert.ToDecimal(value);
		}
		
		public static DateTime DeserializeAsDateTime(string value)
		{
			return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc).ToLocalTime();
		}
		
		public static bool DeserializeAsBoolean(string value)
		{
			return XmlConvert.ToBoolean(value);
		}
		
		public static Guid DeserializeAsUniqueIdentifier(string value)
		{
			return XmlConvert.ToGuid(value);
		}
		
		public static XmlDocument DeserializeAsXml(string value)
		{
			XmlDocument doc = null;
			if (!string.IsNullOrEmpty(value)) {
				doc = new XmlDocument();
				// With no resolver, external DTDs or entities named in the text are not fetched.
				doc.XmlResolver = null;
				doc.LoadXml(value);
			}
			
			return doc;
		}
	}
}
