/*
 * Business-layer calls for offline order entry: checking that a sauda template exists for an
 * exchange, book type and settlement and then reading a scrip's closing market rate, loading setup
 * date windows, refreshing entered orders, reading beneficiary holdings and saving an entry. Each
 * public method builds a fresh DAL object with the user passed to the constructor, and that user
 * is the only state the methods share. Table rows are mapped into model lists, and most reads hand
 * those lists to Compressor.AddCollection and Compressor.Execute, which return a clsZipFile to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class bllOfflineOrderEntry : BllDisposable
    {
        /// <summary>
        /// Set once in the constructor and handed to every DAL and BLL object this class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        public bllOfflineOrderEntry(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Runs two queries in order: the template check must return at least one row before any
        /// closing rates are read, and either failure ends in a bare Exception with no message. On
        /// success Marketrate and the return value hold the same string.
        /// </summary>
        public string getExchnageAndClosingMarket(string exchange, string booktype, int settlement, string tcScripCode, out string Marketrate)
        {
            DataTable lTable = new DataTable();

            // The scrip code is appended straight after the word "Code" with no space, so for
            // scrip code 500180 the text reads "Scrip Code500180". Only the DAL receives this
            // message.
            string msErrorMessage = "Sauda Template is not defined for Selected Exchange , BookType and Scrip Code" + tcScripCode + ". Contact Backoffice";

            int Functionid = 1;
            lTable = new dalOfflineOrderEntry(CurrUserObj).CompanyForExchange_Booktype(exchange, booktype, settlement, "SETTINGS", 0, 0, msErrorMessage, Functionid);
            if (lTable == null || lTable.Rows.Count == 0)
                throw new Exception();
            lTable = new DataTable();
            // The arguments 1, true and 0 are passed as they stand; the filter by scrip is done
            // here in memory, not in the query.
            lTable = new dalOfflineOrderEntry(CurrUserObj).Closingmarketrate(1, true, 0);
            // Both sides are trimmed before comparing. SingleOrDefault returns null when no row
            // matches and throws when more than one row has the same company code.
            var result = lTable.AsEnumerable().Where(r => r.Field<string>("pccompanycode").ToString().Trim() == tcScripCode.ToString().Trim()).SingleOrDefault();
            if (result != null)
                return Marketrate = result[1].ToString();
            else
                throw new Exception();
        }

        public clsZipFile getSetupParameters(string Option)
        {
            DataTable lTable = null;
            int Value = 0;
            int Functionid = 2;

            lTable = new dalLDClassLibrary(CurrUserObj).getsetupparameters(Value ,Functionid);
            List<GetSetupParameters> res = GetSetup(lTable);
            byte[] lByte = null;
            // Default settings are added only when Option equals the decrypted constant. Otherwise
            // lByte stays null and is passed to AddCollection as it is.
            if(Option == Compressor.Decrypt(Constants.offlineclient))
            {
                lByte = new bllBenToClient(CurrUserObj).getDefaultSetting(Compressor.Decrypt(Constants.offlineclient), DateTime.Today);
                
            }
            List<ListContainer> list = new List<ListContainer>();
            list = Compressor.AddCollection(
                Compressor.ExeByte<List<GetSetupParameters>>(res, "")
                , lByte);
            return Compressor.Execute(list, true, false, "");
        }

        /// <summary>
        /// All four fields are dates converted through bllBase.DateTime, and the list keeps the
        /// table's row order.
        /// </summary>
        public  List<GetSetupParameters> GetSetup(DataTable vDataTable)
        {
            List<GetSetupParameters> result = null;
            try
            {
                result = (from DataRow dr in vDataTable.Rows
                          select new GetSetupParameters()
                          {
                              DLDStartDate = bllBase.DateTime(dr["dldstartdate"]),
                              DLDEndDate = bllBase.DateTime(dr["dldenddate"]),
                              DGlobalStartDate = bllBase.DateTime(dr["globalstartdate"]),
                              DGlobalEndDate=bllBase.DateTime(dr["globalenddate"])

                          }).ToList();
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Rows come from GetRefreshData for the given date, are mapped by GetOffline, and are
        /// packed into one container before compression.
        /// </summary>
        public clsZipFile RefereshData(DateTime previousdate)
        {
            DataTable Datatable = null;
            Datatable = new dalOfflineOrderEntry(CurrUserObj).GetRefreshData(previousdate);
            List<ModOfflineOrderEntryGrid> result = GetOffline(Datatable);
            List<ListContainer> list = new List<ListContainer>();
            list = Compressor.AddCollection(
                Compressor.ExeByte<List<ModOfflineOrderEntryGrid>>(result, "")
                );
            return Compressor.Execute(list, true, false, "");
        }


        /// <summary>
        /// Quantity and Market are read as whole numbers here, while holdings read them as
        /// doubles, so fractional values are cut to the Int32 conversion in this list.
        /// </summary>
        public static List<ModOfflineOrderEntryGrid> GetOffline(DataTable vDataTable)
        {
            List<ModOfflineOrderEntryGrid> result = null;
            try
            {
                result = (from DataRow dr in vDataTable.Rows
                          select new ModOfflineOrderEntryGrid()
                          {
                              clientCode = bllBase.String(dr["clientCode"], true),
                              ScriptCode = bllBase.String(dr["ScriptCode"], true),
                              BS = bllBase.String(dr["BS"], true),
                              Quantity = bllBase.Int32(dr["Quantity"]),
                              Price = bllBase.Double(dr["Price"]),
                              OT = bllBase.String(dr["OT"], true),
                                Market = bllBase.Int32(dr["Market"]),
                                clientName = bllBase.String(dr["clientName"], true),
                              SecurityName = bllBase.String(dr["SecurityName"], true)
                          }).ToList();
            }
            finally
            {
            }
            return result;
        }

        public string SaveOfflineEntry(ModOfflineOrderEntry formParam, List<ModOfflineOrderEntryGrid> gridParam)
        {
            
            // The save runs first. The option-history entry on the next lines is written whether
            // or not the save reported an error, and only after that is the result checked.
            string result = new dalOfflineOrderEntry(CurrUserObj).SaveOfflineEntry(formParam, gridParam);
            string msErrorMessage = String.Empty;

            var TableName = Compressor.Decrypt(Constants.SbOfflineOrderEntry);
            // 81 is passed to OptionHistory as the update flag, together with the table name
            // decrypted from Constants.
            int UpdateFlag = 81;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(((int)EnumLDClassLibraryOptionHistory.OPTION_USED).ToString(), TableName, UpdateFlag, "", "", "", 0, true, 1);

            if (DAL.ErrorHelper.HasError(result, out msErrorMessage))
            {
                throw new Exception(msErrorMessage);
            }

            // Reached only when HasError finds no error, so this returns whatever HasError put
            // into msErrorMessage for a successful result.
            return msErrorMessage;
        }
        public Model.clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, DateTime tdMarketdate)
        {
            DataTable resultDTable = new DataTable();
            resultDTable = new dalBeneficiaryHolding(CurrUserObj).GetBeneficiaryholding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, 1, "", 1, "", 1, "", tdMarketdate);
            // Unlike the other read methods, the mapped list goes straight to Compressor.Execute
            // without being wrapped by AddCollection first.
            return Compressor.Execute(GetBenHoldingList(resultDTable), true, false, "");
        }
        /// <summary>
        /// Fills the same grid model used by order entry, but Market comes from the closingrate
        /// column and MarketValue from holdingvalue, both read as doubles. BS, Price and OT are not
        /// set here.
        /// </summary>
        private static List<ModOfflineOrderEntryGrid> GetBenHoldingList(DataTable vDataTable)
        {
            List<ModOfflineOrderEntryGrid> result = null;
            try
            {
                result = (from DataRow dr in vDataTable.Rows
                          select new ModOfflineOrderEntryGrid()
                          {
                              clientCode = bllBase.String(dr["clientCode"], true),
                              clientName = bllBase.String(dr["clientName"], true),
                              ScriptCode = bllBase.String(dr["ScriptCode"], true),
                              SecurityName = bllBase.String(dr["SecurityName"], true),
                              Quantity = bllBase.Double(dr["Quantity"]),
                              Market = bllBase.Double(dr["closingrate"]),
                              MarketValue = bllBase.Double(dr["holdingvalue"])
                          }).ToList();
            }
            finally
            {
            }
            return result;
        }
    }

}
