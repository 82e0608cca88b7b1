/*
 * Builds and runs one Oracle query that returns a per-sub-broker dashboard of brokerage, charges,
 * turnover, refund adjustments and optional other income for the selected clients. getTurnplusbrok
 * first checks the connection, the process bitness and the client selection. It then turns its
 * arguments into WHERE fragments through the private helpers and splices them into up to five
 * SELECTs, joined by UNION ALL inside a DASHBOARD_DATA WITH clause. Every SELECT emits the same
 * NAME, C, LEVEL1 to LEVEL10 and LevelAj columns, with zeros where a block has no value, so the
 * outer query can group by NAME and C and add them up. State flows through the shared loLdcommon
 * object: gcConn must already be open, gcErrormessage carries the status and moDataadapter keeps
 * the adapter.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;

namespace clientdashboard 
{
    public partial class clientdashboard
    {
		/// <summary>
		/// Returns the filled DataTable, or null when a precondition fails or any exception occurs;
		/// in both cases loLdcommon.gcErrormessage says why. tnAngleselection picks the grouping
		/// column and the turnover layout. The exchange, branch and product filters apply only when
		/// their tnEntire flag is 0. tcMainstring and tcSubstring are pasted into most WHERE
		/// clauses as given, with no AND added in front.
		/// </summary>
		public DataTable getTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, Ldcommon.ldclasslibrary loLdcommon, string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireproduct, string tcProductfilter, int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype,string tcClientfilter)
        {
			// qcSQl is declared outside the try so the catch can log whatever part of the
			// statement had been built when the failure happened.
			string qcSQl = String.Empty;	DataTable ldnFirse = null;
			string qcExchangefilter, qcBooktypefilter, qcSettlementfilter, qcTransactiondatefilter, qcFirmfilter, qcBranchfilter;
			string qcBranchfilter1 = ""; string qcProductclause = "";
			string qcBuyindicator, qcSellindicator, qcTradedatecondition, qcExtraclause;
			string qcClientclause1, qcClientclause2, qcClientclause22, qcClientclause23, qcClientclause29;
			      
			try
			{   
				// This guard returns without closing anything, while the two guards below close
				// the shared connection before returning null, so after them the caller must
				// reopen gcConn.
				if (loLdcommon.gcConn.State != ConnectionState.Open)
				{
					loLdcommon.gcErrormessage = "Database connection is not open";
					return null;
				}

				// Fails only when a 32-bit process runs on a 64-bit OS; a 32-bit OS passes this
				// check.
				if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
				{
					loLdcommon.gcErrormessage = "Please run the 64 bit version of the application";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}

				// An empty client filter ends the call here, because every block below needs a
				// client clause derived from it.
				if (String.IsNullOrEmpty(tcClientfilter))
				{
					loLdcommon.gcErrormessage = "Client selection is empty";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}

				qcExchangefilter = "";
				qcBooktypefilter = "";
				qcFirmfilter = "";
				ldnFirse = new DataTable();
				// These two indicators restrict every block to rows whose CMBM_BUY_SELL is BUY or
				// SELL.
				qcBuyindicator = "BUY";
				qcSellindicator = "SELL";
				// Angle 1013 or 1213 groups by CMBM_SB_CD_TURNOVER instead of CMBM_SUB_BROKER, and
				// angle 1012 or 1013 switches the turnover block to buy, sell and net columns; so
				// 1013 sets both, 1012 only the layout and 1213 only the grouping.
				bool llTurnoverangle = (tnAngleselection == 1013 || tnAngleselection == 1213);
				bool llLevelangle = (tnAngleselection == 1012 || tnAngleselection == 1013);
				
                 ////Exchange Selection
					if (!String.IsNullOrWhiteSpace(tcExchangecode))
						qcExchangefilter = (tnEntireexchange == 1) ? "" : " AND CMBM_EXCH_CODE IN (" + tcExchangecode.Replace("'", "''") + ") ";
					
                 //// Note that booktype selection is applicable only when exchange is selected and settlement and product are not selected
					 if (!String.IsNullOrWhiteSpace(tcBooktypecode))
					   qcBooktypefilter = ((tnEntireexchange == 0) && (tnEntirebooktype == 0)) ? " AND CMBM_BOOK_TYPE IN (" + tcBooktypecode.Replace("'", "''") + ") " : "";
					
                ////Settlement  Selection
					qcSettlementfilter = GetSettlementfilter(tnEntireexchange, tnEntirebooktype, tnStartsettlement, tnEndSettlement);
				
                //////Transactiondate  Selection
					qcTransactiondatefilter = GetTransactiondatefilter(tdStartdate, tdEnddate);
				
                ////Firm Selection   ?   tnIgnorefirmnumber,   1- yes, 0,no
					qcFirmfilter = GetFirmfilter(tnIgnorefirmnumber, loLdcommon, tcFirmFilter);

                ///////  Branch Filtering condition.
					qcBranchfilter = GetBranchfilter(loLdcommon, ref qcBranchfilter1);

                    // Product  Selection
					if (tnEntireproduct == 0)
						qcProductclause = " " + tcProductfilter.Replace("'", "''") + " " ;

					// Trade-date presence is tested on the CMBM side for the brokerage block and
					// on the CMBD side for the turnover block.
					qcTradedatecondition = " AND CMBM.CMBM_TRADE_DATE IS NOT NULL ";

					// Five clause variants are taken from the same client filter, one per block: 1
					// for brokerage, 2 for turnover, 22 for credited turnover, 23 for adjustments
					// and 29 for other income.
					qcClientclause1 = loLdcommon.Inputstringsplitter(tcClientfilter, 1);
					qcClientclause2 = loLdcommon.Inputstringsplitter(tcClientfilter, 2);
					qcClientclause23 = loLdcommon.Inputstringsplitter(tcClientfilter, 23);
					qcClientclause29 = loLdcommon.Inputstringsplitter(tcClientfilter, 29);
					qcClientclause22 = loLdcommon.Inputstringsplitter(tcClientfilter, 22);
					qcExtraclause = "";

				 //////  Brokerage by sub broker.
                        qcSQl  = qcSQl + " WITH DASHBOARD_DATA AS ( ";
                        // Brokerage block: per name, LEVEL1 and LEVEL2 split brokerage by BUY and
                        // SELL, LEVEL3 adds exchange and clearing transaction charges, LEVEL4 to
                        // LEVEL8 sum STT, SEBI fees, GST, stamp duty and DP charges, and LEVEL9
                        // sums turnover.
                        qcSQl  = qcSQl + " SELECT ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER NAME, ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER NAME, ";
                        // C is the constant 'G' in every block, so grouping by NAME, C in the
                        // outer query gives one row per name.
                        qcSQl  = qcSQl + " 'G' C, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CASE WHEN CMBM_BUY_SELL = 'BUY' THEN CMBD.CMBD_BROKERAGE ELSE 0 END)) LEVEL1, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CASE WHEN CMBM_BUY_SELL = 'SELL' THEN CMBD.CMBD_BROKERAGE ELSE 0 END)) LEVEL2, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_EXH_TRAN_CHARGES + CMBD.CMBD_CLG_TRAN_CHARGES)) LEVEL3, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_STT)) LEVEL4, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_SEBI_FEES)) LEVEL5, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_GST_ON_TURNOVER)) LEVEL6, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_STAMP_DUTY)) LEVEL7, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_STP_DP_CHARGES)) LEVEL8, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_TURNOVER)) LEVEL9, ";
                        qcSQl  = qcSQl + " 0 LEVEL10, 0 LevelAj ";
                        // The old-style comma join is tied by the seven equalities below: firm,
                        // exchange, both settlement columns, voucher code, trade date and unique
                        // number.
                        qcSQl  = qcSQl + " FROM CMBD_TEMP CMBD,CMBM_TEMP CMBM ";
                        qcSQl  = qcSQl + " WHERE ";
                        qcSQl  = qcSQl + " cmbm.cmbm_firm_number = cmbd.cmbd_firm_number";  
                        qcSQl  = qcSQl + " AND cmbm.cmbm_exchange = cmbd.cmbd_exchange  ";
                        qcSQl  = qcSQl + " AND cmbm.Cmbm_Settlement_No = cmbd.Cmbd_Settlement_No";
                        qcSQl  = qcSQl + " AND cmbm.Cmbm_Vouchercood = cmbd.Cmbd_Vouchercood";
                        qcSQl  = qcSQl + " AND cmbm.cmbm_trade_date = cmbd.cmbd_trade_date"; 
                        qcSQl  = qcSQl + " AND cmbm.cmbm_settlement = cmbd.cmbd_settlement";
                        qcSQl  = qcSQl + " AND cmbm.Cmbm_Uniqueno = cmbd.Cmbd_Uniqueno";
						// Each filter fragment carries its own leading AND, so they chain after
						// the join conditions in any order, and an empty fragment simply drops
						// out.
						qcSQl  = qcSQl + " " + qcTransactiondatefilter + qcExchangefilter + tcMainstring + tcSubstring;
						qcSQl  = qcSQl + qcBooktypefilter + qcSettlementfilter + qcFirmfilter + qcBranchfilter;
						// The explicit branch list is added on top of whatever GetBranchfilter
						// returned, so a row must satisfy both conditions.
						if (tnEntirebranch == 0)
							qcSQl  = qcSQl + " AND CMBM_BRANCH_CD IN (" + tcBranchfilter.Replace("'", "''") + ") ";
						qcSQl  = qcSQl + " AND CMBM_SUB_BROKER IS NOT NULL ";
						qcSQl  = qcSQl + " AND CMBM_BUY_SELL IN ('" + qcBuyindicator + "'";
						qcSQl  = qcSQl + ",";
						qcSQl  = qcSQl + " '" + qcSellindicator + "'";
						qcSQl  = qcSQl + ") " + qcTradedatecondition + " " + qcProductclause;
						// Only this block puts AND in front of its client clause; the other blocks
						// append their clause after a bare space.
						qcSQl  = qcSQl + " AND " + qcClientclause1 + " ";
						qcSQl  = qcSQl + " GROUP BY ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER ";

                ////// Turnover by sub broker.
					qcSettlementfilter = GetSettlementfilter(tnEntireexchange, tnEntirebooktype, tnStartsettlement, tnEndSettlement);
					// The filters are recomputed from the same arguments before each block; the
					// helpers read only those arguments and loLdcommon, so the text matches the
					// first block's. GetBranchfilter also clears and rebuilds qcBranchfilter1 on
					// each call.
					qcTransactiondatefilter = GetTransactiondatefilter(tdStartdate, tdEnddate);
					qcFirmfilter = GetFirmfilter(tnIgnorefirmnumber, loLdcommon, tcFirmFilter);
					// From here the trade-date check is on CMBD instead of CMBM.
					qcTradedatecondition = " AND CMBD.CMBD_TRADE_DATE IS NOT NULL ";
					qcBranchfilter = GetBranchfilter(loLdcommon, ref qcBranchfilter1);
					if (tnEntireproduct == 0)
						qcProductclause = " " + tcProductfilter.Replace("'", "''") + " " ;

						// This turnover block joins only on firm number and unique number, unlike
						// the seven-column join of the brokerage block.
						qcSQl  = qcSQl + " union all";
                        qcSQl  = qcSQl + " SELECT ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER NAME, ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER NAME, ";
                        qcSQl  = qcSQl + " 'G' C, ";
						// With the level layout, a buy turnover of 1000 and a sell turnover of
						// 1500 give LEVEL1 1000, LEVEL2 1500 and LEVEL3 500, the sell total minus
						// the buy total. Otherwise LEVEL1 is quantity times market rate and LEVEL2
						// and LEVEL3 are zero.
						if (llLevelangle)
						{
							qcSQl  = qcSQl + " ROUND(SUM(CASE WHEN CMBM_BUY_SELL = 'BUY' THEN CMBD.CMBD_TURNOVER ELSE 0 END)) LEVEL1, ";
							qcSQl  = qcSQl + " ROUND(SUM(CASE WHEN CMBM_BUY_SELL = 'SELL' THEN CMBD.CMBD_TURNOVER ELSE 0 END)) LEVEL2, ";
							qcSQl  = qcSQl + " ROUND(SUM(CASE WHEN CMBM_BUY_SELL = 'SELL' THEN CMBD.CMBD_TURNOVER ELSE 0 END) - SUM(CASE WHEN CMBM_BUY_SELL = 'BUY' THEN CMBD.CMBD_TURNOVER ELSE 0 END)) LEVEL3, ";
						}
						else
						{
							qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_QUANTITY * CMBD.CMBD_MARKET_RATE)) LEVEL1, ";
							qcSQl  = qcSQl + " 0 LEVEL2, ";
							qcSQl  = qcSQl + " 0 LEVEL3, ";
						}
                        // The zero columns keep the column count and order identical to the first
                        // SELECT, which UNION ALL requires.
                        qcSQl  = qcSQl + " 0 LEVEL4, 0 LEVEL5, 0 LEVEL6, 0 LEVEL7, 0 LEVEL8, 0 LEVEL9, 0 LEVEL10, 0 LevelAj ";
                        qcSQl  = qcSQl + " FROM CMBD_TEMP CMBD,CMBM_TEMP CMBM ";
                        qcSQl  = qcSQl + " WHERE ";
                        qcSQl  = qcSQl + " cmbm.cmbm_firm_number = cmbd.cmbd_firm_number";  
                        qcSQl  = qcSQl + " AND cmbm.Cmbm_Uniqueno = cmbd.Cmbd_Uniqueno";
						qcSQl  = qcSQl + " " + qcTransactiondatefilter + qcExchangefilter + tcMainstring + tcSubstring;
						// qcExtraclause is still empty at this point; it gets conditions only for
						// the next block.
						qcSQl  = qcSQl + qcBooktypefilter + qcSettlementfilter + qcFirmfilter + qcBranchfilter + qcExtraclause;
						qcSQl  = qcSQl + " AND CMBM_BUY_SELL IN ('" + qcBuyindicator + "'";
						qcSQl  = qcSQl + ", '" + qcSellindicator + "'";
						qcSQl  = qcSQl + ") " + qcTradedatecondition + " ";
						qcSQl  = qcSQl + " AND CMBM_SUB_BROKER IS NOT NULL ";
						// This block also requires a settlement number and an exchange code, which
						// the brokerage block does not.
						qcSQl  = qcSQl + " AND CMBM_SETT_NUMBER IS NOT NULL ";
						qcSQl  = qcSQl + " AND CMBM_EXCH_CODE IS NOT NULL ";
						qcSQl  = qcSQl + " " + qcProductclause + " ";
						if (tnEntirebranch == 0)
							qcSQl  = qcSQl + " AND CMBM_BRANCH_CD IN (" + tcBranchfilter.Replace("'", "''") + ") ";
						qcSQl  = qcSQl + " " + qcClientclause2;
						qcSQl  = qcSQl + " GROUP BY ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER ";

                ////// Turnover credited to sub broker.
					qcSettlementfilter = GetSettlementfilter(tnEntireexchange, tnEntirebooktype, tnStartsettlement, tnEndSettlement);
					qcTransactiondatefilter = GetTransactiondatefilter(tdStartdate, tdEnddate);
					qcFirmfilter = GetFirmfilter(tnIgnorefirmnumber, loLdcommon, tcFirmFilter);
					qcBranchfilter = GetBranchfilter(loLdcommon, ref qcBranchfilter1);
					if (tnEntireproduct == 0)
						qcProductclause = " " + tcProductfilter.Replace("'", "''") + " " ;
					// Credited-turnover block: only rows whose turnover code is set and differs
					// from the sub broker are summed into LEVEL9. The brokerage block also fills
					// LEVEL9, so the outer SUM adds both into one figure per name.
					qcExtraclause = " AND CMBM_SB_CD_TURNOVER IS NOT NULL ";
					qcExtraclause = qcExtraclause + " AND CMBM_SB_CD_TURNOVER != CMBM_SUB_BROKER ";

						qcSQl  = qcSQl + " union all";
                        qcSQl  = qcSQl + " SELECT ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER NAME, ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER NAME, ";
                        qcSQl  = qcSQl + " 'G' C, 0 LEVEL1, 0 LEVEL2, 0 LEVEL3, 0 LEVEL4, 0 LEVEL5, 0 LEVEL6, 0 LEVEL7, 0 LEVEL8, ";
                        qcSQl  = qcSQl + " ROUND(SUM(CMBD.CMBD_TURNOVER)) LEVEL9, 0 LEVEL10, 0 LevelAj ";
                        qcSQl  = qcSQl + " FROM CMBD_TEMP CMBD,CMBM_TEMP CMBM ";
                        // This block joins on unique number alone.
                        qcSQl  = qcSQl + " WHERE cmbm.Cmbm_Uniqueno = cmbd.Cmbd_Uniqueno ";
						qcSQl  = qcSQl + qcTransactiondatefilter + qcExchangefilter + qcBooktypefilter + qcSettlementfilter;
						qcSQl  = qcSQl + qcFirmfilter + tcMainstring + tcSubstring + qcBranchfilter + qcProductclause + qcExtraclause;
						if (tnEntirebranch == 0)
							qcSQl  = qcSQl + " AND CMBM_BRANCH_CD IN (" + tcBranchfilter.Replace("'", "''") + ") ";
						qcSQl  = qcSQl + " " + qcClientclause22;
						qcSQl  = qcSQl + " GROUP BY ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER ";

                /////  Turnover adjustments.
					qcExtraclause = "";
					// qcExtraclause was cleared just above so the credited-turnover conditions do
					// not carry into the adjustments block.
					qcSettlementfilter = GetSettlementfilter(tnEntireexchange, tnEntirebooktype, tnStartsettlement, tnEndSettlement);
					qcFirmfilter = GetFirmfilter(tnIgnorefirmnumber, loLdcommon, tcFirmFilter);
					qcBranchfilter = GetBranchfilter(loLdcommon, ref qcBranchfilter1);
					if (tnEntireproduct == 0)
						qcProductclause = " " + tcProductfilter.Replace("'", "''") + " " ;

						qcSQl  = qcSQl + " union all";
                        qcSQl  = qcSQl + " SELECT ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER NAME, ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER NAME, ";
                        qcSQl  = qcSQl + " 'G' C, 0 LEVEL1, 0 LEVEL2, 0 LEVEL3, 0 LEVEL4, 0 LEVEL5, 0 LEVEL6, 0 LEVEL7, 0 LEVEL8, 0 LEVEL9, 0 LEVEL10, ";
                        qcSQl  = qcSQl + " ROUND(SUM(TO_NUM(CMBM_TURNPLUS_REFUND))) LevelAj ";
                        // The adjustments block reads CMBM directly, with no detail join, and is
                        // the only block that fills LevelAj, from the summed CMBM_TURNPLUS_REFUND.
                        // Its date range is written inline rather than through
                        // GetTransactiondatefilter, so it is always a BETWEEN, even for equal
                        // dates.
                        qcSQl  = qcSQl + " FROM CMBM ";
                        // Dates are written day/month/year and parsed back with the matching
                        // to_date mask, so the database session's date format does not affect
                        // them.
                        qcSQl  = qcSQl + " WHERE CMBM_TRADE_DATE BETWEEN to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                        qcSQl  = qcSQl + " AND to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
						qcSQl  = qcSQl + qcExchangefilter + qcBooktypefilter + qcSettlementfilter + qcFirmfilter;
						qcSQl  = qcSQl + tcMainstring + tcSubstring + qcBranchfilter + qcProductclause;
						qcSQl  = qcSQl + " " + qcClientclause23;
						if (tnEntirebranch == 0)
							qcSQl  = qcSQl + " AND CMBM_BRANCH_CD IN (" + tcBranchfilter.Replace("'", "''") + ") ";
						qcSQl  = qcSQl + " GROUP BY ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER ";
						qcSQl  = qcSQl + " ";

                /////  Other income.
					if (tnIncludeotherincome == 1)
					{
						// Other income is added only when tnIncludeotherincome is exactly 1. Its
						// SELECT reads V_OTHER_INCOME, fills LEVEL10 and limits rows to the date
						// range and to loLdcommon.gnFinancialyear.
						qcSQl  = qcSQl + " union all";
						qcFirmfilter = GetFirmfilter(tnIgnorefirmnumber, loLdcommon, tcFirmFilter);
						qcBranchfilter = GetBranchfilter(loLdcommon, ref qcBranchfilter1);
						if (tnEntireproduct == 0)
							qcProductclause = " " + tcProductfilter.Replace("'", "''") + " " ;

                        qcSQl  = qcSQl + " SELECT ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER NAME, ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER NAME, ";
                        qcSQl  = qcSQl + " 'G' C, 0 LEVEL1, 0 LEVEL2, 0 LEVEL3, 0 LEVEL4, 0 LEVEL5, 0 LEVEL6, 0 LEVEL7, 0 LEVEL8, 0 LEVEL9, ";
                        qcSQl  = qcSQl + " ROUND(SUM(TO_NUM(OTHER_INCOME))) LEVEL10, 0 LevelAj FROM V_OTHER_INCOME ";
                        qcSQl  = qcSQl + " WHERE TRANS_DATE BETWEEN to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                        qcSQl  = qcSQl + " AND to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                        qcSQl  = qcSQl + " AND FIN_YEAR = " + loLdcommon.gnFinancialyear + " ";
						qcSQl  = qcSQl + " " + qcClientclause29;
						qcSQl  = qcSQl + qcExchangefilter + qcFirmfilter;
						qcSQl  = qcSQl + tcMainstring + tcSubstring + qcBranchfilter + qcProductclause;
						// Only this block appends qcBranchfilter1, the sub-broker exclusions from
						// the GetBranchfilter call made just above.
						qcSQl  = qcSQl + " " + qcBranchfilter1;
						if (tnEntirebranch == 0)
							qcSQl  = qcSQl + " AND CMBM_BRANCH_CD IN (" + tcBranchfilter.Replace("'", "''") + ") ";
						qcSQl  = qcSQl + " GROUP BY ";
						if (llTurnoverangle)
							qcSQl  = qcSQl + " CMBM_SB_CD_TURNOVER ";
						else
							qcSQl  = qcSQl + " CMBM_SUB_BROKER ";
						qcSQl  = qcSQl + " ";
					}

                /////  Summary by level.
                        qcSQl  =  qcSQl + " ) SELECT NAME,C, " ;
                        // totalzero counts how many of LEVEL1 to LEVEL10 have a non-zero total for
                        // the name, ignoring LevelAj, while Level11 adds all eleven columns.
                        // Example: Level1 100, Level9 500, LevelAj -20 and the rest zero give
                        // totalzero 2 and Level11 580.
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level1)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level2)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level3)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level4)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level5)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level6)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level7)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level8)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level9)!=0 THEN 1 ELSE 0 END +" ;
                        qcSQl  =  qcSQl + " CASE WHEN SUM(Level10)!=0 THEN 1 ELSE 0 END AS totalzero," ;
                        qcSQl  =  qcSQl + " SUM(Level1) Level1,SUM(Level2) Level2,SUM(Level3) Level3,SUM(Level4) Level4," ;
                        qcSQl  =  qcSQl + " SUM(Level5) Level5,SUM(Level6) Level6,SUM(Level7) Level7,SUM(Level8) Level8," ;
                        qcSQl  =  qcSQl + " SUM(Level9) Level9,SUM(Level10) Level10," ;
                        qcSQl  =  qcSQl + " SUM(LevelAj) LevelAj," ;
                        qcSQl  =  qcSQl + " SUM(LEVEL1+LEVEL2+LEVEL3+LEVEL4+LEVEL5+LEVEL6+LEVEL7+LEVEL8+LEVEL9+LEVEL10+LevelAj) Level11" ;
                        // Every row is tagged with the literal 'Client_Data' in the Typeoftable
                        // column.
                        qcSQl  =  qcSQl + " ,'Client_Data' Typeoftable FROM DASHBOARD_DATA ";
                        qcSQl  =  qcSQl + " GROUP BY NAME, C ";
						// With the turnover grouping, rows sort by C then NAME; because C is
						// always 'G', both branches end up in name order.
						if (llTurnoverangle)
							qcSQl  =  qcSQl + " order by 2, 1";
						else
							qcSQl  =  qcSQl + " order by 1";

						// The adapter is stored on the shared loLdcommon object, replacing any
						// previous one. Fill runs the statement on gcConn and loads the rows into
						// the new table.
						loLdcommon.moDataadapter  = new OracleDataAdapter(qcSQl, loLdcommon.gcConn);
                        int  lnResult = loLdcommon.moDataadapter.Fill(ldnFirse);
						
					    // On success the message carries the row count, for example "Successfully
					    // Retrieved 12" for twelve names.
					    loLdcommon.gcErrormessage = "Successfully Retrieved " + ldnFirse.Rows.Count.ToString();
						return ldnFirse;
			}
			catch (System.Exception excep)
			{
				int lnLinenumber=0;
			    // The line number comes from the first "line N" text in the stack trace, and only
			    // if that match is not at position 0; otherwise it stays 0.
			    if (System.Text.RegularExpressions.Regex.IsMatch(excep.StackTrace, "line \\d+"))
                    if (System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "line \\d+").Index > 0)
				    lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "line (\\d+)").Groups[1].Value);

                loLdcommon.gcErrormessage = "Error :-" + excep.Message + Environment.NewLine + "Procedure name :-" + System.Reflection.MethodBase.GetCurrentMethod().Name + " line number - " + lnLinenumber;

				// The connection is closed on failure, so the next call stops at the
				// open-connection guard until the caller reopens it.
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				  loLdcommon.gcConn.Close();
			    // The log receives the stack trace, the message, the firm number, the user id
			    // joined directly to the login IP, and the SQL built so far.
			    loLdcommon.WriteToErrorLog("client_dashboard", excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, qcSQl);
				return null;
			}
        }

		/// <summary>
		/// Settlement numbers filter only when neither the whole exchange nor the whole book type
		/// is chosen. Example: 5 and 9 give " AND CMBM_SETT_NUMBER BETWEEN 5 AND 9 ", 7 and 7 give
		/// an equality test, and 0 and 0 give no filter.
		/// </summary>
		private string GetSettlementfilter(int tnEntireexchange, int tnEntirebooktype, int tnStartsettlement, int tnEndSettlement)
		{
			if ((tnEntireexchange == 0) && (tnEntirebooktype == 0))
			{
				if (tnStartsettlement == 0 && tnEndSettlement == 0)
					return "";
				if (tnStartsettlement == tnEndSettlement)
					return " AND CMBM_SETT_NUMBER = " + tnStartsettlement + " ";
				return " AND CMBM_SETT_NUMBER BETWEEN " + tnStartsettlement + " AND " + tnEndSettlement + " ";
			}
			return "";
		}

		/// <summary>
		/// Equal dates produce an equality test on CMBM_TRADE_DATE and different dates a BETWEEN
		/// range that includes both ends. The dates are not reordered, so a start date after the
		/// end date matches no rows.
		/// </summary>
		private string GetTransactiondatefilter(DateTime tdStartdate, DateTime tdEnddate)
		{
			string qcTransactiondatefilter = "";
			if ( Convert.ToString(tdStartdate) != string.Empty)
			{
				if (Convert.ToString(tdEnddate) != string.Empty)
				{
					if (tdStartdate == tdEnddate)
						qcTransactiondatefilter = " AND CMBM_TRADE_DATE = to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
					else
						qcTransactiondatefilter = " AND CMBM_TRADE_DATE BETWEEN to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') AND to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
				}
			}
			return qcTransactiondatefilter;
		}

		/// <summary>
		/// When tnIgnorefirmnumber is 0, rows are limited to the logged-in firm in
		/// loLdcommon.gcFirmnumber. Any other value uses the caller's tcFirmFilter list, with its
		/// single quotes doubled.
		/// </summary>
		private string GetFirmfilter(int tnIgnorefirmnumber, Ldcommon.ldclasslibrary loLdcommon, string tcFirmFilter)
		{
			return (tnIgnorefirmnumber == 0) ? " AND CMBM_FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "' " : " AND CMBM_FIRM_NUMBER IN (" + tcFirmFilter.Replace("'", "''") + ") ";
		}

		/// <summary>
		/// Returns the branch restriction for the logged-in user and writes a second string, the
		/// sub-broker exclusions, through qcBranchfilter1, which is cleared on every call. Both
		/// stay empty unless gcBranchid starts with "G" and is not "GXG".
		/// </summary>
		private string GetBranchfilter(Ldcommon.ldclasslibrary loLdcommon, ref string qcBranchfilter1)
		{
			string qcBranchfilter = "";
			qcBranchfilter1 = "";
            if (loLdcommon.gcBranchid.Substring(0, 1) == "G")
			{
                if (loLdcommon.gcBranchid != "GXG")
			    {
				    // Selection for HO and branch users
					if (loLdcommon.gnSubho == 1)
					{
						// When gnSubho is 1, a list of at most 75 sub-branches, or an individual
						// login, becomes a literal IN list. Larger sets use a subquery on
						// SV_BRANCH_U_A keyed by firm number and user id.
						if ((loLdcommon.gaSubbranchho.Length <= 75) || (loLdcommon.gnIndividuallogin == 1))
                        {
                            qcBranchfilter = "AND CMBM_BRANCH_CD IN ( ";
                            // The list stops at the first blank entry. Example: {"A","B",""} adds
                            // 'A' and a comma, then 'B' and a space before breaking, giving "AND
                            // CMBM_BRANCH_CD IN ( 'A','B' ) ".
                            for (int lnCount = 0; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                            {
                                qcBranchfilter = qcBranchfilter + "'" + loLdcommon.gaSubbranchho[lnCount] + "'";
                                if ((lnCount + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnCount + 1].Trim() != string.Empty)
                                    {
                                        qcBranchfilter = qcBranchfilter + ",";
                                    }
                                    else
                                    {
                                        qcBranchfilter = qcBranchfilter + " ";
                                        break;
                                    }
                                }
                            }
                            qcBranchfilter = qcBranchfilter + ") ";
                        }
                        else
                        {
              				qcBranchfilter = "AND CMBM_BRANCH_CD IN ( Select distinct CMBR_SUB_BRANCH_CD FROM SV_BRANCH_U_A WHERE FIRM_NO = '" + loLdcommon.gcFirmnumber + "' " + " AND BRANCH_CD = '" + loLdcommon.gcUserid + "' ";
              				qcBranchfilter = qcBranchfilter + " ) ";
              			}
              			// Ho Login selection condition for to exclude team members
              			if ((loLdcommon.gnFamilyfilter == 1)||(loLdcommon.gnSubFamilyfilter == 1)||(loLdcommon.gnDealerfilter == 1)||(loLdcommon.gnTeamleaderfilter == 1)||(loLdcommon.gnIntroducerfilter == 1)||(loLdcommon.gnRelationshipfilter == 1)||(loLdcommon.gnCurDealerfilter == 1)||(loLdcommon.gnCrossdealerfilter == 1))
              			{
							qcBranchfilter1 = qcBranchfilter1 + " ";
              				// One condition, each starting with AND, is added per sub-branch code,
              				// and the first set flag in the chain picks its form. Every form is
              				// CMBM_SUB_BROKER != code except the cross-dealer form, which excludes
              				// a row only when both the sub broker and the turnover code equal the
              				// code.
              				for (int lnCount = 0; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
              				{
								if (loLdcommon.gnFamilyfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'"; 
                        		else if(loLdcommon.gnSubFamilyfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                        		else if(loLdcommon.gnDealerfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                        		else if(loLdcommon.gnCurDealerfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                        		else if(loLdcommon.gnCrossdealerfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND (CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "' or CMBM_SB_CD_TURNOVER != '" + loLdcommon.gaSubbranchcode[lnCount] + "')"; 
                        		else if(loLdcommon.gnTeamleaderfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                        		else if(loLdcommon.gnIntroducerfilter == 1)
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'"; 
                        		else
                        			qcBranchfilter1 = qcBranchfilter1 + "AND CMBM_SUB_BROKER != '" + loLdcommon.gaSubbranchcode[lnCount] + "'"; 

               					// As with the branch list, a blank next entry ends the loop, so
               					// codes after the first blank are never excluded.
               					if ((lnCount + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                    			{
                    			    if (loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != string.Empty)
                    			    {
                    			        qcBranchfilter1 = qcBranchfilter1 + " ";
                    			    }
                    			    else
                    			    {
                    			        qcBranchfilter1 = qcBranchfilter1 + " ";
                    			        break;
                    			    }
                    			}
              				}
              			}
              		}
              		else
              		{ 
                     	// For branch login
              			qcBranchfilter = " AND CMBM_BRANCH_CD = '" + loLdcommon.gcBranchcode + "' ";
              		}
            	}
			}
			// When gnSubho is not 1, the restriction is just the single gcBranchcode; the
			// exclusion string then stays empty.
			return qcBranchfilter;
		}
    }
}
