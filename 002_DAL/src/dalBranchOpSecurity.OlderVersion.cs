/*
 * Adds to dalBranchOpSecurity a one-argument GetMachconfigure and a UserBranchParm overload. Both
 * rely on the db field and m_currUser, which the constructor in the other part of the class sets.
 * GetMachconfigure writes an option-history entry, builds a SELECT over ldmobile from quoted
 * literals, and returns the resulting DataSet. UserBranchParm writes history, appends selected
 * arguments to a text log in the application base directory, and then runs the
 * PRCSAVEUSERCONFIGURE stored procedure with a subset of its arguments.
 */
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
    /// m_currUser.FirmNumber and pass exceptions to the caller. The save methods return "Passed" on
    /// success or the exception message on failure.
    /// </summary>
    public partial class dalBranchOpSecurity
    {
        private string lcQuery;
        //common parameter


     private static string QuoteSql(string tcValue)
     {
         // Doubles every single quote so the value stays inside one SQL string literal: AB'C
         // becomes AB''C. Null passes through as null, and concatenating null into the query text
         // yields an empty literal ''.
         return tcValue == null ? null : tcValue.Replace("'", "''");
     }

	
	
	
	

	
	 /// <summary>
	 /// Returns the ldmobile rows of the session firm whose logincreatedby equals lcOperator,
	 /// leaving out rows marked as covering the entire branch.
	 /// </summary>
	 public DataSet GetMachconfigure(string lcOperator)
     {
         DataSet loDsResult = new DataSet();
         DbCommand vObjCommand = null;
         string lcquery = string.Empty;
       
        
         try
         {
               string sProcToRun = "LDadmLogApps";
              string scompName = "BranchOpSecurity";
              // History is written before the query is built, so an entry exists even when the
              // query later fails; if this call throws, no query is sent.
              new dalLDClassLibrary(this.m_currUser).OptionHistory(scompName, sProcToRun, 849, "optionchange", "", "", 0, true);


             // The is-null test keeps rows with no entire_branch value. In SQL, NULL <> 'YES' is
             // unknown rather than true, so without it those rows would be dropped.
             lcquery = "select cfirmnumber,cmachinename,pasted,notes,logincreatedby,cbiosvendor,cbiosversion,ebatch_id,"
              + "entire_branch,cbranchcode,ccomputername,cdnsserveripaddress,cfileextension,cfloppydriveno,cipaddress,ipfilter,"

              + "logincreatedby,cmacaddress,cmainboardname,cmainboardserialno,cmainboardversion,cmotherboardmanufacturer,"
              + "cnetworkcarddescription,vpnlogin,cvpnlogin,last_conn,tbiosdate,cdrompresent,dealer,drivecapacity,family,"
              + "introducer,largediskspace,lddiet,logicaldrivecapacity,memorysize,osbuild,ostype,osversion,processorspeed,"
              + "relationshipcode,subfamily,subho,teamleader,form_user,standardversion"
              + " from ldmobile WHERE ( entire_branch<> 'YES' or entire_branch is null) and CFIRMNUMBER='" + QuoteSql(m_currUser.FirmNumber) + "'";
             // The operator is quoted the same way as the firm, so a value A'B is sent as 'A''B'.
             lcquery = lcquery + " and logincreatedby='" + QuoteSql(lcOperator) + "'";

             
             string[] oPara = new string[1];
             oPara[0] = lcquery;

             // The text goes to DBHelper.QueryCreator as a one-element array, and the string it
             // returns, not lcquery as built above, is what gets executed.
             lcquery = DBHelper.QueryCreator(oPara);
             vObjCommand = db.GetSqlStringCommand(lcquery);

             // A cursor parameter is attached only when DBHelper.CommandObject differs from the
             // empty string, and that value is passed as the cursor name; methods elsewhere in
             // this class always pass "rCursor".
             if (DBHelper.CommandObject != "")
                 DBHelper.AddCursor(ref vObjCommand, DBHelper.CommandObject);

             loDsResult = db.ExecuteDataSet(vObjCommand);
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
       // Reassigns the shared db field, so later calls on this instance use this Database object
       // too.
       db = DBHelper.GetDatabase(this.m_currUser);
       DbCommand objCommand = null;
       // The caller's tcLogincreatedby is discarded; both the log and SP_LOGINCREATEDBY carry the
       // session UserName.
       tcLogincreatedby = m_currUser.UserName;

       try
       {
           string sProcToRun = "LDadmLogApps";
           string scompName = "BranchOpSecurity";
           // The history entry comes before logging and the procedure call; if it throws, the
           // catch returns its message and nothing is saved.
           new dalLDClassLibrary(this.m_currUser).OptionHistory(scompName, sProcToRun, 849, "optionchange", "", "", 0, true);
           // Opened in append mode, so each call adds lines to UserBranchParm.txt under the
           // application base directory. If the file cannot be opened or written, the catch
           // returns that message and the procedure is never called.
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
               // Two lines share the label VpnLogin: the one above holds the integer tnVpnLogin,
               // this one the string tcVpnLogin.
               logfile.WriteLine("VpnLogin:" + tcVpnLogin);
               logfile.WriteLine("Standardversion:" + tnStandardversion);
               logfile.WriteLine("tcSoftwareType:" + tcSoftwareType);
               logfile.WriteLine("String:" + tcString);
               logfile.WriteLine("tcBrokString:" + tcBrokString);


           }
           objCommand = db.GetStoredProcCommand("PRCSAVEUSERCONFIGURE");
           // The firm sent to the procedure is tcFirmFilter, not m_currUser.FirmNumber. Only the
           // parameters added below reach the procedure.
           db.AddInParameter(objCommand, "SP_FIRMNUMBER", DbType.String, tcFirmFilter);
           db.AddInParameter(objCommand, "SP_OPERATOR", DbType.String, tcOperator);
           db.AddInParameter(objCommand, "SP_ACCOUNTCODEPREFIX", DbType.String, tcAccountcodeprefix);
           db.AddInParameter(objCommand, "SP_ALLOWLDLOGIN", DbType.Int32, tnAllowldlogin);
           db.AddInParameter(objCommand, "SP_COMPUTERNAME", DbType.String, tcComputername);
           db.AddInParameter(objCommand, "SP_FILEEXTENSION", DbType.String, tcFileextension);
           db.AddInParameter(objCommand, "SP_IPADDRESS", DbType.String, tcIpaddress);
           db.AddInParameter(objCommand, "SP_IPFILTER", DbType.Int32, tnIpfilter);
           db.AddInParameter(objCommand, "SP_LOGINCREATEDBY", DbType.String, tcLogincreatedby);
           db.AddInParameter(objCommand, "SP_MACADDRESS", DbType.String, tcMacaddress);
           db.AddInParameter(objCommand, "SP_VPNLOGIN", DbType.Int32, tnVpnLogin);
           db.AddInParameter(objCommand, "SP_CVPNLOGIN", DbType.String, tcVpnLogin);
           db.AddInParameter(objCommand, "SP_STANDARDVERSION", DbType.Int32, tnStandardversion);
           db.AddInParameter(objCommand, "SP_SOFTWARE_TYPE", DbType.String, tcSoftwareType);
           db.AddInParameter(objCommand, "SP_STRING", DbType.String, tcString);
           db.AddInParameter(objCommand, "SP_BROKSTRING", DbType.String, tcBrokString);
           db.AddInParameter(objCommand, "SP_SUBHO", DbType.Int32, tnSubho);
           // Success means only that ExecuteNonQuery returned without throwing; the affected-row
           // count plays no part in the "Passed" result.
           int lcresult = db.ExecuteNonQuery(objCommand);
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
