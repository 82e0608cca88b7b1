/*
 * Reads a sorted list of names, mobile numbers and village values for borrowers, closed borrowers
 * and groups from Oracle into a DataTable, using the connection and session fields held on the
 * shared ldclasslibrary object. The method checks that the connection is open and that a 64-bit
 * operating system runs a 64-bit process. It then builds an optional branch filter, assembles a
 * three-part UNION ALL query and fills the table through an adapter it stores on that same object.
 * Every exit after the first check closes the connection and leaves status text in gcErrormessage;
 * failures return null and are logged with the query text.
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;


namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {

        /// <summary>
        /// The caller must open loLdcommon.gcConn first, and the method closes it before returning,
        /// so a second call needs it reopened. A non-empty tcClientcode limits the group part to
        /// one group number and drops the mobile, status and e95 filters.
        /// </summary>
        public DataTable getVarmargindetails(DateTime tdStartdate,DateTime tdEnddate, Ldcommon.ldclasslibrary loLdcommon,string tcClientcode)
        {
            DataTable getvaramountdetails = new DataTable();
            string lcQuery = string.Empty;

            String lcTemp1;
            int lnloop, lnLineno;
            try
            {
                // Returning null here leaves the connection as it is, unlike the later exits.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connetion error";
                    return null;
                }
                // Only a 32-bit process on a 64-bit system is refused; on a 32-bit system this
                // check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please use 64bit .Net framework core for execution";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // lcTemp1 stays empty, so no branch filter is added, when the branch id does not
                // start with "H" or is exactly "H".
                lcTemp1 = "";
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "H")
                    {
                        // With gnSubho equal to 1 the filter lists the sub-branches; otherwise it
                        // is limited to the single branch gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lcTemp1 = " and egp.branchcode in (";
                            // For gaSubbranchho = {"B1","B2"," "} this gives " and egp.branchcode
                            // in ('B1','B2')". A comma follows an entry only when the next entry
                            // is non-blank after trimming, and the first blank entry closes and
                            // ends the list.
                            for (lnloop = 0; lnloop <= loLdcommon.gaSubbranchho.Length - 1; lnloop++)
                            {
                                {
                                    lcTemp1 = lcTemp1 + "'" + loLdcommon.gaSubbranchho[lnloop] + "'";
                                    if (lnloop + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[lnloop + 1].Trim() != string.Empty)
                                        {
                                            lcTemp1 = lcTemp1 + ",";
                                        }
                                        else
                                        {
                                            lcTemp1 = lcTemp1 + ")";
                                            break;

                                        }
                                    }
                                }
                            }
                            // When the loop reaches the last element without meeting a blank, no
                            // ")" was added inside it, so it is added here; {"B1"} gives " and
                            // egp.branchcode in ('B1')".
                            if (!lcTemp1.EndsWith(")"))
                            {
                                lcTemp1 = lcTemp1 + ")";
                            }
                        }
                        else
                        {
                            lcTemp1 = " and egp.branchcode = '" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                //borrowers
                lcQuery += " select firstname || ' ' || mname || ' ' || lastname as Borrowername, mobile, boe.boevill, 'Borrower' as type from ";
                // Rows with transferstatus=1 are read by both halves of this UNION ALL, so each
                // such row enters the join twice.
                lcQuery = lcQuery + "(select clientcode,dateapplication,fieldofficer,loanapplicationnumber from trn_integration union all select b.clientcode,b.dateapplication,b.fieldofficer,b.loanapplicationnumber from trn_integration b where transferstatus=1)bank ";
                lcQuery += " inner join sownprocs.efirm efirm on efirm.firmnumber = bank.clientcode inner join sownprocs.eborrower eb on eb.clientcode = efirm.firmnumber ";
                lcQuery += " left join sownprocs.boe boe on boe.borrowercode = eb.clientcode and boe.boevillcode = efirm.villcode ";
                // The e95 join and its matching condition are added only when no group number is
                // requested.
                if (string.IsNullOrEmpty(tcClientcode))
                {
                    // This left join is matched on all four columns of bank, and no WHERE applies
                    // to this part, so it does not filter out borrower rows.
                    lcQuery = lcQuery + " left join (select loanapplicationnumber,clientcode,dateapplication,fieldofficer from (select loanapplicationnumber,clientcode,dateapplication,fieldofficer from sownprocs.eloanapplication union all select loanapplicationnumber,clientcode,dateapplication,fieldofficer from sownprocs.elacapplication from_elac))e95 ";
                    lcQuery = lcQuery + "  on e95.loanapplicationnumber = bank.loanapplicationnumber and e95.clientcode = bank.clientcode and e95.dateapplication = bank.dateapplication and e95.fieldofficer = bank.fieldofficer ";
                }

                // The WHERE and AND conditions built further down follow the last SELECT, so they
                // constrain only the group rows, while the final ORDER BY sorts all three parts.
                lcQuery += " union all ";

                // Closed borrowers get an empty mobile column so the three parts line up column
                // for column.
                lcQuery = lcQuery + "select firstname || ' ' || mname || ' ' || lastname as Borrowername, '' as mobile, boe.boevill, 'Borrower' as type from sownprocs.efirm efirm";
                lcQuery = lcQuery + " inner join sownprocs.eclosedborrower eb on efirm.firmnumber = eb.clientcode";
                lcQuery = lcQuery + " left join sownprocs.boe boe on boe.borrowercode = eb.clientcode and boe.boevillcode = efirm.villcode";
                lcQuery = lcQuery + " left join (select clientcode from sownprocs.elacapplication union all select clientcode from sownprocs.eloanapplication)e95 on";
                lcQuery = lcQuery + " e95.clientcode = efirm.firmnumber ";

                //only groups
                lcQuery = lcQuery + " union all ";

                // Groups use eg.address as the name; the E11 view keeps dmcpgroup rows only while
                // the dispatch, acknowledge and verify flags are all 0.
                lcQuery = lcQuery + " select eg.address as Borrowername, '' as mobile, boe.boevill, 'Group' as type from sownprocs.grouppurpose egp ";
                lcQuery = lcQuery + " inner join (select groupnumber,branchcode,groupstatus from sntlProd.mcpgroup union all ";
                lcQuery = lcQuery + " select groupnumber,branchcode,groupstatus from sntlProd.mcpgroup_e_95 union all ";
                lcQuery = lcQuery + " select groupnumber,branchcode,groupstatus from sntlProd.dmcpgroup where dispatchstatus =0 and acknowledge =0 and verify= 0)E11 on e11.groupnumber  = egp.groupnumber ";
                lcQuery = lcQuery + " and egp.branchcode= e11.branchcode ";
                lcQuery = lcQuery + " inner join sownprocs.egroup eg on eg.groupnumber = egp.groupnumber and eg.branchcode = egp.branchcode ";
                lcQuery = lcQuery + " left join sownprocs.boe boe on boe.borrowercode = eg.groupnumber";
                lcQuery = lcQuery + " left join (select groupnumber,branchcode from sownProcs.elacapplication union all select groupnumber,branchcode from sownProcs.eloanapplication)e95 on";
                lcQuery = lcQuery + " e95.branchcode = egp.branchcode and e95.groupnumber  = egp.groupnumber ";

                // Without a group number, a group must have a non-blank mobile number and status
                // 0, and must have no row in either application table (e95.branchcode is null
                // after the left join).
                if (string.IsNullOrEmpty(tcClientcode))
                {
                    lcQuery += " where (mobilenumber<>' ' and mobilenumber is not null and eg.status=0 and e95.branchcode is null)";
                }
                else
                {
                    // "1=1" lets every later condition start with " and" whichever branch was
                    // taken.
                    lcQuery += " where 1=1";
                }
                lcQuery = lcQuery + " and egp.firmnumber ='" + loLdcommon.gcFirmnumber + "'";
                // Dates are inserted as dd-MMM-yyyy text and compared by Oracle. A group must be
                // entered on or before tdStartdate and be either unclosed (the 1753-01-01
                // closedate, written in two forms) or closed after tdEnddate; lcTemp1 then appends
                // the branch filter.
                lcQuery = lcQuery + " and eg.entrydate <='" + tdStartdate.ToString("dd-MMM-yyyy") + "' ";
                lcQuery = lcQuery + "and (eg.closedate  =to_date('1753-01-01','yyyy-mm-dd') or eg.closedate  =to_date('01/01/1753') or eg.closedate >'" + tdEnddate.ToString("dd-MMM-yyyy") + "') " + lcTemp1;
                if (!string.IsNullOrEmpty(tcClientcode))
                {
                    // The group number is bound as a parameter rather than concatenated into the
                    // text.
                    lcQuery = lcQuery + " and egp.groupnumber  = :pcclientcode ";
                }
                // Group rows whose boe join found nothing are dropped here, since a null
                // boevillcode fails the IN test.
                lcQuery += " and boe.boevillcode in (select boevillcode from sownprocs.boevill)";
                lcQuery += " order by borrowername";

                // The adapter is kept on loLdcommon, replacing any adapter it held before.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                if (!string.IsNullOrEmpty(tcClientcode))
                {
                    // BindByName matches :pcclientcode by name instead of by position.
                    loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("pcclientcode", tcClientcode));
                }
                int lnRowCount = loLdcommon.moDataadapter.Fill(getvaramountdetails);
                loLdcommon.gcErrormessage = "Retrived data : " + getvaramountdetails.Rows.Count.ToString();

                //close dbconnection
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return getvaramountdetails;
            }
            catch (Exception ex)
            {
                //Get line number
                lnLineno = 0;
                // A line number is taken only when the trace contains "Ldadmin.bin.Debug" after
                // its first character (the dots in the pattern match any character); otherwise 0
                // is reported.
                if (Regex.IsMatch(ex.StackTrace, "Ldadmin.bin.Debug"))
                {
                    if (Microsoft.VisualBasic.Conversion.Val(Regex.Match(ex.StackTrace, "Ldadmin.bin.Debug").Index) > 0)
                    {
                        // Only the first ":line N" in the trace is used, and a failed parse leaves
                        // 0.
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineno);
                    }
                }
                loLdcommon.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + " in Procedure: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line: " + lnLineno;

                //close dbconnection
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // User id and login IP are joined into one argument. The query text is logged as
                // built so far, which is partial if the failure came before it was finished.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,loLdcommon.gcUserid+loLdcommon.gcLoginipaddress,lcQuery);

                // Callers detect failure by the null result and read gcErrormessage for the
                // reason.
                return null;
            }
        }
        
    }
}
