/*
 * Fetches demat-reversal and provisional-auction rows through dalContractRegister, maps them onto
 * model lists and returns them packed by Compressor, and saves client uploads back through the
 * same DAL. Save calls locate a compressed upload in the download folder through DownloadFilePath,
 * unpack and deserialize it into a model list, often rewrite it as XML, pass it to a DAL save, and
 * turn a reply that ErrorHelper reads as an error into an exception. The provisional-auction save
 * first derives one reversal date with GetUniqueSettleDate, which checks each settlement and
 * requires all of them to share one from-date. getDosContractregister either writes the sorted
 * contract-register table as XML or renders it through DosContractReg, then zips the resulting
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using Model;
using BLL;
using DAL;
using System.ComponentModel.Design;
namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        /// <summary> 
        /// Dem at reversal serer call
        /// </summary> 
        public clsZipFile Dematreversal(string tcInternalfilter, string tcDematsettlementfilter, string tcInternalcode, DateTime tdSettleTrDate, DateTime tdDematTrDate, DateTime tdPurcTrDate)
        {
            DataTable loTable = new DataTable();
            DAL.dalContractRegister loDAL = new DAL.dalContractRegister(CurrUserObj);
            
            // The leading 1, 0 and two empty strings are fixed arguments; only the filters,
            // internal code and three dates come from the caller.
            loTable = loDAL.Dematreversal(1, 0, String.Empty, String.Empty, tcInternalfilter, tcDematsettlementfilter, tcInternalcode, tdSettleTrDate, tdDematTrDate, tdPurcTrDate);

            // The DAL is disposed as soon as the table is in hand; the mapping below works only on
            // the in-memory DataTable.
            loDAL.Dispose();
            loDAL = null;

            List<ModDematRevrseSC> loModelCollection = ToDematRevrseList(loTable);
            List<ListContainer> loDataZip = new List<ListContainer>();

            // The list is serialized as List<ModDematRevrseSC> into one byte array, which becomes
            // the only entry of the container collection that Compressor.Execute packs into the
            // returned clsZipFile.
            loDataZip = Compressor.AddCollection(new byte[1][] { Compressor.ExeByte<List<ModDematRevrseSC>>(loModelCollection, String.Empty) });
            return Compressor.Execute<List<ListContainer>>(loDataZip, true, false, String.Empty);
        }

        /// <summary> 
       /// Provisional auctionder server call
       /// </summary> 
        public clsZipFile Provisionalauctiondr(Int32 tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, double tnMarkuppercentage, DateTime tdTransactiondate, int tnApplystdrate, int tnInternalshortage, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOption, string tcSecondbooktypecode, int tnNextsettlement)
        {
            DataTable loTable = new DataTable();
            DAL.dalContractRegister loDAL = new DAL.dalContractRegister(CurrUserObj);

            // All thirteen arguments are passed through unchanged; the returned rows must carry
            // every column FillModelCollPV reads, or the mapping throws.
            loTable = loDAL.Provisionalauctiondr(tnDratleastavg, tcInternalsettlementfilter, tcCashsettlementfilter, tnMarkuppercentage, tdTransactiondate, tnApplystdrate, tnInternalshortage, tcExchangecode, tcBooktypecode, tnSettlement, tcOption, tcSecondbooktypecode, tnNextsettlement);

            loDAL.Dispose();
            loDAL = null;

            List<ModProviAuctderSC> loModelCollection = ToProvAuctList(loTable);
            List<ListContainer> loDataZip = new List<ListContainer>();

            // Same packing as Dematreversal, with the list serialized as List<ModProviAuctderSC>.
            loDataZip = Compressor.AddCollection(new byte[1][] { Compressor.ExeByte<List<ModProviAuctderSC>>(loModelCollection, String.Empty) });
            return Compressor.Execute<List<ListContainer>>(loDataZip, true, false, String.Empty);
        }


        /// <summary> 
        /// Sebi settlement sahrtfall save client call
        /// </summary> 
        public clsZipFile SaveSebiMTFshortfall(String tcXmlFilename, DateTime tdTransactiondate,DateTime tdMarketdate,int tnLeastmethod,int tnNewcircular,int tnGrossPayin,int tnMultiexchange)
        {
            String lcRetMessage = String.Empty;
            // DownloadFilePath throws for a name that is empty or resolves outside the download
            // folder, so a bad tcXmlFilename fails before any file is read.
            string lcFilePath = DownloadFilePath(tcXmlFilename);
            byte[] loDecompress = Compressor.ConvertFileToByteArr(lcFilePath);
            // The upload is stored compressed and is unpacked before it is deserialized into the
            // control-sheet list.
            byte[] loDecompressInbyte = Compressor.getUncompressByteArray(loDecompress, String.Empty);
            DataTable loTable = new DataTable();
            DAL.dalContractRegister loDAL = new DAL.dalContractRegister(CurrUserObj);

            // The as cast yields null rather than an exception if the payload holds a different
            // type.
            List<ModNBFCControlSheetSC> loModelCollection = Serialization.Server.Deserialize(loDecompressInbyte) as List<ModNBFCControlSheetSC>;
            try
            {
                // tdMarketdate and tnLeastmethod are not part of the save; only the follow-up
                // query uses them.
                lcRetMessage = loDAL.SaveSebiMTFshortfall(loModelCollection, tdTransactiondate, tnNewcircular, tcXmlFilename,tnGrossPayin,tnMultiexchange);
                string errorMessage = string.Empty;
                // A reply equal to the success text skips the error check; any other reply is
                // thrown only when ErrorHelper.HasError finds an error in it.
                if (lcRetMessage != "Operation Successfull" && DAL.ErrorHelper.HasError(lcRetMessage, out errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                // A fresh DAL instance runs the follow-up query, whose rows become GRECORDID-only
                // models through FillSebiShortSaveSC.
                loDAL = new DAL.dalContractRegister(CurrUserObj);
                loTable = loDAL.Sebimtfmalphodo(tdTransactiondate, tdMarketdate, tnLeastmethod);

                return Compressor.Execute<List<ModSebiShortSave>>(FillSebiShortSaveSC(loTable), true, false, String.Empty);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The finally block runs on success and on failure, disposing the table and
                // whichever DAL instance loDAL holds at that point.
                DisposeDataTable(ref loTable);
                loDAL.Dispose();
                loDAL = null;
                loDecompress = null;
                loDecompressInbyte = null;
            }
        }

        /// <summary> 
        /// Save As client call
        /// </summary> 
        public String SaveDematreversal(String tcXmlFilename, DateTime tdTransactiondate, string tcInternalcode, string tcRevExchange, string tcReverseBooktype, string tnRevSettlement)
        {
            String lcRetMessage = String.Empty;
            string lcFilePath = DownloadFilePath(tcXmlFilename);
            DAL.dalContractRegister loDAL = new DAL.dalContractRegister(CurrUserObj);

            // Same unpack steps as SaveSebiMTFshortfall, deserialized as ModDematRevrseSC.
            byte[] loDecompress = Compressor.ConvertFileToByteArr(lcFilePath);
            byte[] loDecompressInbyte = Compressor.getUncompressByteArray(loDecompress, String.Empty);
            List<ModDematRevrseSC> loModelCollection = Serialization.Server.Deserialize(loDecompressInbyte) as List<ModDematRevrseSC>;
            // The list is rewritten as XML under tcXmlFilename before the save; the DAL receives
            // the uploaded path with a string-table suffix appended, not the model list.
            XmlFileWriter.ListToXml<ModDematRevrseSC>(loModelCollection, tcXmlFilename);
            lcRetMessage = loDAL.SaveDematreversal(lcFilePath + Reports.StringTable.Get(14615),  tdTransactiondate, tcInternalcode,  tcRevExchange,  tcReverseBooktype,  tnRevSettlement);
            
            loDAL.Dispose();
            loDAL = null;

            string errorMessage = string.Empty;
            // A reply that ErrorHelper reads as an error becomes an exception; otherwise the raw
            // reply goes back to the caller.
            if (DAL.ErrorHelper.HasError(lcRetMessage, out errorMessage)) throw new Exception(errorMessage);
            return lcRetMessage;
        }

        /// <summary>
        /// Chooses one of three saves: a contract-register XML save when tcOption matches a
        /// string-table value, a contract cancel when the reversal book type matches another, and
        /// otherwise a provisional-auction save whose reversal date is replaced by the single
        /// from-date shared by the uploaded settlements.
        /// </summary>
        public String SaveProvauctiondr(String tcXmlFilename, string tcReversalbooktype, int tnRevStockexchange, DateTime tdReversalDate, string tcOption)
        {
            String lcRetMessage = String.Empty;
           

            string lcFilePath = DownloadFilePath(tcXmlFilename);
            DAL.dalContractRegister loDAL = new DAL.dalContractRegister(CurrUserObj);
            byte[] loDecompress = Compressor.ConvertFileToByteArr(lcFilePath);
            byte[] loDecompressInbyte = Compressor.getUncompressByteArray(loDecompress, String.Empty);
            if (tcOption == Reports.StringTable.Get(283467))
            {
                // This branch saves by XML in the same way as SaveDematreversal, but with the
                // contract-register model.
                List<ModContractRegSC> loModelCollection = Serialization.Server.Deserialize(loDecompressInbyte) as List<ModContractRegSC>;
                XmlFileWriter.ListToXml<ModContractRegSC>(loModelCollection, tcXmlFilename);
                lcRetMessage = loDAL.saveContractregister(lcFilePath + Reports.StringTable.Get(14615));
                                
                loDAL.Dispose();
                loDAL = null;
            }
            else
            {
                if (tcReversalbooktype.Equals(Reports.StringTable.Get(527657)))
                {
                    List<ModContractRegSC> loModelCollection = Serialization.Server.Deserialize(loDecompressInbyte) as List<ModContractRegSC>;
                    // The cancel path passes the deserialized list straight to the DAL, with no
                    // XML written.
                    lcRetMessage = loDAL.SaveContractCancel(loModelCollection, tcReversalbooktype, tnRevStockexchange, tdReversalDate);
                    
                    loDAL.Dispose();
                    loDAL = null;
                }
                else
                {
                    List<ModProviAuctderSC> loModelCollection = Serialization.Server.Deserialize(loDecompressInbyte) as List<ModProviAuctderSC>;

                    // The caller's date is kept as ldErrordate and sent alongside the derived one,
                    // because tdReversalDate is overwritten below.
                    DateTime ldErrordate = tdReversalDate;

                    // Only the first item per NSETTLEMENT is checked: items with settlements 101,
                    // 101 and 102 send two items, so two items sharing a settlement number but
                    // differing in exchange code are checked with the first one's exchange only.
                    tdReversalDate = GetUniqueSettleDate(loModelCollection.GroupBy(c => c.NSETTLEMENT)
                        .Select(c => c.First()).ToList(), tcReversalbooktype);

                    XmlFileWriter.ListToXml<ModProviAuctderSC>(loModelCollection, tcXmlFilename);

                    // This save goes through a new DAL instance and receives both the derived date
                    // and the caller's original date.
                    lcRetMessage = new DAL.dalContractRegister(CurrUserObj).SaveProvauctiondr(lcFilePath + Reports.StringTable.Get(14615), tcReversalbooktype, tnRevStockexchange, tdReversalDate, ldErrordate, tcOption);
                }
            }


            string errorMessage = String.Empty;
            if (DAL.ErrorHelper.HasError(lcRetMessage, out errorMessage)) throw new Exception(errorMessage);

            return lcRetMessage;
        }

        /// <summary>
        /// Checks each settlement against two lookups, records an option-history entry per item,
        /// and returns the from-date that every matched settlement row shares; any failed check
        /// throws, so no date is returned.
        /// </summary>
        private DateTime GetUniqueSettleDate(List<ModProviAuctderSC> loModelCollection, string tcReversalbooktype)
        {
            DateTime ldTransactiondate = new DateTime();
            DataTable loDataSourceExch = new DataTable();
            string lcSQLStr = string.Empty;

            DataTable loExchAdapter = new DataTable();
            DataTable loAllExch = new DataTable();
            foreach (var item in loModelCollection)
            {

                // The first query is assembled from string-table fragments; firm number, exchange
                // code and book type pass through SqlText, while the settlement number is an int
                // and is appended as-is.
                lcSQLStr = Reports.StringTable.Get(527690);
                lcSQLStr += Reports.StringTable.Get(527836);
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(527879) + SqlText(CurrUserObj.FirmNumber) + Reports.StringTable.Get(34207);
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(527936) + SqlText(item.CEXCHCODE) + Reports.StringTable.Get(34207);
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(527989) + SqlText(tcReversalbooktype) + Reports.StringTable.Get(34207);
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(528044) + item.NSETTLEMENT.ToString() + Reports.StringTable.Get(8730);

                loDataSourceExch = new evviLorClassLibrary(CurrUserObj).LD_DataTable(lcSQLStr);
                loAllExch.Merge(loDataSourceExch);
                // An empty lookup for any one item stops the whole call, with a message naming the
                // exchange code, book type and settlement number.
                if (!(loDataSourceExch.Rows.Count > 0)) throw new Exception(Reports.StringTable.Get(528091) + item.CEXCHCODE + Reports.StringTable.Get(12217) + tcReversalbooktype + Reports.StringTable.Get(12217) + item.NSETTLEMENT.ToString() + Reports.StringTable.Get(8730));


                lcSQLStr = string.Empty;


                // The second lookup uses the item's own book type code rather than
                // tcReversalbooktype, though its error message names tcReversalbooktype.
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(528168) + SqlText(CurrUserObj.FirmNumber) + Reports.StringTable.Get(34207);
                lcSQLStr = lcSQLStr + Reports.StringTable.Get(528350) + SqlText(item.CEXCHCODE) + Reports.StringTable.Get(528393) + SqlText(item.CBOOKTYPECODE) + Reports.StringTable.Get(34207);


                loExchAdapter = new evviLorClassLibrary(CurrUserObj).LD_DataTable(lcSQLStr);
                if (!(loExchAdapter.Rows.Count > 0)) throw new Exception(Reports.StringTable.Get(528448) + item.CEXCHCODE + Reports.StringTable.Get(12217) + tcReversalbooktype + Reports.StringTable.Get(12217) + item.NSETTLEMENT.ToString() + Reports.StringTable.Get(8730));

                // One history call is made per checked item before the from-date test, so a later
                // rejection for mixed from-dates comes after these calls have already run.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.Get(131635), Reports.StringTable.Get(528580), 1148, Reports.StringTable.Get(220993), item.CEXCHCODE, item.CBOOKTYPECODE, item.NSETTLEMENT, true, 1);
            }

            // The rows of every settlement are grouped, so the from-dates come from all of them.
            // An empty collection has no from-date to use, so the save is refused.
            if (loAllExch.Rows.Count == 0) throw new Exception("No settlement rows to save.");
            // Grouping on DFROM_DATE keeps one row per distinct date: two settlements with the
            // same from-date give one row and pass, while two different from-dates give two rows
            // and the save is refused.
            DataTable lbDistTable = loAllExch.AsEnumerable().GroupBy(row => row.Field<DateTime>("DFROM_DATE")).Select(d => d.First()).CopyToDataTable();
            if (lbDistTable.Rows.Count > 1) throw new Exception(Reports.StringTable.Get(528679));

            // The date is read, from the one remaining row, in a column whose name comes from the
            // string table.
            ldTransactiondate = lbDistTable.Rows[0].Field<DateTime>(Reports.StringTable.Get(528768));

            return ldTransactiondate;
        }

        /// <summary>
        /// Converts any value to text, with null giving an empty string, and doubles each single
        /// quote so the value can sit inside a quoted SQL literal: a'b becomes a''b.
        /// </summary>
        private static string SqlText(object tvValue)
        {
            return Convert.ToString(tvValue).Replace("'", "''");
        }

        /// <summary>
        /// Builds the download-folder path for a file name and throws ArgumentException when the
        /// name is empty or resolves to the folder itself or outside it; the returned path is the
        /// unnormalized concatenation.
        /// </summary>
        private static string DownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath(String.Empty, false);
            string lcPath = lcBase + tcFileName;
            // An empty base is checked against the current directory.
            string lcRoot = Path.GetFullPath(String.IsNullOrEmpty(lcBase) ? "." : lcBase);
            bool llDirBase = String.IsNullOrEmpty(lcBase) || lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()) || lcBase.EndsWith(Path.AltDirectorySeparatorChar.ToString());
            // A separator is added to the root only when the base is in folder form: with base
            // C:\dl\ the name ..\x resolves to C:\x and fails the prefix test, while a.xml gives
            // C:\dl\a.xml and passes.
            if (llDirBase && !lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString())) lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(lcPath);
            // The length test refuses a name that resolves to the root itself, such as . giving
            // C:\dl\, which is no longer than the root; the prefix test ignores case.
            if (String.IsNullOrEmpty(tcFileName) || lcFull.Length <= lcRoot.Length || !lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFileName");
            return lcPath;
        }

        /// <summary>
        /// Maps every row with CreateItemFromRowContractRegSC and orders the result by contract
        /// number; OrderBy is stable, so rows with equal contract numbers keep the table's order.
        /// </summary>
        public static List<ModContractRegSC> FillContractRegSC(DataTable vDataTable)
        {
            List<ModContractRegSC> loModelColl = null;

            try
            {
                loModelColl = vDataTable.Rows.Cast<System.Data.DataRow>().Select(CreateItemFromRowContractRegSC).OrderBy(r => r.Ccontractno).ToList();
            }
            finally
            {

            }

            return loModelColl;
        }

        /// <summary>
        /// Nullable field types turn DBNull into null, while a column missing from the table or of
        /// another type makes Field throw and aborts the whole list.
        /// </summary>
        private List<ModDematRevrseSC> ToDematRevrseList(DataTable loAdapter)
        {

            List<ModDematRevrseSC> loModelColl = new List<ModDematRevrseSC>();

            try
            {
                // Two properties read columns with other names: Ncal_MktRate comes from Nnseltp
                // and Niesettlementrecamt from Niesettlementamt.
                loModelColl = loAdapter.Rows.Cast<DataRow>().Select(loTaxTable => new ModDematRevrseSC()
                {
                    Dsettle_Tr_Date = loTaxTable.Field<Nullable<DateTime>>("Dsettle_Tr_Date"),
                    Ddemat_Tr_Date = loTaxTable.Field<Nullable<DateTime>>("Ddemat_Tr_Date"),
                    Cicin_Filter = loTaxTable.Field<string>("Cicin_Filter"),
                    Ccash_Settlement_Filter = loTaxTable.Field<string>("Ccash_Settlement_Filter"),
                    Cinternalcode = loTaxTable.Field<string>("Cinternalcode"),
                    Dpurc_Tr_Date = loTaxTable.Field<Nullable<DateTime>>("Dpurc_Tr_Date"),
                    Crecordid = loTaxTable.Field<string>("Crecordid"),
                    Ccategory = loTaxTable.Field<string>("Ccategory"),
                    Csegment = loTaxTable.Field<string>("Csegment"),
                    Ncslot = loTaxTable.Field<Nullable<int>>("Ncslot"),
                    Cbooktype = loTaxTable.Field<string>("Cbooktype"),
                    Csauda_Date = loTaxTable.Field<Nullable<DateTime>>("Csauda_Date"),
                    Cinternal_No = loTaxTable.Field<string>("Cinternal_No"),
                    Cisin = loTaxTable.Field<string>("Cisin"),
                    Csettlement = loTaxTable.Field<string>("Csettlement"),
                    Csett_No = loTaxTable.Field<string>("Csett_No"),
                    Csett_Type = loTaxTable.Field<string>("Csett_Type"),
                    Cscrip_Cd = loTaxTable.Field<string>("Cscrip_Cd"),
                    Cseries = loTaxTable.Field<string>("Cseries"),
                    Ctrm_Code = loTaxTable.Field<string>("Ctrm_Code"),
                    Cxnnode = loTaxTable.Field<string>("Cxnnode"),
                    Cxno = loTaxTable.Field<string>("Cxno"),
                    Cxnprocess = loTaxTable.Field<Nullable<int>>("Cxnprocess"),
                    Isin_Nseg = loTaxTable.Field<string>("Isin_Nseg"),
                    Isinnseg = loTaxTable.Field<string>("Isinnseg"),
                    Nbseltp = loTaxTable.Field<Nullable<double>>("Nbseltp"),
                    Nbuyargqty = loTaxTable.Field<Nullable<double>>("Nbuyargqty"),
                    Nbuyavgprice = loTaxTable.Field<Nullable<double>>("Nbuyavgprice"),
                    Nfacevalue = loTaxTable.Field<Nullable<double>>("Nfacevalue"),
                    Niseltp = loTaxTable.Field<Nullable<double>>("Niseltp"),
                    Niesettlement = loTaxTable.Field<Nullable<double>>("Niesettlement"),
                    Ncal_MktRate = loTaxTable.Field<Nullable<double>>("Nnseltp"),
                    Niseltpamt = loTaxTable.Field<Nullable<double>>("Niseltpamt"),
                    Niesettlementrecamt = loTaxTable.Field<Nullable<double>>("Niesettlementamt"),
                    Nbuyavgamt = loTaxTable.Field<Nullable<double>>("Nbuyavgamt"),
                    Cfin_Method = loTaxTable.Field<string>("Cfin_Method"),
                }).ToList();
            }
            finally
            {

            }

            return loModelColl;
        }
        /// <summary> 
        /// Provisional auction server call
        /// </summary> 
        private List<ModProviAuctderSC> ToProvAuctList(DataTable loAdapter)
        {

            List<ModProviAuctderSC> loModelColl = new List<ModProviAuctderSC>();

            try
            {
                // An empty table yields an empty list, and any row that fails in FillModelCollPV
                // aborts the whole conversion.
                loModelColl = loAdapter.Rows.Cast<DataRow>().Select(FillModelCollPV).ToList();
            }
            finally
            {

            }

            return loModelColl;
        }
        /// <summary>
        /// NSETTLEMENT, DRECORDDATE, the auction amounts and rates and Dorder_Date are read as
        /// non-nullable and throw on DBNull, and NSETTLEMENT is what the provisional-auction save
        /// groups on; several properties share a column, with Idr_i reading IFACTORBALANCEAMT,
        /// Surcharge_i reading ISURCHARGEAMT and both Cmode and CMODE reading Cmode, while the SBTC
        /// fields read N-prefixed columns.
        /// </summary>
        private static ModProviAuctderSC FillModelCollPV(DataRow loTaxTable)
        {
            return new ModProviAuctderSC()
            {

                CEXCHCODE = loTaxTable.Field<string>("CEXCHCODE"),
                NSETTLEMENT = loTaxTable.Field<int>("NSETTLEMENT"),
                DRECORDDATE = loTaxTable.Field<DateTime>("DRECORDDATE"),
                IAUCTQTY = loTaxTable.Field<Double>("IAUCTQTY"),
                IAUCTVALUE = loTaxTable.Field<Double>("IAUCTVALUE"),
                IDELIVERY = loTaxTable.Field<Double>("IDELIVERY"),
                IFINALAMT = loTaxTable.Field<Double>("IFINALAMT"),
                IFINALRATE = loTaxTable.Field<Double>("IFINALRATE"),
                IPENDING = loTaxTable.Field<Double>("IPENDING"),
                ISETTLEMENTAMT = loTaxTable.Field<Double>("ISETTLEMENTAMT"),
                NAUCTDRATE = loTaxTable.Field<Double>("NAUCTDRATE"),
                NBSERATE = loTaxTable.Field<Double>("NBSERATE"),
                NNSERATE = loTaxTable.Field<Double>("NNSERATE"),
                NSCRATE = loTaxTable.Field<Double>("NSCRATE"),
                CBCODE = loTaxTable.Field<string>("CBCODE"),
                CCONTTYPE = loTaxTable.Field<string>("CCONTTYPE"),
                CSECBCODE = loTaxTable.Field<string>("CSECBCODE"),
                Cinst_CD = loTaxTable.Field<string>("Cinst_CD"),
                CIMPORT = loTaxTable.Field<string>("CIMPORT"),
                CINTERNALCODE = loTaxTable.Field<string>("CINTERNALCODE"),
                CISINCODE = loTaxTable.Field<string>("CISINCODE"),
                Cmode = loTaxTable.Field<string>("Cmode"),
                CNEWISIN = loTaxTable.Field<string>("CNEWISIN"),
                CONLINETYPE = loTaxTable.Field<string>("CONLINETYPE"),
                COPPBCODE = loTaxTable.Field<string>("COPPBCODE"),
                CSCRIP_CD = loTaxTable.Field<string>("CSCRIP_CD"),
                CSERIES = loTaxTable.Field<string>("CSERIES"),
                CSETTLETYPE = loTaxTable.Field<string>("CSETTLETYPE"),
                CSYMBOL = loTaxTable.Field<string>("CSYMBOL"),
                CTRDMOD = loTaxTable.Field<string>("CTRDMOD"),
                CTRMCODE = loTaxTable.Field<string>("CTRMCODE"),
                CTYPE = loTaxTable.Field<string>("CTYPE"),
                CVARIABLERECEIPT = loTaxTable.Field<string>("CVARIABLERECEIPT"),
                IID = loTaxTable.Field<Nullable<int>>("IID"),
                NACTRATE = loTaxTable.Field<Nullable<double>>("NACTRATE"),
                NBROKRATEAMT = loTaxTable.Field<Nullable<double>>("NBROKRATEAMT"),
                NRATE = loTaxTable.Field<Nullable<double>>("NRATE"),
                LBROKERFACTOR = loTaxTable.Field<Nullable<bool>>("LBROKERFACTOR"),
                AUCTIONBROKERFACTOR = loTaxTable.Field<Nullable<double>>("AUCTIONBROKERFACTOR"),
                IUNDERFACTORDUE = loTaxTable.Field<Nullable<double>>("IUNDERFACTORDUE"),
                IEXCFACTORDUE = loTaxTable.Field<Nullable<double>>("IEXCFACTORDUE"),
                Idr_i = loTaxTable.Field<Nullable<double>>("IFACTORBALANCEAMT"),
                Surcharge_i = loTaxTable.Field<Nullable<double>>("ISURCHARGEAMT"),
                SBTCRATE = loTaxTable.Field<Nullable<double>>("NSBTCRATE"),
                SBTC = loTaxTable.Field<Nullable<double>>("NSBTC"),
                SBTCSEC = loTaxTable.Field<Nullable<double>>("NSBTCSEC"),
                NMARKUPAMT = loTaxTable.Field<Nullable<double>>("NMARKUPAMT"),
                IFACTORBALANCEAMT = loTaxTable.Field<Nullable<double>>("IFACTORBALANCEAMT"),
                ISURCHARGEAMT = loTaxTable.Field<Nullable<double>>("ISURCHARGEAMT"),
                IPROVISIONALFACTOR = loTaxTable.Field<Nullable<double>>("IPROVISIONALFACTOR"),
                LBENCHMARKRATENSE = loTaxTable.Field<Nullable<double>>("LBENCHMARKRATENSE"),
                LBENCHMARKRATEBSE = loTaxTable.Field<Nullable<double>>("LBENCHMARKRATEBSE"),


                DRECORDDATE1 = loTaxTable.Field<Nullable<DateTime>>("DRECORDDATE1"),
                DTRADE_DATE = loTaxTable.Field<Nullable<DateTime>>("DTRADE_DATE"),
                DPAYIN_DATE = loTaxTable.Field<Nullable<DateTime>>("DPAYIN_DATE"),
                DPAYOUT_DATE = loTaxTable.Field<Nullable<DateTime>>("DPAYOUT_DATE"),
                CREVERSALTYPE = loTaxTable.Field<string>("CREVERSALTYPE"),
                NTRANSACTCHARGESRATE = loTaxTable.Field<Nullable<double>>("NTRANSACTCHARGESRATE"),
                NBILLRATE = loTaxTable.Field<Nullable<double>>("NBILLRATE"),
                CSCRIP_NSE = loTaxTable.Field<string>("CSCRIP_NSE"),
                Cscrip_Bse = loTaxTable.Field<string>("CSCRIP_BSE"),
                Ssman = loTaxTable.Field<Nullable<double>>("SSMAN"),
                CAPICALCTYPE = loTaxTable.Field<string>("CAPICALCTYPE"),

                LFIX_ROUNDING = loTaxTable.Field<Nullable<bool>>("LFIXROUND"),
                CMODE = loTaxTable.Field<string>("Cmode"),
                DORDERDATE = loTaxTable.Field<DateTime>("Dorder_Date"),
            };
        }
        /// <summary> 
        /// Sebi Mtf shortfall Sebi call
        /// </summary> 
        public static List<ModSebiShortSave> FillSebiShortSaveSC(DataTable vDataTable)
        {
            List<ModSebiShortSave> loModelColl = null;

            try
            {
                // A null GRECORDID is stored as Int64.MinValue so the non-nullable field still has
                // a value: a row holding 42 gives 42, and a DBNull row gives -9223372036854775808.
                loModelColl = vDataTable.Rows.Cast<System.Data.DataRow>().Select(loTaxTable => new ModSebiShortSave()
                {
                    GRECORDID = loTaxTable.Field<Nullable<Int64>>("GRECORDID") == null ? Int64.MinValue : loTaxTable.Field<Int64>("GRECORDID"),
                }).ToList();
            }
            finally
            {

            }

            return loModelColl;
        }

        /// <summary>
        /// Same mapping as FillContractRegSC but without the sort, so the table's row order is
        /// kept.
        /// </summary>
        private List<ModContractRegSC> ToContractRegList( System.Data.DataTable vDataTable)
        {
            return vDataTable.Rows.Cast<System.Data.DataRow>().Select(CreateItemFromRowContractRegSC).ToList();
        }


        /// <summary> 
        /// Contract reg server call
        /// </summary> 
        public Model.clsZipFile getDosContractregister(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType,bool tlOntheflycalculation,bool tlInteroperability)
        {
            DataTable loTable = new DataTable();
            // The third argument is a fixed string-table value, and the two flags are passed
            // through.
            loTable = new DAL.dalContractRegister(CurrUserObj).Contractregister(tdStartdate, tdEnddate, Reports.StringTable.Get(283467),tlOntheflycalculation,tlInteroperability);

            // An empty result is reported as an exception rather than as an empty file.
            if ((loTable != null && loTable.Rows.Count == 0)) throw new Exception(Reports.StringTable.Get(10623));

            // OrderBy 1 selects one sort expression and any other value selects the other; the
            // sort lives on DefaultView, so only copies taken with DefaultView.ToTable carry it.
            if (OrderBy == 1)
                loTable.DefaultView.Sort = Reports.StringTable.Get(528783);
            else
                loTable.DefaultView.Sort = Reports.StringTable.Get(496242);

            if (loTable.Rows.Count > 0)
            {
                // File type 2 writes the sorted rows as XML to a GUID-named file and reports that
                // name through p_OutputType; other types render a report and leave p_OutputType
                // empty, so the caller can tell the two outputs apart.
                if (tnFileType == 2)
                {
                    string tmpfilename = string.Empty;

                    tmpfilename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loTable.DefaultView.ToTable(), tmpfilename, true);
                    p_OutputType = tmpfilename;
                    return ServerZip.fnZipData(tmpfilename);
                }
                else
                {
                    // FillContractRegSC reorders by contract number, so here the view sort only
                    // decides the order among equal contract numbers.
                    List<ModContractRegSC> loModelCollection = FillContractRegSC(loTable.DefaultView.ToTable());
                    DosContractReg loRpt = new DosContractReg(CurrUserObj);

                    string lcReportselect = string.Empty;
                    // Types 0, 1 and 3 each choose a report, and any other value leaves
                    // lcReportselect empty.
                    switch (tnFileType)
                    {
                        case 0:
                            lcReportselect = Reports.StringTable.Get(191490);
                            break;
                        case 1:
                            lcReportselect = Reports.StringTable.Get(191481);
                            break;
                        case 3:
                            lcReportselect = Reports.StringTable.Get(191466);
                            break;
                    }
                    loRpt.tcReportselect = lcReportselect;

                    loRpt.gcFinancialyear = CurrUserObj.FinancialYear;
                    // An empty tcfilename falls back to a default name from the string table;
                    // otherwise a fixed suffix is appended to the given name.
                    loRpt.tcOutputfile = tcfilename == string.Empty ? Reports.StringTable.Get(528814) : (tcfilename + Reports.StringTable.Get(8733));
                    loRpt.tnTotcopies = tncopies;
                    loRpt.gcFirmname = CurrUserObj.CompanyName;
                    loRpt.PrintBody(loModelCollection, null, Reports.StringTable.Get(283467));
                    p_OutputType = string.Empty;
                    // The file named by tcOutputfile is zipped only after PrintBody has run.
                    return ServerZip.fnZipData(loRpt.tcOutputfile);
                }
            }
            else
            {
                p_OutputType = string.Empty;
                return null;
            }
        }


        /// <summary>
        /// Maps one contract-register row; the DateTime, double and int fields are read as
        /// non-nullable and throw on DBNull, and NUserRemarks comes from the CUSERREMARKS column.
        /// </summary>
        private static ModContractRegSC CreateItemFromRowContractRegSC(DataRow tlDataRow)
        {
            return new ModContractRegSC()
            {
                Cmasterid = tlDataRow.Field<string>("Cmasterid"),
                Dtrade_Date = tlDataRow.Field<DateTime>("Dtrade_Date"),
                Dpayin_Date = tlDataRow.Field<DateTime>("Dpayin_Date"),
                Cptcltradeno = tlDataRow.Field<string>("Cptcltradeno"),
                Cscrip_Cd = tlDataRow.Field<string>("Cscrip_Cd"),
                Cbookcode = tlDataRow.Field<string>("Cbookcode"),
                Ctradeid = tlDataRow.Field<string>("Ctradeid"),
                Cactacname = tlDataRow.Field<string>("Cactacname"),
                Nnetrate = tlDataRow.Field<double>("Nnetrate"),
                Ntradeqty = tlDataRow.Field<int>("Ntradeqty"),
                Nnetqty = tlDataRow.Field<int>("Nnetqty"),
                Nsalvalue = tlDataRow.Field<double>("Nsalvalue"),
                Nsalbillvalue = tlDataRow.Field<double>("Nsalbillvalue"),
                Nsalval = tlDataRow.Field<double>("Nsalval"),
                Cbktype = tlDataRow.Field<string>("Cbktype"),
                Cscrip_Nse = tlDataRow.Field<string>("Cscrip_Nse"),
                Cscrip_Bse = tlDataRow.Field<string>("Cscrip_Bse"),
                Cscripname = tlDataRow.Field<string>("Cscripname"),
                Cisin = tlDataRow.Field<string>("Cisin"),
                Cbranchid = tlDataRow.Field<string>("Cbranchid"),
                Cuserid = tlDataRow.Field<string>("Cuserid"),
                Ccont_Code = tlDataRow.Field<string>("Ccont_Code"),
                Dlasttrade = tlDataRow.Field<DateTime>("Dlasttrade"),
                Cusercode = tlDataRow.Field<string>("Cusercode"),
                Ccontractno = tlDataRow.Field<string>("Ccontractno"),
                Cprotype = tlDataRow.Field<string>("Cprotype"),
                NUserRemarks = tlDataRow.Field<string>("CUSERREMARKS"),
            };
        }

    }

}
