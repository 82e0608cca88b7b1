// The fields and constructor of dalCodeChange.cs, copied unchanged: that file stays out (its event
// codes are the LDLogList enum, numbers no file shows). When it comes in, this piece goes.
namespace DAL
{
    using System;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;

    public partial class dalCodeChange
    {
        private Database _ifDB;
        private DateTime gdTransDate;
        private String gcErrormessage;
        modUser pvCurrUserObj;
        Ldcommon.ldclasslibrary objldclasslibrary = null;
        private string gcResultMessage = string.Empty;
        private DbCommand Cmd = null;
        private string sqlStmt = string.Empty;

        public dalCodeChange(modUser vCurrUserObj)
        {
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj; //user information  
            _ifDB = DBHelper.GetDatabase(CurrUserObj);
            string lErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
            gdTransDate = System.DateTime.ParseExact(DateTime.Now.ToString("yyyy/MM/dd"), "yyyy/MM/dd", new CultureInfo("en-US"));
        }

        modUser CurrUserObj
        {
            get
            {
                return pvCurrUserObj;
            }
            set
            {
                pvCurrUserObj = value;
            }
        }
    }
}
