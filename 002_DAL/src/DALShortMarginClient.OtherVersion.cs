/*
 * Fetches rows for the current firm between two dates. The constructor resolves the firm's
 * Database from the user. getShortMarginCli logs an OptionHistory entry, assembles its SQL from
 * A.StringTable.Get entries with the firm number and both dates, and returns the first result
 * table.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;


namespace DAL
{
    public class DALShortMarginClient
    {
		
		string strErrormsg ;
	   Database db =null;
       DbCommand  dbCommand  =null;      
	   modUser msCurrUser=null;        

		public DALShortMarginClient(modUser currUser) 
		{    
		    msCurrUser =  currUser;
            

            db = DBHelper.GetDatabase(msCurrUser);			 		


		}

        public DataTable getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            // Reset so the finally block disposes only a command created in this call.
            dbCommand = null;

            DataSet ds = new DataSet();

            string sQry = string.Empty;


            try
            {
                
                int lnSMenuid = 2386;
               
                string tcStatus = A.StringTable.Get(403335);
                new dalLDClassLibrary(msCurrUser).OptionHistory(A.StringTable.Get(292947), tcStatus, lnSMenuid, A.StringTable.Get(2738), "", "", 0, true);
                               

                sQry = A.StringTable.Get(403460);
                sQry += A.StringTable.Get(403583);
                sQry = sQry + A.StringTable.Get(403628) + msCurrUser.FirmNumber + A.StringTable.Get(5040);
                // Both dates are formatted with the same A.StringTable.Get entry.
                sQry = sQry + A.StringTable.Get(403669) + ldStartDate.ToString(A.StringTable.Get(403718)) + A.StringTable.Get(5040);
                sQry = sQry + A.StringTable.Get(403743) + ldEndDate.ToString(A.StringTable.Get(403718)) + A.StringTable.Get(5040);

                dbCommand = db.GetSqlStringCommand(sQry);

                ds = db.ExecuteDataSet(dbCommand);

            }
            catch (Exception exp)
            {

                strErrormsg = exp.Message;
                // strErrormsg is replaced by HasError's out text, and the exception is rethrown
                // only when HasError reports an error.
                if (ErrorHelper.HasError(strErrormsg, out strErrormsg))
                {
                    
                    throw new Exception(strErrormsg);
                }



            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds.Tables[0];
        }

    }
    



}
