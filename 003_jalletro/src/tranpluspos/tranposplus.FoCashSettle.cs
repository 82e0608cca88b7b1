/*
 * Reads each client's net non-zero quantity per scrip for one exchange, book type and settlement
 * from the Oracle tables. It prices each position from the close-out rate table, or from a
 * fallback value stored on the client row, and writes one tilde-separated close-out line per
 * position into a single text file or into one file per client. The SQL is built from the caller's
 * pipe-separated client and scrip lists and from the branch scoping held in the shared loLdcommon
 * object. That object also supplies the open connection, the data adapter and the error text. Each
 * failure puts a message in gcErrormessage and returns null, closing the connection if it was
 * open; success returns a DataSet with the position rows and a table whose appended rows carry the
 * written file paths.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace tranpluspos
{
    public partial class tranposplus
    {
        /// <summary>
        /// Callers must treat a null result as failure and read loLdcommon.gcErrormessage for the
        /// reason. On success the first table holds the grouped positions and the second holds the
        /// account rows plus one added row per written file, with the path in COMPANY.
        /// </summary>
        public DataSet focashsettle(int tnAngleselection, String tcClientfilter, String tcScripfilter, DateTime tdCloseoutdate, String tcFohavingfilter, String tcExchangecode, String tcBooktypecode, int tnSettlement, String tcFilepath, Ldcommon.ldclasslibrary loLdcommon,int tnSeperatefile,string tcCashexchangecode)
        {
            // One writer is reused for every output file, so each exit path below closes it before
            // returning.
            StreamWriter f = null;
            String lcsql = String.Empty;
            DataSet loDS = new DataSet();
					
					try
					{
						// The connection is not opened here; the caller must open it first. This
						// message is appended to any earlier text, while later failures replace
						// it.
						if(loLdcommon.gcConn.State !=ConnectionState.Open)
						{
						    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage +"Cannot connect database!!! Please retry";
						    return null;
						}
						// Only a 32-bit process on a 64-bit OS is refused; a 32-bit OS passes this
						// check.
						if(Environment.Is64BitOperatingSystem == true)
	        			{
	            			if(Environment.Is64BitProcess == false )
	            			{
                				loLdcommon.gcErrormessage = "This process must be run in 64 bit mode.";
                				if(loLdcommon.gcConn.State ==ConnectionState.Open)
                    			{
                        			loLdcommon.gcConn.Close();
                    			}
                				return null;            
            				}
        				}
						
						
						String lcPriceconcat = "p2ltp_rate";
						String lcPayoutconcat = "p2ltp_payamt";
						String lcfilter = string.Empty;
						// Pipes become list separators and single quotes are doubled, so "A|B"
						// gives IN ('A','B'). Accounts with a null class code match only the
						// literal FAMILY.
						if(tcClientfilter.Trim()!=string.Empty)
						{
							lcfilter = lcfilter +" AND nvl(SNO.class_code,'FAMILY') IN ('" + tcClientfilter.Replace("'","''").Replace("|","','") +"') ";
                		}
						String lcscripfilter = "";
						String lcfohavingfilter = "";
                		// Only branch ids that start with C, other than CFOC, are narrowed here;
                		// every other login sees all sub-branches.
                		if(loLdcommon.gcBranchid.Substring(0,1)=="C")
                		{
							if(loLdcommon.gcBranchid!="CFOC")
                    		{
								if(loLdcommon.gnSubho==1)
                        		{
                            		// The list stops at the first blank entry and is closed with a
                            		// 'X' item instead. For example {"A","B",""} gives IN (
                            		// 'A','B','X').
                            		int i=1;
                            		lcscripfilter = " AND SNO.subbranchho_cde IN ( ";
                            		for(i=0;i<=loLdcommon.gaSubbranchho.Length-1;i++)
                            		{
                                		lcscripfilter = lcscripfilter + "'"+loLdcommon.gaSubbranchho[i] + "'";
                                		if(i+1<=loLdcommon.gaSubbranchho.Length-1)
                                		{
                                    		if(loLdcommon.gaSubbranchho[i+1].Trim()!=string.Empty)
                                    		{
                                        		lcscripfilter = lcscripfilter + ",";
                            	    		}
                                    		else
                                    		{
                                        		lcscripfilter = lcscripfilter + ",'X')";
                                        		break;
                                    		}
                                		}
                                		else
                                		{
                                    		lcscripfilter = lcscripfilter + ")";
                                		}
                            		}
                            		if(loLdcommon.gnFamilyfilter==1 || loLdcommon.gnSubFamilyfilter==1 ||loLdcommon.gnDealerfilter==1 || loLdcommon.gnTeamleaderfilter==1 || loLdcommon.gnIntroducerfilter==1 || loLdcommon.gnRelationshipfilter==1 || loLdcommon.gnCurDealerfilter==1 || loLdcommon.gnCrossdealerfilter==1)
                            		{
                                		i=0;
                                		lcfohavingfilter += " AND SNO.subbranchho_cde IN ( ";
                                		for(i=0;i<=loLdcommon.gaSubbranchcode.Length-1;i++)
                                		{
                                			if(loLdcommon.gnFamilyfilter==1)
                                			{
                                    			lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else if(loLdcommon.gnSubFamilyfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else if(loLdcommon.gnDealerfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else if(loLdcommon.gnCurDealerfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else if(loLdcommon.gnCrossdealerfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "','" + loLdcommon.gaSubbranchcode[i] + "'" + ",";
                                			}
                                			else if(loLdcommon.gnTeamleaderfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else if(loLdcommon.gnIntroducerfilter==1)
                                			{
                                				lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"  + ",";
                                			}
                                			else
                                			{
                                    			lcfohavingfilter = lcfohavingfilter + "'"+loLdcommon.gaSubbranchcode[i] + "'"   + ",";
                                			}
                                			
                                    		if(i+1<=loLdcommon.gaSubbranchcode.Length-1)
                                    		{
                                        		if(loLdcommon.gaSubbranchcode[i+1].Trim()!=string.Empty)
                                        		{
                                        		    lcfohavingfilter = lcfohavingfilter + ",";
                                        		}
                                        		else
                                        		{
                                            	    lcfohavingfilter = lcfohavingfilter + "'X')";
                                            		break;
                                        		}
                                    		}
                                		}
                            		}
                        		}
                        		else
								{
									// Without the sub-branch flag the scope is the single branch
									// code of the login.
									lcscripfilter = " AND SNO.subbranchho_cde IN ('"+loLdcommon.gcBranchcode+ "')";
								}
							}
						}
						String lcpath="";
						// A blank path falls back to the system temp folder, so files are still
						// written somewhere when no folder is given.
						if (tcFilepath.Trim() == "" )
						{
            				lcpath = Path.GetTempPath();
						}
						else
						{
							lcpath = tcFilepath.Trim();
						}
						if(Directory.Exists(lcpath)==false)
						{
							// A folder that cannot be created ends the run before any SQL is
							// executed. The failure is logged and the connection closed.
							try
							{
								 Directory.CreateDirectory(lcpath);
							}
							catch (Exception Ex)
							{
								string lcline = String.Empty;
								if(System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, @"\d+")==true)
								{
									if(System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, @"\d+").Index>0)
									{
										lcline = Convert.ToString(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(":",0)+6));
									}
								}
				    			loLdcommon.gcErrormessage = "Error in creating path " + lcpath + "--Error line:";
								loLdcommon.WriteToErrorLog("focashsettle", Ex.StackTrace, loLdcommon.gcErrormessage,loLdcommon.gcFirmnumber,"TEST", lcsql);
                				if(loLdcommon.gcConn.State ==ConnectionState.Open)
                    			{
                        			loLdcommon.gcConn.Close();
                    			}
								return null;
							}
						}
						
						String lcfilter1 = string.Empty;
						// The scrip list uses the same pipe syntax as the client list but filters
						// on SSCRIP.SYM_CDE.
						if(string.IsNullOrEmpty(tcScripfilter)==false)
						{ 
							lcfilter1 = lcfilter1 +" AND SSCRIP.SYM_CDE IN ('" + tcScripfilter.Replace("'","''").Replace("|","','")+"') ";
						}

                // The query yields one row per scrip and client account, with name columns for
                // grouping. The team leader, introducer and relationship manager columns are empty
                // literals, so sorting on them has no effect.
                DataTable loDTFOCASH = new DataTable();
							lcsql = lcsql + "SELECT SCRIP.SYM_CDE,";
							lcsql = lcsql + "NVL(LDB99.SYM_EXTN,' ') CONNECTCD,";
							lcsql = lcsql + "SCRIP.DIVCO_CDE,";
							lcsql = lcsql + "DIVCO.DIVCO_NME,";
							lcsql = lcsql + "SNO.BRANCH_CDE branch_code,"; 
							lcsql = lcsql + "BRANCH.BRANCH_NME SCRIP_BRANCH_NAME,"; 
							lcsql = lcsql + "nvl(SNO.subbranchho_cde,'FAMILY') SCRIP_FAMILY_CODE,";
							lcsql = lcsql + "faminst.leg1_desc scrip_familyname,";
							lcsql = lcsql + "nvl(SNO.subbroker_cde,'FAMILY') SCRIP_SUBFAMILY_CODE,";
							lcsql = lcsql + "subinst.leg1_desc scrip_subfamilyname,";
							lcsql = lcsql + "'' SCRIP_TEAMLEADER_CODE,";
							lcsql = lcsql + "'' scrip_teamleader_name,";							
							lcsql = lcsql + "SNO.BRANCH_CDE dealer_code,"; 
							lcsql = lcsql + "BRANCH.BRANCH_NME scrip_dealer_name,"; 
							lcsql = lcsql + "'' SCRIP_INTRODUCER_CODE,";
							lcsql = lcsql + "'' scrip_introducer_name,";
							lcsql = lcsql + "'' SCRIP_RELATIONSHIPMANAGER_CODE,";
							lcsql = lcsql + "'' SCRIP_RELATIONSHIPMANAGER_NAME,";
							lcsql = lcsql + "SNO.subbranchho_cde  scrip_subbranchhocode,"; 
							lcsql = lcsql + "FAMINST.LEG1_DESC scrip_subbranchhoname,"; 
							lcsql = lcsql + "SNO.subbroker_cde scrip_subbranchcode,"; 
							lcsql = lcsql + "SUBBRANCH.LEG1_DESC scrip_subbranchname,"; 
							lcsql = lcsql + "SNO.STK_BCDE,";
							lcsql = lcsql + "SNO.CLASS_CODE,";
							lcsql = lcsql + "SNO.SNO,";
							lcsql = lcsql + "SNO.AC_NAME,";
							lcsql = lcsql + "SNO.ACC_TYP,";
							// The rate is taken only when iscurr(insid) returns 1, otherwise 0,
							// and it is taken once per group, not summed over its lots. For
							// example, three lots each at rate 100 give 100. A missing rate
							// row gives a close-out price of 0.
							lcsql = lcsql + "nvl(max(decode(iscurr(sscrip.insid),1,(SELECT " + lcPriceconcat + " from P2LTP WHERE mkt_cde=sscrip.exchange AND p2ltp_typ='COMM' and p2ltp_rcd=sscrip.p2ltp_rcd),0)),0) closeoutprice,";
							// Unlike the close-out price, this value has no outer nvl, so it can
							// come back as DBNull.
							lcsql = lcsql + "max(decode(iscurr(sscrip.insid),1,(SELECT " + lcPayoutconcat + " from P2LTP WHERE mkt_cde=sscrip.exchange AND p2ltp_typ='COMM' and p2ltp_rcd=sscrip.p2ltp_rcd),0)) payoutamt,";
							lcsql = lcsql + "sum(sscrip.qty) QTY";
							lcsql = lcsql + " FROM SSCRIP,SCRIP,LDB99,DIVCO,SNO,BRANCH,SUBBRANCH,SUBBRANCH FAMINST,SUBBRANCH SUBINST";
							lcsql = lcsql + " WHERE SSCRIP.SYM_CDE = SCRIP.SYM_CDE";
							lcsql = lcsql + " AND SNO.BRANCH_CDE = BRANCH.BRANCH_CDE(+)";
							lcsql = lcsql + " AND SNO.SUBBRANCHHO_CDE=FAMINST.SUBBROKER_CDE(+)";
							lcsql = lcsql + " AND SNO.SUBBROKER_CDE=SUBBRANCH.SUBBROKER_CDE(+)";
							lcsql = lcsql + " AND SNO.SUBBROKER_CDE=SUBINST.SUBBROKER_CDE(+)";
							lcsql = lcsql + " AND SSCRIP.SYM_CDE=LDB99.LED_CD";
							lcsql = lcsql + " AND SCRIP.DIVCO_CDE=DIVCO.DIVCO_CDE";
							lcsql = lcsql + " AND SSCRIP.SNO=SNO.SNO";
							// POS accounts, blocked accounts and zero-quantity lots are left out
							// before grouping.
							lcsql = lcsql + " AND SNO.ACC_TYP <> 'POS'";
							lcsql = lcsql + " AND NVL(SNO.BLOCK_TED,' ') <> 'Y'";
							lcsql = lcsql + " AND sscrip.qty <> 0";
							lcsql = lcsql + " AND LDB99.MKT_CDE='" + tcCashexchangecode.Replace("'","''") + "'";
							lcsql = lcsql + " AND LDB99.FIN_YEAR='" + loLdcommon.gcFinancialyear + "'";
							lcsql = lcsql + " AND SNO.FIRM_CDE='" + loLdcommon.gcFirmnumber + "'";
							lcsql = lcsql + " and sscrip.exchange='"+tcExchangecode.Replace("'","''")+"'";
							lcsql = lcsql + " and sscrip.book_typ='"+tcBooktypecode.Replace("'","''")+"'";
							// The settlement number is compared as text, so it must match the
							// stored string exactly.
							lcsql = lcsql + " and sscrip.settno='" + tnSettlement.ToString() + "'" + lcscripfilter;
							lcsql = lcsql + " AND SNO.MAXREQ_AMT > -9999999";
							lcsql = lcsql + " AND sno.ltp>=0";
							// The maturity-date cut-off is applied unless both a client list and a
							// scrip list are given; with both, lots of any date are included.
							if(string.IsNullOrEmpty(tcClientfilter) || string.IsNullOrEmpty(tcScripfilter))
							{
								lcsql = lcsql + " AND SSCRIP.DOE1<=to_date('" + tdCloseoutdate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
							}
							lcsql = lcsql + " " + lcfilter + " " + lcfilter1;
							lcsql = lcsql + " GROUP BY SCRIP.SYM_CDE,LDB99.SYM_EXTN,SCRIP.DIVCO_CDE,DIVCO.DIVCO_NME,SNO.BRANCH_CDE,BRANCH.BRANCH_NME,SNO.SUBBRANCHHO_CDE,SNO.SUBBROKER_CDE,SNO.STK_BCDE,SNO.CLASS_CODE,faminst.leg1_desc,subinst.leg1_desc,SUBBRANCH.LEG1_DESC,SNO.SNO,SNO.AC_NAME,SNO.ACC_TYP";
							// Lots that net to zero for an account and scrip are dropped, so every
							// returned QTY is non-zero.
							lcsql = lcsql + " having sum(sscrip.qty) <> 0";
							lcsql = lcsql + " ORDER BY";
							lcsql = lcsql + " ";
							// In per-client mode SNO sorts first, so each account's rows are
							// contiguous. The writer loop relies on this to open one file per
							// account.
							if(tnSeperatefile==0)
							{
								lcsql = lcsql + "scrip_branch_name,scrip_familyname,";
								lcsql = lcsql + "scrip_subfamilyname,scrip_teamleader_name,";
								lcsql = lcsql + "scrip_dealer_name,scrip_introducer_name,";
								lcsql = lcsql + "scrip_relationshipmanager_name,scrip_subbranchname";
							}
							else
							{
								lcsql = lcsql + "SNO,";
								lcsql = lcsql + "scrip_branch_name,scrip_familyname,";
								lcsql = lcsql + "scrip_subfamilyname,scrip_teamleader_name,";
								lcsql = lcsql + "scrip_dealer_name,scrip_introducer_name,";
								lcsql = lcsql + "scrip_relationshipmanager_name,scrip_subbranchname";
							}
						
						// The adapter is kept on the shared object, and each Fill replaces the one
						// held before.
						loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                		loLdcommon.moDataadapter.Fill(loDTFOCASH);
                		if(loDTFOCASH.Rows.Count==0)
                		{
                    		loLdcommon.gcErrormessage = "No data exists!!";
                    		if(loLdcommon.gcConn.State ==ConnectionState.Open)
                    		{
                        		loLdcommon.gcConn.Close();
                    		}
                    		return null;
                		}
                		
                		DataTable loDTFOCASHSETTLE = new DataTable();
                		// All account rows are loaded with no filter. The writer below appends
                		// extra rows to this table, using COMPANY to carry the output file paths.
                		lcsql = " SELECT SNO,BOOK_TYP,COMPANY_CDE COMPANY,acc_bal,qlty_ref from sno";
                		loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                		loLdcommon.moDataadapter.Fill(loDTFOCASHSETTLE);

					String lcfilepath = String.Empty;
					if(tnSeperatefile==0)
					{
						// For exchange "X", book "B" and settlement 5 the file is focashX_B_5.TXT
						// inside lcpath.
						lcfilepath = lcpath + "\\"+"focash"+tcExchangecode.Trim() + "_"+tcBooktypecode.Trim() + "_"+tnSettlement.ToString()+".TXT";
                	}
					else
					{
						// The loop runs from the last row backwards, so the first file is named
						// after the SNO of the last row.
						lcfilepath = lcpath + "\\"+"focash"+tcExchangecode.Trim() + "_"+tcBooktypecode.Trim() + "_"+tnSettlement.ToString()+"_"+Convert.ToString(loDTFOCASH.Rows[loDTFOCASH.Rows.Count-1]["SNO"]).Trim()+".TXT";
					}
					// An earlier file with the same name is removed, so each run starts the output
					// fresh.
					if(File.Exists(lcfilepath) == true)
					{
						File.Delete(lcfilepath);
					}

					DataRow Loworkrow = null;
					Loworkrow = loDTFOCASHSETTLE.NewRow();
					Loworkrow["COMPANY"] = lcfilepath;
					loDTFOCASHSETTLE.Rows.Add(Loworkrow);
					
					String lcgenacno = "CLOSEOUT";
					
					int lnGenid = 1;
                		int lnSno = 1;
                		Boolean llvouno = false;
                		f = new StreamWriter(lcfilepath);
                		String lcSymbolclscode = Convert.ToString(loDTFOCASH.Rows[loDTFOCASH.Rows.Count-1]["SNO"]);

					// Rows are walked from last to first, so lines are written in the reverse of
					// the ORDER BY.
					for(int i = loDTFOCASH.Rows.Count-1; i>=0;i--)
					{
						if(tnSeperatefile==1)
						{
							// A change of SNO closes the current file and opens the next account's
							// file, recording its path. Opening a StreamWriter on an existing name
							// replaces that file's content.
							if(lcSymbolclscode != Convert.ToString(loDTFOCASH.Rows[i]["SNO"]))
							{
								if(f!=null)
									f.Close();
								lcSymbolclscode = Convert.ToString(loDTFOCASH.Rows[i]["SNO"]);
								
								lcfilepath = lcpath + "\\"+"focash"+tcExchangecode.Trim() + "_"+tcBooktypecode.Trim() + "_"+tnSettlement.ToString()+"_"+lcSymbolclscode.Trim()+".TXT";
								
								Loworkrow = loDTFOCASHSETTLE.NewRow();
								Loworkrow["COMPANY"] = lcfilepath;
								loDTFOCASHSETTLE.Rows.Add(Loworkrow);
								f = new StreamWriter(lcfilepath);
							}
						}
						// The HAVING clause already removes zero totals, so this check only guards
						// against a zero that arrives anyway.
						if(Convert.ToDouble(loDTFOCASH.Rows[i]["QTY"]) !=0)
						{
							// Setting this flag means at least one position exists, which stops
							// the "No data exists" result at the end.
							llvouno = true;
							string lcSettno = String.Empty;
							// A zero close-out price falls back to the account's STK_BCDE value.
							// If that is also zero the whole run stops, and files already written
							// are kept.
							if(Convert.ToDouble(loDTFOCASH.Rows[i]["closeoutprice"])==0)
							{
								lcSettno = Convert.ToString(loDTFOCASH.Rows[i]["STK_BCDE"]);
								if(Convert.ToDouble(loDTFOCASH.Rows[i]["STK_BCDE"]) == 0)
								{
									if(f!=null)
								    	f.Close();
							        loLdcommon.gcErrormessage = "Scrip Buy Price is blank:" + Convert.ToString(loDTFOCASH.Rows[i]["connectcd"]) +".";
							        if(loLdcommon.gcConn.State ==ConnectionState.Open)
							        {
							        	loLdcommon.gcConn.Close();
							        }
							        return null;
					    		}
							}
							else
							{
								lcSettno = Convert.ToString(loDTFOCASH.Rows[i]["closeoutprice"]);
							}
							
							String lcqty = String.Empty;
							// The flag depends on the sign of the price text. A negative price
							// gives T for a long quantity. Otherwise, account type N gives T for a
							// short quantity and HO gives T for a long one. For example, ACC_TYP N
							// with QTY -40 gives T. Any other account type leaves the flag empty.
							switch(Convert.ToDouble(loDTFOCASH.Rows[i]["closeoutprice"]).ToString().Trim().Substring(0,1))
							{
								case "-":
								lcqty = (Convert.ToDouble(loDTFOCASH.Rows[i]["QTY"])>0)?"T":"_";
								break;
							default:
								switch (Convert.ToString(loDTFOCASH.Rows[i]["ACC_TYP"]))
								{

									case "N":
								
										lcqty = (Convert.ToDouble(loDTFOCASH.Rows[i]["QTY"])<0)?"T":"_";
									break;
								case "HO":
									lcqty = (Convert.ToDouble(loDTFOCASH.Rows[i]["QTY"])>0)?"T":"_";
									break;
								}
							    break;
							}
							// Only positions whose scrip has a blank extension are written. The
							// SQL turns a null extension into a space, which trims to empty. Rows
							// with a non-blank extension are skipped without an error.
							switch(Convert.ToString(loDTFOCASH.Rows[i]["connectcd"]).Trim())
							{
								case "":
									// Branch and family names are both required for the line
									// layout. A missing one stops the whole run, naming the
									// client.
									if(string.IsNullOrEmpty(Convert.ToString(loDTFOCASH.Rows[i]["SCRIP_BRANCH_NAME"]))==true)
									{
										loLdcommon.gcErrormessage = "Error in writing data for client :" + Convert.ToString(loDTFOCASH.Rows[i]["ac_name"]) +". Branch name is blank.";
										if(f!=null)
									    	f.Close();
							    		if(loLdcommon.gcConn.State ==ConnectionState.Open)
							    		{
							        		loLdcommon.gcConn.Close();
							    		}
							    		return null;
									}
									if(string.IsNullOrEmpty(Convert.ToString(loDTFOCASH.Rows[i]["SCRIP_FAMILYNAME"]))==true)
									{
										loLdcommon.gcErrormessage = "Error in writing data for client :" + Convert.ToString(loDTFOCASH.Rows[i]["ac_name"]) +". Family name is blank.";
										if(f!=null)
									    	f.Close();
							    		if(loLdcommon.gcConn.State ==ConnectionState.Open)
							    		{
							        		loLdcommon.gcConn.Close();
							    		}
							    		return null;
									}
									// The layout is: date, 7-digit serial and SETT, joined to the
									// branch name; then family, client, CLOSEOUT, flag, absolute
									// quantity, price, DIVCO code and symbol; then two date-time
									// stamps, the serial with a stamp, and the symbol again. All
									// fields are separated by tildes.
									f.WriteLine(tdCloseoutdate.ToString("dd/MM/yyyy")+lnGenid.ToString().PadLeft(7,'0') +"SETT"+Convert.ToString(loDTFOCASH.Rows[i]["SCRIP_BRANCH_NAME"]) +"~"+Convert.ToString(loDTFOCASH.Rows[i]["SCRIP_FAMILYNAME"])  +"~"+Convert.ToString(loDTFOCASH.Rows[i]["ac_name"])  +"~"+lcgenacno +"~"+lcqty+"~"+Math.Abs(Convert.ToDouble(loDTFOCASH.Rows[i]["qty"])).ToString().Trim()+"~"+lcSettno.Trim()+"~"+Convert.ToString(loDTFOCASH.Rows[i]["DIVCO_CDE"]).Trim()+"~"+Convert.ToString(loDTFOCASH.Rows[i]["SYM_CDE"]).Trim()+"~"+tdCloseoutdate.ToString("dd/MM/yyyy")+"_"+(DateTime.Now).ToString("HH.mm.ss")+"~"+tdCloseoutdate.ToString("dd/MM/yyyy")+"_"+(DateTime.Now).ToString("HH.mm.ss")+ "~"+tdCloseoutdate.ToString("dd/MM/yyyy")+lnGenid.ToString().PadLeft(7,'0')+":"+tdCloseoutdate.ToString("dd/MM/yyyy")+"_"+(DateTime.Now).ToString("HH.mm.ss")+"~"+Convert.ToString(loDTFOCASH.Rows[i]["SYM_CDE"]));
									// The serial also rises at the end of every row, so a written
									// line advances it by two and a skipped row by one. For
									// example, two written rows get 0000001 and 0000003.
									lnGenid++;
								    break;
							}
						}
						lnSno = lnSno + 1;
                				lnGenid = lnGenid+1;
            				}
						// Marks the positions table unchanged before it is handed back in the
						// DataSet.
						loDTFOCASH.AcceptChanges();
            			
            			if(loLdcommon.gcConn.State ==ConnectionState.Open)
            			{
                			loLdcommon.gcConn.Close();
            			}
						if(f!=null)
						    f.Close();
            			// The tables are attached before the empty check, but on that path only
            			// null reaches the caller.
            			loDS.Tables.Add(loDTFOCASH);
            			loDS.Tables.Add(loDTFOCASHSETTLE);
						// This path is reached when every row was skipped by the blank-extension
						// rule. The files may already exist, but the result is still reported as
						// no data.
						if(llvouno == false)
                		{
                    		loLdcommon.gcErrormessage = "No data exists!!";
                    		if(loLdcommon.gcConn.State ==ConnectionState.Open)
                    		{
                        		loLdcommon.gcConn.Close();
                    		}
                    		return null;
                		}
            			return loDS;
					}
					catch(Exception ex)
					{
						// The line number is taken from the ":line N" part of the stack trace. It
						// stays 0 when the trace has no line information.
						int lnErrorLine = 0;
						if(System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"\d+")==true)
						{
							if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"\d+").Index>0)
							{
								int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnErrorLine);
							}
						}
				    	loLdcommon.gcErrormessage = "Error in closeout " + ex.Message +Environment.NewLine+"--Error raised at offset :"+System.Reflection.MethodBase.GetCurrentMethod().Name+"--Error line: "+lnErrorLine;
		    			if(loLdcommon.gcConn.State ==ConnectionState.Open)
		    			{
		        			loLdcommon.gcConn.Close();
		    			}
						// The log entry carries the last SQL text built, which helps tell which of
						// the two queries was running when the error occurred.
						loLdcommon.WriteToErrorLog("focash", ex.StackTrace, loLdcommon.gcErrormessage,loLdcommon.gcFirmnumber,loLdcommon.gcUserid+loLdcommon.gcLoginipaddress,lcsql);
					    if(f!=null)
						    f.Close();
						return null;
					}
		}
    }

}
