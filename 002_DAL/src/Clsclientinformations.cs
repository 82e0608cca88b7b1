/*
 * Runs two lookups against Oracle for one client: contact details for SMS, and a tree of
 * user-defined ID and mail fields. Both lookups use the connection, firm number, data adapter and
 * status message held on a shared ldclasslibrary object. The caller must open gcConn first. Each
 * method reports its outcome in gcErrormessage and returns a DataTable only when rows were found,
 * otherwise null. On failure it writes the exception, the line number taken from the stack trace
 * and the SQL text to the error log.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Data.OleDb;

namespace DAL
{
    public partial class clsClientInformation : DalDispose
    {
        #region getsmsdetail
        /// <summary>
        /// Reads six col_varcfield values (name, mobile, two emails, two addresses) from six
        /// aliases of udfgendata_cdsl, filtered by the firm number from loldclasslibrary and by the
        /// client code. On null, callers read gcErrormessage to tell a missing connection, a 32-bit
        /// process, no rows and an exception apart.
        /// </summary>
        public DataTable getsmsdetail(string tcClientCode, string tcbranchcode, ldclasslibrary loldclasslibrary)
        {
            // The connection is never opened here; it is left as it is and null is returned.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = Resources.CopyRight_Validation.Validateconnection;
                return null;
            }
            // A 32-bit process on a 64-bit OS is refused, and the connection is closed, so the
            // caller must reopen it before any further call.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This software requires 64-bit operating system.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string tcsql = String.Empty;
            StringBuilder loStringBuilder = new StringBuilder();
            DataSet loDataset = new DataSet();
            DataTable loDatatable = new DataTable();
            try
            {
                loStringBuilder.Append(" SELECT a.COL_VARCFIELD cClientNAME  , b.col_varcfield cMobile , ");
                loStringBuilder.Append(" c.col_varcfield cEmail1 , d.col_varcfield cEmail2, e.col_varcfield cAddress1 , f.col_varcfield cAddress2 ");
                loStringBuilder.Append(" FROM POSCLIENTMASTER  , udfgendata_cdsl a, udfgendata_cdsl b, udfgendata_cdsl c, udfgendata_cdsl d , udfgendata_cdsl e , udfgendata_cdsl f ");
                loStringBuilder.Append(" WHERE FIRMNO= :tnFirmnumber AND CLTCODE= :tcClientCode ");
                OracleDataAdapter loOracleDataAdapter = new OracleDataAdapter(loStringBuilder.ToString(), loldclasslibrary.gcConn);
                // The parameters are bound by their names, so the order in which they are added
                // does not matter.
                loOracleDataAdapter.SelectCommand.BindByName = true;
                loOracleDataAdapter.SelectCommand.Parameters.Add(new OracleParameter("tnFirmnumber", loldclasslibrary.gcFirmnumber));
                // A null client code is sent as DBNull; CLTCODE = NULL matches no row in SQL, so
                // the call ends in "No Record Found".
                loOracleDataAdapter.SelectCommand.Parameters.Add(new OracleParameter("tcClientCode", (object)tcClientCode ?? DBNull.Value));
                // The adapter is kept on the shared object, replacing any adapter a previous call
                // stored there, and Fill runs through that field.
                loldclasslibrary.moDataadapter = loOracleDataAdapter;
                int li_fill = loldclasslibrary.moDataadapter.Fill(loDatatable);
                loDataset.Tables.Add(loDatatable);
                // Only the empty result closes the connection; the success path leaves it open for
                // the caller.
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Record Found";
                    return null;
                }
                else
                {
                    // For example, three rows set the status to "Total Records Found 3".
                    loldclasslibrary.gcErrormessage = "Total Records Found " + loDatatable.Rows.Count.ToString();
                    return loDatatable;
                }

            }
            catch (Exception loException)
            {
                int li_Errorline = 0;
                if (Regex.IsMatch(loException.StackTrace, "line\\s*([0-9]+)"))
                {
                    if (Regex.Match(loException.StackTrace, "line\\s*([0-9]+)").Index > 0)
                    {
                        int.TryParse(Regex.Match(loException.StackTrace, "line\\s*([0-9]+)").Groups[1].Value, out li_Errorline);
                    }
                }
                // The text reads, for example, "Error : <message>", a newline, then "Function
                // Name: getsmsdetailAt Line : 57".
                loldclasslibrary.gcErrormessage = "Error : " + loException.Message + System.Environment.NewLine + "Function Name: " + MethodBase.GetCurrentMethod().Name + "At Line : " + li_Errorline.ToString();
                // The log receives the method name, stack trace, composed message, firm number,
                // user id and the SQL text; on this path the connection is not closed.
                loldclasslibrary.WriteToErrorLog(Convert.ToString(System.Reflection.MethodInfo.GetCurrentMethod().Name), loException.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loStringBuilder.ToString());
                return null;

            }
        }
        #endregion

        #region getuserdefinedetail
        /// <summary>
        /// The inner query joins eight udfgendata_cdsl rows, each to its UDFGENMETADATA_CDSL row on
        /// foundationid and ciinternalcode, and exposes four ID/mail pairs. The outer query walks a
        /// hierarchy from cInternalCode and returns the pairs as cIdealId1..4 and cIdealMail1..4.
        /// The connection, 64-bit and status handling match getsmsdetail.
        /// </summary>
        public DataTable getuserdefinedetail(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary
        loldclasslibrary)
        {
            // As in getsmsdetail, a connection that is not open yields null with the validation
            // message.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = Resources.CopyRight_Validation.Validateconnection;
                return null;
            }
            // The connection is closed before returning here as well.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This software requires 64-bit operating system.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string tcsql = String.Empty;
            StringBuilder loStringBuilder = new StringBuilder();
            DataSet loDataset = new DataSet();
            DataTable loDatatable = new DataTable();
            try
            {
                loStringBuilder.Append(" select cIdealId1,cIdealMail1,cIdealId2,cIdealMail2, cIdealID3,cIdealMail3,cIdealID4,cIdealMail4 from ");
                loStringBuilder.Append(" ( SELECT b.col_varcfield cIdealId2, c.col_varcfield cIdealMail2 , d.col_varcfield cIdealId3, e.col_varcfield cIdealMail3, ");
                loStringBuilder.Append(" f.col_varcfield cIdealId4, g.col_varcfield cIdealMail4 , a.col_varcfield cIdealId1, h.col_varcfield cIdealMail1 ");
                loStringBuilder.Append(" FROM POSCLIENTMASTER ,");
                // Every alias has its own metadata alias (a–m, b–n … h–t), so each field is
                // checked against its own metadata row.
                loStringBuilder.Append(" udfgendata_cdsl   a INNER JOIN UDFGENMETADATA_CDSL m On  a.foundationid=m.foundationid AND a.ciinternalcode = m.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   b INNER JOIN UDFGENMETADATA_CDSL n On  b.foundationid=n.foundationid AND b.ciinternalcode = n.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   c INNER JOIN UDFGENMETADATA_CDSL o On  c.foundationid=o.foundationid AND c.ciinternalcode = o.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   d INNER JOIN UDFGENMETADATA_CDSL p On  d.foundationid=p.foundationid AND d.ciinternalcode = p.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   e INNER JOIN UDFGENMETADATA_CDSL q On  e.foundationid=q.foundationid AND e.ciinternalcode = q.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   f INNER JOIN UDFGENMETADATA_CDSL r On  f.foundationid=r.foundationid AND f.ciinternalcode = r.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   g INNER JOIN UDFGENMETADATA_CDSL s On  g.foundationid=s.foundationid AND g.ciinternalcode = s.ciinternalcode , ");
                loStringBuilder.Append(" udfgendata_cdsl   h INNER JOIN UDFGENMETADATA_CDSL t On  h.foundationid=t.foundationid AND h.ciinternalcode = t.ciinternalcode ");
                // NVL(...,0)=0 treats a null IsDeleted as not deleted; only metadata without a
                // parenttype is kept.
                loStringBuilder.Append(" WHERE FIRMNO= :tnFirmnumber AND NVL(m.IsDeleted,0)=0 AND m.parenttype IS NULL ");
                loStringBuilder.Append(" AND NVL(n.IsDeleted,0)=0 AND n.parenttype IS NULL AND NVL(o.IsDeleted,0)=0 AND o.parenttype IS NULL ");
                loStringBuilder.Append(" AND NVL(p.IsDeleted,0)=0 AND p.parenttype IS NULL AND NVL(q.IsDeleted,0)=0 AND q.parenttype IS NULL ");
                loStringBuilder.Append(" AND NVL(r.IsDeleted,0)=0 AND r.parenttype IS NULL AND NVL(s.IsDeleted,0)=0 AND s.parenttype IS NULL ");
                loStringBuilder.Append(" AND NVL(t.IsDeleted,0)=0 AND t.parenttype IS NULL ");
                loStringBuilder.Append(" ) DATA ");
                // Oracle starts the tree at rows whose ciinternalcode equals the parameter. Each
                // row whose tagto equals a parent row's ciinternalcode becomes that parent's
                // child, repeatedly, so a start code with two tagged children yields three rows.
                loStringBuilder.Append(" START with ciinternalcode = :tcInternalCode ");
                loStringBuilder.Append(" CONNECT BY PRIOR ciinternalcode=tagto ");
                OracleDataAdapter loOracleDataAdapter = new OracleDataAdapter(loStringBuilder.ToString(), loldclasslibrary.gcConn);
                loOracleDataAdapter.SelectCommand.BindByName = true;
                loOracleDataAdapter.SelectCommand.Parameters.Add(new OracleParameter("tnFirmnumber", loldclasslibrary.gcFirmnumber));
                // A null internal code becomes DBNull, which matches no start row, so the result
                // is empty and null is returned.
                loOracleDataAdapter.SelectCommand.Parameters.Add(new OracleParameter("tcInternalCode", (object)cInternalCode ?? DBNull.Value));
                // The shared moDataadapter is overwritten here too, so it always refers to the
                // most recent lookup.
                loldclasslibrary.moDataadapter = loOracleDataAdapter;
                loldclasslibrary.moDataadapter.Fill(loDatatable);
                loDataset.Tables.Add(loDatatable);
                // An empty tree closes the connection and returns null; a non-empty one leaves the
                // connection open.
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Record Found";
                    return null;
                }
                else
                {
                    // The count includes every row of the walked tree, not only the start row.
                    loldclasslibrary.gcErrormessage = "Total Records Found " + loDatatable.Rows.Count.ToString();
                    return loDatatable;
                }

            }
            catch (Exception loException)
            {
                int li_Errorline = 0;
                // The line number is extracted with the same regular expression rule as in
                // getsmsdetail.
                if (Regex.IsMatch(loException.StackTrace, "line\\s*([0-9]+)"))
                {
                    if (Regex.Match(loException.StackTrace, "line\\s*([0-9]+)").Index > 0)
                    {
                        int.TryParse(Regex.Match(loException.StackTrace, "line\\s*([0-9]+)").Groups[1].Value, out li_Errorline);
                    }
                }
                // The method name inserted here is getuserdefinedetail, so log entries from the
                // two methods can be told apart.
                loldclasslibrary.gcErrormessage = "Error : " + loException.Message + System.Environment.NewLine + "Function Name: " + MethodBase.GetCurrentMethod().Name + "At Line : " + li_Errorline.ToString();
                // The connection is again left in whatever state the exception found it.
                loldclasslibrary.WriteToErrorLog(Convert.ToString(System.Reflection.MethodInfo.GetCurrentMethod().Name), loException.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loStringBuilder.ToString());
                return null;

            }
        }
        #endregion


    }
}
