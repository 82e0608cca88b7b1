/*
 * Supplies exchange-versus-own comparison data for a parameter object by two routes: the
 * Exchourturnover library for the turnover comparison, and a stored procedure call for the
 * preference order. The constructor connects a per-instance Ldcommon engine for the user and also
 * resolves an Enterprise Library Database. Both methods read the engine's error text afterwards,
 * throw if it signals an error, and call Kill on the engine in a finally block.
 */
using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using System.Web;
using System.Text;

namespace DAL
{
    public class dalExchOurComparision
    {
        #region << DECLARATION >>
        Database db;
        private string gcErrormessage = string.Empty;
        Ldcommon.ldclasslibrary _ldl = null;
        modUser _CurrUserObj = null;
        DbCommand dbCmd = null;
        #endregion << DECLARATION >>

        #region << CONSTRUCTORS >>

        public dalExchOurComparision(modUser currUser)
		{
			_ldl = new Ldcommon.ldclasslibrary();
			_CurrUserObj = currUser;
			string loginReturnCode = DBConnection.Initconnection(currUser, _ldl);

            db = DBHelper.GetDatabase(_CurrUserObj);
        }

        #endregion << CONSTRUCTORS >>
        public DataTable ExchOurcompare(ExchOurComparisionParam EOCParam)
        {
            DataTable dt = new DataTable();
            try
            {
                exchange_our_comparision.Exchourturnover rp = new exchange_our_comparision.Exchourturnover();
                // Each filter and flag field of the parameter object is passed positionally, in
                // the order getExchOurcomparison expects, with the connected engine last.
                dt = rp.getExchOurcomparison(EOCParam.tnEntiredate, EOCParam.tdStartdate, EOCParam.tdEnddate, EOCParam.tnAngleselection,
                                            EOCParam.tnDatasessionid, EOCParam.tcBackend, EOCParam.tcMainstring, EOCParam.tcSubstring, EOCParam.tcFirmFilter,
                                            EOCParam.tcProductFilter, EOCParam.tnInclstkprice, EOCParam.tnEntirebranch, EOCParam.tcBranchfilter, EOCParam.tnEntireZone,
                                            EOCParam.tcZonefilter, EOCParam.tnEntireregion, EOCParam.tcRegionfilter, _ldl);
                gcErrormessage = _ldl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(_ldl);
            }
        }

        public DataTable ExchPrefOrder(ExchOurComparisionParam EOCParam)
        {
            DataTable dt = new DataTable();
            StringBuilder sqb = new StringBuilder();

            string sFirms = string.Empty;
            bool firmFilter = EOCParam.tcFirmFilter.Contains(",") ? true : false;
            if (firmFilter == true)
            {
                string[] Firms = EOCParam.tcFirmFilter.Split(',');
                foreach (var firm in Firms)
                {
                    sFirms = sFirms + "'" + firm.ToString() + "'" + ",";
                }

                sFirms = sFirms.Substring(0, sFirms.Length - 1);
            }
            else
            {
                sFirms = "'" + EOCParam.tcFirmFilter + "'";
            }
            try
            {
                sqb.Clear();
                // The firm filter is embedded in the call text with backslashes doubled and single
                // quotes doubled, so a value such as O'K\1 becomes 'O''K\\1' inside the quoted
                // literal.
                sqb.AppendLine("call nsetemp.exchpreforder('" + EOCParam.tcFirmFilter.Replace("\\", "\\\\").Replace("'", "''") + "');");

                // Ld_Datatable runs the text on the engine connection and its table becomes the
                // result; failures surface through gcErrormessage below.
                dt = _ldl.Ld_Datatable(sqb.ToString());
                gcErrormessage = _ldl.gcErrormessage;
                
                    if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(_ldl);
            }

        }
    }
}
