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
            dbCommand = null;

            DataSet ds = new DataSet();

            string sQry = string.Empty;


            try
            {
                
                int lnSMenuid = 2386;
               
                string tcStatus = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403335);
                new dalLDClassLibrary(msCurrUser).OptionHistory(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(292947), tcStatus, lnSMenuid, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2738), "", "", 0, true);
                               

                sQry = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403460);
                sQry += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403583);
                sQry = sQry + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403628) + msCurrUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5040);
                sQry = sQry + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403669) + ldStartDate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403718)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5040);
                sQry = sQry + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403743) + ldEndDate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403718)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5040);

                dbCommand = db.GetSqlStringCommand(sQry);

                ds = db.ExecuteDataSet(dbCommand);

            }
            catch (Exception exp)
            {

                strErrormsg = exp.Message;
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
