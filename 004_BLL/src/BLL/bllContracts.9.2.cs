using Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DAL;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// Fills the contract client master list with data from the specified DataTable.
        /// </summary>
        /// <param name="vDataTable">The DataTable containing the data.</param>
        /// <returns>The contract client master list.</returns>
        public static List<Model.getContractClientMaster> FillContractClientMasterListSC(System.Data.DataTable vDataTable)
        {
            List<Model.getContractClientMaster> lOut = null;
            // The empty finally block does not catch anything, so conversion errors reach the
            // caller. A null table throws before any rows are read.
            try
            {
                // AsOrdered keeps the output in row order despite the parallel conversion. Callers
                // that rely on the data layer's sort order depend on this.
                lOut = vDataTable.Rows.AsParallel().AsOrdered().
                    Cast<System.Data.DataRow>().
                    Select(t => new Model.getContractClientMaster(
                            BLLConverter.GetInt64(t, "PERNR")
                            , BLLConverter.GetString(t, "BRANCH")
                            , BLLConverter.GetString(t, "CL_TYPE")
                            , BLLConverter.GetString(t, "FROM_ADD_1")
                            , BLLConverter.GetString(t, "FROM_ADD_2")
                            , BLLConverter.GetString(t, "FROM_ADD_3")
                            , BLLConverter.GetString(t, "FROM_ADD_4")
                            , BLLConverter.GetString(t, "FROM_ADD_5")
                            , BLLConverter.GetString(t, "FROM_PIN_CODE")
                            , BLLConverter.GetString(t, "CTXT")
                            , BLLConverter.GetButye(t, "TRADING_RIGHTS")
                            , BLLConverter.GetString(t, "CLIENT2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD1")
                            , BLLConverter.GetString(t, "CLIENT2_ADD2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD3")
                            , BLLConverter.GetString(t, "CLIENT2_ADD4")
                            , BLLConverter.GetString(t, "CLIENT2_ADD5")
                            , BLLConverter.GetString(t, "CLIENT2_PIN_CODE")
                            , BLLConverter.GetString(t, "DEMAT")
                            , BLLConverter.GetString(t, "DEMAT_ADD1")
                            , BLLConverter.GetString(t, "DEMAT_ADD2")
                            , BLLConverter.GetString(t, "DEMAT_ADD3")
                            , BLLConverter.GetString(t, "DEMAT_ADD4")
                            , BLLConverter.GetString(t, "DEMAT_ADD5")
                            , BLLConverter.GetString(t, "DEMAT_PIN_CODE")
                            , BLLConverter.GetString(t, "CLIPAN")
                            , BLLConverter.GetString(t, "EMPCODE")
                            , BLLConverter.GetString(t, "CL_ECON_GRP")
                            , BLLConverter.GetString(t, "CLICKCODE")
                            , BLLConverter.GetString(t, "CLIENT1_ACCESS")
                            , BLLConverter.GetString(t, "CLIENT1_EMAIL")
                            , BLLConverter.GetBool(t, "ECONFIRM_MODE")
                            , BLLConverter.GetString(t, "SEBI")
                            , BLLConverter.GetString(t, "INST_CODE_")
                            , BLLConverter.GetString(t, "COD_REGION")
                            , BLLConverter.GetString(t, "CONTFILENAME")
                            , BLLConverter.GetInt16(t, "CONTFILECHECKSUM"))).
                ToList();
            }
            finally { }
            return lOut;
        }

        /// <summary>
        /// Retrieves the contract logo based on the provided parameters.
        /// </summary>
        /// <param name="lcFirmNumber">The firm number.</param>
        /// <param name="lcFinancialYear">The financial year.</param>
        /// <param name="loCompanyDetails">The company details.</param>
        /// <returns>A MemoryStream containing the contract logo.</returns>
        public MemoryStream GetContractLogo(string lcFirmNumber, string lcFinancialYear, out string loCompanyDetails)
        {
            string lcLocation = string.Empty;
            loCompanyDetails = "";
            DataTable oDS = null;
            bllCommon objcommon = new bllCommon();

            try
            {
                // The company details come straight from the data layer. They keep their empty
                // default only if the call throws before assigning them.
                oDS = new dalContracts(CurrUserObj).GetContractLogo(lcFirmNumber, lcFinancialYear, out loCompanyDetails);

                if (oDS != null && oDS.Rows.Count > 0)
                {
                    // Only the first row's logo is used. A DBNull or non-byte value becomes null
                    // through the as cast, so no logo is returned for it.
                    var arrImage = oDS.Rows[0]["clientlogo"] as byte[];
                    if (arrImage != null && arrImage.Length > 0)
                    {
                        MemoryStream memoryStream = new MemoryStream();
                        // After the write, the stream position is at the end. A reader must seek
                        // to the start before reading, and the caller owns and disposes the
                        // stream.
                        memoryStream.Write(arrImage, 0, arrImage.Length);
                        return memoryStream;
                    }
                }
                return null;
            }
            catch (Exception) { return null; }
        }
    }
}
