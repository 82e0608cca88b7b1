/*
 * Fetches the second guardian and nominee record of a minor's depository account for the current
 * firm and a given internal code. The method checks the shared connection and the process bitness,
 * builds an Oracle query over the DPM database link, binds the firm number and internal code by
 * name, and fills a DataTable through the library's data adapter. Both outcomes go through
 * gcErrormessage on the passed library object. Success leaves a record count there, and failure
 * leaves an error text that is also written to the error log, with null returned.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Lookups of a minor's depository guardian and nominee rows for the current firm. Each method
    /// reports its outcome through gcErrormessage on the passed library object, and callers read it
    /// when null comes back.
    /// </summary>
    public partial class clsClientInformation : DalDispose
    {
      


        /// <summary>
        /// Same query as the first nominee lookup but for EXEORDER 2.
        /// </summary>
        public System.Data.DataTable getSecondminornomineedetail(string tcClientCode, string tcbranchcode, string cInternalCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // The open connection on the library object is a precondition. The method never opens
            // it, and when it is closed the method returns null without touching it.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Failed";
                return null;
            }
            // A 32-bit process on a 64-bit OS is refused. Unlike the closed-connection case, the
            // open connection is closed before null is returned, so the caller must reopen it
            // before another call.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please run this program in 64-bit Mode!";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string lcstring = string.Empty;

            // The query text is built outside the try so that the catch block can write it to the
            // error log.
            System.Text.StringBuilder gcstring = new System.Text.StringBuilder();
            System.Data.DataSet ds = new System.Data.DataSet();
            DataTable l_dt = new System.Data.DataTable();

            try
            {
                #region Comment1

                gcstring.Append(" SELECT LDMASTER.cinternalcode,DPCDSLMINORNOMINEE.CLIENTCODE AS Client_Code,");
                gcstring.Append(" DPCDSLMINORNOMINEE.GUARDIANPAN GUARDIANPAN,DPCDSLMINORNOMINEE.GUARDIANDPID,");
                gcstring.Append(" DPCDSLMINORNOMINEE.GUARDIANCLTID,DPCDSLMINORNOMINEE.GUARDIANRELATIONCODE RELATION,");
                gcstring.Append(" RELATIONS.SNAME AS RELATIONSHIP,DPCDSLMINORNOMINEE.GUARDINENAME,DPCDSLMINORNOMINEE.NUMBEROFNOMINI NOMINEECNT,");
                gcstring.Append(" DPCDSLMINORNOMINEE.MINORDPID DPID,DPCDSLMINORNOMINEE.MINORCLIENTID CLIENTID,DPCDSLMINORNOMINEE.ACTIVEFROM,");
                gcstring.Append(" DPCDSLMINORNOMINEE.ACTIVETO,DPCDSLMINORNOMINEE.CREATEDBY,DPCDSLMINORNOMINEE.CREATEDDT,DPCDSLMINORNOMINEE.LASTMODIFIEDBY,DPCDSLMINORNOMINEE.LASTMODIFIED,");
                gcstring.Append(" DPCDSLMINORNOMINEE.IPADDRESS,DPCDSLMINORNOMINEE.MACADDRESS, DPCDSLMINORNOMINEE.ADDEDBY,DPCDSLMINORNOMINEE.ADDEDON");
                gcstring.Append(" FROM DPCDSLMINORNOMINEE@DPM LEFT OUTER JOIN RELATIONS@DPM ON DPCDSLMINORNOMINEE.GUARDIANRELATIONCODE=RELATIONS.ICODE ");
                gcstring.Append(" LEFT OUTER JOIN MULTICLTDESC@DPM ON DPCDSLMINORNOMINEE.MINORDPID=MULTICLTDESC.DPID ");
                gcstring.Append(" AND DPCDSLMINORNOMINEE.MINORCLIENTID=MULTICLTDESC.BOID ");
                // EXEORDER 2 selects the second nominee row, where the first method selects 1.
                gcstring.Append(" WHERE DPCDSLMINORNOMINEE.DELETED='0' AND EXEORDER=2 ");
                // Keeps only the row whose ACTIVETO is the latest for the same minor DP ID and
                // client ID. A null ACTIVETO is replaced by a far-future date on both sides, so an
                // open-ended row counts as the latest.
                gcstring.Append(" AND NVL(DPCDSLMINORNOMINEE.ACTIVETO,'31-DEC-2999')=(SELECT MAX(NVL(A.ACTIVETO,'31-DEC-2999'))ACTIVETO ");
                gcstring.Append(" FROM  DPCDSLMINORNOMINEE@DPM A WHERE DPCDSLMINORNOMINEE.MINORDPID=A.MINORDPID AND DPCDSLMINORNOMINEE.MINORCLIENTID=A.MINORCLIENTID ) ");
                // These two placeholders are bound below by name, not by position.
                gcstring.Append(" AND MULTICLTDESC.FIRM=:FIRMNUMBER");
                gcstring.Append(" AND LDMASTER.CINTERNALCODE=:CINTERNALCODE");
                gcstring.Append(" ORDER BY DPCDSLMINORNOMINEE.MINORDPID");

                #endregion

                OracleDataAdapter loAdapter = new OracleDataAdapter(gcstring.ToString(), loldclasslibrary.gcConn);
                // Oracle commands bind by position unless BindByName is set. With it, the
                // FIRMNUMBER and CINTERNALCODE values match their placeholders by name.
                loAdapter.SelectCommand.BindByName = true;
                // A null firm number or internal code is sent as DBNull, so the equality test
                // matches no row instead of raising an error.
                loAdapter.SelectCommand.Parameters.Add("FIRMNUMBER", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                loAdapter.SelectCommand.Parameters.Add("CINTERNALCODE", OracleDbType.Varchar2).Value = (object)cInternalCode ?? DBNull.Value;
                // The adapter is stored on the library object, so it stays reachable from there
                // after this method returns.
                loldclasslibrary.moDataadapter = loAdapter;
                int lpos = loldclasslibrary.moDataadapter.Fill(l_dt);
                ds.Tables.Add(l_dt);

                
                        // With no rows this returns an empty table and a count of 0 rather than
                        // null, and the connection is not closed.
                        loldclasslibrary.gcErrormessage = "Total Record(s)  : " + l_dt.Rows.Count.ToString();
                        return l_dt;
            }
                    catch (Exception ex)
                    {
                        int lnPos = 0;
                        // The line number is read from the stack trace text after the first .cs:
                        // marker. With no marker, or with the marker at the very start, lnPos
                        // stays 0.
                        if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, ".cs:"))
                        {
                            if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, ".cs:").Index > 0)
                            {
                                lnPos = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(".cs:", 0) + 6));
                            }
                        }
                        // The message names this method and that line number, and the same text
                        // goes to the error log together with the firm, the user and the SQL.
                        loldclasslibrary.gcErrormessage = "Error Message : " + ex.Message + Environment.NewLine + "Error Location : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line Number : " + lnPos.ToString();
                        loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, gcstring.ToString());
                        return null;
            }
        }
    }
}
