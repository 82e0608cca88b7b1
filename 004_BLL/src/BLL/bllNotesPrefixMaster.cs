/*
 * Builds the data for a notes prefix master screen and handles its save, print and settlement
 * lookup. GetNotesPrefix records the visit and reads the prefix rows, the exchange and book-type
 * lookups and the setup parameters. It serializes each list and packs them into one compressed
 * result in a fixed order. SetNotesPrefix sends an edit to the data layer and raises any error it
 * reports. getNotesDosFile writes the prefix details either as an XML file or as a text report,
 * then zips that file. GetSettlementDetails zips the settlement numbers for one exchange and book
 * type.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Every method creates new data-layer objects from currUserobj, so the user object must be set
    /// before any call.
    /// </summary>
    public class bllNotesPrefixMaster : BllDisposable
    {
        public bllNotesPrefixMaster(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get; set; }

        /// <summary>
        /// RoleButton stays null unless RecordNum is null, which is the first-load case. vcount
        /// first comes from the data layer's out parameter.
        /// </summary>
        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string tcOptionText = string.Concat("Visited Notes Prefix master. Menu: ", tcOptionType, " Notes Prefix.");
            string tcUserName = "PUBLIC";
            int tnFormNumber = 62;
            // The visit is logged under form 62 as user "PUBLIC" before any data is read.
            new dalLDClassLibrary(currUserobj).OptionHistory(tcUserName, tcOptionText, tnFormNumber, "", "", "", 0, true, 1);
            RoleButton = null;
            if (RecordNum == null)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("Notes Prefix Master", "NBOOK", "0062");
            DataSet dsGetNotesPrefixDataSet = new dalNotesPrefixMaster(currUserobj).GetNotesPrefix(RecordNum, AllRecords, out vcount);
            // When a second table comes back, its first cell replaces the data layer's count. For
            // example, a single row holding 250 gives vcount = 250.
            if (dsGetNotesPrefixDataSet.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(dsGetNotesPrefixDataSet.Tables[1].Rows[0][0]);
            }
            List<GetNotesPrefixMaster> lstGetNotesPrefixMaster = FillGetNotesPrefixMasterSC(dsGetNotesPrefixDataSet.Tables[0]);
            List<ListContainer> container = new List<Model.ListContainer>();
            // The dataset variable is reused here: table 0 holds the exchanges and table 1 holds
            // the book types.
            dsGetNotesPrefixDataSet = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, 2);
            List<getExchangemaster> lstExchangemaster = bllCommon.FillgetExchangemasterSC(dsGetNotesPrefixDataSet.Tables[0]);
            List<Booktype> lstBooktype = null;
            lstBooktype = bllCommon.FillBooktypeSC(dsGetNotesPrefixDataSet.Tables[1]);
            int vCount = 0;
            DataSet ds = new dalSetupParameters(currUserobj).GetSetupParameters(default(int?), false, out vCount);
            List<GetSetupParameters> lst = new List<GetSetupParameters>();
            lst = new bllSetupParameters(currUserobj).FillSoft(ds.Tables[0]);
            // The order of the lists is prefixes, exchanges, book types, then setup parameters.
            // The receiver must unpack them in this same order.
            container = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(lstGetNotesPrefixMaster, string.Empty),
                Compressor.ExeByte(lstExchangemaster, string.Empty),
                Compressor.ExeByte(lstBooktype, string.Empty),
                    Compressor.ExeByte(lst, string.Empty)
            });
            clsZipFile zipFilePath = Compressor.Execute(container, true, false, string.Empty);
            return zipFilePath;
        }

        /// <summary>
        /// A null result is returned as null. A non-null result that ErrorHelper flags becomes an
        /// exception carrying the extracted message. Any other result is returned unchanged.
        /// </summary>
        public string SetNotesPrefix(string exchange, string booktype, string groupcode, int settlement, string billprefix, string contprefix, string deliprefix, string UserAction)
        {
            string sError = string.Empty;
            string result = new dalNotesPrefixMaster(currUserobj).SetNotesPrefix(exchange, booktype, groupcode, settlement, billprefix, contprefix, deliprefix, UserAction);
            if (result != null)
            {
                if (ErrorHelper.HasError(result, out sError))
                {
                    throw new Exception(sError);
                }
            }
            return result;
        }

        /// <summary>
        /// ctxtFilename is read as "name~a|b". For example, "rpt~X|Y" writes rpt.txt and passes "X"
        /// and "Y" to PrintBody. A blank name is replaced by a generated one. Both splits run
        /// before the output type is checked, so input without '~' or '|' throws in either branch.
        /// </summary>
        public clsZipFile getNotesDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string tcOptionText = "Visited Notes Prefix master print.";
            string tcUserName = "PUBLIC";
            int tnFormNumber = 62;
            new dalLDClassLibrary(currUserobj).OptionHistory(tcUserName, tcOptionText, tnFormNumber, "", "", "", 0, true, 1);
            DataSet dsDosValues = new DataSet();
            string[] Filenames = ctxtFilename.Split('~');
            string[] fileNameSplit = Filenames[1].Split('|');
            dsDosValues = new dalNotesPrefixMaster(currUserobj).getNotesDOSDetails();

            // The Excel branch writes the first table to XML under a new GUID file name and zips
            // it. It returns null when the dataset is null or the table has no rows.
            if (p_OutputType == "Excel")
            {
                if (dsDosValues != null && dsDosValues.Tables[0].Rows.Count != 0)
                {
                    string outFileName = "";
                    outFileName = System.Guid.NewGuid().ToString(); XmlFileWriter.DataTableToXml(dsDosValues.Tables[0].DefaultView.ToTable(), outFileName, true);
                    p_OutputType = outFileName;
                    return ServerZip.fnZipData(outFileName);
                }
                else
                    return null;
            }
            else
            {
                // Any output type other than "Excel" goes to the text report, which receives the
                // output type as its report selection. The entire-exchange flag is fixed at 0.
                dosNotesPrefixMaster dosObj = new dosNotesPrefixMaster();
                dosObj.tcReportselect = p_OutputType;
                dosObj.tcOutputfile = (string.IsNullOrWhiteSpace(Filenames[0]) ? bllBase.getFileName() : Filenames[0]) + ".txt";
                dosObj.tnTotcopies = tnCopies;
                dosObj.tnEntireexchange = 0;
                dosObj.gcFinancialyear = currUserobj.FinancialYear;
                dosObj.gcFirmname = companyName;
                dosObj.PrintBody(dsDosValues.Tables[0], fileNameSplit[0], fileNameSplit[1]);

                return ServerZip.fnZipData(dosObj.tcOutputfile);
            }

        }

        /// <summary>
        /// Returns the same first table that the print path uses, but without logging a visit.
        /// </summary>
        public DataTable getNotesDetailsForPrinting()
        {
            DataSet ds = new dalNotesPrefixMaster(this.currUserobj).getNotesDOSDetails();
            return ds.Tables[0];
        }

        /// <summary>
        /// Looks up settlements for the given exchange, book type and settlement number, passing
        /// today's date and the fixed arguments 0, 1 and true. The result is zipped as a single
        /// list.
        /// </summary>
        public clsZipFile GetSettlementDetails(string tcExchangecode, string tcBooktypecode, int tnSettlement)
        {
            List<ListContainer> container = new List<Model.ListContainer>();
            DateTime toDay = DateTime.Today;
            DataTable dt = new dalLDClassLibrary(currUserobj).getSettlementmaster(0, 1, tcExchangecode, tcBooktypecode, tnSettlement, toDay, true);
            List<getSettlementMaster> lstsettlement = FillgetSettlementMasterSC(dt);
            container = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(lstsettlement, string.Empty)
            });
            return Compressor.Execute(container, true, false, string.Empty);
        }

        /// <summary>
        /// Maps each row through the bllBase converters. Note that the DELPREFIX column feeds
        /// DeliPrefix and ROWNUM feeds NROWNUMBER.
        /// </summary>
        private List<GetNotesPrefixMaster> FillGetNotesPrefixMasterSC(DataTable arg)
        {
            List<GetNotesPrefixMaster> Result = null;
            try
            {
                Result = arg.Rows.Cast<DataRow>().Select(row => new GetNotesPrefixMaster
                {
                    Exchange = bllBase.String(row["CEXCHANGECODE"], true),
                    BookType = bllBase.String(row["CBOOKTYPE"], true),
                    GroupCode = bllBase.String(row["CGROUPCODE"], true),
                    Vallan = bllBase.Int32(row["VALLAN"]),
                    BillPrefix = bllBase.String(row["BILLPREFIX"], true),
                    DeliPrefix = bllBase.String(row["DELPREFIX"], true),
                    ContPrefix = bllBase.String(row["CONTPREFIX"], true),
                    LastBDate = bllBase.DateTime(row["LASTBILLDATE"]),
                    LastExasDate = bllBase.DateTime(row["LASTEXADATE"]),
                    NLastBillNo = bllBase.Int32(row["LASTBILLNO"]),
                    NROWNUMBER = bllBase.Int32(row["ROWNUM"])
                }).ToList();
            }
            finally
            {
            }
            return Result;
        }

        private List<getSettlementMaster> FillgetSettlementMasterSC(DataTable arg)
        {
            List<getSettlementMaster> Result = null;
            try
            {
                // The settlement number NSETTLENO is converted to Int32 and then stored as a
                // string in VALLAN.
                Result = arg.Rows.Cast<DataRow>().Select(row => new getSettlementMaster
                {
                    EXCHCODE = bllBase.String(row["CEXCHANGECODE"], true),
                    GROUPCODE = bllBase.String(row["CGROUPCODE"], true),
                    VALLAN = bllBase.Int32(row["NSETTLENO"]).ToString()
                }).ToList();
            }
            finally
            {
            }
            return Result;
        }


    }
}
