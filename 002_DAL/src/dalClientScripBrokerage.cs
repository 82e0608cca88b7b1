using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;


namespace DAL
{
    public partial class dalClientScripBrokerage
    {
        private modUser CurrUserObj { get; set; }
        Database MyDB;


        Ldcommon.ldclasslibrary lib = null;
     
          

        public dalClientScripBrokerage(modUser vCurrUserObj)
        {
            lib = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            MyDB = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, lib, "");

        }

        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        public DataSet GetClientScripBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, string lcScripCode)
        {
            DataSet MyDataSet = new DataSet();
            DataTable MyTable = new DataTable();
            Ldcommon.ldclasslibrary liblocal = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, liblocal, "");


            System.Data.Common.DbCommand cmdselect = null;
            string lcQuery = string.Empty;

            try
            {
                Count = 0;
                lcQuery = "select trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                lcQuery += " ,blm_main.icclientcode ,scm.clientname as icclientname ,blm_main.cbmscripcode ,bsm.scripname as icscripname,to_char(blm_main.vadate,'DD/MM/YYYY') as vadate , blm_main.vano,Blm_main.icfirmnumber ";
                lcQuery += " ,Blm_main.livaperc ,Blm_main.cbmnetbrokperc ,Blm_main.cbmcabroklunit ,Blm_main.cbmbroklunit";

                if (vRecordnumber == null)
                {
                    lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'   || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                    lcQuery += " ,cmm.icname as firmName  ";
                    lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                    lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                    lcQuery += "  from blm_main ";
                    lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                    lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                    lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                    lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                    lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";

                    if (!AllRecords)
                    {
                        lcQuery += " where   blm_main.deleted_status=false ";
                    }

                    string[] Str = new string[2];
                    Str[0] = lcQuery;
                    Str[1] = " where  blm_main.deleted_status=false  and blm_main.Icfirmnumber='" + CurrUserObj.FirmNumber + "' " + liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                    lcQuery = DBHelper.QueryCreator(Str);
                }
                else
                {
                    //********Search Mode************
                    if (SearchRecord == true)
                    {
                        lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'   || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                        lcQuery += " ,cmm.icname as firmName  ";
                        lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                        lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                        lcQuery += "  from blm_main ";
                        lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                        lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                        lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                        lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                        lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";
                        if (lcOownCode.Trim() != string.Empty & lcScripCode.Trim() != string.Empty)
                        {



                            lcQuery += " where   blm_main.deleted_status=false And blm_main.IIMSOwnerCode = '" + SqlText(lcOownCode) + "' And blm_main.IIMSScripCode ='" + SqlText(lcScripCode) + "' ";
                        }

                    }
                    else
                    {

                        lcQuery += " , '" + CurrUserObj.FirmNumber + "' || ':'  || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                        lcQuery += " ,cmm.icname as firmName  ";
                        lcQuery += "  , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                        lcQuery += "  from blm_main ";
                        lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode ";
                        lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE ";
                        lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                        lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode ";
                        lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";
                        lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);
                        lcQuery += " where   blm_main.vano >" + vRecordnumber + " ";

                    }

                }
                //********Query Run for View cursor************
                cmdselect = MyDB.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref cmdselect, "OutCursor1");
                DBHelper.AddCursor(ref cmdselect, "OutCursor2");

                MyDataSet = MyDB.ExecuteDataSet(cmdselect);

                if (MyDataSet.Tables[0].Rows.Count > 0)
                {
                    lcQuery = " select min(blm_main.vano) as first " ;
                    lcQuery += ", max(blm_main.vano) as last" ;
                    lcQuery += "  from blm_main";
                    lcQuery = lcQuery + " where   blm_main.deleted_status=false  and blm_main.Icfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                    lcQuery = lcQuery + " and blm_main.icclientcode='" + SqlText(Convert.ToString(MyDataSet.Tables[0].Rows[0][0])) + "' ";
                    lcQuery = lcQuery + " and blm_main.cbmscripcode='" + SqlText(Convert.ToString(MyDataSet.Tables[0].Rows[0][2])) + "' ";

                    MyTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                    MyDataSet.Tables.Add(MyTable);
                }
            }
            finally
            {
                if (cmdselect != null)
                        cmdselect.Dispose();
            }

            return MyDataSet;
        }

        public DataSet GetClientScripBrokerageOtherDetails()
        {
            DataSet MyDataSet = new DataSet();
            System.Data.Common.DbCommand cmdselect = null;
            string lcQuery = string.Empty;
            string[] Str = new string[1];
            try
            {
                Str[0] = "select firm_name from icmm where icfirmnumber ='" + CurrUserObj.FirmNumber + "' " ;
                
                lcQuery += DBHelper.QueryCreator(Str); ;
                cmdselect = MyDB.GetSqlStringCommand(lcQuery);

                DBHelper.AddCursor(ref cmdselect, "OutCursor");
                MyDataSet = MyDB.ExecuteDataSet(cmdselect);
            }
            finally
            {
                if (cmdselect != null) cmdselect.Dispose();
            }

            return MyDataSet;

        }

        public DataTable GetClientScripBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {

            DataTable MyTable = null;
            string lcQuery = string.Empty;
            Ldcommon.ldclasslibrary liblocal = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, liblocal, "");

            try
            {
                lcQuery = " select to_char(blm_main.VADATE,'dd/mm/yyyy') as VADATE, blm_main.vano, blm_main.icclientcode,scm.clientname as icclientname , blm_main.cbmscripcode, bsm.scripname as icscripname " ;
                lcQuery += " , blm_main.cbminrefamt,blm_main.cbmledgerstat ,blm_main.COLLTOTALGROSSAMT ,Blm_main.livaperc ,Blm_main.cbmnetbrokperc ,Blm_main.cbmcabrkper ,Blm_main.cbmbrokper ,Blm_main.cbmcabroklunit ,Blm_main.cbmbroklunit, blm_main.icfirmnumber, '" + CurrUserObj.FirmNumber + "' || ':' || trim(blm_main.icclientcode) || ':' || trim(to_char(blm_main.vadate,'DD/MM/YYYY')) || ':' || trim(blm_main.cbmscripcode) || ':' || trim(blm_main.vano) AS REF ";
                lcQuery += " , cmm.icname as firmName " ;
                lcQuery += "   , blm_main.IIMSOwnerCode,oth.name as IIMSOwnerName, blm_main.IIMSScripCode,scd.SCRIPNAME as IIMSScripName ";
                lcQuery += " ,blm_main.cbmffno ";
                lcQuery += "  from blm_main" ;
                lcQuery += "  join scm on scm.ICCLIENTCODE=blm_main.icclientcode";
                lcQuery += "  join bsm on bsm.CBMSCRIPCODE=blm_main.CBMSCRIPCODE";
                lcQuery += "  join CMM on CMM.ICFIRMNUMBER=blm_main.ICFIRMNUMBER ";
                lcQuery += "  left outer join other_commodity_Tbl oth on oth.code=blm_main.IIMSOwnerCode  ";
                lcQuery += "  left outer join SCRIP_COMMODITY_DETAILS scd on scd.SCRIP_CODE= blm_main.IIMSScripCode ";
                lcQuery += " where blm_main.deleted_status = FALSE";
                lcQuery += liblocal.Loginoperatorfilter("blm_main", "blm_main", 1, true);

                if (!string.IsNullOrEmpty(tcMainstring))
                {
                    lcQuery = lcQuery + " and  " + tcMainstring;
                }
                else
                {
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "MyDescending")
                        {
                            lcQuery += " order by blm_main.vano desc ";
                        }
                        else if (tcSubString.Trim() == "MyClientCode")
                        {
                            lcQuery += " order by blm_main.icclientcode ";
                        }
                      
                    }

                }
                MyTable = lib.Ld_Datatable(lcQuery);
                p_Error = lib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                return MyTable;
            }
            finally
            {
                DBConnection.Kill(lib);
            }
        }

        public DataTable GetClientScripName(string tcSearchType, string tcSearchCode)
        {
            DataTable MyTable = null;
            string lcQuery = string.Empty;
            string lcError = string.Empty;
            Ldcommon.ldclasslibrary liblocal = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, liblocal, "");
            try
            {
                if (tcSearchType == "Client")
                {
                    lcQuery = " select m1.icclientcode as iccode,m1.icname as icname from ";
                    lcQuery += " ( select sm.icclientcode ,cmm.icname from  scm sm ";
                    lcQuery += " join cmm icm on icm.icfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                    lcQuery += " join cmm on cmm.icclientcode=sm.icclientcode ";

                    lcQuery += " where sm.icclientcode >= '" + SqlText(tcSearchCode.Trim()) + "' ";
                    lcQuery += liblocal.Loginoperatorfilter("sm", "sm", 1, true);
                    lcQuery += " ) as m1 ";

                }   //**** Client Type
                else
                {
                    if (tcSearchType == "ScripCode")
                    {
                        lcQuery = " select bm.cbmscripcode as iccode, bm.scripname as icname from bsm bm join cmm icm on icm.icfirmnumber ='" + CurrUserObj.FirmNumber + "' ";
                        lcQuery = lcQuery + " where bm.cbmscripcode >= '" + SqlText(tcSearchCode.Trim()) + "' ";
                    }
                    else
                    {
                        if (tcSearchType == "ClientName")
                        {
                            lcQuery = " select m1.icclientcode as iccode,m1.icname as icname from  (  select scm.clientname as icname , scm.icclientcode from  scm scm";
                            lcQuery = lcQuery + "  join cmm icm on icm.icfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                            lcQuery = lcQuery + "  join cmm on cmm.icclientcode=scm.icclientcode  where scm.icclientcode >= '" + SqlText(tcSearchCode.Trim()) + "' ";
                            lcQuery += " and scm.deleted_status=false ";
                            lcQuery += liblocal.Loginoperatorfilter("scm", "scm", 1, true);

                            lcQuery += " ) as m1 ";
                        }
                        else
                        {
                            if (tcSearchType == "ScripName")
                            {
                                //******** By Scrip Name
                                lcQuery = " select bm.scripname as icname, bm.cbmscripcode as iccode   "
                                    + " from bsm bm join cmm icm on icm.icfirmnumber='" + CurrUserObj.FirmNumber
                                    + "' where bm.scripname >= '" + SqlText(tcSearchCode.Trim())
                                    + "' " + liblocal.Loginoperatorfilter("bm", "bm", 1, true);
                            }
                            else
                            {
                                if (tcSearchType == "IIMSDERIVATIVE")
                                {
                                    lcQuery = " select m1.icclientcode as iccode,m1.icname as icname from ";
                                    lcQuery += " ( select sm.icclientcode ,cmm.icname from  scm sm ";
                                    lcQuery = lcQuery + " join cmm icm on icm.icfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                                    lcQuery = lcQuery + " join cmm on cmm.icclientcode=sm.icclientcode where sm.icclientcode = '" + SqlText(tcSearchCode.Trim()) + "' ";
                                    lcQuery += liblocal.Loginoperatorfilter("sm", "sm", 1, true);
                                    lcQuery += " ) as m1 ";

                                }
                                else
                                {
                                    if (tcSearchType == "IIMSSCRIP")
                                    {
                                        lcQuery = "  select  SCRIP_CODE as iccode, SCRIPNAME as icname  from SCRIP_COMMODITY_DETAILS ";
                                        lcQuery += " join ICMM on ICMM.CONTRACT_CODE = SCRIP_COMMODITY_DETAILS.CONTRACT_CODE ";
                                        lcQuery = lcQuery + " where ICMM.ICFIRMNUMBER='" + CurrUserObj.FirmNumber + "' ";
                                    }
                                }
                            }
                        }
                    }
                }

                MyTable = lib.Ld_Datatable(lcQuery);
                lcError = lib.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }

                return MyTable;
            }

            finally
            {
                DBConnection.Kill(lib);
            }
        }

       
        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction)
        {

            string lcErrorMsg = null;
            System.Data.Common.DbCommand cmInsert = null;
            try
            {
                if (UserAction == "AddMode" | UserAction == "EditMode" | UserAction == "DeleteMode")
                {
                    string lcinparameter = null;
                    lcinparameter = "Client=" + vClientScripBrokerageParam.icclientcode + ",Scrip=" + vClientScripBrokerageParam.icscripcode ;
                    lcinparameter = lcinparameter + ",Status=" + ((UserAction == "AddMode") ? "New Record Added" : (UserAction == "EditMode") ? "Record Modified" : "Record Deleted") + "" ;
                    string lccalledfrom = "CommonLog";
                    int lnManualnumber = 17;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lccalledfrom, lcinparameter, lnManualnumber, "User Defined", "", "", 0, true);

                    cmInsert = MyDB.GetStoredProcCommand("ioproup03");
                    MyDB.AddInParameter(cmInsert, "varsicfirmnumber", System.Data.DbType.String, vClientScripBrokerageParam.icfirmnumber);
                    MyDB.AddInParameter(cmInsert, "varsicfinancialyear", System.Data.DbType.String, vClientScripBrokerageParam.icfinancialyear);
                    MyDB.AddInParameter(cmInsert, "varsicuseraction", System.Data.DbType.String, vClientScripBrokerageParam.icuseraction);
                    MyDB.AddInParameter(cmInsert, "varsiccode", System.Data.DbType.String, vClientScripBrokerageParam.icclientcode);
                    MyDB.AddInParameter(cmInsert, "varsicscripcode", System.Data.DbType.String, vClientScripBrokerageParam.icscripcode);
                    MyDB.AddInParameter(cmInsert, "varsicdescription", System.Data.DbType.String, vClientScripBrokerageParam.icdescription);
                    MyDB.AddInParameter(cmInsert, "varsicbrokdetail", System.Data.DbType.String, vClientScripBrokerageParam.icbrokdetail);
                   
                }
                int liRowAffected = MyDB.ExecuteNonQuery(cmInsert);
                lcErrorMsg = "" ;

                return lcErrorMsg;
            }
            catch (Exception ex)
            {
                lcErrorMsg = ex.Message;
            }
            finally
            {
                if (cmInsert != null) cmInsert.Dispose();
            }

            return lcErrorMsg;
        }

      }
}
