/*
 * Saves one broker's consolidated scrip brokerage as up to twelve rate sets. Each set goes to one
 * of four stored procedures, chosen by whether the set is device-wise and whether it is a
 * percentage set. After an audit entry and a check on set 1's broker code, every complete set runs
 * the same steps in a fixed order: it looks up existing rows for its code, device and firm,
 * adjusts its action to match what it found, logs its values to a text file and then executes its
 * procedure. The blocks share one query string, one result table and one command variable, and
 * each block overwrites them. EscapeSqlLiteral prepares the values placed inside the lookup
 * queries, and any exception is turned into the returned text, so callers learn the outcome from
 * the string alone.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Saves up to twelve rate sets for one broker in a single call. Sets 1 and 2 carry no
        /// device, sets 3, 5, 11, 33 and 55 are device-wise, and sets 4, 6, 22, 44 and 66 are
        /// device-wise percentage. A set is written only when its code, name and detail are all
        /// non-blank. Every set is dereferenced, so none of the twelve may be null. Returns a
        /// status message and does not throw, because any failure inside the try is turned into the
        /// returned text.
        /// </summary>
        public string GetInstrumentBrokAllUpdate(Model.ConsolidatedScripBrkParam vConsScripParam1, Model.ConsolidatedScripBrkParam vConsScripParam2, Model.ConsolidatedScripBrkParam vConsScripParam3, Model.ConsolidatedScripBrkParam vConsScripParam4, Model.ConsolidatedScripBrkParam vConsScripParam5, Model.ConsolidatedScripBrkParam vConsScripParam6, Model.ConsolidatedScripBrkParam vConsScripParam11, Model.ConsolidatedScripBrkParam vConsScripParam22, Model.ConsolidatedScripBrkParam vConsScripParam33, Model.ConsolidatedScripBrkParam vConsScripParam44, Model.ConsolidatedScripBrkParam vConsScripParam55, Model.ConsolidatedScripBrkParam vConsScripParam66,
            string UserAction,string tcOptionType)
        {

            // Remains null unless success or an exception sets it, which is why an unrecognised
            // action yields null.
            string lcResult = null;
            // Each block rebuilds this before use, so no block runs a query left by an earlier
            // one, and its starting empty value is never sent to the database.
            string lcSqlString = string.Empty;
            // Every lookup replaces this before its row count is read, so the Add and Modify
            // overrides of each set always judge that set's own query and never a count left over
            // from an earlier block.
            DataTable dtResult = new DataTable();
            // Declared outside the try so the finally block can reach it. It stays null until the
            // first set that passes its blank check reaches its procedure call.
            DbCommand cmd = null;
            // Everything inside ends in the catch below, including the explicit throw for a blank
            // broker code, and that is how a rejection reaches the caller as text rather than as
            // an exception.
            try
            {
                // Any other action value skips all work and falls through to return null, so
                // callers must treat null as "nothing done".
                if (UserAction == "Add" || UserAction == "Modify" || UserAction == "Refresh")
                {
                    #region
                    // The text names "Deleted" for the Refresh action, because every value other
                    // than Add and Modify reaches the last branch of the conditional.
                    string lcOptionDesc = "frmCsBrkChange called for " + vConsScripParam1.icbrokcode + " User Operation -- " + (UserAction == "Add" ? "Added New" : UserAction == "Modify" ? "Modified" : "Deleted") + "An Consolidated Scrip Brokerage";
                    // This fixed value goes to OptionHistory along with the description. It is the
                    // same for Add, Modify and Refresh, so within this call only the description
                    // text varies between actions.
                    string lcOptionNo = "CSXD002";
                    // Passed to OptionHistory next to the option number. Like that number, it does
                    // not change with the action or with which sets are filled.
                    int lnOptionId = 3047;
                    // The audit entry is written before the broker code is checked, so a rejected
                    // call with a blank code still leaves a history record.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOptionNo, lcOptionDesc, lnOptionId, "p", "", "", 0, true, 1);

                    // Only set 1's code is required. Every other set may be blank and is then
                    // skipped without error.
                    if (string.IsNullOrWhiteSpace(vConsScripParam1.icbrokcode))
                        throw new Exception("Broker Code can't be blank");

                    // All three fields must be non-blank. Filling only one or two of them skips
                    // the set silently, and nothing tells the caller it was ignored.
                    if (!string.IsNullOrWhiteSpace( vConsScripParam1.icbrokcode) &&  !string.IsNullOrWhiteSpace( vConsScripParam1.icbrokname)&& !string.IsNullOrWhiteSpace( vConsScripParam1.icbrokdetail))
                    {
                        // The standard set is matched on broker code and firm among rows that
                        // carry no device. The firm number comes from the logged-in user, while the
                        // procedure below takes the firm from the parameter object, so the lookup
                        // and the write can refer to different firms.
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam1.icbrokcode) + "'" + " and (icdevice is null or icdevice='') and  icfirmnumber ='"+CurrUserObj.FirmNumber+"'";
                        // Each lookup builds a fresh dalLDClassLibrary for the current user, and
                        // only Rows.Count of the returned table is used, so the columns picked by
                        // the star make no difference here. For example, with code AB1 the query
                        // asks for rows with icbrokcode='AB1', a null or empty device and the
                        // user's firm.
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // The caller's action is reconciled with the table. A Modify with no
                        // existing row is sent as "refresh". The override is written in lower case
                        // and replaces whatever the caller put in icuseraction.
                        if (dtResult !=null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam1.icuseraction = "refresh";
                        // An Add that finds exactly one existing row becomes "modify". With two or
                        // more rows no override happens, and the caller's icuseraction is sent
                        // unchanged. When Refresh is the action, or neither rule applies, the
                        // value already on the object is used.
                        if (dtResult!=null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam1.icuseraction = "modify";

                        // Values are logged before the procedure runs, so a failing write still
                        // leaves its inputs in the log. The header text is shared by every block,
                        // and the blocks differ only by the presence of the device line.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        // Logs the firm from the parameter object, which is the one the procedure
                        // receives, not the CurrUserObj firm used in the lookup above. When the
                        // two differ, the log shows only the firm that was sent.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam1.icfirmnumber);
                        // The financial year appears only in the log and in the procedure call.
                        // The lookup ignores it, so a row from any year with the same code and
                        // firm counts toward the overrides.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam1.icfinancialyear);
                        // Written after the overrides, so the log shows the action that is
                        // actually sent. An Add that found one row logs modify, and a Modify that
                        // found none logs refresh.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam1.icuseraction);
                        // The Trim calls here and below throw on a null code, name or default. The
                        // whitespace check above guards only code, name and detail, so a null
                        // default ends the whole call with its exception message.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam1.icbrokcode.Trim());
                        // Code, name and default are trimmed here in the same way they are trimmed
                        // for the procedure, so for those three fields the logged text matches
                        // what is sent.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam1.icbrokname.Trim());
                        // ToString is called on inmintotalbrok. If that member can be null, this
                        // line throws before anything is written to the database.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam1.inmintotalbrok.ToString());
                        // A default made only of spaces comes out of Trim as an empty string. The
                        // default is not part of the blank check, so a set with such a default is
                        // still logged and written.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam1.icbrokdefault.Trim());
                        // Logged untrimmed, just as it is passed to the procedure, so any padding
                        // around the detail shows in the log exactly as it is sent.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam1.icbrokdetail);
                        // Closes the entry with a fixed marker line that every block writes.
                        // Entries for different sets are told apart by the device line and their
                        // values, not by the header or this trailer.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        // Two empty writes follow the marker in every block, so each set's values
                        // sit between the same header and the same trailer.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // Each block builds a new command into the same variable, so only the last
                        // command created is disposed in the finally block. The earlier ones are
                        // left to collection.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage");
                        // Firm and financial year come from this set's own object, so sets in one
                        // call can carry different firms or years, and each procedure call uses
                        // its own.
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam1.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam1.icfinancialyear);
                        // Sends the action as it stands after the overrides. For Refresh, for an
                        // Add that found no row and for a Modify that found rows, this is whatever
                        // the caller put on the object, which can differ from UserAction.
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam1.icuseraction);
                        // The trimmed code is sent, while the lookup above escaped the untrimmed
                        // one, so the value compared and the value written can differ by
                        // surrounding whitespace.
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam1.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam1.icbrokname.Trim());
                        // The minimum total brokerage is sent as a string, so the procedure does
                        // the conversion. A value that cannot be converted fails there and its
                        // message is returned.
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam1.inmintotalbrok);
                        // The log line above already called Trim on the default, so a null default
                        // has thrown before this parameter is built, and the procedure never
                        // receives one.
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam1.icbrokdefault.Trim());
                        // The detail is passed untrimmed, unlike code, name and default, so any
                        // surrounding whitespace reaches the procedure.
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam1.icbrokdetail);
                        // The row count is not checked. A procedure that affects no rows still
                        // leads to the success message.
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Device-wise sets are looked up by code, device and firm, so each device
                    // keeps its own row and its own Add/Modify reconciliation.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam3.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam3.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam3.icbrokdetail))
                    {
                        // A null device is escaped to null and ends up as an empty string in the
                        // query. The Trim for the log line and for the parameter then throws, so
                        // each device-wise set needs a non-null device.
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam3.icbrokcode) + "'" + " and  icdevice='"+ EscapeSqlLiteral(vConsScripParam3.icdevice) +"' and icfirmnumber ='"+CurrUserObj.FirmNumber+"'";
                        // With an empty device the condition becomes icdevice='', which also
                        // matches device-free rows stored as empty strings. Only a non-empty
                        // device keeps this count apart from the count set 1 used.
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // Tests the method's UserAction, not the set's own icuseraction, so the
                        // rule is the same for all twelve sets even when they carry different
                        // actions. Only the row count varies from set to set.
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam3.icuseraction = "refresh";
                        // Example: an Add with device D1 and one existing D1 row sends modify.
                        // With no D1 row, the set's own action is sent, and with two D1 rows it is
                        // also sent unchanged.
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam3.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam3.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam3.icfinancialyear);
                        // Nothing in this method copies UserAction into icuseraction. Only the two
                        // overrides assign it, so under Refresh a caller that left it empty logs
                        // and sends an empty action.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam3.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam3.icbrokcode.Trim());
                        // Trims the device for the log. A device made of spaces passes the blank
                        // check, which covers only code, name and detail, and it is then logged
                        // and sent as an empty string.
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam3.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam3.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam3.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam3.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam3.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // Sets 3, 5, 11, 33 and 55 all go to the same device-wise procedure. They
                        // differ only in the device they carry, and each runs as a separate call.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam3.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam3.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam3.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam3.icbrokcode.Trim());
                        // Sends the device trimmed, while the lookup searched for it as given. A
                        // padded device is therefore counted under its padded form but passed to
                        // the procedure without the padding.
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam3.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam3.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam3.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam3.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam3.icbrokdetail);
                        // Runs before set 5's lookup. If set 5 carries the same code and device as
                        // set 3 and this call inserts a row, that lookup counts it, so on a first
                        // Add set 5 can go out as modify.
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Blocks run in a fixed order, and each procedure call commits on its own. If
                    // a later set fails, the sets already written stay saved, and the caller gets
                    // only the error text.
                    if (!string.IsNullOrWhiteSpace( vConsScripParam5.icbrokcode) &&  !string.IsNullOrWhiteSpace( vConsScripParam5.icbrokname) && !string.IsNullOrWhiteSpace( vConsScripParam5.icbrokdetail))
                    {
                        // Set 5 runs the same lookup as set 3 with its own device, so any two sets
                        // given the same code and device resolve to the same rows.
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam5.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam5.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // On a Modify, a set whose device has no row yet is sent as refresh, while
                        // sibling sets with existing rows keep their own action. One call can
                        // therefore send different actions to the same procedure.
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam5.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam5.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam5.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam5.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam5.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam5.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam5.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam5.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam5.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam5.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam5.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam5.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam5.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam5.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam5.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam5.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam5.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam5.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam5.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam5.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Set 11 is the third device-wise set despite its number. Blocks run in the
                    // order they appear, not in the numeric order of their parameter names.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam11.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam11.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam11.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam11.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam11.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam11.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam11.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam11.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam11.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam11.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam11.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam11.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam11.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam11.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam11.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam11.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // If this call fails, sets 1, 3 and 5 have already run before it, and the
                        // remaining sets 33, 55, 2, 4, 6, 22, 44 and 66 are not attempted, because
                        // control jumps straight to the catch.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam11.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam11.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam11.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam11.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam11.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam11.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam11.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam11.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam11.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // An empty set 33 sends nothing to the database, so this call leaves that
                    // device's existing row, if any, as it was.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam33.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam33.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam33.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam33.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam33.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // A Refresh never triggers this line or the next, because both overrides
                        // test only Add and Modify. Under Refresh every set goes out with its own
                        // icuseraction.
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam33.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam33.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam33.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam33.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam33.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam33.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam33.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam33.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam33.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam33.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam33.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam33.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam33.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam33.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam33.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam33.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam33.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam33.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam33.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam33.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Set 55 is the last device-wise set. After it, processing returns to
                    // device-free rows for the percentage set.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam55.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam55.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam55.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam55.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam55.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam55.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam55.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam55.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam55.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam55.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam55.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam55.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam55.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam55.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam55.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam55.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // Last possible call to the device-wise procedure. The command variable
                        // holds this command until a percentage block replaces it.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam55.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam55.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam55.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam55.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam55.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam55.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam55.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam55.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam55.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // The percentage set uses the same lookup as the standard set, by code and
                    // firm among rows that carry no device.
                    if (!string.IsNullOrWhiteSpace( vConsScripParam2.icbrokcode) &&  !string.IsNullOrWhiteSpace( vConsScripParam2.icbrokname) && !string.IsNullOrWhiteSpace( vConsScripParam2.icbrokdetail))
                    {
                        // This is the same condition as set 1's lookup, so sets 1 and 2 count the
                        // same rows. With one device-free row already present, both see a count of
                        // 1.
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam2.icbrokcode) + "'" + " and (icdevice is null or icdevice='') and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // Example: a Modify with no device-free row for this code and firm sends
                        // set 2 as refresh. Set 1 got the same decision from the same query,
                        // unless set 1's call has added a row in the meantime.
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam2.icuseraction = "refresh";
                        // With both standard and percentage rows present for a broker, the count
                        // here can exceed one, and then the Add is not turned into "modify".
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam2.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam2.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam2.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam2.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam2.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam2.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam2.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam2.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam2.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // The percentage procedure takes the same parameters as the standard one
                        // and no device.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam2.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam2.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam2.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam2.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam2.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam2.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam2.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam2.icbrokdetail);
                        // If this write fails, set 1 and every filled device-wise set have already
                        // run, and none of the device-wise percentage sets is attempted.
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Sets 4, 6, 22, 44 and 66 are the device-wise percentage variant. Each is
                    // looked up per device, like the device-wise sets.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam4.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam4.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam4.icbrokdetail))
                    {
                        // The device-wise percentage lookup reads the same table with the same
                        // condition as the device-wise one. If set 4 and set 3 share code and
                        // device, they count the same rows.
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam4.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam4.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        // Set 3's call runs earlier. If it inserts a row for the same code and
                        // device, that row is already counted here, so an Add can turn into modify
                        // for set 4 even though nothing existed before the call.
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam4.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam4.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam4.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam4.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam4.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam4.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam4.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam4.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam4.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam4.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam4.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // The device-wise percentage procedure takes the same parameters as the
                        // device-wise one, including the trimmed device.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam4.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam4.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam4.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam4.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam4.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam4.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam4.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam4.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam4.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Set 6 is checked on its own, so either set 4 or set 6 may be filled or blank
                    // without affecting whether the other is written.
                    if (!string.IsNullOrWhiteSpace( vConsScripParam6.icbrokcode) &&  !string.IsNullOrWhiteSpace( vConsScripParam6.icbrokname) && !string.IsNullOrWhiteSpace( vConsScripParam6.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam6.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam6.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam6.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam6.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam6.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam6.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam6.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam6.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam6.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam6.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam6.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam6.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam6.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam6.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam6.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam6.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam6.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam6.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam6.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam6.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam6.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam6.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Set 22 is the third device-wise percentage set, again placed by block order
                    // rather than by its numeric name.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam22.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam22.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam22.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam22.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam22.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam22.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam22.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam22.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam22.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam22.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam22.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam22.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam22.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam22.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam22.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam22.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam22.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam22.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam22.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam22.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam22.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam22.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam22.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam22.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam22.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Skipping set 44 does not stop set 66 from being processed, because each
                    // block's condition depends only on its own three fields.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam44.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam44.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam44.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam44.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam44.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam44.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam44.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam44.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam44.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam44.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam44.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam44.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam44.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam44.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam44.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam44.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam44.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam44.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam44.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam44.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam44.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam44.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam44.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam44.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam44.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // Set 66 is the last block. Once it finishes or is skipped, the success
                    // message is set, even when no set after set 1 was filled.
                    if (!string.IsNullOrWhiteSpace(vConsScripParam66.icbrokcode) && !string.IsNullOrWhiteSpace(vConsScripParam66.icbrokname) && !string.IsNullOrWhiteSpace(vConsScripParam66.icbrokdetail))
                    {
                        lcSqlString = "select * from consscripbrokerage where icbrokcode='" + EscapeSqlLiteral(vConsScripParam66.icbrokcode) + "'" + " and  icdevice='" + EscapeSqlLiteral(vConsScripParam66.icdevice) + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlString, true);
                        if (dtResult != null && dtResult.Rows.Count == 0 && UserAction == "Modify") vConsScripParam66.icuseraction = "refresh";
                        if (dtResult != null && dtResult.Rows.Count == 1 && UserAction == "Add") vConsScripParam66.icuseraction = "modify";

                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "GetReportListforMenuEntryBenDetails ==> ");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfirmnumber:" + vConsScripParam66.icfirmnumber);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icfinancialyear:" + vConsScripParam66.icfinancialyear);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icuseraction:" + vConsScripParam66.icuseraction);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokcode:" + vConsScripParam66.icbrokcode.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icdevice:" + vConsScripParam66.icdevice.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokname:" + vConsScripParam66.icbrokname.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " inmintotalbrok:" + vConsScripParam66.inmintotalbrok.ToString());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdefault:" + vConsScripParam66.icbrokdefault.Trim());
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", " icbrokdetail:" + vConsScripParam66.icbrokdetail);
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "+++ MHD");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");
                        XmlFileWriter.FileWrite("consscripbrokerage.txt", "");

                        // Final command of the run. When set 66 is filled, this is the command the
                        // finally block disposes.
                        cmd = cDatabase.GetStoredProcCommand("USP_ConsScripBrokerage_Devicewise_Percentage");
                        cDatabase.AddInParameter(cmd, "@firmnumber", DbType.String, vConsScripParam66.icfirmnumber);
                        cDatabase.AddInParameter(cmd, "@financialyear", DbType.String, vConsScripParam66.icfinancialyear);
                        cDatabase.AddInParameter(cmd, "@useraction", DbType.String, vConsScripParam66.icuseraction);
                        cDatabase.AddInParameter(cmd, "@icbrokcode", DbType.String, vConsScripParam66.icbrokcode.Trim());
                        cDatabase.AddInParameter(cmd, "@icdevice", DbType.String, vConsScripParam66.icdevice.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokname", DbType.String, vConsScripParam66.icbrokname.Trim());
                        cDatabase.AddInParameter(cmd, "@inmintotalbrok", DbType.String, vConsScripParam66.inmintotalbrok);
                        cDatabase.AddInParameter(cmd, "@icbrokdefault", DbType.String, vConsScripParam66.icbrokdefault.Trim());
                        cDatabase.AddInParameter(cmd, "@icbrokdetail", DbType.String, vConsScripParam66.icbrokdetail);
                        int lnRowCount = cDatabase.ExecuteNonQuery(cmd);
                    }
                    // The same message is returned for Add, Modify and Refresh. It is also
                    // returned when every set was skipped, as long as the broker code was present.
                    lcResult = "Record successfully added.";
                    // A successful run returns here, and the final return below is reached only
                    // after an exception or an unknown action.
                    return lcResult;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only set 1's final action is tested. This friendlier message therefore appears
                // only when that set was sent as "refresh" and the database names the missing
                // object given here. Every other failure returns the raw exception message.
                if (vConsScripParam1.icuseraction == "refresh" && ex.Message.Contains("Invalid object name") && ex.Message.Contains("bnkscrip_p"))
                {
                    // Replaces the database text with a request to refresh. The catch does not
                    // return, so this value goes out through the final return after the finally
                    // block has run.
                    lcResult = "Please refresh the consolidated scrip brokerage and try again.";
                }
                else
                    lcResult = ex.Message;
            }
            finally
            {
                // Disposes only the most recent command. It runs on both the success and the
                // failure path, and after a blank-code rejection it finds no command to dispose.
                if (cmd != null) cmd.Dispose();
            }
            // Reached after the catch, carrying the error text, or when UserAction is not Add,
            // Modify or Refresh, carrying null. The comparison is exact and case-sensitive, so
            // "add" or "ADD" also returns null.
            return lcResult;
        }

        /// <summary>
        /// Prepares a value for the hand-built lookup queries in this class. Only the quote
        /// character is handled, so this is for values placed between single quotes and nowhere
        /// else.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL string literal,
            // e.g. O'Neil becomes O''Neil. A null value stays null, and concatenating null yields
            // an empty string, so the lookup then matches only an empty column value.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
