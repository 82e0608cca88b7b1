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
      

        #region Class Constructor


        #endregion

        #region Function GetNotesPrefix
        #endregion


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




    }
}
