using Ldcommon;
using Model;

namespace DAL
{
    /// <summary>
    /// The state every piece of dalLDClassLibrary reads: the user it works for, the session
    /// library object that holds the open connection, and the last error text. Each instance is
    /// made for one call: the constructor opens the user's session, and the method called
    /// closes it (DBConnection.Kill) when it ends.
    /// </summary>
    public partial class dalLDClassLibrary : DalDispose
    {
        private modUser m_CurrUserObj;
        private ldclasslibrary m_DALInitconnection;
        private string lcErrormessage = string.Empty;

        public dalLDClassLibrary(modUser vCurrUserObj)
        {
            m_CurrUserObj = vCurrUserObj;
            m_DALInitconnection = new ldclasslibrary();
            DBConnection.Initconnection(vCurrUserObj, m_DALInitconnection, "");
        }

        /// <summary>
        /// The value of one application setting from sysAppWebConfig (key matched ignoring case),
        /// or "" when no row has it; the same lookup BLL's bllAppWebConfig makes.
        /// </summary>
        public string getWebConfigColl(string _param)
        {
            string vRetResult = string.Empty;
            try
            {
                System.Data.DataTable _dataTable = m_DALInitconnection.Ld_Datatable("SELECT c_key, c_value , nSoftwareType FROM sysAppWebConfig WITH(NOLOCK) WHERE Upper(c_key) = '" + _param.ToUpper().Replace("'", "''") + "'");
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new System.Exception(lcErrormessage);
                if (_dataTable != null && _dataTable.Rows.Count > 0)
                    vRetResult = System.Convert.ToString(_dataTable.Rows[0]["c_value"]);
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
            return vRetResult;
        }

        /// <summary>
        /// Writes one entry of the user's activity to OPTIONHISTORY, as the three-argument
        /// overload does: the firm and user, the main menu, the option and its number, the login
        /// address and the operation; returns the rows written. The session is opened again where an
        /// earlier call closed it, as Ld_Datatable does; with blnEntireoption (the caller's
        /// KillSession) it is closed afterwards.
        /// </summary>
        public int OptionHistory(string MainMenu, string MenuName, int nAspUniqueid, string OperationType = "V", string Exchange = "", string Booktypecode = "", double Settlement = 0, bool blnEntireoption = true, int OptionCalled = 1)
        {
            try
            {
                if (m_DALInitconnection.gcConn.State != System.Data.ConnectionState.Open)
                    m_DALInitconnection.gcConn.Open();
                using (Oracle.ManagedDataAccess.Client.OracleCommand loCmd = m_DALInitconnection.gcConn.CreateCommand())
                {
                    loCmd.CommandText = "Insert into OPTIONHISTORY values (SYSDATE,USER,:firm,:usr,:mainmenu,:menu,:aspid,:ip,:operation,'')";
                    loCmd.BindByName = true;
                    loCmd.Parameters.Add("firm", m_CurrUserObj.FirmNumber ?? "");
                    loCmd.Parameters.Add("usr", (m_CurrUserObj.UserName ?? "").ToUpper());
                    loCmd.Parameters.Add("mainmenu", MainMenu ?? "");
                    loCmd.Parameters.Add("menu", MenuName ?? "");
                    loCmd.Parameters.Add("aspid", nAspUniqueid);
                    loCmd.Parameters.Add("ip", m_DALInitconnection.gcLoginipaddress ?? "");
                    loCmd.Parameters.Add("operation", OperationType ?? "");
                    return loCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (blnEntireoption)
                    DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>The user, under the names some pieces read it by.</summary>
        private modUser gobjUser
        {
            get { return m_CurrUserObj; }
        }

        private modUser moUser
        {
            get { return m_CurrUserObj; }
        }

        private modUser oUser
        {
            get { return m_CurrUserObj; }
        }

        /// <summary>The session library object, under the names some pieces read it by.</summary>
        private ldclasslibrary loConn
        {
            get { return m_DALInitconnection; }
        }

        private ldclasslibrary cLD
        {
            get { return m_DALInitconnection; }
        }
    }
}
