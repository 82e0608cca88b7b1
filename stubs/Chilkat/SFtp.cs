// Stand-in for Chilkat.SFtp (Chilkat is not served): an SFTP client over SSH.NET with the members
// DAL calls. Chilkat's licence unlock can't be had here, so UnlockComponent always refuses, as an
// unlicensed component does; the other members do the real work.
using System;
using System.IO;
using Renci.SshNet;

namespace Chilkat
{
    public class SFtp
    {
        private string _host;
        private int _port;
        private SftpClient _client;

        public string LastErrorText { get; private set; } = "";
        public int ConnectTimeoutMs { get; set; }
        public int IdleTimeoutMs { get; set; }

        /// <summary>Refuses every code: no Chilkat licence is held.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            LastErrorText = "UnlockComponent: no licence for this component.";
            return false;
        }

        /// <summary>Remembers the server; the SSH session opens when the password is given.</summary>
        public bool Connect(string hostname, int port)
        {
            if (string.IsNullOrEmpty(hostname))
            {
                LastErrorText = "Connect: no host name.";
                return false;
            }
            _host = hostname;
            _port = port;
            return true;
        }

        /// <summary>Opens the SSH session to the connected server with user name and password.</summary>
        public bool AuthenticatePw(string login, string password)
        {
            try
            {
                _client = new SftpClient(_host, _port, login, password);
                if (ConnectTimeoutMs > 0) _client.ConnectionInfo.Timeout = TimeSpan.FromMilliseconds(ConnectTimeoutMs);
                if (IdleTimeoutMs > 0) _client.OperationTimeout = TimeSpan.FromMilliseconds(IdleTimeoutMs);
                _client.Connect();
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = "AuthenticatePw: " + ex.Message;
                return false;
            }
        }

        /// <summary>True once the authenticated session is open.</summary>
        public bool InitializeSftp()
        {
            if (_client != null && _client.IsConnected) return true;
            LastErrorText = "InitializeSftp: not connected.";
            return false;
        }

        /// <summary>Writes the remote file to the local path.</summary>
        public bool DownloadFileByName(string remoteFilePath, string localFilePath)
        {
            try
            {
                using (FileStream loFile = File.Create(localFilePath))
                    _client.DownloadFile(remoteFilePath, loFile);
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = "DownloadFileByName: " + ex.Message;
                return false;
            }
        }
    }
}
