/*
 * Builds and runs a two-part Oracle query that returns trade rows for the firm held in the shared
 * ldclasslibrary object, narrowed by branch, by date range and by exchange where asked, as a
 * DataTable. Everything shared comes from loLdcommon: the open connection, firm number, branch
 * settings, adapter slot and error reporting. The method checks the connection and process
 * bitness, builds a branch filter with numbered bind placeholders, then joins two SELECTs with
 * UNION ALL. It binds parameters by name, fills the table and closes the connection. Any failure
 * returns null and leaves the reason in gcErrormessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using Microsoft.VisualBasic;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {

        /// <summary>
        /// tnEntiredates of 0 applies the tdStartdate–tdEnddate range, and any other value drops
        /// the date condition. tcExchangefilter is a SQL fragment that is placed after "in", with
        /// any "exchgid" text inside it renamed to trd.exgcode. tnStrikepriceplusprem is not read.
        /// The result is null on failure and may be an empty table on success.
        /// </summary>
        public System.Data.DataTable getInternetTradingvolume(int tnEntiredates,
                                                              DateTime tdStartdate,
                                                              DateTime tdEnddate,
                                                              string tcExchangefilter, Ldcommon.ldclasslibrary loLdcommon,
                                                              int tnStrikepriceplusprem)
        {
            // Filled by the adapter and returned as is, so a query that matches nothing gives a
            // table with zero rows, not null.
            System.Data.DataTable loDsA = new DataTable();
            string lcSQLstr = string.Empty;

            string lcBranchhofilter, lcFreelistingfilter;
            // Holds the values for :ho0, :ho1, … in order. Each placeholder is named from Count
            // just before Add, so a list index always equals its placeholder number.
            List<string> laBranchhovalues = new List<string>();
            int lnErrorno;
            try
            {
                // The caller must open gcConn first. This early exit returns null without touching
                // the connection.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = ConnectionMsg._ConStateNotOpenMSG;
                    return null;
                }

                // A 64-bit OS running this as a 32-bit process is rejected with a resource
                // message, and the connection is closed before returning null.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = Properties.Resources.resDataSourcemissing;
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                        return null;

                    }
                }

                lcBranchhofilter = "";
                lcFreelistingfilter = "";

  
                // A firm-number restriction is built only for branch ids starting with "H" other
                // than exactly "HO". "HO" and all other ids query every firm number. An empty or
                // null gcBranchid throws here and ends in the catch block, returning null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        // With gnSubho set to 1 the list comes from gaSubbranchho. Otherwise the
                        // single gcBranchcode is used in the else branch below.
                        if (loLdcommon.gnSubho == 1)

                        {
                            int lnSubbranchho;
                            lcBranchhofilter = "and trd.firmnumber in (";
                            // The list stops at the first blank entry. Example: gaSubbranchho
                            // {"A","B"," "} adds :ho0 then "," because "B" is not blank. It then
                            // adds :ho1 and ")" because " " is blank, and breaks. The result is
                            // "and trd.firmnumber in (:ho0,:ho1)" with values A and B.
                            for (lnSubbranchho = 0; lnSubbranchho <= loLdcommon.gaSubbranchho.Length - 1; lnSubbranchho += 1)
                            {
                                lcBranchhofilter += ":ho" + laBranchhovalues.Count;
                                laBranchhovalues.Add(loLdcommon.gaSubbranchho[lnSubbranchho]);

                                if (lnSubbranchho + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnSubbranchho + 1].Trim() != string.Empty)
                                    {
                                        lcBranchhofilter += ",";
                                    }
                                    else
                                    {
                                        lcBranchhofilter += ")";
                                        break;
                                    }
                                }
                            } // end fo ho filter
                            // If the loop reaches the last element without meeting a blank, it
                            // never writes ")". The list is closed here instead.
                            if (!lcBranchhofilter.EndsWith(")"))
                            {
                                lcBranchhofilter += ")";
                            }

                            if (loLdcommon.gnFamilyfilter == 1
                                    || loLdcommon.gnSubFamilyfilter == 1
                                    || loLdcommon.gnDealerfilter == 1
                                    || loLdcommon.gnTeamleaderfilter == 1
                                    || loLdcommon.gnIntroducerfilter == 1
                                    || loLdcommon.gnRelationshipfilter == 1
                                    || loLdcommon.gnCurDealerfilter == 1
                                )

                            {
                                int lnSubbranchcode;

                                lcFreelistingfilter += "and l.exchgid in (";
                                for (lnSubbranchcode = 0; lnSubbranchcode <= loLdcommon.gaSubbranchcode.Length - 1; lnSubbranchcode += 1)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                        if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                        if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                        if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                        if (loLdcommon.gnTeamleaderfilter == 1)

                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                        if (loLdcommon.gnIntroducerfilter == 1)

                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }
                                    else
                                    {
                                        lcFreelistingfilter += "and exc.exchgid='" + loLdcommon.gaSubbranchcode[lnSubbranchcode] + "'";
                                    }


                                    if (lnSubbranchcode + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnSubbranchcode + 1].Trim() != string.Empty)
                                        {
                                            lcFreelistingfilter += ",";
                                        }
                                        else
                                        {
                                            lcFreelistingfilter += ")";
                                            break;
                                        }
                                    }
                                } // END FOR
                            }



                        }

                        else
                        {
                            // The list is still empty at this point, so this always produces :ho0
                            // bound to gcBranchcode.
                            lcBranchhofilter = "and trd.firmnumber in (:ho" + laBranchhovalues.Count + ")";
                            laBranchhovalues.Add(loLdcommon.gcBranchcode);
                        }
                    }
                }


                // The first half of the union covers trades whose dealer type is 'I' or 'IT'. It
                // labels every row with the fixed exchgid 'IT'.
                lcSQLstr += "select ";
                lcSQLstr += "trd.tradedate, ";
                lcSQLstr += "trd.doneid, ";
                // Example: an instrument name "X", expiry "E" and option value "V" give "X(E-V)".
                // A missing instrument name shows as "-".
                lcSQLstr += "trim(nvl(inm.instname,'-'))||'('||trd.expiry||'-'||trd.optvalue||')' as instname, ";
                lcSQLstr += "trd.optvalue,";

                lcSQLstr += "trd.hitacceptfirm,";
                // The member text falls back to customercode when no reg row matches, which the
                // outer join on firmno allows.
                lcSQLstr += "nvl(reg.membership,'-') ||' '||  nvl(reg.membername,customercode)   membername ,";
                lcSQLstr += "trd.givenupfirm,";
                lcSQLstr += "nvl(reg.membership,'-') ||' '||  nvl(reg.membername,customercode) membername ,";
                lcSQLstr += "trd.dirvalue,";
                lcSQLstr += "trd.mktvalue,";
                lcSQLstr += "trd.premiumamount,";
                lcSQLstr += "'IT' as exchgid";
                lcSQLstr += " from ";
                lcSQLstr += "";
                lcSQLstr += "";
                lcSQLstr += "trddoneidtrddetails_vw";
                lcSQLstr += "  trd , ";
                // This inline view adds customer-master rows (membercode -1, membership '-') to
                // the member registry. Firm numbers that are customers then also resolve to a
                // name.
                lcSQLstr += "(select * from owsers.membreg_vw union select -1 membercode, cmcode firmno,'-' membership, 'S' membertype,cmname  membername, 'A' memstatus  from owc.custmast) reg,";
                lcSQLstr += "selgonlymsr.dealer dlr, ";
                lcSQLstr += "selgonlymsr.msrcustfirmrel_vw msr, ";
                lcSQLstr += "selgonlymsr.instrumentgen_vw inm ";
                lcSQLstr += "where ";
                // The (+) marks are Oracle outer joins, so trades with no msr or reg match are
                // kept.
                lcSQLstr += "trd.dlrno=dlr.dealer_code(+) ";
                lcSQLstr += "and dlr.firm_code=msr.firmnumber(+)  ";

                lcSQLstr += "and trd.custcode=msr.custcode(+) ";

                lcSQLstr += "and trd.firmnumber=reg.firmno(+) ";

                // This plain equality on the dealer code turns the earlier outer join into a
                // required match. Trades without a dealer row are dropped from this half.
                lcSQLstr += "and dlr.dealer_code=trd.dlrno ";
                lcSQLstr += "and inm.exchgcode=trd.exgcode ";
                lcSQLstr += "and inm.sub_instrument=trd.mktcode ";

                // Together with the next condition, a row is kept only when miacno contains the
                // firm number between commas. Example: ",101,205," matches firm 205 but not firm
                // 20.
                lcSQLstr += "and dlrtype in ('I','IT') ";

                //  bMiac firm filter
                lcSQLstr += "and ( trd.miacno like '%,' || :firmnumber || ',%' ) ";
                // The same branch filter and the same :ho placeholders are added to both halves of
                // the union.
                lcSQLstr += lcBranchhofilter;

                // Rows whose openclose is 'ER' or 'RE' are left out of both halves.
                lcSQLstr += "AND trd.openclose NOT IN ( 'ER', 'RE' ) ";

                // Each bound is formatted to day precision and parsed back with DD-MON-YYYY. Any
                // time of day in tdStartdate or tdEnddate is lost, and both comparisons are
                // inclusive.
                if (tnEntiredates == 0)
                {
                    lcSQLstr += "and trd.tradedate>=to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                    lcSQLstr += "and trd.tradedate<=to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                }

                // A null or empty filter leaves every exchange code in.
                if (!string.IsNullOrEmpty(tcExchangefilter))
                {
                    lcSQLstr += "and trd.exgcode in " + tcExchangefilter.Replace("exchgid", "trd.exgcode") + " ";
                }
                // UNION ALL keeps rows that appear in both halves instead of merging them.
                lcSQLstr += "union all ";

                // The second half covers all other dealer types and has no dealer join. It takes
                // the real exchange id from exchdetails_vw and reports dirvalue as an absolute
                // value.
                lcSQLstr += "SELECT trd.tradedate, ";
                lcSQLstr += "trd.doneid, ";
                lcSQLstr += "trim(nvl(inm.instname, '-')) || '(' || trd.expiry || '-' || trd.optvalue || ')' AS instname, ";
                lcSQLstr += "trd.optvalue, ";

                lcSQLstr += "trd.hitacceptfirm, ";
                lcSQLstr += "NVL(reg.membership, '-') || ' ' || NVL(reg.membername, customercode) membername, ";
                lcSQLstr += "trd.givenupfirm,";
                lcSQLstr += "nvl(reg.membership,'-') ||' '||  nvl(reg.membername,customercode)  membername, ";
                lcSQLstr += "abs(trd.dirvalue) dirvalue, ";
                lcSQLstr += "trd.mktvalue, ";
                lcSQLstr += "trd.premiumamount, ";
                lcSQLstr += "exc.exchgid ";
                lcSQLstr += "from ";
                lcSQLstr += "trddoneidtrddetails_vw trd ";
                lcSQLstr += ", owsers.msr_cust_firm_rel_vw msr";
                lcSQLstr += "         , (select * from owsers.membreg_vw union select -1 membercode, cmcode firmno,'-' membership, 'S' membertype,cmname  membername, 'A' memstatus  from owc.custmast) reg   ";
                lcSQLstr += ", owsers.trdinstinfo_vw inm ";
                lcSQLstr += ", owsers.exchdetails_vw exc ";
                lcSQLstr += "WHERE trd.firmnumber = msr.firmnumber(+) ";
                lcSQLstr += "AND trd.custcode = msr.custcode(+) ";
                lcSQLstr += "AND trd.firmnumber = reg.firmno(+) ";
                lcSQLstr += "AND inm.exchgcode = trd.exgcode ";
                lcSQLstr += "AND inm.sub_instrument = trd.mktcode ";

                lcSQLstr += "and dlrtype not in ('I','IT') ";

                lcSQLstr += "AND ( trd.miacno like '%,' || :firmnumber || ',%' )     ";


                lcSQLstr += lcBranchhofilter;
                lcSQLstr += "AND trd.openclose NOT IN ( 'ER', 'RE' ) ";
                // Joins on settleid with no outer marker, so trades whose exchange code has no
                // exchdetails row are dropped from this half.
                lcSQLstr += "AND trd.exgcode = exc.settleid ";
                if (tnEntiredates == 0)
                {

                    lcSQLstr += "and trd.tradedate>=to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                    lcSQLstr += "and trd.tradedate<=to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                }
                if (!string.IsNullOrEmpty(tcExchangefilter))
                {
                    lcSQLstr += "and trd.exgcode in " + tcExchangefilter.Replace("exchgid", "trd.exgcode") + " ";
                }

                // This ordering applies to the whole union and uses the output column names.
                lcSQLstr += "order by  instname,tradedate,doneid ";

                //END OF INTERNET TRADING VOLUME
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSQLstr, loLdcommon.gcConn);
                // Binding by name lets :firmnumber, used in both halves, and each repeated :hoN
                // placeholder take one parameter each. Positional binding would need one value per
                // occurrence.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                // Adds ho0, ho1, … in the same order the filter numbered them, which pairs each
                // placeholder with its value.
                for (int lnParam = 0; lnParam < laBranchhovalues.Count; lnParam++)
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("ho" + lnParam, laBranchhovalues[lnParam]);
                }
                int success = loLdcommon.moDataadapter.Fill(loDsA);

                // On success gcErrormessage carries the row count, so callers read it as a status
                // message as well as an error message.
                loLdcommon.gcErrormessage = "No. of rows====> " + loDsA.Rows.Count;
                // Closed after the fill, so the next call needs the connection opened again.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                return loDsA;
            }
            catch (Exception loErrmsg)
            {
                lnErrorno = 0;
                // lnErrorno stays 0 unless the stack trace mentions ldcommon.vb. In that case
                // Conversion.Val reads the text a fixed offset past that match, stopping at the
                // first non-numeric character.
                if (Regex.IsMatch(loErrmsg.StackTrace, "ldcommon.vb"))
                {
                    if (Conversion.Val(Regex.Match(loErrmsg.StackTrace, "ldcommon.vb").Index) > 0)
                    {
                        lnErrorno = (int)Conversion.Val(loErrmsg.StackTrace.Substring(loErrmsg.StackTrace.IndexOf("ldcommon.vb") + 6));
                    }
                }
                // Builds the reported message from the exception text, this method's name and the
                // extracted number.
                loLdcommon.gcErrormessage = "Error====> " + loErrmsg.Message + System.Environment.NewLine + "MethodName===>" + System.Reflection.MethodBase.GetCurrentMethod().Name + " ,Errorhandler===>" + lnErrorno;

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Logs the method name, stack trace, message, firm number, user id joined to the
                // login IP, and the SQL text built so far. If the failure came before the SQL was
                // built, that text is empty.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            loErrmsg.StackTrace,
                                            loLdcommon.gcErrormessage,
                                            loLdcommon.gcFirmnumber,
                                            loLdcommon.gcUserid + loLdcommon.gcLoginipaddress,
                                            lcSQLstr);
                // Callers must tell this null apart from an empty table and read gcErrormessage
                // for the cause.
                return null;
            }
        }

    }
}
