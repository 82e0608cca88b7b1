/*
 * Loads an XML file of stock balances into the staging table sett_temp_liquiduploadstatus, stages
 * quantity balances from Oracle ledger tables next to it, and returns the bonus and allotment
 * credits found for the staged clients and dates. Before any database work it checks the open
 * connection, the process bitness, the settlement master, the settlement lock status and the XML
 * file, and stops with null and a code in gcErrormessage if any check fails. The deletes and
 * inserts into the staging table share one OracleTransaction, which is committed before the final
 * query reads the staged rows back. Every outcome is reported through
 * loldclasslibrary.gcErrormessage: text starting with "OK" on success, otherwise an error text
 * with a null result. Each return after the first connection check closes the shared connection
 * gcConn if it is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using Ldcommon;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        #region[REGION TO UPLOAD CONSOLIDATION XML]
        /// <summary>
        /// Returns a DataTable with columns bo_id, scrip_code, qty, STAMPDT and Borate, or null on
        /// any failed check or exception. Callers must read loldclasslibrary.gcErrormessage to tell
        /// success from failure. The method uses and closes loldclasslibrary.gcConn, overwrites
        /// loldclasslibrary.moDataadapter several times, and takes the firm filter from
        /// gcFirmnumber. loAlderia is used only to fetch the settlement master.
        /// </summary>
        public DataTable getLiquidbeesallocation(Ldcommon.ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcScripcode,
                                                 string tcExchange,  string tcBooktypecode, int tnSettlement, DateTime tdUptodt,
                                                 string tcXmlFilename, Ldcommon.ldclasslibrary loAlderia)
        {
            DataTable loQtybalance = new DataTable();
            DataTable loSourceXml = new DataTable();
            DataTable loTempLiquidbees = new DataTable();
            DataTable loDataTable = new DataTable();
            DataTable checkdatatable;
            
            string lcsqlcmd = string.Empty;
            OracleCommand loCommand = loldclasslibrary.gcConn.CreateCommand();
            OracleTransaction loTransaction = null;
            DataTable loSettlementmaster = new DataTable();
            int lncheckclosestatus;
            // These parallel lists act as array-bind buffers. Element n of every list belongs to
            // the same row. They are recreated before each array-bound insert, so each insert
            // sends only the rows gathered for it.
            List<string> lcTscicode = new List<string>();
            List<string> lcExch = new List<string>();
            List<double> lnSell = new List<double>();
            List<string> lcActDate = new List<string>();
            List<string> lcBookType = new List<string>();
            List<double> lnSellPrice = new List<double>();
            List<double> lnBuyPrice = new List<double>();
            List<double> lnQty = new List<double>();
            List<int> lnqbal = new List<int>();

            // Each parameter object is created once and reused by both array-bound inserts.
            // Because BindByName is set, a value reaches a column through the parameter name in
            // the SQL text and not through the order of Add calls.
            OracleParameter lcscrip_code, lcexchange, lcbook_type, lnqty, ldact_dt, lcint_ref_no, lnborateqty, ldprevious_date, lcbatch_std_flag;
            try
            {
                
                // This check comes first. Every later step runs commands on gcConn, so the method
                // returns here without closing anything when the connection is not open.
                if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
                {
                    loldclasslibrary.gcErrormessage = "E_ERR_CONN : E_ERR_CONN";
                    return null;
                }

                // A 32-bit process on a 64-bit operating system is refused with an error code
                // before any query runs.
                if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
                {
                    loldclasslibrary.gcErrormessage = "E_BIOPMATCH : E_BIOPMATCH";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                loSettlementmaster = new DataTable();
                // Success of this call is judged only by gcErrormessage starting with "OK". That
                // message is set by getSettlementmaster. An empty result is handled as a separate
                // error below.
                loSettlementmaster = loAlderia.getSettlementmaster(1, 10, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, loldclasslibrary);
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                if (loSettlementmaster.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "E_ERR_NOSETTSTATUS : E_ERR_NOSETTSTATUS";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // A result of 0 ends the method with null. This method writes no message of its
                // own here, so gcErrormessage keeps whatever it already holds.
                lncheckclosestatus = loldclasslibrary.checklockstatus("CLOSED", tcExchange, tcBooktypecode, tnSettlement, "BSECLEAR", tdUptodt, false);
                if (lncheckclosestatus.Equals(0))
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // An empty or null file name is caught before File.Exists, so the not-found
                // message below always has a name to print.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "E_XMLFILENAMEEMPTY : E_XMLFILENAMEEMPTY";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                if ((!(File.Exists(tcXmlFilename))))
                {
                    loldclasslibrary.gcErrormessage = "E_FILENOTFOUND : E_FILENOTFOUND" + tcXmlFilename.Trim() + " E_NOTEXIST";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // ReadXml infers the table schema from the file. The loop below reads the columns
                // scrip_cd, exchange, stock_qty, ACT_DT and STT_BIND_DISP1, so a file without one
                // of them, or with an empty value that Convert cannot turn into a number or date,
                // throws and ends in the catch block.
                loSourceXml.ReadXml(tcXmlFilename);

                // collecting the required data from source xml
                lcTscicode = new List<string>();
                lcExch = new List<string>();
                lnSell = new List<double>();
                lcActDate = new List<string>();
                lcBookType = new List<string>();
                lnSellPrice = new List<double>();
                lnBuyPrice = new List<double>();
                lnQty = new List<double>();
                lnqbal = new List<int>();

                lcscrip_code = new OracleParameter("lcscrip_code", OracleDbType.Char, 10, ParameterDirection.Input);
                lcexchange = new OracleParameter("lcexchange", OracleDbType.Char, 10, ParameterDirection.Input);
                lcbook_type = new OracleParameter("lcbook_type", OracleDbType.Char, ParameterDirection.Input);
                ldact_dt = new OracleParameter("ldact_dt", OracleDbType.Double, 18, ParameterDirection.Input);
                lnqty = new OracleParameter("lnqty", OracleDbType.NChar, 20, ParameterDirection.Input);
                lnborateqty = new OracleParameter("lnborateqty", OracleDbType.Double, 20, ParameterDirection.Input);
                lcint_ref_no = new OracleParameter("lcint_ref_no", OracleDbType.Double, 20, ParameterDirection.Input);
                ldprevious_date = new OracleParameter("ldprevious_date", OracleDbType.Char, ParameterDirection.Input);
                lcbatch_std_flag = new OracleParameter("lcbatch_std_flag", OracleDbType.Int32, ParameterDirection.Input);

                // The transaction starts only after all validation and the XML load. Early returns
                // above therefore never leave uncommitted work behind, and the delete plus both
                // inserts either commit together or are rolled back by the catch block.
                loTransaction = loldclasslibrary.gcConn.BeginTransaction();
                loCommand.Transaction = loTransaction;
                // Each XML row becomes one element in every list. ACT_DT is turned into text in
                // dd-MMM-yyyy form, for example day 5 of March becomes 05-Mar and the year, which
                // matches the DD-MON-YYYY masks used in the SQL.
                for (int i = 0; i <= loSourceXml.Rows.Count - 1; i++)
                {
                    lcTscicode.Add(Convert.ToString(loSourceXml.Rows[i]["scrip_cd"]));
                    lcExch.Add(Convert.ToString(loSourceXml.Rows[i]["exchange"]));
                    lnSell.Add(Convert.ToDouble(loSourceXml.Rows[i]["stock_qty"]));
                    lcActDate.Add(Convert.ToDateTime(loSourceXml.Rows[i]["ACT_DT"]).ToString("dd-MMM-yyyy"));
                    lnSellPrice.Add(Convert.ToDouble(loSourceXml.Rows[i]["STT_BIND_DISP1"]));
                }

                // inserting the data
                loCommand.CommandText = "Delete from sett_temp_liquiduploadstatus";
                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;
                // With ArrayBindCount set to 1 and no parameters, the delete runs a single time.
                loCommand.ArrayBindCount = 1;
                int lnq = loCommand.ExecuteNonQuery();
                // The values map to columns by parameter name. SCRIP_CODE gets scrip_cd and
                // EXCHANGE gets exchange. BOOK_TYPE is the literal 'DQ' and BALANCE gets stock_qty
                // through :ldact_dt. ACT_DT gets the formatted date through :lcbook_type, and
                // LNQBAL gets STT_BIND_DISP1 through :lnqty. DATA_IND is not set by this insert.
                loCommand.CommandText = "insert into sett_temp_liquiduploadstatus(SCRIP_CODE,EXCHANGE,BOOK_TYPE,BALANCE,ACT_DT,LNQBAL)";
                loCommand.CommandText += " VALUES(:lcscrip_code,:lcexchange,";
                loCommand.CommandText += "'DQ',";
                loCommand.CommandText += ":ldact_dt,:lcbook_type,:lnqty)";
                loCommand.CommandType = CommandType.Text;
                loCommand.Transaction = loTransaction;
                loCommand.BindByName = true;
                // ArrayBindCount tells the driver how many elements each bound array holds. The
                // insert runs once for each XML row in a single round trip.
                loCommand.ArrayBindCount = lcTscicode.Count();
                loCommand.Parameters.Clear();
                loCommand.Parameters.Add(lcscrip_code).Value = lcTscicode.ToArray();
                loCommand.Parameters.Add(lcexchange).Value = lcExch.ToArray();
                loCommand.Parameters.Add(lnqty).Value = lnSellPrice.ToArray();
                loCommand.Parameters.Add(lcbook_type).Value = lcActDate.ToArray();
                loCommand.Parameters.Add(ldact_dt).Value = lnSell.ToArray();
                loCommand.ExecuteNonQuery();
               
                // Only the newest row of sett_liquiduploadstatus, ordered by cdate, is read.
                // ROWNUM is applied after the inner ORDER BY. An empty result ends the method with
                // the message below.
                lcsqlcmd = "SELECT * FROM (select * from sett_liquiduploadstatus order by cdate DESC ) WHERE ROWNUM <= 1";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsqlcmd, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loTempLiquidbees);
                if (loTempLiquidbees.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No records exists in Table";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // The loop starts at index 1 so that row 0 serves as the previous row. The i == 1
                // branch takes its date and BALANCE from Rows[0], and later rows compare against
                // Rows[i - 1].ACT_DT.
                for (int i = 1; i <= loTempLiquidbees.Rows.Count - 1; i++)
                {
                    // Clear removes the rows but keeps the columns. Each Fill below therefore
                    // starts from an empty result for the current row.
                    loQtybalance.Clear();
                    lcsqlcmd = string.Empty;
                    DateTime ldActdt = Convert.ToDateTime(loTempLiquidbees.Rows[i]["ACT_DT"]);
                    // lnBalance is pasted into the SQL text as a number and bounds every quantity
                    // filter in both query variants.
                    double lnBalance = Convert.ToDouble(loTempLiquidbees.Rows[i]["stock_qty"]);
                    string lcCltcode = Convert.ToString(loTempLiquidbees.Rows[i]["CLTCODE"]);
                    string lcScripcd = Convert.ToString(loTempLiquidbees.Rows[i]["SCRIP_CODE"]);
                    if (i == 1)
                    {
                        DateTime pdDate = Convert.ToDateTime(loTempLiquidbees.Rows[0]["ACT_DT"]);
                        // The baseline date is the day before row 0's ACT_DT. For example, an
                        // ACT_DT of the 10th gives a pdDate of the 9th, and that day is used both
                        // for the SETT_DP_COMMON match and as the cut-off for the excluded
                        // reference numbers.
                        pdDate = pdDate.AddDays(-1);
                        double prevbal = Convert.ToDouble(loTempLiquidbees.Rows[0]["BALANCE"]);
                        lcsqlcmd += " SELECT A.SCRIP_CODE,A.CLTCODE,B.ACT_DT,B.QBAL,B.RATIOQTY,B.ENTRY_DT FROM ( ";
                        // The previous row's BALANCE is written into the select list as the
                        // constant column PREV_BAL. The outer select does not return that column.
                        lcsqlcmd += " SELECT :pscrip SCRIP_CODE,trim(acct_no) CLTCODE," + prevbal + " PREV_BAL FROM SETT_DP_COMMON ";
                        lcsqlcmd += " WHERE Product_code = 'QNT' and status = 'Success' and batch_std_flag is null and rep_inst_no is null ";
                        lcsqlcmd += " AND ENTITY = :pfirm ";
                        lcsqlcmd += " AND ACT_DT = TO_DATE('" + pdDate.ToString("dd-MMM-yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND SCRIP_CODE = :pscrip ";
                        lcsqlcmd += " AND trim(acct_no) = :pcltcode ";
                        lcsqlcmd += " AND SCRIP_CODE = :pscripcode ";
                        lcsqlcmd += " GROUP BY trim(acct_no)) A, ( ";
                        // QBAL adds quantities of modules DM and AF and subtracts all others,
                        // treating nulls as 0. For example, DM 100 plus AF 50 plus another module
                        // with 30 gives 100 + 50 - 30 = 120.
                        lcsqlcmd += " SELECT PARTY_CODE,TO_CHAR(ACT_DT,'DD-MON-YYYY') ACT_DT,RATIOQTY,ENTRY_DT,SUM(CASE WHEN MODULE IN ('DM','AF') THEN NVL(QTY,0) ELSE NVL(QTY*-1,0) END) QBAL ";
                        // Rows are excluded when their ent_ag_internal_ref_no appears as
                        // INTERNAL_REF_NO of a qualifying row entered on or before pdDate. The
                        // paired comparison with 0 lets NOT IN compare a two-column tuple.
                        lcsqlcmd += " FROM sett_ITEM_DMAF WHERE CLASS = 'Scrip' AND (ent_ag_internal_ref_no,0) NOT IN (SELECT INTERNAL_REF_NO,0 FROM sett_ITEM_DMAF ";
                        lcsqlcmd += " WHERE Module NOT IN ('RP','RP2','OD','DO') AND COALESCE(ent_ag_internal_ref_no,0) > 0 ";
                        lcsqlcmd += " AND TRUNC(ENTRY_DT) <= TO_DATE('" + pdDate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                        lcsqlcmd += " AND GLACCD NOT IN (0,-1) AND COALESCE(CLASSID,' ') <> 'CUST' AND COALESCE(CUST_DP_INTERNAL_REF_NO,' ')<>'**' AND EXTNSTATUS <> 'EXTN' ";
                        lcsqlcmd += " AND ACCD = 3 ";
                        lcsqlcmd += " AND ENTITY = :pfirm ";
                        lcsqlcmd += " AND ACT_DT <= TO_DATE('" + pdDate.ToString("dd-MMM-yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND SCRIP_CD = :pscrip ";
                        lcsqlcmd += " AND PARTY_CODE = :pcltcode ";
                        lcsqlcmd += " AND SCRIP_CD = :pscripcode) ";
                        // Rows are also excluded when their grsec keys belong to a settlement_v
                        // group whose SU quantities net to zero against all other modules.
                        lcsqlcmd += " AND (grsec_glcode,grsec_accd,grsec_rlcode) NOT IN (SELECT rgacid,rgaccd,rlcode FROM settlement_v WHERE EXTNSTATUS <> 'EXTN' ";
                        lcsqlcmd += " GROUP BY rgacid,rgaccd,rlcode HAVING SUM(CASE WHEN MODULE IN ('SU') THEN NVL(QTY,0) ELSE NVL(QTY * -1,0) END) = 0) ";
                        lcsqlcmd += " AND ENTRY_DT IS NOT NULL ";
                        lcsqlcmd += " AND TRUNC(ENTRY_DT) <= TO_DATE('" + ldActdt.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                        lcsqlcmd += " AND GLACCD NOT IN (0,-1) AND COALESCE(CLASSID,' ') <> 'CUST' AND COALESCE(CUST_DP_INTERNAL_REF_NO,' ')<>'**' AND EXTNSTATUS <> 'EXTN' ";
                        // The quantity bounds use the row's stock_qty. With lnBalance 500, a group
                        // with QBAL -200 and RATIOQTY 2 passes, because 200 <= 500 and 400 <= 500.
                        // The same QBAL with RATIOQTY 3 gives 600 and is dropped by the
                        // ABS(B.QBAL) * B.RATIOQTY test.
                        lcsqlcmd += " AND ABS(NVL(QTY,0)) <= " + lnBalance + " ";
                        lcsqlcmd += " AND ABS(NVL(QTY,0)) + " + lnBalance + " > 0 ";
                        lcsqlcmd += " AND ACCD = 3 ";
                        lcsqlcmd += " AND ENTITY = :pfirm ";
                        lcsqlcmd += " AND ACT_DT <= TO_DATE('" + ldActdt.ToString("dd/MMM/yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND SCRIP_CD = :pscrip ";
                        lcsqlcmd += " AND PARTY_CODE = :pcltcode ";
                        lcsqlcmd += " AND SCRIP_CD = :pscripcode ";
                        lcsqlcmd += " AND (grsec_glcode,grsec_accd,grsec_rlcode) NOT IN (SELECT rgacid,rgaccd,rlcode FROM settlement_v WHERE EXTNSTATUS <> 'EXTN' ";
                        lcsqlcmd += " GROUP BY rgacid,rgaccd,rlcode HAVING SUM(CASE WHEN MODULE IN ('SU') THEN NVL(QTY,0) ELSE NVL(QTY * -1,0) END) = 0) ";
                        lcsqlcmd += " GROUP BY PARTY_CODE,ACT_DT,ENTRY_DT,RATIOQTY HAVING SUM(CASE WHEN MODULE IN ('DM','AF') THEN NVL(QTY,0) ELSE NVL(QTY*-1,0) END) <> 0) B ";
                        // TRUNC(ENTRY_DT) is compared with a text literal, so Oracle converts the
                        // text with the session's date format.
                        lcsqlcmd += " WHERE TRUNC(B.ENTRY_DT) <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " AND B.RATIOQTY <> 1 ";
                        lcsqlcmd += " AND ABS(B.QBAL) <= " + lnBalance + " ";
                        // A party is dropped when sec_ledger holds an RBON or ALOT credit for the
                        // scrip with a quantity above lnBalance, or one whose quantity times
                        // RATIOQTY is above lnBalance, stamped on ACT_DT.
                        lcsqlcmd += " AND NOT EXISTS (SELECT 1 FROM sec_ledger L WHERE L.mbabnparty = B.PARTY_CODE AND L.tran_cat IN ('RBON','ALOT') AND L.partytype = 'MBCA' ";
                        lcsqlcmd += " AND L.QTY > " + lnBalance + " ";
                        lcsqlcmd += " AND L.QTY > 0 ";
                        lcsqlcmd += " AND L.QTY * B.RATIOQTY > " + lnBalance + " ";
                        lcsqlcmd += " AND L.SCRIP_CODE = :pscrip ";
                        lcsqlcmd += " AND L.STAMPDT >= TO_DATE('" + ldActdt.ToString("dd/MMM/yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND L.QTY IS NOT NULL ";
                        lcsqlcmd += " AND TRUNC(L.STAMPDT) <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " ) ";
                        lcsqlcmd += " AND ABS(B.QBAL) * B.RATIOQTY <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.QBAL <> 0 ";
                        lcsqlcmd += " AND B.QBAL <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.ENTRY_DT IS NOT NULL AND TRUNC(B.ENTRY_DT) <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " AND B.ACT_DT IS NOT NULL ";
                        lcsqlcmd += " AND ABS(B.QBAL) * B.RATIOQTY <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.RATIOQTY > 0 ";
                        lcsqlcmd += " AND B.QBAL * -1 <= " + lnBalance + " ";
                        // Newest entries come first, and the insert below keeps that order in its
                        // bound arrays.
                        lcsqlcmd += " ORDER BY B.ENTRY_DT DESC ";
                    }
                    else
                    {
                        // For rows after the first, the balance comes directly from sett_ITEM_DMAF
                        // with no SETT_DP_COMMON join, and the scrip code bound as :pscripcode is
                        // returned as SCRIP_CODE.
                        lcsqlcmd += " SELECT SCRIP_CODE,CLTCODE,ACT_DT,QBAL,RATIOQTY,ENTRY_DT FROM (";
                        lcsqlcmd += " SELECT :pscripcode SCRIP_CODE,PARTY_CODE,PARTY_CODE AS CLTCODE,TO_CHAR(ACT_DT,'DD-MON-YYYY') ACT_DT,RATIOQTY,ENTRY_DT, ";
                        lcsqlcmd += " SUM(CASE WHEN MODULE IN ('DM','AF') THEN NVL(QTY,0) ELSE NVL(QTY*-1,0) END) QBAL FROM sett_ITEM_DMAF WHERE CLASS = 'Scrip' ";
                        lcsqlcmd += " AND TRUNC(ENTRY_DT) <= TO_DATE('" + ldActdt.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                        lcsqlcmd += " AND GLACCD NOT IN (0,-1) AND COALESCE(CLASSID,' ') <> 'CUST' AND COALESCE(CUST_DP_INTERNAL_REF_NO,' ')<>'**' AND EXTNSTATUS <> 'EXTN' ";
                        // Rows are kept only when inv_grace_qty, counted just for Scrip rows whose
                        // module is outside the listed set, is zero or less. Any other row counts
                        // as 0 and passes.
                        lcsqlcmd += " AND (COALESCE(CASE WHEN CLASS = 'Scrip' AND MODULE NOT IN ";
                        lcsqlcmd += " ('IN','IP','IR','DR','RI','EQ','EX','AF','DM','MX','MF','MA','MM','MO','RR','OD','DO') THEN inv_grace_qty ELSE 0 END,0) <= 0) ";
                        lcsqlcmd += " AND ACCD = 3 ";
                        lcsqlcmd += " AND ENTITY = :pfirm ";
                        lcsqlcmd += " AND ACT_DT <= TO_DATE('" + ldActdt.ToString("dd/MMM/yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND SCRIP_CD = :pscrip ";
                        lcsqlcmd += " AND PARTY_CODE = :pcltcode ";
                        lcsqlcmd += " AND SCRIP_CD = :pscripcode ";
                        lcsqlcmd += " AND (grsec_glcode,grsec_accd,grsec_rlcode) NOT IN (SELECT rgacid,rgaccd,rlcode FROM settlement_v WHERE EXTNSTATUS <> 'EXTN' ";
                        lcsqlcmd += " GROUP BY rgacid,rgaccd,rlcode HAVING SUM(CASE WHEN MODULE IN ('SU') THEN NVL(QTY,0) ELSE NVL(QTY * -1,0) END) = 0) ";
                        lcsqlcmd += " AND ENTRY_DT IS NOT NULL AND (ent_ag_internal_ref_no,0) NOT IN (SELECT INTERNAL_REF_NO,0 FROM sett_ITEM_DMAF ";
                        lcsqlcmd += " WHERE Module NOT IN ('RP','RP2','OD','DO') AND COALESCE(ent_ag_internal_ref_no,0) > 0 AND ACCD = 3 ";
                        lcsqlcmd += " AND PARTY_CODE = :pcltcode ";
                        lcsqlcmd += " AND SCRIP_CD = :pscripcode) ";
                        lcsqlcmd += " GROUP BY PARTY_CODE,ACT_DT,ENTRY_DT,RATIOQTY HAVING SUM(CASE WHEN MODULE IN ('DM','AF') THEN NVL(QTY,0) ELSE NVL(QTY*-1,0) END) <> 0) B ";
                        lcsqlcmd += " WHERE TRUNC(B.ENTRY_DT) <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " AND B.RATIOQTY <> 1 ";
                        lcsqlcmd += " AND ABS(B.QBAL) <= " + lnBalance + " ";
                        lcsqlcmd += " AND NOT EXISTS (SELECT 1 FROM sec_ledger L WHERE L.mbabnparty = B.PARTY_CODE AND L.tran_cat IN ('RBON','ALOT') AND L.partytype = 'MBCA' ";
                        lcsqlcmd += " AND L.QTY > " + lnBalance + " ";
                        lcsqlcmd += " AND L.QTY > 0 ";
                        lcsqlcmd += " AND L.QTY * B.RATIOQTY > " + lnBalance + " ";
                        lcsqlcmd += " AND L.SCRIP_CODE = :pscrip ";
                        lcsqlcmd += " AND L.STAMPDT >= TO_DATE('" + ldActdt.ToString("dd/MMM/yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND L.QTY IS NOT NULL ";
                        lcsqlcmd += " AND TRUNC(L.STAMPDT) <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " ) ";
                        lcsqlcmd += " AND ABS(B.QBAL) * B.RATIOQTY <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.QBAL <> 0 ";
                        lcsqlcmd += " AND B.QBAL <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.ENTRY_DT IS NOT NULL AND B.ENTRY_DT <= '" + ldActdt.ToString("dd-MMM-yyyy") + "' ";
                        lcsqlcmd += " AND B.QBAL IS NOT NULL ";
                        lcsqlcmd += " AND ABS(B.QBAL) <= " + lnBalance + " ";
                        lcsqlcmd += " AND B.RATIOQTY IS NOT NULL ";
                        lcsqlcmd += " AND B.QBAL + " + lnBalance + " >= 0 ";
                        // Only balances dated after the previous staging row's ACT_DT are taken.
                        // Each later row therefore picks up movements that are newer than the row
                        // before it.
                        lcsqlcmd += " AND TO_DATE(B.ACT_DT,'DD-MON-YYYY') > TO_DATE('" + Convert.ToDateTime(loTempLiquidbees.Rows[i - 1]["ACT_DT"]).ToString("dd/MMM/yyyy") + "','DD/MON/RRRR') ";
                        lcsqlcmd += " AND B.CLTCODE = :pcltcode ";
                        lcsqlcmd += " AND B.SCRIP_CODE = :pscripcode ";
                        lcsqlcmd += " ORDER BY B.ENTRY_DT DESC ";
                    }

                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsqlcmd, loldclasslibrary.gcConn);
                    // BindByName lets one value fill every occurrence of a name. :pscrip, :pfirm,
                    // :pcltcode and :pscripcode each appear several times in both query variants.
                    loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pscrip", OracleDbType.Varchar2).Value = tcScripcode;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pfirm", OracleDbType.Varchar2).Value = loldclasslibrary.gcFirmnumber;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pcltcode", OracleDbType.Varchar2).Value = lcCltcode;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pscripcode", OracleDbType.Varchar2).Value = lcScripcd;
                    loldclasslibrary.moDataadapter.Fill(loQtybalance);

                    // Rows with no matching balance add nothing to the staging table.
                    if (loQtybalance.Rows.Count > 0)
                    {
                        // This is the same stock_qty as lnBalance. It is written as a literal into
                        // PREV_BAL for every row inserted in this pass.
                        double pdqty = Convert.ToDouble(loTempLiquidbees.Rows[i]["stock_qty"]);
                        lcTscicode = new List<string>();
                        lcExch = new List<string>();
                        lcActDate = new List<string>();
                        lcBookType = new List<string>();
                        lnSellPrice = new List<double>();
                        lnBuyPrice = new List<double>();
                        lnQty = new List<double>();
                        lnqbal = new List<int>();
                        for (int k = 0; k <= loQtybalance.Rows.Count - 1; k++)
                        {
                            lcTscicode.Add(Convert.ToString(loQtybalance.Rows[k]["CLTCODE"]));
                            lcExch.Add(Convert.ToString(loQtybalance.Rows[k]["SCRIP_CODE"]));
                            lcActDate.Add((loQtybalance.Rows[k]["ACT_DT"]).ToString());
                            lcBookType.Add(Convert.ToString(loQtybalance.Rows[k]["ENTRY_DT"]));
                            lnSellPrice.Add(Convert.ToDouble(loQtybalance.Rows[k]["QBAL"]));
                            lnBuyPrice.Add(Convert.ToDouble(loQtybalance.Rows[k]["RATIOQTY"]));
                            lnQty.Add(Convert.ToDouble(loQtybalance.Rows[k]["RATIOQTY"]));
                            // QBAL is kept both as a double and as an Int32. Convert.ToInt32
                            // rounds to the nearest integer with ties to even, so 2.5 becomes 2
                            // and 3.5 becomes 4, and values outside the Int32 range throw.
                            lnqbal.Add(Convert.ToInt32(loQtybalance.Rows[k]["QBAL"]));
                        }

                        // inserting the data
                        loCommand.CommandText = "Insert into sett_temp_liquiduploadstatus(SCRIP_CODE,EXCHANGE,BOOK_TYPE,BALANCE,ACT_DT,ENTRY_DT,RATIOQTY,BORATE,LNQBAL,DATA_IND,PREV_BAL)";
                        loCommand.CommandText += " VALUES(:lcexchange,:lcscrip_code,";
                        loCommand.CommandText += "'DQ',";
                        loCommand.CommandText += ":lnqty,:lcbook_type,:ldprevious_date,:lnborateqty,:lcint_ref_no,:lcbatch_std_flag,'VACANT'," + pdqty + ")";
                        loCommand.CommandType = CommandType.Text;
                        loCommand.Transaction = loTransaction;
                        loCommand.BindByName = true;
                        // One insert runs for each balance row found, all within the open
                        // transaction.
                        loCommand.ArrayBindCount = lcTscicode.Count();

                        loCommand.Parameters.Clear();
                        loCommand.Parameters.Add(ldprevious_date).Value = lcBookType.ToArray();
                        loCommand.Parameters.Add(lcbook_type).Value = lcActDate.ToArray();
                        loCommand.Parameters.Add(lcexchange).Value = lcExch.ToArray();
                        loCommand.Parameters.Add(lcscrip_code).Value = lcTscicode.ToArray();
                        loCommand.Parameters.Add(lnborateqty).Value = lnBuyPrice.ToArray();
                        loCommand.Parameters.Add(lnqty).Value = lnSellPrice.ToArray();
                        loCommand.Parameters.Add(lcint_ref_no).Value = lnQty.ToArray();
                        loCommand.Parameters.Add(lcbatch_std_flag).Value = lnqbal.ToArray();
                        int lnbonupasell = loCommand.ExecuteNonQuery();


                        checkdatatable = new DataTable();
                        // Reads at most one staged row into a new table, with EXCHANGE renamed to
                        // cltcode and a constant QBAL of '0'. The table is recreated on every
                        // pass.
                        lcsqlcmd = " SELECT  scrip_code,EXCHANGE cltcode,TO_CHAR(ACT_DT,'DD-MON-YYYY') ACT_DT, '0' QBAL from sett_temp_liquiduploadstatus  WHERE ROWNUM <= '1' ";
                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsqlcmd, loldclasslibrary.gcConn);
                        loldclasslibrary.moDataadapter.Fill(checkdatatable);

                    }
                }
                // The commit makes the staged rows permanent before the final query reads them
                // back. From here on, a failure cannot roll the staging changes back.
                loTransaction.Commit();
                // The final query totals sec_ledger credits of tran_cat RBON or ALOT per party and
                // stamp day. It keeps only days that match an ACT_DT of a 'VACANT' staging row,
                // and only parties returned by the SETT_DP_COMMON and SETT_PIQBOO filters for this
                // firm and scrip.
                lcsqlcmd = "select distinct bo_id,scrip_code,qty,STAMPDT,Borate from ( select mbabnparty bo_id,";
                lcsqlcmd += " to_char(STAMPDT,'DD-MON-YY') STAMPDT,";
                lcsqlcmd += " :pscrip scrip_code,";
                // Borate is the value-weighted rate per unit, guarded against division by zero.
                // For example, qty 100 with total value 2500 gives 25, and a zero quantity total
                // gives 0.
                lcsqlcmd += " SUM(QTY) qty,CASE WHEN SUM(QTY) <> 0 THEN (SUM(VALUE)/SUM(QTY)) ELSE 0 END AS Borate from sec_ledger ";
                lcsqlcmd += " WHERE tran_cat in ('RBON', 'ALOT' ) and partytype = 'MBCA' and qty > 0 ";
                lcsqlcmd += " and TRUNC(STAMPDT) IN (SELECT DISTINCT TRUNC(ACT_DT) FROM sett_temp_liquiduploadstatus WHERE DATA_IND = 'VACANT') ";
                lcsqlcmd += " and mbabnparty in ( select cltcode from( select  trim(acct_no) cltcode,scrip_code from SETT_DP_COMMON  where Product_code = 'QNT' ";
                lcsqlcmd += " and status = 'Success' and batch_std_flag is null and rep_inst_no is null and process_id in ( select  process_id from ( ";
                lcsqlcmd += " Select * from SETT_PIQBOO where Total_stock > 0 and Total_qty > 0 and Instrm='CS' and product_code = 'TRA') ";
                lcsqlcmd += " where cltcode_flag = '2Y-B. - Done' and POA = 'N' ";
                lcsqlcmd += " AND entity = :pfirm ";
                lcsqlcmd += " AND scrip_code = :pscrip ";
                // Ledger rows whose tran_cat appears as a TNXTAG in the listed TAXLEDGER2 entries
                // for this firm are left out.
                lcsqlcmd += " ) GROUP BY trim(acct_no),scrip_code)) and tran_cat not in(SELECT TNXTAG from ( Select * from TAXLEDGER2 WHERE LDGITRTYPE in('SSNL','LSTL','CESL','TRXN','SSNL1') ";
                lcsqlcmd += " and DOCTYPE in('JVCH','PYMT' ) AND PAYAMT > 0 ";
                lcsqlcmd += " AND ENTITY = :pfirm)) ";
                lcsqlcmd += " AND SCRIP_CODE = :pscrip AND Entity = :pfirm ";
                lcsqlcmd += " GROUP BY mbabnparty,to_char(STAMPDT,'DD-MON-YY') ) WHERE qty > 0 ";
                // bo_id is matched against EXCHANGE because the second insert stores the client
                // code in that column. Parties whose client group contains STAFF are removed next.
                lcsqlcmd += " AND bo_id IN (SELECT EXCHANGE FROM sett_temp_liquiduploadstatus WHERE DATA_IND = 'VACANT') ";
                lcsqlcmd += " AND bo_id NOT IN (Select distinct party_code from sett_client where p_group like '%STAFF%' AND entity = :pfirm) ";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsqlcmd, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pscrip", OracleDbType.Varchar2).Value = tcScripcode;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("pfirm", OracleDbType.Varchar2).Value = loldclasslibrary.gcFirmnumber;
                int lncnt = loldclasslibrary.moDataadapter.Fill(loDataTable);
                               
                // An empty result is reported as an error and returns null, even though the
                // staging rows are already committed.
                if (loDataTable.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No records Found for Update";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The success message carries the row count. For example, 12 rows give "OK :
                // Records collected 12".
                loldclasslibrary.gcErrormessage = "OK : Records collected " + loDataTable.Rows.Count.ToString();
                return loDataTable;
            }
                
                
            catch (Exception Ex)
            {
                // The rollback runs only when a transaction was begun and still reports a
                // connection. A failure before BeginTransaction or after Commit skips it.
                int lnerrorline = 0;
                if (loTransaction != null && !(loTransaction.Connection == null))
                    loTransaction.Rollback();

                if (Regex.IsMatch(Ex.StackTrace, "(?i)line"))
                {
                    if (Conversion.Val(Regex.Match(Ex.StackTrace, "(?i)line").Index) > 0)
                        lnerrorline = (int)Conversion.Val(Regex.Match(Ex.StackTrace, @"(?i)line\s+(\d+)").Groups[1].Value);
                }
                loldclasslibrary.gcErrormessage = "E_SYSERR : " + Ex.Message + Environment.NewLine + "\t" + MethodBase.GetCurrentMethod().Name + " MODULENAME : CorporateBenefits ERRORLINE : " + lnerrorline;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The log entry records the method name, the stack trace, the composed message and
                // the firm. It also records the user id joined directly to the login IP address,
                // and the last SQL text built, which shows which step was running.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, Ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcsqlcmd);
                return null;
            }
        }
        #endregion
    }

}
