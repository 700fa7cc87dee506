/*
 * Serializable snapshot of a server's Name and Address, used as a step's target server.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class ServerInfo
    {
        internal ServerInfo()
        {
        }

        public ServerInfo(IServer server)
        {
            Name = server.Name;
            Address = server.Address;
        }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Address { get; set; }
    }
}
