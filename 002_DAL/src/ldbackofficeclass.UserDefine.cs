/*
 * Reads back-office holding and journal rows for one client of the firm set on the shared
 * ldclasslibrary object and returns them as a DataTable. Each public method runs the same steps:
 * it requires gcConn to be open already, refuses to run in a 32-bit process on a 64-bit OS, builds
 * a fixed Oracle SELECT with :firmnumber and :clientcode bind variables, fills a table through an
 * OracleDataAdapter stored on the shared object, and reports the outcome in gcErrormessage. Every
 * failure returns null, so callers tell the cases apart only by that message. A call that finds no
 * rows closes the shared connection, so the caller has to reopen it before the next call or that
 * call stops at the connection check.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    public partial class ldbackofficeclass : DalDispose
    {
        /// <summary>
        /// Returns one row per s_holddetail record of the client, with turnover, brokerage and
        /// charge columns and two totals derived in SQL; a closed connection, a bitness mismatch,
        /// no rows or an exception each give null with a message in gcErrormessage.
        /// </summary>
        public DataTable getTurnOverBrokerage(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // Open is the only accepted state, and this method never opens the connection itself,
            // so the caller must open gcConn first.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect Back office";
                return null;
            }
            // This check runs after the connection check, so the branch is only reached with an
            // open connection, which it closes before returning null.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To Run Back Office Application Please Install x64 Version";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcstring = string.Empty;
            DataTable ldtOrderDetail = new DataTable();
            try
            {
                lcstring = "select firm_number ,to_client_code ,to_exchange ,to_segment ,to_security_code ,to_isin_code ";
                lcstring += ",shares_qty, scrip_shares_qty";
                // nvl turns NULL amounts into 0 so these two columns hold numbers even for records
                // missing the values, while the charge columns below keep NULL.
                lcstring += ",quantity ,to_price,nvl(net_amt_payable,0) as Brok_gross_amt, nvl(NET_TURN_AMT,0)  AS TURN_AMT  ";
                lcstring += ",nvl(BASIS_BROKERAGE_, '0') as BAS_BROK,nvl(BASIS_BROKERAGE, '0') as BAS_BROK_AMT,";
                lcstring += "exchange_charges ,SEBI_Levy,STT,broker_charges,CESS_AMT,STAXONBASIS  as BASIS_SVAT";
                lcstring += ",tnc_charges,stamp_duty,NVL(refund_brokerage,0) as REFUND_BROKERAGE,CHARGES1  as Channel_FEE ";
                // Other_Chrgs is tnc_charges minus seven charge columns, rounded to two decimals:
                // tnc 100, cess 5, exchange 10, service tax 18, STT 20, stamp duty 2, pm 1 and
                // departmental 4 give 100 - 60 = 40.
                lcstring += ",round(to_number(tnc_charges - (cess_amt + exchange_charges + servicetax+stt+stampduty+pm_charges+departmental_charges ),'99999999999999.9'),2) as Other_Chrgs ";
                // Net_Brok uses the raw columns, not the nvl results, so a NULL in net_amt_payable
                // or net_turn_amt makes it NULL.
                lcstring += ",SERVICETAX  as Service_Tax,(net_amt_payable-net_turn_amt)  as Net_Brok ";
                // totcharges adds basis brokerage, service tax and departmental charges to
                // tnc_charges less five charges; with the numbers above and basis brokerage 50 it
                // is (100 - 55) + (50 + 18 + 4) = 117.
                lcstring += " ,to_number((tnc_charges - (cess_amt + exchange_charges + servicetax+stt+stampduty))+(basis_brokerage + servicetax + departmental_charges),'999999999999999.9') as totcharges";
                // The firm and client values stay bind variables, so neither is spliced into the
                // statement text.
                lcstring += "  from s_holddetail where firm_number = :firmnumber";
                lcstring += " AND to_Client_Code = :clientcode";

                OracleCommand loCommand = new OracleCommand(lcstring, loldclasslibrary.gcConn);
                // BindByName makes ODP.NET match parameters to :firmnumber and :clientcode by
                // name; without it they would bind by position in the order added.
                loCommand.BindByName = true;
                // A null firm number or client code becomes DBNull, and an Oracle comparison with
                // NULL matches no row, so such input ends in the No Data Found path.
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));
                // The adapter is kept on the shared object, replacing any adapter an earlier call
                // stored there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                // Fill uses the already-open connection and leaves it open.
                int count = loldclasslibrary.moDataadapter.Fill(ldtOrderDetail);
                if (ldtOrderDetail.Rows.Count == 0)
                {

                    // Only this empty-result path closes the connection; the success and exception
                    // paths leave it as they found it.
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Found ";
                    return null;
                }
                // On success the message carries the row count, so three rows give "Total Record
                // Found :3", and the connection stays open for the next query.
                loldclasslibrary.gcErrormessage = "Total Record Found :" + ldtOrderDetail.Rows.Count.ToString();
                return ldtOrderDetail;
            }
            catch (Exception ex)
            {
                // The exception path puts the exception message in gcErrormessage.
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    // The number after the first ":line" is read; for "...cs:line 42" it is 42.
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineNo);
                }
                return null;
            }
        } 

        /// <summary>
        /// Returns the client's s_holddetail rows summed per firm, source client, exchange and
        /// segment, target exchange and segment, ISIN, security code and price, with the three
        /// quantity columns totalled.
        /// </summary>
        public DataTable getUserDefineDetailsII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect Back office";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To Run Back Office Application Please Install x64 Version";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcstring = string.Empty;
            DataTable ldtOrderDetail = new DataTable();
            try
            {
                // decode maps to_segment 'DEMAT' to 'DEMAT' and every other value, NULL included,
                // to 'CASH'; TRAN_CAT below follows the same split with 'D' and 'C'.
                lcstring = "select FIRM_NUMBER,FROM_CLIENT_CODE,EXCHANGE,SEGMENT,to_client_code,to_exchange,to_segment,decode(to_segment,'DEMAT','DEMAT','CASH') AS STYPE ";
                // DEMAT rows identify the security by ISIN code, all others by security code.
                lcstring += ",decode(to_segment,'DEMAT',to_isin_code,to_security_code) as SECURITY_CODE,to_isin_code,sum(quantity) as QUANTITY,sum(shares_qty) as shares_qty  ";
                lcstring += ",sum(scrip_shares_qty) as scrip_shares_qty, decode(to_segment,'DEMAT','D','C') as TRAN_CAT,to_price ";
                lcstring += "from s_holddetail where firm_number = :firmnumber AND to_Client_Code = :clientcode";
                // Grouping includes to_price, so two rows at price 10 with quantities 5 and 7
                // collapse into one row with QUANTITY 12, while a third row at price 11 stays
                // separate.
                lcstring += " group by FIRM_NUMBER,FROM_CLIENT_CODE,EXCHANGE,SEGMENT,to_client_code,to_exchange,to_segment,to_isin_code,to_security_code,to_price";

                OracleCommand loCommand = new OracleCommand(lcstring, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int count = loldclasslibrary.moDataadapter.Fill(ldtOrderDetail);
                // As in the turnover query, an empty result closes the connection and returns
                // null.
                if (ldtOrderDetail.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Found ";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total Record Found :" + ldtOrderDetail.Rows.Count.ToString();
                return ldtOrderDetail;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineNo);
                }
                return null;
            }
        } 

        /// <summary>
        /// Returns the client's journal lines from SCRIPTFILE joined to SCRIPTDETAILFILE,
        /// restricted to journal type '15' and journal lines '1' and '3', ordered by order number.
        /// </summary>
        public DataTable getUserDefine(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect Back office";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To Run Back Office Application Please Install x64 Version";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcstring = string.Empty;
            DataTable ldtOrderDetail = new DataTable();
            try
            {
                // The WHERE clause keeps only JOURNALTYPE '15', so TYPECODE in this result is
                // always 'DM'.
                lcstring = "SELECT DISTINCT    A.FIRM_NUMBER, A.FROM_CLIENT_CODE, A.EXCHANGE, A.SEGMENT, A.SECURITY_CODE, A.ISIN_CODE, A.JOURNALTYPE,DECODE(A.JOURNALTYPE,'15','DM','PC') AS TYPECODE ";
                lcstring += ", B.ORDER_NO, B.ORDER_DATE, B.DELIVERY_INSTRUCTION_NO AS TRANS_NO,decode(length(B.CHILD_ORDER_NUMBER),0, B.ORDER_DATE,nvl(B.CHILD_ORDER_NUMBER,'') ) as TRANS_DATE,B.BUY_SELL AS TRANSTYPE, B.QUANTITY, B.PRICE ";
                // Hyphens are stripped only for the test: Oracle treats '' as NULL and decode
                // matches NULL to NULL, so a SEARCH_PARTY of '--' or NULL yields B.PAYOUTTO, while
                // 'AB-12' is returned unchanged with its hyphens.
                lcstring += ",B.BROKERAGE_PERCENTAGE,B.CONTRACT_NO,DECODE(REPLACE(A.SEARCH_PARTY,'-',''), '',B.PAYOUTTO,A.SEARCH_PARTY) as  SEARCH_PARTY ";
                lcstring += ",B.SHARES_QUANTITY,B.EXCHNAGE_TRANSACTION_NUMBER,nvl(B.BROKERAGE_RATE,0) AS BROKERAGE_RATE,nvl(B.BROKERAGE_AMOUNT,0) AS BROKERAGE_AMOUNT,B.STT,B.TURNOVERTAXRATE,B.TURNOVERTAXAMOUNT ";
                lcstring += ",B.STATE,B.TO_CLIENT_CODE,B.ORDER_TYPE,nvl(B.NSE_BROKERAGE_AMOUNT,0) AS NSE_BROKERAGE_AMOUNT,nvl(B.BSE_BROKERAGE_AMOUNT,0) AS BSE_BROKERAGE_AMOUNT  ";
                lcstring += ",B.NSE_VOLUME_CHARGES,B.BSE_VOLUME_CHARGES,B.STAMP_CHARGES,B.SEBI_FEE,B.NSE_SETTLEMENT_CHARGES ";
                lcstring += ",B.BSE_SETTLEMENT_CHARGES,B.INTEREST_AMOUNT,B.BILLING_AMOUNT,B.SERVICE_TAX  ";
                lcstring += ",B.TRANSFER_RATE,B.TRANSFER_AMOUNT,B.CHARGES ";
                // Header and detail rows are matched on firm, source client, exchange, segment,
                // journal type and journal number; DISTINCT drops combined rows that come out
                // identical.
                lcstring += "FROM SCRIPTFILE A, SCRIPTDETAILFILE  B   WHERE A.FIRM_NUMBER = B.FIRM_NUMBER AND A.FROM_CLIENT_CODE = B.FROM_CLIENT_CODE AND   ";
                lcstring += "A.EXCHANGE           = B.EXCHANGE         AND A.SEGMENT             = B.SEGMENT   ";
                lcstring += "AND A.JOURNALTYPE=B.JOURNALTYPE    AND A.JOURNALNO           = B.JOURNALNO        AND A.JOURNALLINE         IN ('1','3') AND A.FIRM_NUMBER=B.FIRM_NUMBER ";
                lcstring += "AND A.JOURNALTYPE='15' AND A.FIRM_NUMBER = :firmnumber";
                // Unlike the s_holddetail queries, the client filter here is on FROM_CLIENT_CODE
                // rather than to_client_code.
                lcstring += " AND A.FROM_CLIENT_CODE = :clientcode ";
                lcstring += " order by B.ORDER_NO ";

                OracleCommand loCommand = new OracleCommand(lcstring, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                loldclasslibrary.moDataadapter.Fill(ldtOrderDetail);
                // Rows.Count after Fill decides between the empty and success paths.
                if (ldtOrderDetail.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Found ";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total Record Found :" + ldtOrderDetail.Rows.Count.ToString();
                return ldtOrderDetail;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineNo);
                }
                return null;
            }
        } 

        /// <summary>
        /// Returns the client's s_holddetail rows with columns renamed for display, such as
        /// Transaction_Amount, Payable, Settlement_fees and Reference.
        /// </summary>
        public DataTable getUserDefineGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect Back office";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To Run Back Office Application Please Install x64 Version";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcstring = string.Empty;
            DataTable ldtOrderDetail = new DataTable();
            try
            {
                lcstring = "select to_client_code as Client_Code,basis_brokerage_,str_amt as Transaction_Amount ";
                // round_amt is facebase rounded in SQL to two decimals, so 12.345 becomes 12.35.
                lcstring += ",basis_brokerage as brok_amt,round(facebase,2) as round_amt,net_amt_payable as Payable ";
                // to_segment is selected twice, as From_Seg and to_seg, so both columns hold the
                // same value; From_Ex and To_Exch come from two different columns, to_exch and
                // to_exchange.
                lcstring += ",gconscharges as Settlement_fees,to_exch as From_Ex,to_segment as From_Seg,to_exchange as To_Exch ";
                lcstring += ",to_segment as to_seg,BILL_REFERENCE_NO as Reference,service_tax as Total_Service_Tax,staxonbasis ";
                // to_client_code appears a second time here under its own name, alongside
                // Client_Code from the start of the list.
                lcstring += ",STAXONOTHCH,module_type,narration as Narration,STT,tnc_charges as TRANSACTION_CHARGE,exchange_charges as EXCHANGE_CHARGES,firm_number,to_date,to_client_code,inter_Scheme_,to_Scheme_";
                lcstring += "  from s_holddetail where firm_number = :firmnumber AND to_Client_Code = :clientcode";

                OracleCommand loCommand = new OracleCommand(lcstring, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int count = loldclasslibrary.moDataadapter.Fill(ldtOrderDetail);
                // An empty result again closes the shared connection before returning null.
                if (ldtOrderDetail.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Found ";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total Record Found :" + ldtOrderDetail.Rows.Count.ToString();
                return ldtOrderDetail;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineNo);
                }
                return null;
            }
        } 

        /// <summary>
        /// Returns the client's s_holddetail rows with order quantities, a derived book type,
        /// exchange and depository identifiers and service-tax columns.
        /// </summary>
        public DataTable getSmsInformation(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect Back office";
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "To Run Back Office Application Please Install x64 Version";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcstring = string.Empty;
            DataTable ldtOrderDetail = new DataTable();
            try
            {
                // nvl makes ordqty and execquantity 0 instead of NULL.
                lcstring = "select to_client_code as client_code,nvl(to_orderqty,0) as ordqty,nvl(to_priceexe,0) as execquantity";
                // The nested decode tests, in order, length of book_type, module_type,
                // inter_scheme_ and to_scheme_; whenever a test yields 0 the result is
                // to_book_type.
                lcstring += ",module_type,decode(length(book_type),0,to_book_type,decode(length(module_type),0,to_book_type,";
                lcstring += "decode(length(inter_scheme_),0,to_book_type,decode(length(to_scheme_),0,to_book_type,";
                // Past those four tests, book_type 'P' becomes 'Pro', 'N' becomes 'Cli' and any
                // other value yields to_book_type; the raw value is also returned as book.
                lcstring += "decode(book_type,'P','Pro','N','Cli',to_book_type))))) as book_type,book_type as book";
                lcstring += ",module_type as type,to_exchange as toexchange,to_segment as tosegment,to_body as tobody,";
                // DP joins depository, DP id and client DP id with ||, which in Oracle skips NULL
                // parts, so 'A', NULL and '12' give 'A12'.
                lcstring += "to_client_exchid as to_code,to_depository||to_dp_id||to_cltdpid as DP,inter_scheme_,to_scheme_";
                lcstring += ",STAXONOTHCH,STAXONBASIS,BROKERAGEPY_REFERENCE_NO,STAXONSO,STAXONSC,STAXONCA,STAXONLR,seqno,to_date";
                lcstring += ",stat_charges,from_securitycode";
                lcstring += " from s_holddetail where firm_number = :firmnumber AND to_client_code = :clientcode";

                OracleCommand loCommand = new OracleCommand(lcstring, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);

                int count = loldclasslibrary.moDataadapter.Fill(ldtOrderDetail);
                // No rows closes the connection and returns null, as in the other methods.
                if (ldtOrderDetail.Rows.Count == 0)
                {

                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data Found ";
                    return null;
                }
                // Success leaves the connection open and puts the row count in the message.
                loldclasslibrary.gcErrormessage = "Total Record Found :" + ldtOrderDetail.Rows.Count.ToString();
                return ldtOrderDetail;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineNo);
                }
                return null;
            }
        }

    }
}
