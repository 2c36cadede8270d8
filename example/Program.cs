/*
 * Runs a streamed service and a client for it in one process. BackupFileService is hosted on a
 * free loopback port over a streamed BasicHttpBinding, with an ErrorHandler whose WriteEvent
 * prints the first line of each message. The client uses a ChannelFactory with the same binding
 * and address to check the connection, print the file length, and read the whole download while
 * counting its bytes. A FaultException<ServiceFault> is printed and gives exit code 1, and the
 * host is closed before Main returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;

namespace RALRIRO.DatabaseManagement.Contracts.Example
{
    /// <summary>
    /// A caller's own streamed service: backup files are read from disk by the path the client gives.
    /// </summary>
    public class BackupFileService : IDatabaseManagementStream
    {
        public void TestConnection()
        {
        }

        /// <summary>
        /// The path is used exactly as the client sends it, on the host's disk; FileInfo.Length
        /// throws for a file that does not exist.
        /// </summary>
        public long GetBackupFileLength(string backupFileName)
        {
            return new FileInfo(backupFileName).Length;
        }

        public Stream DownloadBackupFile(string backupFileName)
        {
            // The open stream is handed to WCF, which reads it as the streamed response body; the
            // service keeps no reference to it.
            return File.OpenRead(backupFileName);
        }
    }

    public class Program
    {
        public static int Main(string[] args)
        {
            // Exactly one argument, the backup path passed unchanged to both calls; anything else
            // prints usage and exits with 2.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: DatabaseManagement.Contracts.Example.exe BACKUP_FILE");
                return 2;
            }

            // Any free port on the loopback address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 makes the OS pick a free port, which is read from LocalEndpoint; the listener
            // is then stopped so the service host can bind that port.
            listener.Start();
            Uri address = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/DatabaseManagementStream");
            listener.Stop();

            BasicHttpBinding binding = new BasicHttpBinding();
            // Streamed mode sends the file as it is read instead of buffering the whole message,
            // and the client uses this same binding object.
            binding.TransferMode = TransferMode.Streamed;
            // long.MaxValue lifts the received-size limit so a large backup is not rejected on the
            // client side.
            binding.MaxReceivedMessageSize = long.MaxValue;

            ErrorHandler errorHandler = new ErrorHandler();
            errorHandler.WriteEvent += delegate(string message, EventLogEntryType eventLogEntryType)
            {
                // Only the first line is printed, with trailing whitespace trimmed: "a\r\nb"
                // splits into "a\r" and "b", and TrimEnd leaves "a".
                Console.WriteLine("{0}: {1}", eventLogEntryType, message.Split('\n')[0].TrimEnd());
            };

            ServiceHost host = new ServiceHost(typeof(BackupFileService));
            host.AddServiceEndpoint(typeof(IDatabaseManagementStream), binding, address);
            // The behavior must be added before Open, because the description is applied when the
            // host opens.
            host.Description.Behaviors.Add(errorHandler);
            host.Open();

            ChannelFactory<IDatabaseManagementStream> factory = new ChannelFactory<IDatabaseManagementStream>(binding, new EndpointAddress(address));
            int exitCode = 0;
            try
            {
                IDatabaseManagementStream client = factory.CreateChannel();
                client.TestConnection();
                Console.WriteLine("Connected to {0}", address);
                Console.WriteLine("Length: {0}", client.GetBackupFileLength(args[0]));

                long received = 0;
                byte[] buffer = new byte[65536];
                using (Stream stream = client.DownloadBackupFile(args[0]))
                {
                    int read;
                    // Read returns 0 only at end of stream; each 64 KiB chunk is counted and then
                    // overwritten.
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received += read;
                    }
                }
                Console.WriteLine("Downloaded: {0} bytes", received);
                // The factory is closed only on success; the fault path aborts it instead.
                factory.Close();
            }
            catch (FaultException<ServiceFault> fault)
            {
                Console.WriteLine("Fault: {0}", fault.Detail.ErrorMessage);
                factory.Abort();
                exitCode = 1;
            }

            host.Close();
            return exitCode;
        }
    }
}
