using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class DALContractFileGen : DalDispose
    {
        private Database db;
        private modUser m_CurrUserObj;

        DataSet ds = null;
        string sqlCmd = string.Empty;
        DbCommand dbcmd = null;
        string strQry = null;

        ldclasslibrary ldfunc = null;

        //Constructor initialised with currently logged UserObj
        public DALContractFileGen(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            ldfunc = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldfunc, "");
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        //Private property and getter to return Model.modUser
        private modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        public DataTable getSettlement(DateTime ldStartDate, DateTime ldEndDate, string ExchangeDet)
        {
            try
            {
                strQry = " SELECT SETTLEMENT_NO,SETTLEMENT_TYPE,FIRMSETTNO,SECURITY_CODE,SECURITY_NAME,BSE_SCRIPCODE,NSE_SCRIPCODE,LD_SEC_CODE,ISIN ,LD_ML,LD_HANDOVER,";
                strQry += " BSE_NETBUY_QTY,BSE_NETSALE_QTY,NSE_NETBUY_QTY,NSE_NETSALE_QTY,LD_NETBUY_QTY,LD_NETSALE_QTY,UNIT_LD_QTY,TUNIT_LD_QTY,LD_MARKET_REF_RATE,COMB_NET_QTY, ";
                strQry += " EXG_NET_QTY,LD_NET_QTY FROM (SELECT SETTLEMENT_NO, SETTLEMENT_TYPE, FIRMSETTNO, SECURITY_CODE, SECURITY_NAME, BSE_SCRIPCODE, NSE_SCRIPCODE, MCX_SCRIPCODE,LD_SEC_CODE,ISIN, LD_ML,LD_HANDOVER,SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B' AND  NVL (EXCHANGE, 'BSE') = 'BSE' THEN  (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY END)) ELSE 0 END) BSE_NETBUY_QTY,";
                strQry += " SUM (CASE WHEN NVL (ABS(BUY_OR_SALE), 1) = 1 AND NVL (EXCHANGE, 'BSE') = 'BSE'  THEN  (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY   END)) ELSE 0 END) BSE_NETSALE_QTY,";
                strQry += " SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B' AND NVL (EXCHANGE, 'NSE') = 'NSE'  THEN (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY   END)) ELSE 0 END) NSE_NETBUY_QTY,";
                strQry += " SUM (CASE WHEN NVL (ABS(BUY_OR_SALE), 1) = 1 AND NVL (EXCHANGE, 'NSE') = 'NSE'  THEN  (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY   END)) ELSE 0 END) NSE_NETSALE_QTY,";
                strQry += " SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B'  THEN (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY   END)) ELSE 0 END) LD_NETBUY_QTY,";
                strQry += " SUM (CASE WHEN NVL (ABS(BUY_OR_SALE), 1) = 1 THEN (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY   END)) ELSE 0 END) LD_NETSALE_QTY,";
                strQry += " AVG(UNIT_LD_QTY) UNIT_LD_QTY,AVG(TUNIT_LD_QTY) TUNIT_LD_QTY,SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B' AND  NVL (EXCHANGE, 'MCX') = 'MCX' THEN  (LD_MARKET_REF_RATE * SECURITY_NET_QTY) ELSE 0 END) LD_MARKET_REF_RATE,";
                strQry += " SUM (CASE WHEN nvl (BUY_OR_SALE,'B') ='B' AND nvl (exchange, 'BSE') != NVL (exchange1, 'BSE') THEN  ABS (SECURITY_NET_QTY/ (CASE WHEN NVL (TUNIT_LD_QTY, 0) = 0 THEN 1 ELSE TUNIT_LD_QTY END)) else 0 END) COMB_NET_QTY,";
                strQry += " SUM(CASE WHEN nvl(BUY_OR_SALE,'B') ='B' AND nvl(exchange,'BSE')=NVL(exchange1,'BSE') THEN  ABS(SECURITY_NET_QTY/(CASE WHEN NVL(TUNIT_LD_QTY,0)=0 THEN 1 ELSE TUNIT_LD_QTY END)) else 0 end) EXG_NET_QTY,";
                strQry += " SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B' AND NVL (EXCHANGE, 'BSE') = 'BSE' THEN (CASE WHEN GROSS_RATE_VALUE IS NULL THEN NET_RATE_VALUE ELSE GROSS_RATE_VALUE END)  ELSE DECODE (FEES_FLAG, 0, DECODE ( NVL (BUY_OR_SALE, 'B'), 'B', GROSS_RATE_VALUE, CASE WHEN ABS(NET_RATE_VALUE)>ABS(GROSS_RATE_VALUE) THEN GROSS_RATE_VALUE ELSE NET_RATE_VALUE END), DECODE ( NVL (BUY_OR_SALE, 'B'), 'B', GROSS_RATE_VALUE,  CASE WHEN ABS(NET_RATE_VALUE)>ABS(GROSS_RATE_VALUE) THEN GROSS_RATE_VALUE ELSE NET_RATE_VALUE END)) END) BSE_PLNR_VALUE,";
                strQry += " SUM (CASE WHEN NVL (BUY_OR_SALE, 'B') = 'B' AND NVL (EXCHANGE, 'NSE') = 'NSE' THEN (CASE WHEN GROSS_RATE_VALUE IS NULL THEN NET_RATE_VALUE ELSE GROSS_RATE_VALUE END) ELSE  DECODE (FEES_FLAG,  0,  DECODE ( NVL (BUY_OR_SALE, 'B'), 'B', GROSS_RATE_VALUE, case when abs(NET_RATE_VALUE)>abs(GROSS_RATE_VALUE) then GROSS_RATE_VALUE else NET_RATE_VALUE end),DECODE (NVL (BUY_OR_SALE, 'B'),'B', GROSS_RATE_VALUE,CASE WHEN ABS (NET_RATE_VALUE) > ABS (GROSS_RATE_VALUE) THEN GROSS_RATE_VALUE ELSE NET_RATE_VALUE   END)) END) NSE_PLNR_VALUE";
                strQry += " FROM SETTLEMENT_FIRMSHR_VIEW WHERE NVL (AUCTION_PART, 'CS') IN ('CS', 'AS', 'RE', 'RW')";
                strQry = strQry + " AND SETTLEMENT_NO BETWEEN '" + ldStartDate.ToString("dd-MM-yyyy") + "'";
                strQry = strQry + " AND '" + ldEndDate.ToString("dd-MM-yyyy") + "'";
                strQry = strQry + " AND FIRM_ID = '" + CurrUserObj.FirmNumber + "'";
                strQry += ExchangeDet;
                strQry +=" GROUP BY SETTLEMENT_NO, SETTLEMENT_TYPE, FIRMSETTNO, SECURITY_CODE, SECURITY_NAME, BSE_SCRIPCODE, NSE_SCRIPCODE, LD_SEC_CODE,ISIN ,LD_ML,LD_HANDOVER,MCX_SCRIPCODE)";
                strQry += " ORDER BY SECURITY_CODE";

                dbcmd = db.GetSqlStringCommand(strQry);
                ds = db.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds.Tables[0];
        }

        public DataTable getSettle()
        {
            try
            {
                strQry = @" SELECT G_SETTLE_NO SETTLEMENT_NO,G_DEVELIVERY_TYPE SETTLEMENT_TYPE,
                        G_DEPOSIT_ID FIRM_ID,'' PRM_DESCRIPTION FROM GLOBAL_TRANSACTION ";
                strQry =  strQry + " WHERE G_DEPOSIT_ID='" + CurrUserObj.FirmNumber +"'"; 
                strQry += @" UNION ALL 
                                SELECT SETTLEMENT_NO,SETTLEMENT_TYPE,FIRM_ID,'' PRM_DESCRIPTION FROM SETTLEMENT_FIRMSHR_VIEW";
                strQry += @" UNION ALL 
                                SELECT SETTLEMENT_NO,SETTLEMENT_TYPE,FIRM_ID,'' PRM_DESCRIPTION FROM SETTLEMENT_OTHERS"; 
                dbcmd = db.GetSqlStringCommand(strQry);
                ds = db.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds.Tables[0];
        }

        public DataTable GetClient(DateTime startDate, DateTime endDate)
        {
            dbcmd = null;
            DataSet ds = null;
            string sqlSelect = string.Empty;
            string sqlbranchfilter = string.Empty;
            string sqlsubsubbranchfilter = string.Empty;
            string sqlsubbranchfilter = string.Empty;
            try
            {
                if (ldfunc.gcBranchid.Substring(0, 1) == "H" && (ldfunc.gcBranchid != "HO"))
                {
                    if (ldfunc.gnSubho == 1)
                    {
                        int j = 0;
                        sqlsubbranchfilter = "(''";
                        sqlsubsubbranchfilter = "(''";
                        for (j = 0; j <= ldfunc.gaSubbranchho.Length - 1; j++)
                        {
                            sqlsubbranchfilter = sqlsubbranchfilter + ",'" + ldfunc.gaSubbranchho[j] + "'";
                            sqlsubsubbranchfilter = sqlsubsubbranchfilter + ",'" + ldfunc.gaSubbranchho[j] + "'";
                            if (j + 1 <= ldfunc.gaSubbranchho.Length - 1)
                            {
                                if (ldfunc.gaSubbranchho[j + 1].Trim() != string.Empty)
                                {
                                    sqlsubbranchfilter = sqlsubbranchfilter + ")";
                                    sqlsubsubbranchfilter = sqlsubsubbranchfilter + ")";
                                }
                                else
                                {
                                    sqlsubbranchfilter = sqlsubbranchfilter + "'')";
                                    sqlsubsubbranchfilter = sqlsubsubbranchfilter + "'')";
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        sqlsubbranchfilter = "('" + ldfunc.gcBranchcode + "')";
                        sqlsubsubbranchfilter = "('" + ldfunc.gcBranchcode + "')";
                    }
                }
                sqlbranchfilter = ldfunc.Loginoperatorfilter("", "CLT_DEALING_ACCOUNT.",1,true);

                sqlSelect = "SELECT CLM_MSTR_CLIENTS.*,CLM_MSTR_GROUPS.GROUP_NUM,CLM_MSTR_GROUPS.GROUP_NAME,";
                sqlSelect += "clt_profile.dpdpm_id fdpm_id,'' branch_code,'' branch_name ";            
                sqlSelect += "FROM CLM_MSTR_CLIENTS ";
                sqlSelect += "INNER JOIN CLT_PROFILE ON CLM_MSTR_CLIENTS.CLIENT_CODE=CLT_PROFILE.CLTCODE ";
                sqlSelect += "INNER JOIN CLM_MSTR_GROUPS ON CLM_MSTR_CLIENTS.FIRM_ID=CLM_MSTR_GROUPS.FIRM_ID AND CLM_MSTR_CLIENTS.GROUP_CODE=CLM_MSTR_GROUPS.GROUP_CODE ";
                sqlSelect += "INNER JOIN CLT_DEALING_ACCOUNT ON CLM_MSTR_CLIENTS.CLIENT_CODE=CLT_DEALING_ACCOUNT.CLTCODE ";
                sqlSelect += "WHERE CLM_MSTR_CLIENTS.FIRM_ID='" + CurrUserObj.FirmNumber + "' ";
                sqlSelect += "AND ((";
                sqlSelect += "EFFECT_TO >= '" + startDate.ToString("dd-MM-yyyy") + "' ";
                sqlSelect += "AND EFFECT_FROM <= '" + endDate.ToString("dd-MM-yyyy") + "' " + sqlsubbranchfilter;
                sqlSelect += ") OR ";
                sqlSelect += "(CLM_MSTR_CLIENTS.CLIENT_CODE IN (SELECT CLM_MSTR_CLIENTS.CLIENT_CODE FROM CLM_MSTR_CLIENTS ";
                sqlSelect += "INNER JOIN CLT_PROFILE ON CLM_MSTR_CLIENTS.CLIENT_CODE=CLT_PROFILE.CLTCODE ";
                sqlSelect += "WHERE CLM_MSTR_CLIENTS.FIRM_ID='" + CurrUserObj.FirmNumber + "' ";
                sqlSelect += "AND EFFECT_FROM BETWEEN '" + startDate.ToString("dd-MM-yyyy") + "' ";
                sqlSelect += "AND '" + endDate.ToString("dd-MM-yyyy") + "'" + sqlsubsubbranchfilter + ")";
                sqlSelect += ")";
                sqlSelect += ") ";
                sqlSelect += sqlbranchfilter;
                dbcmd = db.GetSqlStringCommand(sqlSelect);
                ds = db.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
                DBConnection.Kill(ldfunc);
            }

            return ds.Tables[0];

        }

        public DataTable getDateRange(DateTime ldStartDate, DateTime ldEndDate)
        {
            try
            {
                strQry = "  SELECT DISTINCT A.BSE_SCRIPCODE, A.NSE_SCRIPCODE FROM (SELECT BSE_SCRIPCODE, NSE_SCRIPCODE FROM SETTLEMENT_FIRMSHR_VIEW";
                strQry += " WHERE NVL (AUCTION_PART, 'CS') IN ('CS', 'AS', 'RE', 'RW') and NOT (BSE_SCRIPCODE = 'UNLISTED' AND NSE_SCRIPCODE = 'UNLISTED')";
                strQry = strQry + " AND SETTLEMENT_NO BETWEEN '" + ldStartDate.ToString("dd-MM-yyyy") + "'";
                strQry = strQry + " AND '" + ldEndDate.ToString("dd-MM-yyyy") + "'";
                strQry = strQry + " AND FIRM_ID = '" + CurrUserObj.FirmNumber + "') A";
                dbcmd = db.GetSqlStringCommand(strQry);
                ds = db.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds.Tables[0];
        }
    }
}
