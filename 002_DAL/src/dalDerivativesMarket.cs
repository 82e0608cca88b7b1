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
        Database db;
        #region Constructor Logic
        Model.modUser pCurrUserObj;
        Ldcommon.ldclasslibrary _objLDExcutable = null;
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
            DataSet ScripCodeDs = ScripCode();
            DataTable ScripCodeDt = ScripCodeDs.Tables[0];
            string lcErrorMess = null;
            string lc_Stridnomfj = string.Empty;
            DbCommand cmd = null;
            DataSet dsGetInstOption = new DataSet();
            #endregion
            {

                #region FundMst Operations
                try
                {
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
                    string lcCompAccNo = UserAction.Substring(0, 1);
                    string AccountYear = CurrUserObj.FinancialYear;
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


                    cmd = db.GetStoredProcCommand("UPS_TEMP_INSERT_DERIVATIVEMARKET");

                    db.AddInParameter(cmd, "FIRMCODE", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(cmd, "UPDATE_MODE", DbType.String, lcCompAccNo);
                    if (UserAction == "0")
                        db.AddInParameter(cmd, "CODE", DbType.String, "ZA"+ ScripCodeDt.Rows[0]["SCRIP_CODE"]);
                    else if(UserAction == "1" || UserAction == "2")
                        db.AddInParameter(cmd, "CODE", DbType.String, icinternalcode);
                    db.AddInParameter(cmd, "SCRIPNAME", DbType.String, icscripname);
                    db.AddInParameter(cmd, "SCRIPCODE", DbType.String, icscripcode);
                    db.AddInParameter(cmd, "NODELIVERY", DbType.Int32, 0);
                    db.AddInParameter(cmd, "BID_PRICE_FREEZE", DbType.Int32, 0);
                    db.AddInParameter(cmd, "OFFER_PRICE_FREEZE", DbType.Int32, 0);
                    db.AddInParameter(cmd, "QTY_FREEZE", DbType.Int32, 0);
                    db.AddInParameter(cmd, "CO_LEVEL", DbType.Int32, 0);
                    db.AddInParameter(cmd, "CO_LEVEL_SC", DbType.Int32, 0);
                    db.AddInParameter(cmd, "CO_LEVEL_TC", DbType.Int32, 0);
                    db.AddInParameter(cmd, "DEMAT", DbType.String, string.IsNullOrEmpty(icdemat) ? "" : icdemat);
                    db.AddInParameter(cmd, "CA_LEVY", DbType.String, "");
                    db.AddInParameter(cmd, "INSTRUMENTTYPE", DbType.String, string.IsNullOrEmpty(icinstrutype) ? "" : icinstrutype);
                    db.AddInParameter(cmd, "SECACTYPE", DbType.String, "EQUITY");
                    db.AddInParameter(cmd, "MINBROKERAGE", DbType.Int32, inmultiplier);
                    db.AddInParameter(cmd, "EXPIRYDATE", DbType.DateTime, idexpirydate.Date);
                    db.AddInParameter(cmd, "INFOPERIOD", DbType.Int32, infoperiod);
                    db.AddInParameter(cmd, "CASHSEARCHCODE", DbType.String, string.IsNullOrEmpty(iccashsearchcode) ? "" : iccashsearchcode);
                    db.AddInParameter(cmd, "BOOK_CLOSURE", DbType.Int32, 0);
                    db.AddInParameter(cmd, "BASEUNIT", DbType.Int32, inbaseunit == 0 ? 1 : inbaseunit);
                    db.AddInParameter(cmd, "UNITOFMEASUREMENT", DbType.String, string.IsNullOrEmpty(icunitofmeasurement) ? "NOS" : icunitofmeasurement);
                    db.AddInParameter(cmd, "UNITOFTRADING", DbType.String, string.IsNullOrEmpty(icunitoftrading) ? "NOS" : icunitoftrading);
                    db.AddInParameter(cmd, "TRADEABLELOT", DbType.Int64, intradeablelot == 0 ? 1 : intradeablelot);
                    db.AddInParameter(cmd, "PRICENUMERATOR", DbType.Double, inpricenumerator == 0 ? 1 : inpricenumerator);
                    db.AddInParameter(cmd, "PRICEDENOMINATOR", DbType.Double, inpricedenominator == 0 ? 1 : inpricedenominator);
                    db.AddInParameter(cmd, "GENERALNUMERATOR", DbType.Double, inGeneralnumerator == 0 ? 1 : inGeneralnumerator);
                    db.AddInParameter(cmd, "GENERALDENOMINATOR", DbType.Double, inGeneraldenominator == 0 ? 1 : inGeneraldenominator);
                    db.AddInParameter(cmd, "CODE_BLOOMBERG", DbType.String, string.IsNullOrEmpty(icBloombergcode) ? "" : icBloombergcode);
                    db.AddInParameter(cmd, "CODE_CUSIP", DbType.String, string.IsNullOrEmpty(icCusipcode) ? "" : icCusipcode);
                    db.AddInParameter(cmd, "CODE_SEEDOL", DbType.String, string.IsNullOrEmpty(icSeedolcode) ? "" : icSeedolcode);
                    db.AddInParameter(cmd, "CODE_REUTERS", DbType.String, string.IsNullOrEmpty(icReuterscode) ? "" : icReuterscode);
                    db.AddInParameter(cmd, "COMMODITYT2T", DbType.Int32, inCommodityT2T);
                    db.AddInParameter(cmd, "EXCHANGESTOCKDETAILS", DbType.String, icExchstockdetail);
                    db.AddInParameter(cmd, "EXCLUDESTT", DbType.String, string.IsNullOrEmpty(icExcludeSTT) ? "" : icExcludeSTT);
                    db.AddInParameter(cmd, "RMS", DbType.Int32, inRmsFee);
                    db.AddInParameter(cmd, "AGRICOMMODITY", DbType.Int32, inagricommodity);
                    db.AddInParameter(cmd, "ECG", DbType.String, string.IsNullOrEmpty(icnowcommoditygroup) ? "" : icnowcommoditygroup);
                    db.AddInParameter(cmd, "FINANCIAL_YEAR", DbType.String, AccountYear);
                    db.AddInParameter(cmd, "PHYSICAL", DbType.Int32, inphysical);
                    db.AddInParameter(cmd, "CSCM_SHORT_NAME", DbType.String, icshortscripname);
                    db.AddInParameter(cmd, "CSCM_MKT_EXCHANGE_TOKEN", DbType.String, icexchangetoken);
                    db.AddInParameter(cmd, "PIC_CD", DbType.String, icclearingcode);


                    db.ExecuteNonQuery(cmd);
                }
                catch (Exception ex)
                {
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
