/*
 * Business-layer readers for institutional trade data. Each database-backed public method opens a
 * dalInstitutionalsumm in a using block, fetches a DataTable, and hands it to a private mapper.
 * The mapper projects every row into Model.OrderTradeDet, Model.Institutionalsumm or
 * Model.getClientlisttable using the bllBase conversion helpers. These methods swallow any
 * exception from the DAL or the mapping and return null. The region at the end instead asks
 * NSE_API's Program for InstContract lists and converts them with ConvertToModelList, and there
 * errors propagate. On failure, callers therefore get null from the database readers and an
 * exception from the API readers.
 */
using Model;
using NSE_API;
using NSE_API.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;


namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// Reads institutional summary rows for a date range. Any failure, including a missing
        /// column, returns null rather than throwing, so callers must check for null before using
        /// the result.
        /// </summary>
        public List<Model.Institutionalsumm> selectRecordsInst(String fromdate, String todate)
        {
            // Creating the DAL also happens inside this try, so a connection failure and a mapping
            // failure both come back as the same null.
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // The DAL table must stay readable while the rows are projected. ToList runs
                    // before the using block disposes the DAL.
                    return dal.selectRecordsInst(fromdate, todate).AsEnumerable().Select(dr => new Model.Institutionalsumm
                    {
                        icExchCode = bllBase.String(dr["icExchCode"], true),
                        icBooktypecode = bllBase.String(dr["icBooktypecode"], true),
                        icClientcode = bllBase.String(dr["icClientcode"], true),
                        inVallan = bllBase.Double(dr["inVallan"]),
                        icScripcode = bllBase.String(dr["icScripcode"], true),
                        ininstlot = bllBase.Double(dr["ininstlot"]),
                        inInstMark = bllBase.Int32(dr["inInstMark"]),
                        inBlockdeal = bllBase.Double(dr["inBlockdeal"]),
                        inProductcode = bllBase.Int32(dr["inProductcode"]),
                        Finalexport = bllBase.String(dr["Finalexport"], true),

                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is dropped without being recorded, so the null result is the only
                // trace of the failure.
                return null;
            }
        }

        /// <summary>
        /// Returns the CGST, SGST, IGST and UGST percentages from the first row only. It returns
        /// null when there are no rows and also when an error occurs, so the two cases cannot be
        /// told apart.
        /// </summary>
        public Model.OrderTradeDet SelectTurnover(string clientCode, string dFromdate, string dtodate)
        {
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // Select is lazy and FirstOrDefault stops after one element, so only the first
                    // row's four columns are ever read. If the first row holds 9, 9, 0 and 0, the
                    // result carries exactly those values and later rows are never converted. With
                    // an empty table no column is looked up, so a missing column only surfaces
                    // when at least one row comes back.
                    return dal.SelectTurnover(clientCode, dFromdate, dtodate).AsEnumerable().Select(dr => new Model.OrderTradeDet
                    {
                        nCGSTpercent = bllBase.Double(dr["nCGSTpercent"]),
                        nSGSTpercent = bllBase.Double(dr["nSGSTpercent"]),
                        nIGSTpercent = bllBase.Double(dr["nIGSTpercent"]),
                        nUGSTpercent = bllBase.Double(dr["nUGSTpercent"]),
                    }).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps the DAL query and its row mapping in a single try. Both a query failure and a
        /// mapping failure return null. The eight rates are passed to the mapper but do not change
        /// the rows it builds.
        /// </summary>
        public List<Model.OrderTradeDet> selecteXpInstitutionalRecords(string provider, int inProduct, string fromdate, string todate, BackgroundWorker backgroundWorker, double rate1, double rate2, double rate3, double rate4, double rate5, double rate6, double rate7, double rate8, bool ManualOrderCheck, bool DerivativeOrderCheck, bool EquityOrderCheck, bool CommodityOrderCheck)
        {
            // On success this variable is never assigned, because the result is returned from
            // inside the using block. It only receives a value in the catch.
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    
                    // The DAL is disposed after mapping because the mapper calls ToList inside the
                    // using block.
                    return Xpselectinstitutionalsumm(dal.xpSelectinstitutionalsumm(provider, inProduct, fromdate, todate, backgroundWorker, ManualOrderCheck, DerivativeOrderCheck, EquityOrderCheck, CommodityOrderCheck), rate1, rate2, rate3, rate4, rate5, rate6, rate7, rate8);

                }
            }
            catch (Exception exception)
            {
                // Any exception lands here: from constructing the DAL, running the query, mapping
                // the rows, or disposing the DAL when the return leaves the using block.
                models = null;
            }
            // Only reached after the catch has run, so this line always returns null.
            return models;
        }

        /// <summary>
        /// Reads client-level rows: the DAL call receives the BackgroundWorker, and
        /// ESelectInstitutionalsummdet projects the table. That mapper has no try of its own, so a
        /// missing required column ends up in the catch below.
        /// </summary>
        public List<Model.OrderTradeDet> ESelectInstitutionalDetail(string provider, int inProduct, string fromdate, string todate, BackgroundWorker backgroundWorker, double rate1, double rate2, double rate3, double rate4, double rate5, double rate6, double rate7, double rate8)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {

                    return ESelectInstitutionalsummdet(dal.ESelectinstitutionalsummdet(provider, inProduct, fromdate, todate, backgroundWorker), rate1, rate2, rate3, rate4, rate5, rate6, rate7, rate8);

                }
            }

            catch (Exception exception2)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Maps rows from dal.North through the private north mapper. Any exception returns null.
        /// </summary>
        public List<Model.OrderTradeDet> North(string Server, string trademode, string Province, string PrevioustradingDate, string TXNPrefix)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {

                    // north receives the DataTable before the using block disposes the DAL. Its
                    // result is returned as it is, and an exception from either call leaves null.
                    return north(dal.North(Server, trademode, Province, PrevioustradingDate, TXNPrefix));

                }
            }

            catch (Exception exception2)
            {
                models = null;
            }
            return models;
        }


        /// <summary>
        /// Builds detail rows, which unlike the summary rows include strike price and option type.
        /// The order-type flags go to the DAL. The brokerage values only reach the mapper, and the
        /// mapper does not use them.
        /// </summary>
        public List<Model.OrderTradeDet> GetNSEInstitutionalDetails(string provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker,double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok,bool ManualOrderCheck,bool DerivativeOrderCheck, bool EquityOrderCheck, bool CommodityOrderCheck)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // GetXlnseinstitutionaldetail reads inStrikeprice and icOptiontype without a
                    // guard, so the DAL result for this call must carry both columns.
                    // nTurnMarketvalue is optional and becomes 0 when absent.
                    return GetXlnseinstitutionalDetails(dal.GetNSEInstitutionalDetails(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker, ManualOrderCheck, DerivativeOrderCheck, EquityOrderCheck, CommodityOrderCheck), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok);
                }
            }
            catch (Exception exception)
            {
                // A missing column in the mapper and a failed query cannot be told apart here,
                // because both give null.
                models = null;
            }
            return models;
        }

        /// <summary>
        /// This overload also passes FloorCheckbox to the DAL. The brokerage arguments do not
        /// affect the rows.
        /// </summary>
        public List<Model.OrderTradeDet> GetNSEInstitutionalSummary(string provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok, bool ManualOrderCheck, bool DerivativeOrderCheck, bool EquityOrderCheck, bool CommodityOrderCheck, bool FloorCheckbox)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // FloorCheckbox follows the four order-type flags in the DAL call. The summary
                    // mapper needs the same columns as the detail mapper except inStrikeprice and
                    // icOptiontype.
                    return GetXlnseinstitutionalsummary(dal.GetNSEInstitutionalSummary(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker, ManualOrderCheck, DerivativeOrderCheck, EquityOrderCheck, CommodityOrderCheck, FloorCheckbox), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok);
                }
            }
            catch (Exception exception)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Fourteen brokerage values are forwarded, and none of them appear in the mapped fields.
        /// Errors return null.
        /// </summary>
        public List<Model.OrderTradeDet> NoNBSEXnInstitutionalDetail(String provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok, double clearingMemberpurchaseBrok, double clearingMembersaleBroma, double brokerPurchaseBrok, double brokerSaleBroma, double corporatePurchaseBrok, double corporateSaleBroma)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // Unlike the GetNSE wrappers, this call sends no order-type flags to the DAL.
                    // It passes only the provider, dates, product, trade mode and
                    // BackgroundWorker.
                    return NoNBSEXinstitutionaldetail(dal.NoNBSEXnInstitutionalDetail(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok, clearingMemberpurchaseBrok, clearingMembersaleBroma, brokerPurchaseBrok, brokerSaleBroma, corporatePurchaseBrok, corporateSaleBroma);
                }
            }
            catch (Exception exception)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Summary counterpart of NoNBSEXnInstitutionalDetail with the same arguments. Its mapper
        /// reads neither the option columns nor nTurnMarketvalue, so nTurnMarketvalue keeps the
        /// model's default.
        /// </summary>
        public List<Model.OrderTradeDet> NoNBSEXnInstitutionalSummary(String provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok, double clearingMemberpurchaseBrok, double clearingMembersaleBroma, double brokerPurchaseBrok, double brokerSaleBroma, double corporatePurchaseBrok, double corporateSaleBroma)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    return NoNBSEXinstitutionalsummary(dal.NoNBSEXnInstitutionalSummary(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok, clearingMemberpurchaseBrok, clearingMembersaleBroma, brokerPurchaseBrok, brokerSaleBroma, corporatePurchaseBrok, corporateSaleBroma);
                }
            }
            catch (Exception exception)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Detail read mapped by EGetXlnseinstitutionaldetail, which catches its own mapping
        /// errors. The catch here therefore only sees failures from creating the DAL, running the
        /// query or disposing the DAL. Both paths still end in null.
        /// </summary>
        public List<Model.OrderTradeDet> EGetNSEInstitutionalDetail(string provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    return EGetXlnseinstitutionaldetail(dal.EGetNSEInstitutionalDetail(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok);
                }
            }
            catch (Exception exception)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Summary read mapped by EGetXlnseinstitutionalsummary. That mapper requires every column
        /// it names and sets no nTurnMarketvalue.
        /// </summary>
        public List<Model.OrderTradeDet> EGetNSEInstitutionalSummary(string provider, string fromDate, string toDate, string inProduct, string Trademode, BackgroundWorker backgroundWorker, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    return EGetXlnseinstitutionalsummary(dal.EGetNSEInstitutionalSummary(provider, fromDate, toDate, inProduct, Trademode, backgroundWorker), headPurchaseBrok, headSaleBrok, loopsPurchaseBrok, loopsSaleBrok, beneficiaryPurchaseBrok, beneficiarySaleBroma, agentPurchaseBrok, agentSaleBrok);
                }
            }
            catch (Exception exception)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// The sixteen charge rates are forwarded to the mapper but not used in the rows it
        /// returns.
        /// </summary>
        public List<Model.OrderTradeDet> selctNseAndBselInstitutionalRecords(string provider, int inProduct, string fromdate, string todate, BackgroundWorker backgroundWorker, double brokeragePurchaseBrok, double brokeragesaleBroma, double dBInterestpurchaseBrok, double dBInteresrsaleBroma, double turnpurchaseBrok, double turnsaleBroma, double exchangepurchaseBrok, double exchangesaleBroma, double sebipurchaseBrok, double sebisaleBroma, double statepurchaseBrok, double statesaleBroma, double gstpurchaseBrok, double gstsaleBroma, double mfpurchaseBrok, double mfsaleBroma)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {
                    // The DAL call takes only the provider, product, dates and worker. The
                    // order-and-trade mapper then builds the rows, reading Transaction and
                    // Subtransaction as 64-bit integers.
                    return selctNSEAndBSEInstitutionalsummary(dal.selctNSEAndBseinstitutionalsumm(provider, inProduct, fromdate, todate, backgroundWorker), brokeragePurchaseBrok, brokeragesaleBroma, dBInterestpurchaseBrok, dBInteresrsaleBroma, turnpurchaseBrok, turnsaleBroma, exchangepurchaseBrok, exchangesaleBroma, sebipurchaseBrok, sebisaleBroma, statepurchaseBrok, statesaleBroma, gstpurchaseBrok, gstsaleBroma, mfpurchaseBrok, mfsaleBroma);

                }
            }
            catch (Exception exception1)
            {
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Takes the same arguments as selctNseAndBselInstitutionalRecords but reads client-level
        /// rows through EselctNSEAndBSEInstitutionalDet instead of order and trade rows.
        /// </summary>
        public List<Model.OrderTradeDet> ESelctNseAndBselInstitutionalDetail(string provider, int inProduct, string fromdate, string todate, BackgroundWorker backgroundWorker, double brokeragePurchaseBrok, double brokeragesaleBroma, double dBInterestpurchaseBrok, double dBInteresrsaleBroma, double turnpurchaseBrok, double turnsaleBroma, double exchangepurchaseBrok, double exchangesaleBroma, double sebipurchaseBrok, double sebisaleBroma, double statepurchaseBrok, double statesaleBroma, double gstpurchaseBrok, double gstsaleBroma, double mfpurchaseBrok, double mfsaleBroma)
        {
            List<Model.OrderTradeDet> models;
            try
            {
                using (dalInstitutionalsumm dal = new dalInstitutionalsumm())
                {

                    return EselctNSEAndBSEInstitutionalDet(dal.EselctNSEAndBseinstitutionalsummdet(provider, inProduct, fromdate, todate, backgroundWorker), brokeragePurchaseBrok, brokeragesaleBroma, dBInterestpurchaseBrok, dBInteresrsaleBroma, turnpurchaseBrok, turnsaleBroma, exchangepurchaseBrok, exchangesaleBroma, sebipurchaseBrok, sebisaleBroma, statepurchaseBrok, statesaleBroma, gstpurchaseBrok, gstsaleBroma, mfpurchaseBrok, mfsaleBroma);

                }
            }

            catch (Exception exception2)
            {
                // Any exception, including a missing column in EselctNSEAndBSEInstitutionalDet,
                // ends up here and yields null.
                models = null;
            }
            return models;
        }

        /// <summary>
        /// Maps client listing rows. cDetails is not read. cShortcode is empty when the table has
        /// no cShortcode column.
        /// </summary>
        private List<Model.getClientlisttable> bseinstclientlisting(DataTable CltAndShortCode, List<Model.OrderTradeDet> cDetails)
        {
            // ToList reads every row immediately, so a missing required column throws from this
            // call and not later while the list is used.
            return (from dr in CltAndShortCode.AsEnumerable()
                    select new Model.getClientlisttable
                    {
                        // Each of these six columns is required; the DataRow indexer throws
                        // ArgumentException if one is missing.
                        OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                        FIBSACCT = bllBase.String(dr["FIBSACCT"], true),
                        DEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                        BRCODE = bllBase.String(dr["BRCODE"], true),
                        CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                        FAMILY = bllBase.String(dr["FAMILY"], true),
                        cShortcode = CltAndShortCode.Columns.Contains("cShortcode") ? bllBase.String(dr["cShortcode"], true) : string.Empty
                    }).ToList();
        }

        /// <summary>
        /// Maps order and trade rows. Every named column except nMultiplier must exist, or
        /// ArgumentException is thrown and the public caller returns null.
        /// </summary>
        private List<Model.OrderTradeDet> selctNSEAndBSEInstitutionalsummary(DataTable XPselctinstnsebsedt, double brokeragePurchaseBrok, double brokeragesaleBroma, double dBInterestpurchaseBrok, double dBInteresrsaleBroma, double turnpurchaseBrok, double turnsaleBroma, double exchangepurchaseBrok, double exchangesaleBroma, double sebipurchaseBrok, double sebisaleBroma, double statepurchaseBrok, double statesaleBroma, double gstpurchaseBrok, double gstsaleBroma, double mfpurchaseBrok, double mfsaleBroma)
        {
            // Tradedatetime is kept as text rather than parsed, so its format is whatever the
            // query returns. nMultiplier is tested against the table passed in and becomes 0 when
            // the column is absent.
            return (from dr in XPselctinstnsebsedt.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        Ordernumber = bllBase.String(dr["Ordernumber"], true),
                        ctclordernumber = bllBase.String(dr["ctclordernumber"], true),
                        eltalioTerminalid = bllBase.String(dr["eltalioTerminalid"], true),
                        Tradenumber = bllBase.String(dr["Tradenumber"], true),
                        Tradedatetime = bllBase.String(dr["Tradedatetime"], true),
                        cTerminalnumber = bllBase.String(dr["cTerminalnumber"], true),
                        cScripname = bllBase.String(dr["cScripname"], true),
                        cScripcode = bllBase.String(dr["cScripcode"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        Transaction = bllBase.Int64(dr["Transaction"]),
                        Subtransaction = bllBase.Int64(dr["Subtransaction"]),
                        Specialind = bllBase.String(dr["Specialind"], true),
                        BrokCont = bllBase.Double(dr["Brokcont"]),
                        nMultiplier = XPselctinstnsebsedt.Columns.Contains("nMultiplier") ? bllBase.Int64(dr["nMultiplier"]) : 0

                    }).ToList();

        }

        /// <summary>
        /// Projects client-level rows. BrokCont is fixed at 0 and cMarketchanged at "N" for every
        /// row instead of being read from the table.
        /// </summary>
        private List<Model.OrderTradeDet> EselctNSEAndBSEInstitutionalDet(DataTable XPselctinstdet, double brokeragePurchaseBrok, double brokeragesaleBroma, double dBInterestpurchaseBrok, double dBInteresrsaleBroma, double turnpurchaseBrok, double turnsaleBroma, double exchangepurchaseBrok, double exchangesaleBroma, double sebipurchaseBrok, double sebisaleBroma, double statepurchaseBrok, double statesaleBroma, double gstpurchaseBrok, double gstsaleBroma, double mfpurchaseBrok, double mfsaleBroma)
        {


            return (from dr in XPselctinstdet.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        // Every column in this projection is required; none is guarded.
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true)


                    }).ToList();
        }

        /// <summary>
        /// Client-level summary projection. nTurnMarketvalue is optional: it is tested through
        /// dr.Table on each row, so a table without that column gives 0 in every row.
        /// </summary>
        private List<Model.OrderTradeDet> GetXlnseinstitutionalsummary(DataTable XPInstitutionalsummary, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            return (from dr in XPInstitutionalsummary.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true),
                        nTurnMarketvalue = dr.Table.Columns.Contains("nTurnMarketvalue") ? bllBase.Double(dr["nTurnMarketvalue"]) : 0

                    }).ToList();
        }

        /// <summary>
        /// Same projection as GetXlnseinstitutionalsummary plus inStrikeprice and icOptiontype,
        /// both required. icOptiontype goes through StringWithoutTrim, while the other text fields
        /// use String.
        /// </summary>
        private List<Model.OrderTradeDet> GetXlnseinstitutionaldetail(DataTable XPInstitutionaldetail, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            return (from dr in XPInstitutionaldetail.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        inStrikeprice = bllBase.Double(dr["inStrikeprice"]),
                        icOptiontype = bllBase.StringWithoutTrim(dr["icOptiontype"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true),
                        nTurnMarketvalue = dr.Table.Columns.Contains("nTurnMarketvalue") ? bllBase.Double(dr["nTurnMarketvalue"]) : 0

                    }).ToList();
        }

        /// <summary>
        /// Same mapping as bseinstclientlisting, except that cShortcode comes from a column named
        /// SHORTCODE. When that column is absent, cShortcode is empty.
        /// </summary>
        private List<Model.getClientlisttable> NonBseinstclientlisting(DataTable CltAndShortCode, List<Model.OrderTradeDet> cDetails)
        {
            return (from dr in CltAndShortCode.AsEnumerable()
                    select new Model.getClientlisttable
                    {
                        OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                        FIBSACCT = bllBase.String(dr["FIBSACCT"], true),
                        DEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                        BRCODE = bllBase.String(dr["BRCODE"], true),
                        CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                        FAMILY = bllBase.String(dr["FAMILY"], true),
                        cShortcode = CltAndShortCode.Columns.Contains("SHORTCODE") ? bllBase.String(dr["SHORTCODE"], true) : string.Empty
                    }).ToList();
        }

        /// <summary>
        /// This summary has no nTurnMarketvalue, so it stays at the model's default value.
        /// </summary>
        private List<Model.OrderTradeDet> NoNBSEXinstitutionalsummary(DataTable XPInstitutionalsummary, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok, double clearingMemberpurchaseBrok, double clearingMembersaleBroma, double brokerPurchaseBrok, double brokerSaleBroma, double corporatePurchaseBrok, double corporateSaleBroma)
        {
            return (from dr in XPInstitutionalsummary.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true)



                    }).ToList();
        }

        /// <summary>
        /// Detail form of NoNBSEXinstitutionalsummary, with inStrikeprice and icOptiontype added as
        /// required columns and still no nTurnMarketvalue.
        /// </summary>
        private List<Model.OrderTradeDet> NoNBSEXinstitutionaldetail(DataTable XPInstitutionaldetail, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok, double clearingMemberpurchaseBrok, double clearingMembersaleBroma, double brokerPurchaseBrok, double brokerSaleBroma, double corporatePurchaseBrok, double corporateSaleBroma)
        {
            return (from dr in XPInstitutionaldetail.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        inStrikeprice = bllBase.Double(dr["inStrikeprice"]),
                        icOptiontype = bllBase.StringWithoutTrim(dr["icOptiontype"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true)



                    }).ToList();
        }

        /// <summary>
        /// Same field list as NoNBSEXinstitutionalsummary. If a named column is missing,
        /// ArgumentException propagates to EGetNSEInstitutionalSummary, which returns null.
        /// </summary>
        private List<Model.OrderTradeDet> EGetXlnseinstitutionalsummary(DataTable XPInstitutionalsummary, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            return (from dr in XPInstitutionalsummary.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true)



                    }).ToList();
        }

        /// <summary>
        /// This is the only mapper with its own try/catch. A mapping error gives null here, before
        /// the caller's catch is reached.
        /// </summary>
        private List<Model.OrderTradeDet> EGetXlnseinstitutionaldetail(DataTable XPInstitutionalDetail, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            try
            {
                // ToList runs inside the try, so exceptions raised while the deferred query is
                // enumerated are caught here too.
                return (from dr in XPInstitutionalDetail.AsEnumerable()
                        select new Model.OrderTradeDet
                        {
                            cClientcode = bllBase.String(dr["cClientcode"], true),
                            cClientname = bllBase.String(dr["cClientname"], true),
                            Quantity = bllBase.Double(dr["Quantity"]),
                            Netrate = bllBase.Double(dr["Netrate"]),
                            Marketrate = bllBase.Double(dr["Marketrate"]),
                            BrokCont = 0,
                            InstMark = bllBase.Int32(dr["InstMark"]),
                            Servicetax = bllBase.Double(dr["Servicetax"]),
                            STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                            inProduct = bllBase.Int32(dr["inProduct"]),
                            inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                            Brcode = bllBase.String(dr["Brcode"], true),
                            inStrikeprice = bllBase.Double(dr["inStrikeprice"]),
                            icOptiontype = bllBase.StringWithoutTrim(dr["icOptiontype"], true),
                            TurnBrok = bllBase.String(dr["TurnBrok"], true),
                            cMarketchanged = "N",
                            Productname = bllBase.String(dr["Productname"], true),
                        }).ToList();

            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Called by ESelectInstitutionalDetail. It maps the same client-level fields as
        /// GetXlnseinstitutionalsummary, including the optional nTurnMarketvalue, and reads no
        /// option columns.
        /// </summary>
        private List<Model.OrderTradeDet> ESelectInstitutionalsummdet(DataTable XPInstitutionalsummdet, double headPurchaseBrok, double headSaleBrok, double loopsPurchaseBrok, double loopsSaleBrok, double beneficiaryPurchaseBrok, double beneficiarySaleBroma, double agentPurchaseBrok, double agentSaleBrok)
        {
            return (from dr in XPInstitutionalsummdet.AsEnumerable()
                    select new Model.OrderTradeDet
                    {
                        cClientcode = bllBase.String(dr["cClientcode"], true),
                        cClientname = bllBase.String(dr["cClientname"], true),
                        Quantity = bllBase.Double(dr["Quantity"]),
                        Netrate = bllBase.Double(dr["Netrate"]),
                        Marketrate = bllBase.Double(dr["Marketrate"]),
                        BrokCont = 0,
                        InstMark = bllBase.Int32(dr["InstMark"]),
                        Servicetax = bllBase.Double(dr["Servicetax"]),
                        STTExcashdel = bllBase.Double(dr["STTExcashdel"]),
                        inProduct = bllBase.Int32(dr["inProduct"]),
                        inSubProduct = bllBase.Int32(dr["inSubProduct"]),
                        Brcode = bllBase.String(dr["Brcode"], true),
                        TurnBrok = bllBase.String(dr["TurnBrok"], true),
                        cMarketchanged = "N",
                        Productname = bllBase.String(dr["Productname"], true),
                        nTurnMarketvalue = dr.Table.Columns.Contains("nTurnMarketvalue") ? bllBase.Double(dr["nTurnMarketvalue"]) : 0

                    }).ToList();
        }

        /// <summary>
        /// Identical to bseinstclientlisting, including the optional cShortcode column name.
        /// </summary>
        private List<Model.getClientlisttable> nseinstclientlisting(DataTable CltAndShortCode, List<Model.OrderTradeDet> cDetails)
        {
            return (from dr in CltAndShortCode.AsEnumerable()
                    select new Model.getClientlisttable
                    {
                        OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                        FIBSACCT = bllBase.String(dr["FIBSACCT"], true),
                        DEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                        BRCODE = bllBase.String(dr["BRCODE"], true),
                        CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                        FAMILY = bllBase.String(dr["FAMILY"], true),
                        cShortcode = CltAndShortCode.Columns.Contains("cShortcode") ? bllBase.String(dr["cShortcode"], true) : string.Empty
                    }).ToList();
        }

        #region

        /// <summary>
        /// Fetches BSE institutional contracts for the date range and converts them. Unlike the
        /// database readers, this method has no try/catch, so a parse, fetch or conversion failure
        /// reaches the caller as an exception rather than null.
        /// </summary>
        public List<Model.Institutionalsumm> selectinstitutionalBSE(string FromDate, string ToDate, BackgroundWorker backgroundWorker)
        {
            // The date strings first go through stringToDateTime and then Convert.ToDateTime. The
            // strings must be in the format that stringToDateTime accepts.
            List<NSE_API.model.InstContract>  scripInstitutionalsummary = new Program().FetchInstitutionalBSE(Convert.ToDateTime(new Methodology().stringToDateTime(FromDate)), Convert.ToDateTime(new Methodology().stringToDateTime(ToDate)));
            // An empty fetch result gives an empty list; a null one throws inside
            // ConvertToModelList and reaches the caller.
            List<Model.Institutionalsumm> NSEInstitutionalList = ConvertToModelList(scripInstitutionalsummary);
            return NSEInstitutionalList;
        }


        /// <summary>
        /// Does the same as selectinstitutionalBSE but calls FetchInstitutionalNSE. It also has no
        /// try/catch, so errors propagate to the caller.
        /// </summary>
        public List<Model.Institutionalsumm> selectinstitutionalNSE(string FromDate, string ToDate, BackgroundWorker backgroundWorker)
        {
            // Each call creates a new Program and two new Methodology instances; nothing is shared
            // with selectinstitutionalBSE.
            List<NSE_API.model.InstContract> scripInstitutionalsummary = new Program().FetchInstitutionalNSE(Convert.ToDateTime(new Methodology().stringToDateTime(FromDate)), Convert.ToDateTime(new Methodology().stringToDateTime(ToDate)));
            List<Model.Institutionalsumm> NSEInstitutionalList = ConvertToModelList(scripInstitutionalsummary);
            return NSEInstitutionalList;
        }


        /// <summary>
        /// Builds one Institutionalsumm for each InstContract, keeping the input order. An empty
        /// list gives an empty result, and a null list throws from the foreach.
        /// </summary>
        private static List<Model.Institutionalsumm> ConvertToModelList(List<InstContract> list)
        {
            List<Model.Institutionalsumm> NSEInstitutionalList = new List<Model.Institutionalsumm>();
            foreach (InstContract ins in list)
            {
                // A fresh model for each contract, so the list never holds the same instance
                // twice. Fields not set below keep their default values.
                Model.Institutionalsumm model = new Model.Institutionalsumm();
                // Both icScripcode and icScripname take ScripName. Anything that matches rows on
                // icScripcode compares it against the scrip name.
                model.icScripcode = ins.ScripName;
                model.icScripname = ins.ScripName;
                // These lines copy the text and date fields from the contract unchanged.
                model.icClientcode = ins.ClientCode;
                model.icClientname = ins.ClientName;
                model.icTradertype = ins.TraderType;
                model.icBrokernote = ins.BrokerNote;
                model.icInstitutiontype = ins.InstitutionType;
                model.icInstitutionsubtype = ins.InstitutionsubType;
                model.icInstitutionname = ins.InstitutionName;
                model.icCategory = ins.Category;
                model.dtTradedate = ins.TradeDate;
                // Finalexport holds the buy/sell flag from the contract. selectRecordsInst fills
                // the same property from the "Finalexport" column.
                model.Finalexport = ins.BuyOrSell;
                model.ininstlot = Convert.ToDouble(ins.ScripLot);
                model.inBlockdeal = Convert.ToDouble(ins.BlockDeal);
                // inMarketrat stores the same rate that is multiplied into inVallan below.
                model.inMarketrat = Convert.ToDouble(ins.MarketRate);
                // inVallan is MarketRate times ScripLot worked out in double, so a rate of 101.25
                // on a lot of 40 gives 4050.
                model.inVallan = Convert.ToDouble(Convert.ToDouble(ins.MarketRate) * ins.ScripLot);
                // inAmount adds Amount, BrokerCom, SER_TAX, the four GST parts and STAMP_DUTY as
                // decimal, then casts to int, so any fraction is dropped toward zero. For example,
                // 1000.50 + 12.40 + 1.10 + 0 + 0 + 0 + 2.20 + 0.30 = 1016.50 is stored as 1016. A
                // total outside the int range throws OverflowException, which is not caught here.
                model.inAmount = (int)(ins.Amount + (decimal)ins.BrokerCom + ins.SER_TAX + (decimal)ins.UGST + (decimal)ins.SGST + (decimal)ins.IGST + (decimal)ins.CGST + ins.STAMP_DUTY);
                // BrokerCom is stored here unchanged and is also one of the terms summed into
                // inAmount above.
                model.inBrokpshar = ins.BrokerCom;
                // The lot is cast to int, so a fractional lot is truncated. The value in ininstlot
                // above keeps the full figure.
                model.inQuantity = (int)ins.ScripLot;
                NSEInstitutionalList.Add(model);
            }
            return NSEInstitutionalList;
        }

        #endregion
    }
}
