/*
 * Runs a bulk export through a generic helper, turns any error text left on po_loClsLib into an
 * exception, and releases the connection and helper in every case.
 */
#region NameSpaces
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

#endregion

namespace DAL
{
    public partial class DALBulkDeal : DalDispose
    {
        #region Contructor
        private string gcErrormsg = string.Empty;
        #endregion

        #region Methods For Bullk Deal Export
        public string BulkExport(string tcXmlFileName, string tcFilePath, DateTime ldTranDate, string lcCashSettFilter,
                                                        string lcMainString)
        {
            string lcfilename = string.Empty;
            genericfunctions.genfunction gf = new genericfunctions.genfunction();
            try
            {
                lcfilename = gf.BulkExport(tcXmlFileName, po_loClsLib, tcFilePath, ldTranDate);

                // The error text is read from po_loClsLib after the export; HasError's out value
                // replaces it and becomes the thrown message.
                gcErrormsg = po_loClsLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg, out gcErrormsg)) throw new Exception(gcErrormsg);
                return lcfilename;
            }
            finally
            {
                // Runs whether the export or error check succeeds or throws.
                DBConnection.Kill(po_loClsLib);
                gf.Dispose();
                gf = null;
            }
        }



        #endregion
    }
}
