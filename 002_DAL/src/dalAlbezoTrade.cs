/*
 * Data access for one logged-in user, working over Oracle. The constructor prepares shared
 * connection state in lodrillClass. Each report method either builds SQL text itself or passes
 * that state to a reporting component. Errors from those components come back in
 * lodrillClass.gcErrormessage, which is checked and turned into an exception. Most methods call
 * DBConnection.Kill in a finally block, so the shared state is released after every call whatever
 * the outcome. GetBill opens its own OracleConnection, reads stored bill blobs for the requested
 * contracts, writes each one to disk and returns the file paths joined together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.IO;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Text.RegularExpressions;
using Model;
using Ldcommon;
using Shortage;
using financialstatement;


namespace DAL
{
    public partial class dalAlbezoTrade
    {
        /// <summary>
        /// Enterprise Library database handle, resolved for the active user in the constructor.
        /// </summary>
        private Database loDatabase;
        private string lcErrormsg;
        /// <summary>
        /// Shared helper object holding the connection (gcConn), the firm number and the last error
        /// message; every method below reads or passes it.
        /// </summary>
        private ldclasslibrary lodrillClass = null;
        /// <summary>
        /// Adapter that GetBill reuses for its own connection; the other methods use
        /// lodrillClass.moDataadapter instead.
        /// </summary>
        public OracleDataAdapter moDataadapter = new OracleDataAdapter();
        private modUser lActiveUser = null;

        /// <summary>
        /// The connection is initialised on lodrillClass before the database handle is looked up
        /// for the same user.
        /// </summary>
        public dalAlbezoTrade(modUser currUser)
        {
            lodrillClass = new ldclasslibrary();
            lActiveUser = currUser;
            String d = DBConnection.Initconnection(currUser, lodrillClass, "");
            loDatabase = DBHelper.GetDatabase(lActiveUser);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, and null joins into a string as empty text.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns the first table of the financial statement for one client, and only for one
        /// product when tnEntireproduct is 0.
        /// </summary>
        public DataTable getFinancialstatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate
          , int tnParticularexchange, string tcExchangecode, int tnEntireproduct, string tcProductcode, string tcFilepath)
        {

            try
            {
                DataSet ds = new DataSet();
                int financeformat = 0;
                int itemlevel = 3;
                int format = 1;
                string segment = "";
                string finalfilterdatas = "";
                segment = "COM";      
                // The filter is an SQL fragment that starts with AND, so the statement component
                // must append it to an existing WHERE clause.
                finalfilterdatas = "AND Account.accountcode='" + EscapeSql(tcClientcode) + "'";
                if (tnEntireproduct == 0)
                {
                    // tcProductcode must not be null here; "~~" separators become commas, so
                    // "A~~B" is compared as the single literal 'A,B'.
                    finalfilterdatas = finalfilterdatas + " AND Account.product='" + EscapeSql(tcProductcode.Replace("~~", ",")) + "'";
                }
                int productwise = 0;
                int exchangewise = 0;
                int summarywise = 0;
                string lcOption1 = "";
                string lcOption2 = "";

                financestmt f = new financestmt();
                // The format, item level, segment and option values are fixed here rather than
                // taken from the caller.
                ds = f.getFinancialstatement(tdStartdate, tdEnddate, financeformat, itemlevel, format, segment
                                                         ,"", finalfilterdatas, ""
                                                         ,productwise,exchangewise
                                                         , tnParticularexchange, tcExchangecode, summarywise
                                                         , lcOption1, lcOption2, lodrillClass
                                                         , 0, 0, 0
                                                         );
                // Throws if the statement component returns a DataSet with no tables.
                return ds.Tables[0];
            }
            finally
            {
                // Runs on success and on exception, so the shared connection state never outlives
                // the call.
                DBConnection.Kill(lodrillClass);
            }
        }


        #region ExportTradefile
        /// <summary>
        /// Gets the trade file between the two dates from the Albezo component, which reports
        /// failure through gcErrormessage, so that message is checked after the call.
        /// </summary>
        public DataSet ExportTradefile(DateTime tdStartdate, DateTime tdEnddate)
        {
            string ldErrMsg = string.Empty;
            DataSet ds = new DataSet();
            try
            {
                Albezo.Albezo ln = new Albezo.Albezo();
                ds = ln.getTradefile( lodrillClass, tdStartdate, tdEnddate);

                lcErrormsg = lodrillClass.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new System.Exception(lcErrormsg);
                }
                return ds;
            }
            finally
            {
                DBConnection.Kill(lodrillClass);
            }
        }
        #endregion

        /// <summary>
        /// Builds one address table as a UNION of dealer rows of type AD, the client's own account
        /// row (only when TAG2 is '1' and EDULEVEL is '3' or 'P'), and two principal rows for the
        /// firm: one with the forename and one with the surname. Every branch aliases its columns
        /// to the same names so the UNION lines up; UNION also drops identical rows.
        /// </summary>
        public DataTable getClientdetails(string tcClientcode)
        {
            string lcSqlQry = string.Empty;
            try
            {

                DataTable ld = new DataTable();
                lcSqlQry = "SELECT DEALER.DEALER_NAME  BROKERNAME,DEALERINFO.DEALDESC AS DEALDESC1,DEALERINFO.dealnoStr AS DEALDESC2,DEALERINFO.STATE AS STATE1,DEALERINFO.EMAILADD AS EMAILADD,DEALERINFO.EMAILADDA AS EMAILADDA,DEALER.DEALER_CODE AS BROKERCODE,";
                lcSqlQry = lcSqlQry + "DEALERINFO.AREADESC AS AREADESC FROM DEALER INNER JOIN DEALERINFO ON DEALER.DEALER_CODE=DEALERINFO.DEALER_CODE ";
                lcSqlQry = lcSqlQry + "WHERE DEALER.DEALER_TYPE='AD' ";
                lcSqlQry = lcSqlQry + "UNION SELECT ACCOUNT.ACCOUNTNAME AS BROKERNAME,ACCOUNT.ADDRESS1 as DEALDESC1,ACCOUNT.ADDRESS2 as DEALDESC2,ACCOUNT.CITY as STATE1,ACCOUNT.EMAILADD AS EMAILADD,ACCOUNT.EMAILADDA AS EMAILADDA,";
                lcSqlQry = lcSqlQry + "ACCOUNT.ACCOUNTCODE AS BROKERCODE,ACCOUNT.CHEQUEPAYTO as AREADESC FROM ACCOUNT  WHERE ACCOUNT.ACCOUNTCODE='" + EscapeSql(tcClientcode) + "' AND  TAG2='1' AND ACCOUNT.EDULEVEL in ('3','P') ";
                lcSqlQry = lcSqlQry + "UNION SELECT PRINCIPAL.CPFORENAME AS BROKERNAME,PRINCIPAL.ADDRESS1 as DEALDESC1,PRINCIPAL.ADDRESS2 as DEALDESC2,PRINCIPAL.STATE1 as STATE1,PRINCIPAL.EMAILADD AS EMAILADD,NULL AS EMAILADDA,PRINCIPAL.ACCOUNTCODE AS BROKERCODE ,PRINCIPAL.CHEQUEPAYTO as AREADESC FROM PRINCIPAL WHERE ACCOUNTCODE = '" + lodrillClass.gcFirmnumber + "'";
                lcSqlQry = lcSqlQry + "UNION SELECT PRINCIPAL.CPSURNAME AS BROKERNAME,PRINCIPAL.ADDRESS1 as DEALDESC1,PRINCIPAL.ADDRESS2 as DEALDESC2,PRINCIPAL.STATE1 as STATE1,PRINCIPAL.EMAILADD AS EMAILADD,NULL AS EMAILADDA,PRINCIPAL.ACCOUNTCODE AS BROKERCODE,PRINCIPAL.CHEQUEPAYTO as AREADESC  FROM PRINCIPAL WHERE ACCOUNTCODE = '" + lodrillClass.gcFirmnumber + "'";

                // Fill opens the connection if it is closed and returns it to its earlier state
                // afterwards.
                lodrillClass.moDataadapter = new OracleDataAdapter(lcSqlQry, lodrillClass.gcConn);
                lodrillClass.moDataadapter.Fill(ld);
                DataTable ldDetail = new DataTable();
                // These conditions join the WHERE of the last UNION branch only, and this second
                // result is not part of the return value.
                lcSqlQry = lcSqlQry + " AND FIRMNUMBER = '" + lodrillClass.gcFirmnumber + "'";
                lcSqlQry = lcSqlQry + " AND ACCOUNTCODE = '" + EscapeSql(tcClientcode) + "'";
                lodrillClass.moDataadapter = new OracleDataAdapter(lcSqlQry, lodrillClass.gcConn);
                int lnDetailrows = lodrillClass.moDataadapter.Fill(ldDetail);
                // The message field is overwritten with the row count, e.g. "Rows : 4".
                lodrillClass.gcErrormessage = "Rows : " + ld.Rows.Count;
                return ld;
            }
            catch (Exception ex)
            {

                // Pulls a line number from the stack trace by taking the text that starts six
                // characters after the first "Line ". For example, "...Line :42" gives 42. ln
                // stays 0 when the pattern is absent or sits at the very start.
                int ln = 0;
                if (Regex.IsMatch(ex.StackTrace, @"Line .*"))
                {
                    if (Regex.Match(ex.StackTrace, @"Line .*").Index > 0)
                    {
                        ln = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line ", 0) + 6));
                    }
                }
                lodrillClass.gcErrormessage = "Error is : " + ex.Message + Environment.NewLine + "Error Line Number .cs " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line" + ln;
                // The log entry includes the SQL text that was being run, for diagnosis.
                lodrillClass.WriteToErrorLog("DAL.dalAlbezoTrade.getClientdetailsype", ex.StackTrace, lodrillClass.gcErrormessage, lodrillClass.gcFirmnumber, "", lcSqlQry);

                // Only this method closes the connection on failure itself; the others rely on
                // DBConnection.Kill.
                if (lodrillClass.gcConn.State == ConnectionState.Open)
                {
                    lodrillClass.gcConn.Close();
                }

                // Failure is reported as a null table plus the message in gcErrormessage, so
                // callers must check for null.
                return null;
            }

        }
        /// <summary>
        /// tcClientfilter is an SQL predicate fragment placed right after "accountcode", e.g. "=
        /// 'C1'" or "in ('C1','C2')". It is reused by the delivery component.
        /// </summary>
        public DataTable getUltimateDelivery(int tnAngleselection, string tcFirmFilter
      , DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter
      , int tnLoginfirm, string _ProductFilter, int tnOnlymismatch)
        {
            DataTable lbDt = null;
            try
            {
                string SQL = string.Empty;

                SQL = "select distinct(branchcode) from account where accountcode " + tcClientfilter + " ";
                DataTable ldt = new DataTable();
                lodrillClass.moDataadapter = new OracleDataAdapter(SQL, lodrillClass.gcConn);
                int i = lodrillClass.moDataadapter.Fill(ldt);
                // Only the first branch code found is appended, so if the filter matches clients
                // in several branches, only one branch is kept.
                if (ldt.Rows.Count > 0)
                {
                    tcClientfilter = tcClientfilter + " and Account.branchcode='" + EscapeSql(Convert.ToString(ldt.Rows[0]["branchcode"])) + "'";
                }
                Shortage.Shortdelivery globalstmt = new Shortage.Shortdelivery();
                Ldcommon.ldclasslibrary Log = new Ldcommon.ldclasslibrary();
                // Product group 1 maps to 0, and every other value maps to 1.
                int tnConsumerdelivery = (tnProductgroup == 1 ? 0 : 1);
                lbDt = globalstmt.NetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, tnConsumerdelivery, tcClientfilter, tcScripfilter, lodrillClass, tnLoginfirm, _ProductFilter, Log, tnOnlymismatch);
                string lcErrormessage = lodrillClass.gcErrormessage;
                // The delivery component signals failure through gcErrormessage rather than by
                // throwing, so the message is checked before the table is returned.
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new System.Exception(lcErrormessage);
                else
                    return lbDt;

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally { DBConnection.Kill(lodrillClass); }
        }

        /// <summary>
        /// Looks up the client's branch in the same way as getUltimateDelivery. It then asks the
        /// global reports component for net outstanding positions, with or without charges.
        /// </summary>
        public DataTable getNetPosition(int tnAngleselection, string tcExchange, string tcBookType, string tcFirmFilter
     , string tcClientfilter, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, string tcProductfilter
     , int tnIncludeCharges)
        {
            DataTable lbDt = null;
            try
            {
                string SQL = string.Empty;

                SQL = "select distinct(branchcode) from account where accountcode " + tcClientfilter + " ";
                DataTable ldt = new DataTable();
                lodrillClass.moDataadapter = new OracleDataAdapter(SQL, lodrillClass.gcConn);
                int i = lodrillClass.moDataadapter.Fill(ldt);
                if (ldt.Rows.Count > 0)
                {
                    tcClientfilter = tcClientfilter + " and Account.branchcode='" + EscapeSql(Convert.ToString(ldt.Rows[0]["branchcode"])) + "'";
                }
                globalreports.globaldetails globalstmt = new globalreports.globaldetails();
                Ldcommon.ldclasslibrary Log = new Ldcommon.ldclasslibrary();

                int exchange_status = 0; int book_status = 0;
                // A blank exchange or book type sets its status flag to 1, and the flag is passed
                // next to the value itself.
                if (string.IsNullOrWhiteSpace(tcExchange))//tcExchange -> "" or null
                {
                    exchange_status = 1;
                }
                if (string.IsNullOrWhiteSpace(tcBookType))
                {
                    book_status = 1;
                }

                // Both calls take the same argument list; tnIncludeCharges only decides which
                // component method runs.
                if (tnIncludeCharges == 0)
                {
                    lbDt = globalstmt.globalnetoutstandingposition(exchange_status, tcExchange, book_status, tcBookType, 1, 9999999, tdStartdate, tdEnddate
                        , 0, tnAngleselection, 0, "COM", "", "", 0, "", "", false, tcClientfilter, 0, 0, tdMarketdate, tcFirmFilter, lodrillClass, tcProductfilter, "", Log, false);
                }
                else
                {
                    lbDt = globalstmt.globalnetoutstandingposition_incl(exchange_status, tcExchange, book_status, tcBookType, 1, 9999999, tdStartdate, tdEnddate
                       , 0, tnAngleselection, 0, "COM", "", "", 0, "", "", false, tcClientfilter, 0, 0, tdMarketdate, tcFirmFilter, lodrillClass, tcProductfilter, "", Log, false);
                }


                string lcErrormessage = lodrillClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new System.Exception(lcErrormessage);
                else
                    return lbDt;

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally { DBConnection.Kill(lodrillClass); }
        }

        /// <summary>
        /// Lists a client's undeleted contracts, with tags '1', between two dates inclusive for the
        /// user's firm. Product and exchange filters are optional, and rows are sorted by contract
        /// date.
        /// </summary>
        public DataTable getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string Product, string Exchange)
        {
            try
            {
                StringBuilder lcSQL = new StringBuilder();
                lcSQL.Append("select  contract.contdate as contdate,contract.contract as contract, ");
                // The three name parts are joined with no separator.
                lcSQL.Append("account.fname1 || account.fname2 || account.fname3 as Name, ");
                lcSQL.Append("account.address1 ");
                // Each missing address part adds a single space; each present one adds ", "
                // followed by the part.
                lcSQL.Append("||(CASE WHEN account.address2 is null THEN ' ' ELSE ', '|| account.address2 END) ");
                lcSQL.Append("||(CASE WHEN account.address3 is null THEN ' ' ELSE ', '|| account.address3 END) as Address, ");
                lcSQL.Append("account.Accountcode as Clientcode, contract.product as Product, ");
                lcSQL.Append("contract.multiplier as Multiplier, contract.df as rate, ");
                lcSQL.Append("contract.quantity as quantity, ");
                lcSQL.Append("contract.othterms as OtherTerms ");
                lcSQL.Append("from contract inner join account ");
                lcSQL.Append("on account.accountcode=contract.accountcode ");
                // Dates are written as dd/MMM/yyyy literals, so the comparison relies on Oracle
                // converting that text to a date.
                lcSQL.Append("where (contract.contdate>='" + StartDate.ToString("dd/MMM/yyyy") + "' and contract.contdate<='" + EndDate.ToString("dd/MMM/yyyy") + "') ");
                lcSQL.Append("and contract.firmnumber='" + lodrillClass.gcFirmnumber + "' ");
                lcSQL.Append("and contract.accountcode='" + EscapeSql(Clientcode) + "' ");
                lcSQL.Append("and contract.deleted='N' ");
                if (!string.IsNullOrEmpty(Product))
                {
                    // The product value filters the series column, not contract.product.
                    lcSQL.Append("and contract.series='" + EscapeSql(Product) + "' ");
                }
                if (!string.IsNullOrEmpty(Exchange))
                {
                    // A comma list becomes an IN list, e.g. "A,B" becomes 'A','B'. Only the whole
                    // string is trimmed, so "A, B" yields ' B' with its leading space.
                    string exchangefilter = "'" + Exchange.Trim().Replace("'", "''").Replace(",", "','") + "'";
                    lcSQL.Append("and contract.exchange IN (" + exchangefilter + ") ");
                }
                lcSQL.Append("and contract.tags='1' ");
                lcSQL.Append("order by contdate asc");
                DataTable lbDt = lodrillClass.Ld_Datatable(lcSQL.ToString());
                // The query text is written to the AlbeZo log file after it has run.
                DALHelper.FileWrite("AlbeZo", lcSQL.ToString());
                string lcErrormessage = lodrillClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new System.Exception(lcErrormessage);
                else
                    return lbDt;
            }
            finally { DBConnection.Kill(lodrillClass); }
        }
        /// <summary>
        /// Writes the stored bill file of each requested contract into tcFileLocation and returns
        /// the written paths separated by ';'.
        /// </summary>
        public string GetBill(List<Model.DigitalContract> _DigCont, string tcFileLocation)
        {
            OracleConnection objConnection = null;
            try
            {
                string lcConnstring = null;
                objConnection = new OracleConnection();
                // The database name defaults to "orcl" unless the IxnelioFilelocation setting is
                // non-blank.
                string gcDbname = "orcl";
                if (ConfigurationManager.AppSettings["IxnelioFilelocation"] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["IxnelioFilelocation"]))
                    gcDbname = ConfigurationManager.AppSettings["IxnelioFilelocation"];
                // There are three connection-string forms. When ConnectionStringlocation is set,
                // the data source is that setting plus "/" plus the database name. Otherwise, a
                // DataString longer than 10 characters is used whole, together with the user's
                // name and password. A shorter DataString has its first three characters dropped,
                // so "xyzHOST" becomes "HOST/orcl".
                if (ConfigurationManager.AppSettings["ConnectionStringlocation"] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ConnectionStringlocation"]))
                    lcConnstring = "DATA SOURCE=" + ConfigurationManager.AppSettings["ConnectionStringlocation"] + "/" + gcDbname;
                else
                {
                    if (lActiveUser.DataString.Length > 10)
                    {
                        lcConnstring = "DATA SOURCE=" + lActiveUser.DataString + ";USER ID=" + lActiveUser.UserName + ";PASSWORD=" + lActiveUser.Password + "";
                    }
                    else
                    {
                        lcConnstring = "DATA SOURCE=" + lActiveUser.DataString.Substring(3, lActiveUser.DataString.Length - 3) + "/" + gcDbname + "";
                    }

                }
                lcConnstring = lcConnstring + ";PERSIST SECURITY INFO=True;";
                objConnection = new OracleConnection(lcConnstring);
                objConnection.Open();
                 string lcSQL = string.Empty;
                 // The outer client filter uses the first list item, so _DigCont must hold at
                 // least one entry.
                 lcSQL = lcSQL + "SELECT CONTDATE, CLIENTCODE, EXCHANGE, CONTRACT, PRODUCT, FILE_NAME, BILLFILE FROM KMDS.CONTRACT WHERE FIRMNUMBER = '" + lActiveUser.FirmNumber + "' AND CLIENTCODE = '"+ EscapeSql(_DigCont[0].Clientcode) + "'";
                lcSQL = lcSQL + " AND ( ";
               foreach(Model.DigitalContract item in _DigCont)
                {
                    // Both branches produce the same clause text; only the order of the format
                    // arguments differs.
                    if (item.Exchange.Trim() == "NSE" && item.BookType == "B")
                    {
                        lcSQL = lcSQL + string.Format("  (CLIENTCODE = '{0}' AND CONTDATE = '{1}' AND exchange = '{2}' and contract='{3}' and PRODUCT ='{4}') OR ", EscapeSql(item.Clientcode.Trim()), item.ContDate.ToString("dd/MMM/yyyy"), EscapeSql(item.Exchange.Trim()), EscapeSql(Convert.ToString(item.Contract)), EscapeSql(Convert.ToString(item.Product)));
                    }
                    else
                    {
                        lcSQL = lcSQL + string.Format("  (CLIENTCODE = '{1}' AND CONTDATE = '{0}' AND exchange = '{2}' and contract='{3}' and PRODUCT ='{4}') OR ", item.ContDate.ToString("dd/MMM/yyyy"), EscapeSql(item.Clientcode.Trim()), EscapeSql(item.Exchange.Trim()), EscapeSql(Convert.ToString(item.Contract)), EscapeSql(Convert.ToString(item.Product)));
                    }

                 }
                 // Removes the trailing "OR " left by the loop and closes the group opened by "
                 // AND ( ".
                 lcSQL = lcSQL.Substring(0, lcSQL.Length - 3) + " ) ";
                // Write in Logfile
                XmlFileWriter.FileWrite("AlbeZo_GetBill", lcSQL + System.Environment.NewLine);
                //Write in Logfile
                moDataadapter = new OracleDataAdapter(lcSQL, objConnection);
                DataTable _dtBill = new DataTable();
                 DALHelper.FileWrite("AlbeZo_GetBill", lcSQL);
                 moDataadapter.Fill(_dtBill);
                 // An empty result is treated as an error rather than as an empty return value.
                 if (_dtBill.Rows.Count < 1)
                 {
                     throw new System.Exception("No Contract Found between the dates..!");
                 }
                 String s_RetVal = string.Empty;
                 byte[] Arrimage;
                 foreach (DataRow item in _dtBill.Rows)
                 {
                     // FileMode.Create overwrites any existing file of the same name in the target
                     // folder.
                     FileStream f = new FileStream(tcFileLocation + @"\" + item["FILE_NAME"], FileMode.Create, FileAccess.ReadWrite);
                     Arrimage = (byte[])item["BILLFILE"];
                     f.Write(Arrimage, 0, Arrimage.Length);
                     f.Close();
                     f = null;
                     // Each path is followed by ';', e.g. two bills give "dir\a.pdf;dir\b.pdf;"
                     // before the trim below.
                     s_RetVal = s_RetVal + tcFileLocation + @"\" + item["FILE_NAME"] + ";";
                 }
                if (!string.IsNullOrWhiteSpace(s_RetVal))
                    s_RetVal = s_RetVal.Substring(0, s_RetVal.Length - 1);
                return s_RetVal;
            }
            finally
            {
                // Closes the last connection assigned, whether the method returned or threw.
                objConnection.Close();
                objConnection = null;
            }
        }

    }
}
