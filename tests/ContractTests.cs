/*
 * Checks how WCF describes IDatabaseManagementLink: its contract name and namespace, its callback
 * contract, that both callback operations are one-way, and that every service operation declares
 * ServiceFault as a fault detail.
 */
using System.Linq;
using System.ServiceModel.Description;
using Xunit;

namespace RALRIRO.DatabaseManagement.Contracts.Tests
{
    public class ContractTests
    {
        [Fact]
        public void LinkContractHasItsWireNameOneWayCallbacksAndServiceFaultOnEveryOperation()
        {
            ContractDescription contract = ContractDescription.GetContract(typeof(IDatabaseManagementLink));

            Assert.Equal("DatabaseManagementLink", contract.Name);
            Assert.Equal("http://vendor.example/2011/8/4/databasemanagementservice", contract.Namespace);
            Assert.Equal(typeof(IDatabaseManagementCallback), contract.CallbackContractType);

            // Callback operations are the ones whose first message goes out from the service.
            var callbacks = contract.Operations.Where(o => o.Messages[0].Direction == MessageDirection.Output).ToList();
            // The remaining operations must match the interface's own method count, so every
            // method there is an operation contract.
            var operations = contract.Operations.Except(callbacks).ToList();

            Assert.Equal(new[] { "OnDatabaseBackupRestoreActivity", "OnDatabaseManagementStateChanged" },
                callbacks.Select(o => o.Name).OrderBy(n => n));
            Assert.All(callbacks, o => Assert.True(o.IsOneWay));
            Assert.Equal(typeof(IDatabaseManagementLink).GetMethods().Length, operations.Count);
            Assert.All(operations, o => Assert.Contains(o.Faults, f => f.DetailType == typeof(ServiceFault)));
        }
    }
}
