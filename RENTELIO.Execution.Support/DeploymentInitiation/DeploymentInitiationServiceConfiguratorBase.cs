/*
 * Abstract base for configurators. Its constructor takes the XmlElement that the configuration
 * element looks up and invokes, and it stores that element for the subclasses' SetUp and TearDown.
 */
using System.Xml;

namespace RENTELIO.Execution.Support.DeploymentInitiation
{
    public abstract class DeploymentInitiationServiceConfiguratorBase : IDeploymentInitiationServiceConfigurator
    {
        #region Constructors

        public DeploymentInitiationServiceConfiguratorBase(XmlElement configuration)
        {
            Configuration = configuration;
        }

        #endregion

        #region Properties

        public XmlElement Configuration { get; private set; }

        #endregion

        #region Operations

        public abstract void SetUp();
        public abstract void TearDown();

        #endregion
    }
}
