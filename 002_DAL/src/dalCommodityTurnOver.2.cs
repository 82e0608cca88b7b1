using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;

using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using Ldcommon;
using System.ServiceModel.Channels;
using MySql.Data.MySqlClient;

namespace DAL
{
    public partial class dalCommodityTurnOver : DalDispose
    {
        private Database _DataBase;
        private Model.modUser _currUserObj;
         Ldcommon.ldclasslibrary Ld = null;
       
        public dalCommodityTurnOver(Model.modUser vCurrUserObj)
        {
            Ld = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            _DataBase = DBHelper.GetDatabase(CurrUserObj);

            string ExceptionText = DBConnection.Initconnection(CurrUserObj, Ld, string.Empty);
        }
        private Model.modUser CurrUserObj { get { return _currUserObj; } set { _currUserObj = value; } }
      /// <summary>
      /// Fill commodityTo_turnOver table 
      /// </summary>
        public DataSet GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsCommoditySpecific = new DataSet();
            DataTable dtCommoditySpecificfields = new DataTable();
            DbCommand dbCommand = null;
            string qry = string.Empty;
            string lcSearchOrigiCode = null;
            string lcSearchCategory = null;
            try
            {
                Count = 0;

                qry = "SELECT  ICCommodityTurnOverCode,ICscripcode,ICCommodityDesc,ICChargeon,ICComTurnDetails,";
                qry = qry + "ICOriginalCode,ICFirmNumber,ICUserId,ICCreationDate,";
                qry = qry + "ICLastUpdate,ICAuthenticate,ICActionTag from commodity_turnover where ";
                qry = qry + "(ICORiginalcode, ICCreationDate) ";
                qry = qry + "IN (SELECT ICORiginalcode,max(ICCreationDate) from commodity_turnover ";

                if (!vRecordnumber.HasValue)
                {
                    qry = qry + "where icFirmnumber = '" + CurrUserObj.FirmNumber + "'";


                    qry = qry + " group by ICOriginalcode)";
                    qry = qry + " and icActiontag != 'DELETE' and icFirmnumber = '" + CurrUserObj.FirmNumber + "'";

                    qry = qry + " ORDER BY ICORiginalCode, ICCreationDate ";
                    if (!AllRecords)
                    {
                        qry = qry + "  LIMIT 0, 1000";

                    }
                    qry = DBHelper.QueryCreator(new string[] { qry, " select count(*) from Commodity_TurnOver IH " + "where ICFirmnumber ='" + CurrUserObj.FirmNumber + "'" });

                }

                else
                {

                    if (SearchRecord)
                    {
                        string[] tcArray = lcOownCode.Split(new string[] { SharedClass.Delimiter }, StringSplitOptions.None);

                        if (tcArray[0] != string.Empty & tcArray[1] != string.Empty)
                        {


                            qry = qry + "where icFirmnumber = '" + CurrUserObj.FirmNumber + "'";
                            qry = qry + " group by ICOriginalcode)";
                            lcSearchOrigiCode = tcArray[0];
                            lcSearchCategory = tcArray[1];
                            qry = qry + "AND ih.ICOrigicode = @pcSearchOrigicode";
                            qry = qry + " AND ih.ICCategory = @pcSearchCategory";

                            qry = qry + " and icActiontag != 'DELETE' and icFirmnumber = '" + CurrUserObj.FirmNumber + "'";
                            qry = qry + " ORDER BY ICORiginalCode, ICCreationDate ";
                        }
                    }
                    else
                    {
                        qry = qry + "where icFirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        qry = qry + " group by ICOriginalcode)";
                        qry = qry + " and icActiontag != 'DELETE' and icFirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        qry = qry + "ORDER BY ICORiginalCode, ICCreationDate ";

                        qry = qry + " limit " + vRecordnumber + ",500";
                    }

                }

                dbCommand = _DataBase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref dbCommand, "CurIHRecord");
                DBHelper.AddCursor(ref dbCommand, "CurRecCount");
                if (lcSearchOrigiCode != null)
                {
                    _DataBase.AddInParameter(dbCommand, "@pcSearchOrigicode", DbType.String, lcSearchOrigiCode);
                    _DataBase.AddInParameter(dbCommand, "@pcSearchCategory", DbType.String, lcSearchCategory);
                }

                dsCommoditySpecific = _DataBase.ExecuteDataSet(dbCommand);


                if (dsCommoditySpecific.Tables[0].Rows.Count > 0)
                {
                    qry = "";

                    qry = qry + " SELECT ICOrigicode,ICOwnername,ICcategory FROM  ( ";
                    qry = qry + " SELECT b.ICOrigicode,b.ICOwnername,b.ICcategory ";
                    qry = qry + " FROM   ( ";
                    qry = qry + " SELECT * FROM   ( ";
                    qry = qry + " SELECT ICOrigicode,ICOwnername,ICcategory FROM   ownbank ";
                    qry = qry + " WHERE  icFirmnumber = '" + CurrUserObj.FirmNumber + "' ";



                    qry = qry + " AND    ICcategory = '" + dsCommoditySpecific.Tables[0].Rows[0][0]?.ToString() + "' ";


                    qry = qry + " AND    icActiontag != 'DELETE' ";

                    qry = qry + " ORDER BY ICOwnername   ) a ";

                    qry = qry + " UNION  ALL ";

                    qry = qry + " SELECT * FROM   ( ";
                    qry = qry + " SELECT * FROM   own_user ";

                    qry = qry + " WHERE  ICFirmnumber = '" + CurrUserObj.FirmNumber + "'";

                    qry = qry + " AND    ICCategory = '" + dsCommoditySpecific.Tables[0].Rows[0][2]?.ToString() + "'";

                    qry = qry + " AND    ICActiontag != 'DELETE'";
                    qry = qry + " ORDER BY ICOwnername  ) x ";
                    qry = qry + " ) b ";
                    qry = qry + " ) xyz ";



                    dtCommoditySpecificfields = new dalLDClassLibrary(CurrUserObj).LD_DataTable(qry, true);

                    dsCommoditySpecific.Tables.Add(dtCommoditySpecificfields);
                }
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();

            }

            return dsCommoditySpecific;
        }

        /// <summary>
        /// Get other details of commodity turnover
        /// </summary>
        public DataSet GetCommodityTurnOverOtherDetails()
        {
            DataSet dsOtherDetails = new DataSet();
            DbCommand dbCommand = null;
            string qry = string.Empty;
            string[] queries = new string[1];
            try
            {
                queries[0] = "" + CurrUserObj.FirmNumber + "'";
                qry += DBHelper.QueryCreator(queries);

                dbCommand = _DataBase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref dbCommand, "");

                dsOtherDetails = _DataBase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return dsOtherDetails;
        }

        /// <summary>
        /// Get data of filtererd data
        /// </summary>
        public DataTable GetCommodityTurnOverBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {

            
            DataTable Browse_table = null;
            string qry = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] tcArray = tcMainstring.Split(new string[] { SharedClass.Delimiter }, StringSplitOptions.None);
                    if (tcArray[0].Trim() != string.Empty & tcArray[1].Trim() != string.Empty)
                    {
                        tcMainstring = "(ICOrigicode = '" + MySqlHelper.EscapeString(tcArray[0]) + "'" + " AND ICCategory = '" + MySqlHelper.EscapeString(tcArray[1]) + "'" + ")";
                    }
                }



                if (tcSubString.Trim() != string.Empty)
                {
                    switch (tcSubString.Trim())
                    {
                        case "[ALL OWN BANK]":
                            tcSubString = "all";

                            break;
                        case "[ALL OWN USER]":
                            tcSubString = "all";
                            break;
                        default:
                            break;
                    }



                }


                qry = " SELECT  ICCommodityTurnOverCode,ICscripcode,ICCommodityDesc,ICChargeon,ICComTurnDetails,";
                qry += " ICOriginalCode,ICFirmNumber,ICUserId,ICCreationDate,";
                qry = qry + " ICLastUpdate,ICAuthenticate,ICActionTag from commodity_turnover where ";
                qry = qry + "(ICORiginalcode, ICCreationDate) ";
                qry = qry + "IN (SELECT ICORiginalcode,max(ICCreationDate) from commodity_turnover ";

                qry = qry + "where icFirmnumber = '" + CurrUserObj.FirmNumber + "'  group by ICOriginalcode)";
                qry = qry + " and icActiontag != 'DELETE' and icFirmnumber = '" + CurrUserObj.FirmNumber + "'";
                qry = qry + " ORDER BY ICORiginalCode, ICCreationDate ";
                qry = qry + " limit 0, 1000 ";

                qry = qry + " @ " + tcMainstring + " @ ";
                qry = qry + " @ " + tcSubString + " @ ";

                

                Browse_table = Ld.Ld_Datatable(qry);
                p_Error = Ld.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                return Browse_table;
            }
            finally
            {
                DBConnection.Kill(Ld);
            }

        }

        /// <summary>
        /// Saves the commodity turnover record for the user action
        /// </summary>
        public string GetCommodityTurnOverUpdate(Model.CommodityTurnOverParam vCommoditySpecificParam, string UserAction)
        {
            string errMessage = null;
            DbCommand dbCommand = null;

            try
            {

                if (UserAction == "Add" || UserAction == "NEW" || UserAction == "EDIT")

                {
                    string lcRemarks = "ICcommodityturnover :" + vCommoditySpecificParam.iccturnovercode
                                     + ",ICScriptCode :" + vCommoditySpecificParam.icscripcode
                                     + ".  Added by user : " + (UserAction == "Add" ? "Old Software" : UserAction == "NEW" ? "New Software" : "Edited in New Software") + ".";

                    string lcOptioncode = "CMDTO";
                    int lnOptionType = 1996;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOptioncode, lcRemarks, lnOptionType, "", "", "", 0, true, 1);

                    dbCommand = _DataBase.GetStoredProcCommand("cmdtOMMODITYTURNOVER_ADDDATA");
                    _DataBase.AddInParameter(dbCommand, "pcUserAction", DbType.String, vCommoditySpecificParam.icuseraction);
                    _DataBase.AddInParameter(dbCommand, "pcFirmnumber", DbType.String, vCommoditySpecificParam.icfirmnumber);
                    _DataBase.AddInParameter(dbCommand, "pcCommodityTurnOvercode", DbType.String, vCommoditySpecificParam.iccturnovercode);
                    _DataBase.AddInParameter(dbCommand, "pcscripcode", DbType.String, vCommoditySpecificParam.icscripcode);
                    _DataBase.AddInParameter(dbCommand, "pcCommodityDesc", DbType.String, vCommoditySpecificParam.iccommoditydesc);
                    _DataBase.AddInParameter(dbCommand, "pcChargeon", DbType.String, vCommoditySpecificParam.icchargeon);
                    _DataBase.AddInParameter(dbCommand, "pcCommodityDetails", DbType.String, vCommoditySpecificParam.iccomturndetails);
                   

                }
                int recordsAffected = _DataBase.ExecuteNonQuery(dbCommand);

                errMessage = "Save";
                return errMessage;

            }
            catch (Exception e)
            {
                errMessage = e.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return errMessage;
        }

    }
}
