/*
 * Builds payout delivery instructions by exporting the slip book to a temporary XML file and
 * passing it to the dematInstructions component. The constructor resolves the Database and
 * initialises a connection on one shared ldclasslibrary instance. The single method logs its
 * option history together with the exchange code, checks errors after each component call, and
 * calls DBConnection.Kill on the shared instance in its finally block.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;
using System.Transactions;

using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;

namespace DAL
{
    public class dalPayoutDeliveryInstruction:DalDispose
    {
        Database Db;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        string _errormessage;
        Ldcommon.ldclasslibrary _gloledcommclass = null;
        public dalPayoutDeliveryInstruction(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Db = DBHelper.GetDatabase(CurrUserObj);
            
            this._gloledcommclass = new Ldcommon.ldclasslibrary();
            string _Message=DBConnection.Initconnection(CurrUserObj, _gloledcommclass, "");
          
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }

            set
            {
                _CurrUserObj = value;
            }
        }
        public DataSet GetPayoutInstruction(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue, int tnClienttype)
        {
            DataSet _dtds = null;
            
            try
            {
                
                // Screen 328 and the formatted execution date are written to the option history
                // together with the exchange code.
                int lnScreenId = 328;
                string strwhere = "execution date equal to'" + tdExecutiondate.ToString("yyyy/MM/dd") + "'";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.DematInstructions, strwhere, lnScreenId, "", tcExchangecode);

                Ldcommon.ldclasslibrary loldladdon = new Ldcommon.ldclasslibrary();
                DataTable dt = loldladdon.getslipbook(1, 0, "", "", "", _gloledcommclass);
        
                        _errormessage = _gloledcommclass.gcErrormessage;
                        // The slip book call is checked by prefix: any message whose first two
                        // characters are not OK stops the method before the file is written.
                        if (_errormessage.Substring(0, 2) != "OK") throw (new Exception(_errormessage));
                        dt.TableName = "slipbook";
                        // The download folder plus a new GUID gives each call its own XML file
                        // name.
                        string lcfile = string.Format(@"{0}\" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                        dt.WriteXml(lcfile, XmlWriteMode.WriteSchema);
                dematInstructions.deminst gloldeminst = new dematInstructions.deminst();
                // The option is fixed at 3 and the parent broker is passed as empty. The client
                // type goes in the final argument, where the inter-settlement transfer call passes
                // 0.
                _dtds = gloldeminst.DematInstruction(_gloledcommclass, tnLastserialno, lcfile, tcDpid, tcDepository, 3, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, "", tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue, tnClienttype);
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return _dtds;
            }
            finally
            {
               DBConnection.Kill(_gloledcommclass);
            }
        }
       
    }
}
