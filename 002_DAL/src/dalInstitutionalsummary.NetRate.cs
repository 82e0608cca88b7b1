/*
 * Builds SQL text for institutional trade summaries, per-user default downloads and institution
 * client lookups, and runs it through objDatabase. It also hands cumulative-client and
 * order-and-trade requests to TradeTransfer. Each query method follows the same order: build the
 * string, create a text command, add the CURSOR parameter, run ExecuteDataSet, dispose the command
 * in finally, and return the first table. Query failures are rethrown as a plain Exception that
 * keeps only the message. The two delegating methods share dcLib with TradeTransfer, copy its
 * error text into gcErrormessage, and always pass dcLib to DBConnection.Kill, even when an error
 * is thrown.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using InstTradeTransfer;
using Model;
using System.Linq;

namespace DAL
{
    public partial class dalInstitutionalsummary: DalDispose
    {
        /// <summary>
        /// Returns grouped totals from Sett_inst for one client, scrip, trade date, side, product
        /// and market, with the scrip name added from the scrip master. Every filter value is
        /// placed into the SQL as quoted text. tnProduct and tnMarket use their default string
        /// form, and the date uses the dd-MMM-yyyy pattern. Client_code is compared with LIKE, so
        /// any SQL wildcard in tcNewClientCode matches as a pattern, while the Client column must
        /// match exactly.
        /// </summary>
        public DataTable GetInstNetRate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode
                                        , string tcScripCode, string tcBuySell, double tnMarket, int tnQuantity
                                        , DateTime tdtrandate, int tnProduct)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand objCommand = default;
            string lcquery = string.Empty;
            try
            {
                // Record types 1, 2 and 6 feed the net buy/sell columns, 3 feeds the pending
                // columns and 5 feeds the carry columns. Quantities count only where the
                // Qntypresent or Qntypremain flag is 'Q', but values add up every matching row.
                // The COUNT columns return NULL for rows that don't match, so only matching rows
                // are counted. Ocl is always 0 and RecordType is always '1'. The inner join drops
                // any grouped row whose scrip has no master row with merge='0' on an exchange
                // present in risk_markets.
                lcquery = @"	Select Bk.Scrip_name, T.Exchange_code, T.Book_type_code, T.Number_date , T.Scripcode"
                          + @"		, T.Nbuy_qtty 		Nbuy_qtty "
                          + @"		, T.Nsell_qtty 		Nsell_qtty "
                          + @"		, T.Nbuy_value  As	Nbuy_value  "
                          + @"		, T.Nsell_value As 	Nsell_value "
                          + @"		, T.Npen_buyqtty	Npen_buyqtty	"
                          + @"		, T.Npen_sellqtty 	Npen_sellqtty	"
                          + @"		, T.Ncarry_buyqtty	Ncarry_buyqtty	"
                          + @"		, T.Ncarry_sellqtty Ncarry_sellqtty "
                          + @"		, T.Npen_buyprice 	Npen_buyprice	"
                          + @"		, T.Npen_sellprice 	Npen_sellprice	"
                          + @"		, T.Ncarry_buyprice Ncarry_buyprice "
                          + @"		, T.Ncarry_sellprice  Ncarry_sellprice "
                          + @"		, T.Ocl Ocl, T.Npenorder_buycnt  Npenorder_buycnt"
                          + @"		, T.Npenorder_sellcnt Npenorder_sellcnt"
                          + @"		, T.N_buycnt N_buycnt, T.N_sellcnt N_sellcnt"
                          + @"		, T.T_buycnt T_buycnt, T.T_sellcnt T_sellcnt,'1' RecordType"
                          + @"  	From"
                          + @"		(Select exchange_code, book_type_code, scripcode, number_date "
                          + @"		, Sum(Case when (Record_type in ('1','2','6')) and Buy_sell ='B' and Qntypresent='Q' then Totalqtty*20 else 0 END) Nbuy_qtty"
                          + @"		, Sum(Case when (Record_type in ('1','2','6')) and Buy_sell ='S' and Qntypresent='Q' then Totalqtty*20 else 0 END) Nsell_qtty"
                          + @"		, Sum(Case when Record_type in ('1','2','6') and Buy_sell ='B' THEN Brokemkt_rate*Totalqtty*20 else 0 END) Nbuy_value"
                          + @"		, Sum(Case when Record_type in ('1','2','6') and Buy_sell ='S' THEN Brokemkt_rate*Totalqtty*20 else 0 END) Nsell_value"
                          + @"		, Sum(Case when Record_type='3' and Buy_sell ='B' and Qntypremain='Q' then Totalqtty*20 else 0 END) Npen_buyqtty"
                          + @"		, Sum(Case when Record_type='3' and Buy_sell ='S' and Qntypremain='Q' then Totalqtty*20 else 0 END) Npen_sellqtty"
                          + @"		, Sum(Case when Record_type  in ('5') and Buy_sell ='B' and Qntypremain='Q' then Totalqtty*20 else 0 END) Ncarry_buyqtty"
                          + @"		, Sum(Case when Record_type  in ('5') and Buy_sell ='S' and Qntypremain='Q' then Totalqtty*20 else 0 END) Ncarry_sellqtty"
                          + @"		, Sum(Case when Record_type='3' and Buy_sell ='B' THEN Brokemkt_rate*totalqtty*20 else 0 END) Npen_buyprice"
                          + @"		, Sum(Case when Record_type='3' and Buy_sell ='S' THEN Brokemkt_rate*totalqtty*20 else 0 END) Npen_sellprice"
                          + @"		, Sum(Case when Record_type  in ('5') and Buy_sell ='B' THEN Brokemkt_rate*totalqtty*20 else 0 END) Ncarry_buyprice"
                          + @"		, Sum(Case when Record_type  in ('5') and Buy_sell ='S' THEN Brokemkt_rate*totalqtty*20 else 0 END) Ncarry_sellprice"
                          + @"		, 0 Ocl"
                          + @"		, Count(Case when (Record_type  in ('5','6')) and Buy_sell ='B' THEN Record_type else null end) Npenorder_buycnt"
                          + @"		, Count(Case when (Record_type  in ('5','6')) and Buy_sell ='S' THEN Record_type else null end) Npenorder_sellcnt"
                          + @"		, Count(Case when (Record_type  in ('1','2','5','6')) and Buy_sell ='B' THEN Record_type else NULL END) N_buycnt"
                          + @"		, Count(Case when (Record_type  in ('1','2','5','6')) and Buy_sell ='S' THEN Record_type else NULL END) N_sellcnt"
                          + @"		, Count(Case when Record_type  in ('3') and Buy_sell ='B' THEN Record_type else NULL END) T_buycnt"
                          + @"		, Count(Case when Record_type  in ('3') and Buy_sell ='S' THEN Record_type else NULL END) T_sellcnt,'1' RecordType"
                          + @"	From "
                          + "Sett_inst "
                          + "	Where Client_code like '" + QuoteSafe(tcNewClientCode) + @"' "
                          + "       And Firm_no ='" +dcLib.gcFirmnumber+@"' "
                          + @"      and Exchange_code='" + QuoteSafe(tcExchangecode) + @"' "
                          + @"		And Record_type in ('1','2','3','5','6','7')"
                          + @"		And FinYear ='" + dcLib.gcFinancialyear +@"' And Firm ='"+ dcLib.gcFirmnumber+@"'"
                          + @"		And Year ='" + dcLib.gnFinancialyear+ @"' And Exchange ='" + QuoteSafe(tcExchangecode) + @"'"
                          + @"		And Booktype ='" + QuoteSafe(tcBooktypecode) + @"' And Product ='" +tnProduct+ @"' And Client ='" + QuoteSafe(tcNewClientCode) + @"' And Scripcode ='" + QuoteSafe(tcScripCode) + @"'"
                          + @"      And number_date ='" + tdtrandate.ToString("dd-MMM-yyyy")+ @"' And Buy_sell ='" + QuoteSafe(tcBuySell) + @"' And Market = '" +tnMarket+ @"'"
                          + @"		Group by exchange_code, book_type_code, scripcode, number_date  "
                          + @"	) T"
                          + @"	Inner Join "
                          + @"	(Select bk1.exchange_code, bk1.scrip_name, bk1.scrip_code, bk1.system_open, bk1.bhav_cpname"
                          + @"		, bk1.bhav_expirydate, bk1.bhav_instname, bk1.strike_price"
                          + @"		, bk1.nclscrip "
                          + @"	From (select * from risk_scripmaster where merge='0') bk1 "
                          + @"	Inner join risk_markets bk2 on bk1.exchange_code =bk2.exchange_code  "
                          + @"	) Bk "
	                      + @"On  T.Scripcode=Bk.Scrip_code and T.Exchange_code=Bk.Exchange_code "
                          + @"Order by scripcode";
                // A text command is built from the string, and DBHelper attaches a parameter named
                // CURSOR before the command runs.
                objCommand = objDatabase.GetSqlStringCommand(lcquery);
                DBHelper.AddCursor(ref objCommand, "CURSOR");
                ds = objDatabase.ExecuteDataSet(objCommand);
            }
            catch (Exception e)
            {
                // Only the message survives the rethrow, so callers can't catch a specific
                // provider exception type.
                throw new Exception(e.Message);
            }
            finally
            {
                // The command is created only after the query string is built, so it can still be
                // null here if the command was never created.
                if (objCommand != null)
                {

                    objCommand.Dispose();
                }
            }
            // An empty result still yields a table with no rows, because the query always returns
            // one result set.
            return ds.Tables[0];
        }
        /// <summary>
        /// Lists the download names for the current user and the firm number, and adds the exchange
        /// code. The inner join keeps only rows whose exchange exists in risk_exchangemaster. The
        /// user and firm conditions are in the ON clause, which filters the same way a WHERE would
        /// for an inner join.
        /// </summary>
        public DataTable getdefaultdownload()
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand objCommand = default;
            string lcquery = string.Empty;
            try
            {
               // The user name goes through QuoteSafe, but the firm number is inserted as it
               // stands.
               lcquery = @"Select download_name, clientcode,ex.exchange_code from alderia_systemdownload ld" +
                      @" inner join risk_exchangemaster ex on  ld.exchange_code=ex.exchange_code and ld.USER_ID ='" + QuoteSafe(CurrUserObj.UserName) +
                     @"' and clientcode='"+dcLib.gcFirmnumber+"'";
                objCommand = objDatabase.GetSqlStringCommand(lcquery);
                DBHelper.AddCursor(ref objCommand, "CURSOR");
                ds = objDatabase.ExecuteDataSet(objCommand);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (objCommand != null)
                {

                    objCommand.Dispose();
                }
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Looks up institution clients by alias and returns the first table, throwing when no row
        /// is found. An exact code such as "ABC1" takes the first branch, which also filters by
        /// exchange type and fincode. A code containing '*', or the word ALL, takes the second
        /// branch, which lists clients across the firm instead. A null tcclientcode fails at the
        /// Contains call and reaches the caller as a plain Exception.
        /// </summary>
        public DataTable CheckClientforInst(string tcclientcode,string tcExch,string tcFamilyfilter,int lninstshortcodefield)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand objCommand = default;
            string lcquery = string.Empty;
            // The family filter begins with "and", so it can be added to the end of either
            // branch's WHERE clause. When tcFamilyfilter is empty, nothing is added.
            string lcFamilyfilter = (!string.IsNullOrEmpty(tcFamilyfilter)) ? "and admi.famcode = '" + QuoteSafe(tcFamilyfilter) + "'" : "";
            try
            {
                // The ALL check ignores case, so "all" or "All" also take the listing branch.
                if (!tcclientcode.Contains("*") && !tcclientcode.ToUpperInvariant().Equals("ALL"))
                {
                    // Only this branch selects the constant lncounter column, so the returned
                    // tables differ by one column depending on the branch.
                    lcquery ="	 	  Select admi.fincode CLIENT_POLICY, admi.shortname ClientName,admi. bankinstitute   Client_code,"
                            +"              admi.fincode AccCode, coad.COADIṞALIAS CLIENTCODE,admi.shortname CLIENT_CLIENT_NAME     "
                            +"	    	,'1' CLIENT_POLICY, admi.inst_cltype FIRM_INST_CODE  "
                            +"			,admi.shortname    FIRM_INST_NAME  "
                            +"			,admi.inst_settflag   FIRM_INST_SETTFLAG "
                            +"			,'1'   FIRM_INST_SETDESC,admi.inst_cltype FIRM_INST_CLIENT_TYPE "
                            +"	   	,admi.inst_shortcode,'' CLIENT_CLIENT_SETDESC,0 lncounter "
                            +"	FROM COADE COAD "
                            +"	INNER JOIN ADDON_MASTER_INSTITUTION ADMI "
                            +"		ON admi. bankinstitute=COAD.COADETYPE AND admi.NCODESHORTNAME=coad.COADEPANNO and admi.firmno=coad.COADEFIRMNO "
                            +"             WHERE coad.COADIṞALIAS = '" + QuoteSafe(tcclientcode) + "'"
                            +"             AND admi.FirmNo='" + dcLib.gcFirmnumber + "'"
                            +"             AND admi.inst_cltype = '" + QuoteSafe(tcExch.PadRight(4, ' ')) + "'"
                            +"             AND admi.fincode = '" + dcLib.gcFirmnumber + "' " + lcFamilyfilter;
                }
                else
                {
                    lcquery =       "	 	  Select admi.fincode CLIENT_POLICY, admi.shortname ClientName,admi. bankinstitute   Client_code,"
                                   +"              admi.fincode AccCode, coad.COADIṞALIAS CLIENTCODE,admi.shortname CLIENT_CLIENT_NAME     "
                                   +"	    	,'1' CLIENT_POLICY, admi.inst_cltype FIRM_INST_CODE  "
                                   +"			,admi.shortname    FIRM_INST_NAME  "
                                   +"			,admi.inst_settflag   FIRM_INST_SETTFLAG "
                                   +"			,'1'   FIRM_INST_SETDESC,admi.inst_cltype FIRM_INST_CLIENT_TYPE "
                                   +"	   	,admi.inst_shortcode,'' CLIENT_CLIENT_SETDESC  "
                                   +"	FROM COADE COAD  "
                                   +"	INNER JOIN (SELECT * FROM ADDON_MASTER_INSTITUTION WHERE ";
                    // Zero means no short-code filter. COALESCE turns a null INST_SHORTCODE into
                    // 0, so a nonzero argument never matches rows where it is null.
                    if (lninstshortcodefield != 0)
                    {
                        lcquery += "COALESCE(INST_SHORTCODE,0) = " + lninstshortcodefield + " AND ";
                    }
                    // The firm condition closes the subquery's WHERE, which is why the optional
                    // short-code condition above ends in AND.
                    lcquery += "FirmNo='" + dcLib.gcFirmnumber + "'"
                             + "		)ADMI ON admi. bankinstitute=COAD.COADETYPE AND admi.NCODESHORTNAME=coad.COADEPANNO and admi.firmno=coad.COADEFIRMNO"
                             + "	WHERE 1 = 1 ";
                    lcquery += lcFamilyfilter + "";
                    // Only codes containing '*' add an alias condition. The ALL input adds none
                    // and leaves the other filters to limit the rows.
                    if (tcclientcode.Contains("*"))
                    {
                        lcquery += "  and coad.COADIṞALIAS like '" + QuoteSafe(tcclientcode) + "'";
                    }
                    lcquery += @"    AND CLIENT.client_client_status ='A';  ";
                }
                objCommand = objDatabase.GetSqlStringCommand(lcquery);
                DBHelper.AddCursor(ref objCommand, "CURSOR");
                ds = objDatabase.ExecuteDataSet(objCommand);
                // The exception thrown here is caught just below and rethrown with the same
                // message, so callers see this text.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    throw new Exception("Wrong Client Code  or Client Not Active");
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (objCommand != null) objCommand.Dispose();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Fetches cumulative client data through TradeTransfer using the shared dcLib, and may
        /// first record an option-history entry. There is no catch block, so exceptions from the
        /// history call or the trade call reach the caller unchanged. The finally block still ends
        /// the dcLib connection.
        /// </summary>
        public DataSet getCumulativeClient(string tcExchangecode, string tcBooktypecode, int tnSettlement
                                           , string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstmark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype
                                          , int tnProductcode, string tcTerminal, string tcEltalioTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            try
            {
                // Logging needs a non-blank option type and a menu type of "O" or "E".
                // tbCashSegment chooses both the label text and which of the two history ids is
                // sent.
                if (!String.IsNullOrWhiteSpace(tcOptiontype) && (tcMenuOptiontype == "O" || tcMenuOptiontype == "E"))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OptionCumulativeClients"
                                                                     , "  tcExchangecode:- " + tcExchangecode + " - " + " tcBooktypecode:- " + tcBooktypecode
                                                                     + " - " + "tnSettlement:- " + Convert.ToString(tnSettlement) + " - " + "tcClientCode:- " + tcClientCode + " - "
                                                                     + "tcScripCode:- " + tcScripCode + " - " + (tbCashSegment ? "Cash Exposure" : "Future Exposure") + " - "
                                                                     + "tnInstmark:" + Convert.ToString(tnInstmark) + (string.IsNullOrWhiteSpace(tcTerminal) ? "" : " - " + tcTerminal)
                                                                     , tbCashSegment ? 1435 : 1437, "View", "", "", 0, true, 1);

                DataSet ds = null;

                TradeTransfer tndr = new TradeTransfer();
                // In this call tcEltalioTerminalid follows the start and end times, unlike this
                // method's own parameter order. Keep that order when editing.
                ds = tndr.getCumulativeClientTrade(dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstmark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment,tnProductcode,tcTerminal,tcStarttime,tcEndtime, tcEltalioTerminalid, tnClearingmethod);
                
                // The error text is read from dcLib after the call and copied to this object
                // before it is checked.
                gcErrormessage = dcLib.gcErrormessage;
                // The error check comes only after the copy, because TradeTransfer reports failure
                // through dcLib's error text rather than by throwing.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ds;
            }
            finally
            {
                // Kill runs on every exit path, including the throw above and any exception from
                // the history call.
                DBConnection.Kill(dcLib);
            }

        }
        /// <summary>
        /// Works like getCumulativeClient but calls getOrderandTradedetails. It uses the same
        /// history entry name and ids, the same error copy from dcLib, and the same cleanup in
        /// finally.
        /// </summary>
        public DataSet getOrderandtrade(string tcExchangecode, string tcBooktypecode, int tnSettlement
                                          , string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstMark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype
                                          , int tnProductcode, string tcTerminal, string tcEltalioTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            try
            {
                // Being "O" or "E" already means not blank, so here logging depends only on the
                // menu type. Unlike getCumulativeClient, tcOptiontype plays no part in this check.
                if (!String.IsNullOrWhiteSpace(tcMenuOptiontype) && (tcMenuOptiontype == "O" || tcMenuOptiontype == "E"))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OptionCumulativeClients"
                                                                     , "  tcExchangecode:- " + tcExchangecode + " - " + " tcBooktypecode:- " + tcBooktypecode
                                                                     + " - " + "tnSettlement:- " + Convert.ToString(tnSettlement) + " - " + "tcClientCode:- " + tcClientCode + " - "
                                                                     + "tcScripCode:- " + tcScripCode + " - " + (tbCashSegment ? "Cash Exposure" : "Future Exposure") + " - "
                                                                     + "tnInstMark:" + Convert.ToString(tnInstMark) + (string.IsNullOrWhiteSpace(tcTerminal) ? "" : " - " + tcTerminal)
                                                                     , tbCashSegment ? 1435 : 1437, "View", "", "", 0, true, 1);


                DataSet ds = null;


                TradeTransfer tndr = new TradeTransfer();
                // As above, tcEltalioTerminalid is passed after the start and end times.
                ds = tndr.getOrderandTradedetails(dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment, tnProductcode, tcTerminal, tcStarttime, tcEndtime, tcEltalioTerminalid , tnClearingmethod);

                // The error text is copied from dcLib, as in getCumulativeClient, before it is
                // checked.
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ds;
            }
            finally
            {
                // The connection is ended in finally whether the trade call returns or throws.
                DBConnection.Kill(dcLib);
            }

        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, turning a'b
        /// into a''b. A null input returns null, which string concatenation then turns into empty
        /// text between the quotes.
        /// </summary>
        private static string QuoteSafe(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
