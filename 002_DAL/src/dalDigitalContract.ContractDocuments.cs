/*
 * Reads client data and stored contract-note documents from an Oracle database for the current
 * user's firm. The first constructor opens a connection in moLdLibrary, which getDigitalContract
 * and getDigitalContractClient each use for one dynamically built query and then release; both add
 * a column suffix from GetSettingsFlag, which reads settings.xml. DigtalContract works apart from
 * moLdLibrary: it picks a data source from settings.xml, web config values or the user's
 * DataString, opens its own unpooled OracleConnection, fetches report rows for one client by date
 * and report type, and writes each stored document to a file in the given folder.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Web.Hosting;

using Oracle.ManagedDataAccess.Client;

using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalDigitalContract : DalDispose
    {
        /// <summary>
        /// Set only by the first constructor; both query methods depend on it and release its
        /// connection in their finally blocks.
        /// </summary>
        private ldclasslibrary moLdLibrary = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser moCurrUserObj;
        public Model.modUser CurrUserObj { get { return this.moCurrUserObj; } set { this.moCurrUserObj = value; } }

        /// <summary>
        /// Replaced with a new adapter on each DigtalContract call, so the initial instance only
        /// matters if the field is read before then.
        /// </summary>
        public Oracle.ManagedDataAccess.Client.OracleDataAdapter moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter();

        /// <summary>
        /// Opens the connection held by moLdLibrary that the two query methods use.
        /// </summary>
        public dalDigitalContract(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moLdLibrary = new ldclasslibrary();
            string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, moLdLibrary, "");
        }

        /// <summary>
        /// Leaves moLdLibrary null and opens nothing, so objects built here suit DigtalContract,
        /// which makes its own connection, but not the two query methods.
        /// </summary>
        public dalDigitalContract(Model.modUser vCurrUserObj, bool NoInit)
        {
            //constructor for the class variables initiailising
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null and concatenates as empty text.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        public DataTable getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            try
            {
                //StringBuilder instance to dynamically build the sql query based 
                //on selected Billing criteria.
                StringBuilder lcSqlStrBuilder = new StringBuilder();
                // GetSettingsFlag returns either an empty string or "INP", appended straight after
                // the trader column name.
                lcSqlStrBuilder.Append(@"SELECT  distinct client1.firmnumber,client1.branchcode,client1.region,
                                client1.trader" + GetSettingsFlag() + "");

                // lcSelect is matched as a prefix of remisierlevel through the trailing %
                // wildcard.
                lcSqlStrBuilder.Append(@"WHERE client1.firmnumber = " + CurrUserObj.FirmNumber + @" and
                                  (client1.remisierlevel LIKE '" + SqlText(lcSelect) + @"%')");

                lcSqlStrBuilder.Append(@"AND Client1.clientcode >='" + StartDate.ToString("dd/MM/yyyy") + "'");
                lcSqlStrBuilder.Append(@"AND Client1.clientcode <='" + EndDate.ToString("dd/MM/yyyy") + "'");

                lcSqlStrBuilder.Append(@"AND (client1.clientcode)='" + SqlText(Clientcode) + "'");
                // Ld_Datatable reports failures through gcErrormessage rather than throwing, so
                // the message is checked right after.
                DataTable loCommandresult = moLdLibrary.Ld_Datatable(lcSqlStrBuilder.ToString());
                string p_Error = moLdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                return loCommandresult;

            }
            finally
            {
                // Releases moLdLibrary after the single query whether it succeeded or threw.
                DBConnection.Kill(moLdLibrary);
            }
        }

        public DataTable getDigitalContractClient(DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            try
            {
                StringBuilder lcSqlStrBuilder = new StringBuilder();
                lcSqlStrBuilder.Append(@"SELECT distinct B.Clientcode ");
                lcSqlStrBuilder.Append(@",client1.trader" + GetSettingsFlag() + "");
                lcSqlStrBuilder.Append(@"WHERE client1.firmnumber = " + CurrUserObj.FirmNumber + @" and
                                  (client1.remisierlevel LIKE '" + SqlText(lcSelect) + @"%')");
                lcSqlStrBuilder.Append(@"AND Client1.clientcode >='" + StartDate.ToString("dd/MM/yyyy") + "'");
                lcSqlStrBuilder.Append(@"AND Client1.clientcode <='" + EndDate.ToString("dd/MM/yyyy") + "' ");
                lcSqlStrBuilder.Append(@"and C2.cfclientcode = B.clientcode ");
                // Restricts the CLIENT2 join to the latest version of each client effective on or
                // before that client's service date.
                lcSqlStrBuilder.Append(@"AND C2.effectivefrom = (SELECT MAX(EFFECTIVEFROM) FROM CLIENT2 ");
                lcSqlStrBuilder.Append(@"WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + @" ");
                lcSqlStrBuilder.Append(@"AND CFCLIENTCODE = B.CLIENTCODE ");
                lcSqlStrBuilder.Append(@"AND EFFECTIVEFROM <= B.SERVICEDATE )");
                // Adds the login operator's broker and trader restriction on the CLIENT2 columns
                // before the closing parenthesis.
                lcSqlStrBuilder.Append(moLdLibrary.Loginoperatorfilter("C2.broker", "C2.trader", 1, true));
                lcSqlStrBuilder.Append(@") ");

                DataTable loCommandresult = moLdLibrary.Ld_Datatable(lcSqlStrBuilder.ToString());
                string p_Error = moLdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                // Unlike getDigitalContract, an empty result here is an error, and the query text
                // is logged first to show which conditions found nothing.
                if (loCommandresult == null || loCommandresult.Rows.Count == 0)
                {
                    bllBase.WriteLog("User Query", lcSqlStrBuilder.ToString(), "error");
                    throw new Exception("no data found for the selected conditions");
                }

                return loCommandresult;

            }
            finally
            {
                DBConnection.Kill(moLdLibrary);
            }
        }

        /// <summary>
        /// Reads settings.xml under the application root and keeps rows whose trimmed datastring
        /// equals the financial year and whose dataString equals the user's DataString. If the
        /// first match's safe value differs from its datastring ignoring case, "INP" is returned,
        /// otherwise an empty string. When no row matches, CopyToDataTable throws
        /// InvalidOperationException, which reaches the calling query method.
        /// </summary>
        private string GetSettingsFlag()
        {
            string tcSMS = "";

            DataTable tdtpardetails = new DataTable();
            tdtpardetails.ReadXml(string.Format(@"{0}\xmlfiles\settings.xml", HostingEnvironment.ApplicationPhysicalPath));

            if (tdtpardetails != null && tdtpardetails.Rows.Count > 0 && tdtpardetails.Columns.Contains("datastring"))
            {
                DataTable dt_SourceDsrSettings = tdtpardetails.AsEnumerable().Where(loRow => loRow.Field<string>("datastring").Trim() == CurrUserObj.FinancialYear && loRow.Field<string>("dataString") == CurrUserObj.DataString).CopyToDataTable();

                if (dt_SourceDsrSettings != null && dt_SourceDsrSettings.Rows.Count > 0 && dt_SourceDsrSettings.Columns.Contains("datastring"))
                {
                    if (Convert.ToString(dt_SourceDsrSettings.Rows[0]["safe"]).ToUpper() != Convert.ToString(dt_SourceDsrSettings.Rows[0]["datastring"]).ToUpper())
                    {
                        tcSMS = "INP";
                    }
                }
            }
            return tcSMS;
        }

        /// <summary>
        /// Only the first list entry's Clientcode and lcSelect are used, so every entry should
        /// belong to one client; an empty list fails at _DigCont[0].
        /// </summary>
        public string DigtalContract(List<Model.DigitalContract> _DigCont, string tcFileLocation)
        {
            OracleConnection con = null;

            try
            {
                string myConnection = null;
                string FirmName = string.Empty;
                con = new OracleConnection();
                string tcBackend = "BACKEND_PASSWORD_PLACEHOLDER";
                DataTable tdtpardetails = new DataTable();
                tdtpardetails.ReadXml(string.Format(@"{0}\xmlfiles\settings.xml", HostingEnvironment.ApplicationPhysicalPath));
                // FirmName takes the datastring of the first settings row matching the user's
                // financial year and DataString, or stays empty when none matches.
                if (tdtpardetails != null && tdtpardetails.Rows.Count > 0 && tdtpardetails.Columns.Contains("datastring"))
                    FirmName = tdtpardetails.AsEnumerable().Where(loRow => loRow.Field<string>("datastring").Trim() == CurrUserObj.FinancialYear && loRow.Field<string>("dataString") == CurrUserObj.DataString).Select(loRow => loRow.Field<string>("datastring")).FirstOrDefault<string>();

                // tcBackend keeps its initial value unless the oradevtns setting is non-blank.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "oradevtns")))
                    tcBackend = bllBase.WebConfigVal(CurrUserObj, "oradevtns");
                // Data source order: the settings firm name, then the dev setting, then a
                // DataString over 10 characters with the user's own credentials, otherwise
                // DataString without its first three characters (e.g. "ABCxyz" gives "xyz").
                if (!string.IsNullOrWhiteSpace(FirmName)) myConnection = @"Data Source=" + FirmName + @";User Id=BACKEND_USER_PLACEHOLDER;Password=" + tcBackend + @";";
                else if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "dev"))) myConnection = @"Data Source=" + bllBase.WebConfigVal(CurrUserObj, "dev") + @";User Id=BACKEND_USER_PLACEHOLDER;Password=" + tcBackend + @";";
                else if (CurrUserObj.DataString.Length > 10) myConnection = @"Data Source=" + CurrUserObj.DataString + @";User Id=" + CurrUserObj.UserName + @";Password=" + CurrUserObj.Password + @";";
                else myConnection = @"Data Source=" + CurrUserObj.DataString.Substring(3, CurrUserObj.DataString.Length - 3) + @";User Id=BACKEND_USER_PLACEHOLDER;Password=" + tcBackend + @";";

                // Each branch above ends in a semicolon, so these options append cleanly; pooling
                // off means each Close really closes the connection.
                myConnection = myConnection + @"Pooling = false;Enlist=false";
                con = new OracleConnection(myConnection);
                con.Open();

                string lcSql = string.Empty;

                DataTable dtBankMaster = new DataTable();
                lcSql = "select rtrim(REPLACE(civkyccode,'.0','') ) as kycnumber from CLIENT1 where firmnumber = " + CurrUserObj.FirmNumber +
                    "  and clientcode = '" + SqlText(Convert.ToString(_DigCont[0].Clientcode)) + "'";

                dtBankMaster = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

                string lcISINNo = string.Empty;
                if (dtBankMaster.Rows.Count > 0)
                {
                    lcISINNo = System.Convert.ToString(dtBankMaster.Rows[0]["kycnumber"]).Trim();
                }
                lcSql = string.Empty;

                // Each row carries the firm number, the bound client code and a description such
                // as "(X) Contract Note" when lcSelect is X.
                lcSql = lcSql + " select distinct " + CurrUserObj.FirmNumber + " as firmnumber ";
                lcSql = lcSql + " ,:clientcode as Clientcode , '(" + SqlText(Convert.ToString(_DigCont[0].lcSelect)) + ") Contract Note' as voucherdescription ";
                // The output file name joins report type, branch, broker, subbroker, remisier,
                // account group, client, service date as DDMMYYYY, accounting year and bill
                // number, plus .pdf.
                lcSql += " , filename as originalfilename , rptype || branchcode || broker || subbroker || remisiercode || clientaccgrp || clientcode  || to_char(servicedate,'DDMMYYYY') || accountingyear || billno ||'.pdf' as filename , report as base64string FROM reportattch WHERE servicedate IN (";

                // Each list entry adds its ContDate to the servicedate list and its
                // ProdDescription to the report type list, e.g. two entries with types A and B
                // give ('A','B').
                string lcReportTypes = "(";
                foreach (Model.DigitalContract digitalContract in _DigCont)
                {
                    lcSql = lcSql + "'" + digitalContract.ContDate.ToString("yyyy-MM-dd") + "',";
                    lcReportTypes = lcReportTypes + "'" + SqlText(Convert.ToString(digitalContract.ProdDescription)) + "',";
                }

                // Drops the trailing comma left by the loop before closing each IN list.
                lcReportTypes = lcReportTypes.Substring(0, lcReportTypes.Length - 1) + ")";
                lcSql = lcSql.Substring(0, lcSql.Length - 1) + ") AND rptype IN " + lcReportTypes + " AND clientcode = :clientcode";

                XmlFileWriter.FileWrite("DigitalContract", lcSql + Environment.NewLine);

                moDataadapter = new OracleDataAdapter(lcSql, con);
                // Bound by name, so the one parameter serves both uses of ":clientcode".
                moDataadapter.SelectCommand.BindByName = true;
                moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("clientcode", _DigCont[0].Clientcode));
                DataTable paytblAllocation = new DataTable();
                int lncnt = moDataadapter.Fill(paytblAllocation);

                // Zero matching reports is raised as an error, so a returned string always names
                // at least one file.
                if (paytblAllocation.Rows.Count < 1)
                    throw new Exception("No records found for the Clientcode");

                string lcpath = "";
                byte[] compdata;
                // FileMode.Create overwrites an existing file of the same name; the base64string
                // column is read as a byte array and written unchanged.
                foreach (DataRow row in paytblAllocation.Rows)
                {
                    FileStream loFileStream = new FileStream(tcFileLocation + @"\" + row["filename"]?.ToString(), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                    compdata = (byte[])(row["base64string"]);
                    loFileStream.Write(compdata, 0, compdata.Length);
                    loFileStream.Close();
                    loFileStream = null;
                    lcpath = lcpath + tcFileLocation + row["filename"]?.ToString() + ",";
                }
                // Leaves a comma-separated list of file paths without a trailing comma.
                if (!string.IsNullOrWhiteSpace(lcpath)) lcpath = lcpath.Substring(0, lcpath.Length - 1);

                return lcpath;
            }
            finally
            {
                // Runs even when the query or file writing throws, closing the connection opened
                // for this call.
                con.Close();
                con = null;
            }
        }
    }
}
