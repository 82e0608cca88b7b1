/*
 * Adds, edits or deletes one bank master record through a stored procedure chosen by the user
 * action, after first writing an option history entry that names the bank code, advice account
 * number and action. SetBankMaster logs through a dalLDClassLibrary built for CurrUserObj, then
 * builds one command on dbObject. It binds the firm number and financial year from CurrUserObj
 * plus the screen values and runs the command as a non-query. Errors come back through the return
 * value rather than being thrown: null means every step finished without an exception, otherwise
 * the exception's message is returned. Once the command exists, it is disposed on every path.
 */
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
     

        /// <summary>
        /// The attribute hides this field from debugger variable windows; the method here reads the
        /// user through CurrUserObj instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser CUserObj;
      

        #region Class Constructor


        #endregion

        #region Function GetNotesPrefix
        #endregion


        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode,
            string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC, string CASBABANK,int nrtgsamount)
        {

            // Stays null unless a step throws; a non-null result is an exception message, not a
            // record value.
            string ReturnvalueResult = null;
            string UserActiontolog = string.Empty;
            DbCommand objSQLCommand = null;
            DataSet dsmapping = new DataSet();
            try
            {
                // The log text is built before the branch, so it records the requested action even
                // when the later procedure call fails.
                UserActiontolog = " Added A New Detail : BANK SETUP - BANK MASTER Bank Code=" + Oowncode + " and Advice Account No=" + Fibsacct + " With User Action : " + UserAction;

                dalLDClassLibrary dalld = new dalLDClassLibrary(CurrUserObj);              
                // Logging sits inside the try and ahead of the write: if OptionHistory throws, no
                // procedure runs and its message is returned instead.
                dalld.OptionHistory(Literal.BANKSETUP, UserActiontolog, 1593, "", "", "", 0, true, 1);
                // This is exact, case-sensitive string equality against the Literal values, so a
                // differently cased or spaced action falls through to the delete branch.
                if ((UserAction == Literal.ADD))
                {
                    // Insert and update bind the same twenty-two parameters in the same order, so
                    // a new value has to be bound in both lists.
                    objSQLCommand = dbObject.GetStoredProcCommand("USP_INS_REFAUTOPREFIXES");
                    dbObject.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, Oowncode);
                    dbObject.AddInParameter(objSQLCommand, "pc_Fibsacct", DbType.String, Fibsacct);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS1", DbType.String, Address1);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS2", DbType.String, Address2);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS3", DbType.String, Address3);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNCITY", DbType.String, City);

                    dbObject.AddInParameter(objSQLCommand, "pn_Pin", DbType.Int32, Pincode);
                    dbObject.AddInParameter(objSQLCommand, "pn_AccountNoLen", DbType.Int32, AccountNoLength);
                    // RTGSBankName feeds pc_RTGSBankCode; the bound parameter names, not the C#
                    // argument names, decide which procedure input receives each value.
                    dbObject.AddInParameter(objSQLCommand, "pc_RTGSBankCode", DbType.String, RTGSBankName);
                    dbObject.AddInParameter(objSQLCommand, "pc_paymentmode", DbType.String, PaymentMode);
                    dbObject.AddInParameter(objSQLCommand, "pc_INBANKCODE", DbType.String, CODINBANKCODE);

                    dbObject.AddInParameter(objSQLCommand, "pn_MAPPING", DbType.Int32, NMAPPING);
                    dbObject.AddInParameter(objSQLCommand, "pc_CLIENCODE", DbType.String, CLIENCODE);
                    dbObject.AddInParameter(objSQLCommand, "pn_DUALMAPPING", DbType.Int32, NDUALMAPPING);
                    dbObject.AddInParameter(objSQLCommand, "pn_ATOMBANK", DbType.Int32, NATOMBANK);
                    dbObject.AddInParameter(objSQLCommand, "pc_ATOMBANKCODE", DbType.String, CATOMBANKCODE);

                    dbObject.AddInParameter(objSQLCommand, "pc_COMMONIFSCCODE", DbType.String, CCOMMONIFSCCODE);
                    dbObject.AddInParameter(objSQLCommand, "pc_ALPHACODE", DbType.String, CALPHACC);
                    dbObject.AddInParameter(objSQLCommand, "pc_ASBABANK", DbType.String, CASBABANK);
                    // nrtgsamount is bound as Int32, so the amount reaches the procedure as a
                    // whole number.
                    dbObject.AddInParameter(objSQLCommand, "pn_RTGSAMOUNT", DbType.Int32, nrtgsamount);



                }
                else if (UserAction == Literal.EDIT)
                {

                    objSQLCommand = dbObject.GetStoredProcCommand("USP_UPD_REFAUTOPREFIXES");
                    dbObject.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, Oowncode);
                    dbObject.AddInParameter(objSQLCommand, "pc_Fibsacct", DbType.String, Fibsacct);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS1", DbType.String, Address1);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS2", DbType.String, Address2);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNADDRESS3", DbType.String, Address3);
                    dbObject.AddInParameter(objSQLCommand, "pc_OWNCITY", DbType.String, City);

                    dbObject.AddInParameter(objSQLCommand, "pn_Pin", DbType.Int32, Pincode);
                    dbObject.AddInParameter(objSQLCommand, "pn_AccountNoLen", DbType.Int32, AccountNoLength);
                    dbObject.AddInParameter(objSQLCommand, "pc_RTGSBankCode", DbType.String, RTGSBankName);
                    dbObject.AddInParameter(objSQLCommand, "pc_paymentmode", DbType.String, PaymentMode);
                    dbObject.AddInParameter(objSQLCommand, "pc_INBANKCODE", DbType.String, CODINBANKCODE);

                    dbObject.AddInParameter(objSQLCommand, "pn_MAPPING", DbType.Int32, NMAPPING);
                    dbObject.AddInParameter(objSQLCommand, "pc_CLIENCODE", DbType.String, CLIENCODE);
                    dbObject.AddInParameter(objSQLCommand, "pn_DUALMAPPING", DbType.Int32, NDUALMAPPING);
                    dbObject.AddInParameter(objSQLCommand, "pn_ATOMBANK", DbType.Int32, NATOMBANK);
                    dbObject.AddInParameter(objSQLCommand, "pc_ATOMBANKCODE", DbType.String, CATOMBANKCODE);

                    dbObject.AddInParameter(objSQLCommand, "pc_COMMONIFSCCODE", DbType.String, CCOMMONIFSCCODE);
                    dbObject.AddInParameter(objSQLCommand, "pc_ALPHACODE", DbType.String, CALPHACC);
                    dbObject.AddInParameter(objSQLCommand, "pc_ASBABANK", DbType.String, CASBABANK);
                    dbObject.AddInParameter(objSQLCommand, "pn_RTGSAMOUNT", DbType.Int32, nrtgsamount);
                }

                else
                {
                    // Any action other than ADD or EDIT, including null, deletes the record. Only
                    // firm, financial year and bank code identify it, so the remaining arguments
                    // are not passed here.
                    objSQLCommand = dbObject.GetStoredProcCommand("USP_DEL_REFAUTOPREFIXES");

                    dbObject.AddInParameter(objSQLCommand, "pc_FirmCode", DbType.String, CurrUserObj.FirmNumber);
                    dbObject.AddInParameter(objSQLCommand, "pc_FinYear", DbType.String, CurrUserObj.FinancialYear);
                    dbObject.AddInParameter(objSQLCommand, "pc_CownCode", DbType.String, Oowncode);
                }

                // Success is judged only by the absence of an exception; an update or delete that
                // matches no row also returns null.
                int rowsAffected = dbObject.ExecuteNonQuery(objSQLCommand);
            }
            catch (Exception E)
            {
                // Only the message is kept; the exception itself does not leave the method.
                ReturnvalueResult = E.Message;
            }
            finally
            {

                // The null check covers failures that happen before any command was created, such
                // as a throwing OptionHistory call.
                if (objSQLCommand != null)
                    objSQLCommand.Dispose();
            }
            return (ReturnvalueResult);
        }




    }
}
