/*
 * Loads exchange and book-type rows through the data layer, maps them into ModClMktBkpTyp lists by
 * option code, and returns them compressed along with sample file field definitions. getExch is
 * the shared step: getSettlementMaster and GetExchangeDetails both pass it their table and option
 * code, then attach per-row exchange file names for some options. GetImportMktRate runs the
 * reverse path. It records option history, optionally reads an uploaded zip and deserializes the
 * list inside it, hands the list to the data layer for import, and packs the results into a
 * compressed container. Every data-layer object is built with the same CurrUserObj.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllClMktRateImp
    {
        /// <summary>
        /// Set once by the constructor and passed to every DAL object this class creates.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public bllClMktRateImp(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The settlement master rows are mapped by getExch using OptionCalled. Only SETTE and
        /// BKVIEW go on to get file names and sample fields, so for any other option loSampleFile
        /// stays an empty list.
        /// </summary>
        public clsZipFile getSettlementMaster(Int32 tnAngleselection, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            loSampleFile = new List<SampleFiles>();

            var loDataSet = new DataTable();

            // The response argument is always 0 here.
            var lnResp = 0;
            loDataSet = new DAL.dalLDClassLibrary(CurrUserObj).getSettlementmaster(lnResp, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate);
            var loMKT = new List<ModClMktBkpTyp>();

            loMKT = getExch(loDataSet, OptionCalled, tdTransactiondate);

            // The file-name loop below only runs for options that getExch has a case for, so loMKT
            // is never null inside it.
            if (OptionCalled == "SETTE" || OptionCalled == "BKVIEW")
            {
                string filename = "";
                string ImportStructure = "";
                if (OptionCalled == "SETTE")
                {
                    ImportStructure = "IMPT_BOOKVIEW_STRUCTURE";
                    filename = "BookView";
                }

                if (OptionCalled == "BKVIEW")
                {
                    ImportStructure = "IMPT_BOOKFEE_STRUCTURE";
                    filename = "BookFees";
                }

                foreach (var item in loMKT)
                {
                    string lcfiletype = string.Empty;
                    // The name is looked up once per row from the row's exchange, book type, the
                    // transaction date and the label picked above, and the file type comes back
                    // through the out parameter.
                    item.CFILENAME = new DAL.dalMarginMoney(CurrUserObj).getExchfilename(item.CEXCHANGE, tdTransactiondate, filename, item.CBOOKTYPECODE, "", "", out lcfiletype, 0);
                    item.CFILETYPE = lcfiletype;
                }

                var ldSample = new DataTable();

                // Which sample field set is loaded depends on the ImportStructure value chosen by
                // the option above.
                ldSample = new DAL.dalLDClassLibrary(CurrUserObj).getSampleFileFields(ImportStructure);
                loSampleFile = bllCommon.FillSampleFiles(ldSample);
            }
            // Only the mapped list is compressed; the sample file definitions reach the caller
            // through the out parameter instead.
            return Compressor.Execute(loMKT, true);
        }

        /// <summary>
        /// Works like getSettlementMaster but always uses today's date and loads rows by option
        /// code alone. It logs a timestamp after each stage so slow steps can be seen in the log.
        /// </summary>
        public clsZipFile GetExchangeDetails(string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            loSampleFile = new List<SampleFiles>();
            DateTime tdTransactiondate = DateTime.Today;

            bllBase.WriteLog("has meassge", $" Start time-  {DateTime.Now.ToString()}", "modClMktRateImp", true, true);
          
            // Exchange, group code and booktype details.
            var chkFormatdt = new DAL.dalClMktRateImp(CurrUserObj).GetExchGroupCode(OptionCalled);
          
            bllBase.WriteLog("has meassge", $" Exchange,group code and booktype details Completed time-  {DateTime.Now.ToString()}", "modClMktRateImp", true, true);

            var loMKT = new List<ModClMktBkpTyp>();
            // Only the first table of the returned set is mapped.
            loMKT = getExch(chkFormatdt.Tables[0], OptionCalled, tdTransactiondate);

            // File names are filled only for BKFEE, using the "Bookfees" label; for other options
            // CFILENAME stays the empty string set by getExch.
            if (OptionCalled == "BKFEE")
            {
                foreach (var item in loMKT)
                {
                    string lcfiletype = string.Empty;

                    item.CFILENAME = new DAL.dalMarginMoney(CurrUserObj).getExchfilename(item.CEXCHANGE, tdTransactiondate, "Bookfees", item.CBOOKTYPECODE, "", "", out lcfiletype, 0);
                    item.CFILETYPE = lcfiletype;

                    bllBase.WriteLog("has meassge", $"    exchange-  {item.CEXCHANGE}    File Name -  {item.CFILENAME}", "modClMktRateImp", true, true);
                }
            }

            bllBase.WriteLog("has meassge", $" GetFileName company wise ID loaded.....time-  {DateTime.Now.ToString()}", "modClMktRateImp", true, true);

            // For options other than BKFEE, loSampleFile stays the empty list created at the
            // start.
            if (OptionCalled == "BKFEE")
            {
                var loSampleFileData = new DataTable();

                loSampleFileData = new DAL.dalLDClassLibrary(CurrUserObj).getSampleFileFields("BKFEE");
                loSampleFile = bllCommon.FillSampleFiles(loSampleFileData);
            }
            bllBase.WriteLog("has meassge", $"    exchange-  {DateTime.Now.ToString()}", "modClMktRateImp", true, true);

            return Compressor.Execute(loMKT, true);
        }

        /// <summary>
        /// The option code picks both the source column names and the filter. BKFEE and RMSSETL
        /// read CEXCHANGE, CBOOKTYPE and similar columns directly and keep every row. BKVIEW and
        /// SETTE read CEXCEHCODE, CCATEGORY and CPAYMENTMETHOD and keep only matching rows. An
        /// empty table gives an empty list, and an option with no case returns null.
        /// </summary>
        private List<ModClMktBkpTyp> getExch(DataTable dt, string lcCalledState, DateTime vdtransactiondate)
        {
            List<ModClMktBkpTyp> loMKT = null;

            switch (lcCalledState)
            {
                case "BKFEE":
                    loMKT = dt.Rows.Cast<DataRow>()
                        .Select(dr => new ModClMktBkpTyp
                        {
                            CEXCHANGE = bllBase.String(dr["CEXCHANGE"], true),
                            CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                            CBOOKTYPECODE = bllBase.String(dr["CBOOKTYPECODE"], true),
                            COPERATION = bllBase.String(dr["COPERATION"], true),
                            CSEGMENTPERMITTED = bllBase.String(dr["CSEGMENTPERMITTED"], true),
                            NSelect = false,
                            CFILENAME = "",
                            CFILETYPE = "",
                            DTRANDATE = vdtransactiondate,
                            NCOMMONFILEFORMAT = false,

                        }).ToList();
                    break;

                // Same columns as BKFEE, but DENDDATE is also set, equal to the transaction date.
                case "RMSSETL":
                    loMKT = dt.Rows.Cast<DataRow>()
                        .Select(dr => new ModClMktBkpTyp
                        {
                            CEXCHANGE = bllBase.String(dr["CEXCHANGE"], true),
                            CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                            CBOOKTYPECODE = bllBase.String(dr["CBOOKTYPECODE"], true),
                            COPERATION = bllBase.String(dr["COPERATION"], true),
                            CSEGMENTPERMITTED = bllBase.String(dr["CSEGMENTPERMITTED"], true),
                            NSelect = false,
                            CFILENAME = "",
                            CFILETYPE = "",
                            DTRANDATE = vdtransactiondate,
                            DENDDATE = vdtransactiondate,
                        })
                        .ToList();

                    break;

                // The filter runs after mapping, so it compares the values produced by
                // bllBase.String. For example, a row with CCATEGORY "CM" and CPAYMENTMETHOD "BOTH"
                // is kept, while a "CM" row with any operation outside the four listed is dropped.
                case "BKVIEW":
                    loMKT = dt.Rows.Cast<DataRow>()
                        .Select(dr => new ModClMktBkpTyp
                        {
                            CEXCHANGE = bllBase.String(dr["CEXCEHCODE"], true),
                            CBOOKTYPE = bllBase.String(dr["CCATEGORYNAME"], true),
                            CBOOKTYPECODE = bllBase.String(dr["CCATEGORY"], true),
                            COPERATION = bllBase.String(dr["CPAYMENTMETHOD"], true),
                            CSEGMENTPERMITTED = bllBase.String(dr["CSEGMENTPERMITTED"], true),
                            NSelect = false,
                            CFILENAME = "",
                            CFILETYPE = "",
                            DTRANDATE = vdtransactiondate,
                            NSettlement = bllBase.Int32(dr["NSETTLENO"]),
                        })
                        .Where(x => (x.CBOOKTYPECODE == "XD"
                            || x.CBOOKTYPECODE == "CM"
                            || x.CBOOKTYPECODE == "CX")
                             &&
                            (x.COPERATION == "BKVIEW"
                            || x.COPERATION == "BKFEE"
                            || x.COPERATION == "BOTH"
                            || x.COPERATION == "OPERATION_4"))
                        .ToList();

                    break;

                // Same mapping and filter as BKVIEW except that OPERATION_4 is not accepted, so a
                // row with that operation appears under BKVIEW but not under SETTE.
                case "SETTE":
                    loMKT = dt.Rows.Cast<DataRow>()
                        .Select(dr => new ModClMktBkpTyp
                        {
                            CEXCHANGE = bllBase.String(dr["CEXCEHCODE"], true),
                            CBOOKTYPE = bllBase.String(dr["CCATEGORYNAME"], true),
                            CBOOKTYPECODE = bllBase.String(dr["CCATEGORY"], true),
                            COPERATION = bllBase.String(dr["CPAYMENTMETHOD"], true),
                            CSEGMENTPERMITTED = bllBase.String(dr["CSEGMENTPERMITTED"], true),
                            NSelect = false,
                            CFILENAME = "",
                            CFILETYPE = "",
                            DTRANDATE = vdtransactiondate,
                            NCOMMONFILEFORMAT = false,
                            NSettlement = bllBase.Int32(dr["NSETTLENO"]),

                        })
                        .Where(x => (x.CBOOKTYPECODE == "XD"
                            || x.CBOOKTYPECODE == "CM"
                            || x.CBOOKTYPECODE == "CX")
                             &&
                            (x.COPERATION == "BKVIEW"
                            || x.COPERATION == "BKFEE"
                            || x.COPERATION == "BOTH"))
                        .ToList();

                    break;
            }
            return loMKT;
        }

        /// <summary>
        /// The option code chooses the history entry and the import route. The rows come from the
        /// uploaded file when ImpMktRate is given, otherwise from MktRate. The result is a
        /// compressed list of byte payloads whose count and order depend on the route taken.
        /// </summary>
        public clsZipFile GetImportMktRate(string ImpMktRate, string lcCalledState, List<ModClMktBkpTyp> MktRate, out string lcErrorMeassge)
        {
            string lcscreen_cde = string.Empty;
            lcErrorMeassge = string.Empty;
            string lctableName = string.Empty;
            var lnmenu_rights = 0;

            // An option outside these four leaves the screen code and table name empty and the
            // rights value 0 for the history call.
            if (lcCalledState == "BKFEE")
            {
                lcscreen_cde = "SCREEN_CODE_1";
                lctableName = "TABLE_NAME_1";
                lnmenu_rights = 2321;
            }

            else if (lcCalledState == "BKVIEW")
            {
                lcscreen_cde = "SCREEN_CODE_1";
                lctableName = "TABLE_NAME_2";
                lnmenu_rights = 2322;
            }

            else if (lcCalledState == "SETTE")
            {
                lcscreen_cde = "SCREEN_CODE_1";
                lctableName = "TABLE_NAME_3";
                lnmenu_rights = 2323;
            }
            else if (lcCalledState == "RMSSETL")
            {
                lcscreen_cde = "SCREEN_CODE_2";
                lctableName = "TABLE_NAME_4";
                lnmenu_rights = 2399;
            }

            // History is recorded before any file or import work, so it is written even if a later
            // step throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcscreen_cde, lctableName, lnmenu_rights, "", "", "", 0, true, 1);

            // MktRate is used as passed unless an uploaded file name is given below.
            var mktratedata = MktRate;
            if (string.IsNullOrWhiteSpace(ImpMktRate) == false)
            {
                // Only the file-name part of ImpMktRate is kept, joined to the download folder
                // with ".jstx" replaced by ".zip". For example, "rates.jstx" is read from the
                // download folder as "rates.zip".
                Byte[] iFileToReadInBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + System.IO.Path.GetFileName(ImpMktRate).Replace(".jstx", ".zip"));

                // This is one file path, not a folder; every extracted entry is written to it.
                var outputPath =  bllBase.getDownloadPath(bllBase.getFileName());

                using (MemoryStream inStream = new MemoryStream(iFileToReadInBytes))
                {
                    ZipInputStream s = new ZipInputStream(inStream);

                    ZipFile zf = new ZipFile(inStream);
                    foreach (ZipEntry zipEntry in zf)
                    {
                        // Ignore directories 
                        if (!zipEntry.IsFile) continue;

                        String entryFileName = zipEntry.Name;
                        byte[] buffer = new byte[4096]; // 4K is optimum 

                        Stream zipStream = zf.GetInputStream(zipEntry);
                        // Create empty Destination file 
                        String fullZipToPath = Path.Combine(outputPath);
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            // this copies data from one stream to another stream,  
                            // which helps us write our data to repofile 
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }

                // The extracted bytes are deserialized and cast to the row list; the cast throws
                // InvalidCastException if the payload is of another type.
                var iFileToReadInBytes1 = Compressor.ConvertFileToByteArr(outputPath);
             

                mktratedata = (List<ModClMktBkpTyp>)Serialization.Server.Deserialize(iFileToReadInBytes1);
            }

            var responseMesLst = new DataTable(); 
            var rmstable = new DataTable(); 
            var rmslvytable = new DataTable(); 
            var loRmsImportList = new List<ModRmsImp>();
            var loRmsLevied = new List<ModRmsLevied>();
            var lodata = new List<ModClMktBkpTyp>();
            var loImportMktList = new List<ListContainer>();

            // RMSSETL and BKFEE are imported through ImportMarketRate; every other option goes
            // through CopytoServer.
            if (lcCalledState == "RMSSETL" || lcCalledState == "BKFEE")
            {
                var tableDt = new DataTable(); 

                lodata = new DAL.dalClMktRateImp(CurrUserObj).ImportMarketRate(mktratedata, lcCalledState, out tableDt, bllCommon.filedirectory(CurrUserObj));
                foreach (var item in lodata)
                {
                    // A message containing the marker has its first three characters, the marker's
                    // length, removed, so the marker is expected as a prefix. Any other message,
                    // including null or blank, is copied to lcErrorMeassge, so the last such row's
                    // message is what the caller receives.
                    if (!string.IsNullOrWhiteSpace(item.CRESPONSEMSG) && item.CRESPONSEMSG.Contains("|¶|"))
                        item.CRESPONSEMSG = item.CRESPONSEMSG.Remove(0, 3);
                    else
                        lcErrorMeassge = item.CRESPONSEMSG; 
                }

                // This route always yields exactly two entries in this order: the imported rows,
                // then the response rows built from tableDt.
                loImportMktList.Add(new ListContainer { ListItem = Compressor.ExeByte(lodata) });
                loImportMktList.Add(new ListContainer { ListItem = Compressor.ExeByte(Getimpresponse(tableDt)) });            
            }

            else
            {
                // Besides the returned rows, two tables come back through out parameters and are
                // each used only when present and non-empty.
                var lodatavalues = new DAL.dalClMktRateImp(CurrUserObj).CopytoServer(mktratedata, lcCalledState, out rmstable, out rmslvytable, bllCommon.filedirectory(CurrUserObj));
                foreach (var item in lodatavalues)
                {
                    if (!string.IsNullOrWhiteSpace(item.CRESPONSEMSG) && item.CRESPONSEMSG.Contains("|¶|"))
                        item.CRESPONSEMSG = item.CRESPONSEMSG.Remove(0, 3);
                    else
                        lcErrorMeassge = item.CRESPONSEMSG;
                }
                loImportMktList.Add(new ListContainer { ListItem = Compressor.ExeByte(lodatavalues) });

                // The container holds the imported rows first and then up to two more entries.
                // When only the levied table has rows, it becomes the second entry.
                if (rmstable != null)
                {
                    if (rmstable.Rows.Count > 0)
                    {
                        loRmsImportList = GetSetllement(rmstable);
                        loImportMktList.Add(new ListContainer { ListItem = Compressor.ExeByte(loRmsImportList) });
                    }
                }

                if (rmslvytable != null)
                {
                    if (rmslvytable.Rows.Count > 0)
                    {
                        loRmsLevied = getRMSLevied(rmslvytable);
                        loImportMktList.Add(new ListContainer { ListItem = Compressor.ExeByte(loRmsLevied) });
                    }
                }
            }

            // The whole container is compressed once more, so each entry is compressed bytes
            // inside a compressed list.
            return Compressor.Execute(loImportMktList, true);
        }

        /// <summary>
        /// Maps each response row using the column names held in Field constants. StringWithoutTrim
        /// keeps any padding in the codes, and an empty table gives an empty list.
        /// </summary>
        private List<ImpMktResponse> Getimpresponse(DataTable impmarket)
        {
            List<ImpMktResponse> lists = null;

            lists = impmarket.Rows.Cast<DataRow>()
                .Select(dr => new ImpMktResponse
                {
                    cScripcode = bllBase.StringWithoutTrim(dr[Field._CSCRIPCOD], true),
                    cScripseries = bllBase.StringWithoutTrim(dr[Field._CSCRIPSERIES], true),
                    cExchcode = bllBase.StringWithoutTrim(dr[Field._CEXCHCODE], true),
                    cInstrumenttype = bllBase.StringWithoutTrim(dr[Field._CINSTRUMENTTYPE], true),
                    cOptiontype = bllBase.StringWithoutTrim(dr[Field._COPTIONTYPE], true),
                    dExpirydate = bllBase.DateTime(dr[Field._DEXPIRYDATE]),
                    nStrikeprice = bllBase.Double(dr[Field._NSTRIKEPRICE]),
                    nMarketrate = bllBase.Double(dr[Field._NMARKETRATE]),
                }).ToList();
            return lists;
        }

        /// <summary>
        /// The CNAME column is read into CCLIENTNAME; one ModRmsLevied is built per row.
        /// </summary>
        private List<ModRmsLevied> getRMSLevied(DataTable impmarket)
        {
            List<ModRmsLevied> lists = null;
            lists = impmarket.Rows.Cast<DataRow>()
                .Select(dr => new ModRmsLevied
                {
                    CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.StringWithoutTrim(dr["CNAME"], true),
                    NRMSVALUE = bllBase.Double(dr["NRMSVALUE"]),
                }).ToList();

            return lists;
        }

        /// <summary>
        /// Unlike the other fields, the two dates go straight through Convert.ToDateTime, so a
        /// DBNull cell throws. Each date becomes text with a two-digit day, the month's abbreviated
        /// name in the current culture and a four-digit year, separated by slashes.
        /// </summary>
        private List<ModRmsImp> GetSetllement(DataTable impmarket)
        {
            List<ModRmsImp> lists = null;
            lists = impmarket.Rows.Cast<DataRow>()
                .Select(dr => new ModRmsImp
                {
                    CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(dr["CNAME"], true),
                    CSYMBOL = bllBase.String(dr[Field._CSYMBOL], true),
                    CTERMINALCODE = bllBase.String(dr[Field._CTERMINALCODE], true),
                    CTMID = bllBase.String(dr[Field._CTMID], true),
                    DEXPIRYDATE = Convert.ToString(Convert.ToDateTime(dr["DEXPIRYDATE"]).ToString("dd/MMM/yyyy")),
                    DTRANSACTIONDATE = Convert.ToString(Convert.ToDateTime(dr["DTRANSACTIONDATE"]).ToString("dd/MMM/yyyy")),
                    NQUANTITY = bllBase.Double(dr[Field._NQUANTITY]),
                    NRMSVALUE = bllBase.Double(dr["NRMSVALUE"]),
                }).ToList();
            return lists;
        }
    }
}
