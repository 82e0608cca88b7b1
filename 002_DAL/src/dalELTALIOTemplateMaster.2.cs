using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

namespace DAL
{
    /// <summary>
    /// Reads and saves the charge, tax and margin templates for one user. The constructor binds the
    /// database and the oLDConnect session to that user, and the save method uploads through that
    /// same session and closes it.
    /// </summary>
    public partial class dalELTALIOTemplateMaster : DalDispose
    {
        Database db;
        string lcErrString;
        Ldcommon.ldclasslibrary oLDConnect = null;
        Model.modUser moduser = null;
        DbCommand cmd = null;

        /// <summary>
        /// Sets up oLDConnect for the current user first, then gets the Database object from the
        /// same user. The upload in dalcTclTemplateMasterSave relies on that session.
        /// </summary>
        public dalELTALIOTemplateMaster(Model.modUser currUser)
        {
            oLDConnect = new Ldcommon.ldclasslibrary();
            moduser = currUser;
            string ocnstring = DBConnection.Initconnection(moduser, oLDConnect);
            db = DBHelper.GetDatabase(moduser);
        }

        /// <summary>
        /// This doubles each single quote so the value can sit inside a quoted SQL literal, for
        /// example O'Neil becomes O''Neil. The caller must wrap the result in single quotes itself.
        /// A null input returns null, which concatenates as nothing and gives ''.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataSet dalcTclTemplateMasterView(Int32? vRecordnumber, Boolean AllRecords, String tcCalledFor, out Int32 Count)
        {
            DataSet objDataSet = new DataSet();
            DbCommand cmd = null;
            String strSql = string.Empty;

            // The audit entry is written before the query is built, so every view call is logged,
            // even when the query later fails.
            try
            {
                int Tokenno = (int)AuditingInfo.AuditTokens.UpdateEltaLioTemplate;
                String tcAudittrail = "Update EltaLio Template for " + tcCalledFor + " ";
                new dalLDClassLibrary(moduser).OptionHistory(AuditingInfo.ReportName.BullonRatesMaster, tcAudittrail, Tokenno, "Admin", "", "", 0, true, 1); 
                 
                // Count is set to 0 here and never changed afterwards, so callers always receive
                // 0.
                Count = 0;
                strSql = "SELECT FFSCL.F21OPTION ,A.CALLEDFOR,A.COLUMNNAME,B.COLUMNVALUE,B.FIELDNAME,";
                strSql = strSql + " A.MASTERCODE CODE,A.MASTERID ID,A.NET_DUTY_FLAG,A.ROW_ORDER ";
                strSql = strSql + " FROM FOTEMPLATE_MASTER A ";
                strSql = strSql + " INNER JOIN FOTEMPLATE_DETAIL B ON A.MASTERID=B.MASTERID";
                strSql = strSql + " INNER JOIN FAFIRMSEGMENT FFSCL ON FFSCL.F21FIRMNUMB = B.FIRMNUMB AND FFSCL.F21SEGMENT = B.SEGMENT";

                // Without a record number, QueryCreator adds the ORDER BY. With a record number,
                // the integer is written straight into the SQL and no ordering is applied.
                if (!vRecordnumber.HasValue)
                {
                    if (!AllRecords)
                        strSql = strSql + " WHERE ";

                    strSql = DBHelper.QueryCreator(strSql.ToString(), " ORDER BY DESCRIPTION");
                }
                else
                {
                    strSql = strSql + " WHERE a.MASTERID = " + vRecordnumber;
                }

                // Both cursor parameters, cur and cur1, are bound before execution. The same pair
                // is bound in LoadExpiryDate.
                cmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "cur");
                DBHelper.AddCursor(ref cmd, "cur1");
                objDataSet = db.ExecuteDataSet(cmd);
             }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return objDataSet;
        }

        public DataSet dalcTclTemplateMasterGrid(Int32? InstTempID, String InstTempCode)
        {
            DataSet objDataSet = new DataSet();
            DbCommand cmd = null;
            StringBuilder selectClause = new StringBuilder();

            String strSql = string.Empty;
            try
            {
                selectClause.Append(" select 	B.MasterId InstTempID,");
                selectClause.Append(" 			A.MasterCode InstTempName,");
                selectClause.Append(" 			A.MasterCode InstTempCode,");
                selectClause.Append(" 			A.FinancialName FinName,");
                // A row is Active ('Y') only when the field is not CTT or IMP and its stored value
                // is not the text '0'. The comparison is on strings, so a value stored as '0.00'
                // still counts as active.
                selectClause.Append(" 			Case 	When FieldName NOT IN ('CTT','IMP') AND ColumnValue<>'0' ");
                selectClause.Append(" 					Then 'Y' ");
                selectClause.Append(" 					Else 'N' ");
                selectClause.Append(" 					End Active,");
                selectClause.Append(" 			GROUPING.MasterCode ParentTable,");
                selectClause.Append(" 			A.MASTERCODE FormCode,");
                selectClause.Append(" 			CASE 	WHEN TRIM(A.CALLEDFOR)='C' THEN 'Cash' ");
                selectClause.Append(" 					WHEN TRIM(A.CALLEDFOR)='D' THEN 'Demat' ");
                selectClause.Append(" 					END FormType,");
                selectClause.Append(" 			B.FIELDNAME,");
                selectClause.Append(" 			B.ID,");
                selectClause.Append(" 			B.MasterID,");
                selectClause.Append(" 			B.MasterID MasterValue,");
                // Precision is chosen by the stored ColumnName: 3 decimals for the first list, 4
                // for the second, 7 for RateAmount. Any other name keeps its own DATAOPTIONS. The
                // NOT IN test only changes the result when DATAOPTIONS is already VARCHAR2(25), so
                // it returns the same text it tested.
                selectClause.Append(" 			Case 	When ColumnName IN ('EquivalentRate','EquivalentRate_SectorLimit','Brokerage','MaxBrokerage','MaxBrokerage_TP','BrokerageFactor_FO','BrokerageFactor_CM','ServiceTax','SwingTax','CTTRate','Premium','ASL','Exposure') Then 'DEC(18,3)'");
                selectClause.Append(" 					When ColumnName IN ('DepositoryTransaction','ValuationRate','coff','ExpenseCom','IMP','ExpenseFO','IMP_CO','VaR_Standard','VaR_Upside','VaR_Downside','StampDuty','SecurityTransaction','TradeValue') then 'DEC(18,4)'");
                selectClause.Append(" 					When ColumnName IN ('RateAmount') Then 'DEC(18,7)'");
                selectClause.Append(" 					When ColumnName NOT IN ('EquivalentRate','DepositoryTransaction','ValuationRate','EquivalentRate_SectorLimit','Brokerage','MaxBrokerage',");
                selectClause.Append(" 					'MaxBrokerage_TP','BrokerageFactor_FO','BrokerageFactor_CM','coff','ServiceTax','SwingTax','ExpenseCom','ExpenseFO','IMP',");
                selectClause.Append(" 					'IMP_CO','CTTRate','StampDuty','SecurityTransaction','TradeValue') AND DATAOPTIONS='VARCHAR2(25)' Then 'VARCHAR2(25)'");
                selectClause.Append(" 					ELSE DATAOPTIONS");
                selectClause.Append("                  END DATAOPTIONS,");
                // The branches are tested top to bottom and the first match wins, so their order
                // decides the mapping. A name containing both "Turn Over Tax" and "Rate" maps to
                // ExpenseCom because that branch comes earlier. Any new pattern must go above
                // every broader pattern it overlaps, such as '%Rate%' or '%TRANSACTION%'.
                selectClause.Append(" 			Case 	When FieldName = 'CTT'  Then 'STT/CTT'");
                selectClause.Append(" 					When  FieldName='EquivalentRate_SectorLimit'");
                selectClause.Append(" 					Then 'EquivalentRate'");
                selectClause.Append(" 					When  FieldName='MaxBrokerage_TP'");
                selectClause.Append(" 					Then 'MaxBrokerage'");
                selectClause.Append(" 					WHEN TRIM(FieldName) ='DepositoryTransaction' THEN 'ASL'");
                selectClause.Append(" 					WHEN TRIM(FieldName) ='ValuationRate' THEN 'ADL'");
                selectClause.Append(" 					When  FieldName LIKE '%COFF%' THEN 'Coff'");
                selectClause.Append(" 					When  FieldName LIKE '%COFFEE%' THEN 'Coff'");
                selectClause.Append(" 					When  FieldName LIKE '%Turn Over Tax%' THEN 'ExpenseCom'");
                selectClause.Append(" 					When  FieldName LIKE '%Turn_Over_Tax%' THEN 'ExpenseCom'");
                selectClause.Append(" 					When  FieldName LIKE '%IPFT%' THEN 'ExpenseCom'");
                selectClause.Append(" 					When  FieldName LIKE '%IPFT%' THEN 'ExpenseCom'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Debit and Pledge Instruction%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT DEBIT AND PLEDGE INSTRUCTION%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Debit and Pledge Instruction%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Debit And Pledge Instruction%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Remat%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT REMAT%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat_Remat%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT_REMAT%' THEN 'DP'");
                selectClause.Append(" 					When  FieldName LIKE '%MPFT%' THEN 'ExpenseFO'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI Turn Over Fees%' THEN 'IMP'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_TURN_OVER_FEES%' THEN 'IMP'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI FEES%' THEN 'IMP'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_FEES%' THEN 'IMP'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI Turn_Over_Fees%' THEN 'IMP'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_TURN_OVER%' THEN 'IMP_CO'");
                selectClause.Append(" 					When  FieldName LIKE '%Rate%' THEN 'EquivalentRate'");
                selectClause.Append(" 					When  FieldName LIKE '%Factor%' THEN 'BrokerageFactor_CM'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Cutoff Exposure%' THEN 'Cutoff_Exposure'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Cutoff_Exposure%' THEN 'Cutoff_Exposure'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security Value%' THEN 'SecurityValue'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security_Value%' THEN 'SecurityValue'");
                selectClause.Append(" 					When  FieldName ='VaR_Limit' THEN 'VaR_Standard'");
                selectClause.Append(" 					When  FieldName='VaR Limit' THEN 'VaR_Standard'");
                selectClause.Append(" 					When  FieldName='VAR_Downside' THEN 'VaR_Downside'");
                selectClause.Append(" 					When  FieldName='VAR Downside' THEN 'VaR_Downside'");
                selectClause.Append(" 					When  FieldName='VAR_Upside' THEN 'VaR_Upside'");
                selectClause.Append(" 					When  FieldName='VAR Upside' THEN 'VaR_Upside'");
                selectClause.Append(" 					When  FieldName='Trade Value' THEN 'TradeValue'");
                selectClause.Append(" 					When  FieldName='UPSIDE RISK MARGIN' THEN 'VaR_Upside'");
                selectClause.Append(" 					When  FieldName='DOWNSIDE RISK MARGIN' THEN 'VaR_Downside'");
                selectClause.Append(" 					When  FieldName LIKE '%BASKET_MARGIN%' THEN 'BASKET_MARGIN'");
                selectClause.Append(" 					When  FieldName LIKE '%BASKET MARGIN%' THEN 'BASKET_MARGIN'");
                selectClause.Append(" 					When  FieldName='CLASS WISE INITIAL MARGIN' THEN 'VaR_Standard'");
                selectClause.Append(" 					When  FieldName='CASH COLLATERAL LIMIT' THEN 'CashCollateralLimit'");
                selectClause.Append(" 					When  FieldName='RISK_MANAGEMENT_CHARGE' THEN 'RISK_MANAGEMENT_CHARGE'");
                selectClause.Append(" 					When  FieldName LIKE '%EXPIRY%' THEN 'ExpiryValue'");
                selectClause.Append(" 					When  FieldName LIKE '%DELIVERY%' THEN 'DeliveryValue'");
                selectClause.Append(" 					When  FieldName LIKE '%BLOCKED%' THEN 'BlockedAmount'");
                selectClause.Append(" 					When  FieldName LIKE '%COMPENSATION%' THEN 'CompensationFund'");
                selectClause.Append(" 					When  FieldName LIKE '%COMPENSATION FUND%' THEN 'CompensationFund'");
                selectClause.Append(" 					When  FieldName LIKE '%COMPENSATIONFUND%' THEN 'CompensationFund'");
                selectClause.Append(" 					When  FieldName LIKE '%Premium Margin%' THEN 'PREMIUM_MARGIN'");
                selectClause.Append(" 					When  FieldName LIKE '%Mark To Market%' THEN 'MTM_VALUE'");
                selectClause.Append(" 					When  FieldName LIKE '%MTM%' THEN 'MTM_VALUE'");
                selectClause.Append(" 					When  FieldName = 'MTM Value ' THEN 'MTM_VALUE'");
                selectClause.Append(" 					When  FieldName='STAMP DUTY' THEN 'StampDuty'");
                selectClause.Append(" 					When  FieldName LIKE '%Security Transaction Tax%' THEN 'SecurityTransaction'");
                selectClause.Append(" 					When  FieldName LIKE '%SECURITY TRANSACTION TAX%' THEN 'SecurityTransaction'");
                selectClause.Append(" 					When  FieldName LIKE '%Securities_Transaction_Tax%' THEN 'SecurityTransaction'");
                selectClause.Append(" 					When  FieldName LIKE '%SECURITIES_TRANSACTION_TAX%' THEN 'SecurityTransaction'");
                selectClause.Append(" 					When  FieldName LIKE '%SERVICETAX%' THEN 'ServiceTax'");
                selectClause.Append(" 					When  FieldName LIKE '%SWINGTAX%' THEN 'SwingTax'");
                selectClause.Append(" 					When  FieldName LIKE '%SWING TAX%' THEN 'SwingTax'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION_CHARGE%' THEN 'TransactionCharge'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION CHARGE%' THEN 'TransactionCharge'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION%' THEN 'TransactionCharge'");
                selectClause.Append(" 					When 	FieldName LIKE '%VALUATIONCHARGES%'	Then 'ValuationCharges'");
                selectClause.Append(" 					When 	FieldName LIKE '%ADJUSTED_DELIVERY_LIMIT%'	Then 'ADJUSTED_DELIVERY_LIMIT'");
                selectClause.Append(" 					When 	FieldName LIKE '%ADJUSTED DELIVERY LIMIT%'	Then 'ADJUSTED_DELIVERY_LIMIT'");
                selectClause.Append(" 					WHEN FieldName='VALUATION_CHARGES' THEN 'VALUATION_CHARGES' ");
                selectClause.Append(" 					WHEN FieldName='Delivery_Margin' THEN 'Delivery_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Delivery_Margin_Value' THEN 'Delivery_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Delivery_Margin_Value_Percentage' THEN 'Delivery_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Delivery_Marging' THEN 'Delivery_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Exposure_Margin' THEN 'Exposure_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Exposure_Margin_Value' THEN 'Exposure_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Exposure_Margin_Value_Percentage' THEN 'Exposure_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Exposure_Marging' THEN 'Exposure_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Span_Margin' THEN 'Span_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Span_Margin_Value' THEN 'Span_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Span_Margin_Value_Percentage' THEN 'Span_Margin' ");
                selectClause.Append(" 					WHEN FieldName='Span_Marging' THEN 'Span_Margin' ");
                selectClause.Append(" 					WHEN FieldName='DEXP' THEN 'DEXP' ");
                selectClause.Append(" 					WHEN FieldName='DEFAULT ASSUMED EXCHANGE RATE' THEN 'DEFAULT ASSUMED EXCHANGE RATE' ");
                selectClause.Append(" 					ELSE B.FIELDNAME ");
                selectClause.Append("                END COLUMNNAME,");
                selectClause.Append(" 			NET_DUTY_FLAG,");
                // This CASE has no ELSE, so a field name that matches no branch gets a NULL
                // DataLength. Its branches are tested in order just like the COLUMNNAME mapping
                // above, and the two lists have to be kept in step by hand when a field is added.
                selectClause.Append(" 			Case 	When FieldName = 'CTT'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName='EquivalentRate_SectorLimit'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName='MaxBrokerage_TP'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					WHEN TRIM(FieldName) ='DepositoryTransaction' THEN '0'");
                selectClause.Append(" 					WHEN TRIM(FieldName) ='ValuationRate' THEN '0'");
                selectClause.Append(" 					When  FieldName LIKE '%COFFEE%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%COFF%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%Turn Over Tax%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Turn_Over_Tax%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%IPFT%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%IPFT%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Debit and Pledge Instruction%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT DEBIT AND PLEDGE INSTRUCTION%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat_Debit_and_Pledge Instruction%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT_DEBIT_AND_PLEDGE_INSTRUCTION%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Debit And Pledge Instruction%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat Remat%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT REMAT%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%Demat_Remat%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%DEMAT_REMAT%'");
                selectClause.Append(" 					Then '0'");
                selectClause.Append(" 					When  FieldName LIKE '%MPFT%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_TURN_OVER_FEES%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_FEES%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI Turn_Over_Fees%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI Turn Over Fees%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SEBI_FEES%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Rate%'");
                selectClause.Append(" 					Then '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Factor%' THEN '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Cutoff Exposure%' THEN '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Cutoff_Exposure%' THEN '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security Value%' THEN '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security_Value%' THEN '7'");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Limit%' THEN '4'");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR Limit%' THEN '4'");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Downside%' THEN '4'");
                selectClause.Append(" 					When FieldName LIKE '%VAR Downside%' THEN '4'");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Upside%' THEN '4'");
                selectClause.Append(" 					When FieldName LIKE '%VAR Upside%' THEN '4'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Trade Value%' THEN '4'");
                selectClause.Append(" 					When FieldName LIKE '%UPSIDE RISK MARGIN%' THEN '4'");
                selectClause.Append(" 					When FieldName LIKE '%DOWNSIDE RISK MARGIN%' THEN '4'");
                selectClause.Append(" 					When  FieldName LIKE '%BASKET_MARGIN%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%BASKET MARGIN%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%CLASS WISE INITIAL MARGIN%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When FieldName LIKE '%CASH COLLATERAL LIMIT%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%RISK_MANAGEMENT_CHARGE%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%EXPIRY%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%DELIVERY%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%BLOCKED_AMOUNT%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%COMPENSATIONFUND%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%COMPENSATION FUND%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When FieldName LIKE '%COMPENSATION%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Premium Margin%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When FieldName LIKE '%Mark To Market%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When FieldName LIKE '%MTM%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When FieldName ='MTM Value '");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Security Transaction Tax%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SECURITY TRANSACTION TAX%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%Securities_Transaction_Tax%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SECURITIES_TRANSACTION_TAX%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SERVICETAX%'");
                selectClause.Append(" 					Then '3'");
                selectClause.Append(" 					When  FieldName LIKE '%STAMP_DUTY%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%STAMP DUTY%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%SWINGTAX%'");
                selectClause.Append(" 					Then '3'");
                selectClause.Append(" 					When  FieldName LIKE '%SWING TAX%'");
                selectClause.Append(" 					Then '3'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION_CHARGE%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION CHARGE%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When  FieldName LIKE '%TRANSACTION%'");
                selectClause.Append(" 					Then '4'");
                selectClause.Append(" 					When 	FieldName LIKE '%VALUATIONCHARGES%'	Then '4'");
                selectClause.Append(" 					When 	FieldName LIKE '%ADJUSTED_DELIVERY_LIMIT%' Then '4'");
                selectClause.Append(" 					When 	FieldName LIKE '%ADJUSTED DELIVERY LIMIT%' Then '4'");
                selectClause.Append(" 					When FieldName LIKE '%VALUATION_CHARGES%' THEN '4' ");
                selectClause.Append(" 					WHEN FieldName LIKE '%Delivery_Margin%' THEN '7' ");
                selectClause.Append(" 					WHEN FieldName LIKE '%Exposure_Margin%' THEN '7' ");
                selectClause.Append(" 					WHEN FieldName LIKE '%Span_Margin%' THEN '4' ");
                selectClause.Append(" 					WHEN FieldName LIKE '%DEXP%' THEN '4' ");
                selectClause.Append(" 					WHEN FieldName LIKE '%ASSUMED EXCHANGE RATE%' THEN '4' ");
                selectClause.Append("  					END DataLength,");
                // Fifteen constant columns, a to o, are placed before CALLEDFOR. Changing how many
                // there are moves CALLEDFOR's position in the result.
                selectClause.Append(" 							'' a,");
                selectClause.Append(" 							'' b,");
                selectClause.Append(" 							'' c,");
                selectClause.Append(" 							'' d,");
                selectClause.Append(" 							'' e,");
                selectClause.Append(" 							'' f,");
                selectClause.Append(" 							'' g,");
                selectClause.Append(" 							'' h,");
                selectClause.Append(" 							'' i,");
                selectClause.Append(" 							'' j,");
                selectClause.Append(" 							'' k,");
                selectClause.Append(" 							'' l,");
                selectClause.Append(" 							'' m,");
                selectClause.Append(" 							'' n,");
                selectClause.Append(" 							'' o,");
                // Here CALLEDFOR comes from the detail segment, not from A.CALLEDFOR. Only C and D
                // give CASH or DEMAT, and every other segment gives NULL. The ORDER BY below
                // refers to this alias.
                selectClause.Append(" 							 CASE 	WHEN TRIM(segment)='C'  ");
                selectClause.Append(" 									THEN 'CASH'");
                selectClause.Append(" 									WHEN TRIM(segment)='D'  ");
                selectClause.Append(" 									THEN 'DEMAT'");
                selectClause.Append(" 							  	END CALLEDFOR");
                selectClause.Append(" 				FROM FOTEMPLATE_MASTER A");
                selectClause.Append(" 					INNER JOIN FOTEMPLATE_DETAIL B ON A.MASTERID = B.MASTERID ");
                // This is a left join, so templates without a ROW_GROUP still appear, with
                // ParentTable NULL.
                selectClause.Append(" 					LEFT OUTER JOIN FOTEMPLATE_MASTER GROUPING ON A.ROW_GROUP=GROUPING.MASTERID");
                selectClause.Append(" 					WHERE ");

                if (InstTempCode != null)
                    selectClause.Append(" A.MasterCode = '" + SqlLiteral(InstTempCode) + "'");

                 
                // The 14 is a column position, not a name: counting the select list (InstTempID 1
                // … MasterValue 12, DATAOPTIONS 13), position 14 is the mapped COLUMNNAME, so rows
                // sort by it descending. Adding or removing a column before COLUMNNAME silently
                // changes the sort key.
                selectClause.Append(" ORDER BY 14 DESC,CALLEDFOR ");
                strSql = selectClause.ToString();
                cmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "cur");
                objDataSet = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return objDataSet;
        }

        public DataSet dalcTClTemplateInstrumentID()
        {
            DataSet objDataSet = new DataSet();
            DbCommand cmd = null;
            StringBuilder selectClause = new StringBuilder();

            String strSql = string.Empty;
            try
            {
                selectClause.Append(" SELECT	INSTRUMENT_TYPE ");
                selectClause.Append(" FROM		FOTEMPLATE_MASTER ");
                // The firm number is converted to text and compared as a quoted string against
                // EXCHANGEID.
                selectClause.Append(" WHERE	    EXCHANGEID='" + SqlLiteral(Convert.ToString(moduser.FirmNumber)) + "' ");
                strSql = selectClause.ToString();
                cmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "cur");
                objDataSet = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return objDataSet;
        }

        /// <summary>
        /// Returns a fixed one-column table with the segments C, F and E, in that order.
        /// </summary>
        public DataTable CreateSymbolTable()
        {
            DataTable dtSet = new DataTable();
            dtSet.Columns.Add("Segment", System.Type.GetType("System.String"));
            DataRow dr = dtSet.Rows.Add(new object[] { "C" }); 
            DataRow dr1 = dtSet.Rows.Add(new object[] { "F" });
            DataRow dr2 = dtSet.Rows.Add(new object[] { "E" });
            return dtSet;
        }

        /// <summary>
        /// Takes only the first cell of the first row. An empty table makes Rows[0] throw an
        /// IndexOutOfRangeException.
        /// </summary>
        private Model.GetDirPath OutputLocation(DataTable objDataTable)
        {
            Model.GetDirPath objtcval = new Model.GetDirPath
            {
                DirPath = (String)(objDataTable.Rows[0][0].ToString())
            };

            return objtcval;
        }
        /// <summary>
        /// This is a relative path with a trailing backslash, so a file name can be appended to it
        /// directly.
        /// </summary>
        public string DirPath()
        {
            return "Output Files\\TempDownLoad\\";
        }

        public String dalcTclTemplateMasterSave(String FileName, String lcString, String UserAction, Model.GetDirPath tcOutputlocation)
        {
            String sRetval = null;
            string lretval = string.Empty;
            DbCommand cmd = null;
            try
            {
                // Only the "I" and "C" actions upload the file before the procedure runs. The
                // upload reports its failure through oLDConnect.gcErrormessage instead of
                // throwing, so that text is read back and turned into an exception. This stops the
                // audit entry and the procedure call when the upload fails.
                if (UserAction == "I" || UserAction == "C")
                {
                    String localDownloadpath = bllBase.getDownloadPath() + FileName;
                    string OCNSTRING = DBConnection.Initconnection(moduser, oLDConnect);
                    ftpservertransfer.WebRequestput.Serverfileupload("", localDownloadpath, FileName, oLDConnect);
                    // The result of Initconnection is replaced here by the error text that the
                    // upload left in oLDConnect.
                    OCNSTRING = oLDConnect.gcErrormessage;
                    if (ErrorHelper.HasError(OCNSTRING))
                        throw new Exception(OCNSTRING);
                }


                // lcString is pipe-delimited as code|field name|called-for, and at least three
                // parts are required. For example, "C01|Brokerage|Cash" gives P_CODE "C01",
                // P_FIELDNAME "Brokerage" and P_CALLEDFOR "C". Fewer parts, or an empty third
                // part, throws. That error is caught below and returned as the message.
                String[] sa = lcString.Split('|');
                // The audit entry is written before the stored procedure runs. It is therefore
                // recorded even when the procedure call then fails.
                int Tokenno = (int)AuditingInfo.AuditTokens.UpdateEltaLioTemplate;
                String tcAudittrail = "Update ELTALIO CalledFor = " + sa[0] + " UserAction = " +                    UserAction;
                new dalLDClassLibrary(moduser).OptionHistory(AuditingInfo.ReportName.BullonRatesMaster, tcAudittrail, Tokenno, "Admin", "", "", 0, true, 1); 

                // tcOutputlocation must not be null, because reading DirPath from it throws. That
                // error is caught below and returned as the message.
                cmd = db.GetStoredProcCommand("PROC_ELTALIO_TEMPLATE");
                // Only the first character of UserAction is passed. An empty UserAction makes
                // Substring throw, and the caught message is returned.
                db.AddInParameter(cmd, "P_FUNCTION", DbType.String, UserAction.Substring(0, 1));
                db.AddInParameter(cmd, "P_CODE", DbType.String, sa[0]);
                db.AddInParameter(cmd, "P_FIELDNAME", DbType.String, sa[1]);
                db.AddInParameter(cmd, "P_CALLEDFOR", DbType.String, sa[2].Substring(0, 1));
                db.AddInParameter(cmd, "P_FILENAME", DbType.String, FileName);
                db.AddInParameter(cmd, "P_INPUT_LOCATION", DbType.String, tcOutputlocation.DirPath);
                Int32 lc = db.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                sRetval = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                // Kill runs on every path, including after a caught exception, so each call to
                // this method ends with the oLDConnect session closed.
                DBConnection.Kill(oLDConnect);
            }
            return sRetval;
        }

        public DataSet LoadExpiryDate(String Segment)
        {
            DataSet objDataSet = new DataSet();
            DbCommand cmd = null;
            StringBuilder selectClause = new StringBuilder();

            string strSql = string.Empty;
            try
            {
                selectClause.Append(" select EXPIRYDATE");

                // Only HO, GO and DO select a source table. Segment must not be null, because
                // Equals is called on it.
                if (Segment.Equals("HO"))
                {

                    selectClause.Append(" FROM PMS_EQUATE_HOS ");
                }
                else if (Segment.Equals("GO"))
                    selectClause.Append(" FROM PMS_EQUATE_GOS ");

                else if (Segment.Equals("DO"))
                    selectClause.Append(" FROM PMS_EQUATE_DOS ");

                // GROUP BY EXPIRYDATE returns each expiry date once, however many contracts share
                // it.
                strSql = DBHelper.QueryCreator(selectClause.ToString(), " GROUP BY EXPIRYDATE  ");

                cmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "cur");
                DBHelper.AddCursor(ref cmd, "cur1");
                objDataSet = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return objDataSet;
        }

        public DataSet LoadEquateData(String Segment, String Code, String Symbol, String Series, String InstrumntName, String ExpiryDate, String OptionType, Int32 StrikePriceFrom, Int32 StrikePriceTo, Boolean DateChange)
        {
            DataSet objDataSet = new DataSet();
            DbCommand cmd = null;
            StringBuilder selectClause = new StringBuilder();

            string strSql = string.Empty;
            try
            {
                selectClause.Append(" SELECT B.MasterId InstTempID,A.MasterCode InstTempName,A.MasterCode InstTempCode,");
                selectClause.Append(" A.FinancialName FinName,Case When FieldName IN ('CTT') AND ColumnValue <> 'FALSE' THEN 'Y' ELSE 'N' END Active,");
                selectClause.Append(" 'EquivalentRate_SectorLimit' ParentTable,A.MASTERCODE FormCode,CASE WHEN TRIM(A.CALLEDFOR)='C' THEN 'Cash' ");
                selectClause.Append(" WHEN TRIM(A.CALLEDFOR)='D' THEN 'Demat' END FormType,B.FIELDNAME,B.ID,B.MasterID,B.ColumnName, NET_DUTY_FLAG FROM FOTEMPLATE_MASTER A ");
                selectClause.Append(" INNER JOIN FOTEMPLATE_DETAIL B ON A.MASTERID=B.MASTERID ");
                // The first half of the union leaves out the listed field names. Each entry must
                // match the stored FieldName exactly, because NOT IN compares whole values.
                selectClause.Append(" WHERE B.FieldName NOT IN ('Cutoff_Exposure','CTT','VAR LIMIT','STT','NET VALUE','TRADE VALUE','CIS','MCA COMP','MCA REIM COMP','MCA MORTGAGE','SECURITY VALUE','CTTRATE') ");
                selectClause.Append(" union ");

                selectClause.Append(" select 	TEMP.*,");
                selectClause.Append(" 			Case 	When FinName IN ('CTT') AND Active <>  'FALSE'");
                selectClause.Append(" 					Then 'Y'");
                selectClause.Append(" 					Else 'N'");
                selectClause.Append("                   End Active,");
                selectClause.Append(" 			ParentTable,");
                selectClause.Append(" 			FormCode,");
                selectClause.Append(" 			FormType,");
                selectClause.Append(" 			FieldName,");
                selectClause.Append(" 			FieldNameId,");
                selectClause.Append(" 			MasterId,");
                selectClause.Append(" 			ColumnName,");
                selectClause.Append(" 			NET_DUTY_FLAG ");
                selectClause.Append(" 	from	(");
                selectClause.Append(" 	SELECT	DISTINCT MasterId InstTempID,MasterCode InstTempName,MasterCode InstTempCode,FinancialName FinName,'Y' Active,ParentTable,FormCode,FormType,FIELDNAME,FIELDNAMEID,MasterId,ColumnName, NET_DUTY_FLAG ");
                selectClause.Append(" 	FROM    ( ");
                selectClause.Append(" 			SELECT DISTINCT B. ID ,A.MASTERID,A.MASTERID MasterId,A.MASTERCODE MasterCode,A.MASTERCODE InstTempCode,A.FINANCIALNAME, ");
                selectClause.Append(" 			A.FINANCIALNAME FinancialName,B.COLUMNVALUE,Case When FieldName NOT IN ('CTT','MaxBrokerage_TP','MARKET PRICE DIFFERENCES','INTERNATIONAL CONTRACTS','EQUIVALENT RATE 1','EQUIVALENT RATE 2','EquivalentRate_SectorLimit','STT','CIS','NOTIONAL OPTION P & L','NET VALUE','OTHER CHARGES','SECURITY VALUE','Coff') AND COLUMNVALUE <> 'FALSE' THEN 'Y' ELSE 'N' END Active, ");
                selectClause.Append(" 			B.FIELDNAME,B.COLUMNNAME ,B.ID FIELDNAMEID,GROUPING.MASTERCODE ParentTable,A.MASTERCODE FormCode, CASE WHEN TRIM(A.MASTERCODE)='C' THEN 'Cash' ");
                selectClause.Append(" 			WHEN TRIM(A.CALLEDFOR)='D' THEN 'Demat' END FormType ,  ");
                selectClause.Append(" 			FieldName,");
                // Unlike the grid query, this CASE ends with ELSE '1', so every field gets a
                // DataLength. Fields matched here get '' or '-', and every other field gets '1'.
                selectClause.Append(" 			Case 	When FieldName = 'CTT' Then '' ");
				selectClause.Append(" 					When FieldName = 'EquivalentRate_SectorLimit' Then ''");
                selectClause.Append(" 					When FieldName = 'EquivalentRate' Then '' ");
                selectClause.Append(" 					When FieldName = 'MaxBrokerage_TP' Then '' ");
                selectClause.Append(" 					When FieldName = 'Brokerage' Then ''");
                selectClause.Append(" 					When FieldName = 'MaxBrokerage' Then ''");
                selectClause.Append(" 					WHEN TRIM(FieldName) = 'DepositoryTransaction' THEN ''");
                selectClause.Append(" 					WHEN TRIM(FieldName) = 'ValuationRate' THEN ''");
                // Different spellings of the same name each need their own branch, because LIKE in
                // Oracle is case-sensitive under the default settings. For example, '%Rate%' does
                // not match "rate", which is why "Changed rate of STT" has a branch of its own.
                selectClause.Append(" 					When FieldName LIKE '%Turn Over Tax%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Turn_Over_Tax%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%IPFT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Demat Debit and Pledge instruction%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DEMAT DEBIT AND PLEDGE INSTRUCTION%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Demat_Debit_and_Pledge instruction%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DEMAT_DEBIT_AND_PLEDGE_INSTRUCTION%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Demat Debit And Pledge Instruction%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Demat Remat%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DEMAT REMAT%' THEN ''");
				selectClause.Append(" 					When FieldName LIKE '%Demat_Remat%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DEMAT_REMAT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%MTF_NET_CREDIT_BALANCE_VALUE%' THEN '-'");
                selectClause.Append(" 					When FieldName LIKE '%MTF NET CREDIT BALANCE VALUE%' THEN '-'");
                selectClause.Append(" 					When FieldName LIKE '%MPFT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%ADJUSTED DELIVERY LIMIT%' THEN ''");
				selectClause.Append(" 					When FieldName LIKE '%ADJUSTED_DELIVERY_LIMIT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SEBI_FEES%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SEBI_TURN_OVER_FEES%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SEBI Turn_Over_Fees%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SEBI Turn Over Fees%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Rate%' THEN '-'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Factor%' THEN '-'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security Value%' THEN '-'");
                selectClause.Append(" 					WHEN FieldName LIKE '%Security_Value%' THEN '-'");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Limit%' THEN ''");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR Limit%' THEN ''");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Downside%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%VAR Downside%' THEN ''");
                selectClause.Append(" 					WHEN FieldName LIKE '%VAR_Upside%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%VAR Upside%' THEN ''");
                selectClause.Append(" 					WHEN FieldName LIKE '%Trade Value%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%UPSIDE RISK MARGIN%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DOWNSIDE RISK MARGIN%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%BASKET MARGIN%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%BASKET_MARGIN%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%CLASS WISE INITIAL MARGIN%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%CASH COLLATERAL LIMIT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%RISK_MANAGEMENT_CHARGE%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%EXPIRY%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%DELIVERY%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%BLOCKED AMOUNT%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%COMPENSATIONFUND%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%COMPENSATION FUND%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%COMPENSATION%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Premium Margin%' THEN ''");
				selectClause.Append(" 					When FieldName LIKE '%VALUATION_CHARGES%' THEN ''");
				selectClause.Append(" 					When FieldName LIKE '%VALUATIONCHARGES%'	Then ''");
                selectClause.Append(" 					When FieldName LIKE '%Security Transaction Tax%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SECURITY TRANSACTION TAX%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%Securities_Transaction_Tax%' THEN ''");
                selectClause.Append(" 					When FieldName LIKE '%SECURITIES_TRANSACTION_TAX%' THEN ''");
                selectClause.Append(" 					When 	FieldName LIKE '%Changed rate of STT%'	Then ''");
                selectClause.Append(" 					Else '1'");
                selectClause.Append(" 			End	DataLength,");
                selectClause.Append(" 			'' a,");
                selectClause.Append(" 			'' b,");
                selectClause.Append(" 			'' c,");
                selectClause.Append(" 			'' d,");
                selectClause.Append(" 			'' e,");
                selectClause.Append(" 			'' f,");
                selectClause.Append(" 			'' g,");
                selectClause.Append(" 			'' h,");
                selectClause.Append(" 			'' i,");
                selectClause.Append(" 			'' j,");
                selectClause.Append(" 			'' k,");
                selectClause.Append(" 			'' l,");
                selectClause.Append(" 			'' m,");
                selectClause.Append(" 			'' n,");
                selectClause.Append(" 			'' o,");
                selectClause.Append(" 			CASE 	WHEN TRIM(A.CALLEDFOR)='C'");
                selectClause.Append(" 					THEN 'CASH'");
                selectClause.Append(" 					WHEN TRIM(A.CALLEDFOR)='D' THEN 'DEMAT'");
                selectClause.Append(" 					END CALLEDFOR, NET_DUTY_FLAG");
                selectClause.Append(" 			FROM FOTEMPLATE_MASTER A INNER JOIN FOTEMPLATE_DETAIL B");
                selectClause.Append(" 			ON A.MASTERID = B.MASTERID");
                selectClause.Append(" 			LEFT OUTER JOIN FOTEMPLATE_MASTER GROUPING");
                selectClause.Append(" 			ON A.ROW_GROUP=GROUPING.MASTERID");
                selectClause.Append("   	) ORDER BY 5 DESC,INSTTEMPCODE ");
                selectClause.Append(" 	) temp");
                
                // Each filter counts as present when it differs from string.Empty. Pass empty
                // strings, not null, for unused filters, because a null Code or Symbol is treated
                // as set and compares against ''. Segment must not be null, because Equals is
                // called on it.
                if (Code != string.Empty ||Symbol != string.Empty || Series != string.Empty || InstrumntName != string.Empty || 
                    ExpiryDate != string.Empty || OptionType != string.Empty || StrikePriceFrom > 0 || StrikePriceTo > 0 || Segment != string.Empty)
                    selectClause.Append(" WHERE ");

                // ctr counts the conditions already written, so every later condition is prefixed
                // with AND. A filter added here must follow the same pattern, or two conditions
                // will run together without AND.
                Int32 ctr = 0;

                if (Code != string.Empty)
                {
                    selectClause.Append(" CODE = '" + SqlLiteral(Code) + "'");
                    ctr++;
                }

                if (Symbol != string.Empty)
                {
                    if (ctr > 0)
                        selectClause.Append(" AND  SYMBOL = '" + SqlLiteral(Symbol) + "'");
                    else
                    {
                        selectClause.Append(" SYMBOL = '" + SqlLiteral(Symbol) + "'");
                        ctr++;
                    }
                }

                if (Series != string.Empty)
                {
                    if (ctr > 0)
                        selectClause.Append(" AND  SERIES = '" + SqlLiteral(Series) + "'");
                    else
                    {
                        selectClause.Append(" SERIES = '" + SqlLiteral(Series) + "'");
                        ctr++;
                    }
                }

                if (InstrumntName != string.Empty)
                {
                    if (ctr > 0)
                        selectClause.Append(" AND  EXCHANGEINSTRUMENTNAME = '" + SqlLiteral(InstrumntName) + "'");
                    else
                    {
                        selectClause.Append(" EXCHANGEINSTRUMENTNAME = '" + SqlLiteral(InstrumntName) + "'");
                        ctr++;
                    }
                }

                // The expiry date filter applies only to the HO, GO and DO segments and is ignored
                // for any other segment. The text must parse with the DD-MON-YYYY format mask.
                if (Segment.Equals("HO") || Segment.Equals("GO") || Segment.Equals("DO"))
                {
                    if (ExpiryDate != string.Empty)
                    {
                        if (ctr > 0)
                            selectClause.Append(" AND  EXPIRYDATE = TO_DATE('" + SqlLiteral(ExpiryDate) + "','DD-MON-YYYY')");
                        else
                        {
                            selectClause.Append(" EXPIRYDATE = TO_DATE('" + SqlLiteral(ExpiryDate) + "','DD-MON-YYYY')");
                            ctr++;
                        }
                    }
                }

                if (OptionType != string.Empty)
                {
                    if (ctr > 0)
                        selectClause.Append(" AND  OPTIONTYPE = '" + SqlLiteral(OptionType) + "'");
                    else
                    {
                        selectClause.Append(" OPTIONTYPE = '" + SqlLiteral(OptionType) + "'");
                        ctr++;
                    }
                }

                // The BETWEEN clause is added when either bound is positive, and both bounds are
                // then used as given. With only StrikePriceFrom set, StrikePriceTo is still
                // written as '0'.
                if (StrikePriceFrom > 0 || StrikePriceTo > 0)
                {
                    if (ctr > 0)
                        selectClause.Append(" AND  STRIKEPRICE BETWEEN '" + StrikePriceFrom.ToString() + "' AND '" + StrikePriceTo.ToString() + "'");
                    else
                    {
                        selectClause.Append(" STRIKEPRICE BETWEEN '" + StrikePriceFrom.ToString() + "' AND '" + StrikePriceTo.ToString() + "'");
                        ctr++;
                    }
                }
                // For HO, GO and DO this step only adds the joining "and" or a blank. The
                // condition itself is appended after it as OPTIONTYPE in ('CA','PA'). Segment E
                // adds only whitespace here.
                if (Segment.Equals("HO"))
                {
                    if (ctr > 0)
                        selectClause.Append(" and ");
                    else
                    {
                        selectClause.Append("  ");
                        ctr++;
                    }
                }
                else if (Segment.Equals("GO"))
                {
                    if (ctr > 0)
                        selectClause.Append(" and ");

                    else
                    {
                        selectClause.Append("  ");
                        ctr++;
                    }
                }
                else if (Segment.Equals("DO"))
                {
                    if (ctr > 0)
                        selectClause.Append(" and ");

                    else
                    {
                        selectClause.Append(" ");
                        ctr++;
                    }
                }
                else if (Segment.Equals("E"))
                {
                    if (ctr > 0)
                        selectClause.Append("  ");
                    else
                    {
                        selectClause.Append(" ");
                        ctr++;
                    }
                }

                // For HO, GO and DO this condition is always appended, so those segments only
                // return rows with option type CA or PA.
                if (Segment.Equals("HO") || Segment.Equals("GO") || Segment.Equals("DO"))
                {
                    selectClause.Append(" OPTIONTYPE in ('CA','PA')");
                }

                strSql = selectClause.ToString();
                cmd = db.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd, "cur");
                objDataSet = db.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return objDataSet;
        }

        /// <summary>
        /// Returns the success constant when the procedure completes, and the exception message
        /// otherwise. This method uses the class-level cmd field, not a local command.
        /// </summary>
        public string UpdateInstruTempDetails(Model.InstruTempDetailsParams objInstruTempDetParam)
        { 
            String lretval = Constants.INPUT_DATA_BASED_EXECUTION_SUCCESS_MESSAGE; 

            try
            {
                String lc5 = "PROC_UPDATE_FOTEMPLATE_DETAILS";

                cmd = db.GetStoredProcCommand(lc5);
                db.AddInParameter(cmd, "P_STRTEMPLIST", DbType.String, objInstruTempDetParam.strTempList);
                // strInstruId is sent as P_CASHORDEMAT.
                db.AddInParameter(cmd, "P_CASHORDEMAT", DbType.String, objInstruTempDetParam.strInstruId);
                db.AddInParameter(cmd, "P_FIELDNAME", DbType.String, objInstruTempDetParam.strFieldName);
                db.AddInParameter(cmd, "P_COLUMNVALUE", DbType.String, objInstruTempDetParam.strVal);
                db.AddInParameter(cmd, "P_DBLVALUE", DbType.Double, objInstruTempDetParam.dblVal);
                Int32 lc = db.ExecuteNonQuery(cmd);
                return lretval;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            
        }
    }

}
