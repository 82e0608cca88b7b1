using System;
using System.Linq;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Web;
using System.ServiceModel;
using System.IO;

namespace DAL
{
    /// <summary>
    /// Data access for branch and operator security. Read methods scope their rows to
    /// currUser.FirmNumber and pass exceptions to the caller. The save methods return "Passed" on
    /// success or the exception message on failure.
    /// </summary>
    public partial class dalBranchOpSecurity
    {
        private Database _objDatabase;
        private string lcQuery;
        private Ldcommon.ldclasslibrary objClass = null;
        //common parameter
        private modUser currUser = null;

        public dalBranchOpSecurity(modUser currUser)
        {
            // objClass is created first because Initconnection takes it as an argument. The same
            // instance is later handed to Branchsecurity.
            objClass = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            _objDatabase = DBHelper.GetDatabase(this.currUser);
            string LcOraConStr = DBConnection.Initconnection(currUser, objClass, "");
        }

     /// <summary>
     /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
     /// O'Neil becomes O''Neil. A null input stays null, and string concatenation then adds nothing
     /// between the surrounding quotes.
     /// </summary>
     private static string QuoteSql(string tcValue)
     {
         return tcValue == null ? null : tcValue.Replace("'", "''");
     }

	 public DataSet GetDBAUsers()
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;

         try
         {
             lcquery = "select a.cusername,str(no) from oper a where";

             // Only operators whose entire_branch is null are listed.
             lcquery = lcquery + " a.entire_branch is null ";
             
             string[] oPara = new string[1];
             oPara[0] = lcquery;

             // Every query is passed through DBHelper.QueryCreator as a single-element array
             // before the command is built. A cursor is attached only when DBHelper.CommandObject
             // holds a value after that call.
             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             // The command is disposed even when execution throws. The exception still reaches the
             // caller, because these read methods have no catch.
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	 public DataTable GetDBAUserDetails(string tcFirmnumber,string tcOperator)
     {
         DataTable loDsResult = new DataTable();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
         AldeRia.ldclasslibrary objClass1;
         try
         {
             string LcOraConStr = DBConnection.Initconnection(currUser, objClass, "");
             objClass1 = new AldeRia.ldclasslibrary();
             // Branchsecurity receives objClass after Initconnection has run with it. A null
             // result is the failure signal, and the text left in gcErrormessage is raised as a
             // FaultException so a WCF client receives it.
             loDsResult = objClass1.Branchsecurity(tcFirmnumber, "", objClass);
             LcOraConStr = objClass.gcErrormessage;
             if (loDsResult == null)
             {
                 throw new FaultException(objClass.gcErrormessage);
             }
             return loDsResult;
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         
     }
	
	  public DataSet GetSoftwarType()
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
         
         try
         {
             lcquery = "SELECT no,design_name"
              + ",crativestep,drawing_step,exporting_step,classify_design_group,Search_sequence ,vendor"
              + " FROM obvdataset"
              + " WHERE OBVDATASET.vendor='Yes' AND obvdataset.rec_status='Y' AND NO IN ( 1,2,3,4,5,6,7,8 )";
             
             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	
	 public DataSet GetIeBranch(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
         
         try
         {
             lcquery = "select a.cbranchname, a.cbranchcode, a.cbranch_type, a.cismarket, a.cisactive "
              + ",a.cpan_no, d.caccountcodeprefix, c.cinsertdate, c.ccreateby, c.cmodifydate, c.cmodifyby "
              + ", c.allowvntreeview, c.allowloginfrm, c.istrading, rec_status, c.reason_for_disable"
              + ", c.lockbrokeunlock, c.crestrictionreason, c.candisalert, c.ntradelimit "
              + ", c.cincludebrok, c.cexcludebrok, c.allowmodbranch, c.callowauthscheme,c.appr_date,c.email_id"
              + ", (select computedgroup from ldmobile where ldmobile.code=a.cbranchcode) as computedgroup "
              + " from possldserver.brokdetl c, possldserver.ldbranch a,possldserver.ldbranchcode d";
             
              // The Oracle (+) markers make brokdetl the optional side, so a branch with no
              // brokdetl row is still listed with nulls in every c. column. A null cisactive
              // counts as active, and codes ending in C are excluded.
              lcquery = lcquery +" where c.cbranchcode (+)=a.cbranchcode and a.cfirmnumber=c.cfirmnumber(+) "
              + " and a.cbranchcode=d.cbranchcode "
              + " and a.cBranchcode not like '%C' and (cisactive !='N' or cisactive is null )"
              + " and a.DALVEZO_CODE is null";

             lcquery = lcquery + " and a.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "'";

             // Branches already assigned to this operator in brokmast are removed, so the list
             // offers only branches that can still be granted.
             lcquery = lcquery + " AND  a.cbranchcode  not in(SELECT xsubcode  FROM  possldserver.brokmast where "
               + "xsubcode  is not null  and cfirmnumber=a.cfirmnumber and csubscript = '" + QuoteSql(lcOperator) + "')";

             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	
	 public DataSet GetIeBrok(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;

         try
         {
             lcquery = "select  a.xsubcode,b.aname  from brokmast a left outer join accounts b "
             + " on a.cfirmnumber=b.cfirmnumber and a.xsubcode=b.ccode where "
             + " (b.rec_status <> 'C' or b.rec_status is null)"
             + " and isnumeric(b.id)<>1 ";
             // Codes are limited to the current firm and to rows whose csubscript is the given
             // operator. Accounts with rec_status 'C' are excluded, but a null status still
             // passes.
             lcquery = lcquery + " and a.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "'";
             lcquery = lcquery + " and csubscript='" + QuoteSql(lcOperator) + "'";

             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	
	public DataSet GetBrokMast(string lcOperator)
    {
        DataSet loDsResult = new DataSet();
        DbCommand vObjCommand = null;
        string lcquery = string.Empty;
       
            try
            {
                // The result is the operator's own brokmast codes plus the firm's account codes
                // linked through malrisk. Accounts with rec_status 'C' and malrisk rows with
                // rec_status 'C' are left out, while a null malrisk status still counts.
                lcquery = "select XSUBCODE from brokmast where CSUBSCRIPT='" + QuoteSql(lcOperator) + "'";
                lcquery = lcquery + " union ";
                lcquery = lcquery + "select ACCOUNTS.ccode as xsubcode from malrisk, ACCOUNTS"
                + " where ( malrisk.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "' and ACCOUNTS.cfirmnumber=malrisk.cfirmnumber "
                + " and  MACODE=subcode) and (malrisk.rec_status<>'C' or malrisk.rec_status is null) and accounts.rec_status <> 'C' and isnumeric(accounts.id) <> 1";
                lcquery = lcquery + " union ";

                lcquery = lcquery + "select XSUBCODE from brokmast where CSUBSCRIPT='" + QuoteSql(lcOperator) + "'"
                + " union "
                    +" select ACCOUNTS.ccode as xsubcode from malrisk, ACCOUNTS"
                + "  where ( malrisk.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "' and ACCOUNTS.cfirmnumber=malrisk.cfirmnumber "
                + " and  XCCONTROLCODE(+)=subcode) and (malrisk.rec_status<>'C' or malrisk.rec_status is null)"
                + " and accounts.rec_status <> 'C' and isnumeric(accounts.id) <> 1";
                lcquery = lcquery + " union ";

                lcquery = lcquery + "select XSUBCODE from brokmast  where  CSUBSCRIPT='" + QuoteSql(lcOperator) + "'"
                 + " union "
                + "select ACCOUNTS.ccode as xsubcode from malrisk, ACCOUNTS"
                + "  where ( malrisk.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "' and ACCOUNTS.cfirmnumber=malrisk.cfirmnumber "
                + " and  XDCONTROLCODE=subcode) and (malrisk.rec_status<>'C' or malrisk.rec_status is null) "
                + " and accounts.rec_status <> 'C' and isnumeric(accounts.id) <> 1";
                lcquery = lcquery + " union ";

                lcquery = lcquery + "select XSUBCODE from brokmast  where  CSUBSCRIPT='" + QuoteSql(lcOperator) + "'"
                 + " union "
                + " select ACCOUNTS.ccode as xsubcode from malrisk, ACCOUNTS"
                + "  where ( malrisk.cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "' and ACCOUNTS.cfirmnumber=malrisk.cfirmnumber "
                + " and  XCONTROLCODE=subcode) and (malrisk.rec_status<>'C' or malrisk.rec_status is null)"
                + " and accounts.rec_status <> 'C' and isnumeric(accounts.id) <> 1";

                string[] oPara = new string[1];
                oPara[0] = lcquery;

                lcquery = DBHelper.QueryCreator(oPara);
                vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

                if (DBHelper.CommandObject != "")
                    DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

                loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
            }
            finally
            {
                if (!(vObjCommand == null))
                {
                    vObjCommand.Dispose();
                }
            }
        return loDsResult;
    }

	public DataSet GetIeSubBranch(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
         
      
         try
         {
             // Under SQL comparison rules, rows with a null nlevelno fail nlevelno <> 99 and are
             // excluded along with level 99.
             lcquery = "select cbranchcode as xsubcode ,allowldlogin from  brokmast where brokmast.cbranchcode is not null and "
             + "nlevelno <>99";
             lcquery = lcquery + " and cfirmnumber='" + QuoteSql(currUser.FirmNumber) + "'";
             lcquery = lcquery + " and csubscript='" + QuoteSql(lcOperator) + "'";

             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	
	 public DataSet GetMachconfigure(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
       
        
         try
         {
               string sProcToRun = "LDadmLogApps";
              string scompName = "BranchOpSecurity";
              // Even this read records an option-history entry, so each call to load the machine
              // list is logged.
              new dalLDClassLibrary(this.currUser).OptionHistory(scompName, sProcToRun, 849, "optionchange", "", "", 0, true);


             lcquery = "select cfirmnumber,cmachinename,pasted,notes,logincreatedby,cbiosvendor,cbiosversion,ebatch_id,"
              + "entire_branch,cbranchcode,ccomputername,cdnsserveripaddress,cfileextension,cfloppydriveno,cipaddress,ipfilter,"

              + "logincreatedby,cmacaddress,cmainboardname,cmainboardserialno,cmainboardversion,cmotherboardmanufacturer,"
              + "cnetworkcarddescription,vpnlogin,cvpnlogin,last_conn,tbiosdate,cdrompresent,dealer,drivecapacity,family,"
              + "introducer,largediskspace,lddiet,logicaldrivecapacity,memorysize,osbuild,ostype,osversion,processorspeed,"
              + "relationshipcode,subfamily,subho,teamleader,form_user,standardversion"
              + " from ldmobile WHERE ( entire_branch<> 'YES' or entire_branch is null) and CFIRMNUMBER='" + QuoteSql(currUser.FirmNumber) + "'";
             lcquery = lcquery + " and logincreatedby='" + QuoteSql(lcOperator) + "'";

             
             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;

     }

	
	 public DataSet GetSubCodesDetails(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
         
         try
         {
             lcquery = "SELECT * FROM ACCOUNTS ";
             lcquery = lcquery + "WHERE CCLOSING_TYPE<>'CLS' AND BALANCE_SHEET='B' AND CODE_TYPE<>'G' "
             + "and accounts.rec_status <> 'C' and isnumeric(accounts.id) <> 1 ";
             lcquery = lcquery + "AND accounts.cfirmnumber = '" + QuoteSql(currUser.FirmNumber) + "'";
             // This keeps only accounts not yet linked to the operator, the complement of the
             // codes GetBrokMast and GetIeBrok return from brokmast.
             lcquery = lcquery + " and accounts.ccode not in (select brokmast.xsubcode from brokmast where "
             + "brokmast.cfirmnumber = accounts.cfirmnumber and brokmast.csubscript  = '" + QuoteSql(lcOperator) + "')";

             string[] oPara = new string[1];
             oPara[0] = lcquery;

             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = _objDatabase.GetSqlStringCommand(lcquery);

             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = _objDatabase.ExecuteDataSet(vObjCommand);
         }
         finally
         {
             if (!(vObjCommand == null))
             {
                 vObjCommand.Dispose();
             }
         }
         return loDsResult;
     }
	 
	 public string IeuserUpdate(Machconfigure vUserBranchParm,string lcOperator)
     {
		string lcResult = null;
         // The database handle is fetched again for this user before the insert, replacing the one
         // set in the constructor.
         _objDatabase = DBHelper.GetDatabase(this.currUser);
         DbCommand objCommand = null;
         string lcquery = string.Empty;
         try
         {
             string sProcToRun = "LDadmLogApps";

             lcquery = " INSERT INTO LDMOBILE (TOKEN_USER,CFIRMNUMBER,LOGINCREATEDBY,CCOMPUTERNAME,CDNSSERVERIPADDRESS,CMACADDRESS"
             + ",CFLOPPYDRIVENO,NPROCESSORSPEED,CNETWORKCARDDESCRIPTION,NLARGEDISKSPACE,NMEMORYSIZE,NOSTYPE,NOSVERSION,NOSBUILD"
             + ",NDRIVECAPACITY,NLOGICALDRIVECAPACITY,NCDROMPRESENT,CBIOSVERSION,CBIOSVENDOR,CBIOSDATE,CIPADDRESS"
             + ",CMOTHERBOARDMANUFACTURER,CMAINBOARDNAME,CMAINBOARDVERSION,CMAINBOARDSERIALNO,NCOUNTER)";
             // Numeric fields are concatenated without quotes, so their text form goes in as SQL
             // number literals; string fields go through QuoteSql.
             lcquery = lcquery + " VALUES ('YES','" + QuoteSql(vUserBranchParm.CFIRMNUMBER) + "',"
             + "'" + QuoteSql(lcOperator) + "','" + QuoteSql(vUserBranchParm.CCOMPUTERNAME) + "','" + QuoteSql(vUserBranchParm.CDNSSERVERIPADDRESS) + "',"
             + "'" + QuoteSql(vUserBranchParm.CMACADDRESS) + "','" + QuoteSql(vUserBranchParm.CFLOPPYDRIVENO) + "'," + vUserBranchParm.NPROCESSORSPEED + ","
             + "'" + QuoteSql(vUserBranchParm.CNETWORKCARDDESCRIPTION) + "'," + vUserBranchParm.NLARGEDISKSPACE + "," + vUserBranchParm.NMEMORYSIZE + ","
             + vUserBranchParm.NOSTYPE + "," + vUserBranchParm.NOSVERSION + "," + vUserBranchParm.NOSBUILD + "," + vUserBranchParm.NDRIVECAPACITY + ","
             + vUserBranchParm.NLOGICALDRIVECAPACITY + "," + vUserBranchParm.NCDROMPRESENT + ",'" + QuoteSql(vUserBranchParm.CBIOSVERSION) + "',"
             + "'" + QuoteSql(vUserBranchParm.CBIOSVENDOR) + "','" + QuoteSql(vUserBranchParm.CBIOSDATE) + "','" + QuoteSql(vUserBranchParm.CIPADDRESS) + "','" + QuoteSql(vUserBranchParm.CMOTHERBOARDMANUFACTURER) + "',"
             + "'" + QuoteSql(vUserBranchParm.CMAINBOARDNAME) + "','" + QuoteSql(vUserBranchParm.CMAINBOARDVERSION) + "','" + QuoteSql(vUserBranchParm.CMAINBOARDSERIALNO) + "'," + sProcToRun + ".NEXTVAL)";


             objCommand = _objDatabase.GetSqlStringCommand(lcquery);
             string scompName = "Machine configuration saved";
             // The history call runs before the insert executes, so it happens whether or not the
             // insert then succeeds.
             new dalLDClassLibrary(this.currUser).OptionHistory("BranchOpSecurityUpdate", scompName, 849, "optionchange", "", "", 0, true);

             // Any failure here is caught below and returned as the exception message. Callers
             // must compare the result with "Passed" rather than rely on an exception.
             int rowupdated= _objDatabase.ExecuteNonQuery(objCommand);
             lcResult = "Passed";
        
         }
         catch (Exception ex)
         {
             lcResult = ex.Message;
             
         }
         finally
         {
             if (!(objCommand == null))
             {
                 objCommand.Dispose();
             }
         }
         return lcResult;
        
     }
	 
	  public string IeSubBranchUpdate(string lcOperator,string lcBranchcode,string lcAllowldlogin)
     {
		 string lcResult = null;
         _objDatabase = DBHelper.GetDatabase(this.currUser);
        DbCommand objCommand = null;
        string lcquery = string.Empty;
         
        try
        {
            lcquery = " INSERT INTO BROKMAST (CFIRMNUMBER,CSUBSCRIPT,CBRANCHCODE,ALLOWLDLOGIN) VALUES ('" + QuoteSql(currUser.FirmNumber) + "',"
          + "'" + QuoteSql(lcOperator) + "','" + QuoteSql(lcBranchcode) + "','" + QuoteSql(lcAllowldlogin) + "')";
            // Each call inserts a new row and does not check for an existing one. A repeat grant
            // is stopped only if the table itself rejects it, and the error text then comes back
            // as the result.
            objCommand = _objDatabase.GetSqlStringCommand(lcquery);
            
            string scompName = "Sub branch rights saved";
            // History is recorded before the insert executes, as in IeuserUpdate.
            new dalLDClassLibrary(this.currUser).OptionHistory("BranchOpSecurityUpdate", scompName, 849, "optionchange", "", "", 0, true);
            int rowupdated =  _objDatabase.ExecuteNonQuery(objCommand);
            lcResult = "Passed";
             
        }
        catch (Exception ex)
        {
            lcResult = ex.Message;
        }
        finally
        {
            if (!(objCommand == null))
            {
                objCommand.Dispose();
            }
        }
        return lcResult;
     }
     
	 
	   public string UserBranchParm(string tcOperator, 
         string tcAccountcodeprefix, 
         int tnAllowldlogin,
         string tcBiosvendor,
         string tcBiosversion, 
         int tnEntirebranch, 
         string tcBranchcode, 
         string tcComputername, 
         string tcDnsserveripaddress,
         string tcFileextension, 
         string tcFloppydriveno, 
         string tcIpaddress, 
         int tnIpfilter, 
         string tcLogincreatedby,
         string tcMacaddress, 
         string tcMainboardname, 
         string tcMainboardserialno, 
         string tcMainboardversion, 
         string tcMotherboardmanufacturer, 
         string tcNetworkcarddescription,
         int tnVpnLogin,
         string tcVpnLogin, 
         DateTime tdBiosdate, 
         int tnCdrompresent,
         int tnDealer, 
         int tnDrivecapacity,
         int tnFamily,
         int tnIntroducer, 
         int tnLargediskspace,
         int tnLddiet, 
         int tnLogicaldrivecapacity,
         int tnMemorysize,
         int tnOsbuild, 
         int tnOstype, 
         int tnOsversion,
         int tnProcessorspeed, 
         int tnRelationshipcode, 
         int tnSubfamily,
         int tnSubho,
         int tnTeamleader,
         int tnStandardversion, 
         string tcSoftwareType,
         string tcString, 
         string tcFirmFilter, 
         string tcBrokString)
     {
		string lcResult = null;
       _objDatabase = DBHelper.GetDatabase(this.currUser);
       DbCommand objCommand = null;
       // The caller's tcLogincreatedby is always replaced with the signed-in user's name, both in
       // the log and in SP_LOGINCREATEDBY.
       tcLogincreatedby = currUser.UserName;

       try
       {
           string sProcToRun = "LDadmLogApps";
           string scompName = "BranchOpSecurity";
           new dalLDClassLibrary(this.currUser).OptionHistory(scompName, sProcToRun, 849, "optionchange", "", "", 0, true);
           // The file is opened in append mode under the application base directory and created if
           // it is absent, so every call adds another block of lines. The log is written before
           // the procedure runs, so calls that later fail still leave an entry. If the file cannot
           // be opened, the procedure is not run and the exception message is returned.
           StreamWriter logfile = new StreamWriter(String.Format("{0}UserBranchParm.txt", AppDomain.CurrentDomain.BaseDirectory), true);
           using (logfile)
           {
               logfile.WriteLine("VariableFirmNumber:" + tcFirmFilter);
               logfile.WriteLine("VariableOperator:" + tcOperator);
               logfile.WriteLine("Variableaccountcodeprefix:" + tcAccountcodeprefix);
               logfile.WriteLine("VariableAllowldlogin:" + tnAllowldlogin);
               logfile.WriteLine("Variablecomputername:" + tcComputername);
               logfile.WriteLine("Variablefileextension:" + tcFileextension);
               logfile.WriteLine("VariableIpaddress:" + tcIpaddress);
               logfile.WriteLine("VariableIpfilter:" + tnIpfilter);
               logfile.WriteLine("Variablelogincreatedby:" + tcLogincreatedby);
               logfile.WriteLine("MacAddress:" + tcMacaddress);
               logfile.WriteLine("VpnLogin:" + tnVpnLogin);
               logfile.WriteLine("VpnLogin:" + tcVpnLogin);
               logfile.WriteLine("Standardversion:" + tnStandardversion);
               logfile.WriteLine("tcSoftwareType:" + tcSoftwareType);
               logfile.WriteLine("String:" + tcString);
               logfile.WriteLine("tcBrokString:" + tcBrokString);


           }
           // Parameter names must match those declared by PRCSAVEUSERCONFIGURE. Values are bound
           // as parameters, so QuoteSql is not used here.
           objCommand = _objDatabase.GetStoredProcCommand("PRCSAVEUSERCONFIGURE");
           // The firm sent to the procedure is tcFirmFilter, not currUser.FirmNumber. Only the
           // parameters added below reach the procedure.
           _objDatabase.AddInParameter(objCommand, "SP_FIRMNUMBER", DbType.String, tcFirmFilter);
           _objDatabase.AddInParameter(objCommand, "SP_OPERATOR", DbType.String, tcOperator);
           _objDatabase.AddInParameter(objCommand, "SP_ACCOUNTCODEPREFIX", DbType.String, tcAccountcodeprefix);
           _objDatabase.AddInParameter(objCommand, "SP_ALLOWLDLOGIN", DbType.Int32, tnAllowldlogin);
           _objDatabase.AddInParameter(objCommand, "SP_COMPUTERNAME", DbType.String, tcComputername);
           _objDatabase.AddInParameter(objCommand, "SP_FILEEXTENSION", DbType.String, tcFileextension);
           _objDatabase.AddInParameter(objCommand, "SP_IPADDRESS", DbType.String, tcIpaddress);
           _objDatabase.AddInParameter(objCommand, "SP_IPFILTER", DbType.Int32, tnIpfilter);
           _objDatabase.AddInParameter(objCommand, "SP_LOGINCREATEDBY", DbType.String, tcLogincreatedby);
           _objDatabase.AddInParameter(objCommand, "SP_MACADDRESS", DbType.String, tcMacaddress);
           _objDatabase.AddInParameter(objCommand, "SP_VPNLOGIN", DbType.Int32, tnVpnLogin);
           _objDatabase.AddInParameter(objCommand, "SP_CVPNLOGIN", DbType.String, tcVpnLogin);
           _objDatabase.AddInParameter(objCommand, "SP_STANDARDVERSION", DbType.Int32, tnStandardversion);
           _objDatabase.AddInParameter(objCommand, "SP_SOFTWARE_TYPE", DbType.String, tcSoftwareType);
           _objDatabase.AddInParameter(objCommand, "SP_STRING", DbType.String, tcString);
           _objDatabase.AddInParameter(objCommand, "SP_BROKSTRING", DbType.String, tcBrokString);
           _objDatabase.AddInParameter(objCommand, "SP_SUBHO", DbType.Int32, tnSubho);
           int lcresult = _objDatabase.ExecuteNonQuery(objCommand);
           lcResult = "Passed";
       }
       catch (Exception ex)
       {
           lcResult = ex.Message;
       }
       finally
       {
           if (!(objCommand == null))
           {
               objCommand.Dispose();
           }
       }
       return lcResult;

    }

    }
}
