/*
 * Fetches the physical register for a date range. The constructor creates a database helper and
 * opens its connection. getPhysicalregister then records the option in history and asks the
 * register business class for the table. It turns any error text on the helper into an exception,
 * and in finally it kills the connection on success and failure alike.
 */
using System;
using System.Data;
using Model;
using Ldcommon;

namespace DAL
{
	public class DALShareRegPhy
	{
        modUser _CurrUserObj;
        ldclasslibrary _OraHelpLocal = null;
        string _errmsg = string.Empty;

        public DALShareRegPhy(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            _OraHelpLocal = new ldclasslibrary();
            // The returned string is kept in a local that nothing reads.
            string tmpstr = DBConnection.Initconnection(CurrUserObj,_OraHelpLocal,""); /* for connection open */            
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getPhysicalregister(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable dt = new DataTable();
            commonregister.Register obusiness = new commonregister.Register();


            try
            {
                int optioncode = 523;
                string option = "Physical Register";
                dalLDClassLibrary LDobj = new dalLDClassLibrary(CurrUserObj);
                LDobj.OptionHistory("Client Master", option, optioncode, "I", "", "", 0);
                dt = obusiness.getPhysicalregister(1, tdStartDate,tdEndDate, _OraHelpLocal);
                _errmsg = _OraHelpLocal.gcErrormessage;

                // Failure is decided by the helper's error text, not only by an exception from the
                // business call; when that text holds an error, the table is dropped and the
                // message is thrown.
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);                
            }
            #region KILL
            finally
            {
                #region KILL
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
            #endregion

            return dt;
        }
	}
}
