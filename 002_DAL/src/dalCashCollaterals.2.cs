using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.Management;
using System.Web.Caching;
using System.Web.Configuration;
using System.Diagnostics;
using Model;
using System.Data.OleDb;
using DAL;

namespace DAL
{
    public partial class dalCashCollaterals: DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        public dalCashCollaterals(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            dbLdCommon = new Ldcommon.ldclasslibrary();
            string pcErrormessage = DBConnection.Initconnection((Model.modUser)CurrUserObj, dbLdCommon, "");
        }

        private Model.modUser secCurrUserObj;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public Model.modUser CurrUserObj
        {
            get
            {
                return secCurrUserObj;
            }

            set
            {
                secCurrUserObj = value;
            }
        }
        private string psErrGen;
        private Ldcommon.ldclasslibrary dbLdCommon = null;
        public DataTable GetCashCollaterals(int tdAngleselection, string tcCollateralstatus, int EntireDates, System.DateTime tdStartdate, System.DateTime tdEnddate)
        {
            var tClsExpremium = new AldeRia.ldclasslibrary();
            try
            {
                // A selection of 1 logs the run under job 526 and any other value under job 528.
                // The run is logged before the query, so it is recorded even if the query fails.
                if (tdAngleselection == 1)
                {
                    int Jobid = Convert.ToInt32(526);

                    string pstrObj = Interaction.Format(DateTime.Now.ToString(), cls.sdatetime);

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(cls.screenbutton, pstrObj, Jobid, "Collaterals Report", "", "", 0, true, 1);

                }
                else
                {
                    int Jobid = Convert.ToInt32(528);

                    string pstrObj = Interaction.Format(DateTime.Now.ToString(), cls.sdatetime);

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(cls.screenbutton, pstrObj, Jobid, "Collaterals Report", "", "", 0, true, 1);

                }



                // A null status throws here on Trim, after the run has already been logged.
                DataTable Dt = tClsExpremium.getCollateraldetails(tdAngleselection, "", "", tcCollateralstatus.Trim(), EntireDates, tdStartdate, tdEnddate, dbLdCommon);
                // The library reports failures through gcErrormessage rather than by throwing, so
                // it is checked after the call and turned into an exception.
                psErrGen = dbLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(psErrGen))
                    throw new Exception(psErrGen);
                return Dt;
            }
            finally
            {
                // The connection opened in the constructor is killed here whether the query
                // succeeds or throws.
                DBConnection.Kill(dbLdCommon);
                tClsExpremium.Dispose();
                tClsExpremium = null;
            }
        }

    }
}
