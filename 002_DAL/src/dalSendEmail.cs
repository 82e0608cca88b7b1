using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Model;

namespace DAL
{
    /// <summary>
    /// The mail-sending screen's writes: the report-wise mail bodies (the rows go to the database as
    /// one XML text, one element a row) and the upload of a file to the server the user names.
    /// </summary>
    public class dalSendEmail : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public dalSendEmail(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public string SaveMailBody(List<ReportDetailsEmailSend> listreports)
        {
            string lcXml;
            using (StringWriter loWriter = new StringWriter())
            {
                new XmlSerializer(typeof(List<ReportDetailsEmailSend>)).Serialize(loWriter, listreports);
                lcXml = loWriter.ToString();
            }
            return dalProcedure.Execute(moDatabase, "USP_SAVE_MAILBODY",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLDATA", lcXml, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>
        /// Uploads tcSourcefile by FTP as tcFilename (under tcOutputlocation) to the given server; "00"
        /// on success, else the error text.
        /// </summary>
        public string Serverfileuploadmain(string tcOutputlocation, string tcSourcefile, string tcFilename,
            string tcServeripaddress, string tcUsername, string tcUserpassword, int tnPortnumber)
        {
            try
            {
                FtpWebRequest loRequest = (FtpWebRequest)WebRequest.Create(
                    "ftp://" + tcServeripaddress + ":" + tnPortnumber + "/" + tcOutputlocation + tcFilename);
                loRequest.Method = WebRequestMethods.Ftp.UploadFile;
                loRequest.Credentials = new NetworkCredential(tcUsername, tcUserpassword);
                byte[] loBytes = File.ReadAllBytes(tcSourcefile);
                using (Stream loStream = loRequest.GetRequestStream())
                    loStream.Write(loBytes, 0, loBytes.Length);
                using (loRequest.GetResponse()) { }
                return "00";
            }
            catch (Exception ex)
            {
                return ErrorHelper.ExError(ex, "Serverfileuploadmain");
            }
        }
    }
}
