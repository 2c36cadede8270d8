/*
 * Defines a WCF duplex service contract for managing a database management service. Through it a
 * client checks connectivity and version, makes a service primary or reports a new primary, adds
 * or removes peer managers by server and port, and updates the database connection. It also reads
 * and updates backup and restore options, credentials and file names. Every operation declares
 * ServiceFault as a fault contract, so failures reach the client as typed faults. Because a
 * callback contract is named, a client must supply an IDatabaseManagementCallback implementation
 * when it connects.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace RALRIRO.DatabaseManagement.Contracts
{
    /// <summary>
    /// The Namespace and Name values become part of the published contract identity, so changing
    /// them breaks clients built against the current contract. Naming a CallbackContract requires a
    /// duplex-capable binding.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice", Name = "DatabaseManagementLink", CallbackContract = typeof(IDatabaseManagementCallback))]
    public interface IDatabaseManagementLink
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void TestConnection();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Version GetVersion();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementInfo GetDatabaseManagementInfo();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse MakePrimary();

        /// <summary>
        /// Takes a DatabaseManagementInfo describing the new primary and returns a bool, whereas
        /// MakePrimary takes nothing and returns a state change response.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool PrimaryChanged(DatabaseManagementInfo newPrimaryDatabaseManagementService);

        /// <summary>
        /// Takes the same server and port pair as AddDatabaseManager below, so at the contract
        /// level the two differ only by operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse AddDatabaseManagerToAllConnectedDatabaseManagers(string server, int port);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse AddDatabaseManager(string server, int port);

        /// <summary>
        /// Takes no arguments, unlike RemoveDatabaseManager, so the caller cannot name a server or
        /// port with this call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse RemoveDatabaseManagerFromAllConnectedDatabaseManagers();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse RemoveDatabaseManager(string server, int port);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        List<DatabaseManagementEndpoint> GetDatabaseManagementList();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse UpdateDatabaseConnection(UpdateDatabaseConnectionParameters parameters);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool SubscribeToDatabaseManagementStateChanges();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool UnsubscribeToDatabaseManagementStateChanges();
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string GetLastBackupFileName();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string GetLastRestoreFileName();

        /// <summary>
        /// Takes a previous backup file name as input, unlike GetLastBackupFileName, which takes
        /// none.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string GetNextBackupFileName(string previousBackupFileName);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool IsValidBackupFile(string backupFileName);

        /// <summary>
        /// Options are requested by a Guid together with a DatabaseManagementServiceState.
        /// UpdateBackupRestoreOptions takes only the options object and no separate Guid or state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementBackupRestoreOptions GetBackupRestoreOptions(Guid databaseManagementUniversalIdentifier, DatabaseManagementServiceState state);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse UpdateBackupRestoreOptions(DatabaseManagementBackupRestoreOptions options);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementServiceCredentials GetBackupCredentials();

        /// <summary>
        /// Sends credentials and backup and restore options together in a single request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse UpdateBackupCredentials(DatabaseManagementServiceCredentials credentials, DatabaseManagementBackupRestoreOptions options);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse ForceFullBackup();

        /// <summary>
        /// Activity options are passed only when subscribing; the matching unsubscribe call takes
        /// no arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool SubscribeToDatabaseBackupRestoreActivity(DatabaseManagementBackupRestoreActivityOptions activityOptions);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool UnsubscribeToDatabaseBackupRestoreActivity();

        /// <summary>
        /// The three SetToLocal operations take no arguments and return the same response type as
        /// the other state changes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse SetToLocalInActive();
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse SetToLocalRestore();
       
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DatabaseManagementStateChangeResponse SetToLocalActive();
    }
}
