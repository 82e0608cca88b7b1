// The fields and constructor of dalBasketBreakup.OtherVersion.cs, copied unchanged: that file stays out
// (constants no file shows, and the Arbitrage engine no file holds). When it comes in, this piece
// goes.
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System;

namespace DAL
{
    public partial class dalBasketBreakup
    {
        private Database gcDataBase = null;
        private ldclasslibrary lcLdClassLib = null;
        private modUser lcCurrUserObj = null;

        public dalBasketBreakup(modUser vCurrUserObj)
        {
            lcCurrUserObj = vCurrUserObj;
            lcLdClassLib = new ldclasslibrary();
            this.gcDataBase = DBHelper.GetDatabase(lcCurrUserObj);
            String lcErrorMessage = DBConnection.Initconnection(lcCurrUserObj, lcLdClassLib, "");
        }
    }
}
