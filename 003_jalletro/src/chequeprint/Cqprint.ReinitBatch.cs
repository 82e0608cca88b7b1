/*
 * Clears the creation status of the purchase vouchers listed in a cheque print XML file, as one
 * batch update against Oracle. ReinitBatch first checks that the shared connection is open, that
 * the process is 64-bit on a 64-bit OS and that the file exists. It then reads the file's voucher
 * number and serial pairs into two parallel lists. It sends them as array-bound parameters of a
 * single UPDATE inside a transaction. Every failure sets loLdcommon.gcErrormessage and returns
 * false; the later checks and the catch block also close the connection, while success leaves it
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.Security;
using System.Text.RegularExpressions;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace chequeprint
{
    public partial class Cqprint 
    {
        public bool ReinitBatch(ldclasslibrary loLdcommon, string tcXmlfilename)
       {
            string lcSqlCmd = string.Empty;
            OracleTransaction loTran = null;
           
            DataTable loDatatable = new DataTable();
            DataTable loDatatableold = new DataTable();

            List<string> lcList_voucherno = new List<string>();
            List<Int64> lcList_srlno = new List<Int64>();

            int x = 0;

            try
            {

                // The connection isn't opened here, so the caller must open gcConn first; this
                // early exit leaves it as it is.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Empty or null connection";
                    return false;
                 
                }

                if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
                {
                   
                    loLdcommon.gcErrormessage = "App Server Misconfigured to be 32-Bit Process";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                if (File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = "Cheque Print File Not Found in App Server" + tcXmlfilename + ". This file is created when saving a purchase voucher. Ensure that atleast one purchase voucher is saved after logging in.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // ReadXml infers the table's columns from the file, so the loop below only works
                // if the file has acvoucherno and xsrl columns; a missing column throws and ends
                // in the catch block.
                XmlReadMode readmode = loDatatable.ReadXml(tcXmlfilename);
                

                lcList_voucherno = new List<string>();    
                lcList_srlno = new List<Int64>();
                x = 0;
                // Both lists are filled at the same index, so element i of each describes the same
                // voucher row. A serial that can't be converted to Int64 throws here.
                while (x <= loDatatable.Rows.Count - 1)
                {
                    lcList_voucherno.Add(Convert.ToString(loDatatable.Rows[x]["acvoucherno"])); ;
                    lcList_srlno.Add(Convert.ToInt64(loDatatable.Rows[x]["xsrl"]));
                    x = x + 1;
                }

                // With an empty file no transaction is started and the method still returns true.
                if (lcList_voucherno.Count > 0)
                {
                    OracleCommand loUpdcmd = loLdcommon.gcConn.CreateCommand();
                    loUpdcmd.CommandType = CommandType.Text;
                    loTran = loLdcommon.gcConn.BeginTransaction();
                    loUpdcmd.Transaction = loTran;

                    // The empty string literal is stored by Oracle as NULL.
                    lcSqlCmd = "  update apvoucher set creationstat='' ";
                    lcSqlCmd +=" where acvoucherno = :P1";
                    lcSqlCmd +=" and xsrl = :P2 ";
                    lcSqlCmd +=" and firmnumber = :P3";
                    lcSqlCmd += "       and finyear = :P4";


                    // Only vouchers whose stat is still null are reset; other matching rows keep
                    // their creation status.
                    lcSqlCmd +=" and stat is null";

                    loUpdcmd.CommandText = lcSqlCmd;
                    loUpdcmd.CommandType = CommandType.Text;
                    // With BindByName the :P1 to :P4 placeholders are matched to parameters by
                    // name, not by the order they are added.
                    loUpdcmd.BindByName = true;

                    // ArrayBindCount makes one ExecuteNonQuery run the UPDATE once per array
                    // element; each parameter value must be an array of this length.
                    loUpdcmd.ArrayBindCount = Convert.ToInt32(lcList_voucherno.ToList().Count());
                    OracleParameter loParm1 = new OracleParameter("P1", OracleDbType.Char, System.Data.ParameterDirection.Input);
                    OracleParameter loParm2 = new OracleParameter("P2", OracleDbType.NChar, System.Data.ParameterDirection.Input);
                    OracleParameter loParm3 = new OracleParameter("P3", OracleDbType.Varchar2, System.Data.ParameterDirection.Input);
                    OracleParameter loParm4 = new OracleParameter("P4", OracleDbType.Varchar2, System.Data.ParameterDirection.Input);
                    loParm1.Value = lcList_voucherno.ToArray();
                    loParm2.Value = lcList_srlno.ToArray();
                    // Firm and year are the same for every row, so they are repeated to the batch
                    // length; with 3 vouchers, P3 and P4 each get 3 copies.
                    loParm3.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), lcList_voucherno.Count).ToArray();
                    loParm4.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gnFinancialyear), lcList_voucherno.Count).ToArray();

                    loUpdcmd.Parameters.Clear();
                    loUpdcmd.Parameters.Add(loParm1);
                    loUpdcmd.Parameters.Add(loParm2);
                    loUpdcmd.Parameters.Add(loParm3);
                    loUpdcmd.Parameters.Add(loParm4);
                    // This returns the total rows changed across all elements; zero matches still
                    // lead to a commit and a true result.
                    int x1 = loUpdcmd.ExecuteNonQuery() ;
                    

                    loTran.Commit();
             }

              return true;

            }
            catch (Exception e)
            {
                string lcTmpstr = string.Empty;
                // When the stack trace has an "at alderia" frame past its start, the text 6
                // characters after that frame's position is added to the error message.
                if (Regex.IsMatch(e.StackTrace, "at alderia[.].*"))
                {
                    if (Regex.Match(e.StackTrace, "at alderia[.].*").Index > 0)
                    {
                        lcTmpstr = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf("at alderia", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error :" + e.Message + Environment.NewLine + "Process :" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "Code Snippet" + lcTmpstr;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodInfo.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSqlCmd);
                
                // Rollback is needed only if BeginTransaction had been reached before the
                // exception.
                if (loTran != null && loTran != null)
                {
                    loTran.Rollback();
                }
                // After any exception the shared connection is closed, so the caller must reopen
                // it before its next use.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return false;
            }
        }
    }
}
