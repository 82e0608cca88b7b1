using System ;
using System.Data ;
using System.Data.Common ;
using Microsoft.Practices.EnterpriseLibrary.Data ;
using Model ;
using Ldcommon ;

namespace DAL
{
	public class dalSettelmentMaster
	{
		
		#region Instance Fields
		
		 Database db ;
		 string strErrormsg ;
		 modUser msCurrUser ;
		ldclasslibrary objLdClsLib = null ;
		#endregion

		#region Constructors
		
		public dalSettelmentMaster(modUser  vCurrUserObj) 
		{    
		     CurrUserObj = vCurrUserObj;		
		     objLdClsLib=new ldclasslibrary() ;
             db = DBHelper.GetDatabase(CurrUserObj);			 											
		     string strConVal = DBConnection.Initconnection(CurrUserObj, objLdClsLib, ""); 
		}
		
		#endregion
	
		#region User Defined Properties
		
			
	
		private modUser CurrUserObj
		{
			get {return msCurrUser;}
			set {msCurrUser=value;}
		}

		#endregion

		#region User Defined Methods

		public  string SettleQuiry(string lcExchange,string lcBooktype)
		{
            string lcSqlCondition="";
            lcSqlCondition=A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400622)+lcExchange+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400685)+lcBooktype+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400714); 
		 	            
            new dalLDClassLibrary(CurrUserObj).OptionHistory(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(361132),lcSqlCondition,69,A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2738),"","",0,true);
		
			string sql = string.Empty;  	
			sql=A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400739)+
				A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400989)+
				A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401161)+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401477)+CurrUserObj.FirmNumber+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122)+
				A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401773);
           
		 		 	
			if (!System.String.IsNullOrEmpty(lcExchange))
				sql+= A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401931)+lcExchange+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122);
            if (!System.String.IsNullOrEmpty(lcBooktype))
                sql += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401976)+lcBooktype+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122); 
		 
            sql+=A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402023);
			return sql ;
		}


		public string ExProcSettleMast(SettelmentParam vGetProcSettleParam,string UserAction) 
		{
			
			string Errormsg=null;
		    db = DBHelper.GetDatabase(CurrUserObj);
			

			DbCommand dbCommand = null;
			try{

            new dalLDClassLibrary(CurrUserObj).OptionHistory(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(361132),A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400622)+vGetProcSettleParam.icexchangecode+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(400685)+vGetProcSettleParam.icbooktype+A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402138)+UserAction,69,UserAction.Substring(0,1),"","",0,true);

			if(UserAction==A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(248516)||UserAction==A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(246291)||UserAction==A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(246058)){
				dbCommand =  db.GetStoredProcCommand(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402145));

			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(235), DbType.String, vGetProcSettleParam.icfirmnumber);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(384681), DbType.String, vGetProcSettleParam.icuseraction);
			
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(1201), DbType.String, vGetProcSettleParam.icexchangecode);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(312), DbType.String, vGetProcSettleParam.icbooktype);

			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402182), DbType.String, vGetProcSettleParam.icgroupcode);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402205), DbType.Int64, vGetProcSettleParam.invallan); 
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402222), DbType.Int64, vGetProcSettleParam.insettlevallan);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402251), DbType.String, vGetProcSettleParam.idopdate);
			
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402268), DbType.String, vGetProcSettleParam.idcldate);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402285), DbType.String, vGetProcSettleParam.idpayindates);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402310), DbType.String, vGetProcSettleParam.idpayoutdates);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402337), DbType.String, vGetProcSettleParam.idpayindatef);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402362), DbType.String, vGetProcSettleParam.idpayoutdatef);
			
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402389), DbType.String, vGetProcSettleParam.icsetasdefault);
			db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(260), DbType.String, vGetProcSettleParam.icfinancialyear);
				
				string sql=string.Empty;
                sql = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402418);
                sql += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402612) + CurrUserObj.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122); 
                sql += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402699) + vGetProcSettleParam.icexchangecode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122);                    
                sql += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402790) + CurrUserObj.FinancialYear + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122) ;                       
                
                DbCommand dbCommand1 = db.GetSqlStringCommand(sql);
				IDataReader dr = db.ExecuteReader(dbCommand1);
				string tnFinyear=string.Empty;
				while(dr.Read())
				{
					 tnFinyear = (Convert.ToString(dr[0]));
				}
				dr.Close();
				db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402869), DbType.String, tnFinyear);
				
				db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402894), DbType.String, vGetProcSettleParam.ClearingExchange);
				db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402925), DbType.String, vGetProcSettleParam.ClearingBooktype);
				db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402956), DbType.String, vGetProcSettleParam.ClearingBooktypecode);
				db.AddInParameter(dbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(402995), DbType.String, vGetProcSettleParam.Clearvallan);
				
				
			}

			int RowsAffected = db.ExecuteNonQuery(dbCommand);
            Errormsg = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(1898);
			}
			catch (Exception e) {
				Errormsg = e.Message;
			}
			finally	{
				if (dbCommand  != null)	dbCommand.Dispose();
			}
			return Errormsg;
		}

		#endregion
	
		#region Overrides
		#endregion

        public string getClearincgExchdet(string tcExch, string tcBooktypecode)
        {

            string sqlQry = string.Empty;

            sqlQry = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403022);
            sqlQry += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403178) + objLdClsLib.gcFirmnumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122);
            sqlQry = sqlQry + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403247) + tcExch + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(403286) + tcBooktypecode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(5122);                      



            return sqlQry;

        }



    }

}
