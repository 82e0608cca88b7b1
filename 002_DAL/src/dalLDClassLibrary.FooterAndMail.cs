/*
 * Reads and writes letter-layout, mail-body, SMTP, access-grade, e-mail log and output-path data
 * in an Oracle database for the current user's firm. The footer and mail-body methods each open
 * their own pooled OracleConnection, using a connection string built from the credentials held in
 * m_CurrUserObj. They run a parameterized statement and turn the affected-row count into a status
 * message. The lookup and logging methods go through the shared m_DALInitconnection instead, check
 * its gcErrormessage, and then release it with DBConnection.Kill. As a result, that shared
 * connection is not available for another call afterwards.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {

        /// <summary>
        /// Replaces the LAYOUT_STREAM blob of the layout identified by name and report code, and
        /// returns a status message rather than a flag: one or more updated rows gives the success
        /// text, and zero rows gives the "does not exist" text.
        /// </summary>
        public string UpdateFooterDetail(Model.LetterLayout mList)
        {
            string Status = null;
            OracleCommand cmd = default(OracleCommand);
            OracleParameter p2 = default(OracleParameter);
            OracleConnection conn = new OracleConnection();
            try
            {
                string Retstatus = string.Empty;
                string strSQL = string.Empty;

                string layoutname = mList.LayoutName;
                byte[] Exbytes = mList.LayoutStream;
                strSQL = "update LDLETTERLAYOUT set LAYOUT_STREAM =:p_exbytes";
                strSQL += " where LAYOUT_NAME=:p_layoutname and NREPORTCODE= :p_nreportcode";
                // The connection string is assembled from the user's data source and credentials,
                // then extended with pooling and very long timeout settings. The same string is
                // built again in each method below.
                Status = "Data Source=" + m_CurrUserObj.DataString + ";User ID=" + m_CurrUserObj.UserName + ";Password=" + m_CurrUserObj.Password + "";
                Status += ";Pooling=True;Connection Timeout=36000;Connection Lifetime=90000";
                conn = new OracleConnection(Status);
                conn.Open();
                cmd = new OracleCommand(strSQL, conn);
                p2 = new OracleParameter();
                p2.OracleDbType = OracleDbType.Blob;
                p2.ParameterName = "p_exbytes";
                p2.Value = Exbytes;
                // BindByName makes the driver match parameters to the :p_ placeholders by name, so
                // the order of the Add calls below does not matter.
                cmd.BindByName = true;
                cmd.Parameters.Add(p2);
                cmd.Parameters.Add(new OracleParameter("p_layoutname", OracleDbType.Varchar2)).Value = layoutname;
                // This constructor receives NReportCode as the parameter value, so the driver
                // infers the Oracle type from its runtime type.
                cmd.Parameters.Add(new OracleParameter("p_nreportcode", mList.NReportCode));
                int ret = cmd.ExecuteNonQuery();
                if (ret > 0)
                {
                    Retstatus = "Letter face details updated successfully";
                }
                else
                {
                    Retstatus = "Corresponding record does not exist.Please check the data provided";
                }
                return Retstatus;
            }
            finally
            {
                p2.Dispose();
                cmd.Dispose();
                conn.Dispose();
                // Releases the shared m_DALInitconnection even though this method used its own
                // connection, so the shared one is gone after any footer update.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Deletes the layout row matching name and report code. It returns the success text when
        /// at least one row is removed, and the "does not exist" text when none match.
        /// </summary>
        public string DeleteFooterDetail(Model.LetterLayout lcLayout)
        {
            OracleCommand cmd = null;
            OracleConnection conn = new OracleConnection();
            try
            {
                string Retstatus = string.Empty;
                string strSQL = string.Empty;

                strSQL = "Delete from LDLETTERLAYOUT where LAYOUT_NAME=:p_layoutname and NREPORTCODE= :p_nreportcode";

                string Status = null;
                Status = "Data Source=" + m_CurrUserObj.DataString + ";User ID=" + m_CurrUserObj.UserName + ";Password=" + m_CurrUserObj.Password + "";
                Status += ";Pooling=True;Connection Timeout=36000;Connection Lifetime=90000";
                conn = new OracleConnection(Status);

                conn.Open();

                cmd = new OracleCommand(strSQL, conn);
                cmd.BindByName = true;
                cmd.Parameters.Add(new OracleParameter("p_layoutname", OracleDbType.Varchar2)).Value = lcLayout.LayoutName;
                // The report code is bound as a string here, while the update method binds the raw
                // value.
                cmd.Parameters.Add(new OracleParameter("p_nreportcode", lcLayout.NReportCode.ToString()));
                int ret = cmd.ExecuteNonQuery();
                if (ret > 0)
                {
                    Retstatus = "Letter face details deleted successfully";
                }
                else
                {
                    Retstatus = "Corresponding record does not exist.Please check the data provided";
                }
                return Retstatus;
            }
            finally
            {
                // cmd stays null if opening the connection throws, so it is only disposed when it
                // was created.
                if (cmd != null)
                    cmd.Dispose();
                conn.Dispose();
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Inserts or updates the mail body stored for the firm and the given letter code. It
        /// returns a status string; the same success text is used for both insert and update.
        /// </summary>
        public string SaveMailBody(string MailBody,string reportCode)
        {
            string status = string.Empty;

            string strSQL = string.Empty;
            // An existing row for the firm number and letter code sends the call to the update
            // path.
            strSQL = "select * from LDMailbody where NREPORTCODE = '" + EscapeSqlLiteral(m_CurrUserObj.FirmNumber) + "'";
            DataTable dt = new dalLDClassLibrary(m_CurrUserObj).LD_DataTable(strSQL, true);
            strSQL = "";

            string strMailBody = MailBody;
            string strReportcode = reportCode;
            string strFirmNo = m_CurrUserObj.FirmNumber;
            // A null table also takes the update path.
            if (dt != null && !dt.AsEnumerable().Any(r => Convert.ToString(r["LETTER_CODE"]).Trim() == (strReportcode + "").Trim()))
            {
                strSQL = "insert into LDMailbody(NREPORTCODE,LETTER_CODE,MAILBODY) ";
                strSQL = strSQL + "values(:NREPORTCODE,:LETTER_CODE,:MAILBODY)";
                string Status = null;
                OracleCommand cmd = null;
                OracleParameter p1;
                OracleConnection conn = new OracleConnection();
                Status = "Data Source=" + m_CurrUserObj.DataString + ";User ID=" + m_CurrUserObj.UserName + ";Password=" + m_CurrUserObj.Password + "";
                Status += ";Pooling=True;Connection Timeout=36000;Connection Lifetime=90000";
                conn = new OracleConnection(Status);

                conn.Open();

                // BindByName is not set on this command, so parameters bind by position. They are
                // added in the same order as the placeholders in the insert (NREPORTCODE,
                // LETTER_CODE, MAILBODY).
                cmd = new OracleCommand(strSQL, conn);
                p1 = new OracleParameter();
                p1.OracleDbType = OracleDbType.Char;
                p1.ParameterName = "NREPORTCODE";
                // The firm number, not the report code, goes into the NREPORTCODE column, which
                // matches the column the existence check queries.
                p1.Value = strFirmNo;
                OracleParameter p2 = cmd.Parameters.Add(p1); ;
                p1 = new OracleParameter();
                p1.OracleDbType = OracleDbType.Char;
                p1.ParameterName = "LETTER_CODE";
                p1.Value = strReportcode;
                OracleParameter p3 = cmd.Parameters.Add(p1);
                p1 = new OracleParameter();
                p1.OracleDbType = OracleDbType.Varchar2;
                p1.ParameterName = "MAILBODY";
                p1.Value = strMailBody;
                cmd.Parameters.Add(p1);

                int ret = cmd.ExecuteNonQuery();
                if (ret > 0)
                {
                    status = "Email body saved successfully";
                }
                else
                {
                    status = "Error occured while saving email body";
                }

                p1.Dispose();
                conn.Close();
                conn.Dispose();
            }
            else
            {
                // This command also binds by position, so MAILBODY, LETTER_CODE and NREPORTCODE
                // must be added in the order the placeholders appear in the statement.
                strSQL = "Update LDMAILBODY set MAILBODY = :mailbody";
                strSQL = strSQL + " where LETTER_CODE =:letter_code and NREPORTCODE =:nreportcode";

                string Status = null;
                OracleCommand cmd = null;
                OracleParameter p1;
                OracleConnection conn = new OracleConnection();
                Status = "Data Source=" + m_CurrUserObj.DataString + ";User ID=" + m_CurrUserObj.UserName + ";Password=" + m_CurrUserObj.Password + "";
                Status += ";Pooling=True;Connection Timeout=36000;Connection Lifetime=90000";
                conn = new OracleConnection(Status);

                conn.Open();

                cmd = new OracleCommand(strSQL, conn);

                p1 = new OracleParameter();
                p1.OracleDbType = OracleDbType.Varchar2;
                p1.ParameterName = "MAILBODY";
                p1.Value = strMailBody;
                cmd.Parameters.Add(p1);
                cmd.Parameters.Add(new OracleParameter("LETTER_CODE", OracleDbType.Char)).Value = strReportcode;
                cmd.Parameters.Add(new OracleParameter("NREPORTCODE", OracleDbType.Char)).Value = strFirmNo;

                int ret = cmd.ExecuteNonQuery();
                if (ret > 0)
                {
                    status = "Email body saved successfully";
                }
                else
                {
                    status = "Error occured while saving email body";
                }

                p1.Dispose();
                conn.Close();
                conn.Dispose();
            }
            
            return status;
        }

        /// <summary>
        /// Loads the FIRM_SMTP rows for the current user's firm through the shared connection and
        /// returns them as a table.
        /// </summary>
        public DataTable GetSMTPDetails()
        {
            DataTable dt = null;

            try
            {
                dt = new DataTable();
                // The firm number is embedded as an escaped string literal rather than a bound
                // parameter.
                string strQry = "SELECT * FROM FIRM_SMTP WHERE FIRMNO='" + EscapeSqlLiteral(m_CurrUserObj.FirmNumber) + "'";
                dt = m_DALInitconnection.Ld_Datatable(strQry);
                // m_DALInitconnection reports failures through gcErrormessage instead of throwing, so it is checked
                // after each call and turned into an exception.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                if (dt == null && dt.Rows.Count == 0) throw new Exception("SMTP Details Not Found");

                return dt;
            }
            finally
            {
                // m_DALInitconnection is released on every exit path, including exceptions.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Returns the PRACCESSGRADE access rows for the shared connection's firm that are not
        /// frozen and match the given exchange code, book type and book type code, along with a
        /// condition on the start of PROPERATION.
        /// </summary>
        public DataTable getClearExchoperation(string tcExch, string tcBooktype, string tcBooktypecode)
        {

            DataTable dt = null;
            string strquery = string.Empty;
            try
            {
                dt = new DataTable();


                strquery = "SELECT mapinid,EXCODE,EXSEGMENT,PRCODE,PRTYPE,PROPERATION,PRBOOKTYPE,PRSPECIALTYPE,PRSYSTEMCLIENT,PRBOOKTYPECODE ";
                strquery += "FROM PRACCESSGRADE ";
                // This uses the shared connection's gcFirmnumber rather than
                // m_CurrUserObj.FirmNumber, unlike the SMTP lookup.
                strquery += "WHERE FIRMNO = '" + EscapeSqlLiteral(m_DALInitconnection.gcFirmnumber) + "'";
                strquery += "AND 'NRO'= SUBSTR(PROPERATION,1,2) ";
                strquery += "and freeze is null ";
                strquery += "AND EXCODE='" + EscapeSqlLiteral(tcExch) + "'";
                strquery += "AND PRBOOKTYPE='" + EscapeSqlLiteral(tcBooktype) + "'";
                strquery += "AND PRBOOKTYPECODE='" + EscapeSqlLiteral(tcBooktypecode) + "'";
                dt = m_DALInitconnection.Ld_Datatable(strquery);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                if (dt == null && dt.Rows.Count == 0) throw new Exception("Data not found ");

                return dt;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }

        /// <summary>
        /// Uploads the file to the server first, then records the upload by calling the
        /// Usp_ldemailLOG stored procedure on the shared connection. It returns "1" on success; if
        /// the procedure step fails, it returns the exception message instead.
        /// </summary>
        public string InsertEmailLog(string filePath, string fileName,  Model.GetDirPath tcOutputlocation)
        {
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + @"\" + fileName, fileName, m_DALInitconnection);
            lcErrormessage = m_DALInitconnection.gcErrormessage;
            // An upload error is thrown from here, before the try block, so it reaches the caller
            // as an exception instead of being returned as a message.
            if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);


            String sRetstatus = null;

            try
            {
                // Only the first four characters of the financial year are passed as accountYear.
                // A value shorter than four characters makes Remove throw, and the catch below
                // turns that into the returned message.
                string vFinancialyear = m_CurrUserObj.FinancialYear.Remove(4);
                // The command runs on the existing gcConn of m_DALInitconnection, so that
                // connection must still be open when this line runs.
                OracleCommand objCommand = m_DALInitconnection.gcConn.CreateCommand();
                objCommand.CommandText = "Usp_ldemailLOG";
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Parameters.Add(new OracleParameter("nFirmnumber", OracleDbType.Char)).Value = m_CurrUserObj.FirmNumber;
                objCommand.Parameters.Add(new OracleParameter("accountYear", OracleDbType.Char)).Value = vFinancialyear;
                objCommand.Parameters.Add(new OracleParameter("fileName", OracleDbType.Char)).Value = fileName;
                objCommand.Parameters.Add(new OracleParameter("outputpath", OracleDbType.Char)).Value = tcOutputlocation.DirPath;

                // The affected-row count is not checked; reaching the next line is what counts as
                // success.
                int iAffectedRows = objCommand.ExecuteNonQuery();

                sRetstatus = "1";
                return sRetstatus;

            }
            catch (Exception w)
            {
                // Errors from the procedure step are returned as the message text, so callers must
                // compare the result to "1" to detect success.
                return w.Message.ToString();
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }

        /// <summary>
        /// Returns the first column of the first row of LDOUTPUTPATH as a string, using a fresh
        /// dalLDClassLibrary instance for the query.
        /// </summary>
        public string GetDirPathSC()
        {
            string query = "";
            query+= "SELECT OUTPUTPATH FROM LDOUTPUTPATH";
            DataTable da = new dalLDClassLibrary(m_CurrUserObj).LD_DataTable(query, true);
            // An empty result makes the Rows[0] access throw.
            return da.Rows[0][0].ToString();
           
        }
    }
}
