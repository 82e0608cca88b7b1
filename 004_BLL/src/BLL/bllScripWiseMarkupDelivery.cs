/*
 * Serves the scrip-wise markup and delivery screens. Each public method logs or role-checks
 * through dalLDClassLibrary, asks a data-layer class for tables, turns the rows into model lists,
 * and packs the result into a clsZipFile with Compressor.Execute. getNoDeliveryInformation builds
 * two SQL filter clauses from one comma-separated filter and maps the returned table through
 * FillNotionalPrtLoss. GetXMLFileName takes the name of a compressed file in the download folder,
 * which GetDownloadFilePath confines to that folder. It rebuilds the list from that file, writes
 * it as XML and passes the new path on. Every data-layer object is built with the currUserobj
 * given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DAL;
using Model;

namespace BLL
{
    /// <summary>
    /// Business-layer class for scrip-wise markup and delivery; it is disposable through
    /// BllDisposable.
    /// </summary>
    public class bllScripWiseMarkupDelivery : BllDisposable
    {
        /// <summary>
        /// It contain Currently Logged User Details  
        /// </summary> 
        public Model.modUser currUserobj { get; set; }
        /// <summary>
        /// Param CONSTRUCTER
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllScripWiseMarkupDelivery(Model.modUser vCurrUserObj)
        {
            // Kept for the whole instance and passed to every data-layer object created in the
            // methods below.
            currUserobj = vCurrUserObj;
        }
        /// <summary>
        /// Static, so one DataSet is shared by all instances of this class.
        /// </summary>
        public static System.Data.DataSet DataPreview;

        /// <summary>
        /// Returns the compressed no-delivery rows for one scrip and sets RoleButton to the
        /// role-check result for the "ScripWise Markup &amp; Delivery" option.
        /// </summary>
        public Model.clsZipFile getNoDeliveryInformation(string ScripCode, string OptionName, string FilterString, out string[] RoleButton)
        {
            bool tbIsArbitrage;
            string[] lcFilterString;
            string lcCashstring;
            string lcSummarisedstring;
            DataTable dt;
            List<NotionalProfitLossDerEntity> lcNotionalList;
            // Option history is written only for "SingleDetail" (key 1198) and "SummarisedDetail"
            // (key 1200); any other OptionName skips logging but still runs the query below.
            if (OptionName.Equals("SingleDetail"))
            {
                int vnUserOptionKey = 1198;
                string vcEditingLog = "Scripwise Delivery Details(SingleDetail), ScripCode: " + Convert.ToString(ScripCode);
                new dalLDClassLibrary(currUserobj).OptionHistory("ScripWise Delivery Details", vcEditingLog, vnUserOptionKey, "Start", "", "", 0, true,
                                                                  1);
            }
            else if (OptionName.Equals("SummarisedDetail"))
            {
                int vnUserOptionKey = 1200;
                string vcEditingLog = "Scripwise Delivery Details(SummarisedDetail), ScripCode: " + Convert.ToString(ScripCode);
                new dalLDClassLibrary(currUserobj).OptionHistory("ScripWise Delivery Details", vcEditingLog, vnUserOptionKey, "Start", "", "", 0, true,
                                                                  1);
            }
            // An out parameter must be assigned before return; the value that reaches the caller
            // is the RolesCheck result on the next line.
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("ScripWise Markup & Delivery", "", "");

            // The arbitrage flag passed to the data layer is always false on this path.
            tbIsArbitrage = false;
            // FilterString must hold at least three comma-separated parts, in the order FUTCUR,
            // dealer code, demat account; fewer parts throw IndexOutOfRangeException on the lines
            // below.
            lcFilterString = FilterString.Split(',');
            // Each part is wrapped in single quotes, with any quote inside it doubled so the value
            // stays one SQL literal; for example "A,D'1,99" gives DEALERCD in ('D''1'). A part
            // cannot itself contain a comma, because the split would break it.
            lcCashstring = "FUTCUR in ('" + lcFilterString[0].Replace("'", "''") + "') and DEALERCD in ('" + lcFilterString[1].Replace("'", "''") + "') and DEMATACNO in ('" + lcFilterString[2].Replace("'", "''") + "')";
            // Holds the same three values as the clause above, but with the column names
            // DEALERCODE and DEMATNO.
            lcSummarisedstring = "FUTCUR in ('" + lcFilterString[0].Replace("'", "''") + "') and DEALERCODE in ('" + lcFilterString[1].Replace("'", "''") + "') and DEMATNO in ('" + lcFilterString[2].Replace("'", "''") + "')";
            // Both clauses go to the data layer, which receives OptionName as well.
            dt = new dalScripWiseDeliveryMarkup(currUserobj).getNoDeliveryInformation(ScripCode, OptionName, lcSummarisedstring, lcCashstring, tbIsArbitrage);
            // A null table gives a null list, which is still handed to the compressor.
            lcNotionalList = FillNotionalPrtLoss(dt);
            return Compressor.Execute(lcNotionalList, true, false);
        }

        /// <summary>
        /// Loads clients and scrips with fixed branch and sub-broker angles and returns both lists
        /// in one compressed container.
        /// </summary>
        public Model.clsZipFile getScripClientlisttable(string tcCashstring, string tcFostring)
        {
            // The angle values 5 and 6 are fixed here, whereas getClientlisttable receives its
            // angles from the caller.
            Int16 lnBranchCodeAngle = 5, lnSubBrokerAngle = 6;
            Int32 lnStatus = 0;
            string tcVarCTable = "SpClictLicense";
            string lcColumnName = "CLIENTNAME";
            string lcColumnValue = string.Empty;
            string lnSubBrokerType = string.Empty;
            List<ClientInfo> ClientInfoList = new List<ClientInfo>();
            List<Scriplist> ScripList = new List<Scriplist>();
            List<ListContainer> lstContainer = new List<ListContainer>();
            DataSet dsTable = new DataSet();
            DataTable dtFinalTable = new DataTable();

            dalTransactionDeletion ldalClient = new dalTransactionDeletion(currUserobj);
            lnSubBrokerType = "SKNT";
            dsTable = ldalClient.getClientlisttable(
                 lnBranchCodeAngle,
                 lnSubBrokerAngle,
                 lnStatus,
                 tcVarCTable, lcColumnName, tcCashstring, tcFostring, lnSubBrokerType, "");
            // The DAL object is disposed as soon as the DataSet has been fetched, before any
            // mapping is done.
            ldalClient.Dispose();
            ldalClient = null;
            // Reads Tables[0] as clients and Tables[1] as scrips, so the DataSet must contain at
            // least two tables.
            ClientInfoList = getClient(dsTable.Tables[0]);
            ScripList = bllCommon.fnScriplist(dsTable.Tables[1]);

            // Clients are packed first and scrips second; whatever unpacks the container must read
            // them in that order.
            lstContainer = Compressor.AddCollection(new byte[][] {
                                           Compressor.ExeByte(ClientInfoList), Compressor.ExeByte(ScripList)
                                           });
            return Compressor.Execute(lstContainer, true, false);
        }

        /// <summary>
        /// Turns each row into a ClientInfo. The table must have CLIENTCODE and CLIENTNAME columns,
        /// or the row indexer throws; an empty table gives an empty list.
        /// </summary>
        public List<ClientInfo> getClient(DataTable dt)
        {
            List<ClientInfo> lstClientInfos = null;
            lstClientInfos = dt.Rows.Cast<System.Data.DataRow>().Select(n => new ClientInfo
            {
                CLIENTCODE = bllBase.String(n["CLIENTCODE"]),
                CLIENTNAME = bllBase.String(n["CLIENTNAME"])
            }).ToList();
            return lstClientInfos;
        }

        /// <summary>
        /// Maps each row of the query result to a NotionalProfitLossDerEntity. Returns null for a
        /// null table and an empty list for a table with no rows.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillNotionalPrtLoss(DataTable dt)
        {
            List<NotionalProfitLossDerEntity> lstNotProfLoss = null;
            if (dt != null)
            {
                // Each column is optional. A missing text column gives "", a missing number gives
                // 0 and a missing date gives DateTime.Now at the time that row is mapped. Averages
                // are rounded to 4 decimals and NetValue to 2; for example PURAVG 101.123456
                // becomes 101.1235. NSEPARTY is read with StringWithoutTrim, unlike the other text
                // columns. TRADABLELOT is read as Int32 and widened to double, and Delivery is
                // read as Int64.
                lstNotProfLoss = dt.Rows.Cast<System.Data.DataRow>().Select(n => new NotionalProfitLossDerEntity
                {
                    ClientCode = dt.Columns.Contains("NSEPARTY") == true ? bllBase.StringWithoutTrim(n["NSEPARTY"]) : "",
                    ClientName = dt.Columns.Contains("CLIENTNAME") == true ? bllBase.String(n["CLIENTNAME"]) : "",
                    TermCode = dt.Columns.Contains("TERM_CODE") == true ? bllBase.String(n["TERM_CODE"]) : "",
                    Family = dt.Columns.Contains("FAMILY") == true ? bllBase.String(n["FAMILY"]) : "",
                    SubCode = dt.Columns.Contains("SUBCODE") == true ? bllBase.String(n["SUBCODE"]) : "",
                    BrCode = dt.Columns.Contains("BRCD") == true ? bllBase.String(n["BRCD"]) : "",
                    SubFamily = dt.Columns.Contains("SUBFAMILY") == true ? bllBase.String(n["SUBFAMILY"]) : "",
                    DealerCode = dt.Columns.Contains("DEALERCD") == true ? bllBase.String(n["DEALERCD"]) : "",
                    TeamLeader = dt.Columns.Contains("TEAMLEAD") == true ? bllBase.String(n["TEAMLEAD"]) : "",
                    IntroCode = dt.Columns.Contains("INTCODE") == true ? bllBase.String(n["INTCODE"]) : "",
                    RelationCode = dt.Columns.Contains("RELMNGRCODE") == true ? bllBase.String(n["RELMNGRCODE"]) : "",
                    ScripName = dt.Columns.Contains("SCRIPNAME") == true ? bllBase.String(n["SCRIPNAME"]) : "",
                    ProductCode = dt.Columns.Contains("FUTURECODE") == true ? bllBase.Int32(n["FUTURECODE"]) : 0,
                    Multiplier = dt.Columns.Contains("MULTIPLIER") == true ? bllBase.Int32(n["MULTIPLIER"]) : 0,
                    ExchangeName = dt.Columns.Contains("EXCHANGENAME") == true ? bllBase.String(n["EXCHANGENAME"]) : "",
                    BookType = dt.Columns.Contains("BOOKTYPE") == true ? bllBase.String(n["BOOKTYPE"]) : "",
                    Settlement = dt.Columns.Contains("SETTLEMENT") == true ? bllBase.Int32(n["SETTLEMENT"]) : 0,
                    TransactionDate = dt.Columns.Contains("TRDDT") == true ? bllBase.DateTime(n["TRDDT"]) : System.DateTime.Now,
                    StrikePrice = dt.Columns.Contains("STRIKEPRICE") == true ? bllBase.Double(n["STRIKEPRICE"]) : 0,
                    Optiontype = dt.Columns.Contains("OPTTYPE") == true ? bllBase.String(n["OPTTYPE"]) : "",
                    InstructionType = dt.Columns.Contains("INSTRUMENTTYPE") == true ? bllBase.String(n["INSTRUMENTTYPE"]) : "",
                    BaseUnit = dt.Columns.Contains("BASEUNITNAME") == true ? bllBase.Double(n["BASEUNITNAME"]) : 0,
                    UnitOfMeasurement = dt.Columns.Contains("BASEUNITOFMEASUREMENT") == true ? bllBase.String(n["BASEUNITOFMEASUREMENT"]) : "",
                    UnitOfTrading = dt.Columns.Contains("TRADEDUNITNAME") == true ? bllBase.String(n["TRADEDUNITNAME"]) : "",
                    PriceNumerator = dt.Columns.Contains("PRICENUMERATOR") == true ? bllBase.Double(n["PRICENUMERATOR"]) : 0,
                    PriceDenominator = dt.Columns.Contains("PRICEDENOMINATOR") == true ? bllBase.Double(n["PRICEDENOMINATOR"]) : 0,
                    GeneralNumerator = dt.Columns.Contains("GENERALNUMERATOR") == true ? bllBase.Double(n["GENERALNUMERATOR"]) : 0,
                    GeneralDeNominator = dt.Columns.Contains("GENERALDENOMINATOR") == true ? bllBase.Double(n["GENERALDENOMINATOR"]) : 0,
                    ExpiryDate = dt.Columns.Contains("EXPDT") == true ? bllBase.DateTime(n["EXPDT"]) : System.DateTime.Now,
                    Operation = dt.Columns.Contains("BOT_SOLD") == true ? bllBase.String(n["BOT_SOLD"]) : "",
                    PurchaseQty = dt.Columns.Contains("PURQTY") == true ? bllBase.Double(n["PURQTY"]) : 0,
                    PurchaseValue = dt.Columns.Contains("PURVALUE") == true ? bllBase.Double(n["PURVALUE"]) : 0,
                    PurchaseAverage = dt.Columns.Contains("PURAVG") == true ? Math.Round(bllBase.Double(n["PURAVG"]), 4) : 0,
                    SalesQty = dt.Columns.Contains("SALQTY") == true ? bllBase.Double(n["SALQTY"]) : 0,
                    SalesValue = dt.Columns.Contains("SALVALUE") == true ? bllBase.Double(n["SALVALUE"]) : 0,
                    SalesAverage = dt.Columns.Contains("SALAVG") == true ? Math.Round(bllBase.Double(n["SALAVG"]), 4) : 0,
                    NetQty = dt.Columns.Contains("FLATQTY") == true ? bllBase.Double(n["FLATQTY"]) : 0,
                    NetValue = dt.Columns.Contains("NETVALUE") == true ? Math.Round(bllBase.Double(n["NETVALUE"]), 2) : 0,
                    NetAverage = dt.Columns.Contains("NETAVG") == true ? Math.Round(bllBase.Double(n["NETAVG"]), 4) : 0,
                    MarketRate = dt.Columns.Contains("MARKETRATE") == true ? bllBase.Double(n["MARKETRATE"]) : 0,
                    MarketValue = dt.Columns.Contains("MARKETVALUE") == true ? bllBase.Double(n["MARKETVALUE"]) : 0,
                    ProfitLoss = dt.Columns.Contains("NETPL") == true ? bllBase.Double(n["NETPL"]) : 0,
                    ScripCode = dt.Columns.Contains("SCRIPCODE") == true ? bllBase.String(n["SCRIPCODE"]) : "",
                    BookTypeCode = dt.Columns.Contains("BOOKTYPECODE") == true ? bllBase.String(n["BOOKTYPECODE"]) : "",
                    TradeablLot = dt.Columns.Contains("TRADABLELOT") == true ? Convert.ToDouble(bllBase.Int32(n["TRADABLELOT"])) : 0,
                    Delivery = dt.Columns.Contains("Delivery") == true ? bllBase.Int64(n["Delivery"]) : 0,
                    RateOfAmount = dt.Columns.Contains("RATEOFAMT") == true ? bllBase.Double(n["RATEOFAMT"]) : 0
                }).ToList();
            }

            // Either null or one entity per row, in row order.
            return lstNotProfLoss;
        }

        /// <summary>
        /// Logs the download, turns an already downloaded compressed list into an XML file, and
        /// returns the data layer's Boolean result as the text "True" or "False".
        /// </summary>
        public String GetXMLFileName(String FileName, string RateOfAmount, string FilterCriteria)
        {
            // Only "MarkupList" (key 1198) and "DeliveryList" (key 1200) are logged; other
            // criteria go straight on to the export.
            if (FilterCriteria.Equals("MarkupList"))
            {
                int vnUserOptionKey = 1198;
                string vcEditingLog = "Scripwise Markup Delivery(MarkupList), File Downloaded: ";
                new dalLDClassLibrary(currUserobj).OptionHistory("ScripWise Delivery Details", vcEditingLog, vnUserOptionKey, "Start", "", "", 0, true,
                                                                 1);
            }
            else if (FilterCriteria.Equals("DeliveryList"))
            {
                int vnUserOptionKey = 1200;
                string vcEditingLog = "Scripwise Delivery Details(DeliveryList), File Downloaded: ";
                new dalLDClassLibrary(currUserobj).OptionHistory("ScripWise Delivery Details", vcEditingLog, vnUserOptionKey, "Start", "", "", 0, true,
                                                                 1);
            }
            // The incoming name is checked first, so a name that resolves outside the download
            // folder throws before any file is read.
            byte[] byteData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            byte[] RetByteArr = Compressor.getUncompressByteArray(byteData);
            // The cast uses "as", so content that is not a List of NotionalProfitLossDerEntity
            // gives null rather than an exception.
            List<NotionalProfitLossDerEntity> lstsGetNotionalProfitLossList = Serialization.Server.Deserialize(RetByteArr) as List<Model.NotionalProfitLossDerEntity>;
            System.Data.DataTable dt = XmlFileWriter.ListToDataTable(lstsGetNotionalProfitLossList);
            dt.TableName = "NotionalProfitLoss";
            // FileName is reused for a new file in the download folder; the GUID makes the name
            // unique for each call, e.g. "NotionalProfitLossList" + GUID + ".xml".
            FileName = String.Format("{0}NotionalProfitLossList" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
            // WriteSchema puts the table schema next to the rows, so column types travel with the
            // file handed to the data layer.
            dt.WriteXml(FileName, XmlWriteMode.WriteSchema);
            Boolean llExport = new dalScripWiseDeliveryMarkup(currUserobj).GetXMLFileName(FileName, RateOfAmount, FilterCriteria);
            return Convert.ToString(llExport);
        }

        /// <summary>
        /// Returns base path plus file name by plain concatenation, with no separator added. It
        /// throws ArgumentException when the resolved file does not lie inside the resolved
        /// download folder.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBasePath = bllBase.getDownloadPath();
            string lcFilePath = lcBasePath + tcFileName;
            // An empty base path is resolved against the current directory.
            string lcBaseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(lcBasePath) ? "." : lcBasePath);
            // A trailing separator is added so that a sibling folder sharing the prefix cannot
            // pass; for example base "D:\dl" becomes "D:\dl\", and "D:\dl2\a.bin" then fails the
            // check.
            if (!lcBaseFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !lcBaseFull.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                lcBaseFull += System.IO.Path.DirectorySeparatorChar;
            }
            string lcFileFull = System.IO.Path.GetFullPath(lcFilePath);
            // The comparison ignores case. A name such as "..\x.bin" with base "D:\dl\" resolves
            // to "D:\x.bin" and is rejected.
            if (!lcFileFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("File name must refer to a file inside the download folder.", "FileName");
            }
            // The path returned is the concatenated one, not the resolved full path that was
            // checked.
            return lcFilePath;
        }


        //Integration Of View Control
        public Model.clsZipFile getClientlisttable(string tcCashstring, string tcFostring,
                                                    int tnclientcodeAngle, int tnScripCodeAngle,
                                                    string tcStartclientcode, string tcEndclientcode,
                                                    string tcStartclientname, string tcEndclientname,
                                                    string tcClientfilter)
        {
            // Same packing as getScripClientlisttable, but the angles, the client code and name
            // ranges and the client filter come from the caller, and the query runs through
            // dalScripWiseDeliveryMarkup.
            Int32 lnStatus = 0;
            string tcVarCTable = "SpClictLicense";
            string lcColumnName = "CLIENTNAME";
            string lcColumnValue = string.Empty;
            string lnSubBrokerType = string.Empty;
            List<ClientInfo> ClientInfoList = new List<ClientInfo>();
            List<Scriplist> ScripList = new List<Scriplist>();
            List<ListContainer> lstContainer = new List<ListContainer>();
            DataSet dsTable = new DataSet();
            DataTable dtFinalTable = new DataTable();

            dalScripWiseDeliveryMarkup ldalClient = new dalScripWiseDeliveryMarkup(currUserobj);
            lnSubBrokerType = "SKNT";
            dsTable = ldalClient.getClientlisttable(
             tnclientcodeAngle,
             tnScripCodeAngle,
             lnStatus,
             tcVarCTable, lcColumnName, tcCashstring, tcFostring, lnSubBrokerType, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter);
            // When the DataSet has no tables, both lists stay empty and are still packed and
            // returned.
            if (dsTable.Tables.Count >= 1)
            {
                ClientInfoList = getClient(dsTable.Tables[0]);
                ScripList = bllCommon.fnScriplist(dsTable.Tables[1]);
            }

            // Clients go in first and scrips second, the same order as in getScripClientlisttable.
            lstContainer = Compressor.AddCollection(new byte[][] {
                                 Compressor.ExeByte(ClientInfoList), Compressor.ExeByte(ScripList)
                     });
            return Compressor.Execute(lstContainer, true, false);
        }
    }
}
