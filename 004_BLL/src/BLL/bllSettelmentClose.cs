/*
 * Turns settlement-close data from DAL.dalSettelmentClose into model lists and returns them packed
 * by Compressor. getExchangeBookTypeDetails reads a two-table DataSet, maps exchanges and book
 * types with the static Fill helpers, serializes each list and compresses the combined container.
 * getSettlement fetches settlement rows and zips the export file the DAL names through its out
 * parameter. It then maps the rows with one of two layouts, chosen by the request's
 * tnAngleSelection. The user passed to the constructor is handed to every DAL object this class
 * creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using static BLL.BllDisposable;

namespace BLL
{
    public class bllSettelmentClose:BllDisposable
    {
        /// <summary>
        /// The attribute hides the _CurrUserObj backing field from debugger variable windows; the
        /// same value is still visible through the CurrUserObj property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private Model.modUser _CurrUserObj;
        /// <summary>
        /// The stored user is passed to each new dalSettelmentClose, so both instance methods query
        /// as that user.
        /// </summary>
        public bllSettelmentClose(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }


        /// <summary>
        /// Maps CODE and CSEGMENTPERMITTED from each row, then keeps only exchanges whose
        /// permitted-segment string is not equal to the empty string.
        /// </summary>
        public static List<Model.ExchangeMaster> FillgetExchangemasterSC(System.Data.DataTable vDataTable)
        {
            List<Model.ExchangeMaster> bllgetExchangemasterSC = null;

            // The finally block is empty, so an exception, such as a missing column from the
            // DataRow indexer, reaches the caller unchanged.
            try
            {
                bllgetExchangemasterSC = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row =>
                new Model.ExchangeMaster()
                {
                    CODE = bllBase.String(row["CODE"]),
                    CSEGMENTPERMITTED = bllBase.String(row["CSEGMENTPERMITTED"])
                }).ToList();
                // Example: mapped rows (A, "CM") and (B, "") leave only A in the returned list.
                var r = from z in bllgetExchangemasterSC where z.CSEGMENTPERMITTED != "" select z;
                bllgetExchangemasterSC = r.ToList();
            }
            finally
            { }

            return bllgetExchangemasterSC;
        }

        /// <summary>
        /// Maps book types; the TRANSACTIONTYPE column supplies BookType, and the table must also
        /// hold CODE and GROUPCODE.
        /// </summary>
        public static List<Model.SettlementBooktype> FillBooktypeSC(System.Data.DataTable vDataTable)
        {
            List<Model.SettlementBooktype> bllgetBooktypeSC = null;

            try
            {
                bllgetBooktypeSC = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row =>
                new Model.SettlementBooktype()
                {
                    BookType = bllBase.String(row["TRANSACTIONTYPE"]),
                    Code = bllBase.String(row["CODE"]),
                    GroupCode = bllBase.String(row["GROUPCODE"])
                }).ToList();
            }
            finally
            { }

            return bllgetBooktypeSC;
        }


        /// <summary>
        /// Builds the grid layout. NSESYMBOL goes into SCRIPCODE and EXCHSYMBOL into SCRIPNAME.
        /// POAFLAG and PROVPURCHQTY are read here but not in the report layout, so the source table
        /// must have those columns.
        /// </summary>
        public static List<Model.SettlementGrid> FillSettlement(System.Data.DataTable dt)
        {
            List<Model.SettlementGrid> lstSettlement = null;
            lstSettlement = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.SettlementGrid()

            {
                CLIENTCODE = bllBase.String(row["CLIENTCODE"]),
                CLIENTNAME = bllBase.String(row["CLIENTNAME"]),
                SCRIPCODE = bllBase.String(row["NSESYMBOL"]),
                SCRIPNAME = bllBase.String(row["EXCHSYMBOL"]),
                DELQTY = bllBase.Double(row["DELQTY"]),
                POAFLAG = bllBase.String(row["POAFLAG"]),
                PROVPURCHQTY = bllBase.Double(row["PROVPURCHQTY"]),
                REVPURCHQTY = bllBase.Double(row["REVPURCHQTY"]),
                REVSELLQTY = bllBase.Double(row["REVSELLQTY"]),
                AUCTPURCHQTY = bllBase.Double(row["AUCTPURCHQTY"]),
                AUCTSELLQTY = bllBase.Double(row["AUCTSELLQTY"]),
                CLOSPURCHQTY = bllBase.Double(row["CLOSPURCHQTY"]),
                CLOSSELLQTY = bllBase.Double(row["CLOSSELLQTY"]),
                MISMATCH = bllBase.Double(row["MISMATCH"]),
                VALUATION = bllBase.Double(row["VALUATION"]),
                MARKETRATE = bllBase.Double(row["MARKETRATE"]),
                intsellshort=bllBase.Double(row["intsellshort"]),
                intbuyshort=bllBase.Double(row["intbuyshort"]),
                nExchBuyClOut=bllBase.Double(row["nExchBuyClOut"]),
                nExchSellClOut=bllBase.Double(row["nExchSellClOut"]),
                FAMILYCODE = bllBase.String(row["FAMILYCODE"]),
                BRANCHCODE = bllBase.String(row["BRANCHCODE"]),
                TERMCODE = bllBase.String(row["TERMCODE"]),
                DEALERCODE = bllBase.String(row["DEALERCODE"]),
                INTRODUCERCODE = bllBase.String(row["INTRODUCERCODE"]),
                RELATIONSHIPCODE = bllBase.String(row["RELATIONSHIPCODE"]),
                SUBFAMILY = bllBase.String(row["SUBFAMILY"]),
                TEAMLEADER = bllBase.String(row["TEAMLEADER"])

            }).ToList();
            return lstSettlement;
        }

        /// <summary>
        /// Builds the report layout. It adds ISINCODE, CSYMBOL, CSETTLEMENTNO, NINTQTY and NREMARK,
        /// which is read as Int32, and leaves out POAFLAG and PROVPURCHQTY. A table that lacks any
        /// of these columns makes the indexer throw.
        /// </summary>
        public static List<Model.SettlementGrid> FillSettlementRpt(System.Data.DataTable dt)
        {
            List<Model.SettlementGrid> lstSettlement = null;
            lstSettlement = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.SettlementGrid()
            {
                CLIENTCODE = bllBase.String(row["CLIENTCODE"]),
                CLIENTNAME = bllBase.String(row["CLIENTNAME"]),
                SCRIPCODE = bllBase.String(row["NSESYMBOL"]),
                SCRIPNAME = bllBase.String(row["EXCHSYMBOL"]),
                CISINCODE = bllBase.String(row["ISINCODE"]),
                CSYMBOL = bllBase.String(row["CSYMBOL"]),
                CSETTLEMENTNO = bllBase.String(row["CSETTLEMENTNO"]),
                DELQTY = bllBase.Double(row["DELQTY"]),
                REVPURCHQTY = bllBase.Double(row["REVPURCHQTY"]),
                REVSELLQTY = bllBase.Double(row["REVSELLQTY"]),
                AUCTPURCHQTY = bllBase.Double(row["AUCTPURCHQTY"]),
                AUCTSELLQTY = bllBase.Double(row["AUCTSELLQTY"]),
                CLOSPURCHQTY = bllBase.Double(row["CLOSPURCHQTY"]),
                CLOSSELLQTY = bllBase.Double(row["CLOSSELLQTY"]),
                MISMATCH = bllBase.Double(row["MISMATCH"]),
                VALUATION = bllBase.Double(row["VALUATION"]),
                MARKETRATE = bllBase.Double(row["MARKETRATE"]),
                intsellshort = bllBase.Double(row["intsellshort"]),
                intbuyshort = bllBase.Double(row["intbuyshort"]),
                nExchBuyClOut = bllBase.Double(row["nExchBuyClOut"]),
                nExchSellClOut = bllBase.Double(row["nExchSellClOut"]),
                FAMILYCODE = bllBase.String(row["FAMILYCODE"]),
                BRANCHCODE = bllBase.String(row["BRANCHCODE"]),
                TERMCODE = bllBase.String(row["TERMCODE"]),
                DEALERCODE = bllBase.String(row["DEALERCODE"]),
                INTRODUCERCODE = bllBase.String(row["INTRODUCERCODE"]),
                RELATIONSHIPCODE = bllBase.String(row["RELATIONSHIPCODE"]),
                SUBFAMILY = bllBase.String(row["SUBFAMILY"]),
                TEAMLEADER = bllBase.String(row["TEAMLEADER"]),
                NINTQTY= bllBase.Double(row["NINTQTY"]),
                NREMARK = bllBase.Int32(row["NREMARK"])

            }).ToList();
            return lstSettlement;
        }

        /// <summary>
        /// Sends code 0 and type 2 to the DAL; table 0 must hold exchanges and table 1 book types,
        /// since each is read by position.
        /// </summary>
        public Model.clsZipFile getExchangeBookTypeDetails()
        {
            int vParaintCode = 0;
            int vType = 2;
            var vDatatatble = new List<Model.ListContainer>();

            DataSet vDataset = new DAL.dalSettelmentClose(CurrUserObj).GetExchangeBookTypeDetails(vParaintCode, vType);

           
            var ExchangeMast = FillgetExchangemasterSC(vDataset.Tables[0]);
            var M1 = FillBooktypeSC(vDataset.Tables[1]);

            // Exchanges are serialized before book types, and that order sets their order in the
            // container that is then compressed.
            vDatatatble = Compressor.AddCollection(Compressor.ExeByte(ExchangeMast, ""), Compressor.ExeByte(M1, ""));
            return Compressor.Execute(vDatatatble, true);
        }
        /// <summary>
        /// tcExportfile comes back holding only the export file's name without directory or
        /// extension.
        /// </summary>
        public Model.clsZipFile getSettlement(Model.SettlementClose o, out string tcExportfile)
        {
            var vObj = new Model.ListContainer();
            int vParaintCode = 0;
            // The DAL fills tcExportfile with the export file path and returns the settlement
            // rows.
            DataTable dtPickup = new DAL.dalSettelmentClose(CurrUserObj).getSettlementDetails(vParaintCode, o,  out tcExportfile);
            // Zips using the full path and its bare name before tcExportfile is overwritten; after
            // the next line the full path is no longer available.
            Compressor.createZip(Path.GetFileNameWithoutExtension(tcExportfile), tcExportfile);
            // Example: a path ending in set1.csv leaves tcExportfile as set1.
            tcExportfile = Path.GetFileNameWithoutExtension(tcExportfile);
            // Both branches below replace this empty list.
            var M1 = new List<Model.SettlementGrid>();
            // A value of 1 selects the grid mapping; any other value, including 0, selects the
            // report mapping.
            if (o.tnAngleSelection == 1)
                M1 = FillSettlement(dtPickup);
            else
                M1 = FillSettlementRpt(dtPickup);

                return Compressor.Execute(M1, true);
        }

    }
        

    
}
