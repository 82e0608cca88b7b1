/*
 * Reads the client detail rows for one internal code within the session's firm and adds a
 * relationship column built from two control-code description lookups, running an Oracle query on
 * the caller's connection. The passed library object supplies the connection and firm number, and
 * it receives status and error text. The connection must already be open. On any failure the
 * method returns null and leaves the reason in gcErrormessage.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Configuration.Assemblies;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{
    public partial class clsClientInformation : DalDispose
    {
      

            public DataTable getThirdminornomineedetail(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)

            {

                // The connection must be opened before this call. Nothing is queried until it is.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "First You have to Open the database Connection";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused and the connection is closed, so the
                // caller has to reopen it before trying again.
                if ((Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess))
                {
                    loldclasslibrary.gcErrormessage = "Run This Software in 64 Bit Operating system";
                    if ((loldclasslibrary.gcConn.State == ConnectionState.Open)) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                string cqueryh = string.Empty;
                StringBuilder cquery = new StringBuilder();
                DataSet lods = new DataSet();

                DataTable dt = new DataTable();

                try
                {
                    // The relationship column joins the two descriptions with a dash. Oracle
                    // treats a null operand of || as empty, so a missing description still gives a
                    // value such as "X-".
                    cquery.Append(@"select a.*,d.description || '-' || f.description as relationship  from cldetails a ");
                    // These inner joins drop every row when the firm has no control row for either
                    // module code. More than one matching control row repeats each detail row.
                    cquery.Append(@" inner join fnbRokerControlCode c on (a.firmnumber=c.firmnumber and c.module_control_code='FRB/CNT/001/0000') ");
                    cquery.Append(@"left outer join fnbRokerDescription d on (c.firmnumber=d.firmnumber and c.control_code=d.maintain_code)");
                    cquery.Append(@" inner join fnbRokerControlCode e on (a.firmnumber=e.firmnumber and e.module_control_code='FRB/REL/001/0000') ");
                    cquery.Append(@"left outer join fnbRokerDescription f on (e.firmnumber=f.firmnumber and e.control_code=f.maintain_code) ");
                    cquery.Append(@"where a.firmnumber = :firmnumber  and a.internalcode = :internalcode");

                    OracleCommand locmd = new OracleCommand(cquery.ToString(), loldclasslibrary.gcConn);
                    // Parameters are matched by their :name rather than by the order they were
                    // added.
                    locmd.BindByName = true;
                    locmd.Parameters.Add(new OracleParameter("firmnumber", loldclasslibrary.gcFirmnumber));
                    locmd.Parameters.Add(new OracleParameter("internalcode", cInternalCode));

                    // The adapter is stored on the shared library object and is replaced on each
                    // call.
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(locmd);
                    int n = loldclasslibrary.moDataadapter.Fill(dt);
                    lods.Tables.Add(dt);
                    // The count is appended directly, so three rows give "Record Found3".
                    loldclasslibrary.gcErrormessage = "Record Found" + dt.Rows.Count.ToString();
                    return dt;


                }


                catch (Exception ex)
                {

                    int int1;

                    if (Regex.IsMatch(ex.StackTrace, ".cs\\:line"))
                    {
                        if (Regex.Match(ex.StackTrace, ".cs\\:line").Index > 0)
                        {
                            int.TryParse(Regex.Match(ex.StackTrace, ".cs\\:line (\\d+)").Groups[1].Value, out int1);
                        }
                        else
                        {
                            int1 = 0;
                        }
                    }
                    else
                    {
                        int1 = 0;
                    }

                    loldclasslibrary.gcErrormessage = " Error Occured While Retriving GRPSlabInfo  Due to " + ex.Message + Environment.NewLine + " When Execute Method "
                          + MethodInfo.GetCurrentMethod().Name + " at Line no :" + int1;

                    // The logged entry includes the query text, the firm and the user id.
                    loldclasslibrary.WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, cquery.ToString());
                    return null;
                }
            }

    }
}
