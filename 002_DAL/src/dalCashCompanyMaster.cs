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
        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Custum constructor for database connection  
        /// </summary>
        public dalCashCompanyMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            vMasterDataBase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// This function used to get cash company master records.
        /// </summary>
        /// <param name="vRecordnumber">current record number.</param>
        /// <param name="AllRecords">get all records.</param>
        /// <param name="Count">total number of records.</param>
        /// <returns>dataset</returns>
        public DataSet GetCashCompanyMasterView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {
            DataSet GetCashCompanyMasterView = new DataSet();
            DataTable DSCount = new DataTable();
            DataTable vMasterTable = new DataTable();
            DbCommand vMasterDbCommand = null;
            string vSQLsCommand = string.Empty;
            try
            {
                SearchRecNo = 0;
                Count = 0;
                if (vRecordnumber == null && AllRecords == false)
                {
                    vSQLsCommand = @"SELECT COUNT(*) FROM " + CurrUserObj.FirmNumber + "CASHMASTER WHERE ISDELETE = 0 AND CTYPE = 'C'";
                    DSCount = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQLsCommand, true);
                    if (DSCount.Rows.Count > 0)
                        Count = Convert.ToInt32(DSCount.Rows[0][0]);
                }

                if (AllRecords == true)
                {
                    vSQLsCommand = @"";
                    vSQLsCommand = vSQLsCommand + @"SELECT SYSDATE,TO_CHAR(BOOKDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS BOOKDATE, TO_CHAR(RECORDDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS RECORDDATE, TO_CHAR(CUTOFFDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS CUTOFFDATE,ICINTERNALCODE, ICCOMPANYNAME, ICSEARCHCODE,NFACEVALUE, ";
                    vSQLsCommand = vSQLsCommand + @"INMARKETLOT, INDIVIDEND, INRIGHTS1, INBONUS1, INRIGHTS2, INBONUS2,INRATE , ";
                    vSQLsCommand = vSQLsCommand + @"INPREMIUM , ICSEGMENT, ICDEMAT, ICACTIVE, ICCORPORATEACTION, ICCATEGORY, ";
                    vSQLsCommand = vSQLsCommand + @"ICCASHSEARCHCODE, ICSCHEMECODE, INHAIRCUT, INVALUATIONFACTOR,ICREMARKS1, ";
                    vSQLsCommand = vSQLsCommand + @"ICREMARKS2, ICREMARKS3, ICBONDSCRIP, INTRADEABLELOT, ICAPPROVED, ICDELETE, ";
                    vSQLsCommand = vSQLsCommand + @"ICUSERNAME,INPRICENUMERATOR,INPRICEDENOMINATOR, INGENERALNUMERATOR,";
                    vSQLsCommand = vSQLsCommand + @"INGENERALDENOMINATOR,ICNBFCELIGIBLE ,INNBFCRATIO, ICBLOOMBERGCODE, ICUSIPCODE, ";
                    vSQLsCommand = vSQLsCommand + @"ICSEEDOLCODE, ICREUTERSCODE, ICSECTORCODE,ICANALYSTCODE,ICCOUNTRYNAME, ";
                    vSQLsCommand = vSQLsCommand + @"ICSEGMENTDETAILS,ICUSERACTION,INMAXPOSITIONLIMIT,INEQUITYORIENTED, INNIFTYSCRIP,";
                    vSQLsCommand = vSQLsCommand + @"INNIFTYFACTOR, ININACTIVE, INDPINACTIVE,INRMSFEE,INBONDCOMPANYSCRIP,";
                    vSQLsCommand = vSQLsCommand + @"ICNATIONALITY,ICEXCLUDESTAMP,ICECOPIN,ICEINDIAN,ICEMANDATE,ICETAXRESI,SLBMFLAG FROM  " + CurrUserObj.FirmNumber + @"CASHMASTER ";
                    vSQLsCommand = vSQLsCommand + @"WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ISDELETE = 0 AND CTYPE = 'C'";

                    vMasterTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQLsCommand, true);
                    GetCashCompanyMasterView.Tables.Add(vMasterTable);
                }
                else
                {
                    vSQLsCommand = @"";
                    vSQLsCommand = vSQLsCommand + @"SELECT * FROM ( ";
                    vSQLsCommand = vSQLsCommand + @"SELECT ROW_NUMBER() OVER ( ";
                    vSQLsCommand = vSQLsCommand + @"ORDER BY ICINTERNALCODE ) RN,TO_CHAR(BOOKDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS BOOKDATE, TO_CHAR(RECORDDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS RECORDDATE, TO_CHAR(CUTOFFDATE,'DD/MM/YYYY') ";
                    vSQLsCommand = vSQLsCommand + @"AS CUTOFFDATE,ICINTERNALCODE, ICCOMPANYNAME, ICSEARCHCODE,NFACEVALUE, ";
                    vSQLsCommand = vSQLsCommand + @"INMARKETLOT, INDIVIDEND, INRIGHTS1, INBONUS1, INRIGHTS2, INBONUS2,INRATE , ";
                    vSQLsCommand = vSQLsCommand + @"INPREMIUM , ICSEGMENT, ICDEMAT, ICACTIVE, ICCORPORATEACTION, ICCATEGORY, ";
                    vSQLsCommand = vSQLsCommand + @"ICCASHSEARCHCODE, ICSCHEMECODE, INHAIRCUT, INVALUATIONFACTOR,ICREMARKS1, ";
                    vSQLsCommand = vSQLsCommand + @"ICREMARKS2, ICREMARKS3, ICBONDSCRIP, INTRADEABLELOT, ICAPPROVED, ICDELETE, ";
                    vSQLsCommand = vSQLsCommand + @"ICUSERNAME,INPRICENUMERATOR,INPRICEDENOMINATOR, INGENERALNUMERATOR,";
                    vSQLsCommand = vSQLsCommand + @"INGENERALDENOMINATOR,ICNBFCELIGIBLE ,INNBFCRATIO, ICBLOOMBERGCODE, ICUSIPCODE, ";
                    vSQLsCommand = vSQLsCommand + @"ICSEEDOLCODE, ICREUTERSCODE, ICSECTORCODE,ICANALYSTCODE,ICCOUNTRYNAME, ";
                    vSQLsCommand = vSQLsCommand + @"ICSEGMENTDETAILS,ICUSERACTION,INMAXPOSITIONLIMIT,INEQUITYORIENTED, INNIFTYSCRIP,";
                    vSQLsCommand = vSQLsCommand + @"INNIFTYFACTOR, ININACTIVE, INDPINACTIVE,INRMSFEE,INBONDCOMPANYSCRIP,";
                    vSQLsCommand = vSQLsCommand + @"ICNATIONALITY,ICEXCLUDESTAMP,ICECOPIN,ICEINDIAN,ICEMANDATE,ICETAXRESI,SLBMFLAG FROM " + CurrUserObj.FirmNumber + @"CASHMASTER ";
                    vSQLsCommand = vSQLsCommand + @"WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ISDELETE = 0 AND CTYPE = 'C') WHERE ";

                    if (vRecordnumber == null)
                    {
                        vSQLsCommand = vSQLsCommand + @"RN = 1 ";
                    }
                    else
                    {
                        if (SearchRecord == true)
                        {
                            vSQLsCommand = vSQLsCommand + @"ICINTERNALCODE = '" + Convert.ToString(lcOownCode).Replace("'", "''") + @"'";
                        }
                        else
                        {
                            vSQLsCommand = vSQLsCommand + @"RN = " + vRecordnumber;
                        }

                    }
                    DSCount = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQLsCommand, true);
                    if (DSCount.Rows.Count > 0 & SearchRecord == true)
                        SearchRecNo = Convert.ToInt32(DSCount.Rows[0][1]);

                    if (DSCount.Rows.Count > 0)
                    {
                        vSQLsCommand = "";
                        vSQLsCommand = vSQLsCommand + @"SELECT ICINTERNALCODE,ICCOMPANYNAME FROM ";
                        vSQLsCommand = vSQLsCommand + @"( SELECT ROW_NUMBER() OVER ( ORDER BY ICINTERNALCODE ) RN,BOOKDATE,RECORDDATE, ";
                        vSQLsCommand = vSQLsCommand + @"CUTOFFDATE,ICINTERNALCODE, ICCOMPANYNAME ";
                        vSQLsCommand = vSQLsCommand + @"FROM COMMON.CASHMASTER";
                        vSQLsCommand = vSQLsCommand + @" WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ISDELETE = 0 AND CTYPE = 'C' ) ";
                        vSQLsCommand = vSQLsCommand + @"WHERE RN < = " + DSCount.Rows[0][0] + @"-1";
                        vSQLsCommand = vSQLsCommand + @" Order by RN desc";
                        vMasterTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQLsCommand, true);
                        if (vMasterTable.Rows.Count > 0)
                        {
                            GetCashCompanyMasterView.Tables.Add(vMasterTable);

                            vSQLsCommand = "";
                            vSQLsCommand = vSQLsCommand + @"SELECT ( SELECT ICINTERNALCODE FROM ";
                            vSQLsCommand = vSQLsCommand + @"( SELECT ROW_NUMBER() OVER ( ORDER BY ICINTERNALCODE ) RN,ICINTERNALCODE ";
                            vSQLsCommand = vSQLsCommand + @"FROM  " + CurrUserObj.FirmNumber + @"CASHMASTER";
                            vSQLsCommand = vSQLsCommand + @" WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ISDELETE = 0 AND CTYPE = 'C' ) ";
                            vSQLsCommand = vSQLsCommand + @"WHERE RN = " + DSCount.Rows[0][2] + @"+1 ) ";
                            vSQLsCommand = vSQLsCommand + @"CODE1, ( SELECT ICCOMPANYNAME FROM ";
                            vSQLsCommand = vSQLsCommand + @"( SELECT ROW_NUMBER() OVER ( ORDER BY ICINTERNALCODE ) RN,ICINTERNALCODE,ICCOMPANYNAME ";
                            vSQLsCommand = vSQLsCommand + @"FROM  " + CurrUserObj.FirmNumber + @"CASHMASTER";
                            vSQLsCommand = vSQLsCommand + @" WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ISDELETE = 0 AND CTYPE = 'C' ) ";
                            vSQLsCommand = vSQLsCommand + @"WHERE RN = " + DSCount.Rows[0][2] + @"+1 ) ";
                            vSQLsCommand = vSQLsCommand + @"COMPANY1 FROM DUAL";
                            vMasterTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQLsCommand, true);
                            GetCashCompanyMasterView.Tables.Add(vMasterTable);

                        }
                    }

                    if (SearchRecord == true && GetCashCompanyMasterView.Tables.Count == 0)
                        throw new Exception("ENT_NO_REC");
                }
            }
            finally
            {
                if (vMasterDbCommand != null)
                    vMasterDbCommand.Dispose();
            }
            return GetCashCompanyMasterView;
        }

        /// <summary>
        /// Get Data for cash company master printing
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet getCashCompanyMasterPrinting(string tcFilterString)
        {
            DataSet GetCashCompanyMasterrintingview = new DataSet();
            DbCommand vMasterdbCommand = null;
            try
            {
                string vSQLsCommand = String.Empty;
                vSQLsCommand = vSQLsCommand + @"SELECT ICINTERNALCODE,ICCOMPANYNAME,NFACEVALUE, ";
                vSQLsCommand = vSQLsCommand + @"INMARKETLOT,ICSEGMENT, ICSECTORCODE,ICANALYSTCODE,INNIFTYSCRIP,INNBFCRATIO, ";
                vSQLsCommand = vSQLsCommand + @"INHAIRCUT,INVALUATIONFACTOR,INPRICENUMERATOR,INPRICEDENOMINATOR,ICNATIONALITY,";
                vSQLsCommand = vSQLsCommand + @"INGENERALNUMERATOR,INGENERALDENOMINATOR,INEQUITYORIENTED,INRMSFEE FROM  " + CurrUserObj.FirmNumber + @"CASHMASTER ";
                vSQLsCommand = vSQLsCommand + @"A WHERE ICSCHEMECODE = '" + CurrUserObj.FirmNumber + @"' AND ICCATEGORY IS NULL ";
                vSQLsCommand = vSQLsCommand + @tcFilterString + "";
                vMasterdbCommand = vMasterDataBase.GetSqlStringCommand(vSQLsCommand);
                DBHelper.AddCursor(ref vMasterdbCommand, "PRINT_DATA");
                GetCashCompanyMasterrintingview = vMasterDataBase.ExecuteDataSet(vMasterdbCommand);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (vMasterdbCommand != null)
                    vMasterdbCommand.Dispose();
            }
            return GetCashCompanyMasterrintingview;
        }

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
