/*
 * Splits branch-wise client data into batch XML files for printing, and packages NSDL voucher
 * results into a zip. BuildVoucherFiles walks the sorted batch preference rows one page at a time.
 * It maps each page's first and last batch codes to serial ranges in the numbered client and
 * member tables, and falls back to FindNextPageStart and FindPreviousPageStart when a code has no
 * rows. Each page becomes a DataSet with relations, written to its own file, and the method
 * returns the list of download paths. getNSDLVoucherDetails reads voucher and error rows through
 * the data layer, saves the main table as XML, and compresses both as lists built by
 * FillNSDLVoucherSC.
 */
#region Imports

using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

#endregion

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        #region Private Methods

        /// <summary>
        /// Returns one download path per page of tnRecordPerBatch preference rows. For example, 120
        /// preference rows at 50 per batch give pages at loop counts 0, 50 and 100. These cover
        /// rows 0 to 50, 51 to 100 and 101 to 119, and the list has 120 / 50 + 1 = 3 entries. A
        /// tnRecordPerBatch of zero throws a division error when the list is sized.
        /// </summary>
        private List<string> BuildVoucherFiles(int tnRecordPerBatch, DataTable tdtClients, DataTable tdtCRBatch, DataTable tdtBranch, DataTable tdtSegment, DataTable tdtBatchPrefDetail,
                                            string tcBatchCodeColumn, string tcSegmentCDSLBranchColumn, string tcCDSLBranchColumn, string tcBatchFile, string tcReleasePath,
                                            DataTable tdtStatutory)
        {
            // Sorting the default view and copying it back replaces the local reference with an
            // ordered copy, so the numbered copies made below are built from rows in this order.
            tdtClients.DefaultView.Sort = XMLTABLE.xtcBATCH_CODE + " DESC";
            tdtClients = tdtClients.DefaultView.ToTable();
            tdtBatchPrefDetail.DefaultView.Sort = XSD.vBatchPrefs.xtcListGroupName + " ASC, " + XSD.vBatchPrefs.xtcListName + " ASC, " + XSD.vBatchPrefs.xtcBatchFileName + " ASC";
            tdtBatchPrefDetail = tdtBatchPrefDetail.DefaultView.ToTable();
            tdtCRBatch.DefaultView.Sort = tcBranchDPIDColumn + " ASC, " + XSD.vClients.xtcSettlementNo + " ASC, " + XSD.vClients.xtcDPAcNo + "  ASC";
            tdtCRBatch = tdtCRBatch.DefaultView.ToTable();
            // Skip later uses serial minus one as a row offset, so the code treats the serial
            // column in these copies as one-based positions in the sorted order.
            var tdtBranchSegment = AddRowNumber(tdtClients);
            var tdtMemberBranchSegment = AddRowNumber(tdtCRBatch);

            if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(tdtBatchPrefDetail, XMLFILE.xfBatchManualSettingsBranchWise, true);
            if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(tdtBranchSegment, XMLFILE.xfBranchDataSetBranchSeg, true);

            // There is one slot per page, filled at index nLoopCount / tnRecordPerBatch. When the
            // row count is an exact multiple, e.g. 100 rows at 50, the loop runs only for 0 and
            // 50, so the third slot stays an empty string.
            var tdtListBatches = Enumerable.Repeat("", tdtBatchPrefDetail.Rows.Count / tnRecordPerBatch + 1).ToList();
            // ******************************* Commonly used IEnumerable variables **************************************************//
            var tenBranch = tdtBranchSegment.AsEnumerable();
            var tenBranchSegmentMember = tdtMemberBranchSegment.AsEnumerable();
            // ******************************* Commonly used IEnumerable variables Closed **************************************************//

            int nStartIndex = 0, nEndIndex = tnRecordPerBatch, nStartIndex2 = 0, nEndIndex2 = tnRecordPerBatch;

            for (int nLoopCount = 0; nLoopCount < tdtBatchPrefDetail.Rows.Count; nLoopCount += tnRecordPerBatch)
            {
                // Pages after the first start one row past nLoopCount because the previous page's
                // nLastRow already included that row. For example, page 0 ends at row 50 and the
                // page at 50 starts at row 51.
                int nFirstRow = nLoopCount == 0 ? nLoopCount : nLoopCount + 1;
                if (nFirstRow > tdtBatchPrefDetail.Rows.Count - 1) nFirstRow = tdtBatchPrefDetail.Rows.Count - 1;

                // FirstOrDefault gives 0 when no client carries this batch code, so the start
                // becomes -1. Otherwise it is the first matching serial minus one, the zero-based
                // offset of that row.
                nStartIndex = tenBranch.Where(x => x[tcCDSLBranchColumn].ToString() == tdtBatchPrefDetail.Rows[nFirstRow][tcBatchCodeColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).FirstOrDefault() - 1;
                nStartIndex2 = tenBranchSegmentMember.Where(x => x[tcSegmentCDSLBranchColumn].ToString() == tdtBatchPrefDetail.Rows[nFirstRow][tcBatchCodeColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).FirstOrDefault() - 1;

                // For any batch after the first, a negative start means this code had no rows here.
                // The forward search then looks at the following preference rows for one that
                // does.
                if (nLoopCount != 0 && nStartIndex < 0) // If clients of particular branch were not found
                    nStartIndex = Math.Max(FindNextPageStart(nFirstRow,
                        tnRecordPerBatch,
                        tenBranch,
                        tdtBatchPrefDetail,
                        tcBatchCodeColumn,
                        tcCDSLBranchColumn,
                        tcBatchFile) - 1, 0);

                // This is the same forward search for the member table. Math.Max keeps the offset
                // at zero when the search also finds nothing and returns 0.
                if (nLoopCount != 0 && nStartIndex2 < 0) // If clients of particular branch were not found
                    nStartIndex2 = Math.Max(FindNextPageStart(nFirstRow,
                        tnRecordPerBatch,
                        tenBranchSegmentMember,
                        tdtBatchPrefDetail,
                        tcBatchCodeColumn,
                        tcSegmentCDSLBranchColumn,
                        tcBatchFile) - 1, 0);

                int nLastRow = nLoopCount + tnRecordPerBatch;
                if (nLastRow > tdtBatchPrefDetail.Rows.Count - 1) nLastRow = tdtBatchPrefDetail.Rows.Count - 1;

                // LastOrDefault gives the serial of the last row for the page's last code. As a
                // one-based number, that serial is also the exclusive end offset used by Take. A
                // result of 0 means no rows and triggers the backward search.
                nEndIndex = tenBranch.Where(x => x[tcCDSLBranchColumn].ToString() == tdtBatchPrefDetail.Rows[nLastRow][tcBatchCodeColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).LastOrDefault();

                if (nEndIndex == 0) nEndIndex = FindPreviousPageStart(nFirstRow,
                    nLastRow,
                    tnRecordPerBatch,
                    tenBranch,
                    tdtBatchPrefDetail,
                    tcBatchCodeColumn,
                    tcCDSLBranchColumn,
                    tcBatchFile);

                nEndIndex2 = tenBranchSegmentMember.Where(x => x[tcSegmentCDSLBranchColumn].ToString() == tdtBatchPrefDetail.Rows[nLastRow][tcBatchCodeColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).LastOrDefault();

                if (nEndIndex2 == 0) nEndIndex2 = FindPreviousPageStart(nFirstRow,
                    nLastRow,
                    tnRecordPerBatch,
                    tenBranchSegmentMember,
                    tdtBatchPrefDetail,
                    tcBatchCodeColumn,
                    tcSegmentCDSLBranchColumn,
                    tcBatchFile);

                // Logs the page's first and last codes, the client range, the time and the loop
                // count to a file under the manual file path.
                XmlFileWriter.FileWrite(XMLFILE.xfManualFilePath + tcBatchFile,
                     string.Format(XMLFILE.xfBatchDetailsPrintingFilterExpressionBranchWiseNSDL, tdtBatchPrefDetail.Rows[nFirstRow][tcBatchCodeColumn],
                      tdtBatchPrefDetail.Rows[nLastRow][tcBatchCodeColumn], nStartIndex, nEndIndex, DateTime.Now, nLoopCount));

                // Takes rows from offset nStartIndex up to but not including nEndIndex. For
                // example, start 9 and end 25 copy serials 10 to 25, which is 16 rows.
                var lenBranch = tenBranch.Skip(nStartIndex).Take(nEndIndex - nStartIndex);

                var tdt = new DataTable();
                // CopyToDataTable throws on an empty sequence, so an empty page keeps a new table
                // with no columns.
                if (lenBranch != null && lenBranch.Count() > 0) tdt = lenBranch.CopyToDataTable();

                var lenBranchSegmentMember = tenBranchSegmentMember.Skip(nStartIndex2).Take(nEndIndex2 - nStartIndex2);

                var tdtBranchSegmentMember = new DataTable();
                if (lenBranchSegmentMember != null && lenBranchSegmentMember.Count() > 0) tdtBranchSegmentMember = lenBranchSegmentMember.CopyToDataTable();

                // The count nLastRow - nFirstRow + 1 makes both ends inclusive, so preference rows
                // nFirstRow through nLastRow go into the page.
                var lenBatchRows = tdtBatchPrefDetail.AsEnumerable().Skip(nFirstRow).Take(nLastRow - nFirstRow + 1);

                var tdtBatchRows = new DataTable();
                if (lenBatchRows != null && lenBatchRows.Count() > 0) tdtBatchRows = lenBatchRows.CopyToDataTable();

                tdtBatchRows.TableName = Reports.StringTable.Get(490665);
                tdt.TableName = Reports.StringTable.Get(490686);
                tdtBranch.TableName = Reports.StringTable.Get(493086);
                tdtSegment.TableName = Reports.StringTable.Get(493121);
                tdtMemberBranchSegment.TableName = Reports.StringTable.Get(490730);

                // Relations and the later checks refer to tables 0, 1 and 2 by index, so the batch
                // rows, client slice and member slice must stay in the first three places. The
                // shared tables are copied because a DataTable can belong to only one DataSet, and
                // the same ones are reused on every page.
                var dsBatch = new DataSet();
                dsBatch.Tables.Add(tdtBatchRows);
                dsBatch.Tables.Add(tdt);
                dsBatch.Tables.Add(tdtBranchSegmentMember);
                dsBatch.Tables.Add(tdtBranch.Copy());
                dsBatch.Tables.Add(tdtSegment.Copy());
                dsBatch.Tables.Add(tdtStatutory.Copy());

                try
                {
                    // With constraints on, adding this relation fails when a client code has no
                    // parent batch row or when parent codes repeat. A column missing from an empty
                    // slice also makes the constructor throw. In each case control goes to the
                    // catch.
                    var relBranch = new DataRelation(Reports.StringTable.Get(490699),
                        dsBatch.Tables[0].Columns[Reports.StringTable.Get(492997)],
                        dsBatch.Tables[1].Columns[Reports.StringTable.Get(132611)], true);
                    dsBatch.Relations.Add(relBranch);

                    // The member relation is tried only when the member slice has rows.
                    if (dsBatch.Tables[2] != null && dsBatch.Tables[2].Rows.Count > 0)
                    {
                        var relSegment = new DataRelation(Reports.StringTable.Get(490757),
                            dsBatch.Tables[0].Columns[Reports.StringTable.Get(492997)],
                            dsBatch.Tables[2].Columns[Reports.StringTable.Get(31232)], true);
                        dsBatch.Relations.Add(relSegment);
                    }
                }
                catch (Exception)
                {
                    // On failure the DataSet is dumped to XML. Then each distinct client code with
                    // no matching batch row is written to a file whose name ends with that code,
                    // showing which codes broke the relation.
                    XmlFileWriter.DataSetToXml(dsBatch, Reports.StringTable.Get(496422));
                    if (dsBatch.Tables[1] != null && dsBatch.Tables[1].Rows.Count > 0)
                    {
                        var dvCodes = new DataView(dsBatch.Tables[1]);
                        // ToTable with distinct set to true keeps one row per code, so each
                        // unmatched code is written once.
                        var tdtCodes = dvCodes.ToTable(true, new string[] { Reports.StringTable.Get(132611) });
                        var tenCodes = tdtCodes.AsEnumerable();
                        var tenParents = dsBatch.Tables[0].AsEnumerable();

                        foreach (DataRow rCode in tenCodes)
                        {
                            DataRow rParent = tenParents.Where(x => Convert.ToString(x[Reports.StringTable.Get(492997)]) == rCode.Field<string>(Reports.StringTable.Get(132611))).FirstOrDefault();
                            if (rParent == null)
                            {
                                XmlFileWriter.FileWrite(Reports.StringTable.Get(496443) + rCode.Field<string>(Reports.StringTable.Get(132611)), rCode.Field<string>(Reports.StringTable.Get(132611)));
                            }
                        }
                    }
                }

                // A table found under this name is given the same name set on the member table
                // above.
                if (dsBatch.Tables.Contains(Reports.StringTable.Get(65817))) dsBatch.Tables[Reports.StringTable.Get(65817)].TableName = Reports.StringTable.Get(490730);

                // If the member relation was not added in the try, for instance because the branch
                // relation threw first, it is added here without constraints. Unmatched member
                // rows then do not stop the page from being written.
                if (!dsBatch.Relations.Contains(Reports.StringTable.Get(490757)) && (dsBatch.Tables[2] != null && dsBatch.Tables[2].Rows.Count > 0))
                {
                    var relSegment = new DataRelation(Reports.StringTable.Get(490757),
                        dsBatch.Tables[0].Columns[Reports.StringTable.Get(492997)],
                        dsBatch.Tables[2].Columns[Reports.StringTable.Get(31232)], false);
                    dsBatch.Relations.Add(relSegment);
                }

                // The loop count is one of the format arguments, so pages of the same batch file
                // get distinct names. The stored path adds Batch.xml to this name under the
                // download path.
                string lcBatchFileName = string.Format(Reports.StringTable.Get(496470), tcBatchFile, nLoopCount, tcReleasePath);
                XmlFileWriter.DataSetToXml(dsBatch, lcBatchFileName);

                tdtListBatches[nLoopCount / tnRecordPerBatch] = bllBase.getDownloadPath("", false) + lcBatchFileName + "Batch.xml";
            }
            // Only the numbered client copy is disposed here. The member copy and the tables
            // passed in are left as they are.
            tdtBranchSegment.Dispose();
            tdtBranchSegment = null;

            return tdtListBatches;
        }

        /// <summary>
        /// Scans preference rows from tnLastRow back to tnFirstRow and returns the last serial of
        /// the first code, counting from the end, that has member rows. It returns 0 when none of
        /// them has any, and logs the result before returning.
        /// </summary>
        private int FindPreviousPageStart(int tnFirstRow,
            int tnLastRow,
            int tnRecordPerBatch,
            IEnumerable<DataRow> tenMembers,
            DataTable tdtClients,
            string tcValueColumn,
            string tcFieldName,
            string tcBatchFile)
        {
            int tnEndIndex = 0;

            for (int nLoopCountInside = tnLastRow; nLoopCountInside >= tnFirstRow; nLoopCountInside--)
            {
                tnEndIndex = tenMembers.Where(x => x[tcFieldName].ToString() == tdtClients.Rows[nLoopCountInside][tcValueColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).LastOrDefault();
                if (tnEndIndex != 0) break;
            }

            XmlFileWriter.FileWrite(Reports.StringTable.Get(496493) + tcBatchFile,
                string.Format(XMLFILE.xfBatchDetailsPrintingFilterExpressionBranchWiseNSDL, tdtClients.Rows[tnFirstRow][tcValueColumn],
                    tdtClients.Rows[tnFirstRow][tcValueColumn], tnEndIndex, tnLastRow, DateTime.Now, tnFirstRow));
            return tnEndIndex;
        }

        /// <summary>
        /// Scans preference rows forward from tnLoopCount through tnLoopCount + tnRecordPerBatch,
        /// clamped to the last row, and returns the first matching serial or 0. The caller passes
        /// its nFirstRow, so for the page at 50 with 50 per batch the scan covers rows 51 to 101,
        /// one past that page's last row of 100.
        /// </summary>
        private int FindNextPageStart(int tnLoopCount,
            int tnRecordPerBatch,
            IEnumerable<DataRow> tenMembers,
            DataTable tdtClients,
            string tcValueColumn,
            string tcFieldName,
            string tcBatchFile)
        {
            var tnStartIndex = 0;
            int nLastRow = tnLoopCount + tnRecordPerBatch;
            if (nLastRow > tdtClients.Rows.Count - 1) nLastRow = tdtClients.Rows.Count - 1;

            for (int nLoopCountInside = tnLoopCount; nLoopCountInside <= nLastRow; nLoopCountInside++)
            {
                tnStartIndex = tenMembers.Where(x => x[tcFieldName].ToString() == tdtClients.Rows[nLoopCountInside][tcValueColumn].ToString())
                    .Select(row => row.Field<int>(XMLTABLE.xtcSerialNoColMain)).FirstOrDefault();
                if (tnStartIndex != 0) break;
            }

            XmlFileWriter.FileWrite(Reports.StringTable.Get(496512) + tcBatchFile,
                string.Format(XMLFILE.xfBatchDetailsPrintingFilterExpressionBranchWiseNSDL, tdtClients.Rows[tnLoopCount][tcValueColumn],
                    tdtClients.Rows[tnLoopCount][tcValueColumn], tnStartIndex, tnStartIndex, DateTime.Now, tnLoopCount));
            return tnStartIndex;
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Fetches voucher rows and a separate error table from the data layer for the given
        /// filters. It writes the main rows to an XML file in the download folder and returns both
        /// lists compressed together.
        /// </summary>
        public Model.clsZipFile getNSDLVoucherDetails(string tcNSDL_CDSL,
            string tcFinYear,
            string tcVoucherNo,
            string tcClientCode,
            int tnFees,
            DateTime tdStartDt,
            DateTime tdEndDt)
        {
            DataTable dtFin = new DataTable();
            DataTable dtFinErr = new DataTable();
            List<ListContainer> dtExportInvoice = new List<ListContainer>();

            dtFin = new DAL.dalFinanceScreen(CurrUserObj).getNSDLVoucherDetails(tcNSDL_CDSL, tcFinYear, tcVoucherNo, tcClientCode, tnFees, tdStartDt, tdEndDt, out dtFinErr);
            // A voucher number shorter than two characters is kept whole.
            string lcForm = tcVoucherNo.Length >= 2 ? tcVoucherNo.Substring(0, 2) : tcVoucherNo;

            // A new Guid in the name keeps repeated exports for the same depository from
            // overwriting each other.
            string tcFileName = string.Format("invoicedata_{0}_{1}.xml", tcNSDL_CDSL, Guid.NewGuid());
            string exportArchive = $"{bllBase.getDownloadPath("", false)}" + tcFileName;

            dtFin.TableName = "invoicedata";
            // WriteSchema embeds the column definitions, so the file can be read back with the
            // same structure.
            dtFin.WriteXml(exportArchive, XmlWriteMode.WriteSchema);

            List<Model.NSDLVoucherDetails> NSDLVDSC = FillNSDLVoucherSC(dtFin);
            List<Model.NSDLVoucherDetails> NSDLVDSCErr = FillNSDLVoucherSC(dtFinErr);

            // The main list goes first and the error list second in the byte array collection.
            dtExportInvoice = Compressor.AddCollection(new byte[][] {
                                                                Compressor.ExeByte(NSDLVDSC, ""),
                                                                Compressor.ExeByte(NSDLVDSCErr,"")
                                                        });

            return Compressor.Execute(dtExportInvoice, true, false, "");
        }

        /// <summary>
        /// Each row yields only a client code and fees. Convert.ToString turns a DBNull code into
        /// an empty string, but Convert.ToInt32 throws on a DBNull fee, and a missing column also
        /// throws. The empty finally catches nothing, so these errors reach the caller.
        /// </summary>
        public static List<Model.NSDLVoucherDetails> FillNSDLVoucherSC(DataTable vDataTable)
        {
            List<Model.NSDLVoucherDetails> NSDLVouDetSC = null;
            try
            {
                NSDLVouDetSC = (from DataRow row in vDataTable.Rows
                                select new Model.NSDLVoucherDetails
                                {
                                    ClientCode = Convert.ToString(row["ClientCode"]),
                                    Fees = Convert.ToInt32(row["Fees"])
                                }).ToList();
            }
            finally
            {
            }
            return NSDLVouDetSC;
        }

        #endregion Public Methods
    }
}
