/*
 * Upload and download share one path. ReadSetup pulls the first matching FTPCLSETUP row for the
 * session's firm, the remote path is built from a folder and a file name, and the port chooses
 * SSH.NET's SftpClient or FtpWebRequest. The SFTP upload goes through CopyFileusingSFTP, whose
 * status the upload turns into its own. Each public method catches every exception and records it
 * on the session, so callers must read gcErrormessage after the call rather than expect an
 * exception. The session's gcConn and gcFirmnumber are read before any transfer starts.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Renci.SshNet;

namespace ftpservertransfer
{
    /// <summary>
    /// File transfer between the application server and the firm's file server, as set up in
    /// FTPCLSETUP for the session's firm. Every call reports its outcome in the session's
    /// gcErrormessage: when the transfer is done, "000:OK" for the upload and the download (the
    /// success status ErrorHelper.HasError reads) and "OK" for the SFTP copy; else the reason. Ports 22, 23, 998 and
    /// 999 are SFTP, any other port plain FTP, as in dalLDClassLibrary.Serverfileupload.
    /// </summary>
    public static class WebRequestput
    {
        /// <summary>Uploads tcSourcefile as tcFilename into tcOutputlocation on the firm's server.</summary>
        public static void Serverfileupload(string tcOutputlocation, string tcSourcefile, string tcFilename, ldclasslibrary loldclasslibrary)
        {
            // Failures in the setup query, the file read or the transfer all end in the catch
            // below. Nothing is thrown to the caller.
            try
            {
                string lcFtpsite, lcFtpusername, lcFtppassword; int lnFtpport;
                // On false, ReadSetup has already written the reason to gcErrormessage, and
                // returning keeps it.
                if (!ReadSetup(loldclasslibrary, out lcFtpsite, out lcFtpusername, out lcFtppassword, out lnFtpport))
                    return;
                // Trims the folder, strips all trailing slashes, then adds exactly one. For
                // example, "/out// " gives "/out" + "/" + "a.txt" = "/out/a.txt", and a null or
                // empty folder gives "/a.txt".
                string lcRemotefile = (tcOutputlocation ?? "").Trim().TrimEnd('/') + "/" + tcFilename;
                if (IsSftpPort(lnFtpport))
                {
                    // tcSourcefile is passed in both source positions; CopyFileusingSFTP opens the
                    // second one.
                    CopyFileusingSFTP(tcSourcefile, tcSourcefile, lcRemotefile, lnFtpport, lcFtpsite, lcFtpusername, lcFtppassword, loldclasslibrary);
                    // Maps the SFTP copy's "OK" onto the upload's own success status. An error
                    // message from the copy is left as it is.
                    if (loldclasslibrary.gcErrormessage == "OK") loldclasslibrary.gcErrormessage = "000:OK";
                    return;
                }
                FtpWebRequest lotr = (FtpWebRequest)WebRequest.Create("ftp://" + lcFtpsite + ":" + lnFtpport.ToString() + lcRemotefile);
                lotr.Method = WebRequestMethods.Ftp.UploadFile;
                // The timeout is in milliseconds: 600000 is ten minutes.
                lotr.Timeout = 600000;
                lotr.Credentials = new NetworkCredential(lcFtpusername, lcFtppassword);
                // The whole file is read into memory, and its length becomes the request's
                // ContentLength.
                byte[] buffer = File.ReadAllBytes(tcSourcefile);
                lotr.ContentLength = buffer.Length;
                using (Stream reqStream = lotr.GetRequestStream())
                    reqStream.Write(buffer, 0, buffer.Length);
                // Getting the response completes the upload. An FTP error status raises a
                // WebException, which the catch records.
                using (FtpWebResponse loResponse = (FtpWebResponse)lotr.GetResponse()) { }
                loldclasslibrary.gcErrormessage = "000:OK";
            }
            catch (Exception lo_Err)
            {
                loldclasslibrary.gcErrormessage = "ERROR - " + lo_Err.Message;
            }
        }

        /// <summary>
        /// Downloads tcFilename from the folder tcSourcefile (the server's root when empty) of the
        /// firm's server and writes it to tcWritefilename.
        /// </summary>
        public static void Serverfiledownload(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename, ldclasslibrary loldclasslibrary)
        {
            try
            {
                string lcFtpsite, lcFtpusername, lcFtppassword; int lnFtpport;
                if (!ReadSetup(loldclasslibrary, out lcFtpsite, out lcFtpusername, out lcFtppassword, out lnFtpport))
                    return;
                // Built the same way as in the upload, so an empty folder reads from the server's
                // root.
                string lcRemotefile = (tcSourcefile ?? "").Trim().TrimEnd('/') + "/" + tcFilename;
                if (IsSftpPort(lnFtpport))
                {
                    // Both using objects are created before Connect runs. The local file is
                    // created, emptying any existing one, even if the connection then fails.
                    using (SftpClient loSftp = new SftpClient(lcFtpsite, lnFtpport, lcFtpusername, lcFtppassword))
                    using (FileStream loFile = File.Create(tcWritefilename))
                    {
                        loSftp.Connect();
                        loSftp.DownloadFile(lcRemotefile, loFile);
                    }
                }
                else
                {
                    FtpWebRequest lotr = (FtpWebRequest)WebRequest.Create("ftp://" + lcFtpsite + ":" + lnFtpport.ToString() + lcRemotefile);
                    lotr.Method = WebRequestMethods.Ftp.DownloadFile;
                    lotr.Timeout = 600000;
                    lotr.Credentials = new NetworkCredential(lcFtpusername, lcFtppassword);
                    // On the FTP path the response is obtained first, so tcWritefilename is only
                    // created once the server has answered.
                    using (FtpWebResponse loResponse = (FtpWebResponse)lotr.GetResponse())
                    using (Stream loStream = loResponse.GetResponseStream())
                    using (FileStream loFile = File.Create(tcWritefilename))
                    {
                        loStream.CopyTo(loFile);
                    }
                }
                // Reached only when either branch finished without throwing.
                loldclasslibrary.gcErrormessage = "000:OK";
            }
            catch (Exception lo_Err)
            {
                loldclasslibrary.gcErrormessage = "ERROR - " + lo_Err.Message;
            }
        }

        /// <summary>Uploads tcSourcefile as tcFilename to the SFTP server tcFtpsite.</summary>
        public static void CopyFileusingSFTP(string tcSourcefile, string tcSourcepath, string tcFilename, int tnFtpport, string tcFtpsite, string tcFtpusername, string tcFtppassword, ldclasslibrary loldclasslibrary)
        {
            try
            {
                // The site is trimmed here, and tcFilename is used as the remote path exactly as
                // given.
                using (SftpClient loSftp = new SftpClient(tcFtpsite.Trim(), tnFtpport, tcFtpusername, tcFtppassword))
                using (FileStream loFile = File.OpenRead(tcSourcepath))
                {
                    loSftp.Connect();
                    loSftp.UploadFile(loFile, tcFilename);
                }
                // This is the SFTP copy's own success text; Serverfileupload rewrites it to
                // "000:OK".
                loldclasslibrary.gcErrormessage = "OK";
            }
            catch (Exception lo_Err)
            {
                loldclasslibrary.gcErrormessage = "ERROR - " + lo_Err.Message;
            }
        }

        /// <summary>The same upload for the servers set up for the SFTP client ports (23, 998).</summary>
        public static void CopyFileusingSFTPClient(string tcSourcefile, string tcSourcepath, string tcFilename, int tnFtpport, string tcFtpsite, string tcFtpusername, string tcFtppassword, ldclasslibrary loldclasslibrary)
        {
            // Passes every argument through unchanged, so it behaves exactly like
            // CopyFileusingSFTP.
            CopyFileusingSFTP(tcSourcefile, tcSourcepath, tcFilename, tnFtpport, tcFtpsite, tcFtpusername, tcFtppassword, loldclasslibrary);
        }

        private static bool IsSftpPort(int tnFtpport)
        {
            return tnFtpport == 22 || tnFtpport == 23 || tnFtpport == 998 || tnFtpport == 999;
        }

        /// <summary>Reads the firm's active server setup; false, with the reason in gcErrormessage, when there is none.</summary>
        private static bool ReadSetup(ldclasslibrary loldclasslibrary, out string tcFtpsite, out string tcFtpusername, out string tcFtppassword, out int tnFtpport)
        {
            // Out parameters must be assigned on every return, so a false result leaves them empty
            // and zero.
            tcFtpsite = tcFtpusername = tcFtppassword = string.Empty; tnFtpport = 0;
            DataTable loFtpset = new DataTable();
            // Nvl(Trim(...),' ') turns a null or blank column into a single space, which the check
            // below treats as missing. Only active ('001') rows for the session's firm, with a
            // non-blank fsetftp and fsetftpsite, are returned. The firm number is bound as a
            // parameter.
            OracleDataAdapter loSetupadapter = new OracleDataAdapter("Select Nvl(Trim(fsetftpsite),' ') as ftpSite, Nvl(Trim(fsetuid),' ') as USerid, Nvl(Trim(fsetport),' ') as Port, Nvl(Trim(fsetftp),' ') as Password From FTPCLSETUP Where Nvl(Fsetftp,' ') != ' ' And Nvl(Fsetftpsite,' ') != ' ' And Activestatus = '001' And Segment = :Segment", loldclasslibrary.gcConn);
            loSetupadapter.SelectCommand.Parameters.Add(new OracleParameter("Segment", loldclasslibrary.gcFirmnumber));
            loSetupadapter.Fill(loFtpset);
            // Only the first row is used; with several matches and no ORDER BY, which one comes
            // first is not fixed. Site and user id are checked here, while the password is
            // filtered by the query.
            if (loFtpset.Rows.Count == 0 || string.IsNullOrWhiteSpace(Convert.ToString(loFtpset.Rows[0]["ftpSite"])) || string.IsNullOrWhiteSpace(Convert.ToString(loFtpset.Rows[0]["USerid"])))
            {
                loldclasslibrary.gcErrormessage = "ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP";
                return false;
            }
            tcFtpsite = Convert.ToString(loFtpset.Rows[0]["ftpSite"]).Trim();
            tcFtpusername = Convert.ToString(loFtpset.Rows[0]["USerid"]).Trim();
            tcFtppassword = Convert.ToString(loFtpset.Rows[0]["Password"]).Trim();
            // A blank port comes back as " ", which Convert.ToInt32 rejects with a
            // FormatException. That exception is recorded by the calling method's catch.
            tnFtpport = Convert.ToInt32(loFtpset.Rows[0]["Port"]);
            return true;
        }
    }
}
