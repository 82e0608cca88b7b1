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
        Database pdbAldeRia => mdbAldeRia ?? (mdbAldeRia = new DatabaseProviderFactory().Create(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2689143)));

        #region Constructors Exposed Internal Members

        /// <summary>
        /// Handed to dalLDClassLibrary for every history entry written below.
        /// </summary>

        #endregion


        #region 

        /// <summary>
        /// Saves one normal brokerage scheme. The history entry is written first, then the stored
        /// procedure for the option type is built and run. Any exception from either step,
        /// including the history write, is caught, and its message is returned in place of the
        /// success text. Callers must therefore compare the result with the success text rather
        /// than rely on an exception.
        /// </summary>
        public string GetNormalBrokerageUpdate(Model.NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            string lReturnValue = null;
            DbCommand prodbCommand = null;
            try
            {
                // Only these three actions build a command. The reason text below maps the first
                // two to their own words, and any other match falls to the third word.
                if (UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290664) | UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288351) | UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288125))
                {
                    // An option type equal to this value uses the first procedure. Every other
                    // value, null included, goes to the else branch.
                    if (tcOptionType == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2800484))
                    {
                        // The reason holds icbrokcode as given, untrimmed, while the procedure
                        // below gets the trimmed code.
                        string tcReason = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2213398) + vNormalBrokerageParam.icbrokcode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(291954) + (UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290664) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2834420) : UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288351) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835526) : A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844474)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844489);
                        string tcTableName = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(332915);
                        // History option id for this branch. The other branch writes 2412, and the
                        // square-off method writes 3133.
                        int tnOptionId = 15;
                        // The history is written before the procedure runs. Nothing here removes
                        // that entry if the procedure then fails.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);
                        prodbCommand = pdbAldeRia.GetStoredProcCommand(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3036891));
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10783), DbType.String, vNormalBrokerageParam.icfirmnumber);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10808), DbType.String, vNormalBrokerageParam.icfinancialyear);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(523817), DbType.String, vNormalBrokerageParam.icuseraction);
                        // A null icbrokcode makes Trim throw here, after the history entry already
                        // exists. That exception's message is then the return value.
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2855297), DbType.String, vNormalBrokerageParam.icbrokcode.Trim());
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2855318), DbType.String, vNormalBrokerageParam.icbrokname);
                        // This is the only value sent as Double. All other rate fields in both
                        // branches go as strings.
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2910407), DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860089), DbType.String, vNormalBrokerageParam.icbrokdefault);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860116), DbType.String, vNormalBrokerageParam.incontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004711), DbType.String, vNormalBrokerageParam.icminbothside);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860145), DbType.String, vNormalBrokerageParam.icbrokdetail);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004738), DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004767), DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004802), DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004851), DbType.String, vNormalBrokerageParam.infomaxbrok);
                        // This name differs from the one used for inTotalContractbrok in the other
                        // branch. Keep each in step with its own procedure.
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3036972), DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004915), DbType.String, vNormalBrokerageParam.inmaxordseclegbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004952), DbType.String, vNormalBrokerageParam.inlotwisesecondleg);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004989), DbType.String, vNormalBrokerageParam.inOpenposmaxordbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3005028), DbType.String, vNormalBrokerageParam.inOpenposLotwise);
                    }
                    else
                    {
                        // Same reason layout as the first branch, but with its own leading text.
                        string tcReason = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004186) + vNormalBrokerageParam.icbrokcode + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(291954) + (UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290664) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2834420) : UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288351) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835526) : A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844474)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844489);
                        string tcTableName = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(332915);
                        int tnOptionId = 2412;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);
                        // Unlike the first branch, this procedure also receives icdevicename.
                        prodbCommand = pdbAldeRia.GetStoredProcCommand(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037011));
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10783), DbType.String, vNormalBrokerageParam.icfirmnumber);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10808), DbType.String, vNormalBrokerageParam.icfinancialyear);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(523817), DbType.String, vNormalBrokerageParam.icuseraction);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2855297), DbType.String, vNormalBrokerageParam.icbrokcode.Trim());
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3005597), DbType.String, vNormalBrokerageParam.icdevicename);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2855318), DbType.String, vNormalBrokerageParam.icbrokname);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2910407), DbType.Double, vNormalBrokerageParam.inmintotalbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860089), DbType.String, vNormalBrokerageParam.icbrokdefault);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860116), DbType.String, vNormalBrokerageParam.incontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004711), DbType.String, vNormalBrokerageParam.icminbothside);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2860145), DbType.String, vNormalBrokerageParam.icbrokdetail);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004738), DbType.String, vNormalBrokerageParam.inmaxorderbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004767), DbType.String, vNormalBrokerageParam.infarcontractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004802), DbType.String, vNormalBrokerageParam.inminimumorderpercentage);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004851), DbType.String, vNormalBrokerageParam.infomaxbrok);
                        // Parameter name for inTotalContractbrok here differs from the first
                        // branch's.
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004874), DbType.String, vNormalBrokerageParam.inTotalContractbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004915), DbType.String, vNormalBrokerageParam.inmaxordseclegbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004952), DbType.String, vNormalBrokerageParam.inlotwisesecondleg);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3004989), DbType.String, vNormalBrokerageParam.inOpenposmaxordbrok);
                        pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3005028), DbType.String, vNormalBrokerageParam.inOpenposLotwise);
                    }
                }
                // Runs the command built in whichever branch matched. It returns no rows; only
                // success or failure is reported.
                pdbAldeRia.ExecuteNonQuery(prodbCommand);
                lReturnValue = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10371);
            }
            catch (Exception error)
            {
                // Only the message is kept. The exception type and stack trace do not reach the
                // caller.
                lReturnValue = error.Message;
            }
            finally
            {
                // Disposes the command whether the procedure ran, failed, or was never built.
                if (prodbCommand != null) prodbCommand.Dispose();
            }
            return lReturnValue;
        }

        #endregion
        #region

        /// <summary>
        /// Saves one square-off extra-charge scheme through a single procedure, with no branching
        /// on tcOptionType. The history-then-procedure order and the error handling match
        /// GetNormalBrokerageUpdate.
        /// </summary>
        public string SqOffAddBrokerageUpdate(Model.SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            string lReturnValue = null;
            DbCommand prodbCommand = null;
            try
            {
                if (UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290664) | UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288351) | UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288125))
                {
                    // Here the reason names the scheme by icBrokdetail rather than by the code.
                    string tcReason = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037098) + vNormalBrokerageParam.icBrokdetail + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(291954) + (UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290664) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2834420) : UserAction == A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288351) ? A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2835526) : A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844474)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2844489);
                    string tcTableName = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(332915);
                    int tnOptionId = 3133;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(tcTableName, tcReason, tnOptionId, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);

                    prodbCommand = pdbAldeRia.GetStoredProcCommand(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037230));
                    // The firm, year and action parameter names differ from those in
                    // GetNormalBrokerageUpdate, since this procedure has its own signature.
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288193), DbType.String, vNormalBrokerageParam.icFirmnumber);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(288218), DbType.String, vNormalBrokerageParam.icFinancialyear);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(295168), DbType.String, vNormalBrokerageParam.icUserAction);
                    // The code is passed as given, without the Trim used for normal schemes. A
                    // padded code reaches the procedure unchanged.
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037317), DbType.String, vNormalBrokerageParam.icBrokcode);
                    // Only the square-off procedure takes an exchange code.
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(450940), DbType.String, vNormalBrokerageParam.icExchcode);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037338), DbType.String, vNormalBrokerageParam.icBrokname);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037359), DbType.String, vNormalBrokerageParam.icBrokdetail);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2968204), DbType.String, vNormalBrokerageParam.inMaxOrderbrok);
                    pdbAldeRia.AddInParameter(prodbCommand, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3037384), DbType.String, vNormalBrokerageParam.inOptionlotwise); 
                }
                pdbAldeRia.ExecuteNonQuery(prodbCommand);
                lReturnValue = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10371);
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
