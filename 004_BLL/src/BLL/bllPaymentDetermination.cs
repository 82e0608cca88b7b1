/*
 * Business-layer service for the payment determination and exceptional dealer branch screens. It
 * logs screen views, loads datasets through dalPaymentDetermination, maps their rows into
 * Model.getPaymentDetermination lists and packs them with Compressor for the caller. Each data
 * call creates a new DAL object bound to the currUserobj given to the constructor, which is the
 * only state the methods share. The list screens follow one order: record an OptionHistory entry,
 * fetch role buttons when no record number is given, load the rows, take the count from a second
 * result table when present, then convert and compress. The save methods turn an error-bearing DAL
 * result into an exception, and the print method returns either zipped XML or a zipped PDF.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public class bllPaymentDetermination : BllDisposable
    {
        /// <summary>
        /// Stores the user context that is handed to every DAL object this class creates.
        /// </summary>
        public bllPaymentDetermination(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj { get; set; }

        #region getPaymentDetermination
        /// <summary>
        /// Returns a compressed container with two collections in fixed order: the determination
        /// rows, then the branch codes. RoleButton stays null when RecordNum has a value, and
        /// vcount comes from the DAL unless a second result table overrides it.
        /// </summary>
        public Model.clsZipFile GetPaymentDetermination(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string lcRemarks = "List of Details while viewing screen " + tcOptionType + " by User";
            string toScreenname = "Payment Determination";
            int lnHTml = 1603;

            // The view is recorded before any data is read, so it is logged even if a later step
            // throws.
            new dalLDClassLibrary(currUserobj).OptionHistory(toScreenname, lcRemarks, lnHTml, "Viewed", "", "", 0, true, 1);

            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck(toScreenname, "PaymentDetermination", "PaymentDetermination");

            DataSet dataResult = new dalPaymentDetermination(currUserobj).getPaymentDetermination(RecordNum, AllRecords, out vcount);
            // When the DAL returns a second table, its first cell replaces the out count. For
            // example, a 20-row page whose second table holds 350 gives vcount 350. With a single
            // table, the DAL's own count stands.
            if (dataResult.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(dataResult.Tables[1].Rows[0][0]);
            }
            List<Model.getPaymentDetermination> getPaymentDetermination = convertDataTable(dataResult.Tables[0]);

            DataTable DtBankBranch = new DataTable();
            List<Model.GetBranchMaster> lBranch = null;


            string CURRENTBRHO = "";
            string REMARKS = "";
            string BranchCode = "";
            // The branch master is read with mode 2 and empty filters, and only its BRANCHCODE
            // column is used afterwards.
            DtBankBranch = new dalLDClassLibrary(currUserobj).GetBranchMaster(2, 0, "", REMARKS, BranchCode, CURRENTBRHO);


            lBranch = gConvertBranchMasterDataTable(DtBankBranch);


            List<ListContainer> ListContainer = new List<ListContainer>();
            // The caller must read the collections in this order: the determination list first,
            // then the branch list.
            ListContainer = Compressor.AddCollection(Compressor.ExeByte(getPaymentDetermination, ""), Compressor.ExeByte(lBranch, ""));
            return Compressor.Execute(ListContainer);
        }


        /// <summary>
        /// Builds one GetBranchMaster per row, filling only BRANCHCODE. An empty table yields an
        /// empty list.
        /// </summary>
        private List<Model.GetBranchMaster> gConvertBranchMasterDataTable(DataTable dt)
        {
            List<Model.GetBranchMaster> Get_BranchMaster = null;
            try
            {
                Get_BranchMaster = (from rw in dt.Rows.Cast<DataRow>()
                                    select new Model.GetBranchMaster()
                                    {
                                        BRANCHCODE = bllBase.String(rw["BRANCHCODE"], true)
                                    }).ToList();
            }
            finally { }
            return Get_BranchMaster;
        }

        /// <summary>
        /// Maps each row's BranchCode, BankCode and NROWNUMBER. A missing column makes the DataRow
        /// indexer throw, so the DAL result must include all three.
        /// </summary>
        private List<Model.getPaymentDetermination> convertDataTable(DataTable dt)
        {
            List<Model.getPaymentDetermination> getPaymentDetermination = null;
            try
            {
                getPaymentDetermination = (from rw in dt.Rows.Cast<DataRow>()
                                           select new Model.getPaymentDetermination()
                                           {
                                               BranchCode = bllBase.String(rw["BranchCode"], true),
                                               BankCode = bllBase.String(rw["BankCode"], true),
                                               NROWNUMBER = bllBase.Int32(rw["NROWNUMBER"]),
                                           }).ToList();
            }
            finally { }
            return getPaymentDetermination;
        }
        #endregion getPaymentDetermination

        #region SetPaymentDetermiantion
        /// <summary>
        /// A null DAL result is passed back as null. A result that ErrorHelper flags as an error is
        /// raised as an Exception carrying the extracted message. Any other string is returned
        /// unchanged.
        /// </summary>
        public string SetPaymentDetermiantion(string BranchHOCode, string BankCode, string UserAction)
        {
            string p_errormsg = string.Empty;
            string p_isSaved = new dalPaymentDetermination(currUserobj).SetPaymentDetermination(BranchHOCode, BankCode, UserAction);
            if (p_isSaved == null) return null;
            if (ErrorHelper.HasError(p_isSaved, out p_errormsg)) throw new Exception(p_errormsg);
            return p_isSaved;
        }
        #endregion SetPaymentDetermiantion

        #region getPaymentDosFile
        /// <summary>
        /// ctxtFilename must have the form name~header|footer. The part after '~' is read on every
        /// path, so a value without '~' throws before any output is produced. For example,
        /// "Pay~Head|Foot" gives the output name "Pay", the header "Head" and the footer "Foot".
        /// </summary>
        public Model.clsZipFile getPaymentDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string lcRemarks = "List of Details while viewing screen Payment Determination Printing by User";
            string toScreenname = "Payment Determination";
            int lnHTml = 1603;

            new dalLDClassLibrary(currUserobj).OptionHistory(toScreenname, lcRemarks, lnHTml, "Viewed", "", "", 0, true, 1);

            DataSet dtPaymentDosDataSet = new DataSet();
            string[] strFileHeaderFooter = ctxtFilename.Split(new char[] { '~' });
            string[] headerFooter = strFileHeaderFooter[1].Split(new char[] { '|' });
            dtPaymentDosDataSet = new dalPaymentDetermination(currUserobj).getPaymentDOSDetails();

            // Output type "T" writes the first table to XML under a GUID file name and returns
            // that file zipped. It returns null when the dataset is null or has no rows. Any other
            // output type goes to the PDF path.
            if (p_OutputType == "T")
            {
                if (dtPaymentDosDataSet != null && dtPaymentDosDataSet.Tables[0].Rows.Count != 0)
                {
                    string randomFileName = "";
                    randomFileName = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(dtPaymentDosDataSet.Tables[0].DefaultView.ToTable(), randomFileName, true);
                    return ServerZip.fnZipData(randomFileName);
                   
                }
                else
                    return null;
            }
            else
            {
                dosBankMaster.LedgerPay ledgerPay = new dosBankMaster.LedgerPay();

                ledgerPay.tcReportselect = p_OutputType;

                // Path.GetFileName drops any directory part, so "C:\out\Pay" becomes "Pay.pdf". A
                // blank name falls back to a name from bllBase.getFileName.
                string lcOutputName = Path.GetFileName(strFileHeaderFooter[0] ?? string.Empty);
                ledgerPay.tcOutputfile = (string.IsNullOrWhiteSpace(lcOutputName) ? bllBase.getFileName() : lcOutputName) + ".pdf";

                ledgerPay.tnTotcopies = tnCopies;
                ledgerPay.tnEntireexchange = 0;
                ledgerPay.gcFinancialyear = currUserobj.FinancialYear;
                ledgerPay.gcFirmname = companyName;
                // The footer is read from the second '|' segment, so the PDF path also needs a '|'
                // after '~'. The PDF is zipped afterwards by the same file name stored in
                // tcOutputfile.
                ledgerPay.PrintBody(dtPaymentDosDataSet.Tables[0], headerFooter[0], headerFooter[1]);
                return ServerZip.fnZipData(ledgerPay.tcOutputfile);
            }
        }
        #endregion getPaymentDosFile

        #region getPaymentPrinting

        /// <summary>
        ///  This method added to print payment determination
        /// </summary>
        public DataTable getPaymentPrinting()
        {

            // Returns the first DOS details table as is, with no view logging and no conversion.
            DataSet dtPaymentDosDataSet = new DataSet();
            dtPaymentDosDataSet = new dalPaymentDetermination(currUserobj).getPaymentDOSDetails();           
            return dtPaymentDosDataSet.Tables[0];            
        }
        #endregion getPaymentPrinting     

        #region getPaymentSearch
        /// <summary>
        /// The converted list is compressed directly rather than wrapped in a ListContainer, unlike
        /// the paged list methods.
        /// </summary>
        public Model.clsZipFile getPaymentSearch(string SearchFilter)
        {
            DataSet dtSearch = new DataSet();
            dtSearch = new dalPaymentDetermination(currUserobj).getPaymentSearch(SearchFilter);
            return Compressor.Execute(paymentDeterminationSearchDataTable(dtSearch.Tables[0]));
        }
        /// <summary>
        /// Maps BranchCode, BankCode and BankName. The list starts empty rather than null.
        /// </summary>
        private List<Model.getPaymentDetermination> paymentDeterminationSearchDataTable(DataTable dt)
        {
            var modpaymentDeterminationlist = new List<Model.getPaymentDetermination>();
            try
            {
                var modpaymentDetermination = (from rw in dt.Rows.Cast<DataRow>()
                                               select new Model.getPaymentDetermination()
                                               {
                                                   BranchCode = bllBase.String(rw["BranchCode"], true),
                                                   BankCode = bllBase.String(rw["BankCode"], true),
                                                   BankName = bllBase.String(rw["BankName"], true),
                                               });
                modpaymentDeterminationlist = modpaymentDetermination.ToList();
            }
            finally { }
            return modpaymentDeterminationlist;
        }
        #endregion getPaymentSearch

       

        #region Exceptional Dealer Branch

        /// <summary>
        /// Follows the same flow as GetPaymentDetermination, with three differences: it logs view
        /// id 2120, checks roles under the "Exceptional Dealer Branch" names, and returns a
        /// container with only one collection.
        /// </summary>
        public Model.clsZipFile GetExceptionalDealerBranch(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string lcRemarks = "List of Details while viewing screen " + tcOptionType + " by User";
            string toScreenname = "Payment Determination";
            int lnHTml = 2120;

            new dalLDClassLibrary(currUserobj).OptionHistory(toScreenname, lcRemarks, lnHTml, "Viewed", "", "", 0, true, 1);

            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("Exceptional Dealer Branch", "ExceptionalDealerBranch", "ExceptionalDealerBranch");

            DataSet dataResult = new dalPaymentDetermination(currUserobj).getExceptionalDealerBrach(RecordNum, AllRecords, out vcount);

            if (dataResult.Tables.Count > 1)
            {
                // As in GetPaymentDetermination, a second table's first cell becomes the total
                // count.
                vcount = Convert.ToInt32(dataResult.Tables[1].Rows[0][0]);
            }
            List<Model.getPaymentDetermination> getPaymentDetermination = gConvertDataTables_Exceptional(dataResult.Tables[0]);

            List<ListContainer> ListContainer = new List<ListContainer>();
            ListContainer = Compressor.AddCollection(Compressor.ExeByte(getPaymentDetermination, ""));
            return Compressor.Execute(ListContainer);
        }

        /// <summary>
        /// Maps FROMBRANCH, TOBRANCH, NROWNUMBER, VALIDITYDATE and rowids into the shared model
        /// type. The bank fields are left unset.
        /// </summary>
        private List<Model.getPaymentDetermination> gConvertDataTables_Exceptional(DataTable dt)
        {
            List<Model.getPaymentDetermination> getPaymentDetermination = null;
            try
            {
                getPaymentDetermination = (from rw in dt.Rows.Cast<DataRow>()
                                           select new Model.getPaymentDetermination()
                                           {
                                               FromBranch = bllBase.String(rw["FROMBRANCH"], true),
                                               ToBranch = bllBase.String(rw["TOBRANCH"], true),
                                               NROWNUMBER = bllBase.Int32(rw["NROWNUMBER"]),
                                               ValidityDate = bllBase.DateTime(rw["VALIDITYDATE"]),
                                               Rowids = bllBase.String(rw["rowids"], true)
                                           }).ToList();
            }
            finally { }
            return getPaymentDetermination;
        }

        #region SetExceptionalDealerBranch
        /// <summary>
        /// Error handling matches SetPaymentDetermiantion: null passes through, a flagged error
        /// throws, and any other string is returned.
        /// </summary>
        public string SetExceptionalDealerBranch(string FromBranch, string ToBranch, DateTime ValidityDate, string UserAction)
        {
            string p_errormsg = string.Empty;
            string p_isSaved = new dalPaymentDetermination(currUserobj).SetExceptionalDealerBranch(FromBranch, ToBranch, ValidityDate, UserAction);
            if (p_isSaved == null) return null;
            if (ErrorHelper.HasError(p_isSaved, out p_errormsg)) throw new Exception(p_errormsg);
            return p_isSaved;
        }
        #endregion SetExceptionalDealerBranch

        #region getBranchCodes
        /// <summary>
        /// Converts the first table of branch codes and compresses the list without a
        /// ListContainer.
        /// </summary>
        public Model.clsZipFile getBranchCodes()
        {
            DataSet dtBranchCodes = new DataSet();
            dtBranchCodes = new dalPaymentDetermination(currUserobj).getBranchCode();
            return Compressor.Execute(gConvertDataTable(dtBranchCodes.Tables[0]));
        }
        /// <summary>
        /// Copies each row's BranchCode into BranchCode, FromBranch and ToBranch, so every item
        /// carries the same code in all three properties.
        /// </summary>
        private List<Model.getPaymentDetermination> gConvertDataTable(DataTable dt)
        {
            List<Model.getPaymentDetermination> getPaymentDetermination = null;
            try
            {
                getPaymentDetermination = (from rw in dt.Rows.Cast<DataRow>()
                                           select new Model.getPaymentDetermination()
                                           {
                                               BranchCode = bllBase.String(rw["BranchCode"], true),
                                               FromBranch = bllBase.String(rw["BranchCode"], true),
                                               ToBranch = bllBase.String(rw["BranchCode"], true),
                                           }).ToList();
            }
            finally { }
            return getPaymentDetermination;
        }
        #endregion
        #endregion Exceptional Dealer Branch
    }
}
