/*
 * Round-trips the contract's data types through DataContractSerializer and pins the text of their
 * ToString overrides. Write serializes to a UTF-8 string and Read parses one back, so objects are
 * compared by their XML; equal XML means every serialized member matches. The first test compares
 * positional constructors, object initializers, copy constructors and read-back objects. The
 * second fixes the exact log text of the event args for each activity, and of the activity options
 * for several flag combinations.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace RALRIRO.DatabaseManagement.Contracts.Tests
{
    public class DataContractTests
    {
        /// <summary>
        /// A new serializer on each call; the XML string is the comparison key, so both member
        /// values and member order count.
        /// </summary>
        static string Write<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, value);
                // ToArray copies all written bytes regardless of Position, so the whole document
                // is decoded.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static T Read<T>(string xml)
        {
            using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        [Fact]
        public void DataContractsAndTheirCopiesSurviveTheWire()
        {
            // The primary has a null DateTimeBecamePrimary and no primary of its own, and is
            // nested into info below, so its members are serialized as part of info.
            DatabaseManagementInfo primary = new DatabaseManagementInfo(Guid.NewGuid(), DatabaseManagementServiceState.Primary,
                null, "north", "primary-host", 8001, 8002, "proxy", 1434,
                "db-host", "SQLEXPRESS", @"\\.\pipe\sql\query", "Archive", 1433, false, null, "Encrypt=True", "sa", "secret");
            // DateTimeKind.Utc fixes the time's kind for the round-trip; the 19 arguments follow
            // the same order as the initializer's members below.
            DatabaseManagementInfo info = new DatabaseManagementInfo(Guid.NewGuid(), DatabaseManagementServiceState.LocalActive,
                new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), "south", "local-host", 9001, 9002, "proxy2", 2434,
                "db-host2", "INSTANCE2", @"\\.\pipe\other", "Archive2", 2433, true, primary, "Pooling=False", "user", "password");

            // The same members set by name: a constructor that drops or swaps one writes other XML.
            DatabaseManagementInfo byName = new DatabaseManagementInfo
            {
                DatabaseManagementUniversalIdentifier = info.DatabaseManagementUniversalIdentifier,
                DatabaseManagementServerState = DatabaseManagementServiceState.LocalActive,
                DateTimeBecamePrimary = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc),
                DatabaseManagementServiceSiteName = "south",
                DatabaseManagementServiceServer = "local-host",
                DatabaseManagementLinkServicePort = 9001,
                DatabaseManagementStreamServicePort = 9002,
                DatabaseProxyServer = "proxy2",
                DatabaseProxyServerPort = 2434,
                DatabaseServer = "db-host2",
                DatabaseServerInstance = "INSTANCE2",
                DatabaseNamedPipeConnection = @"\\.\pipe\other",
                DatabaseName = "Archive2",
                DatabaseServerPort = 2433,
                UseSqlServerProxy = true,
                PrimaryDatabaseManagementServiceInfo = primary,
                DatabaseConnectionExtendedProperties = "Pooling=False",
                DatabaseUsername = "user",
                DatabasePassword = "password"
            };
            string xml = Write(info);
            // Equal XML shows that the positional constructor and the initializer set the same
            // members.
            Assert.Equal(Write(byName), xml);
            DatabaseManagementInfo readBack = Read<DatabaseManagementInfo>(xml);
            // Writing the read-back object gives identical XML, so reading loses nothing that
            // writing puts out.
            Assert.Equal(xml, Write(readBack));
            // The copy constructor must carry every serialized member, the nested primary
            // included.
            Assert.Equal(xml, Write(new DatabaseManagementInfo(info)));
            // These flags are checked on the read-back objects, so the test expects them to follow
            // the deserialized state: LocalActive for info, Primary for the nested info.
            Assert.True(readBack.IsLocalActive);
            Assert.False(readBack.IsPrimary);
            Assert.True(readBack.PrimaryDatabaseManagementServiceInfo.IsPrimary);
            // Compared directly rather than through XML; DateTime equality compares ticks and
            // ignores the kind.
            Assert.Equal(info.DateTimeBecamePrimary, readBack.DateTimeBecamePrimary);

            // The eleven arguments map to the initializer below in order; this start time has no
            // kind, unlike the UTC time above.
            DatabaseManagementBackupRestoreOptions options = new DatabaseManagementBackupRestoreOptions(Guid.NewGuid(), true, true, true,
                @"C:\backups", 14, new DateTime(2026, 3, 4, 1, 30, 0), 15, @"C:\restore", @"C:\data", 3);
            xml = Write(options);
            Assert.Equal(Write(new DatabaseManagementBackupRestoreOptions
            {
                DatabaseManagementUniversalIdentifier = options.DatabaseManagementUniversalIdentifier,
                AutomaticFullBackupsEnabled = true,
                AutomaticTransactionLogBackupsEnabled = true,
                AutomaticRestoresEnabled = true,
                RootBackupPath = @"C:\backups",
                DaysToKeepBackups = 14,
                FullBackupStartTime = new DateTime(2026, 3, 4, 1, 30, 0),
                TransactionLogBackupInterval = 15,
                DatabaseRestorePath = @"C:\restore",
                DatabaseFilesPath = @"C:\data",
                MaxNumberOfRestoreFailuresToForceFullBackup = 3
            }), xml);
            Assert.Equal(xml, Write(Read<DatabaseManagementBackupRestoreOptions>(xml)));
            // The copy constructor must produce the same XML as the original.
            Assert.Equal(xml, Write(new DatabaseManagementBackupRestoreOptions(options)));

            // Two flags are cleared so the round-trip carries values other than the defaults.
            DatabaseManagementBackupRestoreActivityOptions activityOptions = new DatabaseManagementBackupRestoreActivityOptions
            {
                SubscribeToRestoreActivity = false,
                SubscribeToPercentCompletedActivity = false
            };
            xml = Write(activityOptions);
            DatabaseManagementBackupRestoreActivityOptions activityReadBack = Read<DatabaseManagementBackupRestoreActivityOptions>(xml);
            Assert.Equal(xml, Write(activityReadBack));
            // ToString lists the subscribed flags, so equal text confirms the read-back flags
            // match.
            Assert.Equal(activityOptions.ToString(), activityReadBack.ToString());
        }

        [Fact]
        public void LogTextsFollowTheEventAndTheFlagsSet()
        {
            Guid id = new Guid("11111111-2222-3333-4444-555555555555");
            // A null application name prints as nothing after "ApplicationName: ".
            Assert.Equal("DatabaseManagementUniversalIdentifier: 11111111-2222-3333-4444-555555555555, DatabaseManagementServerState: Secondary, Server: host, Port: 8001, ApplicationName: ",
                new DatabaseManagementStateChangedEventArgs(id, DatabaseManagementServiceState.Secondary, "host", 8001, null).ToString());

            DatabaseManagementBackupRestoreEventArgs eventArgs = new DatabaseManagementBackupRestoreEventArgs(id,
                DatabaseRecoveryOperation.Restore, BackupRestoreActivity.PercentCompleted, BackupType.TransactionLog, "log.trn") { Percent = 40, Error = "disk full" };
            // Shared prefix for the backup/restore text; note there is no space after the first
            // colon, unlike the state-changed text.
            string common = "DatabaseManagementUniversalIdentifier:11111111-2222-3333-4444-555555555555, RecoveryOperation: Restore, Activity: {0}, BackupType: TransactionLog, BackupFileName: log.trn";
            // PercentCompleted appends only the percent, even though Error is also set.
            Assert.Equal(string.Format(common, "PercentCompleted") + ", Percent: 40", eventArgs.ToString());
            eventArgs.Activity = BackupRestoreActivity.Faulted;
            // Faulted appends the error and drops the percent.
            Assert.Equal(string.Format(common, "Faulted") + ", Error: disk full", eventArgs.ToString());
            eventArgs.Activity = BackupRestoreActivity.Aborted;
            // Aborted appends neither value.
            Assert.Equal(string.Format(common, "Aborted"), eventArgs.ToString());
            eventArgs.Activity = (BackupRestoreActivity)99;
            // An activity outside the defined values gives an empty string, not even the common
            // prefix.
            Assert.Equal("", eventArgs.ToString());

            DatabaseManagementBackupRestoreActivityOptions options = new DatabaseManagementBackupRestoreActivityOptions();
            // A default object subscribes to all eight kinds, listed in this fixed order.
            Assert.Equal("SubscribedTo: Backup, Restore, Download, Started, PercentCompleted, Completed, Aborted, Faulted", options.ToString());
            options = new DatabaseManagementBackupRestoreActivityOptions
            {
                SubscribeToRestoreActivity = false,
                SubscribeToDownloadActivity = false,
                SubscribeToStartedActivity = false,
                SubscribeToPercentCompletedActivity = false,
                SubscribeToCompletedActivity = false,
                SubscribeToAbortedActivity = false
            };
            // The two flags left on keep their place in that order, separated by a comma and a
            // space.
            Assert.Equal("SubscribedTo: Backup, Faulted", options.ToString());
            options.SubscribeToBackupActivity = false;
            options.SubscribeToFaultedActivity = false;
            // With every flag off, the prefix remains with nothing after it.
            Assert.Equal("SubscribedTo: ", options.ToString());
        }
    }
}
