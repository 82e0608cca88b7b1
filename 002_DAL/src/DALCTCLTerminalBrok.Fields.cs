/*
 * Declares four private per-instance fields of DALCTCLTerminalBrok that hold an error message and
 * an option's name, detail and code.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;
using Ldcommon; using Model; using genericfunctions;

namespace DAL
{   
    public partial class DALCTCLTerminalBrok : DalDispose
    {
        #region " Private Class Level Variables across this class part "
        /// <summary>
        /// With no initializers, the three strings start null and optionCode starts at zero until
        /// some method assigns them.
        /// </summary>
        private string errorMessage;
        private string optionName;
        private string optionDetail;
        private int optionCode;
        #endregion

        #region " Constructor"
        #endregion

        #region "getELTALIOTerminalMaster"
        #endregion

        #region "getProductMastDtls"
        #endregion

        #region "getBranchMastDtls"
        #endregion

        #region "getITTurnoverReport"
        #endregion

        #region "getChangePymtReqStatus"
        #endregion

        #region "SaveChangePymtReqStatus"
        #endregion
    }
}
