/*
 * Builds portfolio position, derivative bill breakup, account address and global position reports
 * for the business layer. Each public method creates a new DAL in cashSegmentDal, reads DataTables
 * from it and turns them into model lists, XML files or printed listings. The results go back as
 * zipped or compressed payloads. getPortfolioDosFile either writes XML or prints through
 * PortfolioPositionDOSPrint. getGlobalposadd reads a compressed upload from the download folder,
 * checked by ResolveDownloadFilePath, and rewrites it as XML for the DAL. Every public method's
 * finally block calls ReleaseDal and disposes its tables, so results are built before control
 * leaves the try.
 */
using System;
using System.Security.Cryptography;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DAL;
using System.Windows.Forms;
using Model;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic;
using SearchOption = System.IO.SearchOption;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Makes a portfolio position download. For file type 3 it writes XML and sets p_OutputType
        /// to the XML name. For any other type it prints a listing file and sets p_OutputType to
        /// empty. Options "1.18" and "1.15" also load a client list, which goes into the XML
        /// dataset or the listing.
        /// </summary>
        public Model.clsZipFile getPortfolioDosFile(DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnorefirmnumber, Int32 tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, Int32 tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, Int32 tnFileType,Int32 tncopies, string tcfilename, string tcOptionType, string tcCriteria, out string p_OutputType)
        {
            DataTable oResult = null;
            DataTable oResult_ClientList = null;
            List<PortfolioPositionSc> loSCFormatList = new List<PortfolioPositionSc>();
            cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);

            try
            {
                // One query serves both branches. Its rows become the XML content or the print
                // source.
                oResult = cashSegmentDal.getPortfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, tcOptionType, 1);
                if (tnFileType == 3)
                {
                    if (tcOptionType == "1.18" || tcOptionType == "1.15")
                    {
                        //collate data in an xml file with schema
                        DataSet dsSC = new DataSet();
                        // Client list query selector: 20 for option "1.15" and 21 otherwise, which
                        // in this branch means "1.18".
                        Int32 Querystring = tcOptionType == "1.15" ? 20 : 21;
                        string cBenifcharge = string.Empty;
                        cBenifcharge = string.Empty;
                        string lcInit = string.Empty;
                        string tcDealarFilter = tcFirmfilter;
                        cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                        oResult_ClientList = cashSegmentDal.getClientList(Querystring, cBenifcharge, lcInit, tcDealarFilter);
                        List<getClientlisttable> loCList = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(oResult_ClientList);
                        // The table names become the element names in the written XML. Copies are
                        // added so the originals stay outside the DataSet and are still disposed
                        // in finally.
                        oResult.TableName = "geneschmPort";
                        oResult_ClientList.TableName = "geneschmClt";
                        dsSC.Tables.Add(oResult.Copy());
                        dsSC.Tables.Add(oResult_ClientList.Copy());
                        string lcXmlfile = string.Empty;
                        lcXmlfile = System.Guid.NewGuid().ToString();
                        // WriteSchema puts the column types in the file. The file is named by a
                        // new GUID plus ".xml" in the download folder, and ServerZip is given the
                        // bare GUID.
                        dsSC.WriteXml(bllBase.getDownloadPath("", false) + lcXmlfile + ".xml", XmlWriteMode.WriteSchema);
                        p_OutputType = lcXmlfile;
                        return ServerZip.fnZipData(lcXmlfile);
                    }
                    else
                    {
                        string lcXmlfile = string.Empty;
                        lcXmlfile = System.Guid.NewGuid().ToString();
                        // Options other than "1.15" and "1.18" write only the portfolio table,
                        // with no client list.
                        XmlFileWriter.DataTableToXml(oResult, lcXmlfile,true);
                        p_OutputType = lcXmlfile;
                        return ServerZip.fnZipData(lcXmlfile);
                    }
                }

                // Reached only when file type is not 3. The same 20/21 selector is used as in the
                // XML branch.
                Int32 QueryString = tcOptionType == "1.15" ? 20 : 21;
                string cBenifChrgs = string.Empty;
                cBenifChrgs = string.Empty;
                string lcInit2 = string.Empty;
                string tcDlrFltr = tcFirmfilter;
                // The client list is fetched for "1.18" at any remaining file type. For "1.15" it
                // is fetched only when file type is 2 or lower.
                if (tcOptionType == "1.18" || (tnFileType <= 2 && tcOptionType == "1.15"))
                {
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    oResult_ClientList = cashSegmentDal.getClientList(QueryString, cBenifChrgs, lcInit2, tcDlrFltr);
                }

                // Stays null for options that skip the client list, and is passed to the filter as
                // null.
                List<getClientlisttable> loListfront = null;
                 
                if (tcOptionType == "1.18" || (tnFileType <= 2 && tcOptionType == "1.15"))
                {
                    loListfront = new bllCashSegmentCumulative(CurrUserObj)
       .FillAccounts(oResult_ClientList);
                }

              

                // Writes the raw portfolio table to an XML file named "BrkpPortfolio" before
                // filtering, as a side output of the print path.
                XmlFileWriter.DataTableToXml(oResult, "BrkpPortfolio", true);
                loSCFormatList = ToFilteredPortfolioPositionList(oResult, loListfront);
                Boolean ldPageprint = true;
                Boolean ldlandscppage = true;
                string lcFirstString = string.Empty;
                string lcSecondString = string.Empty;
                string lcThirdString = string.Empty;
                string lcSixth = string.Empty;
                string lcFourth = string.Empty;
                // Header text: 0 means all dealers. Any other value quotes tcFirmfilter as the
                // dealer range.
                if (tnIgnorefirmnumber == 0)
                {
                    lcFirstString = "All Dealers";
                }
                else
                {
                    lcFirstString = "Dealer/Sub-Broker Nos Between " + tcFirmfilter;
                }
                // Builds "start AND end", each part as dd/MM/yyyy after ToLocalTime. ToLocalTime
                // treats Unspecified-kind values as UTC, so the printed day follows the local
                // offset. The empty first and last parts add nothing.
                string[] laDateParts = { string.Empty, tdStartdate.ToLocalTime().ToString("dd/MM/yyyy"), " AND ", tdEnddate.ToLocalTime().ToString("dd/MM/yyyy"), string.Empty };

                lcSixth = String.Concat(laDateParts);
                PortfolioPositionDOSPrint loPF = new PortfolioPositionDOSPrint(CurrUserObj);
                // Report code by file type: 3 gives "S", 1 gives "B", 0 gives "T", and any other
                // value gives an empty string.
                loPF.tcReportselect =  tnFileType == 3 ? "S" : (tnFileType == 1 ? "B" : (tnFileType == 0 ? "T" : string.Empty));
                loPF.gcFinancialyear = CurrUserObj.FinancialYear;
                // An empty name gives "SamplePortfolioPositionList" with no extension. Otherwise
                // ".lst" is appended, so "abc" becomes "abc.lst". The same name is zipped at the
                // end.
                loPF.tcOutputfile = tcfilename == string.Empty ? "SamplePortfolioPositionList" : tcfilename + ".lst";
                loPF.tnTotcopies = tncopies;
                loPF.gcFirmname = CurrUserObj.CompanyName;
                loPF.gcSetUpRunDate = ldPageprint;
                loPF.gcSetUpRunTime = ldlandscppage;
                loPF.lcDateFrom = lcSixth;
                // All three parts are still empty here, so the special message is empty.
                loPF.tcSpecialmessage = lcSecondString + lcThirdString + lcFourth;
                // "1.18" prints grouped by scrip and passes the client list along. Every other
                // option prints by client with no list.
                if (tcOptionType == "1.18")
                {
                    loPF.PrintBodyByScrip(loSCFormatList, tcCriteria, tcOptionType, loListfront);
                }
                else
                {
                    loPF.PrintBodyByClient(loSCFormatList, tcCriteria, tcOptionType, null);
                }

                p_OutputType = string.Empty;
                return ServerZip.fnZipData(loPF.tcOutputfile);
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                // Runs after the zip has been built, whether the method returns normally or
                // throws.
                ReleaseDal();
                DisposeDataTable(ref oResult);
                DisposeDataTable(ref oResult_ClientList);
                this.DisposeGenericList<PortfolioPositionSc>(ref loSCFormatList);
            }
        }

        /// <summary>
        /// Passes every filter unchanged to the DAL's bill breakup query. It returns the rows as a
        /// compressed list of NotionalProfitLossDerEntity.
        /// </summary>
        public clsZipFile getDerBillBreakup(Int32 tnEntireexchange, string tcExchangecode, Int32 tnEntirebooktype, string tcBooktypecode, Int32 tnStartsettlement, Int32 tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, Int32 tnIgnorefirmnumber, Int32 tnAngleselection, Int32 tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, Int32 tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, Boolean tlIgnorebroughtforward, string tcClientfilter, Int32 tnIgnoreExtra, Int32 tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcProductfilter, string tcScripfilter, Int32 tnExcludeOptionsbf)
        {
            DataTable oResult = new DataTable();
            cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
            try
            {
                oResult = cashSegmentDal.getDerBillBreakup(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                    tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange,
                    tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter,
                    tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmfilter, tcProductfilter,
                    tcScripfilter, tnExcludeOptionsbf);
      
                // The rows are mapped to objects before finally disposes oResult, so the
                // compressed payload does not depend on the table.
                return Compressor.Execute(FillDerBillBreakup(oResult), true, false, "");
            }
          
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
                DisposeDataTable(ref oResult);
            }
        }


        /// <summary>
        /// Maps each row to one entity in row order. A null table gives an empty list.
        /// Field&lt;T&gt; throws if a non-nullable column holds DBNull or a different type, so
        /// pqty, pamt and backdolqty must be integer columns.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillDerBillBreakup(DataTable loDataTable)
        {
            var loop = loDataTable;
            var list = new List<NotionalProfitLossDerEntity>();

            if (loop != null)
                list = loop.Rows
                                      .Cast<DataRow>()
                                      .Select(row => new NotionalProfitLossDerEntity
                                      {
                                          Risktype = row.Field<string>("risktype"),
                                          Trantype = row.Field<string>("trantype"),
                                          Pqty = row.Field<Int32>("pqty"),
                                          Pamt = row.Field<Int32>("pamt"),
                                          Equityexposure = row.Field<decimal>("equityexposure"),
                                          Npl = row.Field<decimal>("npl"),
                                          Jandaddledgerbal = row.Field<decimal>("jandaddledgerbal"),
                                          Realtotal = row.Field<decimal>("realtotal"),
                                          Premiumtotal = row.Field<decimal>("premiumtotal"),
                                          Ledgnpl = row.Field<decimal>("ledgnpl"),
                                          Valuedamt = row.Field<decimal>("valuedamt"),
                                          Backdolqty = row.Field<Int32>("backdolqty"),
                                          Backdolamt = row.Field<decimal>("backdolamt"),
                                          Backdiffamt = row.Field<decimal>("backdiffamt")


                                      }).ToList(); ;

            return list;


        }

        /// <summary>
        /// Builds one address line from the first row only, and returns an empty string when there
        /// are no rows.
        /// </summary>
        public string getAccountaddress(string tcMainstring, string tcAccountFilter)
        {
            string lcReturn = string.Empty;
            cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
            DataTable oResult = new DataTable();

            try
            {

                oResult = cashSegmentDal.getAccountaddress(tcMainstring, tcAccountFilter);
                if (oResult != null && oResult.Rows.Count > 0)
                {
                    DataRow row = oResult.Rows[0];
                    // Columns 0, 1 and 2 are joined with no separator. Then 4, 5 and 3 follow,
                    // each with ", ", and column 6 comes last. For example, A,B,C,D,E,F,G gives
                    // "ABCE, F, D, G". Blank values are dropped together with their comma, and the
                    // row needs at least seven columns.
                    lcReturn = (string.IsNullOrWhiteSpace(bllBase.String(row[0],true)) ? string.Empty : bllBase.String(row[0],true))
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[1],true)) ? string.Empty : bllBase.String(row[1],true))
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[2],true)) ? string.Empty : bllBase.String(row[2],true))
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[4],true)) ? string.Empty : bllBase.String(row[4],true) + ", ")
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[5],true)) ? string.Empty : bllBase.String(row[5],true) +", ")
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[3],true)) ? string.Empty : bllBase.String(row[3],true) + ", ")
                        + (string.IsNullOrWhiteSpace(bllBase.String(row[6],true)) ? string.Empty : bllBase.String(row[6],true));
                    row = null;
                }
                else { lcReturn = string.Empty; }
                return lcReturn;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
                DisposeDataTable(ref oResult);
            }
        }

        /// <summary>
        /// Converts an uploaded global position file into XML, hands it to the DAL and returns a
        /// zip or compressed list. Which result is returned depends on the parts of OptionType.
        /// </summary>
        public Model.clsZipFile getGlobalposadd(string tcXmlfile, string OptionType, out string ExpFileName)//added for globalpos portfolio download
        {
            DataTable oResult = new DataTable();
            DataTable oRes = new DataTable();
            string FormRt = string.Empty;
            string InwardID = string.Empty;
            List<EPIlstSC1> loEPIlstSC1List = new List<EPIlstSC1>();

            try
            {
                // OptionType is split on "##". For example, "2.24##a##b##1.01" gives FormRt "2.24"
                // and InwardID "1.01". With fewer than four parts both stay empty, so the cash
                // segment path is used.
                string[] strn = OptionType.Split(new[] { "##" }, StringSplitOptions.None);
                if (strn != null && strn.Length >= 4)
                {
                    FormRt = strn[0];
                    InwardID = strn[3];
                }

                // The name is resolved inside the download folder first, then the file is read and
                // uncompressed with an empty key argument.
                byte[] laFileBytes = Compressor.ConvertFileToByteArr(ResolveDownloadFilePath(tcXmlfile));
                byte[] laUncompressed = Compressor.getUncompressByteArray(laFileBytes, "");
                if (FormRt == "2.24")
                {
                    // FormRt "2.24" means the payload is a list of EPIlstSC. Any other value reads
                    // it as a list of CashSegmentCumulativeSC.
                    List<EPIlstSC> ListEPIlstSC = Serialization.Server.Deserialize(laUncompressed) as List<EPIlstSC>;
                    oResult = XmlFileWriter.ListToDataTable<EPIlstSC>(ListEPIlstSC);
                }
                else
                {
                    List<CashSegmentCumulativeSC> ListCashSegment = Serialization.Server.Deserialize(laUncompressed) as List<CashSegmentCumulativeSC>;
                    oResult = XmlFileWriter.ListToDataTable<CashSegmentCumulativeSC>(ListCashSegment);
                }

                oResult.TableName = "OFFICEMASter";
                // The table is saved with its schema under a GUID-based name with no extension,
                // and the DAL is given that full path.
                string Xmlfilepath = bllBase.getDownloadPath("", false) + "FindResponse_" + System.Guid.NewGuid().ToString();
                oResult.WriteXml(Xmlfilepath, XmlWriteMode.WriteSchema);
                string tcoutputfile = string.Empty;
                ExpFileName = "";
                // For 2.24 with inward ID 1.01, the DAL returns a single file name. That file is
                // zipped under its name without the extension.
                if (FormRt == "2.24" && InwardID == "1.01") 
                {
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    ExpFileName = cashSegmentDal.getGlobalposadditionStr(Xmlfilepath, OptionType, out tcoutputfile);
                    return Compressor.createZip(Path.GetFileNameWithoutExtension(ExpFileName), new[] { ExpFileName });
                }
                else
                {

                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    // Every other case gets a reconciliation table, an output file name and a
                    // second table in oRes from the DAL.
                    DataTable dtReco = cashSegmentDal.getGlobalposaddition(Xmlfilepath, OptionType, out tcoutputfile, out oRes);

                    // For 2.24 with inward ID 1.02, the files named in the "file" column are
                    // zipped. When no rows come back, null is returned.
                    if (FormRt == "2.24" && InwardID == "1.02")
                    {
                        List<ListContainer> listCont = new List<ListContainer>();
                        Model.clsZipFile lispFiles = new Model.clsZipFile();
                        if (dtReco != null && dtReco.Rows.Count > 0)
                        {
                            lispFiles = Compressor.createZip(bllBase.getFileName(), dtReco.AsEnumerable().Select(dr => dr.Field<string>("file")).ToArray());
                        }
                        else { return null; }
                        // With no oRes rows the list stays the empty one made at the start, so an
                        // empty serialized list is still sent.
                        if (oRes != null && oRes.Rows.Count>0) 
	                    {
                            loEPIlstSC1List = ToEpiList(oRes);                         
	                    }
                       
                        // The serialized EPI list and the zip bytes are packed into one collection
                        // and then compressed as a single payload.
                        listCont = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loEPIlstSC1List, ""), lispFiles.ZipStream });
                        return Compressor.Execute(listCont, true, false, "");
                    }
                    else if (OptionType.Equals("2.250") || OptionType == "2.260")
                    {
                        return Compressor.createZip(Path.GetFileNameWithoutExtension(tcoutputfile), new[] { tcoutputfile });
                    }
                    else
                    {
                        // All remaining options return the reconciliation rows as a compressed
                        // SYDALIAPortfoliodet list.
                        return Compressor.Execute(ToStcPortfolioList(dtReco), true, false, "");
                    }
                }
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ReleaseDal();
                this.DisposeGenericList<EPIlstSC1>(ref loEPIlstSC1List);
                DisposeDataTable(ref oResult);
                DisposeDataTable(ref oRes);
            }
        }

        /// <summary>
        /// Joins a file name to the download folder and returns the full path. It throws
        /// ArgumentException when the normalized path falls outside that folder.
        /// </summary>
        private static string ResolveDownloadFilePath(string tcFile)
        {
            string lcBase = bllBase.getDownloadPath("", false);
            // GetFullPath collapses "." and ".." segments, so a name like "..\x.dat" resolves
            // above the folder and fails the check below.
            string lcFull = Path.GetFullPath(lcBase + tcFile);
            // Appending "x" and taking the directory gives the download folder itself, whether or
            // not the base path ends with a separator.
            string lcRoot = Path.GetDirectoryName(Path.GetFullPath(lcBase + "x"));
            // The trailing separator keeps a sibling folder that shares the prefix, such as "dl2"
            // next to "dl", from passing the StartsWith test.
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcRoot += Path.DirectorySeparatorChar;
            }
            // The comparison ignores case, matching the case-insensitive file system paths on
            // Windows.
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "tcFile");
            }
            return lcFull;
        }

        /// <summary>
        /// Maps reconciliation rows to SYDALIAPortfoliodet by column name. Non-nullable
        /// Field&lt;T&gt; reads throw on DBNull or a type mismatch, so every listed column must
        /// exist and be filled. Electtradeqty is read as decimal, while Phytradeqty is read as
        /// Int32.
        /// </summary>
        private static List<SYDALIAPortfoliodet> ToStcPortfolioList(DataTable dt)
        {
            List<SYDALIAPortfoliodet> list = null;
            try
            {
                list = dt.Rows.Cast<DataRow>().Select(dr => new SYDALIAPortfoliodet
                {
                    Dpanname = dr.Field<string>("Dpanname"),
                    Scripcode = dr.Field<string>("Scripcode"),
                    Scripname = dr.Field<string>("Scripname"),
                    Isin = dr.Field<string>("Isin"),
                    Scripgroup = dr.Field<string>("Scripgroup"),
                    Electronicqty = dr.Field<Int32>("Electronicqty"),
                    Dematphyqty = dr.Field<Int32>("Dematphyqty"),
                    Marketrate = dr.Field<decimal>("Marketrate"),
                    Scripvalue = dr.Field<decimal>("Scripvalue"),
                    Dealer = dr.Field<string>("Dealer"),
                    Trandate = dr.Field<string>("Trandate"),
                    Booktype = dr.Field<string>("Booktype"),
                    Electtradeqty = dr.Field<decimal>("Electtradeqty"),
                    Phytradeqty = dr.Field<Int32>("Phytradeqty"),
                    Stampduty = dr.Field<decimal>("Stampduty"),
                    Sttax = dr.Field<decimal>("Sttax"),
                    Customcode = dr.Field<string>("Customcode"),
                    Containercode = dr.Field<string>("containercode"),
                    Td_iID = dr.Field<decimal>("Td_iID"),
                    OPtionCode = dr.Field<string>("OPtionCode"),
                    Strike = dr.Field<decimal>("Strike"),
                    Expirydate = dr.Field<string>("Expirydate"),
                    Indexflag = dr.Field<string>("Indexflag"),
                    Fincharge = dr.Field<decimal>("Fincharge"),
                    AdvPayin_qty = dr.Field<Int32>("AdvPayin_qty"),
                    Combcode = dr.Field<string>("Combcode"),
                    CASHTRADE = dr.Field<Int32>("CASHTRADE"),
                    PREMIUMNONTRADE = dr.Field<Int32>("PREMIUMNONTRADE"),
                    EXERCISETRADE = dr.Field<Int32>("EXERCISETRADE"),
                    INDEXTRADE = dr.Field<Int32>("INDEXTRADE"),
                    INDEADING = dr.Field<Int32>("INDEADING"),
                    BackDoorTrade = dr.Field<Int32>("BackDoorTrade"),

                }).ToList();
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Appends one line to a file named "ProgressLog" in the download folder, creating it if it
        /// is absent. The writer is opened and closed on each call, so every line is flushed
        /// immediately.
        /// </summary>
        public void writeProgresFile(string line)
        {
            var path2 = "ProgressLog";
            string lcPath = bllBase.getDownloadPath("", false) + path2.ToString().Trim();
            using (StreamWriter outfile = new StreamWriter(lcPath, true))
            {
                outfile.WriteLine(line);
            }
        }

        /// <summary>
        /// Maps EPI result rows to EPIlstSC1. Most reads are nullable, so DBNull becomes null, but
        /// rolchrgs is read as a non-nullable decimal and throws on DBNull. Property names differ
        /// from column names in places. The Subs fields read columns without that prefix, TRSort
        /// reads "trsortcode" and oTime reads "OurTime".
        /// </summary>
        private static List<EPIlstSC1> ToEpiList(DataTable dt)
        {
            List<EPIlstSC1> list = null;
            try
            {
                list = dt.Rows.Cast<DataRow>().Select(dr => new EPIlstSC1
                {
                    Fin_year = dr.Field<string>("fin_year"),
                    chln_no = dr.Field<string>("chln_no"),
                    SystemGenerated = dr.Field<string>("SystemGenerated"),
                    trade_no = dr.Field<string>("trade_no"),
                    trade_date = dr.Field<DateTime?>("trade_date"),
                    account_code = dr.Field<string>("account_code"),
                    book_type = dr.Field<Int32?>("book_type"),
                    talChlnNo = dr.Field<string>("talChlnNo"),
                    SttlNoCustomrised = dr.Field<string>("SttlNoCustomrised"),

                    Subsamountincstt = dr.Field<Decimal?>("amountincstt"),
                    Subsbroker_comm = dr.Field<Decimal?>("broker_comm"),
                    Subsbackdiff_amt = dr.Field<Decimal?>("backdiff_amt"),
                    Subsser_tax = dr.Field<Decimal?>("ser_tax"),
                    Subsedcess = dr.Field<Decimal?>("edcess"),
                    Subshedcess = dr.Field<Decimal?>("hedcess"),
                    Subssbctax = dr.Field<Decimal?>("sbctax"),
                    Subsservice_tax_lc = dr.Field<Decimal?>("service_tax_lc"),
                    Subsstt_charge = dr.Field<Decimal?>("stt_charge"),
                    Subscha_ser_tax = dr.Field<Decimal?>("cha_ser_tax"),
                    Subsstax_on_mf = dr.Field<Decimal?>("stax_on_mf"),
                    Subsservice_tax_value = dr.Field<Decimal?>("service_tax_value"),
                    Substrdelva = dr.Field<Decimal?>("trdelva"),
                    Subsbrokper = dr.Field<Decimal?>("brokper"),
                    Subsbroker = dr.Field<string>("broker"),
                    Subsscheme_net_brok_amt = dr.Field<Decimal?>("scheme_net_brok_amt"),
                    Subsinctax = dr.Field<Decimal?>("inctax"),
                    Subsser_chrg = dr.Field<Decimal?>("ser_chrg"),
                    Subsins_chrg = dr.Field<Decimal?>("ins_chrg"),
                    Substransactions = dr.Field<string>("transactions"),
                    Subsscrip_cd = dr.Field<string>("scrip_cd"),
                    Subspartytrd_val = dr.Field<Decimal?>("partytrd_val"),
                    Subsstampduty_Amt = dr.Field<Decimal?>("stampduty_Amt"),
                    Subssec_pay_stax = dr.Field<Decimal?>("sec_pay_stax"),
                    Subscommi = dr.Field<Decimal?>("commi"),
                    Subscommscbrokage = dr.Field<Decimal?>("commscbrokage"),
                    Subsarbit = dr.Field<Decimal?>("sarbit"),
                    Subsarbchrg = dr.Field<Decimal?>("arbchrg"),
                    Subsattached_data = dr.Field<string>("attached_data"),
                    Subspterminal = dr.Field<string>("pterminal"),
                    Subspcm = dr.Field<string>("pcm"),
                    Subsstatus = dr.Field<Int32?>("status"),
                    Subsa4ymt = dr.Field<Int32?>("a4ymt"),
                    Subsinc_exc = dr.Field<string>("inc_exc"),
                    Subsintoscheme = dr.Field<string>("intoscheme"),
                    Subspdtclient = dr.Field<string>("pdtclient"),
                    Subsbatchid = dr.Field<string>("batchid"),
                    Substransidpanno = dr.Field<string>("transidpanno"),
                    Subsnoofdays = dr.Field<Int32?>("noofdays"),
                    Subsdelchrg = dr.Field<Decimal?>("delchrg"),
                    Substsrnstt = dr.Field<Decimal?>("tsrnstt"),
                    loman = dr.Field<string>("loman"),
                    trsort = dr.Field<string>("trsort"),
                    rolchrgs = dr.Field<decimal>("rolchrgs"),
                    institution_id = dr.Field<string>("institution_id"),
                    institution_name = dr.Field<string>("institution_name"),
                    trader_id = dr.Field<string>("trader_id"),
                    exposure_time = dr.Field<string>("exposure_time"),
                    dummy1 = dr.Field<string>("dummy1"),
                    dummy2 = dr.Field<string>("dummy2"),
                    dummy3 = dr.Field<string>("dummy3"),
                    A1priceMax = dr.Field<Decimal?>("A1priceMax"),
                    A2quantity = dr.Field<string>("A2quantity"),
                    channelcode = dr.Field<string>("Channelcode"),
                    customcode = dr.Field<string>("Customcode"),
                    locationcode = dr.Field<string>("Locationcode"),
                    productcode = dr.Field<string>("Productcode"),
                    tbrokapp = dr.Field<string>("tbrokapp"),
                    TRSort = dr.Field<string>("trsortcode"),
                    ecsriggedid = dr.Field<string>("ecsriggedid"),
                    extTradeNo = dr.Field<string>("extTradeNo"),
                    DPType = dr.Field<string>("DpType"),
                    DPId = dr.Field<string>("DpId"),
                    ClientId = dr.Field<string>("ClientId"),
                    tMkt = dr.Field<string>("tMkt"),
                    oTime = dr.Field<string>("OurTime"),
                    Dummy9107 = dr.Field<string>("Dummy9107"),
                    Dummy5 = dr.Field<string>("Dummy5"),
                    Dummy6 = dr.Field<string>("Dummy6")
                }).ToList();
            }
            finally
            {
            }
            return list;
        }
    }
}
