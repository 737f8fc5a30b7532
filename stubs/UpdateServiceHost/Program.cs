// Stand-in for AppStarter's WCF update server: implements the first commit's NormeLin.IUpdateService
// by serving the files of a folder over basicHttpBinding with streamed transfer.
// Usage: mono UpdateServiceHost.exe FOLDER [http://127.0.0.1:8733/UpdateService]
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace NormeLin
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateService : IUpdateService
    {
        readonly string _folder;

        public UpdateService(string folder)
        {
            _folder = folder;
        }

        public RemoteFileInfo DownloadFile(DownloadRequest request)
        {
            FileInfo fi = new FileInfo(Path.Combine(_folder, request.FileName));
            return new RemoteFileInfo { FileName = request.FileName, Length = fi.Length, FileByteStream = fi.OpenRead() };
        }

        public void UploadFile(RemoteFileInfo request)
        {
            using (FileStream fs = File.Create(Path.Combine(_folder, request.FileName)))
                request.FileByteStream.CopyTo(fs);
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string url = args.Length > 1 ? args[1] : "http://127.0.0.1:8733/UpdateService";
            BasicHttpBinding binding = new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue };
            ServiceHost host = new ServiceHost(new UpdateService(Path.GetFullPath(args[0])), new Uri(url));
            host.AddServiceEndpoint(typeof(IUpdateService), binding, "");
            host.Open();
            Console.WriteLine("Serving " + args[0] + " at " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
