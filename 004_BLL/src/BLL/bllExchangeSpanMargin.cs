/*
 * Runs three data-access workflows and returns their results as compressed, serialized containers:
 * a settlement listing that feeds a span-margin import, an odd-lot conversion with its save, and a
 * haircut list built from a scrip-master file and two CSV files, with its save. Each public entry
 * point logs an option-history row, resolves every caller-supplied file name through
 * DownloadFilePath, calls a DAL method, maps the returned DataTable rows into model lists and
 * serializes them with Compressor. A failure in one settlement or exchange is caught and becomes a
 * one-element list carrying an ErrorFlag, so the remaining items still run. The container lists
 * are instance fields that are only appended to and never cleared, so an instance reused for a
 * second run would also return the first run's entries.
 */
#region
using Model;
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Globalization;

#endregion


namespace BLL
{
    public class bllExchangeSpanMargin:BllDisposable
    {
        #region Private Variables

        #region Private Variables

        /// <summary>
        /// Current user handed to every DAL object created here; set once by the constructor.
        /// </summary>
        private modUser currUserObj;

        #endregion

        /// <summary>
        /// This list is replaced for each settlement, whether the row succeeds or fails, so an
        /// error entry starts a fresh list of its own.
        /// </summary>
        private List<ModODDLotConv>  oddLotList = new List<ModODDLotConv>();
        /// <summary>
        /// One text line per failed settlement from SaveOddlotROW; serialized as the first
        /// container of the last zip returned by SaveOddlotconversion.
        /// </summary>
        private List<string> saveErrorList = new List<string>();

        /// <summary>
        /// Return value of SaveOddlotconversion: the redemption-file zip goes in first, then the
        /// compressed error and settlement containers.
        /// </summary>
        private List<clsZipFile> zipFileList = new List<clsZipFile>();
        /// <summary>
        /// Paths the DAL save returned for settlements that produced a file; zipped together when
        /// there is at least one.
        /// </summary>
        private List<string> redmFileList = new List<string>();
        /// <summary>
        /// Outer containers passed to Compressor.Execute. OddLotconversion adds one entry wrapping
        /// mainContainerList; Importspanexchangemargin adds three in the fixed order main, margin,
        /// extra, which whoever reads the result must follow.
        /// </summary>
        private List<ListContainer> resultContainerList = new List<ListContainer>();
        /// <summary>
        /// collateralList and extraCollateralList are reassigned for each item in
        /// SpanexchangemarginFunctio, and only the serialized copies survive in the container
        /// lists.
        /// </summary>
        private List<tblCollateralSC> collateralList = new List<tblCollateralSC>();
        private List<tblCollateralSC> extraCollateralList = new List<tblCollateralSC>();
        private List<tblExspanmarginSC> exspanMarginList = new List<tblExspanmarginSC>();

        /// <summary>
        /// Holds odd-lot lists in the odd-lot flow and collateral lists in the margin import. In
        /// the import only SpanexchangemarginFunctio adds to it, so items on the MG17 path leave no
        /// entry here.
        /// </summary>
        private List<ListContainer> mainContainerList = new List<ListContainer>();
        /// <summary>
        /// Receives one entry per item on both import paths, on success or failure, so its
        /// positions follow the order of lstExchSpn.
        /// </summary>
        private List<ListContainer> marginContainerList = new List<ListContainer>();
        /// <summary>
        /// Filled only by SpanexchangemarginFunctio, in step with mainContainerList.
        /// </summary>
        private List<ListContainer> extraContainerList = new List<ListContainer>();

        #endregion
        #region Constructor
        /// <summary>
        /// Only stores the user; no DAL work happens until a method is called.
        /// </summary>
        public bllExchangeSpanMargin ( modUser vCurrUserObj )
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion

        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Returns downloadPath + fileName unchanged, but first checks that the resolved full path
        /// lies under the base folder and throws ArgumentException if it does not. Example: with a
        /// download folder dl/, the name ../x resolves to the parent of dl and is rejected, while
        /// sub/x passes.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            string downloadPath = bllBase.getDownloadPath("", false);
            // When the configured path is empty, the current directory with a trailing separator
            // becomes the base, and the bare fileName is then resolved against that directory. The
            // separator keeps the prefix test from accepting a sibling folder whose name only
            // begins the same way.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(downloadPath) ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar : downloadPath);
            string filePath = downloadPath + fileName;
            // The comparison ignores case, so a path that differs from the base only in letter
            // case still passes.
            if (!Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name: " + fileName);
            return filePath;
        }




        /// <summary>
        /// Wraps the list from getTransactiondateDetailsList as a single serialized container and
        /// compresses it with Compressor.Execute.
        /// </summary>
        public clsZipFile getTransactiondateDetails(DateTime tdTransactiondate, string Option)
        {
            List<ListContainer> containers = new List<ListContainer>();
            containers = Compressor.AddCollection(Compressor.ExeByte(getTransactiondateDetailsList(tdTransactiondate, Option), ""));

            return Compressor.Execute(containers, true,false);
        }

        /// <summary>
        /// Loads the settlements for the date from the DAL, narrows them by Option and, for two
        /// options, attaches the exchange file names recorded for that date. An option that matches
        /// no branch gets the full mapped list without filtering.
        /// </summary>
        public List<ExchSpanMarginSC> getTransactiondateDetailsList(DateTime tdTransactiondate, string Option)
        {        
        DataTable settlementTable = null;
        int settlementNo = 0;
        int settlementType = 9;
        string exchCode = string.Empty;
        string groupCode = string.Empty;
        int vallan = 0;
        List<ExchSpanMarginSC> sc = new List<ExchSpanMarginSC>();
        
        // The DAL result is used as returned; FillSpanExch needs it to be non-null.
        settlementTable = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(settlementNo, settlementType, exchCode, groupCode, vallan, tdTransactiondate,true);

        // Options 797472 and 797505 keep rows whose CSEGMENTPERMITTED equals one string-table
        // value. Option 505118 keeps rows matching an operation or a group code, and 797538 keeps
        // three group codes. Each branch maps the table once through FillSpanExch and then
        // filters, so the comparisons see values as bllBase.String returned them.
        if (Option.Equals(Reports.StringTable.Get(797472)) || Option.Equals(Reports.StringTable.Get(797505)))
            sc = FillSpanExch(settlementTable, Option).Where(margin => margin.CSEGMENTPERMITTED == Reports.StringTable.Get(30429)).ToList();
        else if (Option.Equals(Reports.StringTable.Get(505118)))
            sc = FillSpanExch(settlementTable, Option).Where(margin => margin.OPERATION == Reports.StringTable.Get(207291) || margin.GROUPCODE == Reports.StringTable.Get(109945)).ToList();
        else if (Option.Equals(Reports.StringTable.Get(797538)))
            sc = FillSpanExch(settlementTable, Option).Where(margin => margin.GROUPCODE == Reports.StringTable.Get(221797) || margin.GROUPCODE == Reports.StringTable.Get(774580) || margin.GROUPCODE == Reports.StringTable.Get(1424497)).ToList();
        else
            sc = FillSpanExch(settlementTable, Option);

        // For option 797472 the four file-name tables are fetched once, before the loop. Each item
        // takes, from each table, the first row whose exchange-code column equals its EXCHCODE
        // with both sides trimmed. A null or empty table, or a table with no matching row, leaves
        // that field as FillSpanExch set it.
        if (Option.Equals(Reports.StringTable.Get(797472)))
        {
            var exchFileTable = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, Reports.StringTable.Get(797571), "", "", "", 0);
            var exchFileTable2 = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, Reports.StringTable.Get(797602), "", "", "", 0);
            var specialFileTable = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, Reports.StringTable.Get(797633), "", "", "", 0);
            var mg17FileTable = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, Reports.StringTable.Get(797664), "", "", "", 0);

            foreach (var currentItem in sc)
            {
                if (exchFileTable != null && exchFileTable.Rows.Count > 0)
                {
                    // EXCHCODE was read with StringWithoutTrim, so the explicit Trim on both sides
                    // is what lets padded codes match.
                    var exchFileRow = exchFileTable.AsEnumerable().Where(fileRow => fileRow.Field<string>(Reports.StringTable.Get(204031)).Trim() == currentItem.EXCHCODE.Trim()).FirstOrDefault();
                    if (exchFileRow != null)
                        currentItem.TCEXCHMARGINFILE = exchFileRow.Field<string>(Reports.StringTable.Get(797683));
                }

                if (exchFileTable2 != null && exchFileTable2.Rows.Count > 0)
                {
                    var exchFileRow2 = exchFileTable2.AsEnumerable().Where(fileRow => fileRow.Field<string>(Reports.StringTable.Get(204031)).Trim() == currentItem.EXCHCODE.Trim()).FirstOrDefault();
                    if (exchFileRow2 != null)
                        currentItem.tcExchmarginfile2 = exchFileRow2.Field<string>(Reports.StringTable.Get(797683));
                }

                if (specialFileTable != null && specialFileTable.Rows.Count > 0)
                {
                    var specialFileRow = specialFileTable.AsEnumerable().Where(fileRow => fileRow.Field<string>(Reports.StringTable.Get(204031)).Trim() == currentItem.EXCHCODE.Trim()).FirstOrDefault();
                    if (specialFileRow != null)
                        currentItem.tcSpecialfile = specialFileRow.Field<string>(Reports.StringTable.Get(797683));
                }

                if (mg17FileTable != null && mg17FileTable.Rows.Count > 0)
                {
                    var mg17FileRow = mg17FileTable.AsEnumerable().Where(fileRow => fileRow.Field<string>(Reports.StringTable.Get(204031)).Trim() == currentItem.EXCHCODE.Trim()).FirstOrDefault();
                    if (mg17FileRow != null)
                        currentItem.tcMg17File = mg17FileRow.Field<string>(Reports.StringTable.Get(797683));
                }

            }
        }

        // Option 797505 does one lookup, with the same key as the fourth table above, and stores
        // the match in TCEXCHMARGINFILE, overwriting the value FillSpanExch read from the
        // settlement table.
        if (Option.Equals(Reports.StringTable.Get(797505)))
        {
            var exposureFileTable = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, Reports.StringTable.Get(797664), "", "", "", 0);
            foreach (var currentItem in sc)
            {
                if (exposureFileTable != null && exposureFileTable.Rows.Count > 0)
                {
                    var exposureFileRow = exposureFileTable.AsEnumerable().Where(fileRow => fileRow.Field<string>(Reports.StringTable.Get(204031)).Trim() == currentItem.EXCHCODE.Trim()).FirstOrDefault();
                    if (exposureFileRow != null)
                        currentItem.TCEXCHMARGINFILE = exposureFileRow.Field<string>(Reports.StringTable.Get(797683));
                }
            }
        }
        return sc;
        }




        /// <summary>
        /// Maps each settlement row to an ExchSpanMarginSC tagged with Option. Six columns are read
        /// unconditionally, so a table without any one of them throws. The remaining columns are
        /// read only when the table has them and otherwise default to empty or 0.
        /// tnIgnoreSebimtfstock is set to 1 on every row whatever the data holds.
        /// </summary>
        public List<ExchSpanMarginSC> FillSpanExch(DataTable vDataTable, string Option)
        {
            List<ExchSpanMarginSC> list = null;
          
                list = (from DataRow row in vDataTable.Rows
                        select new ExchSpanMarginSC
                        {
                            tcOption = Option,
                            EXCHCODE = bllBase.StringWithoutTrim(row[Reports.StringTable.Get(477256)], true),
                            GROUPCODE = bllBase.String(row[Reports.StringTable.Get(477273)], true),
                            VALLAN = bllBase.Int32(row[Reports.StringTable.Get(477292)]),
                            OPERATION = bllBase.String(row[Reports.StringTable.Get(132565)], true),
                            GROUPNAME = bllBase.String(row[Reports.StringTable.Get(942340)], true),
                            CSEGMENTPERMITTED = bllBase.String(row[Reports.StringTable.Get(193076)], true),
                            TCEXCHMARGINFILE = vDataTable.Columns.Contains(Reports.StringTable.Get(1424782)) ? bllBase.String(row[Reports.StringTable.Get(1424782)], true) : string.Empty,
                            TNAPPLYREVERSEMARGIN = vDataTable.Columns.Contains(Reports.StringTable.Get(1424815)) ? bllBase.Int32(row[Reports.StringTable.Get(1424815)]) : 0,
                            TNBENMARGINCREDIT = vDataTable.Columns.Contains(Reports.StringTable.Get(1424856)) ? bllBase.Int32(row[Reports.StringTable.Get(1424856)]) : 0,
                            TNMCXCURPREMIUM = vDataTable.Columns.Contains(Reports.StringTable.Get(1424891)) ? bllBase.Int32(row[Reports.StringTable.Get(1424891)]) : 0,
                            TNSCRIPVARMARGIN = vDataTable.Columns.Contains(Reports.StringTable.Get(1424922)) ? bllBase.Int32(row[Reports.StringTable.Get(1424922)]) : 0,
                            TNINCLUDEMTMMARGIN = vDataTable.Columns.Contains(Reports.StringTable.Get(1424955)) ? bllBase.Int32(row[Reports.StringTable.Get(1424955)]) : 0,
                            TNEXTRAMARGIN = vDataTable.Columns.Contains(Reports.StringTable.Get(1424992)) ? bllBase.Double(row[Reports.StringTable.Get(1424992)]) : 0,
                            tnIgnoreSebimtfstock = 1
                        }).ToList();
                       
            return list;
        }




        //Odd Lot conversion
        public clsZipFile OddLotconversion(List<getSettlementMaster> ListParam)
        {
           
            // Logs one option-history entry for the whole batch before any settlement is
            // processed.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(797714), Reports.StringTable.Get(797745), 1141, Reports.StringTable.Get(11423), "", "", 0, true, 1);
            // Each call appends exactly one entry to mainContainerList, so entries follow
            // ListParam order. Each call also sets the settlement's ErrorFlag, which leaves
            // per-row status in the caller's own objects.
            foreach (getSettlementMaster Settle in ListParam)
            {
                ImpODDLotConv(Settle);
            }
            // mainContainerList is serialized as a whole into a single outer container.
            resultContainerList.Add(new ListContainer
            {
                ListItem = Compressor.ExeByte(mainContainerList, "")
            });

            return Compressor.Execute(resultContainerList, true,false);
        }

        /// <summary>
        /// Converts one settlement through the DAL and appends its rows, or a one-element error
        /// list, to mainContainerList. MUTFILE goes through DownloadFilePath, so a rejected name
        /// lands in the catch like any DAL failure.
        /// </summary>
        public void ImpODDLotConv(getSettlementMaster Settle)
        {
            DataTable vDataTableOut = new DataTable();
            try
            {
                vDataTableOut = new dalExchangeSpanMargin(CurrUserObj).OddLotconversion(Settle.EXCHCODE, Settle.GROUPCODE, bllBase.Int32(Settle.VALLAN), DownloadFilePath(Settle.MUTFILE), bllBase.DateTime(Settle.OP_DATE), bllBase.DateTime(Settle.CL_DATE), bllBase.getDownloadPath("", false), Settle.GROUPNAME, string.Empty, Settle.OPERATION);

                // A null or empty result is thrown as an exception, so it produces the same error
                // entry as a DAL exception.
                if (vDataTableOut != null && vDataTableOut.Rows.Count > 0)
                    oddLotList = FillRecord(vDataTableOut);
                else
                    throw new Exception(Reports.StringTable.Get(41868));
                mainContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oddLotList, "")
                });
                // Cleared on success as well, so ErrorFlag always reflects this call.
                Settle.ErrorFlag = string.Empty;
            }
            catch (Exception Ex)
            {
                // The settlement keeps the bare exception message. The list entry prefixes it with
                // exchange code, group code and vallan, joined by string-table separators.
                Settle.ErrorFlag = Ex.Message;
                oddLotList = new List<ModODDLotConv>();
                oddLotList.Add(new ModODDLotConv
                {
                    ErrorFlag = Settle.EXCHCODE  + Reports.StringTable.Get(12527) + Settle.GROUPCODE + Reports.StringTable.Get(12527) + Settle.VALLAN.ToString() + Reports.StringTable.Get(8730) + Ex.Message
                });

                mainContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oddLotList, "")
                });
            }

        }

        /// <summary>
        /// Maps odd-lot rows. CDATE is parsed with an exact format and culture taken from the
        /// string table, so one row whose date text does not fit throws FormatException. That
        /// exception is rethrown, and ImpODDLotConv then marks the whole settlement failed instead
        /// of skipping the row.
        /// </summary>
        private List<ModODDLotConv> FillRecord(DataTable table)
        {
            List<ModODDLotConv> list = null;
            try
            {
                list = (from DataRow row in table.Rows
                        select new ModODDLotConv
                        {
                            CDATE = DateTime.ParseExact(row[Reports.StringTable.Get(468051)].ToString(), Reports.StringTable.Get(169920), new CultureInfo(Reports.StringTable.Get(13389))),
                            CBUYSELL = bllBase.String(row[Reports.StringTable.Get(205829)], true),
                            CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                            CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                            CSHORTNAME = bllBase.String(row[Reports.StringTable.Get(914191)], true),
                            NQUANTITY = bllBase.Double(row[Reports.StringTable.Get(10432)]),
                            NRATE = bllBase.Double(row[Reports.StringTable.Get(1137946)])
                        }).ToList();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return list;
        }


        /// <summary>
        /// Reads the uploaded compressed file, decompresses it, deserializes it as a list of
        /// ModODDLotConv and writes that list out as XML under FileName, then saves each
        /// settlement. Returns two zips: first the redemption files, or a zip built from one
        /// string-table name when there are none; then a package of the error lines and the
        /// settlement list.
        /// </summary>
        public List<clsZipFile> SaveOddlotconversion(List<getSettlementMaster> SaveParam, string FileName)
        {
            byte[] buffer = Compressor.ConvertFileToByteArr(DownloadFilePath(FileName));
            byte[] bufferOut = Compressor.getUncompressByteArray(buffer, "");
            List<ModODDLotConv> ListError = Serialization.Server.Deserialize(bufferOut) as List<ModODDLotConv>;
            XmlFileWriter.ListToXml(ListError, FileName);

            foreach (getSettlementMaster Settle in SaveParam)
            {
                // Each row is given FileName plus a string-table suffix, not FileName itself, and
                // the DAL receives that name after DownloadFilePath checks it.
                SaveOddlotROW(Settle, FileName + Reports.StringTable.Get(14615));
            }
            if (redmFileList.Count > 0)
                zipFileList.Add(Compressor.createZip(bllBase.getFileName(), redmFileList.ToArray()));
            else
                zipFileList.Add(Compressor.createZip(Reports.StringTable.Get(10623)));

            List<ListContainer> containers = new List<ListContainer>();
            // Error lines come first, then SaveParam. Because SaveOddlotROW sets REDMFILE on these
            // same objects, the serialized settlements carry their file names.
            containers = Compressor.AddCollection(Compressor.ExeByte(saveErrorList, ""), Compressor.ExeByte(SaveParam, ""));
            zipFileList.Add(Compressor.Execute(containers, true,false));

            return zipFileList;
        }

        /// <summary>
        /// Saves one settlement. A failure is recorded in saveErrorList and not rethrown, so later
        /// settlements still run. The history entry is written before the save, so it is logged
        /// even when the save fails.
        /// </summary>
        private void SaveOddlotROW(getSettlementMaster settle, string fileName)
        {
            string result = string.Empty;
            string errorMessage = string.Empty;
            string redmFile = string.Empty;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(797714), Reports.StringTable.Get(797856), 1141, Reports.StringTable.Get(368550), settle.EXCHCODE, settle.GROUPCODE, bllBase.Double(settle.VALLAN), true, 1);

                result = new dalExchangeSpanMargin(CurrUserObj).SaveOddlotconversion(DownloadFilePath(fileName), settle.EXCHCODE, settle.GROUPCODE, bllBase.Int32(settle.VALLAN), bllBase.getDownloadPath("", false), settle.SELECTOPDATE, out redmFile);
                // The DAL reports errors through the returned string. HasError extracts the
                // message, and throwing it sends it to the same catch as a real exception.
                if (DAL.ErrorHelper.HasError(result, out errorMessage))
                    throw new Exception(errorMessage);
                // Only non-empty names are collected, so a settlement with no output adds nothing
                // to the zip and keeps its REDMFILE.
                if (!string.IsNullOrEmpty(redmFile))
                {
                    redmFileList.Add(redmFile);
                    settle.REDMFILE = redmFile;
                }

            }
            catch (Exception Ex)
            {
                // The error line joins exchange code, group code, vallan and the message with
                // string-table separators.
                saveErrorList.Add(settle.EXCHCODE + Reports.StringTable.Get(12217) + settle.GROUPCODE + Reports.StringTable.Get(12217) + settle.VALLAN.ToString() + Reports.StringTable.Get(105637) + Ex.Message);
            }
        }




        /// <summary>
        /// Imports margin data for each item and picks the path by tcOption: options 797472, 797538
        /// and 797949 use SpanexchangemarginFunctio, and every other option uses the MG17 path.
        /// lcErrorMeassge ends up holding the last non-blank ErrorFlag, so when several items fail
        /// only the last message comes back.
        /// </summary>
        public clsZipFile Importspanexchangemargin(List<ExchSpanMarginSC> lstExchSpn, DateTime tdTransactiondate, out string lcErrorMeassge)
        {
            lcErrorMeassge = string.Empty;
            foreach (ExchSpanMarginSC item in lstExchSpn)
            {
                if (item.tcOption.Equals(Reports.StringTable.Get(797472)) || item.tcOption.Equals(Reports.StringTable.Get(797538)) || item.tcOption.Equals(Reports.StringTable.Get(797949)))
                    SpanexchangemarginFunctio(item, tdTransactiondate);
                else
                {
                    ImportMg17spanexchangemargin(item, tdTransactiondate);
                }

                if (!string.IsNullOrWhiteSpace(item.ErrorFlag))
                    lcErrorMeassge = item.ErrorFlag;
            }
            // The MG17 path adds only to marginContainerList. When options are mixed, the main and
            // extra containers therefore hold fewer entries than margin and cannot be paired with
            // it by index.
            resultContainerList.Add(new ListContainer
            {
                ListItem = Compressor.ExeByte(mainContainerList, "")
            });
            resultContainerList.Add(new ListContainer
            {
                ListItem = Compressor.ExeByte(marginContainerList, "")
            });
            resultContainerList.Add(new ListContainer
            {
                ListItem = Compressor.ExeByte(extraContainerList, "")
            });
            return Compressor.Execute(resultContainerList, true,false);
        }

        /// <summary>
        /// Runs the MG17 DAL import for one item with settlement type 1 and adds its margin rows,
        /// or a one-element error list, to marginContainerList. No other container list is touched.
        /// </summary>
        private void ImportMg17spanexchangemargin(ExchSpanMarginSC item, DateTime tdTransactiondate)
        {
            DataTable marginTable = new DataTable();
            try
            {
                bool imported;

                int settlementType = 1;
                imported = new dalExchangeSpanMargin(CurrUserObj).ImportMg17spanexchangemargin(item.EXCHCODE, item.GROUPCODE, item.VALLAN, item.OPERATION, tdTransactiondate, DownloadFilePath(item.NEWFILENAME), settlementType, item.TNAPPLYREVERSEMARGIN, out marginTable, item.tcMainFilename);

                // Written after the import call returns, so it is logged for imports that return
                // no rows but not for ones where the DAL throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(795916), Reports.StringTable.Get(797982), 2701, Reports.StringTable.Get(368550), item.EXCHCODE, item.GROUPCODE, item.VALLAN, true, 1);

                // No rows counts as a failure; the thrown message reaches the catch, which sets
                // item.ErrorFlag.
                if (marginTable != null && marginTable.Rows.Count > 0)
                    exspanMarginList = FillRecordSpan(marginTable, item.EXCHCODE);
                else
                    throw new Exception(Reports.StringTable.Get(795960));
                marginContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(exspanMarginList, "")

                });
            }
            catch (Exception Ex)
            {
                item.ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message;
                exspanMarginList = new List<tblExspanmarginSC>();
                exspanMarginList.Add(new tblExspanmarginSC
                {
                    ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message
                });
                marginContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(exspanMarginList, "")

                });
            }
        }
        /// <summary>
        /// Runs the main span-margin import for one item and adds exactly one entry to each of the
        /// main, margin and extra container lists, on success or failure. This keeps the three
        /// lists aligned for items on this path. Only an empty margin table counts as failure;
        /// empty collateral tables become empty lists.
        /// </summary>
        public void SpanexchangemarginFunctio(ExchSpanMarginSC item, DateTime tdTransactiondate)
        {
            DataTable vDataTableOut = new DataTable();
            DataTable vDataTableMargin = new DataTable();
            try
            {
                string lcmessage = string.Empty;

                int vnSettlementType = 1;
                DataTable vDataTableOut1 = new DataTable();

                // Optional file names are replaced on the item itself with their checked full
                // paths; blank ones are left untouched.
                if (!string.IsNullOrWhiteSpace(item.tcNewExchmarginfile2))
                    item.tcNewExchmarginfile2 = DownloadFilePath(item.tcNewExchmarginfile2);
                if (!string.IsNullOrWhiteSpace(item.tcNewSpecialfile))
                    item.tcNewSpecialfile = DownloadFilePath(item.tcNewSpecialfile);
                if (!string.IsNullOrWhiteSpace(item.tcNewMg17File))
                    item.tcNewMg17File = DownloadFilePath(item.tcNewMg17File);
                if (!string.IsNullOrWhiteSpace(item.tcNewASMFile))
                    item.tcNewASMFile = DownloadFilePath(item.tcNewASMFile);

                // Passes the item's settings through and receives three tables through out
                // parameters: collateral, margin, and an extra collateral table.
                lcmessage = new dalExchangeSpanMargin(CurrUserObj).Importspanexchangemargin(item.EXCHCODE, item.GROUPCODE, item.VALLAN, item.OPERATION, tdTransactiondate, DownloadFilePath(item.NEWFILENAME), vnSettlementType, item.TNEXTRAMARGIN, item.TNAPPLYREVERSEMARGIN, item.TNSCRIPVARMARGIN, item.TNBENMARGINCREDIT, out vDataTableOut, out vDataTableMargin, item.TNMCXCURPREMIUM, item.TNINCLUDEMTMMARGIN, item.tcNewExchmarginfile2, item.tcNewSpecialfile, item.tnIgnoreSebimtfstock, item.tcMainFilename, item.tcMainfilename2, item.tcMainSpecialfile, item.tnNewformat, item.tcNewMg17File, item.tcMainMg17Filename, item.tnOnlyApprovedScrip, item.tnPeakformat, item.tnExchangepledgestocks, item.tn5050logic, item.tnExtramvmmargin, bllBase.Int32(item.tnCommonFileformat), item.tcOption, out vDataTableOut1, item.tnMcxMrgfile,item.tcMainASMFilename,item.tcNewASMFile,item.tnIncludeownaccount);


                // Option 797949 logs under a different history key and code (3053) from the other
                // two options (2330).
                if (item.tcOption.Equals(Reports.StringTable.Get(797949)))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(795916), Reports.StringTable.Get(798102), 3053, Reports.StringTable.Get(368550), item.EXCHCODE, item.GROUPCODE, item.VALLAN, true, 1);
                else
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(795916), Reports.StringTable.Get(798225), 2330, Reports.StringTable.Get(368550), item.EXCHCODE, item.GROUPCODE, item.VALLAN, true, 1);


                // The extra table is written to an XML file under a string-table name before the
                // row checks below. It is therefore written even when the margin table turns out
                // empty.
                XmlFileWriter.DataTableToXml(vDataTableOut1, Reports.StringTable.Get(798348), true);

                // If there are no collateral rows, collateralList is replaced with an empty list
                // for this item. The same is true of extraCollateralList.
                if (vDataTableOut != null && vDataTableOut.Rows.Count > 0)
                    collateralList = FillRecord(vDataTableOut, item.EXCHCODE);
                else
                    collateralList = new List<tblCollateralSC>();
                // Margin rows are required. An empty table throws, so all three lists get error
                // entries in the catch instead.
                if (vDataTableMargin != null && vDataTableMargin.Rows.Count > 0)
                    exspanMarginList = FillRecordSpan(vDataTableMargin, item.EXCHCODE);
                else
                    throw new Exception(Reports.StringTable.Get(795960));

                if (vDataTableOut1 != null && vDataTableOut1.Rows.Count > 0)
                    extraCollateralList = FillRecord(vDataTableOut1, item.EXCHCODE);
                else
                    extraCollateralList = new List<tblCollateralSC>();

                mainContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(collateralList, ""),
                });

                marginContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(exspanMarginList, ""),

                });

                extraContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(extraCollateralList, ""),
                });


            }
            catch (Exception Ex)
            {
                // The same error text goes to item.ErrorFlag and to each of the three one-element
                // lists, so whichever container the caller reads shows this exchange's failure.
                item.ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message;
                collateralList = new List<tblCollateralSC>();
                collateralList.Add(new tblCollateralSC
                {
                    ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message
                });

                exspanMarginList = new List<tblExspanmarginSC>();
                exspanMarginList.Add(new tblExspanmarginSC
                {
                    ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message
                });

                extraCollateralList = new List<tblCollateralSC>();
                extraCollateralList.Add(new tblCollateralSC
                {
                    ErrorFlag = Reports.StringTable.Get(798073) + item.EXCHCODE + Reports.StringTable.Get(8730) + Ex.Message
                });

                mainContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(collateralList, ""),
                });

                marginContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(exspanMarginList, ""),

                });

                extraContainerList.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(extraCollateralList, ""),
                });
            }
        }

        /// <summary>
        /// Maps collateral rows through BLLConverter lookups by column name. EXCHCODE comes from
        /// the item, not the row. Used for both the main and the extra collateral tables.
        /// </summary>
        private List<tblCollateralSC> FillRecord(DataTable table, string exchCode)
        {
            List<tblCollateralSC> list = null;
            try
            {
               
                    list = (from DataRow row in table.Rows
                            select new tblCollateralSC
                            {
                                EXCHCODE = exchCode,
                                cClientcode = BLLConverter.GetString(row, Reports.StringTable.Get(103447)),
                                cClientname = BLLConverter.GetString(row, Reports.StringTable.Get(203136)),
                                cScripcode = BLLConverter.GetString(row, Reports.StringTable.Get(202699)),
                                cScripname = BLLConverter.GetString(row, Reports.StringTable.Get(796489)),
                                cDealercode = BLLConverter.GetString(row, Reports.StringTable.Get(796620)),
                                cFamilycode = BLLConverter.GetString(row, Reports.StringTable.Get(205729)),
                                cIntroducercode = BLLConverter.GetString(row, Reports.StringTable.Get(796566)),
                                cRelationshipcode = BLLConverter.GetString(row, Reports.StringTable.Get(796531)),
                                cSubFamily = BLLConverter.GetString(row, Reports.StringTable.Get(1080603)),
                                cSubgroup = BLLConverter.GetString(row, Reports.StringTable.Get(1424519)),
                                cTeamleader = BLLConverter.GetString(row, Reports.StringTable.Get(796597)),
                                cTermcode = BLLConverter.GetString(row, Reports.StringTable.Get(466646)),
                                nTotalcollateral = BLLConverter.GetDouble(row, Reports.StringTable.Get(1424538)),
                                nTotalcashvalue = BLLConverter.GetDouble(row, Reports.StringTable.Get(1424571)),
                                nTotalnoncashvalue = BLLConverter.GetDouble(row, Reports.StringTable.Get(1424602)),
                                nAllocation = BLLConverter.GetDouble(row, Reports.StringTable.Get(1114988)),
                                nQuantity = BLLConverter.GetDouble(row, Reports.StringTable.Get(211417)),
                                nMtfquantity = BLLConverter.GetDouble(row, Reports.StringTable.Get(1424639)),
                                nMarketrate = BLLConverter.GetDouble(row, Reports.StringTable.Get(211013)),
                                nBenfactor = BLLConverter.GetDouble(row, Reports.StringTable.Get(1424664))
                            }).ToList();
             
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return list;
        }

        /// <summary>
        /// Maps margin rows, reading each column only when it is present. A missing column gives
        /// empty, 0 or, for dDtoftran, DateTime.Now at mapping time, so a table without that column
        /// carries the current time instead of a transaction date.
        /// </summary>
        private List<tblExspanmarginSC> FillRecordSpan(DataTable table, string exchCode)
        {
            List<tblExspanmarginSC> list = null;
            try
            {
                list = (from DataRow row in table.Rows
                        select new tblExspanmarginSC
                        {
                            EXCHCODE = exchCode,
                            cClientcode = table.Columns.Contains(Reports.StringTable.Get(103447)) ? bllBase.String(row[Reports.StringTable.Get(103447)], true) : string.Empty,
                            cExchcode = table.Columns.Contains(Reports.StringTable.Get(852596)) ? bllBase.String(row[Reports.StringTable.Get(852596)], true) : string.Empty,
                            dDtoftran = table.Columns.Contains(Reports.StringTable.Get(1099664)) ? bllBase.DateTime(row[Reports.StringTable.Get(1099664)]) : DateTime.Now,
                            nActualmvmmargin = table.Columns.Contains(Reports.StringTable.Get(1424685)) ? bllBase.Double(row[Reports.StringTable.Get(1424685)]) : 0,
                            nActualspanmargin = table.Columns.Contains(Reports.StringTable.Get(1424718)) ? bllBase.Double(row[Reports.StringTable.Get(1424718)]) : 0,
                            nMvmmargin = table.Columns.Contains(Reports.StringTable.Get(1376632)) ? bllBase.Double(row[Reports.StringTable.Get(1376632)]) : 0,
                            nPremiummargin = table.Columns.Contains(Reports.StringTable.Get(1424753)) ? bllBase.Double(row[Reports.StringTable.Get(1424753)]) : 0,
                            nProductcode = table.Columns.Contains(Reports.StringTable.Get(176359)) ? bllBase.Double(row[Reports.StringTable.Get(176359)]) : 0,
                            nSpanmargin = table.Columns.Contains(Reports.StringTable.Get(1115775)) ? bllBase.Double(row[Reports.StringTable.Get(1115775)]) : 0,
                            NMTMLOSS = table.Columns.Contains(Reports.StringTable.Get(1151729)) ? bllBase.Double(row[Reports.StringTable.Get(1151729)]) : 0,
                            NDELIVERYMARGIN = table.Columns.Contains(Reports.StringTable.Get(1396887)) ? bllBase.Double(row[Reports.StringTable.Get(1396887)]) : 0,
                            CFIRMNUMBER = table.Columns.Contains(Reports.StringTable.Get(414841)) ? bllBase.String(row[Reports.StringTable.Get(414841)], true) : string.Empty,
                        }).ToList();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return list;
        }





        //Frr Now varmargin
        public clsZipFile FrrNowVarmargin(DateTime tdIlliquiddate, string tcScripmasterfile, string tcBsebhavcopycsvfile)
        {
            // Calls the DAL with the illiquid date and three checked file paths. Returns the
            // mapped rows of the main table and a zip of the files listed in the second table, in
            // that order.
            DataTable vDataTableOut = new DataTable();
            clsZipFile zipFile = new clsZipFile();
            List<ListContainer> containers = new List<ListContainer>();
            // The argument must hold at least two names separated by '~'. Only the first two are
            // used, and with fewer the index csvfile[1] throws IndexOutOfRangeException.
            string[] csvfile = tcBsebhavcopycsvfile.Split(new Char[] { '~' });
            string downloadPath = bllBase.getDownloadPath("", false);

            DataTable vDataTable = new DataTable();
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(387175), Reports.StringTable.Get(798367) + tdIlliquiddate.ToString(Reports.StringTable.Get(8791)) + Reports.StringTable.Get(798486), 2587, Reports.StringTable.Get(11423), "", "", 0, true, 1);
            vDataTableOut = new dalExchangeSpanMargin(CurrUserObj).FrrNowVarmargin(tdIlliquiddate, DownloadFilePath(tcScripmasterfile), DownloadFilePath(csvfile[0]), DownloadFilePath(csvfile[1]), out vDataTable, downloadPath);

            // Each row of the second table names one output file. With no rows, the zip stays a
            // new clsZipFile and its ZipStream is passed on as it is.
            if (vDataTable != null && vDataTable.Rows.Count > 0)
            {
                string[] outputFiles = (vDataTable.AsEnumerable().Select(row => (string)row[Reports.StringTable.Get(65798)])).ToArray();
                zipFile = Compressor.createZip(bllBase.getFileName(), outputFiles);
            }
            // vDataTableOut must be non-null for FillExchAct.
            List<ModExchActSC> exchActList = FillExchAct(vDataTableOut);
           
            containers = Compressor.AddCollection(Compressor.ExeByte(exchActList, ""), zipFile.ZipStream);

            return Compressor.Execute(containers,true,false);
        }


        /// <summary>
        /// Reads the uploaded compressed file back as a list of ModExchActSC, writes it out as a
        /// text file in the download folder, then has the DAL save that file for the date. Returns
        /// the DAL message, or throws when HasError finds an error in it.
        /// </summary>
        public string SaveFrrNowVarmargin(DateTime tdTransct, string tcSaveFile)
        {
            string lcReturnMessage = string.Empty;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(387175), Reports.StringTable.Get(798367) + tdTransct.ToString(Reports.StringTable.Get(8791)) + Reports.StringTable.Get(798505), 2587, Reports.StringTable.Get(11423), "", "", 0, true, 1);


            byte[] FileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(tcSaveFile));
            byte[] BufferOut = Compressor.getUncompressByteArray(FileBytes, "");
            List<ModExchActSC> ListFRRCA = Serialization.Server.Deserialize(BufferOut) as List<ModExchActSC>;



            // The counter starts at 1; cnt++ uses the value before incrementing.
            int cnt = 1;
            string returnStr = string.Empty;
            foreach (ModExchActSC exchAct in ListFRRCA)
            {
                // Each record holds the counter, a separator, the search code (or a string-table
                // placeholder when it is empty), a separator, the haircut rounded to four places
                // and a string-table terminator. Example: NHAIRCUT 0.03125 becomes 0.0313 under
                // AwayFromZero, where default banker's rounding would give 0.0312.
                returnStr = returnStr + System.Convert.ToString(cnt++) + Reports.StringTable.Get(12527) + (exchAct.CSEARCHCODE == "" ? Reports.StringTable.Get(8730) : exchAct.CSEARCHCODE) + Reports.StringTable.Get(12527) + (System.Math.Round(exchAct.NHAIRCUT, 4, MidpointRounding.AwayFromZero)) + Reports.StringTable.Get(623473);
            }

            // The DAL receives only the bare file name plus bllCommon.filedirectory, not the full
            // path written here.
            string tcFileName = bllBase.getFileName() + Reports.StringTable.Get(35049);
            string lcFinalFileName = bllBase.getDownloadPath("", false) + tcFileName;
            StreamWriter objWrite = new StreamWriter(lcFinalFileName);
            Byte[] info = System.Text.Encoding.UTF8.GetBytes(returnStr);
            objWrite.Write(returnStr);
            objWrite.Close();

            ListFRRCA = null;
            FileBytes = null;
            BufferOut = null;
            objWrite.Dispose();

            lcReturnMessage = new dalExchangeSpanMargin(CurrUserObj).SaveCorpappro( tdTransct, tcFileName, bllCommon.filedirectory(CurrUserObj));
            // One specific string returned by the DAL is replaced with a different string-table
            // message before the error check.
            if (lcReturnMessage == Reports.StringTable.Get(14561))
                lcReturnMessage = Reports.StringTable.Get(704590);

            string lcerrormsg = string.Empty;
            if (DAL.ErrorHelper.HasError(lcReturnMessage, out lcerrormsg))
                throw new Exception(lcerrormsg);
           
            return lcReturnMessage;
        }
        /// <summary>
        /// Maps the four haircut columns. A missing column throws, and the exception is rethrown to
        /// the caller.
        /// </summary>
        private List<ModExchActSC> FillExchAct(DataTable table)
        {
            List<ModExchActSC> list = null;
            try
            {
                list = (from DataRow row in table.Rows
                        select new ModExchActSC
                        {
                            CSCRIPID = bllBase.String(row[Reports.StringTable.Get(1424502)], true),
                            CSEARCHCODE = bllBase.String(row[Reports.StringTable.Get(1229307)], true),
                            CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                            NHAIRCUT = bllBase.Double(row[Reports.StringTable.Get(914484)])
                        }).ToList();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return list;
        }
    }
}
