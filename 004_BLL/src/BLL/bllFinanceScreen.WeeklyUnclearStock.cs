/*
 * Turns DataTable rows into typed lists for two record kinds, weekly ledger unclear-stock entries
 * and sub-finance client accounts. Both static methods keep no state, copy columns by name and
 * return one item per row in table order.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// A column missing from the table makes the row indexer throw, and with no catch the
        /// exception leaves this method. Convert.ToString yields an empty string for DBNull values.
        /// </summary>
        public static System.Collections.Generic.List<getWeeklyLedgerUNClearStk> FillWeekUNClearStk(DataTable vDataTable)
        {
            // Starting with an empty list means a null table returns an empty list, never null.
            System.Collections.Generic.List<getWeeklyLedgerUNClearStk> getTransList = new System.Collections.Generic.List<getWeeklyLedgerUNClearStk>();

            try
            {

                if (vDataTable != null)
                {
                    getTransList = vDataTable.Rows.Cast<DataRow>().Select(dr => new getWeeklyLedgerUNClearStk
                    {
                        Statement_Date = Convert.ToString(dr["Statement_Date"]),
                        TradeDate = Convert.ToString(dr["TradeDate"]),
                        TransType = Convert.ToString(dr["TransType"]),
                        ContractNo = Convert.ToString(dr["ContractNo"]),
                        BenAccNo = Convert.ToString(dr["BenAccNo"]),
                        ISINCode = Convert.ToString(dr["ISINCode"]),
                        Quantity = bllBase.Decimal(dr["Quantity"]),
                        Stock = Convert.ToString(dr["Stock"]),
                        ExecBrokerCode = Convert.ToString(dr["ExecBrokerCode"])
                    }).ToList();
                }
            }

            finally
            {

            }
            return getTransList;

        }

        /// <summary>
        /// Uses the same row-to-object mapping as FillWeekUNClearStk, but all seven fields are
        /// strings.
        /// </summary>
        public static System.Collections.Generic.List<getSubFinClientlisttable> FillSubFinAccounts(DataTable vDataTable)
        {
            System.Collections.Generic.List<getSubFinClientlisttable> getTransList = new System.Collections.Generic.List<getSubFinClientlisttable>();

            try
            {

                if (vDataTable != null)
                {
                    // ToList runs the mapping at once, so a bad column fails here rather than when
                    // the caller enumerates.
                    getTransList = vDataTable.Rows.Cast<DataRow>().Select(dr => new getSubFinClientlisttable
                    {
                        AccountNo = Convert.ToString(dr["AccountNo"]),
                        AccountName = Convert.ToString(dr["AccountName"]),
                        ClientID = Convert.ToString(dr["ClientID"]),
                        GroupCode = Convert.ToString(dr["GroupCode"]),
                        GroupDescription = Convert.ToString(dr["GroupDescription"]),
                        TallySubGroup = Convert.ToString(dr["TallySubGroup"]),
                        TallyGroupName = Convert.ToString(dr["TallyGroupName"]),

                    }).ToList();
                }
            }

            finally
            {

            }
            return getTransList;

        }
    }
}
