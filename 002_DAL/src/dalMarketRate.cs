/*
 * Returns market rate data for a date range, angle selection and scrip filter as a DataTable,
 * delegating the query to a shared generic routine. The constructor builds a connection object for
 * the user and opens it. getMarketRate hands that object to the routine, raises any error message
 * left on it as an exception, and closes the connection in a finally block.
 */
using System;
using System.Data;
using DAL;
using Ldcommon;
using Model;

namespace DAL
{
		public class dalMarketRate : DAL.DalDispose
		{

        private Microsoft.Practices.EnterpriseLibrary.Data.Database lo_DB = null;
        string gcErrormessage = "";
        ldclasslibrary ldCon = null;
        Model.modUser mymodUser = null;

        public dalMarketRate(modUser currUser)
        {
            ldCon = new ldclasslibrary();
            mymodUser = currUser;
            lo_DB = DBHelper.GetDatabase(mymodUser);
            string ErrMsg = DBConnection.Initconnection(currUser, ldCon, "");
        }
        public DataTable getMarketRate(DateTime tdStartdate, DateTime tdEnddate, Int32 tnAngleselection, string tcScripfilter)
        {

            DataTable dt = new DataTable();
            try
            { 
                genericfunctions.genfunction mygenericfunctions = new genericfunctions.genfunction();
                dt = mygenericfunctions.getMarketrate(tdStartdate, tdEnddate, tnAngleselection, ldCon, tcScripfilter);
                // The error text is copied into the field, so the last message stays on the
                // instance after the call.
                gcErrormessage = ldCon.gcErrormessage;
                // When this check finds an error, the exception leaves the method without
                // returning the table.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                // Closes the connection opened in the constructor whether the query succeeded or
                // threw.
                DBConnection.Kill(ldCon);
            }
            return dt;
        }
	}
}
