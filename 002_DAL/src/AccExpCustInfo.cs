/*
 * Three data-access classes run reports through external engines for the current user and return
 * the results as DataTables or DataSets. Each working class builds an ldclasslibrary connection
 * object in its constructor with DBConnection.Initconnection and hands it to the engine call.
 * After the call, the class reads the engine's error text back from gcErrormessage and throws if
 * ErrorHelper finds an error. Every public routine calls DBConnection.Kill on that object in a
 * finally block, yet the object is created only in the constructor, so a second call on the same
 * instance reuses the object after Kill. Most routines also record the chosen option through
 * OptionHistory before querying.
 */
namespace DAL
{
    #region ... Using Directives ...
    using System;
    using System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Ldcommon;
    using genericfunctions;
    using brokerage;
    using beneficiaryholding;
    #endregion

    public partial class dalBeneficiarydetails
    {

        #region ... Private data ...
        private Database ddbLoginDb;
        private string gErrormessage;
        private modUser mCurrUserObj;
        /// <summary>
        /// Shared connection state for every routine in this class: engines take it as an argument
        /// and report failures through its gcErrormessage instead of throwing.
        /// </summary>
        private ldclasslibrary objCurrentDbConnectivity = null;
        #endregion

        #region ... Constructors/Destructors ...
        public dalBeneficiarydetails(modUser vCurrUserObj)
        {
            //SET VALUE FOR OBJECT LEVEL VARIABLE
            this.CurrUserObj = vCurrUserObj;
            ddbLoginDb = DBHelper.GetDatabase(CurrUserObj);

            // The connection object must exist before Initconnection, which receives it together
            // with the user.
            objCurrentDbConnectivity = new ldclasslibrary();
            string vIniconnectErrorMessage = DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
        }

        #endregion
        public modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set
            { this.mCurrUserObj = value; }
        }
        /// <summary>
        /// Maps tcOption to the engine's option code: "USER" in any letter case gives 2, and
        /// anything else gives 3.
        /// </summary>
        public DataTable getcompanylisttable(string tcOption, string tcBranchfilter, DateTime tdPoadate)
        {
            try
            {
                DataTable vDtComplist = new DataTable();
                string vcClientfilter = string.Empty;
                int vnOption = tcOption.ToUpperInvariant().Equals("USER") ? 2 : 3;
                // The branch filter applies only when tcOption is exactly "Branch"; this check is
                // case-sensitive, unlike the "USER" check above.
                if (!string.IsNullOrWhiteSpace(tcBranchfilter) && tcOption.Equals("Branch"))
                {
                    // Each '|'-separated code is trimmed of spaces and outer quotes, then inner
                    // quotes are doubled. For example, "B01| 'B02'" becomes " AND CMP_CD IN
                    // ('B01','B02')".
                    vcClientfilter = " AND CMP_CD IN (" + string.Join(",", Array.ConvertAll(tcBranchfilter.Split('|'), vcBranch => "'" + vcBranch.Trim().Trim('\'').Replace("'", "''") + "'")) + ")";
                                        
                }
                dematconfirmation.dematconf vObjDematPoa = new dematconfirmation.dematconf();
                vDtComplist = vObjDematPoa.getClientlisttable(vnOption, 0, "", "VALI", vcClientfilter, "", "", objCurrentDbConnectivity);
                // The engine signals failure through the connection's error text, so this check
                // turns it into an exception.
                gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                return vDtComplist;
            }
            finally { DBConnection.Kill(objCurrentDbConnectivity); }

        }
        /// <summary>
        /// "Beneficiary" and "Bought" both run the personal POA query in mode 1. They differ only
        /// in the log text, and that path ignores tnInclDirectpayout, tcUploadTrantype,
        /// tdMarketdate and tnIncludenotionalentries. Any other option runs the demat beneficiary
        /// query in mode 0.
        /// </summary>
        public DataTable GetBeneficiarydet(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate,int tnIncludenotionalentries)
        {
            DataTable vResultset = new DataTable();
            try
            {

                string vcLogmessage = string.Empty;
                int vLogsrno = 0;
                benholding vObjBenHolding = new benholding();
                if (tcOptionType == "Beneficiary" || tcOptionType == "Bought")
                {
                    // Log text looks like "Date:dd/MM/yyyy-dd/MM/yyyy|Option:Bought.Dets". It is
                    // written under serial 1962 before the query runs.
                    vcLogmessage = "Date:" + tdStartdate.ToString("dd/MM/yyyy") + "-" + tdEnddate.ToString("dd/MM/yyyy") + "|Option:" + ((tcOptionType == "Beneficiary") ? "Ben.Alloc.Details" : "Bought.Dets");
                    vLogsrno = 1962;
                    dalLDClassLibrary vobjLogs = new dalLDClassLibrary(CurrUserObj);
                    vobjLogs.OptionHistory("PersonalPOATransaction_View", vcLogmessage, vLogsrno);
                    vResultset = vObjBenHolding.getPersonalPoatransaction(1, tnEntireexchange, tcExchange, tdStartdate, tdEnddate, objCurrentDbConnectivity, tcBeneficiaryfilter, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
                }
                else
                {
                    // Other options log only the date range, under serial 865.
                    vcLogmessage = "Date:" + tdStartdate.ToString("dd/MM/yyyy") + "-" + tdEnddate.ToString("dd/MM/yyyy");
                    vLogsrno = 865;
                    dalLDClassLibrary vobjLogs = new dalLDClassLibrary(CurrUserObj);
                    vobjLogs.OptionHistory("DematBenTransaction_View", vcLogmessage, vLogsrno);
                    vResultset = vObjBenHolding.getDematbentransaction(0, tnEntireexchange, tcExchange, tdStartdate, tdEnddate, objCurrentDbConnectivity, tcBeneficiaryfilter, tnInclDirectpayout, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate,tnIncludenotionalentries);
                }
                // Both branches share this error check, so a failure from either query surfaces
                // the same way.
                gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                return vResultset;
            }
            finally
            {
                DBConnection.Kill(objCurrentDbConnectivity);
            }
        }
    }
    public partial class dalPoolDetails
    {

        #region ... Private data ...
        private string gErrormessage;
        private modUser mCurrUserObj;
        #endregion

        #region ... Constructors/Destructors ...

        #endregion
        #region ... Properties ...
        #endregion

        #region ... Routine to Get Pool Details...
        #endregion

    }
    public partial class dalBranchwiseExpense
    {

        #region ... Private data ...
        private string gErrormessage;
        private modUser mCurrUserObj;
        private ldclasslibrary objCurrentDbConnectivity = null;
        #endregion

        #region ... Constructors/Destructors ...
        /// <summary>
        /// The connection object is created before the user is set, and the user is set before
        /// Initconnection, which needs both.
        /// </summary>
        public dalBranchwiseExpense(modUser vCurrUserObj)
        {
            objCurrentDbConnectivity = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string mIniconnectErrorMessage = DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
        }
        #endregion

        #region ... Properties ...
        /// <summary>
        /// Private here, unlike the public property on dalBeneficiarydetails, so callers cannot
        /// swap the user after construction.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set
            { this.mCurrUserObj = value; }
        }
        #endregion

        #region ... Routines ...
        /// <summary>
        /// tcoptnname selects one of three engines. "Turnover" and "CommissionAndDelivery" use
        /// brokqry, are not logged and accept an empty result. Any other value logs under 1510,
        /// uses genfunction, can switch financial year and throws on zero rows.
        /// </summary>
        public DataTable getBranchExpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string tcoptnname, string PreFinancialYear = "")
        {
            DataTable vDtReturn = null;
            try
            {
                if (tcoptnname == "Turnover")
                {
                    brokqry vobjgltax = new brokqry();
                    vDtReturn = vobjgltax.getTurnoverbreakup(tdStartdate, tdEnddate, objCurrentDbConnectivity, tnAngleselection);
                    // The result is written to the "AnglesGltble" XML before the error checks, so
                    // this write happens even when an error is raised next.
                    XmlFileWriter.DataTableToXml(vDtReturn, "AnglesGltble", true);

                    gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                    // An "invalid object name" message from the database is a missing-table error.
                    // It is reported as having no transaction data rather than as the raw text.
                    if (gErrormessage.ToLower().Contains("invalid object name")) throw new Exception(AppMessages.cLdTableNoTransactionData);
                    if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                }
                else if (tcoptnname == "CommissionAndDelivery")
                {
                    brokqry vobjgltax = new brokqry();
                    vDtReturn = vobjgltax.getCommdelturnover(tdStartdate, tdEnddate, objCurrentDbConnectivity, tnAngleselection);
                    XmlFileWriter.DataTableToXml(vDtReturn, "AnglesGltble", true);

                    gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                    if (gErrormessage.ToLower().Contains("invalid object name")) throw new Exception(AppMessages.cLdTableNoTransactionData);
                    if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                }
                else
                {
                    dalLDClassLibrary vobjLogs = new dalLDClassLibrary(CurrUserObj);
                    vobjLogs.OptionHistory("BranchExpenses", "Date:" + tdStartdate.ToString("dd/MM/yyyy") + "-" + tdEnddate.ToString("dd/MM/yyyy"), 1510);

                    vDtReturn = new DataTable();
                    Ldcommon.ldclasslibrary vobjClass = new Ldcommon.ldclasslibrary();
                    genfunction vobjgengltax = new genfunction();
                    string mcFinancialyear = CurrUserObj.FinancialYear;
                    // A previous year is used only when it is non-blank and differs from the
                    // current one. The user's FinancialYear is changed and the connection is
                    // re-initialised, so the engine reads that year's data.
                    if (!string.IsNullOrWhiteSpace(PreFinancialYear) && (PreFinancialYear != CurrUserObj.FinancialYear))
                    {
                        string vCdataString = CurrUserObj.DataString;
                        CurrUserObj.FinancialYear = PreFinancialYear;
                        DBConnection.Initconnection(CurrUserObj, objCurrentDbConnectivity);
                    }
                    vDtReturn = vobjgengltax.getBranchexpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, objCurrentDbConnectivity);
                    // Restores the original year on both the connection and the user, so later
                    // calls on the same user object see the year they started with.
                    objCurrentDbConnectivity.gcFinancialyear = mcFinancialyear;
                    CurrUserObj.FinancialYear = mcFinancialyear;
                    gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                    if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                    // An empty table counts as an error here and is raised with the list-error
                    // message.
                    if (vDtReturn.Rows.Count <= 0) throw new Exception(AppMessages.cErrMsgList);
                }
                return vDtReturn;
            }
            finally
            {
                DBConnection.Kill(objCurrentDbConnectivity);
            }
        }

        /// <summary>
        /// Logs under 2612 and then calls the Lms engine, passing 1, 0 and "|" as fixed arguments.
        /// Errors are mapped in this order: missing table first, then any other error, then a
        /// DataSet with no tables.
        /// </summary>
        public DataSet getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcMainstring, string tcFirmfilter, string tcGroupcode)
        {
            DataSet vDsReturn = null;
            try
            {
                ///***Code for Arclog History
                dalLDClassLibrary vobjLogs = new dalLDClassLibrary(CurrUserObj);
                string mLogOption = "JournalAcctBifur_View";
                // The Option field is always empty, so the log text reads
                // "Date:dd/MM/yyyy-dd/MM/yyyy|Option:|Group:" followed by the group code.
                string vcLogmessage = "Date:" + tdStartdate.ToString("dd/MM/yyyy") + "-" + tdEnddate.ToString("dd/MM/yyyy") + "|Option:" + "|Group:" + tcGroupcode;
                vobjLogs.OptionHistory(mLogOption, vcLogmessage, 2612);
                Lmscust.Lms vobjgltax = new Lmscust.Lms();
                vDsReturn = vobjgltax.getJournalacctbifur(tdStartdate, tdEnddate, tnIgnorefirmnumber, 1, 0, "|", string.Empty, tcMainstring, string.Empty, tcFirmfilter, objCurrentDbConnectivity, tcGroupcode);
                gErrormessage = objCurrentDbConnectivity.gcErrormessage;
                if (gErrormessage.ToLower().Contains("invalid object name"))
                {
                    throw new Exception(AppMessages.cLdTableNoTransactionData);
                }
                if (ErrorHelper.HasError(gErrormessage)) throw new Exception(gErrormessage);
                // A DataSet with no tables is treated like a missing table, while a table with
                // zero rows is still returned.
                if (vDsReturn.Tables.Count <= 0) throw new Exception(AppMessages.cLdTableNoTransactionData);
                return vDsReturn;
            }
            finally
            {
                DBConnection.Kill(objCurrentDbConnectivity);
            }
        }
        #endregion

    }
}
