/*
 * Reads and writes letter-layout and mail-body records in Oracle tables, and reads SMTP,
 * exchange-operation and local-path settings. The layout and mail-body writes each open their own
 * Oracle connection from the gmodUser data source and credentials, and report the outcome as a
 * status string chosen by the affected-row count. The lookups go through the shared dblayer
 * connection or a fresh dalLDClassLibrary, and return DataTables or throw when a required
 * configuration row is absent. Most methods call DBConnection.Kill(dblayer) in a finally block, so
 * it runs whether they return or throw.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LdDaddon.Core;
using DAL;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using LDRakshakDll;

#region Info
//-----------------------------------------------------------------------------------------
//file contains the core functions of alderia
//-----------------------------------------------------------------------------------------
#endregion

namespace DAL
{
    #region dalLDClassLibrary
    /// <summary>
    /// class contains the core functions of aldeRia
    /// </summary>
    public partial class dalLDClassLibrary
    {
        #region methods


        /// <summary>
        /// Writes the bytes in LayoutStream into the LAYOUTSTREAM column of the row matching both
        /// the layout name and the report code. There is no catch, so a failure to open or execute
        /// reaches the caller after the finally block has cleaned up. If no row matches, the count
        /// is 0 and the caller gets "Unable to update Layout".
        /// </summary>
        public string UpdateFooterDetail(LetterLayout mList)
        {
            string tcSourcePath = null;
            OracleCommand mcmd = null;
            OracleParameter imgParam = null;
            OracleConnection Conn_Oracle = new OracleConnection();
            try
            {
                string retResult = string.Empty;
                string sqlQuery = string.Empty;
                object Layout = mList.LayoutName;
                byte[] LayoutStream = mList.LayoutStream;
                sqlQuery = "Update crdbexp.ltrlayout set LAYOUTSTREAM = :LayOut where layoutname = :LayoutName And NREPORTCODE = :ReportCode";
                // The connection string is built on every call from gmodUser's data source, user
                // and password, with a 600-second connection timeout and pooling on.
                tcSourcePath = "Data Source=" + gmodUser.DataString + ";User ID=" + gmodUser.UserName + ";Password=" + gmodUser.Password;
                tcSourcePath = tcSourcePath + ";Connection Timeout=600;Pooling=true;";
                Conn_Oracle = new OracleConnection(tcSourcePath);
                Conn_Oracle.Open();
                mcmd = new OracleCommand(sqlQuery, Conn_Oracle);
                imgParam = new OracleParameter();
                // Binding the array as a Blob writes the whole byte array into the column.
                imgParam.OracleDbType = OracleDbType.Blob;
                imgParam.ParameterName = ":LayOut";
                imgParam.Value = LayoutStream;
                mcmd.Parameters.Add(imgParam);
                // BindByName is left at its ODP.NET default of false, so parameters bind by
                // position. They must therefore be added in the order the placeholders appear in
                // the SQL: layout, then name, then report code.
                mcmd.Parameters.Add(new OracleParameter(":LayoutName", Layout));
                mcmd.Parameters.Add(new OracleParameter(":ReportCode", mList.NReportCode));
                int i = mcmd.ExecuteNonQuery();
                if (i > 0)
                    retResult = "Layout updated successfully";
                else
                    retResult = "Unable to update Layout";

                return retResult;

            }
            finally
            {
                // The finally block disposes whatever object each variable holds at that point.
                // Kill on dblayer runs on every exit path even though this method queries through
                // its own connection.
                if (imgParam != null)
                    imgParam.Dispose();
                if (mcmd != null)
                    mcmd.Dispose();
                if (Conn_Oracle != null)
                    Conn_Oracle.Dispose();
                DBConnection.Kill(dblayer);
            }

        }
        /// <summary>
        /// Deletes the layout rows that match both the name and the report code. Whenever the
        /// delete affects zero rows, the returned text refers to CRDBEXP.LTRLOG; that includes the
        /// case where no row with that name and code exists.
        /// </summary>
        public string DeleteFooterDetail(LetterLayout lcLayout)
        {
            OracleCommand mcmd = null;
            OracleConnection Conn_Oracle = new OracleConnection();
            try
            {
                string retResult = string.Empty;
                string sqlQuery = string.Empty;
                sqlQuery = "Delete crdbexp.ltrlayout where layoutname = :LayoutName And NREPORTCODE = :ReportCode";
                string strConn = null;

                strConn = "Data Source=" + gmodUser.DataString + ";User ID=" + gmodUser.UserName + ";Password=" + gmodUser.Password;
                strConn = strConn + ";Connection Timeout=600;Pooling=true;";

                Conn_Oracle = new OracleConnection(strConn);
                Conn_Oracle.Open();
                mcmd = new OracleCommand(sqlQuery, Conn_Oracle);
                // These are bound by position, so the order must follow the placeholders in the
                // DELETE statement.
                mcmd.Parameters.Add(new OracleParameter(":LayoutName", lcLayout.LayoutName));
                mcmd.Parameters.Add(new OracleParameter(":ReportCode", lcLayout.NReportCode));
                int i = mcmd.ExecuteNonQuery();
                if (i > 0)
                    retResult = "Layout deleted successfully";
                else
                    retResult = "Unable to delete due to referrence in [CRDBEXP.LTRLOG] Table";

                return retResult;
            }
            finally
            {
                if (mcmd != null)
                    mcmd.Dispose();
                if (Conn_Oracle != null)
                    Conn_Oracle.Dispose();
                
                DBConnection.Kill(dblayer);
            }
           
        }

        /// <summary>
        /// Works as an upsert of the mail body for the current firm and report code. It loads every
        /// template row for the firm, uses HasReportRow to look for the code, then inserts or
        /// updates. Example: the firm has rows with codes "10" and "20" and reportCode is " 20 ";
        /// the trimmed values match, so the update branch runs.
        /// </summary>
        public string SaveMailBody(string MailBody, string reportCode)
        {
            string retResult=string.Empty;
            string tcSql = string.Empty;
            tcSql = "Select * from crdbexp.mailbodytemplet where FIRM_NUMBER = ";
            tcSql = tcSql + gmodUser.FirmNumber + "";
           // The lookup runs through a separate dalLDClassLibrary built for the same user, not
           // through dblayer.
           DataTable ldt_MailBody= new dalLDClassLibrary(gmodUser).LD_DataTable(tcSql, true);
           tcSql = "";
            string tcMailBody = MailBody;
            string tcreportCode = reportCode;
            string FirmNumber = gmodUser.FirmNumber;
            // Existence is checked per firm and report code. A null table also goes to the update
            // branch.
            if (ldt_MailBody != null && !HasReportRow(ldt_MailBody, tcreportCode))
            {
                // The insert lists FIRM_NUMBER, NREPORTCODE and MAILBODY, and the parameters below
                // are added in that same order for positional binding.
                tcSql = "Insert into crdbexp.mailbodytemplet (FIRM_NUMBER, NREPORTCODE, MAILBODY)";
                tcSql = tcSql + " Values( :firmNumber,:reportCode , :MailBody)";

                string strConn = null;
                OracleCommand mcmd = null;
                OracleParameter imgParam = null;
                OracleConnection Conn_Oracle = new OracleConnection();
                strConn = "Data Source=" + gmodUser.DataString + ";User ID=" + gmodUser.UserName + ";Password=" + gmodUser.Password;
                strConn = strConn + ";Connection Timeout=600;Pooling=true;";
                Conn_Oracle = new OracleConnection(strConn);
                Conn_Oracle.Open();
                mcmd = new OracleCommand(tcSql, Conn_Oracle);
                imgParam = new OracleParameter();
                // In this insert branch the firm number and report code are bound as Char, while
                // the update branch binds them as Varchar2.
                imgParam.OracleDbType = OracleDbType.Char;
                imgParam.ParameterName = ":firmNumber";
                imgParam.Value = FirmNumber;
                var OraPara1 = mcmd.Parameters.Add(imgParam);
                imgParam = new OracleParameter();
                imgParam.OracleDbType = OracleDbType.Char;
                imgParam.ParameterName = ":reportCode";
                imgParam.Value = tcreportCode;
                var OraPara2 = mcmd.Parameters.Add(imgParam);
                imgParam = new OracleParameter();
                imgParam.OracleDbType = OracleDbType.Varchar2;
                imgParam.ParameterName = ":MailBody";
                imgParam.Value = tcMailBody;
                var OraPara3 = mcmd.Parameters.Add(imgParam);
                int i = mcmd.ExecuteNonQuery();
                if (i > 0)
                    retResult = "Mail body saved successfully";
                else
                    retResult = "Unable to save mail body";
                imgParam.Dispose();
                Conn_Oracle.Close();
                Conn_Oracle.Dispose();
               
            }
            else
            {
                // The update's placeholders run MailBody, reportCode, firmNumber, and the
                // parameters are added in exactly that order.
                tcSql = "Update crdbexp.mailbodytemplet set MailBody = :MailBody ";
                tcSql = tcSql + " where NREPORTCODE = :reportCode ";
                tcSql = tcSql + "And firm_number =:firmNumber";

                string strConn = null;
                OracleCommand mcmd = null;
                OracleParameter imgParam = null;
                OracleConnection Conn_Oracle = new OracleConnection();
                strConn = "Data Source=" + gmodUser.DataString + ";User ID=" + gmodUser.UserName + ";Password=" + gmodUser.Password;
                strConn = strConn + ";Connection Timeout=600;Pooling=true;";
                Conn_Oracle = new OracleConnection(strConn);
                Conn_Oracle.Open();
                mcmd = new OracleCommand(tcSql, Conn_Oracle);
                imgParam = new OracleParameter();
                imgParam.OracleDbType = OracleDbType.Varchar2;
                imgParam.ParameterName = ":MailBody";
                imgParam.Value = tcMailBody;
                var OraPara1 = mcmd.Parameters.Add(imgParam);
                var OraPara2 = mcmd.Parameters.Add(new OracleParameter(":reportCode", OracleDbType.Varchar2) { Value = tcreportCode });
                var OraPara3 = mcmd.Parameters.Add(new OracleParameter(":firmNumber", OracleDbType.Varchar2) { Value = FirmNumber });
                int i = mcmd.ExecuteNonQuery();
                if (i > 0)
                    retResult = "Mail body saved successfully";
                else
                    retResult = "Unable to save mail body";
                imgParam.Dispose();
                Conn_Oracle.Close();
                Conn_Oracle.Dispose();
            }
            return retResult;
        }

        /// <summary>
        /// Compares each row's NREPORTCODE against the code, trimming both sides. A null reportCode
        /// counts as empty, and Convert.ToString turns DBNull into an empty string, so a null code
        /// matches a row whose code is null or blank. Example: a row value "7  " and reportCode "7"
        /// match. The method stops at the first match.
        /// </summary>
        private static bool HasReportRow(DataTable dt, string reportCode)
        {
            string code = (reportCode ?? string.Empty).Trim();
            foreach (DataRow row in dt.Rows)
                if (Convert.ToString(row["NREPORTCODE"]).Trim() == code)
                    return true;
            return false;
        }

        /// <summary>
        /// Runs the authentication query through dblayer and copies dblayer's error text into
        /// gcErrormessage. If ErrorHelper reports an error, it throws that text; it also throws
        /// when the result is null or empty. On success the caller receives every returned row with
        /// the server, user, password, sender, reply-to and port columns.
        /// </summary>
        public DataTable GetSMTPDetails()
        {
            DataTable ldt_Authentication = null;
            try
            { 
            string tcSqlQuery = string.Empty;

             // This empty table is replaced by the one Ld_Datatable returns.
             ldt_Authentication = new DataTable();

            tcSqlQuery = "Select Mail_Server, auth_usr, auth_Pass, sender_email,replyto_mail,Port from crdbexp.rakshakmwa_authentication where firm_number =";
            tcSqlQuery = tcSqlQuery + gmodUser.FirmNumber + "";

            ldt_Authentication = dblayer.Ld_Datatable(tcSqlQuery);
            gcErrormessage = dblayer.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            

            if ((ldt_Authentication == null) || (ldt_Authentication.Rows.Count == 0))
                throw new Exception("SMTP is not configure.Contact your System Administrator.");

            return ldt_Authentication;  
            
            }
            finally
            {  
                DBConnection.Kill(dblayer);
            }

        }


        /// <summary>
        /// Looks up the clearing operation for the given exchange, book type and book-type code.
        /// The firm comes from dblayer.gcFirmnumber, not from gmodUser. An empty result throws the
        /// E-Stamp configuration message, so callers can rely on at least one row being returned.
        /// </summary>
        public DataTable getClearExchoperation(string tcExch, string tcBooktype, string tcBooktypecode)
        {
            DataTable ldt_ExchBooktypeCode = null;
            string tcSqlQuery = string.Empty;
            try
            {
            
            ldt_ExchBooktypeCode = new DataTable();

            tcSqlQuery = "select clearoper from crdbexp.rakshakmwa_exchoper ";
            tcSqlQuery = tcSqlQuery + " where tcfirm = :pcfirm ";
            tcSqlQuery = tcSqlQuery + " and clearexch = :pcexch ";
            tcSqlQuery = tcSqlQuery + " AND TCBOOKTYPE = :pcbooktype ";
            tcSqlQuery = tcSqlQuery + " AND TCBOOKTYPEOP = :pcbooktypeop ";

            // The command uses dblayer's open connection. Because BindByName is true, the
            // colon-less parameter names map to the placeholders by name regardless of the order
            // they are added. The using blocks dispose the adapter and command before Kill runs.
            using (OracleCommand oCmd = dblayer.gcConn.CreateCommand())
            {
                oCmd.CommandText = tcSqlQuery;
                oCmd.CommandType = CommandType.Text;
                oCmd.BindByName = true;
                oCmd.Parameters.Add(new OracleParameter("pcfirm", OracleDbType.Varchar2)).Value = dblayer.gcFirmnumber;
                oCmd.Parameters.Add(new OracleParameter("pcexch", OracleDbType.Varchar2)).Value = tcExch;
                oCmd.Parameters.Add(new OracleParameter("pcbooktype", OracleDbType.Varchar2)).Value = tcBooktype;
                oCmd.Parameters.Add(new OracleParameter("pcbooktypeop", OracleDbType.Varchar2)).Value = tcBooktypecode;
                using (OracleDataAdapter oAdapter = new OracleDataAdapter(oCmd))
                {
                    oAdapter.Fill(ldt_ExchBooktypeCode);
                }
            }
            

            if ((ldt_ExchBooktypeCode == null) || (ldt_ExchBooktypeCode.Rows.Count == 0))
                    throw new Exception("E-Stamp is not configure.Contact your System Administrator.");

          
            return ldt_ExchBooktypeCode;

            }


            finally
            {
                DBConnection.Kill(dblayer);
            }

        }

        /// <summary>
        /// Uploads the file first and checks dblayer's error text before entering the try, so an
        /// upload error is thrown to the caller, and Kill does not run on that path. After that
        /// point, any exception while calling ld_emailnotification is caught and its message
        /// returned. Callers must therefore compare the result with "SUCCESS" to tell success from
        /// failure.
        /// </summary>
        public string InsertEmailLog(string filePath, string  fileName, GetDirPath tcOutputlocation)
        {
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"/" + fileName, fileName, dblayer);
            gcErrormessage = dblayer.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);


            string retailString = null;
            
            try
            {

                // Keeps only the first four characters of the financial year; for example,
                // "ABCDEFGH" becomes "ABCD". A value shorter than four characters throws, and the
                // catch turns that into a returned message.
                string lcfinyear = gmodUser.FinancialYear.Remove(4);

                OracleCommand oCmd = dblayer.gcConn.CreateCommand();
                oCmd.CommandText = "ld_emailnotification";
                oCmd.CommandType = CommandType.StoredProcedure;
                // These are bound by position, so the order must match the parameter list of
                // ld_emailnotification.
                oCmd.Parameters.Add(new OracleParameter("pcfirm", OracleDbType.Char)).Value = gmodUser.FirmNumber;
                oCmd.Parameters.Add(new OracleParameter("pcfinyear", OracleDbType.Char)).Value = lcfinyear;
                oCmd.Parameters.Add(new OracleParameter("pcfilename", OracleDbType.Char)).Value = fileName;
                oCmd.Parameters.Add(new OracleParameter("pcoutputlocation", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                

                int resultCount = oCmd.ExecuteNonQuery();

                retailString = "SUCCESS";

                return retailString;
            }
            catch (Exception ex)
            {
                return ex.Message.ToString();
            }
            finally
            {
                DBConnection.Kill(dblayer);
            }
        }

        public string GetDirPathSC()
        {
            string tcSql = "";
            tcSql += "select nvl(localpath,'c://') as localpath from crdbexp.usersourcedbdtl where AAssociate_id = (Select lcclcode_bp_centralized from crbpidetails) ";
            DataTable LifCDSL = new dalLDClassLibrary(gmodUser).LD_DataTable(tcSql, true);
            return  LifCDSL.Rows[0][0].ToString();
        }
        #endregion
    }
    #endregion
}
