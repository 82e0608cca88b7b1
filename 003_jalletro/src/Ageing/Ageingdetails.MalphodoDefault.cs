/*
 * Builds an ageing report of sell-side obligation rows for one firm and one depositary id and
 * code, using the open Oracle connection and settings carried by the shared loLdcommon object. It
 * checks process bitness and connection state, then builds an optional branch filter with its own
 * bind parameters. Next it computes twelve bucket boundary dates, either as calendar offsets or,
 * in Sebi mode, from recent distinct trade settlement dates, and returns them joined through
 * tcSebiageingdate. It then reads the firm's payin method, runs the main obligation query into the
 * returned table, fills tblSettlepick with cycle-1 clear-charge quantities, and writes a
 * C_TOTALREQ summary per run of old settlement numbers. Errors go to loLdcommon.gcErrormessage
 * with a null result; from the payin lookup onward every return closes the connection, so the
 * caller must reopen it before the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Ageing
{
    public partial class Ageingdetails
    {
		/// <summary>
		/// Calculate ageing details for Malpractice 
		/// </summary>
		public DataTable Malphododefault(int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode, DateTime tdTransactiondate, 
			                             Ldcommon.ldclasslibrary loLdcommon, int tnIgnorebounced, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, 
			                             int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, 
			                             int tnTotaldays12,  int tnSebiAgeing, out String tcSebiageingdate, out String tcCashpayindate, 
			                             out String tcFopayindate, string tcBeneficiarydpid, string tcBeneficiarydpcode, DateTime tdMarketdate, out DataTable tblSettlepick)
		{
			// Out parameters are cleared first so that even the early error returns leave them
			// defined; tcCashpayindate and tcFopayindate stay null unless a Sebi lookup finds a
			// settlement date.
			tcSebiageingdate = null;
			tcCashpayindate  = null;
			tcFopayindate    = null;
            tblSettlepick    = null;
			
			// loTable receives the main obligation query and is the method's result; each later
			// query uses its own table.
			DataTable loTable   = new DataTable();
			var loString        = String.Empty;
            DateTime FirstCashDate, FirstFODate, SecondCashDate, ThirdCashDate, FourthCashDate, FifthCashDate, SixthCashDate,
			         SevenCashDate, EightCashDate, NineCashDate, TenCashDate, ElevenCashDate, TwelveCashDate;
			DataTable loDataset;
			DataTable loDatelookup;
			String lcCashCondition;
			var lnIndex  = 0;
			String lcOldsettlementno;
            String lcFpcondition;
            // Bind parameters for the branch filter are gathered here while lcFpcondition is
            // built, and both are attached to the main query together further down.
            List<OracleParameter> loFpparameters = new List<OracleParameter>();

            try
			{
				// A 32-bit process on a 64-bit system stops here before any database call; this
				// return leaves the connection as it is.
				if (Environment.Is64BitOperatingSystem)
				{
					if (!Environment.Is64BitProcess)
					{
						// gcErrormessage is the only error channel; the caller sees just a null
						// result and must read the message from loLdcommon.
						loLdcommon.gcErrormessage = "This application requires the 64-bit Oracle client drivers. Contact the vendor or visit the Accord help center for additional information. http://help.vendor.example/how-to-resolve-odp-net-error-on-windows-x64-platform/";
						return null;
					}
				}

				// The method never opens the connection itself, so the caller must pass loLdcommon
				// with gcConn already open.
				if (loLdcommon.gcConn.State != ConnectionState.Open)				
				{
					loLdcommon.gcErrormessage = "Connection is not open";
					if (loLdcommon.gcConn.State == ConnectionState.Open){ loLdcommon.gcConn.Close(); }
					return null;
				}

			// An empty lcFpcondition adds no branch restriction, which is what users whose
			// gcBranchid does not begin with "H", and the "H-All:" login, end up with. An empty
			// gcBranchid makes the Substring call below throw, which lands in the catch block and
			// returns null.
			lcFpcondition = "";
			
			// For multi branch user
            if (loLdcommon.gcBranchid.Substring(0,1)=="H")
			{
              // Only "H" logins other than "H-All:" narrow the query; gnSubho selects between a
              // list of sub-branches and the single gcBranchcode.
              if (loLdcommon.gcBranchid != "H-All:")
              {
                // Individual log in 
                if (loLdcommon.gnSubho==1)
                {
                  lnIndex = 0;
                  // A list of at most 75 sub-branches, or an individual login, is bound one
                  // parameter per entry; a longer list is replaced by a subquery on USTATION.
                  if (loLdcommon.gaSubbranchho.Length <=75 || loLdcommon.gnIndividuallogin == 1)
                  {
                    lcFpcondition = " AND C.L_BRANCHCODE(+) in (";
                    lnIndex  = 0;
                    // Builds ":pBranch0,:pBranch1,..." with one parameter per entry. For
                    // gaSubbranchho = {"B1","B2",""}: index 0 adds :pBranch0 and a comma because
                    // "B2" is not blank; index 1 adds :pBranch1, sees the blank next entry, closes
                    // with ")" and stops, giving " AND C.L_BRANCHCODE(+) in
                    // (:pBranch0,:pBranch1)". Entries after the first blank one are ignored.
                    for (lnIndex = 0; lnIndex <= loLdcommon.gaSubbranchho.Length - 1; lnIndex++)
                    {
                      lcFpcondition = lcFpcondition + ":pBranch" + lnIndex.ToString();
                      loFpparameters.Add(new OracleParameter("pBranch" + lnIndex.ToString(), OracleDbType.Varchar2) { Value = (object)loLdcommon.gaSubbranchho[lnIndex] ?? DBNull.Value });
                      if ((lnIndex + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                      {
                        if (loLdcommon.gaSubbranchho[lnIndex + 1].Trim() != string.Empty)
                        {
                          lcFpcondition += ",";
                        }
                        else
                        {
                          lcFpcondition += ")";
                          break;
                        }
                      }
                    }
                    // When the loop reaches the last entry without meeting a blank one, the list
                    // is still open and is closed here; an empty array yields "in (NULL)".
                    if (!lcFpcondition.EndsWith(")")) lcFpcondition += (loLdcommon.gaSubbranchho.Length == 0 ? "NULL" : "") + ")";
                  }
                  else
                  {
                    // The :pFirmcode used in this fragment is not added to loFpparameters; it is
                    // served by the main query's pFirmcode parameter, which works because that
                    // command binds by name.
                    lcFpcondition = " AND C.L_BRANCHCODE(+) in (SELECT BRANCH FROM USTATION WHERE L_LOGINID IN ";
                    lcFpcondition = lcFpcondition + "(SELECT LOGINID FROM USTATION WHERE L_FIRMCODE = :pFirmcode AND LOGINID = :pUserid";
                    loFpparameters.Add(new OracleParameter("pUserid", OracleDbType.Varchar2) { Value = (object)loLdcommon.gcUserid ?? DBNull.Value });
                    lcFpcondition += "))";
                  }
                }
                // User type
                else
                {
				  // Other "H" logins, where gnSubho is not 1, are restricted to their single
				  // branch code.
				  lcFpcondition = " AND C.L_BRANCHCODE(+) = :pBranchcode";
				  loFpparameters.Add(new OracleParameter("pBranchcode", OracleDbType.Varchar2) { Value = (object)loLdcommon.gcBranchcode ?? DBNull.Value });
                }
              }
            }

			// FirstCashDate is the day after the transaction date, and the queries below compare
			// with "< FirstCashDate", so trades on the transaction date itself are included at any
			// time of day.
			FirstCashDate    = tdTransactiondate.AddDays(1);
			// Default boundaries are calendar-day offsets back from the transaction date;
			// tnTotaldays2 = 5 gives the date five days earlier. In Sebi mode a bucket keeps this
			// default only when its settlement query finds no settlement date.
			FirstFODate      = tdTransactiondate.AddDays(tnTotaldays1*-1);
			SecondCashDate   = tdTransactiondate.AddDays(tnTotaldays2*-1);
			ThirdCashDate    = tdTransactiondate.AddDays(tnTotaldays3*-1);
			FourthCashDate   = tdTransactiondate.AddDays(tnTotaldays4*-1);
			FifthCashDate    = tdTransactiondate.AddDays(tnTotaldays5*-1);
			SixthCashDate    = tdTransactiondate.AddDays(tnTotaldays6*-1);
			SevenCashDate    = tdTransactiondate.AddDays(tnTotaldays7*-1);
			EightCashDate    = tdTransactiondate.AddDays(tnTotaldays8*-1);
			NineCashDate     = tdTransactiondate.AddDays(tnTotaldays9*-1);
			TenCashDate      = tdTransactiondate.AddDays(tnTotaldays10*-1);
			ElevenCashDate   = tdTransactiondate.AddDays(tnTotaldays11*-1);
			TwelveCashDate   = tdTransactiondate.AddDays(tnTotaldays12*-1);
			// loDataset is used only for the settlement cycle lookup in Sebi mode.
			loDataset = new DataTable();
			
			// Any tnSebiAgeing other than 1 keeps the calendar-day boundaries set above.
			if (tnSebiAgeing == 1) // Implementation of Sebi Ageing Logic.
			{
				/* First get the Settlement cycle time, by default it will be T+2, we need this to deicde whether to go with T+1 or not.
                /* If Settlement type is exist and is Running type is 4 then use T1 Settlement Date as the Actual Due Start Date for FO date, 
                 * and Date before it can use for Cash obligations */
				loString = string.Empty;
                // Only Rows[0] of this query is read; with several settlement type rows for the
                // firm and no ORDER BY, the row used is whichever Oracle returns first.
                loString = "Select I_SettlementCycle ";
				loString += "FROM Ssettlementtype ";
				loString += "WHERE L_FirmCode = :pFirmcode";
				// moDataadapter on loLdcommon is replaced by each query in turn, so after the
				// method it holds the adapter of the last query that ran.
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDataset);
				if(loDataset.Rows.Count == 0)
				{
					// Without a settlement type row the whole method aborts, so no bucket dates
					// are returned even though calendar defaults were already computed.
					loLdcommon.gcErrormessage = "Settlement Cycle  not Exist for " + loLdcommon.gcFirmnumber; 
					if (loLdcommon.gcConn.State == ConnectionState.Open){loLdcommon.gcConn.Close();}
					return null;
				}
                // Convert.ToInt16 throws on a NULL cycle, which is handled by the catch block. A
                // cycle of 1 restricts every bucket lookup below to trades with delivery type
                // 'T1'.
                Int16 lnSettlementCycle = Convert.ToInt16(loDataset.Rows[0]["I_SettlementCycle"]);
				loDataset.Clear();
				
				loDatelookup = new DataTable();				
				loString = string.Empty;
				// Each bucket lookup lists distinct non-null settlement dates up to the
				// transaction date, newest first, keeps the first N+1, and returns the oldest of
				// those plus one day (Oracle DATE + 1 adds a day). With tnTotaldays1 = 2 and
				// settlement dates S1 < S2 < S3 on or before the transaction date, rows S3, S2, S1
				// are kept and Date1 is S1 + 1 day. ROWNUM sits outside the ordered inline view
				// because Oracle assigns it before ORDER BY within the same query block.
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				// The date is written into the SQL as a literal; the "yyyy/MM/dd" format is paired
				// with the 'YYYY/MM/DD' mask of TO_DATE, and the time of day is dropped.
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				// The limit is tnTotaldays1 + 1, so in Sebi mode tnTotaldays1 counts settlement
				// dates rather than calendar days; 0 keeps only the most recent settlement date.
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays1 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				// An aggregate with no GROUP BY always returns one row, so the real test is the
				// DBNull check: when no settlement date qualifies, the calendar default from above
				// is kept.
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					FirstFODate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
					// tcFopayindate is set only here, so it stays null when this first lookup
					// finds nothing.
					tcFopayindate =  FirstFODate.ToString("yyyy/MM/dd");
				}
				// Clear removes the rows but keeps the Date1 column, so the next Fill reuses the
				// same table.
				loDatelookup.Clear();
	
				loString = string.Empty;
				loString = string.Empty;
				// Bucket 2 runs the same lookup with the limit tnTotaldays2 + 1; its result is
				// also returned on its own as tcCashpayindate.
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays2 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					SecondCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
					tcCashpayindate = SecondCashDate.ToString("yyyy/MM/dd");
				}
				loDatelookup.Clear();

				loString = string.Empty;
				// Buckets 3 to 12 repeat the lookup, differing only in the tnTotaldaysN limit and
				// the date variable they overwrite.
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				// Nothing here checks that the limits grow from bucket to bucket, so the dates
				// follow whatever order the tnTotaldaysN values have.
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays3 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					ThirdCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays4 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					FourthCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				// As with every bucket, a lookup that returns NULL leaves FifthCashDate at its
				// calendar offset, so Sebi and calendar boundaries can mix in one result.
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays5 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					FifthCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays6 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					SixthCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays7 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					SevenCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays8 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					EightCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				// With more limit than settlement dates available, ROWNUM keeps all of them and
				// the bucket gets the day after the oldest settlement date on record.
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays9 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					NineCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays10 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					TenCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays11 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					ElevenCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loDatelookup.Clear();

				loString = string.Empty;
				loString = string.Empty;
				loString += "Select min(TRD_SETTLEMENTDATE+1) Date1 FROM ";
				loString += "(SELECT TRD_SETTLEMENTDATE FROM ";
				loString += "(SELECT DISTINCT TRD_SETTLEMENTDATE FROM TRADE ";
				loString += "WHERE TRD_SETTLEMENTDATE IS NOT NULL ";
				loString += "AND TRD_COMPANYCODE = :pFirmcode";
				if(lnSettlementCycle == 1)
				{
					loString += " AND TRD_DELIVERYTYPE='T1'";
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				else
				{
					loString += " AND TRD_MARKETDATE IS NOT NULL";
				}
				loString += ") WHERE TRD_SETTLEMENTDATE ";
				loString = loString + "<= TO_DATE('" + tdTransactiondate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
				loString += "ORDER BY TRD_SETTLEMENTDATE DESC) ";
				// Bucket 12 is the last lookup; loDatelookup is replaced by a new table for the
				// payin query rather than cleared.
				loString = loString + "WHERE ROWNUM <= " + (tnTotaldays12 + 1).ToString() + " ";
				loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
				if(loDatelookup.Rows.Count != 0 && loDatelookup.Rows[0]["Date1"] != DBNull.Value)
				{
					TwelveCashDate      = Convert.ToDateTime(loDatelookup.Rows[0]["Date1"]);
				}
				loString = string.Empty;
				// Twelve dates in bucket order, each followed by ";", so the string ends with a
				// semicolon and splitting on ";" yields twelve dates and one empty entry.
				tcSebiageingdate =  FirstFODate.ToString("yyyy/MM/dd") + ";" + SecondCashDate.ToString("yyyy/MM/dd") + ";" + ThirdCashDate.ToString("yyyy/MM/dd") + ";"
									+ FourthCashDate.ToString("yyyy/MM/dd") + ";" + FifthCashDate.ToString("yyyy/MM/dd")+ ";" + SixthCashDate.ToString("yyyy/MM/dd") + ";"
									+ SevenCashDate.ToString("yyyy/MM/dd") + ";" + EightCashDate.ToString("yyyy/MM/dd") + ";" + NineCashDate.ToString("yyyy/MM/dd") + ";"
									+ TenCashDate.ToString("yyyy/MM/dd") + ";" + ElevenCashDate.ToString("yyyy/MM/dd") + ";" + TwelveCashDate.ToString("yyyy/MM/dd") + ";";
			}
			else
			{
				// Outside Sebi mode every boundary is a calendar offset: bucket N is the
				// transaction date minus tnTotaldaysN days, in the same "yyyy/MM/dd;" layout.
				tcSebiageingdate =  FirstFODate.ToString("yyyy/MM/dd") + ";" + SecondCashDate.ToString("yyyy/MM/dd") + ";" + ThirdCashDate.ToString("yyyy/MM/dd") + ";" 
									+ FourthCashDate.ToString("yyyy/MM/dd") + ";" + FifthCashDate.ToString("yyyy/MM/dd")+ ";" + SixthCashDate.ToString("yyyy/MM/dd") + ";" 
									+ SevenCashDate.ToString("yyyy/MM/dd") + ";" + EightCashDate.ToString("yyyy/MM/dd") + ";" + NineCashDate.ToString("yyyy/MM/dd") + ";" 
									+ TenCashDate.ToString("yyyy/MM/dd") + ";" + ElevenCashDate.ToString("yyyy/MM/dd") + ";" + TwelveCashDate.ToString("yyyy/MM/dd") + ";";
			}

			// Check the payin status
			loDatelookup = new DataTable();
			// COALESCE turns a NULL I_PAYINMETHOD into 0, which falls to the default case of the
			// switch; a missing company row for the firm and financial year aborts the method.
			loString = "SELECT ";
			loString += "COALESCE(CP.I_PAYINMETHOD, 0) PAYINMETHOD ";
			loString += "FROM COMPANY CP ";
			loString += "WHERE CP.L_FIRMCODE = :pFirmcode";
			loString += " AND CP.C_FINANCIALYEAR = :pFinancialyear";

			loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
			// BindByName is set because ODP.NET binds by position by default; with it, parameters
			// are matched to :pFirmcode and :pFinancialyear by name.
			loLdcommon.moDataadapter.SelectCommand.BindByName = true;
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFinancialyear", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFinancialyear ?? DBNull.Value;
                loLdcommon.moDataadapter.Fill(loDatelookup);
			if (loDatelookup.Rows.Count == 0)
			{
				loLdcommon.gcErrormessage = "Payin Method  not Exist";
				if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
				return null;
			}
			lcCashCondition = string.Empty;

			// Convert.ToUInt32 throws on a negative method value, which the catch block handles.
			// Method 5 gives the literal "All", methods 2, 6, 7, 10 and 11 give "'3','5','6'", and
			// any other value gives "'3','5'". lcCashCondition is only written into the C_TOTALREQ
			// text below and is not used in any query run here.
			switch (Convert.ToUInt32(loDatelookup.Rows[0]["PAYINMETHOD"]))
			{
				case 5:
					lcCashCondition = "All";
					break;
				case 6:
				case 10:
				case 11:
					lcCashCondition = "'3','5','6'";
					break;
				case 2:
					lcCashCondition = "'3','5','6'";
					break;
				case 7:
					lcCashCondition = "'3','5','6'";
					break;
				default:
					lcCashCondition = "'3','5'";
					break;
			}

			loString = string.Empty;
			// The main query reads a derived table mr of sell trades matched to their obligation
			// lines, then adds payin, adjustment, client, product, scrip and voucher columns
			// through joins.
			loString += " select mr.L_BRANCHCODE,mr.C_ACCOUNTNO,mr.L_SETTLEMENTNO,mr.L_DOCUMENTNO,mr.D_DOCUMENTDATE,mr.B_CASHFO,mr.C_TRXTYPE,mr.N_PAYINAMT, ";
			loString += " mr.L_MASTERNO,mr.D_EVENTDATE,mr.L_SCRIPCODE,mr.N_QUANTITY,mr.C_PRODUCTCODE,mr.L_FIRMCODE, ";
			loString += " p.C_PRODUCTNAME,c.C_ACCOUNTTITLE,mr.L_OBLINO,s.N_SCRIPDESC,mr.L_OLDSETTLEMENTNO,mr.C_MOBILE,mr.C_EMAIL, mr.I_SIGNFLAG,mr.C_REMARKS,mr.I_BILLSEQNO, mr.L_LINENO,mr.I_SEQUENCENO, ";
			// C_TOTALREQ starts as the literal 'FO' on every row; the loop after the queries
			// overwrites it on the last row of each run of old settlement numbers.
			loString += " mr.G_TIMESTAMP,OA.I_ORDERKEYX,'FO' C_TOTALREQ,'NA' N_TOTALAMT,mr.L_LINENO, ";
			// B_CASHFO1 takes B_CASHFO from a cash obligation with the same bill number, type 'S'
			// or 'X' and sign flag 1 when the row's settlement has a cash obligation for that
			// bill; otherwise it is mr.B_CASHFO. It is NULL when the first test matches but no row
			// passes the second.
			loString += " case when (mr.L_SETTLEMENTNO IN (select L_SETTLEMENTNO from cobligation where L_BILLNO = mr.L_LINENO and b_cashfo = 'C' AND ROWNUM=1)) then ";
			loString += " (select B_CASHFO from cobligation where L_BILLNO = mr.L_LINENO and b_cashfo = 'C' AND (C_TRXTYPE = 'S' OR c_trxtype = 'X') and I_SIGNFLAG = '1' and ROWNUM = 1) ELSE ";
			loString += " mr.B_CASHFO END B_CASHFO1, mr.L_LINENO as L_BILLNO, ";
			// Difference applies only to cash sell rows and is the charges on top of trade value:
			// the summed value plus STT, brokerage, service tax, other charges and expenses, less
			// the summed value. One trade of quantity 10 at rate 100 with multiplier 1, STT 2,
			// brokerage 3, tax 1, other 0.5 and expense 0.5 gives 1002 + 4 + 1 - 1000 = 7. Rows
			// with no matching trade get 0.
			loString += " case when ((mr.b_cashfo = 'C') and (mr.c_trxtype = 'S')) then  ";
			loString += " COALESCE((Select sum((t.N_QUANTITY *(t.N_Rate/t.N_Exratemultiplier) + t.N_TURNOVERSTT)+ (c.N_BROKAPPLIED + c.N_SERVTAXAPPLIED)+ (c.N_OTHERCHARGES+c.N_EXPENSEAPPLIED))-sum(t.n_quantity*(t.n_rate/t.n_exratemultiplier))   from trade t,  ";
			loString += "   cobligation c    where t.L_FIRMCODE = :pFirmcode         and t.l_firmcode=c.l_firmcode ";
			loString += " and t.c_tradeaccountseg=c.c_tradeaccountseg ";
			loString += " and t.L_BILLNO=c.L_BILLNO               and t.c_sauda_date=c.c_sauda_date         and ";
			loString += " t.l_trdcycle=c.l_trdcycle               and t.C_SETTLEMENTNO=c.L_SETTLEMENTNO         and c.i_signflag = mr.i_signflag ";
			loString += " and t.c_scripcode=c.c_scripcode   and t.C_BUYSELL=c.C_TRXTYPE and (c.c_remarks not like 'To Credit %' and c.c_remarks not like 'To Debit %') ";
			loString = loString + " and t.c_sauda_date < TO_DATE('" + FirstCashDate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
			loString += " and t.C_CLIENTCODE=mr.C_ACCOUNTNO and t.l_billno=mr.l_lineno and mr.B_CASHFO = 'C' and mr.c_trxtype = 'S'), 0),0)  ELSE 0 end Difference, ";
			loString += " m.N_VCHRNUM, m.C_INSTRTYPE, m.C_ACCNO, m.C_CHQNO, m.D_CHQDATE, m.C_BANKCODE, m.C_APPROVEDBY, m.D_APPROVEDDATE ";
			loString += " from ( ";
			// mr holds sell trades with trdaction 'N' dated before FirstCashDate, matched to
			// GOBLIGATION lines of the given DP code and id by firm, type, date, cycle,
			// settlement, scrip, contract serial and transaction number.
			loString += " SELECT obli.L_LINENO, obli.C_TRXTYPE, trd.C_BRANCHCODE L_BRANCHCODE, trd.C_CLIENTCODE C_ACCOUNTNO, trd.L_SETTLEMENTNO, trd.L_BILLNO L_DOCUMENTNO, ";
			loString += " trd.C_SAUDA_DATE D_DOCUMENTDATE, trd.C_MEMBERTYPE B_CASHFO, go.PayIn N_PAYINAMT, ";
			loString += " trd.n_masterno L_MASTERNO, c_sauda_date D_EVENTDATE, trd.C_SCRIPcode L_SCRIPCODE, trd.N_QUANTITY, trd.C_PRODUCTCODE, trd.L_FIRMCODE, ";
			loString += " obli.L_OBLINO, trd.L_OLDSETTLEMENTNO, obli.C_MOBILE, obli.C_EMAIL, obli.C_REMARKS, obli.I_BILLSEQNO, obli.I_SEQUENCENO, ";
			loString += " obli.G_TIMESTAMP, obli.I_ORDERKEYX, obli.I_SIGNFLAG FROM ( ";
			// go sums GOBLIGATION net amounts of type 'S' with scrip code AR or CN by sign flag
			// (1, -1, 2, -2); only PayIn is carried into mr, as N_PAYINAMT. Because L_SETTLEMENTNO
			// is in the grouping, OSETTLEMENTNO always equals L_SETTLEMENTNO, so the last joins of
			// mr require the trade's old settlement number to equal the obligation's settlement
			// number.
			loString += "SELECT I_ORDERKEYX, OPAYIN PayIn, OPAYOUT PayOut, OSPAYIN SPayin, OSPAYOUT SPayout, OSETTLEMENTNO, OTRNSCRIPT, L_SETTLEMENTNO FROM (select L_SETTLEMENTNO,nvl(I_ORDERKEYX,0) I_ORDERKEYX,  ";
			loString += " sum((case when I_SIGNFLAG = 1 then n_netamt else 0 end))  OPAYIN, " ;
			loString += " sum((case when I_SIGNFLAG = -1 then n_netamt else 0 end))  OPAYOUT, " ;
			loString += " sum((case when I_SIGNFLAG = 2 then n_netamt else 0 end))  OSPAYIN, " ;
			loString += " sum((case when I_SIGNFLAG = -2 then n_netamt else 0 end))  OSPAYOUT, " ;
			loString += " max(L_SETTLEMENTNO) OSETTLEMENTNO, max(c_trnscript) OTRNSCRIPT, 0 COBFLAG  from    GOBLIGATION where   ";
            loString += " L_FIRMCODE = :pFirmcode";
			loString += " AND C_TRXTYPE = 'S' AND c_trnscript in('AR','CN') group by L_SETTLEMENTNO,C_RESETREFSETTLNO,I_ORDERKEYX) GOBLIGATION) go, ";
			loString += " GOBLIGATION obli,trade trd,PCLIENT C ";
			loString += " WHERE trd.L_FIRMCODE = :pFirmcode";
			loString += " AND obli.C_DPCODE = :pDpcode";
			loString += " AND obli.C_DPID = :pDpid";
			// The branch filter in lcFpcondition refers to this inner PCLIENT alias C, not to the
			// PClient of the same alias joined later in the outer query.
			loString += " AND C.L_FIRMCODE(+) = trd.L_FIRMCODE AND C.C_ACCOUNTNO(+) = trd.C_CLIENTCODE";
			loString = loString + " " + lcFpcondition;
			loString = loString + " AND trd.C_SAUDA_DATE < TO_DATE('" + FirstCashDate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
			loString += "  AnD trdaction = 'N' and trd.C_BUYSELL='S' ";
			loString += " and trd.L_FIRMCODE = obli.L_FIRMCODE and trd.C_BUYSELL  = obli.C_TRXTYPE and trd.C_SAUDA_DATE  = obli.D_DOCUMENTDATE ";
			loString += " and trd.L_TRDCYCLE   = obli.L_TRDCYCLE  and trd.L_SETTLEMENTNO  = obli.L_SETTLEMENTNO and trd.L_SCRIPCODE  = obli.L_SCRIPCODE ";
			loString += " and trd.I_CONTRACTSRLNO  = obli.L_BILLNO  and trd.I_TRANSACTIONNO  = obli.L_AUTONO   and trd.l_oldsettlementno = go.OSETTLEMENTNO ";
			loString += " and obli.l_settlementno = go.L_SETTLEMENTNO and obli.i_orderkeyx = go.i_orderkeyx) mr ";
			// Adjustment detail, branch, branch charge, template, client, product and voucher
			// header are left joins and give NULLs when absent; COMPANY and Scrip are inner joins,
			// so a row also needs a company row for the firm, a scrip in market 'D', and a
			// document date on or before tdMarketdate.
			loString += " left join obligationadjdetail OA on OA.L_FIRMCODE = :pFirmcode";
			loString += " and OA.C_TRXTYPE = mr.C_TRXTYPE and OA.D_DOCUMENTDATE = mr.D_DOCUMENTDATE  and OA.L_DOCUMENTNO = mr.L_DOCUMENTNO and  OA.L_SETTLEMENTNO = mr.L_SETTLEMENTNO and mr.I_ORDERKEYX = OA.I_ORDERKEYX ";
			loString += " left join PBRANCH pb on pb.L_FIRMCODE = :pFirmcode";
			loString += " and pb.C_BRANCHCODE = mr.L_BRANCHCODE ";
			loString += " left join PBRANCHCHG bc on bc.L_FIRMCODE = :pFirmcode";
			loString += " and bc.L_BRANCHCODE = pb.C_BRANCHCODE left join PTemplate A on A.L_FIRMCODE = bc.L_FIRMCODE and A.C_PARENTCODE = bc.C_PARENTCLIENTTYPE left join PClient C ";
			loString += " on C.L_FIRMCODE = bc.L_FIRMCODE and C.C_PRODUCTCODE = A.C_PRODUCTCODE and C.C_ACCOUNTNO = mr.C_ACCOUNTNO left join Pproduct P on  ";
			loString += " P.L_FIRMCODE = C.L_FIRMCODE and  C.C_PRODUCTCODE = P.C_PRODUCTCODE ";
			loString += " INNER JOIN COMPANY CP ON CP.L_FIRMCODE = :pFirmcode";
			loString = loString + " AND mr.D_DOCUMENTDATE <= TO_DATE('" + tdMarketdate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
			loString += " AND CP.L_FIRMCODE = MR.L_FIRMCODE ";
			loString += " inner join Scrip s on s.L_FIRMCODE = :pFirmcode";
			loString += " and s.C_MARKET = 'D'  and mr.L_SCRIPCODE = s.L_SCRIPCODE ";
            // The ORDER BY fixes the row order the C_TOTALREQ loop walks through; rows sharing an
            // old settlement number form one run only where they come next to each other in this
            // order.
            loString += " left join mccohdr m on m.l_firmcode = :pFirmcode";
			loString += " and m.c_trxtype = mr.C_TRXTYPE and m.d_documentdate = mr.D_DOCUMENTDATE ";
			loString += " and m.l_documentno = mr.L_DOCUMENTNO and m.l_obligationno = mr.L_OBLINO order by mr.D_DOCUMENTDATE,mr.L_OBLINO,mr.I_SIGNFLAG,mr.I_BILLSEQNO,OA.I_ORDERKEYX ";
			loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
			// By-name binding lets this single pFirmcode parameter serve every :pFirmcode in the
			// text, including the one inside the USTATION subquery of the branch filter.
			loLdcommon.moDataadapter.SelectCommand.BindByName = true;
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pDpcode", OracleDbType.Varchar2).Value = (object)tcBeneficiarydpcode ?? DBNull.Value;
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pDpid", OracleDbType.Varchar2).Value = (object)tcBeneficiarydpid ?? DBNull.Value;
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
			// The branch parameters are attached last; their names pBranchN, pUserid and
			// pBranchcode differ from the query's own three, so by-name binding keeps them apart.
			foreach (OracleParameter loParameter in loFpparameters)
			{
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add(loParameter);
			}
                int ldtdetails = loLdcommon.moDataadapter.Fill(loTable);

			// select settlement cycle
			tblSettlepick = new DataTable();
			loString = string.Empty;
			loString += " SELECT cco.L_BILLNO, SUM(CO.N_QUANTITYTRD) N_QUANTITYDEL, SUM(CO.N_QUANTITYTRD) N_QUANTITYTRD, S.C_DEMATSTATUS, S.N_SCRIPDESC,cco.l_settlementno, ";
			loString += " CO.C_SCRIPCODE, cco.L_FIRMCODE, cco.C_TRXTYPE, cco.D_DOCUMENTDATE, s.N_SHORTSCRIPDESC, 0 N_QUANTITYRETURNED FROM CLEARCHARGEOBLIGATION CCO ";
			loString += " INNER JOIN COBLIGATION CO ON CO.L_FIRMCODE = CCO.L_FIRMCODE AND CO.C_TRXTYPE = CCO.C_TRXTYPE AND CO.D_DOCUMENTDATE = CCO.D_DOCUMENTDATE AND CO.L_SETTLEMENTNO = CCO.L_SETTLEMENTNO AND CO.L_OBLINO = CCO.L_OBLINO  ";
			loString += " INNER JOIN SCRIP S ON S.L_FIRMCODE = CO.L_FIRMCODE AND S.L_SCRIPCODE = CO.C_SCRIPCODE INNER JOIN SSETTLEMENTTYPE ST ON ST.C_SETTLETYPE = CCO.C_SETTLETYPE AND ST.L_FIRMCODE = CCO.L_FIRMCODE  ";
			loString += " WHERE  CCO.L_FIRMCODE = :pFirmcode";
			loString += " AND CO.C_MARKET = 'D' AND CO.C_TRXTYPE = 'S' AND ST.I_SETTLEMENTCYCLE = 1 ";
			loString += " GROUP BY CCO.L_BILLNO,s.N_SHORTSCRIPDESC,cco.l_settlementno, CO.C_SCRIPCODE,  ";
			loString += " cco.L_FIRMCODE,CCO.C_TRXTYPE,CCO.D_DOCUMENTDATE,S.C_DEMATSTATUS,S.N_SCRIPDESC,S.N_SHORTSCRIPDESC ";
			loString = loString + " HAVING CCO.D_DOCUMENTDATE < TO_DATE('" + FirstCashDate.ToString("yyyy/MM/dd") + "','YYYY/MM/DD') ";
			loLdcommon.moDataadapter = new OracleDataAdapter(loString, loLdcommon.gcConn);
			loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmcode", OracleDbType.Varchar2).Value = (object)loLdcommon.gcFirmnumber ?? DBNull.Value;
            int ldtSelect = loLdcommon.moDataadapter.Fill(tblSettlepick);


			// The loop builds one request string per run of consecutive rows with the same
			// non-empty L_OLDSETTLEMENTNO. On a change, it writes the previous string into the row
			// just before, which can be a row with an empty old settlement number, since those
			// rows neither end a run nor add to it. For cash condition "'3','5'" and rows A/11/S,
			// A/12/S, B/21/S, row 1 gets "SA~C:'3','5'~F: ''3','5'~L11~CS'3','5'~L12~CS'3','5'"
			// and row 2 gets the string for B.
			lcOldsettlementno = string.Empty;
			String lcTotalreq = string.Empty;
			Int32 lnRow = 0;
				
			for (lnRow=0; lnRow <= (loTable.Rows.Count - 1); lnRow++)
			{
				if (!string.IsNullOrEmpty(Convert.ToString(loTable.Rows[lnRow]["L_OLDSETTLEMENTNO"])))
					{
					if (lcOldsettlementno != Convert.ToString(loTable.Rows[lnRow]["L_OLDSETTLEMENTNO"]))
						{
						if (!string.IsNullOrEmpty(lcOldsettlementno))
						{
							loTable.Rows[lnRow-1]["C_TOTALREQ"] = lcTotalreq;
						}
						lcOldsettlementno = Convert.ToString(loTable.Rows[lnRow]["L_OLDSETTLEMENTNO"]);
						lcTotalreq = "S" + Convert.ToString(loTable.Rows[lnRow]["L_OLDSETTLEMENTNO"]) + "~C:" + lcCashCondition;
						lcTotalreq = lcTotalreq + "~F: '" + lcCashCondition; 
					}
					lcTotalreq = lcTotalreq + "~L" + Convert.ToString(loTable.Rows[lnRow]["L_DOCUMENTNO"]).Trim() + "~C" + Convert.ToString(loTable.Rows[lnRow]["C_TRXTYPE"]) + lcCashCondition;
				}
			}

			// After the loop lnRow equals the row count, so Rows[lnRow-1] is the last row; a
			// non-empty lcOldsettlementno proves the table has at least one row.
			if (!string.IsNullOrEmpty(lcOldsettlementno))
			{
				loTable.Rows[lnRow-1]["C_TOTALREQ"] = lcTotalreq;
			}
			// On success gcErrormessage carries the fetched row count rather than an error, and
			// the connection is closed before the table is returned.
			loLdcommon.gcErrormessage = "Fetched Rows : " + loTable.Rows.Count.ToString();
			if (loLdcommon.gcConn.State == ConnectionState.Open){loLdcommon.gcConn.Close();}
			return loTable;
		}
			catch (Exception ex)
			{
				// Keeps the stack trace from six characters past the first standalone word "in";
				// when there is none, or it starts at position 0, stackTrace stays empty.
				var stackTrace = string.Empty;
				if (Regex.IsMatch(ex.StackTrace, @"\bin\b"))
				{
					if (Regex.Match(ex.StackTrace, @"\bin\b").Index > 0)
					{
						stackTrace = ex.StackTrace.Substring(Regex.Match(ex.StackTrace, @"\bin\b").Index + 6);
					}
				}
				// GetCurrentMethod here names this method, so the message identifies where the
				// failure happened.
				loLdcommon.gcErrormessage = "Error Message : " + ex.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " StackTrace : " + stackTrace;
				if (loLdcommon.gcConn.State == ConnectionState.Open){loLdcommon.gcConn.Close();}
				// loString still holds the last SQL text assigned before the failure, so the log
				// shows which query was being built or run.
				loLdcommon.WriteToErrorLog("Ageing.Malpractice", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, loString);
                return null;
			}

		}
	}
}
