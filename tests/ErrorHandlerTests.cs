/*
 * Calls ErrorHandler.HandleError directly, outside WCF, and expects true from every call. An
 * IOException wrapping a ConnectionReset SocketException writes nothing, another socket error
 * writes one event containing its message, and null writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Xunit;

namespace RALRIRO.DatabaseManagement.Contracts.Tests
{
    public class ErrorHandlerTests
    {
        [Fact]
        public void HandleErrorLeavesOutOnlyAResetConnectionAndAlwaysReturnsTrue()
        {
            List<string> written = new List<string>();
            ErrorHandler errorHandler = new ErrorHandler();
            errorHandler.WriteEvent += (message, type) => written.Add(message);

            // The two IOExceptions differ only in the inner socket error code.
            Assert.True(errorHandler.HandleError(new IOException("reset", new SocketException((int)SocketError.ConnectionReset))));
            Assert.Empty(written);

            Assert.True(errorHandler.HandleError(new IOException("timed out", new SocketException((int)SocketError.TimedOut))));
            Assert.Single(written);
            Assert.Contains("timed out", written[0]);

            Assert.True(errorHandler.HandleError(null));
            Assert.Single(written);
        }
    }
}
