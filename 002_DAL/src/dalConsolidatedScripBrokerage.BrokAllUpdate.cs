/*
 * Writes history for the request, requires a broker code on the first slot, then works through
 * every filled slot in a fixed order. For each slot, a text query against intconsbrok by broker
 * code and the current user's firm counts the existing rows, and that count may change the action
 * string on the slot before a stored procedure receives the slot's values. dalLDClassLibrary
 * instances handle the history entry and the lookups, cDatabase builds and runs the procedure
 * commands, and objldclasslibrary records failures. The locals selectsql, existingRows and dbCmd
 * are shared by all slots. Each slot overwrites them before using them, so no slot depends on what
 * an earlier one left there.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;



namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Saves up to twelve brokerage slots in a fixed order: the first two go to
        /// intconsbrok_proc (consolidated), and the other ten go to intconbrokbranch_proc, which
        /// also takes a device. It returns "Sucess" when every slot has run, null when UserAction
        /// is not Add, Edit or Update, and a readable message when an exception is caught.
        /// </summary>
        public string GetConsolidatedBrokAllUpdate(Model.ConsolidatedScripBrkParam vConsScripParam1, Model.ConsolidatedScripBrkParam vConsScripParam11, Model.ConsolidatedScripBrkParam vConsScripParam2, Model.ConsolidatedScripBrkParam vConsScripParam22, Model.ConsolidatedScripBrkParam vConsScripParam3, Model.ConsolidatedScripBrkParam vConsScripParam33, Model.ConsolidatedScripBrkParam vConsScripParam4, Model.ConsolidatedScripBrkParam vConsScripParam44, Model.ConsolidatedScripBrkParam vConsScripParam5, Model.ConsolidatedScripBrkParam vConsScripParam55, Model.ConsolidatedScripBrkParam vConsScripParam6, Model.ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // Stays null unless the branch for a supported action runs to its end or the catch
            // assigns a message. UserAction is matched with exact, case-sensitive string equality,
            // so "add" or "EDIT" takes no branch, and the method returns null without writing
            // history.
            string vReturn = null;
            // Each filled slot rebuilds this from its own broker code just before its lookup, so a
            // query never carries a code from an earlier slot.
            string selectsql = "";
            // Every slot's lookup replaces this before its counts are read. The row counts tested
            // below always describe the current slot's broker code, never the empty table created
            // here.
            DataTable existingRows = new DataTable();
            // Remains null until the first filled slot requests a procedure command. The finally
            // block therefore does nothing when no slot ran, for example when the first code is
            // blank and the method throws before any save.
            DbCommand dbCmd = null;

            // The try begins before the history write, so a failure while writing history and the
            // exception thrown for a blank first code are both caught below. Neither message
            // contains the broker phrases, so both come back to the caller as the generic error
            // text.
            try
            {
                // Any other UserAction skips the audit and all saves, so vReturn stays null and
                // the method returns null.
                if (UserAction == "Add" || UserAction == "Edit" || UserAction == "Update")
                {
                    // The audit text is built only from the first parameter's broker code,
                    // whichever slots are actually saved.
                    string tloldrecord = "New Record added ==> Broker Code: " + vConsScripParam1.icbrokcode + "   :: UserAction" + (UserAction == "Add" ? "Add" : (UserAction == "Edit" ? "Edit" : "Update")) + "";
                    //Audit trail start

                    dalLDClassLibrary historyLibrary = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before the blank-code check below. A request
                    // that is then rejected for a blank broker code still leaves an audit row.
                    historyLibrary.OptionHistory("Infinity Web: Brokerage Cons Scrip", tloldrecord, 3043, "Oldvalue", "", "", 0, true, 1);
                    //Audit trail end


                    if (string.IsNullOrWhiteSpace(vConsScripParam1.icbrokcode)) throw new Exception("Blank Values dont allow.");

                    // A slot is saved only when its broker code, name and detail are all
                    // non-blank. Otherwise it is skipped without error, so callers can pass empty
                    // objects for unused slots.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam1.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam1.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam1.icbrokdetail)))
                    {

                        // Single quotes in the broker code are doubled because the value is
                        // concatenated into the SQL text.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        // The lookup filters on CurrUserObj.FirmNumber, while the procedure below
                        // is given the firm number carried on the parameter object, so the check
                        // and the save take the firm from different sources. Only the number of
                        // rows matters here; the selected icfirmnumber column is never read.
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        // The action sent to the procedure may be rewritten. Edit with no matching
                        // row becomes NEW, and Add with exactly one row becomes UPDATE. In every
                        // other case the caller's icuseraction is passed through unchanged.
                        if (existingRows != null && existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam1.icuseraction = "NEW";
                        // Worked cases: Add with one matching row sends UPDATE. Add with two rows
                        // keeps the caller's value, because the test is for exactly one. Edit with
                        // one row also keeps it. An Update request never triggers either rewrite,
                        // so its slots carry whatever icuseraction the caller set.
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam1.icuseraction = "UPDATE";

                        // Parameter names must match those declared by intconsbrok_proc.
                        dbCmd = cDatabase.GetStoredProcCommand("intconsbrok_proc");
                        // The firm number and financial year are taken from the parameter object
                        // as they are. Nothing in this method checks them for blank values.
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam1.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam1.icfinancialyear);
                        // This binds the action after the two checks above have run, so any
                        // rewrite to NEW or UPDATE must happen before this line to reach the
                        // procedure.
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam1.icuseraction);
                        // Only the broker code is trimmed. Name, detail and the other values are
                        // sent exactly as received.
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam1.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam1.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam1.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam1.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam1.icbrokdetail);
                        // The return count is not checked, so a call that affects no rows still
                        // counts as saved. Each slot executes on its own. If a later slot throws,
                        // nothing here undoes the slots already saved.
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);

                    }

                    // This is the second consolidated slot. It follows the same lookup and action
                    // rewrite as the first and calls the same procedure.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam11.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam11.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam11.icbrokdetail)))
                    {
                        // Slot 11 is judged only on its own fields, so it is saved even when slot
                        // 1 was skipped for a blank name or detail. A blank slot 1 code never gets
                        // this far because of the throw above.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam11.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        // Rows is read here before any null test, so a null lookup result would
                        // throw at this line, and the catch would return the generic message.
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam11.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam11.icuseraction = "UPDATE";

                        // When slots 1 and 11 hold the same broker code, this procedure is called
                        // twice for that code, slot 1 first.
                        dbCmd = cDatabase.GetStoredProcCommand("intconsbrok_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam11.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam11.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam11.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam11.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam11.icbrokname);
                        // Here icbrokdefault is bound before inmintotalbrok, the reverse of slot
                        // 1. The same eight names and values are sent either way.
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam11.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam11.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam11.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // From here on every slot goes to the branch procedure. Each still runs the
                    // same lookup against intconsbrok to decide the action.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam2.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam2.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam2.icbrokdetail)))
                    {
                        // The lookup uses the code untrimmed, with single quotes doubled, while
                        // the procedure receives it trimmed. For a code such as ' AB ', the query
                        // and the save therefore do not use the same text.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam2.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        // Example: Edit for a code with no row in intconsbrok sends NEW with this
                        // branch entry, while Edit with one or more rows leaves the caller's
                        // action in place.
                        if ((existingRows.Rows.Count == 0) && (UserAction == "Edit"))
                            vConsScripParam2.icuseraction = "NEW";
                        if ((existingRows != null) && (existingRows.Rows.Count == 1) && (UserAction == "Add"))
                            vConsScripParam2.icuseraction = "UPDATE";

                        // Parameter names must match those declared by intconbrokbranch_proc.
                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        // Firm number and financial year again come from this slot's own object,
                        // so the slots of one call are not forced to share a firm or a year.
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam2.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam2.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam2.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam2.icbrokcode.Trim()));
                        // The branch procedure also needs the device, which is trimmed here. A
                        // null icdevice throws, and the catch turns that into the generic error
                        // message.
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam2.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam2.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam2.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam2.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam2.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // The remaining branch slots repeat the same pattern and run strictly in
                    // parameter order: 22, 3, 33, 4, 44, 5, 55, 6, 66.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam22.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam22.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam22.icbrokdetail)))
                    {
                        // Slot 22 sits next to slot 2 in the parameter list, but it is checked and
                        // saved independently. Filling one of the pair does not require the other.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam22.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam22.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam22.icuseraction = "UPDATE";

                        // Every filled slot asks cDatabase for a new command and assigns it to
                        // dbCmd, replacing the reference held for the slot before.
                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam22.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam22.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam22.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam22.icbrokcode.Trim()));
                        // A device made only of spaces is not rejected here. Trim turns it into an
                        // empty string, and that empty value is what the procedure receives.
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam22.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam22.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam22.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam22.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam22.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // Slots run strictly top to bottom. If any earlier slot threw, this block and
                    // all later ones are never reached, and only the slots before the failure have
                    // been saved.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam3.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam3.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam3.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam3.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        // Each lookup creates its own dalLDClassLibrary bound to the same
                        // CurrUserObj, so lookups share the user context but no query state.
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam3.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam3.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam3.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam3.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam3.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam3.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam3.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam3.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam3.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam3.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam3.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // Slot 33 follows the same gate. A missing name or detail skips it silently
                    // even when a broker code is present, and that code is then neither looked up
                    // nor saved.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam33.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam33.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam33.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam33.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        // Edit with exactly two matching rows passes neither test, so the caller's
                        // action is sent unchanged. The same happens for any count above one.
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam33.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam33.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam33.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam33.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam33.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam33.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam33.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam33.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam33.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam33.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam33.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    if ((!string.IsNullOrWhiteSpace(vConsScripParam4.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam4.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam4.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam4.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam4.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam4.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam4.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam4.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam4.icuseraction);
                        // The broker code already passed the whitespace test, so after Trim at
                        // least one non-space character always remains in the value sent.
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam4.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam4.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam4.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam4.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam4.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam4.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // Slot 44 is the one slot whose action the catch inspects. At the time of a
                    // failure, its icuseraction is either what the caller set or NEW from the
                    // rewrite below, depending on whether this block has already run.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam44.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam44.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam44.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam44.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        // This rewrite arms the broker-specific error. Edit with no intconsbrok
                        // row for slot 44's code sets NEW, and any later failure whose text holds
                        // both broker phrases then returns that message instead of the generic
                        // one.
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam44.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam44.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam44.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam44.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam44.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam44.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam44.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam44.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam44.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam44.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam44.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // The catch checks slot 44's action, not which slot failed. A matching error
                    // thrown by slot 5, 55, 6 or 66 after slot 44 was marked NEW also yields the
                    // broker-specific message. So does a failure before slot 44 when the caller
                    // already set NEW on it.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam5.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam5.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam5.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam5.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        // These two assignments are the only values this method itself writes into
                        // icuseraction. Any other action sent to a procedure comes from the
                        // caller.
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam5.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam5.icuseraction = "UPDATE";

                        // From slot 5 on, the blocks match slot 2 except for the parameter object
                        // used and whether icbrokdefault or inmintotalbrok is bound first.
                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam5.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam5.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam5.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam5.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam5.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam5.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam5.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam5.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam5.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    if ((!string.IsNullOrWhiteSpace(vConsScripParam55.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam55.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam55.icbrokdetail)))
                    {
                        // Doubling single quotes lets a code such as O'B be matched as the literal
                        // text O'B in the lookup. The procedure call gets the code with its single
                        // quote as typed, because that value is bound as a parameter.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam55.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam55.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam55.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam55.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam55.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam55.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam55.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam55.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam55.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam55.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam55.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam55.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    if ((!string.IsNullOrWhiteSpace(vConsScripParam6.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam6.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam6.icbrokdetail)))
                    {
                        // The lookup depends only on the code and the user's firm. Two branch
                        // slots with the same code therefore get the same count and the same
                        // rewrite, unless a save between them changed intconsbrok.
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam6.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam6.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam6.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam6.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam6.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam6.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam6.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam6.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam6.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam6.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam6.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam6.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }

                    // Slot 66 is the last block. The success value below is set whether or not any
                    // slot was saved. For example, a request whose slot 1 has a code but a blank
                    // name, with every other slot empty, writes history, saves nothing and still
                    // returns success.
                    if ((!string.IsNullOrWhiteSpace(vConsScripParam66.icbrokcode)) && (!string.IsNullOrWhiteSpace(vConsScripParam66.icbrokname)) && (!string.IsNullOrWhiteSpace(vConsScripParam66.icbrokdetail)))
                    {
                        selectsql = "select icfirmnumber from intconsbrok  where icbrokcode='" + vConsScripParam66.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        existingRows = new dalLDClassLibrary(CurrUserObj).LD_DataTable(selectsql, true);
                        if (existingRows.Rows.Count == 0 && UserAction == "Edit")
                            vConsScripParam66.icuseraction = "NEW";
                        if (existingRows != null && existingRows.Rows.Count == 1 && UserAction == "Add")
                            vConsScripParam66.icuseraction = "UPDATE";

                        dbCmd = cDatabase.GetStoredProcCommand("intconbrokbranch_proc");
                        cDatabase.AddInParameter(dbCmd, "icfirmnumber", DbType.String, vConsScripParam66.icfirmnumber);
                        cDatabase.AddInParameter(dbCmd, "icfinancialyear", DbType.String, vConsScripParam66.icfinancialyear);
                        cDatabase.AddInParameter(dbCmd, "icuseraction", DbType.String, vConsScripParam66.icuseraction);
                        cDatabase.AddInParameter(dbCmd, "icbrokcode", DbType.String, (vConsScripParam66.icbrokcode.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icdevice", DbType.String, (vConsScripParam66.icdevice.Trim()));
                        cDatabase.AddInParameter(dbCmd, "icbrokname", DbType.String, vConsScripParam66.icbrokname);
                        cDatabase.AddInParameter(dbCmd, "icbrokdefault", DbType.String, vConsScripParam66.icbrokdefault);
                        cDatabase.AddInParameter(dbCmd, "inmintotalbrok", DbType.String, vConsScripParam66.inmintotalbrok);
                        cDatabase.AddInParameter(dbCmd, "icbrokdetail", DbType.String, vConsScripParam66.icbrokdetail);
                        int vretsave = cDatabase.ExecuteNonQuery(dbCmd);
                    }
                    // This exact spelling is what is returned on success, so callers comparing
                    // against it must use the same text.
                    vReturn = "Sucess";
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the method name, stack trace and message, together
                // with the first slot's detail text, before the exception is replaced by a
                // message.
                objldclasslibrary.WriteToSqlLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, ex.Message, "", "", vConsScripParam1.icbrokdetail);
                // The specific broker message is returned only when slot 44 was marked NEW and the
                // exception text contains both phrases. Every other failure gets the generic
                // message, so exceptions never reach the caller.
                if (vConsScripParam44.icuseraction == "NEW" && ex.Message.Contains("Broker haven't traded with respect to this scrip")
                    && ex.Message.Contains("You can't update default broker"))
                    vReturn = "Broker haven't traded with respect to this scrip or You can't update default broker.";
                else
                    vReturn = "An error occured while updating. Please contact Prideren.";
            }
            finally
            {
                // This disposes whichever command dbCmd holds when the method exits. It runs on
                // both success and failure.
                if (dbCmd != null) dbCmd.Dispose();
            }
            // One of four values leaves here: null for an unsupported action, the success string,
            // the broker-specific message, or the generic message. The catch replaces every caught
            // exception with one of the last two.
            return vReturn;
        }
    }
}
