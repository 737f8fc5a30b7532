/*
 * Client side of a WCF file-transfer service. DownloadFile sends a file name and URL in a
 * DownloadRequest and gets back a RemoteFileInfo: its headers carry the name and length, and its
 * body is the file stream. UploadFile sends such a RemoteFileInfo the other way and gets back an
 * empty UploadFileResponse. UpdateServiceClient implements the contract's message-level methods
 * explicitly and passes them straight to ClientBase's channel. Its public wrappers build or unpack
 * these messages, so callers work with plain values.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AppStarter.ServiceUpdate
{
[System.ServiceModel.MessageContractAttribute(WrapperName="DownloadRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class DownloadRequest
{
    /// <summary>
    /// Order fixes the sequence of elements inside the wrapped DownloadRequest body: FileName
    /// first, then URL.
    /// </summary>
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public string FileName;

    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
    public string URL;

    public DownloadRequest() { }

    public DownloadRequest(string FileName, string URL)
    {
        this.FileName = FileName;
        this.URL = URL;
    }
}

[System.ServiceModel.MessageContractAttribute(WrapperName="RemoteFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class RemoteFileInfo
{
    /// <summary>
    /// The name and length travel as SOAP headers because a streamed WCF message may hold only the
    /// Stream in its body, so every other value has to go in a header.
    /// </summary>
    [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
    public string FileName;

    [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
    public long Length;

    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public Stream FileByteStream;

    public RemoteFileInfo() { }

    public RemoteFileInfo(string FileName, long Length, Stream FileByteStream)
    {
        this.FileName = FileName;
        this.Length = Length;
        this.FileByteStream = FileByteStream;
    }
}

[System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
public partial class UploadFileResponse
{
}

public interface IUpdateServiceChannel : AppStarter.ServiceUpdate.IUpdateService, System.ServiceModel.IClientChannel
{
}

public partial class UpdateServiceClient : System.ServiceModel.ClientBase<AppStarter.ServiceUpdate.IUpdateService>, AppStarter.ServiceUpdate.IUpdateService
{
    /// <summary>
    /// With no arguments, ClientBase takes the endpoint for this contract from the application
    /// configuration.
    /// </summary>
    public UpdateServiceClient() { }

    public UpdateServiceClient(string endpointConfigurationName) : base(endpointConfigurationName) { }

    public UpdateServiceClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

    public UpdateServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

    public UpdateServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

    /// <summary>
    /// The message-level form is explicit, so callers reach it only through an IUpdateService cast;
    /// the public overloads below build that message for them.
    /// </summary>
    UploadFileResponse AppStarter.ServiceUpdate.IUpdateService.UploadFile(RemoteFileInfo request)
    {
        return base.Channel.UploadFile(request);
    }

    public void UploadFile(string FileName, long Length, Stream FileByteStream)
    {
        RemoteFileInfo inValue = new RemoteFileInfo(FileName, Length, FileByteStream);
        ((AppStarter.ServiceUpdate.IUpdateService)(this)).UploadFile(inValue);
    }

    RemoteFileInfo AppStarter.ServiceUpdate.IUpdateService.DownloadFile(DownloadRequest request)
    {
        return base.Channel.DownloadFile(request);
    }

    /// <summary>
    /// FileName is sent in the request and then overwritten with the name the service returns. The
    /// caller reads and disposes FileByteStream. The return value is the Length header as the
    /// service reports it, not a count of bytes read.
    /// </summary>
    public long DownloadFile(ref string FileName, string URL, out Stream FileByteStream)
    {
        DownloadRequest inValue = new DownloadRequest(FileName, URL);
        RemoteFileInfo retVal = ((AppStarter.ServiceUpdate.IUpdateService)(this)).DownloadFile(inValue);
        FileName = retVal.FileName;
        FileByteStream = retVal.FileByteStream;
        return retVal.Length;
    }
}
}
