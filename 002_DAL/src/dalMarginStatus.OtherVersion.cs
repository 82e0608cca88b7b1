/*
 * Wraps the marginstatement margin regulatory statement component, and some direct SQL, for margin
 * reporting, using one Ldcommon connection object that the constructor sets up for the given user.
 * Each public method hands that object to the component or runs SQL on it, copies the object's
 * gcErrormessage into the class field, throws when ErrorHelper.HasError reports an error, and in a
 * finally block passes the object to DBConnection.Kill. Marginexcircall and
 * Marginclientdigitallist do more only when the message begins with "###". The first filters the
 * result and writes it to an XML file; the second writes a pipe-separated line per client row and
 * copies the file to a target folder. MarginEmailDetails passes one client's e-mail send details
 * to a stored procedure, and GetMarginEmailDetails queries the e-mail upload table joined with
 * client data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using Ldcommon;
using initconnectto;
namespace DAL
{
    /// <summary>
    /// Holds the shared connection object and the user. Each public method ends by passing that
    /// object to DBConnection.Kill, so a later call on the same instance reuses an object that has
    /// already been through Kill.
    /// </summary>
    public class dalMarginStatus
    {
		#region
		/// <summary>
		/// Last error text copied from the connection after each call, kept so the "###" prefix
		/// checks can read it after the HasError test.
		/// </summary>
		private string gcErrormessage;
		#endregion

		ldclasslibrary ODataaccess = null;
        Model.modUser modUser = null;
        /// <summary>
        /// Creates the connection object and lets DBConnection.Initconnection set it up for the
        /// user with an empty third argument; the message it returns stays in a local.
        /// </summary>
        public dalMarginStatus(Model.modUser currUser)
        {
            ODataaccess = new ldclasslibrary();
            modUser = currUser;
            string lcErrorMessage = DBConnection.Initconnection(currUser, ODataaccess, "");
        }
        /// <summary>
        /// SP stored procedure (New).
        /// </summary>
        public DataSet Marginexcircall(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, DataTable tblClientMaster, DataTable tblExchangeParameter, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, out string vXmlFileName, int tnSegment, string FileDownLoadPath = "")
        {
            try
            {
                int tnDataSessionId = 0;
                string lcBackend = "Option";
                DataSet ldt = new DataSet();
                DataSet dsCommodity = new DataSet();
                vXmlFileName = string.Empty;
                marginstatement.marginregulatorystatement loMargin = new marginstatement.marginregulatorystatement();
                Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();
                
                string lcProcname = ("ContractCephiFu");
                int lcUserlogid = 1541;
                dalLDClassLibrary loAdd = new dalLDClassLibrary(modUser);

                // Records an option-history entry with the fixed procedure name and user log id
                // before the margin run starts.
                loAdd.OptionHistory("ApplicationName", lcProcname, lcUserlogid, "", "", "", 0,true);

                // Commodity settings are read up front; the stockname in their first row later
                // decides whether the result table is narrowed.
                DataSet dCommodity = new DALManualTransEntryMTC(modUser).getCommodity();

                // Runs the margin computation with data session id 0 and backend "Option" on the
                // shared connection; the outcome is read from the connection's gcErrormessage
                // afterwards.
                ldt = loMargin.Marginexcircall(tnDataSessionId, lcBackend, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, ODataaccess, tcClientNameFilter, tnExcludeeconfirm, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, loAddon, tnMasterAsAddition, tnBenToPoolActual, tnLatestcircular, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, tnSegment);
                gcErrormessage = ODataaccess.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // Past the HasError check, a message starting with "###" is the case in which the
                // result is filtered and saved; any other message goes straight to the return with
                // vXmlFileName left empty.
                if (gcErrormessage.Substring(0, 3) == "###")
                {
                    if (dCommodity != null && dCommodity.Tables.Count > 0 && dCommodity.Tables[0].Rows.Count > 0)
                    {
                        // The result table is reduced only when the first commodity row's
                        // stockname is exactly "ALL".
                        if (dCommodity.Tables[0].Rows[0]["stockname"].ToString() == "ALL")
                        {
                            DataTable Marginarray = ldt.Tables["result"];
                            // Keeps rows whose trimmed heldin equals one of five fixed codes, so a
                            // row with heldin "IPOREC  " stays while "IPO" is dropped.
                            EnumerableRowCollection<DataRow> query = from tableMarginarray in Marginarray.AsEnumerable()
                                                                     where tableMarginarray.Field<string>("heldin").Trim() == "SPP_IPOSTK" || tableMarginarray.Field<string>("heldin").Trim() == "IPOREC" || tableMarginarray.Field<string>("heldin").Trim() == "SB-ARBIT" || tableMarginarray.Field<string>("heldin").Trim() == "IPO_SUB" || tableMarginarray.Field<string>("heldin").Trim() == "IPO_OTHER"
                                                                     select tableMarginarray;
                            if (query != null)
                            {
                                // CopyToDataTable throws on an empty sequence, so when nothing
                                // matches, Clone supplies an empty table with the same columns.
                                Marginarray = query.Any() ? query.CopyToDataTable() : Marginarray.Clone();
                                // Clearing and merging refills the existing "result" table in
                                // place, so the DataSet keeps the same table object and schema for
                                // the XML write.
                                ldt.Tables["result"].Clear();
                                ldt.Tables["result"].Merge(Marginarray);
                            }
                        }
                    }

                    // An empty FileMiddleName is replaced by a new GUID so each run gets its own
                    // file name.
                    if (FileMiddleName == string.Empty)
                        FileMiddleName = Guid.NewGuid().ToString();

                        // The folder is FileDownLoadPath unless it is blank, else
                        // bllBase.getDownloadPath(). It is placed directly before the file name,
                        // so it needs a trailing separator: "D:\out\" with "abc" gives
                        // "D:\out\Margincephiwithnetsales_abc.xml".
                        vXmlFileName = string.Format(@"{0}Margincephiwithnetsales_" + FileMiddleName + ".xml", !String.IsNullOrWhiteSpace(FileDownLoadPath) ? FileDownLoadPath : bllBase.getDownloadPath());
                        // Writing with the schema lets a reader rebuild the tables and their
                        // column types from the file alone.
                        ldt.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }

                // The DataSet is returned whether or not the filter and XML steps ran.
                return ldt;
            }
            finally
            { 
                // Runs on success and on every throw, so the connection object reaches Kill even
                // when the error check fails.
                DBConnection.Kill(ODataaccess);
            }
        }

       /// <summary>
       /// csv
       /// </summary>
        public DataTable Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate, DateTime tdVardate, string tcFilepath, out string tcCsvfile, int tnScripvarmargin)
        {
            try
            {
                DataTable ldt = null;
                marginstatement.marginregulatorystatement loMargin = new marginstatement.marginregulatorystatement();
                Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();

                // The component fills tcCsvfile through its out parameter; this wrapper adds only
                // the shared error check and the Kill.
                ldt = loMargin.Margincsvexport(tnDatasessionid, tcBackend, tdEnddate, tdTodaydate, tdBentopooldate, tdMarketdate, tdVardate, ODataaccess, tcFilepath, out tcCsvfile, tnScripvarmargin, loAddon);
                gcErrormessage = ODataaccess.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return ldt;
            }
            finally
            {
                DBConnection.Kill(ODataaccess);
            }
        }
        #region "Export Margin File As Csv"
        /// <summary>
        /// Writes the table as pipe-separated text and overwrites any existing file: first a header
        /// line built from the columns, then one line per row. A DBNull becomes an empty field and
        /// values are written without quoting, so columns A, B and a row (1, DBNull) give "A|B"
        /// then "1|".
        /// </summary>
        static void ExportDataTable2CSV(DataTable dt, string path)
        {
            
            StreamWriter file = new StreamWriter(path, false);
            int iColCount = dt.Columns.Count;
            for (int i = 0; i < iColCount; i++)
            {
                file.Write(dt.Columns[i]);
                // The separator goes only between fields, so lines carry no trailing pipe.
                if (i < iColCount - 1)
                {  
                    file.Write("|");
                }
            }
            file.Write(file.NewLine);
            foreach (DataRow dr in dt.Rows)
            {
                for (int i = 0; i < iColCount; i++)
                {
                    if (!Convert.IsDBNull(dr[i]))
                    {
                        file.Write(dr[i].ToString());
                    }
                    if (i < iColCount - 1)
                    {
                        file.Write("|");
                    }
                }
                file.Write(file.NewLine);
            }
            file.Close();
        }
        #endregion

        public DataTable MarginClientList(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, string tcClientfilter, string tcClientNameFilter, int tnExcludeeconfirm, string OptionType, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment)
        {
            try
            { 
            int tnDatasessionid = 0;
            DataTable ldtclientlist = null;
            marginstatement.marginregulatorystatement loMargin = new marginstatement.marginregulatorystatement();
            Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();

            // Data session id is fixed at 0 for this list.
            ldtclientlist = loMargin.Marginclientlist(tdTransactiondate, tdTranlessdate, ODataaccess, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, loAddon, tdVardate, tnSegment);
            gcErrormessage = ODataaccess.gcErrormessage;
            // An error throws only when OptionType is empty; with any other OptionType the table
            // is returned even if the connection reported an error.
            if (ErrorHelper.HasError(gcErrormessage) && OptionType == "")
                throw new Exception(gcErrormessage);
            // Likewise, an empty result is an error only for an empty OptionType.
            if (OptionType == "" && ldtclientlist.Rows.Count <= 0)
                    throw new Exception("There is no Data for Processing");

            return ldtclientlist;
        }
            finally
            { 
                DBConnection.Kill(ODataaccess);
            }
        }
        #region "Function to Create Digital Margin.Dat File"

        /// <summary>
        /// Creates the digital margin file for the client list and copies it to the file path.
        /// </summary>
        public DataTable Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution,out string tcDatFile, DateTime tdVardate, int tnSegment)
        {
            try
            { 
            // Declarations
            DataTable ldtclientlist = null;
            string lcDatFile = string.Empty;
            marginstatement.marginregulatorystatement loMargin = new marginstatement.marginregulatorystatement();
            Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();
            string lcDefaultPath = string.Empty;
            // The download folder depends on whether the application base directory contains a
            // particular name. Otherwise a "Downloads/" subfolder of the download path is used,
            // which relies on getDownloadPath ending with a separator.
            if (System.AppDomain.CurrentDomain.BaseDirectory.ToLower().Contains("waxplant"))
            {
                lcDefaultPath = bllBase.getDownloadPath();
            }
            else
            {
                lcDefaultPath = bllBase.getDownloadPath() + @"Downloads/";
            }

            // Here tnDatasessionid comes from the caller instead of being fixed.
            ldtclientlist = loMargin.Marginclientdigitallist(tdTransactiondate, tdTranlessdate, ODataaccess, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientnamefilter, tnExcludeeconfirm, tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, loAddon, tdVardate, tnSegment);
            gcErrormessage = ODataaccess.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            // An empty list always throws here, whatever the other options are.
            if (ldtclientlist.Rows.Count <= 0)
                throw new Exception("There is no Data for Processing");

            // Only a message starting with "###" produces the file. Otherwise lcDatFile stays
            // empty, tcDatFile is returned empty and nothing is copied, since File.Exists on an
            // empty path is false.
            if (gcErrormessage.Substring(0, 3) == "###")
            {
                // The file in the download folder is named BillMtm_ plus the transaction date as
                // yyyyMMdd, with a .csv extension.
                lcDatFile = lcDefaultPath + @"BillMtm_" + tdTransactiondate.ToString("yyyyMMdd") + ".csv";

                // Rows below are appended, so an earlier file for the same date must be removed
                // first or its lines would remain.
                if (System.IO.File.Exists(lcDatFile))
                    System.IO.File.Delete(lcDatFile);

                string lcLastclient = string.Empty;
                // Rows with an empty CustomerCode are dropped; ToTable replaces ldtclientlist, so
                // the filtered table is also what the method returns.
                ldtclientlist.DefaultView.RowFilter = "CustomerCode <> ''";
                ldtclientlist = ldtclientlist.DefaultView.ToTable();
                // Each line holds 19 fields, each followed by a pipe, so lines end with a trailing
                // pipe. Text values are trimmed and most are wrapped in double quotes;
                // UploadDateTime (as MM/dd/yyyy), Aud and UnpledgeQty are written without quotes.
                for (int ln = 0; ln <= ldtclientlist.Rows.Count - 1; ln++)
                {
                    string lcClmString = "";
                    /* Formed the String to match the format to be sent to CDSL Server */
                    lcClmString = "\"" + ldtclientlist.Rows[ln]["CustomerCode"].ToString().Trim() + "\"" + "|" +
                                "\"" + ldtclientlist.Rows[ln]["AccountTypeNSDLCDSL"].ToString().Trim() + "\"" + "|" +
                                "\"" + ldtclientlist.Rows[ln]["TMCode"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["scCode"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["sFolder"].ToString().Trim() + "\"" + "|" +
                                    bllBase.DateTime(ldtclientlist.Rows[ln]["UploadDateTime"]).ToString("MM/dd/yyyy") + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["Exchange"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["DPId"].ToString().Trim() + "\"" + "|" +
                                    ldtclientlist.Rows[ln]["Aud"].ToString().Trim() + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["HolderName"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["HolderCategory"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["Balanceqty"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["TAG"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["HaircutValue"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["PledgeQty"].ToString().Trim() + "\"" + "|" +
                                    ldtclientlist.Rows[ln]["UnpledgeQty"].ToString().Trim() + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["NPSQty"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["PPSQty"].ToString().Trim() + "\"" + "|" +
                                    "\"" + ldtclientlist.Rows[ln]["AuditDate"].ToString().Trim() + "\"" + "|";
                    // Opening in append mode and closing once per row adds each line in turn;
                    // since the file was deleted above, it holds only this run's rows.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(lcDatFile, true);//the true will append the new data
                    sw.WriteLine(lcClmString);
                    sw.Close();
                    
                }
            }

                tcDatFile = lcDatFile;
                string lcFilepath = string.Empty;

                // A blank target folder falls back to a fixed network share.
                if(tcFilepath.Trim() == string.Empty)
                {
                    lcFilepath = @"\\203.0.113.10\e$\evolution\csv\";
                }
                else
                {
                    lcFilepath = tcFilepath;
                }
                // CreateDirectory also creates any missing parent folders.
                if (!System.IO.Directory.Exists(lcFilepath))
                {
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(lcFilepath);
                }
                // The folder is joined to the name without a separator, so tcFilepath needs a
                // trailing backslash; only the file name of the local file is reused.
                string lcDestFile = lcFilepath + System.IO.Path.GetFileName(lcDatFile);
                // File.Copy without overwrite fails when the target exists, so an old copy is
                // deleted first.
                if (System.IO.File.Exists(lcDestFile))
                    System.IO.File.Delete(lcDestFile);

                if (System.IO.File.Exists(lcDatFile))
                    System.IO.File.Copy(lcDatFile, lcDestFile);
            // The returned table is the CustomerCode-filtered one only when the "###" branch ran.
            return ldtclientlist;
            }
            finally
            { 
                DBConnection.Kill(ODataaccess);
            }
        }
        #endregion



        public void MarginEmailDetails(string tcClientCode,string tcFileName,string tcEmailId,int tnBouncedStatus, List<string> lstValueString)
        {
            try
            {
                DataTable ldt = null;
                // Only the file name is stored; any folder part of tcFileName is dropped.
                tcFileName = Path.GetFileName(tcFileName);
                string lcStrSql = "Addonmodules..Sp_LDMarginEmailDetails";

                   // Builds the procedure call as text: string values go through EscapeSqlText and
                   // are quoted, while firm number, financial year and send status are inlined as
                   // numbers. The created date is today as MM/dd/yyyy, and the same file name goes
                   // to both file name parameters. lstValueString must hold at least one element,
                   // the first going to @pnLquid.
                   lcStrSql = lcStrSql + " @pnFirmnumber=" + modUser.FirmNumber + ",@pnfinyear=" + modUser.FinancialYear +
                                        ",@pnLquid='" + EscapeSqlText(lstValueString[0]) + "',@pccLientcode='" + EscapeSqlText(tcClientCode) +
                        "',@pcEmailFileName='" + EscapeSqlText(tcFileName) + "',@pcEmailId='" + EscapeSqlText(tcEmailId) + "',@pccReatedby='" + EscapeSqlText(modUser.UserName) + "',@pcModifiedby='" + EscapeSqlText(modUser.UserName) + "',@pccReateddtm='" + DateTime.Now.ToString("MM/dd/yyyy") + "',@pnEmailSentStatus=" + tnBouncedStatus+ ",@pnMarginFileName='" + EscapeSqlText(tcFileName) + "'";

                   // Success is judged from the connection's error text after the call.
                   ldt = ODataaccess.Ld_Datatable(lcStrSql);
                gcErrormessage = ODataaccess.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                
            }
            finally
            {
                DBConnection.Kill(ODataaccess);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. Null stays null, which concatenates as an empty string between the
        /// quotes.
        /// </summary>
        private static string EscapeSqlText(string tcValue)
        {
            if (tcValue == null)
                return null;
            return tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Gets Margin Email Details
        /// </summary>
        public DataTable GetMarginEmailDetails(DateTime tdTransDate)
        {
            try
            {
                 DataTable ldt = null;

                string lcSqlStrig = "Select ClientCode,MarginFileName,EmailFileName,";
                         // ClosingBalance comes from tblClosingbalance for the prior account date:
                         // two days back when SQL Server's datepart weekday is 2, otherwise one
                         // day back. It reads Closurebalance when Finyear equals the upload row's
                         // FinancialYear, else Closingbalance.
                         lcSqlStrig += "(select  Case when Finyear=a.FinancialYear then Closurebalance Else Closingbalance End as Closingbalance from tblClosingbalance Where ClientCode=a.ClientCode And Accountdate=dateadd(d,case  when datepart(dw,getdate())=2 then -2 else -1 end,convert(date,getdate()))) As ClosingBalance,";
                lcSqlStrig += "Isnull(EmailId,'') As EmailId, EmailSentStatus,Createdby,Createdon";
                         lcSqlStrig += " from Addonmodules..tblLDEmailUpload a Inner join NSCm_master..tblclientmaster b on a.Clientcode=b.ClientCode ";
                         // Lists only clients with a signed registration record of a fixed
                         // RegNoId, limited to the current user's firm and financial year.
                         lcSqlStrig += " Inner join NSRegulatory_Master..tblClientregno rgo ON rgo.ClientCode  = b.ClientCode  And rgo.DocSigned = 1 And rgo.RegNoId = 496 Where FirmNumber = " + modUser.FirmNumber + "  And FinancialYear = " + modUser.FinancialYear + "";
                         // Excludes file names containing "cash". When the client master value
                         // ends in A after trimming, names containing "Aon" are excluded too;
                         // otherwise a different fixed pattern applies.
                         lcSqlStrig += " And MarginFileName NOT LIKE '%cash%' And MarginFileName NOT LIKE (Case When Right(rtrim(ltrim(b.value)),1)='A' Then '%Aon%' Else '%XXXXXX%' End) ";
                    lcSqlStrig += " Order By a.ClientCode";
                ldt = ODataaccess.Ld_Datatable(lcSqlStrig);
                gcErrormessage = ODataaccess.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // An empty result is treated as an error rather than returned.
                if (ldt.Rows.Count == 0)
                    throw new Exception("There is a no data for Processing");
              
              return ldt;
            }
            finally
            {
                DBConnection.Kill(ODataaccess);
            }

        }
    }
}
