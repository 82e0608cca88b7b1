using System;
using System.Data;
using Ldcommon;

namespace jalletro
{
    /// <summary>
    /// The enhanced cash-equivalent jobs DAL runs in this form: each hands its values to the
    /// database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back the rows it answers.
    /// </summary>
    public partial class Sebienreport
    {
        public DataTable CashequivalentSummary(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, int tnMargin,
            int tnCustodian, int tnExcludepro, int tnAngleselection, int tnIncludefdrandepi, string tcCommodityfirmnumber,
            int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades)
        {
            return Detached(loLdcommon.Ld_Procedure("CashequivalentSummary", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnMargin", tnMargin, "tnCustodian", tnCustodian, "tnExcludepro", tnExcludepro, "tnAngleselection", tnAngleselection,
                "tnIncludefdrandepi", tnIncludefdrandepi, "tcCommodityfirmnumber", tcCommodityfirmnumber,
                "tnGrossDebtorsCreditors", tnGrossDebtorsCreditors, "tnEPN80", tnEPN80, "tnExcludedvptrades", tnExcludedvptrades));
        }

        public DataTable Cashequivalentsebimtfzoom(ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            return Detached(loLdcommon.Ld_Procedure("Cashequivalentsebimtfzoom", new string[0], "tdTransactiondate", tdTransactiondate));
        }

        public DataTable Cashequivalentbalance(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, int tnMargin,
            int tnCustodian, int tnExcludepro, string tcFirmfilter, int tnAngleselection, int tnIncludefdrandepi,
            string tcCommodityfirm, int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades)
        {
            return Detached(loLdcommon.Ld_Procedure("Cashequivalentbalance", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnMargin", tnMargin, "tnCustodian", tnCustodian, "tnExcludepro", tnExcludepro, "tcFirmfilter", tcFirmfilter,
                "tnAngleselection", tnAngleselection, "tnIncludefdrandepi", tnIncludefdrandepi, "tcCommodityfirm", tcCommodityfirm,
                "tnGrossDebtorsCreditors", tnGrossDebtorsCreditors, "tnEPN80", tnEPN80, "tnExcludedvptrades", tnExcludedvptrades));
        }

        // The rows come back as a table of their own, as a table filled straight would: no data set
        // and no name, so a caller can add several of them to one data set.
        private static DataTable Detached(DataSet loResult)
        {
            DataTable loTable = loResult.Tables[0];
            loResult.Tables.Remove(loTable);
            loTable.TableName = "";
            return loTable;
        }

        // The cash-equivalent export in the form DAL's transaction book calls it (with the summary
        // file, the commodity-clients choice, the exchange operation and the gross debtors/creditors
        // choice): it hands its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure); tblFilename holds the files written, the result is the
        // procedure's first value.
        public string ExportCashequivalent(ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate,
            out DataTable tblFilename, string tcXmlsummaryfilename, int tnOnlycommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExportCashequivalent", new string[0], "tcFilepath", tcFilepath,
                "tcXmlfilename", tcXmlfilename, "tdTransactiondate", tdTransactiondate, "tcXmlsummaryfilename", tcXmlsummaryfilename,
                "tnOnlycommodityclients", tnOnlycommodityclients, "tcExchangeOperation", tcExchangeOperation,
                "tnGrossDebtorsCreditors", tnGrossDebtorsCreditors);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
}
}
