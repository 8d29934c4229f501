/*
 * Adds a WS-Security header to every outgoing request of a WCF client. As an endpoint behavior,
 * ApplyClientBehavior registers this same object as a message inspector. BeforeSendRequest then
 * adds a fresh SecurityHeader built from the stored username and password to each request. The
 * other interface members are left empty because nothing is needed on the service side, on replies
 * or in binding parameters.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using Message = System.ServiceModel.Channels.Message;

namespace RallaDex.FirmRegistryInfoClient
{
    /// <summary>
    /// Endpoint Behaviour που προσθέτει σε κάθε κλήση το SOAP Header (WS-Security UsernameToken) με τα διαπιστευτήρια του χρήστη.
    /// </summary>
    internal class AddSoapHeaderBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// The WS-Security secext namespace. The Security element and every element under it are
        /// written in it with the wsse prefix.
        /// </summary>
        private const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        private readonly string username;
        private readonly string password;

        public AddSoapHeaderBehavior(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// This runs when the client's channel factory applies its endpoint behaviors, so the
        /// behavior affects only channels opened after it is added.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        /// <summary>
        /// A new header object is added for each message. The null return is the correlation state,
        /// and AfterReceiveReply does not use it.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(new SecurityHeader(username, password));
            return null;
        }

        /// <summary>
        /// Replies pass through unchanged.
        /// </summary>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Holds its own copy of the credentials so that each message gets a header object of its
        /// own.
        /// </summary>
        private class SecurityHeader : MessageHeader
        {
            private readonly string username;
            private readonly string password;

            public SecurityHeader(string username, string password)
            {
                this.username = username;
                this.password = password;
            }

            public override string Name => "Security";

            public override string Namespace => WsseNamespace;

            /// <summary>
            /// Writes the opening element as wsse:Security, giving the prefix explicitly.
            /// </summary>
            protected override void OnWriteStartHeader(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                writer.WriteStartElement("wsse", Name, Namespace);
            }

            /// <summary>
            /// Writes wsse:UsernameToken with wsse:Username and wsse:Password children that hold
            /// the two strings exactly as given. WriteEndElement here closes only UsernameToken,
            /// and the base MessageHeader closes Security after this method returns.
            /// </summary>
            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                writer.WriteStartElement("wsse", "UsernameToken", Namespace);
                writer.WriteElementString("wsse", "Username", Namespace, username);
                writer.WriteElementString("wsse", "Password", Namespace, password);
                writer.WriteEndElement();
            }
        }
    }
}
