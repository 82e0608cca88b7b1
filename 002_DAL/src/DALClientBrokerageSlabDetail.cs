using brokerage;
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Client brokerage slab detail report; parameters come bundled in one search criteria object
    /// and are passed through unchanged.
    /// </summary>
    public partial class DALClientBrokerageSlabDetail : DalDispose
    {
        private ldclasslibrary ld = null;
        private modUser currUser = null;

        public DALClientBrokerageSlabDetail(modUser currUser)
        {
            ld = new ldclasslibrary();
            this.currUser = currUser;
            string lcErrorMessage = DBConnection.Initconnection(currUser, ld, "");
        }

        public DataTable getclientbrokslabdtl(ClientBrokerageSlabDetailParamSC mClientBrokerageParam)
        {
            brokqry objbrok = new brokqry();
            try
            {
                dalLDClassLibrary _dalldc = new dalLDClassLibrary(currUser);
                // The audit entry under option 1756 holds a fixed query text and does not change
                // with the filters chosen.
                _dalldc.OptionHistory(ConfigurationManager.AppSettings["LoginQuery"], "select * from ldaudit..masterbrokslabs", 1756, "SP", "", "", 0, true, 1);
                DataTable dtable = new DataTable();
                // Arguments are positional, with ld in the middle of the list between CSUBSTRING
                // and NENTIREZONE; reordering any of them silently shifts filters.
                dtable = objbrok.getClientBrokslabdtl(mClientBrokerageParam.NENTIREEXCHANGE, mClientBrokerageParam.CEXCHANGECODE, mClientBrokerageParam.NENTIREBOOKTYPE,
                                                mClientBrokerageParam.CTEMPBOOOKTYPE, mClientBrokerageParam.DSTARTDATE, mClientBrokerageParam.DENDDATE,
                                                mClientBrokerageParam.CTRANSACTIONTYPE, mClientBrokerageParam.NENTIREPRODUCT, mClientBrokerageParam.CTEMPPRODUCTTYPE,
                                                mClientBrokerageParam.CMAINSTRING, mClientBrokerageParam.CSUBSTRING, ld, mClientBrokerageParam.NENTIREZONE,
                                                mClientBrokerageParam.CZONEFILTER, mClientBrokerageParam.NENTIREREGION, mClientBrokerageParam.CREGIONFILTER, mClientBrokerageParam.NENTIREBRANCH,
                                                mClientBrokerageParam.CBRANCHFILTER, mClientBrokerageParam.CFIRMFILTER);

                // The library signals failure only through gcErrormessage, so an empty table
                // without this check could hide an error.
                string lcerrormsg = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcerrormsg))
                {
                    throw new Exception(lcerrormsg);
                }

                return dtable;
            }
            finally
            {
                // Kill in finally closes the connection on every exit, including the successful
                // return above.
                DBConnection.Kill(ld);
                objbrok.Dispose();
                objbrok = null;
            }
        }
    }
}
