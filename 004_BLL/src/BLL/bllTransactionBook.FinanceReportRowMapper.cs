/*
 * Turns one row of a finance report result set into a ModSebliFinanceReport object. The core
 * transaction fields are read by column names produced by FulName() on
 * SebliManagementTableBaseWithDateTime members and converted through the BLLConverter helpers. The
 * name and hierarchy fields are read only when the mapper's Table has that column, and otherwise
 * become an empty string. A caller must assign Table before calling ToReport, because every
 * optional column check reads Table.Columns. AutoIntSettlRowMapper holds a SourceTable field and
 * has an empty constructor.
 */
using System;
using System.Data;
using Model;

namespace BLL
{

    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class FinanceReportRowMapper
        {
            /// <summary>
            /// Schema checked once per optional column for every row mapped. It should be the table
            /// the mapped rows belong to. If it lists a column the row's own table lacks, the
            /// row["..."] lookup fails even though the Contains check passed.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Maps fields in two ways. The first group (dates, codes, voucher amounts,
            /// descriptions) is read directly, without consulting Table. GetInt16 is used for the
            /// batch number, GetDouble for the amount, debit, credit and cash/bank type, and
            /// TryGetString for the text fields. The second group is guarded by
            /// Table.Columns.Contains, so one mapper can serve queries that return different sets
            /// of name and hierarchy columns.
            /// </summary>
            internal ModSebliFinanceReport ToReport(DataRow row)
            {
                // Worked case: if Table has CRO_CODE but not CRO_NAME, Crocode gets
                // bllBase.String(row["CRO_CODE"], true) and Croname is set to "" without touching
                // the row. Some properties read columns with other names: Cdealername comes from
                // MEMBER_NAME, Cteamleadername from DEALER_NAME, and Crelationshipname from
                // RELATION_SHIP_DESC. Keep these pairings when adding or renaming columns.
                ModSebliFinanceReport item = new ModSebliFinanceReport
                {
                    dTransactiondate = BLLConverter.GetDateTime(row, SebliManagementTableBaseWithDateTime.dTransactiondate.FulName()),
                    nBatchNumber = BLLConverter.GetInt16(row, SebliManagementTableBaseWithDateTime.nBatchNumber.FulName()),
                    cBranchcode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cBranchcode.FulName()),
                    cFamilycode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cFamilycode.FulName()),
                    cDealercode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cDealercode.FulName()),
                    cIntroducercode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cIntroducercode.FulName()),
                    cTermcode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cTermcode.FulName()),
                    cSubfamily = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cSubfamily.FulName()),
                    cRelationshipcode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cRelationshipcode.FulName()),
                    cAccountcode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cAccountcode.FulName()),
                    cVouchernumber = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cVouchernumber.FulName()),
                    cBankcode = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cBankcode.FulName()),
                    cBankname = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cBankname.FulName()),
                    cAccountname = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cAccountname.FulName()),
                    cExchange = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cExchange.FulName()),
                    cChequeno = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cChequeno.FulName()),
                    nVoucheramount = BLLConverter.GetDouble(row, SebliManagementTableBaseWithDateTime.nVoucheramount.FulName()),
                    cVoucherindicator = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cVoucherindicator.FulName()),
                    nVoucherdr = BLLConverter.GetDouble(row, SebliManagementTableBaseWithDateTime.nVoucherdr.FulName()),
                    nVouchercr = BLLConverter.GetDouble(row, SebliManagementTableBaseWithDateTime.nVouchercr.FulName()),
                    cDescript1 = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cDescript1.FulName()),
                    cDescript2 = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cDescript2.FulName()),
                    cDescript3 = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cDescript3.FulName()),
                    cDescript4 = BLLConverter.TryGetString(row, SebliManagementTableBaseWithDateTime.cDescript4.FulName()),
                    nCashbanktype = BLLConverter.GetDouble(row, SebliManagementTableBaseWithDateTime.nCashbanktype.FulName()),
                    Crocode = Table.Columns.Contains("CRO_CODE") ? bllBase.String(row["CRO_CODE"], true) : "",
                    Croname = Table.Columns.Contains("CRO_NAME") ? bllBase.String(row["CRO_NAME"], true) : "",
                    Czocode = Table.Columns.Contains("CZO_CODE") ? bllBase.String(row["CZO_CODE"], true) : "",
                    Czoname = Table.Columns.Contains("CZO_NAME") ? bllBase.String(row["CZO_NAME"], true) : "",
                    Cbranchname = Table.Columns.Contains("BRANCH_NAME") ? bllBase.String(row["BRANCH_NAME"], true) : "",
                    Cfamilyname = Table.Columns.Contains("FAMILY_NAME") ? bllBase.String(row["FAMILY_NAME"], true) : "",
                    Csubfamilyname = Table.Columns.Contains("SUBFAMILY_NAME") ? bllBase.String(row["SUBFAMILY_NAME"], true) : "",
                    Cdealername = Table.Columns.Contains("MEMBER_NAME") ? bllBase.String(row["MEMBER_NAME"], true) : "",
                    Cteamleadername = Table.Columns.Contains("DEALER_NAME") ? bllBase.String(row["DEALER_NAME"], true) : "",
                    Cintroducername = Table.Columns.Contains("INTRODUCER_NAME") ? bllBase.String(row["INTRODUCER_NAME"], true) : "",
                    Crelationshipname = Table.Columns.Contains("RELATION_SHIP_DESC") ? bllBase.String(row["RELATION_SHIP_DESC"], true) : "",
                    Cnationalheadcode = Table.Columns.Contains("NATIONAL_HEAD_CODE") ? bllBase.String(row["NATIONAL_HEAD_CODE"], true) : "",
                    Cnationalheadname = Table.Columns.Contains("NATIONAL_HEAD_NAME") ? bllBase.String(row["NATIONAL_HEAD_NAME"], true) : "",
                    Cregionalheadcode = Table.Columns.Contains("REGIONAL_HEAD_CODE") ? bllBase.String(row["REGIONAL_HEAD_CODE"], true) : "",
                    Cregionalheadname = Table.Columns.Contains("REGIONAL_HEAD_NAME") ? bllBase.String(row["REGIONAL_HEAD_NAME"], true) : "",
                    Cregionalmanagercode = Table.Columns.Contains("REGIONAL_MANAGER_CODE") ? bllBase.String(row["REGIONAL_MANAGER_CODE"], true) : "",
                    Cregionalmanagername = Table.Columns.Contains("REGIONAL_MANAGER_NAME") ? bllBase.String(row["REGIONAL_MANAGER_NAME"], true) : "",
                    Careamanagercode = Table.Columns.Contains("AREA_MANAGER_CODE") ? bllBase.String(row["AREA_MANAGER_CODE"], true) : "",
                    Careamanagername = Table.Columns.Contains("AREA_MANAGER_NAME") ? bllBase.String(row["AREA_MANAGER_NAME"], true) : "",
                    Cbranchmanagercode = Table.Columns.Contains("BRANCH_MANAGER_CODE") ? bllBase.String(row["BRANCH_MANAGER_CODE"], true) : "",
                    Cbranchmanagername = Table.Columns.Contains("BRANCH_MANAGER_NAME") ? bllBase.String(row["BRANCH_MANAGER_NAME"], true) : "",
                    Cclusterheadcode = Table.Columns.Contains("CLUSTER_HEAD_CODE") ? bllBase.String(row["CLUSTER_HEAD_CODE"], true) : "",
                    Cclusterheadname = Table.Columns.Contains("CLUSTER_HEAD_NAME") ? bllBase.String(row["CLUSTER_HEAD_NAME"], true) : "",
                    Cteammanagercode = Table.Columns.Contains("TEAM_MANAGER_CODE") ? bllBase.String(row["TEAM_MANAGER_CODE"], true) : "",
                    Cteammanagername = Table.Columns.Contains("TEAM_MANAGER_NAME") ? bllBase.String(row["TEAM_MANAGER_NAME"], true) : "",
                };
                // Each call builds and returns a fresh object and keeps no reference to it.
                // Mapping many rows therefore gives independent instances that share only the
                // Table schema.
                return item;
            }
        }

        private sealed partial class AutoIntSettlRowMapper
        {
            /// <summary>
            /// Public field with no initializer. The constructor below does not assign it, so it
            /// holds whatever table the caller sets after construction, and stays null until then.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// Parameterless and empty, so a new instance starts with SourceTable null. Callers set
            /// the field afterwards with an object initializer or an assignment.
            /// </summary>
            public AutoIntSettlRowMapper()
            {
            }
        }
    }
}
