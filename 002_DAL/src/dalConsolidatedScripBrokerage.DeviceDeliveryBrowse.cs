/*
 * Reads brokerage settlement rows from TBL_CSC_BRKG_SETTLE for the current user's firm and skips
 * rows whose app_status is 'D'. The record view first finds one header row by position, by settle
 * number or by top rank. It then runs a second query keyed on that row's ROWID and adds a charges
 * table to the result. The two browse methods parse filters the same way, a '~' separated date
 * range and a buy or sell tab value. They differ only in which charge columns they add up into
 * CL_NET_LE_AMOUNT.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using DAL;
namespace DAL
{
     public partial class dalConsolidatedScripBrokerage
    {
         /// <summary>
         /// This is an expression-bodied property, so DBHelper.GetDatabase is called again on every
         /// read, using the CurrUserObj of that moment.
         /// </summary>
         Database database => DBHelper.GetDatabase(CurrUserObj);
         /// <summary>
         /// Shared by both browse methods: each one initialises it before querying and passes it to
         /// DBConnection.Kill in its finally block.
         /// </summary>
         ldclasslibrary ldDataAccess = new ldclasslibrary();
        
        //Method for Getting/Browse Consolidated Scrip Brokerage Device Brokerage Details
        public DataSet GetConsolidatedScripDeliveryDeviceBrokView(int? vRecordnumber, Boolean AllRecords, Boolean SearchRecord, String lcOownCode, out int vCount, out double vMaxBrok)
        {
            // A local connection object for this call only, separate from the shared ldDataAccess
            // field.
            ldclasslibrary ldConnection = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldConnection, "");
            DataSet result = new DataSet();
            DataTable dttemp = new DataTable();
            DataTable dtOutCount = new DataTable();
            DbCommand dbCmd = null;
            string query = String.Empty;
            // Out parameters must be set on every path; they stay 0 whenever the counting block
            // below is skipped.
            vCount = 0; vMaxBrok = 0;
            try
            {
                // Only a paged first load, with no record number and AllRecords false, fetches the
                // total row count and the maximum brokerage.
                if (vRecordnumber == null && AllRecords != true)
                {
                    query = " SELECT COUNT(*) FROM TBL_CSC_BRKG_SETTLE WHERE firm_number = " + CurrUserObj.FirmNumber + " AND app_status <> 'D'";
                    dtOutCount = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    if (dtOutCount.Rows.Count > 0)
                        vCount = Convert.ToInt32((dtOutCount.Rows[0][0]));

                    // vMaxBrok is the first column of the first row of the first returned table;
                    // if that table has no rows it stays 0.
                    DataSet dtTemp = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    if (dtTemp.Tables[0].Rows.Count > 0)
                        vMaxBrok = Convert.ToDouble(dtTemp.Tables[0].Rows[0][0]);

                }

                // ROWID is the first column in every branch because the charges query later reads
                // column 0 of the first header row.
                query = " SELECT ROWID ";
                query = query + ", CSC_SETTLE_NUMBER ";   
                query = query + ", CSC_SETTLE_TYPE ";    
                query = query + ", CSC_SETTLE_DT , CSC_SETTLE_STAFF ";
                if (vRecordnumber == null)
                {
                    // Ranking by descending settle number gives rn = 1 to the highest number, so
                    // the latest settlement is returned; rows tied on that number all get rank 1.
                    query = query + " FROM ( SELECT  RANK() OVER (  order by csc_settle_number desc) AS rn  , ROWID  , CSC_SETTLE_NUMBER  , CSC_SETTLE_TYPE  , CSC_SETTLE_DT  , CSC_SETTLE_STAFF  FROM TBL_CSC_BRKG_SETTLE WHERE firm_number = " + CurrUserObj.FirmNumber + "  AND app_status <> 'D' ";
                    query = query + " ) WHERE rn = 1 ";
                    if (AllRecords != true)
                    {                        
                        // rownum caps the rows that pass the rank filter at the browse record
                        // count; no cap is added when AllRecords is true.
                        query = query + "  AND rownum <= " + BytesWorkArea.Milaria.BrowseRecordCount();
                    }
                }
                else
                {
                    // Search mode matches lcOownCode exactly against the settle number, with
                    // single quotes doubled so the value stays inside the literal.
                    if (SearchRecord)
                    {
                        query = query + " FROM TBL_CSC_BRKG_SETTLE WHERE firm_number = " + CurrUserObj.FirmNumber + " AND app_status <> 'D' ";                        
                        query = query + " AND CSC_SETTLE_NUMBER = '" + lcOownCode?.Replace("'", "''") + "'";
                    }
                    else
                    {
                        // Here vRecordnumber is a 1-based position: rownum numbers the firm's rows
                        // in fetch order with no ORDER BY, so 3 returns the third row fetched.
                        query = query + " FROM ( SELECT rownum n, ROWID  , CSC_SETTLE_NUMBER  , CSC_SETTLE_TYPE  , CSC_SETTLE_DT  , CSC_SETTLE_STAFF  FROM TBL_CSC_BRKG_SETTLE WHERE firm_number = " + CurrUserObj.FirmNumber + " AND app_status <> 'D' ";
                        query = query + " ) WHERE  n =  " + vRecordnumber + " ";                        
                    }
                }
                
                // Two cursor parameters named by DBHelper constants are attached before the text
                // command runs.
                dbCmd = database.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref dbCmd, DBHelper.gcResultsParam);
                DBHelper.AddCursor(ref dbCmd, DBHelper.gcResultsErrorsParam);
                result = database.ExecuteDataSet(dbCmd);
                // Charges are fetched only when a header row exists; otherwise result holds just
                // the header table.
                if (result.Tables[0].Rows.Count > 0)
                {
                    // DECODE gives CSC_CL_INTEREST only when CSC_CL_INWARD is '1', and 0
                    // otherwise; for example inward '1' with interest 250 gives 250, and inward
                    // '0' gives 0.
                    query = "  SELECT DECODE(CSC_CL_INWARD ,'1',CSC_CL_INTEREST, 0) AS VCL_INTEREST ";
                    query = query + "  , CSC_CL_TAX ";
                    query = query + "  , CSC_CL_OUTWARD  ";
                    query = query + "  , CSC_PST_TAX  ";
                    query = query + "  , CSC_SERVICE_TAX  ";
                    query = query + "  , CSC_NSE_TAX  ";
                    query = query + "  , CSC_OTHER_CHARGE  ";
                    query = query + "  , CSC_RSE_FEES  ";
                    query = query + "  , CSC_NSE_FEES  ";
                    query = query + "  , CSC_ADVANCE_PAY  ";
                    query = query + "  , DECODE(CSC_CL_INWARD ,'1',CSC_CL_INWARD, 0) AS VCL_INWARD  ";
                    query = query + "  , CSC_CL_PENALTY  ";
                    query = query + "  , CSC_CL_OUTWARD  ";
                    query = query + " FROM  TBL_CSC_BRKG_SETTLE WHERE firm_number = " + CurrUserObj.FirmNumber + " ";
                    // Only the first header row's ROWID is used, even if the ranked query returned
                    // several tied rows.
                    query = query + " and ROWID = '" + result.Tables[0].Rows[0][0]?.ToString() + "' ";
                    query = query + " ORDER BY CSC_SETTLE_STAFF";
                    dttemp = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    // The charges table becomes the second table of the result, after the header
                    // table.
                    result.Tables.Add(dttemp);
                }

            }  
            finally
            {
                // dbCmd is still null if an exception is thrown before the command is built, so
                // the check guards Dispose.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }                
            
            return result;

        }

       // Method for Getting/Browse other details related to Consolidated Scrip Borkerage

        // Method for Getting/Browse Consolidated Scrip Borkerage             

        public DataTable GetConsolidatedScripDeviceBrkBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dttemp = null;
            string query = string.Empty;
            try
            {
                // The input is expected as "start~end". If either part is blank, the date filter
                // is dropped. A null input throws on Trim. The parameter is then reused to hold
                // the SQL fragment.
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] arrayMain = tcMainstring.Split('~');
                    if (arrayMain.Length > 1 && arrayMain[0].Trim() != string.Empty && arrayMain[1].Trim() != string.Empty)
                    {
                        // Any part after a second '~' is ignored; quotes inside each part are
                        // doubled.
                        tcMainstring = " AND CSC_SETTLE_DT BETWEEN '" + arrayMain[0].Replace("'", "''") + "' AND '" + arrayMain[1].Replace("'", "''") + "' ";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    // The buy tab maps to settle type 'E' and the sell tab to 'D'; any other value
                    // adds no type filter.
                    if (tcSubString.Trim() == TabConstants.ConsolidatedScripBrkBuy)
                    {
                        tcSubString = " AND CSC_SETTLE_TYPE = 'E' ";
                    }
                    else if (tcSubString.Trim() == TabConstants.ConsolidatedScripBrkSell)
                    {
                        tcSubString = " AND CSC_SETTLE_TYPE = 'D' ";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }


                // rownum n numbers the output rows in fetch order. The net amount is VCL_INTEREST
                // + CSC_OTHER_CHARGE + VCL_INWARD, so with inward '0' and other charge 20 it is 0
                // + 20 + 0 = 20. A NULL in any term makes the sum NULL.
                query = " SELECT rownum n,  t1.*, t2.VCL_INTEREST  + t2.CSC_OTHER_CHARGE  + t2.VCL_INWARD ";
                query = query + "AS CL_NET_LE_AMOUNT ";
                query = query + " FROM ( SELECT  ROWID, CSC_SETTLE_NUMBER ";
                query = query + " , CSC_SETTLE_TYPE ";
                query = query + " , CSC_SETTLE_DT ";
                query = query + " , CSC_SETTLE_STAFF  FROM TBL_CSC_BRKG_SETTLE ";
                query = query + " WHERE firm_number = " + CurrUserObj.FirmNumber + " AND app_status <> 'D'";
                query = query + " )t1  ";
                // t2 reads the whole table with no firm or status filter; the ROWID join pairs
                // each filtered t1 row with its own charge columns.
                query = query + "        , ( SELECT ROWID AS ROWID1  ";
                query = query + " , DECODE(CSC_CL_INWARD ,'1',CSC_CL_INTEREST, 0) AS VCL_INTEREST ";
                query = query + " , DECODE(CSC_CL_INWARD ,'1',CSC_CL_INWARD, 0) AS VCL_INWARD ";
                query = query + "  , CSC_OTHER_CHARGE  ";
                query = query + " FROM TBL_CSC_BRKG_SETTLE  ";
                query = query + " )t2 ";
                query = query + " WHERE t1.ROWID = t2.ROWID1 ";
                // The appended filters name CSC_SETTLE_DT and CSC_SETTLE_TYPE without a qualifier;
                // only t1 selects them, so they resolve to t1.
                query = query + " " + tcMainstring + " ";
                query = query + " " + tcSubString + " ";


                DBConnection.Initconnection(CurrUserObj, ldDataAccess, "");
                dttemp = ldDataAccess.Ld_Datatable(query);
                // Ld_Datatable reports failure through gcErrormessage rather than by throwing. The
                // message is copied to p_Error and, if ErrorHelper flags it, also thrown.
                p_Error = ldDataAccess.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return dttemp;
            }
            finally
            {
                // Kill runs whether the query succeeded or threw.
                DBConnection.Kill(ldDataAccess);
            }
        }

        /// <summary>
        /// Shares the filter parsing and join of the device browse. The net amount here is
        /// CSC_CL_TAX + CSC_CL_OUTWARD + CSC_CL_PENALTY, so tax 50, outward 200 and penalty 10 give
        /// 260.
        /// </summary>
        public DataTable GetConsolidatedScripDeliveryBrkBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dttemp = null;
            string query = string.Empty;
            try
            {
                // The same "start~end" rule applies: both parts must be non-blank, or no date
                // filter is added.
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] arrayMain = tcMainstring.Split('~');
                    if (arrayMain.Length > 1 && arrayMain[0].Trim() != string.Empty && arrayMain[1].Trim() != string.Empty)
                    {
                        tcMainstring = " AND CSC_SETTLE_DT BETWEEN '" + arrayMain[0].Replace("'", "''") + "' AND '" + arrayMain[1].Replace("'", "''") + "' ";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                // A blank or unrecognised tab value leaves the settle type unfiltered.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == TabConstants.ConsolidatedScripBrkBuy)
                    {
                        tcSubString = " AND CSC_SETTLE_TYPE = 'E' ";
                    }
                    else if (tcSubString.Trim() == TabConstants.ConsolidatedScripBrkSell)
                    {
                        tcSubString = " AND CSC_SETTLE_TYPE = 'D' ";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }

                query = " SELECT rownum n,  t1.*, ";
                query = query + " t2.CSC_CL_TAX + t2.CSC_CL_OUTWARD + t2.CSC_CL_PENALTY ";
                query = query + " AS CL_NET_LE_AMOUNT ";
                query = query + " FROM ( SELECT  ROWID, CSC_SETTLE_NUMBER ";
                query = query + " , CSC_SETTLE_TYPE ";
                query = query + " , CSC_SETTLE_DT ";
                query = query + " , CSC_SETTLE_STAFF  FROM TBL_CSC_BRKG_SETTLE ";
                query = query + " WHERE firm_number = " + CurrUserObj.FirmNumber + " AND app_status <> 'D'";
                query = query + " )t1  ";
                // Unlike the device browse, no DECODE is applied, so these charges count
                // regardless of CSC_CL_INWARD.
                query = query + "        , ( SELECT ROWID AS ROWID1  ";
                query = query + " , CSC_CL_TAX ";
                query = query + " , CSC_CL_OUTWARD ";
                query = query + " , CSC_CL_PENALTY ";
                query = query + " FROM TBL_CSC_BRKG_SETTLE  ";
                query = query + " )t2 ";
                query = query + " WHERE t1.ROWID = t2.ROWID1 ";
                query = query + " " + tcMainstring + " ";
                query = query + " " + tcSubString + " ";


                // The shared field is initialised again here because the other browse method
                // releases it with Kill when it finishes.
                DBConnection.Initconnection(CurrUserObj, ldDataAccess, "");
                dttemp = ldDataAccess.Ld_Datatable(query);
                p_Error = ldDataAccess.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return dttemp;
            }
            finally
            {
                // Releases the shared connection on every exit path, so the next browse call must
                // initialise it again.
                DBConnection.Kill(ldDataAccess);
            }
        }

	}
}
