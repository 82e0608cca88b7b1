/*
 * Loads exchange obligation data into DataTables and collects them into DataSets keyed by
 * exchange, operation and segment. getExchObligationData walks the exchange lists in step and
 * picks a loader for each entry from its segment flag and operation code. The loaders are
 * Futuresobligation or the Obligation.Exchangeobligation methods. Each load reports failure
 * through ldcommon.gcErrormessage, which is turned into an exception, and the connection held by
 * ldcommon is released in a finally block. ParasRegister separately rewrites an SQL-style filter
 * string for one of four column layouts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Linq;
using System.CodeDom;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Web.UI;

namespace DAL
{
    public partial class dalBrokerageTally : DalDispose
    {
        #region "Fields"
        private Database Gcmd;
        #endregion
        #region "Constructor"


        #region Vallan Tally

        /// <summary>
        /// Uppercases the whole filter first, so pcSplitfilter must be given in upper case to
        /// match, and quoted values end up uppercased too. Example: "p.cltcode='c1'" with split "P"
        /// and item "MAIN1" becomes "MAIN1.CLTCODE='C1'", then "MAIN1.MAINCODE='C1'". An item name
        /// other than MAIN1 to MAIN4 gets only the prefix swap.
        /// </summary>
        private string ParasRegister(string tcProcessFilter, string pcSplitfilter, string pcFilteritemname)
        {
            string lcMainSubBrokerSubFilter = "";
            lcMainSubBrokerSubFilter = tcProcessFilter.ToUpper().Replace(pcSplitfilter, pcFilteritemname);
            // Each MAINn branch maps the same three logical columns (client, scrip, branch) to
            // that layout's own column names; the matching is case-sensitive on the uppercased
            // text.
            if (pcFilteritemname == "MAIN1")
            {
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".CLTCODE", ".MAINCODE");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".SCRIPCODE", ".SETT_TYPE");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".PARABRANCHCODE", ".BRANCH_CD");
            }
            else if (pcFilteritemname == "MAIN2")
            {
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".CLTCODE", ".MAINCODE");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".SCRIPCODE", ".SXN");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".PARABRANCHCODE", ".BRANCHCODE");
            }
            else if (pcFilteritemname == "MAIN3")
            {
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".CLTCODE", ".SUBBROKER");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".SCRIPCODE", ".SXN");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".PARABRANCHCODE", ".BRANCHCODE");
            }
            else if (pcFilteritemname == "MAIN4")
            {
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".CLTCODE", ".SUBBROKER");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".SCRIPCODE", ".SXN");
                lcMainSubBrokerSubFilter = lcMainSubBrokerSubFilter.ToUpper().Replace(".PARABRANCHCODE", ".BRANCHCD");
            }
            return lcMainSubBrokerSubFilter;
        }


        #endregion



        #endregion
        #region Futures Obligation

        /// <summary>
        /// Passes tnAngleSelection straight through to the loader, which is how
        /// getExchObligationData asks for its first or second result set.
        /// </summary>
        public DataTable Futuresobligation(string lcExch, DateTime tdStartDate, DateTime tdEndDate, string lcExchOperation, int tnAngleSelection)
        {
            try
            {
                Obligation.Exchangeobligation Exchangeobligation = new Obligation.Exchangeobligation();
                DataTable Futuresobligation = new DataTable();
                Futuresobligation = Exchangeobligation.Futuresobligation(lcExch, tdStartDate, tdEndDate, ldcommon, lcExchOperation, tnAngleSelection);
                // The loader signals failure by setting this message rather than throwing, so it
                // must be checked before the table is trusted.
                string errMessage = ldcommon.gcErrormessage;
                if ((ErrorHelper.HasError(errMessage))) { throw new Exception(errMessage); }
                return Futuresobligation;
            }
            finally { DAL.DBConnection.Kill(ldcommon); }
        }

        /// <summary>
        /// The lists are read by position, so loSegmentPermitted, loExchangeOperation and any given
        /// WapOperation need at least as many items as loExchange. An empty loExchange returns an
        /// empty DataSet and an empty ResultdataSet_2.
        /// </summary>
        public DataSet getExchObligationData(List<string> loExchange, List<string> loSegmentPermitted, List<string> loExchangeOperation, DateTime tdStartDate, DateTime tdEndDate, int tnIncludeCustodian, out DataSet ResultdataSet_2, int tnTransactiontype,List<string> WapOperation = null)
        {
            DataSet dataSet = new DataSet();
            ResultdataSet_2 = new DataSet();
            DataTable ResultdataSet_1 = new DataTable();
            DataTable ResultTableLoCursor_2 = new DataTable();
            string lcExchange = string.Empty;
            string lcExchangeOperation = string.Empty;
            string cSegmentPermitted = string.Empty;
            string lcWapOperation = string.Empty;
            try
            {
                Ldcommon.ldclasslibrary ldClassLibrary = new Ldcommon.ldclasslibrary();
                Obligation.Exchangeobligation Exchangeobligation = new Obligation.Exchangeobligation();
                // Writes one history entry for the whole run, with both dates as dd/MM/yyyy,
                // before any exchange is processed.
                new dalLDClassLibrary(_CurrentUser).OptionHistory("1094", "PARAS. NSEFO Obligation Start Date : " + tdStartDate.ToString("dd/MM/yyyy") + ", End Date : " + tdEndDate.ToString("dd/MM/yyyy"), 2336, "NA");
                for (int Index = 0; Index <= (loExchange.Count) - 1; Index++)
                {
                    string initconn = DAL.DBConnection.Initconnection(_CurrentUser, ldcommon);
                    // Both result tables are reset each pass, so a table left over from the
                    // previous exchange is never added again under a new name.
                    ResultdataSet_1 = new DataTable();
                    ResultTableLoCursor_2 = new DataTable();
                    cSegmentPermitted = (loSegmentPermitted[Index]).ToString().Trim();
                    lcExchange = loExchange[Index];
                    lcExchangeOperation = (loExchangeOperation[Index]).ToString().Trim();
                    // With no WapOperation list this is empty, which never equals "run" and so
                    // leads FO rows to Bseobligation.
                    lcWapOperation = WapOperation == null ? string.Empty : (WapOperation[Index]).ToString().Trim();
                    // M --> Merge mode, both obligation angles are filled in parallel
                    
                    if (cSegmentPermitted == "M")
                    {
                        List<Task> tasks = new List<Task>();

                        // The loop index is passed as the task state instead of being captured, so
                        // each task sees its own value of 1 or 2.
                        for (int i = 1; i <= 2; i++)
                        {
                             Task t = Task.Factory.StartNew((o) =>
                            {
                                int point = (int)o;
                                if (point == 1)
                                {
                                    // Each task uses a new dalBrokerageTally rather than this
                                    // instance. It writes its table into the shared local
                                    // variable, which is read only after WaitAll returns.
                                    ResultdataSet_1 = new dalBrokerageTally(_CurrentUser).Futuresobligation(lcExchange, tdStartDate, tdEndDate, lcExchangeOperation, 1);

                                }
                                else if(point == 2)
                                {
                                    ResultTableLoCursor_2 = new dalBrokerageTally(_CurrentUser).Futuresobligation(lcExchange, tdStartDate, tdEndDate, lcExchangeOperation, 2);

                                }

                            }, i);
                            tasks.Add(t);
                        }
                        try
                        {
                            // WaitAll waits for both tasks even if one faults, then raises a
                            // single AggregateException holding every failure.
                            Task.WaitAll(tasks.ToArray());
                        }
                        catch (AggregateException ex)
                        {
                            string error = string.Empty;
                            foreach (var item in ex.InnerExceptions)
                            {
                                error = error + item.Message + "\n" + item.StackTrace;
                                

                            }
                            // The joined text of all inner failures is checked at once, so if any
                            // message contains "No MTF" the whole error is dropped and the method
                            // goes on with whatever tables were filled.
                            if (!(error.Contains("No MTF"))) throw new Exception(error);
                            
                        }
                    }
                    else
                    {
                        // The "run" comparison is case-sensitive; it chooses bsemfobligation over
                        // Bseobligation for the same FO operation.
                        if (lcExchangeOperation == "FO" && lcWapOperation == "run")
                        {
                         //Fill Obligation / NSE_FO/ MCX_FO
                            ResultdataSet_1 = Exchangeobligation.bsemfobligation(lcExchange, tdStartDate, tdEndDate, ldcommon);
                            string errMessage = ldcommon.gcErrormessage;
                            if ((ErrorHelper.HasError(errMessage))) throw new Exception(errMessage);


                        }
                        else if (lcExchangeOperation == "FO")
                        {
                            //Fill Obligation / NSE_FO/ MCX_FO
                            ResultdataSet_1 = Exchangeobligation.Bseobligation(lcExchange, tdStartDate, tdEndDate, ldcommon);
                            string errMessage = ldcommon.gcErrormessage;
                            if ((ErrorHelper.HasError(errMessage))) throw new Exception(errMessage);



                        }
                        else if (lcExchangeOperation == "CM")
                        {
                            // An operation other than "FO" or "CM" loads nothing and leaves both
                            // tables empty, so nothing is added for that exchange.
                            ResultdataSet_1 = Exchangeobligation.Nseobligation(lcExchange, tdStartDate, tdEndDate, ldcommon, tnIncludeCustodian,tnTransactiontype);
                            string errMessage = ldcommon.gcErrormessage;
                            if ((ErrorHelper.HasError(errMessage))) throw new Exception(errMessage);

                        }

                    }
                    // Tables with no rows are skipped, so the returned DataSet holds only
                    // exchanges that produced data.
                    if ((!(ResultdataSet_1 is null) && ResultdataSet_1.Rows.Count > 0))
                    {
                        // PadRight only lengthens and never cuts, so exchange "NSE", operation
                        // "FO", segment "M" gives "MTM_NSE_FOM". A longer exchange code such as
                        // "NSEIX" stays whole and shifts the rest of the name.
                        ResultdataSet_1.TableName = "MTM" + "_" + (lcExchange).Trim().PadRight(4, '_') + lcExchangeOperation.PadRight(2, '_') + cSegmentPermitted.PadRight(1, '_');
                        // Fill  Dataset
                        dataSet.Tables.Add(ResultdataSet_1);
                    }
                    if ((!(ResultTableLoCursor_2 is null) && ResultTableLoCursor_2.Rows.Count > 0))
                    {
                        ResultTableLoCursor_2.TableName = "MTM" + "_" + (lcExchange).Trim().PadRight(4, '_') + lcExchangeOperation.PadRight(2, '_') + cSegmentPermitted.PadRight(1, '_');
                        // Fill  Dataset
                        if (!ResultdataSet_2.Tables.Contains(ResultTableLoCursor_2.TableName)) ResultdataSet_2.Tables.Add(ResultTableLoCursor_2);
                    }
                }
                // The second-angle tables are returned through the out parameter ResultdataSet_2,
                // while this return value carries the first-angle and single-mode tables.
                return dataSet;
            }
            finally { DAL.DBConnection.Kill(ldcommon); }
        }
        #endregion
    }

}
