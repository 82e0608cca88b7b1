using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// Stores one verification response passed as a single comma-separated line. Fields are
        /// read by fixed position: index 1 is the identity number and indexes 2 to 8 follow the
        /// insert's column order. Index 0 is never read, and the line must hold at least nine
        /// fields.
        /// </summary>
        public string InsertPanVerification(string vPanVerificationResponce)
        {
            string vMess = string.Empty;
            try
            {

                // StringSplitOptions.None keeps empty fields, so positions stay fixed. For
                // example, "a,,c" splits into three entries with an empty middle one, and later
                // fields do not shift left.
                string[] vPvrLines = vPanVerificationResponce.Split(new string[] { "," }, StringSplitOptions.None);

                if (vPvrLines != null && vPvrLines.Length > 0)
                {
                    // The response line carries no customer name, so Cust_name is always written
                    // as an empty string.
                    var vCustName = string.Empty;
                    var vPanNo = vPvrLines[1].Trim();
                    var vRespDesc = vPvrLines[2].Trim();
                    var vProcCode = vPvrLines[3].Trim();
                    var vLastUpdDt = vPvrLines[4].Trim();
                    var vPanStatus = vPvrLines[5].Trim();
                    var vPanCategory = vPvrLines[6].Trim();
                    var vSearchDate = vPvrLines[7].Trim();
                    var vRespCode = vPvrLines[8].Trim();
                    var vConnectionString = string.Empty;
                    // Taken once per call and bound to appl_ref_no as an Oracle Date.
                    DateTime vApplRefDate = System.DateTime.Now;
                    DateTime? vDateOfSearch = null;

                    // A blank or whitespace-only search date leaves vDateOfSearch null and skips
                    // parsing.
                    if (!string.IsNullOrWhiteSpace(vSearchDate))
                    {
                        DateTime vParsedDate;
                        // DateTime.TryParse uses the current culture, so which date layouts are
                        // accepted depends on the server's regional settings.
                        bool tryHardCast = DateTime.TryParse(vSearchDate, out vParsedDate);
                        vDateOfSearch = vParsedDate;
                    }


                    vConnectionString = DBHelper.GetMyconn(CurrUserObj);
                    var vConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(vConnectionString);
                    vConnection.Open();
                    string vSQLInsert = string.Empty;
                    Oracle.ManagedDataAccess.Client.OracleCommand vCommand = new Oracle.ManagedDataAccess.Client.OracleCommand();
                    Oracle.ManagedDataAccess.Client.OracleParameter vParameter;
                    vSQLInsert = "";
                    vSQLInsert += " insert into ld_pan_verification (Pan_no, Cust_name, Resp_DesC, proc_code, Last_upd_dt, pan_status, pan_category, datetime_of_search, resp_code, appl_ref_no) values";
                    vSQLInsert += " (:Panno, :custname, :respdesc, :proccode, :lastupddt, :panstatus, :pancategory, :Dateofsearch, :Respcode, :applrefno) ";

                    // OracleCommand binds by position unless BindByName is set. The parameters
                    // below must therefore be added in the same order as the placeholders in the
                    // insert, because their names alone do not pair them.
                    vCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(vSQLInsert, vConnection);
                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "Panno";
                    vParameter.Value = vPanNo;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "custname";
                    vParameter.Value = vCustName;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "respdesc";
                    vParameter.Value = vRespDesc;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "proccode";
                    vParameter.Value = vProcCode;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "lastupddt";
                    vParameter.Value = vLastUpdDt;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "panstatus";
                    vParameter.Value = vPanStatus;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "pancategory";
                    vParameter.Value = vPanCategory;
                    vCommand.Parameters.Add(vParameter);

                    // Bound as Date, so the column receives the parsed value rather than the raw
                    // text from the response.
                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Date;
                    vParameter.ParameterName = "Dateofsearch";
                    vParameter.Value = vDateOfSearch;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    vParameter.ParameterName = "Respcode";
                    vParameter.Value = vRespCode;
                    vCommand.Parameters.Add(vParameter);

                    vParameter = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    vParameter.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Date;
                    vParameter.ParameterName = "applrefno";
                    vParameter.Value = vApplRefDate;
                    vCommand.Parameters.Add(vParameter);

                    // Each call inserts one row, and nothing here looks for an earlier row with
                    // the same identity number.
                    vCommand.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
            return vMess;
        }

        /// <summary>
        /// The lookup reports failure through gcErrormessage instead of throwing. The message is
        /// read right after the call and raised as an exception.
        /// </summary>
        public DataTable CheckVolBrokCode(string mValue, string vCheckFor)
        {
            DataTable dtResult = null;
            try
            {
                dtResult = new DataTable();
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.CheckVolBrokCode(mValue, vCheckFor, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                // This method checks with HasError, while the other lookups in this class use
                // HasErrorNoDet.
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new System.Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return dtResult;
            }
            finally
            {
                // Runs on both the return and the throw, so the helper is released once per call
                // either way.
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>
        /// Follows the same fetch, check and release pattern as CheckVolBrokCode.
        /// </summary>
        public DataTable NomineeProofId()
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getNomineeProofID(cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return dtResult;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        public DataTable KRAStatusDetail()
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getKRAStatus(cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return dtResult;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        /// <summary>
        /// Returns code ids and descriptions from LD_TABDEFAULTS under context key PVS, excluding
        /// rows whose origin is 'X'. Distinct drops repeated pairs. "order by 2" sorts on
        /// code_desc, so reordering the select list changes the sort.
        /// </summary>
        public DataTable GetPanVerificationCodeDescription()
        {
            DataTable dtResult = new DataTable();
            StringBuilder sbQuery = new StringBuilder();
            try
            {
                sbQuery.Append("select distinct Code_id, code_desc from  LD_TABDEFAULTS WHERE origin <> 'X' and CONTEXT_KEY='PVS' order by 2");
                dtResult = cb4c2e49d99991bd941af79c0ce3d649d.Ld_Datatable(sbQuery.ToString());
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return dtResult;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>
        /// Appends each response as one line to PanVerificationResponce.txt in the download folder.
        /// The path is built by plain concatenation, so getDownloadPath must end with a directory
        /// separator.
        /// </summary>
        private void SavePanVerificationResponse(string vResponse)
        {
            string vFileName = "PanVerificationResponce.txt";
            string vFilePath = bllBase.getDownloadPath() + vFileName.ToString().Trim();

            // FileMode.Append creates the file when it is absent. FileShare.ReadWrite lets other
            // handles keep the file open for reading or writing in the meantime.
            FileStream vFileStream = File.Open(vFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            // Disposing the writer also closes the FileStream it wraps.
            using (StreamWriter vWriter = new StreamWriter(vFileStream))
            {
                vWriter.WriteLine(vResponse);
                vWriter.Close();
            }
        }
        /// <summary>
        /// Returns second nominee rows for one client, keyed by client code, branch code and
        /// internal code.
        /// </summary>
        public DataTable SecondNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getSecondminornomineedetail(ccliencode, cbranchcode, cInternalCode, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                return dtResult;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        /// <summary>
        /// Returns third nominee rows for the same three keys as SecondNomineeDetails.
        /// </summary>
        public DataTable ThirdNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getThirdminornomineedetail(ccliencode, cbranchcode, cInternalCode, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }

                return dtResult;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        /// <summary>
        /// Returns guardian rows for the same client, branch and internal code keys.
        /// </summary>
        public DataTable GetClientGuardianDetails(string ccliencode, string cbranchcode, string cInternalCode) 
        {
            DataTable dtGuardian = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtGuardian = objClientInformation.GetClientGuardianDetails(ccliencode, cbranchcode, cInternalCode, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return dtGuardian;
            }
            finally
            {
                this.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    }
}
