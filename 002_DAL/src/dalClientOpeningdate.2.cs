using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using u = genericfunctions.genfunction;
using Model;
using Sydalia;
using System.ServiceModel;

namespace DAL
{
    public partial class dalClientOpeningDate : DalDispose
    {
        #region"Private Variables"
        private Model.modUser CurrUserObj { get; set; }
        private Microsoft.Practices.EnterpriseLibrary.Data.Database DBObject;
        private Ldcommon.ldclasslibrary oLDcomm = null;
        /// <summary>
        /// This field is shared by all methods of the instance, so each call overwrites the table
        /// from the previous call.
        /// </summary>
        DataTable oDSet = new DataTable();
        string MyErrormsg = string.Empty;
        #endregion

        #region"Constructor"
        public dalClientOpeningDate(modUser vCurrUserObj)
        {
            
            oLDcomm = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBObject = DBHelper.GetDatabase(CurrUserObj);
            // Opens the oLDcomm connection that the library calls in this class run on.
            string lResult = DBConnection.Initconnection(CurrUserObj,oLDcomm,"");
        }
        #endregion
        /// <summary>
        /// This method will get Client Opening Date
        /// </summary>
        public DataTable GetClientOpeningDate(DateTime tdStartDate, DateTime tdEndDate,string tcStatus)
        {
            genericfunctions.genfunction oGenObj = new genericfunctions.genfunction();
            try
            {
                string cMethodInfo = "Param: Startdate-" + tdStartDate.ToString("dd/MMM/yyyy") + ",EndDate-" + tdEndDate.ToString("dd/MMM/yyyy") +",Status:";
                string cDesc = "Get Client Opening Date";
                int nKey = 996;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                oDSet = oGenObj.Clientopening(tdStartDate, tdEndDate, tcStatus, oLDcomm);
                // The library call signals failure only through gcErrormessage, so it must be read
                // immediately after the call, before oLDcomm is used again.
                MyErrormsg = oLDcomm.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new Exception(MyErrormsg);
                return oDSet;
            }
            finally
            {
                // Runs on every exit, including exceptions, and closes the connection that the
                // constructor opened through Initconnection.
                DBConnection.Kill(oLDcomm);
                oGenObj.Dispose();
                oGenObj = null;
            }
        }

        public DataTable GetProbablespanDetails(DateTime tdStartDate, DateTime tdEndDate)
        {
            spanmargin.exchangemargin oGenObj = new spanmargin.exchangemargin();
            try
            {
                string cMethodInfo = "Param: Startdate-" + tdStartDate.ToString("dd/MMM/yyyy") + ",EndDate-" + tdEndDate.ToString("dd/MMM/yyyy");
                string cDesc = "Get Client Opening Date";
                int nKey = 564;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                oDSet = oGenObj.ProbableSpanmargin(tdStartDate, tdEndDate, 1, oLDcomm);
                MyErrormsg = oLDcomm.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new Exception(MyErrormsg);
                // Unlike GetNavDetails, no rows is treated as an error here, not as an empty
                // result.
                if (oDSet.Rows.Count == 0) throw new Exception("No records found.");
                return oDSet;
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                oGenObj.Dispose();
                oGenObj = null;
            }
        }

        /// <summary>
        /// OptionName selects the report. Any name other than the three checked falls through to
        /// the debit-type query in the last branch.
        /// </summary>
        public DataTable GetNavDetails(DateTime tdStartDate, DateTime tdEndDate, int tnOnlyTdaybalance, string OptionName)
        {
            DataTable dt = null;

            globalmarginreporting.globalmargin oGlobalmarginObj = new globalmarginreporting.globalmargin();
            commonregister.Register oRegister = new commonregister.Register();
            string lcDrcrtypes = string.Empty;

            try
            {
                if (OptionName == "BTSTMarg")
                {
                    dt = oGlobalmarginObj.Btstcalc(oLDcomm, tdStartDate, tdEndDate, tnOnlyTdaybalance);
                }
                else if (OptionName == "PayoutRegisterRpt")
                {
                    dt = oRegister.getPayoutregister(1, oLDcomm, tdStartDate);
                    XmlFileWriter.DataTableToXml(dt, "PayoutRegisterRpt");
                }
                else if (OptionName == "BTSTasiyainter")
                {
                    string EXPDATE = "";
                    // The same name is used for the XML file and, with ".xlsx", for the Excel file
                    // in the download folder.
                    string filename = "BtstAsiatic" + bllBase.getFileName();
                    dt = oGlobalmarginObj.Btstcalc(oLDcomm, tdStartDate, tdEndDate, tnOnlyTdaybalance);
                    MyErrormsg = oLDcomm.gcErrormessage;
                    // The error is checked here as well, so the XML and Excel export never runs
                    // after a failed calculation.
                    if (ErrorHelper.HasError(MyErrormsg))
                        throw new FaultException(MyErrormsg);
                    // An empty result skips both the XML file and the Excel file.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        XmlFileWriter.DataTableToXml(dt, filename);
                        // The connection is initialised again before the export, in the same way
                        // as in the constructor.
                        DBConnection.Initconnection(CurrUserObj, oLDcomm, "");
                        oGlobalmarginObj.Asianbtstexport(bllBase.getDownloadPath(), ref dt, oLDcomm, bllBase.getDownloadPath() + filename + ".xlsx", tdStartDate, EXPDATE);
                    }
                }
                else
                {
                    dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                    obal.OptionHistory("Light Margin", "tdStartDate-" + tdStartDate.ToString("dd/MMM/yyyy") + "tdEndDate-" + tdEndDate.ToString("dd/MMM/yyyy"), 2637, CurrUserObj.LogId, "", "", 0);
                    lcDrcrtypes = "STTPRC ";
                    lcDrcrtypes += "INTRA_SET, IA_STAMP, IA_STAX, IA_RPCL, IA_RPCR, IA_CLG_CHRG, ";
                    lcDrcrtypes += "BTST_MRG, OPT_MRG, ASS_MRG, RISKLESS_MRG, IN_GST_EXE,";

                    // Appends the date range and filters to the text built above. Only DR rows
                    // billed in the range are kept, for clients whose reference row has the user's
                    // firm number in any branch or reserved column. The DECODE signs the cash paid
                    // by the first letter of the type head. For example, 100 under a 'D' head
                    // becomes -100 and is excluded; under a 'C' head it stays 100 and is kept.
                    lcDrcrtypes = lcDrcrtypes + tdStartDate.ToString("dd/MMM/yyyy") + "','" + tdEndDate.ToString("dd/MMM/yyyy") +
                        "') AND NCSHPAID*DECODE(SUBSTR(CTYPHEAD,1,1),'D',-1,'C',1,0)>=0 AND CDRCR = 'DR' AND DBILLDATE " +
                        "BETWEEN to_date('" + tdStartDate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') AND to_date('" +
                         tdEndDate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy') and ccode in (Select ccode from client1 where cfirmno in (select distinct c2.cfirmno from client2 C2 where C2.CClCODE in (Select C.CClCODE from Client_Ref C Where (" +
                           CurrUserObj.FirmNumber + ") IN (C.CFRCODE,C.CSBCODE,C.CBRCODE,C.RESERVED1,C.RESERVED2,C.RESERVED3,C.RESERVED4,C.RESERVED5,C.RESERVED6,C.RESERVED7,C.RESERVED8,C.RESERVED9,C.RESERVED10,C.RESERVED11,C.RESERVED12,C.RESERVED13,C.RESERVED14,C.RESERVED15,C.RESERVED16,C.RESERVED17,C.RESERVED18,C.RESERVED19,C.RESERVED20))))";

                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcDrcrtypes);
                }

                // Checked once for all branches, because the library calls report failure through
                // gcErrormessage instead of throwing.
                MyErrormsg = oLDcomm.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new FaultException(MyErrormsg);
                // An empty or missing table is returned as null rather than as an empty table, so
                // callers must test for null.
                if (dt != null && dt.Rows.Count > 0)
                    return dt;
                else
                    return null;
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                oGlobalmarginObj.Dispose();
                oGlobalmarginObj = null;
                oRegister.Dispose(); oRegister = null;
            }
        }

        /// <summary>
        /// Saves NAV rates in bulk in one transaction. It never throws: it returns either the
        /// success text or the exception message, so callers must compare the returned text.
        /// </summary>
        public string InsertNavDetails(List<NAVRateUpdateSC> lstNav)
        {
            string lcErrstr = string.Empty;
            string lcSql = string.Empty;
            string lcConn = string.Empty;


            lcConn = DBHelper.GetMyconn(CurrUserObj);
            Oracle.ManagedDataAccess.Client.OracleConnection oConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(lcConn);
            Oracle.ManagedDataAccess.Client.OracleTransaction sTran = null;
            oConnection.Open();


            Oracle.ManagedDataAccess.Client.OracleCommand lsqlCmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
            lsqlCmd.Connection = oConnection;
            try
            {

                List<string> CEXCHCODEParam = new List<string>();
                List<string> CSTKCODEParam = new List<string>();
                List<string> CSYMBOLParam = new List<string>();
                List<DateTime> DNAVDATEParam = new List<DateTime>();
                List<Double> NNAVVALUEParam = new List<Double>();
                List<string> CSERIESParam = new List<string>();
                List<string> CISINCODEParam = new List<string>();

                string lcAction = string.Empty;
                // The action comes from the first entry only and is applied to every entry, so a
                // list must not mix "A" and "E". An empty list fails here, and the caught message
                // is returned as the result string.
                if (lstNav[0].CUSERACTION == "A") lcAction = "Add"; else lcAction = "Modify";

                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory("Light Margin", "tdStartDate-" + lcAction, 2637, CurrUserObj.LogId, "", "", 0);
                sTran = oLDcomm.gcConn.BeginTransaction();
                lsqlCmd.Transaction = sTran;
                // All seven lists are filled in the same pass, so index i refers to the same NAV
                // entry in every array.
                foreach (var oEntryObj in lstNav)
                {
                    CEXCHCODEParam.Add(oEntryObj.CEXCHCODE);
                    CSTKCODEParam.Add(oEntryObj.CSTKCODE);
                    CSYMBOLParam.Add(oEntryObj.CSYMBOL);
                    DNAVDATEParam.Add(oEntryObj.DNAVDATE);
                    CSERIESParam.Add(oEntryObj.CSERIES);
                    NNAVVALUEParam.Add(oEntryObj.NNAVVALUE);
                    CISINCODEParam.Add(oEntryObj.CISINCODE);
                }

                // "A" inserts new NAVRATE rows. "E" only restamps the user and date on rows
                // matching exchange, stock, series and ISIN; it does not write the NAV value.
                if (lstNav[0].CUSERACTION == "A")
                {

                    lsqlCmd.CommandText = "INSERT INTO " + CurrUserObj.FirmNumber + ".NAVRATE(CEXCHCODE,CSTKCODE,CSYMBOL,DNAVDATE,CSERIES,NNAVVALUE,CINSERTUSER,DINSERTDATE,CISINCODE) ";
                    lsqlCmd.CommandText = lsqlCmd.CommandText + "VALUES(?,?,?,?,?,?,'" + CurrUserObj.LogId + "',";
                    // Sysdate + 330 minutes - 05:30 is a net offset of zero, because 330 minutes
                    // is 5 hours 30 minutes. The stored DINSERTDATE therefore equals Sysdate.
                    lsqlCmd.CommandText = lsqlCmd.CommandText + "Sysdate+ INTERVAL '330' MINUTE - INTERVAL '05:30' HOUR_TO_MINUTE,?)";

                }
                else if (lstNav[0].CUSERACTION == "E")
                {
                    lsqlCmd.CommandText = "update " + CurrUserObj.FirmNumber + ".NAVRATE set CINSERTUSER='" + CurrUserObj.LogId + "',";
                    lsqlCmd.CommandText = lsqlCmd.CommandText + "DINSERTDATE=Sysdate+ INTERVAL '330' MINUTE - INTERVAL '05:30' HOUR_TO_MINUTE ";
                    lsqlCmd.CommandText = lsqlCmd.CommandText + "Where CEXCHCODE = ? and CSTKCODE =? and CSERIES=? and CISINCODE =?";
                }

                lsqlCmd.CommandType = CommandType.Text;
                lsqlCmd.BindByName = true;
                // With ArrayBindCount set, one ExecuteNonQuery sends every list entry as its own
                // row. Each parameter value must be an array of exactly this length. For example,
                // 3 NAV entries give arrays of 3 and affect up to 3 rows in one round trip.
                lsqlCmd.ArrayBindCount = Convert.ToInt32(CISINCODEParam.Count); // For Array Concept

                Oracle.ManagedDataAccess.Client.OracleParameter oparam;

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                oparam.Value = CEXCHCODEParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                oparam.Value = CSTKCODEParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("CSYMBOL", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                oparam.Value = CSYMBOLParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("CSERIES", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                oparam.Value = CSERIESParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                oparam.Value = DNAVDATEParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                oparam.Value = CISINCODEParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter("", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                oparam.Value = NNAVVALUEParam.ToArray();
                lsqlCmd.Parameters.Add(oparam);

                int r = lsqlCmd.ExecuteNonQuery();

                sTran.Commit();
                lcErrstr = "Record updated successfully!!";

            }
            catch (Exception ex)
            {
                lcErrstr = ex.Message.ToString();

                oConnection.Close();
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                OraTranDispose(ref sTran);
                CmdDispose(ref lsqlCmd);

            }
            return lcErrstr;

        }
   

        public DataTable GetRMClientDetails(string tcStatus)
        {
            genericfunctions.genfunction oGenObj = new genericfunctions.genfunction();
            try
            {
                string cMethodInfo = "GetRMClientDetails";
                string cDesc = "GetRMClientDetails";
                int nKey = 2773;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                oDSet = oGenObj.Rmmessagerequest(tcStatus, oLDcomm);
                MyErrormsg = oLDcomm.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new Exception(MyErrormsg);
                // A null table and an empty table both raise "No records found."
                if (oDSet == null || oDSet.Rows.Count == 0) throw new Exception("No records found.");
                return oDSet;
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                oGenObj.Dispose();
                oGenObj = null;
            }
        }


        /// <summary>
        /// Stores the relationship manager's reply text and image against one token. The item is
        /// returned unchanged, and a token that matches no row updates nothing without raising an
        /// error.
        /// </summary>
        public RMClientResponse UpdateRecord(RMClientResponse item)
        {
            DbCommand cmd = null;
            string lqry1 = string.Empty;

            try
            {
                string cMethodInfo = "Update RM Status for Token number-";
                string cDesc = "GetRMClientDetails";
                int nKey = 2773;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                Oracle.ManagedDataAccess.Client.OracleCommand omyCmd=null;
                Oracle.ManagedDataAccess.Client.OracleConnection conn = new Oracle.ManagedDataAccess.Client.OracleConnection();

                string sqlCmd = "";
                sqlCmd = "Update "+ CurrUserObj.FirmNumber   + ".BILLREALISE set CRETURNMESSAGE=? , PRETURNIMAGE=? where NTOKENNUMBER=?";

                omyCmd = new Oracle.ManagedDataAccess.Client.OracleCommand(sqlCmd, oLDcomm.gcConn);

                Oracle.ManagedDataAccess.Client.OracleParameter oparam = null;

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter();
                oparam.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                oparam.ParameterName = "CRETURNMESSAGE";
                oparam.Value = item.CRETURNMESSAGE;
                
                // BindByName is left at its default here, so parameters bind by position. They
                // must be added in the order of the ? marks: message, image, token.
                oparam = omyCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter();
                oparam.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Blob;
                oparam.ParameterName = "PRETURNIMAGE";
                oparam.Value =item.PRETURNIMAGE ;
                
                omyCmd.Parameters.Add(oparam);

                oparam = new Oracle.ManagedDataAccess.Client.OracleParameter();
                oparam.ParameterName = "NTOKENNUMBER";
                oparam.Value = item.NTOKENNUMBER;

                omyCmd.Parameters.Add(oparam);

                int affectedRows = omyCmd.ExecuteNonQuery();
                
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                DBCmdDispose(ref cmd);
               

            }
            return item ;
        }

        public DataTable getDormantSuspensionDetail(Model.DormantSuspensionDetail DormantSuspensionDetailParam)
        {
            DataTable lodtTable = null;
            Sydalia.utinew oGenObj = new Sydalia.utinew();
            string lcErrormessage = string.Empty;
            try
            {
                string cMethodInfo = "Client Opening Date";
                string cDesc = "Client Opening Date";
                int nKey = 2917;
                dalLDClassLibrary obal = new dalLDClassLibrary(CurrUserObj);
                obal.OptionHistory(cDesc, cMethodInfo, nKey, CurrUserObj.LogId, "", "", 0);

                lodtTable = oGenObj.DormantSuspensionDetails(DormantSuspensionDetailParam.NENTIREOPDATE, DormantSuspensionDetailParam.NENTIRECLSTATUS, DormantSuspensionDetailParam.DOPENINGFROM,
                                                             DormantSuspensionDetailParam.DOPENINGTO, DormantSuspensionDetailParam.DCLIENTSTATUSFROM, DormantSuspensionDetailParam.DCLIENTSTATUSTO, oLDcomm);


                MyErrormsg = oLDcomm.gcErrormessage;
                if (ErrorHelper.HasError(MyErrormsg))
                    throw new FaultException(MyErrormsg);

                // Returns null when no rows match, in the same way as GetNavDetails.
                if (lodtTable != null && lodtTable.Rows.Count > 0) return lodtTable;

                return null;
            }
            finally
            {
                DBConnection.Kill(oLDcomm);
                oGenObj.Dispose();
                oGenObj = null;
            }
        }
    }

}
