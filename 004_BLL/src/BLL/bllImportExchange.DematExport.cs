/*
 * Turns the settlements a user selected into demat export packages. getExpoDemattrans calls
 * ExportDematData for each selected settlement. ExportDematData loads a DataSet from the data
 * layer and fills the class's shared lists: fileNames, with certificateSubNames kept in step, plus
 * cdslDematRows and nsdlDematRows. getExpoDemattrans then passes each listed file to CreateP7S,
 * encrypts some files for one firm, zips the files, and appends serialized row collections to the
 * shared zipFiles list it returns. The other helpers reshape tables and map DataRows to model
 * lists. A failure in one settlement is recorded in its ErrorFlag and does not stop the run.
 */
using DAL;
using DevExpress.XtraRichEdit;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
	/// <summary>
	/// Reshapes the caller's table in place, because exportTable is the same object as dat, so
	/// every added, removed and moved column is visible to the caller too. It adds three string
	/// columns, removes a fixed set of columns, places ten columns at positions 0 to 9, and fills
	/// the first column with a running row number.
	/// </summary>
	private DataTable PrepareExportTable(DataTable dat)
        {
            DataTable exportTable = dat;
            DataColumn serialColumn = new DataColumn(Reports.StringTable.EXCHHEADER(806777), typeof(string));
            serialColumn.DefaultValue = "";
            exportTable.Columns.Add(serialColumn);
            DataColumn firstDefaultColumn = new DataColumn(Reports.StringTable.EXCHHEADER(806788), typeof(string));
            firstDefaultColumn.DefaultValue = Reports.StringTable.EXCHHEADER(109945);
            exportTable.Columns.Add(firstDefaultColumn);
            DataColumn secondDefaultColumn = new DataColumn(Reports.StringTable.EXCHHEADER(527478), typeof(string));
            secondDefaultColumn.DefaultValue = Reports.StringTable.EXCHHEADER(8730);
            exportTable.Columns.Add(secondDefaultColumn);
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(257101));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(149230));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806801));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(31232));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(31255));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(204161));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(317026));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(291583));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(291504));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(291475));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(804891));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(288856));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(256940));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806836));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806419));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806861));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806882));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(227842));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806909));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(414720));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806934));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806955));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(259526));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(259549));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(259576));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(806986));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807021));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807056));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807087));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807128));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(286250));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807155));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(290186));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(804951));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807168));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807193));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(290186));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(804951));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807168));
            RemoveColumn(exportTable, Reports.StringTable.EXCHHEADER(807193));
            // The ten listed columns are placed in this order, starting with the serial column
            // added above.
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(806777), 0);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(204532), 1);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(204140), 2);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(291556), 3);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(256925), 4);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(288881), 5);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(806788), 6);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(804709), 7);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(527478), 8);
            SetColumnOrdinal(exportTable, Reports.StringTable.EXCHHEADER(193189), 9);
            // Numbering starts at 1, so a table with three rows gets "1", "2" and "3" in the
            // serial column, stored as strings to match the column type.
            int i = 0;
            foreach (DataRow row in exportTable.Rows)
            {
                i++;
                row[Reports.StringTable.EXCHHEADER(806777)] = Convert.ToString(i);
            }
            // AcceptChanges commits the serial values, so the rows come back in the Unchanged
            // state rather than Modified.
            exportTable.AcceptChanges();
            return exportTable;
        }

		/// <summary>
		/// Handler for the rich edit document variable event. pendingCount is a class field that
		/// grows on every call, so once it has reached 2 every later call returns at once, and only
		/// earlier calls look at the first argument.
		/// </summary>
		private void OnCalculateDocumentVariable(object sender, DevExpress.XtraRichEdit.CalculateDocumentVariableEventArgs e)
		{
			this.pendingCount++;
			if (this.pendingCount >= 2)
			{
				return;
			}
			if (e.Arguments.Count > 0)
			{
				if (e.Arguments[0].Value.Contains(Reports.StringTable.EXCHHEADER(562226)))
				{
				}
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when the table has no rows, so callers must check for
		/// null. Otherwise each row is mapped by BuildPledgeRequest, in table order.
		/// </summary>
		private List<PoaMarginPledgeRequestSC> ConvertToPledgeRequests(DataTable dtData)
        {
            List<PoaMarginPledgeRequestSC> lstresult = null;
            if (dtData.Rows.Count == 0)
            {
                return null;
            }
            lstresult = dtData.Rows.Cast<DataRow>().Select(row => BuildPledgeRequest(row)).ToList();
            return lstresult;
        }

        /// <summary>
        /// Same shape as ConvertToPledgeRequests, including null on zero rows, but each row goes
        /// through BuildPledgeRequestFromRow.
        /// </summary>
        private List<PoaMarginPledgeRequestSC> ConvertToPledgeRequestsAlt(DataTable dtData)
        {
            List<PoaMarginPledgeRequestSC> lstresult = null;
            if (dtData.Rows.Count == 0)
            {
                return null;
            }
            lstresult = dtData.Rows.Cast<DataRow>().Select(row => BuildPledgeRequestFromRow(row)).ToList();
            return lstresult;
        }

        /// <summary>
        /// Builds export packages for the settlements with Nselect set and returns the shared
        /// zipFiles list with the new entries appended. A failed settlement does not stop the loop
        /// and shows up in that item's ErrorFlag. WarningMsg ends up holding the text from the last
        /// CreateP7S call, or empty if none ran.
        /// </summary>
        public List<Model.clsZipFile> getExpoDemattrans(List<Model.ExchSpanMarginSC> _listExpDem, out string WarningMsg)
        {
            WarningMsg = string.Empty;
            DataSet data = new DataSet();
            List<ModCusaCDSL> _listBenfCDSL = new List<ModCusaCDSL>();
            List<ModCusaCDSL> _listAllbFlatCDSL = new List<ModCusaCDSL>();
            (new DAL.dalLDClassLibrary(CurrUserObj)).OptionHistory(Reports.StringTable.EXCHHEADER(368521), Reports.StringTable.EXCHHEADER(807222), 2346, Reports.StringTable.EXCHHEADER(11423), "", "", 0, true, 1);
            // Besides returning a DataSet, ExportDematData appends to fileNames,
            // certificateSubNames, cdslDematRows and nsdlDematRows, and the steps after this loop
            // read those lists.
            foreach (Model.ExchSpanMarginSC objexppay in _listExpDem)
            {
                if (objexppay.Nselect)
                {
                    DataSet exportData = ExportDematData(objexppay);
                    // ExportDematData returns null when the data layer gave nothing, so this check
                    // must come before reading tables. The DataSet indexer by name returns null
                    // for a missing table, which the inner checks guard against.
                    if (exportData != null && exportData.Tables.Count > 0)
                    {
                        // Each selected settlement with rows adds them to these lists, so every
                        // settlement that has rows is kept in the final container.
                        if ((exportData.Tables[Reports.StringTable.EXCHHEADER(807382)] != null) && (exportData.Tables[Reports.StringTable.EXCHHEADER(807382)].Rows.Count > 0))
                        {
                            _listBenfCDSL.AddRange(ConvertCusaRows(exportData.Tables[Reports.StringTable.EXCHHEADER(807382)]));
                        }
                        if ((exportData.Tables[Reports.StringTable.EXCHHEADER(807415)] != null) && (exportData.Tables[Reports.StringTable.EXCHHEADER(807415)].Rows.Count > 0))
                        {
                            _listAllbFlatCDSL.AddRange(ConvertCusaRows(exportData.Tables[Reports.StringTable.EXCHHEADER(807415)]));
                        }
                    }
                }
            }
            // fileNames holds every file path gathered across the selected settlements. With none,
            // an empty zip is still added in the else branch.
            if ((fileNames != null) && (fileNames.Count > 0))
            {
                var listResultFiles = new List<string>();
                int i = 0;
                // i indexes certificateSubNames in step with fileNames, since ExportDematData adds
                // one certificate entry for each file path it adds.
                foreach (var sourcefile in fileNames)
                {
                    string destinationfile = string.Empty;
                    // The target path swaps the file's extension for the fixed suffix, or appends
                    // the suffix when the name has no extension.
                    if (!string.IsNullOrWhiteSpace(Path.GetExtension(sourcefile)))
                        destinationfile = sourcefile.Replace(Path.GetExtension(sourcefile), Reports.StringTable.EXCHHEADER(258051));
                    else
                        destinationfile = sourcefile + Reports.StringTable.EXCHHEADER(258051);
                    // Only files for which CreateP7S reports success are collected. A failure
                    // leaves its text in WarningMsg and the loop goes on to the next file.
                    if (new DAL.dalLDClassLibrary(CurrUserObj).CreateP7S(sourcefile, destinationfile, out WarningMsg, certificateSubNames[i]))
                    {
                        listResultFiles.Add(destinationfile);
                    }
                    ++i;
                }

                // The new paths are added after the loop because changing fileNames while
                // enumerating it would throw InvalidOperationException.
                fileNames.AddRange(listResultFiles);

                // Encryption runs only for one firm number, and only on paths whose upper-cased
                // text contains the marker. It is skipped for every file when the configured key
                // is blank.
                if (CurrUserObj.FirmNumber == Reports.StringTable.EXCHHEADER(414027))
                {
                    string encKey = bllBase.WebConfigVal(CurrUserObj, Reports.StringTable.EXCHHEADER(807460));
                    foreach (string srcfile in fileNames)
                    {
                        if (srcfile.ToUpper().Contains(Reports.StringTable.EXCHHEADER(807479)) &&
                            !string.IsNullOrWhiteSpace(encKey))
                        {
                            // The copy goes in the same folder with a prefix on the file name, and
                            // File.Copy overwrites any earlier copy. Both paths and the key are
                            // then passed to EncryptFile.
                            string destinationfile = srcfile.Replace(Path.GetFileName(srcfile), Reports.StringTable.EXCHHEADER(807488) + Path.GetFileName(srcfile));
                            File.Copy(srcfile, destinationfile, true);
                            bllBase.EncryptFile(destinationfile, srcfile, encKey);
                        }
                    }
                }

                // The zip holds the source files and the files collected from CreateP7S, since
                // those were appended to fileNames above.
                zipFiles.Add(Compressor.createZip(bllBase.getFileName(), fileNames.ToArray()));
            }
            else
            {
                zipFiles.Add(Compressor.createZip(Reports.StringTable.EXCHHEADER(10623), new string[] { }));
            }
            var _emptyRstZipFile = new clsZipFile();
            if (data != null && data.Tables.Count > 0)
            {
                var xmlName = bllBase.getFileName();
                XmlFileWriter.DataSetToXml(data, xmlName);
                _emptyRstZipFile = Compressor.createZip(xmlName, new string[] { bllBase.getDownloadPath(Reports.StringTable.EXCHHEADER(14842), false) + xmlName + Reports.StringTable.EXCHHEADER(14615) });
            }
            // Packs three byte blocks: the settlement list as passed in, and the CDSL and NSDL
            // rows gathered by ExportDematData. The next line packs the two CUSA lists the same
            // way, so each call adds three entries to zipFiles.
            containers = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(_listExpDem, Reports.StringTable.EXCHHEADER(14842)), Compressor.ExeByte(cdslDematRows, string.Empty), Compressor.ExeByte(nsdlDematRows, string.Empty) });
            zipFiles.Add(Compressor.Execute(containers, true, false, string.Empty));
            zipFiles.Add(Compressor.Execute(Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(_listBenfCDSL, Reports.StringTable.EXCHHEADER(14842)), Compressor.ExeByte(_listAllbFlatCDSL, Reports.StringTable.EXCHHEADER(14842)) }), true, false, string.Empty));
            // Only the local DataSet and lists are released. Shared fields such as fileNames,
            // cdslDematRows and zipFiles are not cleared here.
            data.Dispose();
            data = null;
            _listBenfCDSL.Clear();
            _listBenfCDSL = null;
            _listAllbFlatCDSL.Clear();
            _listAllbFlatCDSL = null;
            return zipFiles;
        }

        /// <summary>
        /// Gives one flag per table, in table order, set to true when the table has rows. For
        /// tables with 3, 0 and 5 rows the result is true, false, true, and a DataSet with no
        /// tables gives an empty list.
        /// </summary>
        private List<bool> GetNonEmptyTableFlags(DataSet data)
        {
            List<bool> bolFlagList = new List<bool>();
            foreach (DataTable setData in data.Tables)
            {
                if (setData.Rows.Count > 0)
                    bolFlagList.Add(true);
                else
                    bolFlagList.Add(false);
            }
            return bolFlagList;
        }

        /// <summary>
        /// Loads one settlement's export data and spreads it over the shared lists. Returns null if
        /// the data layer returned null. After any other error it still returns the DataSet it
        /// received.
        /// </summary>
        private DataSet ExportDematData(Model.ExchSpanMarginSC objexppay)
        {
            DataSet data = null;
            try
            {
                string WarningMsg = string.Empty;
                importExchangeDal = new DAL.dalImportExchange(CurrUserObj);
                data = importExchangeDal.ExportDemat(objexppay, System.Convert.ToString(bllBase.getDownloadPath(Reports.StringTable.EXCHHEADER(14842), false)), out WarningMsg);
                // Data access is released right after the call, before any table is processed, so
                // the loop below works only on the returned DataSet.
                ReleaseDataAccess();
                if (data == null)
                {
                    throw new Exception(Reports.StringTable.EXCHHEADER(804261));
                }
                if (data != null && data.Tables.Count > 0)
                {
                    // i is the 1-based table position and is passed to BuildDematCdslRows, so the
                    // same table in another position is mapped with a different number.
                    int i = 0;
                    foreach (DataTable dt in data.Tables)
                    {
                        i++;
                        // Tables with this column list generated files rather than demat rows.
                        // Their paths go to fileNames, and the settlement's certificate name is
                        // added once per path so both lists keep the same length.
                        if (dt.Columns.Contains(Reports.StringTable.EXCHHEADER(65798)))
                        {
                            var _listFilestmp = data.Tables[dt.TableName].AsEnumerable().Select(row => Convert.ToString(row[Reports.StringTable.EXCHHEADER(804021)])).ToList();
                            fileNames.AddRange(_listFilestmp);
                            foreach (var item in _listFilestmp)
                            {
                                certificateSubNames.Add(objexppay.CCERTIFICATESUB);
                            }
                        }
                        else
                        {
                            cdslDematRows.AddRange(BuildDematCdslRows(data.Tables[dt.TableName], objexppay.EXCHCODE, objexppay.GROUPCODE, System.Convert.ToDouble(objexppay.VALLAN), i));
                        }
                    }
                    // NSDL rows are added only when the settlement's depository matches this
                    // value, and always with the fixed section number 6.
                    if (objexppay.CDEPOSITORY.Equals(Reports.StringTable.EXCHHEADER(14142)))
                    {
                        if (data.Tables[Reports.StringTable.EXCHHEADER(807499)] != null && data.Tables[Reports.StringTable.EXCHHEADER(807499)].Rows.Count > 0)
                            nsdlDematRows.AddRange(ConvertNsdlDematRows(data.Tables[Reports.StringTable.EXCHHEADER(807499)], objexppay.EXCHCODE, objexppay.GROUPCODE, System.Convert.ToDouble(objexppay.VALLAN), 6));
                    }
                }
                else
                {
                    throw new Exception(Reports.StringTable.EXCHHEADER(807512));
                }
                // This line is reached only when nothing above threw, so this value marks a
                // settlement that exported fully.
                objexppay.ErrorFlag = Reports.StringTable.EXCHHEADER(802892);
            }
            catch (Exception ex)
            {
                // The exception message is stored as the error text; a failed settlement is
                // reported through ErrorFlag and the method returns whatever data it holds instead
                // of rethrowing.
                objexppay.ErrorFlag = ex.Message;
            }
            // If an exception came partway through the table loop, the file names and rows already
            // added to the shared lists stay there.
            return data;
        }

        /// <summary>
        /// One mapper is set up with the settlement's exchange, group, allotment and section
        /// number, then reused for every row. ToList runs the mapping inside the try, so a failing
        /// row surfaces here and reaches ExportDematData's catch.
        /// </summary>
        private List<ModDematNSDLTab1> ConvertNsdlDematRows(DataTable dtData, string ExchCode, string GroupCode, double VALLAN, int SecNum)
        {
            NsdlDematRowMapper mapper = new NsdlDematRowMapper();
            mapper.Flag = SecNum;
            mapper.ExchangeCode = ExchCode;
            mapper.GroupCode = GroupCode;
            mapper.Allotment = VALLAN;
            List<ModDematNSDLTab1> _list = null;
            try
            {
                _list = dtData.Rows.Cast<DataRow>().Select(row => mapper.MapRow(row)).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _list;
        }
        /// <summary>
        /// Each row becomes one ModCusaCDSL with six trimmed text fields. Convert.ToString turns
        /// DBNull into an empty string, so null cells give "". A missing column throws from the row
        /// indexer and propagates out of getExpoDemattrans.
        /// </summary>
        private List<ModCusaCDSL> ConvertCusaRows(DataTable dtData)
        {
            List<Model.ModCusaCDSL> _list = null;
            try
            {
                _list = dtData.Rows.Cast<DataRow>().Select(row=>new Model.ModCusaCDSL
                {
                    BENEFICIARYACCNTID=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(804791)])).Trim(),
                    ISIN=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(527478)])).Trim(),
                    HOLDINGBALANCE=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(415649)])).Trim(),
                    FREEHOLDING=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(807555)])).Trim(),
                    LOCKIN=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(807577)])).Trim(),
                    PLEDGEE=(Convert.ToString(row[Reports.StringTable.EXCHHEADER(290637)])).Trim(),
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _list;
        }
    }
}
