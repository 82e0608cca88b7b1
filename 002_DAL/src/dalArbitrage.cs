using System;
using System.Data;
using commonregister;

namespace DAL
{
	/// <summary>
	/// Summary description for dalArbitrage.
	/// </summary>
	public partial class dalArbitrageInterest
	{
		private string gcErrormessage;
		/// <summary>
		/// This will object of Ldcommon.ldclasslibrary to get connection
		/// </summary>
		private Ldcommon.ldclasslibrary objLdclasslibrary = null;
		/// <summary>
		/// This is a class level variable of Model.modUser which would contain the user whose detail is being fetched in this class
		/// </summary>
		private Model.modUser m_objCurrUser = null;
		/// <summary>
		/// Constructor Arguement m_objCurrUser should be type of Model.modUser 
		/// </summary>
		/// <param name="m_objCurrUser">
		/// m_objCurrUser User logged in system.
		/// </param>
		public dalArbitrageInterest(Model.modUser m_objCurrUser)
		{
			// The connection is initialised only here, while each method kills it in finally. Use
			// a new instance for each call.
			objLdclasslibrary = new Ldcommon.ldclasslibrary();
			this.m_objCurrUser = m_objCurrUser;
			DBConnection.Initconnection(m_objCurrUser,objLdclasslibrary);
		}
		/// <summary>
		/// Gets arbitrage interest for the period. The history entry is written before the fetch,
		/// so a call is recorded even when the fetch then fails.
		/// </summary>
		public DataTable Arbitrageinterest(int tnCreditInterest,DateTime tdIntstartdate,DateTime tdIntenddate,
			int tnExcludefo,int tnSetoff,string tcExchangecode,int tnIncludemargin,string tcFirmFilter,string tcClientfilter)
		{
			try
			{
                // This text goes only to the usage history and is never executed here. It carries
                // just the two dates, formatted yyyy-MM-dd, and none of the other filters.
                string gcQueryp = "bonanza..ARBITRAGEINT " + "'" + tdIntstartdate.ToString("yyyy-MM-dd") + "'" + ","+ "'" + tdIntenddate.ToString("yyyy-MM-dd") + "'";
				new dalLDClassLibrary(m_objCurrUser).OptionHistory(Ldcommon.modSpecial.gcMenupath, gcQueryp, 2092, Ldcommon.modSpecial.gcEvent);	


                DataTable dtbill = new DataTable();
                bonanza.bpl objBonanza = new bonanza.bpl();
                // objLdclasslibrary must be the last argument. Errors come back in its
                // gcErrormessage, not as exceptions.
                dtbill = objBonanza.Arbitrageinterest(tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tcFirmFilter, tcClientfilter, objLdclasslibrary);
                gcErrormessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return dtbill;
			}
			finally{	
				// There is no catch, so the original exception reaches the caller with its type
				// intact.
				DBConnection.Kill(objLdclasslibrary);
			}
		}
        /// <summary>
        /// Gets institutional turnover brokerage for the period and also saves the table as an XML
        /// download. The history entry is recorded before the fetch.
        /// </summary>
        public DataTable getInstturnbrokerage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
		{
			try
			{

                string gcQueryp = "bonanza..INSTTURN_BROKERAGE" + tdStartdate.ToString("yyyy-MM-dd") + "'" + "," + "'" + tdEnddate.ToString("yyyy-MM-dd") + "'";
				new dalLDClassLibrary(m_objCurrUser).OptionHistory(Ldcommon.modSpecial.gcMenupath, gcQueryp, 2093, Ldcommon.modSpecial.gcEvent);	
 

                DataTable dtInstTurn = new DataTable();
                bonanza.bpl objBonanza = new bonanza.bpl();

                // Errors come back through gcErrormessage, so the table is only used after the
                // check below.
                dtInstTurn = objBonanza.getInstturnbrokerage(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice, objLdclasslibrary);
                gcErrormessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

				// The download folder setting is the format string, so any {0} in it takes
				// bllBase.getDownloadPath(). A new GUID name means each call writes a separate
				// file and never overwrites an earlier one.
				string cpath = string.Format(Ldcommon.modSpecial.gcDownloadFolder + System.Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
				// The schema is embedded so the file can be read back with its column types. A
				// failed fetch throws above and writes no file. A write failure throws, so the
				// table is not returned.
				dtInstTurn.WriteXml(cpath,XmlWriteMode.WriteSchema);
			    return dtInstTurn;
			}
			finally{	
				DBConnection.Kill(objLdclasslibrary);
			}
		}
    }

	    /// <summary>
    /// This class is used to get bill vs financial data discrepancy check
    /// </summary>
    public partial class dalBillFinancialDataCheck
    {
        /// <summary>
        /// variable to store error message
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// Ldcommon.ldclasslibrary objLdclasslibrary will be used to store the connection 
        /// </summary>
        private Ldcommon.ldclasslibrary objLdclasslibrary = null;

        /// <summary>
        /// This is a class level variable of Model.modUser which would contain the user whose detail is being fetched in this class
        /// </summary>
        private Model.modUser m_objCurrUser = null;

        /// <summary>
        /// This constructor will use the user detail to fetch bill vs financial data discrepancy
        /// </summary>
        /// <param name="m_objCurrUser"></param>
        public dalBillFinancialDataCheck(Model.modUser m_objCurrUser)
        {
            objLdclasslibrary = new Ldcommon.ldclasslibrary();
            this.m_objCurrUser = m_objCurrUser;
            DBConnection.Initconnection(m_objCurrUser, objLdclasslibrary);
        }

        /// <summary>
        /// This function is used to get the bill vs financial data discrepancy check
        /// </summary>
        /// <param name="dtStartDate">Start date of the period</param>
        /// <param name="dtEndDate">End date of the period</param>
        /// <param name="AngleSeletion">Angle of the check</param>
        /// <returns>returns Datatable of bill vs financial data discrepancy</returns>
        public DataTable billplusfinance(DateTime dtStartDate, DateTime dtEndDate, int AngleSeletion)
        {
            #region :Variables

            // Stays an empty table until the fetch succeeds.
            DataTable dtbill = new DataTable();

            #endregion : Variables

            try
            {
                // Only the two dates are logged. AngleSeletion does not appear in the history
                // text.
                string gcQueryp = "billplusfinance " + "'" + dtStartDate.ToString("yyyy-MM-dd") + "'" + "," + "'" + dtEndDate.ToString("yyyy-MM-dd") + "'";
                new dalLDClassLibrary(m_objCurrUser).OptionHistory(Ldcommon.modSpecial.gcMenupath, gcQueryp, 572, Ldcommon.modSpecial.gcEvent);
                billplusfinanceplustran.billfintran objBillFinTran = new billplusfinanceplustran.billfintran();
                // AngleSeletion comes first here, unlike in this method's own parameter order.
                dtbill = objBillFinTran.billplusfinance(AngleSeletion, dtStartDate, dtEndDate, objLdclasslibrary);
                gcErrormessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying only the message.
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }
            return dtbill;
        }

    }
	
	#region BrokerageSlabDetail

    /// <summary>
    /// This class is used to get Client(s) Brokerage Slab Detail.
    /// </summary>
    public partial class DALClientBrokerageSlabDetail
    {
        /// <summary>
        /// Ldcommon.ldclasslibrary objLdclasslibrary will be used to store the connection 
        /// </summary>
        private Ldcommon.ldclasslibrary objLdclasslibrary = null;

        /// <summary>
        /// This is a class level variable of Model.modUser which would contain the user whose detail is being fetched in this class
        /// </summary>
        private Model.modUser m_objCurrUser = null;

        /// <summary>
        /// This constructor will use the user detail to fetch the brokerage detail
        /// </summary>
        /// <param name="m_objCurrUser"></param>
        public DALClientBrokerageSlabDetail(Model.modUser m_objCurrUser)
        {
            objLdclasslibrary = new Ldcommon.ldclasslibrary();
            this.m_objCurrUser = m_objCurrUser;
            DBConnection.Initconnection(m_objCurrUser, objLdclasslibrary);
        }

        /// <summary>
        /// This function will get client(s) brokerage slab detail according to parameters provide.
        /// </summary>
        public DataTable getclientbrokslabdtl(Model.ClientBrokerageSlabDetailParamSC mClientBrokerageParam)
        {

            

            try
            {
                // The history records the encoded logger query, not the filter values passed
                // below.
                string gcQueryp = dalLDClassLibrary.User_Enc(LoggerQuery.Query("brokerage"));

                new dalLDClassLibrary(m_objCurrUser).OptionHistory(Ldcommon.modSpecial.gcMenupath, gcQueryp, 1756, Ldcommon.modSpecial.gcEvent);


                brokerage.brokqry objbrokqry = new brokerage.brokqry();
                // The arguments are positional, and objLdclasslibrary sits between CSUBSTRING and
                // NENTIREZONE. Keep this order if parameters are added.
                DataTable ds = objbrokqry.getClientBrokslabdtl(mClientBrokerageParam.NENTIREEXCHANGE,
                                                              mClientBrokerageParam.CEXCHANGECODE,
                                                              mClientBrokerageParam.NENTIREBOOKTYPE,
                                                              mClientBrokerageParam.CTEMPBOOOKTYPE,
                                                              mClientBrokerageParam.DSTARTDATE,
                                                              mClientBrokerageParam.DENDDATE,
                                                              mClientBrokerageParam.CTRANSACTIONTYPE,
                                                              mClientBrokerageParam.NENTIREPRODUCT,
                                                              mClientBrokerageParam.CTEMPPRODUCTTYPE,
                                                              mClientBrokerageParam.CMAINSTRING,
                                                              mClientBrokerageParam.CSUBSTRING,                                                             
                                                              objLdclasslibrary,
                                                              mClientBrokerageParam.NENTIREZONE,
                                                              mClientBrokerageParam.CZONEFILTER,
                                                              mClientBrokerageParam.NENTIREREGION,
                                                              mClientBrokerageParam.CREGIONFILTER, 
                                                              mClientBrokerageParam.NENTIREBRANCH,
                                                              mClientBrokerageParam.CBRANCHFILTER,
                                                              mClientBrokerageParam.CFIRMFILTER);
              
               
                    // The brokerage query signals failure through gcErrormessage, so check it
                    // before returning the table.
                    string gcErrormessage = objLdclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                    {
                        throw new Exception(gcErrormessage);
                    }
                    return ds;
                
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }


        }
    }
    #endregion BrokerageSlabDetail
}
