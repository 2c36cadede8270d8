/*
 * Defines the WCF contract types shared by the database management service and its clients: a
 * callback interface, data contracts for endpoints, credentials, connection parameters and event
 * payloads, and the enums those payloads carry. Notifications reach a client through
 * IDatabaseManagementCallback, carrying either a DatabaseManagementStateChangedEventArgs or a
 * DatabaseManagementBackupRestoreEventArgs. DatabaseManagementBackupRestoreActivityOptions holds
 * on/off flags, one per recovery operation and one per activity stage, and reports the enabled
 * ones as text. The ToString overrides render these objects as single-line text.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace RALRIRO.DatabaseManagement.Contracts
{
    /// <summary>
    /// Callback contract: these methods are invoked on a connected client rather than on the
    /// service.
    /// </summary>
    public interface IDatabaseManagementCallback
    {
        /// <summary>
        /// One-way: the caller sends the message and returns without waiting, so the client can
        /// return neither a result nor a fault to the sender.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnDatabaseManagementStateChanged(DatabaseManagementStateChangedEventArgs eventArgs);

        /// <summary>
        /// Also one-way. It carries the stage, file, and percent or error text of a backup, restore
        /// or download.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnDatabaseBackupRestoreActivity(DatabaseManagementBackupRestoreEventArgs eventArgs);
    }

    /// <summary>
    /// Server name and port pair. Neither member is validated, so any port value, including zero or
    /// a negative number, is accepted.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementEndpoint
    {
        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public int Port { get; set; }

        public DatabaseManagementEndpoint()
        {

        }

        public DatabaseManagementEndpoint(String server, int port)
        {
            Server = server;
            Port = port;
        }
    }

    /// <summary>
    /// Serialized by member name because each value is marked EnumMember. Renaming a member
    /// therefore changes the wire format for every peer.
    /// </summary>
    [DataContract]
    public enum DatabaseManagementServiceState
    {
        [EnumMember]
        Primary,
        [EnumMember]
        Secondary,
        [EnumMember]
        LocalInActive,
        [EnumMember]
        LocalRestore,
        [EnumMember]
        LocalActive
    }

    /// <summary>
    /// Six string members sent as one message. None is validated, and any of them may arrive null.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class UpdateDatabaseConnectionParameters
    {
        [DataMember]
        public string DatabaseServer { get; set; }
        [DataMember]
        public string DatabaseInstance { get; set; }
        [DataMember]
        public string DatabaseName { get; set; }
        [DataMember]
        public string DatabaseUsername { get; set; }
        [DataMember]
        public string DatabasePassword { get; set; }
        [DataMember]
        public string DatabaseConnectionExtendedProperties { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementServiceCredentials
    {
        [DataMember]
        public String Username { get; set; }
        [DataMember]
        public String Password { get; set; }
    }

    /// <summary>
    /// State change notification: it names the instance by Guid, gives its new
    /// DatabaseManagementServiceState, and says where it can be reached (server and port), plus an
    /// application name.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementStateChangedEventArgs
    {
        [DataMember]
        public Guid DatabaseManagementUniversalIdentifier { get; set; }
        [DataMember]
        public DatabaseManagementServiceState DatabaseManagementServerState { get; set; }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public int Port { get; set; }
        [DataMember]
        public string ApplicationName { get; set; }

        public DatabaseManagementStateChangedEventArgs() { }

        public DatabaseManagementStateChangedEventArgs(Guid databaseManagementUniversalIdentifier,
            DatabaseManagementServiceState databaseManagementServerState,
            string server,
            int port,
            string applicationName)
        {
            DatabaseManagementUniversalIdentifier = databaseManagementUniversalIdentifier;
            DatabaseManagementServerState = databaseManagementServerState;
            Server = server;
            Port = port;
            ApplicationName = applicationName;
        }

        /// <summary>
        /// Lists all five members in declaration order, for example
        /// "DatabaseManagementUniversalIdentifier: &lt;guid&gt;, DatabaseManagementServerState:
        /// Primary, Server: host1, Port: 8000, ApplicationName: app".
        /// </summary>
        public override string ToString()
        {
            return string.Format("DatabaseManagementUniversalIdentifier: {0}, DatabaseManagementServerState: {1}, Server: {2}, Port: {3}, ApplicationName: {4}",
                DatabaseManagementUniversalIdentifier, DatabaseManagementServerState, Server, Port, ApplicationName);
        }
    }

    /// <summary>
    /// Progress report for one backup, restore or download: the operation, its stage (Activity),
    /// whether the backup is full or transaction-log, the file involved, and, for some stages, an
    /// error text or a percent.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementBackupRestoreEventArgs
    {
        [DataMember]
        public Guid DatabaseManagementUniversalIdentifier { get; set; }

        [DataMember]
        public DatabaseRecoveryOperation RecoveryOperation { get; set; }

        [DataMember]
        public BackupRestoreActivity Activity { get; set; }

        [DataMember]
        public BackupType BackupType { get; set; }

        [DataMember]
        public string BackupFileName { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public int Percent { get; set; }

        public DatabaseManagementBackupRestoreEventArgs()
        {
        }

        /// <summary>
        /// Leaves Error null and Percent zero. A caller reporting Faulted or PercentCompleted must
        /// set those properties after construction for them to appear in ToString.
        /// </summary>
        public DatabaseManagementBackupRestoreEventArgs(Guid databaseManagementUniversalIdentifier,
            DatabaseRecoveryOperation recoveryOperation,
        BackupRestoreActivity activity,
        BackupType backupType,
        string fileName)
        {
            DatabaseManagementUniversalIdentifier = databaseManagementUniversalIdentifier;
            RecoveryOperation = recoveryOperation;
            Activity = activity;
            BackupType = backupType;
            BackupFileName = fileName;
        }

        /// <summary>
        /// Picks a format by Activity so that only the value meaningful for that stage is appended:
        /// Percent for PercentCompleted, Error for Faulted. For example, Activity PercentCompleted
        /// with Percent 40 ends in "BackupFileName: x.bak, Percent: 40".
        /// </summary>
        public override string ToString()
        {
            string message = string.Empty;

            switch(this.Activity)
            {
                case BackupRestoreActivity.PercentCompleted:
                    message = string.Format("DatabaseManagementUniversalIdentifier:{0}, RecoveryOperation: {1}, Activity: {2}, BackupType: {3}, BackupFileName: {4}, Percent: {5}",
                    this.DatabaseManagementUniversalIdentifier, this.RecoveryOperation, this.Activity, this.BackupType, this.BackupFileName, this.Percent);
                    break;
                case BackupRestoreActivity.Started:
                case BackupRestoreActivity.Completed:
                    message = string.Format("DatabaseManagementUniversalIdentifier:{0}, RecoveryOperation: {1}, Activity: {2}, BackupType: {3}, BackupFileName: {4}",
                        this.DatabaseManagementUniversalIdentifier, this.RecoveryOperation, this.Activity, this.BackupType, this.BackupFileName);
                    break;
                // Produces the same text as the Started and Completed case.
                case BackupRestoreActivity.Aborted:
                    message = string.Format("DatabaseManagementUniversalIdentifier:{0}, RecoveryOperation: {1}, Activity: {2}, BackupType: {3}, BackupFileName: {4}",
                        this.DatabaseManagementUniversalIdentifier, this.RecoveryOperation, this.Activity, this.BackupType, this.BackupFileName);
                    break;
                case BackupRestoreActivity.Faulted:
                    message = string.Format("DatabaseManagementUniversalIdentifier:{0}, RecoveryOperation: {1}, Activity: {2}, BackupType: {3}, BackupFileName: {4}, Error: {5}",
                        this.DatabaseManagementUniversalIdentifier, this.RecoveryOperation, this.Activity, this.BackupType, this.BackupFileName, this.Error);
                    break;
            }

            // An Activity value outside the five named members matches no case, so the method
            // returns the empty string.
            return message;
        }
    }

    /// <summary>
    /// Eight on/off flags: three for the operation kind (matching DatabaseRecoveryOperation) and
    /// five for the stage (matching BackupRestoreActivity).
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementBackupRestoreActivityOptions
    {
        /// <summary>
        /// The field initializers make every flag true for objects built with new.
        /// DataContractSerializer runs neither constructors nor initializers when deserializing, so
        /// a flag missing from an incoming message comes out false.
        /// </summary>
        private bool m_SubscribeToBackupActivity = true;
        private bool m_SubscribeToRestoreActivity = true;
        private bool m_SubscribeToDownloadActivity = true;
        private bool m_SubscribeToStartedActivity = true;
        private bool m_SubscribeToPercentCompletedActivity = true;
        private bool m_SubscribeToCompletedActivity = true;
        private bool m_SubscribeToAbortedActivity = true;
        private bool m_SubscribeToFaultedActivity = true;

        [DataMember]
        public bool SubscribeToBackupActivity
        {
            get { return m_SubscribeToBackupActivity; }
            set { m_SubscribeToBackupActivity = value; }
        }

        [DataMember]
        public bool SubscribeToRestoreActivity
        {
            get { return m_SubscribeToRestoreActivity; }
            set { m_SubscribeToRestoreActivity = value; }
        }

        [DataMember]
        public bool SubscribeToDownloadActivity
        {
            get { return m_SubscribeToDownloadActivity; }
            set { m_SubscribeToDownloadActivity = value; }
        }

        [DataMember]
        public bool SubscribeToStartedActivity
        {
            get { return m_SubscribeToStartedActivity; }
            set { m_SubscribeToStartedActivity = value; }
        }

        [DataMember]
        public bool SubscribeToPercentCompletedActivity
        {
            get { return m_SubscribeToPercentCompletedActivity; }
            set { m_SubscribeToPercentCompletedActivity = value; }
        }

        [DataMember]
        public bool SubscribeToCompletedActivity
        {
            get { return m_SubscribeToCompletedActivity; }
            set { m_SubscribeToCompletedActivity = value; }
        }

        [DataMember]
        public bool SubscribeToAbortedActivity
        {
            get { return m_SubscribeToAbortedActivity; }
            set { m_SubscribeToAbortedActivity = value; }
        }

        [DataMember]
        public bool SubscribeToFaultedActivity
        {
            get { return m_SubscribeToFaultedActivity; }
            set { m_SubscribeToFaultedActivity = value; }
        }

        public DatabaseManagementBackupRestoreActivityOptions()
        {
        }

        /// <summary>
        /// Builds "SubscribedTo: " followed by the names of the true flags, in fixed order and
        /// comma-separated. If only Restore and Faulted are true, the result is "SubscribedTo:
        /// Restore, Faulted"; if all are false, it is just "SubscribedTo: ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("SubscribedTo: ");
            bool addComma = false;

            AddToString(sb, this.SubscribeToBackupActivity, "Backup", ref addComma);
            AddToString(sb, this.SubscribeToRestoreActivity, "Restore", ref addComma);
            AddToString(sb, this.SubscribeToDownloadActivity, "Download", ref addComma);
            AddToString(sb, this.SubscribeToStartedActivity, "Started", ref addComma);
            AddToString(sb, this.SubscribeToPercentCompletedActivity, "PercentCompleted", ref addComma);
            AddToString(sb, this.SubscribeToCompletedActivity, "Completed", ref addComma);
            AddToString(sb, this.SubscribeToAbortedActivity, "Aborted", ref addComma);
            AddToString(sb, this.SubscribeToFaultedActivity, "Faulted", ref addComma);

            return sb.ToString();
        }

        /// <summary>
        /// Appends name only when option is true. addComma stays false until the first name is
        /// written, so the separator precedes every name except the first.
        /// </summary>
        void AddToString(StringBuilder sb, bool option, string name, ref bool addComma)
        {
            if (option)
            {
                if (addComma)
                {
                    sb.Append(", ");
                }
                sb.Append(name);
                addComma = true;
            }
        }
    }

    /// <summary>
    /// Stage values reported in DatabaseManagementBackupRestoreEventArgs.Activity; that class's
    /// ToString has a case for each of these five.
    /// </summary>
    [DataContract]
    public enum BackupRestoreActivity
    {
        [EnumMember]
        Started,
        [EnumMember]
        PercentCompleted,
        [EnumMember]
        Completed,
        [EnumMember]
        Aborted,
        [EnumMember]
        Faulted
    }

    [DataContract]
    public enum BackupType
    {
        [EnumMember]
        Full,
        [EnumMember]
        TransactionLog
    }

    /// <summary>
    /// Operation kind carried in RecoveryOperation. Its three members correspond to the three
    /// per-operation flags in DatabaseManagementBackupRestoreActivityOptions.
    /// </summary>
    [DataContract]
    public enum DatabaseRecoveryOperation
    {
        [EnumMember]
        Backup,
        [EnumMember]
        Restore,
        [EnumMember]
        Download
    }
}
