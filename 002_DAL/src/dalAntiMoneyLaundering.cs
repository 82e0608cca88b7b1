using System;
using System.Data;




namespace DAL
{
	/// <summary>
    /// This class is used to get anti money laundering data on account of transactions
    /// </summary>
    public partial class dalAntiMoneyLaundering
    {

        #region Private variables

        /// <summary>
        /// Ldcommon.ldclasslibrary objLdclasslibrary will be used to store the connection 
        /// </summary>
        private Ldcommon.ldclasslibrary objLdclasslibrary = null;

        /// <summary>
        /// This is a class level variable of Model.modUser which would contain the user whose detail is being fetched in this class
        /// </summary>
        private Model.modUser m_objCurrUser = null;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// This constructor will use the user detail to fetch the anti money laundering from DB
        /// </summary>
        /// <param name="m_objCurrUser"></param>
        public dalAntiMoneyLaundering(Model.modUser m_objCurrUser)
        {
            // The constructor opens the connection once. Each method opens it again itself,
            // because its finally block kills it after every call.
            objLdclasslibrary = new Ldcommon.ldclasslibrary();
            this.m_objCurrUser = m_objCurrUser;
            DBConnection.Initconnection(m_objCurrUser, objLdclasslibrary);
        } 

        #endregion Constructor

        /// <summary>
        /// This function is used to get the Anti Money Laundering according to transaction date
        /// </summary>
        /// <param name="tdTransactonDate">Transaction date from which the data is to be fetched</param>
        /// <returns></returns>
        public DataTable getAntiMoneyLaundering(DateTime tdTransactonDate)
        {
            # region :Variables
            
            
            DataTable dtAml = new DataTable();
            string errorMessage;
            
            #endregion : Variables

            try
            {
                 // Re-initialise here because the previous call's finally killed the connection.
                 // This keeps one instance reusable for several fetches.
                 errorMessage = DBConnection.Initconnection(m_objCurrUser, objLdclasslibrary);


                 commonregister.Register objRegister = new commonregister.Register();
                 // The register reports failures through gcErrormessage rather than by throwing,
                 // so the result is only trusted after the check below.
                 dtAml = objRegister.getAmlregister(1, tdTransactonDate, objLdclasslibrary, 1, string.Empty, 1, string.Empty, 1, string.Empty);
                 errorMessage = objLdclasslibrary.gcErrormessage;


                if (ErrorHelper.HasError(errorMessage))
                 {
                     throw new Exception(errorMessage);
                 }
                string gcQueryp = dalLDClassLibrary.User_Enc(LoggerQuery.Query("AntiMoneyLaundering"));



				// Usage history is written only after a successful fetch, so failed lookups leave
				// no history entry.
				new dalLDClassLibrary(m_objCurrUser).OptionHistory(Ldcommon.modSpecial.gcMenupath, gcQueryp, 1489, Ldcommon.modSpecial.gcEvent);

                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
			finally{
				// Runs on success and on every throw, so the connection never outlives the call.
				DBConnection.Kill(objLdclasslibrary);
			}
            return dtAml;
        }

	}
}
