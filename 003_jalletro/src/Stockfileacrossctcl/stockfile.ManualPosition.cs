/*
 * Builds per-party stock position export files for a firm from an Oracle database reached through
 * the loLdcommon session. Manualposition checks the connection and process bitness, then turns the
 * firm filter and branch settings into SQL fragments. It runs one large UNION ALL query whose rows
 * come back ordered by partyfilename and clgcode. For each row it computes a quantity, price and
 * sale credit, and writes comma-separated lines into a pair of files per partyfilename, plus an
 * optional combined pair. Each finished file is logged through setUserImportFilesstat, and the
 * outcome is left in loLdcommon.gcErrormessage and the out tables.
 */
using System;
using System.Data;
using System.IO;
using _DA = System.DateTime;
using _AB = System.String;
using Oracle.ManagedDataAccess.Client;

namespace Stockfileacrossctcl
{
public partial class stockfile {

/// <summary>
/// Most tn flags are switches compared with 1 or 0. tcExportdatafor is compared with "0" and "1",
/// and tcVersioncontrol with "1", "2", "3" and "C3". tnSoftwareprovider is compared with 2, 9 and
/// -1.
/// </summary>
public void Manualposition(_AB tcDatacriteria, _AB tcFirmfilter, _DA tdPoadate, _AB tcFirstexfile, 
		_AB tcSecondexfile, _AB tcFilepath, _AB tcExportdatafor, int tnIgnoresales, 
		int tnVarmargin, double tnCreditforsalehaircut, _AB tcVersioncontrol, out DataTable tblFilename, 
		out DataTable tblErrorlog, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, 
		int tnIpaddress,  out DataTable tblStockdetails, int tnLoginFirm, int tnSoftwareprovider,
		int tnActiveclients, int tnNricfs, Ldcommon.ldclasslibrary loLdcommon, int tnNriclearstocks,
		int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, 
		int tnProductenabled, int tnIgnoreSebimtfmarginstock, int tnIncludeSebimtfmarginstock, 
		int tnClearstocksfornonpoa, int tnAboveage, _AB tcExchangecode, _AB tcBooktypecode,
		_AB tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode, int tnIgnoreofferforbuy) {
// Per-row working numbers. lnStockbalance holds the row's haircut, lnStockbalance4 its mintradeqty
// lot, lnStockbalance3 its selqty, lnBuycredit the buy-side quantity and lnScripslab a percentage.
// lnStockbalance1 stays 0 throughout the loop.
double lnStockbalance=0, lnAmountperstock=0, lnStockbalance1=0, lnStockbalance2=0, lnStockbalance3=0, lnStockbalance4=0, lnSalecredit=0, 
lnBuycredit=0, lnBuycreditmargin=0, lnSalecreditmargin=0, lnAmount=0, 
lnScripslab=0, lnBuyquantitycontracted=0, 
lnStockvalue=0;
DataRow loRow = default(DataRow), loRow1 = default(DataRow), loRow2 = default(DataRow);
		
		// Up to four writers are used: one pair per partyfilename (first and second file) and,
		// when tnIpaddress is 1, one combined pair opened once for all rows. All four are closed
		// on both the normal path and the exception path.
		StreamWriter loFile=null, loFiledi=null, loFileip=null, loFileipdi=null;
		_AB cmd2 = _AB.Empty;

            // The out parameters get empty tables before any return. Several error exits below
            // replace tblErrorlog and tblFilename with null, so callers see null on those exits.
            tblErrorlog=new DataTable();
            tblFilename=new DataTable();
             tblStockdetails=new DataTable();
           
                // Without an open gcConn no query can run. The call stops with getErrormessage(1)
                // and null file and error tables, while tblStockdetails stays empty.
                if(loLdcommon.gcConn.State!=ConnectionState.Open)
		    {
		        loLdcommon.gcErrormessage = getErrormessage(1);
		        if (loLdcommon.gcConn.State == ConnectionState.Open)
		            loLdcommon.gcConn.Close();
	            tblErrorlog = null;
	            tblFilename = null;
	            return;
		    }
            // On a 64-bit operating system, a 32-bit process stops with message 205 before any
            // query runs.
            if ( Environment.Is64BitOperatingSystem == true)
            {
                if( Environment.Is64BitProcess==false)
	               {
                        loLdcommon.gcErrormessage = getErrormessage(205);
    		            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
	                    tblErrorlog = null;
	                    tblFilename = null;
	                    return;
	                }
            }

			int lnProvider,lnStockdepositbalance;
			// lnProvider becomes the second field of first-file lines and lnStockdepositbalance
			// the second field of second-file lines. Both are 1 when the trimmed
			// tcExchangeoperation equals getPadl("",5), and 8 otherwise. The same comparison later
			// decides which file a row goes to.
			if(tcExchangeoperation.Trim() == getPadl("",5)){lnProvider = 1;lnStockdepositbalance =1;}else{lnProvider = 8;lnStockdepositbalance = 8;}
			DataTable curgetstock=new DataTable();
			// getdealerbooktypewise is never filled here and gets no primary key. The Find lookups
			// in the loop are therefore skipped, and margins fall back to the row's haircut.
			DataTable getdealerbooktypewise=new DataTable();
		    try
		    {
		        // Both export file names are required because every partyfilename gets one file of
		        // each. A missing name stops the call with its own message before anything is
		        // queried.
		        if (string.IsNullOrEmpty(tcFirstexfile))
                {
                    loLdcommon.gcErrormessage = getErrormessage(15743270);
                   tblErrorlog =null;
			        tblFilename =null;
			        if(loLdcommon.gcConn.State==ConnectionState.Open)
			        loLdcommon.gcConn.Close();
			        return;
                }
                if (string.IsNullOrEmpty(tcSecondexfile))
                {
                    loLdcommon.gcErrormessage = getErrormessage(6503393);
                   tblErrorlog =null;
			        tblFilename =null;
			        if(loLdcommon.gcConn.State==ConnectionState.Open)
			        loLdcommon.gcConn.Close();
			        return;
                }
            _AB lcDatacriteria=getPadr("",50);
		    string lcWhereclauseReceipts = string.Empty;
			string lcWhereclauseReceiptsWA = string.Empty;	
			string lcWhereclauseReceiptsWP = string.Empty;
		    string lcWhereclauseReceiptsWF = string.Empty;	
		    string lcWhereclauseReceiptsWL = string.Empty;
		    // lcFirmfilterP always carries the az.inout test with the 50-wide value from getPadr.
		    // When a firm filter is given, it adds a firm_no subquery to that test.
		    _AB lcFirmfilterP = " AND az.inout = '" + lcDatacriteria + "'";
			string lcWhereclauseReceiptsWQ = string.Empty;
			string lcWhereclauseReceiptsClear = string.Empty;
			string lcWhereclauseReceiptsWD = string.Empty;
			string lcWhereclauseReceiptsWR = string.Empty;
			string lcWhereclauseReceiptsWH = string.Empty;
			string lcWhereclauseReceiptsWJ = string.Empty;
		    _AB lcFirmfilter = string.Empty;
			string lcWhereclauseReceiptsWE = string.Empty;

		    DataTable getparams=new DataTable();
		    cmd2="Select * from company";
		    cmd2=cmd2+" Where";
		    cmd2=cmd2+" Partycode = '"+loLdcommon.gcFirmnumber+"'";
		      loLdcommon.moDataadapter=new OracleDataAdapter(cmd2,loLdcommon.gcConn);
		      loLdcommon.moDataadapter.Fill(getparams);

		    // Each fragment is the caller's tcFirmfilter with the word firmname swapped for the
		    // column naming the firm in one query branch. For example, firmname = 'X' becomes
		    // buyfirmname = 'X' in lcWhereclauseReceipts and companies.firmname = 'X' in
		    // lcWhereclauseReceiptsWL. A blank filter leaves every fragment empty, so no branch is
		    // limited by firm. A null tcFirmfilter throws at Trim and ends in the catch block.
		    if (! _AB.IsNullOrEmpty(tcFirmfilter.Trim()))
		    {
		        lcWhereclauseReceipts=lcWhereclauseReceipts+" AND ("+ tcFirmfilter.Replace("firmname","buyfirmname")+")";
				lcWhereclauseReceiptsWA = lcWhereclauseReceiptsWA+" AND ("+ tcFirmfilter.Replace("firmname","buyfirmname")+")";
				lcWhereclauseReceiptsWP = lcWhereclauseReceiptsWP+" AND ("+ tcFirmfilter.Replace("firmname","firmname")+")";
		        lcWhereclauseReceiptsWF = lcWhereclauseReceiptsWF+" and ("+tcFirmfilter.Replace("firmname","b.saverco")+")";
		        lcWhereclauseReceiptsWL = lcWhereclauseReceiptsWL+" and ("+tcFirmfilter.Replace("firmname","companies.firmname")+")";
                lcFirmfilterP= lcFirmfilterP+" AND obligations.firm_no IN (SELECT firm_no FROM acc_firmdetails WHERE " +  tcFirmfilter.Replace("firmname","saverco")+")";
				lcWhereclauseReceiptsWQ = lcWhereclauseReceiptsWQ+" where ("+  tcFirmfilter.Replace("firmname","buyfirmname")+")";
				lcWhereclauseReceiptsClear =lcWhereclauseReceiptsClear+" where ("+ tcFirmfilter.Replace("firmname","saverco.buyfirmname")+")";
				lcWhereclauseReceiptsWJ=lcWhereclauseReceiptsWJ+" where ("+tcFirmfilter.Replace("firmname","buyfirmname")+")";
				// With tnLoginFirm 1, the WD, WH, WR and WE fragments test the session's own
				// gcFirmnumber instead of the filter. The other fragments still use the filter.
				if (tnLoginFirm == 1)
				{
				    lcWhereclauseReceiptsWD=lcWhereclauseReceiptsWD+" and companies.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
				    lcWhereclauseReceiptsWH=lcWhereclauseReceiptsWH+" where firmnumber = '"+loLdcommon.gcFirmnumber+"'";
				    lcWhereclauseReceiptsWR=lcWhereclauseReceiptsWR+" where acc_firmdetails.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
				    lcWhereclauseReceiptsWE=lcWhereclauseReceiptsWE+" and a.firmnumber = '"+loLdcommon.gcFirmnumber+"'";
				}
				else
				{
				    lcWhereclauseReceiptsWD=lcWhereclauseReceiptsWD+" and ("+tcFirmfilter.Replace("firmname","companies.firmname")+")";
				    lcWhereclauseReceiptsWH=lcWhereclauseReceiptsWH+" where ("+  tcFirmfilter.Replace("firmname","firmname")+")";
				    lcWhereclauseReceiptsWR=lcWhereclauseReceiptsWR+" where ("+  tcFirmfilter.Replace("firmname","acc_firmdetails.saverco")+")";
				    lcWhereclauseReceiptsWE=lcWhereclauseReceiptsWE+" and ("+  tcFirmfilter.Replace("firmname","a.firmname")+")";
				}
		        // lcFirmfilter is qualified with saverco.buyfirmname because it feeds the
		        // stock-balance query, where saverco is joined.
		        lcFirmfilter=lcFirmfilter+" AND ("+ tcFirmfilter.Replace("firmname","saverco.buyfirmname")+")";
		    }

		    cmd2 = _AB.Empty;
		    _AB lcStockquery = _AB.Empty;
		    // SUM without GROUP BY always yields exactly one row, so curgetstock.Rows[0] exists
		    // even when nothing matches. Its stockbalance is then NULL.
		    cmd2 = cmd2 + " SELECT ROUND(SUM(movement),3) stockbalance";
		    cmd2 = cmd2 + " FROM receipts_getel, saverco";
		    cmd2 = cmd2 + " WHERE receipts_getel.firmname = saverco.buyfirmname";
		    cmd2 = cmd2 + " AND 1 = 1" + lcFirmfilter;
		    loLdcommon.moDataadapter = new OracleDataAdapter(cmd2, loLdcommon.gcConn);
		    loLdcommon.moDataadapter.Fill(curgetstock);

		    // The 0=1 condition returns no rows. Fill only gives tblFilename the filename and
		    // exportdatafor columns that the export loop adds rows to.
		    cmd2 = "select firmproduct.filename,";
		    cmd2 = cmd2 + " firmproduct.exportdatafor";
		    cmd2 = cmd2 + " from firmproduct";
		    cmd2 = cmd2 + " where 0=1";
		    loLdcommon.moDataadapter = new OracleDataAdapter(cmd2, loLdcommon.gcConn);
		    loLdcommon.moDataadapter.Fill(tblFilename);

		    // The same empty query gives tblErrorlog its party and documentno columns. The
		    // two-column primary key makes Rows.Add reject a duplicate party and documentno pair.
		    cmd2 = "Select party,";
		    cmd2 = cmd2 + " nvl(Max(documentno),0) as documentno";
		    cmd2 = cmd2 + " From errormessages";
		    cmd2 = cmd2 + " where 0=1";
		    cmd2 = cmd2 + " group by party";
			loLdcommon.moDataadapter = new OracleDataAdapter(cmd2, loLdcommon.gcConn);
			loLdcommon.moDataadapter.Fill(tblErrorlog);
		    tblErrorlog.PrimaryKey =new DataColumn[]{tblErrorlog.Columns["Party"],tblErrorlog.Columns["documentno"]};

		    string exchanges1="", lcScriptfilter="", tblBranch="", lcWhereclause="", lcAgedstocks="";
		    // Branch limits apply only when gcBranchid starts with P and is not PLTST. Otherwise
		    // exchanges1, lcScriptfilter, tblBranch, lcAgedstocks and lcWhereclause stay empty and
		    // no branch filter is added. An empty gcBranchid makes Substring throw.
		    if (loLdcommon.gcBranchid.Substring(0, 1) == "P" && loLdcommon.gcBranchid != "PLTST")
		    {
		        if (loLdcommon.gnSubho == 1)
		        {
		        int lnSubbranch;
                 exchanges1 = "";
                 lcScriptfilter = "";
                 tblBranch = "";
                 lcAgedstocks = "";

                    // Each gaSubbranchho code adds one for_all_offices_fun test to all four
                    // fragments. A non-blank next entry adds OR, a blank next entry adds a space
                    // and ends the loop, and the last entry adds nothing. So {"A","B",""} gives
                    // the test for A, OR, the test for B and a space, and {"A","B"} ends with the
                    // B test.
                    for ( lnSubbranch = 0; lnSubbranch <= loLdcommon.gaSubbranchho.Length - 1; lnSubbranch++)
		        {
		            exchanges1 = exchanges1 + " firm_no IN (SELECT for_all_offices_fun('" + loLdcommon.gaSubbranchho[lnSubbranch] + "')) ";
		            lcScriptfilter = lcScriptfilter + " IN (SELECT for_all_offices_fun('" + loLdcommon.gaSubbranchho[lnSubbranch] + "')) ";
		            tblBranch = tblBranch + "(SELECT for_all_offices_fun('" + loLdcommon.gaSubbranchho[lnSubbranch] + "')) FROM DUAL";
		            lcAgedstocks = lcAgedstocks + " buyfirmname IN  (SELECT for_all_offices_fun('" + loLdcommon.gaSubbranchho[lnSubbranch] + "'))";
		            // This nested if has no braces, so the else belongs to the inner test. A null
		            // next entry would throw at Trim.
		            if(lnSubbranch + 1 <= loLdcommon.gaSubbranchho.Length - 1)
		            if (loLdcommon.gaSubbranchho[lnSubbranch + 1].Trim() != _AB.Empty)
		            {
		                exchanges1 = exchanges1 + " OR";
		                lcScriptfilter = lcScriptfilter + " OR";
		                tblBranch = tblBranch + " OR";
		                lcAgedstocks = lcAgedstocks + " OR";
		            }
		            else
		            {
		                exchanges1 = exchanges1 + " ";
		                lcScriptfilter = lcScriptfilter + " ";
		                tblBranch = tblBranch + " ";
		                lcAgedstocks = lcAgedstocks + " ";
		                break;
		            }
                }

                        // This runs when any of the family, sub-family, dealer, current dealer,
                        // team leader, introducer or relationship flags is set. Each
                        // gaSubbranchcode entry then adds one SELECT to lcWhereclause, and the
                        // first set flag in the chain picks the function. Relationship is used
                        // only when none of the six before it is set. Entries are joined with OR
                        // under the same next-entry rule.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                        {
                        for ( lnSubbranch = 0; lnSubbranch <= loLdcommon.gaSubbranchcode.Length - 1; lnSubbranch++)
                        {
                            if (loLdcommon.gnFamilyfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + "SELECT for_all_offices_fun_family('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else if (loLdcommon.gnSubFamilyfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + " SELECT for_all_offices_fun_subfamily('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else if (loLdcommon.gnDealerfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + " SELECT for_all_offices_fun_dealer('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else if (loLdcommon.gnCurDealerfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + "SELECT for_all_offices_fun('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else if (loLdcommon.gnTeamleaderfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + "SELECT for_all_offices_fun_teamleader('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else if (loLdcommon.gnIntroducerfilter == 1)
                            {
                                lcWhereclause = lcWhereclause + " SELECT for_all_offices_fun_introducer('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            else
                            {
                                lcWhereclause = lcWhereclause + "SELECT for_all_offices_fun_relationship('" + loLdcommon.gaSubbranchcode[lnSubbranch] + "') FROM DUAL";
                            }
                            if(lnSubbranch + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                            if (loLdcommon.gaSubbranchcode[lnSubbranch + 1].Trim() != _AB.Empty)
                            {
                                lcWhereclause = lcWhereclause + " OR";
                            }
                            else
                            {
                                lcWhereclause = lcWhereclause + " ";
                                break;
                            }
                        }

                        }
                }
                else
                {
                    // Without sub-branches, the session's single gcBranchcode gives one test per
                    // fragment.
                    exchanges1="  firm_no IN (SELECT for_all_offices_fun('"+loLdcommon.gcBranchcode+"')) ";
                    lcScriptfilter= " IN (SELECT for_all_offices_fun('"+loLdcommon.gcBranchcode+"')) ";
                    tblBranch= "SELECT for_all_offices_fun('"+loLdcommon.gcBranchcode+"') FROM DUAL";
                    lcAgedstocks="  buyfirmname IN  (SELECT for_all_offices_fun('"+loLdcommon.gcBranchcode+"'))";
                }
            }

            // Only a non-NULL, non-zero total from curgetstock builds this extra receipts branch.
            // It is appended after the receipts branch of the main query.
            if(curgetstock.Rows[0]["stockbalance"] != DBNull.Value && System.Convert.ToDouble(curgetstock.Rows[0]["stockbalance"])!=0d)
			{
			lcStockquery = lcStockquery + " UNION ALL";
			// Every UNION ALL branch must list 19 columns in the order of the first SELECT. Oracle
			// matches them by position and takes the names, such as clientglobalunq, closedqty1
			// and creditforsalehaircut, from the first branch only. Here series has BZ replaced by
			// a space, and the credit adds sebimtfhaircut to creditforsale.
			lcStockquery = lcStockquery + " SELECT b.tradeday, b.party, b.eltalio clientglobalunq, b.clgcode, b.symbol, replace(b.series,'BZ' ,' ' ) series, az.isin,";
			lcStockquery = lcStockquery + " nvl(b.buyqty,0) buyqty, nvl(b.selqty,0) selqty, 0 closedqty1, 0 crossqty, b.openbuyqty, b.opensaleqty,";
			lcStockquery = lcStockquery + " nvl(az.creditforsale+az.sebimtfhaircut,0) creditforsalehaircut, az.xtradingperiod, b.pripolqty, b.segment, b.holddays, b.firm_no";
			// tnSoftwareprovider 9 or tnIgnoreprovider 1 limits this branch, like most branches
			// below, to the single symbol NIFTYBEES.
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
                lcStockquery = lcStockquery + " FROM (SELECT * FROM receipts WHERE lock=0 and instype='EQEN' and symbol='NIFTYBEES'";
			} else {
				lcStockquery = lcStockquery + " FROM (SELECT * FROM receipts WHERE lock=0 and instype='EQEN'";
			}
			lcStockquery = lcStockquery + " and segment = 'EQUITY'";
			lcStockquery = lcStockquery + lcWhereclauseReceiptsWA + ") b,";
			lcStockquery = lcStockquery + " (select * from acc_firmdetails) c,";
			lcStockquery = lcStockquery + " (select * from receipts where instype = 'EQEN' AND LOCK = 0 and segment = 'EQUITY') az";
			// The (+) marks Oracle outer joins. b rows with no matching az symbol and series are
			// still kept, with the az columns NULL.
			lcStockquery = lcStockquery + " WHERE b.firmcode = c.firm_no and b.symbol = az.symbol(+) and b.series = az.series(+) " + (lcAgedstocks.Trim() != _AB.Empty ? " and (" + lcAgedstocks.Replace("buyfirmname", "b.buyfirmname") + ")" : "");
			lcStockquery = lcStockquery + " and (b.openbuyqty <> 0 or b.opensaleqty <> 0 or b.buyqty <> 0 or b.selqty <> 0)";
			}

			cmd2 = _AB.Empty;
			// The union is wrapped as sd, and lookup subqueries are joined onto it. Its branches
			// are stockdetails up to the POA date, stockdetails on the POA date, obligations,
			// receipts, the optional lcStockquery, receipts_etf, saverco on and before the POA
			// date, and saudibhav_stockrecon_XXX.
			cmd2 = cmd2 + "SELECT * FROM (";
			cmd2 = cmd2 + " select a.tradeday, a.party, a.eltalio clientglobalunq, a.clgcode, a.symbol, NVL(a.series, ' ') series, a.isin,";
			cmd2 = cmd2 + " a.buyqty, a.selqty, a.closedqty closedqty1, a.crossqty, a.openbuyqty, a.opensaleqty,";
			cmd2 = cmd2 + " a.creditforsale creditforsalehaircut, a.xtradingperiod, a.pripolqty, a.segment, a.holddays, a.firm_no";
			cmd2 = cmd2 + " from stockdetails a, companies where a.firm_no = companies.firm_no" + lcWhereclauseReceiptsWD;
			cmd2 = cmd2 + " and a.symbol in (select symbol from script_cds_rbi sc, acc_firmdetails";
			cmd2 = cmd2 + " where sc.firm_no = acc_firmdetails.firm_no" + lcWhereclauseReceiptsWR;
			cmd2 = cmd2 + ") and a.symbol in (select symbol from receipts" + lcWhereclauseReceiptsWJ + ")";
			cmd2 = cmd2 + " and a.firm_no in (select firm_no from firmproduct" + lcWhereclauseReceiptsWH + ")";
			cmd2 = cmd2 + " and exists (select 1 from obligations, script_nsebse_in az where obligations.symbol = a.symbol" + lcFirmfilterP.Replace("firmname","saverco") + ")";
			cmd2 = cmd2 + " and a.segment = 'EQUITY'";
			cmd2 = cmd2 + " and (a.openbuyqty <> 0 or a.opensaleqty <> 0 or a.buyqty <> 0 or a.selqty <> 0)";
			// tnStocklogic 1 accepts symbols from either scripslab or brokerslab dated up to
			// tdPoadate. Otherwise only brokerslab counts, and only rows with holddays >= 0 pass.
			if (tnStocklogic == 1)
			{
			    cmd2 = cmd2 + " and a.symbol in (select symbol from scripslab where party = '" + loLdcommon.gcFirmnumber + "'";
			    // Dates are sent as dd/MM/yyyy text and read back with TO_DATE and the matching
			    // DD/MM/YYYY mask, so the two formats must change together.
			    cmd2 = cmd2 + " and trdday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			    cmd2 = cmd2 + " union select symbol from brokerslab where party = '" + loLdcommon.gcFirmnumber + "'";
			    cmd2 = cmd2 + " and trdday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			    cmd2 = cmd2 + ")";
			}
			else
			{
			    cmd2 = cmd2 + " and a.symbol in (select symbol from brokerslab where party = '" + loLdcommon.gcFirmnumber + "'";
			    cmd2 = cmd2 + " and trdday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			    cmd2 = cmd2 + ")";
			}
			cmd2 = cmd2 + " and a.party in (select partycode from members_new where firmnumber = '" + loLdcommon.gcFirmnumber + "'";
			cmd2 = cmd2 + " and startday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY'))";
			cmd2 = cmd2 + " and a.eltalio in (select memberprocode from member_master where firmnumber = '" + loLdcommon.gcFirmnumber + "')";
			if (tnStocklogic == 0)
			{
			    cmd2 = cmd2 + " and a.holddays >= 0";
			}
			cmd2 = cmd2 + " and a.tradeday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    cmd2 = cmd2 + " and a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " and a.symbol <> ' '";
			}
			cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, a.closedqty, a.crossqty, a.openbuyqty, a.opensaleqty,";
			cmd2 = cmd2 + " a.creditforsale, a.xtradingperiod, a.pripolqty, a.segment, a.holddays, a.firm_no from stockdetails a, saverco where a.firm_no = saverco.firm_no" + lcWhereclauseReceipts;
			// This stockdetails branch takes only rows dated on tdPoadate itself. exchanges1 has
			// firm_no requalified as a.firm_no so it refers to this branch's table.
			cmd2 = cmd2 + " and a.tradeday = TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')" + (exchanges1.Trim() != _AB.Empty ? " and (" + exchanges1.Replace("firm_no", "a.firm_no") + ")" : "");
			// tnDeducttodayqty 0 drops rows dated on the server's current day, trunc(sysdate).
			// tnNriclearstocks 1 keeps only rows whose trimmed eltalio is exactly 8 characters
			// long.
			if (tnDeducttodayqty == 0)
			{
			    cmd2 = cmd2 + " and a.tradeday <> trunc(sysdate)";
			}
			if (tnNriclearstocks == 1)
			{
			    cmd2 = cmd2 + " and length(rtrim(ltrim(a.eltalio))) = 8";
			}
			cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, a.closedqty, a.crossqty, a.openbuyqty, a.opensaleqty,";
			// Obligation rows count only when careofbf is the session firm and the trade date
			// equals tdPoadate.
			cmd2 = cmd2 + " a.creditforsale, a.xtradingperiod, a.pripolqty, a.segment, a.holddays, a.firm_no from obligations a, companies where a.firm_no = companies.firm_no" + lcWhereclauseReceiptsWE;
			cmd2 = cmd2 + " and a.firm_no in (select firm_no from companies where 1 = 1" + lcWhereclauseReceiptsWL + ")";
			cmd2 = cmd2 + " and a.symbol in (select symbol from obligations c where 1 = 1" + lcWhereclauseReceiptsWL.Replace("companies.","c.") + ")";
			cmd2 = cmd2 + " and careofbf = '" + loLdcommon.gcFirmnumber + "'";
			cmd2 = cmd2 + " and a.tradeday = TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    cmd2 = cmd2 + " and a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " and a.symbol <> ' '";
			}
			cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, a.closedqty, a.crossqty, a.openbuyqty, a.opensaleqty,";
			// This receipts branch takes unlocked rows up to the POA date. OFFER rows are dropped
			// when tnIgnoreofferforbuy is 1, and branch limits are added only for non-empty
			// fragments.
			cmd2 = cmd2 + " a.creditforsale, a.xtradingperiod, a.pripolqty, a.segment, a.holddays, a.firm_no from receipts a where lock = 0" + lcWhereclauseReceipts;
			if (tnIgnoreofferforbuy == 1)
			{
			    cmd2 = cmd2 + " and a.instype <> 'OFFER'";
			}
			cmd2 = cmd2 + " and a.tradeday <= TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			cmd2 = cmd2 + "" + (exchanges1.Trim() != _AB.Empty ? " and (" + exchanges1 + ")" : "") + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			if (tnProductenabled == 1)
			{
			    cmd2 = cmd2 + " and a.firm_no in (select firm_no from firmproduct)";
			}
			cmd2 = cmd2 + lcStockquery;
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    // The literal zeros fill the closedqty1 through pripolqty positions and the
			    // holddays position, so the branch keeps 19 columns in order.
			    cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, 0, 0, 0, 0, 0, 0, 0, a.segment, 0, a.firm_no from receipts_etf a where a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, 0, 0, 0, 0, 0, 0, 0, a.segment, 0, a.firm_no from receipts_etf a where a.symbol <> ' '";
			}
			// tnIgnoreSebimtfmarginstock 1 adds the nvl(sebimtf,0) = 0 test to the row itself and
			// to each lookup subquery: script_nsebse_in, securities_eltalio, avgdelprice and
			// script_cds_rbi.
			if (tnIgnoreSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " and nvl(a.sebimtf,0) = 0";
			}
			cmd2 = cmd2 + " and a.symbol in (select symbol from script_nsebse_in where segment = 'EQUITY'";
			if (tnIgnoreSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " and nvl(sebimtf,0) = 0";
			}
			cmd2 = cmd2 + ") and a.series in (select series from securities_eltalio where symbol = a.symbol";
			if (tnIgnoreSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " and nvl(sebimtf,0) = 0";
			}
			cmd2 = cmd2 + ") and a.isin in (select isin from avgdelprice";
			if (tnIgnoreSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " where nvl(sebimtf,0) = 0";
			}
			cmd2 = cmd2 + ")";
			if (tnClearstocksfornonpoa == 1)
			{
			    cmd2 = cmd2 + " and (a.buyqty <> 0 or a.selqty <> 0)";
			}
			cmd2 = cmd2 + " and a.symbol in (select symbol from script_cds_rbi sc where sc.exchange = a.exchange";
			if (tnIgnoreSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " and nvl(sc.sebimtf,0) = 0";
			}
			// tnIncludeSebimtfmarginstock 1 adds an OR admitting symbols with sebimtf = 1 and
			// consolidated = 1. Since AND binds tighter than OR, a symbol passing that OR does not
			// need the exchange match.
			if (tnIncludeSebimtfmarginstock == 1)
			{
			    cmd2 = cmd2 + " or (sc.sebimtf = 1 and sc.consolidated = 1)";
			}
			cmd2 = cmd2 + ") and a.firm_no in (select firm_no from firmproduct where 1 = 1" + lcWhereclauseReceiptsWP;
			cmd2 = cmd2 + ")";
			if (tnIgnoreofferforbuy == 1)
			{
			    cmd2 = cmd2 + " and a.instype <> 'OFFER'";
			}
			cmd2 = cmd2 + " and a.lock = 0";
			cmd2 = cmd2 + (lcScriptfilter.Trim() != _AB.Empty ? " and (a.firm_no" + lcScriptfilter + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "") + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "");
			if (tnProductenabled == 1)
			{
			    cmd2 = cmd2 + " and a.firm_no in (select firm_no from firmproduct)";
			}
			// Two saverco branches split on the date, one for rows on tdPoadate and one for rows
			// before it. Each keeps only rows with poabenefit = 1 unless tnIgnorePoabenefitflag is
			// 1.
			cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, 0, 0, 0, 0, 0, 0, 0, a.segment, 0, a.firm_no from saverco a";
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    cmd2 = cmd2 + " where a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " where a.symbol <> ' '";
			}
			cmd2 = cmd2 + " and a.tradeday = TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			cmd2 = cmd2 + "" + lcWhereclauseReceiptsWQ;
			if (tnIgnorePoabenefitflag == 0)
			{
			    cmd2 = cmd2 + " and a.poabenefit = 1 " + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			}
			else
			{
			    cmd2 = cmd2 + " " + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			}
			cmd2 = cmd2 + " union all select a.tradeday, a.party, a.eltalio, a.clgcode, a.symbol, a.series, a.isin, a.buyqty, a.selqty, 0, 0, 0, 0, 0, 0, 0, a.segment, 0, a.firm_no from saverco a";
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    cmd2 = cmd2 + " where a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " where a.symbol <> ' '";
			}
			cmd2 = cmd2 + " and a.tradeday < TO_DATE('" + tdPoadate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')";
			cmd2 = cmd2 + "" + lcWhereclauseReceiptsClear;
			if (tnIgnorePoabenefitflag == 0)
			{
			    cmd2 = cmd2 + " and a.poabenefit = 1 " + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			}
			else
			{
			    cmd2 = cmd2 + " " + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			}
			// Reconciliation rows carry only the closed quantity, xtradingperiod and holddays.
			// eltalio is rebuilt as S plus its characters 2 to 8, so A1234567 becomes S1234567.
			cmd2 = cmd2 + " union all select a.tradeday, a.party, 'S'||substr(a.eltalio,2,7) eltalio, a.clgcode, a.symbol, a.series, a.isin, 0, 0, a.closedqty, 0, 0, 0, 0, a.xtradingperiod, 0, a.segment, a.holddays, a.firm_no";
			if (tnSoftwareprovider == 9 || tnIgnoreprovider == 1)
			{
			    cmd2 = cmd2 + " from saudibhav_stockrecon_XXX a, acc_firmdetails b where a.firm_no = b.firm_no and a.symbol = 'NIFTYBEES'";
			}
			else
			{
			    cmd2 = cmd2 + " from saudibhav_stockrecon_XXX a, acc_firmdetails b where a.firm_no = b.firm_no";
			}
			cmd2 = cmd2 + " and (a.buyqty<>0 or a.selqty<>0 or a.closedqty<>0 or a.crossqty<>0)" + lcWhereclauseReceiptsWF + (tblBranch.Trim() != _AB.Empty ? " and a.firm_no in (" + tblBranch + ")" : "") + (lcWhereclause.Trim() != _AB.Empty ? " and a.firm_no in (" + lcWhereclause + ")" : "");
			cmd2 = cmd2 + ") sd";
			// tnDealermaster 1 outer-joins dealercode_participantcode on unlocked dealer codes.
			// Otherwise dl is securities_eltalio alone. dl supplies dealerfirmcode for each
			// symbol.
			if (tnDealermaster == 1)
			{
			    cmd2 = cmd2 + " , (select a.dealerfirmcode, a.symbol from securities_eltalio a, dealercode_participantcode b where a.dealerfirmcode = b.dealercode (+) and b.dealer_lock (+) = 0) dl";
			}
			else
			{
			    cmd2 = cmd2 + " , (select a.dealerfirmcode, a.symbol from securities_eltalio a) dl";
			}
			cmd2 = cmd2 + " , (select * from member_master) mem";
			// tnIpaddress 0 still joins a member_master list, so the ip alias always exists, with
			// a blank ipaddress.
			if (tnIpaddress == 1)
			{
			    cmd2 = cmd2 + " , (select memberprocode, ipaddress from member_master where ipaddress is not null) ip";
			}
			else
			{
			    cmd2 = cmd2 + " , (select memberprocode, ' ' ipaddress from member_master) ip";
			}
			cmd2 = cmd2 + " , (select * from script_cds_rbi) sc";
			// Without personal haircuts, ph is a one-row DUAL list with blank party and symbol.
			// Because sd.symbol <> ' ' is required, it never matches, and the ph columns stay
			// NULL.
			if (tnPersonalhaircut == 1)
			{
			    cmd2 = cmd2 + " , (select party, symbol, haircut from personalhaircut) ph";
			}
			else
			{
			    cmd2 = cmd2 + " , (select ' ' party, ' ' symbol, 0 haircut from dual) ph";
			}
			cmd2 = cmd2 + " where sd.symbol = sc.symbol (+) and sd.series = sc.series (+) and sd.clientglobalunq = mem.memberprocode (+)";
			if (tnPersonalhaircut == 1)
			{
			    cmd2 = cmd2 + " and sd.party = ph.party (+) and sd.symbol = ph.symbol (+)";
			}
			else
			{
			    cmd2 = cmd2 + " and sd.symbol = ph.symbol (+)";
			}
			cmd2 = cmd2 + " and sd.clientglobalunq = ip.memberprocode (+) and sd.symbol = dl.symbol (+)";
			// tnClearstocksfornonpoa 0 keeps rows whose opensaleqty less crossqty and closedqty1
			// is non-negative, or that have any sale, open sale or pripol quantity.
			// tnClearstocksfornonpoa 1 keeps rows with any movement whose createfile starts with 1
			// or R, or that are sebimtf and consolidated.
			if (tnClearstocksfornonpoa == 0)
			{
			    cmd2 = cmd2 + " and (sd.opensaleqty - sd.crossqty - sd.closedqty1 >= 0 or sd.selqty <> 0 or sd.opensaleqty <> 0 or sd.pripolqty <> 0)";
			}
			else
			{
			    cmd2 = cmd2 + " and (sd.buyqty <> 0 or sd.selqty <> 0 or sd.closedqty1 <> 0 or sd.crossqty <> 0)";
			    cmd2 = cmd2 + " and (substr(sc.createfile,1,1)='1' or substr(sc.createfile,1,1)='R' or (sc.sebimtf = 1 and sc.consolidated = 1))";
			}
			cmd2 = cmd2 + " and sd.segment is not null";
			if (tnPersonalhaircut == 1)
			{
			    cmd2 = cmd2 + " and nvl(ph.haircut,0) >= 0";
			}
			cmd2 = cmd2 + " and sd.firm_no is not null";
			if (tnPersonalhaircut == 1)
			{
			    cmd2 = cmd2 + " and sd.party = nvl(ph.party, sd.party)";
			}
			// mem.maker is not null turns the outer join on member_master into an inner one, so
			// rows without a matching member are dropped.
			cmd2 = cmd2 + " and mem.maker is not null";
			if (tnActiveclients == 1)
			{
			    cmd2 = cmd2 + " and mem.active = 1";
			}
			cmd2 = cmd2 + " and sd.symbol <> ' '";
			if (tnClearstocksfornonpoa == 1)
			{
			    cmd2 = cmd2 + " and (sd.buyqty <> 0 or sd.selqty <> 0";
			    cmd2 = cmd2 + " or sd.closedqty1 <> 0 or sd.crossqty <> 0)";
			}
			// The export loop relies on this order. It opens a new file pair whenever
			// partyfilename changes and reloads client data whenever clgcode changes. Rows out of
			// order would reopen, and so overwrite, the same party's files.
			cmd2 = cmd2 + " order by partyfilename, clgcode, symbol, series";

		      loLdcommon.moDataadapter = new OracleDataAdapter(cmd2, loLdcommon.gcConn);
		      loLdcommon.moDataadapter.Fill(tblStockdetails);
			
		    // No rows means nothing to export, so the call ends with message 2603268 and null file
		    // and error tables.
		    if (tblStockdetails.Rows.Count == 0)
		    {
		        loLdcommon.gcErrormessage = getErrormessage(2603268);
		         tblErrorlog =null;
			        tblFilename =null;
			        if(loLdcommon.gcConn.State==ConnectionState.Open)
			        loLdcommon.gcConn.Close();
			        return;
		    }
		    cmd2 = "Select party,";
		    cmd2 = cmd2 + " nvl(Max(documentno),0) as documentno";
		    cmd2 = cmd2 + " From errormessages";
		    cmd2 = cmd2 + " where 0=1";
		    cmd2 = cmd2 + " group by party";
			loLdcommon.moDataadapter = new OracleDataAdapter(cmd2, loLdcommon.gcConn);
			loLdcommon.moDataadapter.Fill(tblErrorlog);
			tblErrorlog.PrimaryKey=new DataColumn[]{tblErrorlog.Columns["Party"],tblErrorlog.Columns["documentno"]};
		    _AB lcFilepath="", lipaddressfilename="",lipaddressfilenamedi="";
		    // A blank tcFilepath writes into the system temp folder. A missing folder is created
		    // through Createdirectory, and if that fails the method returns before any file is
		    // opened.
		    if (tcFilepath.Trim() == "")
		    {
		        lcFilepath = System.IO.Path.GetTempPath();
		    } else { lcFilepath = tcFilepath.Trim();}
		    if (System.IO.Directory.Exists(lcFilepath) == false)
		    {
		        bool lbIsdir = loLdcommon.Createdirectory(lcFilepath);
		        if(lbIsdir == false)
		            return;
		    }
		    // lnTotalrecords is the whole result count and is reported unchanged for every file.
		    // The lnExternal counters count the lines written to each file.
		    long lnTotalrecords = tblStockdetails.Rows.Count;
		    long lnExternalrecords = 0, lnExternalrecordscds = 0, lnExternalipaddresspoa1 = 0, lnExternalipaddresspoa2 = 0;
		    _AB lcData = System.Convert.ToString(tblStockdetails.Rows[0]["partyfilename"]);
		    // A name is the folder, a backslash, the trimmed partyfilename, an underscore and the
		    // caller's file name. Folder D:\exp, partyfilename 'AB ' and tcFirstexfile pos.txt
		    // give D:\exp\AB_pos.txt. lcData keeps the untrimmed value for the change test.
		    string namellc = lcFilepath + "\\" + System.Convert.ToString(tblStockdetails.Rows[0]["partyfilename"]).Trim() + "_" + tcFirstexfile;
		    string namehcmlc = lcFilepath + "\\" + System.Convert.ToString(tblStockdetails.Rows[0]["partyfilename"]).Trim() + "_" + tcSecondexfile;
		    DataRow loNewrow;
		    // Every opened file is recorded in tblFilename, with exportdatafor 0 for the first
		    // file and 1 for the second.
		    loNewrow = tblFilename.NewRow();
		    loNewrow["filename"] = namellc;
		    loNewrow["exportdatafor"] = 0;
		    tblFilename.Rows.Add(loNewrow);
		    loNewrow = tblFilename.NewRow();
		    loNewrow["filename"] = namehcmlc;
		    loNewrow["exportdatafor"] = 1;
		    tblFilename.Rows.Add(loNewrow);
		    // tnIpaddress 1 also opens one pair named only by tcFirstexfile and tcSecondexfile.
		    // This pair is opened once and receives the lines of every party.
		    if (tnIpaddress == 1)
		    {
		        lipaddressfilename = lcFilepath + "\\" + tcFirstexfile;
		        lipaddressfilenamedi = lcFilepath + "\\" + tcSecondexfile;
		        loNewrow = tblFilename.NewRow();
		        loNewrow["filename"] = lipaddressfilename;
		        loNewrow["exportdatafor"] = 0;
		        tblFilename.Rows.Add(loNewrow);
		        loNewrow = tblFilename.NewRow();
		        loNewrow["filename"] = lipaddressfilenamedi;
		        loNewrow["exportdatafor"] = 1;
		        tblFilename.Rows.Add(loNewrow);
		        loFileip = new StreamWriter(lipaddressfilename);
		        loFileipdi = new StreamWriter(lipaddressfilenamedi);

		    }
			// The StreamWriter(string) constructor creates the file or overwrites an existing one
			// at that path.
			loFile = new StreamWriter(namellc);
			loFiledi = new StreamWriter(namehcmlc);
		    int i;
		    _AB lcCtclglobalunq = String.Empty;
		    _AB lcRatematrix = String.Empty;
		    _AB lcMaster = String.Empty;
		    _AB lcPartyfilecode = String.Empty;
		    _AB lcProductcode, lcStatementtofile;
		    bool lcDealerchange = false;
		    for( i = 0; i <= tblStockdetails.Rows.Count - 1; i++)
		    {
		        // A new partyfilename first closes the current pair, so FileInfo reads the flushed
		        // length when the stats are logged. The counters then restart at 0, and a new pair
		        // is opened and added to tblFilename.
		        if (!(lcData == System.Convert.ToString(tblStockdetails.Rows[i]["partyfilename"])))
		        {
		            if (loFile != null)
		            {loFile.Close();}
		            if (loFiledi != null)
		            {loFiledi.Close();}
		            loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", namellc + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "", 0, lnTotalrecords, lnExternalrecords, new FileInfo(namellc).Length, File.GetLastWriteTime(namellc));
		            loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", namehcmlc + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "", 0, lnTotalrecords, lnExternalrecordscds, new FileInfo(namehcmlc).Length, File.GetLastWriteTime(namehcmlc));
                    lnExternalrecordscds = 0;
		            lnExternalrecords = 0;
		            lcData = System.Convert.ToString(tblStockdetails.Rows[i]["partyfilename"]);
		                             namellc = lcFilepath + "\\" + System.Convert.ToString(tblStockdetails.Rows[i]["partyfilename"]).Trim() + "_" + tcFirstexfile;
		                             namehcmlc = lcFilepath + "\\" + System.Convert.ToString(tblStockdetails.Rows[i]["partyfilename"]).Trim() + "_" + tcSecondexfile;
			                loFile = new StreamWriter(namellc);
				            loFiledi = new StreamWriter(namehcmlc);
				            loNewrow = tblFilename.NewRow();
				            loNewrow["filename"] = namellc;
				            loNewrow["exportdatafor"] = 0;tblFilename.Rows.Add(loNewrow);
				            loNewrow = tblFilename.NewRow();
				             loNewrow["filename"] = namehcmlc;
				            loNewrow["exportdatafor"] = 1;tblFilename.Rows.Add(loNewrow);

		        }
		        loRow2 = tblStockdetails.Rows[i];
		        // Rows with zero open buy, open sale, buy, sale and closed quantity are skipped
		        // before anything else.
		        if ((System.Convert.ToDouble(loRow2["openbuyqty"]) == 0) && (System.Convert.ToDouble(loRow2["opensaleqty"]) == 0) && (System.Convert.ToDouble(loRow2["buyqty"]) == 0) && (System.Convert.ToDouble(loRow2["selqty"]) == 0 && System.Convert.ToDouble(loRow2["CLOSEDQTY1"]) == 0))
		            continue;
		        // Client data is reloaded only when clgcode changes, so each row takes party,
		        // clientglobalunq, dealer code and dealerchange from the first row of its clgcode
		        // group. A blank or NULL dealerfirmcode falls back to party, because
		        // Convert.ToString turns DBNull into an empty string.
		        if (lcRatematrix != (loRow2["clgcode"].ToString())) {
		            lcRatematrix = loRow2["clgcode"].ToString();
		                 lcMaster = loRow2["party"].ToString();
		                 lcCtclglobalunq = loRow2["clientglobalunq"].ToString();
		                 if (System.Convert.ToString(loRow2["dealerfirmcode"]) != string.Empty)
		                 {
		                     lcPartyfilecode = loRow2["dealerfirmcode"].ToString();
		                 }
		                 else
		                 {
		                     lcPartyfilecode = lcMaster;
		                 }
                    lcDealerchange = false;
                    if (System.Convert.ToString(loRow2["dealerchange"]) == "Y")
                    {
                        lcDealerchange = true;
                    }
		        }
		        bool lbProcess = false;
		        // This condition reduces to tcExportdatafor being "0" or "1", whatever
		        // lcDealerchange holds. lbProcess is then set only for segment "2" with
		        // tnSoftwareprovider 2.
		        if (tcExportdatafor == "0" && lcDealerchange == false || (tcExportdatafor == "1" || (tcExportdatafor == "0" && lcDealerchange != false)))
		        {
		            if (System.Convert.ToString(loRow2["segment"]).Trim() == "2" && tnSoftwareprovider==2) { lbProcess = true; }
		        }
		        // A row is exported when tnSoftwareprovider is -1, tnIgnoreprovider is 1 or
		        // lbProcess is set. For example, provider 9 with tnIgnoreprovider 0 skips every
		        // row here.
		        if (!lbProcess && tnSoftwareprovider != -1 && tnIgnoreprovider != 1)
		            continue;

		        // The price is close rounded to two decimal places. Every per-row sum below is
		        // reset before the buy side is chosen.
		        lnAmountperstock = System.Math.Round(System.Convert.ToDouble(loRow2["close"]), 2);
		        lnStockbalance1 = 0;
		        lnBuycredit = 0;
		        lnStockbalance2 = 0;
		        lnStockbalance3 = 0;
		        lnSalecredit = 0;
		        // With no open buy, and either no closed quantity or some open sale, the buy side
		        // is opensaleqty plus buyqty. Otherwise it is openbuyqty plus buyqty. Open buy 0,
		        // open sale 50 and buy 10 give 60; open buy 20 and buy 10 give 30.
		        if (System.Convert.ToDouble(loRow2["openbuyqty"]) == 0 && (System.Convert.ToDouble(loRow2["CLOSEDQTY1"]) == 0 || System.Convert.ToDouble(loRow2["opensaleqty"]) != 0))
		        {
		            lnBuycredit = System.Convert.ToDouble(loRow2["opensaleqty"]) + System.Convert.ToDouble(loRow2["buyqty"]);
		        }
		        else
		        {
		            lnBuycredit = System.Convert.ToDouble(loRow2["openbuyqty"]) + System.Convert.ToDouble(loRow2["buyqty"]);
		        }
		        lnStockbalance3 = System.Convert.ToDouble(loRow2["selqty"]);
		        lnScripslab = 0;
		        // Stock logic 1 derives the percentage from the contracted quantity and the
		        // margin. Buy side 100, sale 0 and price 50 give a stock value of 5000. maxprcumov
		        // 40 gives an amount of 2000, margin 0.5 makes it 1000, and lnScripslab = 100 - 20
		        // = 80. With 100 at or below the contracted quantity, it becomes 100 - 0.5 * 100 =
		        // 50.
		        if (tnStocklogic == 1)
		        {
		            lnStockbalance = System.Convert.ToDouble(loRow2["haircut"]);
		            lnStockbalance4 = System.Convert.ToDouble(loRow2["mintradeqty"]);
		            lnStockvalue = (lnBuycredit + lnStockbalance1 + lnStockbalance3) * lnAmountperstock;
		            if (System.Convert.ToDouble(loRow2["maxprcumov"]) != 0)
		            {
		                lnBuyquantitycontracted = System.Convert.ToDouble(loRow2["maxprcumov"]);
		            }
		            else
		            {
		                lnBuyquantitycontracted = System.Convert.ToDouble(loRow2["maxprcumovbuy"]);
		            }
		            lnAmount = lnBuyquantitycontracted * lnAmountperstock;
		            lcProductcode = System.Convert.ToString(loRow2["segmenttype"]);
		            // Padding to 10 characters keeps Substring(0, 6) from throwing on short or
		            // empty segment types.
		            lcProductcode = lcProductcode.PadRight(10);
		            lnBuycreditmargin = 0;
		            lnSalecreditmargin = 0;
		            if (lcProductcode.Substring(0, 6) == "EQUITY")
		            {
		                // A non-negative scffourteenday is the margin. A negative one falls back
		                // to the dealer lookup and then to the row's haircut.
		                if (System.Convert.ToDouble(loRow2["scffourteenday"]) >= 0)
		                {
		                    lnBuycreditmargin = System.Convert.ToDouble(loRow2["scffourteenday"]);
		                }
		                else
		                {
		                    loRow = getdealerbooktypewise.PrimaryKey.Length > 0 ? getdealerbooktypewise.Rows.Find(new object[] { lnStockbalance }) : null;
		                    if (loRow != null)
		                    {
		                        lnBuycreditmargin = System.Convert.ToDouble(loRow["scffourteenday"]);
		                    }
		                    else
		                    {
		                        lnBuycreditmargin = lnStockbalance;
		                    }
		                }
		                lnAmount *= lnBuycreditmargin;
		                // A zero stock value gives 0 rather than an infinite ratio.
		                if (lnStockvalue != 0)
		                {
		                    lnScripslab = 100 - System.Math.Round(lnAmount / lnStockvalue * 100, 2);
		                }
		                else
		                {
		                    lnScripslab = 0;
		                }
		                if (lnBuycredit + lnStockbalance1 + lnStockbalance3 <= lnBuyquantitycontracted)
		                {
		                    lnScripslab = 100 - lnBuycreditmargin * 100;
		                }
		            }
		            else
		            {
		                // Non-equity rows follow the same steps using lnSalecreditmargin and the
		                // lookup's scffourteendaypumo column.
		                if (System.Convert.ToDouble(loRow2["scffourteenday"]) >= 0)
		                {
		                    lnSalecreditmargin = System.Convert.ToDouble(loRow2["scffourteenday"]);
		                }
		                else
		                {
		                    loRow1 = getdealerbooktypewise.PrimaryKey.Length > 0 ? getdealerbooktypewise.Rows.Find(new object[] { lnStockbalance }) : null;
		                    if (loRow1 != null)
		                    {
		                        lnSalecreditmargin = System.Convert.ToDouble(loRow1["scffourteendaypumo"]);
		                    }
		                    else
		                    {
		                        lnSalecreditmargin = lnStockbalance;
		                    }
		                }
		                lnAmount *= lnSalecreditmargin;
		                if (lnStockvalue != 0)
		                {
		                    lnScripslab = 100 - System.Math.Round(lnAmount / lnStockvalue * 100, 2);
		                }
		                else
		                {
		                    lnScripslab = 0;
		                }
		                if (lnBuycredit + lnStockbalance1 + lnStockbalance3 <= lnBuyquantitycontracted)
		                {
		                    lnScripslab = 100 - lnSalecreditmargin * 100;
		                }
		            }
		            // A lot size above 1 rounds each quantity down to a whole lot, so buy side 105
		            // with lot 10 becomes 100.
		            if (lnStockbalance4 > 1)
		            {
		                lnBuycredit -= lnBuycredit % lnStockbalance4;
		                lnStockbalance1 -= lnStockbalance1 % lnStockbalance4;
		                lnStockbalance3 -= lnStockbalance3 % lnStockbalance4;
		                lnStockbalance2 -= lnStockbalance2 % lnStockbalance4;
		            }
		        }
		        else
		        {
		            // Without stock logic, a non-zero premarginforscriptwise sets the percentage
		            // directly: 0.25 gives 75.
		            if (System.Convert.ToDouble(loRow2["premarginforscriptwise"]) != 0)
		            {
		                lnScripslab = System.Math.Round(100 - System.Convert.ToDouble(loRow2["premarginforscriptwise"]) * 100, 2);
		            }
		        }
		        // pripolqty is taken off the buy side. With tnIgnoresales 1 a negative result is
		        // raised to 0, so buy 30 with pripol 40 gives 0 instead of -10.
		        lnBuycredit = lnBuycredit - System.Convert.ToDouble(loRow2["pripolqty"]);
		        lnStockbalance2 = lnStockbalance2 - System.Convert.ToDouble(loRow2["pripolqty"]);
		        if (tnIgnoresales == 1)
		        {
		            lnBuycredit = lnBuycredit < 0 ? 0 : lnBuycredit;
		        }
		        // Rows left with no quantity and no xtradingperiod write nothing, and so do rows
		        // with a non-zero flockcode.
		        if (lnBuycredit != 0 || lnStockbalance3 != 0 || lnStockbalance1 != 0 || System.Convert.ToDouble(loRow2["xtradingperiod"]) != 0)
		        {
		            if (System.Convert.ToInt16(loRow2["flockcode"]) == 0)
		            {
		                // The computed quantities are written back into tblStockdetails, which the
		                // caller receives. These three columns must therefore exist in the query
		                // result, or the assignment throws.
		                loRow2["polpribuystockbuytoday"] = lnBuycredit;
		                loRow2["pripolstockpicktoday"] = lnStockbalance3;
		                loRow2["afterdaysofpoapo"] = lnStockbalance1;
		                // && binds tighter than ||, so this reads: tnIgnoresales 0, or
		                // tnIgnoresales 1 with some positive quantity or a non-zero
		                // xtradingperiod.
		                if (tnIgnoresales == 0 || (tnIgnoresales == 1) && (lnBuycredit > 0 || lnStockbalance1 > 0 || lnStockbalance3 > 0 || System.Convert.ToDouble(loRow2["xtradingperiod"]) != 0))
		                {
		                    // tnVarmargin 1 gives a sale credit of 0. Otherwise the row's
		                    // creditforsalehaircut is used. A non-zero tnCreditforsalehaircut
		                    // replaces it: with its own value when positive, or with 0 when it is
		                    // negative or tnCfshaircut is 1. POAN clients with a non-zero tnNricfs
		                    // get tnNricfs instead.
		                    if (tnVarmargin == 1)
		                    {
		                        lnSalecredit = 0;
		                    }
		                    else
		                    {
		                        lnSalecredit = System.Convert.ToDouble(loRow2["creditforsalehaircut"]);
		                        if (tnCreditforsalehaircut != 0)
		                        {
		                            if (tnCfshaircut == 1) { lnSalecredit = 0; }
		                            else if (tnCreditforsalehaircut < 0) { lnSalecredit = 0; }
		                            else
		                            {
		                                lnSalecredit = tnCreditforsalehaircut;
		                            }
		                        }
		                        lcProductcode = System.Convert.ToString(loRow2["usercategory"]);
		                        if (lcProductcode.Trim() == "POAN" && tnNricfs != 0)
		                        {
		                            lnSalecredit = tnNricfs;
		                        }
		                    }
		                    // Both stock-logic branches do the same thing here: any non-zero
		                    // percentage replaces the sale credit.
		                    if ((tnStocklogic == 1 && lnScripslab != 0))
		                    {
		                        lnSalecredit = lnScripslab;
		                    }
		                    else if ((tnStocklogic == 0 && lnScripslab != 0))
		                    {
		                        lnSalecredit = lnScripslab;
		                    }
		                    // tnCfshaircut 1 has the final say over the percentage: 0, or tnNricfs
		                    // for POAN clients.
		                    if (tnCfshaircut == 1)
		                    {
		                        lcProductcode = System.Convert.ToString(loRow2["usercategory"]);
		                        if (lcProductcode.Trim() == "POAN" && tnNricfs != 0)
		                        {
		                            lnSalecredit = tnNricfs;
		                        }
		                        else
		                        {
		                            lnSalecredit = 0;
		                        }
		                    }
		                    // tnAboveage 0 turns the age rule off. Otherwise holddays at or above
		                    // it, with criteria 0, set the credit to 99.99.
		                    if ((System.Convert.ToInt32(loRow2["holddays"]) >= tnAboveage && tnAboveage != 0))
		                    {
		                        if (System.Convert.ToInt16(loRow2["criteria"]) == 0)
		                        {
		                            lnSalecredit = 99.99;
		                        }
		                    }
		                    // Only version codes 1, 2, 3 and C3 write lines, and C3 adds one more
		                    // trailing comma field. Other codes still store the quantities in the
		                    // row but write no line.
		                    if (tcVersioncontrol.Trim() == "1" || tcVersioncontrol.Trim() == "2" || tcVersioncontrol.Trim() == "3" || tcVersioncontrol.Trim() == "C3")
		                    {
		                        lcStatementtofile = _AB.Empty;
		                        if (tcVersioncontrol.Trim() == "C3")
		                        {
		                            lcStatementtofile = ",";
		                        }
		                        // The quantity is the buy side, plus the sale quantity when
		                        // tnIncludemarginstock is 1, floored, so 100.7 becomes 100. The
		                        // value is quantity x price x credit, or quantity x price under
		                        // tnVarmargin: 100 x 50 x 80 gives 400000. double.ToString formats
		                        // it in the current culture.
		                        double lnQuantity = System.Math.Floor(lnBuycredit + (tnIncludemarginstock == 1 ? lnStockbalance3 : 0d));
		                        string lcValue = (lnQuantity * lnAmountperstock * (tnVarmargin == 1 ? 1d : lnSalecredit)).ToString();
		                        bool lbFirstfile;
		                        // With the getPadl("",5) exchange operation, a row goes to the
		                        // first file when psplsebicodeofmemberparty is set. With any other
		                        // operation, it goes there when isin is blank. All remaining rows
		                        // go to the second file.
		                        if (tcExchangeoperation.Trim() == getPadl("",5))
		                        {
		                            lbFirstfile = !_AB.IsNullOrEmpty(System.Convert.ToString(loRow2["psplsebicodeofmemberparty"]).Trim());
		                        }
		                        else
		                        {
		                            lbFirstfile = _AB.IsNullOrEmpty(System.Convert.ToString(loRow2["isin"]).Trim());
		                        }
		                        if (lbFirstfile)
		                        {
		                            // A first-file line has an empty lead field, then lnProvider,
		                            // branch, client code, dealer or party code, security code,
		                            // symbol, series, quantity, value and the version field. The
		                            // combined IP file gets the same line.
		                            string lcLine = "," + lnProvider.ToString() + "," + System.Convert.ToString(loRow2["branchcode"]) + "," + lcCtclglobalunq.Trim() + "," + lcPartyfilecode.Trim() + "," + System.Convert.ToString(loRow2["scribecodeofsecurity"]).Trim() + "," + System.Convert.ToString(loRow2["symbol"]).Trim() + "," + System.Convert.ToString(loRow2["series"]) + "," + lnQuantity.ToString() + "," + lcValue + "," + lcStatementtofile;
		                            loFile.WriteLine(lcLine);
		                            lnExternalrecords = lnExternalrecords + 1;
		                            if (tnIpaddress == 1)
		                            {
		                                loFileip.WriteLine(lcLine);
		                                lnExternalipaddresspoa1 = lnExternalipaddresspoa1 + 1;
		                            }
		                        }
		                        else
		                        {
		                            // Second-file lines use lnStockdepositbalance, and the ISIN in
		                            // place of symbol and series.
		                            string lcLine = "," + lnStockdepositbalance.ToString() + "," + System.Convert.ToString(loRow2["branchcode"]) + "," + lcCtclglobalunq.Trim() + "," + lcPartyfilecode.Trim() + "," + System.Convert.ToString(loRow2["scribecodeofsecurity"]).Trim() + "," + System.Convert.ToString(loRow2["isin"]).Trim() + "," + lnQuantity.ToString() + "," + lcValue + "," + lcStatementtofile;
		                            loFiledi.WriteLine(lcLine);
		                            lnExternalrecordscds = lnExternalrecordscds + 1;
		                            if (tnIpaddress == 1)
		                            {
		                                loFileipdi.WriteLine(lcLine);
		                                lnExternalipaddresspoa2 = lnExternalipaddresspoa2 + 1;
		                            }
		                        }
		                    }
		                }
		            }
		        }
			        }
                
                         // The loop logs a pair only when the next pair starts, so the last party
                         // pair is closed and logged here. The IP pair is closed here as well,
                         // before the file stats are read.
                         if (loFile != null)
		            {loFile.Close();}
			            if (loFiledi != null)
			            {loFiledi.Close();}
			            if (loFileip != null)
		            {loFileip.Close();}
			            if (loFileipdi != null)
			            {loFileipdi.Close();}
		            loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", namellc + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "", 0, lnTotalrecords, lnExternalrecords, new FileInfo(namellc).Length, File.GetLastWriteTime(namellc));
		            loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", namehcmlc + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "",0, lnTotalrecords, lnExternalrecordscds, new FileInfo(namehcmlc).Length, File.GetLastWriteTime(namehcmlc));
		            if (tnIpaddress == 1)
		            {
		                    loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", lipaddressfilename + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "",0, lnTotalrecords, lnExternalipaddresspoa1, new FileInfo(lipaddressfilename).Length, File.GetLastWriteTime(lipaddressfilename));
		                loLdcommon.setUserImportFilesstat(System.DateTime.Now, "ELTALIO_File", lipaddressfilenamedi + "_" + tcVersioncontrol + "_" + tcExportdatafor, "", "", 0, lnTotalrecords, lnExternalipaddresspoa2, new FileInfo(lipaddressfilenamedi).Length, File.GetLastWriteTime(lipaddressfilenamedi));
		            }
			        // tblErrorlog is returned as a new table sorted by documentno, and message 0
			        // becomes the result message.
			        tblErrorlog.DefaultView.Sort = "DocumentNo";
				    tblErrorlog = tblErrorlog.DefaultView.ToTable();
			        loLdcommon.gcErrormessage = getErrormessage(0);
			         if(loLdcommon.gcConn.State==ConnectionState.Open)
			        loLdcommon.gcConn.Close();
		            }
		            catch (Exception ex)
		            {
                        int line = 0;
		                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
		                {
                            {
                                var withBlock = System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line");
                                if (withBlock.Index > 0)
                                {
                                    string strTemp = System.Text.RegularExpressions.Regex.Match(ex.StackTrace.Substring(withBlock.Index), @"\d+").Value;
                                    int.TryParse(strTemp, out line);
                                }
                            }
                        }
                        // Writers are closed on failure too, but no file stats are logged for
                        // them.
                        if (loFile != null)
		            {loFile.Close();}
			            if (loFiledi != null)
			            {loFiledi.Close();}
			            if (loFileip != null)
		            {loFileip.Close();}
			            if (loFileipdi != null)
			            {loFileipdi.Close();}
		                loLdcommon.gcErrormessage = "Error occured :" + ex.Message + Environment.NewLine + "Function -" + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line " + line;
		                // The error log gets the method name, the stack trace, the message, the
		                // firm filter and cmd2, which holds the SQL text being built or run at the
		                // failure.
		                loLdcommon.WriteToErrorLog("Function -"+System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "", cmd2);
		                
		                 if(loLdcommon.gcConn.State==ConnectionState.Open)
			        loLdcommon.gcConn.Close();
	}
}
}
}
