/*
 * Reports the outcome of a state change request as a success flag plus an error text.
 */
using System.Runtime.Serialization;

namespace RALRIRO.DatabaseManagement.Contracts
{
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementStateChangeResponse
    {
        [DataMember]
        public bool Success { get; set; }
        [DataMember]
        public string Error { get; set; }
    }
}
