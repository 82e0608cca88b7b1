/*
 * Runs ten stored procedures, one per RunStepN method, each through a new OracleCommand bound to
 * the owning dalClientInformation's gcConn connection and to the transaction held in SharedState.
 * Every step passes clones of the same two shared parameters and writes a log line before
 * executing. On any exception a step logs the message, inner exception and stack trace, then sets
 * a failure marker in its own StepNStatus field instead of rethrowing. The steps share only
 * SharedState and the two parameters, and none of them reads another step's status. No step
 * commits or rolls back the transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        private sealed partial class ProcedureStep
        {
            /// <summary>
            /// Executes the first procedure. Unlike steps 3 through 10, it also writes a second log
            /// line once ExecuteNonQuery returns without throwing. Step1Status is written only on
            /// failure, so after a success it keeps whatever value it held before the call.
            /// </summary>
            internal void RunStep1()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    // The connection is borrowed from the owner and never opened here. If it is
                    // not already open, ExecuteNonQuery throws and the catch block below handles
                    // it like any other failure.
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    // Every step enlists in the same SharedState.Transaction, so the work of all
                    // ten procedures is committed or undone together by the code that ends that
                    // transaction.
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5247061);
                    // Clones are added rather than SharedParameter1 and SharedParameter2
                    // themselves. The shared objects therefore never join this command's parameter
                    // collection and stay available to the next step. The index returned into
                    // value is not used.
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    // Order matters here. With BindByName left at its default, ODP.NET binds
                    // parameters by position, so the first clone must match the procedure's first
                    // argument and the second clone its second.
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    // Logging before execution leaves a trace of which step started, even if the
                    // procedure then fails or hangs.
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247110));
                    // value now holds the count returned by ExecuteNonQuery and is not read
                    // afterwards.
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247183));
                }
                catch (Exception ex)
                {
                    // When there is no inner exception, the conditional yields null, and string
                    // concatenation treats null as empty, so the log line still forms. The text
                    // from key 334269 separates the message, inner exception and stack trace.
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247250) + ex.Message + A.StringTable.Get(334269) + ((ex.InnerException != null) ? ex.InnerException.ToString() : null) + A.StringTable.Get(334269) + ex.StackTrace);
                    // The exception is swallowed after this assignment, so RunStep1 returns
                    // normally and a caller learns of the failure only by inspecting Step1Status.
                    // Every step writes the same text, from key 335131, as its failure marker.
                    this.SharedState.Step1Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Follows the same sequence as RunStep1 with its own procedure name and log texts, and
            /// it also logs after a success. The only status field it touches is Step2Status.
            /// </summary>
            internal void RunStep2()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5247295);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247352));
                    ((DbCommand)oracleCommand).ExecuteNonQuery();
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247435));
                }
                catch (Exception ex)
                {
                    // string.Concat with ?. produces the same text as the + chain in RunStep1: a
                    // missing inner exception contributes nothing between the two separators.
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5247510), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    // Step2Status is set only on this path and left unchanged on success.
                    this.SharedState.Step2Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// From this step on, nothing is logged after a successful ExecuteNonQuery. In the log,
            /// a success shows only as this step's start line with no error line from the same
            /// step.
            /// </summary>
            internal void RunStep3()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5247563);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247622));
                    // value receives the ExecuteNonQuery count but is never read.
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5247705), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    // Marks the failure for the caller. The exception does not propagate.
                    this.SharedState.Step3Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern as RunStep3, using its own procedure and the Step4Status field.
            /// </summary>
            internal void RunStep4()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5247760);
                    // Clones keep the shared parameters detached from this command's collection,
                    // and their positional order must match the procedure's arguments.
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247799));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5247862), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    // Only this failure path changes Step4Status.
                    this.SharedState.Step4Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern as RunStep3 with its own procedure name, writing only Step5Status.
            /// </summary>
            internal void RunStep5()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5247897);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5247940));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The + chain with an explicit null check gives the same log text as the
                    // string.Concat form used in the other steps.
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248007) + ex.Message + A.StringTable.Get(334269) + ((ex.InnerException != null) ? ex.InnerException.ToString() : null) + A.StringTable.Get(334269) + ex.StackTrace);
                    this.SharedState.Step5Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern, using its own procedure and the Step6Status field, with no log line
            /// after success.
            /// </summary>
            internal void RunStep6()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5248046);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248095));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The error line is the prefix, the step-specific text, the message, the inner
                    // exception if any and the stack trace, joined by the 334269 separator.
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5248168), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    this.SharedState.Step6Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern, using its own procedure and the Step7Status field.
            /// </summary>
            internal void RunStep7()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    // Each step reads its procedure name by a distinct key, so running a different
                    // procedure means changing only this key.
                    oracleCommand.CommandText = A.StringTable.Get(5248213);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248262));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5248335), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    this.SharedState.Step7Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern, using its own procedure and the Step8Status field. The ExecuteNonQuery
            /// result is dropped without being stored.
            /// </summary>
            internal void RunStep8()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5248380);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248427));
                    ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5248498), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    // Only failure sets Step8Status, and the method then returns normally.
                    this.SharedState.Step8Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// Same pattern, using its own procedure and the Step9Status field.
            /// </summary>
            internal void RunStep9()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5248541);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248582));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(string.Concat(this.SharedState.LogPrefix, A.StringTable.Get(5248647), ex.Message, A.StringTable.Get(334269), ex.InnerException?.ToString(), A.StringTable.Get(334269), ex.StackTrace));
                    // Sets the shared failure marker so the caller can tell that this step failed.
                    this.SharedState.Step9Status = A.StringTable.Get(335131);
                }
            }

            /// <summary>
            /// The last step follows the same pattern, using its own procedure and the Step10Status
            /// field. Like RunStep1 and RunStep5, it builds its error line with + and an explicit
            /// null check.
            /// </summary>
            internal void RunStep10()
            {
                try
                {
                    OracleCommand oracleCommand = new OracleCommand();
                    oracleCommand.Connection = this.SharedState.Owner.m_DALInitconnection.gcConn;
                    oracleCommand.Transaction = this.SharedState.Transaction;
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    oracleCommand.CommandText = A.StringTable.Get(5248684);
                    int value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter1.Clone());
                    value = ((DbParameterCollection)oracleCommand.Parameters).Add((object)this.SharedParameter2.Clone());
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248735));
                    value = ((DbCommand)oracleCommand).ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    this.SharedState.Owner.WriteLog(this.SharedState.LogPrefix + A.StringTable.Get(5248810) + ex.Message + A.StringTable.Get(334269) + ((ex.InnerException != null) ? ex.InnerException.ToString() : null) + A.StringTable.Get(334269) + ex.StackTrace);
                    // Step10Status is written only here. After a success it keeps whatever value
                    // it held before the call.
                    this.SharedState.Step10Status = A.StringTable.Get(335131);
                }
            }
        }
    }
}
