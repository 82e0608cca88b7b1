/*
 * Runs demat instruction generation for a serial range. It logs the option opening, exports the
 * slip book to an XML file with its schema under the download path, then passes that file path and
 * the range settings to the instruction engine and returns the engine's DataSet. Errors reported
 * through gcErrormessage on the library object are turned into exceptions, and the connection held
 * in pL is killed in every outcome.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public partial class dalActualDematData : DalDispose
    {
        

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser gUserObj;
        private string gError;




        public DataSet GetActualDematData(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue)
        {
            DataSet lDsResult = null;

            try
            {
                int lnFormId = 324;
                string lcEuser = strEncryptFunction(-50694);
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Dematinstinsertion", lcEuser, lnFormId, "", "", "", 0, true, 1);

                Ldcommon.ldclasslibrary lLdClassLibrary = new Ldcommon.ldclasslibrary();

                DataTable lDtslipbook = lLdClassLibrary.getslipbook(1, 0, "", "", "", pL);

                // getslipbook reports its result through pL.gcErrormessage, and any text that does
                // not begin with OK is thrown as the error.
                gError = pL.gcErrormessage;

                if (gError.Substring(0, 2) != "OK")
                {
                    throw new Exception(gError);
                }

                lDtslipbook.TableName = "Slipbookxml";
                // A new GUID in the file name gives each call its own slip book file.
                string lcSlipbookPath = string.Format(strEncryptFunction(2304047) + System.Guid.NewGuid().ToString() + strEncryptFunction(42975), bllBase.getDownloadPath());

                // WriteSchema stores the table schema along with the rows, so the reader gets
                // column types as well as data.
                lDtslipbook.WriteXml(lcSlipbookPath, XmlWriteMode.WriteSchema);

                dematInstructions.deminst lObjdeminst = new dematInstructions.deminst();
                int lnTotQty = 0;

                // The engine reads the slip book from this file path and reports its outcome
                // through pL again. lnTotQty is passed as 0.
                lDsResult = lObjdeminst.DematInstruction(pL, tnLastserialno, lcSlipbookPath, tcDpid, tcDepository, 2, tcExchangecode, tdExecutiondate.Date, tnEntireserialno, tnStartserial, tnEndserial, "", tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue, lnTotQty);

                gError = pL.gcErrormessage;

                if (ErrorHelper.HasError(gError))
                    throw new Exception(gError);

                return lDsResult;
            }
            finally
            {
                // Runs on success and on every thrown error, so the connection is released before
                // an exception leaves the method.
                DBConnection.Kill(pL);
            }
        }



    }
}
