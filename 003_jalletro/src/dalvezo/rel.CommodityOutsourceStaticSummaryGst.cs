/*
 * Builds and runs one Oracle query that returns transaction calculation rows joined with member,
 * network, country, state, bank and calmm details. The rows are limited to the caller's branch,
 * sub-branch and staff filters, and the result comes back as a DataTable named
 * "rel_outsource_add". The method first checks the process bitness and that the shared connection
 * on loLdcommon is open. It then builds two optional SQL fragments with numbered bind parameters,
 * appends them to the main SELECT, binds every parameter by name and fills the table through the
 * adapter kept on loLdcommon. Status or error text is reported through loLdcommon.gcErrormessage,
 * and the connection is closed before returning wherever it is open, so the caller must open it
 * before every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Data.Odbc;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
namespace dalvezo
{
    public partial class rel
    {
        
        /// <summary>
        /// Returns null on failure, with the reason in gcErrormessage, and the filled rows on
        /// success. The transaction date is written into the SQL text in dd-MMM-yyyy form, both for
        /// the scheme-period test and for the trxsc subquery.
        /// </summary>
        public DataTable Commodity_Outsourcestaticsummary_newformat_gst(DateTime tdTransactiondate, System.DateTime tdTranlessdate, Ldcommon.ldclasslibrary loLdcommon, int tnDatasessionid, Ldcommon.ldclasslibrary loAldeRia)
        {
            // Declared outside the try block so the catch block can pass whatever SQL text was
            // built so far to the error log.
            string lcSql = string.Empty;

            try
            {
                // A 32-bit process on a 64-bit OS is rejected with code 205, and the connection is
                // closed before any SQL is built.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = 205.ToString();
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                }
                // Without an open connection the method sets code 1 and returns before building
                // any SQL, so there is nothing to close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = 1.ToString();
                    return null;
                }



                //###########################################################################
                //           Set branch criteria
                //###########################################################################
                string lcStaffCriteria = string.Empty;
                // lcSubBranches holds an extra inner join on calmm aliased calmmb, and
                // lcStaffCriteria holds an "AND (...)" group. Both stay empty unless the branch
                // rules below fill them.
                string lcSubBranches = string.Empty;
                // Collects the bind values for both fragments; the firmnumber parameter is added
                // last, once the SQL is complete.
                List<OracleParameter> loParameters = new List<OracleParameter>();

                // Filtering applies only when the branch id starts with "B" and is not "B000000".
                // Any other id leaves both fragments empty, so the query covers the whole firm.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "B")
                {
                    if (loLdcommon.gcBranchid != "B000000")
                    {
                        // When gnSubho is 1, the calmmb join matches any entry of gaSubbranchho;
                        // otherwise it matches the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int i = 0;

                            lcSubBranches = " inner join calmm calmmb on calmmb.firmnumber=:firmnumber" +
                                            " and calmmb.cal_code=trxcalcul.cal_code and (";

                            // Each entry adds one LIKE with its own bind name (subbranchho0,
                            // subbranchho1, …), and its value is wrapped in % for a substring
                            // match. The parenthesis is closed at the last entry, or as soon as
                            // the next entry is blank, which also stops the loop. Example:
                            // {"X","Y",""} gives "like :subbranchho0 OR … like :subbranchho1 ) "
                            // with binds %X% and %Y%.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcSubBranches = lcSubBranches + "calmmb.sub_branchho like :subbranchho" + i;
                                loParameters.Add(new OracleParameter("subbranchho" + i, "%" + loLdcommon.gaSubbranchho[i] + "%"));
                                if ((i + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcSubBranches += " OR ";
                                    }
                                    else
                                    {
                                        lcSubBranches += " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcSubBranches += " ) ";
                                }
                            }


                            // The staff group is built only when at least one filter flag is 1.
                            // Each code in gaSubbranchcode then becomes one OR-ed LIKE on a single
                            // cmm1 column.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                i = 0;
                                lcStaffCriteria += "  AND (";

                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    // The first set flag in this chain decides the column for
                                    // every entry. The order is family, subfamily, dealer, current
                                    // dealer, cross dealer, team leader, introducer. The final
                                    // brokcode branch is reached only through the relationship
                                    // flag, because the outer test guarantees that some flag is
                                    // set.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.familycode  like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.subfamilycode like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.sbcode like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.cursbcode like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        // Cross-dealer uses the same bind name twice, so both
                                        // sbcode and cursbcode must contain the same code. With
                                        // BindByName, one parameter serves both placeholders.
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.sbcode like :subbranchcode" + i + " and cmm1.cursbcode like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.tlcode  like :subbranchcode" + i;
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.introducercode  like :subbranchcode" + i;
                                    }
                                    else
                                    {
                                        lcStaffCriteria = lcStaffCriteria + "cmm1.brokcode like :subbranchcode" + i;
                                    }
                                    // Same substring matching as the sub-branch list: the code is
                                    // wrapped in %.
                                    loParameters.Add(new OracleParameter("subbranchcode" + i, "%" + loLdcommon.gaSubbranchcode[i] + "%"));
                                    // Same termination rule as the sub-branch loop: a blank next
                                    // entry closes the group and ends the loop, so trailing blanks
                                    // add nothing.
                                    if ((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcStaffCriteria += " OR ";
                                        }
                                        else
                                        {
                                            lcStaffCriteria += " ) ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcStaffCriteria += " ) ";
                                    }
                                }
                            }


                        }
                        else
                        {
                            // A single branch is matched as a substring of calmmb.sub_branchho
                            // through one :branchcode bind.
                            lcSubBranches = " inner join calmm calmmb on calmmb.firmnumber=:firmnumber" +
                                              " and calmmb.cal_code=trxcalcul.cal_code and(calmmb.sub_branchho like :branchcode) ";
                            loParameters.Add(new OracleParameter("branchcode", "%" + loLdcommon.gcBranchcode + "%"));
                        }
                    }
                }

                //############################################################################


                DataTable loTable4 = new DataTable();
                // Selects all trxcalcul columns. The cmm1 columns are renamed with a cmm1 prefix
                // so they do not clash with trxcalcul.*, and related members' names and GST
                // numbers come from cmm2–cmm5, cmm7 and cmm8.
                lcSql += "select trxcalcul.*,cntrymm.cntry_name,statemm.state_name,calmm.regcntyr,calmm.regstdtr, calmm.segmentcode,";
                lcSql += "cmm1.bpcode as cmm1bpcode,cmm1.subbrokcodereg as cmm1subbrokcodereg,";
                lcSql += "cmm1.mappingkey as cmm1mappingkey, cmm1.subbrokcode as  cmm1subbrokcode, cmm1.firstname as cmm1firstname, cmm1.lastname as cmm1lastname, ";
                lcSql += "cmm1.telno as cmm1telno, cmm1.mobileno as cmm1mobileno, cmm1.status as cmm1status, cmm1.brokcode as cmm1brokcode, cmm1.sbcode as cmm1sbcode,";
                lcSql += "cmm1.branchcode as cmm1branchcode,cmm1.pincode  as cmm1pincode,cmm1.address1 as cmm1address1,cmm1.cnt_rycode as cmm1cnt_rycode,";
                lcSql += "cmm1.state_code as cmm1state_code,cmm1.tlcode as cmm1tlcode,cmm1.familycode as cmm1familycode,cmm1.subfamilycode as cmm1subfamilycode,";
                lcSql += "cmm1.introducercode as cmm1introducercode,cmm1.dbrok_stax_no as cmm1dbrok_stax_no,cmm1.dbrok_panno as cmm1dbrok_panno,";
                lcSql += "cmm1.dbrok_pf_no as cmm1dbrok_pf_no,cmm1.dbrok_add1,cmm1.dbrok_add2,cmm1.dbrok_add3,cmm1.dbrok_add4,cmm1.maincl_code as cmm1maincl_code,";
                lcSql += "cmm2.firstname as cmm2firstname, cmm2.lastname as cmm2lastname,cmm2.gst_no as cmm2gst_no,cmm7.maincl_name as tl_name,cmm8.maincl_name as dealer_name, ";
                lcSql += "cmm3.firstname as cmm3firstname, cmm3.lastname as cmm3lastname,cmm3.gst_no as cmm3gst_no, ";
                lcSql += "cmm4.firstname as cmm4firstname, cmm4.lastname as cmm4lastname,cmm4.gst_no as cmm4gst_no, ";
                lcSql += "cmm5.firstname as cmm5firstname, cmm5.lastname as cmm5lastname,cmm5.gst_no as cmm5gst_no, ";
                lcSql += "bnkmm.bank_name BANK_NAME ,a_networks.firmnumber, a_networks.running_no, ";
                // nvl makes autoid2 0 and the contact fields a single space instead of null, so
                // consumers get values even when the network row lacks them.
                lcSql += "nvl(a_networks.autoid,0)autoid2,";
                lcSql += "a_networks.licno, a_networks.location, a_networks.legalname, ";
                lcSql += "a_networks.acname, a_networks.add1, a_networks.add2, a_networks.add3, ";
                lcSql += "a_networks.add4, a_networks.city, a_networks.state, a_networks.country, a_networks.pincode, ";
                lcSql += "nvl(a_networks.phone,' ')phone, nvl(a_networks.mobile,' ') mobile, nvl(a_networks.fax,' ') fax, nvl(a_networks.email,' ')email, ";
                lcSql += "a_networks.status, a_networks.gst_no,";                
                // state_code and country_code fall back to fixed codes when the network row has
                // none.
                lcSql += "nvl(a_networks.state_code,16) state_code,nvl(a_networks.country_code,88) country_code ";

                // cmm1 and a_networks form a parenthesised join group with the left joins below.
                // The ON clause that ties this group to trxcalcul starts after the closing
                // parenthesis.
                lcSql += "from trxcalcul inner join( cmm_mast cmm1 inner join a_networks ";
                lcSql = lcSql + "on cmm1.firmnumber=:firmnumber ";
                lcSql = lcSql + "and '1'=(case when cmm1.dbrok_stax_dt is null then '1' when  cmm1.dbrok_stax_dt is not null then '1' else '2' end) ";
                lcSql = lcSql + "and a_networks.firmnumber=:firmnumber ";
                // Each left join looks up a related member by a code held on cmm1: cmm8 by
                // subfamilycode (dealer_name), cmm7 by tlcode (tl_name), cmm2 by introducer, cmm3
                // by sbcode, cmm4 by cursbcode and cmm5 by brokcode. A missing match leaves nulls
                // instead of dropping the row.
                lcSql = lcSql + "left outer join cmm_mast cmm8 on cmm8.firmnumber=:firmnumber and cmm8.maincl_code=cmm1.subfamilycode ";
                lcSql = lcSql + "left outer join cmm_mast cmm7 on cmm7.firmnumber=:firmnumber and cmm7.maincl_code=cmm1.tlcode ";
                lcSql = lcSql + "left outer join cmm_mast cmm2 on cmm2.firmnumber=:firmnumber and cmm2.maincl_code=cmm1.introducercode ";
                lcSql = lcSql + "left outer join cmm_mast cmm3 on cmm3.firmnumber=:firmnumber and cmm3.maincl_code=cmm1.sbcode ";
                lcSql = lcSql + "left outer join cmm_mast cmm4 on cmm4.firmnumber=:firmnumber and cmm4.maincl_code=cmm1.cursbcode ";

                lcSql = lcSql + "left outer join cmm_mast cmm5 on cmm5.firmnumber=:firmnumber and cmm5.maincl_code=cmm1.brokcode ";
                lcSql = lcSql + ") ";

                // A transaction joins the group when its membercode equals cmm1.branchcode and its
                // gst_state_code matches the network's state_code. A row therefore needs a network
                // entry for the same state.
                lcSql = lcSql + "on trxcalcul.firmnumber=:firmnumber ";
                lcSql = lcSql + "AND trxcalcul.membercode=cmm1.branchcode ";
                lcSql = lcSql + "and trxcalcul.firmnumber=a_networks.firmnumber ";
                lcSql = lcSql + "and trxcalcul.gst_state_code=a_networks.state_code ";
                lcSql = lcSql + "and (trxcalcul.membertype<>'A' and trxcalcul.membertype<>'B') ";
                // The transaction date must lie between the earliest from_date and the latest
                // to_date of trxscheme rows for the row's paycode. If the paycode has no scheme
                // rows, nvl puts the date itself on both ends, so date D is between D and D and
                // the row passes.
                lcSql += "and('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' between";
                lcSql += "	   	  nvl((select min(from_date) from trxscheme ";
                lcSql += "	   		   where firmnumber=:firmnumber ";
                lcSql += "             and paycode=trxcalcul.paycode),'" + tdTransactiondate.ToString("dd-MMM-yyyy") + "') and";
                lcSql += "	   	      nvl((select max(to_date) from trxscheme ";
                lcSql += "	   		   where firmnumber=:firmnumber ";
                lcSql += "             and paycode=trxcalcul.paycode),'" + tdTransactiondate.ToString("dd-MMM-yyyy") + "')) ";
                lcSql += "and(trxcalcul.membertype not in ('E','O','L','K','C','V','I','W','V','D' , 'P','Z','S','A','B')) ";
                // Country, state and bank names are optional lookups keyed on cmm1 codes. The bank
                // name needs a full match on country, state, city, bank and branch codes.
                lcSql += "left outer join cntrymm on trxcalcul.firmnumber=cntrymm.firmnumber ";
                lcSql += "and cmm1.cnt_rycode=cntrymm.cnt_rycode ";
                lcSql += "left outer join statemm on trxcalcul.firmnumber=statemm.firmnumber ";
                lcSql += "and cmm1.state_code=statemm.state_code ";
                lcSql += "left outer join bnkmm on cmm1.firmnumber=bnkmm.firmnumber ";
                lcSql += "and cmm1.cnt_rycode=bnkmm.cnt_rycode and cmm1.state_code=bnkmm.state_code and cmm1.city_code=bnkmm.citm_code ";
                lcSql += "and cmm1.dbrok_bank=bnkmm.bank_code and cmm1.dbrok_branch=bnkmm.bran_code ";
                // The calmm join supplies regcntyr, regstdtr and segmentcode. The sub-branch join
                // and the staff group are appended here, where trxcalcul and cmm1 are already in
                // scope; the staff group begins with AND, so it extends this join's ON clause.
                lcSql += "inner join (select * from calmm)calmm on trxcalcul.firmnumber=:firmnumber ";
                lcSql += "and calmm.firmnumber=:firmnumber and calmm.cal_code=trxcalcul.cal_code " + lcSubBranches + lcStaffCriteria + " ";

                // trxsc keeps distinct scheme periods with either outsource feature value whose
                // period holds the transaction date (from_date up to, but not including, to_date).
                // A row is kept only if its tran_date falls inside such a period.
                lcSql += " inner join (select distinct firmnumber,ORGANISATION_ID,from_date,to_date from trxscheme where firmnumber=:firmnumber  and (sbmasterfeature='Outsource2017' or sbmasterfeature='Outsource2014')  ";
                lcSql += " and TRxscheme.from_date<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' and TRxscheme.to_date> '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ) trxsc   on TRxval.firmnumber=trxsc.firmnumber AND trxval.ORGANISATION_ID=trxsc.ORGANISATION_ID and TRXCALCUL.tran_date between trxsc.from_date and trxsc.to_date ";
                // Output is ordered by transaction date, then member code.
                lcSql = lcSql + "where trxcalcul.firmnumber=:firmnumber and trxcalcul.membertype not in('A','B') ";
                lcSql = lcSql + "ORDER BY trxcalcul.tran_date,trxcalcul.membercode ";

                // Added once: with name binding, every :firmnumber placeholder in the text binds
                // to this single value.
                loParameters.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                OracleCommand loCommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                // Name binding is needed because placeholder names repeat and the parameter list
                // order does not follow their order in the text.
                loCommand.BindByName = true;
                foreach (OracleParameter loParameter in loParameters)
                {
                    loCommand.Parameters.Add(loParameter);
                }

                // The adapter is stored on loLdcommon, replacing any previous one.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loTable4);
                loTable4.TableName = "rel_outsource_add";


                // On success gcErrormessage carries the row count rather than an error.
                loLdcommon.gcErrormessage = "Summary row COUNT : " + loTable4.Rows.Count.ToString();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Returns a new table built from the default view; no filter or sort is set, so
                // every filled row is included.
                return loTable4.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                Int32 iLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        string lcLineNo = new string(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 5).TakeWhile(char.IsDigit).ToArray());
                        if (lcLineNo != string.Empty)
                        {
                            iLineNo = Convert.ToInt32(lcLineNo);
                        }
                    }
                }

                // The message combines the exception text, this method's name and the extracted
                // line number.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + System.Environment.NewLine + "Location : " + MethodBase.GetCurrentMethod().Name + ", Line " + iLineNo;
                // The log entry records the method name, stack trace, message, firm, user and the
                // SQL text built so far.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Failures always end in null after the connection is closed, so callers must
                // check gcErrormessage.
                return null;
            }
        }
    }

}
