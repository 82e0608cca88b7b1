/*
 * Two file-export methods of DALDuplicateEntryReports that share one pattern. Each opens the
 * connection held in ldcomm for currUser and has an export object build the file, returning a
 * DataTable plus the output file name. Each raises an exception when ldcomm reports an error, and
 * in every case releases the connection and disposes the export object. getAFLFileExport also
 * writes an option-history entry before connecting.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;
using Ldcommon; using Model;

namespace DAL
{
    public partial class DALDuplicateEntryReports : DalDispose
    {
        #region " Private Class Level Variables across this class part "
        #endregion

        #region " Constructor"
        #endregion

        #region "getDuplicateEmail"
        #endregion

        #region "getDuplicateMobile"
        #endregion
        
        #region "getHRRTReport"
        #endregion

        #region "getAFLFileExport"
        /// <summary>
        /// tcOutputfile is filled only by the export call, so on any exception the caller gets no
        /// table or file name, only the rethrown message.
        /// </summary>
        public System.Data.DataTable getAFLFileExport(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcFilepath, string tcSegmenttype, int tnIgnoresuffix, out string tcOutputfile)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            Prisavex.Dravano Dravano = new Prisavex.Dravano();
            try
            {
                string lcstr = A.StringTable.Get(3893277) + tdTransactionDate.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(3893376) + tcSegmenttype + A.StringTable.Get(343891);
                // The history entry is written before the connection is opened, so it is recorded
                // even when the export later fails.
                new dalLDClassLibrary(currUser).OptionHistory(A.StringTable.Get(2020949), lcstr, 2554, A.StringTable.Get(13356), "", "", 0, true, 1);
                string error = DBConnection.Initconnection(currUser, ldcomm, "");
                ldtbl = Dravano.getHrrtLienfile(ldcomm, tdTransactionDate, tdFinancialDate, tcFilepath, out tcOutputfile, tcSegmenttype, tnIgnoresuffix);

                // error is reassigned from ldcomm.gcErrormessage after the export, so this field
                // alone decides whether to throw.
                error = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(error))
                {
                    throw new Exception(error);
                }
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception that carries only the message; the original
                // exception type and stack trace are not kept.
                throw new Exception(e.Message);
            }
            finally
            {
                // This runs after success and failure alike: the connection is killed first, then
                // the export object is disposed.
                DBConnection.Kill(ldcomm);
                ((IDisposable)Dravano).Dispose();
                Dravano = null;
            }
            return ldtbl;
        }
        #endregion

        #region "getomnyfileexp"
        public System.Data.DataTable getomnyfileexp(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcFilepath, string tcSegmenttype, int tnIgnoresuffix, out string tcOutputfile)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            nowprideren.now_prideren_ctclexport now_prideren_ctclexport = new nowprideren.now_prideren_ctclexport();
            try
            {
                string error = DBConnection.Initconnection(currUser, ldcomm, "");
                ldtbl = now_prideren_ctclexport.getHrrtLienfile(ldcomm, tdTransactionDate, tdFinancialDate, tcFilepath, out tcOutputfile, tcSegmenttype, tnIgnoresuffix);

                error = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(error)) throw new Exception(error);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
                ((IDisposable)now_prideren_ctclexport).Dispose();
                now_prideren_ctclexport = null;
            }
            return ldtbl;
        }
        #endregion
    }
}
