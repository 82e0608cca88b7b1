using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;
using Ldcommon;
using Model;

namespace DAL
{
public partial class dalCompBookTyp : DalDispose
{
    Database myDatabase;
    private Model.modUser _currComp;
    string gcErrormessage;
    Ldcommon.ldclasslibrary ldcommon = null;
    public dalCompBookTyp(Model.modUser vCurrUserObj)
    {
        ldcommon = new Ldcommon.ldclasslibrary();
        CurrUserObj = vCurrUserObj;
        myDatabase = DBHelper.GetDatabase(CurrUserObj);
        DBConnection.Initconnection(CurrUserObj, ldcommon, "");
    }

    private Model.modUser CurrUserObj
    {
        get { return _currComp; }
        set { _currComp = value; }
    }
    public string ScripSearch(string tcmainstring)
    {
        string a = string.Empty;
        a += "Select COALESCE(CSCRIPNAME,' ') ||' - '||  COALESCE(nSCRIPCODE,' ') sScrip, nSCRIPCODE scripcode ";
        a += "from scripmaster m where 1=1 and COALESCE(DDELETED,' ')=' ' ";
        a += "and m.cfirmnumber= " + CurrUserObj.FirmNumber + "";
        if (!string.IsNullOrEmpty(tcmainstring))
        {
            a += tcmainstring + " ";
        }

        return a;
    }
    public DataSet getScripCodedetails(int? vRecordnumber, bool AllRecords, out int Count)
    {
        DataSet dset = new DataSet();
        System.Data.Common.DbCommand dcmd = null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        String lsSql1 = string.Empty;
        try
        {
            Count = 0;
            sb.Append("select ");
            sb.Append(" COALESCE(CSCRIPNAME,' ') ||' - '||  COALESCE(nSCRIPCODE,' ') sScrip, nSCRIPCODE scripcode from scripmaster ");
            sb.Append("where 1=1 and COALESCE(DDELETED,' ')=' ' ");
            if (vRecordnumber == null)
            {
                sb.Append(" and cfirmnumber= " + CurrUserObj.FirmNumber + "");
                if ((!AllRecords))
                {
                    sb.Append(" and ROWNUM<=1000");
                }
            }
            else { sb.Append(" and cfirmnumber= " + CurrUserObj.FirmNumber + "    and ROWID = " + vRecordnumber); lsSql1 = sb.ToString(); }
            lsSql1 = DBHelper.QueryCreator(sb.ToString(), "  and cfirmnumber= " + CurrUserObj.FirmNumber + " order by 1 ");
            dcmd = myDatabase.GetSqlStringCommand(lsSql1);
            DBHelper.AddCursor(ref dcmd, "Ref");
            DBHelper.AddCursor(ref dcmd, "Ref");
            dset = myDatabase.ExecuteDataSet(dcmd);
            gcErrormessage = ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
        }
        finally
        {
            if (dcmd != null) dcmd.Dispose();
            DBConnection.Kill(ldcommon);
        }

        return dset;
    }
    public DataTable getScripexbooktype(string tcScripcode, int tnAngleselection)
    {
        try
        {
            DataTable _Objds = new DataTable();
            scripbookactivation.scripbookactive _objdac = new scripbookactivation.scripbookactive();
            _Objds = _objdac.getScripexbooktype(tcScripcode, tnAngleselection, ldcommon);
            gcErrormessage = ldcommon.gcErrormessage;
            _objdac.Dispose();
            _objdac = null;
            if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
            return _Objds;
        }
        finally
        {
            DBConnection.Kill(ldcommon);
        }
    }

    public string Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile)
    {
        try
        {
            string Lberrormessage = string.Empty;
            scripbookactivation.scripbookactive _objdac = new scripbookactivation.scripbookactive();
            bool _IsSuccessfull = _objdac.Scripexbooktypeadd(tcScripcode, tcScripxmlfile, ldcommon);
            _objdac.Dispose();
            _objdac = null;
            gcErrormessage = ldcommon.gcErrormessage;
            if (gcErrormessage.Contains("Inserted Successfully") == true)
            {
                throw new Exception("Inserted Successfully");

            }

            if (ErrorHelper.HasError(this.gcErrormessage)) throw new Exception(this.gcErrormessage);
            return Lberrormessage;
        }
        finally
        {
            DBConnection.Kill(ldcommon);
        }
    }
    public DataTable getCouriermaster(int tnAngleselection, int tnDatasessionid, string tcOrdercriteria, string tcMainstring)
    {
        DataTable _objdataset = new DataTable();
        try
        {

        string tccountry = string.Empty;
        Ldmasters.ldclasslibrary objldclasslibrary = new Ldmasters.ldclasslibrary();
        _objdataset = objldclasslibrary.getCouriermaster(tnAngleselection, tnDatasessionid, tccountry, tcOrdercriteria, tcMainstring, ldcommon);
            string taEvent1 = "view courier inward Query11";
            dalLDClassLibrary _objldcommon = new dalLDClassLibrary(CurrUserObj);
            _objldcommon.OptionHistory("Accounts Payable", taEvent1, 1547, CurrUserObj.MachineName, "", "", 0, true, 1);

            gcErrormessage = ldcommon.gcErrormessage;
        if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
           }
        finally
        {
            DBConnection.Kill(ldcommon);
        }
        return _objdataset;
    }
    public DataTable getCourierGridDetails(string tcCourierCode, DateTime tdCourierdate)
    {
        try
        {
            DataTable dtblInwardDetail = new DataTable();
            String lsSql = string.Empty;
            lsSql = "SELECT  NVL(C.CCOURIERCODE,'') CCOURIERCODE,to_char(timestamp,'dd/mm/yyyy') DCOURIERDATE,NVL(NDOCUMENTNUMBER,0) NDOCUMENTNUMBER, ";
            lsSql += "NVL(DCOURIERDATE, '31/DEC/9999')  DCOURIERDATEUTCISO, nvl(cfromcompanyname,' ') cfromcompanyname, nvl(dreceiveddate, '31/DEC/9999') dreceiveddate, ";
            lsSql += "nvl(coriginaldoc,' ') coriginaldoc,nvl(COWNCODE,' ') COWNCODE , NVL(C.CDOCUMENTCONTENTS,' ') CDOCUMENTCONTENTS,nvl(C.CSMSMESSAGE,' ') CSMSMESSAGE, NVL(C.CCOURIERSTATUS,' ') CCOURIERSTATUS,(select MAX(coalesce(grk.ccustcourieruniq,' ')) ccustcourieruniq ";
            lsSql += "from GT_RK_COURIERMAP grk where grk.CCOURIERCODE = C.CCOURIERCODE ";
            lsSql += "and grk.DCOURIERDATE >= to_date('01-04-" + CurrUserObj.FinancialYear.Substring(0, 4) + "','dd-mm-yyyy' )) ";
            lsSql += "ccustcourieruniq  ";
            lsSql += "FROM COURIERDETAILS C ";
            lsSql += "WHERE C.CFIRMNUMBER = " +CurrUserObj.FirmNumber +"   AND C.DCOURIERDATE = to_date('" + tdCourierdate.ToString("dd-MMM-yyyy") + "')    AND C.CCOURIERCODE = '" + (tcCourierCode ?? string.Empty).Replace("'", "''") + "' ";
            lsSql += "AND C.COURIERTYPE = 'Inward' AND NVL(C.CCOURIERSTATUS, ' ') <> 'A' AND  NVL(C.CCOURIERSTATUS, ' ') <> 'D' AND TIMESTAMP > sysdate-2 and trunc(TIMESTAMP) = trunc(sysdate) order by C.CCOURIERCODE, TIMESTAMP ";
            dtblInwardDetail = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lsSql, true);
            gcErrormessage = ldcommon.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            string taEvent = "view courier inward";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Accounts Payable", taEvent, 1547, CurrUserObj.MachineName, "", "", 0, true, 1);

            return dtblInwardDetail;
        }
        finally
        {
            DBConnection.Kill(ldcommon);
        }
     }
    public string InsertUpCorierDispatch(List<Model.ModCourierGridSC> _Courdet)
    {
            string functionReturnValue = "1";
            string Lcerrormessage = string.Empty;
            string userid = Convert.ToString(CurrUserObj.DataString);
            OracleTransaction tran = null;
            tran = ldcommon.gcConn.BeginTransaction();
            OracleCommand cmd = ldcommon.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = tran;
            cmd.BindByName = true;
            try
            {
                foreach (Model.ModCourierGridSC _objCour in _Courdet)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("ccouriercode", OracleDbType.Varchar2).Value = _objCour.CCOURIERCODE.Trim();
                    cmd.Parameters.Add("ndocumentnumber", OracleDbType.Varchar2).Value = _objCour.NDOCUMENTNUMBER.ToString();
                    cmd.Parameters.Add("dcourierdate", OracleDbType.Varchar2).Value = Convert.ToDateTime(_objCour.DCOURIERDATE).ToString("dd-MM-yyyy");

                    if (_objCour.DeleteFlag == "true")
                    {
                        String taEvent = "Couiers Deleted : " + _objCour.CCOURIERCODE.Trim();
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Accounts Payable", taEvent, 1547, CurrUserObj.MachineName, "", "", 0, true, 1);
                        Lcerrormessage = String.Empty;
                        Lcerrormessage = " delete from COURIERCONTENTS where cfirmnumber=" + CurrUserObj.FirmNumber + " and ccouriercode=:ccouriercode and  ";
                        Lcerrormessage = Lcerrormessage + " ndocumentnumber=:ndocumentnumber and trunc(dcouriertimestamp)= to_date(:dcourierdate,'dd-mm-yyyy' )";
                        cmd.CommandText = Lcerrormessage;
                        int icount = Convert.ToInt32(cmd.ExecuteScalar());
                        if (icount > 0)
                        {
                            Lcerrormessage = String.Empty;
                            Lcerrormessage = " delete from COURIERDETAILS where cfirmnumber=" + CurrUserObj.FirmNumber + " and ccouriercode=:ccouriercode and  ";
                            Lcerrormessage = Lcerrormessage + " ndocumentnumber=:ndocumentnumber and trunc(dcouriertimestamp)= to_date(:dcourierdate,'dd-mm-yyyy' )";
                            cmd.CommandText = Lcerrormessage;
                        }
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        String taEvent = "Couiers Uptdate : " + _objCour.CCOURIERCODE.Trim();
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Accounts Payable", taEvent, 1547, CurrUserObj.MachineName, "", "", 0, true, 1);
                        cmd.Parameters.Add("oowncode", OracleDbType.Varchar2).Value = _objCour.OOWNCODE.Trim();
                        cmd.Parameters.Add("cdocumentcontents", OracleDbType.Varchar2).Value = _objCour.CDOCUMENTCONTENTS.Trim();
                        cmd.Parameters.Add("ccourierstatus", OracleDbType.Varchar2).Value = Convert.ToString(_objCour.CCOURIERSTATUS);
                        cmd.Parameters.Add("csmsmessage", OracleDbType.Varchar2).Value = string.IsNullOrEmpty(_objCour.CSMSMESSAGE) ? " " : _objCour.CSMSMESSAGE;
                        cmd.Parameters.Add("cpickupperson", OracleDbType.Varchar2).Value = string.IsNullOrEmpty(_objCour.CPICKUPPERSON) ? " " : _objCour.CPICKUPPERSON.Trim();
                        cmd.Parameters.Add("cpickupmobilenumber", OracleDbType.Varchar2).Value = string.IsNullOrEmpty(_objCour.CPICKUPMOBILENUMBER) ? " " : _objCour.CPICKUPMOBILENUMBER;
                        Lcerrormessage = String.Empty;
                        Lcerrormessage += "MERGE INTO COURIERDETAILS d ";
                        Lcerrormessage = Lcerrormessage + "USING (SELECT " + CurrUserObj.FirmNumber + " CFIRMNUMBER,:ccouriercode CCOURIERCODE, ";
                        Lcerrormessage = Lcerrormessage + ":ndocumentnumber NDOCUMENTNUMBER,to_date(:dcourierdate,'dd-mm-yyyy') DCOURIERTIMESTAMP,'Outward' COURIERTYPE, ";
                        Lcerrormessage = Lcerrormessage + "to_date('01-04-" + CurrUserObj.FinancialYear.Substring(0, 4) + "','dd-mm-yyyy') DCREATEDATE, ";
                        Lcerrormessage = Lcerrormessage + ":oowncode OOWNCODE,:cdocumentcontents CDOCUMENTCONTENTS,:ccourierstatus CCOURIERSTATUS,:csmsmessage CSMSMESSAGE from DUAL) s ";
                        Lcerrormessage = Lcerrormessage + "on (s.cfirmnumber= d.cfirmnumber and s.ccouriercode = d.ccouriercode and s.ndocumentnumber= d.ndocumentnumber and TRUNC(s.dcouriertimestamp) = trunc(d.dcouriertimestamp))";
                        Lcerrormessage = Lcerrormessage + " WHEN MATCHED THEN update SET ";
                        Lcerrormessage = Lcerrormessage + "d.COURIERTYPE= s.COURIERTYPE,d.OOWNCODE = s.OOWNCODE, d.CDOCUMENTCONTENTS= s.CDOCUMENTCONTENTS,d.CCOURIERSTATUS = s.CCOURIERSTATUS, ";
                        Lcerrormessage = Lcerrormessage + "d.CSMSMESSAGE = s.CSMSMESSAGE ";
                        Lcerrormessage = Lcerrormessage + " WHEN NOT MATCHED THEN INSERT ";
                        Lcerrormessage = Lcerrormessage + "(CFIRMNUMBER,CCOURIERCODE,NDOCUMENTNUMBER,DCOURIERTIMESTAMP,COURIERTYPE,DCREATEDATE,OOWNCODE,CDOCUMENTCONTENTS,CCOURIERSTATUS,CSMSMESSAGE,CPICKUPPERSON,CPICKUPMOBILENUMBER) ";
                        Lcerrormessage = Lcerrormessage + "VALUES (s.CFIRMNUMBER,s.CCOURIERCODE, ";
                        Lcerrormessage = Lcerrormessage + "s.NDOCUMENTNUMBER,s.DCOURIERTIMESTAMP,s.COURIERTYPE,s.DCREATEDATE,s.OOWNCODE,s.CDOCUMENTCONTENTS,s.CCOURIERSTATUS,s.CSMSMESSAGE,:cpickupperson,:cpickupmobilenumber)";
                        cmd.CommandText = Lcerrormessage;
                        cmd.ExecuteNonQuery();
                    }
                }
                tran.Commit();
                cmd.Dispose();
                cmd = null;
                functionReturnValue = "0";
            }
            catch (Exception ex)
            {
                tran.Rollback();
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }
            return functionReturnValue;
        }
    public bool Scripexbooktypeadd_class(string tcScripcode, string tcScripxmlfile, Ldcommon.ldclasslibrary loLdcommon)
        {
            OracleCommand sqlcmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction sqltrans = null;
            string lcquery = string.Empty;

            try
            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Oracle Connection failed";
                    return false;
                }

                if (Environment.Is64BitOperatingSystem == true & Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please Run in 64 bit Process";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return false;
                }

                if (File.Exists(tcScripxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "File(s) Missing from Server : " + tcScripxmlfile.Trim() + "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return false;
                }

                DataTable mycertificatedset = new DataTable();

                XmlReadMode xrgd = mycertificatedset.ReadXml(tcScripxmlfile);

                string[] ScripCode = new string[mycertificatedset.Rows.Count];
                string[] EXCHCODfiled = new string[mycertificatedset.Rows.Count];
                string[] BRKRIDfield = new string[mycertificatedset.Rows.Count];
                string[] TMENFGRPfield = new string[mycertificatedset.Rows.Count];
                string[] EXPTYPfield = new string[mycertificatedset.Rows.Count];
                string[] ANGLSELfield = new string[mycertificatedset.Rows.Count];
                string[] CONDFgfield = new string[mycertificatedset.Rows.Count];
                string[] BrokeridTab = new string[mycertificatedset.Rows.Count];
                string[] FunctioField = new string[mycertificatedset.Rows.Count];
                string[] PermitedTab = new string[mycertificatedset.Rows.Count];
                string[] ActivationTab = new string[mycertificatedset.Rows.Count];
                string[] Hybridflag = new string[mycertificatedset.Rows.Count];


                for (int i = 0; i <= mycertificatedset.Rows.Count - 1; i++)
                {

                    ScripCode[i] = Convert.ToString(mycertificatedset.Rows[i]["ScripCode"]);
                    EXCHCODfiled[i] = Convert.ToString(mycertificatedset.Rows[i]["Exchange"]);

                    string strbrokerid_p = string.Empty;
                    if (Convert.ToString(mycertificatedset.Rows[i]["Activation_Type"]) == "Exchange")
                    {
                        if (Convert.ToString(mycertificatedset.Rows[i]["Client_Action"]).Trim() == "ALL" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "" &   Convert.ToString(mycertificatedset.Rows[i]["Broker_NO"]).Trim().Length <= 5 & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "BANDA" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "PERSY" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "PERSW" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "MHI" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "JPOW" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "CY" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "BOM" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "CLE" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "C" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "K" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "D" & Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() != "L")
                        {
                            if(Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() == "UDIT" | Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim() == "UJ")
                            {
                                strbrokerid_p = "UJ" + Convert.ToString(mycertificatedset.Rows[i]["Broker_NO"]).Trim().PadLeft(5, '0');
                            }
                            else {
                                strbrokerid_p = "UD" + Convert.ToString(mycertificatedset.Rows[i]["Broker_NO"]).Trim().PadLeft(5, '0');
                            }
                        }
                        else {
                            strbrokerid_p = Convert.ToString(mycertificatedset.Rows[i]["Broker_NO"]).Trim().PadRight(10, ' ');
                        }
                        BRKRIDfield[i] = strbrokerid_p;

                        TMENFGRPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Timegroup_NO"]).Trim().PadRight(10, ' ');
                        EXPTYPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Expiry_Type"]).Trim();


                        if (Convert.ToString(mycertificatedset.Rows[i]["Client_Action"]).Trim() == "N")
                        {

                            string strbroker = Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]).Trim();
                            switch (strbroker)
                            {
                                case "1":
                                case "2":
                                    EXPTYPfield[i] = "SCBSE";
                                    break;

                                case "3":
                                    EXPTYPfield[i] = "SCNSEE";
                                    break;

                                case "C":
                                    EXPTYPfield[i] = "SCNSEF";
                                    break;

                                case "UDIT":
                                    EXPTYPfield[i] = "SCBSE";
                                    break;

                                case "UJ":
                                    EXPTYPfield[i] = "SCNSEE";
                                    break;

                                case "K":
                                    EXPTYPfield[i] = "SCNSEF";
                                    break;

                                case "L":
                                    EXPTYPfield[i] = "SCNSEE";
                                    break;

                                case "EQ":
                                    EXPTYPfield[i] = "SCNCDE";
                                    break;

                                case "CD":
                                    EXPTYPfield[i] = "SCNSEF";
                                    break;

                                case "FO":
                                    EXPTYPfield[i] = "SCMCXE";
                                    break;

                                case "M":
                                    EXPTYPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Expiry_Type"]).Trim();
                                    break;

                                default:
                                    EXPTYPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Expiry_Type"]).Trim().PadRight(2, ' ');
                                    break;
                            }

                        }
                    }
                    else
                    {
                        BRKRIDfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Broker_NO"]).Trim().PadRight(12, ' ');
                        TMENFGRPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Timegroup_NO"]).Trim().PadRight(10, ' ');
                        EXPTYPfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Expiry_Type"]).Trim().PadRight(2, ' ');

                    }

                    ANGLSELfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Angel_Selection"]);
                    CONDFgfield[i] = Convert.ToString(mycertificatedset.Rows[i]["Condition_F"]);
                    FunctioField[i] = Convert.ToString(mycertificatedset.Rows[i]["FunctioCode"]);
                    BrokeridTab[i] = Convert.ToString(mycertificatedset.Rows[i]["Brokerid"]);
                    PermitedTab[i] = Convert.ToString(mycertificatedset.Rows[i]["Permited"]);
                    ActivationTab[i] = Convert.ToString(mycertificatedset.Rows[i]["Activation"]);

                    Hybridflag[i] = Convert.ToInt16(mycertificatedset.Rows[i]["HybridsBox"]) == 1 ? "Y" : "N";
                }

                sqlcmd.CommandType = CommandType.Text;
                sqltrans = loLdcommon.gcConn.BeginTransaction();
                sqlcmd.Transaction = sqltrans;
                lcquery += "INSERT INTO SCRIPEXBOOKTYPE(CFIRMNUMBER, NSCRIPCODE, BROKERID, TIMEGROUP_NO, EXPIRY_TYPE, ";
                lcquery = lcquery + " EXCHANGE, ANGEL_SELECTION, CONDITION_F, CACTIONFLAG,  CUSERID, DBASEENTRYDATETIME, CBASEUSERID,CHYBRIDFLAG)";
                lcquery += "VALUES (" +loLdcommon.gcFirmnumber+ ", :nscripcode, :brokerid, :timegroup_no, :expiry_type, :exchange, :angel_selection, :condition_f, ";
                lcquery += ":cactionflag, :cuserid, :dbaseentrydatetime, :cbaseuserid,:chybridflag)";

                sqlcmd.CommandText = lcquery;
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.BindByName = true;
                sqlcmd.ArrayBindCount = ScripCode.Count();



                OracleParameter nscripcode = new OracleParameter("nscripcode", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter exchange = new OracleParameter("exchange", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter brokerid = new OracleParameter("brokerid", OracleDbType.Char, 12, ParameterDirection.Input);
                OracleParameter timegroup_no = new OracleParameter("timegroup_no", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter expiry_type = new OracleParameter("expiry_type", OracleDbType.Char, 2, ParameterDirection.Input);
                OracleParameter angel_selection = new OracleParameter("angel_selection", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter condition_f = new OracleParameter("condition_f", OracleDbType.Char, 15, ParameterDirection.Input);
                OracleParameter cactionflag = new OracleParameter("cactionflag", OracleDbType.Char, 15, ParameterDirection.Input);
                OracleParameter cuserid = new OracleParameter("cuserid", OracleDbType.Char, 2, ParameterDirection.Input);
                OracleParameter dbaseentrydatetime = new OracleParameter("dbaseentrydatetime", OracleDbType.Char, 2, ParameterDirection.Input);
                OracleParameter cbaseuserid = new OracleParameter("cbaseuserid", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter chybridflag = new OracleParameter("chybridflag", OracleDbType.Char, 1, ParameterDirection.Input);


                nscripcode.Value = ScripCode;
                exchange.Value = EXCHCODfiled;
                brokerid.Value = BRKRIDfield;
                timegroup_no.Value = TMENFGRPfield;
                expiry_type.Value = EXPTYPfield;
                angel_selection.Value = ANGLSELfield;
                condition_f.Value = CONDFgfield;
                cuserid.Value = BrokeridTab;
                cactionflag.Value = FunctioField;
                dbaseentrydatetime.Value = PermitedTab;
                cbaseuserid.Value = ActivationTab;
                chybridflag.Value = Hybridflag;

                sqlcmd.Parameters.Add(nscripcode);
                sqlcmd.Parameters.Add(exchange);
                sqlcmd.Parameters.Add(angel_selection);
                sqlcmd.Parameters.Add(condition_f);
                sqlcmd.Parameters.Add(cuserid);
                sqlcmd.Parameters.Add(chybridflag);
                sqlcmd.Parameters.Add(cactionflag);
                sqlcmd.Parameters.Add(dbaseentrydatetime);
                sqlcmd.Parameters.Add(brokerid);
                sqlcmd.Parameters.Add(timegroup_no);
                sqlcmd.Parameters.Add(expiry_type);
                sqlcmd.Parameters.Add(cbaseuserid);

                int cnt = sqlcmd.ExecuteNonQuery();

                sqlcmd.Parameters.Clear();

                lcquery = "DELETE FROM SCRIPEXBOOKTYPE a WHERE a.CFIRMNUMBER= " + loLdcommon.gcFirmnumber + " AND ";
                lcquery += "a.NSCRIPCODE = :nscripcode and a.CHYBRIDFLAG = :chybridflag and a.ANGEL_SELECTION = :angel_selection and ";
                lcquery += "a.CUSERID = :cuserid and a.DBASEENTRYDATETIME = :dbaseentrydatetime and a.ROWID > (SELECT MIN(b.ROWID) FROM SCRIPEXBOOKTYPE b ";
                lcquery += "WHERE b.CFIRMNUMBER = a.CFIRMNUMBER and b.NSCRIPCODE = a.NSCRIPCODE and b.CHYBRIDFLAG = a.CHYBRIDFLAG and ";
                lcquery += "b.ANGEL_SELECTION = a.ANGEL_SELECTION and b.CUSERID = a.CUSERID and b.DBASEENTRYDATETIME = a.DBASEENTRYDATETIME)";

                sqlcmd.CommandText = lcquery;
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.BindByName = true;
                sqlcmd.ArrayBindCount = ScripCode.Count();

                sqlcmd.Parameters.Add(nscripcode);
                sqlcmd.Parameters.Add(chybridflag);
                sqlcmd.Parameters.Add(angel_selection);
                sqlcmd.Parameters.Add(cuserid);
                sqlcmd.Parameters.Add(dbaseentrydatetime);


                int count21 = sqlcmd.ExecuteNonQuery();

                sqltrans.Commit();
               
                loLdcommon.gcErrormessage = "Inserted Successfully " + mycertificatedset.Rows.Count.ToString();
                return true;
            }
            catch (Exception ex)
            {
                int L = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {

                    if (Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                        L = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line \d+").Value.Substring(6));

                }
                loLdcommon.gcErrormessage = "System Error Message :" + ex.Message + Environment.NewLine + "Error in module : " + MethodInfo.GetCurrentMethod().Name + " at Error Line  " + L.ToString();
                if (sqltrans != null)
                    sqltrans.Rollback();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }
                loLdcommon.WriteToErrorLog("SCRIPEXBOOKTYPE", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcquery);
                return false;
            }
        }
}
}
