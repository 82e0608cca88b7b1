/*
 * Fetches the master client interest list for one firm from Oracle as a DataTable. It works
 * through the caller's ldclasslibrary object, which supplies the open connection, the branch and
 * filter settings that limit which clients are returned, and the field where status or error text
 * is left. The method first checks the connection and process bitness, then builds an ownership
 * condition from the branch settings, assembles the select text, binds the optional client filter
 * and fills the table. Every exit path ends in the finally block, which disposes the adapter and
 * connection and clears both fields, so each call needs a freshly opened connection on objDBConn.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Normal brokerage Class
    /// </summary>
    public partial class dalNormalBrokerage : DalDispose
    {

        /// <summary>
        /// To view Master client interest
        /// </summary>
        /// <param name="objDBConn">Ldcommon.ldclasslibrary </param>
        /// <param name="tcClientfilter">Client code which is to be filtered </param>
        /// <returns>datatable with details</returns>
        public DataTable MasterClientInterest(Ldcommon.ldclasslibrary objDBConn, string tcClientfilter)
        {
            // Declared outside the try block so the catch block can pass the SQL text built so far
            // to the error log; it is still empty when the failure comes before the select is
            // assembled.
            string lcSqlstring = string.Empty;

            try
            {

                // Precondition: the connection must already be open, because this method never
                // opens it. A closed connection gives null with the message set, and the finally
                // block still disposes the connection object.
                if (objDBConn.gcConn.State != ConnectionState.Open)
                {
                    objDBConn.gcErrormessage = Resourcegeneral.GetString("DB_CONNECTION_INCOMPLETE");
                    return null;
                }

                // A 32-bit process on a 64-bit operating system is rejected with its own message;
                // the connection is closed here and then disposed in finally.
                if (Environment.Is64BitOperatingSystem==true && Environment.Is64BitProcess == false)
                {
                    objDBConn.gcErrormessage = Resourcegeneral.GetString("DB_CONNECTION_NOT_MATCH");
                    if (objDBConn.gcConn.State == ConnectionState.Open)
                    {
                        objDBConn.gcConn.Close();
                    }
                    return null;
                }


                // lcOwnedotclnt is appended right after the firm filter in the WHERE text. It
                // stays empty, adding no restriction, unless the branch id starts with "1" and is
                // not "1999".
                string lcOwnedotclnt = "";
                string lcSubholist = "";
                // Substring(0, 1) needs a branch id of at least one character; an empty id throws
                // ArgumentOutOfRangeException, which ends in the catch block and a null result.
                if ((objDBConn.gcBranchid.Substring(0, 1) == "1") && (objDBConn.gcBranchid != "1999"))
                {
                    // Sub head-office users get one salesperson comparison per gaSubbranchho code
                    // when there are at most 75 codes or gnIndividuallogin is 1, and otherwise the
                    // EXISTS lookup in the else branch.
                    if (objDBConn.gnSubho == 1)
                    {
                        var lnTmp = 0;
                        if ((objDBConn.gaSubbranchho.Length <= 75) || (objDBConn.gnIndividuallogin == 1))
                        {
                            lcOwnedotclnt = " ( ";
                            for (lnTmp = 0; lnTmp <= objDBConn.gaSubbranchho.Length - 1; lnTmp++)
                            {
                                lcOwnedotclnt = lcOwnedotclnt + " ( mmt.salesperson= '" + objDBConn.gaSubbranchho[lnTmp] + "' ) ";
                                // A blank entry after the current one closes the group with ")"
                                // and stops the loop. With codes {"A", "", "X"}, only "A" is
                                // compared and "X" is never reached.
                                if (lnTmp + 1 <= objDBConn.gaSubbranchho.Length - 1)
                                {
                                    if (objDBConn.gaSubbranchho[lnTmp + 1].Trim() != string.Empty)
                                    {
                                        lcOwnedotclnt = lcOwnedotclnt + ",'";
                                    }
                                    else
                                    {
                                        lcOwnedotclnt = lcOwnedotclnt + ")";
                                        break;
                                    }
                                }
                            }


                            // When any hierarchy flag is set, lcSubholist gets one condition per
                            // gaSubbranchcode entry. The column comes from the first set flag in
                            // the order family, sub-family, dealer, current dealer, cross dealer,
                            // team leader, introducer; the relationship code is used when none of
                            // these is set.
                            if ((objDBConn.gnFamilyfilter == 1) || (objDBConn.gnSubFamilyfilter == 1) || (objDBConn.gnDealerfilter == 1) || (objDBConn.gnTeamleaderfilter == 1) || (objDBConn.gnIntroducerfilter == 1) || (objDBConn.gnRelationshipfilter == 1) || (objDBConn.gnCurDealerfilter == 1) || objDBConn.gnCrossdealerfilter == 1)
                            {
                                lnTmp = 0;
                                lcSubholist = lcSubholist + " ( ";
                                for (lnTmp = 0; lnTmp <= objDBConn.gaSubbranchcode.Length - 1; lnTmp++)
                                {
                                    // The nvl(...,' ') forms turn a null column into one space
                                    // before comparing, and the cross-dealer case matches either
                                    // req.cdealer or req.ccurdealer.
                                    if (objDBConn.gnFamilyfilter == 1)
                                        lcSubholist = lcSubholist + " req.cfamilycode='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (objDBConn.gnSubFamilyfilter == 1)
                                        lcSubholist = lcSubholist + " req.csubbrokercode='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (objDBConn.gnDealerfilter == 1)
                                        lcSubholist = lcSubholist + " req.cdealer='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (objDBConn.gnCurDealerfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(req.ccurdealer,' ')='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (objDBConn.gnCrossdealerfilter == 1)
                                        lcSubholist = lcSubholist + " req.cdealer='" + objDBConn.gaSubbranchcode[lnTmp] + "' or req.ccurdealer='" + objDBConn.gaSubbranchcode[lnTmp] + "' ";
                                    else if (objDBConn.gnTeamleaderfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(mmt.cteamleader,' ')='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (objDBConn.gnIntroducerfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(req.cintroducer,' ')='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";
                                    else
                                        lcSubholist = lcSubholist + " nvl(mmt.crelationshipcode,' ')='" + objDBConn.gaSubbranchcode[lnTmp] + "'  ";


                                    if (lnTmp + 1 <= objDBConn.gaSubbranchcode.Length - 1)
                                    {
                                        if (objDBConn.gaSubbranchcode[lnTmp + 1].Trim() != string.Empty)
                                        {
                                            lcSubholist = lcSubholist + ",'";
                                        }
                                        else
                                        {
                                            lcSubholist = lcSubholist + ")";
                                            break;
                                        }
                                    }
                                }


                            }
                        }
                        else
                        {
                            // Keeps a client only when tblClientref_o has a row for it owed to the
                            // current user id and the client's cownrbokrs is non-null and equals
                            // the firm number.
                            lcOwnedotclnt = " exists ( select cclientcode from tblClientref_o WHERE mmt.cownrbokrs is not null ";
                            lcOwnedotclnt = lcOwnedotclnt + " and mmt.cownrbokrs='" + objDBConn.gcFirmnumber + "' and tblClientref_o.owedtoclient='" + objDBConn.gcUserid + "' and tblClientref_o.cclientcode=mmt.cclient ) ";
                            lcOwnedotclnt = lcOwnedotclnt + " ) ";
                        }
                    }
                    else
                    {
                        // Users who are not sub head-office users see only clients whose
                        // salesperson equals their own branch code.
                        lcOwnedotclnt = " (mmt.salesperson= '" + objDBConn.gcBranchcode + "' ) ";
                    }
                }


                lcSqlstring = string.Empty;
                lcSqlstring = " select mmt.cclient,nvl(mmt.cclipin,'.') as cpan,mmt.cbranch,mmt.cdealertype,mmt.cfamilycode,mmt.csubbrokertype,mmt.ccpcode,mmt.cintroducer,";
                // For holder type 'R' with fcy.iholder above 1, the name becomes "first/joint",
                // with the joint name taken from the first Ldclient row for fcy.cjoint1. A single
                // holder keeps cclientname, and other holder types use cOnfirmname.
                lcSqlstring = lcSqlstring + " mmt.cbankcode,(case when mmt.choldertype='R' then (case when fcy.iholder>1 then ";
                lcSqlstring = lcSqlstring + " mmt.cclientname || '/'||(select mmt.cclientname from Ldclient mmt where fcy.cjoint1=mmt.cclient and rownum = 1)";
                lcSqlstring = lcSqlstring + " else mmt.cclientname end) else mmt.cOnfirmname end) as cclientname,";
                lcSqlstring = lcSqlstring + " nvl(mmt.ccliadd3,mmt.ccliadd2) as ccity,nvl(mmt.ccliadd4,mmt.ccliadd3) as cstate,mmt.ccliphone,mmt.clallcommopt,";
                lcSqlstring = lcSqlstring + " mmt.ccliemail,cla.cCategory,mmt.cintgavail as cintgavail,mmt.cintgavailhis,mmt.cintgavailcash,mmt.cintgavailder,mmt.cintgavailmcd,mmt.cintgavailclient,mmt.ccommavail as ccommavail, ";
                lcSqlstring = lcSqlstring + " mmt.ccommavailhis,mmt.ccommavailcash,mmt.ccommavailder,mmt.ccommavailmcd,mmt.ccommavailclient,";
                // Each commission and interest availability column is selected again under a done_
                // alias, so every row carries two equal copies; the 6-suffixed set repeats this.
                lcSqlstring = lcSqlstring + " mmt.ccommavail as done_ccommavail,mmt.ccommavailhis as done_ccommavailhis,mmt.ccommavailcash as done_ccommavailcash,mmt.ccommavailder as done_ccommavailder,mmt.ccommavailmcd as done_ccommavailmcd,mmt.ccommavailclient as done_ccommavailclientg_ccommavailclient, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail as done_cintgavail,mmt.cintgavailhis as done_cintgavailhis,mmt.cintgavailcash as done_cintgavailcash,mmt.cintgavailder as done_cintgavailder,mmt.cintgavailmcd as done_cintgavailmcd,mmt.cintgavailclient as done_cintgavailclient, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail6 as cintgavail6,mmt.cintgavailhis6,mmt.cintgavailcash6,mmt.cintgavailder6,mmt.cintgavailmcd6,mmt.cintgavailclient6,mmt.ccommavail6 as ccommavail6, ";
                lcSqlstring = lcSqlstring + " mmt.ccommavailhis6,mmt.ccommavailcash6,mmt.ccommavailder6,mmt.ccommavailmcd6,mmt.ccommavailclient6,";
                lcSqlstring = lcSqlstring + " mmt.ccommavail6 as done_ccommavail6,mmt.ccommavailhis6 as done_ccommavailhis6,mmt.ccommavailcash6 as done_ccommavailcash6,mmt.ccommavailder6 as done_ccommavailder6,mmt.ccommavailmcd6 as done_ccommavailmcd6,mmt.ccommavailclient6 as done_ccommavailclientg_ccommavailclient6, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail6 as done_cintgavail6,mmt.cintgavailhis6 as done_cintgavailhis6,mmt.cintgavailcash6 as done_cintgavailcash6,mmt.cintgavailder6 as done_cintgavailder6,mmt.cintgavailmcd6 as done_cintgavailmcd6,mmt.cintgavailclient6 as done_cintgavailclient6 ";
                // With gnAccessControl at 1, four subqueries on tblclientarham add the change-by,
                // remarks and change date, each from at most one row per client because rownum<=1
                // applies before max. A fourth adds the count of changes made by the current user
                // id.
                if (objDBConn.gnAccessControl == 1)
                {
                    lcSqlstring = lcSqlstring + " , (select max(cchangeby) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControllby";
                    lcSqlstring = lcSqlstring + " , (select max(cremarks) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControllremarks";
                    lcSqlstring = lcSqlstring + " , (select max(dchangedate) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControlldate";
                    lcSqlstring = lcSqlstring + " , (select count(*) from tblclientarham where cclient=mmt.cclient and cchangeby='" + objDBConn.gcUserid + "' ) as AccessControlluser";
                }
                // The (+) markers make ldcommon07 and ldclient07 outer joins, so clients without a
                // category or joint-holder row still appear, with nulls in those columns.
                lcSqlstring = lcSqlstring + " from Ldclient mmt,ldcommon07 cla,ldclient07 fcy where mmt.cclient=cla.ccode(+) and mmt.cclient=fcy.cclient(+) and mmt.cfirmnumber='" + objDBConn.gcFirmnumber + "' " + lcOwnedotclnt;
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    lcSqlstring = lcSqlstring + " and # Filtercode in(:Clientfilter) or # Filter1code in(:Clientfilter) ";
                }
                lcSqlstring = lcSqlstring + "  order by cclient ";
                lcSqlstring = lcSqlstring + " ) gro ";
                var loCommand = new OracleCommand(lcSqlstring, objDBConn.gcConn);
                // With BindByName set, the :Clientfilter name used twice in the text is bound to
                // the single parameter added below; null or "" adds neither the clause nor the
                // parameter.
                loCommand.BindByName = true;
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    loCommand.Parameters.Add("Clientfilter", OracleDbType.Varchar2).Value = tcClientfilter;
                }
                objDBConn.moDataadapter = new OracleDataAdapter(loCommand);
                var dt = new DataTable();

                var tmpInt = objDBConn.moDataadapter.Fill(dt);

                // No rows gives null rather than an empty table, with INFO_CLIENT_NODATA in
                // gcErrormessage, so callers read gcErrormessage to tell no data from a failure.
                if (dt.Rows.Count == 0)
                {
                    objDBConn.gcErrormessage = Resourcegeneral.GetString("INFO_CLIENT_NODATA");
                    if (objDBConn.gcConn.State == ConnectionState.Open)
                    {
                        objDBConn.gcConn.Close();
                    }
                    dt.Dispose();
                    dt = null;
                    return null;
                }
                dt.TableName = "ClientCodeValue";
                objDBConn.gcErrormessage = Resourcegeneral.GetString("INFO_RECORDS_GETDATA") + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception ex)
            {


                string tmp = string.Empty;
               
                // The location text starts 6 characters after the first "at " in the trace. It
                // stays empty when the trace has no "at" followed by whitespace, or when that
                // match is at position 0.
                if (Regex.IsMatch(ex.StackTrace, @"at\s"))
                {
                    if (Regex.Match(ex.StackTrace, @"at\s").Index > 0)
                    {
                        tmp = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"at ", 0) + 6));
                    }
                }

                // The same message goes to gcErrormessage and to the error log, together with the
                // stack trace and the SQL built so far.
                objDBConn.gcErrormessage = "Error Encountered in function MasterClientInterest " + ex.Message + Environment.NewLine + "Please refer  ldCentral table for " + System.Reflection.MethodBase.GetCurrentMethod().Name + " with Error at" + tmp;

                objDBConn.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name,ex.StackTrace, objDBConn.gcErrormessage, "", "24/02/2024 11:56:42 AM", lcSqlstring);


                if (objDBConn.gcConn.State == ConnectionState.Open)
                { objDBConn.gcConn.Close(); }
                
                return null;
            }
            finally
            {
                // Runs on every exit, including the successful return, so objDBConn holds no
                // connection afterwards; the returned table is already filled and does not depend
                // on it.
                objDBConn.moDataadapter?.Dispose();
                objDBConn.moDataadapter = null;
                objDBConn.gcConn?.Dispose();
                objDBConn.gcConn = null;
            }
        }
    }
}
