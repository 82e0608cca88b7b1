/*
 * Builds reconciliation queries as SQL text and runs them through dalLDClassLibrary, returning
 * DataTable results. The constructor keeps the current user and reads one config value into
 * SkipBalances. Each query method joins fixed fragments with caller-supplied column text, the
 * user's escaped firm number and a formatted date. The summary query can also take an extra
 * filter.
 */
using System;
using DAL;
using Model;
using System.Data.SqlClient;
using System.Data;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        #region Properties
        private Model.modUser CurrUserObj { get; set; }
        #endregion Properties

        /// <summary>
        /// SkipBalances is true only when the configured value for that key matches the fixed
        /// string exactly. It is worked out once per instance.
        /// </summary>
        public bllBankRecoSummary(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            SkipBalances = bllBase.WebConfigVal(CurrUserObj, "470594") == "14894";
        }

        #region Variables

        /// <summary>
        /// The field initializer runs before the constructor body, so the constructor's assignment
        /// always replaces this false.
        /// </summary>
        private bool SkipBalances = false;

        #endregion Variables

        /// <summary>
        /// extraColumns and trailingColumns go into each of the three repeated blocks as given,
        /// without escaping. Unlike the firm number, callers must pass ready-made column text.
        /// </summary>
        private DataTable GetRecoSummaryTable(DateTime asOfDate, string extraColumns, string trailingColumns, string filterType, string ledgerAccountId, string categoryId)
        {
            string sql = "420502";
            sql = sql
                + "420535"
                + extraColumns
                + "420602"
                + trailingColumns
                + "420643"
                + "420656"
                + "420757"
                + "420796"
                + "420877"
                + "420938"
                + "420981"
                + "421052"
                + "421089"
                + "421126"
                + "421159"
                + "234864"
                + "421224"
                + "420535"
                + extraColumns
                + "420602"
                + trailingColumns
                + "420643"
                + "421257"
                + "420757"
                + "420796"
                + "420877"
                + "420938"
                + "420981"
                + "421052"
                + "421089"
                + "421126"
                + "421358"
                + "421224"
                + "420535"
                + extraColumns
                + "420602"
                + trailingColumns
                + "421417"
                + "420757"
                + "420796"
                + "420877"
                + "420938"
                + "420981"
                + "421052"
                + "421089"
                + "421126"
                + "421434"
                + "421495"
                + "421552" + EscapeSqlValue(CurrUserObj.FirmNumber) + "172183";

            // The ledger and category filter is added only when filterType equals the fixed value.
            // Otherwise ledgerAccountId and categoryId are ignored.
            if (filterType == "421601") sql = sql + "421634" + EscapeSqlValue(ledgerAccountId) + "421687" + EscapeSqlValue(categoryId) + "10841";

            // The date, formatted with the fixed pattern, closes the statement, so it must stay
            // the last piece appended.
            sql = sql
                + "421734" + asOfDate.ToString("8791") + "58680";

            // A new data-access object is built from the current user on every call.
            dalLDClassLibrary daldalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
            return daldalLDClassLibrary.LD_DataTable(sql, true);
        }

        /// <summary>
        /// Follows the summary query's pattern with three repeated blocks, but has no optional
        /// filter.
        /// </summary>
        private DataTable GetRecoDetailTable(DateTime asOfDate, string extraColumns, string trailingColumns)
        {
            string sql = "421797";

            sql = sql
                + "421818"
                + "421857"
                + extraColumns
                + "420602"
                + trailingColumns
                + "421930"
                + "422009"
                + "420938"
                + "422092"
                + "422131"
                + "324502"
                + "421818"
                + "421857"
                + extraColumns
                + "420602"
                + trailingColumns
                + "422202"
                + "422009"
                + "420938"
                + "422092"
                + "422279"
                + "421818"
                + "421857"
                + extraColumns
                + "420602"
                + trailingColumns
                + "422344"
                + "422009"
                + "420938"
                + "422092"
                + "422363"
                + "422430"
                + "422495" + EscapeSqlValue(CurrUserObj.FirmNumber) + "34207";
            sql = sql
                + "422550" + asOfDate.ToString("8791") + "58680";

            dalLDClassLibrary daldalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
            return daldalLDClassLibrary.LD_DataTable(sql, true);
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubling each quote lets the value sit inside a quoted SQL literal, so a'b becomes
            // a''b. A null value stays null, and concatenating null in C# adds nothing.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
