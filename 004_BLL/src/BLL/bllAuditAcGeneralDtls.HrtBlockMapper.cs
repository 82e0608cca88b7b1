/*
 * Turns one audit DataRow into a HrtBlockAuditSC object that holds paired old and new values for a
 * block record's dates, amounts, reference numbers, account, remarks and product code, along with
 * who made the change and from which machine. MapRow is the only method here and reads from the
 * row passed in. It looks up column presence on the SourceTable member of the enclosing
 * AuditRowMapper2 instance, so the mapper must be holding the table the rows come from. The result
 * is a fresh object built per call, with no state kept between calls.
 */
using DAL;
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class AuditRowMapper2
        {
            /// <summary>
            /// The eight date columns are read without a presence check, so the row must contain
            /// all of them; a missing one makes the DataRow indexer throw an ArgumentException.
            /// Every other column is optional and is tested with SourceTable.Columns.Contains
            /// rather than row.Table. For example, if SourceTable lacks NOLDRECONCILED, that
            /// property becomes 0.0 without the row being touched. The row should therefore share
            /// SourceTable's schema, or a column that SourceTable has but the row lacks will still
            /// throw. The two AW expiry properties, DTOLDAWEXPIRYDATE and DTNEWAWEXPIRYDATE, are
            /// filled from the columns DOLDAWEXPIRYDATE and DNEWAWEXPIRYDATE, so property and
            /// column names differ for those two.
            /// </summary>
            internal HrtBlockAuditSC MapRow(DataRow row)
            {
                // Numeric fields default to 0.0 when their column is absent. Because of this, a
                // missing column and a stored zero give the same value, and callers cannot tell
                // them apart. String fields fall back to "" in two cases: when the column is
                // absent, and when bllBase.String returns null, which the ?? operator catches. As
                // a result, none of the string properties set here is ever null. The product codes
                // are read as doubles through bllBase.Double like the amounts, not as strings.
                HrtBlockAuditSC hrtblockauditsc = new HrtBlockAuditSC
                {
                    DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                    DOLDEBBSEXPIRYDATE = bllBase.DateTime(row["DOLDEBBSEXPIRYDATE"]),
                    DNEWEBBSEXPIRYDATE = bllBase.DateTime(row["DNEWEBBSEXPIRYDATE"]),
                    DTOLDAWEXPIRYDATE = bllBase.DateTime(row["DOLDAWEXPIRYDATE"]),
                    DTNEWAWEXPIRYDATE = bllBase.DateTime(row["DNEWAWEXPIRYDATE"]),
                    DOLDEBBSBLOCKDATE = bllBase.DateTime(row["DOLDEBBSBLOCKDATE"]),
                    DNEWEBBSBLOCKDATE = bllBase.DateTime(row["DNEWEBBSBLOCKDATE"]),
                    DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                    NOLDTAWBLOCKAMOUNT = (SourceTable.Columns.Contains("NOLDTAWBLOCKAMOUNT") ? bllBase.Double(row["NOLDTAWBLOCKAMOUNT"]) : 0.0),
                    NNEWTAWBLOCKAMOUNT = (SourceTable.Columns.Contains("NNEWTAWBLOCKAMOUNT") ? bllBase.Double(row["NNEWTAWBLOCKAMOUNT"]) : 0.0),
                    NOLDACTIVEBLOCK = (SourceTable.Columns.Contains("NOLDACTIVEBLOCK") ? bllBase.Double(row["NOLDACTIVEBLOCK"]) : 0.0),
                    NNEWACTIVEBLOCK = (SourceTable.Columns.Contains("NNEWACTIVEBLOCK") ? bllBase.Double(row["NNEWACTIVEBLOCK"]) : 0.0),
                    NOLDAMOUNTRELEASED = (SourceTable.Columns.Contains("NOLDAMOUNTRELEASED") ? bllBase.Double(row["NOLDAMOUNTRELEASED"]) : 0.0),
                    NNEWAMOUNTRELEASED = (SourceTable.Columns.Contains("NNEWAMOUNTRELEASED") ? bllBase.Double(row["NNEWAMOUNTRELEASED"]) : 0.0),
                    NOLDTOTALUTILIZED = (SourceTable.Columns.Contains("NOLDTOTALUTILIZED") ? bllBase.Double(row["NOLDTOTALUTILIZED"]) : 0.0),
                    NNEWTOTALUTILIZED = (SourceTable.Columns.Contains("NNEWTOTALUTILIZED") ? bllBase.Double(row["NNEWTOTALUTILIZED"]) : 0.0),
                    NOLDEBBSBLOCKAMOUNT = (SourceTable.Columns.Contains("NOLDEBBSBLOCKAMOUNT") ? bllBase.Double(row["NOLDEBBSBLOCKAMOUNT"]) : 0.0),
                    NNEWEBBSBLOCKAMOUNT = (SourceTable.Columns.Contains("NNEWEBBSBLOCKAMOUNT") ? bllBase.Double(row["NNEWEBBSBLOCKAMOUNT"]) : 0.0),
                    NOLDRECONCILED = (SourceTable.Columns.Contains("NOLDRECONCILED") ? bllBase.Double(row["NOLDRECONCILED"]) : 0.0),
                    NNEWRECONCILED = (SourceTable.Columns.Contains("NNEWRECONCILED") ? bllBase.Double(row["NNEWRECONCILED"]) : 0.0),
                    NOLDPRODUCTCODE = (SourceTable.Columns.Contains("NOLDPRODUCTCODE") ? bllBase.Double(row["NOLDPRODUCTCODE"]) : 0.0),
                    NNEWPRODUCTCODE = (SourceTable.Columns.Contains("NNEWPRODUCTCODE") ? bllBase.Double(row["NNEWPRODUCTCODE"]) : 0.0),
                    CRECORDIDENTIFIED = (SourceTable.Columns.Contains("CRECORDIDENTIFIED") ? (bllBase.String(row["CRECORDIDENTIFIED"], true) ?? "") : ""),
                    CCLIENTCODE = (SourceTable.Columns.Contains("CCLIENTCODE") ? (bllBase.String(row["CCLIENTCODE"], true) ?? "") : ""),
                    CCLIENTNAME = (SourceTable.Columns.Contains("CCLIENTNAME") ? (bllBase.String(row["CCLIENTNAME"], true) ?? "") : ""),
                    CSEGMENT = (SourceTable.Columns.Contains("CSEGMENT") ? (bllBase.String(row["CSEGMENT"], true) ?? "") : ""),
                    COLDTAWREFERENCENUMBER = (SourceTable.Columns.Contains("COLDTAWREFERENCENUMBER") ? (bllBase.String(row["COLDTAWREFERENCENUMBER"], true) ?? "") : ""),
                    CNEWTAWREFERENCENUMBER = (SourceTable.Columns.Contains("CNEWTAWREFERENCENUMBER") ? (bllBase.String(row["CNEWTAWREFERENCENUMBER"], true) ?? "") : ""),
                    COLDEXTERNALREFERENCENUMBER = (SourceTable.Columns.Contains("COLDEXTERNALREFERENCENUMBER") ? (bllBase.String(row["COLDEXTERNALREFERENCENUMBER"], true) ?? "") : ""),
                    CNEWEXTERNALREFERENCENUMBER = (SourceTable.Columns.Contains("CNEWEXTERNALREFERENCENUMBER") ? (bllBase.String(row["CNEWEXTERNALREFERENCENUMBER"], true) ?? "") : ""),
                    COLDEBBSREFERENCENUMBER = (SourceTable.Columns.Contains("COLDEBBSREFERENCENUMBER") ? (bllBase.String(row["COLDEBBSREFERENCENUMBER"], true) ?? "") : ""),
                    CNEWEBBSREFERENCENUMBER = (SourceTable.Columns.Contains("CNEWEBBSREFERENCENUMBER") ? (bllBase.String(row["CNEWEBBSREFERENCENUMBER"], true) ?? "") : ""),
                    CCURRENCYCODE = (SourceTable.Columns.Contains("CCURRENCYCODE") ? (bllBase.String(row["CCURRENCYCODE"], true) ?? "") : ""),
                    COLDBANKACCOUNTNUMBER = (SourceTable.Columns.Contains("COLDBANKACCOUNTNUMBER") ? (bllBase.String(row["COLDBANKACCOUNTNUMBER"], true) ?? "") : ""),
                    CNEWBANKACCOUNTNUMBER = (SourceTable.Columns.Contains("CNEWBANKACCOUNTNUMBER") ? (bllBase.String(row["CNEWBANKACCOUNTNUMBER"], true) ?? "") : ""),
                    COLDREMARKS = (SourceTable.Columns.Contains("COLDREMARKS") ? (bllBase.String(row["COLDREMARKS"], true) ?? "") : ""),
                    CNEWREMARKS = (SourceTable.Columns.Contains("CNEWREMARKS") ? (bllBase.String(row["CNEWREMARKS"], true) ?? "") : ""),
                    NOLDLDPICKUPAMOUNT = (SourceTable.Columns.Contains("NOLDLDPICKUPAMOUNT") ? bllBase.Double(row["NOLDLDPICKUPAMOUNT"]) : 0.0),
                    NNEWLDPICKUPAMOUNT = (SourceTable.Columns.Contains("NNEWLDPICKUPAMOUNT") ? bllBase.Double(row["NNEWLDPICKUPAMOUNT"]) : 0.0),
                    CMODULE = (SourceTable.Columns.Contains("CMODULE") ? (bllBase.String(row["CMODULE"], true) ?? "") : ""),
                    CINTERNALACTION = (SourceTable.Columns.Contains("CINTERNALACTION") ? (bllBase.String(row["CINTERNALACTION"], true) ?? "") : ""),
                    CUSERNAME = (SourceTable.Columns.Contains("CUSERNAME") ? (bllBase.String(row["CUSERNAME"], true) ?? "") : ""),
                    CMACHINEIP = (SourceTable.Columns.Contains("CMACHINEIP") ? (bllBase.String(row["CMACHINEIP"], true) ?? "") : "")
                };
                // The caller receives a new, fully populated object for each row and can add it to
                // its list without any further null checks on the string fields.
                return hrtblockauditsc;
            }
        }
    }
}
