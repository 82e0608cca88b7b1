using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL {

/// <summary>
/// Data access for the demat modification option. Each public method releases the loCommon
/// connection in its finally block before returning or throwing.
/// </summary>
public partial class dalAutoDematModification : DalDispose {
    #region Constructor and Private variables

    private Database lcDB;
    private Ldcommon.ldclasslibrary loCommon = null;
    private DbCommand loCmd = null;
    private Model.modUser CurrUserObj { get; set; }

    /// <summary>
    /// The connection is set up once here on loCommon, and every method below runs its work through
    /// it.
    /// </summary>
    public dalAutoDematModification(Model.modUser vCurrUserObj) {
        loCommon = new Ldcommon.ldclasslibrary();
        CurrUserObj = vCurrUserObj;
        string lcErrText = DBConnection.Initconnection(CurrUserObj, loCommon, "");
        lcDB = DBHelper.GetDatabase(CurrUserObj);
    }

    #endregion

    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil. Null is returned unchanged.
    /// </summary>
    private static string SqlEscape(string tcValue) {
        return tcValue == null ? tcValue : tcValue.Replace("'", "''");
    }

    #region Load functions

    public DataTable getClientlisttable(int clientcodeAngle,
        int tnDatasessionid,
        string tcDbfalias,
        string tcOrdercriteria,
        string tcCashstring,
        string tcFostring,
        string tcBackend,
        string tcMainString="") {

        string lcTableName = ClassLibrary11.Resources.Mt967;
        short lnOptId = 834;
        dalLDClassLibrary fLDL = new dalLDClassLibrary(CurrUserObj);
        // The history entry is written before the fetch, so it is recorded even when the fetch
        // fails.
        fLDL.OptionHistory(ClassLibrary11.Resources.M001772998, lcTableName, lnOptId, ClassLibrary11.Resources.M000018632, "", "", 0, true, 1);
        Manualdemat.dematdetails loHandle = new Manualdemat.dematdetails();

        DataTable lcReturn = new DataTable();
        try {
            string lcErrText = string.Empty;
            lcReturn = loHandle.getClientlisttable(clientcodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, tcFostring, tcBackend, loCommon, tcMainString);
            lcErrText = loCommon.gcErrormessage;
            // Failures in the demat handler are reported through loCommon.gcErrormessage rather
            // than thrown, so the message is checked after the call and turned into an exception
            // here.
            if (ErrorHelper.HasError(lcErrText)) { throw new Exception(lcErrText); }
            return lcReturn;
        } finally {
            // Runs whether the fetch succeeds or throws, so the connection held by loCommon is
            // released on every call.
            DBConnection.Kill(loCommon);
            loHandle.Dispose();
            loHandle = null;
        }
    }

    public DataTable getDemattradesforedit(
                                           int tnAngleselection,
                                           string tcDematsettlementfilter,
                                           DateTime tdStartdate,
                                           DateTime tdEnddate,
                                           string tcClientfilter,
                                           string tcScripfilter,
                                           string tcMethod,
                                           string tcTrantype,
                                           string tcDepository) {
        Manualdemat.dematdetails loHandle = new Manualdemat.dematdetails();
        try {
            // The history text carries the start date, client filter and scrip filter. The end
            // date and the other filters are not logged.
            string tcHistoryString = ClassLibrary11.Resources.M001775312 + tdStartdate.ToString(ClassLibrary11.Resources.M000008742) + ClassLibrary11.Resources.M001775456 + tcClientfilter + ClassLibrary11.Resources.M001775489 + tcScripfilter;
            short lnOptId = 834;
            dalLDClassLibrary fLDL = new dalLDClassLibrary(CurrUserObj);
            fLDL.OptionHistory(ClassLibrary11.Resources.M001772998, tcHistoryString, lnOptId, ClassLibrary11.Resources.M000018632, "", "", 0, true, 1);
            var tcErrMessage = string.Empty;
            var tcResult = new DataTable();
            tcResult = loHandle.getDemattradesforedit(tnAngleselection, tcDematsettlementfilter, loCommon, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository);
            tcErrMessage = loCommon.gcErrormessage;
            if (ErrorHelper.HasError(tcErrMessage)) { throw new Exception(tcErrMessage); }
            return tcResult;
        } catch (Exception e) {
            // Only the message text is kept, minus its first three characters. A message shorter
            // than three characters makes Substring itself throw ArgumentOutOfRangeException.
            throw new Exception(e.Message.Substring(3).ToString());
        } finally {
            DBConnection.Kill(loCommon);
            loHandle.Dispose();
            loHandle = null;
        }
    }

    public string setClienttradesforbrtrf(string tcTradexmlfile, string tcDematOptionType, string tcDematTransactionType, DateTime tdTransactionDate,
                                          string tcClientCode, string tcScripCode) {

        Manualdemat.dematdetails loHandle = new Manualdemat.dematdetails();
        try {
            string tcHistoryString = ClassLibrary11.Resources.M001775616 + tdTransactionDate.ToString(ClassLibrary11.Resources.M000008742) + ClassLibrary11.Resources.M001775800 + tcClientCode + ClassLibrary11.Resources.M001775829 + tcScripCode;
            short lnOptId = 834;
            dalLDClassLibrary fLDL = new dalLDClassLibrary(CurrUserObj);
            fLDL.OptionHistory(ClassLibrary11.Resources.M001772998, tcHistoryString, lnOptId, ClassLibrary11.Resources.M000018632, "", "", 0, true, 1);
            var tcErrMessage = string.Empty;
            string lcFilePath = bllBase.getDownloadPath();
            // The folder and file name are joined by plain concatenation with no separator added.
            // The folder alone is passed again as a separate argument.
            var tcResult = loHandle.setDemattradesforEdit(lcFilePath + tcTradexmlfile, tcDematOptionType, tcDematTransactionType, lcFilePath, loCommon);
            tcErrMessage = loCommon.gcErrormessage;
            // If the error text starts with this three-character code, the apply result is
            // returned in its place. Any other error text is returned to the caller, not thrown.
            // Text under three characters makes Substring throw.
            if (tcErrMessage.Substring(0, 3).Equals(ClassLibrary11.Resources.M000011853)) { tcErrMessage = tcResult.ToString(); }
            return tcErrMessage;
        } catch (Exception e) {
            throw new Exception(e.Message);
        } finally {
            DBConnection.Kill(loCommon);
            loHandle.Dispose();
            loHandle = null;
        }
    }
    #endregion

    #region FML
    public DataTable getDpIDDepository(string tcinternalcode,
                           string tcDpCode,
                           string tcOptionType = " ",
                           string tcDpid = " ") {
        string lcErrText = string.Empty;
        DataTable loDatatable = new DataTable();

        string lcSqlString = string.Empty;
        try {
            lcSqlString = ClassLibrary11.Resources.M000110455;
            lcSqlString += ClassLibrary11.Resources.M001776070;
            lcSqlString += ClassLibrary11.Resources.M001776177;
            lcSqlString += ClassLibrary11.Resources.M001776273;
            lcSqlString += ClassLibrary11.Resources.M005444096;
            lcSqlString += ClassLibrary11.Resources.M001776458;
            lcSqlString += ClassLibrary11.Resources.M001776561;
            lcSqlString += ClassLibrary11.Resources.M001776681;
            lcSqlString += ClassLibrary11.Resources.M005444119;
            lcSqlString += ClassLibrary11.Resources.M005444128;
            lcSqlString += ClassLibrary11.Resources.M001777071;
            lcSqlString += ClassLibrary11.Resources.M001777178;
            lcSqlString += ClassLibrary11.Resources.M001777328;
            lcSqlString += ClassLibrary11.Resources.M001777447;
            lcSqlString += ClassLibrary11.Resources.M001777585;
            lcSqlString += ClassLibrary11.Resources.M001777676;
            lcSqlString += ClassLibrary11.Resources.M005444151;

            lcSqlString += ClassLibrary11.Resources.M005444192 + SqlEscape(tcinternalcode) + ClassLibrary11.Resources.M000129683;
            // Optional filters are added only for non-blank values. The " " defaults count as
            // blank, so an omitted DP code or DP id adds no condition.
            if (!string.IsNullOrWhiteSpace(tcDpCode)) { lcSqlString += ClassLibrary11.Resources.M005444237 + SqlEscape(tcDpCode) + ClassLibrary11.Resources.M000129683; }
            if (!string.IsNullOrWhiteSpace(tcDpid)) { lcSqlString += ClassLibrary11.Resources.M001777881 + SqlEscape(tcDpid) + ClassLibrary11.Resources.M000129683; }
            // Limits rows to the logged-in user's firm.
            lcSqlString += ClassLibrary11.Resources.M005444292 + CurrUserObj.FirmNumber + ClassLibrary11.Resources.M000129683;

            lcSqlString += ClassLibrary11.Resources.M005444319;

            lcSqlString += ClassLibrary11.Resources.M005444340;

            lcSqlString += ClassLibrary11.Resources.M001778200;
            lcSqlString += ClassLibrary11.Resources.M005444433;

            lcSqlString += ClassLibrary11.Resources.M001778403;
            // The extra clauses apply only for this one option type. The default " " never
            // matches.
            if (!string.IsNullOrWhiteSpace(tcOptionType) && tcOptionType == ClassLibrary11.Resources.M001779110) {
                lcSqlString += ClassLibrary11.Resources.M001779124;
                lcSqlString += ClassLibrary11.Resources.M001779255;
            }
            loDatatable = loCommon.Ld_Datatable(lcSqlString);
            lcErrText = loCommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrText)) { throw new Exception(lcErrText); }
        } finally { DBConnection.Kill(loCommon); }
        return loDatatable;
    }

    public DataTable getDirectCodeDetails(string tcClientCode, string tcDirectCode) {
        string lcErrText = string.Empty;
        DataTable loDatatable = new DataTable();

        string lcSqlString = string.Empty;
        try {
            lcSqlString = ClassLibrary11.Resources.M005444454;
            lcSqlString += ClassLibrary11.Resources.M001779520;
            lcSqlString += ClassLibrary11.Resources.M001779609;
            lcSqlString += ClassLibrary11.Resources.M001779690;

            lcSqlString += ClassLibrary11.Resources.M001779735 + SqlEscape(tcClientCode) + ClassLibrary11.Resources.M000129683;
            lcSqlString += ClassLibrary11.Resources.M001779853 + SqlEscape(tcDirectCode) + ClassLibrary11.Resources.M000129683;
            lcSqlString += ClassLibrary11.Resources.M001779927 + CurrUserObj.FirmNumber + ClassLibrary11.Resources.M000129683;

            loDatatable = loCommon.Ld_Datatable(lcSqlString);
            lcErrText = loCommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrText)) { throw new Exception(lcErrText); }
        } finally { DBConnection.Kill(loCommon); }
        return loDatatable;
    }

    public DataTable getClientDetails(string tcClientCode) {
        string lcErrText = string.Empty;
        DataTable loDatatable = new DataTable();

        string lcSqlString = string.Empty;
        try {
            lcSqlString = ClassLibrary11.Resources.M001780000;
            lcSqlString += ClassLibrary11.Resources.M001780156;

            lcSqlString += ClassLibrary11.Resources.M001780205 + SqlEscape(tcClientCode) + ClassLibrary11.Resources.M000024217;
            lcSqlString += ClassLibrary11.Resources.M001780262 + CurrUserObj.FirmNumber + ClassLibrary11.Resources.M000129683;

            // The login-operator filter text is appended last, after the firm condition.
            lcSqlString += loCommon.Loginoperatorfilter(ClassLibrary11.Resources.M006015, ClassLibrary11.Resources.M001780348, 1, true);
            loDatatable = loCommon.Ld_Datatable(lcSqlString);
            lcErrText = loCommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrText)) { throw new Exception(lcErrText); }
        } finally { DBConnection.Kill(loCommon); }
        return loDatatable;
    }
    #endregion FML
}

}
