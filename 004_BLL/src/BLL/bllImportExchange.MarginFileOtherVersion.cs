/*
 * Imports exchange files for a given file date and reports import and export statistics. The BSE
 * ledger path filters a common-format table by file type, maps each matching row to a cursor
 * record and hands the list to the repository. The statistics path reads rows from the repository
 * when online, or from a cached local table when offline, then sorts them into three lists by
 * settlement value. The margin-file methods either read from the repository or from a global
 * cached table, depending on the connection type. They also turn a DataTable into span-margin
 * records, filling defaults for optional columns, and save them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using AldeRia.BLL;
using Model;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {       
        #region BSE Import Methods       

        /// <summary>
        /// Returns null unless CommonTemplate is exactly the name of
        /// CommonExchangeTemplate.commonleder, and also returns null when no common format table
        /// exists for FileDate. On success it inserts the mapped rows and returns the whole common
        /// table, not only the rows that were inserted.
        /// </summary>
        public DataTable ImportCashClientLedgerDataCompletedBSE(DateTime FileDate, int IntrBrokRef, Exchange Exch, string CommonTemplate = null)
        {

            // This is an ordinal string comparison, so a null template (the default) or any
            // difference in case falls through to the else branch and returns null.
            if (CommonTemplate == nameof(CommonExchangeTemplate.commonleder))
            {

                var GetCommonImportFormat = GetCommonExchangeImportFormat(FileDate);
                if (GetCommonImportFormat == null)
                {
                    // With no source table, nothing is inserted.
                    return null;
                }
                else
                {
                    // Only rows whose cfiletype column equals the template are kept, so the table
                    // can hold other file types for the same date. If none match, an empty list is
                    // still passed to InsertOpenPositionBSE.
                    var rows = GetCommonImportFormat.AsEnumerable()
                               .Where(i => i.Field<string>(nameof(CommonExchangeFormat.cfiletype)) == CommonTemplate)
                               .Select(row => new ModCursor()
                               {
                                   cSymbol = BLLConverter.GetString(row, "cSymbol"),
                                   cSeries = BLLConverter.GetString(row, "cSeries"),
                                   nTokennumber = BLLConverter.GetDouble(row, "nTokennumber"),
                                   cInstrument = BLLConverter.GetString(row, "cInstrument"),
                                   nStrikeprice = BLLConverter.GetDouble(row, "nStrikeprice"),
                                   cOptiontype = BLLConverter.GetString(row, "cOptiontype"),
                                   dExpirydate = BLLConverter.GetDateTime(row, "dExpirydate"),
                                   DTRANSACTIONDATE = BLLConverter.GetDateTime(row, "DTRANSACTIONDATE"),
                                   CTERMINALCODE = BLLConverter.GetString(row, "CTERMINALCODE"),
                                   NVARMARGIN = BLLConverter.GetDouble(row, "NVARMARGIN"),
                                   NMINIMUMMARGIN = BLLConverter.GetDouble(row, "NMINIMUMMARGIN"),
                                   NADDITIONALMARGIN = BLLConverter.GetDouble(row, "NADDITIONALMARGIN"),
                                   NMTMLOSS = BLLConverter.GetDouble(row, "NMTMLOSS"),
                                   NTOTALMARGIN = BLLConverter.GetDouble(row, "NTOTALMARGIN"),
                                   NTOTALMINMARGIN = BLLConverter.GetDouble(row, "NTOTALMINMARGIN"),
                                   NPEAKMARGIN = BLLConverter.GetDouble(row, "NPEAKMARGIN"),
                                   CACCOUNTTYPE = BLLConverter.GetString(row, "CACCOUNTTYPE"),
                                   CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                                   DFILEDATE = BLLConverter.GetDateTime(row, "DFILEDATE"),
                                   CSNAPSHOTNUMBER = BLLConverter.GetString(row, "CSNAPSHOTNUMBER"),
                                   NMARGIN = BLLConverter.GetDouble(row, "NMARGIN"),
                                   NCASHCOMPONENT = BLLConverter.GetDouble(row, "NCASHCOMPONENT"),
                                   NNONCASHCOMPONENT = BLLConverter.GetDouble(row, "NNONCASHCOMPONENT"),
                                   NEXCESSCOLLATERALS = BLLConverter.GetDouble(row, "NEXCESSCOLLATERALS"),
                                   NTOTALCOLLATERALS = BLLConverter.GetDouble(row, "NTOTALCOLLATERALS"),
                                   NSHORTALLOCATION = BLLConverter.GetDouble(row, "NSHORTALLOCATION"),
                                   CDESCRIPTION = BLLConverter.GetString(row, "CDESCRIPTION"),
                                   CISINCODE = BLLConverter.GetString(row, "CISINCODE"),
                                   CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                                   NQUANTITY = BLLConverter.GetDouble(row, "NQUANTITY"),
                                   CCLIENTDPID = BLLConverter.GetString(row, "CCLIENTDPID"),
                                   CCLIENTDPCODE = BLLConverter.GetString(row, "CCLIENTDPCODE"),
                                   NPSNNUMBER = BLLConverter.GetDouble(row, "NPSNNUMBER"),
                                   CPLEDGEACCOUNT = BLLConverter.GetString(row, "CPLEDGEACCOUNT"),
                                   DOPENINGDATE = BLLConverter.GetDateTime(row, "DOPENINGDATE"),
                               }).ToList();


                    //Inserting the Data
                    repository.InsertOpenPositionBSE(FileDate, IntrBrokRef, Exch, rows);
                    // The caller gets the table as it was loaded, including rows of other file
                    // types that were skipped above.
                    return GetCommonImportFormat;
                }
            }
            else
            {
                return null;
            }

        }

        #endregion

        /// <summary>
        /// Loads the file import and export records for a date and template. It builds an
        /// ImportExportStastics whose three lists hold the rows with settlement 0 (import), 1
        /// (export) and 2 (import automation).
        /// </summary>
        public ImportExportStastics GetFileImpExpStastics(DateTime FileDate, string CommonTemplate)
        {
            DataTable Records;
            // When online, the repository does the filtering. When offline, the cached
            // LDGlobal.ldtblFileimpexpstat table is filtered locally with a row-filter expression
            // and sorted by ModFileImpExpStat.LstFileDate.
            if (!bllBase.NoInternetConnection)
            {
                Records = repository.GetFileImpExpStastics(FileDate, CommonTemplate);
            }
            else
            {
                // The expression is built by concatenation. FileDate is embedded through its
                // default string conversion, and the template is embedded inside single quotes.
                string WhereStringExpr = ModFileImpExpStat.FileDate + "='" + FileDate + "' And cFiletype = '" + CommonTemplate + "'";
                Records = bllBase.LDataTableFilter(LDGlobal.ldtblFileimpexpstat, WhereStringExpr, ModFileImpExpStat.LstFileDate);
            }
            // A list is assigned only in the first loop and only for settlement values that occur.
            // Any list whose value never occurs is left as the constructor sets it.
            ImportExportStastics Stat = new ImportExportStastics(0, 0);
            // First pass: this creates the target list for each settlement value present.
            // Duplicates just replace a list that is still empty, so nothing is lost. A DBNull
            // settlement cell makes Convert.ToInt32 throw here.
            for (int RecCount = 0; RecCount <= Records.Rows.Count - 1; RecCount++)
            {
                int nSettlement = Convert.ToInt32(Records.Rows[RecCount]["nSettlement"]);
                switch (nSettlement)
                {
                    case 0:
                        {
                            Stat.Importstastics = new System.Collections.Generic.List<Fileimpexpstat>();
                            break;
                        }
                    case 1:
                        {
                            Stat.exportstastics = new System.Collections.Generic.List<Fileimpexpstat>();
                            break;
                        }
                    case 2:
                        {
                            Stat.importautomation = new System.Collections.Generic.List<Fileimpexpstat>();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            // Second pass: this maps each row to a Fileimpexpstat and adds it to the list the
            // first pass created for its settlement value. The two passes must stay in this order
            // so that Add never finds an unassigned list.
            for (int RecCount = 0; RecCount <= Records.Rows.Count - 1; RecCount++)
            {
                var row = Records.Rows[RecCount];
                var ModFileImpExpStat = new Model.Fileimpexpstat{
    dTransactiondate = bllBase.DateTime(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.dTransactiondate]),
    cFiletype = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cFiletype], true),
    cFilename = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cFilename], true),
    cExchcode = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cExchcode], true),
    cBooktype = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cBooktype], true),
    nSettlement = bllBase.Int32(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.nSettlement]),
    nTotalrecords = bllBase.Int64(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.nTotalrecords]),
    nSuccess = bllBase.Int64(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.nSuccess]),
    nFailure = bllBase.Int64(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.nFailure]),
    dFiledate = bllBase.DateTime(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.dFiledate]),
    cUsername = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cUsername], true),
    cmachineip = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cmachineip], true),
    nLengthoffile = bllBase.Int64(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.nLengthoffile]),
    cModulename = bllBase.String(row[AldeRia.dal.CDataCon.CommanMesagesHelp.ModFileImpExpStat.cModulename], true)
};
                // Rows with settlement values other than 0, 1 or 2 match no case and are dropped.
                // For example, settlements 0, 0, 2 and 5 give Importstastics two rows and
                // importautomation one row, while the row with 5 appears nowhere.
                switch (ModFileImpExpStat.nSettlement)
                {
                    case 0:
                        {
                            Stat.Importstastics.Add(ModFileImpExpStat);
                            break;
                        }
                    case 1:
                        {
                            Stat.exportstastics.Add(ModFileImpExpStat);
                            break;
                        }
                    case 2:
                        {
                            Stat.importautomation.Add(ModFileImpExpStat);
                            break;
                        }
                }
            }

            return Stat;
        }

        #region Exchange Margin

        /// <summary>
        /// A ConnType of "A" queries the repository for FileDate. Any other value returns the
        /// cached LDGlobal.ExchMarginFile table and ignores FileDate.
        /// </summary>
        public DataTable ImportExchMarginFile(DateTime FileDate)
        {
            if (LDGlobal.ConnType == "A")
            {
                return repository.ImportExchMarginFile(FileDate);
            }
            else
            {
                return LDGlobal.ExchMarginFile;
            }
        }

        /// <summary>
        /// Forwards the date and list unchanged to the repository.
        /// </summary>
        public void ImportExchMarginFileHeld(DateTime FileDate, System.Collections.Generic.List<ExchSpanMarginSC> lstSc)
        {
            repository.ImportExchMarginFileHeld(FileDate, lstSc);
        }

        /// <summary>
        /// Converts every row of Table into an ExchSpanMarginSC stamped with TransactionDate and
        /// saves the list in one call. EXCHCODE, GROUPNAME, GROUPCODE, VALLAN, OPERATION and
        /// CSEGMENTPERMITTED are read without a check, so Table must contain them or the DataRow
        /// indexer throws. Every other column is optional and checked with Columns.Contains. A
        /// missing column gets a default: for example, NENTIRESERIES, NNSDLEDPM and NDIRECTCDSLNSDL
        /// default to 1, DEXCUTIONDT defaults to today, and string columns default to empty.
        /// NCOMMONFILEFORMAT is set to false on every record built here.
        /// </summary>
        public void SaveExchMarginFile(DateTime TransactionDate, DataTable Table)
        {
            // This null value is the default for the optional TDCLOSEOUT and DOPDATE columns when
            // the table lacks them.
            DateTime? CloseOutDate = null;
            var insertexchmargin = Table.AsEnumerable().Select(row => new Model.ExchSpanMarginSC
            {
                TDTRANSACTIONDATE = TransactionDate, EXCHCODE = bllBase.String(row["EXCHCODE"], true), GROUPNAME = bllBase.String(row["GROUPNAME"], true), GROUPCODE = bllBase.String(row["GROUPCODE"], true), VALLAN = bllBase.Int32(row["VALLAN"]), OPERATION = bllBase.String(row["OPERATION"], true), CSEGMENTPERMITTED = bllBase.String(row["CSEGMENTPERMITTED"], true)
                ,
                TCEXCHMARGINFILE = Table.Columns.Contains("TCEXCHMARGINFILE") ? bllBase.String(row["TCEXCHMARGINFILE"], true) : string.Empty,
                TDCLOSEOUT = Table.Columns.Contains("TDCLOSEOUT") ? bllBase.DateTime(row["TDCLOSEOUT"]) : CloseOutDate,
                NSEPERATEFILE = Table.Columns.Contains("NSEPERATEFILE") ? bllBase.Int32(row["NSEPERATEFILE"]) : 0,
                COOWNCODE = Table.Columns.Contains("COOWNCODE") ? bllBase.String(row["COOWNCODE"], true) : string.Empty,
                FIBSACCT = Table.Columns.Contains("FIBSACCT") ? bllBase.String(row["FIBSACCT"], true) : string.Empty,
                CSCRIPCODE = Table.Columns.Contains("CSCRIPCODE") ? bllBase.String(row["CSCRIPCODE"], true) : string.Empty,
                CSCRIPNAME = Table.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : string.Empty,
                DOPDATE = Table.Columns.Contains("DOPDATE") ? bllBase.DateTime(row["DOPDATE"]) : CloseOutDate,
                NENTIRESERIES = Table.Columns.Contains("NENTIRESERIES") ? bllBase.Int32(row["NENTIRESERIES"]) : 1,
                NNSDLEDPM = Table.Columns.Contains("NNSDLEDPM") ? bllBase.Int32(row["NNSDLEDPM"]) : 1,
                DEXCUTIONDT = Table.Columns.Contains("DEXCUTIONDT") ? bllBase.DateTime(row["DEXCUTIONDT"]) : DateTime.Today,
                CORDERBY = Table.Columns.Contains("CORDERBY") ? bllBase.String(row["CORDERBY"], true) : "20140708",
                NREASONCODE = Table.Columns.Contains("NREASONCODE") ? bllBase.Int32(row["NREASONCODE"]) : 0,
                NDIRECTCDSLNSDL = Table.Columns.Contains("NDIRECTCDSLNSDL") ? bllBase.Int32(row["NDIRECTCDSLNSDL"]) : 1,
                cMainmember = Table.Columns.Contains("cMainmember") ? bllBase.String(row["cMainmember"], true) : "",
                WapOperation = Table.Columns.Contains("WapOperation") ? bllBase.String(row["WapOperation"], true) : "",
                NCOMMONFILEFORMAT = false
            }).ToList();

            // The whole mapped list goes to the repository in a single call. An empty Table yields
            // an empty list, which is still passed on.
            repository.SaveExchMarginFile(TransactionDate, insertexchmargin);
        }

        /// <summary>
        /// Calls the same repository method as ImportExchMarginFileHeld with the same arguments, so
        /// the two public methods have the same effect.
        /// </summary>
        public void SaveExchMarginFileHeld(DateTime FileDate, System.Collections.Generic.List<ExchSpanMarginSC> lstSc)
        {
            repository.ImportExchMarginFileHeld(FileDate, lstSc);
        }

        #endregion

        #region Order Excution order
        /// <summary>
        /// Delegates directly to the repository for the given file date.
        /// </summary>
        public DataTable ImportOrderExecutionOrderFile(DateTime FileDate)
        {
            return repository.ImportOrderExecutionOrderFile(FileDate);
        }

        /// <summary>
        /// Passes the date and banned-scrip list tuple to the repository as one argument, without
        /// changing either part.
        /// </summary>
        public void InsertBannedscripMaster((DateTime, List<BannedScripMasterSC>) bannedScripMaster) => repository.InsertBannedscripMaster(bannedScripMaster);

        #endregion
    }
}
