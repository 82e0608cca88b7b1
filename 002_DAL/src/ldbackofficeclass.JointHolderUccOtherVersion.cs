/*
 * Reads client records for one client code from an Oracle database into a DataTable, scoped to the
 * firm number held on the passed ldclasslibrary. The three methods share one pattern: they check
 * that the shared connection is open and the process bitness, bind the client code and firm number
 * by name, fill a table, and report the outcome through gcErrormessage. Each stores its adapter in
 * moDataadapter, so that field holds the most recent query's adapter. The connection is closed on
 * the bitness and empty-result paths but left open after a successful read, so callers must reopen
 * it after an empty result before the next call.
 */
using System;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class ldbackofficeclass
    {
        
        /// <summary>
        /// Returns the master record for a client, including holder names, categories, address,
        /// depository and status fields, or null with gcErrormessage set to explain why.
        /// </summary>
        public DataTable getJointHolder(String tcClientCode, ldclasslibrary loldclasslibrary)
        {

            #region Declarations
            string lcsqlstr;
            DataTable loDataTable;
            int lcErrorCode;
            #endregion
            #region Start

            // The method never opens the connection itself; the caller owns opening it, and a
            // closed connection is rejected before any work.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not opened.";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused, and the connection is closed here,
            // unlike the closed-connection branch above.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Invalid Process (This article does not let you to run a 32-bits using SQL-OLE DB driver on 64-bits OS.)";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            lcsqlstr = string.Empty;
            loDataTable = new DataTable();

            #endregion

            try
            {
                // The client code is the depository id and account number joined, so dpid "A1"
                // with account "23" matches client code "A123".
                lcsqlstr = "select cltdpid, cltactno, cltdpid||cltactno clientcode, fhname, jhname1, jhname2, jhname3, ";
                lcsqlstr = lcsqlstr + " firstholdcatg, jhcatg1, jhcatg2, jhcatg3, clttaxstatus, gddhth1, ";
                lcsqlstr = lcsqlstr + " cltacccatgvalue, res_ind, cltaccname, certno, certdate, ";
                lcsqlstr = lcsqlstr + " frmrefno, frmdate, frmrcvdate, frmentrydt, frmremarks, clttagno, ";
                lcsqlstr = lcsqlstr + " far_add1, far_add2, far_add3, far_add4, far_add5, far_add6, far_add7, ";
                lcsqlstr = lcsqlstr + " far_city, state_name, country_name, far_pincode, far_perind, ";
                lcsqlstr = lcsqlstr + " dpcode, dpname, dpadd1, cltstatuschange, cltstatuschangedt, ";
                lcsqlstr = lcsqlstr + " accopendt, incdt ";
                lcsqlstr = lcsqlstr + " from master where cltdpid||cltactno = :pClientCode";
                lcsqlstr = lcsqlstr + " and DPAM_ID = :pFirmnumber";
                lcsqlstr = lcsqlstr + " order by cltdpid, cltactno";
                // BindByName is needed because ODP.NET binds parameters by position by default; by
                // name, :pClientCode and :pFirmnumber match whatever order they appear in the SQL.
                OracleDataAdapter loAdapter = new OracleDataAdapter(lcsqlstr, loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                // A null client code or firm number is sent as DBNull, and an SQL comparison with
                // NULL is never true, so the query returns no rows and the method takes the "No
                // Data retrieved." path.
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pClientCode", (object)tcClientCode ?? DBNull.Value));
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter = loAdapter;
                // The returned count is not used; the decision below reads Rows.Count from the
                // table.
                long liRecCount = loldclasslibrary.moDataadapter.Fill(loDataTable);

                // An empty result is treated as a failure: null is returned and the connection is
                // closed, so the next call fails its open-connection check until the caller
                // reopens it.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data retrieved.";
                    return null;
                }
                // On success gcErrormessage carries the row count, for example three rows give
                // "Rows affected:3", so callers should not treat a non-empty message as an error.
                loldclasslibrary.gcErrormessage = "Rows affected:" + loDataTable.Rows.Count.ToString();

                return loDataTable;
            }
            catch (System.Exception ex)
            {
                // Any exception, including a database error, is turned into a null result with the
                // exception text in gcErrormessage; the connection is not closed on this path.
                loldclasslibrary.gcErrormessage = ex.Message;
                lcErrorCode = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "xddd.cs"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "xddd.cs").Index > 0)
                    {
                        lcErrorCode = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("xddd.cs", 0) + 6));
                    }

                }
                return null;
            }

        }

        /// <summary>
        /// Returns the unique client code (UCC) details for a client, combining depository,
        /// authorised-user, cash-segment and brokerage-definition data, or null with gcErrormessage
        /// set.
        /// </summary>
        public DataTable getUccDetails(String tcClientCode, ldclasslibrary loldclasslibrary)
        {

            #region Declarations
            string lcsqlstr;
            DataTable loDataTable;
            int lcErrorCode;
            #endregion
            #region Start

            // Same guard order as getJointHolder: a closed connection is rejected first, then the
            // bitness check, which also closes the connection.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not opened.";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Invalid Process (This article does not let you to run a 32-bits using SQL-OLE DB driver on 64-bits OS.)";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            lcsqlstr = string.Empty;
            loDataTable = new DataTable();

            #endregion

            try
            {
                lcsqlstr = "select da_dpid, da_dpname, da_expdt, da_outstandqty, au_name, au_designation, ";
                lcsqlstr = lcsqlstr + " s.ucc_custid, s.ucc_status, s.ucc_typ, s.ucc_family_id, ";
                lcsqlstr = lcsqlstr + " s.ucc_exchid, s.ucc_seg_ind, s.ucc_cli_type, s.ucc_orgstatus_cd, ";
                // trim is applied to ucc_accopndt and aliased back to its own name so consumers
                // read the column under the same name as the untrimmed fields.
                lcsqlstr = lcsqlstr + " ucc_reg_dt, trim (ucc_accopndt) as ucc_accopndt, ucc_dl_nos, ";
                lcsqlstr = lcsqlstr + " s.ucc_tm_id, ucc_lstupddt, ucc_long_name, ";
                lcsqlstr = lcsqlstr + " s.ucc_printname, c.af_gst, c.af_gst2, au_passport_no, au_country, ";
                lcsqlstr = lcsqlstr + " ucc_bse_profile_ind, ucc_full_add, ucc_dpid, ucc_acctnum ";
                // All joins are inner joins, so a client with no matching row in any one of the
                // four tables produces no rows at all rather than partial data.
                lcsqlstr = lcsqlstr + " from da_details join au_details on da_dpid = au_dpid ";
                lcsqlstr = lcsqlstr + " and da_acctnum = au_acctnum ";
                lcsqlstr = lcsqlstr + " join users_cash_segment s on s.ucc_dpid = au_dpid ";
                lcsqlstr = lcsqlstr + " and s.ucc_acctnum = au_acctnum ";
                // The brokerage definition is matched on exchange id and segment indicator, and
                // only rows whose trade code equals their own code are kept.
                lcsqlstr = lcsqlstr + " join cm_brok_defn c on c.cm_cd = s.ucc_exchid ";
                lcsqlstr = lcsqlstr + " and c.cm_brch_cd = s.ucc_seg_ind ";
                lcsqlstr = lcsqlstr + " and c.cm_trd_cd = c.cm_cd ";
                // The client-code filter sits in the join condition rather than a where clause,
                // which for inner joins gives the same rows.
                lcsqlstr = lcsqlstr + " and s.ucc_dpid||s.ucc_acctnum = :pClientCode";
                lcsqlstr = lcsqlstr + " and DPAM_ID = :pFirmnumber";

                OracleDataAdapter loAdapter = new OracleDataAdapter(lcsqlstr, loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pClientCode", (object)tcClientCode ?? DBNull.Value));
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter = loAdapter;
                // Unlike getJointHolder the fill count is not captured; the empty check below
                // reads it from the table.
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // An empty result closes the connection and returns null, matching the other two
                // methods.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data retrieved.";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Rows affected:" + loDataTable.Rows.Count.ToString();

                return loDataTable;
            }
            catch (System.Exception ex)
            {
                // Exceptions are reported only through gcErrormessage and a null result, leaving
                // the connection as it was.
                loldclasslibrary.gcErrormessage = ex.Message;
                lcErrorCode = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "xddd.cs"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "xddd.cs").Index > 0)
                    {
                        lcErrorCode = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("xddd.cs", 0) + 6));
                    }

                }
                return null;
            }

        }

        /// <summary>
        /// Returns the depository id, account number and the matching ecn_growth date for a
        /// client's genoptioni rows, or null with gcErrormessage set.
        /// </summary>
        public DataTable getGenOptionI(String tcClientCode, ldclasslibrary loldclasslibrary)
        {

            #region Declarations
            string lcsqlstr;
            DataTable loDataTable;
            int lcErrorCode;
            #endregion
            #region Start

            // Rejects a closed connection without closing or opening anything.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection is not opened.";
                return null;
            }

            // The bitness refusal closes the shared connection before returning null.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Invalid Process (This article does not let you to run a 32-bits using SQL-OLE DB driver on 64-bits OS.)";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            lcsqlstr = string.Empty;
            loDataTable = new DataTable();

            #endregion

            try
            {

                // Both tables are joined on the concatenated depository id and account number,
                // then narrowed by the conditions below.
                lcsqlstr = "select o.cltdpid,o.cltactno,m.cltopstdt from genoptioni o join ecn_growth m ";
                lcsqlstr = lcsqlstr + " on m.cltdpid||m.cltactno = o.cltdpid||o.cltactno ";
                lcsqlstr = lcsqlstr + " where o.cltdpid||o.cltactno = :pClientCode";
                // Only ecn_growth rows with record type '57' take part, so other record types for
                // the same client are ignored.
                lcsqlstr = lcsqlstr + " and m.recordtype = '57' ";
                // Broker code and segment must agree between the two tables, so one client can
                // yield several rows, one per matching broker and segment pair.
                lcsqlstr = lcsqlstr + " and o.cmbrkcd = m.cmbrkcd ";
                lcsqlstr = lcsqlstr + " and m.segment = o.segment ";
                // The date in ecn_growth must equal the genoptioni value in cltechn, so a
                // genoptioni row with no ecn_growth row of the same date is dropped.
                lcsqlstr = lcsqlstr + " and m.cltopstdt = o.cltechn ";
                lcsqlstr = lcsqlstr + " and DPAM_ID = :pFirmnumber";
                OracleDataAdapter loAdapter = new OracleDataAdapter(lcsqlstr, loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pClientCode", (object)tcClientCode ?? DBNull.Value));
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter = loAdapter;
                // Fills through the adapter stored on the shared object, replacing whatever
                // adapter the previous call left there.
                loldclasslibrary.moDataadapter.Fill(loDataTable);

                // No matching row closes the connection and returns null with "No Data
                // retrieved.", so callers must check for null before reading the table.
                if (loDataTable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data retrieved.";
                    return null;
                }
                // A non-empty result sets gcErrormessage to the row count even though the call
                // succeeded.
                loldclasslibrary.gcErrormessage = "Rows affected:" + loDataTable.Rows.Count.ToString();

                return loDataTable;
            }
            catch (System.Exception ex)
            {
                // The exception message is kept for the caller and null is returned; the
                // connection stays in whatever state the failure left it.
                loldclasslibrary.gcErrormessage = ex.Message;
                lcErrorCode = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "xddd.cs"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "xddd.cs").Index > 0)
                    {
                        lcErrorCode = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("xddd.cs", 0) + 6));
                    }

                }
                return null;
            }

        }

    }


}
