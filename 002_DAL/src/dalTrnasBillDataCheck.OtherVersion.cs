/*
 * Runs the transaction-plus-bill data check for a settlement through billfintran and returns its
 * DataSet. The constructor sets the user, resolves the Enterprise Library database and connects an
 * Ldcommon engine, which the check then uses.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using Ldcommon;
using Model;
using AldeRia;
using initconnect;
using getlogin;

namespace DAL
{
    public class dalTrnasBillDataCheck
    {
        #region << DECLARATION >>

        Database db;
        private modUser _CurrUserObj = null;
        Ldcommon.ldclasslibrary _ldl = null;
        #endregion << DECLARATION >>

        #region << CONSTRUCTORS >>

        public dalTrnasBillDataCheck(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);

            _ldl = new Ldcommon.ldclasslibrary();
            string loginReturnCode = initconnect.DBConnection.Initconnection(CurrUserObj, _ldl);
        }

        #endregion << CONSTRUCTORS >>

        #region << PROPERTIES >>

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion << PROPERTIES >>
        public DataSet getTransBillDataCheckDetails(getSettlementMaster settlementdata)
        {
            // The history text lists exchange, group name and VALLAN, each line ended by a CRLF.
            string Follwinginfo = "EXCHCODE : " + settlementdata.EXCHCODE + Constants.vbCrLf + "GROUPNAME : " + settlementdata.GROUPNAME + Constants.vbCrLf +
								"VALLAN : " + Convert.ToString(settlementdata.VALLAN) + Constants.vbCrLf;

            dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
            dalLD.OptionHistory("MARGIN SHORTFALL", Follwinginfo, 571, "MANUAL", "", "", 0, true);

            string gcErrormessage;
            string sub3;
            billplusfinanceplustran.billfintran objbillfintran;
            DataSet dssett;

            gcErrormessage = "";
            // PadRight widens short codes without truncating them, so group A becomes "A " and
            // exchange X1 becomes "X1  "; a null GROUPCODE or EXCHCODE throws
            // NullReferenceException.
            sub3 = settlementdata.GROUPCODE.PadRight(2);
            objbillfintran = new billplusfinanceplustran.billfintran();
            // The leading 1 and the padded codes are passed positionally with the connected
            // engine; errors come back as gcErrormessage text and are rethrown below.
            dssett = objbillfintran.Tranplusbill(1, settlementdata.EXCHCODE.PadRight(4), settlementdata.OPERATION, settlementdata.GROUPNAME, sub3, settlementdata.VALLAN, _ldl);
            gcErrormessage = _ldl.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            return dssett;
        }
    }
}
