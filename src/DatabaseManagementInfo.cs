/*
 * Describes one database management service instance and the database it serves: its Guid and role
 * state, its host and two service ports, database server connection details, an optional proxy,
 * credentials, and when it became primary. Another instance of the same type can be nested through
 * PrimaryDatabaseManagementServiceInfo, so one message can carry both descriptions. IsPrimary and
 * IsLocalActive are computed from the state and are not serialized. IExtensibleObject lets WCF
 * extensions be attached at runtime through Extensions.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace RALRIRO.DatabaseManagement.Contracts
{
    [DataContract(Namespace = "http://vendor.example/2011/8/4/databasemanagementservice")]
    [KnownType(typeof(DatabaseManagementServiceState))]
    public class DatabaseManagementInfo : IExtensibleObject<DatabaseManagementInfo>
    {
        [DataMember]
        public Guid DatabaseManagementUniversalIdentifier { get; set; }
        [DataMember]
        public DatabaseManagementServiceState DatabaseManagementServerState { get; set; }

        /// <summary>
        /// Not a DataMember: it is recomputed from DatabaseManagementServerState on every read, so
        /// it always matches the state and is rebuilt on the receiving side.
        /// </summary>
        public bool IsPrimary
        {
            get { return DatabaseManagementServerState == DatabaseManagementServiceState.Primary; }
        }

        public bool IsLocalActive
        {
            get { return DatabaseManagementServerState == DatabaseManagementServiceState.LocalActive; }
        }
        
        [DataMember]
        public string DatabaseManagementServiceServer { get; set; }
        [DataMember]
        public int DatabaseManagementLinkServicePort { get; set; }
        [DataMember]
        public int DatabaseManagementStreamServicePort { get; set; }
        [DataMember]
        public string DatabaseServer { get; set; }
        [DataMember]
        public string DatabaseServerInstance { get; set; }
        [DataMember]
        public string DatabaseNamedPipeConnection { get; set; }
        [DataMember]
        public string DatabaseName { get; set; }
        [DataMember]
        public int DatabaseServerPort { get; set; }
        [DataMember]
        public bool UseSqlServerProxy { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset and is serialized as a nil value.
        /// </summary>
        [DataMember]
        public DateTime? DateTimeBecamePrimary { get; set; }
        [DataMember]
        public string DatabaseManagementServiceSiteName { get; set; }
        [DataMember]
        public string DatabaseProxyServer { get; set; }
        [DataMember]
        public int DatabaseProxyServerPort { get; set; }
        [DataMember]
        public string DatabaseConnectionExtendedProperties { get; set; }
        [DataMember]
        public string DatabaseUsername { get; set; }
        [DataMember]
        public string DatabasePassword { get; set; }
        /// <summary>
        /// Member of the same type. The serializer walks the whole chain, and because the contract
        /// does not preserve object references, a cycle here fails to serialize.
        /// </summary>
        [DataMember]
        public DatabaseManagementInfo PrimaryDatabaseManagementServiceInfo { get; set; }

        /// <summary>
        /// Only the full constructor creates the extension collection. Objects made here, or by
        /// DataContractSerializer (which runs no constructor), have a null Extensions.
        /// </summary>
        public DatabaseManagementInfo() { }

        /// <summary>
        /// Copy constructor: forwards every member of the source to the full constructor.
        /// PrimaryDatabaseManagementServiceInfo is copied by reference, so the copy and the source
        /// share the nested object. Extensions are not copied; the copy gets a new, empty
        /// collection. A null argument throws NullReferenceException.
        /// </summary>
        public DatabaseManagementInfo(DatabaseManagementInfo databaseManagementInfo) :
            this(databaseManagementInfo.DatabaseManagementUniversalIdentifier,
                databaseManagementInfo.DatabaseManagementServerState,
                databaseManagementInfo.DateTimeBecamePrimary,
                databaseManagementInfo.DatabaseManagementServiceSiteName,
                databaseManagementInfo.DatabaseManagementServiceServer,
                databaseManagementInfo.DatabaseManagementLinkServicePort,
                databaseManagementInfo.DatabaseManagementStreamServicePort,
                databaseManagementInfo.DatabaseProxyServer,
                databaseManagementInfo.DatabaseProxyServerPort,
                databaseManagementInfo.DatabaseServer,
                databaseManagementInfo.DatabaseServerInstance,
                databaseManagementInfo.DatabaseNamedPipeConnection,
                databaseManagementInfo.DatabaseName,
                databaseManagementInfo.DatabaseServerPort,
                databaseManagementInfo.UseSqlServerProxy,
                databaseManagementInfo.PrimaryDatabaseManagementServiceInfo,
                databaseManagementInfo.DatabaseConnectionExtendedProperties,
                databaseManagementInfo.DatabaseUsername,
                databaseManagementInfo.DatabasePassword
              )
        {
        }

        /// <summary>
        /// The parameter order differs from the property declaration order (the date and site name
        /// come early). Many parameters share the types string and int, so a swapped argument still
        /// compiles.
        /// </summary>
        public DatabaseManagementInfo(Guid databaseManagementUniversalIdentifier,
            DatabaseManagementServiceState databaseManagementServiceState,
            DateTime? dateTimeBecamePrimary,
            string databaseManagementServiceSiteName,
            string databaseManagementServiceServer,
            int databaseManagementLinkServicePort,
            int databaseManagementStreamServicePort,
            string databaseProxyServer,
            int databaseProxyServerPort,
            string databaseServer,
            string databaseServerInstance,
            string databaseNamedPipeConnection,
            string databaseName,
            int databaseServerPort,
            bool useSqlServerProxy,
            DatabaseManagementInfo primaryDatabaseManagementServiceInfo,
            string databaseConnectionExtendedProperties,
            string databaseUsername,
            string databasePassword
            )
        {
            // Creates an empty extension collection owned by this object before any member is set.
            _extensions = new ExtensionCollection<DatabaseManagementInfo>(this);
            DatabaseManagementUniversalIdentifier = databaseManagementUniversalIdentifier;
            DatabaseManagementServerState = databaseManagementServiceState;
            DatabaseManagementServiceServer = databaseManagementServiceServer;
            DatabaseManagementLinkServicePort = databaseManagementLinkServicePort;
            DatabaseManagementStreamServicePort = databaseManagementStreamServicePort;
            DatabaseServer = databaseServer;
            DatabaseServerInstance = databaseServerInstance;
            DatabaseNamedPipeConnection = databaseNamedPipeConnection;
            DatabaseName = databaseName;
            DatabaseServerPort = databaseServerPort;
            UseSqlServerProxy = useSqlServerProxy;
            DateTimeBecamePrimary = dateTimeBecamePrimary;
            DatabaseManagementServiceSiteName = databaseManagementServiceSiteName;
            DatabaseProxyServer = databaseProxyServer;
            DatabaseProxyServerPort = databaseProxyServerPort;
            DatabaseConnectionExtendedProperties = databaseConnectionExtendedProperties;
            DatabaseUsername = databaseUsername;
            DatabasePassword = databasePassword;
            PrimaryDatabaseManagementServiceInfo = primaryDatabaseManagementServiceInfo;
        }

        /// <summary>
        /// Not a DataMember, so attached extensions never travel over the wire.
        /// </summary>
        private IExtensionCollection<DatabaseManagementInfo> _extensions;
        public IExtensionCollection<DatabaseManagementInfo> Extensions { get { return _extensions; } }
    }
}
