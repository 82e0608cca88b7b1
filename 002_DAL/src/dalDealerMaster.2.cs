using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalDealerMaster : DalDispose
    {
        private Database moDatabase = null;

        private Model.modUser CurrUserObj { get; set; }

        ldclasslibrary mLLibrary = null;

        public dalDealerMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);

            mLLibrary = new ldclasslibrary();
        }


        public DataSet GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {
            DataSet TmpDs = new DataSet();
            DataTable tbldata = new DataTable();
            DataTable cntTable = new DataTable();
            DbCommand cmdCheck = null;

            Ldcommon.ldclasslibrary llobjclass = new Ldcommon.ldclasslibrary();
            string lcConnection = DBConnection.Initconnection(CurrUserObj, llobjclass, "");

            string lcQry = string.Empty;
            string lcloginfilter = llobjclass.Loginoperatorfilter("gensubmaster", "gm", 1, true);


            try
            {
                Count = 0;
                SearchRecNo = 0;

                // Total Search Count

                if (vRecordnumber is null && !AllRecords)
                {
                    lcQry = "SELECT count(*) FROM votmasters vm JOIN gensubmaster gm ON gm.brcode = vm.icbrcode WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' " + lcloginfilter;
                    cntTable = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);
                    if (cntTable.Rows.Count > 0)
                        Count = Convert.ToInt32(cntTable.Rows[0][0]);
                }


                // Header Select


                if (AllRecords) // all records
                {
                    lcQry = "";
                    lcQry += "SELECT vm.idno,vm.votcode,vm.details,vm.details1,vm.details2,vm.location,vm.titrangestring,vm.amount,gsm.brname,gsm1.marginflag ";
                    lcQry += "FROM votmasters vm ";
                    lcQry += "LEFT JOIN gensubmaster gsm on gsm.brcodeuuid = vm.icbrcodeuuid ";
                    lcQry += "LEFT JOIN gensubmaster gsm1 on gsm1.brcodeuuid = vm.glbrcodeuuid ";
                    lcQry = lcQry + "WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' " + lcloginfilter;
                    lcQry += " ORDER BY vm.idno ";
                    tbldata = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);
                    TmpDs.Tables.Add(tbldata);
                }
                else  // record wise (individual record)
                {
                    // Column Selection
                    lcQry = "";
                    lcQry += "SELECT ld.idno,ld.dccode,ld.dcname,ld.details,ld.details1,ld.details2,(SELECT brname FROM gensubmaster WHERE brcodeuuid = ld.dempanelno) AS dempanelno,ld.dcaddress1,ld.dcaddress2,ld.dcaddress3,ld.dccity,ld.dcpincode,ld.dcstate,ld.dccountry,ld.interexchangecode,ld.exchangetype,ld.dcemail,ld.dccc,ld.dcbcc,ld.dcdocpath ";
                    lcQry += "FROM laserdealer ld ";
                    lcQry = lcQry + "WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                    lcQry = lcQry + lcloginfilter + " ";
                    lcQry += "ORDER BY ld.idno ";

                    // Record wise condition
                    if (vRecordnumber is null)
                        lcQry += "LIMIT 1 ";
                    else
                    {
                        if (SearchRecord)
                            lcQry += "AND votcode = '" + lcOownCode?.Replace("'", "''") + "' ";
                        else
                            lcQry += "LIMIT 1 OFFSET " + vRecordnumber;

                    }

                    cntTable = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);

                    // Used for Search Record Condition
                    if (cntTable.Rows.Count > 0 & SearchRecord)
                        SearchRecNo = Convert.ToInt32(cntTable.Rows[0][2]);


                    // Execute The Data when Record Count Found
                    if (cntTable.Rows.Count > 0)
                    {

                        // Column Selection
                        lcQry = "";
                        lcQry += "SELECT (SELECT brname FROM gensubmaster WHERE brcodeuuid = vm.icbrcodeuuid) AS icbrname,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.icdealercodeuuid) AS icdealername, ";
                        lcQry += "(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.glledgeruuid) AS gldealername,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.cbledgeruuid) AS cbdealername, ";
                        lcQry += "vm.idno AS idno,vm.icfirmnumber,vm.icfinancialyear,vm.votcode,vm.details,vm.details1,vm.details2,vm.location,vm.amount,vm.titrangestring, ";
                        lcQry += "(SELECT brname FROM gensubmaster WHERE brcodeuuid = vm.glbrcodeuuid) AS glbrname,vm.margingroup,vm.actasfoacode,vm.bohfoacode,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.fofoacodeuuid) AS fofoacode,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.cfofoacodeuuid) AS cfofoacode,vm.complexbrspcharges,vm.complexbrsppercentage,(SELECT brname FROM gensubmaster WHERE brcodeuuid = vm.inglbrcodeuuid) AS inglbrname, ";
                        lcQry += "vm.inglfinyear,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.ingldcodeuuid) AS ingldcode,(SELECT dcname FROM gensubmaster WHERE brcodeuuid = vm.ingcbdcodeuuid) AS ingcbdcode,vm.ingldledgerstring,vm.ingcbledgerstring ";
                        lcQry += "FROM votmaster vm ";
                        lcQry = lcQry + "WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                        lcQry = lcQry + lcloginfilter + " ";
                        lcQry = lcQry + "AND vm.divisioncode = '" + cntTable.Rows[0][0]?.ToString() + "' ";

                        tbldata = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);

                        if (tbldata.Rows.Count > 0)
                        {
                            TmpDs.Tables.Add(tbldata);

                            // Column Selection
                            lcQry = "";
                            lcQry += "SELECT vm.idno AS idno,(SELECT brname FROM gensubmaster WHERE brcodeuuid = vm.icproductcolluuid) AS icproductcolluuid,vm.icproductcollstring,(SELECT brname FROM gensubmaster WHERE brcodeuuid = vm.icctclcolluuid) AS icctclcolluuid,vm.icctclcollstring ";
                            lcQry = lcQry + "FROM votmaster vm WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                            lcQry = lcQry + "AND vm.divisioncode = '" + cntTable.Rows[0][0]?.ToString() + "' ";

                            tbldata = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);

                            if (tbldata != null)
                            {
                                TmpDs.Tables.Add(tbldata);
                            }

                            // Column Selection

                            lcQry = "";
                            lcQry += "SELECT flag1,flag2,flag3,flag4,flag5,flag1con,flag2con,flag3con,flag4con,flag5con,flag1def,flag2def,flag3def,flag4def,flag5def ";
                            lcQry += "FROM votflags_def vmd WHERE vmd.firmnumber = '" + CurrUserObj.FirmNumber + "' ";
                            lcQry = lcQry + "AND vmd.divisioncode = '" + cntTable.Rows[0][0]?.ToString() + "' ";

                            tbldata = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);

                            if (tbldata != null)
                            {
                                TmpDs.Tables.Add(tbldata);
                            }


                        }
                    }

                    if (SearchRecord == true && TmpDs.Tables.Count == 0)
                        throw new Exception("Search Dealer Doesn't Exist !..");
                }

            }
            finally
            {
                if (cmdCheck != null)
                    cmdCheck.Dispose();
            }

            return TmpDs;
        }

        /// <summary>
        /// Get The Dealer Master View Table
        /// </summary>
        /// <returns></returns>
        public DataTable GetDealerMasterTable(string tcMainString, string tcSubString)
        {
            DataTable objDataTable = null;

            Ldcommon.ldclasslibrary llobjclass = new Ldcommon.ldclasslibrary();
            string lcConnection = DBConnection.Initconnection(CurrUserObj, llobjclass, "");

            var lcQry = string.Empty;
            var lcKey = string.Empty;

            try
            {
                //  Column Selection
                lcQry += "SELECT vm.idno,vm.votcode,vm.details,vm.details1,vm.details2,vm.location,vm.titrangestring,vm.amount,gsm.brname,gsm1.marginflag ";
                lcQry += "FROM votmasters vm ";
                lcQry += "LEFT JOIN gensubmaster gsm on gsm.brcodeuuid = vm.icbrcodeuuid ";
                lcQry += "LEFT JOIN gensubmaster gsm1 on gsm1.brcodeuuid = vm.glbrcodeuuid ";
                lcQry += "WHERE vm.icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                lcQry += llobjclass.Loginoperatorfilter("gensubmaster", "gm", 1, true);


                if (!string.IsNullOrEmpty(tcSubString))
                {
                    lcQry += " " + tcSubString + " ";
                }
                if (!string.IsNullOrEmpty(tcMainString))
                {
                    lcQry += "LIMIT " + tcMainString + " OFFSET 1 ";
                }

                objDataTable = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcQry, true);

                lcKey = mLLibrary.gcErrormessage;

                if (objDataTable.Rows.Count <= 0 || !string.IsNullOrWhiteSpace(lcKey))
                {
                    if (!string.IsNullOrWhiteSpace(lcKey)) { if (ErrorHelper.HasError(lcKey)) throw (new Exception(lcKey)); }
                    else
                    {
                        lcKey = "Sorry! something went wrong Please Try Again ..";
                        throw (new Exception(lcKey));
                    }
                }
            }
            finally
            {
                DBConnection.Kill(mLLibrary);
            }

            return objDataTable;
        }

        public string Loginoperatorfilter(string tcTableName, string tcBrCode, int tnSoftwareType, bool llAndCondition)
        {
            Ldcommon.ldclasslibrary llobjclass = new Ldcommon.ldclasslibrary();
            string lcConnection = DBConnection.Initconnection(CurrUserObj, llobjclass, "");

            string cfilterStr = llobjclass.Loginoperatorfilter(tcTableName, tcBrCode, tnSoftwareType, llAndCondition);


            return cfilterStr;
        }

        /// <summary>
        /// Get the Dealer Master Update for Insert , Update and delete Mentioned UserAction
        /// </summary>
        /// <param name="vDealerMasterParam"></param>
        /// <returns></returns>
        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction)
        {
            string objString = null;

            DbCommand objCmd = null;

            try
            {
                // Activity Log History

                string titlename = "Add_" + vDealerMasterParam.icdealercode + "_" + vDealerMasterParam.icdealername + " " + UserAction;
                string screenName = "DEALER MASTER";
                int menuID = 1362;

                var llObjLibrary = new dalLDClassLibrary(CurrUserObj);
                llObjLibrary.OptionHistory(screenName, titlename, menuID, "", "", "", 0, true, 1);

                if (UserAction == "ADD" || UserAction == "EDIT")
                {

                    objCmd = moDatabase.GetStoredProcCommand("sp_In_Ld_dealermaster_clobal");
                    moDatabase.AddInParameter(objCmd, "@in_firmnumber", System.Data.DbType.String, vDealerMasterParam.icfirmnumber);
                    moDatabase.AddInParameter(objCmd, "@in_financialyear", System.Data.DbType.String, vDealerMasterParam.icfinancialyear);
                    moDatabase.AddInParameter(objCmd, "@in_useraction", System.Data.DbType.String, vDealerMasterParam.icuseraction);
                    moDatabase.AddInParameter(objCmd, "@in_dealercode", System.Data.DbType.String, vDealerMasterParam.icdealercode);
                    moDatabase.AddInParameter(objCmd, "@in_dealername", System.Data.DbType.String, vDealerMasterParam.icdealername);
                    moDatabase.AddInParameter(objCmd, "@in_address1", System.Data.DbType.String, vDealerMasterParam.icaddress1);
                    moDatabase.AddInParameter(objCmd, "@in_address2", System.Data.DbType.String, vDealerMasterParam.icaddress2);
                    moDatabase.AddInParameter(objCmd, "@in_address3", System.Data.DbType.String, vDealerMasterParam.icaddress3);
                    moDatabase.AddInParameter(objCmd, "@in_city", System.Data.DbType.String, vDealerMasterParam.iccity);
                    moDatabase.AddInParameter(objCmd, "@in_pincode", System.Data.DbType.Int32, vDealerMasterParam.inpincode);
                    moDatabase.AddInParameter(objCmd, "@in_country", System.Data.DbType.String, vDealerMasterParam.iccountry);
                    moDatabase.AddInParameter(objCmd, "@in_brcode", System.Data.DbType.String, vDealerMasterParam.icbrcode);
                    moDatabase.AddInParameter(objCmd, "@in_state", System.Data.DbType.String, vDealerMasterParam.icstate);
                    moDatabase.AddInParameter(objCmd, "@in_frontcode", System.Data.DbType.String, vDealerMasterParam.icfrontcode);
                    moDatabase.AddInParameter(objCmd, "@in_fofrontcode", System.Data.DbType.String, vDealerMasterParam.icfofrontcode);
                    moDatabase.AddInParameter(objCmd, "@in_curfofrontcode", System.Data.DbType.String, vDealerMasterParam.iccurfofrontcode);
                    moDatabase.AddInParameter(objCmd, "@in_productstring", System.Data.DbType.String, vDealerMasterParam.icproductstring);
                    moDatabase.AddInParameter(objCmd, "@in_ctclstring", System.Data.DbType.String, vDealerMasterParam.icctclstring);
                    moDatabase.AddInParameter(objCmd, "@in_default", System.Data.DbType.Int32, vDealerMasterParam.indefault);
                    moDatabase.AddInParameter(objCmd, "@in_email", System.Data.DbType.String, vDealerMasterParam.icemail);
                    moDatabase.AddInParameter(objCmd, "@in_ctclipaddress", System.Data.DbType.String, vDealerMasterParam.iccctclipaddress);
                    moDatabase.AddInParameter(objCmd, "@in_category", System.Data.DbType.Int32, vDealerMasterParam.incategory);
                    moDatabase.AddInParameter(objCmd, "@in_mapping", System.Data.DbType.Int32, vDealerMasterParam.inmapping);
                    moDatabase.AddInParameter(objCmd, "@in_fsharepercent", System.Data.DbType.Double, vDealerMasterParam.infsharepercent);
                    moDatabase.AddInParameter(objCmd, "@in_ssharepercent", System.Data.DbType.Double, vDealerMasterParam.inssharepercent);
                    moDatabase.AddInParameter(objCmd, "@in_emailcc", System.Data.DbType.String, vDealerMasterParam.icemailcc);
                    moDatabase.AddInParameter(objCmd, "@in_emailbcc", System.Data.DbType.String, vDealerMasterParam.icemailbcc);
                    moDatabase.AddInParameter(objCmd, "@in_mobile", System.Data.DbType.String, vDealerMasterParam.icmobile);
                    moDatabase.AddInParameter(objCmd, "@in_inactive", System.Data.DbType.String, vDealerMasterParam.ininactive);

                }

                else if (UserAction == "DEL")
                {

                    objCmd = moDatabase.GetStoredProcCommand("sp_ID_Ld_dealermaster_clobal");
                    moDatabase.AddInParameter(objCmd, "@in_firmnumber", System.Data.DbType.String, vDealerMasterParam.icfirmnumber);
                    moDatabase.AddInParameter(objCmd, "@in_financialyear", System.Data.DbType.String, vDealerMasterParam.icfinancialyear);
                    moDatabase.AddInParameter(objCmd, "@in_dealercode", System.Data.DbType.String, vDealerMasterParam.icdealercode);


                }
                int inScalar = moDatabase.ExecuteNonQuery(objCmd);

                objString = "Success";
                return objString;


            }
            catch (Exception ex)
            {
                objString = "Failed - " + ex.Message;
            }
            finally
            {


                if (objCmd != null)
                    objCmd.Dispose();

            }
            return objString;
        }



    }
}
