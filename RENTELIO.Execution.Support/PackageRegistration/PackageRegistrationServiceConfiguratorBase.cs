/*
 * Base for package registration configurators that keeps the XML settings passed to the
 * constructor for SetUp and TearDown to use.
 */
using System.Xml;

namespace RENTELIO.Execution.Support.PackageRegistration
{
    public abstract class PackageRegistrationServiceConfiguratorBase : IPackageRegistrationServiceConfigurator
    {
        public XmlElement Configuration { get; private set; }
        public abstract void SetUp();

        public abstract void TearDown();

        /// <summary>
        /// Has the single-XmlElement signature that the configuration element looks up by
        /// reflection.
        /// </summary>
        public PackageRegistrationServiceConfiguratorBase(XmlElement configuration)
        {
            Configuration = configuration;
        }
    }
}
