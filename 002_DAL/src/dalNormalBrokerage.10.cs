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
        /// <param name="loLdcommon">Ldcommon.ldclasslibrary </param>
        /// <param name="tcClientfilter">Client code which is to be filtered </param>
        /// <returns>datatable with details</returns>
        public DataTable MasterClientInterest(Ldcommon.ldclasslibrary loLdcommon, string tcClientfilter)
        {
            string lcSqlstring = string.Empty;

            try
            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = Resourcegeneral.GetString("DB_CONNECTION_INCOMPLETE");
                    return null;
                }

                if (Environment.Is64BitOperatingSystem==true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = Resourcegeneral.GetString("DB_CONNECTION_NOT_MATCH");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                string lcOwnedotclnt = "";
                string lcSubholist = "";
                if ((loLdcommon.gcBranchid.Substring(0, 1) == "1") && (loLdcommon.gcBranchid != "1999"))
                {
                    if (loLdcommon.gnSubho == 1)
                    {
                        var lnTmp = 0;
                        if ((loLdcommon.gaSubbranchho.Length <= 75) || (loLdcommon.gnIndividuallogin == 1))
                        {
                            lcOwnedotclnt = " ( ";
                            for (lnTmp = 0; lnTmp <= loLdcommon.gaSubbranchho.Length - 1; lnTmp++)
                            {
                                lcOwnedotclnt = lcOwnedotclnt + " ( mmt.salesperson= '" + loLdcommon.gaSubbranchho[lnTmp] + "' ) ";
                                if (lnTmp + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnTmp + 1].Trim() != string.Empty)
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


                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1) || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                lnTmp = 0;
                                lcSubholist = lcSubholist + " ( ";
                                for (lnTmp = 0; lnTmp <= loLdcommon.gaSubbranchcode.Length - 1; lnTmp++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcSubholist = lcSubholist + " req.cfamilycode='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcSubholist = lcSubholist + " req.csubbrokercode='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcSubholist = lcSubholist + " req.cdealer='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(req.ccurdealer,' ')='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                        lcSubholist = lcSubholist + " req.cdealer='" + loLdcommon.gaSubbranchcode[lnTmp] + "' or req.ccurdealer='" + loLdcommon.gaSubbranchcode[lnTmp] + "' ";
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(mmt.cteamleader,' ')='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcSubholist = lcSubholist + " nvl(req.cintroducer,' ')='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";
                                    else
                                        lcSubholist = lcSubholist + " nvl(mmt.crelationshipcode,' ')='" + loLdcommon.gaSubbranchcode[lnTmp] + "'  ";


                                    if (lnTmp + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnTmp + 1].Trim() != string.Empty)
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
                            lcOwnedotclnt = " exists ( select cclientcode from tblClientref_o WHERE mmt.cownrbokrs is not null ";
                            lcOwnedotclnt = lcOwnedotclnt + " and mmt.cownrbokrs='" + loLdcommon.gcFirmnumber + "' and tblClientref_o.owedtoclient='" + loLdcommon.gcUserid + "' and tblClientref_o.cclientcode=mmt.cclient ) ";
                            lcOwnedotclnt = lcOwnedotclnt + " ) ";
                        }
                    }
                    else
                    {
                        lcOwnedotclnt = " (mmt.salesperson= '" + loLdcommon.gcBranchcode + "' ) ";
                    }
                }


                lcSqlstring = string.Empty;
                lcSqlstring = " select mmt.cclient,nvl(mmt.cclipin,'.') as cpan,mmt.cbranch,mmt.cdealertype,mmt.cfamilycode,mmt.csubbrokertype,mmt.ccpcode,mmt.cintroducer,";
                lcSqlstring = lcSqlstring + " mmt.cbankcode,(case when mmt.choldertype='R' then (case when fcy.iholder>1 then ";
                lcSqlstring = lcSqlstring + " mmt.cclientname || '/'||(select mmt.cclientname from Ldclient mmt where fcy.cjoint1=mmt.cclient and rownum = 1)";
                lcSqlstring = lcSqlstring + " else mmt.cclientname end) else mmt.cOnfirmname end) as cclientname,";
                lcSqlstring = lcSqlstring + " nvl(mmt.ccliadd3,mmt.ccliadd2) as ccity,nvl(mmt.ccliadd4,mmt.ccliadd3) as cstate,mmt.ccliphone,mmt.clallcommopt,";
                lcSqlstring = lcSqlstring + " mmt.ccliemail,cla.cCategory,mmt.cintgavail as cintgavail,mmt.cintgavailhis,mmt.cintgavailcash,mmt.cintgavailder,mmt.cintgavailmcd,mmt.cintgavailclient,mmt.ccommavail as ccommavail, ";
                lcSqlstring = lcSqlstring + " mmt.ccommavailhis,mmt.ccommavailcash,mmt.ccommavailder,mmt.ccommavailmcd,mmt.ccommavailclient,";
                lcSqlstring = lcSqlstring + " mmt.ccommavail as done_ccommavail,mmt.ccommavailhis as done_ccommavailhis,mmt.ccommavailcash as done_ccommavailcash,mmt.ccommavailder as done_ccommavailder,mmt.ccommavailmcd as done_ccommavailmcd,mmt.ccommavailclient as done_ccommavailclientg_ccommavailclient, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail as done_cintgavail,mmt.cintgavailhis as done_cintgavailhis,mmt.cintgavailcash as done_cintgavailcash,mmt.cintgavailder as done_cintgavailder,mmt.cintgavailmcd as done_cintgavailmcd,mmt.cintgavailclient as done_cintgavailclient, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail6 as cintgavail6,mmt.cintgavailhis6,mmt.cintgavailcash6,mmt.cintgavailder6,mmt.cintgavailmcd6,mmt.cintgavailclient6,mmt.ccommavail6 as ccommavail6, ";
                lcSqlstring = lcSqlstring + " mmt.ccommavailhis6,mmt.ccommavailcash6,mmt.ccommavailder6,mmt.ccommavailmcd6,mmt.ccommavailclient6,";
                lcSqlstring = lcSqlstring + " mmt.ccommavail6 as done_ccommavail6,mmt.ccommavailhis6 as done_ccommavailhis6,mmt.ccommavailcash6 as done_ccommavailcash6,mmt.ccommavailder6 as done_ccommavailder6,mmt.ccommavailmcd6 as done_ccommavailmcd6,mmt.ccommavailclient6 as done_ccommavailclientg_ccommavailclient6, ";
                lcSqlstring = lcSqlstring + " mmt.cintgavail6 as done_cintgavail6,mmt.cintgavailhis6 as done_cintgavailhis6,mmt.cintgavailcash6 as done_cintgavailcash6,mmt.cintgavailder6 as done_cintgavailder6,mmt.cintgavailmcd6 as done_cintgavailmcd6,mmt.cintgavailclient6 as done_cintgavailclient6 ";
                if (loLdcommon.gnAccessControl == 1)
                {
                    lcSqlstring = lcSqlstring + " , (select max(cchangeby) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControllby";
                    lcSqlstring = lcSqlstring + " , (select max(cremarks) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControllremarks";
                    lcSqlstring = lcSqlstring + " , (select max(dchangedate) from tblclientarham where cclient=mmt.cclient and rownum<=1 ) as AccessControlldate";
                    lcSqlstring = lcSqlstring + " , (select count(*) from tblclientarham where cclient=mmt.cclient and cchangeby='" + loLdcommon.gcUserid + "' ) as AccessControlluser";
                }
                lcSqlstring = lcSqlstring + " from Ldclient mmt,ldcommon07 cla,ldclient07 fcy where mmt.cclient=cla.ccode(+) and mmt.cclient=fcy.cclient(+) and mmt.cfirmnumber='" + loLdcommon.gcFirmnumber + "' " + lcOwnedotclnt;
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    lcSqlstring = lcSqlstring + " and # Filtercode in(:Clientfilter) or # Filter1code in(:Clientfilter) ";
                }
                lcSqlstring = lcSqlstring + "  order by cclient ";
                lcSqlstring = lcSqlstring + " ) gro ";
                var loCommand = new OracleCommand(lcSqlstring, loLdcommon.gcConn);
                loCommand.BindByName = true;
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    loCommand.Parameters.Add("Clientfilter", OracleDbType.Varchar2).Value = tcClientfilter;
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                var dt = new DataTable();

                var tmpInt = loLdcommon.moDataadapter.Fill(dt);

                if (dt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = Resourcegeneral.GetString("INFO_CLIENT_NODATA");
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    dt.Dispose();
                    dt = null;
                    return null;
                }
                dt.TableName = "ClientCodeValue";
                loLdcommon.gcErrormessage = Resourcegeneral.GetString("INFO_RECORDS_GETDATA") + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception ex)
            {


                string tmp = string.Empty;
               
                if (Regex.IsMatch(ex.StackTrace, @"at\s"))
                {
                    if (Regex.Match(ex.StackTrace, @"at\s").Index > 0)
                    {
                        tmp = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"at ", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error Encountered in function MasterClientInterest " + ex.Message + Environment.NewLine + "Please refer  ldCentral table for " + System.Reflection.MethodBase.GetCurrentMethod().Name + " with Error at" + tmp;

                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name,ex.StackTrace, loLdcommon.gcErrormessage, "", "24/02/2024 11:56:42 AM", lcSqlstring);


                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }
                
                return null;
            }
            finally
            {
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn?.Dispose();
                loLdcommon.gcConn = null;
            }
        }
    }
}
