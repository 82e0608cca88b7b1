/*
 * Saves one cash company master record through stored procedures on mobjLDrfdb. Each call first
 * writes an OptionHistory entry for CASHMASTER. For an add, it then takes the internal code of a
 * CASHMASTER row that has no category. It appends the record's internal code to DOWNLOAD_ID.txt in
 * the download folder, then runs USP_CASHMASTER_IU for adds and updates or USP_CASHMASTER_IUCOMP
 * for linking a scrip code. The result is Constants.DAL_Ok or the message of the exception that
 * stopped the call, and the command is disposed on every path.
 */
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




        /// <summary>
        /// This function is used to get Update cash company master records.
        /// </summary>
        /// <param name="vCashCompanyMasterParam">ScripModel.</param>
        /// <param name="UserAction">UserAction.</param>
        /// <returns>string</returns>
        public string GetCashCompanyMasterUpdate(Model.CashCompanyMasterParam vCashCompanyMasterParam, string UserAction)
        {
            // Stays null until the try sets it to the success constant or the catch sets it to an
            // exception message.
            string vReturn = null;
            DbCommand vMasterDbCommand = null;
            try
            {

                // Space-separated history text; cash search code ABC with action X gives "Id ABC X
                // ".
                string strUser = "Id " + vCashCompanyMasterParam.iccashsearchcode + " " + UserAction + " ";
                string tableName = "CASHMASTER";
                int ledgercode = 29;
                // The table name, the text and code 29 go to OptionHistory with empty strings and
                // 0 for the other values. The entry is written before the record, so it remains
                // when a later step fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tableName, strUser, ledgercode, "", "", "", 0, true);

                DataTable vUpdateCompany = new DataTable();
                string vUpdateCompanysql = string.Empty;
                // Finds CASHMASTER rows whose category is not set; only the first row is ever
                // used.
                vUpdateCompanysql += @"SELECT ICINTERNALCODE FROM CASHMASTER WHERE ICCATEGORY IS NULL";
                vUpdateCompany = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vUpdateCompanysql, true);
                // Only for Err_Record_Add does the internal code come from that first row,
                // overwriting any code already in the parameter. If no row matches, Rows[0]
                // throws, the catch returns that message, and nothing is saved.
                if (vUpdateCompany != null && UserAction.Equals(Constants.Err_Record_Add))
                {
                    vCashCompanyMasterParam.icinternalcode = vUpdateCompany.Rows[0]["ICINTERNALCODE"].ToString();
                }
                // Appends the internal code with no separator or newline, so codes from successive
                // calls run together in the file. This runs for every action and before any
                // procedure, and a file error ends the call with its message.
                File.AppendAllText(bllBase.getDownloadPath() + "DOWNLOAD_ID.txt", vCashCompanyMasterParam.icinternalcode);


                // Adds and updates share one procedure; the parameter object's icuseraction is
                // passed along as ICUSERACTION.
                if (UserAction == Constants.Err_Record_Add || UserAction == Constants.Err_Record_Update)
                {
                    vMasterDbCommand = mobjLDrfdb.GetStoredProcCommand("USP_CASHMASTER_IU");

                    // Every value is sent as DbType.String, whatever its type in the model; the
                    // one exception is NPHYSICAL, sent as Int32.
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICFIRMNUMBER", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICFINANCIALYEAR", DbType.String, vCashCompanyMasterParam.icfinancialyear);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICINTERNALCODE", DbType.String, vCashCompanyMasterParam.icinternalcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCOMPANYNAME", DbType.String, vCashCompanyMasterParam.iccompanyname);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSEARCHCODE", DbType.String, vCashCompanyMasterParam.icsearchcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INFACEVALUE", DbType.String, vCashCompanyMasterParam.infacevalue);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INMARKETLOT", DbType.String, vCashCompanyMasterParam.inmarketlot);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "IDBOOKDATE", DbType.String, vCashCompanyMasterParam.idbookdate);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "IDRECORDDATE", DbType.String, vCashCompanyMasterParam.idrecorddate);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "IDCUTOFFDATE", DbType.String, vCashCompanyMasterParam.idcutoffdate);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INDIVIDEND", DbType.String, vCashCompanyMasterParam.individend);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INRIGHTS1", DbType.String, vCashCompanyMasterParam.inrights1);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INRIGHTS2", DbType.String, vCashCompanyMasterParam.inrights2);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INBONUS1", DbType.String, vCashCompanyMasterParam.inbonus1);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INBONUS2", DbType.String, vCashCompanyMasterParam.inbonus2);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INRATE", DbType.String, vCashCompanyMasterParam.inrate);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INPREMIUM", DbType.String, vCashCompanyMasterParam.inpremium);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICDEMAT", DbType.String, vCashCompanyMasterParam.icdemat);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCORPORATEACTION", DbType.String, vCashCompanyMasterParam.iccorporateaction);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCATEGORY", DbType.String, vCashCompanyMasterParam.iccategory);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCASHSEARCHCODE", DbType.String, vCashCompanyMasterParam.iccashsearchcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INHAIRCUT", DbType.String, vCashCompanyMasterParam.inhaircut);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INVALUATIONFACTOR", DbType.String, vCashCompanyMasterParam.invaluationfactor);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICBONDSCRIP", DbType.String, vCashCompanyMasterParam.icbondscrip);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INTRADEABLELOT", DbType.String, vCashCompanyMasterParam.intradeablelot);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INPRICENUMERATOR", DbType.String, vCashCompanyMasterParam.inpricenumerator);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INPRICEDENOMINATOR", DbType.String, vCashCompanyMasterParam.inpricedenominator);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INGENERALNUMERATOR", DbType.String, vCashCompanyMasterParam.ingeneralnumerator);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INGENERALDENOMINATOR", DbType.String, vCashCompanyMasterParam.ingeneraldenominator);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICNBFCELIGIBLE", DbType.String, vCashCompanyMasterParam.icnbfceligible);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INNBFCRATIO", DbType.String, vCashCompanyMasterParam.innbfcratio);
                    // A null or empty external code is sent as "-" instead of null; the analyst
                    // code below is treated the same way.
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICBLOOMBERGCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icbloombergcode) ? "-" : vCashCompanyMasterParam.icbloombergcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICUSIPCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.iccusipcode) ? "-" : vCashCompanyMasterParam.iccusipcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSEEDOLCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icseedolcode) ? "-" : vCashCompanyMasterParam.icseedolcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICREUTERSCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icreuterscode) ? "-" : vCashCompanyMasterParam.icreuterscode);
                    // Parameter names and model member names do not always match: ICSECTORCODE
                    // takes insectorcode, and ICUSIPCODE above takes iccusipcode.
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSECTORCODE", DbType.String, vCashCompanyMasterParam.insectorcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICANALYSTCODE", DbType.String, string.IsNullOrEmpty(vCashCompanyMasterParam.icanalystcode) ? "-" : vCashCompanyMasterParam.icanalystcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCOUNTRYNAME", DbType.String, vCashCompanyMasterParam.iccountryname);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSEGMENTDETAILS", DbType.String, vCashCompanyMasterParam.icsegmentdetails);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICUSERACTION", DbType.String, vCashCompanyMasterParam.icuseraction);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INMAXPOSITIONLIMIT", DbType.String, vCashCompanyMasterParam.inmaxpositionlimit);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INEQUITYORIENTED", DbType.String, vCashCompanyMasterParam.inequityoriented);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INNIFTYSCRIP", DbType.String, vCashCompanyMasterParam.inniftyscrip);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INNIFTYFACTOR", DbType.String, vCashCompanyMasterParam.inniftyfactor);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ININACTIVE", DbType.String, vCashCompanyMasterParam.ininactive);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INDPINACTIVE", DbType.String, vCashCompanyMasterParam.indpinactive);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INRMSFEE", DbType.String, vCashCompanyMasterParam.inrmsfee);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INBONDCOMPANYSCRIP", DbType.String, vCashCompanyMasterParam.inbondcompanyscrip);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "LN_EXCHANGE_SCRIP", DbType.String, vCashCompanyMasterParam.lnExchangeScrip);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INDPSCRIP", DbType.String, vCashCompanyMasterParam.indpscrip);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "NPHYSICAL", DbType.Int32, vCashCompanyMasterParam.nphysical);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSCRIPTYPE", DbType.String, vCashCompanyMasterParam.icscriptype);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "CSHORTNAME", DbType.String, vCashCompanyMasterParam.CSHORTNAME);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICCLEARINGCODE", DbType.String, vCashCompanyMasterParam.icclearingcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INGILTSCRIP", DbType.String, vCashCompanyMasterParam.ingiltscrip); 
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INRIGHTSCRIP", DbType.String, vCashCompanyMasterParam.inrightscrip); 
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "INEXCLUDESTAMP", DbType.String, vCashCompanyMasterParam.inexcludestamp); 
                }


                else if (UserAction == Constants.Err_Record_AddCompany)
                {
                    // Sends only the firm number, the scrip code and the internal scrip code.
                    vMasterDbCommand = mobjLDrfdb.GetStoredProcCommand("USP_CASHMASTER_IUCOMP");
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICFIRMNUMBER", DbType.String, vCashCompanyMasterParam.icfirmnumber);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICSCRIPCODE", DbType.String, vCashCompanyMasterParam.icscripcode);
                    mobjLDrfdb.AddInParameter(vMasterDbCommand, "ICINTERNALSCRIPCODE", DbType.String, vCashCompanyMasterParam.icinternalscripcode);
                }
                // Runs whichever command the action selected.
                mobjLDrfdb.ExecuteNonQuery(vMasterDbCommand);
                // Success is reported with Constants.DAL_Ok, which differs from the
                // Constants.Success returned by the brokerage sharing update.
                vReturn = Constants.DAL_Ok;
            }
            catch (Exception costEx)
            {
                // Failures in the history write, the lookup, the file append or the procedure all
                // end up as the returned message rather than a thrown exception.
                vReturn = costEx.Message;
            }
            finally
            {
                // The command exists only if an action branch built it, so it is disposed only
                // when it is not null.
                if (vMasterDbCommand != null)
                    vMasterDbCommand.Dispose();
            }
            return vReturn;
        }
    }
}
