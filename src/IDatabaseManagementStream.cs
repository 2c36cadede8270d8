/*
 * Declares a WCF service contract for testing connectivity, getting a backup file's length and
 * downloading its contents as a stream, plus a delegate that pairs a message with an event log
 * entry type.
 */
using System.Diagnostics;
using System.ServiceModel;
using System.IO;

namespace RALRIRO.DatabaseManagement.Contracts
{
    [ServiceContract(Namespace = "http://services.example/2011/8/4/databasemanagementservice")]
    public interface IDatabaseManagementStream
    {
        /// <summary>
        /// Every operation here declares ServiceFault as a fault it can send back to clients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void TestConnection();
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        long GetBackupFileLength(string backupFileName);
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Stream DownloadBackupFile(string backupFileName);


    }

    public delegate void WriteEventHandler(string message, EventLogEntryType eventLogEntryType);
}
