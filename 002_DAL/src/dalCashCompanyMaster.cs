using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.IO;

namespace DAL
{
    public partial class dalCashCompanyMaster
    {
        //Create database object of excution database
        //as well as current user object
        Database vMasterDataBase;




        /// <summary>
        /// This function is used to get Update cash company master records.
        /// </summary>
        /// <param name="vCashCompanyMasterParam">ScripModel.</param>
        /// <param name="UserAction">UserAction.</param>
        /// <returns>string</returns>
        public string GetCashCompanyMasterUpdate(Model.CashCompanyMasterParam vCashCompanyMasterParam, string UserAction)
        {
            string vReturn = null;
            DbCommand vMasterDbCommand = null;
            try
            {

                string strUser = "Id " + vCashCompanyMasterParam.iccashsearchcode + " " + UserAction + " ";
                string tableName = "CASHMASTER";
                int ledgercode = 29;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tableName, strUser, ledgercode, "", "", "", 0, true);

                DataTable vUpdateCompany = new DataTable();
                string vUpdateCompanysql = string.Empty;
                vUpdateCompanysql += @"SELECT ICINTERNALCODE FROM CASHMASTER WHERE ICCATEGORY IS NULL";
                vUpdateCompany = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vUpdateCompanysql, true);
                if (vUpdateCompany != null && UserAction.Equals(Constants.Err_Record_Add))
                {
                    vCashCompanyMasterParam.icinternalcode = vUpdateCompany.Rows[0]["ICINTERNALCODE"].ToString();
                }
                File.AppendAllText(bllBase.getDownloadPath() + "DOWNLOAD_ID.txt", vCashCompanyMasterParam.icinternalcode);


                if (UserAction == Constants.Err_Record_Add || UserAction == Constants.Err_Record_Update)
                {
                    vMasterDbCommand = vMasterDataBase.GetStoredProcCommand("USP_CASHMASTER_IU");

                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICFIRMNUMBER", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICFINANCIALYEAR", DbType.String, vCashCompanyMasterParam.icfinancialyear);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICINTERNALCODE", DbType.String, vCashCompanyMasterParam.icinternalcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCOMPANYNAME", DbType.String, vCashCompanyMasterParam.iccompanyname);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSEARCHCODE", DbType.String, vCashCompanyMasterParam.icsearchcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INFACEVALUE", DbType.String, vCashCompanyMasterParam.infacevalue);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INMARKETLOT", DbType.String, vCashCompanyMasterParam.inmarketlot);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "IDBOOKDATE", DbType.String, vCashCompanyMasterParam.idbookdate);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "IDRECORDDATE", DbType.String, vCashCompanyMasterParam.idrecorddate);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "IDCUTOFFDATE", DbType.String, vCashCompanyMasterParam.idcutoffdate);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INDIVIDEND", DbType.String, vCashCompanyMasterParam.individend);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INRIGHTS1", DbType.String, vCashCompanyMasterParam.inrights1);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INRIGHTS2", DbType.String, vCashCompanyMasterParam.inrights2);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INBONUS1", DbType.String, vCashCompanyMasterParam.inbonus1);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INBONUS2", DbType.String, vCashCompanyMasterParam.inbonus2);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INRATE", DbType.String, vCashCompanyMasterParam.inrate);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INPREMIUM", DbType.String, vCashCompanyMasterParam.inpremium);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICDEMAT", DbType.String, vCashCompanyMasterParam.icdemat);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCORPORATEACTION", DbType.String, vCashCompanyMasterParam.iccorporateaction);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCATEGORY", DbType.String, vCashCompanyMasterParam.iccategory);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCASHSEARCHCODE", DbType.String, vCashCompanyMasterParam.iccashsearchcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INHAIRCUT", DbType.String, vCashCompanyMasterParam.inhaircut);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INVALUATIONFACTOR", DbType.String, vCashCompanyMasterParam.invaluationfactor);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICBONDSCRIP", DbType.String, vCashCompanyMasterParam.icbondscrip);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INTRADEABLELOT", DbType.String, vCashCompanyMasterParam.intradeablelot);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INPRICENUMERATOR", DbType.String, vCashCompanyMasterParam.inpricenumerator);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INPRICEDENOMINATOR", DbType.String, vCashCompanyMasterParam.inpricedenominator);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INGENERALNUMERATOR", DbType.String, vCashCompanyMasterParam.ingeneralnumerator);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INGENERALDENOMINATOR", DbType.String, vCashCompanyMasterParam.ingeneraldenominator);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICNBFCELIGIBLE", DbType.String, vCashCompanyMasterParam.icnbfceligible);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INNBFCRATIO", DbType.String, vCashCompanyMasterParam.innbfcratio);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICBLOOMBERGCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icbloombergcode) ? "-" : vCashCompanyMasterParam.icbloombergcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICUSIPCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.iccusipcode) ? "-" : vCashCompanyMasterParam.iccusipcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSEEDOLCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icseedolcode) ? "-" : vCashCompanyMasterParam.icseedolcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICREUTERSCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icreuterscode) ? "-" : vCashCompanyMasterParam.icreuterscode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSECTORCODE", DbType.String, vCashCompanyMasterParam.insectorcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICANALYSTCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icanalystcode) ? "-" : vCashCompanyMasterParam.icanalystcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCOUNTRYNAME", DbType.String, vCashCompanyMasterParam.iccountryname);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSEGMENTDETAILS", DbType.String, vCashCompanyMasterParam.icsegmentdetails);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICUSERACTION", DbType.String, vCashCompanyMasterParam.icuseraction);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INMAXPOSITIONLIMIT", DbType.String, vCashCompanyMasterParam.inmaxpositionlimit);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INEQUITYORIENTED", DbType.String, vCashCompanyMasterParam.inequityoriented);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INNIFTYSCRIP", DbType.String, vCashCompanyMasterParam.inniftyscrip);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INNIFTYFACTOR", DbType.String, vCashCompanyMasterParam.inniftyfactor);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ININACTIVE", DbType.String, vCashCompanyMasterParam.ininactive);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INDPINACTIVE", DbType.String, vCashCompanyMasterParam.indpinactive);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INRMSFEE", DbType.String, vCashCompanyMasterParam.inrmsfee);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INBONDCOMPANYSCRIP", DbType.String, vCashCompanyMasterParam.inbondcompanyscrip);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "LN_EXCHANGE_SCRIP", DbType.String, vCashCompanyMasterParam.lnExchangeScrip);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INDPSCRIP", DbType.String, vCashCompanyMasterParam.indpscrip);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "NPHYSICAL", DbType.Int32, vCashCompanyMasterParam.nphysical);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSCRIPTYPE", DbType.String, vCashCompanyMasterParam.icscriptype);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "CSHORTNAME", DbType.String, vCashCompanyMasterParam.CSHORTNAME);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICCLEARINGCODE", DbType.String, vCashCompanyMasterParam.icclearingcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INGILTSCRIP", DbType.String, vCashCompanyMasterParam.ingiltscrip); 
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INRIGHTSCRIP", DbType.String, vCashCompanyMasterParam.inrightscrip); 
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "INEXCLUDESTAMP", DbType.String, vCashCompanyMasterParam.inexcludestamp); 
                }


                else if (UserAction == Constants.Err_Record_AddCompany)
                {
                    vMasterDbCommand = vMasterDataBase.GetStoredProcCommand("USP_CASHMASTER_IUCOMP");
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICFIRMNUMBER", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICSCRIPCODE", DbType.String, vCashCompanyMasterParam.icscripcode);
                    vMasterDataBase.AddInParameter(vMasterDbCommand, "ICINTERNALSCRIPCODE", DbType.String, vCashCompanyMasterParam.icinternalscripcode);
                }
                vMasterDataBase.ExecuteNonQuery(vMasterDbCommand);
                vReturn = Constants.DAL_Ok;
            }
            catch (Exception costEx)
            {
                vReturn = costEx.Message;
            }
            finally
            {
                if (vMasterDbCommand != null)
                    vMasterDbCommand.Dispose();
            }
            return vReturn;
        }
    }
}
