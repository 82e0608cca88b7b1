/*
 * Each public method runs one fixed Oracle SELECT for a single client and returns the rows as a
 * DataTable. The rows are filtered by the client code passed in and by gcFirmnumber on the shared
 * ldclasslibrary object. All four methods follow the same path: they require gcConn to be open
 * already, reject a 32-bit process on a 64-bit OS, build the SQL, bind both values by name, store
 * the adapter in moDataadapter and fill a new table. gcErrormessage is the only status channel: it
 * holds a row count on success, or a reason whenever null is returned. Because some of those paths
 * close gcConn, callers must check its state before the next call.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Model;
namespace DAL
{
    public partial class ldbackofficeclass : DalDispose
    {
        /// <summary>
        /// Returns the rows of OWNER.GENOPTION whose C1 equals CLIMAST.C12 for the CLIMAST row
        /// matched by client code and firm number, so one client can yield several rows. This is
        /// the widest projection in the file: the grid variant below stops at DIRFIRMDBID, and this
        /// one adds DIREXCHANGE through DIRLASTTIME.
        /// </summary>
        public DataTable getGenOptionV(String tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            // Precondition: the caller opens gcConn, because this method never opens it. If gcConn
            // is not open, the method returns null and leaves the connection as it was.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection in not Open,hence cannot complete the operation";
                return null;
            }
            // This check applies only to a 32-bit process running on a 64-bit OS. Unlike the check
            // above, it closes an open connection before returning null, so the caller must reopen
            // gcConn before trying again.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "32 Check your regional Settings, also set application pool to 32 Hi";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;

            }

            // The table starts empty and gets its columns from Fill, named by the SQL aliases
            // (DIRNO, DIRNAME and so on).
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
                // Every projected column is wrapped in NVL, so a null in the database comes back
                // as the listed default rather than DBNull. In Oracle, NVL takes the type of its
                // first argument, so a text default is converted when the column is numeric or a
                // date.
                lcSql = "SELECT NVL (GETDIR.C3, '0') DIRNO,";
                lcSql += "NVL (GETDIR.C9, 'NA') DIRNAME,";
                lcSql += "NVL (GETDIR.C1, 'NA') PAN,";
                lcSql += "NVL (GETDIR.C8, 'NA') DIN,";
                lcSql += "NVL (GETDIR.C5, '9999-01-01') DIRDISPDATE,";
                // UPPER is applied after NVL, so both stored values and the 'USER' default come
                // back in upper case, for example 'manager' becomes 'MANAGER'.
                lcSql += "UPPER (NVL (GETDIR.C6, 'USER')) DIRDESIGNATION,";
                lcSql += "NVL (GETDIR.C7, 'NA') DIRRELATION,";
                lcSql += "NVL (GETDIR.C4, '9999-01-01') DIRRELEVENTDATE,";
                // This default is the number 0, not text, unlike the quoted defaults around it.
                lcSql += "NVL (GETDIR.C10, 0) DIRNOMINEE,";
                lcSql += "NVL (GETDIR.C11, '1') DIRFIRMDBID,";
                lcSql += "NVL (GETDIR.C12, 'NSE') DIREXCHANGE,";
                lcSql += "NVL (GETDIR.C13, 'CM') DIRSEGMENT,";
                lcSql += "NVL (GETDIR.C14, 'BSE') DIRREGBODY,";
                lcSql += "NVL (GETDIR.C15, '9999-01-01') DIRENTRYDT,";
                lcSql += "NVL (GETDIR.C16, 'SYSTEM') DIRENTRYUSER,";
                lcSql += "NVL (GETDIR.C17, '1970-01-01 00:00:00') DIRENTRYTIME,";
                lcSql += "NVL (GETDIR.C18, '9999-01-01') DIRLASTUPDT,";
                lcSql += "NVL (GETDIR.C19, 'SYSTEM') DIRLASTUSER,";
                lcSql += "NVL (GETDIR.C20, '1970-01-01 00:00:00') DIRLASTTIME ";
                // This is a comma join, so the equality in the WHERE clause is the join condition.
                // GENOPTION is qualified with OWNER, while CLIMAST is resolved from the session's
                // own schema or synonyms.
                lcSql += "FROM OWNER.GENOPTION GETDIR, CLIMAST ";
                lcSql += " WHERE GETDIR.C1 = CLIMAST.C12 ";
                // The :ClientCode and :FirmNumber placeholders are filled by the named parameters
                // added below. The tab after AND is only whitespace.
                lcSql = lcSql + " AND	CLIMAST.C1 = :ClientCode";
                // Only the stored column is trimmed. gcFirmnumber is bound as given, so a stored '
                // 01 ' matches '01', but a bound ' 01' matches nothing.
                lcSql = lcSql + " AND trim(CLIMAST.C2) = :FirmNumber";

                // The adapter runs on the caller's connection. Because that connection is already
                // open, Fill leaves it open afterwards.
                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                // ODP.NET binds parameters by position unless BindByName is set. Here the names
                // must match the placeholders, and the order in which they are added does not
                // matter.
                loAdapter.SelectCommand.BindByName = true;
                // A null client code is sent as DBNull. An equality with NULL is never true in
                // SQL, so the query returns no rows and the method takes the "No Data Found" path
                // instead of throwing.
                loAdapter.SelectCommand.Parameters.Add("ClientCode", (object)tcClientCode ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("FirmNumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                // The adapter is stored on the shared object and replaces whatever adapter an
                // earlier call left there.
                loldclasslibrary.moDataadapter = loAdapter;
                int rowsEffect = loldclasslibrary.moDataadapter.Fill(loDatatable);
                // The return value alone does not tell an empty result apart from a failure,
                // because both return null. Only gcErrormessage distinguishes them. On an empty
                // result the connection is also closed, which the exception path does not do.
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "No Data Found";
                    return null;
                }
                else
                {
                    // For example, three rows give "Number of records fetched========3". The
                    // connection stays open for the caller.
                    loldclasslibrary.gcErrormessage = "Number of records fetched========" + loDatatable.Rows.Count;
                    return loDatatable;
                }
            }
            catch (Exception excep)
            {

                // An exception returns null with its message in gcErrormessage, and leaves the
                // connection open.
                loldclasslibrary.gcErrormessage = excep.Message;
                Int32 lnLineNo = 0;
                if (Regex.IsMatch(excep.StackTrace, @":line (\d+)$"))
                {
                    // The match must also start after the beginning of the trace, not at position
                    // 0, before its digits are converted.
                    if (Regex.Match(excep.StackTrace, @":line (\d+)$").Index > 0)
                        lnLineNo = Convert.ToInt32(Regex.Match(excep.StackTrace, @":line (\d+)$").Groups[1].Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Runs the same join and filters as getGenOptionV but projects only DIRNO through
        /// DIRFIRMDBID. It has the same preconditions, the same connection closing and the same
        /// null returns.
        /// </summary>
        public DataTable getGenOptionVGrid(String tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection in not Open,hence cannot complete the operation";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "32 Check your regional Settings, also set application pool to 32 Hi";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;

            }

            // The steps from here match getGenOptionV; only the select list is shorter.
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
                lcSql = "SELECT NVL (GETDIR.C3, '0') DIRNO,";
                lcSql += "NVL (GETDIR.C9, 'NA') DIRNAME,";
                lcSql += "NVL (GETDIR.C1, 'NA') PAN,";
                lcSql += "NVL (GETDIR.C8, 'NA') DIN,";
                lcSql += "NVL (GETDIR.C5, '9999-01-01') DIRDISPDATE,";
                lcSql += "UPPER (NVL (GETDIR.C6, 'USER')) DIRDESIGNATION,";
                lcSql += "NVL (GETDIR.C7, 'NA') DIRRELATION,";
                lcSql += "NVL (GETDIR.C4, '9999-01-01') DIRRELEVENTDATE,";
                lcSql += "NVL (GETDIR.C10, 0) DIRNOMINEE,";
                // This is the last projected column, so it ends with a space before FROM instead
                // of a comma.
                lcSql += "NVL (GETDIR.C11, '1') DIRFIRMDBID ";
                lcSql += "FROM OWNER.GENOPTION GETDIR, CLIMAST ";
                lcSql += " WHERE GETDIR.C1 = CLIMAST.C12 ";
                lcSql = lcSql + " AND	CLIMAST.C1 = :ClientCode";
                lcSql = lcSql + " AND trim(CLIMAST.C2) = :FirmNumber";
                lcSql += "";
                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("ClientCode", (object)tcClientCode ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("FirmNumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loAdapter;
                // The row count from Fill is not kept. The branch below relies on Rows.Count
                // instead.
                loldclasslibrary.moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "No Data Found";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "Number of records fetched========" + loDatatable.Rows.Count;
                    return loDatatable;
                }
            }
            catch (Exception excep)
            {

                // As in getGenOptionV, the exception message replaces any earlier status and the
                // connection is left open.
                loldclasslibrary.gcErrormessage = excep.Message;
                Int32 lnLineNo = 0;
                if (Regex.IsMatch(excep.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(excep.StackTrace, @":line (\d+)$").Index > 0)
                        lnLineNo = Convert.ToInt32(Regex.Match(excep.StackTrace, @":line (\d+)$").Groups[1].Value);
                }
                return null;
            }
        }


        /// <summary>
        /// Returns address data for one client, built from two inline views over the same CLIMAST
        /// row: SUBQRY gives AT_* values and HOME_ADDR gives HT_* values. Both are joined back to
        /// CLIMAST and outer-joined to OWNER.GENDIS for the latest GENDIS.C1 value. Grouping yields
        /// one row per distinct set of address values and GEODIS.C4.
        /// </summary>
        public DataTable getGenOptionVI(String tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection in not Open,hence cannot complete the operation";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "32 Check your regional Settings, also set application pool to 32 Hi";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;

            }

            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
                // The outer NVLs turn a null coming from the inline views into a single space. A
                // blank city, state, country or pin therefore reaches the DataTable as ' ', not
                // DBNull.
                lcSql = "SELECT NVL (AT_ADR, ' ') AT_ADR,";
                lcSql += "NVL (AT_CITY, ' ') AT_CITY,";
                lcSql += "NVL (AT_STATE, ' ') AT_STATE,";
                lcSql += "NVL (AT_COUNTRY, ' ') AT_COUNTRY,";
                lcSql += "NVL (AT_PIN, ' ') AT_PIN,";
                lcSql += "NVL (HT_ADR, ' ') HT_ADR,";
                lcSql += "NVL (HT_CITY, ' ') HT_CITY,";
                lcSql += "NVL (HT_STATE, ' ') HT_STATE,";
                lcSql += "NVL (HT_COUNTRY, ' ') HT_COUNTRY,";
                lcSql += "NVL (HT_PIN, ' ') HT_PIN,";
                // MAX runs over the GENDIS rows joined for this client. When none exist, the outer
                // join supplies NULL and the column holds the text 'UPDATE NOW'. Otherwise it
                // holds a day/month-abbreviation/year string with a 12-hour time and AM/PM marker,
                // so MAX_UPDATE is always text. The month abbreviation follows the session's NLS
                // language.
                lcSql += "CASE WHEN MAX (GEODIS.C1) IS NULL THEN'UPDATE NOW'ELSE TO_CHAR (MAX (GEODIS.C1), 'DD/MON/YYYY hh:mi:ss AM') END MAX_UPDATE,";
                lcSql += "NVL (GEODIS.C4, '1') GEO_FIRMDBID ";
                // CLIMAST appears here once more besides its use inside both inline views. The
                // outer copy is the one filtered and grouped below.
                lcSql += "FROM OWNER.GENDIS GEODIS, CLIMAST,";
                // In SUBQRY, each part from C16 to C20 that is neither null nor a single space
                // gets a comma appended. C21 gets none. A blank part contributes one space, and
                // the outer TRIM removes only leading and trailing spaces, not commas.
                lcSql += "(	SELECT	CLIMAST.C1 AT_NO,";
                lcSql += "TRIM(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C16,' ') !=' ' THEN	CLIMAST.C16||',' ELSE ' ' END,";
                lcSql += "CASE WHEN NVL(CLIMAST.C17,' ') !=' ' THEN CLIMAST.C17 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C18,' ') !=' ' THEN CLIMAST.C18 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C19,' ') !=' ' THEN CLIMAST.C19 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C20,' ') !=' ' THEN CLIMAST.C20 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C21,' ') !=' ' THEN CLIMAST.C21 ELSE ' ' END),";
                lcSql += "CASE WHEN TRIM(TRAILING ',' FROM  CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(NVL(CLIMAST.C16,' '),NVL(CLIMAST.C17,' ')),NVL(CLIMAST.C18,' ')),NVL(CLIMAST.C19,' ')),NVL(CLIMAST.C20,' '),NVL(CLIMAST.C21,' '))) = ' ' THEN ' '	ELSE CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C16,' ') !=' ' THEN CLIMAST.C16||',' ELSE ' ' END,";
                lcSql += "CASE WHEN NVL(CLIMAST.C17,' ') !=' ' THEN	CLIMAST.C17 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C18,' ') !=' ' THEN	CLIMAST.C18 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C19,' ') !=' ' THEN	CLIMAST.C19 ||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C20,' ') !=' ' THEN	CLIMAST.C20 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C21,' ') !=' ' THEN  CLIMAST.C21 ELSE ' ' END) END)) AT_ADR,";
                // Plain TRIM strips spaces only, so the comma appended here stays: a city 'X'
                // becomes 'X,'. A blank C22 gives NULL because the CASE has no ELSE, and the outer
                // NVL then turns it into ' '.
                lcSql += "CASE WHEN NVL (CLIMAST.C22, ' ') != ' ' THEN	TRIM(CONCAT(CLIMAST.C22, ',')) END AT_CITY,";
                // TRIM TRAILING ',' removes the comma just appended and any commas already at the
                // end of the value, so 'S,' becomes 'S'.
                lcSql += "CASE WHEN NVL (CLIMAST.C23, ' ') != ' ' THEN	TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C23, ',')) END AT_STATE,";
                lcSql += "CASE WHEN NVL (CLIMAST.C23, ' ') != ' ' THEN	TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C25, ',')) END AT_COUNTRY,";
                // CONCAT with '' returns C24 unchanged, because Oracle treats '' as null. Only
                // trailing spaces are then trimmed, so '123  ' becomes '123'.
                lcSql += "CASE WHEN NVL (CLIMAST.C24, ' ') != ' ' THEN	TRIM(TRAILING ' ' FROM CONCAT(CLIMAST.C24, '')) END AT_PIN ";
                lcSql += "FROM	CLIMAST ";
                // The inner views repeat the same two placeholders, so every occurrence receives
                // the same bound value.
                lcSql += "WHERE	CLIMAST.C1 = :ClientCode ";
                lcSql += "AND trim(CLIMAST.C2) = :FirmNumber";
                lcSql += ") SUBQRY,";
                // HOME_ADDR applies the same part-by-part rules as SUBQRY to C278 through C283 for
                // the address, C284 for the city, C285 for the state and C286 for the pin.
                lcSql += "(	SELECT	CLIMAST.C1 HT_NO,";
                lcSql += "TRIM(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(	CASE WHEN NVL(CLIMAST.C278,' ') !=' ' THEN CLIMAST.C278||',' ELSE ' ' END, CASE WHEN NVL(CLIMAST.C279,' ') !=' ' THEN CLIMAST.C279||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C280,' ') !=' ' THEN CLIMAST.C280||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C281,' ') !=' ' THEN CLIMAST.C281||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C282,' ') !=' ' THEN CLIMAST.C282||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C283,' ') !=' ' THEN CLIMAST.C283 ELSE ' ' END),";
                lcSql += "CASE WHEN TRIM(TRAILING ',' FROM  CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(NVL(CLIMAST.C278,' '),NVL(CLIMAST.C279,' ')),NVL(CLIMAST.C280,' ')),NVL(CLIMAST.C281,' ')),NVL(CLIMAST.C282,' '),NVL(CLIMAST.C283,' '))) = ' ' THEN ' ' ELSE CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C278,' ') !=' ' THEN CLIMAST.C278||',' ELSE ' ' END,";
                lcSql += "CASE WHEN NVL(CLIMAST.C279,' ') !=' ' THEN CLIMAST.C279||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C280,' ') !=' ' THEN CLIMAST.C280||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C281,' ') !=' ' THEN CLIMAST.C281||',' ELSE ' ' END),";
                lcSql += "CASE WHEN NVL(CLIMAST.C282,' ') !=' ' THEN CLIMAST.C282||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C283,' ') !=' ' THEN CLIMAST.C283 ELSE ' ' END) END) ) HT_ADR,";
                lcSql += "CASE WHEN NVL (CLIMAST.C284, ' ') != ' ' THEN TRIM(CONCAT(CLIMAST.C284, ',')) END HT_CITY,";
                lcSql += "CASE WHEN NVL (CLIMAST.C285, ' ') != ' ' THEN TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C285, ',')) END HT_STATE,";
                lcSql += "CASE WHEN NVL (CLIMAST.C285, ' ') != ' ' THEN TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C260, ',')) END HT_COUNTRY,";
                lcSql += "CASE WHEN NVL (CLIMAST.C286, ' ') != ' ' THEN TRIM(TRAILING ' ' FROM CONCAT(CLIMAST.C286, '')) END HT_PIN ";
                lcSql += "FROM	CLIMAST ";
                lcSql += "WHERE	CLIMAST.C1 = :ClientCode ";
                lcSql += "AND trim(CLIMAST.C2) = :FirmNumber";
                lcSql += ") HOME_ADDR";
                lcSql += " WHERE	CLIMAST.C1 = :ClientCode";
                lcSql += " AND trim(CLIMAST.C2) = :FirmNumber";
                // Both views are joined back on the client code, so each contributes the row for
                // the same client and firm as the outer CLIMAST.
                lcSql += " AND CLIMAST.C1 = AT_NO";
                lcSql += " AND CLIMAST.C1 = HT_NO";
                // The Oracle (+) marks GENDIS as the optional side. The client row is kept even
                // with no GENDIS match, and GEODIS columns are then null, giving 'UPDATE NOW' and
                // a GEO_FIRMDBID of '1'.
                lcSql += " AND CLIMAST.C1 = GEODIS.C2(+)";
                // GROUP BY is required because MAX is an aggregate. Several GENDIS rows collapse
                // to one row per distinct GEODIS.C4, so rows with C4 values '1' and '2' produce
                // two result rows. AT_ADR and the other names here are the inline-view columns.
                lcSql += " GROUP BY	CLIMAST.C1," + " AT_ADR," + " AT_CITY," + "AT_STATE," + "AT_COUNTRY," + "AT_PIN," + "HT_ADR," + "HT_CITY," + "HT_STATE," + "HT_COUNTRY," + "HT_PIN," + "GEODIS.C4";

                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                // Each placeholder name occurs three times in this SQL. Binding by name lets one
                // parameter per name fill every occurrence, where positional binding would need
                // six values.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("ClientCode", (object)tcClientCode ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("FirmNumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loAdapter;
                int rowsEffect = loldclasslibrary.moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "No Data Found";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "Number of records fetched========" + loDatatable.Rows.Count;
                    return loDatatable;
                }
            }
            catch (Exception excep)
            {

                loldclasslibrary.gcErrormessage = excep.Message;
                Int32 lnLineNo = 0;
                if (Regex.IsMatch(excep.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(excep.StackTrace, @":line (\d+)$").Index > 0)
                        lnLineNo = Convert.ToInt32(Regex.Match(excep.StackTrace, @":line (\d+)$").Groups[1].Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Builds the same kinds of address values as getGenOptionVI directly from the single outer
        /// CLIMAST, without inline views. Aliases have no underscores, blanks default through ELSE
        /// ' ', and ATNO and HTNO both repeat the client code.
        /// </summary>
        public DataTable getGenOptionVIGridI(String tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection in not Open,hence cannot complete the operation";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "32 Check your regional Settings, also set application pool to 32 Hi";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;

            }

            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
                // The first column is the client code itself, aliased ATNO. HTNO below carries the
                // same value.
                lcSql = "SELECT 	CLIMAST.C1 ATNO,"; //CLIMAST
                lcSql += " TRIM(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C16,' ') !=' ' THEN	CLIMAST.C16||',' ELSE ' ' END, CASE WHEN NVL(CLIMAST.C17,' ') !=' ' THEN CLIMAST.C17 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C18,' ') !=' ' THEN CLIMAST.C18 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C19,' ') !=' ' THEN CLIMAST.C19 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C20,' ') !=' ' THEN CLIMAST.C20 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C21,' ') !=' ' THEN CLIMAST.C21 ELSE ' ' END), CASE WHEN TRIM(TRAILING ',' FROM  CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(NVL(CLIMAST.C16,' '),NVL(CLIMAST.C17,' ')),NVL(CLIMAST.C18,' ')),NVL(CLIMAST.C19,' ')),NVL(CLIMAST.C20,' '),NVL(CLIMAST.C21,' '))) = ' ' THEN    ' ' ELSE CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C16,' ') !=' ' THEN CLIMAST.C16||',' ELSE ' ' END,CASE WHEN NVL(CLIMAST.C17,' ') !=' ' THEN CLIMAST.C17 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C18,' ') !=' ' THEN CLIMAST.C18 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C19,' ') !=' ' THEN CLIMAST.C19 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C20,' ') !=' ' THEN CLIMAST.C20 ||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C21,' ') !=' ' THEN  CLIMAST.C21 ELSE ' ' END) END)) ATADR,";
                // ELSE ' ' here plays the role of the outer NVL in getGenOptionVI, so blank parts
                // arrive as a single space.
                lcSql += "	CASE WHEN NVL (CLIMAST.C22, ' ') != ' ' THEN	TRIM(CONCAT(CLIMAST.C22, ',')) ELSE ' ' END ATCITY,";//CLIMAST
                lcSql += "	CASE WHEN NVL (CLIMAST.C23, ' ') != ' ' THEN	TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C23, ',')) ELSE ' ' END ATSTATE,";
                lcSql += "	CASE WHEN NVL (CLIMAST.C23, ' ') != ' ' THEN	TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C25, ',')) ELSE ' ' END ATCOUNTRY,";
                lcSql += "	CASE WHEN NVL (CLIMAST.C24, ' ') != ' ' THEN	TRIM(TRAILING ' ' FROM CONCAT(CLIMAST.C24, '')) ELSE ' ' END ATPIN,";
                lcSql += "	CLIMAST.C1 HTNO,";//HOME ADDR
                // HTADR applies the same rules to C278 through C283 as ATADR applies to C16
                // through C21.
                lcSql += "	TRIM(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(CONCAT(	CASE WHEN NVL(CLIMAST.C278,' ') !=' ' THEN CLIMAST.C278||',' ELSE ' ' END, CASE WHEN NVL(CLIMAST.C279,' ') !=' ' THEN CLIMAST.C279||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C280,' ') !=' ' THEN CLIMAST.C280||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C281,' ') !=' ' THEN CLIMAST.C281||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C282,' ') !=' ' THEN CLIMAST.C282||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C283,' ') !=' ' THEN CLIMAST.C283 ELSE ' ' END), CASE WHEN TRIM(TRAILING ',' FROM  CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(NVL(CLIMAST.C278,' '),NVL(CLIMAST.C279,' ')),NVL(CLIMAST.C280,' ')),NVL(CLIMAST.C281,' ')),NVL(CLIMAST.C282,' '),NVL(CLIMAST.C283,' '))) = ' ' THEN   ' ' ELSE CONCAT(CONCAT(CONCAT(CONCAT(	CONCAT(CASE WHEN NVL(CLIMAST.C278,' ') !=' ' THEN CLIMAST.C278||',' ELSE ' ' END,CASE WHEN NVL(CLIMAST.C279,' ') !=' ' THEN CLIMAST.C279||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C280,' ') !=' ' THEN CLIMAST.C280||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C281,' ') !=' ' THEN CLIMAST.C281||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C282,' ') !=' ' THEN CLIMAST.C282||',' ELSE ' ' END), CASE WHEN NVL(CLIMAST.C283,' ') !=' ' THEN CLIMAST.C283 ELSE ' ' END) END) ) HTADR,";
                lcSql += "CASE WHEN NVL (CLIMAST.C284, ' ') != ' ' THEN	TRIM(CONCAT(CLIMAST.C284, ',')) ELSE ' '  END HTCITY,";
                lcSql += "CASE WHEN NVL (CLIMAST.C285, ' ') != ' ' THEN	TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C285, ',')) ELSE ' ' END HTSTATE,";
                lcSql += "CASE WHEN NVL (CLIMAST.C285, ' ') != ' ' THEN TRIM(TRAILING ',' FROM CONCAT(CLIMAST.C260, ',')) ELSE ' ' END HTCOUNTRY,";
                lcSql += "CASE WHEN NVL (CLIMAST.C286, ' ') != ' ' THEN TRIM(TRAILING ' ' FROM CONCAT(CLIMAST.C286, '')) ELSE ' ' END HTPIN,"; //HOME ADDR
                // This matches MAX_UPDATE in getGenOptionVI: text 'UPDATE NOW' when no GENDIS row
                // joins, otherwise the formatted latest C1.
                lcSql += "CASE WHEN MAX (GEODIS.C1) IS NULL THEN'UPDATE NOW' ELSE TO_CHAR (MAX (GEODIS.C1), 'DD/MON/YYYY hh:mi:ss AM') END MAXUPDATE,";//GENDIS
                lcSql += "NVL (GEODIS.C4, '1') FIRMDBID ";//GENDIS
                lcSql += "FROM	CLIMAST,";
                lcSql += "OWNER.GENDIS GEODIS ";
                lcSql += " WHERE	CLIMAST.C1 = :ClientCode";
                lcSql += " AND trim(CLIMAST.C2) = :FirmNumber";
                // This is the same optional outer join to GENDIS by client code, so clients
                // without GENDIS rows are still returned.
                lcSql += " AND CLIMAST.C1 = GEODIS.C2(+) ";
                // Every raw CLIMAST column read by the select list is listed here, because Oracle
                // requires each non-aggregated expression to be built from grouped columns. A new
                // CLIMAST column added above must also be added here, or the query fails.
                lcSql += "GROUP BY	CLIMAST.C1,CLIMAST.C16,CLIMAST.C17,CLIMAST.C18,CLIMAST.C19,CLIMAST.C20,CLIMAST.C21,CLIMAST.C22,CLIMAST.C23,CLIMAST.C24,CLIMAST.C25,CLIMAST.C278,CLIMAST.C279,CLIMAST.C280,CLIMAST.C281,CLIMAST.C282,CLIMAST.C283,CLIMAST.C284,CLIMAST.C285,CLIMAST.C260,CLIMAST.C286, GEODIS.C4";

                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("ClientCode", (object)tcClientCode ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("FirmNumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loAdapter;
                // From here the fill, empty-result and success handling match the other three
                // methods.
                int rowsEffect = loldclasslibrary.moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "No Data Found";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "Number of records fetched========" + loDatatable.Rows.Count;
                    return loDatatable;
                }
            }
            catch (Exception excep)
            {

                // The status text comes only from the exception message, and the connection is
                // left open.
                loldclasslibrary.gcErrormessage = excep.Message;
                Int32 lnLineNo = 0;
                if (Regex.IsMatch(excep.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(excep.StackTrace, @":line (\d+)$").Index > 0)
                        lnLineNo = Convert.ToInt32(Regex.Match(excep.StackTrace, @":line (\d+)$").Groups[1].Value);
                }
                return null;
            }
        }


    }
}
