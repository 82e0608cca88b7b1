/*
 * Wraps two report calls made through the genericfunctions component. The constructor opens a
 * connection on a class-library object; each method passes that object to the component, reads the
 * component's error text back from it, and throws if HasError reports an error. Both methods kill
 * that connection in a finally block, and only the constructor opens it, so a later call on the
 * same instance runs without a fresh Initconnection.
 */
using System;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Model;

namespace DAL
{
    public partial class DALBulkDeal
    {
        #region Variables
        
        private modUser CurrUserObj;
        /// <summary>
        /// Carries the connection into the component and, after each call, the error text in
        /// gcErrormessage; both methods share it.
        /// </summary>
        private ldclasslibrary po_loClsLib = null;
        private string lcErrorMessage = string.Empty;

        #endregion

        #region Constructor

        public DALBulkDeal(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            po_loClsLib = new ldclasslibrary();
            // Opens the connection on po_loClsLib that both methods hand to the component.
            string lcerrorMessage = DBConnection.Initconnection(CurrUserObj, po_loClsLib, "");
        }
        #endregion

        #region Methods

        public string BulkExport(string tcXmlFileName, string tcFilePath, DateTime ldTranDate)
        {
            string XmlFileName = string.Empty;
            try
            {
                genericfunctions.genfunction poGenericStats = new genericfunctions.genfunction();
                XmlFileName = poGenericStats.BulkExport(tcXmlFileName, po_loClsLib, tcFilePath, ldTranDate);
                lcErrorMessage = po_loClsLib.gcErrormessage;
                // HasError also writes a message back into lcErrorMessage through its out
                // parameter, and that value is the one thrown.
                if (ErrorHelper.HasError(lcErrorMessage, out lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
            }
            finally
            {
                // Runs on success and on error, so the connection is killed even when the
                // exception above is thrown.
                DBConnection.Kill(po_loClsLib);
            }
            return XmlFileName;
        }

        public DataTable getBulkdealdetails(string lcCashSettFilter, double lnBulkPerc, string lcMainString, string lcSubstring, int lnAngleSelection)
        {
            DataTable loReturnValue = new DataTable();
            try
            {                  
                genericfunctions.genfunction obj = new genericfunctions.genfunction();
                // The argument order differs from this method's own: lnAngleSelection goes second,
                // ahead of lnBulkPerc.
                loReturnValue = obj.getBulkdealdetails(lcCashSettFilter,  lnAngleSelection, lnBulkPerc, lcMainString, lcSubstring, po_loClsLib);

                lcErrorMessage = po_loClsLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage, out lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(po_loClsLib);
            }
            return loReturnValue;
        }
        #endregion
    }
}
