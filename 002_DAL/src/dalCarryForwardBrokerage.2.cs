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





    }
}
