/*
 * Fills a net delivery quantity (netdelqty) for each holding row read from an XML file, limited by
 * each party's balance taken from the database. The method first checks process bitness, the open
 * connection, the settlement number, the date order and financial year, the ignore amount and the
 * lock status. It then loads the holdings file and a branch settings file, and builds and runs one
 * SQL statement for per-party balances. Finally it walks the holdings, setting netdelqty from
 * branch overrides or by spending each party's balance against holding values. Every exit closes
 * loLdcommon.gcConn if open and reports through loLdcommon.gcErrormessage: null on failure, or a
 * DataSet of the holdings table followed by the balance table.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace directpayout
{
    public partial class directpayout
    {
        /// <summary>
        /// Many parameters are only passed along or not read at all. The behaviour is driven by the
        /// dates, tnIgnoreamount, tnIncludefobal, tnIgnorefirmnumber, tcFirmfilter, tnClearbalance,
        /// tnHaircut, tnIgnorevalfactor, tnIgnorePartialdelivery, tnTransfermodeclearance, the two
        /// XML paths and the session fields of loLdcommon.
        /// </summary>
        public DataSet Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, ldclasslibrary loLdcommon, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, Ldcommon.ldclasslibrary loAldeRia, double tnHaircut, double tnIgnorevalfactor, string tcXmlFile, int tnIgnorePartialdelivery, string tcBranchxmlfile,int tnTransfermodeclearance)
        {
            // Refuses only a 32-bit process on a 64-bit OS. On a 32-bit OS the check is skipped
            // and the method goes on.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please choose a x64 Windows Service and restart TradeTool to run this method";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }
                        

            // The caller must open the connection before calling. This exit leaves the connection
            // as it found it and only sets the message.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection is closed";
                return null;
            }

            DataTable oDataTablesettlement = new DataTable();
            DataTable oldstsettleno = new DataTable();
            DataTable oDatasetpara = new DataTable();
            DataSet oDataset = new DataSet();
            string lcCommandtxt = string.Empty;
            try
            {
                // The settlement lookup is a method of loAldeRia but runs against loLdcommon, so
                // its outcome is read from loLdcommon.gcErrormessage on the next check.
                Int32 tndocid=7;
                //Get Settlement Number
                oldstsettleno = loAldeRia.getSettlementmaster(tnDatasessionid, tndocid, "", "", 0, tdTransactiondate, loLdcommon);

                // Success is signalled by a message beginning "OK". A message shorter than two
                // characters makes Substring throw, which lands in the catch block below.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // An empty settlement result stops the run even when the lookup itself reported
                // OK.
                if (oldstsettleno.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Settlement number not found.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The two dates may be equal; only an effective date later than tdFinupto is
                // rejected.
                if (tdEffectivedate > tdFinupto)
                {
                    loLdcommon.gcErrormessage = "From Date cannot be greater than To Date.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                //Check For Current Financial Year
                oDatasetpara = loLdcommon.getsetupparameters(tnDatasessionid, 1);
                // getsetupparameters reports through the same "OK" message convention as the
                // settlement lookup.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only the first setup row is consulted. tdFinupto is compared by date alone, so
                // any time of day on it is ignored, while yrstart and yrend are compared as
                // converted.
                if ((tdFinupto.Date < Convert.ToDateTime(oDatasetpara.Rows[0]["yrstart"])) || (tdFinupto.Date > Convert.ToDateTime(oDatasetpara.Rows[0]["yrend"])))
                {
                    loLdcommon.gcErrormessage = "To Date does not fall between the current financial year.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Zero is allowed and means no minimum. The amount is compared later against each
                // party's balance before any allocation happens.
                if (tnIgnoreamount < 0)
                {
                    loLdcommon.gcErrormessage = "Ignore Amount cannot be negative";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // A result of 0 from checklockstatus aborts the run; this method sets no message
                // of its own on that path.
                int n = loLdcommon.checklockstatus("", "", "", 0, "TRTRAN", tdTransactiondate, false);
                if (n == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                //Get Data From Xml File
                if (File.Exists(tcXmlFile) == false)
                {
                    loLdcommon.gcErrormessage = "File " + tcXmlFile + " does not exists.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                DataTable ldt = new DataTable();
                // The holdings file must supply every column read later: netdelqty, scripcode,
                // branchcode, holddelqty, tldgbal, fobsegment, partycode, balfacvalue, balqty,
                // qdelbmargin and netdelqtyid. A missing column throws inside the try.
                ldt.ReadXml(tcXmlFile);
               
                
                // Clears netdelqty first, so any row the allocation loop below does not pick ends
                // with zero delivery.
                for (int i = 0; i <= ldt.Rows.Count - 1; i++)
                {
                  
                    ldt.Rows[i]["netdelqty"] = 0;
                }
                // Setting the view's sort and calling ToTable produces a new table in scripcode
                // order, and ldt is replaced by it.
                ldt.DefaultView.Sort = "scripcode";
                ldt = ldt.DefaultView.ToTable();
                

                if (File.Exists(tcBranchxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "File " + tcBranchxmlfile.Trim() + " does not exists.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
              
                DataTable dbrt = new DataTable();
                dbrt.ReadXml(tcBranchxmlfile);
                // The primary key lets the loop below look up each holding's branch with
                // Rows.Find. A file with duplicate branchcode values makes this assignment throw.
                dbrt.PrimaryKey = new DataColumn[] { dbrt.Columns["branchcode"] };
                
                string Ldbsubbrancode = string.Empty;
                string Ldgsubbrancode = string.Empty;
                string subbrancode = string.Empty;
                string Tfjsubbracnhsubpnl = string.Empty;
                string Tfjsubbrancode = string.Empty;
                // The branch restriction strings are built only when gcBranchid starts with "*"
                // and is not "***". In every other case all five stay empty and add no condition
                // to the SQL.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "*")
                {
                    if (loLdcommon.gcBranchid != "***")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // The four IN lists are built identically from gaSubbranchho. For
                            // example, {"B1","B2",""} gives AND BRANCH.BRANCHCODE IN ( 'B1','B2'):
                            // a comma follows B1, and the blank after B2 closes the list and ends
                            // the loop.
                            int ii = 1;
                            Tfjsubbrancode = "AND BRANCH.BRANCHCODE IN ( ";
                            Ldgsubbrancode = "AND BRANCH.BRANCHCODE IN ( ";
                            Ldbsubbrancode = "AND BRANCH.BRANCHCODE IN ( ";
                            Tfjsubbracnhsubpnl = "AND BRANCH.BRANCHCODE IN ( ";
                            ii = 0;
                            for (; ii <= loLdcommon.gaSubbranchho.Length - 1; ii++)
                            {
                                Tfjsubbrancode = Tfjsubbrancode + "'" + loLdcommon.gaSubbranchho[ii] + "'";
                                Ldgsubbrancode = Ldgsubbrancode + "'" + loLdcommon.gaSubbranchho[ii] + "'";
                                Ldbsubbrancode = Ldbsubbrancode + "'" + loLdcommon.gaSubbranchho[ii] + "'";
                                Tfjsubbracnhsubpnl = Tfjsubbracnhsubpnl + "'" + loLdcommon.gaSubbranchho[ii] + "'";
                                // The look-ahead stops at the first blank entry, so entries after
                                // a blank are never added.
                                if ((ii + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[ii + 1].Trim() != string.Empty)
                                    {
                                        Tfjsubbrancode += ",";
                                        Ldgsubbrancode += ",";
                                        Ldbsubbrancode += ",";
                                        Tfjsubbracnhsubpnl += ",";
                                    }
                                    else
                                    {
                                        Tfjsubbrancode += ")";
                                        Ldgsubbrancode += ")";
                                        Ldbsubbrancode += ")";
                                        Tfjsubbracnhsubpnl += ")";
                                        break;
                                    }
                                }
                            }
                            // Closes the list when the loop ran to the end of the array without
                            // meeting a blank. For example, {"B1","B2"} gets its ")" here.
                            if (!Tfjsubbracnhsubpnl.EndsWith(")"))
                            {
                                Tfjsubbrancode += ")";
                                Ldgsubbrancode += ")";
                                Ldbsubbrancode += ")";
                                Tfjsubbracnhsubpnl += ")";
                            }
                           

                            // When several filter flags are set, the prefix comes from the first
                            // one in the order Family, SubFamily, Dealer, CurDealer, Teamleader,
                            // Introducer, with RLN for any other. The order in this if does not
                            // matter. For example, gnDealerfilter 1 and gaSubbranchcode {"12"}
                            // give AND BRANCH.BRANCHCODE IN ( 'AGN12').
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                ii = 0;
                                subbrancode += "AND BRANCH.BRANCHCODE IN ( ";
                                for (; ii <= loLdcommon.gaSubbranchcode.Length - 1; ii++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'MHO" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'SHO" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'AGN" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'NEWAGN" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'TLN" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        subbrancode = subbrancode + "'RMR" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }
                                    else
                                    {
                                        subbrancode = subbrancode + "'RLN" + loLdcommon.gaSubbranchcode[ii] + "'";
                                    }

                                    if ((ii + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[ii + 1].Trim() != string.Empty)
                                        {
                                            subbrancode += ",";
                                        }
                                        else
                                        {
                                            subbrancode += ")";
                                            break;
                                        }
                                    }
                                }
                                if (!subbrancode.EndsWith(")"))
                                {
                                    subbrancode += ")";
                                }
                            }
                        }
                        else
                        {
                            // Without gnSubho, each string restricts a different table's branch
                            // column to the single session branch gcBranchcode.
                            Tfjsubbrancode = "AND TRTRAN.BRANCHCODE IN ('" + loLdcommon.gcBranchcode + "')";
                            Ldgsubbrancode = "AND LEDGER.BRANCHCODE IN ('" + loLdcommon.gcBranchcode + "')";
                            Ldbsubbrancode = "AND TFJBALANCE.BRANCHCODE IN ('" + loLdcommon.gcBranchcode + "')";
                            Tfjsubbracnhsubpnl = "AND TFJBALANCE.BRANCHCODE IN ('" + loLdcommon.gcBranchcode + "')";
                        }
                    }
                }

                // client ledger balances
                lcCommandtxt = "SELECT PARTYCODE,NAME,FAMILYCODE,FAMILYNAME,SUBFAMILYCODE,SUBFAMILYNAME,AGN_CODE,TEAMLEADERCODE,INTRODUCER,SUM(LEDGERBALANCE) AS TOTTRANS FROM (";
                // First source for a party's total: DECODE gives -1 for TRANFLAG 'C' or 'B' and 0
                // for any other, so only those flags contribute a negated SUM(QTY).
                lcCommandtxt = lcCommandtxt + " SELECT TRTRAN.PARTYCODE,DECODE(TRTRAN.TRANFLAG, 'C', -1, 'B', -1, 0) * SUM(QTY) AS LEDGERBALANCE FROM TRTRAN,TRMASTER";
                lcCommandtxt = lcCommandtxt + " WHERE (TRMASTER.INTCODE=TRTRAN.PARTYCODE OR TRMASTER.SHORTNAME=TRTRAN.PARTYCODE) AND BET>0 and trans not in('4','D','J') and exchange not in('AG') and segment not in('CD')";
                lcCommandtxt = lcCommandtxt + " AND FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND TRANSDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND PTRANSDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lcCommandtxt = lcCommandtxt + " and interfacename!='FCAL' " + Tfjsubbrancode;
                lcCommandtxt = lcCommandtxt + " GROUP BY TRTRAN.PARTYCODE,TRTRAN.TRANFLAG";
                // Second source: ledger amounts that are not openings, up to tdTransactiondate by
                // both entry and value date.
                lcCommandtxt = lcCommandtxt + " UNION ALL SELECT LEDGER.PARTYCODE,SUM(LEDGER.AMOUNT) AS LEDGERBALANCE FROM LEDGER WHERE LEDGER.OPENING=0";
                lcCommandtxt = lcCommandtxt + " AND FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND VALUEDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lcCommandtxt = lcCommandtxt + " GROUP BY LEDGER.PARTYCODE";
                // Third source: non-zero, non-opening TFJBALANCE balances, leaving out parties
                // with a ledger row of STATUS 'F'.
                lcCommandtxt = lcCommandtxt + " UNION ALL SELECT TFJBALANCE.PARTYCODE,SUM(TFJBALANCE.BALANCE) AS LEDGERBALANCE FROM TFJBALANCE WHERE TFJBALANCE.BALANCE<>0";
                lcCommandtxt = lcCommandtxt + " AND FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND VALUEDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lcCommandtxt = lcCommandtxt + " AND TFJBALANCE.OPENING=0 " + Ldgsubbrancode;
                lcCommandtxt = lcCommandtxt + " AND TFJBALANCE.PARTYCODE NOT IN (SELECT PARTYCODE FROM LEDGER WHERE STATUS='F') " + Ldbsubbrancode + subbrancode;
                lcCommandtxt = lcCommandtxt + " AND FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND VALUEDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                // Margin ledger entries enter the total with their sign reversed, so a positive
                // margin lowers the party's balance.
                lcCommandtxt = lcCommandtxt + " GROUP BY TFJBALANCE.PARTYCODE UNION ALL SELECT LEDGER.PARTYCODE,-SUM(LEDGER.MARGIN) AS LEDGERBALANCE FROM LEDGER WHERE LEDGER.MARGIN<>0 " + Ldgsubbrancode;
                lcCommandtxt = lcCommandtxt + " AND LEDGER.ENTRYTYPE='M' " + Ldbsubbrancode + subbrancode;
                lcCommandtxt = lcCommandtxt + " AND FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND VALUEDATE<='" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                // Last source: trades dated after tdTransactiondate, valued as QTY*RATE.
                lcCommandtxt = lcCommandtxt + " GROUP BY LEDGER.PARTYCODE UNION ALL SELECT TRTRAN.PARTYCODE,SUM(QTY*RATE) AS LEDGERBALANCE FROM TRTRAN WHERE BET>0 AND TRANSDATE>'" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";
                // A party code matches a client master row by either INTCODE or SHORTNAME, and
                // master rows are limited to the session firm and to clients opened by
                // tdEffectivedate.
                lcCommandtxt = lcCommandtxt + " GROUP BY TRTRAN.PARTYCODE) LDG,TRMASTER WHERE (TRMASTER.INTCODE=LDG.PARTYCODE OR TRMASTER.SHORTNAME=LDG.PARTYCODE) AND TRMASTER.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND TRMASTER.OPDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + " AND LDG.PARTYCODE NOT IN (SELECT PARTYCODE FROM LEDGER WHERE STATUS='F' " + Ldgsubbrancode;
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + ")";
                // With tnTransfermodeclearance 1, parties with clearance mode T or B qualify;
                // otherwise only B qualifies. In both cases parties with CLIENTPOA 'Y' in those
                // modes are left out.
                if (tnTransfermodeclearance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " AND LDG.PARTYCODE IN (SELECT PARTYCODE FROM CLIENTDP WHERE ENTRYDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                    lcCommandtxt = lcCommandtxt + " AND CLEARANCEMODE IN ('T','B'))";
                    lcCommandtxt = lcCommandtxt + " AND LDG.PARTYCODE NOT IN (SELECT PARTYCODE FROM CLIENTDP WHERE CLIENTPOA='Y' AND CLEARANCEMODE IN ('T','B'))";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " AND LDG.PARTYCODE IN (SELECT PARTYCODE FROM CLIENTDP WHERE ENTRYDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                    lcCommandtxt = lcCommandtxt + " AND CLEARANCEMODE='B')";
                    lcCommandtxt = lcCommandtxt + " AND LDG.PARTYCODE NOT IN (SELECT PARTYCODE FROM CLIENTDP WHERE CLIENTPOA='Y' AND CLEARANCEMODE='B')";
                }
                lcCommandtxt = lcCommandtxt + " AND TRMASTER.ACTIVE_CLIENT=1";
                if (tnTransfermodeclearance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " AND TRMASTER.CLEARANCEMODE IN ('T','B')";
                }
                lcCommandtxt = lcCommandtxt + " AND TRMASTER.MODIFIEDDATE<='" + tdFinupto.ToString("dd-MMM-yyyy") + "'";
                // The column name is built from gnFinancialyear. For example, a value of 2 makes
                // the condition NVL(TRMASTER.QTYDEL2,0)>=0.
                lcCommandtxt = lcCommandtxt + " AND NVL(TRMASTER.QTYDEL" + loLdcommon.gnFinancialyear + ",0)>=0";
                // With tnIncludefobal 0, only clients whose FOB value is 0 or null are kept.
                if (tnIncludefobal == 0)
                {
                    lcCommandtxt = lcCommandtxt + " AND NVL(TRMASTER.FOB,0)=0";
                }
                if (tnIgnorefirmnumber == 0)
                {
                    lcCommandtxt = lcCommandtxt + " AND TRMASTER.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')" + Tfjsubbracnhsubpnl;
                }
                else
                {
                    // tcFirmfilter is inserted as a condition with each "~" turned into "','". For
                    // example, FIRMNUMBER IN ('A~B') becomes FIRMNUMBER IN ('A','B').
                    lcCommandtxt = lcCommandtxt + " AND (" + tcFirmfilter.Replace("~", "','") + ") " + Tfjsubbracnhsubpnl;
                }
                lcCommandtxt = lcCommandtxt + " GROUP BY PARTYCODE,NAME,FAMILYCODE,FAMILYNAME,SUBFAMILYCODE,SUBFAMILYNAME,AGN_CODE,TEAMLEADERCODE,INTRODUCER";
                // A party is kept only if its summed balance exceeds the party's total BET in the
                // session firm, with a null BET total counted as 0.
                lcCommandtxt = lcCommandtxt + " HAVING SUM(LEDGERBALANCE)-SUM(NVL((SELECT SUM(BET) FROM TRTRAN T WHERE T.PARTYCODE=LDG.PARTYCODE AND T.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')),0))>0";
                lcCommandtxt = lcCommandtxt + " AND PARTYCODE NOT IN (SELECT PARTYCODE FROM ST_GENERAL A WHERE A.typeofdoc='PLST' AND A.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND A.ENTRYDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + ") AND PARTYCODE IN (SELECT PARTYCODE FROM TFJBALANCE WHERE FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND FOBFLAG=" + tnIncludefobal;
                lcCommandtxt = lcCommandtxt + " AND ENTRYDATE<='" + tdEffectivedate.ToString("dd-MMM-yyyy") + "'";
                lcCommandtxt = lcCommandtxt + ") ORDER BY PARTYCODE";
                // The haircut splits the summed balance. With tnHaircut 20 and a sum of 1000,
                // these expressions give 800 and 200. Both numbers go into the SQL as text.
                lcCommandtxt = lcCommandtxt + " ,SUM(LEDGERBALANCE)*(100-" + tnHaircut + ")/100";
                lcCommandtxt = lcCommandtxt + " ,SUM(LEDGERBALANCE)*" + tnHaircut + "/100";
                lcCommandtxt = lcCommandtxt + " ,SUM(LEDGERBALANCE)/" + tnIgnorevalfactor + "";
                lcCommandtxt = lcCommandtxt + " ,(SELECT SUM(AMOUNT) FROM LEDGER L WHERE L.PARTYCODE=LDG.PARTYCODE AND L.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + ") ,(SELECT SUM(OAMT) FROM LEDGER L WHERE L.PARTYCODE=LDG.PARTYCODE AND L.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + ")";
                // tnClearbalance 1 takes CLEARBALANCE and UNCLEARBALANCE from the client master;
                // otherwise both are the constant 0.
                if (tnClearbalance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " ,NVL(TRMASTER.CLEARBAL,0)";
                    lcCommandtxt = lcCommandtxt + " AS CLEARBALANCE";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " ,0";
                    lcCommandtxt = lcCommandtxt + " AS CLEARBALANCE";
                }
                lcCommandtxt = lcCommandtxt + " ,NVL(TRMASTER.MARGIN,0) AS MARGIN";
                if (tnClearbalance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " ,NVL(TRMASTER.UNCLEARBAL,0)";
                    lcCommandtxt = lcCommandtxt + " AS UNCLEARBALANCE";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " ,0";
                    lcCommandtxt = lcCommandtxt + " AS UNCLEARBALANCE";
                }
                lcCommandtxt = lcCommandtxt + " ,NVL(TRMASTER.FOB,0) AS FOB";
                if (tnClearbalance == 1)
                {
                    // The sign of CLEARBAL, or of the summed balance when tnClearbalance is 0,
                    // chooses 'CR' for positive and 'DR' for zero or negative.
                    lcCommandtxt = lcCommandtxt + " ,DECODE(SIGN(NVL(TRMASTER.CLEARBAL,0)),1,'CR','DR') AS LEDGERDRCR";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " ,DECODE(SIGN(SUM(LEDGERBALANCE)),1,'CR','DR') AS LEDGERDRCR";
                }
                lcCommandtxt = lcCommandtxt + " ,NVL(TRMASTER.TLDGBAL,0) AS TLDGBAL";
                lcCommandtxt = lcCommandtxt + " ," + tnIncludefobal;
                lcCommandtxt = lcCommandtxt + " ," + tnIncludemargin;
                lcCommandtxt = lcCommandtxt + " AS INCLUDEFLAGS";
                lcCommandtxt = lcCommandtxt + " AND TRTRAN.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')" + tcCashsettlementfilter + Tfjsubbrancode;
                lcCommandtxt = lcCommandtxt + " GROUP BY TRTRAN.PARTYCODE";
                lcCommandtxt = lcCommandtxt + " AND DPFIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')" + tcDematdetails;
                lcCommandtxt = lcCommandtxt + " GROUP BY LEDGER.PARTYCODE " + Ldgsubbrancode;
                lcCommandtxt = lcCommandtxt + " AND LEDGER.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')";
                lcCommandtxt = lcCommandtxt + " AND TFJBALANCE.FIRMNUMBER IN ('" + loLdcommon.gcFirmnumber + "')" + Ldbsubbrancode + subbrancode;
                lcCommandtxt = lcCommandtxt + " GROUP BY TFJBALANCE.PARTYCODE";
                // tnClearbalance also chooses which sums the closing HAVING tests: CLEARBAL and
                // UNCLEARBAL, or the ledger balance and MARGIN.
                if (tnClearbalance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " HAVING SUM(CLEARBAL)";
                    lcCommandtxt = lcCommandtxt + ">0";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " HAVING SUM(LEDGERBALANCE)";
                    lcCommandtxt = lcCommandtxt + ">0";
                }
                if (tnClearbalance == 1)
                {
                    lcCommandtxt = lcCommandtxt + " AND SUM(UNCLEARBAL)";
                    lcCommandtxt = lcCommandtxt + ">=0";
                }
                else
                {
                    lcCommandtxt = lcCommandtxt + " AND SUM(MARGIN)";
                    lcCommandtxt = lcCommandtxt + ">=0";
                }
                lcCommandtxt = lcCommandtxt + " ORDER BY PARTYCODE";

                // The adapter is stored on loLdcommon.moDataadapter, so it stays on the shared
                // session object after this method returns.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCommandtxt, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(oDataTablesettlement);
                // An empty balance result ends the run, even though the holdings file was already
                // read.
                if (oDataTablesettlement.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "No records found.";
                    return null;
                }

                // The key lets the loop find a party's row with Rows.Find. The name "partycode"
                // matches the PARTYCODE column without regard to case.
                oDataTablesettlement.PrimaryKey = new DataColumn[] { oDataTablesettlement.Columns["partycode"] };
                string lastPartyCode = string.Empty;
                double tradebalance = 0;
                double lcCreditbalanceBuy = 0;
                DataRow oRow = null;
                // Each holding row ends with one of four outcomes: a branch override, full
                // delivery, partial delivery, or the zero set at the start.
                for (int i = 0; i <= ldt.Rows.Count - 1; i++)
                {
                    bool show = false;
                   // A branch with qdelbmargin 1 delivers the whole held quantity. Otherwise,
                   // overridequeue 1 forces zero. Either way show is set, and the balance
                   // allocation below skips the row.
                   DataRow foundRow = dbrt.Rows.Find(ldt.Rows[i]["branchcode"]);
                   if (foundRow != null)
                     {
                          if (Convert.ToInt16(foundRow["qdelbmargin"]) == 1)
                            {
                                ldt.Rows[i]["netdelqty"] = ldt.Rows[i]["holddelqty"];
                                show= true;
                            }
                            else if (Convert.ToInt16(foundRow["overridequeue"]) == 1)
                            {
                                ldt.Rows[i]["netdelqty"] = 0 ;
                                show= true;
                            }
                        }
                   // Rows with an empty holddelqty or tldgbal, or with fobsegment "O", keep their
                   // netdelqty untouched.
                   if (!String.IsNullOrEmpty(Convert.ToString(ldt.Rows[i]["holddelqty"])))
                   {
                       
                       if (!String.IsNullOrEmpty(Convert.ToString(ldt.Rows[i]["tldgbal"])))
                       {
                           if ((Convert.ToString(ldt.Rows[i]["fobsegment"]) != "O") && (show == false))
                           {

                               // The balance and the amount already spent reset whenever the party
                               // code differs from the previous row's. Rows are in scripcode
                               // order, so spending accumulates only across consecutive rows of
                               // one party. A party with no balance row gets a balance of 0, so
                               // none of its rows pass the allocation check below.
                               if (lastPartyCode != Convert.ToString(ldt.Rows[i]["partycode"]))
                               {
                                   lastPartyCode = Convert.ToString(ldt.Rows[i]["partycode"]);
                                   oRow = oDataTablesettlement.Rows.Find(lastPartyCode);
                                   if (oRow != null)
                                   {
                                       tradebalance = Convert.ToDouble(oRow["tottrans"]);
                                   }
                                   else
                                   {
                                       tradebalance = 0;
                                   }

                                   lcCreditbalanceBuy = 0;

                               }


                               if (Convert.ToDouble(ldt.Rows[i]["holddelqty"]) > 0)
                               {
                                   double lnBalfacvalue = Convert.ToDouble(ldt.Rows[i]["balfacvalue"]);
                                   // CLF and OSA rows deliver their full held quantity without
                                   // spending any of the party's balance.
                                   if ((Convert.ToString(ldt.Rows[i]["fobsegment"]) == "CLF") || (Convert.ToString(ldt.Rows[i]["fobsegment"]) == "OSA"))
                                   {
                                       ldt.Rows[i]["netdelqty"] = Convert.ToDouble(ldt.Rows[i]["holddelqty"]);
                                   }
                                   else if ((lcCreditbalanceBuy < tradebalance) && (tradebalance > tnIgnoreamount))
                                   {
                                       // The fit test values balqty minus qdelbmargin at
                                       // balfacvalue, but a row that passes spends holddelqty
                                       // times balfacvalue.
                                       double lcMultiplier = (Convert.ToDouble(ldt.Rows[i]["balqty"]) - Convert.ToDouble(ldt.Rows[i]["qdelbmargin"])) * lnBalfacvalue;
                                       double lcStockValue = lcCreditbalanceBuy + lcMultiplier;

                                       // Both sides are rounded to two decimals before comparing.
                                       // For example, with a balance of 1000, nothing spent,
                                       // balfacvalue 300 and balqty 2, the value is 600, which
                                       // fits, so the full quantity is delivered and 600 is spent
                                       // when holddelqty is also 2.
                                       if (Math.Round(lcStockValue, 2) <= Math.Round(tradebalance, 2))
                                       {
                                           lcCreditbalanceBuy = lcCreditbalanceBuy + (Convert.ToDouble(ldt.Rows[i]["holddelqty"]) * lnBalfacvalue);
                                           ldt.Rows[i]["netdelqty"] = Convert.ToDouble(ldt.Rows[i]["holddelqty"]);
                                       }
                                       else if (tnIgnorePartialdelivery == 0)
                                       {
                                           // Continuing that example, a next row of balqty 2
                                           // reaches 1200, which exceeds 1000, so the remaining
                                           // 400 buys floor(400/300) = 1 unit. Spending is then
                                           // set equal to the balance, so later rows of this party
                                           // fail the spent-below-balance test.
                                           double lnBalance = tradebalance - lcCreditbalanceBuy;
                                           lcCreditbalanceBuy = tradebalance;
                                           // Only whole units are delivered. When
                                           // tnIgnorePartialdelivery is non-zero, a row that does
                                           // not fit keeps the zero set at the start.
                                           double lnCalculatedQty = Math.Floor(lnBalance / lnBalfacvalue);
                                           ldt.Rows[i]["netdelqty"] = lnCalculatedQty;
                                       }
                                   }
                               }
                           }
                       }
                   }
                   
                }
                
                // The returned holdings are ordered by netdelqtyid descending, a column that must
                // come from the XML file.
                ldt.DefaultView.Sort = "netdelqtyid desc";
                ldt = ldt.DefaultView.ToTable();
                oDataset.Tables.Add(ldt);
               
                

                // The DataSet holds the holdings as table 0 and the per-party balances as table 1.
                oDataset.Tables.Add(oDataTablesettlement);

                // The count after "OK" is the number of balance rows, not holding rows.
                loLdcommon.gcErrormessage = "OK " + oDataTablesettlement.Rows.Count.ToString();
                if (loLdcommon.gcConn.State==ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return oDataset;
            }
            catch (Exception ex)
            {
                int lnErrorline = 0;
                // The line number is taken only when the stack trace ends in ":line" followed by
                // digits. It is read from the text after the first ":line " and stays 0 otherwise.
                if (Regex.IsMatch(ex.StackTrace, @":line\s\d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line\s\d+$").Index > 0)
                    {
                        lnErrorline = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error Message:" + ex.Message + Environment.NewLine + "Next Procedure to Execute:" + MethodBase.GetCurrentMethod().Name + " Line No:" + lnErrorline;
                // The SQL text built so far is logged with the error, so a failure while running
                // the query records the statement.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcCommandtxt);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Failures in this method always return null with the details left in
                // gcErrormessage; the exception is not rethrown.
                return null;
            }
        }
    }
}
