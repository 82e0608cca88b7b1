/*
 * Produces a compressed file of ledger interface rows for the current user. getPSGLDetails records
 * an option-history entry, then asks dalPSGLInterface for a DataTable. createPSGLEntity maps each
 * row of that table to a PSGLEntity, and Compressor.Execute packs the resulting list. The user
 * object given to the constructor is passed to every data-layer object this class creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    public class bllPSGLInterface : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to each data-layer object built in
        /// getPSGLDetails.
        /// </summary>
        modUser CurrUserObj;

        public bllPSGLInterface(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Both filter arguments go unchanged to the data layer; this method does not check or
        /// convert them.
        /// </summary>
        public clsZipFile getPSGLDetails(string tcDateCheck, DateTime tdTransactionDate)
        {
            dalLDClassLibrary ldAuditClass1 = new dalLDClassLibrary(CurrUserObj);
            // The history call runs before the query, so it has already run even when the fetch or
            // the mapping later throws.
            ldAuditClass1.OptionHistory("PSGLTRANSACT", "PSGL INTERFACE", 2208, "N", "", "", 0, true);
            DataTable tb = null;
            dalPSGLInterface pSGLInterfaceObj = new dalPSGLInterface(CurrUserObj);

            // The table returned here is passed straight to createPSGLEntity without a null check.
            tb = pSGLInterfaceObj.getPSGLDetails(tcDateCheck, tdTransactionDate);
            var list = createPSGLEntity(tb);
            // The mapped list is handed to Compressor.Execute, and its result is returned to the
            // caller as-is.
            return Compressor.Execute(list, true);
        }

        private List<PSGLEntity> createPSGLEntity(DataTable dt)
        {
            List<PSGLEntity> psglDtl = null;
            // Yields one entity per row in table order; an empty table yields an empty list rather
            // than null.
            psglDtl = (from DataRow dr in dt.Rows
                       select new PSGLEntity()
                       {
                           // Most columns are optional: a missing column becomes "" for text
                           // fields or 0 for Entered_dr and Entered_cr. Accounting_date and
                           // Date_created are read without a Contains check, so a table lacking
                           // either makes the DataRow indexer throw.
                           Status = dt.Columns.Contains("Status") ? bllBase.String(dr["Status"], true) : "",
                           Accounting_date = bllBase.DateTime(dr["Accounting_date"]),
                           Currency_code = dt.Columns.Contains("Currency_code") ? bllBase.String(dr["Currency_code"], true) : "",
                           Date_created = bllBase.DateTime(dr["Date_created"]),
                           Created_by = dt.Columns.Contains("Created_by") ? bllBase.String(dr["Created_by"], true) : "",
                           Actual_flag = dt.Columns.Contains("Actual_flag") ? bllBase.String(dr["Actual_flag"], true) : "",
                           User_je_category_name = dt.Columns.Contains("User_je_category_name") ? bllBase.String(dr["User_je_category_name"], true) : "",
                           User_je_source_name = dt.Columns.Contains("User_je_source_name") ? bllBase.String(dr["User_je_source_name"], true) : "",
                           Segment1 = dt.Columns.Contains("Segment1") ? bllBase.String(dr["Segment1"], true) : "",
                           Segment2 = dt.Columns.Contains("Segment2") ? bllBase.String(dr["Segment2"], true) : "",
                           Segment3 = dt.Columns.Contains("Segment3") ? bllBase.String(dr["Segment3"], true) : "",
                           Segment4 = dt.Columns.Contains("Segment4") ? bllBase.String(dr["Segment4"], true) : "",
                           Segment5 = dt.Columns.Contains("Segment5") ? bllBase.String(dr["Segment5"], true) : "",
                           Segment6 = dt.Columns.Contains("Segment6") ? bllBase.String(dr["Segment6"], true) : "",
                           Entered_dr = dt.Columns.Contains("Entered_dr") ? bllBase.Double(dr["Entered_dr"]) : 0,
                           Entered_cr = dt.Columns.Contains("Entered_cr") ? bllBase.Double(dr["Entered_cr"]) : 0,
                           Reference1 = dt.Columns.Contains("Reference1") ? bllBase.String(dr["Reference1"], true) : "",
                           Reference4 = dt.Columns.Contains("Reference4") ? bllBase.String(dr["Reference4"], true) : "",
                           Reference5 = dt.Columns.Contains("Reference5") ? bllBase.String(dr["Reference5"], true) : "",
                           Reference6 = dt.Columns.Contains("Reference6") ? bllBase.String(dr["Reference6"], true) : "",
                           Reference10 = dt.Columns.Contains("Reference10") ? bllBase.String(dr["Reference10"], true) : "",
                           Attribute1 = dt.Columns.Contains("Attribute1") ? bllBase.String(dr["Attribute1"], true) : "",
                           Attribute5 = dt.Columns.Contains("Attribute5") ? bllBase.String(dr["Attribute5"], true) : "",
                           Attribute9 = dt.Columns.Contains("Attribute9") ? bllBase.String(dr["Attribute9"], true) : "",
                           Attribute12 = dt.Columns.Contains("Attribute12") ? bllBase.String(dr["Attribute12"], true) : "",
                           Attribute20 = dt.Columns.Contains("Attribute20") ? bllBase.String(dr["Attribute20"], true) : "",
                       }
                              ).ToList();
            // The list is built eagerly by ToList, so later changes to the DataTable do not affect
            // it.
            return psglDtl;
        }
    }
}
