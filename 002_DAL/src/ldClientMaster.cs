/*
 * Fetches client detail rows from msajag.client_details for a search, with a per-client
 * implementation flag and date taken from alderia.mclient_details. getsearchmaster guards the
 * shared ldclasslibrary connection and process bitness, then builds one wide SELECT whose NVL
 * defaults fill nullable columns. It can narrow that SELECT to one client and firm through bound
 * parameters, and it fills a DataTable through the library's moDataadapter. Rows come back as the
 * return value and status text in gcErrormessage.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    /// Declares only a parameterless constructor and getsearchmaster; any disposal behaviour comes
    /// from DalDispose.
    /// </summary>
    public class ldClientMaster : DalDispose
{
public ldClientMaster()
{
}
/// <summary>
/// Returns rows or null; null comes from a closed connection, a 32-bit process on a 64-bit OS, an
/// empty result or an exception.
/// </summary>
public System.Data.DataTable getsearchmaster(string lcFilter,Ldcommon.ldclasslibrary loldclasslibrary,Model.modUser CurrUserObj)
{
 if (loldclasslibrary.gcConn.State != ConnectionState.Open)
 {
  loldclasslibrary.gcErrormessage = "DataBase connection lost";
  return null;
 }
// The refusal closes gcConn, so the caller must reopen it before any further call through the same
// library.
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
string lcTempfilter = string.Empty;
if (!string.IsNullOrWhiteSpace(lcFilter))
{
// Exact match on client code and firm; with a blank lcFilter no restriction remains after '1 = 1',
// so all clients of all firms are returned.
lcTempfilter = " AND p.client_code = :clientcode AND p.firmnumber= :firmnumber";
}
DataTable loDatatable = new DataTable();
try {
 qry = " SELECT  p.CHEKLIST_APPLICABLE as CHEKLIST_APPLICABLE,NVL(lda.flag2,'') as IPFLAG, ";
 // Missing implementation dates come back as 1 Jan 1991 and most date columns below default to 1
 // Jan 1930, so callers can read them without null checks.
 qry += " NVL(lda.implementation_date,TO_DATE('1/1/1991','dd/mm/yyyy')) as IMPLEMENTATION_DATE,NVL(p.PERSONTYPE,'') as PERSONTYPE, ";
 qry +=" NVL(p.Entityname, '') as ENTITYNAME, NVL(p.nomineeentityname, '') AS NOMINEEENTITYNAME,NVL(p.corpintroducer, 'N') AS CORPINTRODUCER, ";
 qry +=" NVL(p.corpbranchst, CHR(0)) AS CORPBRANCHST,NVL(p.intrcode, '') as INTRCODE,NVL(p.intrname, '') as INTRNAME,NVL(p.intrcdsldpid, '') as INTRCDSLDPID, ";
 qry +=" NVL(p.intrdpacctno, '') as INTRDPACCTNO, NVL(p.intrmemnumber, '') AS INTRMEMNUMBER,NVL(p.subbroker, '') as SUBBROKER,NVL(p.training, '0') as TRAINING,NVL(p.placecode, '0') as PLACECODE, ";
 qry +=" NVL(p.grpcode, 0) as GRPCODE,NVL(p.hnicflag, '0') as HNICFLAG,NVL(p.sbcode, 0) as SBCODE,NVL(p.activeclientflag, 0) as ACTIVECLIENTFLAG, ";
 qry +=" NVL(p.POLLS_ALLOWED, CHR(0)) as POLLS_ALLOWED,NVL(p.POLLS_LIMIT, 0) as POLLS_LIMIT,NVL(p.POLLS_TOT_TRDE, 0) as POLLS_TOT_TRDE, ";
 qry +=" NVL(p.POLLS_TOT_NODAY, 0) as POLLS_TOT_NODAY,NVL(p.POLLS_FRM_STRDT, to_date('1/1/1930','dd/mm/yyyy')) as POLLS_FRM_STRDT,NVL(p.POLLS_CRT_MTH, 0) as POLLS_CRT_MTH, ";
 qry +=" NVL(p.POLLS_CRT_YR, 0) as POLLS_CRT_YR,NVL(p.POLLS_CRT_BLNC, 0) as POLLS_CRT_BLNC,NVL(p.POLLS_STATUS, '') as POLLS_STATUS, ";
 // CASHROLLING here and the TMPR, TMPD and TMPN columns below are constants, not read from any
 // table, so every row carries the same values.
 qry +=" NVL(p.POLLS_FRM_CTDT, to_date('1/1/1930','dd/mm/yyyy')) as POLLS_FRM_CTDT,'N' as CASHROLLING, ";
 qry +=" NVL(p.sbpercentage, 0) as SBPERCENTAGE,NVL(p.sbdays, 0) as SBDAYS,NVL(p.clearingmemberid, '') as CLEARINGMEMBERID, ";
 qry +=" NVL(p.nsecmid, '') as NSECMID,NVL(p.nseirno, '') as NSEIRNO,NVL(p.nsesbmid, '') as NSESBMID,NVL(p.mcxccmid, '') as MCXCCMID, ";
 qry +=" NVL(p.mcxcmmid, '') as MCXCMMID,NVL(p.mcxccirno, '') as MCXCCIRNO,NVL(p.mcxirno, '') as MCXIRNO,NVL(p.mcxsbinstno, '') as MCXSBINSTNO, ";
 qry +=" NVL(p.ncdexpmid, '') as NCDEXPMID,NVL(p.ncdexirno, '') as NCDEXIRNO,NVL(p.bsecmid, '') as BSECMID,NVL(p.bseirno, '') as BSEIRNO, ";
 qry +=" NVL(p.bsesbid, '') as BSESBID,NVL(p.companystatus, '') as COMPANYSTATUS,NVL(p.companyno, '') as COMPANYNO, ";
 qry +=" NVL(p.companynodetail, '') as COMPANYNODETAIL,NVL(p.tradingpref, '') as TRADINGPREF,NVL(p.blackdet, '') as BLACKDET, ";
 qry +=" NVL(p.blackdaysaudit, 0) as BLACKDAYSAUDIT,NVL(p.blackdaysmtm, 0) as BLACKDAYSMTM, ";
 qry +=" NVL(p.blackdaysholders, 0) as BLACKDAYSHOLDERS,NVL(p.blackdaysfo, 0) as BLACKDAYSFO, ";
 qry +=" NVL(p.blackdaysmms, 0) as BLACKDAYSMMS,NVL(p.blackdaysfi, 0) as BLACKDAYSFI, ";
 qry +=" NVL(p.blackdaysipt, 0) as BLACKDAYSIPT,NVL(p.blackdaysinspection, 0) as BLACKDAYSINSPECTION, ";
 qry +=" NVL(p.blackdaysap, 0) as BLACKDAYSAP,NVL(p.svcpflag, '') as SVCPFLAG,NVL(p.addsubid, '') as ADDSUBID, ";
 qry +=" NVL(p.addsubtitle, '') as ADDSUBTITLE,NVL(p.addsublgnm, '') as ADDSUBLGNM,NVL(p.addsubdt, to_date('1/1/1930','dd/mm/yyyy')) as ADDSUBDT, ";
 qry +=" NVL(p.deletesubdt, to_date('1/1/1930','dd/mm/yyyy')) as DELETESUBDT,NVL(p.deletesublg, '') as DELETESUBLG, ";
 qry +=" NVL(p.familymembercode, 0) as FAMILYMEMBERCODE,0 as TMPR01, ";
 qry +=" '' as TMPR02,to_date('1/1/1930','dd/mm/yyyy') as TMPD01,to_date('1/1/1930','dd/mm/yyyy') as TMPD02,0 as TMPN01,0 as TMPN02,NVL(p.gstin, '') as GSTIN,NVL(p.poaflag, '') as POAFLAG, ";
 qry +=" NVL(p.poaexesharesitelimit, 0) as POAEXESHARESITELIMIT,NVL(p.poaexesharesitetrdlimit, 0) as POAEXESHARESITETRDLIMIT, ";
 qry +=" NVL(p.poaexesharesitetd, to_date('1/1/1930','dd/mm/yyyy')) as POAEXESHARESITETD,NVL(p.poaexesharesitelg, '') as POAEXESHARESITELG ";
 qry +="  FROM msajag.client_details p ";
 // Only mclient_details rows with process_id 7 whose FROM_DATE day is today or earlier join; the
 // char round-trip drops the time of day on both sides. If several such rows exist for one client
 // and firm, that client appears once per row.
 qry += " LEFT JOIN ( SELECT client_code,firmnumber,implementation_date,flag2,ipinstallerdisplayname  FROM  alderia.mclient_details where process_id=7 AND  to_date(to_char(sysdate,'DD-MM-YYYY'),'DD-MM-YYYY') >=to_date(to_Char(FROM_DATE,'DD-MM-YYYY'),'DD-MM-YYYY') ) lda ON lda.client_code=p.client_code AND lda.firmnumber=p.firmnumber";
 qry +=" WHERE  1 = 1 ";
 qry +="" + lcTempfilter + "";
 // TO_NUMBER sorts codes numerically, so '9' comes before '10'; a non-numeric client_code raises
 // an Oracle error and ends in the catch.
 qry +=" ORDER BY to_number(p.client_code) ";
 OracleDataAdapter loAdapter = new OracleDataAdapter(qry, loldclasslibrary.gcConn);
 // BindByName makes :clientcode and :firmnumber bind by name rather than by the order in which
 // parameters are added.
 loAdapter.SelectCommand.BindByName = true;
 // Parameters are added only when the filter clause was appended, keeping placeholders and
 // parameters in step.
 if (!string.IsNullOrWhiteSpace(lcFilter))
 {
  loAdapter.SelectCommand.Parameters.Add("clientcode", lcFilter);
  loAdapter.SelectCommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
 }
 loldclasslibrary.moDataadapter = loAdapter;
 // The adapter is stored on the library before filling, so it remains available there after this
 // call returns.
 int li_cnt=loldclasslibrary.moDataadapter.Fill(loDatatable);
if (loDatatable.Rows.Count == 0)
{
if (loldclasslibrary.gcConn.State == ConnectionState.Open)
{
loldclasslibrary.gcConn.Close();
}
loldclasslibrary.gcErrormessage = "No Record Found in this range";
return null;
}
// The success text ends in the row count, for example 'Data Retrieved Successfully. 12'.
loldclasslibrary.gcErrormessage = "Data Retrieved Successfully. " + loDatatable.Rows.Count.ToString();
return loDatatable;
}
catch (Exception e)
{
// Any exception returns null with its message in gcErrormessage, and leaves the connection open.
loldclasslibrary.gcErrormessage = e.Message;
return null;
}
}
}
}
