/*
 * Writes a list of ModSubCharStatus rows to the t_states table in one Oracle transaction on the
 * connection held by _objLdcommon. It uses ODP.NET array binding, so a single ExecuteNonQuery runs
 * the statement once per list element. tcOption "1" inserts one row per element, and "2" updates
 * defkdtpr and defsettd on rows matched by four columns and the current user's firm number. Each
 * branch first records an option-history entry. On success the transaction commits and the method
 * returns "Success"; any exception rolls it back and is rethrown, and the finally block hands the
 * connection to DBConnection.Kill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.Data.Common;

namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// <summary>
        /// A tcOption other than "1" or "2" runs no SQL but still commits and returns "Success"; a
        /// null tcOption throws at the first Equals call inside the try, so it is rolled back and
        /// rethrown.
        /// </summary>
        public string SaveSateMaster(List<ModSubCharStatus> _List, string tcOption)
        {
            OracleTransaction ot = null;
            ot = _objLdcommon.gcConn.BeginTransaction();

            OracleCommand cmd = _objLdcommon.gcConn.CreateCommand();
            // The command is tied to the transaction begun above, so each statement it runs is
            // committed or rolled back together.
            cmd.Transaction = ot;
            // Name binding is required because the update uses :firmnumber twice and its
            // parameters are added in a different order from their placeholders; positional
            // binding would pair them wrongly.
            cmd.BindByName = true;
            cmd.CommandType = CommandType.Text;

            string tcResult = string.Empty;
            try
            {
                if (tcOption.Equals("1"))
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("TO-038101", "SAVE STATE MASTER UPDATED", 2651, "1", string.Empty, string.Empty, 0, true, 1);

                    string strQuery = string.Empty;                    
                    strQuery += "INSERT INTO t_states ";
                    strQuery += "( deffstid, ";
                    strQuery += "defsttran, ";
                    strQuery += "defstamt, ";
                    strQuery += "deftrsmt, ";
                    strQuery += "defsecamt, ";
                    strQuery += "defpaid, ";
                    strQuery += "defpayamt, ";
                    strQuery += "defstflg,";
                    strQuery += "defstdmt,";
                    strQuery += "defstdbk,";
                    strQuery += "defstdpst,";
                    strQuery += "defstdrec";
                    strQuery += ") ";
                    strQuery += "VALUES( ";
                    strQuery += ":deffstid , ";
                    strQuery += ":defsttran , ";
                    strQuery += ":defstamt , ";
                    strQuery += ":deftrsmt , ";
                    strQuery += ":defsecamt , ";
                    strQuery += ":defpaid , ";
                    strQuery += ":defpayamt , ";
                    strQuery += ":defstflg , ";
                    strQuery += ":defstdmt , ";
                    strQuery += ":defstdbk , ";
                    strQuery += ":defstdpst , ";
                    strQuery += ":defstdrec ) ";
                                        
                    // ArrayBindCount is the list length, and every parameter Value must be an
                    // array of exactly that length. For three list items the insert runs three
                    // times, with element i of each array forming row i.
                    cmd.ArrayBindCount = _List.Select(gg => gg.csfrmst).ToArray().Count();

                    // For these Char and NChar parameters, the size argument gives the maximum
                    // length of each element in the bound array.
                    OracleParameter prm_dealfstid = new OracleParameter("deffstid", OracleDbType.NChar, 1, ParameterDirection.Input);
                    OracleParameter prm_dealsttran = new OracleParameter("defsttran", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter prm_defstamt = new OracleParameter("defstamt", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter prm_deftrsmt = new OracleParameter("deftrsmt", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter prm_defsecamt = new OracleParameter("defsecamt", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter prm_defpaid = new OracleParameter("defpaid", OracleDbType.NChar, 1, ParameterDirection.Input);
                    OracleParameter prm_defpayamt = new OracleParameter("defpayamt", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter prm_defstflg = new OracleParameter("defstflg", OracleDbType.NChar, 3, ParameterDirection.Input);
                    OracleParameter prm_defstdmt = new OracleParameter("defstdmt", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter prm_defstdbk = new OracleParameter("defstdbk", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter prm_defstdpst = new OracleParameter("defstdpst", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter prm_defstdrec = new OracleParameter("defstdrec", OracleDbType.NChar, 2, ParameterDirection.Input);

                    // Every array is built from _List in the same order, so index i in each
                    // parameter refers to the same list item.
                    prm_dealfstid.Value = _List.Select(rr => rr.cdfstid).ToArray();
                    prm_dealsttran.Value = _List.Select(rr => rr.cdsttran).ToArray();
                    prm_defstamt.Value = _List.Select(rr => rr.cdstamt).ToArray();
                    prm_deftrsmt.Value = _List.Select(rr => rr.cdtrsmt).ToArray();
                    prm_defsecamt.Value = _List.Select(rr => rr.cdsecamt).ToArray();
                    prm_defpaid.Value = _List.Select(rr => rr.cdpaid).ToArray();
                    prm_defpayamt.Value = _List.Select(rr => rr.cdpayamt).ToArray();
                    prm_defstflg.Value = _List.Select(rr => rr.csflg03).ToArray();
                    // Date1 to Date4 fill defstdmt, defstdbk, defstdpst and defstdrec in that
                    // order; the update below matches on the same defstdmt and defstdbk values.
                    prm_defstdmt.Value = _List.Select(rr => rr.Date1).ToArray();
                    prm_defstdbk.Value = _List.Select(rr => rr.Date2).ToArray();
                    prm_defstdpst.Value = _List.Select(rr => rr.Date3).ToArray();
                    prm_defstdrec.Value = _List.Select(rr => rr.Date4).ToArray();

                    cmd.Parameters.Add(prm_dealfstid);
                    cmd.Parameters.Add(prm_dealsttran);
                    cmd.Parameters.Add(prm_defstamt);
                    cmd.Parameters.Add(prm_deftrsmt);
                    cmd.Parameters.Add(prm_defsecamt);
                    cmd.Parameters.Add(prm_defpaid);
                    cmd.Parameters.Add(prm_defpayamt);
                    cmd.Parameters.Add(prm_defstflg);
                    cmd.Parameters.Add(prm_defstdmt);
                    cmd.Parameters.Add(prm_defstdbk);
                    cmd.Parameters.Add(prm_defstdpst);
                    cmd.Parameters.Add(prm_defstdrec);

                    cmd.CommandText = strQuery;
                    // The count returned is the total number of rows inserted across all array
                    // elements.
                    int icnt = cmd.ExecuteNonQuery();
                }

                if (tcOption.Equals("2"))
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("TO-038101", "SAVE STATE MASTER INSERT", 2652, "2", string.Empty, string.Empty, 0, true, 1);

                    string strQuery = string.Empty;
                    // The :firmnumber value is written into defsettd and also limits the match to
                    // rows whose deffirmno equals it.
                    strQuery += "UPDATE csctrl.t_states SET ";
                    strQuery += "defkdtpr = :defkdtpr, ";
                    strQuery += "defsettd = :firmnumber ";
                    strQuery += "WHERE defstdbk = :defstdbk ";
                    strQuery += "AND defstdmt = :defstdmt ";
                    strQuery += "AND defpayamt = :defpayamt ";
                    strQuery += "AND defstflg = :defstflg ";
                    strQuery += "AND deffirmno = :firmnumber ";

                    cmd.CommandText = strQuery;

                    // The count comes from cdfstid but is still the list length, the same as the
                    // insert branch.
                    cmd.ArrayBindCount = _List.Select(dd => dd.cdfstid).ToArray().Count();

                    OracleParameter prm_defstdbk = new OracleParameter("defstdbk", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter prm_defstdmt = new OracleParameter("defstdmt", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter prm_defpayamt = new OracleParameter("defpayamt", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter prm_defstflg = new OracleParameter("defstflg", OracleDbType.NChar, 3, ParameterDirection.Input);
                    OracleParameter prm_defkdtpr = new OracleParameter("defkdtpr", OracleDbType.Char, 155, ParameterDirection.Input);
                    // No size is given here, unlike the fixed-length parameters above.
                    OracleParameter prm_firmnumber = new OracleParameter("firmnumber", OracleDbType.Varchar2, ParameterDirection.Input);


                    prm_defstdbk.Value = _List.Select(gg => gg.Date2).ToArray();
                    prm_defstdmt.Value = _List.Select(ff => ff.Date1).ToArray();
                    prm_defpayamt.Value = _List.Select(gg => gg.cdpayamt).ToArray();
                    prm_defstflg.Value = _List.Select(ggg => ggg.csflg03).ToArray();
                    prm_defkdtpr.Value = _List.Select(g2 => g2.customDedt).ToArray();
                    // Array binding needs an array even for a constant, so the firm number is
                    // repeated once per row. With three list items this yields three identical
                    // strings.
                    prm_firmnumber.Value = Enumerable.Repeat(Convert.ToString(CurrUserObj.FirmNumber), cmd.ArrayBindCount).ToArray();


                    cmd.Parameters.Add(prm_defstdbk);
                    cmd.Parameters.Add(prm_defstdmt);
                    cmd.Parameters.Add(prm_defpayamt);
                    cmd.Parameters.Add(prm_defstflg);
                    cmd.Parameters.Add(prm_defkdtpr);
                    cmd.Parameters.Add(prm_firmnumber);

                    int ccnt = cmd.ExecuteNonQuery();
                }


                // At most one branch runs, because tcOption cannot equal both "1" and "2", so the
                // commit covers a single batched statement.
                ot.Commit();
                cmd.Dispose(); cmd = null; ot = null;

                tcResult = "Success";
            }
            catch (Exception ex)
            {
                // The rollback undoes every array element already applied by the failed batch.
                ot.Rollback();
                tcResult = "Error while inserting data in DAL,Message is-" + ex.Message;
                // Messages beginning with "ORA-0" are replaced by a generic text, and others are
                // rethrown with their message only. The tcResult set above is therefore never
                // returned.
                if (ex.Message.StartsWith("ORA-0")) { throw new Exception("Error while Update Sate Master Data" + "\n\nCheck Log File for details"); }
                else { throw new Exception(ex.Message); }
            }
            finally
            {
                // Runs after both the commit path and the rethrow path, so the connection is
                // closed whatever the outcome.
                DBConnection.Kill(_objLdcommon);

            }
            // Only "Success" can be returned, since the catch block always throws.
            return tcResult;
        }
    }
}
