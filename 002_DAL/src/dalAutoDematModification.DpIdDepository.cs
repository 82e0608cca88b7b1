/*
 * Builds one SQL query from resource fragments plus caller filter values, runs it through
 * oLdClassPitch and returns the rows as a DataTable. Caller strings pass through SqlEscape before
 * being placed between fragments. Optional filters are added only when a value is supplied. After
 * the query runs, any error text from gcErrormessage is rethrown as an Exception.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL {

/// <summary>
/// Data access for the demat modification option. Each public method releases the oLdClassPitch
/// connection in its finally block before returning or throwing.
/// </summary>
public partial class dalAutoDematModification : DalDispose {
    #region Constructor and Private variables

    private DbCommand loCmd = null;


    #endregion

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted literal (O'Neil becomes
    /// O''Neil). A null is returned unchanged and then concatenates as nothing.
    /// </summary>
    private static string SqlEscape(string tcValue) {
        return tcValue == null ? tcValue : tcValue.Replace("'", "''");
    }

    #region Load functions



    #endregion

    #region FML
    /// <summary>
    /// The single-space defaults count as whitespace. Calling without tcDpid or tcOptionType
    /// therefore adds neither the DP id filter nor the option-type fragments.
    /// </summary>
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

            // The internal-code condition is always added, even when tcinternalcode is null or
            // blank.
            lcSqlString += ClassLibrary11.Resources.M005444192 + SqlEscape(tcinternalcode) + ClassLibrary11.Resources.M000129683;
            if (!string.IsNullOrWhiteSpace(tcDpCode)) { lcSqlString += ClassLibrary11.Resources.M005444237 + SqlEscape(tcDpCode) + ClassLibrary11.Resources.M000129683; }
            if (!string.IsNullOrWhiteSpace(tcDpid)) { lcSqlString += ClassLibrary11.Resources.M001777881 + SqlEscape(tcDpid) + ClassLibrary11.Resources.M000129683; }
            // FirmNumber is taken from the current user object and appended without SqlEscape.
            lcSqlString += ClassLibrary11.Resources.M005444292 + CurrUserObj.FirmNumber + ClassLibrary11.Resources.M000129683;

            lcSqlString += ClassLibrary11.Resources.M005444319;

            lcSqlString += ClassLibrary11.Resources.M005444340;

            lcSqlString += ClassLibrary11.Resources.M001778200;
            lcSqlString += ClassLibrary11.Resources.M005444433;

            lcSqlString += ClassLibrary11.Resources.M001778403;
            // The two extra fragments are added only on an exact, case-sensitive match with this
            // resource value. Any other option type leaves the query unchanged.
            if (!string.IsNullOrWhiteSpace(tcOptionType) && tcOptionType == ClassLibrary11.Resources.M001779110) {
                lcSqlString += ClassLibrary11.Resources.M001779124;
                lcSqlString += ClassLibrary11.Resources.M001779255;
            }
            loDatatable = oLdClassPitch.Ld_Datatable(lcSqlString);
            // Failures from Ld_Datatable are read back from gcErrormessage. When ErrorHelper
            // reports one, the text is thrown, and the finally block still kills the connection
            // before the exception leaves.
            lcErrText = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(lcErrText)) { throw new Exception(lcErrText); }
        } finally { DBConnection.Kill(oLdClassPitch); }
        return loDatatable;
    }


    #endregion FML
}

}
