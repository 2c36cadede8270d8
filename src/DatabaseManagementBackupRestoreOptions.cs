/*
 * Carries the backup and restore settings for one database management instance, keyed by its Guid,
 * as a WCF data contract so they can be sent between the service and its clients. Each setting is
 * a public DataMember property. The two non-default constructors fill all eleven settings, either
 * from arguments or from another instance.
 */
using System;
using System.Runtime.Serialization;

namespace RALRIRO.DatabaseManagement.Contracts
{
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    public class DatabaseManagementBackupRestoreOptions
    {
        [DataMember]
        public Guid DatabaseManagementUniversalIdentifier { get; set; }

        [DataMember]
        public bool AutomaticFullBackupsEnabled { get; set; }

        [DataMember]
        public bool AutomaticTransactionLogBackupsEnabled { get; set; }

        [DataMember]
        public bool AutomaticRestoresEnabled { get; set; }

        [DataMember]
        public String RootBackupPath { get; set; }

        [DataMember]
        public int DaysToKeepBackups { get; set; }

        [DataMember]
        public DateTime FullBackupStartTime { get; set; }

        [DataMember]
        public int TransactionLogBackupInterval { get; set; }

        [DataMember]
        public String DatabaseRestorePath { get; set; }

        [DataMember]
        public String DatabaseFilesPath { get; set; }

        [DataMember]
        public int MaxNumberOfRestoreFailuresToForceFullBackup { get; set; }

        /// <summary>
        /// Leaves every setting at its default value: zeros, false and null.
        /// </summary>
        public DatabaseManagementBackupRestoreOptions()
        {
        }

        /// <summary>
        /// Assigns each argument to its property. Chaining to this() runs the empty constructor
        /// first, so any setup added there also applies here.
        /// </summary>
        public DatabaseManagementBackupRestoreOptions(Guid databaseManagementUniversalIdentifier,
            bool automaticFullBackupsEnabled,
            bool automaticTransactionLogBackupsEnabled,
            bool automaticRestoresEnabled,
            String rootBackupPath,
            int daysToKeepBackups,
            DateTime fullBackupStartTime,
            int transactionLogBackupInterval,
            String databaseRestorePath,
            String databaseFilesPath,
            int maxNumberOfRestoreFailuresToForceFullBackup)
            : this()
        {
            DatabaseManagementUniversalIdentifier = databaseManagementUniversalIdentifier;
            AutomaticFullBackupsEnabled = automaticFullBackupsEnabled;
            AutomaticTransactionLogBackupsEnabled = automaticTransactionLogBackupsEnabled;
            AutomaticRestoresEnabled = automaticRestoresEnabled;
            RootBackupPath = rootBackupPath;
            DaysToKeepBackups = daysToKeepBackups;
            FullBackupStartTime = fullBackupStartTime;
            TransactionLogBackupInterval = transactionLogBackupInterval;
            DatabaseRestorePath = databaseRestorePath;
            DatabaseFilesPath = databaseFilesPath;
            MaxNumberOfRestoreFailuresToForceFullBackup = maxNumberOfRestoreFailuresToForceFullBackup;
        }

        /// <summary>
        /// Copy constructor: reads every property of other and forwards it to the full constructor.
        /// The copy is fully independent because every member is a value type or an immutable
        /// string. Passing null throws NullReferenceException when the properties of other are
        /// read.
        /// </summary>
        public DatabaseManagementBackupRestoreOptions(DatabaseManagementBackupRestoreOptions other)
            : this(other.DatabaseManagementUniversalIdentifier,
            other.AutomaticFullBackupsEnabled,
            other.AutomaticTransactionLogBackupsEnabled,
            other.AutomaticRestoresEnabled,
            other.RootBackupPath,
            other.DaysToKeepBackups,
            other.FullBackupStartTime,
            other.TransactionLogBackupInterval,
            other.DatabaseRestorePath,
            other.DatabaseFilesPath,
            other.MaxNumberOfRestoreFailuresToForceFullBackup
            )
        {
        }
    }
}
