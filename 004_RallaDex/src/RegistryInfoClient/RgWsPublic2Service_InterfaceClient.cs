using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Binding = System.ServiceModel.Channels.Binding;

namespace RegistryInfoClient {
    
    
    // The same contract in the Begin/End form: Mono's WCF runs Task-returning operations as synchronous ones and gives back no Task.
    [ServiceContract(Namespace="http://rgwspublic2/RgWsPublic2Service", Name="RgWsPublic2Service_Interface", ConfigurationName="AadeRegistry.RgWsPublic2Service_Interface")]
    internal interface RgWsPublic2Service_InterfaceChannel {
        
        [OperationContract(AsyncPattern=true, Action="http://rgwspublic2/RgWsPublic2Service:rgWsPublic2VersionInfo", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        System.IAsyncResult BeginrgWsPublic2VersionInfo(rgWsPublic2VersionInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        rgWsPublic2VersionInfoResponse EndrgWsPublic2VersionInfo(System.IAsyncResult result);
        
        [OperationContract(AsyncPattern=true, Action="http://rgwspublic2/RgWsPublic2Service:rgWsPublic2AfmMethod", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        System.IAsyncResult BeginrgWsPublic2AfmMethod(rgWsPublic2AfmMethodRequest request, System.AsyncCallback callback, object asyncState);
        
        rgWsPublic2AfmMethodResponse EndrgWsPublic2AfmMethod(System.IAsyncResult result);
    }
    
    internal partial class RgWsPublic2Service_InterfaceClient : ClientBase<RgWsPublic2Service_InterfaceChannel>, RgWsPublic2Service_Interface, System.IDisposable {
        
        // The address of the tax registry's service; the appSetting "TaxRegistryAddress" points it elsewhere (e.g. a local stand-in).
        private const string DefaultAddress = "https://www1.gsis.gr/wsaade/RgWsPublic2/RgWsPublic2";
        
        public RgWsPublic2Service_InterfaceClient() : 
                base(GetDefaultBinding(), GetDefaultEndpointAddress()) {
        }
        
        public System.Threading.Tasks.Task<rgWsPublic2VersionInfoResponse> rgWsPublic2VersionInfoAsync(rgWsPublic2VersionInfoRequest request) {
            return Track(System.Threading.Tasks.Task.Factory.FromAsync(base.Channel.BeginrgWsPublic2VersionInfo, base.Channel.EndrgWsPublic2VersionInfo, request, null));
        }
        
        public System.Threading.Tasks.Task<rgWsPublic2AfmMethodResponse> rgWsPublic2AfmMethodAsync(rgWsPublic2AfmMethodRequest request) {
            return Track(System.Threading.Tasks.Task.Factory.FromAsync(base.Channel.BeginrgWsPublic2AfmMethod, base.Channel.EndrgWsPublic2AfmMethod, request, null));
        }
        
        // The calls under way; disposing closes the client once they have finished.
        private System.Threading.Tasks.Task calls = System.Threading.Tasks.Task.FromResult(0);
        
        private System.Threading.Tasks.Task<T> Track<T>(System.Threading.Tasks.Task<T> call) {
            lock (this) calls = System.Threading.Tasks.Task.WhenAll(calls, call.ContinueWith(_ => { }));
            return call;
        }
        
        // Like the framework's Close, which lets the calls under way finish (callers dispose the client as soon as
        // a call has started); Mono's Close would dispose the channel under them.
        void System.IDisposable.Dispose() {
            System.Threading.Tasks.Task done;
            lock (this) done = calls;
            done.ContinueWith(_ => { try { Close(); } catch (System.Exception) { Abort(); } });
        }
        
        private static EndpointAddress GetDefaultEndpointAddress() {
            return new EndpointAddress(ConfigurationManager.AppSettings["TaxRegistryAddress"] ?? DefaultAddress);
        }
        
        // SOAP 1.2 without WS-Addressing, over HTTPS (or plain HTTP when the address says so).
        private static Binding GetDefaultBinding() {
            var encoding = new TextMessageEncodingBindingElement(MessageVersion.CreateVersion(EnvelopeVersion.Soap12, AddressingVersion.None), System.Text.Encoding.UTF8);
            var transport = GetDefaultEndpointAddress().Uri.Scheme == "https" ? new HttpsTransportBindingElement() : new HttpTransportBindingElement();
            transport.MaxReceivedMessageSize = int.MaxValue;
            return new CustomBinding(encoding, transport);
        }
    }
}
