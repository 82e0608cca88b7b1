/*
 * Provides data access for institutional trade summaries: a sum of debit charges for one client
 * and scrip, a user's default download path, a client code check, and three wrappers that fetch
 * trade data through TradeTransfer. The SQL methods build Oracle text, bind named parameters
 * through DBHelper, add a "pCursor" cursor, run ExecuteDataSet and return the first table. They
 * dispose the command in finally and rethrow any failure as a plain Exception carrying only the
 * original message. The wrappers share m_DALInitconnection: they may record option history first,
 * then read TradeTransfer's result and its gcErrormessage, and always pass the connection to
 * DBConnection.Kill in finally.
 */
using DALLibrary;
using InstTradeTransfer;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Sums the charge and tax columns of debit rows (drcr 'D', status 1) for one client,
        /// exchange, book type, product, scrip, side and symbol with tttime after the given date,
        /// scoped to the connection's firm and financial year. The query aggregates with no GROUP
        /// BY, so it returns exactly one row; when nothing matches, every column is 0 rather than
        /// null. tnQuantity does not appear in the query.
        /// </summary>
        public DataTable GetInstNetRate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode, string tcScripCode, string tcBuySell, double tnMarket, int tnQuantity, DateTime tdtrandate, int tnProduct)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string lcsql = string.Empty;
            try
            {
                // nvl(sum(x),0) turns the null that SUM gives over zero rows into 0, so callers
                // can read each column as a number without null checks.
                lcsql = "Select nvl(sum(nettprice),0) nettprice,nvl(sum(strikeprice),0) strikeprice,nvl(sum(brokerage),0) brokerage, ";
                lcsql = lcsql + "nvl(sum(otherbrok),0) otherbrok,nvl(sum(stt),0) stt,nvl(sum(exchtxn),0) exchtxn,nvl(sum(servtax),0) servtax, ";
                lcsql = lcsql + "nvl(sum(educess),0) educess,nvl(sum(hieducess),0) hieducess,nvl(sum(stampduty),0) stampduty,nvl(sum(sebitax),0) sebitax, ";
                // turnover is computed per row as quantity*strikeprice and then summed. For
                // example, rows of 10×100 and 5×200 give 2000. The billamount sum is returned
                // twice, as nettamt and as billamount.
                lcsql = lcsql + "nvl(sum(billamount),0) nettamt,nvl(sum(quantity*strikeprice),0) turnover,nvl(sum(ktax),0) ktax,nvl(sum(otherstax),0) otherstax, ";
                lcsql = lcsql + "nvl(sum(cvatax),0) cvatax,nvl(sum(ipft),0) ipft,nvl(sum(cgst),0) cgst,nvl(sum(sgst),0) sgst,nvl(sum(igst),0) igst,nvl(sum(billamount),0) billamount ";
                // The table is picked at run time by appending the connection's gcFinancialyear,
                // via c4c_FinancialYearSuffix, to "conftstran_". Each financial year therefore
                // reads a different table.
                lcsql = lcsql + "from  curmonthrates.conftstran_" + c4c_FinancialYearSuffix() + " ";
                lcsql = lcsql + "         where accountid=:tcNewClientCode ";
                lcsql = lcsql + "       and drcr='D' and status=1 and ";
                // The firm number and financial year come from the shared connection object and
                // are written into the SQL text directly, not bound as parameters.
                lcsql = lcsql + "        firmnumber= " + m_DALInitconnection.gcFirmnumber + " and ";
                lcsql = lcsql + "		 exchangecode=:tcExchangecode and clientcode=:tcClientcode and ";
                lcsql = lcsql + "        FINANCIALYEAR=" + m_DALInitconnection.gnFinancialyear + " and ";
                lcsql = lcsql + "        booktype=:tcBooktypecode and productname=:tnProduct and scripcode=:tcScripCode ";
                // The comparison is strict and to_date yields midnight, so only rows stamped after
                // the start of the given day are included. A row stamped exactly at midnight of
                // that day is left out.
                lcsql = lcsql + "        and tttime>to_date(:tdtrandate,'DD/MON/YYYY') and buysell=:tcBuySell and symbol=:tnMarket ";

                dbCmd = DB.GetSqlStringCommand(lcsql);
                DBHelper.AddInParameter(ref dbCmd, "tcNewClientCode", DbType.String, tcNewClientCode);
                DBHelper.AddInParameter(ref dbCmd, "tcExchangecode", DbType.String, tcExchangecode);
                // The same client code is bound to both :tcNewClientCode (accountid) and
                // :tcClientcode (clientcode), so a row matches only when both columns equal that
                // value.
                DBHelper.AddInParameter(ref dbCmd, "tcClientcode", DbType.String, tcNewClientCode);
                DBHelper.AddInParameter(ref dbCmd, "tcBooktypecode", DbType.String, tcBooktypecode);
                DBHelper.AddInParameter(ref dbCmd, "tnProduct", DbType.Int32, tnProduct);
                DBHelper.AddInParameter(ref dbCmd, "tcScripCode", DbType.String, tcScripCode);
                // The date is sent as text in "dd/MMM/yyyy" form to match to_date's 'DD/MON/YYYY'
                // mask. The month abbreviation .NET produces must be one the Oracle session's
                // language accepts.
                DBHelper.AddInParameter(ref dbCmd, "tdtrandate", DbType.String, tdtrandate.ToString("dd/MMM/yyyy"));
                DBHelper.AddInParameter(ref dbCmd, "tcBuySell", DbType.String, tcBuySell);
                DBHelper.AddInParameter(ref dbCmd, "tnMarket", DbType.Double, tnMarket);
                DBHelper.AddCursor(ref dbCmd, "pCursor");
                ds = DB.ExecuteDataSet(dbCmd);
            }
            catch (Exception ex)
            {
                // Only the message text is kept, so callers see a base Exception, not the original
                // exception type.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }

            // ExecuteDataSet's first table holds the single aggregate row.
            return ds.Tables[0];

        }

        /// <summary>
        /// Returns the connection's gcFinancialyear unchanged, for use as the table-name suffix in
        /// GetInstNetRate.
        /// </summary>
        private string c4c_FinancialYearSuffix()
        {
            return m_DALInitconnection.gcFinancialyear;
        }

        /// <summary>
        /// Looks up the excelpath stored for the current user (CurrUserObj.UserName) and the
        /// connection's firm. The table may hold zero or several rows, and the caller must handle
        /// both cases. Here the firm number is written into the SQL as a quoted string literal.
        /// </summary>
        public DataTable getdefaultdownload()
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string lcsql = string.Empty;
            try
            {
                lcsql = "select UserName,excelpath from ftnmf.ins_block_download where UserName = :UserName and firmnumber='" + m_DALInitconnection.gcFirmnumber + "' ";
                dbCmd = DB.GetSqlStringCommand(lcsql);
                DBHelper.AddInParameter(ref dbCmd, "UserName", DbType.String, CurrUserObj.UserName);
                DBHelper.AddCursor(ref dbCmd, "pCursor");
                ds = DB.ExecuteDataSet(dbCmd);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbCmd != null)
                {

                    dbCmd.Dispose();
                }
            }

            return ds.Tables[0];
        }
        /// <summary>
        /// Checks a client code and returns its client, bank payment mode and PAN/registration
        /// details. Codes containing "%", or equal to NIEFFIN in any case, take the service-account
        /// query; any other code must match an accountid exactly, ignoring case. An empty result
        /// raises "Incorrect Client Code", which the catch block rethrows with that same message.
        /// </summary>
        public DataTable CheckClientforInst(string tcclientcode, string tcExch, string tcFamilyfilter)
        {
            DataSet ds = new DataSet();
            DbCommand dbCmd = null;
            string lcsql = string.Empty;
            // A non-empty family filter adds a case-insensitive substring match on SHORTNAME. For
            // example, "abc" matches any short name containing "ABC". The value is bound as a
            // parameter, not pasted into the SQL.
            string lcFamNameFilter = !(string.IsNullOrEmpty(tcFamilyfilter)) ? "and (upper(CLIENT.SHORTNAME) like upper('%' || :tcFamilyfilter || '%')) " : "";
            bool lbServiceAccounts;
            try
            {
                // A null tcclientcode throws here, and the catch block turns that into a plain
                // Exception.
                lbServiceAccounts = tcclientcode.Contains("%") || tcclientcode.ToUpperInvariant().Equals("NIEFFIN");
                if (lbServiceAccounts)
                {
                    // The inner query lists clients whose accountid matches a SERVICEACC pattern
                    // in LOOKUPCONTROL with SERVICECODE 'CV3' and EXCODE '1'. It is wrapped so the
                    // outer WHERE can filter on the selected MASTERLID.
                    lcsql = "select * from (SELECT IL.CATEGORYNAME,CLIENT.SHORTNAME,CLIENT.CLIENT_FIRST_NAME,CLIENT.CLIENT_MIDDLE_NAME,CLIENT.CLIENT_LAST_NAME,";
                    lcsql = lcsql + "CLIENT.DPCRITERIA, CLIENT.ACCOUNTID,CLIENT.CLIENTCODE,bank.paymentmode, ";
                    lcsql = lcsql + "CLIENT.B2CLCLIENT, INSREL.PAN, INSREL.INWARDNUMBER,CLIENT.FIRMNAME,INSREL.SEBIREGNNO,INSREL.SEBIREGNNOFO,";
                    lcsql = lcsql + "INSREL.SEBIREGNNONCM,INSREL.SEBIREGNNOCDSL,INSREL.SEBIREGNNODCX,INSREL.SEBIREGNNOEQU, CLIENT.LAN,LLC.MASTERLID ";
                    lcsql = lcsql + "FROM ACCOUNTS.ACCIDLOOKUP IL, INSPAN INSREL,LOOKUPCONTROL LLC,CLIENT ";
                    lcsql = lcsql + "LEFT OUTER JOIN ";
                    lcsql = lcsql + "( select ACCOUNTID, PAYMENTMODE  ";
                    lcsql = lcsql + "from ACCOUNTS.ACCOUNTBRANCHDET  ";
                    lcsql = lcsql + "where (accountid,bankrefno) in  ";
                    lcsql = lcsql + "(select accountid , max(bankrefno) from ACCOUNTS.accountbranchdet where ";
                    // For each account, the bank subquery keeps only the row with the highest
                    // bankrefno among active receiving rows that have no financial year. The LEFT
                    // OUTER JOIN keeps clients that have no such row, with a null paymentmode.
                    lcsql = lcsql + "nvl(activestatus,'Y')='Y' and receive='Y' and financialyear is null group by accountid) ";
                    lcsql = lcsql + ")bank on(CLIENT.ACCOUNTID=Bank.ACCOUNTID) ";
                    // The (+) markers make ACCIDLOOKUP and INSPAN outer joins, so a client with no
                    // 'BP' category or PAN row still appears with nulls in those columns.
                    lcsql = lcsql + "WHERE CLIENT.firmnumber=" + m_DALInitconnection.gcFirmnumber + " and il.firmnumber(+)=client.firmnumber AND CLIENT.LID3=IL.LID(+) AND CLIENT.FIRMNUMBER=IL.FIRMNUMBER(+) AND IL.PARENTTYPE(+)='BP' AND (upper(CLIENT.ACCOUNTID) LIKE upper(LLC.SERVICEACC) ";
                    lcsql = lcsql + "AND CLIENT.FIRMNUMBER = LLC.FIRMNUMBER) ";
                    lcsql = lcsql + "AND LLC.SERVICECODE='CV3' AND LLC.EXCODE='1' and CLIENT.ACCOUNTID = INSREL.ACCOUNTID (+)  and CLIENT.FIRMNUMBER = INSREL.FIRMNUMBER (+) ";
                    lcsql = lcsql + lcFamNameFilter;
                    // Only a wildcard code narrows the list by accountid. NIEFFIN alone returns
                    // every matching service account.
                    if (tcclientcode.Contains("%"))
                    {
                        lcsql = lcsql + "and upper(CLIENT.ACCOUNTID) like upper(:tcclientcode) ";
                    }
                    // Keeps only rows whose lookup MASTERLID is a LID with PARENTTYPE 'BK'. A null
                    // MASTERLID never passes the IN test.
                    lcsql = lcsql + ") where masterlid in ( SELECT LID FROM ACCOUNTS.ACCIDLOOKUP WHERE PARENTTYPE='BK') ";
                }
                else
                {
                    lcsql = "SELECT IL.CATEGORYNAME,CLIENT.SHORTNAME,CLIENT.CLIENT_FIRST_NAME,CLIENT.CLIENT_MIDDLE_NAME,CLIENT.CLIENT_LAST_NAME  ,CLIENT.DPCRITERIA,CLIENT.ACCOUNTID,CLIENT.CLIENTCODE ,";
                    lcsql = lcsql + "bank.paymentmode,CLIENT.B2CLCLIENT, INSREL.PAN, INSREL.INWARDNUMBER,CLIENT.FIRMNAME,INSREL.SEBIREGNNO,INSREL.SEBIREGNNONCM,";
                    // CLIENT1 is outer-joined for the requested exchange and supplies INSTCODE. A
                    // client with no CLIENT1 row for tcExch is still returned, with a null
                    // INSTCODE.
                    lcsql = lcsql + "INSREL.SEBIREGNNOCDSL,INSREL.SEBIREGNNOFO,INSREL.SEBIREGNNODCX,INSREL.SEBIREGNNOEQU,CLIENT.LAN ,CLIENT1.CLIENTCODE INSTCODE FROM CLIENT1,ACCOUNTS.ACCIDLOOKUP IL,INSPAN INSREL,CLIENT LEFT OUTER JOIN ";
                    lcsql = lcsql + "( select ACCOUNTID,PAYMENTMODE from ACCOUNTS.ACCOUNTBRANCHDET ";
                    lcsql = lcsql + "where (accountid,bankrefno) in (select accountid,max(bankrefno) from ACCOUNTS.accountbranchdet where ";
                    lcsql = lcsql + " nvl(activestatus,'Y')='Y' and receive='Y' and financialyear is null group by  ";
                    lcsql = lcsql + " accountid))bank on(CLIENT.ACCOUNTID=Bank.ACCOUNTID)";
                    lcsql = lcsql + " WHERE upper(CLIENT.ACCOUNTID) = upper(:tcclientcode) ";
                    lcsql = lcsql + "and CLIENT.firmnumber=" + m_DALInitconnection.gcFirmnumber + " and il.firmnumber(+)=client.firmnumber ";
                    lcsql = lcsql + "and CLIENT.ACCOUNTID = INSREL.ACCOUNTID (+)  ";
                    lcsql = lcsql + "and CLIENT.FIRMNUMBER = INSREL.FIRMNUMBER (+)  ";
                    lcsql = lcsql + "AND CLIENT.LID3=IL.LID(+) AND CLIENT.FIRMNUMBER=IL.FIRMNUMBER(+) AND IL.PARENTTYPE(+)='BP' ";
                    lcsql = lcsql + "and client.accountid = CLIENT1.CLIENTCODE(+)  and CLIENT.FIRMNUMBER = CLIENT1.FIRMNUMBER(+) ";
                    lcsql = lcsql + "and CLIENT1.EXCHANGE(+)=:tcExch ";
                    lcsql = lcsql + "and CLIENT1.FIRMNUMBER(+)=" + m_DALInitconnection.gcFirmnumber + " " + lcFamNameFilter;
                }
                dbCmd = DB.GetSqlStringCommand(lcsql);
                // Each bind here must match a placeholder that the chosen branch actually wrote.
                // tcFamilyfilter is bound only when its clause was added, tcclientcode on the
                // exact path or for wildcard codes, and tcExch only on the exact path. Editing one
                // side without the other breaks the command.
                if (!string.IsNullOrEmpty(tcFamilyfilter))
                    DBHelper.AddInParameter(ref dbCmd, "tcFamilyfilter", DbType.String, tcFamilyfilter);
                if (!lbServiceAccounts || tcclientcode.Contains("%"))
                    DBHelper.AddInParameter(ref dbCmd, "tcclientcode", DbType.String, tcclientcode);
                if (!lbServiceAccounts)
                    DBHelper.AddInParameter(ref dbCmd, "tcExch", DbType.String, tcExch);
                DBHelper.AddCursor(ref dbCmd, "pCursor");
                ds = DB.ExecuteDataSet(dbCmd);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    throw new Exception("Incorrect Client Code");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Returns cumulative client trades through TradeTransfer.getCumulativeClientTrade. Option
        /// history is recorded first only when tcOptiontype is not blank and the menu option is F3
        /// or F4. There is no catch block, so exceptions reach the caller with their original type.
        /// </summary>
        public DataSet getCumulativeClient(
            string tcExchangecode, 
            string tcBooktypecode, 
            int tnSettlement, 
            string tcClientCode, 
            string tcScripCode, 
            int tnBlockdeal, 
            int tnInstmark, 
            string tcBuySell, 
            double tnStrikeprice, 
            string tcOptiontype, 
            bool 
            tbCashSegment, 
            string tcMenuOptiontype)
        {
            try
            {
                DataSet loTable;
                TradeTransfer loTradeTransfer;
                if (!(string.IsNullOrWhiteSpace(tcOptiontype)) && (tcMenuOptiontype == "F3" || tcMenuOptiontype == "F4"))
                {
                    dalLDClassLibrary loCommonDatabase = new dalLDClassLibrary(CurrUserObj);
                    // The history key joins "2", exchange, book type, settlement, client, scrip, a
                    // cash flag of 1 or 0, and the institutional mark with "~". For example, E, B,
                    // 12, C1, S1, cash, 0 gives "2E~B~12~C1~S1~1~0", logged under 1435 for cash
                    // and 1437 otherwise.
                    loCommonDatabase.OptionHistory("IN", "2" + tcExchangecode + "~" + tcBooktypecode + "~" + Convert.ToString(tnSettlement) + "~" + tcClientCode + "~" + tcScripCode + "~" + (tbCashSegment == true ? "1" : "0") + "~" + Convert.ToString(tnInstmark), tbCashSegment ? 1435 : 1437, "VI1", "", "", 0, true);
                }


                loTable = null;
                loTradeTransfer = new TradeTransfer();

                loTable = loTradeTransfer.getCumulativeClientTrade(m_DALInitconnection, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstmark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment);
                // TradeTransfer reports failure through the connection's gcErrormessage rather
                // than by throwing, so that field is copied into lcErrormessage and checked after
                // the call.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loTable;

            }
            finally
            {
                // Runs on success and on failure, including when OptionHistory throws. It ends the
                // use of m_DALInitconnection for this call.
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// Same sequence as getCumulativeClient, but calls getOrderandTradedetails. Here option
        /// history depends only on the menu option being F3 or F4, whatever tcOptiontype holds.
        /// </summary>
        public DataSet getOrderandtrade(
            string tcExchangecode,
            string tcBooktypecode,
            int tnSettlement,
            string tcClientCode,
            string tcScripCode,
            int tnBlockdeal,
            int tnInstMark,
            string tcBuySell,
            double tnStrikeprice,
            string tcOptiontype,
            bool
            tbCashSegment,
            string tcMenuOptiontype)
        {
            try
            {
                DataSet loTable;
                TradeTransfer loTradeTransfer;
                if (!(string.IsNullOrWhiteSpace(tcMenuOptiontype)) && (tcMenuOptiontype == "F3" || tcMenuOptiontype == "F4"))
                {
                    dalLDClassLibrary loCommonDatabase = new dalLDClassLibrary(CurrUserObj);
                    loCommonDatabase.OptionHistory("IN", "2" + tcExchangecode + "~" + tcBooktypecode + "~" + Convert.ToString(tnSettlement) + "~" + tcClientCode + "~" + tcScripCode + "~" + (tbCashSegment == true ? "1" : "0") + "~" + Convert.ToString(tnInstMark), tbCashSegment ? 1435 : 1437, "VI1", "", "", 0, true);
                }

                loTable = null;
                loTradeTransfer = new TradeTransfer();

                loTable = loTradeTransfer.getOrderandTradedetails(m_DALInitconnection, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment);
                // Any error text left on the connection by TradeTransfer becomes an exception
                // here. The finally block still runs Kill.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loTable;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// Same sequence again, but calls TradeTransfer.getOrderwiseTrade. History is recorded only
        /// for menu options F3 or F4.
        /// </summary>
        public DataSet getOrderwisedet(
            string tcExchangecode,
            string tcBooktypecode,
            int tnSettlement,
            string tcClientCode,
            string tcScripCode,
            int tnBlockdeal,
            int tnInstMark,
            string tcBuySell,
            double tnStrikeprice,
            string tcOptiontype,
            bool tbCashSegment,
            string tcMenuOptiontype)
        {
            try
            {
                DataSet loTable;
                TradeTransfer loTradeTransfer;
                if (!(string.IsNullOrWhiteSpace(tcMenuOptiontype)) && (tcMenuOptiontype == "F3" || tcMenuOptiontype == "F4"))
                {
                    dalLDClassLibrary loCommonDatabase = new dalLDClassLibrary(CurrUserObj);
                    loCommonDatabase.OptionHistory("IN", "2" + tcExchangecode + "~" + tcBooktypecode + "~" + Convert.ToString(tnSettlement) + "~" + tcClientCode + "~" + tcScripCode + "~" + (tbCashSegment == true ? "1" : "0") + "~" + Convert.ToString(tnInstMark), tbCashSegment ? 1435 : 1437, "VI1", "", "", 0, true);
                }

                loTable = null;
                loTradeTransfer = new TradeTransfer();

                loTable = loTradeTransfer.getOrderwiseTrade(m_DALInitconnection, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment);

                // An error from getOrderwiseTrade is carried only in gcErrormessage, so this check
                // is what turns it into an exception.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loTable;

            }
            finally
            {
                // Always applied, even after an error is raised from gcErrormessage.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

    }
}
