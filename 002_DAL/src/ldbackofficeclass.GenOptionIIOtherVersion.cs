/*
 * Three read-only Oracle lookups each join a client's option rows to the Optioncode table on
 * OptionSerial, filtered by the given client code and the firm number held on the shared library
 * object. Each returns a filled DataTable, or null on failure. The library object carries all
 * shared state: the open connection, the firm number, the data adapter (replaced on every call)
 * and gcErrormessage, which receives a status text on success and on failure alike. The connection
 * must already be open before any call. An empty result or a 32-bit process closes it, so the
 * caller must reopen it before the next lookup. An exception leaves it open.
 */
namespace DAL
{
    public partial class ldbackofficeclass
    {
        /// <summary>
        /// Reads the Actoption rows of one sub-client in the current firm, each widened with its
        /// Optioncode attributes. Returns null when the connection is not open, the process is
        /// 32-bit on a 64-bit OS, nothing matches, or the query throws.
        /// </summary>
        public System.Data.DataTable getGenOptionIGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string strQry;
            System.Data.DataTable dt;
            // Checked first and without closing anything, so a closed connection gives null and
            // leaves the connection closed.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle handle missing";
                return null;
            }
            // Only a 32-bit process on a 64-bit OS is rejected; a 32-bit OS passes. The rejection
            // closes the connection, unlike the not-open case above.
            if (System.Environment.Is64BitOperatingSystem && (System.Environment.Is64BitProcess == false))
            {
                loldclasslibrary.gcErrormessage = "This Function is bit specific. Pl use 64 bit execution environment ";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strQry = string.Empty;
            dt = new System.Data.DataTable();
            try
            {
                // The SQL is built from literal fragments only; the caller's values enter solely
                // through the bind parameters below. Each fragment carries its own trailing comma
                // or space, so deleting or reordering a line can leave malformed SQL.
                strQry = "Select ";
                strQry = strQry + "Actoption.ClientCode, ";
                strQry = strQry + "Actoption.FirmNumber, ";
                strQry = strQry + "Actoption.EffectiveDate, ";
                strQry = strQry + "Actoption.OptionSerial, ";
                strQry = strQry + "Actoption.Optioncode, ";
                strQry = strQry + "Optioncode.Optionname,";
                strQry = strQry + "Optioncode.OptionGroup, ";
                strQry = strQry + "Optioncode.OptionReq, ";
                strQry = strQry + "Optioncode.Accountingimpact, ";
                strQry = strQry + "Optioncode.AccountingCategory, ";
                strQry = strQry + "Optioncode.CalculationBasis, ";
                strQry = strQry + "Optioncode.Incremental, ";
                strQry = strQry + "Optioncode.Capacity, ";
                strQry = strQry + "Optioncode.Staxotype, ";
                strQry = strQry + "Optioncode.Txseqno, ";
                strQry = strQry + "Optioncode.Tranmode, ";
                strQry = strQry + "Optioncode.Intermediaryreq, ";
                strQry = strQry + "Optioncode.Intermediaryactivity, ";
                strQry = strQry + "Optioncode.Transactiontype, ";
                strQry = strQry + "Optioncode.Messagetype, ";
                strQry = strQry + "Actoption.DepParameter, ";
                strQry = strQry + "Actoption.ChargeDate, ";
                strQry = strQry + "Actoption.status ";
                strQry = strQry + " from ";
                strQry = strQry + "actoption, Optioncode ";
                strQry = strQry + " where";
                // The filter uses Subclientcode, not the selected ClientCode column. Only the
                // bound value is trimmed, so "C01 " matches a stored "C01", but a column value
                // stored with padding does not.
                strQry = strQry + " Actoption.Subclientcode = Trim(:pClientCode) ";
                strQry = strQry + " and Actoption.Firmnumber = :pFirmNumber ";
                strQry = strQry + " and Actoption.OptionSerial = Optioncode.OptionSerial ";
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(strQry, loldclasslibrary.gcConn);
                // With binding by name, the Add calls below need not follow the order of the
                // placeholders in the text.
                cmd.BindByName = true;
                // A null client code is sent as DBNull. Trim(NULL) = column is never true in
                // Oracle, so a null code always ends in the "No Rows Selected" branch.
                cmd.Parameters.Add("pClientCode", (object)tcClientCode ?? System.DBNull.Value);
                // The firm number comes from the shared object, not a parameter, so it must be set
                // before the call.
                cmd.Parameters.Add("pFirmNumber", (object)loldclasslibrary.gcFirmnumber ?? System.DBNull.Value);
                // The adapter is kept on the shared object, overwriting the previous call's
                // adapter.
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd);
                loldclasslibrary.moDataadapter.Fill(dt);
                // An empty result is reported as a failure: the connection is closed, and the
                // caller gets null, never an empty table.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Rows Selected";
                    return null;
                }
                // The caller tells success from failure by the null return, not by this field.
                // With 3 rows it reads "Number of Rows Fetched  3".
                loldclasslibrary.gcErrormessage = "Number of Rows Fetched  " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (System.Exception ex)
            {
                int lineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        lineNo = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Value.Substring(5));
                    }
                }
                // Only the exception message is kept. The connection stays in whatever state the
                // failure left it, and the partly built table is discarded.
                loldclasslibrary.gcErrormessage = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Reads the Actoptodtls detail rows of one client in the current firm, joined to
        /// Optioncode. It keeps the same guards, status messages and connection closing as
        /// getGenOptionIGrid.
        /// </summary>
        public System.Data.DataTable getGenOptionII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string strQry;
            System.Data.DataTable dt;
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle handle missing";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && (System.Environment.Is64BitProcess == false))
            {
                loldclasslibrary.gcErrormessage = "This Function is bit specific. Pl use 64 bit execution environment ";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strQry = string.Empty;
            dt = new System.Data.DataTable();
            try
            {
                strQry = "Select ";
                strQry = strQry + "Actoptodtls.OptionSerial, ";
                strQry = strQry + "Actoptodtls.ClientCode ,";
                strQry = strQry + "Actoptodtls.Firmnumber, ";
                strQry = strQry + "Actoptodtls.EffectiveDate , ";
                strQry = strQry + "Actoptodtls.AdditionalRefNo , ";
                strQry = strQry + "Actoptodtls.Segment , ";
                strQry = strQry + "Actoptodtls.Effectivestartdate , ";
                strQry = strQry + "Actoptodtls.Effectiveenddate , ";
                // Optionname is selected from both tables. When the adapter fills the DataTable,
                // the second column gets a numeric suffix (Optionname1), so callers must pick the
                // right one by name.
                strQry = strQry + "Actoptodtls.Optionname , ";
                strQry = strQry + "Actoptodtls.Actoptiondepgrp , ";
                strQry = strQry + "Actoptodtls.Maxoptqty , ";
                strQry = strQry + "Actoptodtls.Minoptqty , ";
                strQry = strQry + "Actoptodtls.Normalqty , ";
                strQry = strQry + "Actoptodtls.SeqNo , ";
                strQry = strQry + "Actoptodtls.DepParameter , ";
                strQry = strQry + "Optioncode.Optioncode , ";
                strQry = strQry + "Optioncode.OptionGroup , ";
                strQry = strQry + "Optioncode.OptionReq , ";
                strQry = strQry + "Optioncode.Optionname , ";
                strQry = strQry + "Optioncode.Accountingimpact , ";
                strQry = strQry + "Optioncode.AccountingCategory , ";
                strQry = strQry + "Optioncode.CalculationBasis , ";
                strQry = strQry + "Optioncode.Incremental , ";
                strQry = strQry + "Optioncode.Capacity , ";
                strQry = strQry + "Optioncode.Staxotype , ";
                strQry = strQry + "Optioncode.Txseqno , ";
                strQry = strQry + "Optioncode.Tranmode , ";
                strQry = strQry + "Optioncode.Intermediaryreq , ";
                strQry = strQry + "Optioncode.Intermediaryactivity , ";
                strQry = strQry + "Optioncode.Transactiontype , ";
                strQry = strQry + "Optioncode.Messagetype ";
                strQry = strQry + "from ";
                strQry = strQry + "Actoptodtls, Optioncode ";
                strQry = strQry + "where ";
                // This lookup filters on ClientCode, while getGenOptionIGrid filters on
                // Subclientcode. The same code can therefore match different rows in the two
                // methods.
                strQry = strQry + "Actoptodtls.ClientCode = trim(:pClientCode) ";
                strQry = strQry + "and actoptodtls.Firmnumber = :pFirmNumber ";
                strQry = strQry + "and actoptodtls.OptionSerial = optioncode.OptionSerial";
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(strQry, loldclasslibrary.gcConn);
                cmd.BindByName = true;
                cmd.Parameters.Add("pClientCode", (object)tcClientCode ?? System.DBNull.Value);
                cmd.Parameters.Add("pFirmNumber", (object)loldclasslibrary.gcFirmnumber ?? System.DBNull.Value);
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd);
                loldclasslibrary.moDataadapter.Fill(dt);
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Rows Selected";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Number of Rows Fetched  " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (System.Exception ex)
            {
                int lineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        lineNo = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Value.Substring(5));
                    }
                }
                // Same failure handling as the other lookups: message stored, null returned,
                // connection not closed.
                loldclasslibrary.gcErrormessage = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Builds a compact list of the options linked to one client through Actoptodtls: code,
        /// serial, description and a combined label for display.
        /// </summary>
        public System.Data.DataTable getGenOptionIIGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string strQry;
            System.Data.DataTable dt;
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Oracle handle missing";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && (System.Environment.Is64BitProcess == false))
            {
                loldclasslibrary.gcErrormessage = "This Function is bit specific. Pl use 64 bit execution environment ";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strQry = string.Empty;
            dt = new System.Data.DataTable();
            try
            {
                // Each column is aliased, so callers read OptCode, OptSno, OptDesc and OptCodeName
                // rather than the table column names.
                strQry = "Select Ltrim(Rtrim(Optioncode.Optioncode)) OptCode";
                // Oracle LTRIM returns character data, so OptSno arrives as text even though it is
                // used below as the sort key on the base column.
                strQry = strQry + ",Ltrim(Optioncode.OptionSerial) OptSno";
                strQry = strQry + ",Ltrim(Optioncode.Optionname) OptDesc";
                // Code and name are trimmed separately and joined with a hyphen. Code " A1 " and
                // name " Fee " give "A1-Fee".
                strQry = strQry + ",Ltrim(Ltrim(Rtrim(Optioncode.Optioncode)) || '-' || Ltrim(Rtrim((Optioncode.Optionname)))) OptCodeName";
                // There is no DISTINCT, so an option serial present in several Actoptodtls rows
                // for the client appears once per such row.
                strQry = strQry + " from Actoptodtls, Optioncode where ";
                strQry = strQry + "Actoptodtls.clientcode = trim(:pClientCode) ";
                strQry = strQry + "and actoptodtls.firmnumber = :pFirmNumber ";
                strQry = strQry + "and actoptodtls.optionserial = optioncode.optionserial";
                // Sorting uses the Optioncode column itself, not the text alias, so the order
                // follows the column's own type rather than character order of OptSno.
                strQry = strQry + " order by Optioncode.Optionserial";
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(strQry, loldclasslibrary.gcConn);
                cmd.BindByName = true;
                cmd.Parameters.Add("pClientCode", (object)tcClientCode ?? System.DBNull.Value);
                cmd.Parameters.Add("pFirmNumber", (object)loldclasslibrary.gcFirmnumber ?? System.DBNull.Value);
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd);
                loldclasslibrary.moDataadapter.Fill(dt);
                // As in the other lookups, an empty list closes the connection and returns null
                // rather than an empty table.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Rows Selected";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Number of Rows Fetched  " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (System.Exception ex)
            {
                int lineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        lineNo = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]+").Value.Substring(5));
                    }
                }
                // The error text replaces any earlier status. The table object, even if partly
                // filled, is not returned.
                loldclasslibrary.gcErrormessage = ex.Message;
                return null;
            }
        }
    }
}
