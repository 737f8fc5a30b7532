/*
 * Declares a WCF service contract for uploading and downloading files with request messages.
 */
using System.ServiceModel;

namespace NormeLin
{
    [ServiceContract]
    public interface IUpdateService
    {
        [OperationContract]
        void UploadFile(RemoteFileInfo request);

        [OperationContract]
        RemoteFileInfo DownloadFile(DownloadRequest request);
    }
}
