/*
 * Reads slab-wise interest rows from an XML file and writes them to SLABWISETRN through one Oracle
 * array-bound command inside a transaction. The XML is first loaded into a DataTable and split
 * column by column into parallel lists, which then become array parameter values. UserAction "I"
 * or "U" runs an insert block and "E" runs a delete block. tcOptionType "SMT" picks variants that
 * leave out the event tax and both date columns. The open connection in objDBConn is shared with
 * the caller, and early failures close it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// Returns "OK" after the transaction commits. On any failure it returns null and leaves
        /// the reason in objDBConn.gcErrormessage, so callers must check for null rather than
        /// catch exceptions.
        /// </summary>
        public string SaveClientInterestMast(ldclasslibrary objDBConn, string tcFile, string UserAction, string tcOptionType)
        {
            DataTable dt = new DataTable();
            // Declared outside the try so the catch block can pass the last SQL text to
            // WriteToErrorLog.
            string Query = string.Empty;
            OracleTransaction oraclTran = null;
            // The command is created on the shared connection before any checks run, so it exists
            // even on the early-return paths.
            OracleCommand oraclCom = objDBConn.gcConn.CreateCommand();



            //64 Bit support
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                objDBConn.gcErrormessage = "Please set 64Bit application pool to proceed...";
                if (objDBConn.gcConn.State == ConnectionState.Open)
                {
                    objDBConn.gcConn.Close();
                }
                return null;
            }


            // A connection that is not open is reported without any attempt to close it.
            if (objDBConn.gcConn.State != ConnectionState.Open)
            {
                objDBConn.gcErrormessage = "Please check the ORACLE Connection...";
                return null;
            }
            try
            {
                // For a blank name the message embeds the blank text, so the reported file name is
                // empty or whitespace.
                if (string.IsNullOrWhiteSpace(tcFile))
                {
                    objDBConn.gcErrormessage = "Update File:" + tcFile + " Not Found to Proceed...";
                    if (objDBConn.gcConn.State == ConnectionState.Open)
                    {
                        objDBConn.gcConn.Close();
                    }
                    return null;
                }
                // ReadXml takes tcFile as a path; a missing or malformed file throws and is
                // handled by the catch below.
                var xmlread = dt.ReadXml(tcFile); //Data Source XML                 
                var lcCseg5 = new List<string>();
                var lcCseg6 = new List<string>();
                var lnFrom = new List<double>();
                var lnTo = new List<double>();
                var lnpct = new List<double>();
                var lnEventTax = new List<double>();
                var ldApplicable = new List<DateTime>();
                var ldClauseDate = new List<DateTime>();
                // Each row adds one element to every list in use, so index i refers to the same
                // row in all of them. For "SMT" the event-tax and date lists stay empty. An empty
                // or non-numeric NFROM, NTO or NPCT value makes Convert throw, which ends up in
                // the catch.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    lcCseg5.Add(Convert.ToString(dt.Rows[i]["SEG5"]));
                    lcCseg6.Add(Convert.ToString(dt.Rows[i]["SEG6"]));
                    lnFrom.Add(Convert.ToDouble(dt.Rows[i]["NFROM"]));
                    lnTo.Add(Convert.ToDouble(dt.Rows[i]["NTO"]));
                    lnpct.Add(Convert.ToDouble(dt.Rows[i]["NPCT"]));
                    // Only non-"SMT" files must carry NEVENTTAX, DAPPLICABLE and DCLAUSE_DATE
                    // columns; otherwise the row indexer throws.
                    if (tcOptionType != "SMT")
                    {
                        lnEventTax.Add(Convert.ToDouble(dt.Rows[i]["NEVENTTAX"]));
                        ldApplicable.Add(Convert.ToDateTime(dt.Rows[i]["DAPPLICABLE"]));
                        ldClauseDate.Add(Convert.ToDateTime(dt.Rows[i]["DCLAUSE_DATE"]));
                    }
                }
                // The names :a1 to :a9 match the placeholders in the SQL text, because BindByName
                // is set to true before execution.
                var _Cseg5 = new OracleParameter(":a1", OracleDbType.Varchar2);
                var _Cseg6 = new OracleParameter(":a2", OracleDbType.Varchar2);
                var _NFrom = new OracleParameter(":a3", OracleDbType.Decimal);
                var _NTo = new OracleParameter(":a4", OracleDbType.Decimal);
                var _NPct = new OracleParameter(":a5", OracleDbType.Decimal);
                var _NEventTax = new OracleParameter(":a6", OracleDbType.Decimal);
                var _ApplicableDate = new OracleParameter(":a7", OracleDbType.Date);
                var _ClraweDate = new OracleParameter(":a8", OracleDbType.Date);
                var _FirmNumber = new OracleParameter(":a9", OracleDbType.Varchar2);
                // Array binding needs every bound parameter to hold one element per row. The
                // single firm number is therefore repeated, so three XML rows give a three-element
                // array of the same value.
                _FirmNumber.Value = Enumerable.Repeat(Convert.ToString(objDBConn.gcFirmnumber), lcCseg5.Count).ToArray();

                // The transaction begins only after all parsing has succeeded, so bad XML never
                // opens one.
                oraclTran = objDBConn.gcConn.BeginTransaction();
                oraclCom.Transaction = oraclTran;
                // Any other UserAction value skips both branches, commits an empty transaction and
                // still returns "OK".
                if (UserAction == "I" || UserAction == "U")
                {
                    // With zero XML rows nothing executes, but the empty transaction is still
                    // committed and "OK" returned.
                    if (Enumerable.Count(lcCseg5) > 0)
                    {
                        // The "SMT" insert fills nine columns with CSEG3 fixed to 'INT' and CSEG4
                        // fixed to '01'. The other variant binds CSEG4 to :a9 and adds the event
                        // tax and both dates.
                        if (tcOptionType == "SMT")
                        {
                            Query = "BEGIN ";
                            Query = Query + "FOR CUR_REC IN (SELECT ROWNUM FROM DUAL CONNECT BY LEVEL<=-:a9) " +
                                            "LOOP ";
                            Query += "INSERT /*+APPEND_VALUES*/ INTO SLABWISETRN ";
                            Query += "(CSEG1,CSEG2,CSEG3,CSEG4,CSEG5,CSEG6,NFROM,NTO,NPCT) ";
                            Query += "VALUES ";
                            Query += "(CUR_REC.ROWNUM,:a9, ";
                            Query += "'INT','01',:a1,:a2,:a3,:a4,:a5); commit;";
                            Query += "END LOOP; END;";
                            oraclCom.CommandType = CommandType.Text;
                            oraclCom.CommandText = Query;
                            oraclCom.BindByName = true;
                            // ArrayBindCount makes the provider run the block once per array
                            // element, using element i of each bound array on run i.
                            oraclCom.ArrayBindCount = Enumerable.Count(lcCseg5);
                            // The command object is reused across branches, so parameters are
                            // cleared before this branch's set is added.
                            oraclCom.Parameters.Clear();
                            oraclCom.Parameters.Add(_FirmNumber);
                            _Cseg5.Value = lcCseg5.ToArray();
                            _NFrom.Value = lnFrom.ToArray();
                            _NTo.Value = lnTo.ToArray();
                            _NPct.Value = lnpct.ToArray();
                            oraclCom.Parameters.Add(_Cseg5);
                            oraclCom.Parameters.Add(_NFrom);
                            oraclCom.Parameters.Add(_NTo);
                            oraclCom.Parameters.Add(_NPct);
                            // With name binding, adding :a2 last has no effect on which
                            // placeholder it fills.
                            _Cseg6.Value = lcCseg6.ToArray();
                            oraclCom.Parameters.Add(_Cseg6);
                            int recAffected = oraclCom.ExecuteNonQuery();
                        }
                        else
                        {
                            Query = "BEGIN ";
                            Query = Query + "FOR CUR_REC IN (SELECT ROWNUM FROM DUAL CONNECT BY LEVEL<=-:a9 ) " +
                                            "LOOP ";
                            Query += "INSERT /*+APPEND_VALUES*/ INTO SLABWISETRN ";
                            Query += "(CSEG1,CSEG2,CSEG3,CSEG4,CSEG5,CSEG6,NFROM,NTO,NPCT,NEVENTTAX,DAPPLICABLE,DCLAUSE_DATE) ";
                            Query += "VALUES ";
                            Query += "(CUR_REC.ROWNUM,:a9,";
                            Query += "'INT',:a9,:a1,:a2,:a3,:a4,:a5,:a6,:a7,:a8) ; commit;";
                            Query += "END LOOP; END;";
                            oraclCom.CommandType = CommandType.Text;
                            oraclCom.CommandText = Query;
                            oraclCom.BindByName = true;
                            oraclCom.ArrayBindCount = Enumerable.Count(lcCseg5);
                            oraclCom.Parameters.Clear();
                            oraclCom.Parameters.Add(_FirmNumber);
                            _Cseg5.Value = lcCseg5.ToArray();
                            _NFrom.Value = lnFrom.ToArray();
                            _NTo.Value = lnTo.ToArray();
                            _NPct.Value = lnpct.ToArray();
                            _NEventTax.Value = lnEventTax.ToArray();
                            _ApplicableDate.Value = ldApplicable.ToArray();
                            _ClraweDate.Value = ldClauseDate.ToArray();
                            oraclCom.Parameters.Add(_Cseg5);
                            oraclCom.Parameters.Add(_NFrom);
                            oraclCom.Parameters.Add(_NTo);
                            oraclCom.Parameters.Add(_NPct);
                            oraclCom.Parameters.Add(_NEventTax);
                            oraclCom.Parameters.Add(_ApplicableDate);
                            oraclCom.Parameters.Add(_ClraweDate);
                            _Cseg6.Value = lcCseg6.ToArray();
                            oraclCom.Parameters.Add(_Cseg6);
                            int recAffected = oraclCom.ExecuteNonQuery();
                        }
                    }
                }
                else if (UserAction == "E")
                {
                    // The "E" branch deletes rows with CSEG3 'INT' by NFROM and by CSEG6 against
                    // :a9. The non-"SMT" variant also matches DAPPLICABLE.
                    if (tcOptionType == "SMT")
                    {
                        oraclCom.CommandType = CommandType.Text;
                        oraclCom.Transaction = oraclTran;
                        Query = string.Empty;
                        Query = "BEGIN" + " " +
                                "FOR CUR_REC IN (SELECT ROWNUM FROM DUAL CONNECT BY LEVEL<=-:a9 ) " +
                                "LOOP " + " " +
                                "DELETE FROM SLABWISETRN WHERE CSEG3 ='INT' AND NFROM =:a3";
                        Query = Query + " " + "AND CSEG6 =:a9   ; commit;" + "END LOOP; END;";
                        oraclCom.CommandText = Query;
                        oraclCom.BindByName = true;
                        // Uses the same row count as the insert branches, so each bound array must
                        // have lcCseg5.Count elements.
                        oraclCom.ArrayBindCount = Convert.ToInt32(lcCseg5.Count);
                        oraclCom.Parameters.Clear();
                        oraclCom.Parameters.Add(_FirmNumber);
                        // _Cseg5 gets a value here but is not added to the command; only :a9 and
                        // :a3 are bound.
                        _Cseg5.Value = lcCseg5.ToArray();
                        _NFrom.Value = lnFrom.ToArray();
                        oraclCom.Parameters.Add(_NFrom);
                    }
                    else
                    {
                        oraclCom.CommandType = CommandType.Text;
                        oraclCom.Transaction = oraclTran;
                        Query = string.Empty;
                        Query = "BEGIN" + " " +
                                "FOR CUR_REC IN (SELECT ROWNUM FROM DUAL CONNECT BY LEVEL<=-:a9 )" +
                                "LOOP " + " " +
                                "DELETE FROM SLABWISETRN WHERE CSEG3 ='INT' AND NFROM =:a3 ANd DAPPLICABLE =:a7 ";
                        Query = Query + " " + "AND CSEG6 =:a9  ; commit;" + "END LOOP; END;";
                        oraclCom.CommandText = Query;
                        oraclCom.BindByName = true;
                        oraclCom.ArrayBindCount = Convert.ToInt32(lcCseg5.Count);
                        oraclCom.Parameters.Clear();
                        oraclCom.Parameters.Add(_FirmNumber);
                        _Cseg5.Value = lcCseg5.ToArray();
                        // Non-"SMT" deletes also bind :a7, taken from the same rows' DAPPLICABLE
                        // values read from the XML.
                        _ApplicableDate.Value = ldApplicable.ToArray();
                        _NFrom.Value = lnFrom.ToArray();
                        oraclCom.Parameters.Add(_ApplicableDate);
                        oraclCom.Parameters.Add(_NFrom);
                    }

                    // One execution serves both delete variants, since each branch only prepares
                    // text and parameters.
                    var recaffected = oraclCom.ExecuteNonQuery();
                }
                // Commit is reached only when every step above ran without an exception.
                oraclTran.Commit();
                return "OK";
            }
            catch (Exception ex)
            {
                // LineNumber stays 0 when the stack trace does not end in ":line n", for example
                // when no line information is available.
                int LineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        LineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line",0)+6));
                    }

                }
                // The method name comes from reflection at run time, so renaming the method
                // changes the logged name.
                objDBConn.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Function Name:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "  Line Number:" + LineNumber.ToString();
                // The firm number, user id and last SQL text are logged along with the stack
                // trace, for tracing which batch failed.
                objDBConn.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, objDBConn.gcErrormessage
                                     , objDBConn.gcFirmnumber
                                     , objDBConn.gcUserid, Query);
                // The connection is closed on error, so the caller must reopen it before reusing
                // objDBConn.
                if (objDBConn.gcConn.State == ConnectionState.Open)
                {
                    objDBConn.gcConn.Close();
                }
                return null;
            }
        }


    }
}
