/*
 * Moves cash-equivalent collateral data between the data layer and callers. The reader methods get
 * DataTables from dalCashEquivalents or dalLDClassLibrary and map the rows into model lists with
 * the static Fill methods. Most of them then serialize and compress those lists into a clsZipFile
 * through Compressor. UpdCashEquApprl works the other way: it loads a compressed upload from the
 * download folder, deserializes it into collateral rows and passes them to the data layer for
 * insert. The user object given to the constructor is the only shared state, and it is passed to
 * every data-layer object created here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class bllCashEquivalents : BllDisposable
    {
        /// <summary>
        /// Only the constructor assigns this field, so every DAL call made by one instance runs
        /// under the same user.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;

        public bllCashEquivalents(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }

        /// <summary>
        /// Both lookups receive variant flag 0 and flag 2, because the first value of intflag is
        /// overwritten before use. The three group strings are passed as empty. The container holds
        /// exchanges, book types and products in that order, and whoever unpacks the zip must read
        /// them back in the same order.
        /// </summary>
        public clsZipFile getColCashEquilanDetails()
        {
            int intVerientFlag = 0;
            int intflag = 1;
            string strMarginMenuGroupFlag = String.Empty;
            string strMarginMenuGroupcode = string.Empty;
            string strProductGroupType = string.Empty;

            intflag = 2;
            // The DataSet must hold at least two tables: table 0 is mapped to exchanges and table
            // 1 to book types. With fewer tables the indexing throws.
            DataSet ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(intVerientFlag, intflag);

            List<getExchangemaster> mlstgetExchangemaster = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
            List<Booktype> mlstBooktype = bllCommon.FillBooktypeSC(ds.Tables[1]);
            List<GetProductMaster> mlstGetProductMaster = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(CurrUserObj).GetProductMaster(intflag, intVerientFlag, strMarginMenuGroupFlag, strMarginMenuGroupcode, strProductGroupType));

            List<ListContainer> mLst = new List<ListContainer>();
            mLst = Compressor.AddCollection(Compressor.ExeByte<List<getExchangemaster>>(mlstgetExchangemaster), Compressor.ExeByte<List<Booktype>>(mlstBooktype), Compressor.ExeByte<List<GetProductMaster>>(mlstGetProductMaster));

            return Compressor.Execute<List<ListContainer>>(mLst, true, false);
        }

        /// <summary>
        /// All five filter values go unchanged to QuiryCashEquilant. The reply is a container
        /// holding a single list of collateral rows.
        /// </summary>
        public clsZipFile ColCashEquilanGridDetails(string lcClienCode, string lcExchCode, string lcGroupCode, int lnProductCode, string OptionName)
        {
            DataTable dt = new DataTable();
            dalCashEquivalents objDAL = new dalCashEquivalents(CurrUserObj);
            dt = objDAL.QuiryCashEquilant(lcClienCode, lcExchCode, lcGroupCode, lnProductCode, OptionName);

            List<CollateralDetailSC> mlst = FillCollateralDetailSC(dt);

            List<ListContainer> mLst = new List<ListContainer>();
            mLst = Compressor.AddCollection(Compressor.ExeByte<List<CollateralDetailSC>>(mlst));
            return Compressor.Execute<List<ListContainer>>(mLst, true, false);
        }

        /// <summary>
        /// Columns missing from the table fall back to defaults: an empty string, 0, today's date,
        /// or the text "System" for CSCRIPCODE, DeleteFlag and CSCRIPNAME. This lets callers pass
        /// partial tables, as getCollatEmail does. An empty table gives an empty list, not null.
        /// </summary>
        public static List<CollateralDetailSC> FillCollateralDetailSC(DataTable vDataTable)
        {
            List<CollateralDetailSC> LstResult = null;

            // This date is parsed once per call and used as the replacement expiry for every row
            // whose stored expiry matches the fixed comparison date below.
            string Str = "10/12/2040";
            DateTime ParsedDate = DateTime.ParseExact(Str, "dd/MM/yyyy", null);

            try
            {
                LstResult =
                    (from rw in vDataTable.Rows.Cast<DataRow>()
                     select new CollateralDetailSC()
                     {
                         COOWNCODE = vDataTable.Columns.Contains("COOWNCODE") ? bllBase.String(rw["COOWNCODE"]) : string.Empty,
                         FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.String(rw["FIBSACCT"]) : string.Empty,
                         CEXCHCODE = vDataTable.Columns.Contains("CEXCHCODE") ? bllBase.String(rw["CEXCHCODE"]) : string.Empty,
                         CEGROUP = vDataTable.Columns.Contains("CEGROUP") ? bllBase.String(rw["CEGROUP"]) : string.Empty,
                         NTRANSACTION = vDataTable.Columns.Contains("NTRANSACTION") ? bllBase.Int32(rw["NTRANSACTION"]) : 0,
                         DCOLRECDATE = vDataTable.Columns.Contains("DCOLRECDATE") ? bllBase.DateTime(rw["DCOLRECDATE"]) : (DateTime?)bllBase.DateTime(DateTime.Today),
                         CINSTRUMENTTYPE = vDataTable.Columns.Contains("CINSTRUMENTTYPE") ? bllBase.String(rw["CINSTRUMENTTYPE"]) : string.Empty,
                         CCASHEQUIVAL = vDataTable.Columns.Contains("CCASHEQUIVAL") ? bllBase.String(rw["CCASHEQUIVAL"]) : string.Empty,
                         NINSTNUMBER = vDataTable.Columns.Contains("NINSTNUMBER") ? bllBase.String(rw["NINSTNUMBER"]) : "",
                         DINSTDATE = vDataTable.Columns.Contains("DINSTDATE") ? bllBase.DateTime(rw["DINSTDATE"]) : (DateTime?)bllBase.DateTime(DateTime.Today),
                         NCOLLVALUE = vDataTable.Columns.Contains("NCOLLVALUE") ? bllBase.Double(rw["NCOLLVALUE"]) : 0,
                         DEXPIRYDATE = (bllBase.DateTime(rw["DEXPIRYDATE"]) == DateTime.ParseExact("31/12/2040", "dd/MM/yyyy", null) ? ParsedDate : Convert.ToDateTime(rw["DEXPIRYDATE"])),
                         CISSUEBANK = vDataTable.Columns.Contains("CISSUEBANK") ? bllBase.String(rw["CISSUEBANK"]) : string.Empty,
                         NESTVALUE = vDataTable.Columns.Contains("NESTVALUE") ? bllBase.Double(rw["NESTVALUE"]) : 0,
                         CCOLLATERALREMARKS = vDataTable.Columns.Contains("CCOLLATERALREMARKS") ? bllBase.String(rw["CCOLLATERALREMARKS"]) : string.Empty,
                         NCOLTYPE = vDataTable.Columns.Contains("NCOLTYPE") ? bllBase.Int32(rw["NCOLTYPE"]) : 0,
                         NQUANTITY = vDataTable.Columns.Contains("NQUANTITY") ? bllBase.Int32(rw["NQUANTITY"]) : 0,
                         NHAIRCUT = vDataTable.Columns.Contains("NHAIRCUT") ? bllBase.Double(rw["NHAIRCUT"]) : 0,
                         CSCRIPCODE = vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(rw["CSCRIPCODE"]) : "System",
                         NPRODUCTCODE = vDataTable.Columns.Contains("NPRODUCTCODE") ? bllBase.Int32(rw["NPRODUCTCODE"]) : 0,
                         DeleteFlag = vDataTable.Columns.Contains("DeleteFlag") ? bllBase.String(rw["DeleteFlag"]) : "System",
                         CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(rw["CSCRIPNAME"]) : "System",
                         NMARKETRATE = vDataTable.Columns.Contains("NMARKETRATE") ? bllBase.Double(rw["NMARKETRATE"]) : 0,
                         EMAILID = vDataTable.Columns.Contains("EMAILID") ? bllBase.String(rw["EMAILID"]) : string.Empty,
                     }).ToList<CollateralDetailSC>();
            }
            finally
            {
            }
            return LstResult;
        }

        public string UpdCashEquApprl(string CashEqulFile, string OptionName)
        {
            string lcretmessage = string.Empty;
            // The caller's name has ".gzip" replaced with ".zip" and is resolved inside the
            // download folder before the bytes are read. For example, "cash.gzip" becomes
            // "cash.zip" under that folder.
            byte[] bytearry = Compressor.ConvertFileToByteArr(ResolveDownloadFile(CashEqulFile.Replace(".gzip", ".zip")));
            byte[] decompressArray = Compressor.getUncompressByteArray(bytearry);
            // Dropping the buffer references lets the compressed and raw bytes be collected before
            // the database insert runs.
            bytearry = null;
            // The cast throws InvalidCastException if the uploaded payload deserializes to
            // anything other than a list of CollateralDetailSC.
            List<CollateralDetailSC> mLstCashSC = (List<CollateralDetailSC>)Serialization.Server.Deserialize(decompressArray);
            decompressArray = null;
            // The data layer's message is returned unchanged as the result of the approval.
            lcretmessage = new dalCashEquivalents(CurrUserObj).
                InsertCollateralCashEquivalent(mLstCashSC, OptionName);
            return lcretmessage;
        }

        /// <summary>
        /// Joins the name to the download path and returns the full path only if it stays under
        /// that folder. For example, with base "D:\dl\", the name "x.zip" resolves to "D:\dl\x.zip"
        /// and is returned. The name "..\x.zip" resolves to "D:\x.zip", which does not start with
        /// the base, so ArgumentException is thrown.
        /// </summary>
        private static string ResolveDownloadFile(string fileName)
        {
            string basePath = bllBase.getDownloadPath("");
            string fullBase = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // A trailing separator is added to fullBase only when the configured path is empty or
            // already ends in a separator. This ensures the prefix test below compares whole
            // folder names.
            if (string.IsNullOrEmpty(basePath)
                || basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())
                || basePath.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                if (!fullBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    fullBase += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(basePath + fileName);
            // The prefix test ignores case, so differences in letter case between the base and the
            // resolved path do not cause a rejection.
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            return fullPath;
        }

        /// <summary>
        /// tcMainstring is passed unchanged to the data layer. The rows come back as market rates
        /// and haircuts packed in a one-list container.
        /// </summary>
        public clsZipFile getCompanyDetails(string tcMainstring)
        {
            DataTable dt = new DataTable();
            dalCashEquivalents objDAL = new dalCashEquivalents(CurrUserObj);
            dt = objDAL.getCompanyDetails(tcMainstring);

            List<MarketRateSC> mlst = FillMarketSC(dt);

            List<ListContainer> mLst = new List<ListContainer>();
            mLst = Compressor.AddCollection(Compressor.ExeByte<List<MarketRateSC>>(mlst));
            return Compressor.Execute<List<ListContainer>>(mLst, true, false);
        }

        /// <summary>
        /// This follows the same mapping pattern as FillCollateralDetailSC. A missing column yields
        /// an empty string or 0, and an empty table yields an empty list.
        /// </summary>
        public static List<MarketRateSC> FillMarketSC(DataTable vDataTable)
        {
            List<MarketRateSC> LstResult = null;
            try
            {
                LstResult =
                    (from rw in vDataTable.Rows.Cast<DataRow>()
                     select new MarketRateSC()
                     {
                         CSCRIPCODE = vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(rw["CSCRIPCODE"]) : string.Empty,
                         CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(rw["CSCRIPNAME"]) : string.Empty,
                         NMARKETRATE = vDataTable.Columns.Contains("NMARKETRATE") ? bllBase.Double(rw["NMARKETRATE"]) : 0,
                         NHAIRCUT = vDataTable.Columns.Contains("NHAIRCUT") ? bllBase.Double(rw["NHAIRCUT"]) : 0,
                     }).ToList<MarketRateSC>();
            }
            finally
            {
            }
            return LstResult;
        }

        /// <summary>
        /// Unlike the other readers, this returns the mapped list directly without compression.
        /// Columns the table lacks take the defaults set in FillCollateralDetailSC.
        /// </summary>
        public List<Model.CollateralDetailSC> getCollatEmail()
        {
            DataTable dt = new DataTable();
            dalCashEquivalents objDAL = new dalCashEquivalents(CurrUserObj);
            // The string returned here is not used directly; it is handed to LD_DataTable, which
            // fetches the table that gets mapped.
            string stdetails = objDAL.getCollExpirEmailid();
            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stdetails);

            List<CollateralDetailSC> mlst = FillCollateralDetailSC(dt);
            return mlst;
        }

    }
}
