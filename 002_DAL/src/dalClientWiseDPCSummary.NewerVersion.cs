/*
 * Builds a client-wise DPC summary table for a date range. The constructor creates a library
 * context and opens a database connection through it. ClientDPCSummary then runs an option-history
 * step limited to BSE currency options and futures in that range. Next it asks rel for the
 * summary, passing the same context. A library error message or an empty table becomes an
 * exception, and the finally block kills the context's connection whether the call succeeds or
 * throws.
 */
using System;
using System.Linq;
using System.Data;

using Ldcommon;
using Model;
using dalvezo;

namespace DAL
{
    public class dalClientWiseDPCSummary: DalDispose
    {
        /// <summary>
        /// Context shared by the connection setup, the summary call and the error check, which
        /// reads gcErrormessage from it; ClientDPCSummary kills its connection in its finally
        /// block.
        /// </summary>
        private ldclasslibrary _ldcls = null;
        private modUser _currUser = null;

        public dalClientWiseDPCSummary(modUser currUser)
        {
            _ldcls = new ldclasslibrary();
            _currUser = currUser;

            string _con1 = DBConnection.Initconnection(currUser, _ldcls, "");
        }

        public DataTable ClientDPCSummary( DateTime tdStartdate
                            , DateTime tdEnddate
                            , int tnDatasessionid
                            , int tnCreditInterest
                            , int tnExcludefo
                            , int tnSetoff
                            , string tcExchangecode
                            , int tnIncludemargin
                            , int tnChargeabove  )
        {
            DataTable _dtTemp = new DataTable();
            rel _objLDLib = new rel();

            try
            {
                string _scripts, _currbase;

                _scripts = AppConst.SCRIPT_OPTION;
                _currbase = " where securass.bseplan not in (5257,5258) and commaster.exchange = '" + AppConst.EXCHANGE_BSE + "' and commaster.name not like '%LOT%' "
                    + " and commaster.sebiinstrumenttype in ('OPTCUR', 'FUTCUR') and billdetails.trandate between '" + tdStartdate.ToString(Constants.DBDATEFORMAT)
                    + " 23:59:59" + "' and '" + tdEnddate.ToString(Constants.DBDATEFORMAT) + " 23:59:59" + "' ";

                // Runs before the summary call, using the where clause built above on trade date
                // and instrument type.
                new dalLDClassLibrary(_currUser).OptionHistory(AppConst.LDOPTIONHISTORY_1, _currbase, 2100, _scripts, "", "", 0, true, 1);

                _dtTemp = _objLDLib.Clientdpcsummary(tdStartdate, tdEnddate, _ldcls, tnDatasessionid, tnCreditInterest, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tnChargeabove);

                string errorMsg = _ldcls.gcErrormessage;
                // A library error takes precedence over the empty-result check, so an error with
                // no rows reports the error text.
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }
                else if (_dtTemp.Rows.Count <= 0)
                    throw new Exception(Constants.NORECORDFOUND);

                return _dtTemp;
            }
            catch (Exception ex)
            {
                // Every failure, including the two thrown above, is rethrown with its first three
                // message characters removed.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(_ldcls);
                _objLDLib.Dispose();
                _objLDLib = null;
            }
        }
        
    }
}
