/*
 * Builds SQL text for settlement lookups and runs a settlement stored procedure for one user's
 * firm. SettleQuiry and getClearincgExchdet only return query strings made from A.StringTable.Get
 * fragments and the caller's values; they do not execute them. ExProcSettleMast calls
 * OptionHistory. For three specific UserAction values it then fills a stored procedure command,
 * reads one extra parameter with a separate query and executes the command. Errors are returned as
 * message text instead of being thrown.
 */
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
            // The exchange and book type are concatenated as given, with no quoting applied by
            // this method.
            lcSqlCondition=A.StringTable.Get(400622)+lcExchange+A.StringTable.Get(400685)+lcBooktype+A.StringTable.Get(400714); 
		 	            
            new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(361132),lcSqlCondition,69,A.StringTable.Get(2738),"","",0,true);
		
			string sql = string.Empty;  	
			// The firm number comes from CurrUserObj, so the query is always limited to the
			// current user's firm.
			sql=A.StringTable.Get(400739)+
				A.StringTable.Get(400989)+
				A.StringTable.Get(401161)+A.StringTable.Get(401477)+CurrUserObj.FirmNumber+A.StringTable.Get(5122)+
				A.StringTable.Get(401773);
           
		 		 	
			// A null or empty lcExchange adds no clause for the exchange. The same holds for
			// lcBooktype below.
			if (!System.String.IsNullOrEmpty(lcExchange))
				sql+= A.StringTable.Get(401931)+lcExchange+A.StringTable.Get(5122);
            if (!System.String.IsNullOrEmpty(lcBooktype))
                sql += A.StringTable.Get(401976)+lcBooktype+A.StringTable.Get(5122); 
		 
            sql+=A.StringTable.Get(402023);
			return sql ;
		}


		public string ExProcSettleMast(SettelmentParam vGetProcSettleParam,string UserAction) 
		{
			
			string Errormsg=null;
		    db = DBHelper.GetDatabase(CurrUserObj);
			

			DbCommand dbCommand = null;
			try{

            // UserAction.Substring(0,1) throws on an empty string. Because this runs inside the
            // try, that error comes back as the returned message.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(361132),A.StringTable.Get(400622)+vGetProcSettleParam.icexchangecode+A.StringTable.Get(400685)+vGetProcSettleParam.icbooktype+A.StringTable.Get(402138)+UserAction,69,UserAction.Substring(0,1),"","",0,true);

			// Only these three action values create and fill the stored procedure command.
			if(UserAction==A.StringTable.Get(248516)||UserAction==A.StringTable.Get(246291)||UserAction==A.StringTable.Get(246058)){
				dbCommand =  db.GetStoredProcCommand(A.StringTable.Get(402145));

			db.AddInParameter(dbCommand, A.StringTable.Get(235), DbType.String, vGetProcSettleParam.icfirmnumber);
			db.AddInParameter(dbCommand, A.StringTable.Get(384681), DbType.String, vGetProcSettleParam.icuseraction);
			
			db.AddInParameter(dbCommand, A.StringTable.Get(1201), DbType.String, vGetProcSettleParam.icexchangecode);
			db.AddInParameter(dbCommand, A.StringTable.Get(312), DbType.String, vGetProcSettleParam.icbooktype);

			db.AddInParameter(dbCommand, A.StringTable.Get(402182), DbType.String, vGetProcSettleParam.icgroupcode);
			db.AddInParameter(dbCommand, A.StringTable.Get(402205), DbType.Int64, vGetProcSettleParam.invallan); 
			db.AddInParameter(dbCommand, A.StringTable.Get(402222), DbType.Int64, vGetProcSettleParam.insettlevallan);
			db.AddInParameter(dbCommand, A.StringTable.Get(402251), DbType.String, vGetProcSettleParam.idopdate);
			
			db.AddInParameter(dbCommand, A.StringTable.Get(402268), DbType.String, vGetProcSettleParam.idcldate);
			db.AddInParameter(dbCommand, A.StringTable.Get(402285), DbType.String, vGetProcSettleParam.idpayindates);
			db.AddInParameter(dbCommand, A.StringTable.Get(402310), DbType.String, vGetProcSettleParam.idpayoutdates);
			db.AddInParameter(dbCommand, A.StringTable.Get(402337), DbType.String, vGetProcSettleParam.idpayindatef);
			db.AddInParameter(dbCommand, A.StringTable.Get(402362), DbType.String, vGetProcSettleParam.idpayoutdatef);
			
			db.AddInParameter(dbCommand, A.StringTable.Get(402389), DbType.String, vGetProcSettleParam.icsetasdefault);
			db.AddInParameter(dbCommand, A.StringTable.Get(260), DbType.String, vGetProcSettleParam.icfinancialyear);
				
				string sql=string.Empty;
                sql = A.StringTable.Get(402418);
                sql += A.StringTable.Get(402612) + CurrUserObj.FirmNumber + A.StringTable.Get(5122); 
                sql += A.StringTable.Get(402699) + vGetProcSettleParam.icexchangecode + A.StringTable.Get(5122);                    
                sql += A.StringTable.Get(402790) + CurrUserObj.FinancialYear + A.StringTable.Get(5122) ;                       
                
                DbCommand dbCommand1 = db.GetSqlStringCommand(sql);
				// The reader is drained and only the last row's first column is kept. With no
				// rows, tnFinyear stays empty and that empty string is passed as the parameter.
				IDataReader dr = db.ExecuteReader(dbCommand1);
				string tnFinyear=string.Empty;
				while(dr.Read())
				{
					 tnFinyear = (Convert.ToString(dr[0]));
				}
				dr.Close();
				// This parameter is added after the lookup, so it follows the financial year
				// parameter in the command's order.
				db.AddInParameter(dbCommand, A.StringTable.Get(402869), DbType.String, tnFinyear);
				
				db.AddInParameter(dbCommand, A.StringTable.Get(402894), DbType.String, vGetProcSettleParam.ClearingExchange);
				db.AddInParameter(dbCommand, A.StringTable.Get(402925), DbType.String, vGetProcSettleParam.ClearingBooktype);
				db.AddInParameter(dbCommand, A.StringTable.Get(402956), DbType.String, vGetProcSettleParam.ClearingBooktypecode);
				db.AddInParameter(dbCommand, A.StringTable.Get(402995), DbType.String, vGetProcSettleParam.Clearvallan);
				
				
			}

			int RowsAffected = db.ExecuteNonQuery(dbCommand);
            // On success Errormsg holds a fixed string from the table rather than null, so callers
            // compare the result against that value.
            Errormsg = A.StringTable.Get(1898);
			}
			catch (Exception e) {
				// Any failure is caught and returned as the exception message. This includes
				// failures in OptionHistory or in the lookup query.
				Errormsg = e.Message;
			}
			finally	{
				// Runs on both paths. On success the command is disposed before the message is
				// returned.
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

            sqlQry = A.StringTable.Get(403022);
            // Uses objLdClsLib.gcFirmnumber, not CurrUserObj.FirmNumber as the other queries in
            // this class do.
            sqlQry += A.StringTable.Get(403178) + objLdClsLib.gcFirmnumber + A.StringTable.Get(5122);
            // The exchange and book type code are placed between fragments as given, so their
            // values shape the final condition text directly.
            sqlQry = sqlQry + A.StringTable.Get(403247) + tcExch + A.StringTable.Get(403286) + tcBooktypecode + A.StringTable.Get(5122);                      



            return sqlQry;

        }



    }

}
