/*
 * Data access for slip book records. ExProcSlipBookMast maps a parameter model onto one of two
 * stored procedures, chosen by the user action, and reports either "SUCCESS" or the exception
 * message as a string. getslipbook fetches a slip book table through the Ldcommon library. The
 * constructor sets up a connection on the oLDLib instance, which getslipbook later reads its error
 * message from and hands to DBConnection.Kill. Both methods write an option history entry before
 * doing their work.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalSlipBookMaster : DalDispose
    {
        //declaring an instance of the db
        private Database mDatabase;
        //declaring the model object 
        private modUser mUserObj;
        /// <summary>
        /// Shared between the constructor's connection setup and getslipbook, which reports its
        /// status through this instance and passes it to DBConnection.Kill.
        /// </summary>
        private Ldcommon.ldclasslibrary oLDLib = null;
        private string mErrormessage;

        public dalSlipBookMaster(modUser vCurrUserObj)
        {
            oLDLib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, oLDLib, "");
        }
        modUser CurrUserObj
        {
            get { return mUserObj; }
            set { mUserObj = value; }
        }
        public string ExProcSlipBookMast(Model.slipbookdetailsParam vGetProcslipbookdetailsParam, string UserAction )
        {
               string result = null;
               // The database is looked up again on every call, using the current user.
               mDatabase = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCmd = null;
            try
            {
               // Builds the history text, for example "icexchcode X icbooktype Y UserAction Save".
               string user = "icexchcode " + vGetProcslipbookdetailsParam.icexchcode + " icbooktype " + vGetProcslipbookdetailsParam.icbooktype + " UserAction " + UserAction;
               new dalLDClassLibrary(CurrUserObj).OptionHistory("Slipbook", user, 57, "", "", "", 0, true, 1);


                // Save and Edit both go to procslipbook, so the procedure itself must tell an
                // insert from an update. The string comparisons here are exact and case-sensitive.
                if ((UserAction == "Save") || (UserAction == "Edit"))
                {
                    dbCmd = mDatabase.GetStoredProcCommand("procslipbook");

                    mDatabase.AddInParameter(dbCmd, "PFIRMNUMBER", DbType.String, vGetProcslipbookdetailsParam.icfirmnumber);
                    mDatabase.AddInParameter(dbCmd, "picbooktype", DbType.String, vGetProcslipbookdetailsParam.icbooktype);
                    mDatabase.AddInParameter(dbCmd, "picslipbook", DbType.String, vGetProcslipbookdetailsParam.icslipbook);
                    mDatabase.AddInParameter(dbCmd, "pinbooknumber", DbType.Int64, vGetProcslipbookdetailsParam.inbooknumber);
                    mDatabase.AddInParameter(dbCmd, "pinstartslipnumber", DbType.Int64, vGetProcslipbookdetailsParam.instartslipnumber);
                    mDatabase.AddInParameter(dbCmd, "pinendslipnumber", DbType.Int64, vGetProcslipbookdetailsParam.inendslipnumber);
                    mDatabase.AddInParameter(dbCmd, "pinentriesallowed", DbType.Int64, vGetProcslipbookdetailsParam.inentriesallowed);
                    mDatabase.AddInParameter(dbCmd, "pinused", DbType.Int64, vGetProcslipbookdetailsParam.inused);
                    mDatabase.AddInParameter(dbCmd, "pintotalpages", DbType.Int64, vGetProcslipbookdetailsParam.intotalpages);
                    mDatabase.AddInParameter(dbCmd, "picexchcode", DbType.String, vGetProcslipbookdetailsParam.icexchcode);
                    mDatabase.AddInParameter(dbCmd, "PTPROCESSFORM", DbType.String, vGetProcslipbookdetailsParam.icuact);
                    mDatabase.AddInParameter(dbCmd, "PTPREFIXNO", DbType.String, vGetProcslipbookdetailsParam.icprefix);

                }
                else if (UserAction == "Delete")
                {
                    // A delete sends only the key columns that identify the book: firm, book type,
                    // book number, slip book and exchange.
                    dbCmd = mDatabase.GetStoredProcCommand("procSLIPBOOKDELETED");

                    mDatabase.AddInParameter(dbCmd, "PFIRMNUMBER", DbType.String, vGetProcslipbookdetailsParam.icfirmnumber);
                    mDatabase.AddInParameter(dbCmd, "picbooktype", DbType.String, vGetProcslipbookdetailsParam.icbooktype);
                    mDatabase.AddInParameter(dbCmd, "pinbooknumber", DbType.Int64, vGetProcslipbookdetailsParam.inbooknumber);
                    mDatabase.AddInParameter(dbCmd, "picslipbook", DbType.String, vGetProcslipbookdetailsParam.icslipbook);
                    mDatabase.AddInParameter(dbCmd, "picexchcode", DbType.String, vGetProcslipbookdetailsParam.icexchcode);

                }
                mDatabase.ExecuteNonQuery(dbCmd);
                // Callers get the literal "SUCCESS" on success, or the exception text from the
                // catch below, so any failure is returned as a value and never thrown.
                result = "SUCCESS";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                // dbCmd is still null if the failure happened before a command was created.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return result;
        }
        public DataTable getslipbook(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                DataTable dt3 = new DataTable();
                Ldcommon.ldclasslibrary ll = new Ldcommon.ldclasslibrary();
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Slipbook", "getslipbook", 57, "", "", "", 0, true, 1);

                // The query runs on a fresh library instance, but its status is written to
                // oLDLib.gcErrormessage.
                dt3 = ll.getslipbook(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, oLDLib);
                mErrormessage = oLDLib.gcErrormessage;
                // Any message whose first two characters are not "OK" is thrown as an exception. A
                // message shorter than two characters also throws, from Substring itself.
                if (mErrormessage.Substring(0, 2) != "OK")
                    throw new Exception(mErrormessage);

                return dt3;
            }
            finally
            {
                // Runs on both success and failure. There is no catch here, so, unlike
                // ExProcSlipBookMast, exceptions reach the caller.
                DBConnection.Kill(oLDLib);
            }
        }
    }
}
