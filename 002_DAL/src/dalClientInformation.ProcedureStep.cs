/*
 * Runs nine stored procedures, one per RunStep method, each on the connection held by
 * SharedState.Owner and inside SharedState.Transaction, passing clones of the same two shared
 * parameters. Each step logs through SharedState.Owner.WriteLog with SharedState.LogPrefix. On any
 * exception a step writes a detailed error line and sets its own StepNStatus field instead of
 * rethrowing, so callers learn of a failure only by reading those status fields afterwards. No
 * step reads another step's status, and none of them calls Commit or Rollback on the transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.SqlClient;
 

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        private sealed partial class ProcedureStep
        {
            /// <summary>
            /// Steps 1 and 3 to 9 share one shape: a log line before and after ExecuteNonQuery. A
            /// log that shows only the first of the pair marks a call that threw.
            /// </summary>
            internal void RunStep1()
            {
                try
                {
                    // A new command is built on every call and bound to the shared connection and
                    // transaction. Its changes therefore stand or fall with the other steps' work
                    // under that same transaction.
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // With CommandType.StoredProcedure, CommandText is taken as the procedure
                    // name. Each step passes a different key to A.StringTable.Get here.
                    cmd.CommandText = A.StringTable.Get(5245237);
                    // Clone gives this command its own parameter objects, so SharedParameter1 and
                    // SharedParameter2 are never added to a command's collection here and can be
                    // cloned again by the next step. Every step adds the two parameters in this
                    // same order.
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245284));
                    // If the connection is not open or the procedure raises an error,
                    // ExecuteNonQuery throws and control jumps to the catch. The closing log line
                    // is then skipped.
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245335));
                }
                catch (Exception e)
                {
                    // The error line is built as the prefix, step-specific text, the message, then
                    // the inner exception and the stack trace, each after the same separator. When
                    // InnerException is null the ?. yields a null element, which string.Concat
                    // writes as empty, so the line still carries both separators.
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5245380), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // The exception is swallowed here, and this field is the only signal of
                    // failure. Every step writes the same value, from key 335131, into its own
                    // status field. A successful run leaves its field untouched, so a value from
                    // an earlier run would remain.
                    SharedState.Step1Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Unlike the other steps, RunStep2 writes no log lines around its call. It appears in
            /// the log only when it fails.
            /// </summary>
            internal void RunStep2()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = A.StringTable.Get(5245403);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    // This uses the same connection, transaction and cloned parameters as step 1,
                    // differing only in the procedure key.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5245456), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // Only Step2Status changes, so Step1Status keeps whatever step 1 left in it.
                    SharedState.Step2Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep3()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = A.StringTable.Get(5245505);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    // This is the before-call line. Each step uses its own pair of keys for the
                    // before and after lines, so log entries show which step ran.
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245552));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245623));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5245674), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // RunStep4 does not read Step3Status, so it still runs its procedure after
                    // step 3 fails if the caller invokes it.
                    SharedState.Step3Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep4()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = A.StringTable.Get(5245717);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    // This logs before the call, as in steps 1 and 3.
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245764));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245835));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5245886), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // The failure value here is the same one the other steps use. Step4Status
                    // alone cannot be told apart from another step's status by value, only by
                    // which field holds it.
                    SharedState.Step4Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep5()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure key differs, but the parameters and transaction are the same
                    // as in the earlier steps.
                    cmd.CommandText = A.StringTable.Get(5245929);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5245978));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246037));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5246104), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // As in every step, the catch covers any Exception type, not only Oracle
                    // errors, including failures while building the command.
                    SharedState.Step5Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep6()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The command for this step is built the same way as in the others.
                    cmd.CommandText = A.StringTable.Get(5246149);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246198));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246271));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5246338), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // This sets Step6Status and then returns normally to the caller.
                    SharedState.Step6Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep7()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure key for step 7 is looked up here.
                    cmd.CommandText = A.StringTable.Get(5246383);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246424));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246489));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5246548), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // After a failure, the transaction is still assigned to the command and the
                    // connection is left as it was. No cleanup happens here.
                    SharedState.Step7Status = A.StringTable.Get(335131);
                }
            }

            internal void RunStep8()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure key for step 8 is looked up here.
                    cmd.CommandText = A.StringTable.Get(5246585);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246632));
                    cmd.ExecuteNonQuery();
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246703));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5246768), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // This sets Step8Status, following the same pattern as the other steps.
                    SharedState.Step8Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// This is the last step. Like the others, it leaves committing or rolling back
            /// SharedState.Transaction to whatever code owns it.
            /// </summary>
            internal void RunStep9()
            {
                try
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = SharedState.Owner.dbConnection.gcConn;
                    cmd.Transaction = SharedState.Transaction;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = A.StringTable.Get(5246811);
                    cmd.Parameters.Add(SharedParameter1.Clone());
                    cmd.Parameters.Add(SharedParameter2.Clone());
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246864));
                    cmd.ExecuteNonQuery();
                    // This after-call line is reached only when ExecuteNonQuery returned without
                    // throwing.
                    SharedState.Owner.WriteLog(SharedState.LogPrefix + A.StringTable.Get(5246941));
                }
                catch (Exception e)
                {
                    SharedState.Owner.WriteLog(string.Concat(new string[] { SharedState.LogPrefix, A.StringTable.Get(5247012), e.Message, A.StringTable.Get(334269), e.InnerException?.ToString(), A.StringTable.Get(334269), e.StackTrace }));
                    // Step9Status is the last field a failure can set. A caller that checks all
                    // nine status fields after the run covers every step.
                    SharedState.Step9Status = A.StringTable.Get(335131);
                }
            }
        }
    }
}
