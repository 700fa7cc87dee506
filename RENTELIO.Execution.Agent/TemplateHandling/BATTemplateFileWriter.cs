/*
 * Turns a template and its parameter values into a batch file. The template bytes are decoded as
 * ASCII. WriteTo then writes, in ASCII, an echo-off line, a blank line, one SET line for each
 * parameter value, a blank line, the template body, a blank line and an echo-on line, and it
 * overwrites any file already at the path.
 */
namespace RENTELIO.Execution.Agent.TemplateHandling
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using RENTELIO.Domain.Infrastructure;
	using RENTELIO.Execution.Support.Information;
	using RENTELIO.Support;
	using RENTELIO.Support.BinaryContentConverters;

	internal class BATTemplateFileWriter
	{
		public string TemplateContent { get; private set; }
		public IEnumerable<ParameterValueInfo> ParameterValues { get; private set; }

		public BATTemplateFileWriter(byte[] templateContent, IEnumerable<ParameterValueInfo> parameterValues)
		{
			this.TemplateContent = new ASCIIBinaryContentConverter().ToString(templateContent);
			this.ParameterValues = parameterValues;
		}

		public void WriteTo(string filePath)
		{
			using(var writer = new StreamWriter(filePath, false, Encoding.ASCII))
			{
				writer.WriteLine("@echo off");
				writer.WriteLine();

				foreach (ParameterValueInfo parameterValue in this.ParameterValues)
				{
					// A String value abc for a parameter named Target gives the line SET
					// Target=abc, which the template body then reads as %Target%.
					writer.WriteLine(string.Format("SET {0}={1}", parameterValue.ParameterName, SerializeParameterValue(parameterValue)));
				}

				writer.WriteLine();
				writer.WriteLine(this.TemplateContent);
				writer.WriteLine();
				writer.WriteLine("@echo on");
			}
		}

		/// <summary>
		/// String and Xml values are written as they are. Integer, Decimal, Boolean, DateTime and
		/// UniqueIdentifier values go through ParameterValueSerializer. Any other type throws
		/// ArgumentException, which stops WriteTo partway through the file.
		/// </summary>
		private static string SerializeParameterValue(ParameterValueInfo parameterValue)
		{
			string stringValue = string.Empty;

			switch(parameterValue.ParameterType)
			{
				case ParameterType.String:
					stringValue = parameterValue.StringValue;
					break;
				case ParameterType.Integer:
					stringValue = ParameterValueSerializer.Serialize(parameterValue.IntegerValue.Value);
					break;
				case ParameterType.Decimal:
					stringValue = ParameterValueSerializer.Serialize(parameterValue.DecimalValue.Value);
					break;
				case ParameterType.Boolean:
					stringValue = ParameterValueSerializer.Serialize(parameterValue.BooleanValue.Value);
					break;
				case ParameterType.DateTime:
					stringValue = ParameterValueSerializer.Serialize(parameterValue.DateTimeValue.Value);
					break;
				case ParameterType.UniqueIdentifier:
					stringValue = ParameterValueSerializer.Serialize(parameterValue.UniqueIdentifierValue.Value);
					break;
				case ParameterType.Xml:
					stringValue = parameterValue.XmlValue;
					break;
				default:
					throw new ArgumentException(string.Format("Type {0} is not supported", parameterValue.ParameterType));
			}

			return stringValue;
		}
	}
}
