using System.ServiceModel;
using System;
using AppStarter.ServiceUpdate;

namespace AppStarter.ServiceUpdate
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceUpdate.IUpdateService")]
public interface IUpdateService
{
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/UploadFile", ReplyAction="http://tempuri.org/IUpdateService/UploadFileResponse")]
    UploadFileResponse UploadFile(RemoteFileInfo request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpdateService/DownloadFile", ReplyAction="http://tempuri.org/IUpdateService/DownloadFileResponse")]
    RemoteFileInfo DownloadFile(DownloadRequest request);
}
}
