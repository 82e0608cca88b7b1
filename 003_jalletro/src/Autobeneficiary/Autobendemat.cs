/*
 * Builds the list of demat holdings to move for one settlement of an exchange and book type, as a
 * DataTable of demat rows with transfer quantities. It works through the shared loLdcommon object:
 * its open Oracle connection, branch settings and gcErrormessage. Each step first checks what the
 * previous one left in gcErrormessage. The method runs validation and lookups in a fixed order,
 * builds branch filter strings, runs one query over demat and then adjusts quantities from an XML
 * file of parties. Every exit after the connection check closes the shared connection, so callers
 * must reopen it before any further use.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Autobeneficiary

{
    public partial class Autobendemat
    {
        /// <summary>
        /// Returns the demat rows on success, with gcErrormessage set to "OK" followed by the row
        /// count. On any failure it returns null and the reason is in gcErrormessage. Most
        /// parameters are passed through from the caller, and several of the filter strings are
        /// pasted straight into the SQL text, so they must already be valid Oracle conditions.
        /// </summary>
        public DataTable Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, System.DateTime tdEffectivedate, System.DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter,string tcBackend,short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal,string tcBranchFilter
            ,Ldcommon.ldclasslibrary loLdcommon,string tcDematdetails,int tnIncludemargin,string tcCashsettlementfilter,Ldcommon.ldclasslibrary loAldeRia,int tnPoaAccounttransfer,int tnSipformula,string tcBranchxmlfile,int tnHoldLasclient,int tnTransfermodeclearance, int tnPledgetransfer,string tcOtpfilter)
        {
            // On a 64-bit OS a 32-bit process is rejected. On a 32-bit OS this check is skipped
            // entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "This component not supporting 32 bit OS";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            // The caller must open the connection first. Because it is not open, this is the only
            // failure path that does not try to close it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection not opened";
                return null;
            }

            DataTable ldtRetTable = new System.Data.DataTable();
            
            DataTable ldtRetTableT = new System.Data.DataTable();
            DataTable ldtBenmaster = new System.Data.DataTable();


            string lcSqlcommand = string.Empty;
            int lnChecklockstatus;
            string lcSubfilter;
            string lcHoclientfilter;string lcShoclientfilter;string lcBranchfilter;
            int lnI;
            DataRow ldrRow1;
            DataTable lDtTransferedclients;

            try
            {
                int lnretval;

                // The value 5 goes to getSettlementmaster as its second argument. Of the table it
                // returns, only the row count is checked, and the table is replaced at the
                // getBenmaster call.
                lnretval = 5;
                ldtBenmaster = loAldeRia.getSettlementmaster(tnDatasessionid, lnretval, tcExchangecode, tcBooktypecode, tnSettlement, System.DateTime.Now, loLdcommon);
                // The called methods report success by starting gcErrormessage with "OK". A
                // message shorter than two characters makes Substring throw, and that lands in the
                // catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (ldtBenmaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Settlement details not found in Exupdbf";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                
                // The effective date is checked against the finupto date only after the settlement
                // is confirmed to exist. Equal dates pass.
                if (tdEffectivedate > tdFinupto)
                {
                    loLdcommon.gcErrormessage = "Effective date cannot be greater than finupto date";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                ldtRetTableT = loLdcommon.getsetupparameters(tnDatasessionid, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Row 0 of the setup parameters holds the financial year bounds. Only the date
                // part of tdFinupto is compared, and both bounds are inclusive.
                if (tdFinupto.Date < Convert.ToDateTime(ldtRetTableT.Rows[0]["finyearstart"]) || tdFinupto.Date > Convert.ToDateTime(ldtRetTableT.Rows[0]["finyearend"]))
                {
                    loLdcommon.gcErrormessage = "Finupto date should be in the selected financial year";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (tnIgnoreamount < 0)
                {
                    loLdcommon.gcErrormessage = "Ignore amount cannot be negative";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // A result of 0 stops the run with no message set here. The caller sees whatever
                // gcErrormessage the lock check left behind.
                lnChecklockstatus = loLdcommon.checklockstatus("Security Settlements", tcExchangecode, tcBooktypecode, tnSettlement, "Demat",System.DateTime.Now,false);
                if (lnChecklockstatus == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only an exact empty string is rejected here. A null filter passes this check and
                // is concatenated into the SQL as nothing.
                if (tcDematsettlementfilter == String.Empty)
                {
                    loLdcommon.gcErrormessage = "Demat settlement filter cannot be empty";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // This fetches the client master for tcBackend. An empty result aborts the run,
                // because there would be no clients to match.
                ldtBenmaster = loAldeRia.getBenmaster(1, tnDatasessionid,"",string.Empty,string.Empty,tcBackend, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (ldtBenmaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Client master data is empty";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                string lcBranchfilterpledge = string.Empty;
                lcHoclientfilter = string.Empty;
                lcBranchfilter = string.Empty;
                lcShoclientfilter = string.Empty;
                lcSubfilter = string.Empty;

                // Branch filters are built only when gcBranchid starts with a quote and is not
                // exactly two quotes. Otherwise all filter strings stay empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "\'")
                {
                    if (loLdcommon.gcBranchid != "''")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcBranchfilterpledge = " (";
                            lcHoclientfilter = "(";
                            lcBranchfilter = "(";
                            lcShoclientfilter = "(";
                            // Each entry in gaSubbranchho is appended, and a comma follows when
                            // the next entry is not blank. The closing parenthesis is written only
                            // when a blank entry is reached, which also ends the loop. For
                            // example, {"A","B",""} gives " ('A','B')" for the pledge filter and
                            // "( subho='A', subho='B')" for the other three.
                            for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; lnI++)
                            {
                                lcBranchfilterpledge = lcBranchfilterpledge + "'" + loLdcommon.gaSubbranchho[lnI] + "'"; 
                                lcHoclientfilter = lcHoclientfilter + " subho='" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcBranchfilter = lcBranchfilter + " subho='" + loLdcommon.gaSubbranchho[lnI] + "'";
                                lcShoclientfilter = lcShoclientfilter + " subho='" + loLdcommon.gaSubbranchho[lnI] + "'";
                                if (lnI + 1 <= loLdcommon.gaSubbranchho.Length -1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnI + 1].Trim() != string.Empty)
                                    {
                                        lcBranchfilterpledge += ",";
                                        lcHoclientfilter += ","; lcBranchfilter += ","; lcShoclientfilter += ",";
                                    }
                                    else
                                    {
                                        lcBranchfilterpledge += ")";
                                        lcHoclientfilter += ")"; lcBranchfilter += ")"; lcShoclientfilter += ")";
                                        break;
                                    }
                                }
                            }

                            // Only one column is used for every code, chosen in this priority:
                            // family, subfamily, dealer, current dealer, team leader, introducer.
                            // When only the relationship flag is set, the final else also filters
                            // on fmly.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                                loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                                loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lcSubfilter = "(";
                                // The loop uses the same separator and stop rule as the subho
                                // loop, applied to gaSubbranchcode.
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; lnI++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " fmly='" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " subfamily='" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " dealercode='" + loLdcommon.gaSubbranchcode[lnI] + "'";

                                    }
                                    
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " curdealer='" + loLdcommon.gaSubbranchcode[lnI] + "'";

                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " teamleader='" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubfilter = lcSubfilter + " introducer='" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    else
                                    {
                                        lcSubfilter = lcSubfilter + " fmly='" + loLdcommon.gaSubbranchcode[lnI] + "'";
                                    }
                                    if (lnI + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnI + 1].Trim() != string.Empty)
                                        {
                                            lcSubfilter += ",";
                                        }
                                        else
                                        {
                                            lcSubfilter += ")";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-HO mode, each filter holds a single condition on
                            // gcBranchcode and has no parentheses.
                            lcBranchfilterpledge =" '" + loLdcommon.gcBranchcode + "'";
                            lcHoclientfilter =" subho='" + loLdcommon.gcBranchcode + "'";
                            lcBranchfilter =" subho='" + loLdcommon.gcBranchcode + "'";
                            lcShoclientfilter =" subho='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                // Ledger-style ld_ columns are renamed into the transfer layout, for example
                // ld_acbalfo becomes party and ld_fovoutotalnet becomes trfrec. Constant columns
                // such as skipsecurity -1 and settlementjournal 2 fill in fields the later steps
                // expect.
                lcSqlcommand = "select facevalue,netholding pool,mkt,demat.moweffdate,ld_firmcode, ld_financialyear, ld_acbal branchcode, ld_daycashflow client, ld_acbalfo party,ld_sauda settno ,ld_secbal settcode,  ";

                lcSqlcommand += "ld_fovoutotalnet trfrec,ld_fovouramountclosed trfnetchg, ";
                // The effective date is sent as dd/MM/yyyy text and converted back by TO_DATE with
                // the matching format. This keeps the result independent of the session's date
                // settings.
                lcSqlcommand += "TO_DATE(" + loLdcommon.SQuote(tdEffectivedate.ToString("dd/MM/yyyy")) + ",'DD/MM/YYYY') TRANSCLOSINGDATE,";
                lcSqlcommand += loLdcommon.SQuote(tcExchangecode) + " exchange," + loLdcommon.SQuote(tcBooktypecode) + " booktype,lock,custodian,'' txtserial,";
                lcSqlcommand += "srno,autobidseries,autoskipopensecurity,-1 skipsecurity,-1 skipquantity,2 settlementjournal,purchasevalue,'' remarks";
                lcSqlcommand += " from demat where   ";
                lcSqlcommand += "demat.exchange =" + loLdcommon.SQuote(tcExchangecode);
                lcSqlcommand += " and demat.booktype =" + loLdcommon.SQuote(tcBooktypecode);
                lcSqlcommand += " and demat.settno =" + tnSettlement;
               
                // The three caller fragments are joined as given. tcBranchFilter is appended with
                // no separator, so it must be empty or begin with its own " and ". The
                // gt.clientcode condition relies on the caller's fragments making gt available,
                // since the from clause lists only demat.
                lcSqlcommand += " and " + tcDematsettlementfilter + tcBranchFilter + " and " + tcDematdetails+ " and gt.clientcode is not null ";
                // When FO balances are excluded, only rows whose party is a single space are kept.
                if (tnIncludefobal == 0)
                    lcSqlcommand += " and demat.party = ' '";
                // Rows come back ordered by market and then security, and the later loop keeps
                // that order.
                lcSqlcommand += "  order by demat.mkt,demat.secty";

                // The adapter is stored on the shared loLdcommon object, so it replaces any
                // adapter another method left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ldtRetTable);
                // An empty result is a failure rather than an empty table. The message is set
                // after the connection is closed.
                if (ldtRetTable.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "Nothing to transfer";
                    return null;
                }

                lDtTransferedclients = new System.Data.DataTable();
                // The XML file must supply PARTY and CPOA columns. Setting PARTY as the primary
                // key throws if the file repeats a party, and that failure lands in the catch
                // block.
                System.Data.XmlReadMode lresult = lDtTransferedclients.ReadXml(tcBranchxmlfile);
                lDtTransferedclients.PrimaryKey = new DataColumn[] { lDtTransferedclients.Columns["PARTY"] };
                for (lnI = 0; lnI <= ldtRetTable.Rows.Count - 1; lnI++)
                {
                    // Oracle returns unquoted aliases in upper case, so the query's party and
                    // trfrec columns are found as PARTY and TRFREC. Parties that are missing from
                    // the XML are left unchanged.
                    ldrRow1 = lDtTransferedclients.Rows.Find(ldtRetTable.Rows[lnI]["PARTY"]);
                    if (ldrRow1 != null)
                    {
                        if (Convert.ToInt16(ldrRow1["CPOA"]) == 1)
                        {
                            ldtRetTable.Rows[lnI]["TRFREC"] = Convert.ToDouble(ldtRetTable.Rows[lnI]["TRFREC"]) + Convert.ToDouble(ldtRetTable.Rows[lnI]["TRFNETCHG"]);
                        }
                    }
                }
                // The row count is added after "OK", for example "OK42", so callers can test the
                // first two characters as for the other methods.
                loLdcommon.gcErrormessage = "OK" + ldtRetTable.Rows.Count.ToString();


                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return ldtRetTable;
            }
            catch (Exception loe)
            {
                // The line number is taken from the first ".cs:line N" in the stack trace, which
                // appears only when debug symbols are available. Otherwise it stays 0.
                int lnLineNo; lnLineNo = 0;
                if (Regex.IsMatch(loe.StackTrace, @"\.cs:line \d"))
                {
                    if (Regex.Match(loe.StackTrace, @"\.cs:line \d").Index > 0)
                    {
                        lnLineNo = Convert.ToInt32(Regex.Match(loe.StackTrace, @"\.cs:line (\d+)").Groups[1].Value);
                    } 
                }
                // The method name comes from reflection, so the message stays correct if the
                // method is renamed.
                loLdcommon.gcErrormessage = "Error in method" + Environment.NewLine + loe.Message + Environment.NewLine + "Stack Trace: " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Line no-" + lnLineNo;
                // The SQL text is logged with the error. It is empty when the failure happens
                // before the query is built.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodInfo.GetCurrentMethod().Name, loe.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,loLdcommon.gcUserid,lcSqlcommand);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // As on every other failure path, the caller gets null and reads the reason from
                // gcErrormessage.
                return null;
            }
        }
    }
}
