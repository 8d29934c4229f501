namespace RegistryInfoClient {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://rgwspublic2/RgWsPublic2Service", ConfigurationName="AadeRegistry.RgWsPublic2Service_Interface")]
    internal interface RgWsPublic2Service_Interface {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rgwspublic2/RgWsPublic2Service:rgWsPublic2VersionInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<rgWsPublic2VersionInfoResponse> rgWsPublic2VersionInfoAsync(rgWsPublic2VersionInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://rgwspublic2/RgWsPublic2Service:rgWsPublic2AfmMethod", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<rgWsPublic2AfmMethodResponse> rgWsPublic2AfmMethodAsync(rgWsPublic2AfmMethodRequest request);
    }
}
