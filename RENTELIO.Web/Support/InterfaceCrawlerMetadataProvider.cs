/*
 * When the standard data-annotations lookup fails for a property, retries against each implemented
 * interface declaring that property and returns the first success; if every retry fails, the
 * original exception is thrown again.
 */
namespace RENTELIO.Web.Support {
	using System;
	using System.Reflection;
	using System.Web.Mvc;

	public class InterfaceCrawlerMetadataProvider : DataAnnotationsModelMetadataProvider {

		public override ModelMetadata GetMetadataForProperty(Func<object> modelAccessor, Type containerType, string propertyName) {
			try {
				return base.GetMetadataForProperty(modelAccessor, containerType, propertyName);
			}
			catch (Exception exception) {
				Type[] types = containerType.GetInterfaces();
				foreach (var type in types)
					if (type.GetProperty(propertyName) != null)
						try {
							return GetMetadataForProperty(modelAccessor, type, propertyName);
						}
						catch { }
				throw exception;
			}
		}
	}
}
