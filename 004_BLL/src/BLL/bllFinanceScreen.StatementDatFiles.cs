/*
 * Builds the filter text for financial statement queries from the user's criteria and grid angle,
 * joins statement main and sub tables into sorted entities, and asks the data layer to produce
 * statement data files. getFilterString appends fragments in a fixed order: segment, product,
 * client or internal-code condition, then firm numbers. All fragment texts come from StringTable,
 * and the client code, product code, looked-up codes and firm numbers pass through EscapeLiteral
 * first. The two file methods each put a new data-access object in the shared financeScreenDal
 * field and release it with DisposeDataAccess before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Reports;


namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Returns the concatenated filter; a fragment is added only when its condition holds, so a
        /// client with no segment, product or firm options gets just the client condition.
        /// </summary>
        public string getFilterString(Model.FinanceFilterCriteria objFinanceFilterCriteria, string _ClientCode, bool IsLedgerTableUsed, Model.FinancialGridFilter objFinancialGridFilter)
        {
            string txnFineFilter = string.Empty;
            string segmentTag = StringTable.Get(490815);
            string safeClientCode = EscapeLiteral(_ClientCode);

            // Compared in upper invariant case; a segment matching neither entry adds nothing.
            if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == StringTable.Get(144866))
                txnFineFilter += string.Format(StringTable.Get(490824), segmentTag);
            else if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == StringTable.Get(489528))
                txnFineFilter += string.Format(StringTable.Get(490877), segmentTag);

            // Only a ProductSelection of exactly 1 adds the product fragment.
            if (objFinanceFilterCriteria.ProductSelection == 1)
                txnFineFilter += string.Format(StringTable.Get(490928), EscapeLiteral(objFinanceFilterCriteria.ProductCode));

            // The internal-code path needs margin inclusion or angle 13, 413 or 513, plus a
            // non-null InternalCode whose first two characters differ from both excluded prefixes.
            bool useInternalCode = (objFinanceFilterCriteria.IncludeMargin == 1 || objFinancialGridFilter.AngleSelection == 13 || objFinancialGridFilter.AngleSelection == 413 || objFinancialGridFilter.AngleSelection == 513)
                && objFinanceFilterCriteria.InternalCode != null
                && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != StringTable.Get(490391)
                && objFinanceFilterCriteria.InternalCode.Substring(0, 2) != StringTable.Get(144893);

            if (useInternalCode)
            {
                // When the internal code applies but the ledger table is not used, the same
                // client condition as the lookup fallback is added.
                if (IsLedgerTableUsed)
                {
                    // Looks up codes for the current firm and client; only the first returned row
                    // is read below.
                    DataTable dtInternalCodes = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(StringTable.Get(490993) + CurrUserObj.FirmNumber + StringTable.Get(491235) + safeClientCode + StringTable.Get(10841), true);
                    bool hasRows = dtInternalCodes != null && dtInternalCodes.Rows.Count > 0;

                    // Angle 513 uses column 0 and 413 uses column 1, each only when that value is
                    // not blank; angle 13 uses both columns; anything else falls through to the
                    // client-only fallback.
                    if (hasRows && objFinancialGridFilter.AngleSelection == 513 && !string.IsNullOrWhiteSpace(Convert.ToString(dtInternalCodes.Rows[0][0])))
                        txnFineFilter += string.Format(StringTable.Get(491296), safeClientCode, EscapeLiteral(dtInternalCodes.Rows[0][0]));
                    else if (hasRows && objFinancialGridFilter.AngleSelection == 413 && !string.IsNullOrWhiteSpace(Convert.ToString(dtInternalCodes.Rows[0][1])))
                        txnFineFilter += string.Format(StringTable.Get(491296), safeClientCode, EscapeLiteral(dtInternalCodes.Rows[0][1]));
                    else if (hasRows && objFinancialGridFilter.AngleSelection == 13)
                        txnFineFilter += string.Format(StringTable.Get(491405), safeClientCode, EscapeLiteral(dtInternalCodes.Rows[0][0]), EscapeLiteral(dtInternalCodes.Rows[0][1]));
                    else
                        txnFineFilter += string.Format(StringTable.Get(491567), safeClientCode, safeClientCode);
                }
                else
                    txnFineFilter += string.Format(StringTable.Get(491567), safeClientCode, safeClientCode);
            }
            else
                txnFineFilter += string.Format(StringTable.Get(491709), safeClientCode);

            // IgnoreFirmNumber 1 adds a list of every firm number the data layer returns for this
            // client.
            if (objFinanceFilterCriteria.IgnoreFirmNumber == 1)
            {
                DataSet dsFirmNos = null;
                dsFirmNos = new DAL.dalFinanceScreen(CurrUserObj).getFirmNumbers(_ClientCode);

                DataTable FirmNumbertable = dsFirmNos.Tables[0];

                if (FirmNumbertable != null)
                    if (FirmNumbertable.Rows.Count > 0)
                    {
                        string Firmstring = StringTable.Get(207910);

                        for (int i = 0; i < FirmNumbertable.Rows.Count; i++)
                        {
                            Firmstring += string.Format(StringTable.Get(491764), EscapeLiteral(FirmNumbertable.Rows[i][StringTable.Get(491819)]));
                        }
                        // The last two characters left by the final item's format are cut before
                        // the closing text is added; with firms A and B the list is opening text,
                        // item A, item B minus its last two characters, then closing text.
                        Firmstring = Firmstring.Substring(0, Firmstring.Length - 2) + StringTable.Get(206935);

                        txnFineFilter += Firmstring;
                    }
            }

            return txnFineFilter;
        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s; Convert.ToString turns a null or
        /// DBNull value into an empty string.
        /// </summary>
        private static string EscapeLiteral(object value)
        {
            string text = Convert.ToString(value);
            return text == null ? null : text.Replace("'", "''");
        }


        private List<Model.FinancialStatementEntity> JoinStatementEntities(DataSet dsStatementEntit, Model.FinanceFilterCriteria objFinanceFilterCriteria)
        {
            // Inner join on GroupCode: main rows with no matching sub row are dropped, and a main
            // row with three matching sub rows yields three entities.
            var query = (from fsmain in dsStatementEntit.Tables["FinStatmnt_Main_Table"].AsEnumerable()
                         join fssub in dsStatementEntit.Tables["FinStatmnt_Sub_Table"].AsEnumerable() on fsmain.Field<string>("GroupCode") equals
                               fssub.Field<string>("GroupCode")
                         select new Model.FinancialStatementEntity()
                         {
                             mainSeg = fsmain.Field<string>("seg"),
                             mainGroupCode = fsmain.Field<string>("GroupCode"),
                             mainGroupPComment = fsmain.Field<string>("GroupPComment"),
                             mainBalAmount = fsmain.Field<decimal>("Amount"),
                             mainGroupPDC = fsmain.Field<string>("PDC"),
                             subGroupCode = fssub.Field<string>("GroupCode"),
                             subGroupPComment = fssub.Field<string>("GroupPComment"),
                             subBalAmount = fssub.Field<decimal>("Amount"),
                             subGroupPDC = fssub.Field<string>("PDC")
                         }).ToList();


            // A SortingBy of "PDC" in any letter case sorts by the main PDC; any other value sorts
            // by main group code.
            if (objFinanceFilterCriteria.SortingBy.ToUpperInvariant() == "PDC")
                return query.OrderBy(system => system.mainGroupPDC).ToList();
            else
                return query.OrderBy(system => system.mainGroupCode).ToList();
        }


        /// <summary>
        /// Wraps the name returned by the data layer as the zip name; no other zip fields are set
        /// here.
        /// </summary>
        public Model.clsZipFile getFinStatmntDatFiles(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, string tcFileLocation)
        {
            Model.clsZipFile clsParentStmntZipObj = new Model.clsZipFile();
            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);


            clsParentStmntZipObj.ZipName = financeScreenDal.getFinStatmntDatFiles(objFinanceFilterCriteria,objFinanceGridCriteria,tcFileLocation ,objFinanceFilterCriteria.PrintWithoutTxn,"");

            DisposeDataAccess();
            return clsParentStmntZipObj;
        }

        /// <summary>
        /// Same data-layer call as getFinStatmntDatFiles, returning the raw string instead of a zip
        /// object.
        /// </summary>
        public string getFinStatmntDatFilesName(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, string tcFileLocation)
        {

            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);


           string result = financeScreenDal.getFinStatmntDatFiles(objFinanceFilterCriteria, objFinanceGridCriteria,tcFileLocation,objFinanceFilterCriteria.PrintWithoutTxn,"");

            DisposeDataAccess();
            return result;
        }


    } //main class
}
