/*
 * Uploads a local file to one or two remote servers and can download a file over SFTP, taking
 * connection details for uploads from the FTPCLSETUP table for the current firm. Serverfileupload
 * reads the setup row for the firm's segment and checks it. It picks a transfer method by port
 * number, then repeats the upload to a secondary destination when the secondary path and user
 * columns are filled. Results travel through the shared loldclasslibrary object: gcErrormessage
 * holds "OK" or an error text, gcConn is the Oracle connection, and moDataadapter is replaced by
 * each query. Exceptions in either method are caught, turned into a message carrying a line number
 * parsed from the stack trace, and written to the error log instead of being rethrown.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.Windows;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Net;
using Oracle.ManagedDataAccess.Client;
using ldclasslibrary = Ldcommon.ldclasslibrary;
using Microsoft.VisualBasic;
using System.Reflection;
namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        /// <summary>
        /// Returns nothing; callers read loldclasslibrary.gcErrormessage. It is "OK" after a
        /// successful upload, a setup or connection error text after an early return, or an "ERROR
        /// - " text from the catch block. tcOutputlocation is only used to build the plain FTP URL.
        /// </summary>
        public static void Serverfileupload(string tcOutputlocation, string tcSourcefile, string tcFilename, ldclasslibrary loldclasslibrary)
        {
            // These values are overwritten twice: first from the primary setup columns, then, for
            // the secondary upload, from the ftpcpath, fsetcuserid, fsetcpass and fsetcport
            // columns.
            string lcFtpsite = string.Empty;
            string lcFtpusername = string.Empty;
            string lcFtppassword = string.Empty;
            Int32 lnFtpport = 0;

            try
            {
                DataTable loFtpset = new DataTable();
                string lcSql = string.Empty;
                // Nvl(Trim(x),' ') turns a null or all-blank column into a single space rather
                // than null. ftpcpath, fsetcuserid, fsetcpass and fsetcport are selected again
                // without Nvl, so they can come back as DBNull, which Convert.ToString turns into
                // an empty string for the check before the secondary upload.
                lcSql = "Select ";
                lcSql = lcSql + " Nvl(Trim(ftpcpath),' ') as ftpPath,";
                lcSql = lcSql + " Nvl(Trim(fsetftpsite),' ') as ftpSite,";
                lcSql = lcSql + " Nvl(Trim(fsetuid),' ') as USerid,";
                lcSql = lcSql + " Nvl(Trim(fsetport),' ') as Port,";
                lcSql = lcSql + " Nvl(Trim(fsetftp),' ') as Password,";
                lcSql = lcSql + " Nvl(Trim(fsetdefault),' ') as KeyFilelocation,";
                lcSql = lcSql + " Trim(ftpcpath) as ftpcpath,";
                lcSql = lcSql + " Trim(fsetcuserid) as fsetcuserid,";
                lcSql = lcSql + " Trim(fsetcpass) as fsetcpass,";
                lcSql = lcSql + " Trim(fsetcport) as fsetcport,";
                lcSql = lcSql + " Nvl(fsetdefault,0) as Default1  ";
                lcSql = lcSql + " From ";
                lcSql = lcSql + " FTPCLSETUP ";
                lcSql = lcSql + " Where ";
                // Only active rows ('001') with both a password and a site filled in, for the
                // segment equal to the firm number, are returned.
                lcSql = lcSql + " Nvl(Fsetftp,' ') !=  ' '  ";
                lcSql = lcSql + " And Nvl(Fsetftpsite,' ') != ' ' ";
                lcSql = lcSql + " And Activestatus = '001' ";
                lcSql = lcSql + " And Segment = :Segment";
                OracleDataAdapter loSetupadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                // The name "Segment" matches the :Segment placeholder in the query text.
                loSetupadapter.SelectCommand.Parameters.Add(new OracleParameter("Segment", loldclasslibrary.gcFirmnumber));
                // The adapter is stored on the shared object, so afterwards moDataadapter points
                // at whichever query ran last.
                loldclasslibrary.moDataadapter = loSetupadapter;
                loldclasslibrary.moDataadapter.Fill(loFtpset);
                // Only row 0 is used; if the query returns no row, Rows[0] throws and the catch
                // block reports it. For firm numbers starting 362, 363 or 364 the site column is
                // not checked here, since those firms can take the site from the Rcode = 'Y' row
                // below. Other firms need a site as well as a user id, a default and a nonzero
                // port.
                if (loldclasslibrary.gcFirmnumber.Substring(0, 3) == "362" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "363" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "364")
                {
                    if (string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["USerid"])) || string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["Default1"])) || Convert.ToDouble(loFtpset.Rows[0]["Port"]) == 0)
                    {
                        loldclasslibrary.gcErrormessage = "ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP";
                        return;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["ftpSite"])) || string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["USerid"])) || string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["Default1"])) || Convert.ToDouble(loFtpset.Rows[0]["Port"]) == 0)
                    {
                        loldclasslibrary.gcErrormessage = "ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP";
                        return;
                    }
                }

                // The password gets no check here; the WHERE clause already requires it to be
                // non-blank.
                lcFtpsite = Convert.ToString(loFtpset.Rows[0]["ftpSite"]);
                lcFtpusername = Convert.ToString(loFtpset.Rows[0]["USerid"]).Trim();
                lcFtppassword = Convert.ToString(loFtpset.Rows[0]["Password"]).Trim();
                lnFtpport = Convert.ToInt32(loFtpset.Rows[0]["Port"]);

                if (loldclasslibrary.gcFirmnumber.Substring(0, 3) == "362" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "363" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "364")
                {
                    // The Rcode = 'Y' query is read into a separate table, so loFtpset still
                    // holds the setup row.
                    DataTable loRcodeset = new DataTable();
                    lcSql = "Select  Nvl(fsetftpsite,' ') as ftpSite  From FTPCLSETUP Where Rcode = 'Y'";
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                    loldclasslibrary.moDataadapter.Fill(loRcodeset);
                    // If no Rcode = 'Y' row exists or its site is blank, the site from the segment
                    // row is kept.
                    if (loRcodeset.Rows.Count != 0 && Convert.ToString(loRcodeset.Rows[0]["ftpSite"]).Trim() != string.Empty)
                    {
                        lcFtpsite = Convert.ToString(loRcodeset.Rows[0]["ftpSite"]);
                    }
                }

                // The port chooses the transfer method: 22 or 999 goes to CopyFileusingSFTP, 23 or
                // 998 to CopyFileusingSFTPClient, and any other port, such as 21, to the plain FTP
                // upload below. Both helpers report through gcErrormessage, which must start with
                // "OK" for the method to go on.
                if (lnFtpport == 22 || lnFtpport == 999)
                {
                    ftpservertransfer.WebRequestput.CopyFileusingSFTP(tcSourcefile, tcSourcefile, tcFilename, lnFtpport,
                        lcFtpsite, lcFtpusername, lcFtppassword, loldclasslibrary);
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        // The helper's own message is replaced by a general connection error, and
                        // the secondary upload is skipped.
                        loldclasslibrary.gcErrormessage = "ERROR: CONNECTION NOT FORMED WITH FTP SERVER, PLZ CHECK SETUP";
                        return;
                    }
                }
                else if (lnFtpport == 23 || lnFtpport == 998)
                {
                    ftpservertransfer.WebRequestput.CopyFileusingSFTPClient(tcSourcefile, tcSourcefile, tcFilename, lnFtpport,
                        lcFtpsite, lcFtpusername, lcFtppassword, loldclasslibrary);
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        loldclasslibrary.gcErrormessage = "ERROR: CONNECTION NOT FORMED WITH FTP SERVER, PLZ CHECK SETUP";
                        return;
                    }
                }
                else
                {
                    // Each numbered log line marks one step of the plain FTP upload, so the last
                    // number written to ftpupload.log shows how far a stalled upload got.
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 1 - " + System.DateTime.Now.ToString());
                    FtpWebRequest lotr = (FtpWebRequest)WebRequest.Create("ftp://" + lcFtpsite.Trim() + ":" + lnFtpport.ToString() + tcOutputlocation.Trim() + @"/" + tcFilename);
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 2 - " + System.DateTime.Now.ToString());
                    lotr.Method = WebRequestMethods.Ftp.UploadFile;
                    // 600000 ms is ten minutes.
                    lotr.Timeout = 600000;
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 3 - " + System.DateTime.Now.ToString());
                    lotr.Credentials = new NetworkCredential(lcFtpusername, lcFtppassword);
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 4 - " + System.DateTime.Now.ToString());
                    // The whole file is read into memory and sent in one Write, so memory use
                    // grows with file size.
                    Byte[] buffer = System.IO.File.ReadAllBytes(tcSourcefile);
                    lotr.ContentLength = buffer.Length;
                    Stream reqStream = lotr.GetRequestStream();
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 5 - " + System.DateTime.Now.ToString());
                    reqStream.Write(buffer, 0, buffer.Length);
                    reqStream.Close();
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 6 - " + System.DateTime.Now.ToString());
                    // GetResponse completes the transfer and throws a WebException if the server
                    // rejects the upload, which sends control to the catch block.
                    FtpWebResponse loResponse = (FtpWebResponse)lotr.GetResponse();
                    loResponse.Close();
                    bllBase.FileWrite("ftpupload.log", "Serverfileupload - 7 - " + System.DateTime.Now.ToString());
                    loldclasslibrary.gcErrormessage = "OK";
                }

                // This is reached only after the primary upload set "OK". It runs only when both
                // the secondary path and the secondary user id are non-empty, and it sends the
                // same file under the same name again.
                if (!string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["ftpcpath"])) && !string.IsNullOrEmpty(Convert.ToString(loFtpset.Rows[0]["fsetcuserid"])))
                {
                    lcFtpsite = Convert.ToString(loFtpset.Rows[0]["ftpcpath"]);
                    lcFtpusername = Convert.ToString(loFtpset.Rows[0]["fsetcuserid"]).Trim();
                    lcFtppassword = Convert.ToString(loFtpset.Rows[0]["fsetcpass"]).Trim();
                    lnFtpport = Convert.ToInt32(loFtpset.Rows[0]["fsetcport"]);
                    // All four secondary values were copied out of row 0 before this branch clears
                    // loFtpset, since Clear discards the setup row and reuses the table for the
                    // Rcode query.
                    if (loldclasslibrary.gcFirmnumber.Substring(0, 3) == "362" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "363" || loldclasslibrary.gcFirmnumber.Substring(0, 3) == "364")
                    {
                        loFtpset.Clear();
                        lcSql = "Select  Nvl(fsetftpsite,' ') as ftpSite  From FTPCLSETUP Where Rcode = 'Y'";
                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                        loldclasslibrary.moDataadapter.Fill(loFtpset);
                        if (loFtpset.Rows.Count != 0 && Convert.ToString(loFtpset.Rows[0]["ftpSite"]).Trim() != string.Empty)
                        {
                            lcFtpsite = Convert.ToString(loFtpset.Rows[0]["ftpSite"]);
                        }
                    }

                    // Same port routing as the primary upload, now using the secondary port.
                    if (lnFtpport == 22 || lnFtpport == 999)
                    {
                        ftpservertransfer.WebRequestput.CopyFileusingSFTP(tcSourcefile, tcSourcefile, tcFilename, lnFtpport,
                            lcFtpsite, lcFtpusername, lcFtppassword, loldclasslibrary);
                        if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loldclasslibrary.gcErrormessage = "ERROR: CONNECTION NOT FORMED WITH FTP SERVER, PLZ CHECK SETUP";
                            return;
                        }
                    }
                    else if (lnFtpport == 23 || lnFtpport == 998)
                    {
                        ftpservertransfer.WebRequestput.CopyFileusingSFTPClient(tcSourcefile, tcSourcefile, tcFilename, lnFtpport,
                            lcFtpsite, lcFtpusername, lcFtppassword, loldclasslibrary);
                        if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loldclasslibrary.gcErrormessage = "ERROR: CONNECTION NOT FORMED WITH FTP SERVER, PLZ CHECK SETUP";
                            return;
                        }
                    }
                    else
                    {
                        // Same URL form as the primary upload, built from the secondary host and
                        // port.
                        FtpWebRequest loth = (FtpWebRequest)WebRequest.Create("ftp://" + lcFtpsite.Trim() + ":" + lnFtpport.ToString() + tcOutputlocation.Trim() + @"/" + tcFilename);
                        loth.Method = WebRequestMethods.Ftp.UploadFile;
                        loth.Timeout = 600000;
                        loth.Credentials = new NetworkCredential(lcFtpusername, lcFtppassword);
                        Byte[] lcbuffer = System.IO.File.ReadAllBytes(tcSourcefile);
                        Stream reqStream = loth.GetRequestStream();
                        reqStream.Write(lcbuffer, 0, lcbuffer.Length);
                        reqStream.Close();
                        FtpWebResponse htpResponse = (FtpWebResponse)loth.GetResponse();
                        htpResponse.Close();
                        loldclasslibrary.gcErrormessage = "OK";
                    }
                }
            }
            catch (Exception lo_Err)
            {
                int lnerrorline = 0;
                if (Regex.IsMatch(lo_Err.StackTrace, @"line\s*\w*"))
                {
                    if (Conversion.Val(Regex.Match(lo_Err.StackTrace, @"line\s*\w*").Index) > 0)
                    {
                        int.TryParse(Regex.Match(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf("line", 0) + 4), @"^\s*\d+").Value, out lnerrorline);
                    }
                }
                // The reported method name comes from reflection, so each catch block labels
                // itself with its own method.
                loldclasslibrary.gcErrormessage = ("ERROR - " + lo_Err.Message + Environment.NewLine + "ERROR LINE - " + MethodBase.GetCurrentMethod().Name + " : " + lnerrorline.ToString());
                // The shared Oracle connection is closed if open before logging, so a caller that
                // reuses gcConn after an error must reopen it.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                loldclasslibrary.WriteToErrorLog("Server file upload", lo_Err.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return;
            }
        }

        /// <summary>
        /// Downloads one remote file to a local path over SFTP with the Chilkat component,
        /// reporting "OK" or an error text through gcErrormessage.
        /// </summary>
        private static void Downloadfromftp(string tcRemotefile, string tcLocalfile, string tcHostname,
           int tnFtpport, string tcUserid, string tcPassword, ldclasslibrary loldclasslibrary)
        {
            Chilkat.SFtp loFtp = new Chilkat.SFtp();
            bool bSuccess = false;

            try
            {

                // The steps must run in this order: unlock, connect, authenticate, initialize the
                // SFTP subsystem, then download. Each failure records LastErrorText and returns
                // before the next step.
                bSuccess = loFtp.UnlockComponent("CHILKAT_UNLOCK_CODE");
                if (!bSuccess)
                {
                    loldclasslibrary.gcErrormessage = "ABCFTP Failed: " + loFtp.LastErrorText;
                    return;
                }

                //  Set some timeouts, in milliseconds:
                loFtp.ConnectTimeoutMs = 500000;
                // 500000 ms is just over eight minutes for connecting; 1000000 ms is about 16.7
                // minutes of allowed idle time.
                loFtp.IdleTimeoutMs = 1000000;

                //  Connect to the SSH server.
                //  The hostname may be a hostname or IP address.
                if (string.IsNullOrEmpty(tcHostname))
                {
                    loldclasslibrary.gcErrormessage = "ERROR: IP PATH NOT FOUND IN SETUP PLZ CHECK";
                    return;
                }
                // An empty host name was rejected just above, before any connection attempt.
                bSuccess = loFtp.Connect(tcHostname, tnFtpport);
                if (!bSuccess)
                {
                    loldclasslibrary.gcErrormessage = "ABCFTP Failed: " + loFtp.LastErrorText;
                    return;
                }

                //  Authenticate with the SSH server using password authentication.
                bSuccess = loFtp.AuthenticatePw(tcUserid, tcPassword);
                if (!bSuccess)
                {
                    loldclasslibrary.gcErrormessage = "ABCFTP Failed: " + loFtp.LastErrorText;
                    return;
                }

                //  After authenticating, the SFTP subsystem must be initialized:
                bSuccess = loFtp.InitializeSftp();
                if (!bSuccess)
                {
                    loldclasslibrary.gcErrormessage = "ABCFTP InitializeSftp Failed: " + loFtp.LastErrorText;
                    return;
                }

                string localFilePath;
                localFilePath = tcLocalfile;
                string remoteFilePath;
                remoteFilePath = tcRemotefile;
                // The remote file is opened by its path name and written to tcLocalfile.
                bSuccess = loFtp.DownloadFileByName(remoteFilePath, localFilePath);
                if (!bSuccess)
                {
                    loldclasslibrary.gcErrormessage = "ABCFTP Download:" + loFtp.LastErrorText;
                    return;
                }
                // "OK" is set only after every step has succeeded.
                loldclasslibrary.gcErrormessage = "OK";
                return;
            }
            catch (Exception lo_Err)
            {
                int lnerrorline = 0;
                if (Regex.IsMatch(lo_Err.StackTrace, @"line\s*\w*"))
                {
                    if (Conversion.Val(Regex.Match(lo_Err.StackTrace, @"line\s*\w*").Index) > 0)
                    {
                        int.TryParse(Regex.Match(lo_Err.StackTrace.Substring(lo_Err.StackTrace.IndexOf("line", 0) + 4), @"^\s*\d+").Value, out lnerrorline);
                    }
                }
                loldclasslibrary.gcErrormessage = ("ERROR - " + lo_Err.Message + Environment.NewLine + "ERROR LINE - " + MethodBase.GetCurrentMethod().Name + " : " + lnerrorline.ToString());
                // The shared connection is closed here as in Serverfileupload, even though this
                // method does not use it.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                loldclasslibrary.WriteToErrorLog("Download from ftp", lo_Err.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return;
            }
        }
    }
}
