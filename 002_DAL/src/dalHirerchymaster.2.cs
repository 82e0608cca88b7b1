namespace DAL
{
    #region Reference

    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.Web;
    using System.Web.SessionState;

    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;


    using Model;

    #endregion Reference

    /// <summary>
    /// Summary description for DalHirerchymaster
    /// </summary>
    public partial class dalHirerchymaster : DalDispose
    {
        private Database gcDB;
        private modUser CurrUserObj { get; set; }
        private string lcErrmess;

        //--- Class object created From LdCommon DLL.
        Ldcommon.ldclasslibrary gPropobjLDLib = null;
        #region Class Constructor

        public dalHirerchymaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            gPropobjLDLib = new Ldcommon.ldclasslibrary();
            var ls = DBConnection.Initconnection(vCurrUserObj, gPropobjLDLib, "");
            gcDB = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion


        public string AddHirerchyMaster(ModHirerchyMaster param)
        {
            string lcresult = string.Empty;
            DbCommand dbCommand = null;
            string[] lcFirmnumber = null;
            lcFirmnumber = param.cFirmnumber.Split(',');
            try
            {
                string lcMsg = "User Entered ";
                string lcFinyear = "LD_UserDefine_AfterLogin";
                int lcfinyr = 564;
                string lcmenu = "Frm";


                if (param.cUserAction == "Add")
                {
                    lcmenu = "Frm: Add";
                }
                else if (param.cUserAction == "Edit")
                {
                    lcmenu = "Frm: Add";
                }
                else if (param.cUserAction == "Delete")
                {
                    lcmenu = "Frm: Del";
                }

                for (var j = 0; j <= lcFirmnumber.Count() - 1; j++)
                {

                    switch (param.cOption)
                    {
                        case "HO":
                            string lbvalue = "For Database: " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId = 2851;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue, lcbVarId, "", "", "", 0, true, 1);

                            dbCommand = gcDB.GetStoredProcCommand("sprLHO");
                            break;
                        case "Group":
                            string lbvalue2 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId2 = 2852;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue2, lcbVarId2, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLGroup");
                            break;
                        case "Branch":
                            string lbvalue3 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId3 = 2853;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue3, lcbVarId3, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLBranch");
                            break;
                        case "Branch Head":
                            string lbvalue4 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId4 = 2854;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue4, lcbVarId4, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLBH");
                            break;
                        case "RM":
                            string lbvalue5 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId5 = 2855;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue5, lcbVarId5, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLRM");
                            break;
                        case "Team":
                            string lbvalue6 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId6 = 2856;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue6, lcbVarId6, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLTeam");
                            break;
                        case "Franchisee":
                            string lbvalue7 = "For Database: " + param.cOption + " " + param.cUserAction + " Hirerchy Master";
                            short lcbVarId7 = 2857;
                            new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue7, lcbVarId7, "", "", "", 0, true, 1);
                            dbCommand = gcDB.GetStoredProcCommand("sprLFranchisee");
                            break;
                    }
                    gcDB.AddInParameter(dbCommand, "cFirmNo", DbType.String, lcFirmnumber[j]);
                    gcDB.AddInParameter(dbCommand, "cFinyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    gcDB.AddInParameter(dbCommand, "cActionMode", DbType.String, param.cUserAction.Substring(0, 1));

                    if (param.cOption == "HO")
                    {
                        gcDB.AddInParameter(dbCommand, "cHO", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cHOName", DbType.String, param.cNationalheadname);

                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "Group")
                    {
                        gcDB.AddInParameter(dbCommand, "cGroupCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cGroupName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "Branch")
                    {
                        gcDB.AddInParameter(dbCommand, "cBranchCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cBranchName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "Branch Head")
                    {
                        gcDB.AddInParameter(dbCommand, "cBranchHdCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cBranchHdName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "RM")
                    {
                        gcDB.AddInParameter(dbCommand, "cRMCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cRMName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "Team")
                    {
                        gcDB.AddInParameter(dbCommand, "cTeamCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cTeamName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }
                    else if (param.cOption == "Franchisee")
                    {
                        gcDB.AddInParameter(dbCommand, "cFranchiseeCode", DbType.String, param.cNationalheadcode);
                        gcDB.AddInParameter(dbCommand, "cFranchiseeName", DbType.String, param.cNationalheadname);
                        lcMsg = lcMsg + "Database: " + param.cNationalheadcode + " For " + param.cNationalheadname + " And Do " + param.cUserAction;
                    }

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcFinyear, lcMsg, lcfinyr, lcmenu, "", "", 0, true, 1);

                    gcDB.AddInParameter(dbCommand, "cAddress1", DbType.String, param.cAddress1);
                    gcDB.AddInParameter(dbCommand, "cAddress2", DbType.String, param.cAddress2);
                    gcDB.AddInParameter(dbCommand, "cAddress3", DbType.String, param.cAddress3);
                    gcDB.AddInParameter(dbCommand, "cCity", DbType.String, param.cCity);
                    gcDB.AddInParameter(dbCommand, "cPincode", DbType.Int32, param.nPincode);
                    gcDB.AddInParameter(dbCommand, "cCountry", DbType.String, param.cCountry);
                    gcDB.AddInParameter(dbCommand, "cState", DbType.String, param.cState);
                    gcDB.AddInParameter(dbCommand, "cEmail", DbType.String, param.cEmail);
                    gcDB.AddInParameter(dbCommand, "cEmailBC", DbType.String, param.cEmailbc);
                    gcDB.AddInParameter(dbCommand, "cEmailCC", DbType.String, param.cEmailcc);
                    gcDB.AddInParameter(dbCommand, "cMobile", DbType.String, param.cMobile);

                    if (param.cOption == "Group") gcDB.AddInParameter(dbCommand, "cHO", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "Branch") gcDB.AddInParameter(dbCommand, "cGroupCode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "Branch Head") gcDB.AddInParameter(dbCommand, "cBranchCode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "RM") gcDB.AddInParameter(dbCommand, "cBranchHdCode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "Team") gcDB.AddInParameter(dbCommand, "cRMCode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "Franchisee") gcDB.AddInParameter(dbCommand, "cTeamCode", DbType.String, param.cOptionalCode.PadRight(10, ' '));


                    var result = gcDB.ExecuteNonQuery(dbCommand);
                    lcresult = "Record Successfully " + param.cUserAction + " !";
                }

            }
            catch (Exception ex)
            {
                lcresult = ex.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return lcresult;
        }

        public DataSet GetHierarchyDetails(int? vRecordnumber, bool AllRecords, string OptionType, string OptionalCode)
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string lcQry = string.Empty;
            string lctable = string.Empty;
            string lcFieldname1 = string.Empty;
            string lcFieldname3 = string.Empty;
            string lcFieldname2 = string.Empty;
            string lcFieldname4 = string.Empty;
            string lcFieldname5 = string.Empty;
            string lcFieldname55 = string.Empty;
            string lcoption = string.Empty;

            try
            {
                if (OptionType.IndexOf('~') > 0)
                {
                    string[] lcopt = OptionType.Split('~');
                    OptionType = lcopt[0];
                    lcoption = lcopt[1];
                }
                if (OptionType == "HO")
                {
                    lctable = "LHO";
                    lcFieldname1 = "''";
                    lcFieldname3 = "cHO";
                    lcFieldname2 = "cHOName";
                }
                if (OptionType == "Group")
                {
                    lctable = "LGroup";
                    lcFieldname1 = "LHO";
                    lcFieldname3 = "cGroupCode";
                    lcFieldname2 = "cGroupName";
                    lcFieldname4 = "cho";
                    lcFieldname5 = "cHO";
                    lcFieldname55 = "cHOName";
                }
                if (OptionType == "Branch")
                {
                    lctable = "LBranch";
                    lcFieldname1 = "LGroup";
                    lcFieldname3 = "cBranchCode";
                    lcFieldname2 = "cBranchName";
                    lcFieldname4 = "cgroupcode";
                    lcFieldname5 = "cGroupCode";
                    lcFieldname55 = "cGroupName";
                }
                if (OptionType == "Branch Head")
                {
                    lctable = "LBH";
                    lcFieldname1 = "LBranch";
                    lcFieldname3 = "cBranchHdCode";
                    lcFieldname2 = "cBranchHdName";
                    lcFieldname4 = "cBranchCode";
                    lcFieldname5 = "cBranchCode";
                    lcFieldname55 = "cBranchName";
                }
                if (OptionType == "RM")
                {
                    lctable = "LRM";
                    lcFieldname1 = "LBH";
                    lcFieldname3 = "cRMCode";
                    lcFieldname2 = "cRMName";
                    lcFieldname4 = "cbranchhdcode";
                    lcFieldname5 = "cBranchHdCode";
                    lcFieldname55 = "cBranchHdName";
                }
                if (OptionType == "Team")
                {
                    lctable = "LTeam";
                    lcFieldname1 = "LRM";
                    lcFieldname3 = "cTeamCode";
                    lcFieldname2 = "cTeamName";
                    lcFieldname4 = "cRMCode";
                    lcFieldname5 = "cRMCode";
                    lcFieldname55 = "cRMName";
                }
                if (OptionType == "Franchisee")
                {
                    lctable = "LFranchisee";
                    lcFieldname1 = "LTeam";
                    lcFieldname3 = "cFranchiseeCode";
                    lcFieldname2 = "cFranchiseeName";
                    lcFieldname4 = "cTeamCode";
                    lcFieldname5 = "cTeamCode";
                    lcFieldname55 = "cTeamName";
                }

                OptionalCode = OptionalCode.Replace("XXX", lcFieldname5);

                if (AllRecords)
                {
                    if (OptionType == "HO")
                    {
                        lcQry = "Select " + lctable + ".cFirmNo," + lctable + "." + lcFieldname3 + " cCode," + lctable + "." + lcFieldname2 + "," + lctable + ".cTitle," + lctable + ".cShortName,";
                        lcQry = lcQry + lctable + ".cAddress1," + lctable + ".cAddress2," + lctable + ".cAddress3," + lctable + ".cCity," + lctable + ".nPincode," + lctable + ".cCountry," + lctable + ".cState,";
                        lcQry = lcQry + lctable + ".cEmail," + lctable + ".cMobile," + lctable + "." + lcFieldname2 + " AS optionname";
                        lcQry = lcQry + " From " + lctable + " " + lctable + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "' Order By 2";
                        lcQry = DBHelper.QueryCreator(lcQry, "Select Count(*) From " + lctable + " " + lctable + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber.Trim() + "'");
                    }
                    else
                    {
                        lcQry = "Select " + lctable + ".cFirmNo," + lctable + "." + lcFieldname3 + " AS cCode," + lctable + "." + lcFieldname2 + " AS cName," + lctable + ".cTitle," + lctable + ".cShortName,";
                        lcQry = lcQry + lctable + ".cAddress1," + lctable + ".cAddress2," + lctable + ".cAddress3," + lctable + ".cCity," + lctable + ".nPincode," + lctable + ".cCountry," + lctable + ".cState,";
                        lcQry = lcQry + lctable + ".cEmail," + lctable + ".cMobile,CASE WHEN " + lctable + "." + lcFieldname3 + "='Franchisee' THEN 'My Direct Trades' ELSE " + lctable + "." + lcFieldname2 + " END AS optionname";
                        lcQry = lcQry + " From " + lctable + " " + lctable + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "' Order By 2";
                        lcQry = DBHelper.QueryCreator(lcQry, "Select Count(*) From " + lctable + " " + lctable + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "'");
                    }
                }
                else
                {
                    if (OptionType == "HO")
                    {
                        lcQry = "Select Distinct " + lctable + ".cFirmNo," + lctable + "." + lcFieldname3 + "," + lctable + "." + lcFieldname2 + "," + lctable + ".cTitle," + lctable + ".cShortName,";
                        lcQry = lcQry + lctable + ".cAddress1," + lctable + ".cAddress2," + lctable + ".cAddress3," + lctable + ".cCity," + lctable + ".nPincode," + lctable + ".cCountry," + lctable + ".cState,";
                        lcQry = lcQry + lctable + ".cEmail," + lctable + ".cMobile," + lctable + "." + lcFieldname2 + " AS optionname";
                        lcQry = lcQry + " From " + lctable + " " + lctable;
                    }
                    else
                    {
                        lcQry = "Select Distinct " + lctable + ".cFirmNo," + lctable + "." + lcFieldname3 + " AS cCode," + lctable + "." + lcFieldname2 + " AS cName," + lctable + ".cTitle," + lctable + ".cShortName,";
                        lcQry = lcQry + lctable + ".cAddress1," + lctable + ".cAddress2," + lctable + ".cAddress3," + lctable + ".cCity," + lctable + ".nPincode," + lctable + ".cCountry," + lctable + ".cState,";
                        lcQry = lcQry + lctable + ".cEmail," + lctable + ".cMobile,CASE WHEN " + lcFieldname1 + "." + lcFieldname5 + " IS NULL THEN 'All' ELSE " + lcFieldname1 + "." + lcFieldname55 + " END AS OptionalCode," + lctable + "." + lcFieldname2 + " AS optionname";
                        lcQry = lcQry + " From " + lctable + " " + lctable + "," + lcFieldname1 + " " + lcFieldname1 + " ";
                    }

                    if (!vRecordnumber.HasValue)
                    {
                        lcQry = lcQry + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "'";
                        if (OptionType != "HO")
                        {
                            lcQry = lcQry + " And " + lctable + ".cfirmno=" + lcFieldname1 + ".cfirmno";
                            lcQry = lcQry + " And " + lctable + "." + lcFieldname4 + "=" + lcFieldname1 + "." + lcFieldname5 + " ";
                        }
                        lcQry += " And 1=1";
                        if (!AllRecords) lcQry += " And irecordnumber=1";
                        lcQry = DBHelper.QueryCreator(lcQry, "Select Count(*) From " + lctable + " " + lctable + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "'");
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(lcoption)) lcQry = lcQry + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "' And irecordnumber=" + vRecordnumber.ToString();
                        else lcQry = lcQry + " Where " + lctable + ".Cfirmno='" + CurrUserObj.FirmNumber + "' And " + lcFieldname3 + "='" + lcoption.Replace("'", "''") + "'";
                    }
                }

                dbCommand = gcDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref dbCommand, "lcResult");
                DBHelper.AddCursor(ref dbCommand, "lcResult2");
                ds = gcDB.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return ds;
        }
        public DataTable HierarchyExcelDet(string tcSearchKey, string tcsubstring)
        {
            DataTable dt = null;
            string lcQry = string.Empty;
            int firmcnt = 0;
            try
            {
                if (tcsubstring == "HO")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1 End+' ' | | ";
                    lcQry = lcQry + "Case When A.cAddress2 Is Null Then '' Else A.caddress2 End | | Case When A.cAddress3 ";
                    lcQry = lcQry + "Is Null Then '' Else A.caddress3 End | | Case When A.cCity Is Null Then '' Else A.cCity End As cAddress,";
                    lcQry = lcQry + "Lho.Cfirmno,Lho.cho,Lho.cHOName,Lho.ctitle,A.caddress1,A.caddress2,A.caddress3,A.cCity,A.nPincode,";
                    lcQry = lcQry + "LEDGBLACCOUNT.CSTATE ,cPhone,cMobile,cEmail,A.iadvisorid,cshortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,";
                    lcQry = lcQry + "cBankName,cBranchName,cBnkAccNo,cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,";
                    lcQry = lcQry + "cBnkIFSCCode,cBnkMICRCode,nBnkPincode,cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE FROM LHO ";
                    lcQry = lcQry + "Left outer Join LFirmAddr A On LHo.cfirmno=A.cfirmno Left outer Join LEDGBLACCOUNT on LHO.Cfirmno= ";
                    lcQry = lcQry + "LEDGBLACCOUNT.cfirmno And LHO.CHO= LEDGBLACCOUNT.cacctcode ";
                    lcQry = lcQry + "Where LHO.Cfirmno='" + CurrUserObj.FirmNumber + "'";
                }
                else if (tcsubstring == "Group")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + "Case When A.cCity Is Null Then '' Else A.cCity End As cAddress,Lgroup.Cfirmno,Lgroup.cGroupCode,";
                    lcQry = lcQry + "Lgroup.cGroupName,Lgroup.cbranchhdcode,Lbh.cbranchhdName,Lho.cHO,Lho.cHOName,Lgroup.ctitle,";
                    lcQry = lcQry + "A.caddress1,A.caddress2,A.caddress3,A.cCity,A.nPincode,LEDGBLACCOUNT.CSTATE,cPhone,cMobile,cEmail,";
                    lcQry = lcQry + "A.iadvisorid iCAID,cshortname AS Shortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,cBankName,cBranchName,";
                    lcQry = lcQry + "cBnkAccNo,cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,cBnkIFSCCode,cBnkMICRCode,nBnkPincode,";
                    lcQry = lcQry + "cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE FROM Lgroup Left outer Join LFirmAddr A On Lgroup.cfirmno=A.cfirmno ";
                    lcQry = lcQry + "LEFT OUTER JOIN Lbh ON Lgroup.cfirmno=Lbh.cfirmno AND Lgroup.cbranchhdcode=Lbh.cbranchhdcode LEFT ";
                    lcQry = lcQry + "OUTER JOIN LHO ON Lgroup.cfirmno=LHO.cfirmno AND Lbh.cho=LHO.cho Left outer Join Ledgblaccount";
                    lcQry = lcQry + " on Lgroup.cfirmno=Ledgblaccount.cfirmno And Lgroup.cGroupCode= Ledgblaccount.cacctcode";
                    lcQry = lcQry + "      Where Lgroup.Cfirmno='" + CurrUserObj.FirmNumber + "'";

                }
                else if (tcsubstring == "Branch")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + "Case When A.cCity Is Null Then '' Else A.cCity End As cAddress,";
                    lcQry = lcQry + "LBranch.cfirmno,LBranch.cBranchCode,LBranch.cBranchName,Lgroup.cGroupCode,Lgroup.cGroupName,Lho.cHO,Lho.cHOName,LBranch.ctitle,";
                    lcQry = lcQry + "A.caddress1,A.caddress2,A.caddress3,A.cCity,A.nPincode,LEDGBLACCOUNT.CSTATE,cPhone,cMobile,cEmail,A.iadvisorid,";
                    lcQry = lcQry + "cshortname AS Shortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,cBankName,cBnkAccNo,";
                    lcQry = lcQry + "cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,cBnkIFSCCode,cBnkMICRCode,nBnkPincode,";
                    lcQry = lcQry + "cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE  FROM LBranch ";
                    lcQry = lcQry + "Left outer Join LFirmAddr A On LBranch.cfirmno=A.cfirmno ";
                    lcQry = lcQry + "Left outer Join Lgroup ON LBranch.cfirmno=Lgroup.cfirmno AND LBranch.cgroupcode=Lgroup.cgroupcode ";
                    lcQry = lcQry + "Left outer Join LHO ON Lgroup.cfirmno=LHO.cfirmno AND Lgroup.cho=Lho.cho ";
                    lcQry = lcQry + "Left outer Join Ledgblaccount on LBranch.cfirmno=Ledgblaccount.cfirmno And LBranch.cBranchCode= Ledgblaccount.cacctcode";
                    lcQry = lcQry + "      Where LBranch.Cfirmno='" + CurrUserObj.FirmNumber + "'";
                }
                else if (tcsubstring == "Branch Head")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + "Case When A.cCity Is Null Then '' Else A.cCity End As cAddress,";
                    lcQry = lcQry + "Lbh.cfirmno,Lbh.cbranchhdcode,Lbh.cbranchhdname,Lho.cho,Lho.cHOName,Lbh.ctitle,A.caddress1,";
                    lcQry = lcQry + "A.caddress2,A.caddress3,A.cCity,A.nPincode,LEDGBLACCOUNT.CSTATE,cPhone,cMobile,cEmail,A.iadvisorid,";
                    lcQry = lcQry + "cshortname AS Shortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,cBankName,cBranchName,cBnkAccNo,";
                    lcQry = lcQry + "cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,cBnkIFSCCode,cBnkMICRCode,nBnkPincode,";
                    lcQry = lcQry + "cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE  FROM Lbh ";
                    lcQry = lcQry + "Left outer Join LFirmAddr A On Lbh.cfirmno=A.cfirmno ";
                    lcQry = lcQry + "Left outer Join LHO ON Lbh.cfirmno=LHO.cfirmno AND Lbh.cho=Lho.cho ";
                    lcQry = lcQry + "Left outer Join Ledgblaccount on Lbh.cfirmno=Ledgblaccount.cfirmno And Lbh.cbranchhdcode= Ledgblaccount.cacctcode";
                    lcQry = lcQry + "      Where Lbh.Cfirmno='" + CurrUserObj.FirmNumber + "'";
                }
                else if (tcsubstring == "RM")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + "Case When A.cCity Is Null Then '' Else A.cCity End As cAddress,";
                    lcQry = lcQry + "LRm.Cfirmno,LRm.cRMCode,LRm.cRMName,Lgroup.cGroupCode,Lgroup.cGroupName,Lbh.cbranchhdcode,Lbh.cbranchhdName,Lho.cHO,";
                    lcQry = lcQry + "Lho.cHOName,LRm.ctitle,A.caddress1,A.caddress2,A.caddress3,A.cCity,A.nPincode,LEDGBLACCOUNT.CSTATE,cPhone,cMobile,";
                    lcQry = lcQry + "cEmail,A.iadvisorid,cshortname AS Shortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,";
                    lcQry = lcQry + "cBankName,cBranchName,cBnkAccNo,cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,";
                    lcQry = lcQry + "cBnkIFSCCode,cBnkMICRCode,nBnkPincode,cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE FROM LRM ";
                    lcQry = lcQry + "Left outer Join LFirmAddr A On LRm.cfirmno=A.cfirmno LEFT OUTER JOIN Lgroup ON ";
                    lcQry = lcQry + "LRm.cfirmno=Lgroup.cfirmno AND LRm.cRmcode=Lgroup.cRmcode LEFT OUTER JOIN Lbh ON ";
                    lcQry = lcQry + "Lgroup.cfirmno=Lbh.cfirmno AND Lgroup.cbranchhdcode=Lbh.cbranchhdcode LEFT OUTER JOIN LHO ON ";
                    lcQry = lcQry + "Lgroup.cfirmno=LHO.cfirmno AND Lbh.cho=LHO.cho Left outer Join Ledgblaccount on ";
                    lcQry = lcQry + "LRm.cfirmno=Ledgblaccount.cfirmno And LRm.cRMCode= Ledgblaccount.cacctcode ";
                    lcQry = lcQry + "Where LRm.Cfirmno='" + CurrUserObj.FirmNumber + "'";
                }
                else if (tcsubstring == "Team")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + " Case When A.cCity Is Null Then '' Else A.cCity End  As cAddress,";
                    lcQry = lcQry + "LTeam.Cfirmno,LTeam.cteamcode,LTeam.cteamname,LRM.cRMCode,LRM.cRMName,Lgroup.cGroupCode,Lgroup.cGroupName,Lbh.cbranchhdcode,";
                    lcQry = lcQry + "Lbh.cbranchhdName,Lho.cHO,Lho.cHOName,LTeam.ctitle,A.caddress1,A.caddress2,A.caddress3,A.cCity,A.nPincode,LEDGBLACCOUNT.CSTATE,";
                    lcQry = lcQry + "cPhone,iambid,cMobile,cEmail,A.iadvisorid,cshortname AS Shortname,cVoiceRecord,LEDGBLACCOUNT.CSTATECODE,cBankName,";
                    lcQry = lcQry + "cBranchName,cBnkAccNo,cBnkAccType,cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,cBnkIFSCCode,cBnkMICRCode,nBnkPincode,";
                    lcQry = lcQry + "cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE FROM LTeam";
                    lcQry = lcQry + " Left outer Join LFirmAddr A On LTeam.cfirmno=A.cfirmno LEFT OUTER ";
                    lcQry = lcQry + "JOIN LRM ON LTeam.cfirmno=LRM.cfirmno AND LTeam.cRMcode=LRM.cRMcode LEFT OUTER JOIN Lgroup ON ";
                    lcQry = lcQry + "LRm.cfirmno=Lgroup.cfirmno AND LRm.cRmcode=Lgroup.cRmcode LEFT OUTER JOIN Lbh ON ";
                    lcQry = lcQry + "Lgroup.cfirmno=Lbh.cfirmno AND Lgroup.cbranchhdcode=Lbh.cbranchhdcode LEFT OUTER JOIN LHO ON ";
                    lcQry = lcQry + "Lgroup.cfirmno=LHO.cfirmno AND Lbh.cho=LHO.cho Left outer Join Ledgblaccount on LTeam.cfirmno=Ledgblaccount.cfirmno And ";
                    lcQry = lcQry + "Lteam.cteamcode= Ledgblaccount.cacctcode ";
                    lcQry = lcQry + "Where LTeam.Cfirmno='" + CurrUserObj.FirmNumber + "'";
                }
                else if (tcsubstring == "Franchisee")
                {
                    lcQry = "Select Case When A.cAddress1 Is Null Then '' Else A.caddress1";
                    lcQry = lcQry + " End|| ' '|| Case When A.cAddress2 Is Null Then '' Else A.caddress2 End || ' '|| ";
                    lcQry = lcQry + "Case When A.cAddress3 Is Null Then '' Else A.caddress3 End || ' '||";
                    lcQry = lcQry + " Case When A.cCity Is Null Then '' Else A.cCity End  As cAddress,";
                    lcQry = lcQry + "LFranchisee.Cfirmno,LFranchisee.measureunits,LFranchisee.cFranchiseeCode,LFranchisee.cFranchiseeName,";
                    lcQry = lcQry + "LTeam.cteamcode,LTeam.cteamname,LRM.cRMCode,LRM.cRMName,Lgroup.cGroupCode,Lgroup.cGroupName,Lbh.cbranchhdcode,";
                    lcQry = lcQry + "Lbh.cbranchhdName,Lho.cHO,Lho.cHOName,LFranchisee.ctitle,A.caddress1,A.caddress2,A.caddress3,A.cCity,";
                    lcQry = lcQry + "A.nPincode,LEDGBLACCOUNT.CSTATE,Lfranchisee.cPhone,Lfranchisee.cMobile,Lfranchisee.cEmail,Lfranchisee.cSARTHIEMPCODE Sarthi,";
                    lcQry = lcQry + "Lfranchisee.cSARTHINAME SarthiName,Lfranchisee.cSARTHIEMPCODE ||'-' || Lfranchisee.cSARTHINAME Sarthi_With_Code,lfranchisee.iambid,";
                    lcQry = lcQry + "Lfranchisee.cpartners Partners,lfranchisee.szFROffPin szZONECODE,lfranchisee.szFROffCode szINTTERMINALCODE,A.iadvisorid,";
                    lcQry = lcQry + "cshortname AS Shortname,cVoiceRecord,cAccNorms,LEDGBLACCOUNT.CSTATECODE,cBankName,cBranchName,cBnkAccNo,cBnkAccType,";
                    lcQry = lcQry + "cBnkAdd1,cBnkAdd2,cBnkAdd3,cBnkCity,cBnkCountry,cBnkIFSCCode,cBnkMICRCode,nBnkPincode,";
                    lcQry = lcQry + "cBnkState,LEDGBLACCOUNT.CXACCODE SBCODE FROM LFranchisee ";
                    lcQry = lcQry + "Left outer Join LFirmAddr A On LTEAM.cfirmno=A.cfirmno LEFT OUTER JOIN LTeam ON LTeam.cfirmno=LFranchisee.cfirmno AND ";
                    lcQry = lcQry + "LTeam.cteamcode=LFranchisee.cteamcode LEFT OUTER JOIN LRM ON LTeam.cfirmno=LRM.cfirmno AND LTeam.cRMcode=LRM.cRMcode LEFT ";
                    lcQry = lcQry + "OUTER JOIN Lgroup ON LRm.cfirmno=Lgroup.cfirmno AND LRm.cRmcode=Lgroup.cRmcode LEFT OUTER JOIN Lbh ON Lgroup.cfirmno=Lbh.cfirmno ";
                    lcQry = lcQry + "AND Lgroup.cbranchhdcode=Lbh.cbranchhdcode LEFT OUTER JOIN LHO ON Lgroup.cfirmno=LHO.cfirmno AND Lbh.cho=LHO.cho Left outer Join Ledgblaccount on ";
                    lcQry = lcQry + "LFranchisee.cfirmno=Ledgblaccount.cfirmno And ";
                    lcQry = lcQry + "Lfranchisee.cFranchiseeCode= Ledgblaccount.cacctcode ";
                    lcQry = lcQry + "Where LFranchisee.Cfirmno='" + CurrUserObj.FirmNumber + "'";

                }

                if (!string.IsNullOrWhiteSpace(tcSearchKey) && tcSearchKey != "undefined")
                {
                    lcQry = "Select * From (" + lcQry + ") WHERE " + tcSearchKey;
                }
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQry, true);

                lcErrmess = gPropobjLDLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmess))
                    throw new FaultException(lcErrmess);


                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                DBConnection.Kill(gPropobjLDLib);
            }
        }
        public DataTable GetStateGstAccDet(string tcSubstring)
        {
            AldeRia.ldclasslibrary lobjldclasslibrary = new ldclasslibrary();
            DataTable dt = new DataTable();

            dt = lobjldclasslibrary.getClientlisttable(3, 0, "BALANCE", "", "", tcSubstring, "", gPropobjLDLib);

            lcErrmess = gPropobjLDLib.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmess))
                throw new FaultException(lcErrmess);

            if (dt != null && dt.Rows.Count > 0) return dt; else return null;
        }
        public string SaveStateGstAcc(modStateGstAcc param)
        {
            string lcresult = string.Empty;
            string lcComplexStr = string.Empty;
            DbCommand dbCommand = null;
            string lcQry = string.Empty;

            DataTable dt = new DataTable();

            OracleTransaction transaction = null;
            transaction = gPropobjLDLib.gcConn.BeginTransaction();
            OracleCommand command = gPropobjLDLib.gcConn.CreateCommand();
            command.CommandType = CommandType.Text;
            string query = string.Empty;
            command.Transaction = transaction;

            string lcimpQry = string.Empty;
            string lcimpQry1 = string.Empty;
            string lcimpQry2 = string.Empty;
            try
            {
                if (param.tcOptionName == "Settings")
                {
                    if (param.cUserAction.Substring(0, 1) == "A")
                    {
                        string lbvalue = "For Database: " + param.cUserAction + " State And Gst Details";
                        short lcbVarId = 2816;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue, lcbVarId, "", "", "", 0, true, 1);

                        lcimpQry = "INSERT INTO MAGIDAACCMAP ";
                        lcimpQry += "(CMAPPINGVALUE,CPRIGSTINFO) ";
                        lcimpQry += "VALUES ";
                        lcimpQry = lcimpQry + "(:cCommodityItem,:cExchangeCode)";
                        command.CommandText = lcimpQry;
                        command.Parameters.Add(new OracleParameter("cCommodityItem", param.CCOMMODITYITEM));
                        command.Parameters.Add(new OracleParameter("cExchangeCode", param.CEXCHANGECODE));
                        int k = command.ExecuteNonQuery();
                    }
                    else if (param.cUserAction.Substring(0, 1) == "E")//If Edit Is Selected
                    {
                        string lbvalue = "For Database: " + param.cUserAction + " State And Gst Details";
                        short lcbVarId = 2816;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue, lcbVarId, "", "", "", 0, true, 1);

                        lcimpQry = "UPDATE MAGIDAACCMAP SET CMAPPINGVALUE=:cCommodityItem";
                        lcimpQry = lcimpQry + " WHERE CPRIGSTINFO = :cExchangeCode";
                        command.CommandText = lcimpQry;
                        command.Parameters.Add(new OracleParameter("cCommodityItem", param.CCOMMODITYITEM));
                        command.Parameters.Add(new OracleParameter("cExchangeCode", param.CEXCHANGECODE));
                        int nRes = command.ExecuteNonQuery();

                        lcimpQry = "UPDATE LDINTERFACEREFGST SET CREFFILTERVALUE4=:cCommodityItem";
                        lcimpQry = lcimpQry + " WHERE CPRIGSTINFO = :cExchangeCode";
                        command.CommandText = lcimpQry;
                        command.Parameters.Clear();
                        command.Parameters.Add(new OracleParameter("cCommodityItem", param.CCOMMODITYITEM));
                        command.Parameters.Add(new OracleParameter("cExchangeCode", param.CEXCHANGECODE));
                        int k = command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    command.Dispose();
                    command = null;
                    transaction.Dispose();
                    transaction = null;
                    lcresult = "Record Successfully " + param.cUserAction + " !";
                }
                else
                {
                    string lbvalue = "For Database: " + param.cUserAction + " State And Gst Details";
                    short lcbVarId = 2720;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue, lcbVarId, "", "", "", 0, true, 1);
                    dbCommand = gcDB.GetStoredProcCommand("sprStateACC");

                    gcDB.AddInParameter(dbCommand, "cFirmNo", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                    gcDB.AddInParameter(dbCommand, "cFinyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    gcDB.AddInParameter(dbCommand, "cActionMode", DbType.String, param.cUserAction.Substring(0, 1));

                    gcDB.AddInParameter(dbCommand, "cState", DbType.String, param.cState);
                    gcDB.AddInParameter(dbCommand, "cFtaCode", DbType.String, param.cAccCode);
                    gcDB.AddInParameter(dbCommand, "nFtaType", DbType.Int32, param.nAccType);

                    var result = gcDB.ExecuteNonQuery(dbCommand);

                    lcresult = "Record Successfully " + param.cUserAction + " !";

                    if (lcresult.Contains("Duplicate"))
                    {
                        lcComplexStr = " Insert into magidaaccmap (Select 'CUST',Lfr.NRECORDNO,:cMappingVal MappingVal,";
                        lcComplexStr = lcComplexStr + "LFR.CMAGICID,LA.CACCTCODE,:cFirmNo CFIRMNO,:cPriGstInfo CPRIGSTINFO";
                        lcComplexStr = lcComplexStr + " FROM LFIRMADDR LFR INNER JOIN LEDGBLACCOUNT LA ON LFR.CFIRMNO = LA.CFIRMNO WHERE LA.CSTATE = :cAcctState)";

                        dbCommand = gcDB.GetSqlStringCommand(lcComplexStr);
                        gcDB.AddInParameter(dbCommand, "cMappingVal", DbType.String, param.nAccType.ToString());
                        gcDB.AddInParameter(dbCommand, "cFirmNo", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                        gcDB.AddInParameter(dbCommand, "cPriGstInfo", DbType.String, param.cAccCode);
                        gcDB.AddInParameter(dbCommand, "cAcctState", DbType.String, param.cAccCode);
                        int nRes = gcDB.ExecuteNonQuery(dbCommand);
                    }

                }
                return lcresult;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.StackTrace);
            }


        }

        public DataSet GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionName, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            Count = 0;
            string lcQry = string.Empty;
            string lcComplexStr = string.Empty;

            try
            {
                string lbvalue = "For Database: " + "Available State" + " State And Gst Details";
                short lcbVarId = 2720;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Hirerchymaster", lbvalue, lcbVarId, "", "", "", 0, true, 1);

                if (tcOptionName == "Settings")
                {
                    lcQry = "Select ";
                    lcQry += "CSTATE cState,CTAXNO cTaxNo,CXACCODE cAccName ";
                    lcQry += "FROM ";
                    lcQry += "SSTATEMST ";
                    lcQry += "ORDER BY ";
                    lcQry += "CSTATE ";
                    lcQry += "Asc ";

                    lcComplexStr = DBHelper.QueryCreator(lcQry);
                    dbCommand = gcDB.GetSqlStringCommand(lcComplexStr);
                    DBHelper.AddCursor(ref dbCommand, "lcResult");
                    ds = gcDB.ExecuteDataSet(dbCommand);

                }
                else
                {
                    if (AllRecords)
                    {
                        lcQry = "SELECT MAG.CSTATE cState,MAG.CACCTCODE cCode,Lf.cCompName,'" + CurrUserObj.FinancialYear.Substring(0, 4) + "' cFinYear,";
                        lcQry += "Lf.cEmail,Lf.cMobile,Lf.cAddress1,Lf.cAddress2,Lf.cAddress3,Lf.cCity,Lf.nPincode,Lf.cCountry,Lf.cState FirmState,Lf.cGstNo,MAG.cAccTaxNo AccTaxNo,L.CXACCODE AccName ";
                        lcQry += " FROM MAGIDAACCMAP MAG left JOIN Lfirmaddr Lf ON MAG.cMagicId = Lf.cMagicId ";
                        lcQry = lcQry + " INNER JOIN LEDGBLACCOUNT L ON MAG.CACCTCODE=L.CACCTCODE AND L.CFIRMNO='" + CurrUserObj.FirmNumber + "' AND L.CACTIVE='T' ";
                        lcQry = DBHelper.QueryCreator(lcQry, "SELECT COUNT(*) FROM MAGIDAACCMAP WHERE cFirmNo='" + CurrUserObj.FirmNumber + "'");
                    }
                    else
                    {
                        lcQry = "SELECT MAG.CSTATE cState,MAG.CACCTCODE cCode,Lf.cCompName,'" + CurrUserObj.FinancialYear.Substring(0, 4) + "' cFinYear,";
                        lcQry += "Lf.cEmail,Lf.cMobile,Lf.cAddress1,Lf.cAddress2,Lf.cAddress3,Lf.cCity,Lf.nPincode,Lf.cCountry,Lf.cState FirmState,Lf.cGstNo,MAG.cAccTaxNo AccTaxNo,L.CXACCODE AccName ";
                        lcQry += " FROM MAGIDAACCMAP MAG left JOIN Lfirmaddr Lf ON MAG.cMagicId = Lf.cMagicId ";
                        if (!RecordNum.HasValue)
                        {
                            lcQry = lcQry + " LEFT JOIN LEDGBLACCOUNT L ON MAG.CACCTCODE=L.CACCTCODE AND L.CFIRMNO='" + CurrUserObj.FirmNumber + "' AND L.CACTIVE='T' ";
                            if (!AllRecords) lcQry = lcQry + " AND ROWNUM =" + 1.ToString();
                            lcQry = DBHelper.QueryCreator(lcQry, "SELECT COUNT(*) FROM MAGIDAACCMAP WHERE cFirmNo='" + CurrUserObj.FirmNumber + "'");
                        }
                        else
                        {
                            lcQry = lcQry + " INNER JOIN LEDGBLACCOUNT L ON MAG.CACCTCODE=L.CACCTCODE AND L.CFIRMNO='" + CurrUserObj.FirmNumber + "' AND L.CACTIVE='T' WHERE MAG.nRecordNo=" + RecordNum.ToString();
                        }
                    }
                    dbCommand = gcDB.GetSqlStringCommand(lcQry);
                    DBHelper.AddCursor(ref dbCommand, "lcResult");
                    DBHelper.AddCursor(ref dbCommand, "lcResult2");
                    ds = gcDB.ExecuteDataSet(dbCommand);

                }
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return ds;
        }
    }
}
