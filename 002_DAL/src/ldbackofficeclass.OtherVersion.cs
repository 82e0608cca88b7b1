/*
 * Reads back-office client details from Oracle through the connection and adapter held on a shared
 * ldclasslibrary object, returning each result as a DataTable or null. All three methods follow
 * one path: reject a closed connection, reject a 32-bit process on a 64-bit operating system,
 * build a fixed SQL text, bind the caller's client code or name plus the library's firm number,
 * and fill a new table. Results are reported through gcErrormessage, which gets a failure text,
 * the exception message, or a row-count text on success, so callers must test the returned table
 * for null rather than the message. An empty result closes the shared connection, so a later call
 * on the same library object fails its open-connection check until the connection is reopened; an
 * exception leaves the connection open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Holds no fields of its own; each method works only on the ldclasslibrary passed in, writing
    /// that object's moDataadapter and gcErrormessage.
    /// </summary>
    public class ldbackofficeclass
    {
        public ldbackofficeclass()
        { }

        /// <summary>
        /// Returns the full detail of one client, matched by the library's firm number and the
        /// given client code (boid), joined with demat, depository, nomination and address data;
        /// returns null on any failure or when nothing matches.
        /// </summary>
        public DataTable getBackOfficeI(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            // Checked before the platform check, so a closed connection reports this message even
            // when the process would also be turned away below.
            if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
            {
                loldclasslibrary.gcErrormessage = "Connect with Database";
                return null;
            }
            // Turns away a 32-bit process on a 64-bit operating system; a 64-bit process, or any
            // process on a 32-bit system, passes. Unlike the closed-connection case, this path
            // also closes the connection before returning.
            if (System.Environment.Is64BitOperatingSystem & !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This application can't Run in 64 bit mode";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lspString = string.Empty;
            DataTable loldt = new DataTable();
            try
            {
                lspString = "";
                lspString += " SELECT ";
                lspString += "    cm.clientname clname,";
                lspString += "    cm.boid boid,";
                // Each address line falls back to a single space and the lines are joined with no
                // separator: with only add1 set to 'A' the column is 'A' plus two spaces, and with
                // no address row at all it is three spaces.
                lspString += "    nvl(cad.add1,' ')||nvl(cad.add2,' ')||nvl(cad.add3,' ') address,";
                lspString += "    cad.email emailid,";
                lspString += "    cad.phoneno phone1,";
                lspString += "     cad.telno telno2,";
                lspString += "     cad.fax1 fax1,";
                lspString += "     cad.mobile mobileno,";
                lspString += "    cad.pincode pincode,";
                lspString += "    cad.city city,";
                lspString += "    cm.triplicate_mst_cd triplicate_mst_cd,";
                lspString += "    cad.custodian_code cdesc,";
                lspString += "    dp.dpm_id dpm_id,";
                lspString += "    dp.dpm_dpid dp_id,";
                lspString += "    dp.dpm_deleted_ind dpm_deleted_ind,";
                lspString += "    ddm.demat_detl demat_detl,";
                // Formatted in Oracle, so the column reaches the DataTable as text in day, month
                // abbreviation, year form rather than as a date; the month abbreviation follows
                // the session's date language.
                lspString += "    to_char(ddm.demat_date,'dd-MON-yyyy') demat_date,";
                lspString += "    nm.nmnmntid nmnmntid,";
                lspString += "    nm.nmrelid nmrelid,";
                lspString += "    nm.nmfirstname fname,";
                lspString += "    nm.nmmdname mdname,";
                lspString += "    nm.nmgurdname ssname,";
                lspString += "    nm.nmfathname fathername,";
                lspString += "    nmadd.add1 address1,";
                lspString += "    nmadd.add2 address2,";
                lspString += "    nmadd.add3 address3,";
                lspString += "    nmadd.pincode pincode1,";
                lspString += "    nmadd.city address_city,";
                lspString += "    nmadd.city_descr akacity";
                lspString += "     FROM ";
                lspString += "          client_mstr cm,";
                // client_LIST supplies no selected column; being outer-joined it never drops a
                // client, but several matching list rows would repeat the client row.
                lspString += "          client_LIST clst,";
                lspString += "          client_demat_dtls ddm,";
                lspString += "          dp_mstr dp,";
                lspString += "          nomination_mstr nm,";
                lspString += "          client_addr_mstr cad,";
                lspString += "          nomination_addr_mstr nmadd";
                // The (+) marks the optional side of an Oracle outer join: the client_mstr row for
                // the firm and code is kept, and columns of missing joined rows come back as
                // DBNull. Joined rows multiply, so a client with two nominee rows gives two result
                // rows, each repeating the client columns.
                lspString += "       WHERE clst.firm_cd (+) = cm.firm_cd";
                lspString += "          AND clst.part_no(+) = cm.part_no_1";
                lspString += "          AND clst.entity_type(+) = 'CLIENT'";
                lspString += "          AND cm.boid=ddm.boid(+)";
                lspString += "          AND cm.firm_cd=ddm.firm_cd(+)";
                // dp hangs off ddm rather than cm, so depository columns are filled only when a
                // demat row exists and its dpm_dpid matches a dp_mstr row.
                lspString += "          AND dp.dpm_dpid(+)=ddm.dpm_dpid";
                lspString += "          AND cm.firm_cd=dp.firm_cd(+)";
                lspString += "          AND cm.boid=nm.boid(+)";
                lspString += "          AND cm.firm_cd=nm.firm_cd(+)";
                // Nominee addresses follow from the nominee's nmrelid, so they are empty whenever
                // the client has no nomination row.
                lspString += "          AND nm.nmrelid=nmadd.nmrelid(+)";
                lspString += "          AND cm.firm_cd=nmadd.firm_cd(+)";
                lspString += "          AND cm.boid=cad.boid(+)";
                lspString += "          AND cm.firm_cd=cad.firm_cd(+)";
                // Both values are bound below instead of being concatenated, so the SQL text stays
                // the same whatever the inputs contain.
                lspString += "          AND cm.firm_cd = :firmcd";
                lspString += "          AND cm.boid = :boid";

                // The adapter is stored on the shared library object, replacing any adapter an
                // earlier call left there; this constructor wraps the text in a SelectCommand on
                // gcConn.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lspString, loldclasslibrary.gcConn);
                // BindByName is not set, so the Oracle command binds by position and these two Add
                // calls must stay in the same order as :firmcd and :boid in the text. A null firm
                // number or client code is sent as DBNull; cm.boid = NULL is never true, so such a
                // call ends with 'Data is not available'.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firmcd", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("boid", (object)tcClientCode ?? DBNull.Value));
                // Fill adds the query's rows to the new table, whose column names are the SQL
                // aliases.
                loldclasslibrary.moDataadapter.Fill(loldt);
                // Only this no-match path closes the shared connection before returning null;
                // success and exceptions leave it open.
                if (loldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Data is not available";
                    return null;
                }
                // Success also writes to gcErrormessage, e.g. 'Rows Count :3' for three rows.
                loldclasslibrary.gcErrormessage = "Rows Count :" + loldt.Rows.Count.ToString();
                return loldt;
            }
            catch (Exception ex)
            {
                // Any exception returns null with its message in gcErrormessage.
                loldclasslibrary.gcErrormessage = ex.Message;
                int ERROR_LINE_NUMBER = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                        ERROR_LINE_NUMBER = Convert.ToInt32(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Lists clients whose name starts with the first character of tcClientName, with
        /// depository, demat and remarks data; returns null on any failure or when nothing matches.
        /// </summary>
        public DataTable getGridBackOfficeI(string tcClientName,ldclasslibrary loldclasslibrary)
        {
            if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
            {
                loldclasslibrary.gcErrormessage = "Connect with Database";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem & !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This application can't Run in 64 bit mode";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lspString = string.Empty;
            DataTable loldt = new DataTable();
            try
            {
                // DISTINCT removes rows repeated identically across the joins; no aliases are
                // given, so the DataTable columns carry the plain column names.
                lspString = " SELECT  ";
                lspString += "distinct cm.clientname,";
                lspString += "cm.boid,";
                lspString += "dp.dpm_name,";
                lspString += "dp.dpm_id,";
                lspString += "dp.dpm_dpid,";
                lspString += "ddm.demat_detl,";
                lspString += "ddm.demat_date,";
                lspString += "rd.rmks_category,";
                lspString += "rd.reason";
                lspString += "     FROM ";
                lspString += "          client_mstr cm,";
                lspString += "          client_demat_dtls ddm,";
                lspString += "          dp_mstr dp,";
                lspString += "          remarks_reason rd";
                lspString += "     WHERE cm.boid=ddm.boid(+)";
                lspString += "          AND cm.firm_cd=ddm.firm_cd(+)";
                lspString += "          AND dp.dpm_dpid(+)=ddm.dpm_dpid";
                lspString += "          AND cm.firm_cd=dp.firm_cd(+)";
                // remarks_reason is joined without (+), so only clients with at least one remarks
                // row for their firm appear, and a client with two remarks rows of different
                // reasons appears twice.
                lspString += "          AND cm.boid=rd.boid";
                lspString += "          AND cm.firm_cd=rd.firm_cd";
                // No firm filter is applied to cm, so matching clients of every firm are returned.
                lspString += "          AND cm.clientname LIKE :clientname";
                // Only the first character is kept: 'Xyz' becomes 'X%'. Oracle LIKE is
                // case-sensitive, so 'xyz' gives 'x%'. An empty or null tcClientName throws here,
                // inside the try, so the call returns null with the exception text in
                // gcErrormessage.
                string lcNamePattern = tcClientName.Substring(0, 1) + "%";
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lspString, loldclasslibrary.gcConn);
                // With a single placeholder, positional binding cannot pair the value with the
                // wrong marker.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("clientname", lcNamePattern));
                loldclasslibrary.moDataadapter.Fill(loldt);
                // As in getBackOfficeI, no match closes the shared connection before the null
                // return.
                if (loldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Data is not available";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Rows Count :" + loldt.Rows.Count.ToString();
                return loldt;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int ERROR_LINE_NUMBER = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                        ERROR_LINE_NUMBER = Convert.ToInt32(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns one client's detail as getBackOfficeI does, adding remarks and leaving out
        /// phone, fax and nominee city description; the client must also have a CLIENT entry in
        /// client_LIST and a remarks_reason row, or no row comes back.
        /// </summary>
        public DataTable getBackOfficeII(string tcClientCode,ldclasslibrary loldclasslibrary)
        {
            if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
            {
                loldclasslibrary.gcErrormessage = "Connect with Database";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem & !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "This application can't Run in 64 bit mode";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lspString = string.Empty;
            DataTable loldt = new DataTable();
            try
            {
                lspString = "";
                lspString += " SELECT ";
                lspString += "   cm.clientname clname, ";
                lspString += "    cm.boid boid, ";
                lspString += "        nvl(cad.add1,' ')||nvl(cad.add2,' ')||nvl(cad.add3,' ') address, "; 
                lspString += "    cad.email emailid,";
                lspString += "    cad.mobile mobileno,";
                lspString += "    cad.pincode pincode,";
                lspString += "    cad.city city,";
                lspString += "    cm.triplicate_mst_cd triplicate_mst_cd,";
                lspString += "    cad.custodian_code cdesc,";
                lspString += "    dp.dpm_id dpm_id,";
                lspString += "    dp.dpm_dpid dp_id,";
                lspString += "    dp.dpm_deleted_ind dpm_deleted_ind,";
                lspString += "    ddm.demat_detl demat_detl,";
                // demat_date is selected unformatted, so this table holds it as a date value
                // rather than the text that getBackOfficeI returns.
                lspString += "    ddm.demat_date demat_date,";
                lspString += "    nm.nmnmntid nmnmntid,";
                lspString += "    nm.nmrelid nmrelid,";
                lspString += "    nm.nmfirstname fname,";
                lspString += "    nm.nmmdname mdname,";
                lspString += "    nm.nmgurdname ssname,";
                lspString += "    nm.nmfathname fathername,";
                lspString += "    nmadd.add1 address1,";
                lspString += "    nmadd.add2 address2,";
                lspString += "    nmadd.add3 address3,";
                lspString += "    nmadd.pincode pincode1,";
                lspString += "    nmadd.city address_city,";
                lspString += "    rd.rmks_category rmks_category,";
                lspString += "    rd.reason";
                lspString += "     FROM ";
                lspString += "          client_mstr cm,";
                lspString += "          client_LIST clst,";
                lspString += "          client_demat_dtls ddm,";
                lspString += "          dp_mstr dp,";
                lspString += "          nomination_mstr nm,";
                lspString += "          client_addr_mstr cad,";
                lspString += "          nomination_addr_mstr nmadd,";
                lspString += "          remarks_reason rd ";
                // These client_LIST conditions have no (+), making the join inner: a client
                // without a list row for its firm, part number and entity type 'CLIENT' is
                // dropped, and several matching list rows repeat the client row.
                lspString += "     WHERE clst.firm_cd = cm.firm_cd ";
                lspString += "          AND clst.part_no = cm.part_no_1 ";
                lspString += "          AND clst.entity_type = 'CLIENT' ";
                lspString += "          AND cm.boid=ddm.boid(+)";
                lspString += "          AND cm.firm_cd=ddm.firm_cd(+)";
                lspString += "          AND dp.dpm_dpid(+)=ddm.dpm_dpid";
                lspString += "          AND cm.firm_cd=dp.firm_cd(+)";
                lspString += "          AND cm.boid=nm.boid(+)";
                lspString += "          AND cm.firm_cd=nm.firm_cd(+)";
                lspString += "          AND nm.nmrelid=nmadd.nmrelid(+)";
                lspString += "          AND cm.firm_cd=nmadd.firm_cd(+)";
                // Also inner: each remarks row for the client gives its own result row, further
                // multiplied by any nominee rows.
                lspString += "          AND cm.boid=rd.boid";
                lspString += "          AND cm.firm_cd=rd.firm_cd";
                lspString += "          AND cm.boid=cad.boid(+)";
                lspString += "          AND cm.firm_cd=cad.firm_cd(+)";
                lspString += "          AND cm.firm_cd = :firmcd";
                lspString += "          AND cm.boid = :boid";
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lspString, loldclasslibrary.gcConn);
                // Bound by position as in getBackOfficeI, so firmcd must stay ahead of boid.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firmcd", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("boid", (object)tcClientCode ?? DBNull.Value));
                // Fill returns the number of rows added, which equals Rows.Count for this new
                // table.
                int lnRecords =loldclasslibrary.moDataadapter.Fill(loldt);
                if (loldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Data is not available";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Rows Count :" + loldt.Rows.Count.ToString();
                return loldt;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int ERROR_LINE_NUMBER = 0;
                // As in the other methods, a trace without a 'line N' frame leaves the number at
                // 0.
                if (Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                        ERROR_LINE_NUMBER = Convert.ToInt32(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value);
                }
                return null;
            }
        }
    }
}
