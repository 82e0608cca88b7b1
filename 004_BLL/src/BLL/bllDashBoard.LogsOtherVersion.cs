/*
 * Each public method here turns a Search into a query with setParamForGetData, runs it through
 * executeDataTable with that parameter object's SQL and paging info, and projects every row of the
 * returned DataTable into a list of model objects. The result list is created empty before the
 * query runs, so a null table or any exception caught and handed to writeErrorLog gives the caller
 * an empty list rather than an error. getDailyHits adds one extra setParam call before the SQL is
 * generated. getNBFCControlSheet also builds one summary object from the first row and attaches it
 * to the first list item.
 */
using DAL;
using Microsoft.CSharp.RuntimeBinder;
using Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text;
using System.Web;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        #region "Dash Board"
        /// <summary>
        /// Reads client SMS report log rows into generic modGridDataSource slots, so the meaning of
        /// each CSTRING_n, NDOUBLE_n or NINT_n slot is set only by the column mapped to it below.
        /// </summary>
        public List<modGridDataSource> getClientSmsReportLogs(Search obj)
        {
            // Starts empty so that a null table or a caught exception still returns a usable list.
            // The projection below is assigned only after ToList finishes, so a failure partway
            // through mapping never leaves a partly filled list.
            List<modGridDataSource> objRtn = new List<modGridDataSource>();
            try
            {
                DataTable dtRtn = null;
                // The same objParam supplies both the SQL text and pagingInfo on the next call, so
                // the page settings always match the query built from this Search.
                modCONNECTParam objParam = setParamForGetData(obj);
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                // A null table skips mapping and the method returns the empty list created above.
                if (dtRtn != null)
                {
                    // One modGridDataSource is made for each DataRow, in the table's row order.
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new modGridDataSource()
                              {
                                  // Values are read by column name through BLLConverter. The last
                                  // slot, NULL_DOUBLE_0, is not a plain column copy: getNetBalance
                                  // receives NNETBALANCE, NCLOSINGBALANCE, and a third string made
                                  // by joining the CDRCR, CSLIP_NO and NAMOUNT values read as
                                  // strings. For example, if those reads return "D", "17" and
                                  // "250", the third argument is "D17250".
                                  CSTRING_0 = BLLConverter.GetString(dr, "CVENDORCODE")
                                  , CSTRING_1 = BLLConverter.GetString(dr, "CPARTYCODE")
                                  , CSTRING_2 = BLLConverter.GetString(dr, "CSECNAME")
                                  , CSTRING_3 = BLLConverter.GetString(dr, "CASSETCLASS")
                                  , CSTRING_4 = BLLConverter.GetString(dr, "CACCTYPE")
                                  , CSTRING_34 = BLLConverter.GetString(dr, "CASSETCLASS")
                                  , CSTRING_5 = BLLConverter.GetString(dr, "CREFNO")
                                  , CSTRING_6 = BLLConverter.GetString(dr, "CACNAME")
                                  , CSTRING_7 = BLLConverter.GetString(dr, "CACTYPE")
                                  , CSTRING_8 = BLLConverter.GetString(dr, "CDPID")
                                  , CSTRING_9 = BLLConverter.GetString(dr, "CDPTYPE")
                                  , CSTRING_10 = BLLConverter.GetString(dr, "CDPNAME")
                                  , CSTRING_11 = BLLConverter.GetString(dr, "CBENEFICIARYID")
                                  , CSTRING_12 = BLLConverter.GetString(dr, "CENTRYUSER")
                                  , CSTRING_13 = BLLConverter.GetString(dr, "CACCOUNTCODE")
                                  , CSTRING_14 = BLLConverter.GetString(dr, "CREGION")
                                  , CSTRING_15 = BLLConverter.GetString(dr, "CAREA")
                                  , CSTRING_16 = BLLConverter.GetString(dr, "CEXCHANGE")
                                  , CSTRING_17 = BLLConverter.GetString(dr, "CSALTYPE")
                                  , CSTRING_18 = BLLConverter.GetString(dr, "CTITLE")

                                  , NDOUBLE_0 = BLLConverter.GetDouble(dr, "NNETAVAILABLE")
                                  , CSTRING_19 = BLLConverter.GetString(dr, "CCURRENCY")
                                  , CSTRING_20 = BLLConverter.GetString(dr, "CMESSAGETYPE")
                                  , CSTRING_21 = BLLConverter.GetString(dr, "CSESSIONKEY")
                                  , CSTRING_22 = BLLConverter.GetString(dr, "CLOGINID")
                                  , CSTRING_23 = BLLConverter.GetString(dr, "CSETTFREQ")
                                  , CSTRING_24 = BLLConverter.GetString(dr, "CTRADETYPE")
                                  , CSTRING_33 = BLLConverter.GetString(dr, "CCLIENTCODE")
                                  , NINT_0 = BLLConverter.GetInt32(dr, "NBALANCE")
                                  , DDATE_0 = BLLConverter.GetDateTime(dr, "DENTRYDATE")

                                  , CSTRING_26 = BLLConverter.GetString(dr, "CUPLOADFILENAME")
                                  , CSTRING_27 = BLLConverter.GetString(dr, "CISIN")
                                  , NDOUBLE_1 = BLLConverter.GetDouble(dr, "NCLOSINGBALANCE")
                                  , NDOUBLE_2 = BLLConverter.GetDouble(dr, "NNETBALANCE")
                                  , NINT_2 = BLLConverter.GetInt32(dr, "NCLEAR_BALANCE")
                                  , CSTRING_25 = BLLConverter.GetString(dr, "CCMBPCODE")
                                  , CSTRING_29 = BLLConverter.GetString(dr, "CCLEARINGCORP")
                                  , CSTRING_30 = BLLConverter.GetString(dr, "CENTDONE")
                                  , NINT_3 = BLLConverter.GetInt32(dr, "NBATCHNO")
                                  , NINT_4 = BLLConverter.GetInt32(dr, "NLINENO")
                                  , NINT_5 = BLLConverter.GetInt32(dr, "NDONESEQ")
                                  , NINT_6 = BLLConverter.GetInt32(dr, "NBUYRATE")
                                  , NINT_7 = BLLConverter.GetInt32(dr, "NSALERATE")
                                  , CSTRING_31 = BLLConverter.GetString(dr, "CCOM")
                                  , CSTRING_32 = BLLConverter.GetString(dr, "CROUGHFILE")
                                  , NINT_8 = BLLConverter.GetInt32(dr, "NSTKQTY")

                                  , NULL_DOUBLE_0 = getNetBalance(BLLConverter.GetDouble(dr, "NNETBALANCE"), BLLConverter.GetDouble(dr, "NCLOSINGBALANCE")
                                                                , BLLConverter.GetString(dr, "CDRCR") + BLLConverter.GetString(dr, "CSLIP_NO") + BLLConverter.GetString(dr, "NAMOUNT"))
                              }).ToList();
                }
            }
            catch (Exception ex)
            {

                // The exception is logged and not rethrown, so callers cannot tell a failed query
                // from one that matched no rows.
                writeErrorLog(ex);
            }
            return objRtn;
        }
        /// <summary>
        /// Builds the NBFC control sheet grid from every row and attaches a numeric summary, taken
        /// from the first row only, to the first grid item.
        /// </summary>
        public List<modGridDataSource> getNBFCControlSheet(Search obj)
        {
            List<modGridDataSource> objRtn = new List<modGridDataSource>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Paging from objParam applies to this one query. The summary built below is drawn
                // from the same page of rows, so its first row is the first row of that page.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new modGridDataSource()
                              {
                                  // Here the base-class helpers getString, getDouble and getInt32
                                  // are used instead of BLLConverter. The same five columns
                                  // (investor name, constitution, account type, UCC, curtailment
                                  // reason) fill several slot groups: 0 to 4, 34 with 5 to 8, 11
                                  // to 15 and 18 to 22. The count columns NAPPCOUNT through
                                  // NCLIUNAPPCOUNT go into string slots 25 to 30, so consumers get
                                  // them as text.
                                  CSTRING_0 = getString(dr, "CINVESTORNAME")
                                         , CSTRING_1 = getString(dr, "CCONSTITUTION")
                                         , CSTRING_2 = getString(dr, "CACCTYPE")
                                         , CSTRING_3 = getString(dr, "CUCC")
                                         , CSTRING_4 = getString(dr, "CCREDITCURTAILMENTREASON")
                                         , CSTRING_34 = getString(dr, "CINVESTORNAME")
                                         , CSTRING_5 = getString(dr, "CCONSTITUTION")
                                         , CSTRING_6 = getString(dr, "CACCTYPE")
                                         , CSTRING_7 = getString(dr, "CUCC")
                                         , CSTRING_8 = getString(dr, "CCREDITCURTAILMENTREASON")
                                         , CSTRING_9 = getString(dr, "CTRADETYPENAME")
                                         , CSTRING_10 = getString(dr, "CAPPSTATUSDESC")
                                         , CSTRING_11 = getString(dr, "CINVESTORNAME")
                                         , CSTRING_12 = getString(dr, "CCONSTITUTION")
                                         , CSTRING_13 = getString(dr, "CACCTYPE")
                                         , CSTRING_14 = getString(dr, "CUCC")
                                         , CSTRING_15 = getString(dr, "CCREDITCURTAILMENTREASON")
                                         , CSTRING_16 = getString(dr, "CTRADETYPENAME")
                                         , CSTRING_17 = getString(dr, "CAPPSTATUSDESC")
                                         , CSTRING_18 = getString(dr, "CINVESTORNAME")
                                         , CSTRING_19 = getString(dr, "CCONSTITUTION")
                                         , CSTRING_20 = getString(dr, "CACCTYPE")
                                         , CSTRING_21 = getString(dr, "CUCC")
                                         , CSTRING_22 = getString(dr, "CCREDITCURTAILMENTREASON")
                                         , CSTRING_23 = getString(dr, "CTRADETYPENAME")
                                         , CSTRING_24 = getString(dr, "CAPPSTATUSDESC")
                                         , NDOUBLE_0 = getDouble(dr, "NCASHMARGIN")
                                         , NDOUBLE_1 = getDouble(dr, "NINTEREST")
                                         , NDOUBLE_2 = getDouble(dr, "NLOANUTILISED")
                                         , CSTRING_25 = getString(dr, "NAPPCOUNT")
                                         , CSTRING_26 = getString(dr, "NNBFCAPPCOUNT")
                                         , CSTRING_27 = getString(dr, "NCLIAPPCOUNT")
                                         , CSTRING_28 = getString(dr, "NUNAPPCOUNT")
                                         , CSTRING_29 = getString(dr, "NNBFCUNAPPCOUNT")
                                         , CSTRING_30 = getString(dr, "NCLIUNAPPCOUNT")
                                         , NINT_0 = getInt32(dr, "NLIMITAPPLIED")
                                         , NINT_1 = getInt32(dr, "NLIMITGIVEN")
                                         , NINT_2 = getInt32(dr, "NLIMITREJECTED")
                                         , CSPDCRREASON = getString(dr, "CSPDCRREASON")
                                     }).ToList();

                    // This is a second query over the same rows. FirstOrDefault stops after the
                    // first row, so only that row's columns are read. dr[name] throws
                    // ArgumentException if a column is absent. Because objRtn was already assigned
                    // above, such a throw still returns the filled grid list, just without the
                    // summary. An empty table gives null.
                    var rtnNBFCControlSheetSC = (from DataRow dr in dtRtn.Rows
                                                 select new ModNBFCControlSheetSC()
                                                 {
                                                     // bllBase.Double reads each value from the raw
                                                     // DataRow indexer, unlike the named-column helpers
                                                     // used for the grid list above.
                                                     NSECLEDBAL = bllBase.Double(dr["NSECLEDBAL"]),
                                                     NCASHMARGIN = bllBase.Double(dr["NCASHMARGIN"]),
                                                     NTOTALLIMIT = bllBase.Double(dr["NTOTALLIMIT"]),
                                                     NINTEREST = bllBase.Double(dr["NINTEREST"]),
                                                     NLOANUTILISED = bllBase.Double(dr["NLOANUTILISED"]),
                                                     NSECAPPBENSTK = bllBase.Double(dr["NSECAPPBENSTK"]),
                                                     NSECUNAPPBENSTK = bllBase.Double(dr["NSECUNAPPBENSTK"]),
                                                     NAPPROVEDCOLLAT = bllBase.Double(dr["NAPPROVEDCOLLAT"]),
                                                     NUNAPPROVEDCOLLAT = bllBase.Double(dr["NUNAPPROVEDCOLLAT"]),
                                                     NNBFCSECAPPBENSTK = bllBase.Double(dr["NNBFCSECAPPBENSTK"]),
                                                     NNBFCSECUNAPPBENSTK = bllBase.Double(dr["NNBFCSECUNAPPBENSTK"]),
                                                     NNBFCAPPROVEDCOLLAT = bllBase.Double(dr["NNBFCAPPROVEDCOLLAT"]),
                                                     NNBFCUNAPPROVEDCOLLAT = bllBase.Double(dr["NNBFCUNAPPROVEDCOLLAT"]),
                                                     NCLIAPPPOASTOCK = bllBase.Double(dr["NCLIAPPPOASTOCK"]),
                                                     NCLIUNAPPPOASTK = bllBase.Double(dr["NCLIUNAPPPOASTK"]),
                                                     NNETLOANOS = bllBase.Double(dr["NNETLOANOS"]),
                                                     NTOTALAPPSTK = bllBase.Double(dr["NTOTALAPPSTK"]),
                                                     NTOTALUNAPPSTK = bllBase.Double(dr["NTOTALUNAPPSTK"]),
                                                     NTOTALSTK = bllBase.Double(dr["NTOTALSTK"]),
                                                     NAPPEXPOSURE = bllBase.Double(dr["NAPPEXPOSURE"]),
                                                     NTOTALEXPOSURE = bllBase.Double(dr["NTOTALEXPOSURE"])
                                                 }).FirstOrDefault();
                    // Both checks are needed. With no rows the list is empty and the summary is
                    // null. Skipping this check would call FirstOrDefault on an empty list and
                    // dereference null.
                    if (objRtn.Count > 0 && rtnNBFCControlSheetSC != null)
                    {
                        // The summary lives only on the first element's NULL_ITEM. Every other
                        // element keeps NULL_ITEM unset, so consumers must read the totals from
                        // index 0.
                        objRtn.FirstOrDefault().NULL_ITEM = rtnNBFCControlSheetSC;
                    }
                }

            }
            catch (Exception ex)
            {

                // Same handling as the other methods: the error is logged and whatever objRtn
                // holds at this point is returned.
                writeErrorLog(ex);
            }

            return objRtn;
        }
        /// <summary>
        /// Maps mailer log rows into modMiscEmailLog records. Each record carries the report,
        /// sender, file, category, and the To, Cc and Bcc addresses.
        /// </summary>
        public List<modMiscEmailLog> getMailerLogs(Search obj)
        {
            // Returned empty when the table is null or the query throws.
            List<modMiscEmailLog> objRtn = new List<modMiscEmailLog>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Runs the query built from the Search, with paging taken from the same parameter
                // object.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new modMiscEmailLog()
                              {
                                  // The mailer date and the transaction date are separate columns,
                                  // read into dMailerDate and dTransactionDate.
                                  dMailerDate = BLLConverter.GetDateTime(dr, "DMAILERDATE"),
                                  cClientCode = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                  cReportCode = BLLConverter.GetString(dr, "CREPORTCODE"),
                                  cReportName = BLLConverter.GetString(dr, "CREPORTNAME"),
                                  cSender = BLLConverter.GetString(dr, "CSENDER"),
                                  dTransactionDate = BLLConverter.GetDateTime(dr, "DTRANSACTIONDATE"),
                                  cFileName = BLLConverter.GetString(dr, "CFILENAME"),
                                  cCategory = BLLConverter.GetString(dr, "CCATEGORY"),
                                  cEmail = BLLConverter.GetString(dr, "CEMAIL"),
                                  cEmailCc = BLLConverter.GetString(dr, "CEMAILCC"),
                                  cEmailBcc = BLLConverter.GetString(dr, "CEMAILBCC")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the empty or fully mapped list is
                // returned.
                writeErrorLog(ex);
            }
            return objRtn;
        }
        /// <summary>
        /// Maps SMS log rows into modMiscSMSLog records covering the date, mobile number, status,
        /// message text, report name, message type and sending user.
        /// </summary>
        public List<modMiscSMSLog> getSMSLogs(Search obj)
        {
            // Stays empty if the table is null or an exception occurs before the ToList
            // assignment.
            List<modMiscSMSLog> objRtn = new List<modMiscSMSLog>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // The SQL text and paging both come from objParam, as in the other methods.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new modMiscSMSLog()
                              {
                                  // NMESSAGETYPE is read as an Int32 into nMessageType. Every
                                  // other column here is a string or a date.
                                  dSmsDate = BLLConverter.GetDateTime(dr, "DSMSDATE")
                                  , cMobileNo = BLLConverter.GetString(dr, "CMOBILENO")
                                  , cSmsStatus = BLLConverter.GetString(dr, "CSMSSTATUS")
                                  , cMessageDesc = BLLConverter.GetString(dr, "CMESSAGEDESC")
                                  , cReportName = BLLConverter.GetString(dr, "CREPORTNAME")
                                  , nMessageType = BLLConverter.GetInt32(dr, "NMESSAGETYPE")
                                  , cSendByUser = BLLConverter.GetString(dr, "CSENDBYUSER")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {

                // Logged and swallowed, so an empty list can mean either no rows or a failure.
                writeErrorLog(ex);
            }

            return objRtn;
        }

        /// <summary>
        /// Lists daily menu-hit rows. This is the only method in the file that changes the
        /// parameter object between setParamForGetData and building the SQL.
        /// </summary>
        public List<modDailyHitView> getDailyHits(Search obj)
        {
            List<modDailyHitView> objRtn = new List<modDailyHitView>();
            // dtRtn is declared outside the try here, but it is used only inside it, so this
            // behaves the same as the other methods.
            DataTable dtRtn = null;
            try
            {
                modCONNECTParam objParam = setParamForGetData(obj);
                // The view name VIW_DAILY_AUTH_MENU_HITS is passed with the number as it stands.
                // This must come before getSqlStringSelect on the next call, which is where the
                // SQL text is generated from objParam.
                objParam.setParam(1768, "VIW_DAILY_AUTH_MENU_HITS");

                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                // A null table returns the empty list unchanged.
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new modDailyHitView()
                              {
                                  // DLDDATETIME is turned into formatted text rather than kept as
                                  // a date. Convert.ToDateTime throws InvalidCastException on a
                                  // DBNull value, and the catch below then returns an empty list
                                  // for the whole call. The format uses a 12-hour clock with an
                                  // AM/PM designator, so 14:05:09 becomes 02:05:09 PM. The
                                  // designator and the date and time separators follow the current
                                  // culture.
                                  CFIRMNUMBER = bllBase.String(dr["CFIRMNUMBER"], true),
                                  COPERATOR = bllBase.String(dr["COPERATOR"], true),
                                  CMENUNAME = bllBase.String(dr["CMENUNAME"], true),
                                  DLDDATETIME = bllBase.String(Convert.ToDateTime(dr["DLDDATETIME"]).ToString("dd/MM/yyyy hh:mm:ss tt"), true),
                                  CACCESSEDFROM = bllBase.String(dr["CACCESSEDFROM"], true),
                                  CLOGINCOMPUTER = bllBase.String(dr["CLOGINCOMPUTER"], true),
                                  CBRANCHSTATUS = bllBase.String(dr["CBRANCHSTATUS"], true),

                              }).ToList();
                }

            }
            catch (Exception ex)
            {

                // Logged only, with nothing rethrown. A single bad DLDDATETIME value empties the
                // whole result.
                writeErrorLog(ex);
            }

            // Holds one modDailyHitView per row, or nothing if mapping failed.
            return objRtn;
        }
        #endregion

        #region "3.0 Development Dashboard"
        /// <summary>
        /// Reads vendor MTM rows into MISCDetails, filling the client code, description, NAMOUNT
        /// and NDEMAMOUNT. Other MISCDetails members keep their defaults.
        /// </summary>
        public List<MISCDetails> getFinVendorMTM(Search obj)
        {
            // Empty on a null table or a caught exception.
            List<MISCDetails> objRtn = new List<MISCDetails>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Query and paging come from the parameter object built from the Search.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new MISCDetails()
                              {
                                  // The four columns read here are the only ones this method takes
                                  // from each row.
                                  cClientCode = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                  cDescription = BLLConverter.GetString(dr, "CDESCRIPTION"),
                                  NAMOUNT = BLLConverter.GetDouble(dr, "NAMOUNT"),
                                  NDEMAMOUNT = BLLConverter.GetDouble(dr, "NDEMAMOUNT")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, and the list returned is empty.
                writeErrorLog(ex);
            }
            return objRtn;
        }
        /// <summary>
        /// Reads vendor commission rows, filling only NAMOUNT and cDescription on each MISCDetails.
        /// </summary>
        public List<MISCDetails> getFinVendorCommDetails(Search obj)
        {
            // Empty on a null table or a caught exception.
            List<MISCDetails> objRtn = new List<MISCDetails>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Runs the Search-built query with its own paging.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new MISCDetails()
                              {
                                  // Any other columns the query returns are ignored.
                                  NAMOUNT = BLLConverter.GetDouble(dr, "NAMOUNT"),
                                  cDescription = BLLConverter.GetString(dr, "CDESCRIPTION")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed.
                writeErrorLog(ex);
            }
            return objRtn;
        }
        /// <summary>
        /// Reads vendor margin rows per client and product, with unrealised and till-date amounts
        /// plus the last receipt and payment dates.
        /// </summary>
        public List<MISCDetails> getFinVendorMarginDetails(Search obj)
        {
            // Empty on a null table or a caught exception.
            List<MISCDetails> objRtn = new List<MISCDetails>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Runs the Search-built query with its own paging.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new MISCDetails()
                              {
                                  // NPRODUCTCODE is read as an Int32. The two date columns are
                                  // read with BLLConverter.GetDateTime.
                                  cClientCode = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                  nProductCode = BLLConverter.GetInt32(dr, "NPRODUCTCODE"),
                                  cExchange = BLLConverter.GetString(dr, "CEXCHANGE"),
                                  cProductDesc = BLLConverter.GetString(dr, "CPRODUCTDESC"),
                                  nUnRealizedAmt = BLLConverter.GetDouble(dr, "NUNREALIZEDAMT"),
                                  nTillFinamt = BLLConverter.GetDouble(dr, "NTILLFINAMT"),
                                  dLastRectpDate = BLLConverter.GetDateTime(dr, "DLASTRECTPDATE"),
                                  dLastPayDate = BLLConverter.GetDateTime(dr, "DLASTPAYDATE")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed.
                writeErrorLog(ex);
            }
            return objRtn;
        }
        /// <summary>
        /// Reads vendor demand rows, filling the client code, settlement date, NAMOUNT, NDEMAMOUNT
        /// and batch number.
        /// </summary>
        public List<MISCDetails> getFinVendorDemDetails(Search obj)
        {
            // Empty on a null table or a caught exception.
            List<MISCDetails> objRtn = new List<MISCDetails>();
            try
            {
                DataTable dtRtn = null;
                modCONNECTParam objParam = setParamForGetData(obj);
                // Runs the Search-built query with its own paging.
                dtRtn = executeDataTable(objParam.getSqlStringSelect(), objParam
                                                        , objParam.pagingInfo);
                if (dtRtn != null)
                {
                    objRtn = (from DataRow dr in dtRtn.Rows
                              select new MISCDetails()
                              {
                                  // NAMOUNT and NDEMAMOUNT go into the same members that
                                  // getFinVendorMTM fills, so both lists can be read with the same
                                  // field names.
                                  cClientCode = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                  DFINSETTLEDATE = BLLConverter.GetDateTime(dr, "DFINSETTLEDATE"),
                                  NAMOUNT = BLLConverter.GetDouble(dr, "NAMOUNT"),
                                  NDEMAMOUNT = BLLConverter.GetDouble(dr, "NDEMAMOUNT"),
                                  nBatchnumber = BLLConverter.GetInt32(dr, "NBATCHNUMBER")
                              }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, and the caller receives an empty list.
                writeErrorLog(ex);
            }
            // One MISCDetails per returned row, in table order.
            return objRtn;
        }
        #endregion

    }
}
