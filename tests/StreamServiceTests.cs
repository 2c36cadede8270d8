/*
 * Hosts a small file-backed IDatabaseManagementStream over a streamed BasicHttpBinding on a free
 * loopback port, with ErrorHandler attached as a service behavior, and calls it through a
 * ChannelFactory client. The test downloads a temp file and compares every byte, then asks for a
 * missing file and expects a FaultException<ServiceFault> with a generic message. WriteEvent runs
 * on a service thread, so events are collected under a lock and a reset event signals the test.
 * The finally block aborts both ends and deletes the temp file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace RALRIRO.DatabaseManagement.Contracts.Tests
{
    public class StreamServiceTests
    {
        /// <summary>
        /// The caller's side of the streamed contract, as small as the test needs: files read from disk.
        /// </summary>
        class FileStreamService : IDatabaseManagementStream
        {
            public void TestConnection()
            {
            }

            public long GetBackupFileLength(string backupFileName)
            {
                return new FileInfo(backupFileName).Length;
            }

            public Stream DownloadBackupFile(string backupFileName)
            {
                return File.OpenRead(backupFileName);
            }
        }

        /// <summary>
        /// Port 0 lets the OS choose a port; the listener is stopped so the service host can bind
        /// that port afterwards.
        /// </summary>
        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void DownloadsAFileAndSendsOneGenericFaultForAMissingOne()
        {
            Uri address = new Uri("http://127.0.0.1:" + FreePort() + "/stream");
            // Both sides share this streamed binding, and the int.MaxValue limit easily covers the
            // 100,000-byte file.
            BasicHttpBinding binding = new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue };
            byte[] content = new byte[100000];
            // Seed 7 makes the content the same on every run.
            new Random(7).NextBytes(content);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, content);

            List<KeyValuePair<string, EventLogEntryType>> events = new List<KeyValuePair<string, EventLogEntryType>>();
            ManualResetEventSlim written = new ManualResetEventSlim();
            ErrorHandler errorHandler = new ErrorHandler();
            errorHandler.WriteEvent += (message, type) =>
            {
                // The lock is needed because the handler runs on a WCF thread while the test reads
                // the list.
                lock (events) { events.Add(new KeyValuePair<string, EventLogEntryType>(message, type)); }
                written.Set();
            };

            ServiceHost host = new ServiceHost(typeof(FileStreamService));
            host.AddServiceEndpoint(typeof(IDatabaseManagementStream), binding, address);
            host.Description.Behaviors.Add(errorHandler);
            host.Open();
            ChannelFactory<IDatabaseManagementStream> factory = new ChannelFactory<IDatabaseManagementStream>(binding, new EndpointAddress(address));
            try
            {
                IDatabaseManagementStream client = factory.CreateChannel();

                client.TestConnection();
                // The length must equal the 100,000 bytes written.
                Assert.Equal(content.Length, client.GetBackupFileLength(file));
                MemoryStream received = new MemoryStream();
                using (Stream stream = client.DownloadBackupFile(file))
                {
                    stream.CopyTo(received);
                }
                Assert.Equal(content, received.ToArray());

                FaultException<ServiceFault> fault = Assert.Throws<FaultException<ServiceFault>>(
                    () => client.GetBackupFileLength(file + ".missing"));
                // The client gets only this fixed text, not the message of the exception thrown in
                // the service.
                Assert.Equal("An unxpected error occurred.", fault.Detail.ErrorMessage);

                // WCF calls HandleError after the fault has been sent.
                Assert.True(written.Wait(TimeSpan.FromSeconds(10)));
                // The short sleep lets a second, unexpected event arrive, so Assert.Single would
                // catch it.
                Thread.Sleep(200);
                lock (events)
                {
                    KeyValuePair<string, EventLogEntryType> entry = Assert.Single(events);
                    // The fault is logged once, as a Warning, with a fixed prefix ahead of the
                    // details.
                    Assert.Equal(EventLogEntryType.Warning, entry.Value);
                    Assert.StartsWith("Error occurred in database manager wcf service: ", entry.Key);
                }
            }
            finally
            {
                // Abort tears down the client and host without waiting, even when an assertion has
                // failed with a channel still open.
                factory.Abort();
                host.Abort();
                File.Delete(file);
            }
        }
    }
}
