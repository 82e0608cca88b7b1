/*
 * Turns rows of audit query results into typed audit records for added, deleted and edited journal
 * entries, one list-building method for each kind. Each method reads every row of the given table
 * and builds one record per row, so the output order and count follow the table's row order and
 * count. Most fields are read only when the table has a column of that name and otherwise get a
 * fixed default, "" for text and 0 for numbers. Date columns are read without that check, so they
 * are the columns a table must have. The methods share no state and can be called in any order.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Builds one add-audit record per row of the table; an empty table gives an empty list.
        /// VOUCHERDATE and ENTRYDATE are read directly, so a table without either column makes the
        /// DataRow indexer throw ArgumentException before any record is returned. For example, a
        /// table with only JVNUMBER, VOUCHERDATE and ENTRYDATE columns gives records whose JVNUMBER
        /// and two dates come from the row, whose NVALLAN and NSUBPRODUCTCODE are 0, and whose
        /// other text fields are "".
        /// </summary>
        public List<AuditJourAddSC> FillAuditAcGeneralStructList(DataTable dtAuditAcGeneralDtls)
        {
            // The rows are copied to a list first, then mapped and copied again, so the caller
            // gets a list that is already filled rather than a lazy sequence. Each guarded field
            // checks Columns.Contains once per row. NVALLAN is converted with bllBase.Double here,
            // while the delete mapping converts the same column name with bllBase.Int32.
            return dtAuditAcGeneralDtls.AsEnumerable().ToList().Select(dr => new AuditJourAddSC
            {
                JVNUMBER = dtAuditAcGeneralDtls.Columns.Contains("JVNUMBER") ? bllBase.String(dr["JVNUMBER"], true) : "",
                VOUCHERDATE = bllBase.DateTime(dr["VOUCHERDATE"]),
                ENTRYDATE = bllBase.DateTime(dr["ENTRYDATE"]),
                BRANCHCODE = dtAuditAcGeneralDtls.Columns.Contains("BRANCHCODE") ? bllBase.String(dr["BRANCHCODE"], true) : "",
                JOURNALTYPE = dtAuditAcGeneralDtls.Columns.Contains("JOURNALTYPE") ? bllBase.String(dr["JOURNALTYPE"], true) : "",
                EXCHANGE = dtAuditAcGeneralDtls.Columns.Contains("EXCHANGE") ? bllBase.String(dr["EXCHANGE"], true) : "",
                MODIFIEDBY = dtAuditAcGeneralDtls.Columns.Contains("MODIFIEDBY") ? bllBase.String(dr["MODIFIEDBY"], true) : "",
                NVALLAN = dtAuditAcGeneralDtls.Columns.Contains("NVALLAN") ? bllBase.Double(dr["NVALLAN"]) : 0,
                BOOKTYPE = dtAuditAcGeneralDtls.Columns.Contains("BOOKTYPE") ? bllBase.String(dr["BOOKTYPE"], true) : "",
                CENTRYPASSED = dtAuditAcGeneralDtls.Columns.Contains("CENTRYPASSED") ? bllBase.String(dr["CENTRYPASSED"], true) : "",
                CJVPOS = dtAuditAcGeneralDtls.Columns.Contains("CJVPOS") ? bllBase.String(dr["CJVPOS"], true) : "",
                CMAKERCHEQUER = dtAuditAcGeneralDtls.Columns.Contains("CMAKERCHEQUER") ? bllBase.String(dr["CMAKERCHEQUER"], true) : "",
                NSUBPRODUCTCODE = dtAuditAcGeneralDtls.Columns.Contains("NSUBPRODUCTCODE") ? bllBase.Int32(dr["NSUBPRODUCTCODE"]) : 0
            }).ToList();
        }

        /// <summary>
        /// Builds one delete-audit record per row, in the same way as the add mapping. DJOURNALDATE
        /// and DMODDATE must exist as columns, because they are read without the Columns.Contains
        /// check. Every other field falls back to "" or 0 when its column is absent.
        /// </summary>
        public List<AuditJourDelSC> FillAuditAcGeneralDelStructList(DataTable dtAuditAcGeneralDel)
        {
            // NVALLAN goes through bllBase.Int32 here, so this record keeps it as an integer
            // value. The add mapping converts the same column with bllBase.Double.
            return dtAuditAcGeneralDel.AsEnumerable().ToList().Select(dr => new AuditJourDelSC
            {
                DJOURNALDATE = bllBase.DateTime(dr["DJOURNALDATE"]),
                CJOURNALNUMBER = dtAuditAcGeneralDel.Columns.Contains("CJOURNALNUMBER") ? bllBase.String(dr["CJOURNALNUMBER"], true) : "",
                CEXCHANGE = dtAuditAcGeneralDel.Columns.Contains("CEXCHANGE") ? bllBase.String(dr["CEXCHANGE"], true) : "",
                NVALLAN = dtAuditAcGeneralDel.Columns.Contains("NVALLAN") ? bllBase.Int32(dr["NVALLAN"]) : 0,
                CBOOKTYPE = dtAuditAcGeneralDel.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"], true) : "",
                CBRANCHCODE = dtAuditAcGeneralDel.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) : "",
                CSPECIAL = dtAuditAcGeneralDel.Columns.Contains("CSPECIAL") ? bllBase.String(dr["CSPECIAL"], true) : "",
                CMODULE = dtAuditAcGeneralDel.Columns.Contains("CMODULE") ? bllBase.String(dr["CMODULE"], true) : "",
                CINTERNALACTION = dtAuditAcGeneralDel.Columns.Contains("CINTERNALACTION") ? bllBase.String(dr["CINTERNALACTION"], true) : "",
                DMODDATE = bllBase.DateTime(dr["DMODDATE"]),
                CLASTMODIFIEDBY = dtAuditAcGeneralDel.Columns.Contains("CLASTMODIFIEDBY") ? bllBase.String(dr["CLASTMODIFIEDBY"], true) : "",
                CMACHINEIP = dtAuditAcGeneralDel.Columns.Contains("CMACHINEIP") ? bllBase.String(dr["CMACHINEIP"], true) : ""
            }).ToList();
        }

        /// <summary>
        /// Builds one edit-audit record per row. Each edited attribute comes as an old/new pair of
        /// columns, such as COLDEXCHANGE and CNEWEXCHANGE, and each half is checked on its own. A
        /// table with only the new column fills the new field and leaves the old one at "" or 0.
        /// DOLDJOURNALDATE, DNEWJOURNALDATE and DMODDATE are read without a check, so all three
        /// columns must be present.
        /// </summary>
        public List<AuditJourEdtSC> FillAuditAcGeneralEdtStructList(DataTable dtAuditAcGeneralEdt)
        {
            // Product codes, voucher credit and debit, and journal type are all converted with
            // bllBase.Double, so a missing column gives 0. A pair that reads 0 on both sides
            // therefore cannot tell a missing column apart from a real 0. The four description
            // fields, the debit/credit marker and CUSERNAME go through bllBase.String with the
            // same true argument used in the other two mappings.
            return dtAuditAcGeneralEdt.AsEnumerable().ToList().Select(dr => new AuditJourEdtSC
            {
                CJOURNALNUMBER = dtAuditAcGeneralEdt.Columns.Contains("CJOURNALNUMBER") ? bllBase.String(dr["CJOURNALNUMBER"], true) : "",
                COLDEXCHANGE = dtAuditAcGeneralEdt.Columns.Contains("COLDEXCHANGE") ? bllBase.String(dr["COLDEXCHANGE"], true) : "",
                CNEWEXCHANGE = dtAuditAcGeneralEdt.Columns.Contains("CNEWEXCHANGE") ? bllBase.String(dr["CNEWEXCHANGE"], true) : "",
                NOLDPRODUCTCODE = dtAuditAcGeneralEdt.Columns.Contains("NOLDPRODUCTCODE") ? bllBase.Double(dr["NOLDPRODUCTCODE"]) : 0,
                NNEWPRODUCTCODE = dtAuditAcGeneralEdt.Columns.Contains("NNEWPRODUCTCODE") ? bllBase.Double(dr["NNEWPRODUCTCODE"]) : 0,
                COLDACCOUNTCODE = dtAuditAcGeneralEdt.Columns.Contains("COLDACCOUNTCODE") ? bllBase.String(dr["COLDACCOUNTCODE"], true) : "",
                CNEWACCOUNTCODE = dtAuditAcGeneralEdt.Columns.Contains("CNEWACCOUNTCODE") ? bllBase.String(dr["CNEWACCOUNTCODE"], true) : "",
                DOLDJOURNALDATE = bllBase.DateTime(dr["DOLDJOURNALDATE"]),
                DNEWJOURNALDATE = bllBase.DateTime(dr["DNEWJOURNALDATE"]),
                COLDJOURNALDESCRIPTION1 = dtAuditAcGeneralEdt.Columns.Contains("COLDJOURNALDESCRIPTION1") ? bllBase.String(dr["COLDJOURNALDESCRIPTION1"], true) : "",
                CNEWJOURNALDESCRIPTION1 = dtAuditAcGeneralEdt.Columns.Contains("CNEWJOURNALDESCRIPTION1") ? bllBase.String(dr["CNEWJOURNALDESCRIPTION1"], true) : "",
                COLDJOURNALDESCRIPTION2 = dtAuditAcGeneralEdt.Columns.Contains("COLDJOURNALDESCRIPTION2") ? bllBase.String(dr["COLDJOURNALDESCRIPTION2"], true) : "",
                CNEWJOURNALDESCRIPTION2 = dtAuditAcGeneralEdt.Columns.Contains("CNEWJOURNALDESCRIPTION2") ? bllBase.String(dr["CNEWJOURNALDESCRIPTION2"], true) : "",
                COLDJOURNALDESCRIPTION3 = dtAuditAcGeneralEdt.Columns.Contains("COLDJOURNALDESCRIPTION3") ? bllBase.String(dr["COLDJOURNALDESCRIPTION3"], true) : "",
                CNEWJOURNALDESCRIPTION3 = dtAuditAcGeneralEdt.Columns.Contains("CNEWJOURNALDESCRIPTION3") ? bllBase.String(dr["CNEWJOURNALDESCRIPTION3"], true) : "",
                COLDJOURNALDESCRIPTION4 = dtAuditAcGeneralEdt.Columns.Contains("COLDJOURNALDESCRIPTION4") ? bllBase.String(dr["COLDJOURNALDESCRIPTION4"], true) : "",
                CNEWJOURNALDESCRIPTION4 = dtAuditAcGeneralEdt.Columns.Contains("CNEWJOURNALDESCRIPTION4") ? bllBase.String(dr["CNEWJOURNALDESCRIPTION4"], true) : "",
                COLDJOURNALDRCR = dtAuditAcGeneralEdt.Columns.Contains("COLDJOURNALDRCR") ? bllBase.String(dr["COLDJOURNALDRCR"], true) : "",
                CNEWJOURNALDRCR = dtAuditAcGeneralEdt.Columns.Contains("CNEWJOURNALDRCR") ? bllBase.String(dr["CNEWJOURNALDRCR"], true) : "",
                NOLDVOUCHERCREDIT = dtAuditAcGeneralEdt.Columns.Contains("NOLDVOUCHERCREDIT") ? bllBase.Double(dr["NOLDVOUCHERCREDIT"]) : 0,
                NNEWVOUCHERCREDIT = dtAuditAcGeneralEdt.Columns.Contains("NNEWVOUCHERCREDIT") ? bllBase.Double(dr["NNEWVOUCHERCREDIT"]) : 0,
                NOLDVOUCHERDEBIT = dtAuditAcGeneralEdt.Columns.Contains("NOLDVOUCHERDEBIT") ? bllBase.Double(dr["NOLDVOUCHERDEBIT"]) : 0,
                NNEWVOUCHERDEBIT = dtAuditAcGeneralEdt.Columns.Contains("NNEWVOUCHERDEBIT") ? bllBase.Double(dr["NNEWVOUCHERDEBIT"]) : 0,
                NOLDJOURNALTYPE = dtAuditAcGeneralEdt.Columns.Contains("NOLDJOURNALTYPE") ? bllBase.Double(dr["NOLDJOURNALTYPE"]) : 0,
                NNEWJOURNALTYPE = dtAuditAcGeneralEdt.Columns.Contains("NNEWJOURNALTYPE") ? bllBase.Double(dr["NNEWJOURNALTYPE"]) : 0,
                CMODULE = dtAuditAcGeneralEdt.Columns.Contains("CMODULE") ? bllBase.String(dr["CMODULE"], true) : "",
                CINTERNALACTION = dtAuditAcGeneralEdt.Columns.Contains("CINTERNALACTION") ? bllBase.String(dr["CINTERNALACTION"], true) : "",
                CMACHINEIP = dtAuditAcGeneralEdt.Columns.Contains("CMACHINEIP") ? bllBase.String(dr["CMACHINEIP"], true) : "",
                DMODDATE = bllBase.DateTime(dr["DMODDATE"]),
                CUSERNAME = dtAuditAcGeneralEdt.Columns.Contains("CUSERNAME") ? bllBase.String(dr["CUSERNAME"], true) : ""
            }).ToList();
        }
    }
}
