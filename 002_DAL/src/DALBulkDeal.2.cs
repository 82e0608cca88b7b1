#region NameSpaces
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

#endregion

namespace DAL
{
    /// <summary>
    /// Data access for bulk-deal export and listing. It opens the engine connection at construction
    /// and closes it after each method, so each instance serves one call.
    /// </summary>
    public partial class DALBulkDeal : DalDispose
    {
        #region Contructor
        private Model.modUser CurrUserObj;
        private Ldcommon.ldclasslibrary _objLd = null;
        private string gcErrormsg = string.Empty;
        public DALBulkDeal(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            _objLd = new Ldcommon.ldclasslibrary();
            string cfgauser = DBConnection.Initconnection(CurrUserObj, _objLd, "");
        }
        #endregion

        #region Methods For Bullk Deal Export
        /// <summary>
        /// lcCashSettFilter and lcMainString are accepted but not passed on to the export.
        /// </summary>
        public string BulkExport(string tcXmlFileName, string tcFilePath, DateTime ldTranDate, string lcCashSettFilter,
                                                        string lcMainString)
        {
            string lcfilename = string.Empty;
            genericfunctions.genfunction gf = new genericfunctions.genfunction();
            try
            {
                lcfilename = gf.BulkExport(tcXmlFileName, _objLd, tcFilePath, ldTranDate);

                gcErrormsg = _objLd.gcErrormessage;
                // This overload hands back the message through its out parameter, which replaces
                // gcErrormsg before the throw.
                if (ErrorHelper.HasError(gcErrormsg, out gcErrormsg)) throw new Exception(gcErrormsg);
                return lcfilename;
            }
            finally
            {
                DBConnection.Kill(_objLd);
                gf.Dispose();
                gf = null;
            }
        }


        /// <summary>
        /// Note the argument order: the angle selection goes second to the engine, not last as it
        /// is here.
        /// </summary>
        public DataTable getBulkdealdetails(string lcCashSettFilter, double lnBulkPerc, string lcMainString, string lcSubstring, int lnAngleSelection)
        {
            DataTable dtRetTable = new DataTable();
            genericfunctions.genfunction gf = new genericfunctions.genfunction();
            try
            {
                dtRetTable = gf.getBulkdealdetails(lcCashSettFilter, lnAngleSelection, lnBulkPerc, lcMainString, lcSubstring, _objLd);

                gcErrormsg = _objLd.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg, out gcErrormsg)) throw new Exception(gcErrormsg);
                return dtRetTable;
            }
            finally
            {
                // The connection is killed even on success, so calling this method again on the
                // same instance finds no open connection.
                DBConnection.Kill(_objLd);
                gf.Dispose();
                gf = null;
            }
        }

        #endregion
    }
}
