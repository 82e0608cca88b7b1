/*
 * Saves one broker's normal and delivery brokerage settings by calling stored procedures for each
 * filled-in parameter set, then turns the outcome into a status string for the caller. For APPEND,
 * MODIFY or VIEW it first writes an option-history entry and requires a broker code on the first
 * normal set. It then walks six normal sets and three delivery sets in a fixed order. Each set is
 * written only when its code, name and detail are all non-blank, and a lookup on the brokerage
 * table first decides whether its action becomes INSERT or UPDATE. Any exception lands in one
 * catch that maps a few recognised message texts to user messages and otherwise returns a generic
 * one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        #region GetNormalDeliveryBrokerageUpdate
        /// <summary>
        /// Takes six normal-brokerage parameter sets, three delivery-brokerage parameter sets and
        /// the screen action, and returns a message string rather than throwing. Set 1 of the
        /// normal group goes to its own procedure and supplies the broker code for every existence
        /// lookup; normal sets 2 to 6 share one procedure, and delivery sets 2 and 3 share another.
        /// The icuseraction field of each parameter object may be overwritten in place, so callers
        /// see the INSERT or UPDATE decision on their own objects after the call.
        /// </summary>
        public string GetNormalDeliveryBrokerageUpdate(Model.NormalBrokerageParam vNormalBrokerageParam1, Model.DeliveryBrokerageParam vDeliveryBrokerageParam1, Model.NormalBrokerageParam vNormalBrokerageParam2, Model.DeliveryBrokerageParam vDeliveryBrokerageParam2, Model.NormalBrokerageParam vNormalBrokerageParam3, Model.DeliveryBrokerageParam vDeliveryBrokerageParam3, Model.NormalBrokerageParam vNormalBrokerageParam4, Model.NormalBrokerageParam vNormalBrokerageParam5, Model.NormalBrokerageParam vNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            // _strRetVal starts as null and keeps that value unless a branch below assigns it, so
            // null is what the caller gets when no action branch is taken.
            string _strRetVal = null, _strSQLQry = string.Empty;
            // Each existence lookup below replaces this table, so it only ever holds the result of
            // the most recent query.
            DataTable dtExist = new DataTable();
            // Starts as null so the finally block can tell whether any stored-procedure command
            // was ever created.
            DbCommand cmd = null;
            try
            {
                // The comparison is ordinal and case-sensitive, so "append" or a null action skips
                // both sections and falls through to the final return of null.
                if (UserAction == "APPEND" || UserAction == "MODIFY" || UserAction == "VIEW")
                {
                    #region Insert or Update NormalBrokerage
                    // The history entry is built from the raw action. For example, with icbrokcode
                    // "B01" and UserAction "VIEW", the text becomes "BROKERAGE CODE : B01 DEAL
                    // TYPE : DELETED"; APPEND gives "NEW ADD" and MODIFY gives "MODIFY".
                    var vhistoryprogname = "NORMAL BROKERAGE";
                    var vsettlmentName = "BROKERAGE CODE : " + vNormalBrokerageParam1.icbrokcode + " DEAL TYPE : " + (UserAction == "APPEND" ? "NEW ADD" : (UserAction == "MODIFY" ? "MODIFY" : "DELETED"));
                    var vhistorysettdate = 2412;
                    // The history record is written before the broker-code check on the next line
                    // and before any brokerage write. A request that later fails validation or a
                    // procedure call therefore still leaves its history entry, and each call
                    // builds a fresh dalLDClassLibrary bound to CurrUserObj.
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vhistoryprogname, vsettlmentName, vhistorysettdate, "", "", "", 0, true, 1);

                    // Only normal set 1 is checked for a blank code. The thrown message contains
                    // no Oracle or stale-state text, so the catch sends it to the generic
                    // "Technical Error" reply. No brokerage write has run at this point.
                    if (string.IsNullOrWhiteSpace(vNormalBrokerageParam1.icbrokcode)) { throw new Exception("Cash NormalBrokerage : Broker Code Can't be empty. Please verify Broker Code"); }
                    // The whole set is skipped without any message when the code, name or detail
                    // is null, empty or only whitespace. The method can still report success when
                    // only set 1's code is filled in and every block is skipped.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam1.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam1.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam1.icbrokdetail))
                    {
                        // Single quotes in the broker code are doubled before concatenation, so a
                        // code of O'B becomes O''B inside the literal. The row must also match the
                        // current user's firm number.
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        // The table returned here decides the action below. Only its row count is
                        // read; the column values are never used.
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        // INSERT is chosen only for APPEND when no row exists, and UPDATE only for
                        // MODIFY when exactly one row exists. For VIEW, APPEND on an existing
                        // code, MODIFY with zero or several rows, or a null table, icuseraction
                        // keeps whatever value the caller put there.
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam1.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam1.icuseraction = "UPDATE"; }
                        // cmd is reassigned by every block that runs. The finally clause therefore
                        // disposes only the command held at exit.
                        cmd = objLDDB.GetStoredProcCommand("prNormalParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam1.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam1.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam1.icuseraction);
                        // Trim strips surrounding whitespace from the stored code, so " B01 " is
                        // sent as "B01". The lookup above used the untrimmed value.
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam1.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam1.icbrokname);
                        // In this procedure call, INMINTOTALBROK is the only value passed as
                        // DbType.Double. Every other brokerage figure is bound as DbType.String
                        // with whatever value the parameter object holds.
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam1.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam1.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam1.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam1.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam1.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam1.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam1.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam1.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam1.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam1.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam1.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam1.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam1.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam1.inOpenposLotwise);
                        // A procedure error propagates straight to the catch, and every later
                        // block is skipped. Blocks that already executed have done their work, and
                        // nothing in this method reverses them.
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Normal sets 2 to 6 follow one pattern, run in numeric order, and are each
                    // gated independently on their own code, name and detail. A blank set is
                    // skipped without affecting the sets after it.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam2.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam2.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam2.icbrokdetail))
                    {
                        // The existence lookup for set 2 still uses normal set 1's broker code and
                        // the normal brokerage table. Whether set 2 gets INSERT or UPDATE
                        // therefore depends on that shared code's row count, not on set 2's own
                        // code.
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam2.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam2.icuseraction = "UPDATE"; }
                        // Sets 2 to 6 call prNormalShareParamSet. It takes the same fields as
                        // prNormalParamSet plus ICDEVICENAME, bound just after the broker code.
                        cmd = objLDDB.GetStoredProcCommand("prNormalShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam2.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam2.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam2.icuseraction);
                        // Unlike the lookup, the procedure receives this set's own trimmed code,
                        // so the written row's code can differ from the one the INSERT or UPDATE
                        // decision was based on.
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam2.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICENAME", DbType.String, vNormalBrokerageParam2.icdevicename);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam2.icbrokname);
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam2.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam2.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam2.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam2.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam2.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam2.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam2.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam2.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam2.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam2.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam2.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam2.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam2.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam2.inOpenposLotwise);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Set 3 repeats set 2's steps exactly, including the lookup keyed on set 1's
                    // code, with only the source object changed.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam3.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam3.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam3.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam3.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam3.icuseraction = "UPDATE"; }
                        cmd = objLDDB.GetStoredProcCommand("prNormalShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam3.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam3.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam3.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam3.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICENAME", DbType.String, vNormalBrokerageParam3.icdevicename);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam3.icbrokname);
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam3.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam3.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam3.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam3.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam3.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam3.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam3.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam3.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam3.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam3.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam3.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam3.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam3.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam3.inOpenposLotwise);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Set 4 follows the same gate, lookup and procedure as sets 2 and 3.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam4.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam4.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam4.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam4.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam4.icuseraction = "UPDATE"; }
                        cmd = objLDDB.GetStoredProcCommand("prNormalShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam4.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam4.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam4.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam4.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICENAME", DbType.String, vNormalBrokerageParam4.icdevicename);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam4.icbrokname);
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam4.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam4.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam4.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam4.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam4.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam4.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam4.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam4.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam4.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam4.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam4.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam4.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam4.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam4.inOpenposLotwise);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Set 5 follows the same gate, lookup and procedure; an exception here leaves
                    // sets 1 to 4 already written.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam5.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam5.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam5.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam5.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam5.icuseraction = "UPDATE"; }
                        cmd = objLDDB.GetStoredProcCommand("prNormalShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam5.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam5.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam5.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam5.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICENAME", DbType.String, vNormalBrokerageParam5.icdevicename);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam5.icbrokname);
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam5.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam5.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam5.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam5.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam5.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam5.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam5.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam5.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam5.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam5.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam5.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam5.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam5.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam5.inOpenposLotwise);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Set 6 is the last normal set. After it, control passes straight into the
                    // delivery section without returning.
                    if (!string.IsNullOrWhiteSpace(vNormalBrokerageParam6.icbrokcode) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam6.icbrokname) && !string.IsNullOrWhiteSpace(vNormalBrokerageParam6.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_NORMALBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vNormalBrokerageParam6.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vNormalBrokerageParam6.icuseraction = "UPDATE"; }
                        cmd = objLDDB.GetStoredProcCommand("prNormalShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vNormalBrokerageParam6.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vNormalBrokerageParam6.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vNormalBrokerageParam6.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vNormalBrokerageParam6.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICENAME", DbType.String, vNormalBrokerageParam6.icdevicename);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vNormalBrokerageParam6.icbrokname);
                        objLDDB.AddInParameter(cmd, "INMINTOTALBROK", DbType.Double, vNormalBrokerageParam6.inmintotalbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vNormalBrokerageParam6.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vNormalBrokerageParam6.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICMINBOTHSIDE", DbType.String, vNormalBrokerageParam6.icminbothside);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vNormalBrokerageParam6.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vNormalBrokerageParam6.inmaxorderbrok);
                        objLDDB.AddInParameter(cmd, "INFARCONTRACTBROK", DbType.String, vNormalBrokerageParam6.infarcontractbrok);
                        objLDDB.AddInParameter(cmd, "INMINIMUMORDERPERCENTAGE", DbType.String, vNormalBrokerageParam6.inminimumorderpercentage);
                        objLDDB.AddInParameter(cmd, "INFOMAXBROK", DbType.String, vNormalBrokerageParam6.infomaxbrok);
                        objLDDB.AddInParameter(cmd, "INTOTALCONTRACTBROK", DbType.String, vNormalBrokerageParam6.inTotalContractbrok);
                        objLDDB.AddInParameter(cmd, "INMAXORDSECLEGBROK", DbType.String, vNormalBrokerageParam6.inmaxordseclegbrok);
                        objLDDB.AddInParameter(cmd, "INLOTWISESECONDLEG", DbType.String, vNormalBrokerageParam6.inlotwisesecondleg);
                        objLDDB.AddInParameter(cmd, "INOPENPOSMAXORDBROK", DbType.String, vNormalBrokerageParam6.inOpenposmaxordbrok);
                        objLDDB.AddInParameter(cmd, "INOPENPOSLOTWISE", DbType.String, vNormalBrokerageParam6.inOpenposLotwise);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    #endregion
                }
                // This applies the same action test as the normal section, so for APPEND, MODIFY
                // or VIEW both sections always run, normal first and delivery second.
                if (UserAction == "APPEND" || UserAction == "MODIFY" || UserAction == "VIEW")
                {
                    #region Insert or Update DeliveryBrokerage
                    // Delivery sets are gated the same way, on non-blank code, name and detail.
                    // The reference to the Delivery object here and in the catch fails with a
                    // NullReferenceException if the caller passes null for it.
                    if (!string.IsNullOrWhiteSpace(vDeliveryBrokerageParam1.icbrokcode) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam1.icbrokname) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam1.icbrokdetail))
                    {
                        // Delivery lookups query LD_DeliveryBROKERAGE, but the key is still normal
                        // set 1's broker code and the firm number. The delivery INSERT or UPDATE
                        // choice therefore reflects whether that code has a delivery row.
                        _strSQLQry = "select * from LD_DeliveryBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        // Same decision rule as the normal sets: INSERT only for APPEND with no
                        // row, UPDATE only for MODIFY with exactly one row. Otherwise the caller's
                        // icuseraction is sent unchanged.
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vDeliveryBrokerageParam1.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vDeliveryBrokerageParam1.icuseraction = "UPDATE"; }
                        // Delivery set 1 uses prDeliveryParamSet, which takes a shorter field list
                        // than the normal procedures and has no minimum-total or second-leg
                        // fields.
                        cmd = objLDDB.GetStoredProcCommand("prDeliveryParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vDeliveryBrokerageParam1.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vDeliveryBrokerageParam1.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vDeliveryBrokerageParam1.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vDeliveryBrokerageParam1.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vDeliveryBrokerageParam1.icbrokname);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vDeliveryBrokerageParam1.icbrokdefault);
                        // Here INCONTRACTBROK is bound as DbType.Double, whereas delivery sets 2
                        // and 3 bind the same parameter as DbType.String.
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.Double, vDeliveryBrokerageParam1.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vDeliveryBrokerageParam1.icbrokdetail);
                        // The delivery model exposes this value as inMaxOrderbrok, with different
                        // casing from the normal model's inmaxorderbrok, while the procedure
                        // parameter name is the same.
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vDeliveryBrokerageParam1.inMaxOrderbrok);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Delivery set 2 is gated independently, so it can be written even when
                    // delivery set 1 was skipped.
                    if (!string.IsNullOrWhiteSpace(vDeliveryBrokerageParam2.icbrokcode) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam2.icbrokname) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam2.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_DeliveryBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vDeliveryBrokerageParam2.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vDeliveryBrokerageParam2.icuseraction = "UPDATE"; }
                        // Delivery sets 2 and 3 call prDeliveryShareParamSet. It adds an ICDEVICE
                        // parameter taken from the model's icdevice field, not the icdevicename
                        // field used by the normal share sets.
                        cmd = objLDDB.GetStoredProcCommand("prDeliveryShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vDeliveryBrokerageParam2.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vDeliveryBrokerageParam2.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vDeliveryBrokerageParam2.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vDeliveryBrokerageParam2.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICE", DbType.String, vDeliveryBrokerageParam2.icdevice);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vDeliveryBrokerageParam2.icbrokname);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vDeliveryBrokerageParam2.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vDeliveryBrokerageParam2.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vDeliveryBrokerageParam2.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vDeliveryBrokerageParam2.inMaxOrderbrok);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    // Delivery set 3 repeats set 2's steps. Its icuseraction value is also what
                    // the catch block inspects, whichever block actually threw.
                    if (!string.IsNullOrWhiteSpace(vDeliveryBrokerageParam3.icbrokcode) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam3.icbrokname) && !string.IsNullOrWhiteSpace(vDeliveryBrokerageParam3.icbrokdetail))
                    {
                        _strSQLQry = "select * from LD_DeliveryBROKERAGE where icbrokcode='" + vNormalBrokerageParam1.icbrokcode.Replace("'", "''") + "' and icfirmnumber ='" + CurrUserObj.FirmNumber + "'";
                        dtExist = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(_strSQLQry, true);
                        if (dtExist != null && dtExist.Rows.Count == 0 && UserAction == "APPEND") { vDeliveryBrokerageParam3.icuseraction = "INSERT"; }
                        if (dtExist != null && dtExist.Rows.Count == 1 && UserAction == "MODIFY") { vDeliveryBrokerageParam3.icuseraction = "UPDATE"; }
                        cmd = objLDDB.GetStoredProcCommand("prDeliveryShareParamSet");
                        objLDDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vDeliveryBrokerageParam3.icfirmnumber);
                        objLDDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vDeliveryBrokerageParam3.icfinancialyear);
                        objLDDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vDeliveryBrokerageParam3.icuseraction);
                        objLDDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vDeliveryBrokerageParam3.icbrokcode.Trim());
                        objLDDB.AddInParameter(cmd, "ICDEVICE", DbType.String, vDeliveryBrokerageParam3.icdevice);
                        objLDDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vDeliveryBrokerageParam3.icbrokname);
                        objLDDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vDeliveryBrokerageParam3.icbrokdefault);
                        objLDDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.String, vDeliveryBrokerageParam3.incontractbrok);
                        objLDDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vDeliveryBrokerageParam3.icbrokdetail);
                        objLDDB.AddInParameter(cmd, "INMAXORDERBROK", DbType.String, vDeliveryBrokerageParam3.inMaxOrderbrok);
                        var executeNonQuery = objLDDB.ExecuteNonQuery(cmd);
                    }
                    #endregion
                    // The success text is returned once every block has either run or been skipped
                    // by its gate without an exception. It does not show how many sets were
                    // actually written.
                    _strRetVal = "Data Updated Successfully..";
                    return _strRetVal;
                }
            }
            catch (Exception ex)
            {
                // ORA-00001 is Oracle's unique-constraint violation. This branch needs that code,
                // the named primary-key constraint in the message, and delivery set 3's
                // icuseraction equal to INSERT. For example, APPEND on a code with no delivery row
                // sets set 3 to INSERT, so a duplicate-key error from any later write gets the
                // "already exists" reply.
                if (vDeliveryBrokerageParam3.icuseraction == "INSERT" && ex.Message.Contains("ORA-00001") && ex.Message.Contains("CONSTRAINT_NAME = PK_LDDELIVERYBROK"))
                {
                    _strRetVal = "ENTERED BROKERAGE CODE.. ALREADY EXISTS..\nKINDLY CHECK IN MODIFY OPTION..";
                    return _strRetVal;
                }
                // This branch matches purely on message substrings, so it applies to any block's
                // exception containing both phrases, regardless of the action.
                if (ex.Message.Contains("Failed to update database") && ex.Message.Contains("because of StaleStateException"))
                {
                    _strRetVal = "Data Updation Exception Found in Normal Brokerage Screen";
                    return _strRetVal;
                }
                // ORA-01722 is Oracle's invalid-number error. ToUpper makes the substring test
                // ignore case. The branch is taken only when delivery set 3's icuseraction holds
                // the literal MODIFY, which this method itself never assigns.
                if (vDeliveryBrokerageParam3.icuseraction == "MODIFY" && ex.Message.ToUpper().Contains("ORA-01722: INVALID NUMBER"))
                {
                    _strRetVal = "Invalid Number Format.. Modifying Options Failed..";
                    return _strRetVal;
                }
                // Every other exception, including the blank-broker-code validation error, ends
                // here. The exception text is not included in the returned string.
                _strRetVal = "Technical Error Occurred on dalNormalBrokerage....\n";
                return _strRetVal;
            }
            finally
            {
                // The finally block runs on every exit, including the returns inside try and
                // catch. It disposes the command created by whichever block ran last; when no
                // block created a command, cmd is still null and nothing is disposed.
                if (cmd != null) { cmd.Dispose(); }
            }
            // Reached only when UserAction is none of the three accepted values, since every path
            // through the try and catch returns earlier. In that case no history is written, no
            // lookup runs, and the result is null.
            return _strRetVal;
        }
        #endregion
    }
}
