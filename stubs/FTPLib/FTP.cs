// Replaces the outside FTPLib.FTP class (ftp.dll) with the members AppStarter calls; the FTP work is
// done by the FluentFTP package. The host may carry a port as "host:port".
using System.IO;
using FluentFTP;

namespace FTPLib
{
    public class FTP
    {
        FtpClient _client;
        Stream _remote;
        FileStream _local;

        public long BytesTotal { get; private set; }
        public long FileSize { get; private set; }

        public void Connect(string server, string user, string pass)
        {
            int port = 21;
            int i = server.LastIndexOf(':');
            if (i > 0)
            {
                port = int.Parse(server.Substring(i + 1));
                server = server.Substring(0, i);
            }
            _client = new FtpClient(server, user, pass, port);
            _client.Config.SanitizeTraversal = false;
            _client.Connect();
        }

        public void ChangeDir(string path)
        {
            _client.SetWorkingDirectory(path);
        }

        public void OpenDownload(string remoteFile, string localFile)
        {
            FileSize = _client.GetFileSize(remoteFile);
            BytesTotal = 0;
            _remote = _client.OpenRead(remoteFile);
            _local = new FileStream(localFile, FileMode.Create, FileAccess.Write);
        }

        /// <summary>Copies the next chunk of the open download; returns its size, 0 when done.</summary>
        public int DoDownload()
        {
            byte[] buffer = new byte[8192];
            int n = _remote.Read(buffer, 0, buffer.Length);
            if (n > 0)
            {
                _local.Write(buffer, 0, n);
                BytesTotal += n;
            }
            else
            {
                _local.Close();
                _remote.Close();
            }
            return n;
        }

        public void Disconnect()
        {
            if (_client != null) _client.Disconnect();
        }
    }
}
