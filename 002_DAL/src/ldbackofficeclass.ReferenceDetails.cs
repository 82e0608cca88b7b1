/*
 * Reads details of one client from the genoption table. It uses the client code passed in and the
 * firm number held on the ldclasslibrary object, which also supplies the open Oracle connection.
 * Both methods follow the same path: refuse to run without an open connection or in a 32-bit
 * process on a 64-bit OS, build a SELECT, fill a DataTable through an OracleDataAdapter, then
 * report the outcome in gcErrormessage. They return the table on success and null otherwise, so
 * callers check for null and read gcErrormessage. The adapter used is left in moDataadapter.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
public partial class ldbackofficeclass : DalDispose
{
/// <summary>
/// Returns the contact and tax fields of one client row, with every column wrapped in NVL and
/// aliased to an upper-case name.
/// </summary>
public System.Data.DataTable getGenOptionVIGridII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
{
// This check runs before the platform check, so a closed connection reports the connection message
// even when the process is 32-bit.
if (loldclasslibrary.gcConn.State != ConnectionState.Open)
{

loldclasslibrary.gcErrormessage = "DataBase Connection Failed";
return null;
}
// True only for a 32-bit process on a 64-bit OS; the connection is then closed before null is
// returned.
if ((Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess))
{

loldclasslibrary.gcErrormessage = "Platform Target mode is set to 'x86' mode, please make it'Any CPU mode'";
if (loldclasslibrary.gcConn.State == ConnectionState.Open)
{
loldclasslibrary.gcConn.Close();
}
return null;
}
string qry = string.Empty;
DataTable loDatatable = new DataTable();
try
{
qry = " SELECT  NVL(p.ldname, '') as LDNAME, NVL(p.department, '') as DEPARTMENT, ";

qry += " NVL(p.mobilenumber, '') as MOBILENUMBER, NVL(p.emailid, '') as EMAILID, ";
qry += " NVL(p.introducedby, '') as INTRODUCEDBY, NVL(p.independentfdlr, '') as INDEPENDENTFDLR, ";
qry += " NVL(p.taxnumber, '') as TAXNUMBER, NVL(p.gstnumber, '') as GSTNUMBER, ";
qry += " NVL(p.remarks, '') as REMARKS, NVL(p.oemail, '') as OEMAIL, NVL(p.SHORTNAME, '') as SHORTNAME ";
qry += "  FROM genoption p  WHERE p.ldcode = :clientcode";
qry += " AND p.firmnumber= :firmnumber";
qry += " ORDER BY to_number(ldcode) ";
OracleDataAdapter loAdapter = new OracleDataAdapter(qry, loldclasslibrary.gcConn);
// With binding by name, the order of the Add calls need not match the order of the placeholders in
// the SQL.
loAdapter.SelectCommand.BindByName = true;
loAdapter.SelectCommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
loAdapter.SelectCommand.Parameters.Add("clientcode", tcClientCode);
loldclasslibrary.moDataadapter = loAdapter;
loldclasslibrary.moDataadapter.Fill(loDatatable);

// An empty result closes the shared connection, unlike the exception path, so later calls on the
// same object fail the connection check until it is reopened.
if (loDatatable.Rows.Count == 0)
{
if (loldclasslibrary.gcConn.State == ConnectionState.Open)
{
loldclasslibrary.gcConn.Close();
}


loldclasslibrary.gcErrormessage = "No Record Found in this range";
return null;
}
// The row count is appended to the message, so one row gives "Data Retrieved Successfully. 1".
loldclasslibrary.gcErrormessage = "Data Retrieved Successfully. " + loDatatable.Rows.Count.ToString();
return loDatatable;
}
catch (Exception ex)
{
// Any exception yields null, leaves the connection open and puts its message in gcErrormessage.
loldclasslibrary.gcErrormessage = ex.Message;
return null;
}
} //End of Function
/// <summary>
/// Builds one result set by UNION ALL: the client's own row, one row per genoption entry of the
/// firm with its ldname2, and the rows added by the loop below.
/// </summary>
public System.Data.DataTable getReferenceDetails(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
{
if (loldclasslibrary.gcConn.State != ConnectionState.Open)
{

loldclasslibrary.gcErrormessage = "DataBase Connection Failed";
return null;
}
if ((Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess))
{

loldclasslibrary.gcErrormessage = "Platform Target mode is set to 'x86' mode, please make it'Any CPU mode'";
if (loldclasslibrary.gcConn.State == ConnectionState.Open)
{
loldclasslibrary.gcConn.Close();
}
return null;
}
string qry = string.Empty;
DataTable loDatatable = new DataTable();
try
{
qry = " SELECT TO_CHAR(ldcode) AS LDCODE, NVL(ldname || ' ' || ldname3,'') AS FULLNAME , ";
qry += " '' as MOPER,'' as BY1,'' AS BY2,'' AS BY3,";
qry += " '' as MDEPT,'' as FIN,'' as NORM, ";
qry += " to_char('/dev/null', MDEPT_REMARKS:FIN_REMARKS:NORM_REMARKS AS REMARKS ";
qry += "  FROM genoption p  WHERE ldcode = :clientcode";
qry += " AND firmnumber= :firmnumber";
qry += "    UNION ALL        ";
qry += " SELECT TO_CHAR(ldcode) AS LDCODE, NVL(ldname2,'') AS FULLNAME , '' as MOPER,'' as BY1,'' AS BY2,'' AS BY3, '' as MDEPT,'' as FIN,'' as NORM, '' AS REMARKS ";
qry += "  FROM genoption p  WHERE firmnumber= :firmnumber";

for (int li_i = 5; li_i <= 20; li_i++)
{
qry += "    UNION ALL         SELECT to_number(degm.glcode)" + (li_i).ToString() + " , degm.gldesc,  " + (li_i).ToString() + "  as MOPER, ";
qry += "  as BY1,'' AS BY2,'' AS BY3, '' as MDEPT,'' as FIN,'' as NORM,  to_char('/dev/null', MDEPT_REMARKS:FIN_REMARKS:NORM_REMARKS AS REMARKS ";
qry += "  FROM genoption p  WHERE ldcode = :clientcode";
qry += " AND firmnumber= :firmnumber";
qry += "  AND degm.firmnumber = p.firmnumber ";
qry += "  AND degm.glcode = p.glcode" + (li_i).ToString() + " AND degm.glcode IS NOT NULL ";
qry += "  AND degm.firmnumber= :firmnumber";
}

OracleDataAdapter loAdapter = new OracleDataAdapter(qry, loldclasslibrary.gcConn);
// :firmnumber appears several times in this query, and binding by name lets the single parameter
// serve every occurrence.
loAdapter.SelectCommand.BindByName = true;
loAdapter.SelectCommand.Parameters.Add("clientcode", tcClientCode);
loAdapter.SelectCommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
loldclasslibrary.moDataadapter = loAdapter;
loldclasslibrary.moDataadapter.Fill(loDatatable);

if (loDatatable.Rows.Count == 0)
{
if (loldclasslibrary.gcConn.State == ConnectionState.Open)
{
loldclasslibrary.gcConn.Close();
}


loldclasslibrary.gcErrormessage = "No Record Found in this range";
return null;
}
loldclasslibrary.gcErrormessage = "Data Retrieved Successfully. " + loDatatable.Rows.Count.ToString();
return loDatatable;
}
catch (Exception ex)
{
loldclasslibrary.gcErrormessage = ex.Message;
return null;
}
} //End of Function
}//Class
}//DAL
