using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Data access for the partner API: client code lookup, statement strings and contract files.
    /// Each public method releases the constructor's connection in its finally block.
    /// </summary>
    public partial class dalBritevanApi
    {
        #region Private variables

        private string gcErrMsg;
        private Model.modUser _currUserObj;
        Ldcommon.ldclasslibrary clsObj = null;

        #endregion

        #region Constructor calls

        /// <summary>
        /// Creates main constructor with current user session
        /// </summary>
        /// <param name="vCurrUserObj">Current User session</param>
        public dalBritevanApi(Model.modUser vCurrUserObj)
        {
            // database connectivity protocol
            CurrUserObj = vCurrUserObj;
            clsObj = new Ldcommon.ldclasslibrary();
            // One connection per instance; every public method kills it when it ends, whether it
            // succeeds or throws.
            string lcInitializationStatus = DBConnection.Initconnection(CurrUserObj, clsObj, "");            
        }

        /// <summary>
        /// Gets and sets current user session
        /// </summary>        
        public Model.modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }

        #endregion

        /// <summary>
        /// This Function is used to convert a data table to JSON Object
        /// </summary>
        /// <param name="tblExportable"></param>
        public string DataTableToJsonObj(DataTable tblExportable)
        {
            try
            {
                Bradelin.Ab objAb = new Bradelin.Ab();
                string lcResult = objAb.DataTableToJsonObj(tblExportable);

                // An error recorded on clsObj takes precedence. Only when there is none is a null,
                // empty or whitespace result turned into "No Data Found".
                gcErrMsg = clsObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrMsg))
                {
                    throw new Exception(gcErrMsg);
                }
                else if (string.IsNullOrWhiteSpace(lcResult))
                    throw new Exception("No Data Found");
                return lcResult;
            }
            finally
            {
                DBConnection.Kill(clsObj);
            }
        }


        /// <summary>
        /// This Function is used to get the Client Code from the Term Code
        /// </summary>
        /// <param name="Termcode"></param>
        /// <returns></returns>
        public string getClientcode(string Termcode)
        {
            try
            {
                // Both the firm number and the term code sit inside quoted literals, so their
                // quotes are doubled.
                DataTable tblbrok = clsObj.Ld_Datatable("Select clicode from client6 where firmno = '" + EscapeSql(CurrUserObj.FirmNumber) + "' and termcode = '" + EscapeSql(Termcode) + "' ");

                gcErrMsg = clsObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrMsg))
                {
                    throw new Exception(gcErrMsg);
                }
                else if (tblbrok != null && tblbrok.Rows.Count > 0)
                    return Convert.ToString(tblbrok.Rows[0][0]);
                else
                    throw new Exception("No Client code Found For given Term code");
            }
            finally
            {
                DBConnection.Kill(clsObj);
            }
        }

        /// <summary>
        /// This function is used to get the Finacial statement for perticular client
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnParticularexchange"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tnEntireproduct"></param>
        /// <param name="tcProductcode"></param>
        /// <param name="tcFilepath"></param>
        /// <returns></returns>
        public string getFinancialstatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntireproduct, string tcProductcode, string tcFilepath)
        {
            try
            {
                Bradelin.Ab objAb = new Bradelin.Ab();
                string lcResult = objAb.getFinancialstatement(tcClientcode,clsObj ,tdStartdate , tdEnddate,  tnParticularexchange,  tcExchangecode,  tnEntireproduct,  tcProductcode,  tcFilepath);
                // As with the other statements, an error on clsObj is raised before the
                // blank-result check.
                gcErrMsg = clsObj.gcErrormessage;
                if (!gcErrMsg.StartsWith("OK") && ErrorHelper.HasError(gcErrMsg))
                {
                    throw new Exception(gcErrMsg);
                }
                else if (string.IsNullOrWhiteSpace(lcResult))
                    throw new Exception("No Data Found");
                return lcResult;
            }
            finally
            {
                DBConnection.Kill(clsObj);
            }
        }


        /// <summary>
        /// This Function is used to get the Global Cashfo statement for perticular client
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcFilepath"></param>
        /// <returns></returns>
        public string getGlobalCashfostatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath)
        {
            try
            {
                Bradelin.Ab objAb = new Bradelin.Ab();
                // A new Ldcommon.ldclasslibrary is passed on each call, while errors are still read
                // from clsObj.
                string lcResult = objAb.getGlobalCashfostatement(tcClientcode, clsObj, tdStartdate, tdEnddate, tcFilepath,new Ldcommon.ldclasslibrary ());
                gcErrMsg = clsObj.gcErrormessage;
                if (ErrorHelper.HasError(gcErrMsg))
                {
                    throw new Exception(gcErrMsg);
                }
                else if (string.IsNullOrWhiteSpace(lcResult))
                    throw new Exception("No Data Found");
                return lcResult;
            }
            finally
            {
                DBConnection.Kill(clsObj);
            }
        }


        /// <summary>
        /// This Function is used to get the Agreement document for perticular client
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <param name="TranDate"></param>
        /// <returns></returns>
        public List<string> BritevanDigtalContract(string ClientCode, DateTime TranDate)
        {
            //User Retool variables
            System.String lcDBname = CurrUserObj.DataString.Substring(3, CurrUserObj.DataString.Length - 3);
            System.String lcUserId = CurrUserObj.UserName;
            System.String lcPassword = CurrUserObj.Password;

            OracleConnection orConn = null;
            try
            {
                OracleDataAdapter orCmd = new OracleDataAdapter();
                string lcConnectionString = null;
                orConn = new OracleConnection();
                // lcDBname is DataString without its first three characters and serves as the
                // Oracle data source. With Pooling=False, each call opens its own physical
                // session, and closing it ends that session.
                lcConnectionString = @"Data Source=" + lcDBname + ";User Id=" + lcUserId + ";Password=" + lcPassword + ";Pooling=False";
                orConn = new OracleConnection(lcConnectionString);
                orConn.Open();
                string lcSqlStmt = string.Empty;


                lcSqlStmt = lcSqlStmt + " select file_name, bin_code from usr_rpa.ld_rpa_contract where firmno = '" + EscapeSql(CurrUserObj.FirmNumber) + "'";
                // The client code is bound as a parameter. The date is embedded as text whose .NET
                // format matches the to_date mask (dd/MM/yyyy HH:mm:ss with dd/mm/yyyy
                // hh24:mi:ss), so tran_date must match to the second.
                lcSqlStmt = lcSqlStmt + " and clicode = :clicode and tran_date = to_date('" + TranDate.ToString("dd/MM/yyyy HH:mm:ss") + "','dd/mm/yyyy hh24:mi:ss') ";

                orCmd = new OracleDataAdapter(lcSqlStmt, orConn);
                // A null client code is sent as DBNull. In SQL, clicode = NULL matches no row, so
                // that case ends in "No contract file found".
                orCmd.SelectCommand.Parameters.Add(new OracleParameter("clicode", (object)ClientCode ?? DBNull.Value));
                DataTable contractfile = new DataTable();

                orCmd.Fill(contractfile);

                // An empty result is raised as an error rather than returned as an empty list.
                if (contractfile.Rows.Count < 1)
                    throw new Exception("No contract file found");

                // Holds one entry per returned row, in the order the rows were read.
                List<string> filepath = new List<string>();

                String lcNaming = bllBase.getDownloadPath();

                foreach (DataRow fileinfo in contractfile.Rows)
                {
                    string imagePath = lcNaming + "\\" + fileinfo["file_name"];

                    /*****Code For Delete Image In File Path******/
                    if (File.Exists(imagePath))
                    {
                        // The old file is deleted first because OpenOrCreate does not truncate. A
                        // shorter new attachment would otherwise keep the old file's trailing
                        // bytes.
                        File.Delete(imagePath);
                    }

                    /********This Code Is To Write File In Given Path*********/
                    FileStream attachmentStream = new FileStream(imagePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

                    // bin_code must hold binary data. A NULL value comes back as DBNull, and this
                    // cast then throws.
                    byte[] attachment = (byte[])(fileinfo["bin_code"]);
                    attachmentStream.Write(attachment, 0, attachment.Length);
                    attachmentStream.Close();
                    attachmentStream = null;

                    filepath.Add(imagePath);

                }

                return filepath;
            }
            finally
            {
                orConn.Close();
                orConn = null;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
