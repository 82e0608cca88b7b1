/*
 * Saves one derivative-market scrip record through the UPS_TEMP_INSERT_DERIVATIVEMARKET stored
 * procedure, for insert, delete or update as chosen by UserAction "0", "1" or "2".
 * SetdalDerivativeMarketOpr first writes an option-history entry for the action. It then binds
 * every field as an input parameter, replacing empty text and zero numbers with defaults, and
 * executes the command. Failures inside the body come back as the exception message, and a null
 * return means the procedure ran without throwing.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using Model;
using DAL;
using Oracle.ManagedDataAccess.Client;
#endregion
namespace DAL
{
    public partial class dalDerivativesMarket
    {
        #region Constructor Logic
        /// <summary>
        /// User model held by this partial class instance; the method below reads the current
        /// user's firm number and financial year through CurrUserObj.
        /// </summary>
        Model.modUser pCurrUserObj;
        #endregion

        #region User Information
        //User Information
        #endregion








        public string SetdalDerivativeMarketOpr(string icinternalcode, string icscripname, string icscripcode,
            string icdemat, string icinstrutype, int inmultiplier, DateTime idexpirydate, int infoperiod, string iccashsearchcode,
            int inbaseunit, string icunitofmeasurement, string icunitoftrading, Int64 intradeablelot, double inpricenumerator,
            double inpricedenominator, double inGeneralnumerator, double inGeneraldenominator, string icBloombergcode,
            string icCusipcode, string icSeedolcode, string icReuterscode,
            int inCommodityT2T, string icExcludeSTT,
            string icExchstockdetail, int inRmsFee, int inagricommodity, string icnowcommoditygroup,
            int inphysical, string icshortscripname, string icexchangetoken, string icclearingcode, string UserAction)
        {
            #region local variables
            // ScripCode() runs before the try block, so an exception from it reaches the caller
            // instead of becoming the returned message; its first row is read only for inserts.
            DataSet ScripCodeDs = ScripCode();
            DataTable ScripCodeDt = ScripCodeDs.Tables[0];
            // Stays null unless an exception is caught, which is how callers tell success from
            // failure.
            string lcErrorMess = null;
            string lc_Stridnomfj = string.Empty;
            DbCommand cmd = null;
            DataSet dsGetInstOption = new DataSet();
            #endregion
            {

                #region FundMst Operations
                try
                {
                    // Null and empty optional codes all collapse to an empty string before
                    // binding; the same substitution is applied again when they are bound below.
                    if (icBloombergcode == "" || icBloombergcode == null)
                    {
                        icBloombergcode = "";
                    }
                    if (icCusipcode == "" || icCusipcode == null)
                        icCusipcode = "";
                    if (icSeedolcode == "" || icSeedolcode == null)
                        icSeedolcode = "";
                    if (icReuterscode == "" || icReuterscode == null)
                        icReuterscode = "";
                    // The first character of UserAction is sent as UPDATE_MODE, so "2" gives "2".
                    // An empty or null UserAction throws here, before any history is written or
                    // the procedure runs, and that message is returned.
                    string lcCompAccNo = UserAction.Substring(0, 1);
                    string AccountYear = CurrUserObj.FinancialYear;
                    // The history entry is written before the procedure executes, so it is
                    // recorded even when the later call fails; any other UserAction value writes
                    // no entry. For scrip code ABC an insert logs " SCRIP_CD ='ABC' INSERT".
                    if (UserAction == "0")
                    {
                        string masterName = " SCRIP_CD ='" + icscripcode + "' INSERT";
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("CITRUS", masterName, 31, "ACCOUNT_CD", "", "", 0, true);
                    }
                    else if (UserAction == "1")
                    {
                        string masterName = " SCRIP_CD ='" + icscripcode + "' DELETE";
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("CITRUS", masterName, 31, "ACCOUNT_CD", "", "", 0, true);
                    }
                    else if (UserAction == "2")
                    {
                        string masterName = " SCRIP_CD ='" + icscripcode + "' UPDATE";
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("CITRUS", masterName, 31, "ACCOUNT_CD", "", "", 0, true);
                    }


                    // Created from the shared dDB database object and disposed in finally whether
                    // or not execution succeeds.
                    cmd = dDB.GetStoredProcCommand("UPS_TEMP_INSERT_DERIVATIVEMARKET");

                    dDB.AddInParameter(cmd, "FIRMCODE", DbType.String, CurrUserObj.FirmNumber);
                    dDB.AddInParameter(cmd, "UPDATE_MODE", DbType.String, lcCompAccNo);
                    // An insert builds the code as "ZA" followed by SCRIP_CODE from the first row
                    // of ScripCode(), while delete and update use the caller's internal code. For
                    // any other UserAction no CODE parameter is added at all. An empty ScripCode
                    // table makes Rows[0] throw on insert, and that message is returned.
                    if (UserAction == "0")
                        dDB.AddInParameter(cmd, "CODE", DbType.String, "ZA"+ ScripCodeDt.Rows[0]["SCRIP_CODE"]);
                    else if(UserAction == "1" || UserAction == "2")
                        dDB.AddInParameter(cmd, "CODE", DbType.String, icinternalcode);
                    dDB.AddInParameter(cmd, "SCRIPNAME", DbType.String, icscripname);
                    dDB.AddInParameter(cmd, "SCRIPCODE", DbType.String, icscripcode);
                    // These freeze and level flags are always sent as zero; no argument influences
                    // them.
                    dDB.AddInParameter(cmd, "NODELIVERY", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "BID_PRICE_FREEZE", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "OFFER_PRICE_FREEZE", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "QTY_FREEZE", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "CO_LEVEL", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "CO_LEVEL_SC", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "CO_LEVEL_TC", DbType.Int32, 0);
                    dDB.AddInParameter(cmd, "DEMAT", DbType.String, string.IsNullOrEmpty(icdemat) ? "" : icdemat);
                    dDB.AddInParameter(cmd, "CA_LEVY", DbType.String, "");
                    dDB.AddInParameter(cmd, "INSTRUMENTTYPE", DbType.String, string.IsNullOrEmpty(icinstrutype) ? "" : icinstrutype);
                    dDB.AddInParameter(cmd, "SECACTYPE", DbType.String, "EQUITY");
                    // The multiplier argument is passed under the MINBROKERAGE parameter name.
                    dDB.AddInParameter(cmd, "MINBROKERAGE", DbType.Int32, inmultiplier);
                    // .Date drops the time part, so 15:30 on the expiry day is sent as midnight of
                    // that day.
                    dDB.AddInParameter(cmd, "EXPIRYDATE", DbType.DateTime, idexpirydate.Date);
                    dDB.AddInParameter(cmd, "INFOPERIOD", DbType.Int32, infoperiod);
                    dDB.AddInParameter(cmd, "CASHSEARCHCODE", DbType.String, string.IsNullOrEmpty(iccashsearchcode) ? "" : iccashsearchcode);
                    dDB.AddInParameter(cmd, "BOOK_CLOSURE", DbType.Int32, 0);
                    // Zero sizes and ratios are sent as 1, so a tradeable lot of 0 reaches the
                    // procedure as 1, and empty unit texts default to "NOS". The procedure never
                    // receives a zero in these fields.
                    dDB.AddInParameter(cmd, "BASEUNIT", DbType.Int32, inbaseunit == 0 ? 1 : inbaseunit);
                    dDB.AddInParameter(cmd, "UNITOFMEASUREMENT", DbType.String, string.IsNullOrEmpty(icunitofmeasurement) ? "NOS" : icunitofmeasurement);
                    dDB.AddInParameter(cmd, "UNITOFTRADING", DbType.String, string.IsNullOrEmpty(icunitoftrading) ? "NOS" : icunitoftrading);
                    dDB.AddInParameter(cmd, "TRADEABLELOT", DbType.Int64, intradeablelot == 0 ? 1 : intradeablelot);
                    dDB.AddInParameter(cmd, "PRICENUMERATOR", DbType.Double, inpricenumerator == 0 ? 1 : inpricenumerator);
                    dDB.AddInParameter(cmd, "PRICEDENOMINATOR", DbType.Double, inpricedenominator == 0 ? 1 : inpricedenominator);
                    dDB.AddInParameter(cmd, "GENERALNUMERATOR", DbType.Double, inGeneralnumerator == 0 ? 1 : inGeneralnumerator);
                    dDB.AddInParameter(cmd, "GENERALDENOMINATOR", DbType.Double, inGeneraldenominator == 0 ? 1 : inGeneraldenominator);
                    dDB.AddInParameter(cmd, "CODE_BLOOMBERG", DbType.String, string.IsNullOrEmpty(icBloombergcode) ? "" : icBloombergcode);
                    dDB.AddInParameter(cmd, "CODE_CUSIP", DbType.String, string.IsNullOrEmpty(icCusipcode) ? "" : icCusipcode);
                    dDB.AddInParameter(cmd, "CODE_SEEDOL", DbType.String, string.IsNullOrEmpty(icSeedolcode) ? "" : icSeedolcode);
                    dDB.AddInParameter(cmd, "CODE_REUTERS", DbType.String, string.IsNullOrEmpty(icReuterscode) ? "" : icReuterscode);
                    dDB.AddInParameter(cmd, "COMMODITYT2T", DbType.Int32, inCommodityT2T);
                    // Unlike most text fields, the exchange stock detail, short name, exchange
                    // token and clearing code are bound as given, with no empty-string substitute.
                    dDB.AddInParameter(cmd, "EXCHANGESTOCKDETAILS", DbType.String, icExchstockdetail);
                    dDB.AddInParameter(cmd, "EXCLUDESTT", DbType.String, string.IsNullOrEmpty(icExcludeSTT) ? "" : icExcludeSTT);
                    dDB.AddInParameter(cmd, "RMS", DbType.Int32, inRmsFee);
                    dDB.AddInParameter(cmd, "AGRICOMMODITY", DbType.Int32, inagricommodity);
                    dDB.AddInParameter(cmd, "ECG", DbType.String, string.IsNullOrEmpty(icnowcommoditygroup) ? "" : icnowcommoditygroup);
                    // The financial year comes from the current user, not from the arguments.
                    dDB.AddInParameter(cmd, "FINANCIAL_YEAR", DbType.String, AccountYear);
                    dDB.AddInParameter(cmd, "PHYSICAL", DbType.Int32, inphysical);
                    dDB.AddInParameter(cmd, "CSCM_SHORT_NAME", DbType.String, icshortscripname);
                    dDB.AddInParameter(cmd, "CSCM_MKT_EXCHANGE_TOKEN", DbType.String, icexchangetoken);
                    dDB.AddInParameter(cmd, "PIC_CD", DbType.String, icclearingcode);


                    dDB.ExecuteNonQuery(cmd);
                }
                catch (Exception ex)
                {
                    // Any failure is turned into the returned message and nothing is rethrown.
                    lcErrorMess = ex.Message;
                }
                finally
                {
                    if (cmd != null)
                        cmd.Dispose();
                }
                #endregion
            }
            return lcErrorMess;
        }





    }
}
