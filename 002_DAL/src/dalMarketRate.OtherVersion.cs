/*
 * Fetches market rate rows for a date range and scrip filter through a shared generic routine and
 * returns them as a DataTable. The constructor opens a connection on its own connection object for
 * the given user. getMarketRate passes that object to the routine, turns any error message the
 * routine leaves on it into an exception, and closes the connection in every case.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System.Data.SqlClient;

namespace DAL
{
    public class dalMarketRate
    {
        Database database;       
        private string errstr;
        ldclasslibrary ldclassobject = null;
        modUser currUser = null;
        
        public dalMarketRate(modUser currUser)
        {
            ldclassobject = new ldclasslibrary();
            this.currUser = currUser;

            database = DBHelper.GetDatabase(this.currUser);

            // Opens the connection that getMarketRate later passes to the routine and then closes.
            DBConnection.Initconnection(currUser, ldclassobject, "");
        }

        public DataTable getMarketRate(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,string tcScripfilter)
        {
            DataTable masterdt = new DataTable();

            try
            {
                genericfunctions.genfunction genFunctionObj = new genericfunctions.genfunction();
                masterdt = genFunctionObj.getMarketrate(tdStartdate, tdEnddate, tnAngleselection, ldclassobject, tcScripfilter);
                errstr = ldclassobject.gcErrormessage;
                // The routine's failure shows up as text in the connection object's error message,
                // which is raised as an exception here.
                if (ErrorHelper.HasError(errstr))
                    throw new Exception(errstr);
            }
            finally
            {
                // Runs after success and after a thrown error alike, so the connection opened in
                // the constructor is always closed.
                DBConnection.Kill(ldclassobject);
            }

            return masterdt;
        }
    }
}
