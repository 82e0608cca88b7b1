/*
 * Writes up to six normal-rate and three delivery-rate brokerage rows through one stored procedure
 * and returns a message string for the form. Only the Save, Add and BtnFirst actions do any work.
 * For them it records an option-history entry and requires the first normal row's code. Then, for
 * each filled row in order (normal rows first, delivery rows after), it counts existing BROKSETA
 * rows by order source, first normal code and the user's firm, adjusts that row's action from the
 * count and calls the procedure. BrokSetaQuery builds the lookup text. The first database error
 * stops the remaining rows and is turned into a form message by matching the error text.
 */
using System;
using System.Linq;
using DAL;
using System.Data.Common;
using System.Data;
using System.Globalization;
namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// Builds the SELECT text that checks whether a BROKSETA row already exists for one order
        /// source, brokerage code and firm; the caller only reads the row count of the result.
        /// Values are spliced into the text rather than bound as parameters, so each string value
        /// has its single quotes doubled to stay inside its literal.
        /// </summary>
        private static string BrokSetaQuery(object orderSource, string brokCode, object firmNumber)
        {
            // The order source is converted to a double and printed with the invariant culture, so
            // 2.5 gives "2.5" under any culture, and a null order source converts to 0. Example:
            // orderSource 3, brokCode "A'B", firm "01" yields "... ICORDERSOURCE = 3 AND
            // ICBROKCODE = 'A''B' AND ICFIRMNUMBER = '01'". A null brokCode throws at Replace
            // before any query is run.
            return "SELECT * FROM BROKSETA WHERE ICORDERSOURCE = " + Convert.ToDouble(orderSource, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) +
                " AND ICBROKCODE = '" + brokCode.Replace("'", "''") + "' AND ICFIRMNUMBER = '" + Convert.ToString(firmNumber, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        #region GetSourczalriFenageUpdate
        /// <summary>
        /// GetSourceNormalDeliveryBrokerageUpdate
        /// </summary>
        /// <param name="vSourceNormalBrokerageParam1">vSourceNormalBrokerageParam1</param>
        /// <param name="vSourceDeliveryBrokerageParam1">vSourceDeliveryBrokerageParam1</param>
        /// <param name="vSourceNormalBrokerageParam2">vSourceNormalBrokerageParam2</param>
        /// <param name="vSourceDeliveryBrokerageParam2">vSourceDeliveryBrokerageParam2</param>
        /// <param name="vSourceNormalBrokerageParam3">vSourceNormalBrokerageParam3</param>
        /// <param name="vSourceDeliveryBrokerageParam3">vSourceDeliveryBrokerageParam3</param>
        /// <param name="vSourceNormalBrokerageParam4">vSourceNormalBrokerageParam4</param>
        /// <param name="vSourceNormalBrokerageParam5">vSourceNormalBrokerageParam5</param>
        /// <param name="vSourceNormalBrokerageParam6">vSourceNormalBrokerageParam6</param>
        /// <param name="UserAction">UserAction</param>
        /// <returns>string</returns>
        public string GetSourceNormalDeliveryBrokerageUpdate(Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam1, Model.SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam1, Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam2, Model.SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam2, Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam3, Model.SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam3, Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam4, Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam5, Model.SourceNormalBrokerageParam vSourceNormalBrokerageParam6, string UserAction,string tcOptionType)
        {
            // Stays null unless the success return or the catch block sets it. When UserAction is
            // none of Save, Add or BtnFirst, neither block below runs, so the method returns null
            // without touching the database.
            string vReturn = null;
            // Holds the lookup text of whichever slot is being processed; each slot overwrites it.
            string lcSql = string.Empty;
            // The empty table is replaced by each slot's lookup result, and only its Rows.Count is
            // ever read.
            DataTable ldtbl = new DataTable();
            // Starts null so the finally block can tell whether any command was created. An
            // exception thrown before the first GetStoredProcCommand, such as the missing-code
            // check, leaves it null and nothing is disposed.
            DbCommand dbCommand = null;
            try
            {
                // This block and the delivery block below test the same three actions. For any of
                // them the normal slots therefore run first and the delivery slots after. For any
                // other action both blocks are skipped and the method falls through to return
                // null.
                if (UserAction == FormUtilityConstants.SplitAction.Save || UserAction == FormUtilityConstants.SplitAction.Add || UserAction==FormUtilityConstants.SplitAction.BtnFirst)
                {
                    // Picks the history label from the action: Save takes the save label, Add the
                    // add label, and the only remaining action that can reach here, BtnFirst, the
                    // add-new label. For code "AB" and Save the text is the fixed prefix, "AB", "
                    // - ", the save label and " :- ". Reading icbrokcode here needs
                    // vSourceNormalBrokerageParam1 to be non-null.
                    string description = "Symphony Code : " + vSourceNormalBrokerageParam1.icbrokcode + " - " + (UserAction == FormUtilityConstants.SplitAction.Save ? FormMessageLabel.FormName_SymphonyLabel.NorCashSaveLabel : UserAction == FormUtilityConstants.SplitAction.Add ? FormMessageLabel.FormName_SymphonyLabel.NorCashAddLabel : FormMessageLabel.FormName_SymphonyLabel.NorCashAddNewLabel) + " :- ";
                    string menucaption = FormMessageLabel.FormName_SymphonyLabel.NorCashCaptionLabel;
                    int iconImage = 2412;
                    dalLDClassLibrary daltran = new dalLDClassLibrary(CurrUserObj);
                    // The history call comes before the code check below, so it is made even when
                    // that check then throws and no slot is written. A fresh dalLDClassLibrary
                    // bound to the current user is created for it, as for every lookup further
                    // down.
                    daltran.OptionHistory(menucaption, description, iconImage, FormMessageLabel.FormName_SymphonyLabel.BlankFormLabel, "", "", 0, true, 1);

                    // The first normal slot's code is required because every lookup below, normal
                    // and delivery alike, uses it as the brokerage code. The exception is caught
                    // by this method's own catch. Its text matches none of the patterns there, so
                    // the caller receives the generic "Error while saving brokerage details."
                    // instead of this message.
                    if(string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam1.icbrokcode)) throw new Exception("Please Enter Symphony Code.");
                    // A slot is written only when code, name and detail are all non-blank; a slot
                    // lacking any of them is skipped without error. For slot one the code test
                    // repeats the check above, so only a blank name or detail can skip it here.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam1.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam1.icbrokname) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam1.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        // The lookup pairs this slot's order source with the first slot's
                        // untrimmed code and the current user's firm number. The procedure below
                        // instead receives the slot's own icfirmnumber and trimmed code, so the
                        // row counted and the row sent can differ if the caller fills these
                        // differently.
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam1.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        // Only the row count is used. A null result leaves the slot's action
                        // exactly as the caller set it.
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        // The rules test UserAction but write to the slot's icuseraction. Save
                        // with 0 rows becomes Add, and Add with exactly 1 row becomes AddNew.
                        // Every other pairing keeps the caller's value. For example, Save with 1
                        // row is unchanged, Add with 0 rows is unchanged, 2 or more rows never
                        // change it, and BtnFirst matches neither rule.
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam1.icuseraction = FormUtilityConstants.SplitAction.Add;
                        // The two rules need different UserAction values, so at most one of them
                        // applies to a slot.
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam1.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        // Each slot gets its own command for the same procedure. The variable is
                        // overwritten slot by slot, so it holds only the most recently created
                        // command, which is the one the finally block disposes.
                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        // Firm number and financial year are taken from the slot object, not from
                        // CurrUserObj as in the lookup above.
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam1.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam1.icfinancialyear);
                        // The action sent is the slot's icuseraction after the remapping above,
                        // not UserAction itself. A slot that neither rule changed is sent with
                        // whatever action the caller placed in it.
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam1.icuseraction);
                        // Only the code sent to the procedure is trimmed; the lookup used the
                        // first slot's code as given. Name and detail are sent untrimmed.
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam1.icbrokcode.Trim());
                        // Order source and minimum total brokerage are the only values typed as
                        // Double in a normal slot's call. All other PIN_ values below are declared
                        // as String.
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam1.inOrdersource);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam1.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam1.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam1.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam1.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam1.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam1.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam1.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam1.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam1.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam1.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam1.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam1.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam1.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam1.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam1.inOpenposLotwise);
                        // The returned row count is not kept. If the procedure throws, control
                        // jumps straight to the catch, so later normal slots and every delivery
                        // slot are not attempted. Nothing in this method undoes the slots already
                        // executed.
                        DB.ExecuteNonQuery(dbCommand);                        
                        #endregion
                    }
                    // Slot two uses the same three-field gate as slot one. Unlike slot one it has
                    // no mandatory check, so an entirely blank slot two is simply skipped.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam2.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam2.icbrokname) && 
                        !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam2.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        // As in every later normal slot, only the order source comes from this
                        // slot, and the lookup code is slot one's. Example: slot one code "AB",
                        // slot two code "CD" with order source 2 counts rows with source 2 and
                        // code "AB", then sends "CD" as PIC_CODE.
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam2.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        // Same remapping rules as slot one, decided from this slot's own lookup
                        // count and written to this slot's own action field.
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam2.icuseraction = FormUtilityConstants.SplitAction.Add;
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam2.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam2.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam2.icfinancialyear);
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam2.icuseraction);
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam2.icbrokcode.Trim());
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam2.inOrdersource);
                        // Slots two to six send PIC_DEVICENAME from icdevicename. Slot one's call
                        // has no such parameter, so its device name is never passed.
                        DB.AddInParameter(dbCommand, "PIC_DEVICENAME", DbType.String, vSourceNormalBrokerageParam2.icdevicename);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam2.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam2.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam2.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam2.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam2.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam2.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam2.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam2.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam2.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam2.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam2.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam2.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam2.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam2.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam2.inOpenposLotwise);
                        // A failure here skips slots three to six and all delivery slots, while
                        // slots one and two have already been executed.
                        DB.ExecuteNonQuery(dbCommand); 
                        #endregion
                    }
                    // Filled slots need not be contiguous. Slots one and three can be written
                    // while a blank slot two is skipped, since each gate is tested on its own.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam3.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam3.icbrokname) &&
                        !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam3.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam3.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam3.icuseraction = FormUtilityConstants.SplitAction.Add;
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam3.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam3.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam3.icfinancialyear);
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam3.icuseraction);
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam3.icbrokcode.Trim());
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam3.inOrdersource);
                        DB.AddInParameter(dbCommand, "PIC_DEVICENAME", DbType.String, vSourceNormalBrokerageParam3.icdevicename);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam3.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam3.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam3.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam3.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam3.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam3.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam3.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam3.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam3.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam3.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam3.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam3.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam3.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam3.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam3.inOpenposLotwise);
                        DB.ExecuteNonQuery(dbCommand); 
                        #endregion
                    }
                    // Slot four is gated and looked up like the others. Its parameter list is
                    // identical to those of slots two, three, five and six.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam4.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam4.icbrokname) &&
                        !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam4.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        // Because the lookup keys on slot one's code, a different code typed into
                        // slot four alone never changes which action slot four is sent with.
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam4.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        // Each slot runs a fresh lookup, so two slots with the same order source
                        // get the same count and the same remapping.
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam4.icuseraction = FormUtilityConstants.SplitAction.Add;
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam4.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam4.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam4.icfinancialyear);
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam4.icuseraction);
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam4.icbrokcode.Trim());
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam4.inOrdersource);
                        DB.AddInParameter(dbCommand, "PIC_DEVICENAME", DbType.String, vSourceNormalBrokerageParam4.icdevicename);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam4.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam4.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam4.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam4.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam4.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam4.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam4.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam4.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam4.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam4.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam4.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam4.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam4.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam4.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam4.inOpenposLotwise);
                        // This local is scoped to its if-block, which is why slot five can declare
                        // one with the same name.
                        int liResult = DB.ExecuteNonQuery(dbCommand); 
                        #endregion
                    }
                    // Slot five repeats slot four's gate, lookup, remapping and parameter list.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam5.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam5.icbrokname) &&
                        !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam5.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam5.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam5.icuseraction = FormUtilityConstants.SplitAction.Add;
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam5.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam5.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam5.icfinancialyear);
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam5.icuseraction);
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam5.icbrokcode.Trim());
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam5.inOrdersource);
                        DB.AddInParameter(dbCommand, "PIC_DEVICENAME", DbType.String, vSourceNormalBrokerageParam5.icdevicename);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam5.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam5.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam5.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam5.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam5.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam5.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam5.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam5.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam5.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam5.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam5.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam5.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam5.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam5.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam5.inOpenposLotwise);
                        int liResult = DB.ExecuteNonQuery(dbCommand); 
                        #endregion
                    }
                    // Slot six is the last normal slot. After it, control reaches the delivery
                    // block only if no normal slot threw.
                    if (!string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam6.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam6.icbrokname) &&
                        !string.IsNullOrWhiteSpace(vSourceNormalBrokerageParam6.icbrokdetail))
                    {
                        #region Source NORMAL BROKERAGE UPDATE 
                        lcSql = BrokSetaQuery(vSourceNormalBrokerageParam6.inOrdersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                        ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                        if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceNormalBrokerageParam6.icuseraction = FormUtilityConstants.SplitAction.Add;
                        if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceNormalBrokerageParam6.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                        dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                        DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceNormalBrokerageParam6.icfirmnumber);
                        DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceNormalBrokerageParam6.icfinancialyear);
                        DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceNormalBrokerageParam6.icuseraction);
                        DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceNormalBrokerageParam6.icbrokcode.Trim());
                        DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceNormalBrokerageParam6.inOrdersource);
                        DB.AddInParameter(dbCommand, "PIC_DEVICENAME", DbType.String, vSourceNormalBrokerageParam6.icdevicename);
                        DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceNormalBrokerageParam6.icbrokname);
                        DB.AddInParameter(dbCommand, "PIN_MINTOTALBROK", DbType.Double, vSourceNormalBrokerageParam6.inmintotalbrok);
                        DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceNormalBrokerageParam6.icbrokdefault);
                        DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam6.incontractbrok);
                        DB.AddInParameter(dbCommand, "PIC_MINBOTHSIDE", DbType.String, vSourceNormalBrokerageParam6.icminbothside);
                        DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceNormalBrokerageParam6.icbrokdetail);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceNormalBrokerageParam6.inmaxorderbrok);
                        DB.AddInParameter(dbCommand, "PIN_FARCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam6.infarcontractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MINIMUMORDERPERCENTAGE", DbType.String, vSourceNormalBrokerageParam6.inminimumorderpercentage);
                        DB.AddInParameter(dbCommand, "PIN_FOMAXBROK", DbType.String, vSourceNormalBrokerageParam6.infomaxbrok);
                        DB.AddInParameter(dbCommand, "PIN_TOTALCONTRACTBROK", DbType.String, vSourceNormalBrokerageParam6.inTotalContractbrok);
                        DB.AddInParameter(dbCommand, "PIN_MAXORDSECLEGBROK", DbType.String, vSourceNormalBrokerageParam6.inmaxordseclegbrok);
                        DB.AddInParameter(dbCommand, "PIN_LOTWISESECONDLEG", DbType.String, vSourceNormalBrokerageParam6.inlotwisesecondleg);
                        DB.AddInParameter(dbCommand, "PIN_OPENPOSMAXORDBROK", DbType.String, vSourceNormalBrokerageParam6.inOpenposmaxordbrok);
                        DB.AddInParameter(dbCommand, "INC_OPENPOSLOTWISE", DbType.String, vSourceNormalBrokerageParam6.inOpenposLotwise);
                        DB.ExecuteNonQuery(dbCommand); 
                        #endregion
                    }
                }
                // Reaching this point means every filled normal slot's procedure call returned
                // without an exception. The success message is returned only from inside this
                // block.
                if (UserAction == FormUtilityConstants.SplitAction.Save || UserAction == FormUtilityConstants.SplitAction.Add ||
                        UserAction == FormUtilityConstants.SplitAction.BtnFirst)
                {
                    // Delivery slots use the same three-field gate, and a blank one is skipped. No
                    // delivery slot is required, so all three may be blank and the method still
                    // reports success.
                    if (!string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam1.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam1.icbrokname) && !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam1.icbrokdetail))
                    {
                            #region Source DELIVERY BROKERAGE ADD 
                            // The lookup for every delivery slot uses the delivery slot's own order
                            // source with the code of the first normal slot.
                            lcSql = BrokSetaQuery(vSourceDeliveryBrokerageParam1.inordersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                            ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                            // Save with no row is sent as Add for this delivery slot. Add with
                            // exactly one existing row is sent as AddNew for this delivery slot.
                            if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceDeliveryBrokerageParam1.icuseraction = FormUtilityConstants.SplitAction.Add;
                            if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceDeliveryBrokerageParam1.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                            // Delivery slots pass a shorter list to the same procedure. They send
                            // none of the minimum, minimum-both-side, far-contract, percentage, FO
                            // maximum, total-contract, second-leg or open-position values that
                            // normal slots send.
                            dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                            DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceDeliveryBrokerageParam1.icfirmnumber);
                            DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceDeliveryBrokerageParam1.icfinancialyear);
                            DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceDeliveryBrokerageParam1.icuseraction);
                            DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceDeliveryBrokerageParam1.icbrokcode.Trim());
                            // Delivery parameters spell the order source as inordersource and the
                            // maximum order brokerage as inMaxOrderbrok, unlike the property names
                            // on the normal slots.
                            DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceDeliveryBrokerageParam1.inordersource);
                            DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceDeliveryBrokerageParam1.icbrokname);
                            DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceDeliveryBrokerageParam1.icbrokdefault);
                            // Only delivery slot one types PIN_BROKCONTRACTBROK as Double.
                            // Delivery slots two and three, and every normal slot, declare it as
                            // String.
                            DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.Double, vSourceDeliveryBrokerageParam1.incontractbrok);
                            DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceDeliveryBrokerageParam1.icbrokdetail);
                            DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceDeliveryBrokerageParam1.inMaxOrderbrok);
                            // As with the normal slots, a failure here jumps to the catch, and
                            // delivery slots two and three are not attempted.
                            int liResult1 = DB.ExecuteNonQuery(dbCommand); 
                            #endregion
                    }
                    if (!string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam2.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam2.icbrokname) && 
                        !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam2.icbrokdetail))
                    {
                            #region Source DELIVERY BROKERAGE ADD 
                            lcSql = BrokSetaQuery(vSourceDeliveryBrokerageParam2.inordersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                            ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                            // Save with no row is sent as Add for this delivery slot. Add with
                            // exactly one existing row is sent as AddNew for this delivery slot.
                            if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceDeliveryBrokerageParam2.icuseraction = FormUtilityConstants.SplitAction.Add;
                            if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceDeliveryBrokerageParam2.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                            dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                            DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceDeliveryBrokerageParam2.icfirmnumber);
                            DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceDeliveryBrokerageParam2.icfinancialyear);
                            DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceDeliveryBrokerageParam2.icuseraction);
                            DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceDeliveryBrokerageParam2.icbrokcode.Trim());
                            DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceDeliveryBrokerageParam2.inordersource);
                            // Delivery slots two and three send PIC_DEVICE from icdevice. Delivery
                            // slot one sends no device value, and the normal slots use the
                            // differently named PIC_DEVICENAME.
                            DB.AddInParameter(dbCommand, "PIC_DEVICE", DbType.String, vSourceDeliveryBrokerageParam2.icdevice);
                            DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceDeliveryBrokerageParam2.icbrokname);
                            DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceDeliveryBrokerageParam2.icbrokdefault);
                            DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceDeliveryBrokerageParam2.incontractbrok);
                            DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceDeliveryBrokerageParam2.icbrokdetail);
                            DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceDeliveryBrokerageParam2.inMaxOrderbrok);
                            int liResult2 = DB.ExecuteNonQuery(dbCommand); 
                            #endregion
                    }
                    // When this gate skips the third delivery slot, no remapping happens, so its
                    // icuseraction stays exactly as the caller passed it into the method.
                    if (!string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam3.icbrokcode) && !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam3.icbrokname) &&
                        !string.IsNullOrWhiteSpace(vSourceDeliveryBrokerageParam3.icbrokdetail))
                    {
                            #region Source DELIVERY BROKERAGE ADD 
                            lcSql = BrokSetaQuery(vSourceDeliveryBrokerageParam3.inordersource, vSourceNormalBrokerageParam1.icbrokcode, CurrUserObj.FirmNumber);
                            ldtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                            // The third delivery slot's action, as left by these lines, is the one
                            // the error mapping below tests. This holds even when the failure
                            // happened in an earlier slot.
                            if (ldtbl != null && ldtbl.Rows.Count == 0 && UserAction == FormUtilityConstants.SplitAction.Save) vSourceDeliveryBrokerageParam3.icuseraction = FormUtilityConstants.SplitAction.Add;
                            if (ldtbl != null && ldtbl.Rows.Count == 1 && UserAction == FormUtilityConstants.SplitAction.Add) vSourceDeliveryBrokerageParam3.icuseraction = FormUtilityConstants.SplitAction.AddNew;

                            dbCommand = DB.GetStoredProcCommand("ALDERIA.PR_U_BROKSETA");
                            DB.AddInParameter(dbCommand, "PIC_FIRMNUMBER", DbType.String, vSourceDeliveryBrokerageParam3.icfirmnumber);
                            DB.AddInParameter(dbCommand, "PIC_FINYEAR", DbType.String, vSourceDeliveryBrokerageParam3.icfinancialyear);
                            DB.AddInParameter(dbCommand, "PIC_USERACTION", DbType.String, vSourceDeliveryBrokerageParam3.icuseraction);
                            DB.AddInParameter(dbCommand, "PIC_CODE", DbType.String, vSourceDeliveryBrokerageParam3.icbrokcode.Trim());
                            DB.AddInParameter(dbCommand, "PIN_ORDERSOURCE", DbType.Double, vSourceDeliveryBrokerageParam3.inordersource);
                            DB.AddInParameter(dbCommand, "PIC_DEVICE", DbType.String, vSourceDeliveryBrokerageParam3.icdevice);
                            DB.AddInParameter(dbCommand, "PIC_BROKNAME", DbType.String, vSourceDeliveryBrokerageParam3.icbrokname);
                            DB.AddInParameter(dbCommand, "PIC_BROKDEFAULT", DbType.String, vSourceDeliveryBrokerageParam3.icbrokdefault);
                            DB.AddInParameter(dbCommand, "PIN_BROKCONTRACTBROK", DbType.String, vSourceDeliveryBrokerageParam3.incontractbrok);
                            DB.AddInParameter(dbCommand, "PIC_BROKDETAIL", DbType.String, vSourceDeliveryBrokerageParam3.icbrokdetail);
                            DB.AddInParameter(dbCommand, "PIN_MAXORDERBROK", DbType.String, vSourceDeliveryBrokerageParam3.inMaxOrderbrok);
                            int liResult3 = DB.ExecuteNonQuery(dbCommand); 
                            #endregion
                    }
                    // The value is assigned before returning, and the finally block still runs
                    // afterwards to dispose the last command created.
                    return vReturn = "Saved Successfully...";
                }
            }
            catch (Exception ex)
            {
                // Turns the exception text into a form message, and the first matching test wins.
                // Contains is case-sensitive, so only the VA0002-20-006 test upper-cases the
                // message first. The first test also needs the third delivery slot's action to be
                // Add, and the fourth needs it to be Save. A unique-key error while that action is
                // Save therefore falls through to the later tests and, if none match, gets the
                // generic message.
                if (vSourceDeliveryBrokerageParam3.icuseraction == FormUtilityConstants.SplitAction.Add && ex.Message.Contains("UNIQUE KEY") && ex.Message.Contains("ODCSHRF_HISTIFNULL"))
                    vReturn = FormMessageLabel.FormName_SymphonyLabel.UniqueCashLabel;
                else if (ex.Message.Contains("constraint") && ex.Message.Contains("violated - parent key not found"))
                    vReturn = FormMessageLabel.FormName_SymphonyLabel.ForeignCashLabel;
                else if (ex.Message.Contains("ORACLE") && ex.Message.Contains("TRIGGER"))
                    vReturn = FormMessageLabel.FormName_SymphonyLabel.TriggerErrorCashLabel;
                else if (vSourceDeliveryBrokerageParam3.icuseraction == FormUtilityConstants.SplitAction.Save && ex.Message.ToUpper().Contains("VA0002-20-006"))
                    vReturn = FormMessageLabel.FormName_SymphonyLabel.HolidayListNotSaveVA0002_20_006Label;
                else
                    vReturn = "Error while saving brokerage details.";
            }
            finally
            {
                // Disposes only the command currently held, the one created for the last slot that
                // reached GetStoredProcCommand. It runs on success, on failure and on the
                // null-returning path, and does nothing when no command was ever created.
                if (dbCommand != null) dbCommand.Dispose();
            }
            // Reached after the catch with the mapped message, or with null when UserAction was
            // none of the three handled actions. The success path has already returned.
            return vReturn;
        }
        #endregion
    }
}
