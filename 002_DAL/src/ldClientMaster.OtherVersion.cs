/*
 * Lists client master records from Oracle for a search, one row per client code, with city, area,
 * category and lookup-value columns joined in. getsearchmaster checks the shared ldclasslibrary
 * connection and process bitness, builds the SQL, optionally adds a bound code and firm filter,
 * and fills a DataTable through the library's moDataadapter. Status goes back through
 * gcErrormessage, and a null result means a guard failed, nothing matched or an exception was
 * caught. The caller must open gcConn first: this code never opens it, and it closes it on the
 * bitness and no-rows paths.
 */
using Model;
using Ldcommon;
using Ldglobals;
using System;
using System.Linq;
using System.Data;
using System.Diagnostics;

namespace DAL
{
    public class ldClientMaster
    {
        public ldClientMaster()
        {

        }

        #region method to get Client list
        /// <summary>
        /// A blank or whitespace lcFilter returns every client across all firms, because the firm
        /// condition is only added together with the code filter.
        /// </summary>
        public DataTable getsearchmaster(string lcFilter, ldclasslibrary loldclasslibrary, modUser CurrUserObj)
        {
            String lcsql, lcsql1;
            DataTable loviclientgendtl;
            Int32 lnerrorposition;
            Oracle.ManagedDataAccess.Client.OracleCommand locommand;


            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle Connection not opened";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused and the connection closed, so later calls
            // through the same library fail the open-connection check until the caller reopens it.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This is a 32 bit process. unable to proceed further";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            lcsql = string.Empty;
            lcsql1 = string.Empty;
            if (!string.IsNullOrWhiteSpace(lcFilter))
                lcsql1 = " and upper(nvl(cs_cd,'N')) like '%' || upper(:filter) || '%' and firm_conn = :firm ";
            loviclientgendtl = new DataTable();

            try
            {

                lcsql = "select case when status_cd = 'A' then '0.jpg' else '1.jpg' end as ico,cl_code,a.cs_cd,a.gcty_code,cs_name,nvl(b.mbva_value,'') as mbva_value,nvl(cs_bnkac,'') as cs_bnkac ,nvl(pan_gir_no,'') as pan_gir_no, ";
                // rank() keeps each cs_cd's row with the latest cs_addldt, with the lowest
                // applsrno breaking ties; rows equal on both get rank 1 together and all appear.
                lcsql = lcsql + "nvl(cs_add1,'') as cs_add1,nvl(cs_dtofagmt,'') as cs_dtofagmt,applsrno,c.gcty_name,d.gcta_name ,nvl(e.CATEGORY_CD,'') as CATEGORY_CD FROM (select w.*,rank() over (partition by cs_cd order by cs_addldt desc ,applsrno asc) rnk from client_mstr w) a ";
                lcsql = lcsql + "left outer join (select mbvad_code,mbva_value from mbrokdt where upper(mbvad_code) in ('1000','1004','1005','1101')) b  on  a.app_rel_cmnt02 = b.mbvad_code ";
                // Inner join: a client whose gcty_code finds no gcitymast row is dropped, and a
                // non-numeric gcty_code makes TO_NUMBER raise an Oracle error that ends in the
                // catch.
                lcsql = lcsql + "inner join gcitymast c on TO_NUMBER(a.gcty_code) = c.gcty_code ";
                lcsql = lcsql + "left outer join gctamast d on  TO_NUMBER(a.gcta_code) = d.gcta_code ";
                lcsql = lcsql + "left outer join (select category_cd,cs_cd as cat_cs_cd from ld_cmcategory) e on a.cs_cd = e.cat_cs_cd ";
                lcsql = lcsql + "where rnk =1 ";
                lcsql = lcsql + lcsql1;
                lcsql = lcsql + " order by cs_name";

                locommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcsql, loldclasslibrary.gcConn);
                locommand.BindByName = true;
                if (!string.IsNullOrWhiteSpace(lcFilter))
                {
                    locommand.Parameters.Add("filter", lcFilter);
                    locommand.Parameters.Add("firm", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                }
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(locommand);
                loldclasslibrary.moDataadapter.Fill(loviclientgendtl);

                // An empty result returns null with 'recnotfound' rather than an empty table, so
                // callers test for null.
                if (loviclientgendtl.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "recnotfound";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Records found: " + loviclientgendtl.Rows.Count;
                return loviclientgendtl;
            }
            catch (Exception e)
            {
                loldclasslibrary.gcErrormessage = e.Message;
                lnerrorposition = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @":line \d"))
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line \d").Index > 0)
                        lnerrorposition = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @":line (\d+)").Groups[1].Value);
                return null;
            }
        }
        #endregion method to get Client list
    }
}
