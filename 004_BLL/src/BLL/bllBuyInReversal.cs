/*
 * Loads buy-in reversal rows and their trade summary for a screen, and saves edited reversal rows
 * back through an XML file. GetBuyInData runs the same data-access query twice, with selector 1
 * for detail rows and 2 for summary rows. It turns each table into typed models and packs both
 * lists into one compressed result. SaveBuyinReversal writes the list to an XML file under the
 * download root and passes that file's path to the data layer. It turns an error reply into an
 * exception.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;
namespace BLL
{
    public class bllBuyInReversal : BllDisposable
    {
        /// <summary>
        /// User given to the constructor and handed to every data-access object this class creates,
        /// so every query and save runs under that user.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        System.Data.DataSet _dsOffLine = null;

        public bllBuyInReversal(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Returns one compressed payload holding two lists in a fixed order: the detail list
        /// first, then the summary list.
        /// </summary>
        public Model.clsZipFile GetBuyInData(Model.BuyInReversalparam param)
        {
            DataTable dsResult = new DataTable();
            List<ListContainer> _ListContainer = new List<ListContainer>();

            List<BuyInReversal> listBuyinRev = new List<BuyInReversal>();
            List<BuyinTradeSummary> listbuyinRevSummary = new List<BuyinTradeSummary>();

            // Selector 1 asks for the reversal detail rows; a null or empty table leaves the list
            // empty instead of mapping nothing.
            dsResult = new DAL.dalBuyInReversal(CurrUserObj).GetBuyInData(1, param);
            if (dsResult != null && dsResult.Rows.Count > 0)
                listBuyinRev = FromDataSet(dsResult);
            // Selector 2 asks for the per-client summary rows, with the same null or empty
            // handling, so either list can be empty while the other has data.
            dsResult = new DAL.dalBuyInReversal(CurrUserObj).GetBuyInData(2, param);
            if (dsResult != null && dsResult.Rows.Count > 0)
                listbuyinRevSummary = FromDataSetSummary(dsResult);


            // Each list is serialized to bytes on its own, and the two byte arrays are then
            // grouped into containers.
            _ListContainer = Compressor.AddCollection(
                new byte[][]{
                Compressor.ExeByte<List<BuyInReversal>>(listBuyinRev, ""),
                Compressor.ExeByte<List<BuyinTradeSummary>>(listbuyinRevSummary, "")
                });
            // The container list, not the two model lists, is what gets compressed into the
            // returned zip object.
            return Compressor.Execute<List<ListContainer>>(_ListContainer, true, false);

        }

        /// <summary>
        /// Maps each row of the detail table to one BuyInReversal, keeping row order.
        /// </summary>
        private List<BuyInReversal> FromDataSet(DataTable dt)
        {
            List<BuyInReversal> listBuyinRev = new List<BuyInReversal>();
            listBuyinRev = (from dr1 in dt.Rows.Cast<System.Data.DataRow>()
                            select new BuyInReversal
                            {
                                // Only NSTKPICKUP and NORIGQUANTITY are checked with
                                // Columns.Contains and become 0 when absent; all other columns are
                                // read with no such check, so the query must return them.
                                CEXCHCODE = dr1.GetString("CEXCHCODE"),
                                CBOOKTYPECODE = dr1.GetString("CBOOKTYPECODE"),
                                CBOOKTYPE = dr1.GetString("CBOOKTYPE"),
                                NSETTLEMENT = dr1.GetInt32("NSETTLEMENT"),
                                CSCRIPCODE = dr1.GetString("CSCRIPCODE"),
                                CSCRIPNAME = dr1.GetString("CSCRIPNAME"),
                                CPURCHCLICODE = dr1.GetString("CPURCHCLICODE"),
                                CBUYCLIENTNAME = dr1.GetString("CBUYCLIENTNAME"),
                                CSALESCLICODE = dr1.GetString("CSALESCLICODE"),
                                CSALESCLIENTNAME = dr1.GetString("CSALESCLIENTNAME"),
                                NPURCHPRODCODE = dr1.GetDouble("NPURCHPRODCODE"),
                                NSALESPRODCODE = dr1.GetInt32("NSALESPRODCODE"),
                                NAVERAGERATE = dr1.GetDouble("NAVERAGERATE"),
                                NMARKETRATE = dr1.GetDouble("NMARKETRATE"),
                                NTOPUPMARKETRATE = dr1.GetDouble("NTOPUPMARKETRATE"),
                                NFINALMARKETRATE = dr1.GetDouble("NFINALMARKETRATE"),
                                CORDERNUMBER = dr1.GetString("CORDERNUMBER"),
                                CORDERTIME = dr1.GetString("CORDERTIME"),
                                CTRADENUMBER = dr1.GetString("CTRADENUMBER"),
                                CTRADETIME = dr1.GetString("CTRADETIME"),
                                NRUNNINGBALANCE = dr1.GetDouble("NRUNNINGBALANCE"),
                                NSTKPICKUP = dt.Columns.Contains(("NSTKPICKUP")) ? dr1.GetDouble("NSTKPICKUP") : 0,
                                NBREAKRUNNINGBALANCE = dr1.GetDouble("NBREAKRUNNINGBALANCE"),
                                NORIGQUANTITY = dt.Columns.Contains(("NORIGQUANTITY")) ? dr1.GetDouble("NORIGQUANTITY") : 0,
                                CSALESBRANCHCODE = dr1.GetString("CSALESBRANCHCODE"),
                                CPURCHBRANCHCODE = dr1.GetString("CPURCHBRANCHCODE"),
                                NQUANTITY = dr1.GetDouble("NQUANTITY"),
                            }
                                     ).ToList();
            return listBuyinRev;
        }
        /// <summary>
        /// Maps each summary row to one BuyinTradeSummary; every column is read without a presence
        /// check.
        /// </summary>
        private List<BuyinTradeSummary> FromDataSetSummary(DataTable dt)
        {
            List<BuyinTradeSummary> listbuyinRevSummary = new List<BuyinTradeSummary>();
            listbuyinRevSummary = (from dr1 in dt.Rows.Cast<System.Data.DataRow>()
                                   select new BuyinTradeSummary
                                   {
                                       CEXCHCODE = dr1.GetString("CEXCHCODE"),
                                       CBOOKTYPECODE = dr1.GetString("CBOOKTYPECODE"),
                                       CBOOKTYPE = dr1.GetString("CBOOKTYPE"),
                                       NSETTLEMENT = dr1.GetInt32("NSETTLEMENT"),
                                       CCLIENTCODE = dr1.GetString("CCLIENTCODE"),
                                       CCLIENTNAME=dr1.GetString("CCLIENTNAME"),
                                       CFAMILY = dr1.GetString("CFAMILY"),
                                       CBRANCHCODE = dr1.GetString("CBRANCHCODE"),
                                       CSUBFAMILY = dr1.GetString("CSUBFAMILY"),
                                       CDEALERCODE = dr1.GetString("CDEALERCODE"),
                                       CTEAMLEADER = dr1.GetString("CTEAMLEADER"),
                                       CINTRODUCERCODE = dr1.GetString("CINTRODUCERCODE"),
                                       CRELATIONSHIPCODE = dr1.GetString("CRELATIONSHIPCODE"),
                                       CTERMINALCODE = dr1.GetString("CTERMINALCODE"),
                                       CSCRIPCODE = dr1.GetString("CSCRIPCODE"),
                                       CSCRIPNAME = dr1.GetString("CSCRIPNAME"),
                                       NINTBUYSHORT = dr1.GetInt32("NINTBUYSHORT"),
                                       NBUYALLOC = dr1.GetDouble("NBUYALLOC"),
                                       NINTSELLSHORT = dr1.GetInt32("NINTSELLSHORT"),
                                       NSELLALLOC = dr1.GetDouble("NSELLALLOC"),
                                       NTOALCQTY = dr1.GetDouble("NTOALCQTY")

                                   }
                                    ).ToList();
            return listbuyinRevSummary;
        }


        /// <summary>
        /// Writes the rows to XML, asks the data layer to save from that file, and returns the data
        /// layer's message unless it carries an error.
        /// </summary>
        public string SaveBuyinReversal(List<BuyInReversal> listBuyinRev, Model.BuyInReversalparam param)
        {
            string Message = string.Empty, strErrMsg = string.Empty;
            // The generated name is the file's base name, so each save gets its own file in the
            // shared folder.
            string strhserID = bllBase.getFileName();
            string strFileName = @"\temp\CALLEZO\downloads\buyinrev\" + strhserID;
            // The folder is created under the download root first, so the XML write that follows
            // has a directory to go into.
            System.IO.Directory.CreateDirectory(bllBase.getDownloadPath("", false) + @"\temp\CALLEZO\downloads\buyinrev\");
            XmlFileWriter.ListToXml<BuyInReversal>(listBuyinRev, strFileName);

            string downloadedXml = bllBase.getDownloadPath("", false);
            // The data layer gets the full path, built from the download root, the relative name
            // and an .xml extension.
            Message = new DAL.dalBuyInReversal(CurrUserObj).SaveBuyinReversal(downloadedXml + strFileName + ".xml", param);
            // An error reply becomes an exception carrying the extracted text; any other reply is
            // returned to the caller as is.
            if (DAL.ErrorHelper.HasError(Message, out strErrMsg))
                throw new System.Exception(strErrMsg);
            return Message;
        }
    }
}
