/*
 * Creates controller service proxies, and takes each one back for disposal after use.
 */
namespace RENTELIO.Execution.Agent.Support
{
	using RENTELIO.Execution.Support.Contracts;

	public interface IControllerServiceProxyFactory
	{
		IControllerService Create();

		void Dispose(IControllerService controllerServiceProxy);
	}
}
