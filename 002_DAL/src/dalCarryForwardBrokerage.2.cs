using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Model;

using System.ServiceModel.Channels;
using System.Data.Common;
using System.Data.OleDb;

namespace DAL
{
    public partial class dalCarryForwardBrokerage : DalDispose
    {
        private Database _currDB;
        Ldcommon.ldclasslibrary ldclib = null;
        public dalCarryForwardBrokerage(modUser vCurrUserObj)
        {

            ldclib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _currDB = DBHelper.GetDatabase(CurrUserObj);
            string Chkconnection = DBConnection.Initconnection(CurrUserObj, ldclib, "");
        }

        modUser CurrUserObj { get; set; }

        public DataSet GetCarryForwardBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsDataSet = new DataSet();
            DataTable dtDataTable = new DataTable();
            DbCommand objCommand = null;
            String lcQuery = string.Empty;
            try
            {

                Count = 0;
                lcQuery = Resources.Resource.QryGetCarryForwardBrokerage;
                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerageCommon;

                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_WhrTxt;
                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_AndTxt;

                if (!vRecordnumber.HasValue)
                {

                    lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_AndTxtFor_OrgtRecNo + CurrUserObj.FirmNumber + "'";
                    lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_FirstRecord;
                    //if user select only one txt box
                    if (!AllRecords)
                    {
                        //single Txt Box 
                        lcQuery = lcQuery + Resources.Resource.WhrCondition_RecordNumber;
                    }

                    lcQuery = DBHelper.QueryCreator(new string[] { lcQuery, Resources.Resource.QryGetCarryForwardBrokerage_OrderBy + CurrUserObj.FirmNumber + "'" });

                }

                else if (SearchRecord)
                {
                    lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_AndTxtFor_OrgtRecNo + CurrUserObj.FirmNumber + "'";

                    lcQuery = lcQuery + " AND AB_CARRYFORWARD_BROKERAGE.IC_BROK_CODE='" + (lcOownCode ?? string.Empty).Replace("'", "''") + "'";
                }
                else
                {
                    lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_AndTxtFor_OrgtRecNo + CurrUserObj.FirmNumber + "'";
                    lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerage_LastChangeTimestamp + vRecordnumber + " ";

                }

                objCommand = _currDB.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref objCommand, "odbBrokVehicle");
                DBHelper.AddCursor(ref objCommand, "odbContractBrokVehicle");
                dsDataSet = _currDB.ExecuteDataSet(objCommand);

                if (dsDataSet.Tables[0].Rows.Count > 0)
                {
                    lcQuery = "";
                    lcQuery += "select to_char((trunc(max(a2.ic_financial_timestamp),'MI'))-730190,'999999999990.9999') LastChangeTimestamp"; ;
                    lcQuery += " From ab_carryforward_brokerage a2";
                    lcQuery += " Where a2.ic_orgt_recno = '" + CurrUserObj.FirmNumber + "'";
                    lcQuery += " AND a2.ic_sopk_code = '" + dsDataSet.Tables[0].Rows[0][0] + "'";
                    lcQuery += " having max(a2.ic_financial_timestamp) is not null";

                    dtDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    dsDataSet.Tables.Add(dtDataTable);
                }


            }
            finally
            {
                if (objCommand != null) objCommand.Dispose();
            }

            return dsDataSet;
        }


        public DataSet GetCarryForwardBrokerageOtherDetails()
        {

            DataSet dsLookup = new DataSet();
            DbCommand objCommand = null;

            String lcQuery = string.Empty;

            try
            {
                string[] myQuery = new string[] { "select ab_rollover_brokerage.st_orgt_recno,markrm4uy_accounting.is_financial_year from ab_rollover_brokerage, markrm4uy_accounting where ab_rollover_brokerage.ST_ORGT_RECNO = markrm4uy_accounting.IS_ORGT_RECNO and ab_rollover_brokerage.ST_ORGT_RECNO = '" + CurrUserObj.FirmNumber + "'" };
                lcQuery += DBHelper.QueryCreator(myQuery);

                objCommand = _currDB.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref objCommand, "odbcursor");
                dsLookup = _currDB.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null) objCommand.Dispose();
            }
            return dsLookup;
        }

        public DataTable GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtCarryForwardBrowse = null;
            String lcQuery = string.Empty;
            try
            {

                if (tcMainstring.Trim() != string.Empty)
                {
                    String[] TextArr = tcMainstring.Split(new string[] { ",'" }, StringSplitOptions.None);

                    if (TextArr[0].Trim() != string.Empty && TextArr[1].Trim() != string.Empty)
                    {
                        tcMainstring = "NVL(AB_CARRYFORWARD_BROKERAGE.IC_BROK_CODE,' ')||' - '||AB_CARRYFORWARD_BROKERAGE.IC_BROK_NAME >= '" + TextArr[0] + "' AND NVL(AB_CARRYFORWARD_BROKERAGE.IC_BROK_CODE,' ')||' - '||AB_CARRYFORWARD_BROKERAGE.IC_BROK_NAME <= '" + TextArr[1] + "'";
                    }
                }

                lcQuery = Resources.Resource.QryGetCarryForwardBrokerageBrowse_Col;
                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerageBrowse_FrmTbl;
                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerageBrowse_WhrCndtn;
                lcQuery = lcQuery + CurrUserObj.FirmNumber;
                lcQuery = lcQuery + Resources.Resource.SubString_Fourth;
                lcQuery = lcQuery + Resources.Resource.AndString;
                lcQuery = lcQuery + " " + tcMainstring + " ";
                lcQuery = lcQuery + Resources.Resource.QryGetCarryForwardBrokerageBrowse_OrderBy;

                dtCarryForwardBrowse = ldclib.Ld_Datatable(lcQuery);
                p_Error = ldclib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new System.Exception(p_Error);
                return dtCarryForwardBrowse;
            }
            finally
            {
                DBConnection.Kill(ldclib);
            }
        }

        public string GetCarryForwardBrokerageUpdate(CarryForwardBrokerageParam vCarryForwardBrokerageParam, string UserAction)
        {


            string Status = null;
            DbCommand objCommand = null;
            try
            {

                if (UserAction == ModuleConstants.StrEdit || UserAction == Ldconfiguration.Constants.ConstUserActionDelete || UserAction == Ldconfiguration.Constants.ConstUserActionAdd)
                {


                    String lcVoucherDesc = "Brok Code-" + vCarryForwardBrokerageParam.icbrokcode + "   User Action -" + (UserAction == ModuleConstants.StrEdit ? Ldconfiguration.Constants.ConstUserActionUpdate : UserAction == Ldconfiguration.Constants.ConstUserActionDelete ? Ldconfiguration.Constants.ConstUserActionDelete : Ldconfiguration.Constants.ConstUserActionCreate) + "  ";

                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AB_CARRYFORWARD_BROKERAGE", lcVoucherDesc, 23, Ldconfiguration.Constants.ConstOptMenuCarryForwardBrok, "", "", 0, true, 1);

                    objCommand = _currDB.GetStoredProcCommand("USP_CARRYFORWARD_BROKERAGE");
                    _currDB.AddInParameter(objCommand, "@V_ICFIRMNUMBER", DbType.String, vCarryForwardBrokerageParam.icfirmnumber);
                    _currDB.AddInParameter(objCommand, "@V_ICFINANCIALYEAR", DbType.String, vCarryForwardBrokerageParam.icfinancialyear);
                    _currDB.AddInParameter(objCommand, "@V_ICUSERACTION", DbType.String, vCarryForwardBrokerageParam.icuseraction);
                    _currDB.AddInParameter(objCommand, "@V_ICBROKCODE", DbType.String, vCarryForwardBrokerageParam.icbrokcode.Trim());
                    _currDB.AddInParameter(objCommand, "@V_ICBROKNAME", DbType.String, vCarryForwardBrokerageParam.icbrokname);
                    _currDB.AddInParameter(objCommand, "@V_ICBROKDEFAULT", DbType.String, vCarryForwardBrokerageParam.icbrokdefault);
                    _currDB.AddInParameter(objCommand, "@V_INCONTRACTBROK", DbType.String, vCarryForwardBrokerageParam.incontractbrok);
                    _currDB.AddInParameter(objCommand, "@V_ICBROKDETAIL", DbType.String, vCarryForwardBrokerageParam.icbrokdetail);

                }


                int liRowAffected = _currDB.ExecuteNonQuery(objCommand);
                Status = Ldconfiguration.Constants.ConstScuess;           

                return Status;
            }
            catch (Exception exp)
            {
                Status = exp.Message;

            }

            finally
            {
                if (objCommand != null) objCommand.Dispose();
            }
            return Status;
        }

    }
}
