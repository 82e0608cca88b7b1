/*
 * Records a brokerage change in an option history and then runs a stored procedure that saves the
 * brokerage settings. Both public methods follow the same steps: check the user action against
 * three accepted values, build a reason text and write it through OptionHistory, then build a
 * stored procedure command from the parameter model. After that they execute the command and
 * return either a fixed success text or the exception message. GetNormalBrokerageUpdate chooses
 * between two procedures and option ids according to tcOptionType, while SqOffAddBrokerageUpdate
 * always uses one. Both methods share the lazily created Database held by this instance.
 */
using System;
using System.Data.Common;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// Each instance builds its own Database from the provider factory when it is first used.
        /// The name passed in picks the configured connection.
        /// </summary>
        Database mdbAldeRia;
        /// <summary>
        /// The ?? assignment creates the Database only on the first access, and later calls on the
        /// same instance reuse it, so both update methods talk to the same Database object.
        /// </summary>
        Database pdbAldeRia => mdbAldeRia ?? (mdbAldeRia = new DatabaseProviderFactory().Create(A.StringTable.Get(2689143)));

        #region Constructors Exposed Internal Members


        #endregion


        #region 

        /// <summary>
        /// Returns the text from A.StringTable.Get(10371) when the procedure runs without an
        /// exception, or the exception's Message otherwise. Callers must compare the returned
        /// string to tell success from failure, because nothing is thrown to them.
        /// </summary>
        public string GetNormalBrokerageUpdate(Model.NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            string lReturnValue = null;
            // Starts as null so that the finally block disposes a command only when one was
            // actually built.
            DbCommand prodbCommand = null;
            try
            {
                if (UserAction == A.StringTable.Get(290664) | UserAction == A.StringTable.Get(288351) | UserAction == A.StringTable.Get(288125))
                {
                    // This check selects which stored procedure, option id and reason prefix are
                    // used. The else branch handles every other tcOptionType value, including
                    // null.
                    if (tcOptionType == A.StringTable.Get(2800484))
                    {
                        // The nested conditional turns the user action into a word for the reason.
                        // For example, when UserAction equals Get(288351), the first test fails,
                        // the second passes, and Get(2835526) goes into the text. The third
                        // accepted action falls through to Get(2844474). The broker code is
                        // inserted untrimmed here, and a null code adds nothing to the text.
                        string tcReason = A.StringTable.Get(2213398) + vNormalBrokerageParam.icbrokcode + A.StringTable.Get(291954) + (UserAction == A.StringTable.Get(290664) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(288351) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                        string tcTableName = A.StringTable.Get(332915);
                        // This option id goes to OptionHistory together with the reason. The else
                        // branch uses 2412 for the other option type.
                        int tnOptionId = 15;
                        // The history call runs before any command is built, so an exception from
                        // it ends up in the catch and no procedure runs.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.StringTable.Get(13356), "", "", 0, true, 1);
                        prodbCommand = pdbAldeRia.GetStoredProcCommand(A.StringTable.Get(3036891));
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(10783), DbType.String, vNormalBrokerageParam.icfirmnumber);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(10808), DbType.String, vNormalBrokerageParam.icfinancialyear);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(523817), DbType.String, vNormalBrokerageParam.icuseraction);
                        // Trim is applied only to this procedure parameter and not to the reason
                        // text. A null broker code throws here, and the method then returns that
                        // exception's message.
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2855297), DbType.String, vNormalBrokerageParam.icbrokcode.Trim());
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2855318), DbType.String, vNormalBrokerageParam.icbrokname);
                        // This is the only parameter passed as DbType.Double. Every other value
                        // goes as a string, even the numeric-looking in* fields.
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2910407), DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860089), DbType.String, vNormalBrokerageParam.icbrokdefault);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860116), DbType.String, vNormalBrokerageParam.incontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004711), DbType.String, vNormalBrokerageParam.icminbothside);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860145), DbType.String, vNormalBrokerageParam.icbrokdetail);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004738), DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004767), DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004802), DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004851), DbType.String, vNormalBrokerageParam.infomaxbrok);
                        // The total contract brokerage here uses the parameter name Get(3036972),
                        // while the other branch uses Get(3004874) for the same field, so each
                        // procedure gets the name it expects.
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3036972), DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004915), DbType.String, vNormalBrokerageParam.inmaxordseclegbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004952), DbType.String, vNormalBrokerageParam.inlotwisesecondleg);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004989), DbType.String, vNormalBrokerageParam.inOpenposmaxordbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3005028), DbType.String, vNormalBrokerageParam.inOpenposLotwise);
                    }
                    else
                    {
                        // The reason is built the same way as in the first branch, but with the
                        // prefix Get(3004186) in place of Get(2213398).
                        string tcReason = A.StringTable.Get(3004186) + vNormalBrokerageParam.icbrokcode + A.StringTable.Get(291954) + (UserAction == A.StringTable.Get(290664) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(288351) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                        string tcTableName = A.StringTable.Get(332915);
                        int tnOptionId = 2412;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.StringTable.Get(13356), "", "", 0, true, 1);
                        prodbCommand = pdbAldeRia.GetStoredProcCommand(A.StringTable.Get(3037011));
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(10783), DbType.String, vNormalBrokerageParam.icfirmnumber);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(10808), DbType.String, vNormalBrokerageParam.icfinancialyear);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(523817), DbType.String, vNormalBrokerageParam.icuseraction);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2855297), DbType.String, vNormalBrokerageParam.icbrokcode.Trim());
                        // The device name is passed only in this branch.
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3005597), DbType.String, vNormalBrokerageParam.icdevicename);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2855318), DbType.String, vNormalBrokerageParam.icbrokname);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2910407), DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860089), DbType.String, vNormalBrokerageParam.icbrokdefault);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860116), DbType.String, vNormalBrokerageParam.incontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004711), DbType.String, vNormalBrokerageParam.icminbothside);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2860145), DbType.String, vNormalBrokerageParam.icbrokdetail);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004738), DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004767), DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004802), DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004851), DbType.String, vNormalBrokerageParam.infomaxbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004874), DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004915), DbType.String, vNormalBrokerageParam.inmaxordseclegbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004952), DbType.String, vNormalBrokerageParam.inlotwisesecondleg);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3004989), DbType.String, vNormalBrokerageParam.inOpenposmaxordbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3005028), DbType.String, vNormalBrokerageParam.inOpenposLotwise);
                    }
                }
                // The command runs whichever branch built it, and any exception it raises is
                // turned into the returned message instead of reaching the caller.
                pdbAldeRia.ExecuteNonQuery(prodbCommand);
                // The success text is assigned only after ExecuteNonQuery returns, so a failed run
                // never reports success.
                lReturnValue = A.StringTable.Get(10371);
            }
            catch (Exception error)
            {
                // Only the message is kept. The exception type and stack trace are lost to the
                // caller.
                lReturnValue = error.Message;
            }
            finally
            {
                // The command is disposed whether the run succeeded or failed. The Database object
                // cached in the field is not disposed here.
                if (prodbCommand != null) prodbCommand.Dispose();
            }
            return lReturnValue;
        }

        #endregion
        #region

        /// <summary>
        /// Follows the same steps as GetNormalBrokerageUpdate, but with a single procedure and
        /// option id. tcOptionType is accepted and never read. The return value is again the
        /// success text or the exception message.
        /// </summary>
        public string SqOffAddBrokerageUpdate(Model.SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            string lReturnValue = null;
            DbCommand prodbCommand = null;
            try
            {
                if (UserAction == A.StringTable.Get(290664) | UserAction == A.StringTable.Get(288351) | UserAction == A.StringTable.Get(288125))
                {
                    // Unlike the normal brokerage reason, this text includes icBrokdetail rather
                    // than the broker code. The action word is chosen by the same three-way
                    // conditional.
                    string tcReason = A.StringTable.Get(3037098) + vNormalBrokerageParam.icBrokdetail + A.StringTable.Get(291954) + (UserAction == A.StringTable.Get(290664) ? A.StringTable.Get(2834420) : UserAction == A.StringTable.Get(288351) ? A.StringTable.Get(2835526) : A.StringTable.Get(2844474)) + A.StringTable.Get(2844489);
                    string tcTableName = A.StringTable.Get(332915);
                    // Every call to this method records the change under option id 3133.
                    int tnOptionId = 3133;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.StringTable.Get(13356), "", "", 0, true, 1);

                    // The parameter names here come from different string table entries than the
                    // ones GetNormalBrokerageUpdate uses for firm, year and user action. The names
                    // must match what this procedure declares.
                    prodbCommand = pdbAldeRia.GetStoredProcCommand(A.StringTable.Get(3037230));
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(288193), DbType.String, vNormalBrokerageParam.icFirmnumber);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(288218), DbType.String, vNormalBrokerageParam.icFinancialyear);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(295168), DbType.String, vNormalBrokerageParam.icUserAction);
                    // The broker code is passed as it is, without the Trim used in
                    // GetNormalBrokerageUpdate, so any surrounding spaces reach the procedure.
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3037317), DbType.String, vNormalBrokerageParam.icBrokcode);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(450940), DbType.String, vNormalBrokerageParam.icExchcode);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3037338), DbType.String, vNormalBrokerageParam.icBrokname);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3037359), DbType.String, vNormalBrokerageParam.icBrokdetail);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(2968204), DbType.String, vNormalBrokerageParam.inMaxOrderbrok);
                    pdbAldeRia.AddInParameter(prodbCommand, A.StringTable.Get(3037384), DbType.String, vNormalBrokerageParam.inOptionlotwise); 
                }
                // When UserAction is none of the three accepted values, prodbCommand is still null
                // at this point, and the outcome of this call becomes the returned text.
                pdbAldeRia.ExecuteNonQuery(prodbCommand);
                lReturnValue = A.StringTable.Get(10371);
            }
            catch (Exception error)
            {
                lReturnValue = error.Message;
            }
            finally
            {
                if (prodbCommand != null) prodbCommand.Dispose();
            }
            return lReturnValue;
        }
        #endregion

    }
}
