/*
 * Runs a set of per-row jobs over lists of ExchSpanMarginSC items and returns the results packed
 * by Compressor into a clsZipFile. Most public methods follow the same path: for each item with
 * Nselect true, a private helper builds a new DAL.dalBasketBreakup with CurrUserObj, calls one DAL
 * routine, and writes the outcome into that item's ErrorFlag. The whole input list, selected or
 * not, is then serialized and packed. Some paths also zip the files the DAL produced. Other
 * methods map a DAL DataTable into a typed list before packing it. The dalBasketBreakupObj field
 * is shared and is overwritten by each helper call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.Transactions;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;

namespace BLL
{
    /// <summary>
    /// Every DAL object created here receives CurrUserObj. Per-row outcomes go back to the caller
    /// through the items' ErrorFlag values, not through exceptions.
    /// </summary>
    public class bllBasketBreakup : BllDisposable
    {
        Model.modUser CurrUserObj { get; set; }

        public bllBasketBreakup(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        string msErrorFlag = String.Empty;
        /// <summary>
        /// Replaced with a new instance by each helper that talks to dalBasketBreakup, so it refers
        /// to the most recently created one.
        /// </summary>
        private DAL.dalBasketBreakup dalBasketBreakupObj = null;


        /// <summary>
        /// Disposes whichever DAL instance the field holds at the moment. It then nulls the field,
        /// so a second call does nothing.
        /// </summary>
        private void DisposeDALBasketBreakup()
        {
            if (dalBasketBreakupObj != null)
                dalBasketBreakupObj.Dispose();
            dalBasketBreakupObj = null;
        }

        /// <summary>
        /// Queries the settlement master for the given date, with segment type 9 and zero or empty
        /// filters. It then returns a package of three empty lists, in the order basket breakup,
        /// shortage trade, havala copy.
        /// </summary>
        public clsZipFile getBasketBreakupTransDate(DateTime tdTransactiondate,string OptionName)
        {
           
           

            DataTable lodt;
            int tnSettlenmentnumber = 0;
            int tnSegmenttype = 9;
            string tcSegment = string.Empty;
            string tcSettleno = string.Empty;
            int tnSettletype = 0;
            List<ExchSpanMarginSC> lstBasketBreakUp = new List<ExchSpanMarginSC>();
            List<ModdpreasonSC> lstShortageTrade = new List<ModdpreasonSC>();
            List<GetSetupParameters> lstHavalaCopy = new List<GetSetupParameters>();

            lodt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(tnSettlenmentnumber, tnSegmenttype, tcSegment, tcSettleno, tnSettletype, tdTransactiondate);
            List<ListContainer> containerParameters = new List<ListContainer>();
            // Each list goes through ExeByte, and AddCollection gathers the results in the
            // argument order shown.
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(lstBasketBreakUp) ,
                Compressor.ExeByte<List<ModdpreasonSC>>(lstShortageTrade) ,
                Compressor.ExeByte<List<GetSetupParameters>>(lstHavalaCopy) 
                );
            return Compressor.Execute<List<ListContainer>>(containerParameters);
        
        }

        /// <summary>
        /// The DateTime parameter named OptionName is passed on as the transaction date for each
        /// selected item's upload and breakup. Results come back only through each item's
        /// ErrorFlag.
        /// </summary>
        public clsZipFile  getBasketBreakup(List<ExchSpanMarginSC> lstBasketBreakUp,DateTime OptionName)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            DataTable lodt = new DataTable();

            foreach ( ExchSpanMarginSC lobjBasketBreakUp in lstBasketBreakUp)
            {
                // Unselected items are left untouched but are still part of the returned list.
                if (lobjBasketBreakUp.Nselect == true)
                {
                    BasketUploadFile(lobjBasketBreakUp, OptionName);
                }
            }
            // This is the same list reference, not a copy, so it carries the ErrorFlag values
            // written by BasketUploadFile in the loop above.
            List<ExchSpanMarginSC>    lsthstorder=  lstBasketBreakUp;
            List<ListContainer> containerParameters = new List<ListContainer>();
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(lsthstorder));
            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }

        /// <summary>
        /// Uploads the item's file, then runs the DAL basket breakup for it. Any exception,
        /// including a rejected path from GetDownloadFilePath or a failed Convert.ToInt32, ends up
        /// as the item's ErrorFlag instead of reaching the caller.
        /// </summary>
        private void BasketUploadFile(ExchSpanMarginSC tcBasketBreakUp,DateTime tdTransActionDate)
        {
            try
            {
                string lcErrorMeassage = string.Empty;
                // When tcnstfilebasket equals this string-table text, the file named by
                // NEWFILENAME is uploaded under its bare file name. Otherwise TCEXCHMARGINFILE is
                // uploaded under the name NEWFILENAME.
                if (tcBasketBreakUp.tcnstfilebasket == Reports.StringTable.Get(369833))
                {
                    string strErr = new dalImportExchange(CurrUserObj).UploadDataServer("", GetDownloadFilePath(tcBasketBreakUp.NEWFILENAME), Path.GetFileName(tcBasketBreakUp.NEWFILENAME));
                }
                else
                    new dalImportExchange(CurrUserObj).UploadDataServer("", GetDownloadFilePath(tcBasketBreakUp.TCEXCHMARGINFILE), tcBasketBreakUp.NEWFILENAME);
                // The DAL call below gets both file names, the exchange and group codes, VALLAN,
                // the date, COOWNCODE, the user's file directory, the basket flag and the clearing
                // method.
                dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
                lcErrorMeassage = dalBasketBreakupObj.getBasketBreakup(tcBasketBreakUp.TCEXCHMARGINFILE, tcBasketBreakUp.NEWFILENAME , tcBasketBreakUp.EXCHCODE, tcBasketBreakUp.GROUPNAME,tcBasketBreakUp.GROUPCODE, Convert.ToInt32(tcBasketBreakUp.VALLAN), tdTransActionDate, tcBasketBreakUp.COOWNCODE, bllCommon.filedirectory(CurrUserObj), tcBasketBreakUp.tcnstfilebasket, Convert.ToInt32(tcBasketBreakUp.tnClearingmethod));
                string lcerrorMessage = string.Empty;

                // HasError decides whether the DAL reply is an error. If so, the extracted message
                // is prefixed with a string-table text; if not, the raw reply is stored as the
                // ErrorFlag. The other per-row helpers reuse this pattern.
                if (ErrorHelper.HasError(lcErrorMeassage, out lcerrorMessage))
                {
                    tcBasketBreakUp.ErrorFlag = Reports.StringTable.Get(369862) + lcerrorMessage;
                    return;
                }
                else
                {
                    tcBasketBreakUp.ErrorFlag = lcErrorMeassage;
                    return;
                }
            }
            catch (Exception ex)
            {
                tcBasketBreakUp.ErrorFlag = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Builds one tblCollateralSC per row, filling only ErrorFlag from the cErrorFlag column.
        /// An empty table gives an empty list. A null table or a missing column throws to the
        /// caller, because the try has no catch.
        /// </summary>
        public static List<tblCollateralSC> getClientData(DataTable vDatatable)
        {
            List<tblCollateralSC> lstClient=null;
            try
            {
                lstClient = vDatatable.Rows.Cast<DataRow>().Select(row => new tblCollateralSC
                {
                    ErrorFlag = bllBase.String(row["cErrorFlag"], true)

                }).ToList();

            }          
            finally { }
            return lstClient;
        }

        /// <summary>
        /// For each selected item, the DAL produces a shortage-trade result table. The rows from
        /// all items are merged into masterTable, and every file named in its NEWFILENAME column is
        /// zipped. The reply holds the updated list followed by the zip bytes.
        /// </summary>
        public clsZipFile getShortageTradeFile(List <ExchSpanMarginSC> lstShortageTrade)
        {
            try
            {
               
                string lcrequestno = string.Empty;
                string requestStr = string.Empty;
                DataTable masterTable = new DataTable();
                foreach (ExchSpanMarginSC lobjShrtgeTrde in lstShortageTrade)
                {
                    if (lobjShrtgeTrde.Nselect == true)
                    {
                        // GetNoDmtCommonDetails reads TDCLOSEOUT before the update below can
                        // overwrite it, so the DAL always sees the incoming close-out date.
                        DataTable dt = GetNoDmtCommonDetails(lobjShrtgeTrde);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Merge appends each item's rows. The first merged table fixes the
                            // columns that later tables are matched against.
                            masterTable.Merge(dt);
                            // Only the first row's file name is recorded on the item, although the
                            // zip below includes NEWFILENAME from every merged row.
                            lobjShrtgeTrde.NEWFILENAME = dt.Rows[0]["NEWFILENAME"].ToString();
                            lobjShrtgeTrde.ErrorFlag = Reports.StringTable.Get(369877);
                            // For groups other than "NSFO", the settlement master is queried with
                            // segment type 5, this item's exchange code, "NSFO" and today's date.
                            // The SETTLEVALLAN used comes from the first list element, whatever
                            // item is current. The first row's tdclose becomes TDCLOSEOUT.
                            if (lobjShrtgeTrde.GROUPCODE != "NSFO")
                            {
                                DataTable lodt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster( 0, 5,lobjShrtgeTrde.EXCHCODE,  "NSFO",lstShortageTrade[0].SETTLEVALLAN , DateTime.Today);
                                if (lodt.Rows.Count > 0)
                                    lobjShrtgeTrde.TDCLOSEOUT = bllBase.DateTime(lodt.Rows[0]["tdclose"]).ToString();
                            }
                        }
                        else
                            lobjShrtgeTrde.ErrorFlag = Reports.StringTable.Get(369930);
                    }
                }
           
                List<ListContainer> containerParameters = new List<ListContainer>();
                List<ExchSpanMarginSC> LstNoDmtDelivery = lstShortageTrade;
                clsZipFile lobjZipFile = new clsZipFile();
                // A zip is built only when at least one row was merged. Otherwise the ZipStream of
                // a freshly constructed clsZipFile is packed as it is.
                if (masterTable != null && masterTable.Rows .Count  > 0)
                {
                    // The string cast throws if any merged row has DBNull in NEWFILENAME; the
                    // catch below handles it.
                    string[] filenames = masterTable.AsEnumerable().Select(r => (string)r["NEWFILENAME"]).ToArray();
                    lobjZipFile = Compressor.createZip(bllBase.getFileName(),filenames);                   

                }

                containerParameters = Compressor.AddCollection(
                    Compressor.ExeByte<List<ExchSpanMarginSC>>(LstNoDmtDelivery),
                    lobjZipFile.ZipStream);
                return Compressor.Execute<List<ListContainer>>(containerParameters);
            }
            catch (Exception ex)
            {
                // The exception is rethrown as a plain Exception carrying only the message text.
                throw new Exception(ex.Message);
            }
            
        }

        /// <summary>
        /// Builds the label passed to the DAL from exchange, group and VALLAN. For example,
        /// EXCHCODE "X", GROUPCODE "G" and VALLAN 12 give " Date: X G 12". options is 1 when
        /// BVOLATILITYFILE is true and 0 otherwise. An unparsable TDCLOSEOUT throws out of
        /// Convert.ToDateTime.
        /// </summary>
        private DataTable GetNoDmtCommonDetails(ExchSpanMarginSC lobjShrtgeTrde)
        {

            string lcErrorMeassage = string.Empty;
            DataTable lddt = null;
            int options = 0;
            DateTime shortagedate = Convert.ToDateTime(lobjShrtgeTrde.TDCLOSEOUT);
            string DATE = " Date: " + lobjShrtgeTrde.EXCHCODE + " " + lobjShrtgeTrde.GROUPCODE + " " + lobjShrtgeTrde.VALLAN.ToString();


            if (lobjShrtgeTrde.BVOLATILITYFILE == true)
            {
                options = 1;

            }
            dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);

            var lddt444 = dalBasketBreakupObj.ShortageTradeFile(DATE, bllBase.getDownloadPath("", false), shortagedate, options);
            return lddt444;
        }

        /// <summary>
        /// Creates one item per row with ErrorFlag "Success" and no other field set. A null table
        /// yields null, and an empty table yields an empty list.
        /// </summary>
        private List<ExchSpanMarginSC>FillShortageTradeSC(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> lstShortageTradeSC = null;

            try
            {
                if (vDataTable != null)
                {
                        lstShortageTradeSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                        {
                            ErrorFlag = "Success",

                        }).ToList();
                }// if (vDataTable != null)
                

            }
            finally { }
            return lstShortageTradeSC;
        }

        /// <summary>
        /// Runs ArbitrageCloseOut for each selected item, then packs the input list on its own.
        /// There is no per-item catch, so one failure ends the whole call.
        /// </summary>
        public clsZipFile getArbitrialCloseOut(List<ExchSpanMarginSC> lstArbitrialCloseOut)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            DataTable lodt = new DataTable();
            foreach (ExchSpanMarginSC lobjArbitrialCloseOut in lstArbitrialCloseOut)
            {
                if (lobjArbitrialCloseOut.Nselect == true)
                {
                    clsZipFile ssds = ArbitrageCloseOut(lobjArbitrialCloseOut);
                   
                }
            }
            List<ListContainer> containerParameters = new List<ListContainer>();
            List<ExchSpanMarginSC> LstArbitrialCloseOut = lstArbitrialCloseOut;
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(LstArbitrialCloseOut));

            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }



        /// <summary>
        /// Converts TDCLOSEOUT and DOPDATE to dates and calls the DAL close-out with a final
        /// argument of 1. Each returned row becomes a "Success" item, and the list is serialized
        /// into a clsZipFile. A bad date or a DAL exception propagates.
        /// </summary>
        private clsZipFile ArbitrageCloseOut(ExchSpanMarginSC tcArbitrialCloseOut)
        {
            string lcErrorMeassage = string.Empty;
            DateTime shortagedate = Convert.ToDateTime(tcArbitrialCloseOut.TDCLOSEOUT);
            DateTime DOPDate = Convert.ToDateTime(tcArbitrialCloseOut.DOPDATE);
            dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
            DataTable lodt = dalBasketBreakupObj.ArbitrageCloseOut(tcArbitrialCloseOut.EXCHCODE, tcArbitrialCloseOut.GROUPCODE, Convert.ToInt32(tcArbitrialCloseOut.VALLAN), Convert.ToDateTime(tcArbitrialCloseOut.TDCLOSEOUT), Convert.ToDateTime(tcArbitrialCloseOut.DOPDATE),1);

            return Compressor.Execute<List<ExchSpanMarginSC>>(FillArbitrialCloneing(lodt));
        }


        /// <summary>
        /// Same mapping as FillShortageTradeSC: one "Success" item per row, or null for a null
        /// table.
        /// </summary>
        private List<ExchSpanMarginSC> FillArbitrialCloneing(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> lstShortageTradeSC = null;

            try
            {
                if (vDataTable != null)
                {
                    lstShortageTradeSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                    {
                        ErrorFlag = "Success",

                    }).ToList();
                }// if (vDataTable != null)


            }
            finally { }
            return lstShortageTradeSC;
        }

       
        /// <summary>
        /// The out message takes the ErrorFlag of each selected item whose flag is non-blank and
        /// not equal to the string-table success text. Later items overwrite earlier ones. For
        /// example, with flags success, "err1" and "err2", the caller gets "err2". If there are no
        /// failures, it stays empty.
        /// </summary>
        public  clsZipFile getNoDmtDelivery(List<ExchSpanMarginSC> lstNoDelivery, DateTime tdTransDate,  out string lcErrorMeassge)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            lcErrorMeassge = string.Empty;
            DataTable lodt = new DataTable();
            foreach ( ExchSpanMarginSC oBjNoDelivery in lstNoDelivery)
            {
                if (oBjNoDelivery.Nselect == true)
                {
                    GetNoDmtDeliveryDetails(oBjNoDelivery, tdTransDate);
                    if (!string.IsNullOrWhiteSpace(oBjNoDelivery.ErrorFlag) && oBjNoDelivery.ErrorFlag != Reports.StringTable.Get(31372))
                        lcErrorMeassge = oBjNoDelivery.ErrorFlag;
                }
            }
            List<ListContainer> containerParameters = new List<ListContainer>();
            List<ExchSpanMarginSC> LstNoDmtDelivery = lstNoDelivery;
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(LstNoDmtDelivery));
            
            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }


        /// <summary>
        /// Calls the no-delivery DAL routine with the item's NEWFILENAME, the transaction date, the
        /// exchange, group code and name, VALLAN, tcOriginalPath and the user's file directory. The
        /// reply is classified with the HasError pattern, and exceptions become the ErrorFlag.
        /// </summary>
        private void GetNoDmtDeliveryDetails(ExchSpanMarginSC tcNoDelivery, DateTime tdTransActionDate)
        {
            try
            {
                string lcErrorMeassage = string.Empty;
                dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
                lcErrorMeassage = dalBasketBreakupObj.GetNoDeliveryDetails(tcNoDelivery.NEWFILENAME, tdTransActionDate, tcNoDelivery.EXCHCODE, tcNoDelivery.GROUPCODE, tcNoDelivery.GROUPNAME, Convert.ToInt32(tcNoDelivery.VALLAN), tcNoDelivery.tcOriginalPath, bllCommon.filedirectory(CurrUserObj));
                string lcerrorMessage = string.Empty;
                if (ErrorHelper.HasError(lcErrorMeassage, out lcerrorMessage))
                {
                    tcNoDelivery.ErrorFlag = Reports.StringTable.Get(369862) + lcerrorMessage;
                    return;
                }
                else
                {
                    tcNoDelivery.ErrorFlag = lcErrorMeassage;
                    return;
                }
            }
            catch (Exception ex)
            {
                tcNoDelivery.ErrorFlag = ex.Message;
                return;
            }
        }


        /// <summary>
        /// Works like getNoDmtDelivery, except that a flag containing the string-table text
        /// anywhere counts as success here, whereas that method needs an exact match. The out
        /// message holds the last non-success flag.
        /// </summary>
        public clsZipFile getHavalaCopy(List<ExchSpanMarginSC> lstHavalaCopy, out string lcErrorMeassge)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            lcErrorMeassge = string.Empty;
            string PathHavala = string.Empty;
            string NEWFILENAME = string.Empty;
            List<string> fileNames = new List<string>();
            int a = 0;
            DataTable lodt = new DataTable();
            foreach ( ExchSpanMarginSC oBjHavalaCopy in lstHavalaCopy)
            {
                if (oBjHavalaCopy.Nselect == true)
                {
                    GetHavalaCopyDetails(oBjHavalaCopy);
                    if (!string.IsNullOrWhiteSpace(oBjHavalaCopy.ErrorFlag) && !oBjHavalaCopy.ErrorFlag.Contains(Reports.StringTable.Get(12649)))
                        lcErrorMeassge = oBjHavalaCopy.ErrorFlag;
                }
            }
            List<ListContainer> containerParameters = new List<ListContainer>();
            List<ExchSpanMarginSC> LsHavalaCopy = lstHavalaCopy;
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(LsHavalaCopy));

            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }
        /// <summary>
        /// DOPDATE.Value throws when DOPDATE is empty; the catch turns that into the ErrorFlag. Any
        /// NCOMMONFILEFORMAT value other than false is sent as 1.
        /// </summary>
        private void GetHavalaCopyDetails(ExchSpanMarginSC tcHavalaCopy)
        {
            try
            {
                string lcErrorMeassage = string.Empty;
                dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
           
                lcErrorMeassage = dalBasketBreakupObj.GetHavalaCopy(tcHavalaCopy.OPERATION, tcHavalaCopy.TCEXCHMARGINFILE, 
                    tcHavalaCopy.Cproddesc, tcHavalaCopy.EXCHCODE, tcHavalaCopy.GROUPCODE, tcHavalaCopy.GROUPNAME, Convert.ToInt32(tcHavalaCopy.VALLAN), Convert.ToDouble(tcHavalaCopy.NVALUFACTR),
                    Convert.ToDouble(tcHavalaCopy.NPREVYRSETT), tcHavalaCopy.tcOriginalPath, tcHavalaCopy.DOPDATE.Value,
                    bllCommon.filedirectory(CurrUserObj), tcHavalaCopy.NCOMMONFILEFORMAT == false ? 0 : 1);
                string lcerrorMessage = string.Empty;
                if (ErrorHelper.HasError(lcErrorMeassage, out lcerrorMessage))
                {
                    tcHavalaCopy.ErrorFlag = Reports.StringTable.Get(369862) + lcerrorMessage;
                    return;
                }
                else
                {

                    tcHavalaCopy.ErrorFlag = lcErrorMeassage;
                    return;
                }
            }
            catch (Exception ex)
            {
                tcHavalaCopy.ErrorFlag = ex.Message;
                return;
            }
        }

        /// <summary>
        /// After each selected item is processed, two download paths are queued for the zip when
        /// tcDdpiPoaid is non-blank. If nothing is queued, ms stays null and null is packed next to
        /// the list.
        /// </summary>
        public clsZipFile getCommodityDelivery(List<ExchSpanMarginSC> lstCommodityDel)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            DataTable lodt = new DataTable();
            List<string> filenames = new List<string>();
            foreach (ExchSpanMarginSC oBjCommdyDelivery in lstCommodityDel)
            {
                if (oBjCommdyDelivery.Nselect == true)
                {
                    GetCommodityDeliveryDetails(oBjCommdyDelivery);
                        // tcDdpiPoaid is filled by GetCommodityDeliveryDetails from a
                        // pipe-delimited reply, but a value already present on the incoming item
                        // also passes this test. GetDownloadFilePath is not caught here, so a
                        // rejected path aborts the whole call.
                        if (!String.IsNullOrWhiteSpace(oBjCommdyDelivery.tcDdpiPoaid))
                        {
                            filenames.Add(GetDownloadFilePath(oBjCommdyDelivery.tcDdpiPoaid));
                            filenames.Add(GetDownloadFilePath(oBjCommdyDelivery.tcDdpiPoacode));
                        }
                }
            }
            byte[] ms = null;

            // filenames is never null at this point, so only the Count test decides whether a zip
            // is built.
            if (filenames != null && filenames.Count>0)
            {
                clsZipFile lobjZipFile = Compressor.createZip(bllBase.getFileName(), filenames.ToArray());
                ms = lobjZipFile.ZipStream;
            }
            List<ListContainer> containerParameters = new List<ListContainer>();
            List<ExchSpanMarginSC> LsCommodityDel = lstCommodityDel;
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(LsCommodityDel),ms);

            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }


        /// <summary>
        /// Calls the DAL commodity-delivery routine. It then unpacks an optional pipe-delimited
        /// reply before applying the usual HasError classification, and any exception becomes the
        /// ErrorFlag.
        /// </summary>
        private void GetCommodityDeliveryDetails(ExchSpanMarginSC tcCommditDel)
        {
            try
            {
                string lcErrorMeassage = string.Empty;
                dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);

                lcErrorMeassage = dalBasketBreakupObj.GetCommodityDelivery(
                    tcCommditDel.OPERATION, 
                    tcCommditDel.CCERTIFICATESUB, 
                    tcCommditDel.CORDERBY, 
                    tcCommditDel.CNINERESON,
                    tcCommditDel.CDEPOSITORY,
                    tcCommditDel.TCEXCHMARGINFILE, 
                    tcCommditDel.EXCHCODE, 
                    tcCommditDel.GROUPCODE, 
                    tcCommditDel.GROUPNAME, 
                    Convert.ToInt32(tcCommditDel.VALLAN), 
                    Convert.ToDouble(tcCommditDel.NVALUFACTR),
                    Convert.ToDouble(tcCommditDel.NPREVYRSETT),
                    tcCommditDel.tcOriginalPath, 
                    bllCommon.filedirectory(CurrUserObj), 
                    tcCommditDel.TDTRANSACTIONDATE
                    );
                string lcerrorMessage = string.Empty;

                // A reply is split only if it contains '|' and its first two characters equal the
                // string-table text. The parts are read as [0] status, [1] tcDdpiPoaid, [2]
                // CSCRIPNAME and [3] tcDdpiPoacode. For example, "S1|f1|Name|f2" with a matching
                // "S1" leaves status "S1". A reply with fewer than four parts, or a bare "|" that
                // Substring cannot cut, throws into the catch.
                if (lcErrorMeassage.Contains("|"))
                {
                    if (lcErrorMeassage.Substring(0,2) == Reports.StringTable.Get(12649))
                    {
                        tcCommditDel.CSCRIPNAME = lcErrorMeassage.Split('|')[2];
                        tcCommditDel.tcDdpiPoaid = lcErrorMeassage.Split('|')[1];
                        tcCommditDel.tcDdpiPoacode = lcErrorMeassage.Split('|')[3];
                        lcErrorMeassage = lcErrorMeassage.Split('|')[0];
                    }
                }

                if (ErrorHelper.HasError(lcErrorMeassage, out lcerrorMessage))
                {
                    tcCommditDel.ErrorFlag = Reports.StringTable.Get(369862) + lcerrorMessage;
                    return;
                }
                else
                {
                    // On success, the literal "File_upload" is removed from the stored text.
                    tcCommditDel.ErrorFlag = lcErrorMeassage.Replace("File_upload", "");
                    return;
                }
            }
            catch (Exception ex)
            {
                tcCommditDel.ErrorFlag = ex.Message;
                return;
            }
        }


        /// <summary>
        /// Runs the product stock movement for each selected item and packs the list. Each item's
        /// outcome goes into its ErrorFlag.
        /// </summary>
        public clsZipFile getProductStockMovement(List<ExchSpanMarginSC> lstProductStockMovement)
        {
            string lcrequestno = string.Empty;
            string requestStr = string.Empty;
            DataTable lodt = new DataTable();
            foreach (ExchSpanMarginSC oBjProductStockMovement in lstProductStockMovement)
            {
                if (oBjProductStockMovement.Nselect == true)
                {
                    GetProductStockMovementDetails(oBjProductStockMovement);
                }
            }
            List<ListContainer> containerParameters = new List<ListContainer>();
            List<ExchSpanMarginSC> lstOBJProductStockMovement = lstProductStockMovement;
            containerParameters = Compressor.AddCollection(
                Compressor.ExeByte<List<ExchSpanMarginSC>>(lstOBJProductStockMovement));

            return Compressor.Execute<List<ListContainer>>(containerParameters);
        }
        /// <summary>
        /// Only the exchange code, group name, VALLAN and the user's file directory reach the DAL.
        /// The reply is classified with the same HasError pattern.
        /// </summary>
        private void GetProductStockMovementDetails(ExchSpanMarginSC tcProductStockMovement)
        {
            try
            {
                string lcErrorMeassage = string.Empty;
                dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
       
                lcErrorMeassage = dalBasketBreakupObj.GetProductStockMovement(tcProductStockMovement.EXCHCODE,  tcProductStockMovement.GROUPNAME, Convert.ToInt32(tcProductStockMovement.VALLAN), bllCommon.filedirectory(CurrUserObj));
                string lcerrorMessage = string.Empty;
                if (ErrorHelper.HasError(lcErrorMeassage, out lcerrorMessage))
                {
                    tcProductStockMovement.ErrorFlag = Reports.StringTable.Get(369862) + lcerrorMessage;
                    return;
                }
                else
                {
                    tcProductStockMovement.ErrorFlag = lcErrorMeassage;
                    return;
                }
            }
            catch (Exception ex)
            {
                tcProductStockMovement.ErrorFlag = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Loads one table for the date range and option, then picks an output by OptionName. An
        /// exact match to the first text returns a serialized TitanFin list and starts writing the
        /// raw table to XML. Containing the second text zips the files listed in NEWFILENAME.
        /// Anything else returns the mapped ExchSpanMarginSC list.
        /// </summary>
        public clsZipFile GetIlluidScrip(DateTime tcFromDate,DateTime tcToDate, string OptionName)
        {
            System.Data.DataTable Datatable = new System.Data.DataTable();
            dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
            Datatable = dalBasketBreakupObj. IllquidScrip(tcFromDate, tcToDate, OptionName);

            if (OptionName == Reports.StringTable.Get(370146))
            {
                clsZipFile lobjZipFile = Compressor.Execute<List<TitanFin>>(FillTitanFinIlliquid(Datatable));
                // The XML file is named after the zip name without its extension. The write runs
                // on a BackgroundWorker, and the method returns without waiting for it to finish.
                BackgroundWorker xmlWorker = new BackgroundWorker();
                xmlWorker.DoWork += (sender, e) => XmlFileWriter.DataTableToXml(Datatable, Path.GetFileNameWithoutExtension(lobjZipFile.ZipName), true);
                xmlWorker.RunWorkerAsync();
                return lobjZipFile;
            }
            else if (OptionName.Contains(Reports.StringTable.Get(370173)))
            {
                // The string cast throws if any row's NEWFILENAME is DBNull.
                clsZipFile lobjZipFile = Compressor.createZip(bllBase.getFileName(), Datatable.AsEnumerable().Select(r => (string)r["NEWFILENAME"]).ToArray());
                return lobjZipFile;

            }
            else
            {
                List<ExchSpanMarginSC> lstIlliquidSC = Fillmodillscrip(Datatable);
                return Compressor.Execute<List<ExchSpanMarginSC>>(lstIlliquidSC);
            }
        }

        /// <summary>
        /// Maps each row to a TitanFin, reading every column through the BLLConverter getters by
        /// its string-table name. A null table leaves the list empty.
        /// </summary>
        private List<TitanFin> FillTitanFinIlliquid(DataTable vDataTable)
        {
            List<TitanFin> lstTitanFin = new List<TitanFin>();

            try
            {
                if (vDataTable != null)
                {
                    lstTitanFin = vDataTable.Rows.Cast<DataRow>().Select(row => new TitanFin
                    {
                        DDTOFTRAN = BLLConverter.GetDateTime(row, Reports.StringTable.Get(287338)),
                        CVOUCHER = BLLConverter.GetString(row, Reports.StringTable.Get(492782)),
                        NDAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(492799)),
                        NCAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(492816)),
                        NRUNNINGBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(748278)),
                        NDRRUNNING = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139416)),
                        NCRRUNNING = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139437)),
                        CDESCRIPT = BLLConverter.GetString(row, Reports.StringTable.Get(492848)),
                        CEXCHANGE = BLLConverter.GetString(row, Reports.StringTable.Get(306251)),
                        CBOOKTYPECODE = BLLConverter.GetString(row, Reports.StringTable.Get(204090)),
                        NVALLAN = BLLConverter.GetDouble(row, Reports.StringTable.Get(205014)),
                        CBOOKTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(204071)),
                        DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026)),
                        CSPECIAL = BLLConverter.GetString(row, Reports.StringTable.Get(492884)),
                        CCHEQUE = BLLConverter.GetString(row, Reports.StringTable.Get(492916)),
                        CBANKCODE = BLLConverter.GetString(row, Reports.StringTable.Get(131321)),
                        NBANKRECO = BLLConverter.GetDouble(row, Reports.StringTable.Get(492961)),
                        CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                        NPRODUCTCODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(483689)),
                        CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
                        NENTRYCODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139458)),
                        CDRCR = BLLConverter.GetString(row, Reports.StringTable.Get(148959)),
                        NVCNUMBER = BLLConverter.GetDouble(row, Reports.StringTable.Get(1139479)),
                        CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                        CDESCRIPT1 = BLLConverter.GetString(row, Reports.StringTable.Get(193332)),
                        CDESCRIPT2 = BLLConverter.GetString(row, Reports.StringTable.Get(193353)),
                        CDESCRIPT3 = BLLConverter.GetString(row, Reports.StringTable.Get(193374)),
                        CDESCRIPT4 = BLLConverter.GetString(row, Reports.StringTable.Get(193395)),
                        NDESCRIPTTYPE = BLLConverter.GetDouble(row, Reports.StringTable.Get(748251))
                    }).ToList();
                }// if (vDataTable != null)
            }
            finally { }
            return lstTitanFin;
        }
       
        /// <summary>
        /// A null table gives an empty list. Most numeric columns are converted and then stored as
        /// strings. The nMasterValFactor column is optional and defaults to 0, and
        /// cBSesebimtfapplicable is optional and defaults to a string-table text. Every other
        /// column must exist, or the row indexer throws to the caller.
        /// </summary>
        private List<ExchSpanMarginSC> Fillmodillscrip(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> lstShortageTradeSC = new List<ExchSpanMarginSC>();

            try
            {
                if (vDataTable != null)
                {
                    lstShortageTradeSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                    {
                        TDTRANSACTIONDATE = bllBase.DateTime(row[Reports.StringTable.Get(1139617)]),
                        CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(1139634)], true),
                        CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(741720)], true),
                        OPERATION = bllBase.String(row[Reports.StringTable.Get(1139653)], true),
                        VALLAN = bllBase.Int32(row[Reports.StringTable.Get(1139670)]),
                        NVALUFACTR = Convert.ToString(bllBase.Int32(row[Reports.StringTable.Get(798936)])),
                        TNEXTRAMARGIN = bllBase.Double(row[Reports.StringTable.Get(1139687)]),
                        mtfvalfactor = Convert.ToString(BLLConverter.GetDouble(row, Reports.StringTable.Get(1139708))),
                        corpfactor = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139733)])),
                        personalfactor = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139754)])),
                        elmrate = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139783)])),
                        niftyscrip = Convert.ToString(bllBase.Int32(row[Reports.StringTable.Get(1139798)])),
                        cSebimtfapplicable = bllBase.String(row[Reports.StringTable.Get(1139819)], true),
                        nImpactcost = Convert.ToString(bllBase.Int32(row[Reports.StringTable.Get(1139856)])),
                        nSebiMtfHaircut = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139877)])),
                        NMARKETRATE = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(211013)])),
                        nMasterValFactor = Convert.ToString(vDataTable.Columns.Contains(Reports.StringTable.Get(1102998)) ? bllBase.Double(row[Reports.StringTable.Get(1102998)]) : 0d),
                        cBSesebimtfapplicable = vDataTable.Columns.Contains(Reports.StringTable.Get(1139908)) ? bllBase.String(row[Reports.StringTable.Get(1139908)], true) : Reports.StringTable.Get(8730),
                        nAdditionalmargin = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139951)]))
                    }).ToList();
                }// if (vDataTable != null)


            }
            finally { }
            return lstShortageTradeSC;
        }


        /// <summary>
        /// Reads audit notional details for the date range and returns them mapped and serialized.
        /// </summary>
        public clsZipFile GetAuditNotionalMF(DateTime tcFromDate, DateTime tcToDate)
        {
            
            DataTable lodt = new DataTable();
            dalBasketBreakupObj = new DAL.dalBasketBreakup(CurrUserObj);
            lodt = dalBasketBreakupObj.GetAuditMFNotionalDetails(tcFromDate, tcToDate);
            return Compressor.Execute<List<ExchSpanMarginSC>>(FillGetAuditMFNotionalDetails(lodt));
        }



        /// <summary>
        /// A null table gives an empty list. Each listed column must exist, because a missing one
        /// throws from the row indexer.
        /// </summary>
        private List<ExchSpanMarginSC> FillGetAuditMFNotionalDetails(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> lstShortageTradeSC = new List<ExchSpanMarginSC>();

            try
            {
                if (vDataTable != null)
                {
                    lstShortageTradeSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                    {
                        GROUPNAME = bllBase.String(row[Reports.StringTable.Get(677230)], true),
                        EXCHCODE = bllBase.String(row[Reports.StringTable.Get(852596)], true),
                        GROUPCODE = bllBase.String(row[Reports.StringTable.Get(202624)], true),
                        VALLAN = bllBase.Int32(row[Reports.StringTable.Get(369801)]),
                        OPERATION = bllBase.String(row[Reports.StringTable.Get(103447)], true),
                        CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(279643)], true),
                        NVALUFACTR = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139498)])),
                        NPREVYRSETT = Convert.ToString(bllBase.Double(row[Reports.StringTable.Get(1139529)])),
                        TDTRANSACTIONDATE = bllBase.DateTime(row[Reports.StringTable.Get(1139560)]),
                        FIBSACCT = bllBase.String(row[Reports.StringTable.Get(1139577)], true),
                        CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(1139596)], true)
                    }).ToList();
                }// if (vDataTable != null)


            }
            finally { }
            return lstShortageTradeSC;
        }
        /// <summary>
        /// Queries the branch master with 1, 0 and empty filters, and returns the branches mapped
        /// into ExchSpanMarginSC items.
        /// </summary>
        public clsZipFile getBranchCode()
        {
          string  msErrorFlag = string.Empty;
            DataTable lodt = null;

            lodt = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1,0,"", "", "","");            
        List<ExchSpanMarginSC> ldata = FillGetBranchMasterSC(lodt);
            return Compressor.Execute<List<ExchSpanMarginSC>>(ldata);
        }

        /// <summary>
        /// The branch code is stored in CSAUDAFILE and the branch name in CNODELIVERYFILE, with ""
        /// when a column is absent. An empty table gives an empty list, and a null table throws.
        /// </summary>
        public static List<ExchSpanMarginSC> FillGetBranchMasterSC(DataTable vDataTable)
        {
         
            List<ExchSpanMarginSC> lstBranchMasterSC = null;

            try
            {
                lstBranchMasterSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                {
                    CSAUDAFILE = vDataTable.Columns.Contains("cBranchCode") ? bllBase.String(row["cBranchCode"], true) : "",
                    CNODELIVERYFILE = vDataTable.Columns.Contains("cBranchName") ? bllBase.String(row["cBranchName"], true) : "",

                }).ToList();
            }          
            finally { }
            return lstBranchMasterSC;
        }

        public string DirPath() 
        { 
            return "Downloads"; 
        }

        /// <summary>
        /// Appends fileName to the download base with no separator added, so the base must end with
        /// one. Both paths are then resolved and the result must stay under the base, compared
        /// case-insensitively. With base "D:\dl\", "a.txt" passes but "..\x.txt" resolves to
        /// "D:\x.txt" and throws. An empty base and an empty name resolve to the current folder
        /// without its trailing separator, which also throws.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("", false);
            string filePath = basePath + fileName;
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fileFull = Path.GetFullPath(string.IsNullOrEmpty(filePath) ? "." : filePath);
            if (!fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("File is outside the download folder.");
            // Returns the unresolved concatenation, not the normalized full path.
            return filePath;
        }
        
        /// <summary>
        /// Takes the first cell of the first row as the directory path. An empty table throws
        /// IndexOutOfRangeException.
        /// </summary>
        private GetDirPath FillDirectoryPath(DataTable vDatatable)
        {
            GetDirPath clsDir = new GetDirPath
            {
                DirPath = vDatatable.Rows[0][0].ToString()
            };

            return clsDir;
        }
    }
}
