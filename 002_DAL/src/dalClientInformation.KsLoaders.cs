/*
 * Every named method delegates to one of three helpers, and all three end in RunKsStep. RunKsStep
 * runs "MASTERINITIALIZATION." plus the step name as a stored procedure with the parameters given.
 * The loaders share _oLD.gcConn and the caller's transaction, and take fresh copies of the firm
 * and batch parameters on every call. Each post step opens the connection it is given, begins a
 * transaction there and hands it back through out for the caller to finish. No step throws: every
 * exception is caught, written to the local log under a process-wide lock and returned as "N".
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// The KS client import's loaders, which importKsClient runs side by side on its transaction,
    /// and its post steps, each on a connection of its own. Each runs the procedure of its own name
    /// in the MASTERINITIALIZATION package, as the import's backup, insert and post steps do, with
    /// the firm and batch number, and answers "Y" when it ran, "N" (its failure logged) when it failed.
    /// </summary>
    public partial class dalClientInformation
    {
        /// <summary>
        /// Firm-and-batch loaders. Each name is passed unchanged as the procedure name, so renaming
        /// a method here does not change the procedure it runs, but changing the string does.
        /// </summary>
        private string ImportKsFamilyLink(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsFamilyLink", toFirm, toBatch, toTransaction);
        private string ImportKsBankBranch(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsBankBranch", toFirm, toBatch, toTransaction);
        private string ImportKsBankAccount(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsBankAccount", toFirm, toBatch, toTransaction);
        private string ImportKsAltBankLink(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsAltBankLink", toFirm, toBatch, toTransaction);
        private string ImportKsAltBankBranch(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsAltBankBranch", toFirm, toBatch, toTransaction);
        private string ImportKsAltBankAccount(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsAltBankAccount", toFirm, toBatch, toTransaction);
        private string ImportKsOmnisysLink(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsOmnisysLink", toFirm, toBatch, toTransaction);
        private string ImportKsOmnisysMasterInfo(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsOmnisysMasterInfo", toFirm, toBatch, toTransaction);
        private string ImportKsOmnisysIem(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsOmnisysIem", toFirm, toBatch, toTransaction);
        private string ImportKsOmnisysIspp(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsOmnisysIspp", toFirm, toBatch, toTransaction);
        private string ImportKsOmnisysCm(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsOmnisysCm", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientBank(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientBank", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientAddress(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientAddress", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientFormed(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientFormed", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientFormedBot(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientFormedBot", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientImage(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientImage", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientImageBot(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientImageBot", toFirm, toBatch, toTransaction);
        private string ImportKsDpPoa(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpPoa", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientEmb(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientEmb", toFirm, toBatch, toTransaction);
        private string ImportKsDpClientEmbBot(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientEmbBot", toFirm, toBatch, toTransaction);
        private string ImportKsDpPoaBot(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpPoaBot", toFirm, toBatch, toTransaction);
        private string ImportKsDpAccountCategory(OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpAccountCategory", toFirm, toBatch, toTransaction);

        /// <summary>
        /// Batch-only loaders: they send just P_BATCHNUMBER and no firm parameter.
        /// </summary>
        private string ImportKsDpClientForm(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientForm", tcBatchnumber, toTransaction);
        private string ImportKsDpClientFormBot(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientFormBot", tcBatchnumber, toTransaction);
        private string ImportKsDpClientAttachment(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientAttachment", tcBatchnumber, toTransaction);
        private string ImportKsDpClientAttachmentBot(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientAttachmentBot", tcBatchnumber, toTransaction);
        private string ImportKsDpClientEcnForm(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientEcnForm", tcBatchnumber, toTransaction);
        private string ImportKsDpClientEcnFormBot(string tcBatchnumber, OracleTransaction toTransaction) => RunKsLoader("ImportKsDpClientEcnFormBot", tcBatchnumber, toTransaction);

        /// <summary>
        /// Post steps. The out transaction is null when the connection could not be opened or the
        /// transaction could not be begun.
        /// </summary>
        private string PostKsOmnisysIem(OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction) => RunKsPost("PostKsOmnisysIem", toConnection, toFirm, toBatch, out toTransaction);
        private string PostKsOmnisysCm(OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction) => RunKsPost("PostKsOmnisysCm", toConnection, toFirm, toBatch, out toTransaction);
        private string PostKsDpClientAddress(OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction) => RunKsPost("PostKsDpClientAddress", toConnection, toFirm, toBatch, out toTransaction);
        private string PostKsDpClientBank(OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction) => RunKsPost("PostKsDpClientBank", toConnection, toFirm, toBatch, out toTransaction);
        private string PostKsOmnisysIspp(OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction) => RunKsPost("PostKsOmnisysIspp", toConnection, toFirm, toBatch, out toTransaction);

        /// <summary>A loader by firm and batch parameters (cloned: the loaders share them).</summary>
        private string RunKsLoader(string tcLoader, OracleParameter toFirm, OracleParameter toBatch, OracleTransaction toTransaction)
        {
            // Clones give each command its own parameter objects, because the same firm and batch
            // parameters are passed to many loaders running side by side on _oLD.gcConn under the
            // caller's transaction.
            return RunKsStep(tcLoader, _oLD.gcConn, toTransaction, (OracleParameter)toFirm.Clone(), (OracleParameter)toBatch.Clone());
        }

        /// <summary>A loader by the batch number alone.</summary>
        private string RunKsLoader(string tcLoader, string tcBatchnumber, OracleTransaction toTransaction)
        {
            // A new NChar parameter is made on every call, so nothing is shared between loaders
            // that run at the same time.
            OracleParameter loBatch = new OracleParameter("P_BATCHNUMBER", OracleDbType.NChar);
            loBatch.Value = tcBatchnumber;
            return RunKsStep(tcLoader, _oLD.gcConn, toTransaction, loBatch);
        }

        /// <summary>A post step: opens its connection and leaves its transaction to the caller to commit.</summary>
        private string RunKsPost(string tcStep, OracleConnection toConnection, OracleParameter toFirm, OracleParameter toBatch, out OracleTransaction toTransaction)
        {
            // Set before the try, so the out value is defined, and null, when Open or
            // BeginTransaction fails and "N" is returned without the step being run.
            toTransaction = null;
            try
            {
                toConnection.Open();
                toTransaction = toConnection.BeginTransaction();
            }
            catch (Exception ex)
            {
                LogKsFailure(tcStep, ex);
                return "N";
            }
            // The transaction is handed back begun even when the step itself returns "N", so the
            // caller must still commit or roll it back.
            return RunKsStep(tcStep, toConnection, toTransaction, (OracleParameter)toFirm.Clone(), (OracleParameter)toBatch.Clone());
        }

        /// <summary>The steps run side by side, so their failures are written to the log one at a time.</summary>
        private void LogKsFailure(string tcStep, Exception ex)
        {
            // The entry holds the step name, the inner exception (empty when there is none,
            // because concatenating null gives an empty string), the stack trace and the message,
            // in that order.
            lock (moKsLogLock)
                SaveToLocalLogFile(tcStep + " exception " + ex.InnerException + " " + ex.StackTrace + " " + ex.Message);
        }

        /// <summary>
        /// Static, so one lock covers every dalClientInformation instance in the process, not just
        /// this one.
        /// </summary>
        private static readonly object moKsLogLock = new object();

        /// <summary>
        /// Parameters are added in the order given. ODP.NET commands bind by position unless
        /// BindByName is set, so the firm parameter must come before the batch parameter, matching
        /// the procedure.
        /// </summary>
        private string RunKsStep(string tcStep, OracleConnection toConnection, OracleTransaction toTransaction, params OracleParameter[] taParameters)
        {
            try
            {
                // Only the command is disposed; the connection and the transaction belong to the
                // caller and stay open.
                using (OracleCommand loCommand = new OracleCommand())
                {
                    loCommand.Connection = toConnection;
                    loCommand.Transaction = toTransaction;
                    loCommand.CommandType = CommandType.StoredProcedure;
                    loCommand.CommandText = "MASTERINITIALIZATION." + tcStep;
                    foreach (OracleParameter loParameter in taParameters)
                        loCommand.Parameters.Add(loParameter);
                    // No rows or output values are read, so success means only that the call did
                    // not throw.
                    loCommand.ExecuteNonQuery();
                }
                return "Y";
            }
            catch (Exception ex)
            {
                // Any exception, whether from the database or the connection, is logged and
                // becomes "N", so the caller learns of a failure only through the return value.
                LogKsFailure(tcStep, ex);
                return "N";
            }
        }
    }
}
