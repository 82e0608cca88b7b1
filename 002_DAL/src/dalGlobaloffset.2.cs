using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;


namespace DAL
{
    public partial class dalGlobaloffset : DalDispose
    {

        #region "Global Variables"
        private Database ldDatabase;
        private string LccommandText;
        Ldcommon.ldclasslibrary _objldcommon = null;
        private Model.modUser _modUser = null;
        #endregion

        public dalGlobaloffset(Model.modUser currUser) : base()
        {
            _objldcommon = new Ldcommon.ldclasslibrary();
            _modUser = currUser;
            string result = initconnect.DBConnection.Initconnection(currUser, _objldcommon, "");
            ldDatabase = DBHelper.GetDatabase(_modUser);

        }
        public DataSet getGlobalOffsetMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            System.Text.StringBuilder lcbuilder = new System.Text.StringBuilder();
            string lcsql = string.Empty;
            try
            {
                string optionparameters = Convert.ToString(192343);
                dalLDClassLibrary report = new dalLDClassLibrary(_modUser);
                report.OptionHistory("Masters", optionparameters, 2094, "EXECUTE", "", "", 0, true, 1);

                Count = 0;
                lcbuilder.Append(" SELECT LBOFFSET_MASTER.COFFSETID,COFFSETID CFIRSTEXCHANGE,NORDERPREFERENCE ,NORDERPREFERENCE  ");
                lcbuilder.Append(" SKIP,DBMS_RANDOM.VALUE AS RAND FROM(  ");
                lcbuilder.Append(" SELECT COFFSETID,NORDERPREFERENCE  FROM LBOFFSET_MASTER ");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append(" WHERE LBOFFSET_MASTER.COFFSETYEAR = ");
                if (vRecordnumber == null)
                {
                    lcbuilder.Append(" AND LBOFFSET_MASTER.CFIRMNUMBER=" + _modUser.FirmNumber + "");
                    lcbuilder.Append("  ORDER BY NORDERPREFERENCE DESC ");
                    if (!AllRecords)
                    {
                        lcbuilder.Append(" SELECT MAX(NORDERPREFERENCE) FROM ( ");
                    }

                    lcsql = DBHelper.QueryCreator(lcbuilder.ToString(), "SELECT COUNT(COFFSETID) AS COUNT FROM LBOFFSET_MASTER WHERE COFFSETYEAR=" + _modUser.FirmNumber + "");
                }
                else
                {

                    lcbuilder.Append(" FROM LBOFFSET_MASTER WHERE LBOFFSET_MASTER.CFIRMNUMBER=" + _modUser.FirmNumber + "");

                    lcbuilder.Append(" AND NORDERPREFERENCE > " + vRecordnumber.ToString() + "");

                    lcsql = lcbuilder.ToString();
                }
                cmd = ldDatabase.GetSqlStringCommand(lcsql);
                DBHelper.AddCursor(ref cmd);
                DBHelper.AddCursor(ref cmd, "CUR_ODAT");
                ds = ldDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ds;
        }

        public string UpdateGlobaloffsetMaster(Model.GlobalOffsetMasterParam vDpParam, string UserAction)
        {
            string result = null;
            DbCommand cmd = null;
            try
            {

                if (UserAction == "UPDATE" || UserAction == "ADD" || UserAction == "DELETE")
                {
                    string optionparameters = "Identfiers ->" + vDpParam.CFIRSTEXCHANGE + "~~Map Flag->" + vDpParam.CSECONDEXCHANGE + "~~Action->" + UserAction;
                    dalLDClassLibrary report = new dalLDClassLibrary(_modUser);
                    report.OptionHistory("Masters", optionparameters, 2094, "EXECUTE", "", "", 0, true, 1);

                    cmd = ldDatabase.GetStoredProcCommand("LDCLIENTXP_GLOBALOFFSET");
                    if (UserAction == "UPDATE")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "2");
                    }
                    else if (UserAction == "ADD")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "1");
                    }
                    else if (UserAction == "DELETE")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "4");
                    }
                    ldDatabase.AddInParameter(cmd, "@cFirmNumber", System.Data.DbType.String, vDpParam.CFIRMNUMBER);
                    ldDatabase.AddInParameter(cmd, "@cFirstExchange", System.Data.DbType.String, vDpParam.CFIRSTEXCHANGE);
                    ldDatabase.AddInParameter(cmd, "@cSecondExchange", System.Data.DbType.String, vDpParam.CSECONDEXCHANGE);
                    ldDatabase.AddInParameter(cmd, "@nOrderPreference", System.Data.DbType.Int32, vDpParam.NORDERPREFERENCE);
                    ldDatabase.AddInParameter(cmd, "@cSeries", System.Data.DbType.String, vDpParam.CSERIES);
                    ldDatabase.AddInParameter(cmd, "@nOneSideCredit", System.Data.DbType.Int32, vDpParam.NONESIDECREDIT);
                    ldDatabase.AddInParameter(cmd, "@nIgnoreBillToBill", System.Data.DbType.Int32, vDpParam.NIGNOREBILLTOBILL);
                    ldDatabase.AddInParameter(cmd, "@nIncludeMargin", System.Data.DbType.Int32, vDpParam.NINCLUDEMARGIN);
                    ldDatabase.AddInParameter(cmd, "@cOffsetAccount", System.Data.DbType.String, vDpParam.COFFSETACCOUNT);
                    ldDatabase.AddInParameter(cmd, "@cNarrationLine1", System.Data.DbType.String, vDpParam.CNARRATIONLINE1);
                    ldDatabase.AddInParameter(cmd, "@cNarrationLine2", System.Data.DbType.String, vDpParam.CNARRATIONLINE2);
                    ldDatabase.AddInParameter(cmd, "@cNarrationLine3", System.Data.DbType.String, vDpParam.CNARRATIONLINE3);
                    ldDatabase.AddInParameter(cmd, "@cNarrationLine4", System.Data.DbType.String, vDpParam.CNARRATIONLINE4);
                    ldDatabase.AddInParameter(cmd, "@nProductSelection", System.Data.DbType.Int32, vDpParam.NPRODUCTSELECTION);
                    ldDatabase.AddInParameter(cmd, "@nProductcode", System.Data.DbType.Int32, vDpParam.NPRODUCTCODE);
                    ldDatabase.AddInParameter(cmd, "@nIgnoreInActiveclient", System.Data.DbType.Int32, vDpParam.inignoreinactiveclient);
                }

                ldDatabase.ExecuteNonQuery(cmd);

                result = "SUCCESS";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return result;
        }
        public DataSet getOffsetAccCriteria(string strSearchCriteria)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            System.Text.StringBuilder lcbuilder = new System.Text.StringBuilder();
            try
            {
                lcbuilder.Append(" SELECT LBOFFSET_MASTER.COFFSETID,COFFSETID CFIRSTEXCHANGE,NORDERPREFERENCE ,NORDERPREFERENCE  ");
                lcbuilder.Append(" SKIP,DBMS_RANDOM.VALUE AS RAND FROM(  ");
                lcbuilder.Append(" SELECT COFFSETID,NORDERPREFERENCE  FROM LBOFFSET_MASTER  ");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append("");
                lcbuilder.Append(" WHERE LBOFFSET_MASTER.COFFSETYEAR = ");
                lcbuilder.Append(strSearchCriteria);

                cmd = ldDatabase.GetSqlStringCommand(lcbuilder.ToString());
                DBHelper.AddCursor(ref cmd);
                ds = ldDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ds;
        }
        public DataSet GetDataValidtion(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string lccheckOrederPref = string.Empty;
            string lccheckFirstSecondExc = string.Empty;
            string lccheckOffsetAc = string.Empty;
            try
            {
                lccheckOrederPref = " SELECT CCRITERIA FROM LBOFFSET_MASTER WHERE  CFIRMNUMBER=" + _modUser.FirmNumber + "  AND NORDERPREFERENCE=" + lnOrderPreference.ToString() + "";
                lccheckFirstSecondExc = " SELECT CCRITERIA FROM LBOFFSET_MASTER WHERE COFFSETYEAR=" + _modUser.FirmNumber + " AND CFIRSTEXCHANGE2=" + lcFirstExchange + "  AND CSECONDEXCHANGE2=" + lcSecondExchange + "";
                lccheckOffsetAc = " SELECT COFFSETACCOUNT FROM LBOFFSET_MASTER WHERE COFFSETYEAR=" + _modUser.FinancialYear.ToString().Substring(0, 4) + " AND CFIRMNUMBER=" + _modUser.FirmNumber + " AND COFFSETACCOUNT=" + lcOffsetAc + "";
                string lcsql = DBHelper.QueryCreator(lccheckOrederPref, lccheckFirstSecondExc, lccheckOffsetAc);
                cmd = ldDatabase.GetSqlStringCommand(lcsql);
                DBHelper.AddCursor(ref cmd, "CUR_ODAT");
                DBHelper.AddCursor(ref cmd, "CUR_ODAT1");
                DBHelper.AddCursor(ref cmd, "CUR_ODAT2");
                ds = ldDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ds;

        }
        public DataSet getOffSetAccDetails(string lcOffsetac, string lcSubString)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string lcsql = string.Empty;
            try
            {
                string optionparameters = "[HistorySubString ->" + lcSubString + " ]";
                dalLDClassLibrary report = new dalLDClassLibrary(_modUser);
                report.OptionHistory("Masters", optionparameters, 2094, "EXECUTE", "", "", 0, true, 1);
                lcsql += " SELECT COFFSETACCOUNT FROM LBOFFSET_MASTER";
                lcsql += " WHERE  COFFSETYEAR  = ";
                lcsql += " AND (CFIRSTEXCHANGE2='OTHER' OR CSECONDEXCHANGE2='OTHER')  ";
                lcsql = lcsql + " AND LBOFFSET_MASTER.CFIRMNUMBER=" + _modUser.FirmNumber + "";
                if (lcSubString != "")
                {
                    switch (lcSubString)
                    {
                        case "1":
                            break;
                        case "2":
                            lcsql += " AND LENGTH(LBOFFSET_MASTER.COFFSETACCOUNT)<18 ";
                            break;
                        default:
                            lcsql = lcsql + " AND LBOFFSET_MASTER.COFFSETACCOUNT LIKE '" + (lcSubString ?? string.Empty).Replace("'", "''") + "%'";
                            break;
                    }
                }
                if (!string.IsNullOrEmpty(lcOffsetac))
                {
                    lcsql = lcsql + " AND LBOFFSET_MASTER.COFFSETACCOUNT <> " + lcOffsetac + "";
                }
                lcsql = DBHelper.QueryCreator(lcsql);
                cmd = ldDatabase.GetSqlStringCommand(lcsql);
                DBHelper.AddCursor(ref cmd);
                ds = ldDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ds;
        }
        public DataSet getHRTEntryMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            System.Text.StringBuilder lcbuilder = new System.Text.StringBuilder();
            string lcsql = string.Empty;
            try
            {
                string optionparameters = "SELECT * FROM (SELECT CHRTYEAR,DTRANSACTIONDATE,NBLOCKAMOUNT,CUNBLOCKREFERENCENO,CNARRATIONLINE1,LHR_ENTRY.CMODE,CUSER,CUSER2,CUSER3,CTERMINAL,CALLTERMINAL,CLOGINLOCATION,CCUSTOMERCODE,CFIRST_NAME,CMIDDLE_NAME,CLAST_NAME,LPARTY_MASTER.CFIRMNUMBER,LHR_ENTRY.nBrokenpatternID, LPARTY_MASTER.cshortname,CONTACTPERSON,LPARTY_MASTER.cMemberCode,LMD.CMemberName,LPARTY_MASTER.CSETTLEMENTCODE,LPARTY_MASTER.CPARTYCODE,LPARTY_MASTER.CPARTYCODE, VPARTYNAMEGRID, CORRESDADD1,cBranchCode FROM LBPARTY_MASTER,LHR_ENTRY,LMemberDetails lmd WHERE LHR_ENTRY.CFIRM_NUMBER=LBPARTY_MASTER.CFIRMNUMBER   ";
                dalLDClassLibrary report = new dalLDClassLibrary(_modUser);
                report.OptionHistory("Masters", optionparameters, 2583, "EXECUTE", "", "", 0, true, 1);

                Count = 0;
                lcbuilder.Append(" Select  LBOFFSET_MASTER.CHRTYEAR,DTRANSACTIONDATE,NBLOCKAMOUNT,CUNBLOCKREFERENCENO,CNARRATIONLINE1,CMODE,CUSER,CUSER2,CUSER3,CTERMINAL,CALLTERMINAL,CLOGINLOCATION, " + _modUser.FinancialYear.ToString().Substring(0, 4) + "");
                lcbuilder.Append("LPARTY_MASTER.CPARTYCODE CCUSTOMERCODE,CFIRST_NAME,CMIDDLE_NAME,CLAST_NAME,LBOFFSET_MASTER.CFIRMNUMBER,LBOFFSET_MASTER.nBrokenpatternID, ");
                lcbuilder.Append("LPARTY_MASTER.cshortname,CONTACTPERSON,LMD.cBranchCode CBRANCHCODE,LMD.CMemberCode,LMD.CMemberName,LSD.CSettlementCode,LPARTY_MASTER.CPARTYCODE,LPARTY_MASTER.CPARTYCODE VPARTYNAMEGRID,CSETTLEMENTSERIES,LD.CdepCode,LSD.CSettlementID ");
                lcbuilder.Append("");
                lcbuilder.Append("");
                if (!vRecordnumber.HasValue)
                {
                    lcbuilder.Append(" AND LBPARTY_MASTER.CFIRMNUMBER=" + _modUser.FirmNumber + "");
                    lcbuilder.Append("");
                    lcbuilder.Append(" ORDER BY LBOFFSET_MASTER.nBrokenpatternID DESC ");
                    if (!AllRecords)
                    {
                        lcbuilder.Append(" SELECT MAX(LBOFFSET_MASTER.nBrokenpatternID) FROM ( ");
                    }

                    lcsql = DBHelper.QueryCreator(lcbuilder.ToString(), "SELECT COUNT(LBOFFSET_MASTER.nBrokenpatternID) AS COUNT FROM LBPARTY_MASTER WHERE COFFSETYEAR=" + _modUser.FirmNumber + "");
                }
                else
                {

                    lcbuilder.Append(" FROM LBOFFSET_MASTER,LBPARTY_MASTER,LMD  WHERE LBOFFSET_MASTER.CFIRM_NUMBER=LBPARTY_MASTER.CFIRMNUMBER AND LBPARTY_MASTER.CFIRMNUMBER=" + _modUser.FirmNumber + "");

                    lcbuilder.Append("");

                    lcbuilder.Append("  AND  LBOFFSET_MASTER.NSR> " + vRecordnumber.ToString() + "");

                    lcsql = lcbuilder.ToString();
                }
                cmd = ldDatabase.GetSqlStringCommand(lcsql);
                DBHelper.AddCursor(ref cmd);
                DBHelper.AddCursor(ref cmd, "CUR_ODAT");
                ds = ldDatabase.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ds;
        }
        public string UpdateHRTEntryDetails(Model.GlobalOffsetMasterParam vDpParam, string UserAction)
        {
            string result = null;
            DbCommand cmd = null;
            try
            {

                if (UserAction == "UPDATE" || UserAction == "ADD" || UserAction == "DELETE")
                {
                    string optionparameters = "[ Identifier -> " + vDpParam.ClientCode + " ~~ Action -> " + UserAction;
                    dalLDClassLibrary report = new dalLDClassLibrary(_modUser);
                    report.OptionHistory("Masters", optionparameters, 2583, "EXECUTE", "", "", 0, true, 1);
                    cmd = ldDatabase.GetStoredProcCommand("LDCLIENTXP_HRTENTRY");
                    if (UserAction == "UPDATE")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "2");
                    }
                    else if (UserAction == "ADD")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "1");
                    }
                    else if (UserAction == "DELETE")
                    {
                        ldDatabase.AddInParameter(cmd, "@VAUTHCONDITION", System.Data.DbType.String, "4");
                    }
                    ldDatabase.AddInParameter(cmd, "@cFirmNumber", System.Data.DbType.String, vDpParam.CFIRMNUMBER);
                    ldDatabase.AddInParameter(cmd, "@dTransactionDate", System.Data.DbType.String, vDpParam.DTRANSACTIONDATE.ToString("dd/MMM/yyyy"));
                    ldDatabase.AddInParameter(cmd, "@cPartyCode", System.Data.DbType.String, vDpParam.ClientCode);
                    ldDatabase.AddInParameter(cmd, "@nProductcode", System.Data.DbType.Int32, vDpParam.NPRODUCTCODE);
                    ldDatabase.AddInParameter(cmd, "@nBlockAmount", System.Data.DbType.Double, vDpParam.NBLOCKAMOUNT);
                    ldDatabase.AddInParameter(cmd, "@cNarrationLine1", System.Data.DbType.String, vDpParam.CNARRATIONLINE1);
                }
                ldDatabase.ExecuteNonQuery(cmd);

                result = "SUCCESS";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return result;
        }
    }
}
