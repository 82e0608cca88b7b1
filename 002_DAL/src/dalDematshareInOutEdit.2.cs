using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data.OleDb;
using System.Reflection;
using System.Security.Cryptography;
using Manualdemat;
using System.ServiceModel;
using OracleException = Oracle.ManagedDataAccess.Client.OracleException;

namespace DAL
{
    /// <summary>
    /// Loads, zooms into and saves demat share in/out edits. Each public method calls
    /// DBConnection.Kill and disposes its dematdetails helper on every exit, including throws.
    /// </summary>
    public partial class dalDematshareInOutEdit : DalDispose
    {
        #region Variables

        private Database gdbDatabase;
        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser pCurrUserObj;
        Ldcommon.ldclasslibrary loLdcommon = null;

        #region Constructor

        public dalDematshareInOutEdit(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            gdbDatabase = DBHelper.GetDatabase(CurrUserObj);
            this.loLdcommon = new Ldcommon.ldclasslibrary();
            string errmsg = DBConnection.Initconnection(CurrUserObj, this.loLdcommon, "");

        }

        #endregion
        #region Properties

        public modUser CurrUserObj
        {
            set { pCurrUserObj = value; }
            get { return pCurrUserObj; }
        }
        #endregion
        public DataTable getDematShareEditionDet(modDematshareInOutEdit param)
        {

            string errmsg = string.Empty;
            DataTable dt = new DataTable();

            dematdetails loGtd = new dematdetails();
            try
            {

                #region Logic
                // The history entry is written before the fetch and records TransDate, while the
                // fetch itself uses FromDate and ToDate.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, "Display Click for TransDate:" + Convert.ToDateTime(param.TransDate).ToString("dd/MM/yyyy") + ";ClientFilter:" + param.tcClientfilter + ";ScripFilter:" + param.tcScripfilter, 125, "ALL", "", "", 0, true, 1);
                // Null or whitespace-only filters are passed as empty strings.
                dt = loGtd.getDemattradesforedit(2, param.tcDematsettlementfilter, this.loLdcommon, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate),
                    !string.IsNullOrWhiteSpace(param.tcClientfilter) ? param.tcClientfilter : "",
                    !string.IsNullOrWhiteSpace(param.tcScripfilter) ? param.tcScripfilter : "", param.tcMethod,"",param.tcDepository);
                // The helper reports failures in gcErrormessage rather than throwing.
                errmsg = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw new Exception(errmsg);
                }
                #endregion
            }
            finally
            {
                DBConnection.Kill(loLdcommon);
                ((BLL.BllDisposable)loGtd).Dispose();
                loGtd = null;
            }
            return dt;
        }
        public DataTable getDematShareEditionDetZoom(DematshareInOutEditDet listDematEditition)
        {

            string errmsg = string.Empty;
            DataTable dt = new DataTable();

            dematdetails loGtd = new dematdetails();
            try
            {
                #region Logic

                // The zoom is keyed by the selected row's client, exchange, book type, settlement,
                // scrip and transaction number.
                dt = loGtd.getDemattradesforeditzoom(this.loLdcommon, listDematEditition.CCLIENTCODE, listDematEditition.CEXCHCODE, listDematEditition.CBOOKTYPECODE, listDematEditition.NSETTLEMENT, listDematEditition.CSCRIPCODE, listDematEditition.NTRANSACTION);

                errmsg = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw new Exception(errmsg);
                }

                #endregion
            }
            finally
            {
                DBConnection.Kill(loLdcommon);
                ((BLL.BllDisposable)loGtd).Dispose();
                loGtd = null;
            }
            return dt;
        }
        public string SaveDematShareEditionDet(DematshareInOutEditDet listDematEdititionparam, string xmlfile, modDematshareInOutEdit param, string FilePath)
        {
            string errmsg = string.Empty;
            string returnmsg = string.Empty;

            dematdetails loGtd = new dematdetails();
            try
            {

                #region Logic



                // The history entry is written before the save runs.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, "Scrip ReDemat Process click for TransDate:" + Convert.ToDateTime(param.TransDate).ToString("dd/MM/yyyy") + ";ClientFilter:" + param.tcClientfilter + ";ScripFilter:" + param.tcScripfilter, 125, "ALL", "", "", 0, true, 1);
                // On success the helper's message is returned as is. An error message left in
                // gcErrormessage throws instead.
                returnmsg = loGtd.Saveclientwisedematedit(this.loLdcommon, xmlfile, listDematEdititionparam.CCLIENTCODE, listDematEdititionparam.CEXCHCODE, listDematEdititionparam.CBOOKTYPECODE, listDematEdititionparam.NSETTLEMENT, listDematEdititionparam.CSCRIPCODE, Convert.ToDouble(param.Qty));

                errmsg = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw new Exception(errmsg);
                }


            }
            #endregion
            finally
            {
                DBConnection.Kill(loLdcommon);
                ((BLL.BllDisposable)loGtd).Dispose();
                loGtd = null;
            }
            return returnmsg;
        }


    }
}
