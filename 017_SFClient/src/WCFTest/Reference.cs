namespace SFClient.WCFTest {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WCFTest.IService1")]
    public interface IService1 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/ApplyChanges", ReplyAction="http://tempuri.org/IService1/ApplyChangesResponse")]
        Microsoft.Synchronization.Data.SyncContext ApplyChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, System.Data.DataSet dataSet, Microsoft.Synchronization.Data.SyncSession syncSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetChanges", ReplyAction="http://tempuri.org/IService1/GetChangesResponse")]
        Microsoft.Synchronization.Data.SyncContext GetChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, Microsoft.Synchronization.Data.SyncSession syncSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetSchema", ReplyAction="http://tempuri.org/IService1/GetSchemaResponse")]
        Microsoft.Synchronization.Data.SyncSchema GetSchema(string[] tableNames, Microsoft.Synchronization.Data.SyncSession syncSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetServerInfo", ReplyAction="http://tempuri.org/IService1/GetServerInfoResponse")]
        Microsoft.Synchronization.Data.SyncServerInfo GetServerInfo(Microsoft.Synchronization.Data.SyncSession syncSession);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/WCFLogin", ReplyAction="http://tempuri.org/IService1/WCFLoginResponse")]
        bool WCFLogin(string userInformation, string netzwerkPasswort);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CheckSyncProtocoll", ReplyAction="http://tempuri.org/IService1/CheckSyncProtocollResponse")]
        bool CheckSyncProtocoll(string userInformation, int protocollNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CheckLicense", ReplyAction="http://tempuri.org/IService1/CheckLicenseResponse")]
        bool CheckLicense(string userInformation, string clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CheckServerGuid", ReplyAction="http://tempuri.org/IService1/CheckServerGuidResponse")]
        string CheckServerGuid(string userInformation);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Service1Client : System.ServiceModel.ClientBase<SFClient.WCFTest.IService1>, SFClient.WCFTest.IService1 {
        
        public Service1Client() {
        }
        
        public Service1Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public Service1Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public Service1Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public Service1Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Microsoft.Synchronization.Data.SyncContext ApplyChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, System.Data.DataSet dataSet, Microsoft.Synchronization.Data.SyncSession syncSession) {
            return base.Channel.ApplyChanges(groupMetadata, dataSet, syncSession);
        }
        
        public Microsoft.Synchronization.Data.SyncContext GetChanges(Microsoft.Synchronization.Data.SyncGroupMetadata groupMetadata, Microsoft.Synchronization.Data.SyncSession syncSession) {
            return base.Channel.GetChanges(groupMetadata, syncSession);
        }
        
        public Microsoft.Synchronization.Data.SyncSchema GetSchema(string[] tableNames, Microsoft.Synchronization.Data.SyncSession syncSession) {
            return base.Channel.GetSchema(tableNames, syncSession);
        }
        
        public Microsoft.Synchronization.Data.SyncServerInfo GetServerInfo(Microsoft.Synchronization.Data.SyncSession syncSession) {
            return base.Channel.GetServerInfo(syncSession);
        }
        
        public bool WCFLogin(string userInformation, string netzwerkPasswort) {
            return base.Channel.WCFLogin(userInformation, netzwerkPasswort);
        }
        
        public bool CheckSyncProtocoll(string userInformation, int protocollNumber) {
            return base.Channel.CheckSyncProtocoll(userInformation, protocollNumber);
        }
        
        public bool CheckLicense(string userInformation, string clientId) {
            return base.Channel.CheckLicense(userInformation, clientId);
        }
        
        public string CheckServerGuid(string userInformation) {
            return base.Channel.CheckServerGuid(userInformation);
        }
        
        public DateTime GetServerInstallDate() {
            return DateTime.MaxValue;
        }
    }
}
