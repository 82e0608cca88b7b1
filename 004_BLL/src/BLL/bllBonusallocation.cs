/*
 * Prepares and saves bonus allocation, merger and demerger, scrip demerger and liquidbees data for
 * the caller. Report methods build an input XML file where the procedure needs one, call a
 * dalBonusallocation procedure, map the resulting DataTable rows into BonusallocationSC lists, and
 * return them packed by Compressor as a clsZipFile. Save methods go the other way: they read a
 * compressed file named by the caller from the download folder, deserialize it, write the rows as
 * an XML file with schema, and pass that path to a DAL save procedure. A returned string that
 * ErrorHelper.HasError reports as an error is thrown as an Exception. The "MERG" option splits
 * both the load and the save across parallel tasks that share one dataset or one action list.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using Model;
using DAL;
using System.Linq;

namespace BLL
{
    public class bllBonusallocation : BllDisposable
    {
        #region ***** Global Variables *****
        /// <summary>
        /// Computed once per instance, as a field initializer, when the object is built. It is
        /// passed as the location argument to the DAL save procedures, while the individual XML
        /// file names are built from fresh getDownloadPath calls.
        /// </summary>
        string vcxmlldlocation = bllBase.getDownloadPath("", false);
        #endregion

        /// <summary>
        /// Hidden from debugger variable windows, so the user object appears only once, through the
        /// CurrUserObj property below.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser voCurrUserObj = null;

        /// <summary>
        /// Every DAL and BLL object that this class creates receives the user stored here, so it
        /// must be set before any method runs.
        /// </summary>
        public bllBonusallocation(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private wrapper over voCurrUserObj. Only the constructor writes it, so one instance
        /// serves a single user.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return this.voCurrUserObj;
            }
            set
            {
                this.voCurrUserObj = value;
            }
        }

     
        /// <summary>
        /// Loads the five master lists a bonus allocation screen needs and returns them as one zip.
        /// The order of the ExeByte arguments below is the order of the entries in the result:
        /// exchanges, book types, the list fetched with code 12, the beneficiary master, then the
        /// list fetched with code 99. A reader must take them out by that position.
        /// </summary>
        public clsZipFile GetMasterdetforBonus()
        {
            List<ListContainer> mresult = new List<ListContainer>();
            System.Data.DataTable loDatatable = new System.Data.DataTable();
            System.Data.DataTable loDatatabletemp = new System.Data.DataTable();
            System.Data.DataTable loDatatableClient = new System.Data.DataTable();
            // Only the first table of the exchange dataset is mapped. The arguments 0 and 2 are
            // passed as they stand.
            System.Data.DataSet loDatatableExch = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            List<Model.BonusallocationSC> scmdata = GetExch(loDatatableExch.Tables[0]);

            // loDatatable is reused for each DAL call. Each assignment replaces the previous table
            // after its rows have already been copied into a list.
            loDatatable = new DAL.dalBonusallocation(CurrUserObj).getBooktype();
            List<Model.BonusallocationSC> loschedulemaster = Getbooktype(loDatatable);

            // getCompanylisttable is called twice, with 12 here and 99 further down, and each
            // result goes through its own mapper. The 99 result also keeps the ISIN column.
            loDatatable = new DAL.dalBonusallocation(CurrUserObj).getCompanylisttable(12);
            List<Model.BonusallocationSC> lomSubfamily = getCampanylist(loDatatable);

            loDatatable = new DAL.dalLDClassLibrary(CurrUserObj).getBenMaster(1);
            List<Model.BonusallocationSC> loRelationship = GetbenMaster(loDatatable);
            
            loDatatable = new DAL.dalBonusallocation(CurrUserObj).getCompanylisttable(99);
            List<Model.BonusallocationSC> loBeneficiary = getScriplist(loDatatable);


            // Each list is serialized on its own by ExeByte and then collected into a
            // ListContainer list. Compressor.Execute packs that collection into the clsZipFile
            // handed back.
            mresult = Compressor.AddCollection(Compressor.ExeByte(scmdata),
                                               Compressor.ExeByte(loschedulemaster),
                                               Compressor.ExeByte(lomSubfamily),
                                               Compressor.ExeByte(loRelationship),
                                               Compressor.ExeByte(loBeneficiary)
                                               );

            return Compressor.Execute(mresult);
        }
        /// <summary>
        /// Maps beneficiary master rows to the beneficiary code, the beneficiary id and the
        /// NMARGINAC integer. A table with no rows yields an empty list. A missing column makes the
        /// row indexer throw.
        /// </summary>
        private static List<BonusallocationSC> GetbenMaster(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CBENDPCODE = bllBase.String(c["CBENDPCODE"]),
                    CBENDPID = bllBase.String(c["CBENDPID"]),
                    NMARGINAC = bllBase.Int32(c["NMARGINAC"]),
                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Maps company rows to a code and a description. The code column is read through
        /// StringWithoutTrim and the description through String, so the two values do not pass
        /// through the same helper.
        /// </summary>
        private static List<BonusallocationSC> getCampanylist(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CSCRIPCODE = bllBase.StringWithoutTrim(c["CSHCSCHEMECODE"]),
                    CSCRIPNAME = bllBase.String(c["CDESCRIPTION"]),
                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Same as getCampanylist, but it also copies CISINCODE, so each entry in the list carries
        /// its ISIN.
        /// </summary>
        private static List<BonusallocationSC> getScriplist(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CSCRIPCODE = bllBase.StringWithoutTrim(c["CSHCSCHEMECODE"]),
                    CSCRIPNAME = bllBase.String(c["CDESCRIPTION"]),
                    CISINCODE = bllBase.String(c["CISINCODE"]),
                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// The source columns CEXCODE and CEXCHOPERATIONS have names that differ from the
        /// properties they fill (CEXCHCODE, CEXCHOPERATION). Keep that pairing if either side is
        /// renamed.
        /// </summary>
        public static List<BonusallocationSC> GetExch(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CEXCHCODE = bllBase.String(c["CEXCODE"]),
                    CEXCHOPERATION = bllBase.String(c["CEXCHOPERATIONS"])
                }).ToList();

            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Builds book type entries. The narration column becomes CBOOKTYPE, the text shown, and
        /// cBooktypecode becomes the code value.
        /// </summary>
        public static List<BonusallocationSC> Getbooktype(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = (from c in vDatatable.Rows.Cast<DataRow>()
                            select new BonusallocationSC()
                            {
                                // Column names here are mixed case. The DataRow indexer looks up
                                // names without regard to case unless the table's CaseSensitive is
                                // set, so they match the DAL's columns either way.
                                CBOOKTYPE = bllBase.String(c["cNarration"]),
                                CBOOKTYPECODE = bllBase.String(c["cBooktypecode"])
                            }
                                  ).ToList();

            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Maps scrip ratio rows: nOldscrip becomes NSTARTRATIO and nNewscrip becomes NENDRATIO,
        /// along with the scrip code, name and ISIN.
        /// </summary>
        private List<ScripDataSC> convertdata(DataTable vDatatable)
        {
            List<ScripDataSC> ovReturn = null;
            try
            {
                ovReturn = (from c in vDatatable.Rows.Cast<DataRow>()
                            select new ScripDataSC()
                            {
                                CSCRIPCODE = bllBase.String(c["CSHCSCHEMECODE"]),
                                CSCRIPNAME = bllBase.String(c["CDESCRIPTION"]),
                                NSTARTRATIO = bllBase.Double(c["nOldscrip"]),
                                NENDRATIO = bllBase.Double(c["nNewscrip"]),
                                CISINCODE = bllBase.String(c["cIsincode"]),
                            }
                                  ).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Maps combined corporate action rows through BLLConverter, reading each value by column
        /// name.
        /// </summary>
        private List<modCombinecorporateaction> convertCombinecorporateaction(DataTable vDatatable)
        {
            List<modCombinecorporateaction> ovReturn = null;
            try
            {
                // AsParallel spreads the row projection over several threads. AsOrdered makes
                // ToList still return items in the table's row order, so index positions match the
                // source rows.
                ovReturn = (from c in vDatatable.Rows.Cast<DataRow>().AsParallel().AsOrdered()
                            select new modCombinecorporateaction()
                            {
                                cScripcode = BLLConverter.GetString(c, "cScripcode"),
                                cInternalpurpose = BLLConverter.GetString(c, "cInternalpurpose"),
                                dTransactiondate = BLLConverter.GetDateTime(c, "dTransactiondate"),
                                nStartratio = BLLConverter.GetDouble(c, "nStartratio"),
                                nEndratio = BLLConverter.GetDouble(c, "nEndratio"),
                                nDividend = BLLConverter.GetDouble(c, "nDividend"),
                                nProcessed = BLLConverter.GetDouble(c, "nProcessed"),
                            }
                             ).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// To get the Bonu allocation
        /// </summary>
        public clsZipFile getBonusallcdet(List<BonusallocationSC> mList, string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, int tnAvoidfraction, string strOption, bool tblAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, List<ScripDataSC> mScrip, bool tbOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, int tnIncludeT1os)
        {
            // Writes an option history entry tagged "CBONALLOCATION" that names the report type
            // and the scrip. An option other than RDAT, MDAT, ADAT or MERG writes no entry. The
            // numeric codes are passed as they stand.
            if (strOption == "RDAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation Report MemberWise: " + Convert.ToString(tcscripcode), 1306, "0", "", "", 0, true, 1);
            else if (strOption == "MDAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation Report ScripWise: " + Convert.ToString(tcscripcode), 1308, "0", "", "", 0, true, 1);
            else if (strOption == "ADAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation Report ClientWise: " + Convert.ToString(tcscripcode), 1310, "0", "", "", 0, true, 1);
            //Merger & Demerger
            else if (strOption == "MERG")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Merger & Demerger", 1310, "0", "", "", 0, true, 1);

            // loListOut gathers the serialized result lists. Each branch below fills it before the
            // single Compressor.Execute at the end.
            List<ListContainer> loListOut = new List<ListContainer>();
            DataTable loDatatableschema = new DataTable();
            DataTable loDatatable = new DataTable();
            DataSet loMergerDataset = new DataSet();

            //Merger & Demerger
            if (strOption == "MERG")
            {
                // MERG path. One DAL call returns a dataset with at least four tables. Four tasks
                // then convert them at the same time: table 3 to corporate actions, table 2
                // through loadMdata, table 0 through the non-quantity bonus mapper, and table 1
                // through the POA allocation builder.
                var mergerDemergerTasks = new List<System.Threading.Tasks.Task>();
                // Each task assigns only its own list variable, and the lists are read only after
                // WaitAll below. No two tasks write the same variable.
                List<modCombinecorporateaction> lomMergerdemerger = new List<modCombinecorporateaction>();
                List<BonusallocationSC> loDivdatabase = new List<BonusallocationSC>();
                List<BonusallocationSC> loDatabase = new List<BonusallocationSC>();
                List<BeneficiaryDivAllocationSC> lomsavePOA = new List<BeneficiaryDivAllocationSC>();

                //load criteria
                loMergerDataset = new DAL.dalBonusallocation(CurrUserObj).getCombinecorpoaction(tdStartdate, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, tnIncludeT1os);

                //execute tasks parallely
                    for (int lnTask = 0; lnTask <= 3; lnTask++)
                    {
                        // The task number is handed over as the state argument instead of being
                        // captured. A for loop has one shared lnTask variable, so a lambda
                        // capturing it directly could see 4 by the time it runs.
                        mergerDemergerTasks.Add(System.Threading.Tasks.Task.Factory.StartNew(loTask =>
                        {
                            int lnTaskno = (int)loTask;
                            try
                            {
                                // Each task number picks exactly one conversion. Values 0 to 3
                                // cover all four tables.
                                switch (lnTaskno)
                                {
                                    case 0:
                                        lomMergerdemerger = convertCombinecorporateaction(loMergerDataset.Tables[3]);
                                        break;
                                    case 1:
                                        // Table 2 is mapped with the POA column layout in
                                        // loadMdata and the ADAT option text.
                                        loDivdatabase = loadMdata(loMergerDataset.Tables[2], "ADAT", tdUptodt);
                                        break;
                                    case 2:
                                        // Table 0 is mapped with the non-quantity layout (false),
                                        // so fraction and CALLOC-based shares are read from their
                                        // columns.
                                        loDatabase = ConvertDatatableToListForBonusall(loMergerDataset.Tables[0], false, "RDAT", tdUptodt);
                                        break;
                                    case 3:
                                        // Table 1 is handed to bllBeneficiaryDivAllocation
                                        // together with the start date. That class builds the POA
                                        // allocation rows.
                                        lomsavePOA = new bllBeneficiaryDivAllocation(CurrUserObj).GetPoaAllocation(loMergerDataset.Tables[1], tdStartdate);
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // On failure a small text file is written to the download folder.
                                // Its name and text come from Reports.StringTable format strings
                                // filled with the task number and the exception message. The
                                // exception is then rethrown so the task ends faulted and WaitAll
                                // reports it.
                                File.WriteAllText(string.Format(Reports.StringTable.Get(1113715), bllBase.getDownloadPath("", false), lnTaskno, bllBase.getFileName()), string.Format(Reports.StringTable.Get(456194), lnTaskno, ex.Message));
                                throw ex;
                            }
                        }, lnTask));
                    }
                
                //wait for all tasks till execution done
                try
                {
                    // Blocks until all four tasks end. If any task faulted, WaitAll throws one
                    // AggregateException holding every failure, after the others have finished.
                    System.Threading.Tasks.Task.WaitAll(mergerDemergerTasks.ToArray());
                }
                catch (AggregateException ae)
                {
                    // Joins each inner exception's message and stack trace into one string, writes
                    // it to the log with the current time, and rethrows it as a plain Exception,
                    // so callers never see the AggregateException itself.
                    string mcErrorMsg = string.Empty;
                    foreach (var exc in ae.InnerExceptions)
                    {
                        mcErrorMsg += exc.Message + "," + exc.StackTrace;
                    }
                    bllBase.WriteLog(Reports.StringTable.Get(216982), "getBonusallcdet --> " + mcErrorMsg + System.DateTime.Now.ToString(), Reports.StringTable.Get(14588), true, true);
                    throw new Exception(mcErrorMsg);
                }
                //list split
                List<List<modCombinecorporateaction>> ltComDemerData = Compressor.SplitIntoChunks(lomMergerdemerger, 50000);
                // Each result list is cut with a chunk size of 50000 items and serialized by
                // SerializeLargeData into a list of clsZipFile parts. The list is passed by ref,
                // so SerializeLargeData may replace or change the caller's chunk list.
                List<Model.clsZipFile> returnModel = Compressor.SerializeLargeData(ref ltComDemerData, "SPLIT", true);

                List<List<BonusallocationSC>> ltMergerData = Compressor.SplitIntoChunks(loDatabase, 50000);
                List<Model.clsZipFile> returnModel1 = Compressor.SerializeLargeData(ref ltMergerData, "SPLIT", true);

                List<List<BonusallocationSC>> ltDemergerData = Compressor.SplitIntoChunks(loDivdatabase, 50000);
                List<Model.clsZipFile> returnModel2 = Compressor.SerializeLargeData(ref ltDemergerData, "SPLIT", true);

                List<List<BeneficiaryDivAllocationSC>> ltPOAData = Compressor.SplitIntoChunks(lomsavePOA, 50000);
                List<Model.clsZipFile> returnModel3 = Compressor.SerializeLargeData(ref ltPOAData, "SPLIT", true);

                // The outer container order is corporate actions, bonus rows from table 0, POA
                // stock rows from table 2, then POA allocation rows.
                loListOut = Compressor.AddCollection(Compressor.ExeByte(returnModel), Compressor.ExeByte(returnModel1), Compressor.ExeByte(returnModel2), Compressor.ExeByte(returnModel3));
            }
            else
            {
                // Non-merger path. The caller's list is turned into a table and written as an XML
                // file with schema. Its path is passed to GetBonusallocation as input for the
                // calculation.
                loDatatable = XmlFileWriter.ListToDataTable(mList);
                loDatatable.Columns["CBENDPID"].ColumnName = "CBENDPID";
                loDatatable.Columns["CBENDPCODE"].ColumnName = "CBENDPCODE";
                // When allocating by quantity, the NMARGINAC column is renamed NCLALLOCATEDSHARES.
                // The values the caller put in that property then reach the procedure under the
                // allocated-shares name.
                loDatatable.Columns["NMARGINAC"].ColumnName = tblAllocatebyqty ? "NCLALLOCATEDSHARES" : "NMARGINAC";

                // The file name is the download path, a fixed prefix and a new Guid, with no
                // extension. Each call gets a distinct file.
                string lcSchemafile = bllBase.getDownloadPath("", false) + "XmlLLSchemafinal" + Guid.NewGuid();
                // DataTable.WriteXml throws InvalidOperationException when the table has no name,
                // so the name is set first. "SaveData" is also the element name in the written
                // XML.
                loDatatable.TableName = "SaveData";
                loDatatable.WriteXml(lcSchemafile, XmlWriteMode.WriteSchema);
                // The table is replaced so that the name and columns of the input table do not
                // carry over into the result table read below.
                loDatatable = new DataTable();

                List<BonusallocationSC> loDatabase = new List<BonusallocationSC>();
                
                // With scrip rows from the caller, one allocation runs per scrip and the results
                // are appended. Without them, a single allocation runs from the method's own scrip
                // and ratio arguments.
                if (mScrip.Count() > 0)
                {
                    foreach (ScripDataSC loitem in mScrip)
                    {
                        // Looks the scrip up by the item's ISIN, with the item's CALLOC as the
                        // second argument and false as the flag. Only the first returned row is
                        // used.
                        DataTable loDatatableScrip = new DAL.dalBonusallocation(CurrUserObj).Checkscrip(loitem.CISINCODE, loitem.CALLOC, "", false);
                        if (loDatatableScrip.Rows.Count > 0)
                        {
                            // The item's name and code are overwritten with the values found, so
                            // the list returned in the zip shows the resolved scrip.
                            loitem.CSCRIPNAME = Convert.ToString(loDatatableScrip.Rows[0]["CDESCRIPTION"]);
                            loitem.CSCRIPCODE = Convert.ToString(loDatatableScrip.Rows[0]["CSHCSCHEMECODE"]);
                            try
                            {
                                // Each scrip uses its own start and end ratio and valid-up-to
                                // date, and passes tnAngleselection through. Convert.ToInt16
                                // rounds a fractional ratio to the nearest integer, with ties
                                // going to the even one (2.5 becomes 2). It throws
                                // OverflowException beyond the Int16 range, and the catch below
                                // records that.
                                loDatatable = new DAL.dalBonusallocation(CurrUserObj).GetBonusallocation(tcExchange, tcBooktypecode, tnSettlement, Convert.ToString(loDatatableScrip.Rows[0]["CSHCSCHEMECODE"]), Convert.ToInt16(loitem.NSTARTRATIO), Convert.ToInt16(loitem.NENDRATIO), Convert.ToDateTime(loitem.tdValiduptodt), lcSchemafile, tnAvoidfraction, strOption, tblAllocatebyqty, tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, tbOnlyPOA, tnAngleselection, tlOnlyPool, tlRightsOption, tcRightsFilename, "", tnIncludeT1os);
                                List<BonusallocationSC> loDatabaseChk = new List<BonusallocationSC>();
                                loDatabaseChk = ConvertDatatableToListForBonusall(loDatatable, tblAllocatebyqty, strOption, Convert.ToDateTime(loitem.tdValiduptodt));
                                // loDatabase gathers the rows of every scrip that succeeds. A
                                // scrip that fails adds nothing.
                                loDatabase.AddRange(loDatabaseChk);
                                // CREMARKS is the per-scrip status the caller gets back in mScrip.
                                // It is "Processed" on success, and the catch stores an "Error : "
                                // text built from the message.
                                loitem.CREMARKS = "Processed";
                            }
                            catch (Exception ex)
                            {
                                // A failure is recorded on the item and the loop goes on, so the
                                // remaining scrips are still allocated.
                                loitem.CREMARKS = "Error : " + ex.Message.Substring(1);
                            }
                        }
                        else
                        {
                            // When the ISIN lookup returns no row, the item's code is set to its
                            // CALLOC value and it is marked "Invalid ISIN". No allocation call is
                            // made for it.
                            loitem.CSCRIPCODE = loitem.CALLOC;
                            loitem.CREMARKS = "Invalid ISIN";
                        }
                    }
                }
                else
                {
                    // Single-scrip run. Here the angle selection argument is the constant 1 rather
                    // than tnAngleselection.
                    loDatatable = new DAL.dalBonusallocation(CurrUserObj).GetBonusallocation(tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, lcSchemafile, tnAvoidfraction, strOption, tblAllocatebyqty, tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, tbOnlyPOA, 1, tlOnlyPool, tlRightsOption, tcRightsFilename, "", tnIncludeT1os);

                    // The comparison tlPoastock != false is true exactly when tlPoastock is true.
                    // Client-wise POA-only output has the POA column layout, so loadMdata maps it.
                    // Every other case uses the bonus layout.
                    if (tbOnlyPOA && tlPoastock != false && strOption == "ADAT")
                    {
                        loDatabase = loadMdata(loDatatable, strOption, tdUptodt);
                    }
                    else
                        loDatabase = ConvertDatatableToListForBonusall(loDatatable, tblAllocatebyqty, strOption, tdUptodt);
                }
                // The zip holds two entries: the allocation rows, then mScrip. mScrip is the
                // caller's own list, now carrying the code, name and remark changes made above.
                loListOut = Compressor.AddCollection(Compressor.ExeByte(loDatabase),
                                                     Compressor.ExeByte(mScrip));
            }
            return Compressor.Execute(loListOut);
        }

        /// <summary>
        /// Maps POA stock rows. Four columns are optional (CSHCSCHEMECODE, CDESCRIPTION,
        /// cPOABuyDate, cProducttype) and become empty strings when absent. Every other listed
        /// column must exist or the row indexer throws. Most quantities and amounts are kept as
        /// strings via bllBase.String.
        /// </summary>
        private List<BonusallocationSC> loadMdata(DataTable loDatatable, string strOption, DateTime tdUptodt)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                // dDivdate comes from cPOABuyDate when that column exists, otherwise from
                // cPOASellDate. The same table always takes one source for all its rows.
                ovReturn = loDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CCLIENTCODE = bllBase.String(c["cPOABenid"]),
                    CCLIENTNAME = bllBase.String(c["cPOAName"]),
                    CSCRIPCODE = bllBase.String(loDatatable.Columns.Contains("CSHCSCHEMECODE") ? c["CSHCSCHEMECODE"] : ""),
                    CSCRIPNAME = loDatatable.Columns.Contains("CDESCRIPTION") ? bllBase.String(c["CDESCRIPTION"]) : "",
                    CISINCODE = bllBase.String(c["CISINCODE"]),
                    CBRANCHCODE = bllBase.String(c["CBRCODE"]),
                    DBUYDATEFORDAYS = loDatatable.Columns.Contains("cPOABuyDate") ? bllBase.String(c["cPOABuyDate"]) : "",
                    DBUYDATE = bllBase.DateTime(c["dPOABuydt"]),
                    NBUYQUANTITY = bllBase.Double(c["nPOABuyqty"]),
                    NBUYNETRATE = bllBase.Double(c["nPOABuyrate"]),

                    NPRODUCTCODE = BLLConverter.GetInt32(c, ("NPRODUCTCODE")),

                    NCUTOFFRATE = bllBase.String(c["NPOACUTOFFRATE"]),
                    NBOUGHTAMT = bllBase.String(c["nPOABoughtamt"]),
                    DSELLDATE = bllBase.String(c["dPOASelldt"]),
                    DSELLDATEFORDAYS = bllBase.String(c["cPOASellDate"]),
                    NSELLQUANTITY = bllBase.String(c["nPOASellqty"]),
                    NSELLNETRATE = bllBase.String(c["nPOASellrate"]),
                    NSALESAMT = bllBase.String(c["nPOASalesamt"]),
                    NSHORTPRLO = bllBase.String(c["nPOAShortpr"]),
                    NLONGPRLO = bllBase.String(c["nPOALongpr"]),
                    NCUTOFFLONGPRLO = bllBase.String(c["NPOACUTOFFLONGPR"]),
                    NSPECPRLO = bllBase.String(c["nPOASpecpr"]),
                    NNOOFDAYS = bllBase.String(c["nNoofdays"]),
                    NSTOCKQUANTITY = bllBase.String(c["nPOAStockQuantity"]),

                    NBOUGHTQTY = bllBase.String(c["NPOABOUGHTQTY"]),
                    NSOLDQTY = bllBase.String(c["NPOASOLDQTY"]),
                    NBOUGHTAMOUNT = bllBase.String(c["NPOABOUGHTAMOUNT"]),

                    NSOLDAMOUNT = bllBase.String(c["NPOASOLDAMOUNT"]),
                    NSHORTPRLOTOTAL = bllBase.String(c["nPOAShortprTotal"]),
                    NLONGPRLOTOTAL = bllBase.String(c["NPOALONGPRTOTAL"]),
                    NCUTOFFLONGPRLOTOTAL = bllBase.String(c["NPOACUTOFFLONGPRTOTAL"]),
                    NSPECPRLOTOTAL = bllBase.String(c["NPOASPECPRTOTAL"]),
                    NOSPURCHQTY = bllBase.String(c["NPOAOSPURCHQTY"]),
                    NOSSALESQTY = bllBase.String(c["NPOAOSSALESQTY"]),
                    NOSPURCHVALUE = bllBase.String(c["NPOAOSPURCHVALUE"]),
                    NOSSALESVALUE = bllBase.String(c["NPOAOSSALESVALUE"]),
                    NGLOBALSHRTBOUGHTAMOUNT = bllBase.String(c["NPOAGLOBSHRTBOUGHTAMOUNT"]),
                    NGLOBALSHRTSOLDAMOUNT = bllBase.String(c["NPOAGLOBSHRTSOLDAMOUNT"]),
                    NGLOBALLONGBOUGHTAMOUNT = bllBase.String(c["NPOAGLOBLONGBOUGHTAMOUNT"]),
                    NGLOBALLONGSOLDAMOUNT = bllBase.String(c["NPOAGLOBLONGSOLDAMOUNT"]),
                    NGLOBALSPECBOUGHTAMOUNT = bllBase.String(c["NPOAGLOBSPECBOUGHTAMOUNT"]),
                    NGLOBALSPECSOLDAMOUNT = bllBase.String(c["NPOAGLOBSPECSOLDAMOUNT"]),
                    NGLOBALSHORTPRLOTOTAL = bllBase.String(c["NPOAGLOBSHORTPRTOTAL"]),
                    NGLOBALLONGPRLOTOTAL = bllBase.String(c["NPOAGLOBLONGPRTOTAL"]),
                    NGLOBALCUTOFFLONGPRLOTOTAL = bllBase.String(c["NPOAGLOBCUTOFFLONGPRTOTAL"]),
                    NGLOBALSPECPRLOTOTAL = bllBase.String(c["NPOAGLOBSPECPRTOTAL"]),
                    NERRORFLAG = bllBase.String(c["NPOAERRORFLAG"]),

                    dDivdate = loDatatable.Columns.Contains("cPOABuyDate") ? bllBase.DateTime(c["cPOABuyDate"]) : bllBase.DateTime(c["cPOASellDate"]),
                    cProducttype = loDatatable.Columns.Contains("cProducttype") ? bllBase.String(c["cProducttype"]) : "",

                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Convert datatable To List...
        /// </summary>
        private static List<BonusallocationSC> ConvertDatatableToListForBonusall(DataTable vDatatable, bool tblAllocatebyqty, string strOption, DateTime tdUptodt)
        {
            // Two layouts are chosen by tblAllocatebyqty. Without it, fraction and cumulative
            // columns are read, and shares count only for rows marked CALLOC "Y". With it, shares
            // are read directly, CALLOC is forced to "N" and the fraction fields are zero.
            List<BonusallocationSC> ovReturn = null;

            try
            {
                if (!tblAllocatebyqty)
                {
                    // Non-quantity layout. NMARGINAC, NCUMULTOTAL, NFRACTIONQTY, CALLOCATIONFOR
                    // and dDivdate are optional and fall back to 0, 0, 0, an empty string and
                    // tdUptodt. The dDivdate fallback is why the caller's date is passed in.
                    ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                    {
                        CBENDPCODE = bllBase.String(c["CBENDPCODE"]),
                        CBENDPID = bllBase.String(c["CBENDPID"]),
                        CCLIENTCODE = bllBase.String(c["CCLIENTCODE"]),
                        CCLIENTNAME = bllBase.String(c["CCLIENTNAME"]),
                        CSCRIPCODE = bllBase.String(c["CSCRIPCODE"]),
                        CSCRIPNAME = bllBase.String(c["CSCRIPNAME"]),
                        CBRCODE = bllBase.String(c["CBRCODE"]),
                        CISINCODE = bllBase.String(c["CISINCODE"]),
                        CFAMILY = bllBase.String(c["CFAMILY"]),
                        CDEALER = bllBase.String(c["CDEALERCODE"]),
                        CTEAMLEADER = bllBase.String(c["CTEAMLEADER"]),
                        CINTRODUCER = bllBase.String(c["CINTRODUCER"]),
                        CRELATIONSHIP = bllBase.String(c["CRELATIONSHIP"]),
                        CSUBFAMILY = bllBase.String(c["CSUBFAMILY"]),
                        NHOLDINGQTY = Convert.ToDouble(bllBase.Int64(c["NHOLDINGQTY"])),
                        NPRODUCTCODE = bllBase.Int32(c["NPRODUCTCODE"]),

                        NTRANSACTION = bllBase.Int64(c["NTRANSACTION"]),
                        NMARGINAC = vDatatable.Columns.Contains("NMARGINAC") ? bllBase.Int32(c["NMARGINAC"]) : 0,
                        CSTKADJUSTBRCODE = bllBase.String(c["CSTKADJUSTBRCODE"]),
                        NQTYFRACTION = bllBase.Int32(c["NQTYFRACTION"]),
                        NCLALLOCATEDSHARES = Convert.ToDouble(bllBase.String(c["CALLOC"]) == "Y" ? bllBase.Int64(c["NCLALLOCATEDSHARES"]) : 0),
                        CALLOC = bllBase.String(c["CALLOC"]),
                        NCUMULTOTAL = Convert.ToInt64(vDatatable.Columns.Contains("NCUMULTOTAL") ? bllBase.Int32(c["NCUMULTOTAL"]) : 0),
                        NFRACTIONQTY = Convert.ToInt64(vDatatable.Columns.Contains("NFRACTIONQTY") ? bllBase.Int32(c["NFRACTIONQTY"]) : 0),
                        CALLOCATIONFOR = vDatatable.Columns.Contains("CALLOCATIONFOR") ? bllBase.String(c["CALLOCATIONFOR"]) : "",
                        dDivdate = vDatatable.Columns.Contains("dDivdate") ? bllBase.DateTime(c["dDivdate"]) : tdUptodt,
                    }).ToList();
                }
                else
                {
                    // Quantity layout. NCLALLOCATEDSHARES is read as given, with no CALLOC test.
                    // CALLOCATIONFOR and dDivdate are not set, so they keep the model's defaults.
                    ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                    {
                        CBENDPCODE = bllBase.String(c["CBENDPCODE"]),
                        CBENDPID = bllBase.String(c["CBENDPID"]),
                        CCLIENTCODE = bllBase.String(c["CCLIENTCODE"]),
                        CCLIENTNAME = bllBase.String(c["CCLIENTNAME"]),
                        CSCRIPCODE = bllBase.String(c["CSCRIPCODE"]),
                        CSCRIPNAME = bllBase.String(c["CSCRIPNAME"]),
                        CBRCODE = bllBase.String(c["CBRCODE"]),
                        CISINCODE = bllBase.String(c["CISINCODE"]),
                        CFAMILY = bllBase.String(c["CFAMILY"]),
                        CDEALER = bllBase.String(c["CDEALERCODE"]),
                        CTEAMLEADER = bllBase.String(c["CTEAMLEADER"]),
                        CINTRODUCER = bllBase.String(c["CINTRODUCER"]),
                        CRELATIONSHIP = bllBase.String(c["CRELATIONSHIP"]),
                        CSUBFAMILY = bllBase.String(c["CSUBFAMILY"]),
                        NHOLDINGQTY = Convert.ToDouble(bllBase.Int64(c["NHOLDINGQTY"])),
                        NPRODUCTCODE = bllBase.Int32(c["NPRODUCTCODE"]),
                        NTRANSACTION = bllBase.Int64(c["NTRANSACTION"]),
                        NMARGINAC = vDatatable.Columns.Contains("NMARGINAC") ? bllBase.Int32(c["NMARGINAC"]) : 0,
                        CSTKADJUSTBRCODE = bllBase.String(c["CSTKADJUSTBRCODE"]),
                        NQTYFRACTION = 0,
                        NCLALLOCATEDSHARES = bllBase.Double(c["NCLALLOCATEDSHARES"]),
                        CALLOC = "N",
                        NCUMULTOTAL = 0,
                        NFRACTIONQTY = 0,
                    }).ToList();
                }
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// To save the Bonus allocation details
        /// </summary>
        public string genBonusallocatesaved(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate,
            string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, double tnBonusRate, bool tblAllocatebyqty, bool tlPOAstock, bool tlOnlypoa, string tcPOABooktypecode, DateTime tdEntrydate, int tnStartratio, int tnEndratio, int tnAvoidfraction,
            int tnOpenSettlement, DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype, int tnFundedstockVallan, out clsZipFile loListout)
        {
            // The history texts differ only in the numeric code. The POADEST option matches none
            // of these tests and writes no entry.
            if (strOption == "RDAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation to DP: " + Convert.ToString(tcScripcode), 1306, "0", "", "", 0, true, 1);
            else if (strOption == "MDAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation to DP: " + Convert.ToString(tcScripcode), 1308, "0", "", "", 0, true, 1);
            else if (strOption == "ADAT")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Bonus allocation to DP: " + Convert.ToString(tcScripcode), 1310, "0", "", "", 0, true, 1);
            else if (strOption == "MERG")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Merger Allocation: ", 1310, "0", "", "", 0, true, 1);

            // These lists are filled only on the MERG path. The other options work through
            // loDatatable instead.
            List<modCombinecorporateaction> lmMergerdemerger = new List<modCombinecorporateaction>();
            List<BonusallocationSC> loDatabase = new List<BonusallocationSC>();
            List<BonusallocationSC> loDivdatabase = new List<BonusallocationSC>();
            List<BeneficiaryDivAllocationSC> lomsavePOA = new List<BeneficiaryDivAllocationSC>();

            loListout = new clsZipFile();
            string lcresult = string.Empty;
            DataTable loDatatable = new System.Data.DataTable();
            string lcErrormsg = string.Empty;
            // The caller's name is resolved inside the download folder by GetDownloadFilePath,
            // which throws ArgumentException for a blank name or one leading outside it. The file
            // bytes are then decompressed before deserialization.
            byte[] fileBytesPart1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] uncompressedfileBytePart1 = Compressor.getUncompressByteArray(fileBytesPart1);

            //Merger & Demerger
            if (strOption.Equals("POADEST"))
            {
                // POADEST carries a list of POA allocation rows. Its table then takes the
                // non-merger save path below with strOption "POADEST".
                lomsavePOA = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<BeneficiaryDivAllocationSC>;
                loDatatable = XmlFileWriter.ListToDataTable(lomsavePOA);
            }
            else if (strOption.Equals("MERG"))
            {
                // MERG carries a container of four entries, each compressed on its own. They are
                // read by position: bonus rows, the second bonus list, POA allocation rows, then
                // corporate actions. A shorter container makes the indexer throw.
                List<ListContainer> returnModel = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<ListContainer>;

                loDatabase = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(returnModel[0].ListItem)) as List<BonusallocationSC>;
                loDivdatabase = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(returnModel[1].ListItem)) as List<BonusallocationSC>;
                lomsavePOA = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(returnModel[2].ListItem)) as List<BeneficiaryDivAllocationSC>;
                lmMergerdemerger = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(returnModel[3].ListItem)) as List<modCombinecorporateaction>;
            }
            else
            {
                // All other options carry a plain BonusallocationSC list, which becomes the table
                // saved below.
                List<BonusallocationSC> returnModel2 = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<BonusallocationSC>;
                loDatatable = XmlFileWriter.ListToDataTable(returnModel2);
            }

            //Merger & Demerger
            if (strOption == "MERG")
            {
                // lcresult1 holds the result of the most recent save call. It is checked right
                // after each call within the same task.
                string lcresult1 = string.Empty;

                DataTable ldtbClearingData = new DataTable();
                string lcClearingExchCode = string.Empty;
                string lcClearingBookType = string.Empty;
                int lcClearingSettlon = 0;

                // When no clearing row exists, the code and book type stay empty and the
                // settlement stays 0, and those defaults are passed on.
                ldtbClearingData = new DAL.dalBonusallocation(CurrUserObj).getClearingExchsett(tcExchcode, tcBooktypecode, tnSettlement);
                if (ldtbClearingData.Rows.Count > 0)
                {
                    lcClearingExchCode = Convert.ToString(ldtbClearingData.Rows[0]["cClearingExch"]);
                    lcClearingBookType = Convert.ToString(ldtbClearingData.Rows[0]["cClearingBooktype"]);
                    lcClearingSettlon = Convert.ToInt32(ldtbClearingData.Rows[0]["nClearingSettno"]);
                }

                // Three save tasks work on the one shared action list. Each task updates cSuccess
                // and nProcessed only on actions whose cInternalpurpose matches its own
                // Reports.StringTable text.
                var mergerDemergerTasks = new List<System.Threading.Tasks.Task>();
                List<ListContainer> loListOut = new List<ListContainer>();
                // Tasks are created only when a file name was given. With an empty task list,
                // WaitAll returns at once and the actions go back unchanged.
                if (!string.IsNullOrWhiteSpace(tcXmlfile))
                {
                    for (int lnTask = 0; lnTask <= 2; lnTask++)
                    {
                        // As in the load path, the task number travels as state, so each task
                        // keeps its own value of the shared loop variable.
                        mergerDemergerTasks.Add(System.Threading.Tasks.Task.Factory.StartNew(loTask =>
                        {
                            int lnTaskno = (int)loTask;
                            try
                            {
                                switch (lnTaskno)
                                {
                                    // Task 0 handles actions of its purpose that are not yet
                                    // processed (nProcessed other than 1). Each one gets its own
                                    // XML file of the bonus rows for its scrip and its own save
                                    // call. Actions already processed only receive a
                                    // Reports.StringTable message.
                                    case 0:
                                        {
                                            string lcMergerfile = string.Empty;
                                            DataTable loMergertable = new DataTable();
                                            foreach (modCombinecorporateaction loAction in lmMergerdemerger)
                                            {
                                                if (loAction.cInternalpurpose == Reports.StringTable.Get(207291))
                                                {
                                                    if (loAction.nProcessed != 1)
                                                    {
                                                        // When the first list is null or empty, pending
                                                        // actions of this purpose are skipped and keep
                                                        // whatever cSuccess they came with.
                                                        if (loDatabase != null && loDatabase.Count > 0)
                                                        {
                                                            // Rows are matched to the action by exact,
                                                            // case-sensitive equality of scrip code.
                                                            List<BonusallocationSC> loScripdata = loDatabase.Where(x => x.CSCRIPCODE.ToString() == loAction.cScripcode).ToList();
                                                            loMergertable = XmlFileWriter.ListToDataTable(loScripdata);
                                                            loMergertable.TableName = "SaveData";
                                                            lcMergerfile = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
                                                            loMergertable.WriteXml(lcMergerfile, XmlWriteMode.WriteSchema);
                                                            // The new scrip details come from the method
                                                            // arguments, the bonus rate is 0, several values are
                                                            // fixed Reports.StringTable texts, the ratios are
                                                            // the action's own converted to Int16, and the
                                                            // opening settlement is tnSettlement.
                                                            lcresult1 = new DAL.dalBonusallocation(CurrUserObj).GetBonusallocationsaved(tcExchcode, tcBooktypecode, tnSettlement, tdUpdate, vcxmlldlocation, lcMergerfile, loAction.cScripcode, Reports.StringTable.Get(1114628), tdTransactiondate, tdDematdate,
                                                                tcNewScripcode, tcNewScripname, tcNewIsincode, Reports.StringTable.Get(1114633), 0d, false, true, true, Reports.StringTable.Get(10618), lcClearingExchCode, lcClearingBookType, lcClearingSettlon,
                                                                tdTransactiondate, Convert.ToInt16(loAction.nStartratio), Convert.ToInt16(loAction.nEndratio), tnAvoidfraction, tnSettlement, tdPOADate, tnFundedstock, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan);
                                                            // Any result containing the letter S, such as
                                                            // "SUCCESS", marks the action processed. Otherwise
                                                            // HasError decides whether its message becomes the
                                                            // status. A result that is neither leaves cSuccess
                                                            // as it was.
                                                            if (lcresult1.Contains("S"))
                                                            {
                                                                loAction.cSuccess = "Processed";
                                                                loAction.nProcessed = 1;
                                                            }
                                                            else if (DAL.ErrorHelper.HasError(lcresult1, out lcErrormsg))
                                                            {
                                                                loAction.cSuccess = lcErrormsg;
                                                            }
                                                        }
                                                    }
                                                    else
                                                        loAction.cSuccess = Reports.StringTable.Get(1114676);
                                                }
                                            }
                                        }
                                        break;
                                    // Task 1 mirrors task 0 for its own purpose and the second
                                    // list. It differs in these ways: the table and file prefix
                                    // come from Reports.StringTable, the new scrip details come
                                    // from the action, tnBonusRate is passed through, and the
                                    // opening settlement is tnSettlement + 1 (settlement 5 gives
                                    // 6).
                                    case 1:
                                        {
                                            string lcDemergerfile = string.Empty;
                                            DataTable loDemergertable = new DataTable();
                                            foreach (modCombinecorporateaction loAction in lmMergerdemerger)
                                            {
                                                if (loAction.cInternalpurpose == Reports.StringTable.Get(12657))
                                                {
                                                    if (loAction.nProcessed != 1)
                                                    {
                                                        if (loDivdatabase != null && loDivdatabase.Count > 0)
                                                        {
                                                            List<BonusallocationSC> loScripdata = loDivdatabase.Where(x => x.CSCRIPCODE.ToString() == loAction.cScripcode).ToList();
                                                            loDemergertable = XmlFileWriter.ListToDataTable(loScripdata);
                                                            loDemergertable.TableName = Reports.StringTable.Get(1114703);
                                                            lcDemergerfile = bllBase.getDownloadPath("", false) + Reports.StringTable.Get(900092) + Guid.NewGuid();
                                                            loDemergertable.WriteXml(lcDemergerfile, XmlWriteMode.WriteSchema);
                                                            lcresult1 = new DAL.dalBonusallocation(CurrUserObj).GetBonusallocationsaved(tcExchcode, tcBooktypecode, tnSettlement, tdUpdate, vcxmlldlocation, lcDemergerfile, loAction.cScripcode, Reports.StringTable.Get(1114720), tdTransactiondate, tdDematdate,
                                                                loAction.cNewscripcode, loAction.cNewscripname, loAction.cNewisincode, Reports.StringTable.Get(1114725), tnBonusRate, false, true, true, Reports.StringTable.Get(10618), lcClearingExchCode, lcClearingBookType, lcClearingSettlon,
                                                                tdTransactiondate, Convert.ToInt16(loAction.nStartratio), Convert.ToInt16(loAction.nEndratio), tnAvoidfraction, tnSettlement + 1, tdPOADate, tnFundedstock, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan);
                                                            if (lcresult1.Contains("S"))
                                                            {
                                                                loAction.cSuccess = "Processed";
                                                                loAction.nProcessed = 1;
                                                            }
                                                            else if (DAL.ErrorHelper.HasError(lcresult1, out lcErrormsg))
                                                            {
                                                                loAction.cSuccess = lcErrormsg;
                                                            }
                                                        }
                                                    }
                                                    else
                                                        loAction.cSuccess = Reports.StringTable.Get(1114768);
                                                }
                                            }
                                        }
                                        break;
                                    // Task 2 saves every POA allocation row in one call, then
                                    // gives that one outcome to each action whose purpose matches
                                    // its text. With no POA rows, no call is made and those
                                    // actions are left as they were.
                                    case 2:
                                        {
                                            string lcPOAfile = string.Empty;
                                            DataTable loPOAtable = new DataTable();
                                            if (lomsavePOA != null && lomsavePOA.Count > 0)
                                            {
                                                loPOAtable = XmlFileWriter.ListToDataTable(lomsavePOA);
                                                loPOAtable.TableName = Reports.StringTable.Get(219566);
                                                lcPOAfile = bllBase.getDownloadPath("", false) + Reports.StringTable.Get(1114793) + Guid.NewGuid();
                                                loPOAtable.WriteXml(lcPOAfile, XmlWriteMode.WriteSchema);
                                                // The final true argument and tdPOADate are passed
                                                // to SavePOAAllocation as they stand. The file holds
                                                // all POA rows, not a per-scrip subset.
                                                lcresult1 = new DAL.dalBeneficiarydivallocation(CurrUserObj).SavePOAAllocation(lcPOAfile, tdPOADate, true);
                                                foreach (modCombinecorporateaction loAction in lmMergerdemerger)
                                                {
                                                    if (loAction.cInternalpurpose == Reports.StringTable.Get(30429))
                                                    {
                                                        if (lcresult1.Contains("S"))
                                                        {
                                                            loAction.cSuccess = "Processed";
                                                            loAction.nProcessed = 1;
                                                        }
                                                        else if (DAL.ErrorHelper.HasError(lcresult1, out lcErrormsg))
                                                        {
                                                            loAction.cSuccess = lcErrormsg;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Same failure handling as in the load path: a per-task text file
                                // in the download folder, then a rethrow so WaitAll gathers it.
                                File.WriteAllText(string.Format(Reports.StringTable.Get(1114800), bllBase.getDownloadPath("", false), lnTaskno, bllBase.getFileName()), string.Format(Reports.StringTable.Get(456194), lnTaskno, ex.Message));
                                throw ex;
                            }
                        }, lnTask));
                    }
                }
                
                // Waits for all three save tasks. Failures are logged together and rethrown as one
                // Exception, and in that case the out zip stays the empty clsZipFile created
                // above.
                try
                {
                    System.Threading.Tasks.Task.WaitAll(mergerDemergerTasks.ToArray());
                }
                catch (AggregateException ae)
                {
                    string mcErrorMsg = string.Empty;
                    foreach (var exc in ae.InnerExceptions)
                    {
                        mcErrorMsg += exc.Message + "," + exc.StackTrace;
                    }
                    bllBase.WriteLog(Reports.StringTable.Get(217979), "genBonusallocatesaved --> " + mcErrorMsg + System.DateTime.Now.ToString(), Reports.StringTable.Get(14588), true, true);
                    throw new Exception(mcErrorMsg);
                }

                // Only the action list, with the statuses the tasks set, is returned through
                // loListout. The caller reads the per-action outcome from there.
                loListOut = Compressor.AddCollection(Compressor.ExeByte(lmMergerdemerger));
                loListout = Compressor.Execute(loListOut);

            }
            else
            {
                // Non-merger save. The table from the caller's file is written as XML with schema
                // under a new Guid file name, and that path goes to the save procedure.
                loDatatable.TableName = "SaveData";
                string loFilepath = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
                loDatatable.WriteXml(loFilepath, XmlWriteMode.WriteSchema);

                //Get Clearing Exchange Details
                string lcClearingExchCode = string.Empty;
                string lcClearingBookType = string.Empty;
                int lcClearingSettlon = 0;
                // Finds the clearing exchange, book type and settlement for the trading exchange
                // and settlement. Without a row, empty values and 0 are passed.
                System.Data.DataTable dtbClearingData = new DAL.dalBonusallocation(CurrUserObj).getClearingExchsett(tcExchcode, tcBooktypecode, tnSettlement);
                if (dtbClearingData.Rows.Count > 0)
                {
                    lcClearingExchCode = Convert.ToString(dtbClearingData.Rows[0]["cClearingExch"]);
                    lcClearingBookType = Convert.ToString(dtbClearingData.Rows[0]["cClearingBooktype"]);
                    lcClearingSettlon = Convert.ToInt32(dtbClearingData.Rows[0]["nClearingSettno"]);
                }

                // Every caller argument is passed through unchanged, together with the clearing
                // details looked up just above.
                lcresult = new DAL.dalBonusallocation(CurrUserObj).GetBonusallocationsaved(tcExchcode, tcBooktypecode, tnSettlement, tdUpdate, vcxmlldlocation, loFilepath, tcScripcode, tcTranBooktypecode, tdTransactiondate, tdDematdate,
              tcNewScripcode, tcNewScripname, tcNewIsincode, strOption, tnBonusRate, tblAllocatebyqty, tlPOAstock, tlOnlypoa, tcPOABooktypecode, lcClearingExchCode, lcClearingBookType, lcClearingSettlon, tdEntrydate, tnStartratio, tnEndratio, tnAvoidfraction, tnOpenSettlement, tdPOADate,
              tnFundedstock, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan);

                // An error result is raised as an exception. Otherwise the method returns the out
                // message HasError produced.
                if (DAL.ErrorHelper.HasError(lcresult, out lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            return lcErrormsg;
        }


        /// <summary>
        /// Reads the caller's compressed file and saves it one of two ways. For MERG it is a
        /// corporate action list whose status the DAL updates. Otherwise it is a bonus list
        /// credited through the DAL saveLiquidbees procedure along with the clearing details.
        /// </summary>
        public string saveLiquidbees(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, string tcOption)
        {
            // One history entry, with code 2519, is written for both options.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Liquidbees Credited: " + Convert.ToString(tcScripcode), 2519, "0", "", "", 0, true, 1);
            System.Data.DataTable loDatatable = new System.Data.DataTable();
            string lcresult = string.Empty;
            string lcErrormsg = string.Empty;

            // As in the other save methods, the file name is resolved inside the download folder,
            // and an invalid name throws ArgumentException before anything is read.
            byte[] fileBytesPart1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] uncompressedfileBytePart1 = Compressor.getUncompressByteArray(fileBytesPart1);

            if (tcOption.Equals("MERG"))
            {
                List<modCombinecorporateaction> loDatabase = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<modCombinecorporateaction>;
                loDatatable = XmlFileWriter.ListToDataTable(loDatabase);
            }
            else
            {
                List<BonusallocationSC> returnModel2 = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<BonusallocationSC>;
                loDatatable = XmlFileWriter.ListToDataTable(returnModel2);
            }

            // The list from either branch is written under the table name "SaveData" to a fresh
            // Guid-named file, which both DAL calls below take as input.
            loDatatable.TableName = "SaveData";
            string loFilepath = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
            loDatatable.WriteXml(loFilepath, XmlWriteMode.WriteSchema);

            string lcClearingExchCode = string.Empty;
            string lcClearingBookType = string.Empty;
            int lcClearingSettlon = 0;
            System.Data.DataTable dtbClearingData = new DAL.dalBonusallocation(CurrUserObj).getClearingExchsett(tcExchcode, tcBooktypecode, tnSettlement);
            if (dtbClearingData.Rows.Count > 0)
            {
                lcClearingExchCode = Convert.ToString(dtbClearingData.Rows[0]["cClearingExch"]);
                lcClearingBookType = Convert.ToString(dtbClearingData.Rows[0]["cClearingBooktype"]);
                lcClearingSettlon = Convert.ToInt32(dtbClearingData.Rows[0]["nClearingSettno"]);
            }

            if (tcOption == "MERG")
            {
                // The MERG path sends only the file of corporate actions. The clearing values
                // looked up above are not part of this call.
                var result = new DAL.dalBonusallocation(CurrUserObj).UpdateCorporateactionstatus(loFilepath);

                // An exact "SUCCESS" result skips the error check. Any other result is tested by
                // HasError, and an error is thrown.
                if (result != "SUCCESS" && DAL.ErrorHelper.HasError(result, out lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

                return lcErrormsg;
            }
            else
            {
                // The non-MERG path passes the update date, exchange, both book types, settlement,
                // scrip, the download location, the file path and the clearing details.
                var result = new DAL.dalBonusallocation(CurrUserObj).saveLiquidbees(tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, vcxmlldlocation, loFilepath, lcClearingExchCode, lcClearingBookType, lcClearingSettlon);

                if (DAL.ErrorHelper.HasError(result, out lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

                return lcErrormsg;
            }
        }
        /// <summary>
        /// Returns "S" when Checkscrip finds at least one row for the ISIN, scrip and client, with
        /// the flag true, and "F" when it finds none. Note that the scrip code is the second
        /// argument here.
        /// </summary>
        public string checkisincode(string tcisincode, string tcClientcode, string tcScripcode)
        {
            string mcresult = string.Empty;
            DataTable loDatatable = new DataTable();
            loDatatable = new DAL.dalBonusallocation(CurrUserObj).Checkscrip(tcisincode, tcScripcode, tcClientcode, true);
            if (loDatatable.Rows.Count > 0)
            {
                mcresult = "S";
            }
            else
            {
                mcresult = "F";
            }
            return mcresult;
        }

        /// <summary>
        /// Writes the caller's list as an XML input file, runs the scrip demerger procedure with
        /// it, and maps the result. It returns the bare list through Compressor.Execute, without a
        /// ListContainer around it.
        /// </summary>
        public clsZipFile getScripDemerger(List<BonusallocationSC> mList, string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, bool tlPoastock, bool tlOnlyPOA)
        {
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Scrip Demerger Report: " + Convert.ToString(tcScripcode), 1560, "0", "", "", 0, true, 1);
            System.Data.DataTable loDatatable = new System.Data.DataTable();
            // The caller's rows become the "SaveData" table. Its file path is the loFilepath
            // argument of getScripDemerger.
            loDatatable = XmlFileWriter.ListToDataTable(mList);
            loDatatable.Columns["CBENDPID"].ColumnName = "CBENDPID";
            loDatatable.Columns["CBENDPCODE"].ColumnName = "CBENDPCODE";
            loDatatable.Columns["NMARGINAC"].ColumnName = "NMARGINAC";
            string loFilepath = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
            loDatatable.TableName = "SaveData";
            loDatatable.WriteXml(loFilepath, XmlWriteMode.WriteSchema);
            loDatatable = new DataTable();

            loDatatable = new DAL.dalBonusallocation(CurrUserObj).getScripDemerger(tcScripcode, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, tlMaincompanyclosure, loFilepath, tlPoastock, tlOnlyPOA);
            List<BonusallocationSC> loDatabase = new List<BonusallocationSC>();

            // Only when both POA stock and POA-only are set is the POA layout in loadMdata used.
            // Any other combination uses the demerger layout.
            if (tlPoastock && tlOnlyPOA)
            {
                loDatabase = loadMdata(loDatatable, "", tdUptodt);
            }
            else
                loDatabase = ConvertDatatableToListForDemerger(loDatatable);

            return Compressor.Execute(loDatabase);

        }

        /// <summary>
        /// Maps demerger rows. The allocated-shares and allocation-for columns are named by
        /// Reports.StringTable texts. NHOLDINGQTY is read as a Double here, while the bonus mapper
        /// reads it through Int64. Only NMARGINAC is optional and falls back to 0.
        /// </summary>
        private static List<BonusallocationSC> ConvertDatatableToListForDemerger(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CCLIENTCODE = bllBase.String(c["CCLIENTCODE"]),
                    CCLIENTNAME = bllBase.String(c["CCLIENTNAME"]),
                    CBRCODE = bllBase.String(c["CBRCODE"]),
                    CDEALER = bllBase.String(c["CDEALERCODE"]),
                    CBENDPCODE = bllBase.String(c["CBENDPCODE"]),
                    CBENDPID = bllBase.String(c["CBENDPID"]),
                    CFAMILY = bllBase.String(c["CFAMILY"]),
                    CINTRODUCER = bllBase.String(c["CINTRODUCER"]),
                    CISINCODE = bllBase.String(c["CISINCODE"]),
                    CRELATIONSHIP = bllBase.String(c["CRELATIONSHIP"]),
                    CSCRIPCODE = bllBase.String(c["CSCRIPCODE"]),
                    CSCRIPNAME = bllBase.String(c["CSCRIPNAME"]),
                    CSUBFAMILY = bllBase.String(c["CSUBFAMILY"]),
                    CTEAMLEADER = bllBase.String(c["CTEAMLEADER"]),
                    NPRODUCTCODE = bllBase.Int32(c["NPRODUCTCODE"]),
                    CSTKADJUSTBRCODE = bllBase.String(c["CSTKADJUSTBRCODE"]),
                    NHOLDINGQTY = bllBase.Double(c["NHOLDINGQTY"]),
                    NCLALLOCATEDSHARES = Convert.ToDouble(bllBase.Int64(c[Reports.StringTable.Get(1114865)])),
                    NMARGINAC = vDatatable.Columns.Contains("NMARGINAC") ? bllBase.Int32(c["NMARGINAC"]) : 0,
                    CALLOCATIONFOR = bllBase.String(c[Reports.StringTable.Get(1114902)]),
                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Expects a container of two compressed lists. The first is written as "SaveData", the
        /// second as "Membervalue", each to its own Guid-named XML file, and both paths go to the
        /// save procedure. An error result is thrown.
        /// </summary>
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcXmlfile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPOADate, int tnAvoidfraction)
        {
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Scrip Demerger: " + Convert.ToString(tcScripcode), 1560, "0", "", "", 0, true, 1);
            System.Data.DataTable loDatatable = new System.Data.DataTable();
            string lcresult = string.Empty;
            string lcErrormsg = string.Empty;
            // The name is resolved inside the download folder first. A container with fewer than
            // two entries makes the ListOut indexer throw.
            byte[] fileBytesPart1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] uncompressedfileBytePart1 = Compressor.getUncompressByteArray(fileBytesPart1);
            List<ListContainer> ListOut = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<ListContainer>;
            List<BonusallocationSC> oBenLedData = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(ListOut[0].ListItem)) as List<BonusallocationSC>;
            List<BonusallocationSC> oMemLedData = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(ListOut[1].ListItem)) as List<BonusallocationSC>;
            loDatatable = XmlFileWriter.ListToDataTable(oBenLedData);
            loDatatable.TableName = "SaveData";
            string loFilepath = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
            loDatatable.WriteXml(loFilepath, XmlWriteMode.WriteSchema);
            System.Data.DataTable loDatatable1 = new System.Data.DataTable();
            loDatatable1 = XmlFileWriter.ListToDataTable(oMemLedData);
            loDatatable1.TableName = "Membervalue";
            string lcScripfile = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
            loDatatable1.WriteXml(lcScripfile, XmlWriteMode.WriteSchema);

            // The main company closure flag, both POA flags, the opening settlement, the POA date
            // and the fraction setting are passed through unchanged with the two file paths.
            lcresult = new DAL.dalBonusallocation(CurrUserObj).getScripDemergerSave(tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, vcxmlldlocation, loFilepath, tnMaincompanyclose, tcPOABooktypecode, tlPoastock, tdEntrydate, lcScripfile, tlOnlyPoastock, tnOpensettlement, tdPOADate, tnAvoidfraction);
            if (DAL.ErrorHelper.HasError(lcresult, out lcErrormsg))
            {
                throw new Exception(lcErrormsg);
            }
            return lcErrormsg;
        }

        /// <summary>
        /// Reads a LiquidBeesSc list from the caller's compressed file, writes it as an XML input
        /// file, and passes that file to getLiquidBeesdetails. It returns the mapped rows packed as
        /// a single list.
        /// </summary>
        public clsZipFile getLiquidbees(string tcXmlfilename, string tcExchange, string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdUptodt)
        {
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CBONALLOCATION", "Liquidbees Report: " + Convert.ToString(tcScripcode), 2519, "0", "", "", 0, true, 1);
            System.Data.DataTable loDatatable = new System.Data.DataTable();
            System.Data.DataTable loDatatable1 = new System.Data.DataTable();
            string lcresult = string.Empty;
            byte[] fileBytesPart1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfilename));
            byte[] uncompressedfileBytePart1 = Compressor.getUncompressByteArray(fileBytesPart1);
            List<LiquidBeesSc> ListOut = Serialization.Server.Deserialize(uncompressedfileBytePart1) as List<LiquidBeesSc>;
            loDatatable1 = XmlFileWriter.ListToDataTable(ListOut);
            loDatatable1.TableName = "SaveData";
            // The input file goes to the DAL as its final argument, after the scrip, exchange,
            // book type, settlement and up-to date.
            string lcFilename = bllBase.getDownloadPath("", false) + "XmlBonallocation" + Guid.NewGuid();
            loDatatable1.WriteXml(lcFilename, XmlWriteMode.WriteSchema);
            loDatatable = new DAL.dalBonusallocation(CurrUserObj).getLiquidBeesdetails(tcScripcode, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, lcFilename);
            List<BonusallocationSC> loDatabase = ConvertDatatableToListForLiquidbees(loDatatable);

            return Compressor.Execute(loDatabase);
        }

        /// <summary>
        /// Maps liquidbees rows. Several column names come from Reports.StringTable texts, and
        /// NMARGINAC is optional with a fallback of 0. Any other missing column makes the row
        /// indexer throw.
        /// </summary>
        private static List<BonusallocationSC> ConvertDatatableToListForLiquidbees(DataTable vDatatable)
        {
            List<BonusallocationSC> ovReturn = null;
            try
            {
                ovReturn = vDatatable.Rows.Cast<DataRow>().Select(c => new BonusallocationSC()
                {
                    CBENDPCODE = bllBase.String(c["CBENDPCODE"]),
                    CBENDPID = bllBase.String(c["CBENDPID"]),
                    CCLIENTCODE = bllBase.String(c["CCLIENTCODE"]),
                    CCLIENTNAME = bllBase.String(c["CCLIENTNAME"]),
                    CSCRIPCODE = bllBase.String(c["CSCRIPCODE"]),
                    CSCRIPNAME = bllBase.String(c["CSCRIPNAME"]),
                    CBRCODE = bllBase.String(c["CBRCODE"]),
                    CISINCODE = bllBase.String(c["CISINCODE"]),
                    CFAMILY = bllBase.String(c["CFAMILY"]),
                    CDEALER = bllBase.String(c["CDEALERCODE"]),
                    CTEAMLEADER = bllBase.String(c["CTEAMLEADER"]),
                    CINTRODUCER = bllBase.String(c["CINTRODUCER"]),
                    CRELATIONSHIP = bllBase.String(c["CRELATIONSHIP"]),
                    CSUBFAMILY = bllBase.String(c["CSUBFAMILY"]),
                    NDPALLOCATEDSHARES = bllBase.Double(c[Reports.StringTable.Get(1114931)]),
                    NPRODUCTCODE = bllBase.Int32(c["NPRODUCTCODE"]),
                    NACTHOLDINGQTY = bllBase.Double(c[Reports.StringTable.Get(1114948)]),
                    NRATE = bllBase.Double(c[Reports.StringTable.Get(1114977)]),
                    NMARGINAC = vDatatable.Columns.Contains("NMARGINAC") ? bllBase.Int32(c["NMARGINAC"]) : 0,
                    CSTKADJUSTBRCODE = bllBase.String(c["CSTKADJUSTBRCODE"]),
                    NCLALLOCATEDSHARES = bllBase.Double(c[Reports.StringTable.Get(1114988)]),
                    CALLOCATIONFOR = bllBase.String(c["CALLOCATIONFOR"]),
                    dDivdate = bllBase.DateTime(c[Reports.StringTable.Get(1115011)]),
                }).ToList();
            }
            finally { }
            return ovReturn;
        }

        /// <summary>
        /// Joins the download folder and a caller-supplied file name, and throws ArgumentException
        /// unless the name is non-blank, not rooted, and resolves inside that folder. With base
        /// C:\dl\, "a.bin" returns C:\dl\a.bin, while "..\a.bin" resolves to C:\a.bin and is
        /// rejected.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            // A null download path is treated as empty. The root then becomes the process's
            // current directory, and the name is used as given.
            string lcBase = bllBase.getDownloadPath("", false) ?? string.Empty;
            string lcPath = lcBase + tcFileName;
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." : lcBase);
            // A trailing separator is added so the prefix test matches whole folder names. Without
            // it, root C:\dl would also accept C:\dl2\x.
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcRoot.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(lcPath);
            // The comparison ignores case. The returned value is the joined path before
            // normalization, not lcFull.
            if (string.IsNullOrWhiteSpace(tcFileName) || Path.IsPathRooted(tcFileName) || !lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFileName");
            return lcPath;
        }
    }
}
