/*
 * Fault detail sent to clients inside FaultException<ServiceFault>. It holds one serialized error
 * message, plus a WCF extension collection that is created in the constructor and never
 * serialized.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace RALRIRO.DatabaseManagement.Contracts
{
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class ServiceFault : IExtensibleObject<ServiceFault>
    {
        private IExtensionCollection<ServiceFault> _extensions;

        [DataMember]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        private string _errorMessage;

        public ServiceFault(string errorMessage)
        {
            _extensions = new ExtensionCollection<ServiceFault>(this);
            _errorMessage = errorMessage;
        }

        public IExtensionCollection<ServiceFault> Extensions { get { return _extensions; } }
    }
}
