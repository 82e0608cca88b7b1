using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalBankMaster : DalDispose
    {
        Database objData;
     

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser CUserObj;
        ldclasslibrary Ldclass = null;
      
        public static string str;

        #region Class Constructor

        public dalBankMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objData = DBHelper.GetDatabase(CurrUserObj);
           

            Ldclass = new ldclasslibrary();
            string result = DBConnection.Initconnection(CurrUserObj, Ldclass, "");
        }

        #endregion

        public modUser CurrUserObj
        {

            get
            {
               return CUserObj; 
            }
            set
            {
                CUserObj = value;
            }
      
        }
        #region Function GetNotesPrefix
        /// <returns>NotesPrefix dataset</returns>
        public DataSet GetNotesPrefix(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet objRefDataSet = new DataSet();
            System.Data.Common.DbCommand objSQLCommand = null;
            Count = 0;

            string strSQLCommand = string.Empty;
            try
            {
                strSQLCommand = "SELECT * FROM ( ";
                strSQLCommand += "SELECT TO_NUMBER(NAUTONUM) AS NAUTONUM, CNOTEPREFIX As Noteprefix,CPAYMENTMODE,CNEFT," + "CIBT,CONLINEFT,CRTGS,(CASE WHEN  CDEFAULT='Y' THEN 'YES' WHEN CDEFAULT='N' THEN 'NO' ELSE '' END) AS CDEFAULT, " + "CNAME AS NAME,(CASE WHEN CACTIVATE ='0' THEN '' WHEN CACTIVATE='9' THEN 'DELETE' ELSE '' END) AS STATUS ,CBRANCHCODE, " + "NAACCOUNTNO,CBANKMICRCODE,COWNCODE,CONLINECODE,CNEFTCODE,CRTGSCODE,CIBTCODE,NATOMBANK,CBANKIFSCCODE,COWNADDRESS1, " + "COWNADDRESS2,COWNADDRESS3,NWPIN,NAACCOUNTNOLEN,CRTGSBANKCODE,CINBANKCODE,NMAPPING,CFIBSACCOUNT,CCLIENTCODE,NDUALMAPPING, ";

                strSQLCommand += "CATOMBANKCODE,CCOMMONIFSCCODE,CALPHACC,CASBABANK, ROW_NUMBER() OVER(ORDER BY NAUTONUM DESC) RN ";

                if (AllRecords)
                {
                    strSQLCommand += " FROM REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "'";
                    strSQLCommand += ")";
                    strSQLCommand = DBHelper.QueryCreator(strSQLCommand, "WHERE RECORDNUM BETWEEN 1 and " + "9999" + " AND CFIRMCODE='" + CurrUserObj.FirmNumber + "'");
                }
                else if (!RecordNum.HasValue)
                {
                    strSQLCommand += " FROM REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "'";
                    strSQLCommand += ")";
                    strSQLCommand += " WHERE RN = " + 1.ToString();
                    strSQLCommand = DBHelper.QueryCreator(strSQLCommand, "WHERE RECORDNUM BETWEEN 1 and " + "9999" + " AND CFIRMCODE='" + CurrUserObj.FirmNumber + "'");
                }
                else
                {
                    strSQLCommand += " FROM REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "') WHERE RN = " + RecordNum.ToString();
                }

                objSQLCommand = objData.GetSqlStringCommand(strSQLCommand);
                DBHelper.AddCursor(ref objSQLCommand, Literal.Cursor);
                DBHelper.AddCursor(ref objSQLCommand, Literal.COUNT);
                objRefDataSet = objData.ExecuteDataSet(objSQLCommand);
            }
            finally
            {
                if (objSQLCommand != null)
                    objSQLCommand.Dispose();
            }

            return objRefDataSet;
        }
        #endregion

        public DataTable PaymentMode()
            {

            DataTable dt = new DataTable();

            DataColumn MyColumn = dt.Columns.Add("MyColumn", typeof(string));


            dt.Rows.Add(new Object[] { "NEFT" });
            DataRow dr = dt.Rows.Add(new Object[] { "NONE" });
            DataRow dr2 = dt.Rows.Add(new Object[] { "RTGS" });
            DataRow dr1=dt.Rows.Add(new Object[] { "IBT" });
            dt.Rows.Add(new Object[] { "Online" });
            DataRow dr3 = dt.Rows.Add(new Object[] { "Cheque" });

            return dt;
            }

        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode,
            string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC, string CASBABANK,int nrtgsamount)
        {

            string ReturnvalueResult = null;
            string UserActiontolog = string.Empty;
            DbCommand objSQLCommand = null;
            DataSet dsmapping = new DataSet();
            try
            {
                UserActiontolog = " Added A New Detail : BANK SETUP - BANK MASTER Bank Code=" + Oowncode + " and Advice Account No=" + Fibsacct + " With User Action : " + UserAction;

                dalLDClassLibrary dalld = new dalLDClassLibrary(CurrUserObj);              
                dalld.OptionHistory(Literal.BANKSETUP, UserActiontolog, 1593, "", "", "", 0, true, 1);
                if ((UserAction == Literal.ADD))
                {
                    objSQLCommand = objData.GetStoredProcCommand("USP_INS_REFAUTOPREFIXES");
                    objData.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, (object)CurrUserObj.FirmNumber);
                    objData.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, (object)CurrUserObj.FinancialYear);
                    objData.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, (object)Oowncode);
                    objData.AddInParameter(objSQLCommand, "pc_Fibsacct", DbType.String, (object)Fibsacct);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS1", DbType.String, (object)Address1);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS2", DbType.String, (object)Address2);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS3", DbType.String, (object)Address3);
                    objData.AddInParameter(objSQLCommand, "pc_OWNCITY", DbType.String, (object)City);

                    objData.AddInParameter(objSQLCommand, "pn_Pin", DbType.Int32, (object)Pincode);
                    objData.AddInParameter(objSQLCommand, "pn_AccountNoLen", DbType.Int32, (object)AccountNoLength);
                    objData.AddInParameter(objSQLCommand, "pc_RTGSBankCode", DbType.String, (object)RTGSBankName);
                    objData.AddInParameter(objSQLCommand, "pc_paymentmode", DbType.String, (object)PaymentMode);
                    objData.AddInParameter(objSQLCommand, "pc_INBANKCODE", DbType.String, (object)CODINBANKCODE);

                    objData.AddInParameter(objSQLCommand, "pn_MAPPING", DbType.Int32, (object)NMAPPING);
                    objData.AddInParameter(objSQLCommand, "pc_CLIENCODE", DbType.String, (object)CLIENCODE);
                    objData.AddInParameter(objSQLCommand, "pn_DUALMAPPING", DbType.Int32, (object)NDUALMAPPING);
                    objData.AddInParameter(objSQLCommand, "pn_ATOMBANK", DbType.Int32, (object)NATOMBANK);
                    objData.AddInParameter(objSQLCommand, "pc_ATOMBANKCODE", DbType.String, (object)CATOMBANKCODE);

                    objData.AddInParameter(objSQLCommand, "pc_COMMONIFSCCODE", DbType.String, (object)CCOMMONIFSCCODE);
                    objData.AddInParameter(objSQLCommand, "pc_ALPHACODE", DbType.String, (object)CALPHACC);
                    objData.AddInParameter(objSQLCommand, "pc_ASBABANK", DbType.String, (object)CASBABANK);
                    objData.AddInParameter(objSQLCommand, "pn_RTGSAMOUNT", DbType.Int32, (object)nrtgsamount);



                }
                else if (UserAction == Literal.EDIT)
                {

                    objSQLCommand = objData.GetStoredProcCommand("USP_UPD_REFAUTOPREFIXES");
                    objData.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, (object)CurrUserObj.FirmNumber);
                    objData.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, (object)CurrUserObj.FinancialYear);
                    objData.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, (object)Oowncode);
                    objData.AddInParameter(objSQLCommand, "pc_Fibsacct", DbType.String, (object)Fibsacct);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS1", DbType.String, (object)Address1);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS2", DbType.String, (object)Address2);
                    objData.AddInParameter(objSQLCommand, "pc_OWNADDRESS3", DbType.String, (object)Address3);
                    objData.AddInParameter(objSQLCommand, "pc_OWNCITY", DbType.String, (object)City);

                    objData.AddInParameter(objSQLCommand, "pn_Pin", DbType.Int32, (object)Pincode);
                    objData.AddInParameter(objSQLCommand, "pn_AccountNoLen", DbType.Int32, (object)AccountNoLength);
                    objData.AddInParameter(objSQLCommand, "pc_RTGSBankCode", DbType.String, (object)RTGSBankName);
                    objData.AddInParameter(objSQLCommand, "pc_paymentmode", DbType.String, (object)PaymentMode);
                    objData.AddInParameter(objSQLCommand, "pc_INBANKCODE", DbType.String, (object)CODINBANKCODE);

                    objData.AddInParameter(objSQLCommand, "pn_MAPPING", DbType.Int32, (object)NMAPPING);
                    objData.AddInParameter(objSQLCommand, "pc_CLIENCODE", DbType.String, (object)CLIENCODE);
                    objData.AddInParameter(objSQLCommand, "pn_DUALMAPPING", DbType.Int32, (object)NDUALMAPPING);
                    objData.AddInParameter(objSQLCommand, "pn_ATOMBANK", DbType.Int32, (object)NATOMBANK);
                    objData.AddInParameter(objSQLCommand, "pc_ATOMBANKCODE", DbType.String, (object)CATOMBANKCODE);

                    objData.AddInParameter(objSQLCommand, "pc_COMMONIFSCCODE", DbType.String, (object)CCOMMONIFSCCODE);
                    objData.AddInParameter(objSQLCommand, "pc_ALPHACODE", DbType.String, (object)CALPHACC);
                    objData.AddInParameter(objSQLCommand, "pc_ASBABANK", DbType.String, (object)CASBABANK);
                    objData.AddInParameter(objSQLCommand, "pn_RTGSAMOUNT", DbType.Int32, (object)nrtgsamount);
                }

                else
                {
                    objSQLCommand = objData.GetStoredProcCommand("USP_DEL_REFAUTOPREFIXES");

                    objData.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, (object)CurrUserObj.FirmNumber);
                    objData.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, (object)CurrUserObj.FinancialYear);
                    objData.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, (object)Oowncode);
                }

                int rowsAffected = objData.ExecuteNonQuery(objSQLCommand);
            }
            catch (Exception E)
            {
                ReturnvalueResult = E.Message;
            }
            finally
            {

                if (objSQLCommand != null)
                    objSQLCommand.Dispose();
            }
            return (ReturnvalueResult);
        }

        public DataSet getBankDetailsPrinting()
        {
            DataSet objGetDataSet = new DataSet();
            DbCommand objSQLCommand = null;

            string strSQLCommand = string.Empty;
            try
            {
                strSQLCommand = "SELECT * FROM ( ";
                strSQLCommand += "SELECT TO_NUMBER(NAUTONUM) AS NAUTONUM, CNOTEPREFIX As Noteprefix,CPAYMENTMODE,CNEFT," + "CIBT,CONLINEFT,CRTGS,(CASE WHEN  CDEFAULT='Y' THEN 'YES' WHEN CDEFAULT='N' THEN 'NO' ELSE '' END) AS CDEFAULT, " + "CNAME AS NAME,(CASE WHEN CACTIVATE ='0' THEN '' WHEN CACTIVATE='9' THEN 'DELETE' ELSE '' END) AS STATUS ,CBRANCHCODE, " + "NAACCOUNTNO,CBANKMICRCODE,COWNCODE,CONLINECODE,CNEFTCODE,CRTGSCODE,CIBTCODE ,NATOMBANK,CBANKIFSCCODE,COWNADDRESS1, " + "COWNADDRESS2,COWNADDRESS3,NWPIN,NAACCOUNTNOLEN,CRTGSBANKCODE,CINBANKCODE,NMAPPING,CFIBSACCOUNT,CCLIENTCODE,NDUALMAPPING, ";
                strSQLCommand += "CATOMBANKCODE,CCOMMONIFSCCODE,CALPHACC,CASBABANK";

                strSQLCommand += " FROM REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "'";
                strSQLCommand += ")";
                strSQLCommand += str;



                objSQLCommand = objData.GetSqlStringCommand(strSQLCommand);
                DBHelper.AddCursor(ref objSQLCommand, Literal.Cursor);
                objGetDataSet = objData.ExecuteDataSet(objSQLCommand);
            }
            finally
            {
                if (objSQLCommand != null)
                {
                    objSQLCommand.Dispose();
                }
            }
            return objGetDataSet;
        }


        public DataSet getBankDOSDetails(string  lcSubString)
        {
            str = lcSubString;
            DataSet objGetDataSet = new DataSet();
            DbCommand objSQLCommand = null;

            string strSQLCommand = string.Empty;
            try
            {
                strSQLCommand = "SELECT * FROM ( ";
                strSQLCommand += "SELECT TO_NUMBER(NAUTONUM) AS NAUTONUM, CNOTEPREFIX As Noteprefix,CPAYMENTMODE,CNEFT," + "CIBT,CONLINEFT,CRTGS,(CASE WHEN  CDEFAULT='Y' THEN 'YES' WHEN CDEFAULT='N' THEN 'NO' ELSE '' END) AS CDEFAULT, " + "CNAME AS NAME,(CASE WHEN CACTIVATE ='0' THEN '' WHEN CACTIVATE='9' THEN 'DELETE' ELSE '' END) AS STATUS ,CBRANCHCODE, " + "NAACCOUNTNO,CBANKMICRCODE,COWNCODE,CONLINECODE,CNEFTCODE,CRTGSCODE,CIBTCODE ,nIBTMAXAMOUNT,nBENMODADD,CDEFAULTCHQPRINTING,CCHECKPRINTERNAME,CONLYORIGINAL,CDPCODE,CMASTERACCOUNT,CNEFTMODE,CPAYMENTADVICECODE,CBRANCHEMAIL,NATOMBANK,CBANKIFSCCODE,COWNADDRESS1, " + "COWNADDRESS2,COWNADDRESS3,NWPIN,NAACCOUNTNOLEN,CRTGSBANKCODE,CINBANKCODE,NMAPPING,CFIBSACCOUNT,CCLIENTCODE,NDUALMAPPING, ";
                strSQLCommand += "CATOMBANKCODE,CCOMMONIFSCCODE,CALPHACC,CASBABANK";

                strSQLCommand += " FROM REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "'";
                strSQLCommand += ")";
                strSQLCommand += lcSubString;



                objSQLCommand = objData.GetSqlStringCommand(strSQLCommand);
                DBHelper.AddCursor(ref objSQLCommand, Literal.Cursor);
                objGetDataSet = objData.ExecuteDataSet(objSQLCommand);
            }
            finally
            {
                if (objSQLCommand != null)
                {
                    objSQLCommand.Dispose();
                }
            }
            return objGetDataSet;
        }

        public DataSet getBanKSearch( string SearchFilter)
        {

            DataSet objRefDataSet = new DataSet();
            System.Data.Common.DbCommand objSQLCommand = null;
            string strSearch = string.Empty;
            string strSearchValue = string.Empty;
            string strSQLCommand = string.Empty;

            try
            {
                strSQLCommand = "SELECT * FROM ( ";
                strSQLCommand += "SELECT TO_NUMBER(NAUTONUM) AS NAUTONUM, CNOTEPREFIX As Noteprefix,CPAYMENTMODE,CNEFT,";
                strSQLCommand += "CIBT,CONLINEFT,CRTGS,(CASE WHEN  CDEFAULT='Y' THEN 'YES' WHEN CDEFAULT='N' THEN 'NO' ELSE '' END) AS CDEFAULT,";
                strSQLCommand += "CNAME AS NAME,(CASE WHEN CACTIVATE ='0' THEN '' WHEN CACTIVATE='9' THEN 'DELETE' ELSE '' END) AS STATUS ,CBRANCHCODE,";
                strSQLCommand += "NAACCOUNTNO,CBANKMICRCODE,COWNCODE,CONLINECODE,CNEFTCODE,CRTGSCODE,CIBTCODE ,NATOMBANK,CBANKIFSCCODE,COWNADDRESS1,";
                strSQLCommand += "COWNADDRESS2,COWNADDRESS3,NWPIN,NAACCOUNTNOLEN,CRTGSBANKCODE,CINBANKCODE,NMAPPING,CFIBSACCOUNT,CCLIENTCODE,NDUALMAPPING,";
                strSQLCommand += "CATOMBANKCODE,CCOMMONIFSCCODE,CALPHACC,CASBABANK from REFAUTOPREFIXES WHERE CFIRMCODE='" + CurrUserObj.FirmNumber + "'";
                strSQLCommand += " ORDER BY NAUTONUM DESC";
                strSQLCommand += ")";

                
                if (SearchFilter == "")
                {
                   
                }
                else if (SearchFilter != "")
                {
                    if (SearchFilter == Literal.ALL)
                    {

                    }
                    else if (SearchFilter == "ACTIVE")
                    {
                        strSearch = "WHERE STATUS NOT IN ('DELETE')";
                    }
                    else
                    {
                        strSearch = "WHERE " + SearchFilter + "";
                    }


                }

               
                strSQLCommand += strSearch;
                strSQLCommand += " ORDER BY NAUTONUM DESC";
                strSearchValue = DBHelper.QueryCreator(strSQLCommand);

              
                objSQLCommand = objData.GetSqlStringCommand(strSearchValue);
                DBHelper.AddCursor(ref objSQLCommand, Literal.Cursor);
                objRefDataSet = objData.ExecuteDataSet(objSQLCommand);


            }
            finally
            {
                if (objSQLCommand != null)
                    objSQLCommand.Dispose();
            }

            return objRefDataSet;
        }
    }
}
