using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using Ldcommon;
using Model;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalDigitalContract
    {
        ldclasslibrary objclslib = null;
        public OracleDataAdapter moDataadapter = new OracleDataAdapter();
        public dalDigitalContract(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objclslib = new ldclasslibrary();
            string lcerrorlist = DBConnection.Initconnection(CurrUserObj, objclslib, "");

        }
        /// <summary>
        /// This leaves objclslib null. Only DigtalContract, which opens its own connection, works
        /// on an instance built this way.
        /// </summary>
        public dalDigitalContract(Model.modUser vCurrUserObj, Boolean NoInit)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Model.modUser CurrUserObj { get; set; }

        public DataTable getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate)
        {
            try
            {
                var lcStr = new StringBuilder();
                lcStr.Append("SELECT CL_CODE AS CLIENTCODE, CL_NAME AS CLIENTNAME,");
                lcStr.Append(" DATATYPE AS BOOKTYPE, FINYEAR AS FINYEAR, DLVRY_DELIVERABLE_QTY AS QTY, DLVRY_DELV_OPTN_IN_RS AS AMOUNT, DLVRY_STK_CODE AS SCRIP,");
                lcStr.Append(" 'EQ' AS SEGMENT, DLVRY_PARTY_SETT_NO AS CONTRACTNO, DLVRY_SETT_TYPE AS SETT_TYPE,");
                lcStr.Append(" HTS_COMPANY_CODE AS COMCODE,");
                // When the outer join finds no settlement or hold row, the client code stands in.
                lcStr.Append(" NVL(EXCSETT_PARTY_CODE,CL_CODE) AS TRAD_DEP, NVL(HOLD_HOLD_PARTY_CODE,CL_CODE) AS HOLD_PARTY,");
                lcStr.Append(" DLVRY_PARTY_SETT_DATE AS SETT_DATE, DLVRY_SETT_NO AS SETTLMENT_NO, 'NA' DUMMY1, DLVRY_SLIP_SR_NO AS SLIPNO, DLVRY_DELV_OPTN_RATE AS RATE,");
                // These constant columns fill a fixed output layout. Charges are always zero, and
                // brokerage and contract amount repeat the delivery amount.
                lcStr.Append(" 'NA' DUMMY2,DLVRY_DELV_OPTN_IN_RS AS BRK_AMT,0 AS ST_AMT , 0 AS ED_AMT ,0 AS TURNOVER_TAX ,0 AS FF_ST_AMT,0 AS FF_ED_AMT ,0 AS EXT_AMT ,");
                lcStr.Append(" 0 AS CTSHT_AMT ,0 AS SMSHT_AMT ,0 AS CLEAR_CHRG ,0 AS OTHER_CHRG ,0 AS SEBIFEES ,0 AS ODU_CHRG , DLVRY_DELV_OPTN_IN_RS AS CONTRACTSATAMT, 'NA' AS OPT1, 'NA' AS OPT2, 'NA' AS OPT3, 'NA' AS OPT4, 'NA' AS OPT5 ");
                lcStr.Append(" FROM DLVRY, HISTORY, CLIENT_MSTR, EXCSETT S, HOLD H");
                lcStr.Append(" WHERE DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "' ");
                lcStr.Append(" AND DLVRY_PARTY_CODE = '" + QuoteSafe(Clientcode) + "' ");
                // Dates are passed as day-only text that matches the TO_DATE mask. Any time of day
                // on StartDate or EndDate is dropped.
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_TYPE = 'V'");
                // The (+) marks Oracle outer joins, so a DLVRY row is kept even without a matching
                // HISTORY, client, settlement or hold row.
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HTS_COMPANY_CODE(+) AND DLVRY_SETT_NO = HTS_SETT_NO(+) AND DLVRY_SLIP_SR_NO = HTS_SLIP_NO(+) AND DLVRY_CL_TYPE = HTS_CL_TYPE(+) AND DLVRY_PARTY_CODE = HTS_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = CL_COMPANY_CODE(+) AND DLVRY_CL_TYPE = CL_TYPE(+) AND DLVRY_PARTY_CODE = CL_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = EXCSETT_COMPANY_CODE(+) AND DLVRY_SETT_NO = EXCSETT_SETT_NO(+) AND DLVRY_SLIP_SR_NO = EXCSETT_SLIP_NO(+) AND DLVRY_CL_TYPE = EXCSETT_CL_TYPE(+) AND DLVRY_PARTY_CODE = EXCSETT_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HOLD_FIRM_NO(+) AND DLVRY_SETT_NO = HOLD_SETT_NO(+) AND DLVRY_SLIP_SR_NO = HOLD_SLIP_NO(+) AND DLVRY_CL_TYPE = HOLD_CL_TYPE(+) AND DLVRY_PARTY_CODE = HOLD_PARTY_CODE(+)");
                lcStr.Append(" ORDER BY SETT_DATE, CONTRACTNO, SLIPNO ");

                DataTable mdtRecord = objclslib.Ld_Datatable(lcStr.ToString());

                string lcErrorList = objclslib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorList))
                {
                    throw new Exception(lcErrorList);
                }
                return mdtRecord;
            }
            finally
            {
                // Kill runs whether the query succeeds or throws.
                DBConnection.Kill(objclslib);
            }
        }

        public DataTable getDigitalContractClient(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                var lcStr = new StringBuilder();
                lcStr.Append("SELECT CL_CODE AS CLIENTCODE, CL_NAME AS CLIENTNAME, FINYEAR");
                lcStr.Append(" FROM DLVRY, HISTORY, CLIENT_MSTR");
                lcStr.Append(" WHERE DLVRY_TYPE = 'V'");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HTS_COMPANY_CODE(+)");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_SETT_NO = HTS_SETT_NO(+)");
                lcStr.Append(" AND DLVRY_SLIP_SR_NO = HTS_SLIP_NO(+)");
                lcStr.Append(" AND DLVRY_CL_TYPE = HTS_CL_TYPE(+)");
                // This limits results to parties with type-V deliveries for this firm in the same
                // period.
                lcStr.Append(" AND DLVRY_PARTY_CODE IN (SELECT DLVRY_PARTY_CODE FROM DLVRY WHERE DLVRY_TYPE = 'V'");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "'");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" )");
                lcStr.Append(" AND DLVRY_PARTY_CODE = HTS_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = CL_COMPANY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "'");
                lcStr.Append(" AND DLVRY_CL_TYPE = CL_TYPE(+)");
                lcStr.Append(" AND DLVRY_PARTY_CODE = CL_CODE(+)");
                // The operator and branch filter text goes between the WHERE conditions and GROUP
                // BY.
                lcStr.Append(objclslib.Loginoperatorfilter("CL_OPERATOR", "BRANCH_CODE", 1, true));
                // This yields one row per client and financial year.
                lcStr.Append(" GROUP BY CL_CODE, CL_NAME , FINYEAR ORDER BY CL_CODE ");

                DataTable mdtRecord = objclslib.Ld_Datatable(lcStr.ToString());
                string lcErrorList = objclslib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorList))
                {
                    throw new Exception(lcErrorList);
                }

                return mdtRecord;
            }
            finally
            {
                DBConnection.Kill(objclslib);
            }
        }



        public string DigtalContract(List<DigitalContract> _DigCont, string tcFileLocation)
        {
            OracleConnection lcCon = null;
            string lcConn = null;
            string lcFinyear = string.Empty;
            try
            {
                lcConn = null;

                lcCon = new OracleConnection();
                string lsAdFileName = "CDSLSASDOCUPLD.xml";
                DataTable lsConfig = new DataTable();

                // ReadXml throws if Config.xml is absent from the application root.
                lsConfig.ReadXml(string.Format(@"{0}Config.xml", System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath));
                if (lsConfig != null && lsConfig.Rows.Count > 0 && lsConfig.Columns.Contains("FINYEARCURRENT"))
                {
                    // FirstOrDefault gives null when no row matches the year, and that falls
                    // through to the next source. A row with a null FINYEAR makes Trim throw.
                    lcFinyear = lsConfig.AsEnumerable().Where(cd => cd.Field<string>("FINYEAR").Trim() == CurrUserObj.FinancialYear).Select(c0 => c0.Field<string>("FINYEARCURRENT")).FirstOrDefault();
                }

                if (ConfigurationManager.AppSettings["LDDataServer"] != null &&
                    !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["LDDataServer"]))
                    lsAdFileName = ConfigurationManager.AppSettings["LDDataServer"];

                // The data source is chosen in this order: the Config.xml mapping for the user's
                // year, then the LDFINYEARCURRENT setting, then the user's DataString.
                if (!string.IsNullOrWhiteSpace(lcFinyear))
                    lcConn = "DATA SOURCE=" + lcFinyear + "." + lsAdFileName + ";";
                else if (ConfigurationManager.AppSettings["LDFINYEARCURRENT"] != null &&
                    !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["LDFINYEARCURRENT"]))
                    lcConn = "DATA SOURCE=" + ConfigurationManager.AppSettings["LDFINYEARCURRENT"] + "." + lsAdFileName + ";";
                else
                    if (CurrUserObj.DataString.Length > 10)
                    lcConn = "DATA SOURCE=" + CurrUserObj.DataString +
                                 @";PERSIST SECURITY INFO=True;USER ID=" + CurrUserObj.UserName + @";PASSWORD=" + CurrUserObj.Password + ";";
                else
                    lcConn = "DATA SOURCE=" + CurrUserObj.DataString.Substring(3, CurrUserObj.DataString.Length - 3) +
                                @"." + lsAdFileName + ";";
                // Every branch ends with ";", so this attribute appends cleanly. Enlist=false
                // keeps the connection out of any ambient System.Transactions transaction.
                lcConn += "Enlist=false";
                lcCon = new OracleConnection(lcConn);
                lcCon.Open();

                string lcSqlStr = string.Empty;

                DataTable dtOracleDate = new DataTable();
                // An empty list throws here before any update runs. The first contract's client
                // code is used as the trader for the whole batch.
                lcSqlStr = "Select LAST_UPLOAD_DATE from AD_FILE_INFO where FIRM_NO" + "='" + CurrUserObj.FirmNumber + "' and TRADER_CODE ='" + QuoteSafe(_DigCont[0].Clientcode) + "' ";
                dtOracleDate = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlStr, true);

                string llsOracleLastDownload = string.Empty;

                // With no AD_FILE_INFO row, the empty string is used in the second update of each
                // pair.
                if (dtOracleDate.Rows.Count > 0)
                {
                    llsOracleLastDownload = Convert.ToString(dtOracleDate.Rows[0]["LAST_UPLOAD_DATE"]).Trim();
                }

                lcSqlStr = string.Empty;
                // The batch starts by stamping LAST_UPLOAD_DATE. All statements go to the server
                // as one command text.
                lcSqlStr += " UPDATE AD_FILE_INFO SET LAST_UPLOAD_DATE = SYSDATE WHERE FIRM_NO = '" + CurrUserObj.FirmNumber + "'";
                lcSqlStr += " AND TRADER_CODE = '" + QuoteSafe(_DigCont[0].Clientcode) + "'";
                lcSqlStr += " ; ";

                foreach (DigitalContract lnDg in _DigCont)
                {

                    if (lnDg.Exchange.Trim() == "BSE" && lnDg.BookType == "EQ")
                    {
                        // The TRAN_TYPE IS NULL guard means rows already marked 'A' are left
                        // alone, so a repeated run changes nothing for them.
                        lcSqlStr += string.Format(@"UPDATE DELIVERY_INFO SET TRAN_TYPE = 'A'  WHERE
                            CLIENTCODE = '{0}' AND 
                            CONTRACTDATE = TO_DATE('{1}','DD/MM/YYYY') AND 
                            EXCHANGE = '{2}' AND 
                            CONTRACTNO = '{3}' AND 
                            COMPANYCODE = '{4}' AND TRAN_TYPE IS NULL "
                            , QuoteSafe(lnDg.Clientcode.Trim()), lnDg.ContDate.ToString("dd/MM/yyyy")
                            , QuoteSafe(lnDg.Exchange.Trim()), QuoteSafe(Convert.ToString(lnDg.Contract)), QuoteSafe(Convert.ToString(lnDg.Product)));
                        lcSqlStr += string.Format(@"UPDATE DELIVERY_INFO SET TRAN_TYPE = 'A'  WHERE
                            CLIENTCODE = '{0}' AND 
                            CONTRACTDATE = TO_DATE('{1}','DD/MM/YYYY') AND 
                            EXCHANGE = '{2}' AND 
                            CONTRACTNO = '{3}' AND 
                            COMPANYCODE = '{4}' AND TRAN_TYPE IS NULL "
                           , QuoteSafe(llsOracleLastDownload.Trim()), lnDg.ContDate.ToString("dd/MM/yyyy")
                           , QuoteSafe(lnDg.Exchange.Trim()), QuoteSafe(Convert.ToString(lnDg.Contract)), QuoteSafe(Convert.ToString(lnDg.Product)));

                    }
                    else
                    {

                        lcSqlStr += string.Format(@"UPDATE DELIVERY_INFO SET TRAN_TYPE = 'A'  WHERE
                            CONTRACTDATE = TO_DATE('{0}','DD/MM/YYYY') AND 
                            CLIENTCODE = '{1}' AND  
                            EXCHANGE = '{2}' AND 
                            CONTRACTNO = '{3}' AND 
                            COMPANYCODE = '{4}' AND TRAN_TYPE IS NULL "
                            , lnDg.ContDate.ToString("dd/MM/yyyy"), QuoteSafe(lnDg.Clientcode.Trim())
                            , QuoteSafe(lnDg.Exchange.Trim()), QuoteSafe(Convert.ToString(lnDg.Contract)), QuoteSafe(Convert.ToString(lnDg.Product)));

                        lcSqlStr += string.Format(@"UPDATE DELIVERY_INFO SET TRAN_TYPE = 'A'  WHERE
                            CONTRACTDATE = TO_DATE('{0}','DD/MM/YYYY') AND 
                            CLIENTCODE = '{1}' AND  
                            EXCHANGE = '{2}' AND 
                            CONTRACTNO = '{3}' AND 
                            COMPANYCODE = '{4}' AND TRAN_TYPE IS NULL "
                         , lnDg.ContDate.ToString("dd/MM/yyyy"), QuoteSafe(llsOracleLastDownload.Trim())
                         , QuoteSafe(lnDg.Exchange.Trim()), QuoteSafe(Convert.ToString(lnDg.Contract)), QuoteSafe(Convert.ToString(lnDg.Product)));
                    }


                }
                lcSqlStr = lcSqlStr.Substring(0, lcSqlStr.Length - 3) + @";";

                XmlFileWriter.FileWrite(@"C:\DevLog\DevLog.txt", lcSqlStr + System.Environment.NewLine);

                moDataadapter = new OracleDataAdapter(lcSqlStr, lcCon);
                DataTable dtFetchRec = new DataTable();
                // Fill runs the batch and expects a result set with DOCUMENT_NAME and
                // DOCUMENT_CONTENT. Zero rows is treated as an error below.
                moDataadapter.Fill(dtFetchRec);

                if (dtFetchRec.Rows.Count < 1)
                    throw new Exception(@"No eligible records found to Generate Auto Delivery Files.");

                string lcDocFiles = string.Empty;

                foreach (DataRow lcRow in dtFetchRec.Rows)
                {
                    // OpenOrCreate does not truncate. If the file already exists and is longer
                    // than the new content, it keeps its old trailing bytes.
                    FileStream objfilestream = new FileStream(tcFileLocation + "\\" + lcRow["DOCUMENT_NAME"], FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    // A null DOCUMENT_CONTENT fails this cast.
                    byte[] lcByte = (byte[])lcRow["DOCUMENT_CONTENT"];
                    objfilestream.Write(lcByte, 0, lcByte.Length);
                    objfilestream.Close();
                    objfilestream = null;

                    // Each entry is tcFileLocation followed directly by the name, with '#' after
                    // it. For example, "C:\out\" and "a.pdf" give "C:\out\a.pdf#".
                    lcDocFiles = lcDocFiles + tcFileLocation + lcRow["DOCUMENT_NAME"] + @"#";
                }

                // This drops the final '#', so "a#b#" becomes "a#b".
                if (!string.IsNullOrWhiteSpace(lcDocFiles))
                    lcDocFiles = lcDocFiles.Substring(0, lcDocFiles.Length - 1);
                return lcDocFiles;
            }
            finally
            {
                // lcCon is assigned before anything in the try can throw, so it is never null
                // here.
                lcCon.Close(); lcCon = null;
            }
        }

        /// <summary>
        /// Doubling single quotes keeps the value inside a SQL string literal, so O'Neil becomes
        /// O''Neil. Null is returned as null, which concatenates as an empty string.
        /// </summary>
        private static string QuoteSafe(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
