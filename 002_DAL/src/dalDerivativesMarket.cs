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
        public static string str;
        Model.modUser pCurrUserObj;
        Ldcommon.ldclasslibrary _objLDExcutable = null;
        public dalDerivativesMarket(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            _objLDExcutable = new Ldcommon.ldclasslibrary();
            string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, _objLDExcutable, "");
        }
        #endregion

        #region User Information
        //User Information
        /// <summary>
        /// Gets or Sets value for 'CurrUserObj'.
        /// </summary>
        /// <returns>Returns modUser Object</returns>
        /// <param name="value">Assigns modUser Object</param>
        public Model.modUser CurrUserObj
        {
            get { return pCurrUserObj; }
            set { pCurrUserObj = value; }
        }
        #endregion

        public DataSet GetdalDerivativeLoad(int? RecordNum, bool AllRecords, string tcBrowExcel, out int Count)
        {
            if (tcBrowExcel != "EXCELVIEW")
            {
                int Modi = 31;
                string masterName = "select " + tcBrowExcel + " * from DP_MST";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("CITRUS", masterName, Modi, "ACCOUNT_CD", "", "", 0, true);
            }

            DataSet DataSetObj = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string MastQry = string.Empty;

            MastQry = " SELECT ";
            MastQry += " MKT_CD AS MKT_CODE ";
            MastQry += " ,SYMBOL AS SYMBOL_CD ";
            MastQry += " ,CAST(MKT_EXCHANGE_TOKEN AS INTEGER) AS EXCHANGE_TOKEN ";
            MastQry += " ,CAST(SCRIP_CD AS VARCHAR) AS SCRIP_CODE ";
            MastQry += " ,ISIN_CD AS ISIN_CODE ";
            MastQry += " ,SCRIP_NAME AS SCRIP_NAME ";
            MastQry += " ,SHORT_NAME AS SCRIP_SHORT_NAME ";
            MastQry += " ,SERIES_NAME AS SERIES_CODE ";
            MastQry += " ,EXPIRY_DT As EXPIRY_DATE ";
            MastQry += " ,ISSUE_LOT As ISSUE_LOT ";
            MastQry += " ,CREATED_DATE AS CREATED_DATE ";
            MastQry += " ,NO_DELIV_QTY AS NO_DELIV_QTY,BUY_SELL_IND AS BUY_SELL_IND,ACTIVE AS ACTIVE,SCRIP_TYPE AS SCRIP_TYPE,GUARANTEE_DATE AS GUARANTEE_DATE";
            MastQry += " ,CA_LEVY AS CA_LEVY,MIN_BROKERAGE AS MIN_BROKERAGE,BOOK_CLOSURE AS BOOK_CLOSURE";
            MastQry += " ,NO_DELIV_START AS NO_DELIV_START,NO_DELIV_END AS NO_DELIV_END";
            MastQry += " ,BID_QTY_FREEZE AS BID_QTY_FREEZE,OFFER_QTY_FREEZE AS OFFER_QTY_FREEZE";
            MastQry += " ,BID_PRC_FREEZE AS BID_PRC_FREEZE,OFFER_PRC_FREEZE AS OFFER_PRC_FREEZE";
            MastQry += " ,OPTION_TYPE AS OPTION_TYPE,STRIKE_PRICE AS STRIKE_PRICE";
            MastQry += " ,COMPANY_ID AS COMPANY_ID,BOND_ISSUER AS BOND_ISSUER";
            MastQry += " ,COUPON_PER AS COUPON_PER,MATURITY_YEAR AS MATURITY_YEAR";
            MastQry += " ,RECORD_DATE AS RECORD_DATE,MIN_QTY AS MIN_QTY";
            MastQry += " ,MX_THU_QTY AS MX_THU_QTY,MAX_QTY AS MAX_QTY";
            MastQry += " ,BUY_SETT_DATE AS BUY_SETT_DATE,SELL_SETT_DATE AS SELL_SETT_DATE";
            MastQry += " ,MARGIN_PERC AS MARGIN_PERC,SCHEME_CD AS SCHEME_CD,CONTRACT_TYPE AS CONTRACT_TYPE";
            MastQry += " ,MIN_FRANCTION_QTY AS MIN_FRANCTION_QTY,BENCHMARK_INDEX AS BENCHMARK_INDEX";
            MastQry += " ,MAIN_BOARD AS MAIN_BOARD,GROUP_ TABLE AS GROUP_TABLE,SUB_GROUP_TABLE AS SUB_GROUP_TABLE";
            MastQry += " ,MAIN_SCRIP_CD AS MAIN_SCRIP_CODE,EXCHANGE_STOCK_DETAIL AS EXCHANGE_STOCK_DETAIL";
            MastQry += " ,CM_MARGIN_PER AS CM_MARGIN_PER,COMPOSITION_INDEX AS COMPOSITION_INDEX";
            MastQry += " ,dbio_Tableno AS DBIO_TABLE_NO,dbio_Cdtableno AS DBIO_CD_TABLE_NO";
            MastQry += " ,CDSL_ISIN_CODE AS CDSL_ISIN_CODE,CDSL_ISIN_DATE AS CDSL_ISIN_DATE";
            MastQry += " ,CASE WHEN COALESCE(SIND_SCRIP_CODE,'')='' THEN '0000000' ELSE SIND_SCRIP_CODE END AS SIND_SCRIP_CODE ";
            MastQry += " ,NSDL_ISIN_CODE AS NSDL_ISIN_CODE,NSDL_ISIN_DATE AS NSDL_ISIN_DATE";
            MastQry += " ,FACE_VALUE AS FACE_VALUE,PO_COLLECTION AS PO_COLLECTION";
            MastQry += " ,FACE_VALUE_REVISE AS FACE_VALUE_REVISE,PO_BANK AS PO_BANK";
            MastQry += " ,TEST_SCHEME AS TEST_SCHEME,Ason_Date AS AS_ON_DATE";
            MastQry += " ,caim_ExerciseDate AS CA_EXERCISE_DATE,caim_ModifiedDate AS CA_MODIFIED_DATE";
            MastQry += " ,cacm_CompName AS CA_COMPANY_NAME,COMPANY_SHARE_CODE AS COMPANY_SHARE_CODE";
            MastQry += " ,caim_Scripcode AS CA_SCRIP_CODE,caim_SlibDate AS CA_SLIB_DATE";
            MastQry += " ,TRS_TRADE AS TRS_TRADE,SCRIP_DETAIL_MST AS SCRIP_DETAIL_MST";
            MastQry += " ,AUTOCODE AS AUTOCODE,T4T_TRADE As T4T_TRADE";
            MastQry += " ,BROKERAGE_RATE AS BROKERAGE_RATE,CALOCK AS CALOCK,LEVY_RATE AS LEVY_RATE";
            MastQry += " ,CA_SETTLE_CD AS CA_SETTLE_CD,SLIB_PROCESS_DATE AS SLIB_PROCESS_DATE";
            MastQry += " ,SLIB_REMARK_CD AS SLIB_REMARK_CODE,SLIB_SUB_REMARK_CD AS SLIB_SUB_REMARK_CODE";
            MastQry += " ,SLIB_REMARK_STATUS AS SLIB_REMARK_STATUS,CA_PAIID AS CA_PAIID";
            MastQry += " ,NDSL_CA_ISIN_CODE AS NSDL_CA_ISIN_CODE,CA_CONTRACT_CD AS CA_CONTRACT_CODE";
            MastQry += " ,REMARK_BLANK AS REMARK_BLANK,BILL_FLAG AS BILL_FLAG";
            MastQry += " ,GENERAL_TRADE AS GENERAL_TRADE,GTD_FROM_DT AS GTD_FROM_DATE";
            MastQry += " ,GTD_TO_DT AS GTD_TO_DATE,T2T_TRADE AS T2T_TRADE";
            MastQry += " ,EXCLUDE_STT AS EXCLUDE_STT,CRADEL_EXP_DAT AS CRADLE_EXP_DATE";
            MastQry += " ,GUARANTEE_FROM_DT AS GUARANTEE_FROM_DATE,GUARANTEE_TO_DT AS GUARANTEE_TO_DATE";
            MastQry += " ,RMS_FLAG AS RMS_FLAG,RMS_FEES_WAIV AS RMS_FEES_WAIV";
            MastQry += " ,AGRI_COMMODITY AS AGRI_COMMODITY,SCRIP_CAPTION AS SCRIP_CAPTION";
            MastQry += " ,NOWCGDESCRIPTION AS NOW_COMMODITY_DESCRIPTION,PHYSICAL AS PHYSICAL";
            MastQry += " ,cscm_TableNo AS CS_TABLE_NO,cscm_CdTableNo AS CS_CD_TABLE_NO";
            MastQry += " ,DEMATABLE As DEMATABLE";
            MastQry += " ,LEVY_RATE_SAUDA AS LEVY_RATE_SAUDA,LEVY_RATE_WO_ADJ AS LEVY_RATE_WO_ADJ";
            MastQry += " ,SLIB_SCRIP_CD_NDSL AS SLIB_SCRIP_CODE_NDSL,SLIB_SCRIP_CD_NSDL AS SLIB_SCRIP_CODE_NSDL";
            MastQry += " ,COMMODITY_TYPE AS COMMODITY_TYPE,GOLD_KARATS AS GOLD_KARATS";
            MastQry += " ,GOLD_HM2005 AS GOLD_HM2005,CO_CODE AS CO_CODE,BO_CODE AS BO_CODE,CO_SENSITIVITY AS CO_SENSITIVITY,BO_SENSITIVITY AS BO_SENSITIVITY,CO_LOWPRICERANGE AS CO_LOWPRICERANGE,CO_HIGHPRICERANGE AS CO_HIGHPRICERANGE,BO_LOWPRICERANGE AS BO_LOWPRICERANGE,BO_HIGHPRICERANGE AS BO_HIGHPRICERANGE";
            MastQry += " ,STKTYPE AS STKTYPE,BSEREMARK AS BSEREMARK,NSREMARK AS NSREMARK";
            MastQry += " ,BOC_REASON AS BOC_REASON,ACTIVE_REMARKS AS ACTIVE_REMARKS,COMMODITY_GRP AS COMMODITY_GRP";
            MastQry += " ,REMARKS AS REMARKS,COMODITY_ROUNDOFF AS COMMODITY_ROUND_OFF";
            MastQry += " ,UNIT_TYPE AS UNIT_TYPE,BROKERAGE_TYPE AS BROKERAGE_TYPE,RANGE1 AS RANGE1,RANGE2 AS RANGE2";
            MastQry += " ,RANGE3 AS RANGE3,BOND_EQUIVALENT_YIELD AS BOND_EQUIVALENT_YIELD,BOND_EMISSION_PRICE AS BOND_EMISSION_PRICE";
            MastQry += " ,BOND_ISSUE_PRICE AS BOND_ISSUE_PRICE,BOND_INTEREST_FREQ AS BOND_INTEREST_FREQ,BOND_EX_DIVIDEND_DATE AS BOND_EX_DIVIDEND_DATE";
            MastQry += " ,BOND_REDEMPTION_DATE AS BOND_REDEMPTION_DATE,BOND_PUT_OPTION_DATE AS BOND_PUT_OPTION_DATE";
            MastQry += " ,BOND_CALL_OPTION_DATE AS BOND_CALL_OPTION_DATE,BOND_REDEM_YIELD_ONDATE AS BOND_REDEM_YIELD_ON_DATE";
            MastQry += " ,BOND_PUT_YIELD AS BOND_PUT_YIELD,BOND_DELIVERY_DATE AS BOND_DELIVERY_DATE,BOND_DELVY_STARTDATE AS BOND_DELVY_START_DATE";
            MastQry += " ,BOND_MARGIN_HAIRCUT AS BOND_MARGIN_HAIRCUT,BOND_SECURITY AS BOND_SECURITY";
            MastQry += " ,TENURE_IN_DAYS AS TENURE_IN_DAYS,CUTOFF_DATE AS CUTOFF_DATE,CUTOFF_QUANTITY AS CUTOFF_QUANTITY";
            MastQry += " ,CUTOFF_AMOUNT AS CUTOFF_AMOUNT,ADD_USER AS ADD_USER,ADD_DATE AS ADD_DATE,EDIT_USER AS EDIT_USER";
            MastQry += " ,EDIT_DATE AS EDIT_DATE,TRADE_TYPE AS TRADE_TYPE,NRML_BUY_LIMIT AS NRML_BUY_LIMIT";
            MastQry += " ,NRML_SELL_LIMIT AS NRML_SELL_LIMIT,COVER_ORDER_LIMIT AS COVER_ORDER_LIMIT";
            MastQry += " ,BRACKET_ORDER_LIMIT AS BRACKET_ORDER_LIMIT,BU_CO_SENSITIVITY AS BU_CO_SENSITIVITY";
            MastQry += " ,BD_CO_SENSITIVITY AS BD_CO_SENSITIVITY,SU_CO_SENSITIVITY AS SU_CO_SENSITIVITY";
            MastQry += " ,SD_CO_SENSITIVITY AS SD_CO_SENSITIVITY,BU_BO_SENSITIVITY AS BU_BO_SENSITIVITY";
            MastQry += " ,BD_BO_SENSITIVITY AS BD_BO_SENSITIVITY,SU_BO_SENSITIVITY AS SU_BO_SENSITIVITY";
            MastQry += " ,SD_BO_SENSITIVITY AS SD_BO_SENSITIVITY,CO_FIXED_SENSITIVITY AS CO_FIXED_SENSITIVITY";
            MastQry += " ,BO_FIXED_SENSITIVITY AS BO_FIXED_SENSITIVITY,IS_MTF AS IS_MTF";

            if (AllRecords == true)
            {
                MastQry = MastQry + " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST ";
                string[] arr = new string[2];
                arr[0] = MastQry;
                arr[1] = "select count(*) RecordCount from DDW" + CurrUserObj.FirmNumber + ".DP_MST";
                MastQry = DBHelper.QueryCreator(arr);
            }
            else
            {
                if (!RecordNum.HasValue)
                {
                    MastQry = MastQry + " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST ";
                    if (!AllRecords)
                    {
                        MastQry += " rownum <= " + 1;
                    }
                    string[] arr = new string[2];
                    arr[0] = MastQry;
                    arr[1] = "select count(*) RecordCount from DDW" + CurrUserObj.FirmNumber + ".DP_MST";
                    MastQry = DBHelper.QueryCreator(arr);
                }
                else
                {
                    MastQry = MastQry + " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST rownum<= " + RecordNum;
                }
            }
            cmd = db.GetSqlStringCommand(MastQry);
            DBHelper.AddCursor(ref cmd, "RESULT");
            DBHelper.AddCursor(ref cmd, "PARM1");
            DataSetObj = db.ExecuteDataSet(cmd);
            if (cmd != null)
                cmd.Dispose();

            return DataSetObj;


        }

        public DataSet getdalDerivativeSearch(string lcFilter)
        {
            int Modi = 31;
            string masterName = "select " + (string.IsNullOrWhiteSpace(lcFilter) ? "" : "top " + lcFilter) + " * from DP_MST";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("CITRUS", masterName, Modi, "ACCOUNT_CD", "", "", 0, true);
            DataSet DataSetObj = new DataSet();
            DbCommand cmd = null;
            string MastQry = string.Empty;

            MastQry = " SELECT ";
            MastQry += " MKT_CD AS MKT_CODE ";
            MastQry += " ,SYMBOL AS SYMBOL_CD ";
            MastQry += " ,CAST(MKT_EXCHANGE_TOKEN AS INTEGER) AS EXCHANGE_TOKEN ";
            MastQry += " ,CAST(SCRIP_CD AS VARCHAR) AS SCRIP_CODE ";
            MastQry += " ,ISIN_CD AS ISIN_CODE ";
            MastQry += " ,SCRIP_NAME AS SCRIP_NAME ";
            MastQry += " ,SHORT_NAME AS SCRIP_SHORT_NAME ";
            MastQry += " ,SERIES_NAME AS SERIES_CODE ";
            MastQry += " ,EXPIRY_DT As EXPIRY_DATE ";
            MastQry += " ,ISSUE_LOT As ISSUE_LOT ";
            MastQry += " ,CREATED_DATE AS CREATED_DATE ";
            MastQry += " ,NO_DELIV_QTY AS NO_DELIV_QTY,BUY_SELL_IND AS BUY_SELL_IND,ACTIVE AS ACTIVE,SCRIP_TYPE AS SCRIP_TYPE,GUARANTEE_DATE AS GUARANTEE_DATE";
            MastQry += " ,CA_LEVY AS CA_LEVY,MIN_BROKERAGE AS MIN_BROKERAGE,BOOK_CLOSURE AS BOOK_CLOSURE";
            MastQry += " ,NO_DELIV_START AS NO_DELIV_START,NO_DELIV_END AS NO_DELIV_END";
            MastQry += " ,BID_QTY_FREEZE AS BID_QTY_FREEZE,OFFER_QTY_FREEZE AS OFFER_QTY_FREEZE";
            MastQry += " ,BID_PRC_FREEZE AS BID_PRC_FREEZE,OFFER_PRC_FREEZE AS OFFER_PRC_FREEZE";
            MastQry += " ,OPTION_TYPE AS OPTION_TYPE,STRIKE_PRICE AS STRIKE_PRICE";
            MastQry += " ,COMPANY_ID AS COMPANY_ID,BOND_ISSUER AS BOND_ISSUER";
            MastQry += " ,COUPON_PER AS COUPON_PER,MATURITY_YEAR AS MATURITY_YEAR";
            MastQry += " ,RECORD_DATE AS RECORD_DATE,MIN_QTY AS MIN_QTY";
            MastQry += " ,MX_THU_QTY AS MX_THU_QTY,MAX_QTY AS MAX_QTY";
            MastQry += " ,BUY_SETT_DATE AS BUY_SETT_DATE,SELL_SETT_DATE AS SELL_SETT_DATE";
            MastQry += " ,MARGIN_PERC AS MARGIN_PERC,SCHEME_CD AS SCHEME_CD,CONTRACT_TYPE AS CONTRACT_TYPE";
            MastQry += " ,MIN_FRANCTION_QTY AS MIN_FRANCTION_QTY,BENCHMARK_INDEX AS BENCHMARK_INDEX";
            MastQry += " ,MAIN_BOARD AS MAIN_BOARD,GROUP_ TABLE AS GROUP_TABLE,SUB_GROUP_TABLE AS SUB_GROUP_TABLE";
            MastQry += " ,MAIN_SCRIP_CD AS MAIN_SCRIP_CODE,EXCHANGE_STOCK_DETAIL AS EXCHANGE_STOCK_DETAIL";
            MastQry += " ,CM_MARGIN_PER AS CM_MARGIN_PER,COMPOSITION_INDEX AS COMPOSITION_INDEX";
            MastQry += " ,dbio_Tableno AS DBIO_TABLE_NO,dbio_Cdtableno AS DBIO_CD_TABLE_NO";
            MastQry += " ,CDSL_ISIN_CODE AS CDSL_ISIN_CODE,CDSL_ISIN_DATE AS CDSL_ISIN_DATE";
            MastQry += " ,CASE WHEN COALESCE(SIND_SCRIP_CODE,'')='' THEN '0000000' ELSE SIND_SCRIP_CODE END AS SIND_SCRIP_CODE ";
            MastQry += " ,NSDL_ISIN_CODE AS NSDL_ISIN_CODE,NSDL_ISIN_DATE AS NSDL_ISIN_DATE";
            MastQry += " ,FACE_VALUE AS FACE_VALUE,PO_COLLECTION AS PO_COLLECTION";
            MastQry += " ,FACE_VALUE_REVISE AS FACE_VALUE_REVISE,PO_BANK AS PO_BANK";
            MastQry += " ,TEST_SCHEME AS TEST_SCHEME,Ason_Date AS AS_ON_DATE";
            MastQry += " ,caim_ExerciseDate AS CA_EXERCISE_DATE,caim_ModifiedDate AS CA_MODIFIED_DATE";
            MastQry += " ,cacm_CompName AS CA_COMPANY_NAME,COMPANY_SHARE_CODE AS COMPANY_SHARE_CODE";
            MastQry += " ,caim_Scripcode AS CA_SCRIP_CODE,caim_SlibDate AS CA_SLIB_DATE";
            MastQry += " ,TRS_TRADE AS TRS_TRADE,SCRIP_DETAIL_MST AS SCRIP_DETAIL_MST";
            MastQry += " ,AUTOCODE AS AUTOCODE,T4T_TRADE As T4T_TRADE";
            MastQry += " ,BROKERAGE_RATE AS BROKERAGE_RATE,CALOCK AS CALOCK,LEVY_RATE AS LEVY_RATE";
            MastQry += " ,CA_SETTLE_CD AS CA_SETTLE_CD,SLIB_PROCESS_DATE AS SLIB_PROCESS_DATE";
            MastQry += " ,SLIB_REMARK_CD AS SLIB_REMARK_CODE,SLIB_SUB_REMARK_CD AS SLIB_SUB_REMARK_CODE";
            MastQry += " ,SLIB_REMARK_STATUS AS SLIB_REMARK_STATUS,CA_PAIID AS CA_PAIID";
            MastQry += " ,NDSL_CA_ISIN_CODE AS NSDL_CA_ISIN_CODE,CA_CONTRACT_CD AS CA_CONTRACT_CODE";
            MastQry += " ,REMARK_BLANK AS REMARK_BLANK,BILL_FLAG AS BILL_FLAG";
            MastQry += " ,GENERAL_TRADE AS GENERAL_TRADE,GTD_FROM_DT AS GTD_FROM_DATE";
            MastQry += " ,GTD_TO_DT AS GTD_TO_DATE,T2T_TRADE AS T2T_TRADE";
            MastQry += " ,EXCLUDE_STT AS EXCLUDE_STT,CRADEL_EXP_DAT AS CRADLE_EXP_DATE";
            MastQry += " ,GUARANTEE_FROM_DT AS GUARANTEE_FROM_DATE,GUARANTEE_TO_DT AS GUARANTEE_TO_DATE";
            MastQry += " ,RMS_FLAG AS RMS_FLAG,RMS_FEES_WAIV AS RMS_FEES_WAIV";
            MastQry += " ,AGRI_COMMODITY AS AGRI_COMMODITY,SCRIP_CAPTION AS SCRIP_CAPTION";
            MastQry += " ,NOWCGDESCRIPTION AS NOW_COMMODITY_DESCRIPTION,PHYSICAL AS PHYSICAL";
            MastQry += " ,cscm_TableNo AS CS_TABLE_NO,cscm_CdTableNo AS CS_CD_TABLE_NO";
            MastQry += " ,DEMATABLE As DEMATABLE";
            MastQry += " ,LEVY_RATE_SAUDA AS LEVY_RATE_SAUDA,LEVY_RATE_WO_ADJ AS LEVY_RATE_WO_ADJ";
            MastQry += " ,SLIB_SCRIP_CD_NDSL AS SLIB_SCRIP_CODE_NDSL,SLIB_SCRIP_CD_NSDL AS SLIB_SCRIP_CODE_NSDL";
            MastQry += " ,COMMODITY_TYPE AS COMMODITY_TYPE,GOLD_KARATS AS GOLD_KARATS";
            MastQry += " ,GOLD_HM2005 AS GOLD_HM2005,CO_CODE AS CO_CODE,BO_CODE AS BO_CODE,CO_SENSITIVITY AS CO_SENSITIVITY,BO_SENSITIVITY AS BO_SENSITIVITY,CO_LOWPRICERANGE AS CO_LOWPRICERANGE,CO_HIGHPRICERANGE AS CO_HIGHPRICERANGE,BO_LOWPRICERANGE AS BO_LOWPRICERANGE,BO_HIGHPRICERANGE AS BO_HIGHPRICERANGE";
            MastQry += " ,STKTYPE AS STKTYPE,BSEREMARK AS BSEREMARK,NSREMARK AS NSREMARK";
            MastQry += " ,BOC_REASON AS BOC_REASON,ACTIVE_REMARKS AS ACTIVE_REMARKS,COMMODITY_GRP AS COMMODITY_GRP";
            MastQry += " ,REMARKS AS REMARKS,COMODITY_ROUNDOFF AS COMMODITY_ROUND_OFF";
            MastQry += " ,UNIT_TYPE AS UNIT_TYPE,BROKERAGE_TYPE AS BROKERAGE_TYPE,RANGE1 AS RANGE1,RANGE2 AS RANGE2";
            MastQry += " ,RANGE3 AS RANGE3,BOND_EQUIVALENT_YIELD AS BOND_EQUIVALENT_YIELD,BOND_EMISSION_PRICE AS BOND_EMISSION_PRICE";
            MastQry += " ,BOND_ISSUE_PRICE AS BOND_ISSUE_PRICE,BOND_INTEREST_FREQ AS BOND_INTEREST_FREQ,BOND_EX_DIVIDEND_DATE AS BOND_EX_DIVIDEND_DATE";
            MastQry += " ,BOND_REDEMPTION_DATE AS BOND_REDEMPTION_DATE,BOND_PUT_OPTION_DATE AS BOND_PUT_OPTION_DATE";
            MastQry += " ,BOND_CALL_OPTION_DATE AS BOND_CALL_OPTION_DATE,BOND_REDEM_YIELD_ONDATE AS BOND_REDEM_YIELD_ON_DATE";
            MastQry += " ,BOND_PUT_YIELD AS BOND_PUT_YIELD,BOND_DELIVERY_DATE AS BOND_DELIVERY_DATE,BOND_DELVY_STARTDATE AS BOND_DELVY_START_DATE";
            MastQry += " ,BOND_MARGIN_HAIRCUT AS BOND_MARGIN_HAIRCUT,BOND_SECURITY AS BOND_SECURITY";
            MastQry += " ,TENURE_IN_DAYS AS TENURE_IN_DAYS,CUTOFF_DATE AS CUTOFF_DATE,CUTOFF_QUANTITY AS CUTOFF_QUANTITY";
            MastQry += " ,CUTOFF_AMOUNT AS CUTOFF_AMOUNT,ADD_USER AS ADD_USER,ADD_DATE AS ADD_DATE,EDIT_USER AS EDIT_USER";
            MastQry += " ,EDIT_DATE AS EDIT_DATE,TRADE_TYPE AS TRADE_TYPE,NRML_BUY_LIMIT AS NRML_BUY_LIMIT";
            MastQry += " ,NRML_SELL_LIMIT AS NRML_SELL_LIMIT,COVER_ORDER_LIMIT AS COVER_ORDER_LIMIT";
            MastQry += " ,BRACKET_ORDER_LIMIT AS BRACKET_ORDER_LIMIT,BU_CO_SENSITIVITY AS BU_CO_SENSITIVITY";
            MastQry += " ,BD_CO_SENSITIVITY AS BD_CO_SENSITIVITY,SU_CO_SENSITIVITY AS SU_CO_SENSITIVITY";
            MastQry += " ,SD_CO_SENSITIVITY AS SD_CO_SENSITIVITY,BU_BO_SENSITIVITY AS BU_BO_SENSITIVITY";
            MastQry += " ,BD_BO_SENSITIVITY AS BD_BO_SENSITIVITY,SU_BO_SENSITIVITY AS SU_BO_SENSITIVITY";
            MastQry += " ,SD_BO_SENSITIVITY AS SD_BO_SENSITIVITY,CO_FIXED_SENSITIVITY AS CO_FIXED_SENSITIVITY";
            MastQry += " ,BO_FIXED_SENSITIVITY AS BO_FIXED_SENSITIVITY,IS_MTF AS IS_MTF";
            MastQry += " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST";
            if (lcFilter != "")
            {
                if (lcFilter != "FALSE" && lcFilter != "CROSSJOIN")
                {
                    MastQry += " fetch first " + lcFilter + " rows only";
                }
                else
                {
                    if (lcFilter == "CROSSJOIN")
                    {
                        MastQry += " WHERE 1 = 2";
                    }
                    else
                    {
                        if (lcFilter == "FALSE")
                        {
                            MastQry = MastQry ?? "";
                        }
                    }
                }
            }

            MastQry += " order by EXPIRY_DATE ";

            cmd = db.GetSqlStringCommand(MastQry);
            DBHelper.AddCursor(ref cmd, "RESULT");
            DataSetObj = db.ExecuteDataSet(cmd);
            if (cmd != null)
                cmd.Dispose();

            return DataSetObj;


        }


        public DataTable CreateDematTable()
        {
            DataTable DematTable = new DataTable();//Creating DataTable
            DematTable.Columns.Add("DemateCode", typeof(string));
            DataRow AddDematRow = DematTable.Rows.Add("PHYSICAL");
            DataRow AddDematRow1 = DematTable.Rows.Add("");
            return DematTable;

        }

        public DataTable GetInstrument(int angel, int datasession, string alias, string mainstring, string sunstring, string backend)
        {
            dalLDClassLibrary objnew = new dalLDClassLibrary(CurrUserObj);
            DataTable dt = new DataTable();
            dt = objnew.GetInstrument(angel, datasession, alias, mainstring, sunstring, backend);
            return dt;
        }

        public DataSet GetdalExchangeLoad(Model.GetDerivativesMarket comp)
        {
            DataSet DataSetObj = new DataSet(); DbCommand cmd = null;
            string Qry = string.Empty;
            try
            {
                Qry = "SELECT ";
                Qry += "EXCHANGE_CD  AS EXCHANGE_CODE, SCRIP_CD AS SCRIP_CODE,BUY_CHALLAN_NO AS BUY_CHALLAN_NO,BUY_CHALLAN_DT AS BUY_CHALLAN_DATE,BUY_AMOUNT AS BUY_AMOUNT, BUY_QUANTITY AS BUY_QUANTITY,BUY_RATE AS BUY_RATE, SELL_CHALLAN_NO AS SELL_CHALLAN_NO,SELL_CHALLAN_DT AS   SELL_CHALLAN_DATE,SELL_AMOUNT AS SELL_AMOUNT,SELL_QUANTITY AS  SELL_QUANTITY,SELL_RATE AS  SELL_RATE ,PAYIN_ACCTYPE AS PAYIN_ACCTYPE ,SELL_ACCTYPE  AS SELL_ACCTYPE";
                Qry += "  FROM DDW" + CurrUserObj.FirmNumber + ".DP_REMFEE";
                string lcWhere = "" + " WHERE  PARTY_CD='" + (comp.CODE ?? "").Replace("'", "''") + "'";

                Qry += lcWhere;

                cmd = db.GetSqlStringCommand(Qry);
                DBHelper.AddCursor(ref cmd, "PARM1");

                DataSetObj = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return DataSetObj;
        }

        public DataSet ScripCode()
        {
            DataSet DataSetObj = new DataSet(); DbCommand cmd = null;
            string Qry = string.Empty;
            try
            {
                Qry = "SELECT CAST(SCRIP_CD  AS INTEGER) SCRIP_CODE FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST";
                cmd = db.GetSqlStringCommand(Qry);
                DBHelper.AddCursor(ref cmd, "PARM1");

                DataSetObj = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return DataSetObj;
        }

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


        public DataSet getDerivativeDetails(string lcMainString)
        {
            str = lcMainString;

            DataSet DataSetObj = new DataSet();
            DbCommand cmd = null;
            string MastQry = string.Empty;

            MastQry = " SELECT DISTINCT ";
            MastQry += " MKT_CD AS MKT_CODE ";
            MastQry += " ,SYMBOL AS SYMBOL_CD ";
            MastQry += " ,CAST(MKT_EXCHANGE_TOKEN AS INTEGER) AS EXCHANGE_TOKEN ";
            MastQry += " ,CAST(SCRIP_CD AS VARCHAR(20)) AS SCRIP_CODE ";
            MastQry += " ,ISIN_CD AS ISIN_CODE ";
            MastQry += " ,SCRIP_NAME AS SCRIP_NAME ";
            MastQry += " ,SHORT_NAME AS SCRIP_SHORT_NAME ";
            MastQry += " ,SERIES_NAME AS SERIES_NAME ";
            MastQry += " ,EXPIRY_DT AS EXPIRY_DATE ";
            MastQry += " ,ISSUE_LOT AS ISSUE_LOT ";
            MastQry += " ,CREATED_DATE AS CREATED_DATE ";
            MastQry += " ,NO_DELIV_QTY AS NO_DELIV_QTY,BUY_SELL_IND AS BUY_SELL_IND,ACTIVE AS ACTIVE,SCRIP_TYPE AS SCRIP_TYPE,GUARANTEE_DATE AS GUARANTEE_DATE";
            MastQry += " ,CA_LEVY AS CA_LEVY,MIN_BROKERAGE AS MIN_BROKERAGE,BOOK_CLOSURE AS BOOK_CLOSURE";
            MastQry += " ,NO_DELIV_START AS NO_DELIV_START,NO_DELIV_END AS NO_DELIV_END";
            MastQry += " ,BID_QTY_FREEZE AS BID_QTY_FREEZE,OFFER_QTY_FREEZE AS OFFER_QTY_FREEZE";
            MastQry += " ,BID_PRC_FREEZE AS BID_PRC_FREEZE,OFFER_PRC_FREEZE AS OFFER_PRC_FREEZE";
            MastQry += " ,OPTION_TYPE AS OPTION_TYPE,STRIKE_PRICE AS STRIKE_PRICE";
            MastQry += " ,COMPANY_ID AS COMPANY_ID,BOND_ISSUER AS BOND_ISSUER";
            MastQry += " ,COUPON_PER AS COUPON_PER,MATURITY_YEAR AS MATURITY_YEAR";
            MastQry += " ,RECORD_DATE AS RECORD_DATE,MIN_QTY AS MIN_QTY";
            MastQry += " ,MX_THU_QTY AS MX_THU_QTY,MAX_QTY AS MAX_QTY";
            MastQry += " ,BUY_SETT_DATE AS BUY_SETT_DATE,SELL_SETT_DATE AS SELL_SETT_DATE";
            MastQry += " ,MARGIN_PERC AS MARGIN_PERC,SCHEME_CD AS SCHEME_CD,CONTRACT_TYPE AS CONTRACT_TYPE";
            MastQry += " ,MIN_FRANCTION_QTY AS MIN_FRANCTION_QTY,BENCHMARK_INDEX AS BENCHMARK_INDEX";
            MastQry += " ,MAIN_BOARD AS MAIN_BOARD,GROUP_ TABLE AS GROUP_TABLE,SUB_GROUP_TABLE AS SUB_GROUP_TABLE";
            MastQry += " ,MAIN_SCRIP_CD AS MAIN_SCRIP_CODE,EXCHANGE_STOCK_DETAIL AS EXCHANGE_STOCK_DETAIL";
            MastQry += " ,CM_MARGIN_PER AS CM_MARGIN_PER,COMPOSITION_INDEX AS COMPOSITION_INDEX";
            MastQry += " ,dbio_Tableno AS DBIO_TABLE_NO,dbio_Cdtableno AS DBIO_CD_TABLE_NO";
            MastQry += " ,CDSL_ISIN_CODE AS CDSL_ISIN_CODE,CDSL_ISIN_DATE AS CDSL_ISIN_DATE";
            MastQry += " ,CASE WHEN COALESCE(SIND_SCRIP_CODE,'')='' THEN '0000000' ELSE SIND_SCRIP_CODE END AS SIND_SCRIP_CODE ";
            MastQry += " ,NSDL_ISIN_CODE AS NSDL_ISIN_CODE,NSDL_ISIN_DATE AS NSDL_ISIN_DATE";
            MastQry += " ,FACE_VALUE AS FACE_VALUE,PO_COLLECTION AS PO_COLLECTION";
            MastQry += " ,FACE_VALUE_REVISE AS FACE_VALUE_REVISE,PO_BANK AS PO_BANK";
            MastQry += " ,TEST_SCHEME AS TEST_SCHEME,Ason_Date AS AS_ON_DATE";
            MastQry += " ,caim_ExerciseDate AS CA_EXERCISE_DATE,caim_ModifiedDate AS CA_MODIFIED_DATE";
            MastQry += " ,cacm_CompName AS CA_COMPANY_NAME,COMPANY_SHARE_CODE AS COMPANY_SHARE_CODE";
            MastQry += " ,caim_Scripcode AS CA_SCRIP_CODE,caim_SlibDate AS CA_SLIB_DATE";
            MastQry += " ,TRS_TRADE AS TRS_TRADE,SCRIP_DETAIL_MST AS SCRIP_DETAIL_MST";
            MastQry += " ,AUTOCODE AS AUTOCODE,T4T_TRADE As T4T_TRADE";
            MastQry += " ,BROKERAGE_RATE AS BROKERAGE_RATE,CALOCK AS CALOCK,LEVY_RATE AS LEVY_RATE";
            MastQry += " ,CA_SETTLE_CD AS CA_SETTLE_CD,SLIB_PROCESS_DATE AS SLIB_PROCESS_DATE";
            MastQry += " ,SLIB_REMARK_CD AS SLIB_REMARK_CODE,SLIB_SUB_REMARK_CD AS SLIB_SUB_REMARK_CODE";
            MastQry += " ,SLIB_REMARK_STATUS AS SLIB_REMARK_STATUS,CA_PAIID AS CA_PAIID";
            MastQry += " ,NDSL_CA_ISIN_CODE AS NSDL_CA_ISIN_CODE,CA_CONTRACT_CD AS CA_CONTRACT_CODE";
            MastQry += " ,REMARK_BLANK AS REMARK_BLANK,BILL_FLAG AS BILL_FLAG";
            MastQry += " ,GENERAL_TRADE AS GENERAL_TRADE,GTD_FROM_DT AS GTD_FROM_DATE";
            MastQry += " ,GTD_TO_DT AS GTD_TO_DATE,T2T_TRADE AS T2T_TRADE";
            MastQry += " ,EXCLUDE_STT AS EXCLUDE_STT,CRADEL_EXP_DAT AS CRADLE_EXP_DATE";
            MastQry += " ,GUARANTEE_FROM_DT AS GUARANTEE_FROM_DATE,GUARANTEE_TO_DT AS GUARANTEE_TO_DATE";
            MastQry += " ,RMS_FLAG AS RMS_FLAG,RMS_FEES_WAIV AS RMS_FEES_WAIV";
            MastQry += " ,AGRI_COMMODITY AS AGRI_COMMODITY,SCRIP_CAPTION AS SCRIP_CAPTION";
            MastQry += " ,NOWCGDESCRIPTION AS NOW_COMMODITY_DESCRIPTION,PHYSICAL AS PHYSICAL";
            MastQry += " ,cscm_TableNo AS CS_TABLE_NO,cscm_CdTableNo AS CS_CD_TABLE_NO";
            MastQry += " ,DEMATABLE AS DEMATABLE";
            MastQry += " ,LEVY_RATE_SAUDA AS LEVY_RATE_SAUDA,LEVY_RATE_WO_ADJ AS LEVY_RATE_WO_ADJ";
            MastQry += " ,SLIB_SCRIP_CD_NDSL AS SLIB_SCRIP_CODE_NDSL,SLIB_SCRIP_CD_NSDL AS SLIB_SCRIP_CODE_NSDL";
            MastQry += " ,COMMODITY_TYPE AS COMMODITY_TYPE,GOLD_KARATS AS GOLD_KARATS";
            MastQry += " ,GOLD_HM2005 AS GOLD_HM2005,CO_CODE AS CO_CODE,BO_CODE AS BO_CODE,CO_SENSITIVITY AS CO_SENSITIVITY,BO_SENSITIVITY AS BO_SENSITIVITY,CO_LOWPRICERANGE AS CO_LOWPRICERANGE,CO_HIGHPRICERANGE AS CO_HIGHPRICERANGE,BO_LOWPRICERANGE AS BO_LOWPRICERANGE,BO_HIGHPRICERANGE AS BO_HIGHPRICERANGE";
            MastQry += " ,STKTYPE AS STKTYPE,BSEREMARK AS BSEREMARK,NSREMARK AS NSREMARK";
            MastQry += " ,BOC_REASON AS BOC_REASON,ACTIVE_REMARKS AS ACTIVE_REMARKS,COMMODITY_GRP AS COMMODITY_GRP";
            MastQry += " ,REMARKS AS REMARKS,COMODITY_ROUNDOFF AS COMMODITY_ROUND_OFF";
            MastQry += " ,UNIT_TYPE AS UNIT_TYPE,BROKERAGE_TYPE AS BROKERAGE_TYPE,RANGE1 AS RANGE1,RANGE2 AS RANGE2";
            MastQry += " ,RANGE3 AS RANGE3,BOND_EQUIVALENT_YIELD AS BOND_EQUIVALENT_YIELD,BOND_EMISSION_PRICE AS BOND_EMISSION_PRICE";
            MastQry += " ,BOND_ISSUE_PRICE AS BOND_ISSUE_PRICE,BOND_INTEREST_FREQ AS BOND_INTEREST_FREQ,BOND_EX_DIVIDEND_DATE AS BOND_EX_DIVIDEND_DATE";
            MastQry += " ,BOND_REDEMPTION_DATE AS BOND_REDEMPTION_DATE,BOND_PUT_OPTION_DATE AS BOND_PUT_OPTION_DATE";
            MastQry += " ,BOND_CALL_OPTION_DATE AS BOND_CALL_OPTION_DATE,BOND_REDEM_YIELD_ONDATE AS BOND_REDEM_YIELD_ON_DATE";
            MastQry += " ,BOND_PUT_YIELD AS BOND_PUT_YIELD,BOND_DELIVERY_DATE AS BOND_DELIVERY_DATE,BOND_DELVY_STARTDATE AS BOND_DELVY_START_DATE";
            MastQry += " ,BOND_MARGIN_HAIRCUT AS BOND_MARGIN_HAIRCUT,BOND_SECURITY AS BOND_SECURITY";
            MastQry += " ,TENURE_IN_DAYS AS TENURE_IN_DAYS,CUTOFF_DATE AS CUTOFF_DATE,CUTOFF_QUANTITY AS CUTOFF_QUANTITY";
            MastQry += " ,CUTOFF_AMOUNT AS CUTOFF_AMOUNT,ADD_USER AS ADD_USER,ADD_DATE AS ADD_DATE,EDIT_USER AS EDIT_USER";
            MastQry += " ,EDIT_DATE AS EDIT_DATE,TRADE_TYPE AS TRADE_TYPE,NRML_BUY_LIMIT AS NRML_BUY_LIMIT";
            MastQry += " ,NRML_SELL_LIMIT AS NRML_SELL_LIMIT,COVER_ORDER_LIMIT AS COVER_ORDER_LIMIT";
            MastQry += " ,BRACKET_ORDER_LIMIT AS BRACKET_ORDER_LIMIT,BU_CO_SENSITIVITY AS BU_CO_SENSITIVITY";
            MastQry += " ,BD_CO_SENSITIVITY AS BD_CO_SENSITIVITY,SU_CO_SENSITIVITY AS SU_CO_SENSITIVITY";
            MastQry += " ,SD_CO_SENSITIVITY AS SD_CO_SENSITIVITY,BU_BO_SENSITIVITY AS BU_BO_SENSITIVITY";
            MastQry += " ,BD_BO_SENSITIVITY AS BD_BO_SENSITIVITY,SU_BO_SENSITIVITY AS SU_BO_SENSITIVITY";
            MastQry += " ,SD_BO_SENSITIVITY AS SD_BO_SENSITIVITY,CO_FIXED_SENSITIVITY AS CO_FIXED_SENSITIVITY";
            MastQry += " ,BO_FIXED_SENSITIVITY AS BO_FIXED_SENSITIVITY,IS_MTF AS IS_MTF";
            MastQry += " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST";
            MastQry += " WHERE " + lcMainString + "";
           
            cmd = db.GetSqlStringCommand(MastQry);
            DBHelper.AddCursor(ref cmd, "RESULT");
            DataSetObj = db.ExecuteDataSet(cmd);

            if (cmd != null)
                cmd.Dispose();

            return DataSetObj;
        }
        public DataSet SearchDerivativeMarketDal(string lcSearchString, string lcSubString)
        {
            DataSet DataSetObj = new DataSet();
            DbCommand cmd = null;
            try
            {
                string masterName = "";
                masterName += " SELECT DISTINCT ";
                masterName += " MKT_CD AS MKT_CODE ";
                masterName += " ,SYMBOL AS SYMBOL_CD ";
                masterName += " ,CAST(MKT_EXCHANGE_TOKEN AS INTEGER) AS EXCHANGE_TOKEN ";
                masterName += " ,CAST(SCRIP_CD AS VARCHAR(20)) AS SCRIP_CODE ";
                masterName += " ,ISIN_CD AS ISIN_CODE ";
                masterName += " ,SCRIP_NAME AS SCRIP_NAME ";
                masterName += " ,SHORT_NAME AS SCRIP_SHORT_NAME ";
                masterName += " ,SERIES_NAME AS SERIES_NAME ";
                masterName += " ,EXPIRY_DT AS EXPIRY_DATE ";
                masterName += " ,ISSUE_LOT AS ISSUE_LOT ";
                masterName += " ,CREATED_DATE AS CREATED_DATE ";
                masterName = masterName + " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST";
                masterName += " where 1=1  ";
                if (lcSubString != "")
                {
                    if (lcSubString != "FALSE" & lcSubString != "CROSSJOIN")
                    {
                        masterName = masterName + " and " + lcSubString + " rows only";
                    }
                    else
                    {
                        if (lcSubString == "CROSSJOIN")
                        {
                            masterName += " AND 1 = 2";
                        }
                        else
                        {
                            if (lcSubString == "FALSE")
                            {
                                masterName = masterName ?? "";
                            }
                        }
                    }

                }
                masterName += " order by SCRIP_CD   ";


                cmd = db.GetSqlStringCommand(masterName);
                DBHelper.AddCursor(ref cmd, "RESULT");
                DataSetObj = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return DataSetObj;
        }

        public DataSet getDerivativePrinting()
        {
            DataSet DataSetObj = new DataSet(); DbCommand cmd = null;
            string MastQry = string.Empty;

            try
            {
                MastQry = "SELECT ";
                MastQry += " MKT_CD AS MKT_CODE,SYMBOL AS SYMBOL_CD,CAST(MKT_EXCHANGE_TOKEN AS INTEGER) AS EXCHANGE_TOKEN ";
                MastQry += " ,CAST(SCRIP_CD AS VARCHAR) AS SCRIP_CODE,ISIN_CD AS ISIN_CODE ,SCRIP_NAME AS SCRIP_NAME,SHORT_NAME AS SCRIP_SHORT_NAME,SERIES_NAME AS SERIES_CODE  ";
                MastQry += " ,EXPIRY_DT AS EXPIRY_DATE ,ISSUE_LOT AS ISSUE_LOT ,CREATED_DATE AS CREATED_DATE ";
                MastQry += " FROM DDW" + CurrUserObj.FirmNumber + ".DP_MST";
                MastQry += " WHERE " + str + "";

                str = string.Empty;
                cmd = db.GetSqlStringCommand(MastQry);
                DBHelper.AddCursor(ref cmd, "RESULT");
                DataSetObj = db.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return DataSetObj;
        }


    }
}
