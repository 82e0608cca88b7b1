/*
 * Loads demat trade rows for editing. It builds one Oracle SELECT from numbered text fragments
 * plus the caller's filters, then fills a new DataTable through the adapter kept on
 * loldclasslibrary. The call needs loldclasslibrary.gcConn already open, and every exit after that
 * check, success or failure, closes it, so the caller must reopen it before each call. Failures
 * never reach the caller as exceptions: they return null and leave the reason in gcErrormessage,
 * and the catch also logs the SQL text built so far. On success gcErrormessage holds a row-count
 * message instead.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using Ldcommon;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Linq;
namespace Manualdemat
{
    public partial class dematdetails
    {
        /// <summary>
        /// Returns the matching rows or null. tcTrantype must be exactly Delivery or Receipt, and
        /// tcDematsettlementfilter must not be empty. tcMethod picks the status condition,
        /// tcDepository adds a CDSL or NSDL condition (or none for any other value), and
        /// tnAngleselection equal to 1 adds two more fragments.
        /// </summary>
        public DataTable getDemattradesforedit(int tnAngleselection,string tcDematsettlementfilter ,Ldcommon.ldclasslibrary loldclasslibrary,DateTime tdStartdate,DateTime tdEnddate,string tcClientfilter , string tcScripfilter , string tcMethod , string tcTrantype,string tcDepository)
        {
            // Declared outside the try so the catch can log whatever part of the SQL had been
            // built when the failure happened.
            string lcSqlstring = string.Empty;
            try
            {
                // The connection is only checked here, not opened. A connection that is not open
                // ends the call at once with code 1.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "1 - Database Connection Failed";
                    return null;
                }
                // On a 64-bit OS a 32-bit process is refused with code 205. On a 32-bit OS this
                // check is skipped entirely.
                if(Environment.Is64BitOperatingSystem == true )
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "205 - Erroneous Install : Wrong Dll Registred.Close The Non-Trading Window & Re-Open After Correction of This Error ";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }
                // A null or empty settlement filter is refused with code 788, because the filter
                // is later spliced into the query after the Getstring(8864) fragment.
                if (String.IsNullOrEmpty(tcDematsettlementfilter) == true)
                {
                    loldclasslibrary.gcErrormessage = "788 - Settlementfilter Nil. Not Allowed.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                string lcTrantype = string.Empty ;
                // This is an exact, case-sensitive match. Any other text, null included, falls to
                // default, which sets code 788, closes the connection and returns null.
                switch(tcTrantype )
                {
                    case "Delivery" :
                            lcTrantype = " and genmst.Trantype = 'Delivery' ";
                            break ;
                    case "Receipt" :
                            lcTrantype = " and genmst.trantype = 'Receipt' ";
                            break ;
                    default :
                            loldclasslibrary.gcErrormessage = "788 -Invalid Trantype.";
                            if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            {
                                loldclasslibrary.gcConn.Close();
                            }
                            return null;
                }
                string lcDepository = string.Empty;
                // Any value other than CDSL or NSDL, null included, leaves lcDepository empty, so
                // no depository condition is added. The CDSL condition also requires a slip code
                // and a control reference number that is null or all zeros.
                switch (tcDepository)
                {
                    case "CDSL":
                        lcDepository = " and ( nvl(Docket_mst.depository,'CDSL')='CDSL' and genmst.Slipcode is not null and nvl(Docket_mst.Control_Reference_Number,'0000000000000000')='0000000000000000' ) ";
                        break;
                    case "NSDL":
                        lcDepository = " and Docket_mst.depository='NSDL' ";
                        break;
                }

                int lnAngelbrokingselection = 0;
                int lnAngelerrorselection = 0;
                // Maps the display text to a numeric status. A null tcMethod makes Trim throw,
                // which lands in the catch. Unmatched text leaves 0, so the later condition tests
                // for status 0 rather than matching every row; only "ALL" gives -1. "Nsdl Error"
                // is the only case that also sets an error code, 16.
                switch (tcMethod.Trim())
                {
                    case "Nsdl Confirmed":
                        lnAngelbrokingselection = 2;
                        break;
                    case "Manual Docket Confirmed":
                        lnAngelbrokingselection = 3;
                        break;
                    case "SpeedE Confirmed":
                        lnAngelbrokingselection = 4;
                        break;
                    case "Card Fed Confirmed":
                        lnAngelbrokingselection = 5;
                        break;
                    case "Cancelled":
                        lnAngelbrokingselection = 9;
                        break;
                    case "Nsdl Error":
                        lnAngelbrokingselection = 8;
                        lnAngelerrorselection = 16;
                        break;
                    case "CDSL Confirmed":
                        lnAngelbrokingselection = 10;
                        break;
                    case "CDSL Error":
                        lnAngelbrokingselection = 11;
                        break;
                    case "ALL":
                        lnAngelbrokingselection = -1;
                        break;
                    default :
                        break;
                }
               
                DataTable lotable = new DataTable();
                string lcSlipcode = "";
                string lcBranchorsubcode = "";
               
                // A branch restriction applies only when gcBranchid starts with "*" and is not
                // exactly "***"; any other id adds no slip or branch condition. An empty
                // gcBranchid makes Substring throw, and the call ends in the catch.
                if (loldclasslibrary.gcBranchid.Substring(0, 1) == "*")
                {
                    if (loldclasslibrary.gcBranchid != "***")
                    {
                        // When gnSubho is 1, the code ORs together a prefix test for each
                        // sub-branch code. Otherwise it uses a single prefix test on gcBranchcode.
                        if (loldclasslibrary.gnSubho == 1)
                        {
                            int i = 0;
                            lcSlipcode = "";
                            // Opens the bracketed OR group with the first code, and the loop then
                            // starts again from index 0. Trace for {"AB","CD",""}: " and
                            // (genmst.Slipcode like 'AB%' or genmst.Slipcode like 'AB%' or
                            // genmst.Slipcode like 'CD%' ) ". An empty array makes the [0] access
                            // throw.
                            lcSlipcode = lcSlipcode + " and (genmst.Slipcode like '" + loldclasslibrary.gaSubbranchho[0] + "%' or";

                            for (i = 0; i <= loldclasslibrary.gaSubbranchho.Length - 1; i++)
                            {
                                lcSlipcode = lcSlipcode + " genmst.Slipcode like '" + loldclasslibrary.gaSubbranchho[i] + "%'";
                                // Looks one entry ahead. A blank next entry closes the group and
                                // stops the loop, so entries after the first blank are ignored.
                                // Reaching the last entry closes the group in the else branch.
                                if ((i + 1) <= loldclasslibrary.gaSubbranchho.Length - 1)
                                {
                                    if (loldclasslibrary.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcSlipcode = lcSlipcode + " or";
                                    }
                                    else
                                    {
                                        lcSlipcode = lcSlipcode + " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcSlipcode = lcSlipcode + " ) ";
                                }

                            }
                            // A second condition group is built only when at least one of these
                            // seven flags is 1.
                            if ((loldclasslibrary.gnFamilyfilter == 1) || (loldclasslibrary.gnSubFamilyfilter == 1) || (loldclasslibrary.gnDealerfilter == 1) || (loldclasslibrary.gnTeamleaderfilter == 1) || (loldclasslibrary.gnIntroducerfilter == 1) || (loldclasslibrary.gnRelationshipfilter == 1) || (loldclasslibrary.gnCurDealerfilter == 1))
                            {
                                i = 0;
                                lcBranchorsubcode = lcBranchorsubcode + " and ( ";
                                // Uses the same look-ahead scheme as the slip code loop, but
                                // without a separate opening entry, so each code yields exactly
                                // one prefix test.
                                for (i = 0; i <= loldclasslibrary.gaSubbranchcode.Length - 1; i++)
                                {
                                    // The column comes from the first flag set, in the order
                                    // Family, SubFamily, Dealer, CurDealer, Teamleader,
                                    // Introducer. gnRelationshipfilter on its own falls to the
                                    // final else and uses Relationshipmgr. One column serves every
                                    // code in the group.
                                    if (loldclasslibrary.gnFamilyfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Relationshipreference like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else if (loldclasslibrary.gnSubFamilyfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Subrelationshipref like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else if (loldclasslibrary.gnDealerfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Dealer like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else if (loldclasslibrary.gnCurDealerfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Cur_dealer like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else if (loldclasslibrary.gnTeamleaderfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Teamleader like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else if (loldclasslibrary.gnIntroducerfilter == 1)
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Introducer like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    else
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " Relationshipmgr like '" + loldclasslibrary.gaSubbranchcode[i] + "%'";
                                    }
                                    if ((i + 1) <= loldclasslibrary.gaSubbranchcode.Length - 1)
                                    {
                                        if (loldclasslibrary.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcBranchorsubcode = lcBranchorsubcode + " or";
                                        }
                                        else
                                        {
                                            lcBranchorsubcode = lcBranchorsubcode + " ) ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcBranchorsubcode = lcBranchorsubcode + " ) ";
                                    }

                                }
                            }
                        }
                        else
                        {
                            // Without sub-branches, the only restriction is a slip code prefix
                            // taken from gcBranchcode.
                            lcSlipcode = " and genmst.Slipcode like '" + loldclasslibrary.gcBranchcode + "%'";

                        }
                    }
                }
                string lcClientcode = "";
                // An empty filter adds nothing. Otherwise the value becomes a prefix match with
                // its quotes doubled so it stays inside its SQL literal. A null filter is not
                // equal to "", so it reaches Replace and throws into the catch.
                if (tcClientfilter != string.Empty)
                {
                    lcClientcode = lcClientcode + " and cltdpid.Cltdpno like '" + tcClientfilter.Replace("'", "''") + "%'";

                }
                string lcScripcode = "";
                // The scrip filter follows the same rules as the client filter, matched as a
                // prefix of isinmst.Isin_code.
                if (tcScripfilter != string.Empty)
                {
                    lcScripcode = lcScripcode + " and isinmst.Isin_code like '" + tcScripfilter.Replace("'", "''") + "%'";

                }
              
                string lcAngelstatus = "";
                // A value of -1 gives " 1=1", so the status slot still holds a condition. Status 8
                // tests both the status and error columns; every other value tests the status
                // column only, with nvl reading null as 0. Example: "Cancelled" gives "
                // nvl(docket_mst.Angelbrokingerrorselection,0) = 9 ".
                if (lnAngelbrokingselection != -1)
                {
                    if (lnAngelbrokingselection == 8)
                    {
                        lcAngelstatus = lcAngelstatus + " nvl(docket_mst.Angelbrokingerrorselection,0) = " + lnAngelbrokingselection + " and nvl(docket_mst.Angelerrorselection,0) = " + lnAngelerrorselection + " ";
                    }
                    else
                    {
                        lcAngelstatus = " nvl(docket_mst.Angelbrokingerrorselection,0) = " + lnAngelbrokingselection + " ";
                    }
                }
                else
                {
                    lcAngelstatus = " 1=1";
                }

                // The query text is assembled from numbered fragments fetched through Getstring,
                // in a fixed order. The filter strings built above are inserted between particular
                // fragments, so reordering or dropping a line changes the query.
                lcSqlstring = loldclasslibrary.Getstring(7729562);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7729647);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7729718);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331045);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7713605);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1330603);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1065185);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1330678);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(538474);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331197);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(4309848);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(366304);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(3777156);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(366446);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(2076640);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(366596);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(4288711);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(366760);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(366859);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(4288792);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331850);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1332188);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331941);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7729961);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730050);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331420);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331483);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739469);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331676);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331763);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730151);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730214);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1331349);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(4288658);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1332520);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730269);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1332091);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(452024);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730411);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730498);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730561);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730648);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730693);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730780);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730843);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730930);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7730975);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731119);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731180);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731267);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731310);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731399);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731442);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731531);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731576);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731663);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(452221);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731710);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731759);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739514);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7731814);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739603);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739829);
                // The firm number and the settlement filter are inserted between fixed fragments.
                // Only the settlement filter has its quotes doubled.
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(1360518) + loldclasslibrary.gcFirmnumber + loldclasslibrary.Getstring(8864) + tcDematsettlementfilter.Replace("'", "''");
                // Each of the scrip, client, slip and branch strings either is empty or starts
                // with " and", so empty ones add nothing to the text.
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(5262) + lcScripcode + loldclasslibrary.Getstring(5262) + lcClientcode + lcSlipcode + lcBranchorsubcode;
                // The start and end dates are written as text using the format string from
                // Getstring(1989), and each is followed by the Getstring(27717) fragment.
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732127) + tdStartdate.ToString(loldclasslibrary.Getstring(1989)) + loldclasslibrary.Getstring(27717);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732190) + tdEnddate.ToString(loldclasslibrary.Getstring(1989)) + loldclasslibrary.Getstring(27717);
                // These two fragments are added only when tnAngleselection is exactly 1; any other
                // value leaves them out.
                if (tnAngleselection == 1)
                {
                    lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732253);
                    lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739882);

                }
                // The trantype, depository and status strings go, in that order, between two
                // Getstring(5262) fragments.
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(5262) + lcTrantype + lcDepository + lcAngelstatus + loldclasslibrary.Getstring(5262);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7739939);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732430);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732515);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732592);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732677);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732746);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732821);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7732904);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7733007);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7733102);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7733183);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7733284);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7740004);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7740091);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(17796);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(2110623);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(619279);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7603594);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(7733391);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(559631);
                lcSqlstring = lcSqlstring + loldclasslibrary.Getstring(368711);

                // The adapter is stored on loldclasslibrary.moDataadapter, replacing any adapter
                // an earlier call left there. Fill adds rows to lotable, which was created empty
                // in this call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstring, loldclasslibrary.gcConn);
                int lni = loldclasslibrary.moDataadapter.Fill(lotable);

                // On success gcErrormessage carries a status text such as "Number of Rows Retrived
                // 12", so a non-empty message alone does not mean failure.
                loldclasslibrary.gcErrormessage = "Number of Rows Retrived " + System.Convert.ToString(lotable.Rows.Count);
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return lotable;
            }

            catch (Exception loe)
            {    
                // Tries to read a trailing number from the stack trace. When the trace ends in
                // "r:" plus digits matched past position 0, the number is read from the text
                // starting six characters after the first colon in the trace; otherwise it stays
                // 0. The message below labels this number Row Count.
                int lnLinenumber = 0;
                if ((Regex.IsMatch(loe.StackTrace, @"r:(\d+)$")))
                { if ((Regex.Match(loe.StackTrace, @"r:(\d+)$").Index) > 0) {lnLinenumber = System.Convert.ToInt32(loe.StackTrace.Substring(loe.StackTrace.IndexOf(":", 0)+6));}}
                loldclasslibrary.gcErrormessage = "Error : " + loe.Message + Environment.NewLine+ "Method : " + MethodBase.GetCurrentMethod().Name + ",Row Count :" + lnLinenumber ;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // Logs the method name, stack trace, message, firm number, the user id joined to
                // the login IP, and the SQL built so far. The SQL is empty if the failure came
                // before query assembly began.
                loldclasslibrary.WriteToErrorLog("ERROR occurred in " + MethodBase.GetCurrentMethod().Name , loe.StackTrace , loldclasslibrary.gcErrormessage , loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress , lcSqlstring);
                return null;
            }
        }
    }
}
