/*
 * Reads and writes NBFC POA slip book series for one user on top of DalDispose. The constructor
 * stores the user, fetches a Database through DBHelper and initialises an ldclasslibrary via
 * DBConnection.Initconnection. getNbfcpoaslipbook only builds a SELECT over getmstslipBooksSeries
 * for the firm, logs a history entry and calls DBConnection.Kill in finally; the caller executes
 * the returned text. ExProcNbfcpoaSlipMast logs the change and runs ExProcNBFCPOASLIPM, returning
 * true or the exception message.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    public class dalNBFCPoaClientSlipBMast : DalDispose
    {

        public dalNBFCPoaClientSlipBMast(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            DatabaseOne = DBHelper.GetDatabase(CurrUserObj);
            dynamic resultDbStatus = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }





        private Database DatabaseOne;

        private modUser _CurrUserObj;

        private String MyErrorMsg;
        
        Ldcommon.ldclasslibrary objldclasslibrary = null;


        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public String getNbfcpoaslipbook()
        {
            try
            {
                String SqlString = String.Empty;

                SqlString = " Select InstSeriesListId,inbooknumber,instartchqnumber,inendchqnumber,inentriesallowed,intotalpages,";
                // remainingpages subtracts the pages a cheque range uses. For example, start 1,
                // end 100 and 20 entries allowed use 100/20 = 5 pages, so a 10-page book shows 5
                // remaining.
                SqlString += " intotalpages-((inendchqnumber- instartchqnumber + 1)/inentriesallowed) as remainingpages ";
                SqlString += " From getmstslipBooksSeries ";
                // Only rows with icbmtype 'Y' are listed, then filtered by firm and ordered by
                // book number and start number.
                SqlString += " Where icbmtype='Y'";
                SqlString += " ";

                SqlString += " and icfirmnumber=" + CurrUserObj.FirmNumber + "";
                SqlString += " Order by inbooknumber, instartchqnumber" +
                    " ";


                new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", "get nbfcpoa slip book master", 1438, "", "", "", 0, true, 1);

                return SqlString;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }


        public String ExProcNbfcpoaSlipMast(getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            String retStatus = null;
            DatabaseOne = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;

            try
            {
                // UserAction appears in the history text and, by its first character, as the
                // history action code; an empty or null UserAction throws here and becomes the
                // returned message.
                string hist = "CLIENT CODE " + vGetProcsNbfcpoaParam.icclientcode +"-" +vGetProcsNbfcpoaParam.icdepository + "(" + UserAction;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", hist, 1438, UserAction.Substring(0, 1), "", "", 0, true, 1);


                // Every call builds and executes the procedure; no action-code check decides
                // whether a command is created.
                dbCommand = this.DatabaseOne.GetStoredProcCommand("ExProcNBFCPOASLIPM");
                DatabaseOne.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsNbfcpoaParam.icfirmnumber);
                DatabaseOne.AddInParameter(dbCommand, "infinancialyear", DbType.String, vGetProcsNbfcpoaParam.infinancialyear);
                DatabaseOne.AddInParameter(dbCommand, "icclientcode", DbType.String, vGetProcsNbfcpoaParam.icclientcode);
                DatabaseOne.AddInParameter(dbCommand, "icdepository", DbType.String, vGetProcsNbfcpoaParam.icdepository);
                DatabaseOne.AddInParameter(dbCommand, "inbooknumber", DbType.Int64, vGetProcsNbfcpoaParam.inbooknumber);
                DatabaseOne.AddInParameter(dbCommand, "instartchqnumber", DbType.Int64, vGetProcsNbfcpoaParam.instartchqnumber);
                DatabaseOne.AddInParameter(dbCommand, "inendchqnumber", DbType.Int64, vGetProcsNbfcpoaParam.inendchqnumber);
                DatabaseOne.AddInParameter(dbCommand, "inentriesallowed", DbType.Int64, vGetProcsNbfcpoaParam.inentriesallowed);
                DatabaseOne.AddInParameter(dbCommand, "intotalpages", DbType.Int64, vGetProcsNbfcpoaParam.intotalpages);
                DatabaseOne.AddInParameter(dbCommand, "icuact", DbType.String, vGetProcsNbfcpoaParam.icuact);


                // The row count is not checked; any run that does not throw returns the string
                // true.
                int RowsAffected = DatabaseOne.ExecuteNonQuery(dbCommand);

                retStatus = "true";
            }
            catch (Exception e)
            {
                retStatus = e.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return retStatus;
        }
    }
}
