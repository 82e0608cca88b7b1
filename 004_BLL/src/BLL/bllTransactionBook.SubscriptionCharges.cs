/*
 * Returns a compressed, zipped result for one of many transaction-book report options, chosen by
 * an option text. It fetches rows through the transaction-book and library data layers and
 * converts them into model lists. The option text may carry extra comma-separated values that pick
 * a filter or feed the upload lookups. A numeric mode and two web-config flags choose the query
 * type code. Upload options return at once; other options become either a status list or pledge
 * balance records, and three options wrap those records with a second list into a chunked
 * container keyed by a new view id. For Subscription and Charges the main table is fetched while a
 * fee view is refreshed in parallel, and a background task sorts balance records into three
 * display buckets by error status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Linq;
using System.Threading.Tasks;
using System.Web.UI.WebControls;
using DAL;
using Model;

namespace BLL
{
    public partial class bllTransactionBook: BllDisposable
    {
        /// <summary>
        /// Works in three stages: resolve the option and its type code, fetch a DataTable, then
        /// convert and compress it. tdStartdate, tdEnddate, tdMarketdate, tdVardate and tnAddmethod
        /// reach only the POA Bal Change History query. tdTransactiondate feeds most other queries,
        /// and tcSelection matters only for Subscription and Charges. tnOnlyError is a mode number
        /// whose meaning depends on the option, for example 202 with POA balance by Owner or 41
        /// with Subscription and Charges. Any exception leaves through the outer catch after
        /// CleanBase has run.
        /// </summary>
        public clsZipFile Subscriptionchargesstatus(DateTime tdTransactiondate, DateTime tdStartdate, DateTime tdEnddate
            , DateTime tdMarketdate
            , string tcOptiontyp, int tnOnlyError, int tnAddmethod, string tcSelection, DateTime tdVardate)
        {
            #region inner declaration
            // These are local copies of the inputs. myoptiontype and myonlyerror are overwritten
            // later, by the option split and by the mode mapping, while tcOptiontyp and
            // tnOnlyError keep the caller's values.
            var mytransactiontime = tdTransactiondate;
            var myonlyerror = tnOnlyError;
            var myoptiontype = tcOptiontyp;
            var myaddmethod = tnAddmethod;

            // dtbl holds the fetched rows for every branch except Subscription and Charges, whose
            // rows arrive in dtblMain from a worker task. Both start null, so an option that
            // matches no branch leaves dtbl null.
            DataTable dtbl = null;
            DataTable dtblMain = null;
            #endregion

            try
            {
                // Sets the class-level transactionBookDal for the current user. Most branches
                // below fetch through it; the Subscription and Charges worker creates its own
                // dalTransactionBook instead.
                transactionBookDal = new dalTransactionBook(CurrUserObj);
                // The first comma-separated part names the option. For example "POA Bal Change
                // History,2" gives the option "POA Bal Change History" and OnlyError 2, while
                // "Subscription and Charges" with no comma leaves the option text unchanged and
                // OnlyError at 0.
                string[] tctarr = myoptiontype.Split(new string[] { "," }, StringSplitOptions.None);
                int OnlyError = 0;//Default
                // Only a string with at least two parts is rewritten. Parts after the second stay
                // in tctarr, and the upload branches read them by index.
                if (tctarr != null && tctarr.Count() >= 2)
                {
                    myoptiontype = tctarr[0];
                    // If the second part is not a whole number, TryParse sets OnlyError to 0,
                    // which is the default mode.
                    int.TryParse(tctarr[1], out OnlyError);
                }

                // The two balance options share one DAL call and differ only in the type code they
                // pass to it.
                if ((myoptiontype.Equals("Pledger rePledger balance") || myoptiontype.Equals("POA balance by Owner")))
                {
                    // Each balance option writes its own OptionHistory entry, and that entry is
                    // written before the data is fetched.
                    if (myoptiontype.Equals("Pledger rePledger balance"))
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("TransactionBook", "View Pledgee/rePledgee Balance History", 2885, "FetchData", "", "", 0, true, 1);//tRANSACTION BOOK
                    if (myoptiontype.Equals("POA balance by Owner"))
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("TransactionBook", "View POA balance by Owner", 2899, "FetchData", "", "", 0, true, 1);//tRANSACTION BOOK

                    // The base code is 1 for Pledger rePledger balance and 2 for POA balance by
                    // Owner. POA balance by Owner with mode 202 sends 202 instead.
                    int type = (myoptiontype.Equals("POA balance by Owner") ? 2 : 1);
                    if (myoptiontype.Equals("POA balance by Owner") && myonlyerror == 202)
                        type = 202; //for dormant account list
                    // With mode 1, the two web-config flags pick the type. SpcbpdoFoirErrInquiry
                    // alone at "True" gives 203, SpcbpdoFoirErrTstflg alone gives 204, and both
                    // give 205 because the third test runs last and overwrites. The test is an
                    // exact, case-sensitive string match, so "true" counts as unset and the type
                    // stays 1.
                    if (myonlyerror == 1 && myoptiontype.Equals("Pledger rePledger balance"))//For Test Flag Purpose Only
                    {
                        if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) == "True")
                            type = 203;
                        if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) == "True")
                            type = 204;
                        if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) == "True" && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg"))
                            && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) == "True")
                            type = 205;
                    }

                    // Mode 4 is checked outside the flag block and never overlaps mode 1, so
                    // Pledger rePledger balance with mode 4 always sends 206.
                    if (myonlyerror == 4 && myoptiontype.Equals("Pledger rePledger balance"))
                        type = 206;

                    // The balance query receives only the type code and the transaction date; the
                    // range dates are not passed.
                    dtbl = transactionBookDal.getpledgerepledgebalance(type, mytransactiontime);
                }
                else
                {
                    // This uses Contains rather than Equals, so any first part that includes these
                    // words matches. The later parts are read by position. "Uploaded Ax Own
                    // Trans,A,B" passes A and B with an empty reference, and
                    // "OwnTransGroupBy,A,B,R" also passes R. Fewer parts than that makes the index
                    // read throw IndexOutOfRangeException.
                    if (myoptiontype.Contains("Uploaded Ax Own Trans") || myoptiontype.Contains("OwnTransGroupBy"))
                    {
                        var userenteredprvsrefno = myoptiontype.Contains("OwnTransGroupBy") ? tctarr[3] : "";
                        dtbl = transactionBookDal.OurTransaction(1, mytransactiontime, tctarr[1], tctarr[2], userenteredprvsrefno);
                        // Returns straight away with a LedZoom list and skips the shared
                        // conversion and container steps at the end of the method. The finally
                        // block still calls CleanBase.
                        return Compressor.Execute(ConvertToLedZoomList(dtbl), true, false);
                    }
                    // Same pattern as the own-transaction branch with one more positional part.
                    // The deposit lookup needs three values after the option, and DpTransGroupBy
                    // needs a fourth for the reference, so "DpTransGroupBy,A,B,C,R" passes A, B, C
                    // and R.
                    if (myoptiontype.Contains("Uploaded Ax Deposit Trans") || myoptiontype.Contains("DpTransGroupBy"))
                    {
                        var userenteredprvsrefno = myoptiontype.Contains("DpTransGroupBy") ? tctarr[4] : "";
                        dtbl = transactionBookDal.DpTransaction(1, mytransactiontime, tctarr[1], tctarr[2], tctarr[3], userenteredprvsrefno);
                        return Compressor.Execute(ConvertToLedZoomList(dtbl), true, false);
                    }

                    // This option reads OnlyError from the option text, not tnOnlyError. "POA Bal
                    // Change History,2" gives type 2; any other value, or no second part, gives
                    // type 1.
                    if (myoptiontype.Equals("POA Bal Change History"))
                    {
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("TransactionBook", "View POA Bal Change History", 2898, "FetchData", "", "", 0, true, 1);//tRANSACTION BOOK
                        int type = OnlyError == 2 ? 2 : 1; //2 means only error
                        // This is the only query that uses the start, end, market and var dates
                        // and the add method; the transaction date is not passed to it.
                        dtbl = transactionBookDal.getPledgerepledgevalue(type, tdStartdate, tdEnddate, tdMarketdate, myaddmethod, tdVardate);
                        // The table is written only when WriteXmlFlag is on. Every such write uses
                        // the same fixed file name, unlike the view-id names used further down.
                        if (bllBase.WriteXmlFlag())
                            XmlFileWriter.DataTableToXml(dtbl, @"SubscriptionAndCharges.xml", true);
                    }
                    else if (myoptiontype.Equals("POA Reconcilation History"))
                    {
                        // The mode is forced to 99 for this query, whatever the caller sent.
                        myonlyerror = 99;
                        dtbl = transactionBookDal.getPledgePOAReconcilation(1, mytransactiontime, myonlyerror);
                    }
                    else if (myoptiontype.Equals("Subscription and Charges"))
                    {
                        #region Fetch Main table

                        // The fetch block writes the history entry, works out the type code from
                        // the mode, flags and selection, and then runs two tasks in parallel.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("TransactionBook", "View General & Maintenance Charges", 2886, "FetchData", "", "", 0, true, 1);/*TRANSACTION BOOK*/
                        int type = 1;
                        // Modes 2, 3, 4, 41 and 5 let the web-config flags set 203, 204 or 205,
                        // tested in the same order as in the balance branch; any other mode keeps
                        // type 1. Modes 4 and 41 then override the flag result and clear the mode,
                        // and modes 3 and 2 become 1 and 0. For example, mode 41 with both flags
                        // "True" reaches 205 and then ends at type 3 with mode 0, while mode 5
                        // keeps the flag result and stays 5.
                        if (myonlyerror == 2 || myonlyerror == 3 || myonlyerror == 4 || myonlyerror == 41 || myonlyerror == 5)
                        {
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) == "True")
                                type = 203;
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) == "True")
                                type = 204;
                            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrInquiry")) == "True" && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg"))
                                && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "SpcbpdoFoirErrTstflg")) == "True")
                                type = 205;
                            //Charges Error Only
                            if (myonlyerror == 4)
                            {
                                type = 206;
                                myonlyerror = 0;
                            }
                            //Charges only show subscription charges 
                            if (myonlyerror == 41)
                            {
                                // Mode 41 is the only route to type 3, and 3 is the only value the
                                // Selection step below turns into 30.
                                type = 3;
                                myonlyerror = 0;
                            }
                            //This is mapping based on Date Select based on User
                            if (myonlyerror == 3)//Error Only
                                myonlyerror = 1;
                            if (myonlyerror == 2)//Date Select
                                myonlyerror = 0;

                        }

                        // A Selection request replaces the type: 3 becomes 30, and every other
                        // value, flag codes included, becomes 2. For example, mode 41 with
                        // Selection goes 3 then 30, and mode 4 with Selection goes 206 then 2.
                        if (tcSelection == "Selection")
                        {
                            if (type == 3)
                                type = 30;
                            else
                                type = 2;
                        }

                        // Both tasks start at once, and the integer after each lambda is its state
                        // argument. The main-table fetch assigns the captured dtblMain from a
                        // worker thread, and the WaitAll below makes that value ready before it is
                        // read.
                        var t = new List<Task>
                        {
                            Task.Factory.StartNew(action =>
                                {
                                    try
                                    {
                                        // The main query takes only the transaction date and goes
                                        // through a fresh dalTransactionBook, not the shared
                                        // field.
                                        dtblMain = new dalTransactionBook(CurrUserObj).Subscriptionchargesstatus(
                                            mytransactiontime
                                        );
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure is logged to the event viewer and the error
                                        // table and then rethrown. The task faults, and WaitAll
                                        // reports the fault.
                                        ex.WriteErrorInEventViewer();
                                        new bllError().errorstring(ex);//inserting error data into Error Table
                                        throw ex;
                                    }
                                }, 0),
                            Task.Factory.StartNew(action =>
                                {
                                    try
                                    {
                                        // Runs the sp_ShowFees refresh alongside the fetch. Its
                                        // errors are logged here and not rethrown, so the report
                                        // can still come back when the refresh fails.
                                        new bllBackgroundProcess(CurrUserObj).FcMView("sp_ShowFees");
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.WriteErrorInEventViewer();
                                        bllBase.WriteLog("FcMViewError", "Project : " + CurrUserObj.CompanyName + ", Sp : sp_ShowFees, Erorr : " + ex.ToString() + DateTime.Now.ToString(), "TransactionBook", true, true); ;
                                    }
                                }
                                , 1),
                        };
                        // WaitAll blocks until both tasks have finished, even when one faults, and
                        // reports any fault as a single AggregateException.
                        try { Task.WaitAll(t.ToArray()); }
                        catch (AggregateException ae)
                        {
                            string allmsg = string.Empty;
                            // Each inner message and stack trace is appended. The refresh task
                            // handles its own exceptions, so these entries normally come from the
                            // main fetch.
                            foreach (var e in ae.InnerExceptions)
                                allmsg += (e.Message + "\n" + e.StackTrace);
                            bllBase.WriteLog("ProcessError", "Erorr : " + allmsg + DateTime.Now.ToString(), "TransactionBook", true, true); ;
                            // The faults are rethrown as a plain Exception carrying the joined
                            // text, so callers see Exception rather than the original type.
                            throw new Exception(allmsg);
                        }
                        #endregion
                    }
                    else if (myoptiontype.Equals("Subscription charges and status"))
                        dtbl = transactionBookDal.Subscriptionchargesstatus(mytransactiontime);

                    else if (myoptiontype.Equals("Exchange collateral"))
                        dtbl = transactionBookDal.ExchangeCollateral(mytransactiontime);

                    else if (myoptiontype.Contains("Real Clients"))
                    {
                        // The filter word is whatever follows the last '~'. "Real Clients~Error"
                        // becomes the view query with "errorstatus = -1" plus the firm condition.
                        // Any other word, or no '~' at all, adds no status filter, so every status
                        // for the firm comes back.
                        var _todo = myoptiontype.Split(new char[] { '~' }).Last();
                        // Starting with "(1 = 1" lets every later condition begin with " and". The
                        // closing bracket is added together with the firm condition.
                        var final = "view_GetRealClients where (1 = 1";

                        if (_todo.Equals("Intact"))
                            final += " and errorstatus = 0";
                        else if (_todo.Equals("Error"))
                            final += " and errorstatus = -1";
                        else if (_todo.Equals("Needs"))
                            final += " and errorstatus = -2";

                        // Within this option, rows are always limited to the current user's firm
                        // through repledid.
                        final += " and repledid = " + CurrUserObj.FirmNumber + ")";

                        // The query text goes to LD_DataTable. Here the history entry is written
                        // after the fetch, not before it as in the options above.
                        dtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(final, true);
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("RealClient", "ViewData", 2621, "FetchData", "", "", 0, true, 1);//Real Client
                    }
                    else if (myoptiontype.Contains("Repledgor Titles"))
                    {
                        var final = string.Empty;
                        // The query is built piece by piece. It reads titles from view_rtitles,
                        // joins the customer's full name in as RePledName, and orders the rows by
                        // repledcustid. The left outer join keeps titles whose repledcustid has no
                        // customer row, and RePledName is null for them.
                        final += "Select a.titleid,a.[repledcustid], eacharrtitleshortname ,isindemat , marketdate ,[qty],[marginsecurity] ,[secuitydone] ,[stkorcash] ,[margedoneas] , timestamp [DataBy],b.RePledName ";
                        final += "From";
                        final += "(";
                        final += "Select titleid ,[repledcustid]  ,[qty],[marginsecurity] ,[secuitydone] ,[stkorcash] ,[margedoneas] ,timestamp  ";
                        final += ",marketdate ,eacharrtitleshortname ,isindemat From ";
                        final += "view_rtitles";
                        final += ")";
                        final += " a left outer join ";
                        final += "(";
                        final += "Select repledcustid,customerfullname [RePledName] from [view_customers]";
                        final += ")";
                        final += " b on a.repledcustid = b.repledcustid ORDER BY a.repledcustid";

                        dtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(final, true);
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("RepledgorTitles", "ViewData", 2651, "FetchData", "", "", 0, true, 1);
                    }
                    else if (myoptiontype.Contains("Repledgor POA Bal"))
                    {
                        var final = string.Empty;
                        // Reads POA rows from view_rPOA. Unlike Repledgor Titles, this query has
                        // no ORDER BY, so the database decides the row order.
                        final += "Select a.repledcustid ,repledcustname ,bal ,bankcust ,dbankaccnumReg ,marketdate ,expired ,blocked ,date1 ,date2";
                        final += ",cbackstng ,invStng ,intransit ,unlockverification  ,unlockQty ,depository ,dpid ,clid ,taxstatus";
                        final += " From [view_rPOA] as a";
                        final += " inner join";
                        // The customer names are limited to the current firm. Because of the inner
                        // join, only POA rows of the current firm's customers appear.
                        final += "(Select repledcustid,customerfullname [RePledName] from [view_customers] where repledid = " + CurrUserObj.FirmNumber + ")";
                        final += " as b on a.repledcustid = b.repledcustid";

                        dtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(final, true);
                        // This entry uses the same RepledgorTitles page name as the titles option
                        // and differs only in its number.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("RepledgorTitles", "ViewData", 2652, "FetchData", "", "", 0, true, 1);
                    }

                }

                // Every option not named here is converted to a ModSubCharStatus list and returned
                // compressed. That includes an option that matched no branch above and left dtbl
                // null. The five named options go on to the pledge balance path.
                if (!(myoptiontype.Equals("Pledger rePledger balance") || myoptiontype.Equals("POA balance by Owner")
                    || myoptiontype.Equals("Subscription and Charges") || myoptiontype.Equals("POA Reconcilation History")
                    || myoptiontype.Equals("POA Bal Change History")))
                {
                    List<ModSubCharStatus> list = ToSubCharStatusList(dtbl);
                    return Compressor.Execute(list, true, false);
                }

                // For "Subscription and Charges", dtbl is not assigned in this method, and that
                // branch's data comes from dtblMain below; an empty table stands in for it.
                List<ModPledgeReplLdgebalanceSC> dostransferrecords = ToPledgeReplBalanceList(dtbl ?? new DataTable());
                // Stays empty except for Subscription and Charges, which fills it from dtblMain.
                // For the other two container options it still goes into the container as the
                // second entry.
                List<ModPledgeReplLdgebalanceSC> transferrecords = new List<ModPledgeReplLdgebalanceSC>();

                // A new GUID on each call names the XML files below and is passed to the final
                // Execute, so each call's files get their own names.
                string viewid = Guid.NewGuid().ToString();

                if (myoptiontype.Equals("Subscription and Charges"))
                {
                    // This XML write does not check WriteXmlFlag, so it runs on every Subscription
                    // and Charges call.
                    XmlFileWriter.DataTableToXml(dtblMain, @"GetrerecordMain" + viewid, true);
                    transferrecords = ToPledgeReplBalanceList(dtblMain);
                }

                // Only these three options build the two-part container. POA balance by Owner and
                // POA Bal Change History go to the plain return at the end.
                if (myoptiontype.Equals("Subscription and Charges") || myoptiontype.Equals("Pledger rePledger balance")
                    || myoptiontype.Equals("POA Reconcilation History"))
                {
                    // The default list has 11 headings. The Pledger option swaps in 25 headings
                    // from a pipe-separated string, and the last one keeps its trailing space. The
                    // heading count sets how many rows each mismatched record adds in the loop
                    // below.
                    string[] headings = new string[] { "Reference number", "Pre. Reference number", "Account Code", "Transaction Type"
                        , "Direction", "Quantity", "Transacted", "Booking Time","Booking QTY", "Present QTY","Operative Qty"};

                    if (myoptiontype.Equals("Pledger rePledger balance"))
                    {
                        string cstr = "Reference number|Pre. Reference number|Account Code|Transaction Type|Direction|Quantity|Total Script|Amount|Transacted|Booking Time|Booking QTY|Present QTY|Operative Qty|ExecutionTime|Pledger Account No|Account No|Last POA Qty|POA Account|POA POA Qty|Right|Top Up QTY|Final POA QTY|Remarks|Validate|Firm ";
                        headings = cstr.Split(new char[] { '|' });
                    }

                    // The bucket lists exist only inside this task, and its only output is the
                    // optional XML write at its end. The method goes on to serialize the records
                    // without waiting for the task.
                    List<Task> zt = new List<Task>();
                    zt.Add(Task.Factory.StartNew(action =>
                    {
                        List<ModZoomMarTrans>[] tasks = new List<ModZoomMarTrans>[] {
                        new List<ModZoomMarTrans>(), //0 == POA and Relation
                        new List<ModZoomMarTrans>(), //1 == Excesis
                        new List<ModZoomMarTrans>() //2 == Insufficient
                        };

                        //Process one
                        for (int rst = 0; rst < dostransferrecords.Count; rst++)
                        {
                            var transferRecord = dostransferrecords[rst];

                            // The tests run in order, and the first match wins. Status 1 to 5, 7
                            // to 12, or 206 and above goes to bucket 1 whatever Tails is, so 8 to
                            // 11 and 306 and above never reach the later tests. Status 13 to 15
                            // without Tails goes to bucket 2. Status 0, 41 to 45, or 106 to 205
                            // without Tails goes to bucket 0 through MarTransTovm. Any Tails
                            // record not caught by the first test adds three placeholder rows. For
                            // example, status 6 or 20 without Tails matches nothing and adds no
                            // row.
                            if (((transferRecord.Errorstatus >= 1 && transferRecord.Errorstatus <= 5) || (transferRecord.Errorstatus >= 7 && transferRecord.Errorstatus <= 12)) ||
                                transferRecord.Errorstatus >= 206//OR it is a fixed collateral then no error
                                ) // In case of discrepency excess or less
                            {
                                // Adds one placeholder row per excess record. The row carries the
                                // market date, a label holding the account code and the NSE
                                // account count, and zero or empty values everywhere else.
                                tasks[1].Add(new ModZoomMarTrans()
                                {
                                    Aselectioninfo = transferRecord.Marketdate.ToShortDateString()
                                ,
                                    Trantype = "No. Of Acc Via NSE in " + transferRecord.Reporationacccode + "  ( " + transferRecord.No_of_acc_via_nse + " ) "
                                ,
                                    Actualbookingqty = transferRecord.No_of_acc_via_nse
                                ,
                                    Tocloseqty = 0,
                                    Booktime = 0,
                                    Transtype = 0,
                                    Tra_fromacccode = 0
                                ,
                                    Tra_toacccode = 0,
                                    Tra_trantype = 0,
                                    Tra_transno = 0,
                                    Dpid = 0
                                ,
                                    Taxstatus = 0
                                ,
                                    Tfirmid = 0,
                                    Tdpid = 0,
                                    Tclid = 0,
                                    Tdpslno = 0,
                                    Eisin = 0,
                                    Transnumb = 0
                                ,
                                    Dptranstype = 0,
                                    Cotraccnfrmtn = ""
                                ,
                                    Cancel = 0
                                ,
                                    J = 1,
                                    Repid = 0,
                                    Projfirmid = 0,
                                    Unlockverification = "",
                                    MethodofSubmission = "",
                                    Islocked = 0,
                                    PoaQty = 0,
                                    Poatype = ""
                                ,
                                    Aqty = 0
                                ,
                                    ALink = ""
                                ,
                                    Aval = 0
                                ,
                                    Aerrstatus = 0
                                ,
                                    BdrRemarks = ""
                                ,
                                    Aremarks = "",
                                    Taddress = "",
                                    Eaddress = "",
                                    POAchangedate = "",
                                    Transref = 0,
                                    SellerDescription = "",
                                    BuyerDescription = "",
                                    Collateralsecurityqty = 0,
                                    Stockcertificateno = "",
                                    Fromdate = "",
                                    Todate = "",
                                    Type = "",
                                    Quantity = 0,
                                    Clientname = "",
                                    Transactionid = ""
                                ,
                                    Tot_amt = 0,
                                    Tot_scrip = 0,
                                    Transactioncapmode = 0
                                ,
                                    Transactioncode = "",
                                    CtrltypeDesc = "",
                                    Groups = "",
                                    Groupsdesc = "",
                                    Groupqty = 0
                                ,
                                    Assettypedesc = "",
                                    Error_Status = 0,
                                    Dptrans_type = "",
                                    Non_pay_status = 0
                                ,
                                    Typeheader = "",
                                    Targetfirmid = 0,
                                    Targetcpname = "",
                                    Targetdisplayname = ""
                                ,
                                    ScripName = "",
                                    Rectify = "",
                                    CtrlNo = "",
                                    CtrlType = "",
                                    PoaQtyValue = 0,
                                    PoaSellerDescription = "",
                                    PoaBuyerDescription = "",
                                    PoaErrorStatus = 0,
                                    AcType = "",
                                    JobPlanningId = 0
                                ,
                                    ChargeScheduleId = 0,
                                    Rowcount = 0
                            });
                            }
                            else if (((transferRecord.Errorstatus >= 13 && transferRecord.Errorstatus <= 15) || transferRecord.Errorstatus >= 306) && !transferRecord.Tails) // In case of pledgee rePledgee balance non matching
                            {
                                // A mismatch record adds four placeholder rows and then one row
                                // per heading. That gives 29 rows per record with 25 headings and
                                // 15 rows with 11.
                                for (int r = 1; r <= 4; r++)
                                    tasks[2].Add(new ModZoomMarTrans()
                                    {
                                        Aselectioninfo = transferRecord.Marketdate.ToShortDateString()
                                    ,
                                        Trantype = "No. Of Acc Via NSE in " + transferRecord.Reporationacccode + "  ( " + transferRecord.No_of_acc_via_nse + " ) "
                                    ,
                                        Actualbookingqty = transferRecord.No_of_acc_via_nse
                                    ,
                                        Tocloseqty = 0,
                                        Booktime = 0,
                                        Transtype = 0,
                                        Tra_fromacccode = 0
                                    ,
                                        Tra_toacccode = 0,
                                        Tra_trantype = 0,
                                        Tra_transno = 0,
                                        Dpid = 0
                                    ,
                                        Taxstatus = 0
                                    ,
                                        Tfirmid = 0,
                                        Tdpid = 0,
                                        Tclid = 0,
                                        Tdpslno = 0,
                                        Eisin = 0,
                                        Transnumb = 0
                                    ,
                                        Dptranstype = 0,
                                        Cotraccnfrmtn = ""
                                    ,
                                        Cancel = 0
                                    ,
                                        J = 1,
                                        Repid = 0,
                                        Projfirmid = 0,
                                        Unlockverification = "",
                                        MethodofSubmission = "",
                                        Islocked = 0,
                                        PoaQty = 0,
                                        Poatype = ""
                                    ,
                                        Aqty = 0
                                    ,
                                        ALink = ""
                                    ,
                                        Aval = 0
                                    ,
                                        Aerrstatus = 0
                                    ,
                                        BdrRemarks = ""
                                    ,
                                        Aremarks = "",
                                        Taddress = "",
                                        Eaddress = "",
                                        POAchangedate = "",
                                        Transref = 0,
                                        SellerDescription = "",
                                        BuyerDescription = "",
                                        Collateralsecurityqty = 0,
                                        Stockcertificateno = "",
                                        Fromdate = "",
                                        Todate = "",
                                        Type = "",
                                        Quantity = 0,
                                        Clientname = "",
                                        Transactionid = ""
                                    ,
                                        Tot_amt = 0,
                                        Tot_scrip = 0,
                                        Transactioncapmode = 0
                                    ,
                                        Transactioncode = "",
                                        CtrltypeDesc = "",
                                        Groups = "",
                                        Groupsdesc = "",
                                        Groupqty = 0
                                    ,
                                        Assettypedesc = "",
                                        Error_Status = 0,
                                        Dptrans_type = "",
                                        Non_pay_status = 0
                                    ,
                                        Typeheader = "",
                                        Targetfirmid = 0,
                                        Targetcpname = "",
                                        Targetdisplayname = ""
                                    ,
                                        ScripName = "",
                                        Rectify = "",
                                        CtrlNo = "",
                                        CtrlType = "",
                                        PoaQtyValue = 0,
                                        PoaSellerDescription = "",
                                        PoaBuyerDescription = "",
                                        PoaErrorStatus = 0,
                                        AcType = "",
                                        JobPlanningId = 0
                                    ,
                                        ChargeScheduleId = 0,
                                        Rowcount = 0
                                });

                                // Both balance strings are pipe-separated. Ledgerbalance supplies
                                // each heading's value, and Reporatedledbalance supplies the
                                // compared value, a firm id, a firm name and a client id in its
                                // first four parts. Ledgerbalance needs at least 9 parts with 25
                                // headings (6 with 11), and Reporatedledbalance needs at least 4;
                                // fewer parts, or a null string, throws inside the task.
                                var el1arr = transferRecord.Ledgerbalance.Split(new char[] { '|' });
                                var el2arr = transferRecord.Reporatedledbalance.Split(new char[] { '|' });

                                // Each heading row starts as a placeholder. It is then filled in
                                // through the last entry of the list, which is the row just added.
                                for (var c = 0; c < headings.Count(); c++)
                                {
                                    // indx is reset to 0 for every heading, so even headings
                                    // always read el1arr[0]; only the odd-heading cases move it.
                                    var indx = 0;
                                    tasks[2].Add(new ModZoomMarTrans()
                                    {
                                        Aselectioninfo = transferRecord.Marketdate.ToShortDateString()
                                    ,
                                        Trantype = "No. Of Acc Via NSE in " + transferRecord.Reporationacccode + "  ( " + transferRecord.No_of_acc_via_nse + " ) "
                                    ,
                                        Actualbookingqty = transferRecord.No_of_acc_via_nse
                                    ,
                                        Tocloseqty = 0,
                                        Booktime = 0,
                                        Transtype = 0,
                                        Tra_fromacccode = 0
                                    ,
                                        Tra_toacccode = 0,
                                        Tra_trantype = 0,
                                        Tra_transno = 0,
                                        Dpid = 0
                                    ,
                                        Taxstatus = 0
                                    ,
                                        Tfirmid = 0,
                                        Tdpid = 0,
                                        Tclid = 0,
                                        Tdpslno = 0,
                                        Eisin = 0,
                                        Transnumb = 0
                                    ,
                                        Dptranstype = 0,
                                        Cotraccnfrmtn = ""
                                    ,
                                        Cancel = 0
                                    ,
                                        J = 1,
                                        Repid = 0,
                                        Projfirmid = 0,
                                        Unlockverification = "",
                                        MethodofSubmission = "",
                                        Islocked = 0,
                                        PoaQty = 0,
                                        Poatype = ""
                                    ,
                                        Aqty = 0
                                    ,
                                        ALink = ""
                                    ,
                                        Aval = 0
                                    ,
                                        Aerrstatus = 0
                                    ,
                                        BdrRemarks = ""
                                    ,
                                        Aremarks = "",
                                        Taddress = "",
                                        Eaddress = "",
                                        POAchangedate = "",
                                        Transref = 0,
                                        SellerDescription = "",
                                        BuyerDescription = "",
                                        Collateralsecurityqty = 0,
                                        Stockcertificateno = "",
                                        Fromdate = "",
                                        Todate = "",
                                        Type = "",
                                        Quantity = 0,
                                        Clientname = "",
                                        Transactionid = "",
                                        Tot_amt = 0,
                                        Tot_scrip = 0,
                                        Transactioncapmode = 0,
                                        Transactioncode = "",
                                        CtrltypeDesc = "",
                                        Groups = "",
                                        Groupsdesc = "",
                                        Groupqty = 0,
                                        Assettypedesc = "",
                                        Error_Status = 0,
                                        Dptrans_type = "",
                                        Non_pay_status = 0,
                                        Typeheader = "",
                                        Targetfirmid = 0,
                                        Targetcpname = "",
                                        Targetdisplayname = "",
                                        ScripName = "",
                                        Rectify = "",
                                        CtrlNo = "",
                                        CtrlType = "",
                                        PoaQtyValue = 0,
                                        PoaSellerDescription = "",
                                        PoaBuyerDescription = "",
                                        PoaErrorStatus = 0,
                                        AcType = "",
                                        JobPlanningId = 0,
                                        ChargeScheduleId = 0,
                                        Rowcount = 0
                                    });

                                    // Even headings carry the full comparison. Odd headings 1 to
                                    // 15 read el1arr[(c + 1) / 2], so c = 7 reads el1arr[4] and c
                                    // = 15 reads el1arr[8]. Odd headings above 15 keep only the
                                    // placeholder values.
                                    if (c % 2 == 0)
                                    {
                                        tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                        tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                        tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                        tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        tasks[2][tasks[2].Count - 1].Eligibleqty = el2arr[0];
                                        // Status 204 marks a match and 207 a difference. For
                                        // example, with Ledgerbalance "100|..." and
                                        // Reporatedledbalance "100|7|F|C1", the row gets 204, firm
                                        // id 7, firm name "F" and client "C1".
                                        tasks[2][tasks[2].Count - 1].Postran_status = (el1arr[indx] == el2arr[0] ? 204 : 207);//already using this no becuase in show method all useing it.
                                        // Convert.ToInt64 throws FormatException when the second
                                        // part is empty or not a whole number, and that fails this
                                        // record's processing.
                                        tasks[2][tasks[2].Count - 1].Cifirmid = Convert.ToInt64(el2arr[1]);
                                        tasks[2][tasks[2].Count - 1].Cifirmname = el2arr[2];
                                        tasks[2][tasks[2].Count - 1].Ciclid = el2arr[3];
                                        tasks[2][tasks[2].Count - 1].Disputecode = "Check_This_Row_bcz_It_Contains_Ledger_Mismatch";
                                        tasks[2][tasks[2].Count - 1].MethodofSubmission = "Check please";

                                        // TxnId takes the first of the comma-separated ids, so
                                        // "T1,T2" gives "T1". When Txnids is null, the field keeps
                                        // its default.
                                        if (transferRecord.Txnids != null)
                                            tasks[2][tasks[2].Count - 1].TxnId = transferRecord.Txnids.Split(new char[] { ',' }).First();
                                    }
                                    else
                                    {
                                        if (c == 1)
                                        {
                                            indx = 1; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 3)
                                        {
                                            indx = 2; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 5)
                                        {
                                            indx = 3; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 7)
                                        {
                                            indx = 4; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 9)
                                        {
                                            indx = 5; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 11)
                                        {
                                            indx = 6; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                            // For heading 11 the same value also goes into
                                            // Mismatchqty. Heading 11 exists only in the
                                            // 25-heading list, where it is "Present QTY".
                                            tasks[2][tasks[2].Count - 1].Mismatchqty = el1arr[indx];
                                        }
                                        else if (c == 13)
                                        {
                                            indx = 7; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 15)
                                        {
                                            indx = 8; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                        else if (c == 16)
                                        {
                                            indx = 9; tasks[2][tasks[2].Count - 1].Instruction_no = headings[c];
                                            tasks[2][tasks[2].Count - 1].Executiontime = transferRecord.Marketdate.ToShortDateString();
                                            tasks[2][tasks[2].Count - 1].Targetqty = transferRecord.Reporationacccode;
                                            tasks[2][tasks[2].Count - 1].Actqty = el1arr[indx];
                                        }
                                    }

                                    // Headings 14 and 15 also set PoaQty to 1, with JobPlanningId
                                    // 1 on heading 14 and 0 on heading 15. These indexes exist
                                    // only in the 25-heading list.
                                    if (c == 14 || c == 15)
                                    {
                                        tasks[2][tasks[2].Count - 1].PoaQty = 1;//temp for Present Qty
                                        tasks[2][tasks[2].Count - 1].JobPlanningId = (c == 14 ? 1 : 0);
                                    }
                                }
                            }
                            else if (((transferRecord.Errorstatus == 0 || transferRecord.Errorstatus == 8 || transferRecord.Errorstatus == 9 || transferRecord.Errorstatus == 10 || transferRecord.Errorstatus == 11 || (transferRecord.Errorstatus >= 41 && transferRecord.Errorstatus <= 45)) ||
                                    transferRecord.Errorstatus >= 106)
                                    && !transferRecord.Tails)
                                tasks[0].AddRange(new List<ModPledgeReplLdgebalanceSC> { transferRecord }.MarTransTovm());
                            else if (transferRecord.Tails)
                            {
                                // A tail record adds placeholder rows to bucket 0 instead of a
                                // converted record.
                                for (var r = 1; r <= 3; r++) //At start 1 at last 3(1 '----------', 1 'Count:-', 1 '----------')
                                    tasks[0].Add(new ModZoomMarTrans()
                                    {
                                        Aselectioninfo = transferRecord.Marketdate.ToShortDateString()
                                    ,
                                        Trantype = "No. Of Acc Via NSE in " + transferRecord.Reporationacccode + "  ( " + transferRecord.No_of_acc_via_nse + " ) "
                                    ,
                                        Actualbookingqty = transferRecord.No_of_acc_via_nse
                                    ,
                                        Tocloseqty = 0,
                                        Booktime = 0,
                                        Transtype = 0,
                                        Tra_fromacccode = 0
                                    ,
                                        Tra_toacccode = 0,
                                        Tra_trantype = 0,
                                        Tra_transno = 0,
                                        Dpid = 0
                                    ,
                                        Taxstatus = 0
                                    ,
                                        Tfirmid = 0,
                                        Tdpid = 0,
                                        Tclid = 0,
                                        Tdpslno = 0,
                                        Eisin = 0,
                                        Transnumb = 0
                                    ,
                                        Dptranstype = 0,
                                        Cotraccnfrmtn = ""
                                    ,
                                        Cancel = 0
                                    ,
                                        J = 1,
                                        Repid = 0,
                                        Projfirmid = 0,
                                        Unlockverification = "",
                                        MethodofSubmission = "",
                                        Islocked = 0,
                                        PoaQty = 0,
                                        Poatype = ""
                                    ,
                                        Aqty = 0
                                    ,
                                        ALink = ""
                                    ,
                                        Aval = 0
                                    ,
                                        Aerrstatus = 0
                                    ,
                                        BdrRemarks = ""
                                    ,
                                        Aremarks = "",
                                        Taddress = "",
                                        Eaddress = "",
                                        POAchangedate = "",
                                        Transref = 0,
                                        SellerDescription = "",
                                        BuyerDescription = "",
                                        Collateralsecurityqty = 0,
                                        Stockcertificateno = "",
                                        Fromdate = "",
                                        Todate = "",
                                        Type = "",
                                        Quantity = 0,
                                        Clientname = "",
                                        Transactionid = ""
                                    ,
                                        Tot_amt = 0,
                                        Tot_scrip = 0,
                                        Transactioncapmode = 0
                                    ,
                                        Transactioncode = "",
                                        CtrltypeDesc = "",
                                        Groups = "",
                                        Groupsdesc = "",
                                        Groupqty = 0
                                    ,
                                        Assettypedesc = "",
                                        Error_Status = 0,
                                        Dptrans_type = "",
                                        Non_pay_status = 0
                                    ,
                                        Typeheader = "",
                                        Targetfirmid = 0,
                                        Targetcpname = "",
                                        Targetdisplayname = ""
                                    ,
                                        ScripName = "",
                                        Rectify = "",
                                        CtrlNo = "",
                                        CtrlType = "",
                                        PoaQtyValue = 0,
                                        PoaSellerDescription = "",
                                        PoaBuyerDescription = "",
                                        PoaErrorStatus = 0,
                                        AcType = "",
                                        JobPlanningId = 0
                                    ,
                                        ChargeScheduleId = 0,
                                        Rowcount = 0
                                });
                            }
                        }

                        // Only bucket 0 is written out. It is converted with MarTransTovm and
                        // saved under a file name that carries this call's view id.
                        if (bllBase.WriteXmlFlag())
                            XmlFileWriter.DataTableToXml(tasks[0].MarTransTovm(), @"BDirectoryScanDetails" + viewid, true);

                    }, 0));

                    // The whole dostransferrecords list, with every error status, is chunked with
                    // a page size of 50000 and serialized under the name transferrecords. serstr
                    // is passed by ref, so SerializeLargeData may change it.
                    var pagingcount = 50000; var serstr = Compressor.SplitIntoChunks(dostransferrecords, pagingcount);
                    var zipcol = Compressor.SerializeLargeData(ref serstr, "transferrecords", true);

                    // The container holds two entries in a fixed order: first the compressed
                    // chunked records, then transferrecords. Their position is the only thing that
                    // tells them apart, and viewid goes out with the result.
                    var lc = new List<ListContainer>();
                    lc.Add(new ListContainer { ListItem = Compressor.ExeByte(zipcol) });
                    lc.Add(new ListContainer { ListItem = Compressor.ExeByte(transferrecords) });
                    return Compressor.Execute(lc, true, true, viewid);
                }
                else
                {
                    // POA balance by Owner and POA Bal Change History return their records as a
                    // plain compressed list, with no chunking, no second list and no view id.
                    return Compressor.Execute(dostransferrecords, true, false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch, including the joined exception from the parallel
                // fetch, are rethrown here. The finally block calls CleanBase on this path just as
                // on every return.
                throw ex;
            }
            finally { CleanBase(); }
        }
    }

}
