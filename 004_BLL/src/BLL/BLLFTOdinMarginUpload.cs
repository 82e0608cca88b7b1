/*
 * Turns the DataTables produced by the margin export into model lists, and loads exported zip
 * files back for the grid. getOdinMarginUploadExport picks the converter for each table, and each
 * converter maps one row to one object by fixed column names, so a missing column throws
 * ArgumentException. Converters using direct casts need the column's exact runtime type and throw
 * InvalidCastException on any other type or on DBNull. Converters using Convert accept any
 * convertible value, turn DBNull into an empty string for text, and throw on DBNull for numbers.
 * The two client detail converters process rows in parallel but keep row order.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        #region Grid Data
        /// <summary>
        /// Builds one clsZipFile per requested name, in input order. ZipName keeps the name exactly
        /// as given, while ZipStream holds the bytes of the matching zip under the download path.
        /// An empty array gives an empty list.
        /// </summary>
        public List<clsZipFile> getOdinGridData(string[] fileName)
        {
            List<clsZipFile> zipFiles = new List<clsZipFile>();

            // A null array makes this foreach throw NullReferenceException; duplicate names are
            // read and added once per occurrence.
            foreach (string name in fileName)
            {
                clsZipFile cls = new clsZipFile();
                cls.ZipName = name;
                // Every occurrence of HostDomainName is removed before the name is used, and the
                // path is formed by plain concatenation with .zip. A name made of HostDomainName
                // followed by abc reads the download path followed by abc.zip. No separator is
                // inserted, so the download path must already end with one.
                cls.ZipStream = Compressor.ConvertFileToByteArr(string.Format(@"{0}{1}.zip", bllBase.getDownloadPath(), name.Replace(bllBase.HostDomainName, string.Empty)));
                zipFiles.Add(cls);
            }

            // The list holds the bytes of every file in memory at once, so its size grows with the
            // total size of the requested zips.
            return zipFiles;
        }
        #endregion

        #region DataTable to List
        /// <summary>
        /// Maps each row to a relative risk fact with direct unboxing casts; this is the mapping
        /// used when ignoreMaxFlag is not 1. Checkgrp is unboxed as Int16, so the CHECKGRP column
        /// must hold short values, and an int column throws InvalidCastException. The other check
        /// columns must hold int.
        /// </summary>
        private List<ModelRelRiskFact> ConvertToRelRiskFacts(DataTable DT)
        {
            // The fact date is the local date of the conversion, the same day that strDate
            // carries.
            DateTime dtFact = System.DateTime.Now.Date;

            List<ModelRelRiskFact> lmridf = null;
            try
            {
                lmridf =
                        (from DataRow dr in DT.Rows
                         select new ModelRelRiskFact()
                         {
                             // strDate reads the clock again for each row in yyyy-MM-dd form,
                             // separately from dtFact.
                             Dtdate = dtFact,
                             Checkgrp = (Int16)dr["CHECKGRP"],
                             checkcli = (int)dr["CHECKCLI"],
                             checkscr = (int)dr["CHECKSCR"],
                             checkusr = (int)dr["CHECKUSR"],
                             checzone = (int)dr["CHECKZONE"],
                             checkcommon = (int)dr["CHECKCOMMON"],
                             strDate = System.DateTime.Now.ToString("yyyy-MM-dd")
                         }).ToList();
            }
            finally
            {
            }
            // On success the list has one element per row of DT, and an empty table gives an empty
            // list. A failing cast propagates out of the try, and the method returns nothing.
            return lmridf;
        }
        /// <summary>
        /// Maps rows for the ignoreMaxFlag == 1 case. Every field is a direct unboxing cast, so
        /// openqty must be int, the price, exposure and margin columns double, and the text columns
        /// string. A decimal column or a DBNull value throws InvalidCastException.
        /// </summary>
        private List<Model.ModelMarRiskMonitor> ConvertToMarRiskMonitors(DataTable DT)
        {
            List<Model.ModelMarRiskMonitor> ModelMarRiskMonitorLIST;
            ModelMarRiskMonitorLIST = (from DataRow dr in DT.Rows
                                       select new Model.ModelMarRiskMonitor()
                                       {
                                           // The date string comes from the local clock at
                                           // conversion time, one call per row, not from the
                                           // table.
                                           date = System.DateTime.Now.ToString("yyyy-MM-dd"),
                                           openqty = (int)dr["openqty"],
                                           openvalue = (double)dr["openvalue"],
                                           scripcode = (string)dr["scripcode"],
                                           scripname = (string)dr["scripname"],
                                           sessionlist = (string)dr["sessionlist"],
                                           clientid = (string)dr["clientid"],
                                           clientname = (string)dr["clientname"],
                                           clienttype = (string)dr["clienttype"],
                                           CLOSING = (double)dr["CLOSING"],
                                           GROSS_EXPOSURE = (double)dr["GROSS_EXPOSURE"],
                                           NET_EXPOSURE = (double)dr["NET_EXPOSURE"],
                                           PAYIN_OBLIGATION = (double)dr["PAYIN_OBLIGATION"],
                                           POSITION_MARGIN = (double)dr["POSITION_MARGIN"],
                                           PREMIUM_MARGIN = (double)dr["PREMIUM_MARGIN"],
                                           PRESENT_MARGIN = (double)dr["PRESENT_MARGIN"],
                                           VARIATION = (double)dr["VARIATION"]
                                       }).ToList();
            // One object per row in row order, because this query runs sequentially.
            return ModelMarRiskMonitorLIST;
        }



        private List<OdinMarginClientDetails> ConvertToClientDetailsParallel(DataTable DT)
        {
                        
            List<OdinMarginClientDetails> ModelMarRiskMonitorLIST = null;
            try
            {
                // Rows are read on several threads. An exception thrown for any row surfaces from
                // ToList as an AggregateException wrapping it, not as the original exception type.
                ModelMarRiskMonitorLIST = (from DataRow dr in DT.Rows.Cast<DataRow>().AsParallel().AsOrdered()
                                           select new OdinMarginClientDetails()
                                           {
                                               // Integer fields use Convert.ToInt32, which rounds
                                               // fractional values to the nearest integer with ties
                                               // to even (2.5 gives 2, 3.5 gives 4) and throws
                                               // OverflowException beyond the int range.
                                               // NORDERNETQTY alone among the quantities is kept as
                                               // double. DBNull throws InvalidCastException for
                                               // number fields and becomes an empty string for text
                                               // fields.
                                               NDATE = Convert.ToInt32(dr["NDATE"]),
                                               CCLOSINGPRICE = Convert.ToDecimal(dr["CCLOSINGPRICE"]),
                                               CCONTRACTTYPE = Convert.ToString(dr["CCONTRACTTYPE"]),
                                               CEXPIRYDATE = Convert.ToString(dr["CEXPIRYDATE"]),
                                               CGROUP = Convert.ToString(dr["CGROUP"]),
                                               CHOUSECODE = Convert.ToInt32(dr["CHOUSECODE"]),
                                               CHOUSECODEDESC = Convert.ToString(dr["CHOUSECODEDESC"]),
                                               CINDIVIDUALCODE = Convert.ToString(dr["CINDIVIDUALCODE"]),
                                               CINDIVIDUALCODEDESC = Convert.ToString(dr["CINDIVIDUALCODEDESC"]),
                                               COPTIONTYPE = Convert.ToString(dr["COPTIONTYPE"]),
                                               CSCRIPCODE = Convert.ToString(dr["CSCRIPCODE"]),
                                               CSCRIPNAME = Convert.ToString(dr["CSCRIPNAME"]),
                                               CSERIES = Convert.ToString(dr["CSERIES"]),
                                               CSTRIKEPRICE = Convert.ToDecimal(dr["CSTRIKEPRICE"]),
                                               CSYMBOL = Convert.ToString(dr["CSYMBOL"]),
                                               CTM = Convert.ToString(dr["CTM"]),
                                               CUNDERLYING = Convert.ToString(dr["CUNDERLYING"]),
                                               NBUYEXPOSURE = Convert.ToDouble(dr["NBUYEXPOSURE"]),
                                               NBUYQUANTITY = Convert.ToInt32(dr["NBUYQUANTITY"]),
                                               NBUYTURNOVER = Convert.ToDouble(dr["NBUYTURNOVER"]),
                                               NBUYVALUE = Convert.ToDouble(dr["NBUYVALUE"]),
                                               NCALLBUYEXPOSURE = Convert.ToDouble(dr["NCALLBUYEXPOSURE"]),
                                               NCALLBUYQTY = Convert.ToInt32(dr["NCALLBUYQTY"]),
                                               NCALLBUYVALUE = Convert.ToDouble(dr["NCALLBUYVALUE"]),
                                               NCALLNETQTY = Convert.ToInt32(dr["NCALLNETQTY"]),
                                               NCALLNETVALUE = Convert.ToDouble(dr["NCALLNETVALUE"]),
                                               NCALLSELLEXPOSURE = Convert.ToDouble(dr["NCALLSELLEXPOSURE"]),
                                               NCALLSELLQTY = Convert.ToInt32(dr["NCALLSELLQTY"]),
                                               NCALLSELLVALUE = Convert.ToDouble(dr["NCALLSELLVALUE"]),
                                               NCARRYFORWARDSELLVALUE = Convert.ToInt32(dr["NCARRYFORWARDSELLVALUE"]),
                                               NCOBSELLVALUE = Convert.ToDouble(dr["NCOBSELLVALUE"]),
                                               NDELIVERYBUYQTY = Convert.ToInt32(dr["NDELIVERYBUYQTY"]),
                                               NDELIVERYBUYVALUE = Convert.ToDouble(dr["NDELIVERYBUYVALUE"]),
                                               NDELIVERYNETQTY = Convert.ToInt32(dr["NDELIVERYNETQTY"]),
                                               NDELIVERYNETVALUE = Convert.ToDouble(dr["NDELIVERYNETVALUE"]),
                                               NDELIVERYSELLQTY = Convert.ToInt32(dr["NDELIVERYSELLQTY"]),
                                               NDELIVERYSELLVALUE = Convert.ToDouble(dr["NDELIVERYSELLVALUE"]),
                                               NDEPOSITMARGIN = Convert.ToDouble(dr["NDEPOSITMARGIN"]),
                                               NEXERCISEVALUE = Convert.ToInt32(dr["NEXERCISEVALUE"]),
                                               NEXPIRYSTATUS = Convert.ToInt32(dr["NEXPIRYSTATUS"]),
                                               NFUTBUYQTY = Convert.ToInt32(dr["NFUTBUYQTY"]),
                                               NFUTBUYVALUE = Convert.ToDouble(dr["NFUTBUYVALUE"]),
                                               NFUTNETQTY = Convert.ToInt32(dr["NFUTNETQTY"]),
                                               NFUTNETVALUE = Convert.ToDouble(dr["NFUTNETVALUE"]),
                                               NFUTSELLQTY = Convert.ToInt32(dr["NFUTSELLQTY"]),
                                               NFUTSELLVALUE = Convert.ToDouble(dr["NFUTSELLVALUE"]),
                                               NGROSSEXPOSURE = Convert.ToDouble(dr["NGROSSEXPOSURE"]),
                                               NGROUPSTATUS = Convert.ToInt32(dr["NGROUPSTATUS"]),
                                               NHOUSESTATUS = Convert.ToInt32(dr["NHOUSESTATUS"]),
                                               NINDVSTATUS = Convert.ToInt32(dr["NINDVSTATUS"]),
                                               NLASTTRADEDPRICE = Convert.ToDecimal(dr["NLASTTRADEDPRICE"]),
                                               NNETEXPOSURE = Convert.ToDouble(dr["NNETEXPOSURE"]),
                                               NORDERBUYQTY = Convert.ToInt32(dr["NORDERBUYQTY"]),
                                               NORDERBUYVALUE = Convert.ToDouble(dr["NORDERBUYVALUE"]),
                                               NORDERNETQTY = Convert.ToDouble(dr["NORDERNETQTY"]),
                                               NORDERNETVALUE = Convert.ToDouble(dr["NORDERNETVALUE"]),
                                               NORDERSELLQTY = Convert.ToInt32(dr["NORDERSELLQTY"]),
                                               NORDERSELLVALUE = Convert.ToDouble(dr["NORDERSELLVALUE"]),
                                               NPENALTY = Convert.ToDouble(dr["NPENALTY"]),
                                               NPREMIUMDEPOSIT = Convert.ToDouble(dr["NPREMIUMDEPOSIT"]),
                                               NPREMIUMPAYABLE = Convert.ToDouble(dr["NPREMIUMPAYABLE"]),
                                               NPREMIUMRECEIVABLE = Convert.ToDouble(dr["NPREMIUMRECEIVABLE"]),
                                               NPURCHASEAMOUNT = Convert.ToDouble(dr["NPURCHASEAMOUNT"]),
                                               NPUTBUYQTY = Convert.ToInt32(dr["NPUTBUYQTY"]),
                                               NPUTBUYVALUE = Convert.ToDouble(dr["NPUTBUYVALUE"]),
                                               NPUTNETQTY = Convert.ToInt32(dr["NPUTNETQTY"]),
                                               NPUTNETVALUE = Convert.ToDouble(dr["NPUTNETVALUE"]),
                                               NPUTSELLQTY = Convert.ToInt32(dr["NPUTSELLQTY"]),
                                               NPUTSELLVALUE = Convert.ToDouble(dr["NPUTSELLVALUE"]),
                                               NPXBUYQTY = Convert.ToInt32(dr["NPXBUYQTY"]),
                                               NPXBUYVALUE = Convert.ToDouble(dr["NPXBUYVALUE"]),
                                               NPXNETQTY = Convert.ToInt32(dr["NPXNETQTY"]),
                                               NPXNETVALUE = Convert.ToDouble(dr["NPXNETVALUE"]),
                                               NPXSELLQTY = Convert.ToInt32(dr["NPXSELLQTY"]),
                                               NPXSELLVALUE = Convert.ToDouble(dr["NPXSELLVALUE"]),
                                               NSELLEXPOSURE = Convert.ToDouble(dr["NSELLEXPOSURE"]),
                                               NSELLQUANTITY = Convert.ToInt32(dr["NSELLQUANTITY"]),
                                               NSELLTURNOVER = Convert.ToDouble(dr["NSELLTURNOVER"]),
                                               NSELLVALUE = Convert.ToDouble(dr["NSELLVALUE"]),
                                               NTOTALOPTIONQTY = Convert.ToInt32(dr["NTOTALOPTIONQTY"]),
                                               NTOTALTURNOVER = Convert.ToDouble(dr["NTOTALTURNOVER"]),
                                               NTOTALVALUE = Convert.ToDouble(dr["NTOTALVALUE"])
                                           }).ToList();
            }
            catch (Exception exception)
            {
                // The caught exception is thrown again, and getOdinMarginUploadExport has no
                // handler, so the whole export stops at this table.
                throw exception;
            }
            return ModelMarRiskMonitorLIST;
        }


        /// <summary>
        /// Maps the same columns to the same fields with the same conversions as
        /// ConvertToClientDetailsParallel, and is used for the second form. A column change made in
        /// one of them has to be repeated in the other for both forms to read the same table shape.
        /// </summary>
        private List<OdinMarginClientDetails> ConvertToClientDetailsParallelAlt(DataTable DT)
        {

            List<OdinMarginClientDetails> ModelMarRiskMonitorLIST = null;
            try
            {
                // The same PLINQ rules apply: AsOrdered keeps row order, and any failing row
                // surfaces as an AggregateException from ToList.
                ModelMarRiskMonitorLIST = (from DataRow dr in DT.Rows.Cast<DataRow>().AsParallel().AsOrdered()
                                           select new OdinMarginClientDetails()
                                           {
                                               // Conversions match the parallel version:
                                               // Convert.ToInt32 rounds ties to even, text fields
                                               // turn DBNull into an empty string, and number
                                               // fields throw on DBNull.
                                               NDATE = Convert.ToInt32(dr["NDATE"]),
                                               CCLOSINGPRICE = Convert.ToDecimal(dr["CCLOSINGPRICE"]),
                                               CCONTRACTTYPE = Convert.ToString(dr["CCONTRACTTYPE"]),
                                               CEXPIRYDATE = Convert.ToString(dr["CEXPIRYDATE"]),
                                               CGROUP = Convert.ToString(dr["CGROUP"]),
                                               CHOUSECODE = Convert.ToInt32(dr["CHOUSECODE"]),
                                               CHOUSECODEDESC = Convert.ToString(dr["CHOUSECODEDESC"]),
                                               CINDIVIDUALCODE = Convert.ToString(dr["CINDIVIDUALCODE"]),
                                               CINDIVIDUALCODEDESC = Convert.ToString(dr["CINDIVIDUALCODEDESC"]),
                                               COPTIONTYPE = Convert.ToString(dr["COPTIONTYPE"]),
                                               CSCRIPCODE = Convert.ToString(dr["CSCRIPCODE"]),
                                               CSCRIPNAME = Convert.ToString(dr["CSCRIPNAME"]),
                                               CSERIES = Convert.ToString(dr["CSERIES"]),
                                               CSTRIKEPRICE = Convert.ToDecimal(dr["CSTRIKEPRICE"]),
                                               CSYMBOL = Convert.ToString(dr["CSYMBOL"]),
                                               CTM = Convert.ToString(dr["CTM"]),
                                               CUNDERLYING = Convert.ToString(dr["CUNDERLYING"]),
                                               NBUYEXPOSURE = Convert.ToDouble(dr["NBUYEXPOSURE"]),
                                               NBUYQUANTITY = Convert.ToInt32(dr["NBUYQUANTITY"]),
                                               NBUYTURNOVER = Convert.ToDouble(dr["NBUYTURNOVER"]),
                                               NBUYVALUE = Convert.ToDouble(dr["NBUYVALUE"]),
                                               NCALLBUYEXPOSURE = Convert.ToDouble(dr["NCALLBUYEXPOSURE"]),
                                               NCALLBUYQTY = Convert.ToInt32(dr["NCALLBUYQTY"]),
                                               NCALLBUYVALUE = Convert.ToDouble(dr["NCALLBUYVALUE"]),
                                               NCALLNETQTY = Convert.ToInt32(dr["NCALLNETQTY"]),
                                               NCALLNETVALUE = Convert.ToDouble(dr["NCALLNETVALUE"]),
                                               NCALLSELLEXPOSURE = Convert.ToDouble(dr["NCALLSELLEXPOSURE"]),
                                               NCALLSELLQTY = Convert.ToInt32(dr["NCALLSELLQTY"]),
                                               NCALLSELLVALUE = Convert.ToDouble(dr["NCALLSELLVALUE"]),
                                               NCARRYFORWARDSELLVALUE = Convert.ToInt32(dr["NCARRYFORWARDSELLVALUE"]),
                                               NCOBSELLVALUE = Convert.ToDouble(dr["NCOBSELLVALUE"]),
                                               NDELIVERYBUYQTY = Convert.ToInt32(dr["NDELIVERYBUYQTY"]),
                                               NDELIVERYBUYVALUE = Convert.ToDouble(dr["NDELIVERYBUYVALUE"]),
                                               NDELIVERYNETQTY = Convert.ToInt32(dr["NDELIVERYNETQTY"]),
                                               NDELIVERYNETVALUE = Convert.ToDouble(dr["NDELIVERYNETVALUE"]),
                                               NDELIVERYSELLQTY = Convert.ToInt32(dr["NDELIVERYSELLQTY"]),
                                               NDELIVERYSELLVALUE = Convert.ToDouble(dr["NDELIVERYSELLVALUE"]),
                                               NDEPOSITMARGIN = Convert.ToDouble(dr["NDEPOSITMARGIN"]),
                                               NEXERCISEVALUE = Convert.ToInt32(dr["NEXERCISEVALUE"]),
                                               NEXPIRYSTATUS = Convert.ToInt32(dr["NEXPIRYSTATUS"]),
                                               NFUTBUYQTY = Convert.ToInt32(dr["NFUTBUYQTY"]),
                                               NFUTBUYVALUE = Convert.ToDouble(dr["NFUTBUYVALUE"]),
                                               NFUTNETQTY = Convert.ToInt32(dr["NFUTNETQTY"]),
                                               NFUTNETVALUE = Convert.ToDouble(dr["NFUTNETVALUE"]),
                                               NFUTSELLQTY = Convert.ToInt32(dr["NFUTSELLQTY"]),
                                               NFUTSELLVALUE = Convert.ToDouble(dr["NFUTSELLVALUE"]),
                                               NGROSSEXPOSURE = Convert.ToDouble(dr["NGROSSEXPOSURE"]),
                                               NGROUPSTATUS = Convert.ToInt32(dr["NGROUPSTATUS"]),
                                               NHOUSESTATUS = Convert.ToInt32(dr["NHOUSESTATUS"]),
                                               NINDVSTATUS = Convert.ToInt32(dr["NINDVSTATUS"]),
                                               NLASTTRADEDPRICE = Convert.ToDecimal(dr["NLASTTRADEDPRICE"]),
                                               NNETEXPOSURE = Convert.ToDouble(dr["NNETEXPOSURE"]),
                                               NORDERBUYQTY = Convert.ToInt32(dr["NORDERBUYQTY"]),
                                               NORDERBUYVALUE = Convert.ToDouble(dr["NORDERBUYVALUE"]),
                                               NORDERNETQTY = Convert.ToDouble(dr["NORDERNETQTY"]),
                                               NORDERNETVALUE = Convert.ToDouble(dr["NORDERNETVALUE"]),
                                               NORDERSELLQTY = Convert.ToInt32(dr["NORDERSELLQTY"]),
                                               NORDERSELLVALUE = Convert.ToDouble(dr["NORDERSELLVALUE"]),
                                               NPENALTY = Convert.ToDouble(dr["NPENALTY"]),
                                               NPREMIUMDEPOSIT = Convert.ToDouble(dr["NPREMIUMDEPOSIT"]),
                                               NPREMIUMPAYABLE = Convert.ToDouble(dr["NPREMIUMPAYABLE"]),
                                               NPREMIUMRECEIVABLE = Convert.ToDouble(dr["NPREMIUMRECEIVABLE"]),
                                               NPURCHASEAMOUNT = Convert.ToDouble(dr["NPURCHASEAMOUNT"]),
                                               NPUTBUYQTY = Convert.ToInt32(dr["NPUTBUYQTY"]),
                                               NPUTBUYVALUE = Convert.ToDouble(dr["NPUTBUYVALUE"]),
                                               NPUTNETQTY = Convert.ToInt32(dr["NPUTNETQTY"]),
                                               NPUTNETVALUE = Convert.ToDouble(dr["NPUTNETVALUE"]),
                                               NPUTSELLQTY = Convert.ToInt32(dr["NPUTSELLQTY"]),
                                               NPUTSELLVALUE = Convert.ToDouble(dr["NPUTSELLVALUE"]),
                                               NPXBUYQTY = Convert.ToInt32(dr["NPXBUYQTY"]),
                                               NPXBUYVALUE = Convert.ToDouble(dr["NPXBUYVALUE"]),
                                               NPXNETQTY = Convert.ToInt32(dr["NPXNETQTY"]),
                                               NPXNETVALUE = Convert.ToDouble(dr["NPXNETVALUE"]),
                                               NPXSELLQTY = Convert.ToInt32(dr["NPXSELLQTY"]),
                                               NPXSELLVALUE = Convert.ToDouble(dr["NPXSELLVALUE"]),
                                               NSELLEXPOSURE = Convert.ToDouble(dr["NSELLEXPOSURE"]),
                                               NSELLQUANTITY = Convert.ToInt32(dr["NSELLQUANTITY"]),
                                               NSELLTURNOVER = Convert.ToDouble(dr["NSELLTURNOVER"]),
                                               NSELLVALUE = Convert.ToDouble(dr["NSELLVALUE"]),
                                               NTOTALOPTIONQTY = Convert.ToInt32(dr["NTOTALOPTIONQTY"]),
                                               NTOTALTURNOVER = Convert.ToDouble(dr["NTOTALTURNOVER"]),
                                               NTOTALVALUE = Convert.ToDouble(dr["NTOTALVALUE"])
                                           }).ToList();
            }
            catch (Exception exception)
            {
                // The exception is thrown again to getOdinMarginUploadExport, which lets it end
                // the export.
                throw exception;
            }
            return ModelMarRiskMonitorLIST;
        }
        
        
        /// <summary>
        /// Maps ageing rows sequentially with direct casts. Every text column must hold string, the
        /// integer columns int, and the amount columns double, with no DBNull anywhere.
        /// INTRADAYALERT alone goes through Convert.ToInt32, so it also accepts other numeric or
        /// numeric text values.
        /// </summary>
        private List<Model.Ageing> ConvertToAgeings(DataTable DT)
        {
            List<Model.Ageing> mar = null;
            try
            {
                mar = (from DataRow dr in DT.Rows
                       select new Model.Ageing()
                       {
                           // An unknown column name in any of these lookups throws
                           // ArgumentException on the first row and stops the conversion.
                           CALERTDATE = (string)dr["CASEVERITY"],
                           CASEVERITY = (string)dr["CASEVERITY"],
                           CBRANCHNAME = (string)dr["CBRANCHNAME"],
                           CBROKERNAME = (string)dr["CBROKERNAME"],
                           CCALLWRITERMARFROM = (string)dr["CCALLWRITERMARFROM"],
                           CCALLWRITERREPORT = (string)dr["CCALLWRITERREPORT"],
                           CCLIENTCODE = (string)dr["CCLIENTCODE"],
                           CCLIENTID = (string)dr["CCLIENTID"],
                           CCLIENTNAME = (string)dr["CCLIENTNAME"],
                           CCOLLATERAL = (string)dr["CCOLLATERAL"],
                           CCONTACTPERSON = (string)dr["CCONTACTPERSON"],
                           CCONTCNO1 = (string)dr["CCONTCNO1"],
                           CCONTCNO2 = (string)dr["CCONTCNO2"],
                           CCOUNTEROFFSET = (string)dr["CCOUNTEROFFSET"],
                           CCOUNTERREASON = (string)dr["CCOUNTERREASON"],
                           CDEALERCODE = (string)dr["CDEALERCODE"],
                           CDELETED = (string)dr["CDELETED"],
                           CEMAIL = (string)dr["CEMAIL"],
                           CSPTRACE = (string)dr["CSPTRACE"],
                           DALERTDATE = (string)dr["DALERTDATE"],
                           LIQUIDATION = (string)dr["LIQUIDATION"],
                           NADDLMARGINPERCENT = (int)dr["NADDLMARGINPERCENT"],
                           NALERTDATE = (int)dr["NALERTDATE"],
                           NALERTNO = (int)dr["NALERTNO"],
                           NALERTTIME = (int)dr["NALERTTIME"],
                           NBLOCK = (int)dr["NBLOCK"],
                           NBRANCHCODE = (int)dr["NBRANCHCODE"],
                           NBROKERCODE = (int)dr["NBROKERCODE"],
                           NCALLSELLMARFROM = (int)dr["NCALLSELLMARFROM"],
                           NCLIENTCODE = (int)dr["NCLIENTCODE"],
                           NCOUNTETOFFSET = (int)dr["NCOUNTETOFFSET"],
                           NCUSTBRANCHCODE = (int)dr["NCUSTBRANCHCODE"],
                           NCUSTZONECODE = (int)dr["NCUSTZONECODE"],
                           NDEALERCODE = (int)dr["NDEALERCODE"],
                           NDUPLICATE = (int)dr["NDUPLICATE"],
                           NEXCHANGE = (int)dr["NEXCHANGE"],
                           NFIXEDADDLMARGIN = (int)dr["NFIXEDADDLMARGIN"],
                           NGROUPEXPOSURE = (double)dr["NGROUPEXPOSURE"],
                           NGROUPMTM = (double)dr["NGROUPMTM"],
                           NISDELETED = (int)dr["NISDELETED"],
                           NMARGINAMT = (double)dr["NMARGINAMT"],
                           NMARGINPERC = (double)dr["NMARGINPERC"],
                           NMARGINUTILISED = (double)dr["NMARGINUTILISED"],
                           NNLIQNETEXPOSURE = (int)dr["NNLIQNETEXPOSURE"],
                           NNLIQUIDATIONVALUE = (int)dr["NNLIQUIDATIONVALUE"],
                           NNOOFDAYSTEMP = (int)dr["NNOOFDAYSTEMP"],
                           NNOOFDAYSTEMP1 = (int)dr["NNOOFDAYSTEMP1"],
                           NNOOFDAYSTEMP2 = (int)dr["NNOOFDAYSTEMP2"],
                           NNOOFDAYSTEMP3 = (int)dr["NNOOFDAYSTEMP3"],
                           NNOOFDAYSTEMP4 = (int)dr["NNOOFDAYSTEMP4"],
                           NNOOFDAYSSPLIT = (int)dr["NNOOFDAYSSPLIT"],
                           NPUTSELLMARFROM = (int)dr["NPUTSELLMARFROM"],
                           NSCRIPCODE = (int)dr["NSCRIPCODE"],
                           NSECURITYTYPE = (int)dr["NSECURITYTYPE"],
                           NSQUAREOFFENABLEDONDEALER = (int)dr["NSQUAREOFFENABLEDONDEALER"],
                           NSQUAREOFFENABLEDONOTHER = (int)dr["NSQUAREOFFENABLEDONOTHER"],
                           NSQUAREOFFRISK = (int)dr["NSQUAREOFFRISK"],
                           NUSERCODE = (int)dr["NUSERCODE"],
                           NVALUE = (double)dr["NVALUE"],
                           NZONECODE = (int)dr["NZONECODE"],
                           PAN = (string)dr["PAN"],
                           REASON = (string)dr["REASON"],
                           SPLITOFF = (string)dr["SPLITOFF"],
                           TLALERTDATETIME = (string)dr["TLALERTDATETIME"],
                           TRMAILSENDDATETIME = (string)dr["TRMAILSENDDATETIME"],
                           INTRADAYALERT = Convert.ToInt32(dr["INTRADAYALERT"])
                       }).ToList();
            }
            catch (Exception exception)
            {
                // The exception is thrown again and ends the export, since no caller here handles
                // it.
                throw exception;
            }
            // One Ageing per row; an empty table gives an empty list, not null.
            return mar;
        }


        /// <summary>
        /// Maps export error rows with Convert calls. Text fields turn DBNull into an empty string,
        /// numeric fields throw InvalidCastException on DBNull, and integer fields round fractional
        /// values with ties to even.
        /// </summary>
        private List<OdinExportError> ConvertToExportErrors(DataTable DT)
        {
            List<OdinExportError> oee = null;

            try
            {                
                    // Cast<DataRow> gives a typed sequence over the row collection; ToList
                    // evaluates the query once, in row order.
                    IEnumerable<DataRow> x = DT.Rows.Cast<DataRow>();
                    oee = (from dr in x
                           select new OdinExportError()
                           {
                               // Fields such as AbsoluteExposurePer and DMARGINUTILISED are stored
                               // as int, so a source value of 12.5 becomes 12 and 13.5 becomes 14.
                               // The H1 to H5 values and the limit amounts stay double.
                               AbsoluteExposurePer = Convert.ToInt32(dr["AbsoluteExposurePer"]),
                               CBRANCHNAME = Convert.ToString(dr["CBRANCHNAME"]),
                               CBROKERNAME = Convert.ToString(dr["CBROKERNAME"]),
                               CCLIENTCODE = Convert.ToString(dr["CCLIENTCODE"]),
                               CCLIENTID = Convert.ToString(dr["CCLIENTID"]),
                               CCLIENTNAME = Convert.ToString(dr["CCLIENTNAME"]),
                               CCONTACTPERSON = Convert.ToString(dr["CCONTACTPERSON"]),
                               CCONTCNO1 = Convert.ToString(dr["CCONTCNO1"]),
                               CDELETED = Convert.ToString(dr["CDELETED"]),
                               CEMAIL = Convert.ToString(dr["CEMAIL"]),
                               CPAN = Convert.ToString(dr["CPAN"]),
                               CUSTOMTYPE = Convert.ToString(dr["CUSTOMTYPE"]),
                               DMARGINUTILISED = Convert.ToInt32(dr["DMARGINUTILISED"]),
                               IBBLOCK = Convert.ToInt32(dr["IBBLOCK"]),
                               IBDELETED = Convert.ToInt32(dr["IBDELETED"]),
                               NADDLMARGIN = Convert.ToDouble(dr["NADDLMARGIN"]),
                               NADDLMARGINPERCENT = Convert.ToInt32(dr["NADDLMARGINPERCENT"]),
                               NBLOCK = Convert.ToInt32(dr["NBLOCK"]),
                               NBRANCHCODE = Convert.ToInt32(dr["NBRANCHCODE"]),
                               NCEXPOSURELIMIT = Convert.ToInt32(dr["NCEXPOSURELIMIT"]),
                               NCONFIRMHOLD = Convert.ToInt32(dr["NCONFIRMHOLD"]),
                               NCOUNTEROFFSET = Convert.ToInt32(dr["NCOUNTEROFFSET"]),
                               NCUSTOMTYPE = Convert.ToInt32(dr["NCUSTOMTYPE"]),
                               NDUPLICATE = Convert.ToInt32(dr["NDUPLICATE"]),
                               NH1 = Convert.ToDouble(dr["NH1"]),
                               NH2 = Convert.ToDouble(dr["NH2"]),
                               NH3 = Convert.ToDouble(dr["NH3"]),
                               NH4 = Convert.ToDouble(dr["NH4"]),
                               NH5 = Convert.ToDouble(dr["NH5"]),
                               NIGNALERT = Convert.ToInt32(dr["NIGNALERT"]),
                               NIMCLIENT = Convert.ToInt32(dr["NIMCLIENT"]),
                               NLOCALNETDEBIT = Convert.ToDouble(dr["NLOCALNETDEBIT"]),
                               NMANAGEMTM = Convert.ToInt32(dr["NMANAGEMTM"]),
                               NSIGNEDMKT = Convert.ToDouble(dr["NSIGNEDMKT"]),
                               NSQUAREOFFENABLEDONDEALER = Convert.ToInt32(dr["NSQUAREOFFENABLEDONDEALER"]),
                               NSQUAREOFFENABLEDONOTHER = Convert.ToInt32(dr["NSQUAREOFFENABLEDONOTHER"]),
                               NTOTDEALERLIMIT = Convert.ToDouble(dr["NTOTDEALERLIMIT"]),
                               NTOTLIMIT = Convert.ToDouble(dr["NTOTLIMIT"]),
                               NTOTOTHERLIMIT = Convert.ToDouble(dr["NTOTOTHERLIMIT"]),
                               NUSECLDR = Convert.ToInt32(dr["NUSECLDR"]),
                               NVAPCOLATMYNET = Convert.ToDouble(dr["NVAPCOLATMYNET"]),
                           }).ToList();
            }
            catch (Exception exception)
            {
                // The exception is thrown again, and the export stops before the single error zip
                // is built.
                throw exception;
            }
            // The list goes whole into one zip in the export, with no chunking, so its size is
            // bounded only by the error table.
            return oee;
        }
        #endregion
    }
}
