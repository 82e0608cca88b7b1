/*
 * Turns one audit row of a client's bank details into a tblAuditclientbankSC by copying each
 * old/new value pair and marking whether that pair changed. ClientBankRowMapper keeps the source
 * DataTable in Table, and a caller must set it before calling MapToClientBank, because each copy
 * first checks that table's columns. A column the table lacks leaves its property as an empty
 * string. After each pair, an NVALCONVERTER flag is set to 0 when the two values match and 1 when
 * they differ.
 */
using System;
using System.Data;
using System.Web;
using Model;
using DAL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class ClientBankRowMapper
        {
            /// <summary>
            /// Read only for its column list. It has no initializer, so it is null until assigned,
            /// and MapToClientBank would then throw on its first Columns check.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Creates a fresh audit object on every call and only reads from the row, so the same
            /// row can be mapped again with the same result.
            /// </summary>
            internal tblAuditclientbankSC MapToClientBank(DataRow item)
            {
                tblAuditclientbankSC objAudit = new tblAuditclientbankSC();
                objAudit.CCLIENTCODE = Table.Columns.Contains("CCLIENTCODE") ? bllBase.String(item["CCLIENTCODE"], true) : "";
                objAudit.CCLIENTNAME = Table.Columns.Contains("CCLIENTNAME") ? bllBase.String(item["CCLIENTNAME"], true) : "";
                objAudit.COLDBANKCODE = Table.Columns.Contains("COLDBANKCODE") ? bllBase.String(item["COLDBANKCODE"], true) : "";
                objAudit.CNEWBANKCODE = Table.Columns.Contains("CNEWBANKCODE") ? bllBase.String(item["CNEWBANKCODE"], true) : "";
                // Change flag for the bank code pair. The ?? "" turns a null into an empty string,
                // so null against empty counts as unchanged. The comparison is ordinal and
                // case-sensitive: old "B01" and new "B01" give 0, while old "b01" and new "B01"
                // give 1.
                objAudit.NVALCONVERTER1 = (bllBase.String(item["COLDBANKCODE"], true) ?? "") == (bllBase.String(item["CNEWBANKCODE"], true) ?? "") ? 0 : 1;
                objAudit.COLDBANKNAME = Table.Columns.Contains("COLDBANKNAME") ? bllBase.String(item["COLDBANKNAME"], true) : "";
                objAudit.CNEWBANKNAME = Table.Columns.Contains("CNEWBANKNAME") ? bllBase.String(item["CNEWBANKNAME"], true) : "";
                objAudit.NVALCONVERTER2 = (bllBase.String(item["COLDBANKNAME"], true) ?? "") == (bllBase.String(item["CNEWBANKNAME"], true) ?? "") ? 0 : 1;
                objAudit.COLDACNUMBER = Table.Columns.Contains("COLDACNUMBER") ? bllBase.String(item["COLDACNUMBER"], true) : "";
                objAudit.CNEWACNUMBER = Table.Columns.Contains("CNEWACNUMBER") ? bllBase.String(item["CNEWACNUMBER"], true) : "";
                objAudit.NVALCONVERTER3 = (bllBase.String(item["COLDACNUMBER"], true) ?? "") == (bllBase.String(item["CNEWACNUMBER"], true) ?? "") ? 0 : 1;
                objAudit.COLDCHEQUEPRINTNAME = Table.Columns.Contains("COLDCHEQUEPRINTNAME") ? bllBase.String(item["COLDCHEQUEPRINTNAME"], true) : "";
                objAudit.CNEWCHEQUEPRINTNAME = Table.Columns.Contains("CNEWCHEQUEPRINTNAME") ? bllBase.String(item["CNEWCHEQUEPRINTNAME"], true) : "";
                objAudit.NVALCONVERTER4 = (bllBase.String(item["COLDCHEQUEPRINTNAME"], true) ?? "") == (bllBase.String(item["CNEWCHEQUEPRINTNAME"], true) ?? "") ? 0 : 1;
                objAudit.COLDBANKACCOUNTTYPE = Table.Columns.Contains("COLDBANKACCOUNTTYPE") ? bllBase.String(item["COLDBANKACCOUNTTYPE"], true) : "";
                objAudit.CNEWBANKACCOUNTTYPE = Table.Columns.Contains("CNEWBANKACCOUNTTYPE") ? bllBase.String(item["CNEWBANKACCOUNTTYPE"], true) : "";
                objAudit.NVALCONVERTER5 = (bllBase.String(item["COLDBANKACCOUNTTYPE"], true) ?? "") == (bllBase.String(item["CNEWBANKACCOUNTTYPE"], true) ?? "") ? 0 : 1;
                objAudit.COLDBANKBRANCHCODE = Table.Columns.Contains("COLDBANKBRANCHCODE") ? bllBase.String(item["COLDBANKBRANCHCODE"], true) : "";
                objAudit.CNEWBANKBRANCHCODE = Table.Columns.Contains("CNEWBANKBRANCHCODE") ? bllBase.String(item["CNEWBANKBRANCHCODE"], true) : "";
                objAudit.NVALCONVERTER6 = (bllBase.String(item["COLDBANKBRANCHCODE"], true) ?? "") == (bllBase.String(item["CNEWBANKBRANCHCODE"], true) ?? "") ? 0 : 1;
                objAudit.COLDMICRBANKCODE = Table.Columns.Contains("COLDMICRBANKCODE") ? bllBase.String(item["COLDMICRBANKCODE"], true) : "";
                objAudit.CNEWMICRBANKCODE = Table.Columns.Contains("CNEWMICRBANKCODE") ? bllBase.String(item["CNEWMICRBANKCODE"], true) : "";
                // Uses the same 0/1 rule as the other pairs. The numbering goes from
                // NVALCONVERTER6 straight to 8, so match each flag to its pair by name, not by
                // position.
                objAudit.NVALCONVERTER8 = (bllBase.String(item["COLDMICRBANKCODE"], true) ?? "") == (bllBase.String(item["CNEWMICRBANKCODE"], true) ?? "") ? 0 : 1;
                objAudit.COLDDEFAULTMODE = Table.Columns.Contains("COLDDEFAULTMODE") ? bllBase.String(item["COLDDEFAULTMODE"], true) : "";
                objAudit.CNEWDEFAULTMODE = Table.Columns.Contains("CNEWDEFAULTMODE") ? bllBase.String(item["CNEWDEFAULTMODE"], true) : "";
                objAudit.NVALCONVERTER9 = (bllBase.String(item["COLDDEFAULTMODE"], true) ?? "") == (bllBase.String(item["CNEWDEFAULTMODE"], true) ?? "") ? 0 : 1;
                objAudit.COLDPOWEROFATTORNEY = Table.Columns.Contains("COLDPOWEROFATTORNEY") ? bllBase.String(item["COLDPOWEROFATTORNEY"], true) : "";
                objAudit.CNEWPOWEROFATTORNEY = Table.Columns.Contains("CNEWPOWEROFATTORNEY") ? bllBase.String(item["CNEWPOWEROFATTORNEY"], true) : "";
                objAudit.NVALCONVERTER10 = (bllBase.String(item["COLDPOWEROFATTORNEY"], true) ?? "") == (bllBase.String(item["CNEWPOWEROFATTORNEY"], true) ?? "") ? 0 : 1;
                // The fields from here to CMODIFIEDBY describe the change itself: module, action,
                // machine and user. They are single values and get no change flag.
                objAudit.CMODULE = Table.Columns.Contains("CMODULE") ? bllBase.String(item["CMODULE"], true) : "";
                objAudit.CINTERNALACTION = Table.Columns.Contains("CINTERNALACTION") ? bllBase.String(item["CINTERNALACTION"], true) : "";
                objAudit.CMACHINEIP = Table.Columns.Contains("CMACHINEIP") ? bllBase.String(item["CMACHINEIP"], true) : "";
                objAudit.DMODDATE = bllBase.DateTime(item["DMODDATE"]);
                objAudit.CMODIFIEDBY = Table.Columns.Contains("CMODIFIEDBY") ? bllBase.String(item["CMODIFIEDBY"], true) : "";
                objAudit.cOldIfsccode = Table.Columns.Contains("cOldIfsccode") ? bllBase.String(item["cOldIfsccode"], true) : "";
                objAudit.cNewIfsccode = Table.Columns.Contains("cNewIfsccode") ? bllBase.String(item["cNewIfsccode"], true) : "";
                // The IFSC pair gets flag 11 by the same rule. All ten old/new pairs on the
                // returned object now carry a flag.
                objAudit.NVALCONVERTER11 = (bllBase.String(item["cOldIfsccode"], true) ?? "") == (bllBase.String(item["cNewIfsccode"], true) ?? "") ? 0 : 1;

                return objAudit;
            }
        }

        private sealed partial class RemissierRowMapper
        {
            /// <summary>
            /// Source table field for the second nested mapper. It is public with no initializer,
            /// so it stays null until a caller assigns it.
            /// </summary>
            public DataTable sourceTable;
        }
    }
}
