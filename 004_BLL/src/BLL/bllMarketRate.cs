/*
 * Loads market rate rows from the data layer for a date range, an angle selection and a scrip
 * filter, turns each row into a getMarketRateSC object and returns the list compressed as a zip
 * file object. getMarketRate drives the flow: it asks dalMarketRate for a DataTable, passes it to
 * FillMarketRate for mapping, then hands the list to Compressor.Execute. The user object given to
 * the constructor is the only shared state and is passed to the data layer.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    public class bllMarketRate : BllDisposable
    {
        /// <summary>
        /// Set once in the constructor and handed to each new dalMarketRate, so data access runs
        /// under the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllMarketRate(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }


        public Model.clsZipFile getMarketRate(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,string tcScripfilter)
        {
            try
            {               
                // A new data layer object is created per call, and all four filter arguments are
                // passed through unchanged.
                DataTable dt = new DAL.dalMarketRate(CurrUserObj).getMarketRate(tdStartdate, tdEnddate, tnAngleselection, tcScripfilter);
                List<getMarketRateSC> myCustomerSummary = FillMarketRate(dt);

                return Compressor.Execute(myCustomerSummary, true, false, "");
            }
            catch (Exception exc)
            {               
                // Any failure from the data layer, the mapping or the compression reaches the
                // caller as an exception, so no partial result is returned.
                throw exc;
            }
        }


        /// <summary>
        /// Each listed column must exist in the table, since indexing a DataRow by a missing column
        /// name throws.
        /// </summary>
        public List<getMarketRateSC> FillMarketRate(DataTable vDataTable)
        {
            List<getMarketRateSC> returnCollection = null;
            try
            {
                // Rows keep table order, and an empty table gives an empty list rather than null.
                returnCollection = (from DataRow drDataRow in vDataTable.Rows
                                    select new getMarketRateSC()
                                    {
                                        // The symbol goes through StringWithoutTrim, while the
                                        // name and option type go through String.
                                        CSCRIPCODE = bllBase.StringWithoutTrim(drDataRow["SYMBOL"], true),
                                        CSCRIPNAME = bllBase.String(drDataRow["SCRIPNAME"], true),
                                        NSTRIKEPRICE = bllBase.Double(drDataRow["StrikePrice"]),
                                        COPTIONTYPE = bllBase.String(drDataRow["OPTIONTYPE"], true),                                       
                                        NMARKET =bllBase.Double2Dig(drDataRow["LAST_PRICE"]),
                                        NPRVCLOSEPRICE =bllBase.Double2Dig(drDataRow["LAST_PRICE"]),
                                        NHIGHPRICE = bllBase.Double2Dig(drDataRow["LAST_PRICE"]),
                                        NLOWPRICE = bllBase.Double2Dig(drDataRow["LAST_PRICE"]),
                                        NOPENPRICE = bllBase.Double2Dig(drDataRow["lastPrice"]),
                                        NLOWERCIRCUITLIMIT = bllBase.Double2Dig(drDataRow["lowerCircuitLimit"]),
                                        NUPPERCIRCUITLIMIT = bllBase.Double2Dig(drDataRow["upperCircuitLimit"]),
                                        NNOOFTRADES = bllBase.Double2Dig(drDataRow["NOOFTRADES"]),
                                        NVOLTRADEDTODAY =bllBase.Double2Dig(drDataRow["totalTradedVolume"]),
                                        NVOLQUANTITY =bllBase.Double2Dig(drDataRow["totalTradedVolume"]),
                                        DLASTUPDATEDATE =bllBase.DateTime(drDataRow["LMTIME"]),
                                        N52WEEKLOW =bllBase.Double2Dig(drDataRow["FIFTY_TWO_WEEK_LOW"]),
                                        N52WEEKHIGH =bllBase.Double2Dig(drDataRow["FIFTY_TWO_WEEK_HIGH"]),
                                        NFINALENDOFDAY =bllBase.Double2Dig(drDataRow["FINALENDOFDAY"]),
                                        DTRANDATE = bllBase.DateTime(drDataRow["INDEX_DATE"])
                                    }).ToList();
            }
            finally
            {
            }
            return returnCollection;
        }
    }
}
