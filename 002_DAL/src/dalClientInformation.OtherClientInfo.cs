/*
 * Fetches one entity's extra client settings for an exchange through a stored procedure and maps
 * each returned row into an OtherDetailsSC model. The method adds the command's input and output
 * parameters, runs the command into a DataSet, checks the procedure's error outputs, and only then
 * reads the first table. Column names come from A.StringTable.Get lookups; some columns are
 * converted directly with bllBase helpers, while others go through IsValidfield, which is given
 * the whole table as well as the row. Any failure, including a nonzero error number from the
 * procedure, reaches the caller as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Model;

namespace DAL
{
    public partial class dalClientInformation
    {
        /// <summary>
        /// CMBSEFlag is sent as PNFLAG, and the two BSE entity ids only take effect when both are
        /// positive.
        /// </summary>
        public List<Model.OtherDetailsSC> GetOtherclientInformation(Int64 nEntityId, Int16 nExchange, int CMBSEFlag, int BSECMFOEntityId,int BSECMSEntityId)
        {
            Database oDb;
            DataSet oDs;
            DbCommand oCmd;
            int nError;
            string cError;
            // On success this list is replaced by the mapped rows, so a caller gets an empty list
            // only when the first table has no rows.
            List<Model.OtherDetailsSC> oClientInfo = new List<OtherDetailsSC>();
            try
            {
                oDb = CommonFunctions.GetDatabase();

                oCmd = oDb.GetStoredProcCommand("SPRODUCTION.PKG_EXCHANGEFILEDETAILS.PRC_GETCLIENTMASTER");

                // The Int64 entity id is sent with DbType.Decimal rather than an integer type.
                oDb.AddInParameter(oCmd, "PNENTITYNO", System.Data.DbType.Decimal, nEntityId);
                oDb.AddInParameter(oCmd, "PNEXCHANGE", System.Data.DbType.Int16, nExchange);
                // Both extra ids must be above zero; with values 0 and 5 no PNENTITYNO_IN
                // parameter is added at all.
                if (BSECMFOEntityId > 0 && BSECMSEntityId > 0)
                {
                    // With nEntityId 10 and ids 20 and 30, the array is {10, 20, 30}; the int ids
                    // widen to long.
                    long[] entityIDArr = { nEntityId, BSECMFOEntityId, BSECMSEntityId };
                    oDb.AddInParameter(oCmd, "PNENTITYNO_IN", System.Data.DbType.Object, entityIDArr);
                }

                oDb.AddInParameter(oCmd, "PNFLAG", System.Data.DbType.Int16, CMBSEFlag);
                // The client rows come back through this object-typed output parameter, declared
                // with size 240000.
                oDb.AddOutParameter(oCmd, "PRSCLIENTINFO", System.Data.DbType.Object, 240000);
                oDb.AddOutParameter(oCmd, "PNERRORNO", System.Data.DbType.Int32, 1000);
                oDb.AddOutParameter(oCmd, "PCERRDESC", System.Data.DbType.String, 1000);

                // Output parameter values are read only after this call, so the error checks must
                // stay below it.
                oDs = oDb.ExecuteDataSet(oCmd);

                #region Client
                // Checking the error number before touching the tables means no data is mapped
                // when the procedure reports a failure.
                nError = bllBase.Int32(oDb.GetParameterValue(oCmd, "PNERRORNO"));
                cError = bllBase.String(oDb.GetParameterValue(oCmd, "PCERRDESC"));
                if (nError != 0)
                {
                    // The procedure's own error description becomes the exception message.
                    throw new Exception(cError);
                }

                // Only the first result table is mapped. If no table comes back, this indexer
                // throws and the exception reaches the caller.
                DataTable dtClient = oDs.Tables[0];
                // One model is built per row; ToList runs the whole mapping here, inside the try,
                // so a failed column lookup or conversion goes through the same rethrow as other
                // errors.
                oClientInfo = dtClient.AsEnumerable().Select(drClient => new Model.OtherDetailsSC
                {
                    Nnbfcpaymentratio = bllBase.Double(drClient[A.StringTable.Get(2199438)]),
                    Cnbfcfinancialpickup = bllBase.String(drClient[A.StringTable.Get(2199473)]),
                    Ntotalsanctionedlimit = bllBase.Int32(drClient[A.StringTable.Get(2199514)]),
                    Nlimitpendingperscrip = bllBase.Int32(drClient[A.StringTable.Get(2199557)]),
                    Cprintcontract = IsValidfield(A.StringTable.Get(2199600), dtClient, drClient),
                    Cprintbill = IsValidfield(A.StringTable.Get(2197095), dtClient, drClient),
                    Cowntradingac = IsValidfield(A.StringTable.Get(2199629), dtClient, drClient),
                    Cinstitutionclient = IsValidfield(A.StringTable.Get(2199656), dtClient, drClient),
                    Cfiiclient = IsValidfield(A.StringTable.Get(2199693), dtClient, drClient),
                    Cwarehousingclient = IsValidfield(A.StringTable.Get(2199714), dtClient, drClient),
                    Nchargeextraspanmargin = IsValidfield(A.StringTable.Get(2199751), dtClient, drClient),
                    Cchargecarryforward = IsValidfield(A.StringTable.Get(2199796), dtClient, drClient),
                    Nchargemtmmargin = IsValidfield(A.StringTable.Get(2199835), dtClient, drClient),
                    Nstorenetratein4Digit = IsValidfield(A.StringTable.Get(2199868), dtClient, drClient),
                    Ntradingmember = bllBase.Int32(drClient[A.StringTable.Get(2199911)]),
                    Cposttomarginaccount = IsValidfield(A.StringTable.Get(2199940), dtClient, drClient),
                    Cenableexchmarginrules = IsValidfield(A.StringTable.Get(2199981), dtClient, drClient),
                    Ccashperratio = bllBase.Int32(drClient[A.StringTable.Get(2200026)]),
                    Cclientmapinid = bllBase.String(drClient[A.StringTable.Get(2200057)]),
                    Nconsolidate = bllBase.Int32(drClient[A.StringTable.Get(2197399)]),
                    Nignoreofflineactivity = IsValidfield(A.StringTable.Get(2200086), dtClient, drClient),
                    Nsebimtfallowed = IsValidfield(A.StringTable.Get(2200131), dtClient, drClient),
                    Nleinapplicable = IsValidfield(A.StringTable.Get(2200162), dtClient, drClient),
                    Nbtstclient = IsValidfield(A.StringTable.Get(2200193), dtClient, drClient),
                    Nnbfctransfer = IsValidfield(A.StringTable.Get(2200216), dtClient, drClient),
                    Narbitageclient = IsValidfield(A.StringTable.Get(2200243), dtClient, drClient),
                    Cmaintainportfolio = IsValidfield(A.StringTable.Get(2200274), dtClient, drClient),
                    Neconfirmation = IsValidfield(A.StringTable.Get(2200311), dtClient, drClient),
                    Ninternettradingclient = IsValidfield(A.StringTable.Get(2200340), dtClient, drClient),
                    Nlasclient = IsValidfield(A.StringTable.Get(2200385), dtClient, drClient),
                    Cclientpaycategory = bllBase.String(drClient[A.StringTable.Get(2200406)]),
                    Nclientriskprofile = bllBase.Int32(drClient[A.StringTable.Get(2200443)]),
                    Cftpdir = bllBase.String(drClient[A.StringTable.Get(2200480)]),
                    NInternetsoftware = bllBase.Int32(drClient[A.StringTable.Get(2200495)]),
                    Nriclient = IsValidfield(A.StringTable.Get(2200530), dtClient, drClient),
                    NEFEFlag = IsValidfield(A.StringTable.Get(2200551), dtClient, drClient),
                    NEntityIdNo = bllBase.Int64(drClient[A.StringTable.Get(2200568)])
                }).ToList();

                #endregion Client
                return oClientInfo;
            }
            catch (Exception oEx)
            {
                // Every exception is passed on to the caller, so a failure is never mistaken for
                // a client with no rows.
                throw;
            }
            finally
            {
                // This finally block runs on success and failure alike and only drops the local
                // references.
                oDb = null;
                oDs = null;
                oCmd = null;
            }

        }
    }
}
