/*
 * Reads settlement period dates for one data category from the accounting bill tables, and lists
 * the categories a caller may choose from. The constructor connects through DBConnection and keeps
 * both an ldclasslibrary engine and an Enterprise Library Database for the user.
 * getSettlementDetails logs the call through dalLDClassLibrary, connects again, builds a SQL
 * string by concatenation for the chosen category and runs it on the engine. GetDataCategory runs
 * through the Database with a named cursor instead. It lists only category O, which
 * getSettlementDetails matches with its first case.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Holds the current user, the ldclasslibrary engine that runs the settlement query, and the
    /// Database that runs the category list. All three are set once in the constructor.
    /// </summary>
    public class DALSettlementDetails
    {
        Database Curdb;
        string s_db;
        ldclasslibrary ld = null;
        modUser currentUser = null;

        /// <summary>
        /// Constructor to establish DataBase connection
        /// </summary>
        /// <param name="currUser"></param>
        public DALSettlementDetails(modUser currUser)
        {
             // The engine must exist before Initconnection, which receives it along with the user.
             ld = new ldclasslibrary();
             currentUser = currUser;
             DBConnection.Initconnection(currUser, ld, "");
             // Curdb comes from DBHelper for the same user and is used only by GetDataCategory.
             Curdb = DBHelper.GetDatabase(currentUser);
        }

        /// <summary>
        /// Gets the segment and account period dates for the data category passed
        /// </summary>
        /// <param name="tcDataCategory"></param>
        /// <param name="tdTransactionDate"></param>
        /// <param name="tcSegment"></param>
        /// <returns></returns>
        public DataTable getSettlementDetails(string tcDataCategory,DateTime tdTransactionDate, string tcSegment="")
        {     
            string strQuery=string.Empty;
            DataTable ldtblSettlementDates = new DataTable();
            try
            {
                // The history text labels the category value as int_firm_no, so category O is
                // logged as int_firm_no=O.
                string ConLog = "int_firm_no="+tcDataCategory+"";
                dalLDClassLibrary dalClassLibrary = new dalLDClassLibrary(this.currentUser);
                // The call is logged before any query is built, so logging is attempted even when
                // the category matches no case or the query later fails.
                dalClassLibrary.OptionHistory("getSettlementDetails", ConLog, 597, "daluic", "", "", 0, true);

                // Connects again through the same engine before the query runs. The returned
                // string goes into a local that shadows the field s_db.
                string s_db = DBConnection.Initconnection(this.currentUser, ld, "");
                // Single quotes are doubled so the segment stays inside its quoted literal: a
                // segment A'B becomes A''B.
                string lcSegment = EscapeSqlValue(tcSegment);
                // Only the exact labels O and CATEGORY2 to CATEGORY6 build a query. Any other
                // value leaves strQuery empty when it reaches Ld_Datatable.
                switch (tcDataCategory)
                    {
                        case "O":
                            // Every case selects the same five columns: the exchange code with '#'
                            // appended by the || operator, the bill start and end dates as segment
                            // dates, and the scrip mis start and end dates as account dates.
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            // The left outer join keeps bills that have no acctg_bill_scrip row
                            // for the firm and start date, and leaves their account dates null.
                            // Dates use the dd-MMM-yyyy pattern, where MMM is the current
                            // culture's abbreviated month name. Category O matches two status
                            // values, C and W.
                            strQuery += " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date where c.statusmiscategory in ('C','W') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "'";
                            // This repeats the bill start date test above, and both must hold, so
                            // the result is unchanged. The segment literal opened here is closed
                            // by the next line.
                            strQuery += " and  1=1 and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='" + lcSegment;
                            strQuery += "'";
                            break;

                        // CATEGORY2 to CATEGORY5 differ from O only in the single status value
                        // they match and in testing the date once.
                        case "CATEGORY2":
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            strQuery += " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date where c.statusmiscategory in ('CATEGORY2') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='" + lcSegment;
                            strQuery += "'";
                            break;

                        case "CATEGORY3":
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            strQuery += " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date where c.statusmiscategory in ('CATEGORY3') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='" + lcSegment;
                            strQuery += "'";
                            break;

                        case "CATEGORY4":
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            strQuery += " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date where c.statusmiscategory in ('CATEGORY4') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='" + lcSegment;
                            strQuery += "'";
                            break;

                        case "CATEGORY5":
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            strQuery += " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date where c.statusmiscategory in ('CATEGORY5') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='" + lcSegment;
                            strQuery += "'";
                            break;

                        case "CATEGORY6":
                            strQuery = "SELECT c.bse_exchange_code ||  '#' accountsegment,   a.bill_start_date segmentstartdate, a.bill_end_date segmentenddate, b.mis_start_date accountstartdate, b.mis_end_date accountenddate FROM chnge_master c inner join acctg_bill a on c.cdslhldkey=a.cdslhldkey and c.running_account_id=a.running_account_id and c.bill_no=a.bill_no";
                            // Unlike the other cases, CATEGORY6 also tests b columns in WHERE.
                            // Bills with no matching acctg_bill_scrip row have null b columns, so
                            // they drop out, and the outer join keeps no extra rows.
                            strQuery = strQuery + " left outer JOIN ((select int_firm_no,bill_start_date,mis_start_date,mis_end_date from acctg_bill_scrip)) b on b.int_firm_no='" + currentUser.FirmNumber + "' and a.bill_start_date=b.bill_start_date";
                            strQuery = strQuery + " where c.statusmiscategory in ('CATEGORY6') and a.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "'";
                            strQuery = strQuery + " and b.bill_start_date='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and 1=1";
                            // Together with the tests below, this keeps only bills whose bill
                            // period and mis period both include the transaction date.
                            strQuery = strQuery + " and a.bill_end_date>='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "'";
                            strQuery = strQuery + " and b.mis_start_date<='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "'";
                            strQuery = strQuery + " and b.mis_end_date>='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "'";
                            // Once bill_start_date equals the date, this <= test always holds and
                            // does not narrow the result.
                            strQuery = strQuery + " and a.bill_start_date<='" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' and c.bse_exchange_code='";
                            strQuery = strQuery + lcSegment + "'";
                            break;
                    }

                // Ld_Datatable runs the text on the engine. The finally block is empty, so an
                // exception from here reaches the caller.
                ldtblSettlementDates = ld.Ld_Datatable(strQuery);                             
                
            }
            finally
            {
                
            }
            return ldtblSettlementDates;

        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Goes through Curdb, not the ldclasslibrary engine, and returns only rows named O,
        /// ordered by category_code.
        /// </summary>
        public DataSet GetDataCategory()
        {
            DataSet ds = new DataSet();
            DbCommand wrapper = null;
            try
            {

                String tselectString;
                tselectString = "Select category_name   ";
                tselectString = tselectString + " from category_master where category_name in ('O')  ";
                tselectString = tselectString + " order by category_code";
                String mstrSQL;
                // QueryCreator receives the select as a one-element array, and the command runs
                // its output rather than the raw text.
                mstrSQL = DBHelper.QueryCreator(new string[] { tselectString });  

                wrapper = Curdb.GetSqlStringCommand(mstrSQL);
                // The command is passed by ref so AddCursor can attach the cursor named p_table
                // before execution.
                DBHelper.AddCursor(ref wrapper, "p_table");
                ds = Curdb.ExecuteDataSet(wrapper);

               
            }
            finally
            {
                // Disposes the command even when execution throws. The null check covers a failure
                // that happens before GetSqlStringCommand returns.
                if (wrapper != null)
                    wrapper.Dispose();
               
            }

            return ds;
        }
    }
}
