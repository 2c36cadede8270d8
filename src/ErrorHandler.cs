/*
 * WCF service behavior that registers an error handler on each ChannelDispatcher of a host. The
 * handler logs service exceptions through WriteEvent and replaces any fault sent to clients with a
 * generic ServiceFault message. ApplyDispatchBehavior builds a fresh handler and copies the
 * current WriteEvent subscribers onto it, so subscriptions must exist before that call.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net.Sockets;

namespace RALRIRO.DatabaseManagement.Contracts
{
    public class ErrorHandler : IErrorHandler, IServiceBehavior
    {
        #region IServiceBehavior Members

        public event WriteEventHandler WriteEvent;

        public void AddBindingParameters(ServiceDescription serviceDescription, 
                    ServiceHostBase serviceHostBase, 
                    Collection<ServiceEndpoint> endpoints, 
                    BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // The new instance, not this one, is registered. Only handlers subscribed to
            // WriteEvent at this moment are copied; later subscriptions on this behavior do not
            // reach it.
            ErrorHandler errorHandler = new ErrorHandler();
            errorHandler.WriteEvent += WriteEvent;

            foreach (ChannelDispatcherBase cdb in serviceHostBase.ChannelDispatchers)
            {
                ChannelDispatcher cd = cdb as ChannelDispatcher;
                if (cd != null)
                {
                    cd.ErrorHandlers.Add(errorHandler);
                }
            }
        }

        #endregion

        #region IErrorHandler Members

        /// <summary>
        /// Connection resets that arrive as an inner SocketException are not logged; anything else
        /// is logged as a warning. Any exception raised while logging is swallowed, and true is
        /// always returned so that WCF treats the error as handled.
        /// </summary>
        public bool HandleError(Exception error)
        {
            try
            {
                bool writeEvent = true;

                if( error != null && error.InnerException != null )
                {
                    SocketException se = error.InnerException as SocketException;
                    if (se != null && se.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        writeEvent = false;
                    }
                }

                if (writeEvent && WriteEvent != null)
                {
                    WriteEvent("Error occurred in database manager wcf service: " + error.ToString(), EventLogEntryType.Warning );
                }
            }
            catch
            {
            }

            return true;
        }

        #endregion

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// Overwrites the fault WCF prepared with a FaultException&lt;ServiceFault&gt; carrying a
        /// fixed message, so exception details never reach the client. fe.Action supplies the
        /// action of the fault message.
        /// </summary>
        public void ProvideFault( Exception error, MessageVersion version, ref Message fault)
        {
            FaultException<ServiceFault> fe =
               new FaultException<ServiceFault>(new ServiceFault("An unxpected error occurred."), new FaultReason("An unxpected error occurred."));

            MessageFault msgFault = fe.CreateMessageFault();

            fault = Message.CreateMessage(version, msgFault, fe.Action);
        }
    }
}
