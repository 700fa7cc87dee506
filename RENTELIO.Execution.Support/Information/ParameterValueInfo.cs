/*
 * Serializable snapshot of one parameter value, held by script steps. A value comes either from a
 * domain IParameterValue or from CreateAdditionalParameterValue. The domain route copies the id,
 * name, type and the single value field that matches the type. The other route makes a string
 * value under a reserved name. Each typed value sits in its own nullable property, so normally
 * only the one matching ParameterType is set. Clone gives script steps an independent copy.
 */
using System;
using System.Runtime.Serialization;
using RENTELIO.Domain;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class ParameterValueInfo
    {
        #region Constructors

        /// <summary>
        /// Additional values have no domain parameter, so ParameterId stays 0 and the type is
        /// always String. TemplateHandlerBase uses this for target server addresses.
        /// </summary>
        public static ParameterValueInfo CreateAdditionalParameterValue(string name, string value)
        {
            return new ParameterValueInfo(name, value);
        }

        private ParameterValueInfo(string name, string value)
        {
            ParameterName = name;
            ParameterType = ParameterType.String;
            StringValue = value;
        }

        /// <summary>
        /// Leaves every property at its default; Clone fills it in through an object initializer.
        /// </summary>
        internal ParameterValueInfo()
        {
        }

        public ParameterValueInfo(IParameterValue parameterValue)
        {
            ParameterId = parameterValue.Parameter.Id;
            ParameterName = parameterValue.Parameter.Name;
            ParameterType = parameterValue.Parameter.Type;
            // Only the field that matches the parameter's type is copied, and the others stay
            // null. A type outside these cases leaves every value field null.
            switch (ParameterType)
            {
                case ParameterType.String:
                    StringValue = parameterValue.StringValue;
                    break;
                case ParameterType.Integer:
                    IntegerValue = parameterValue.IntegerValue;
                    break;
                case ParameterType.Decimal:
                    DecimalValue = parameterValue.DecimalValue;
                    break;
                case ParameterType.Boolean:
                    BooleanValue = parameterValue.BooleanValue;
                    break;
                case ParameterType.DateTime:
                    DateTimeValue = parameterValue.DateTimeValue;
                    break;
                case ParameterType.UniqueIdentifier:
                    UniqueIdentifierValue = parameterValue.UniqueIdentifierValue;
                    break;
                case ParameterType.Xml:
                    // The XML is kept as its OuterXml markup string, not as a node.
                    XmlValue = parameterValue.XmlValue.OuterXml;
                    break;
            }
        }

        #endregion

        #region Properties

        [DataMember]
        public int ParameterId { get; set; }

        [DataMember]
        public string ParameterName { get; set; }

        [DataMember]
        public ParameterType ParameterType { get; set; }

        [DataMember]
        public bool? BooleanValue { get; set; }

        [DataMember]
        public DateTime? DateTimeValue { get; set; }

        [DataMember]
        public decimal? DecimalValue { get; set; }

        [DataMember]
        public int? IntegerValue { get; set; }

        [DataMember]
        public string StringValue { get; set; }

        [DataMember]
        public Guid? UniqueIdentifierValue { get; set; }

        [DataMember]
        public string XmlValue { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Copies every property. All of them are strings, nullable values or an enum, so the copy
        /// shares nothing mutable with the original.
        /// </summary>
        internal ParameterValueInfo Clone()
        {
            return new ParameterValueInfo
                       {
                           ParameterId = ParameterId,
                           ParameterName = ParameterName,
                           ParameterType = ParameterType,
                           BooleanValue = BooleanValue,
                           DateTimeValue = DateTimeValue,
                           DecimalValue = DecimalValue,
                           IntegerValue = IntegerValue,
                           StringValue = StringValue,
                           UniqueIdentifierValue = UniqueIdentifierValue,
                           XmlValue = XmlValue
                       };
        }

        #endregion

        #region Auxiliary Definitions

        /// <summary>
        /// Names under which values are supplied without a domain parameter. TemplateHandlerBase
        /// adds TargetServerAddress once per server and TargetServersAddresses as a single joined
        /// list.
        /// </summary>
        public static class ReservedParameterNames
        {
            public const string ComponentName = "ComponentName";
            public const string PackageComment = "PackageComment";
            public const string PackagePath = "PackagePath";
            public const string ReleaseName = "ReleaseName";
            public const string VersionName = "VersionName";
            public const string TargetServerAddress = "TargetServerAddress";
			public const string TargetServersAddresses = "TargetServersAddresses";
        }
        #endregion
    }
}
