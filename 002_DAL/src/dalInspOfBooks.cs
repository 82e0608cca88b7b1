/*
 * Builds the inspection-of-books report named by OptionName. It matches that name against literal
 * report titles and calls the Inspectionofbooksofaccounts engine with clsLDLib, which carries the
 * connection and the engine's error text. getClientDetails records an option-history entry, runs
 * the matching query, checks clsLDLib.gcErrormessage and returns the result inside a DataSet. The
 * detailed margin report combines two balance queries, one for CASH and one for F&O, into one
 * table. The finally block kills the connection and disposes the engine whether the call succeeds
 * or throws.
 */
using System;
using System.Data;

using Ldcommon;
using Model;
using Inspection;

using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public partial class dalInspOfBooks : DalDispose
    {
        /// <summary>
        /// /// The Connection Object 
        /// This is used to access the db
        /// </summary>
        Database conDB;

        modUser currUserObj;
        
        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        string strErrorMsg;
        /// <summary>
        /// Shared by the constructor and getClientDetails. The constructor opens the connection on
        /// it, and getClientDetails kills it when finished.
        /// </summary>
        ldclasslibrary clsLDLib = null;


        public dalInspOfBooks(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            conDB = DBHelper.GetDatabase(CurrUserObj);            
            clsLDLib = new ldclasslibrary();
            // Opens the connection used by the first query in getClientDetails.
            DBConnection.Initconnection(CurrUserObj, clsLDLib,"");
        }

        public DataSet getClientDetails(DateTime FromDate, DateTime ToDate,string OptionName)
        {
            DataSet dssegregate = new DataSet();
            DataTable dtb = null;
            Inspectionofbooksofaccounts insbooks = new Inspectionofbooksofaccounts();

            try
            {
                // The log text combines the option name with both dates, each formatted with an
                // abbreviated month name.
                string strhistorymsg = "From Date : " + OptionName + ", From Date : " + FromDate.ToString("dd/MMM/yyyy") + ", ToDate : " + ToDate.ToString("dd/MMM/yyyy") + ".";
                dalLDClassLibrary objclsLoad = new dalLDClassLibrary(this.CurrUserObj);
                // History is recorded under 2756 before any query runs, so it is logged even when
                // the report fails.
                objclsLoad.OptionHistory("ReportsView", strhistorymsg, 2756, "MenubarSegregationAndDelivery", "", "", 0, true, 1);

                // Matching is exact and case-sensitive on the title strings. An unmatched title
                // leaves dtb null, and the Tables.Add below then throws ArgumentNullException.
                switch (OptionName)
                {
                    case "Client's Details with DP-ID":
                        dtb = insbooks.getcldetails(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;

                    case "Client's Details with DP-ID and Bank Details":
                        dtb = insbooks.getcldetailswithdpandbank(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Details of transaction/DVP trade level":
                        dtb = insbooks.getDVPtradedetails(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Regional Office Details":
                        dtb = insbooks.getRegdofficedet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Registered Office and Branch Office Details":
                        dtb = insbooks.getRegdoffoceandbranchdet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Segmentwise turnover and brokerage":
                        // Returns the engine's DataSet directly after its own error check. The
                        // finally block still kills the connection and disposes the engine.
                        dssegregate = insbooks.getSegmentwisedet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib, true,true);
                        strErrorMsg = clsLDLib.gcErrormessage;
                        if (ErrorHelper.HasError(strErrorMsg)) { throw new Exception(strErrorMsg); }
                        return dssegregate;
                      
                    case "Details of top 25 clients - equity":
                        dtb = insbooks.getTop25Clients(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Details of top 25 clients - commodity":
                        dtb = insbooks.getTop25Commodity(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Details of turnover of all members of the exchange":
                        dtb = insbooks.getturnoverofall(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Details of turnover of commodity members of the exchange":
                        dtb = insbooks.getturnoverofcommoditymembers(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Ucc Category Wise Client Count":
                        dtb = insbooks.getUcccategorywiseclcount(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), clsLDLib);
                        break;
                    case "Detailed Margin Report":
                        string strSqlqry = string.Empty;
                        int strVersion = 1;
                        // The two segment queries pass the same fixed arguments and differ only in
                        // the segment string.
                        DataTable dtb1 = insbooks.getUtilisedbalance(ToDate, "'CASH'", 30, 60, 90, 1024, 1, 0.0,
                                                                clsLDLib, strVersion, 1, 1, out strSqlqry, 1);
                        // Each segment result is checked before the next query runs, so a CASH
                        // failure stops before F&O is queried.
                        strErrorMsg = clsLDLib.gcErrormessage;
                        if (ErrorHelper.HasError(strErrorMsg)) { throw new Exception(strErrorMsg); }

                        // The connection on clsLDLib is initialized again between the two segment
                        // queries.
                        string strconn = DBConnection.Initconnection(CurrUserObj, clsLDLib, "");
                        DataTable dtbfd = insbooks.getUtilisedbalance(ToDate, "'F&O'", 30, 60, 90, 1024, 1, 0.0,
                                                                clsLDLib, strVersion, 1, 1, out strSqlqry, 1);

                        strErrorMsg = clsLDLib.gcErrormessage;
                        if (ErrorHelper.HasError(strErrorMsg)) { throw new Exception(strErrorMsg); }
                        // Both results carry the same gcMarginreport name before they are merged.
                        dtbfd.TableName = gcMarginreport;
                        dtb1.TableName = gcMarginreport;

                        // The new empty table takes its columns from the first merged table. F&O
                        // rows are merged first and CASH rows second, so without a primary key
                        // they appear in that order.
                        dtb = new DataTable();
                        dtb.Merge(dtbfd);
                        dtb.Merge(dtb1);
                        break;
                    case "Details of the category wise number of clients":
                        // The last three options pass FromDate and ToDate directly, without
                        // Convert.ToDateTime.
                        dtb = insbooks.getcategorycountdetails(FromDate, ToDate, clsLDLib);
                        break;
                    case "Details of top 25 clients - span margin":
                        dtb = insbooks.getTop25spanmargin(FromDate, ToDate, clsLDLib);
                        break;
                    case "Brokerage plus DPC":
                        dtb = insbooks.Brokerageplusdpc(FromDate, ToDate, clsLDLib);
                        break;
                }
                strErrorMsg = clsLDLib.gcErrormessage;
                if (ErrorHelper.HasError(strErrorMsg)) { throw new Exception(strErrorMsg); }

                // Every single-table option ends here after the shared error check.
                dssegregate.Tables.Add(dtb);                
                return dssegregate;
            }
            finally
            {
                // Kill and Dispose run on every exit, including the early return and any thrown
                // error.
                DBConnection.Kill(clsLDLib);
                insbooks.Dispose();
                insbooks = null;
            }
        }
    }
}
