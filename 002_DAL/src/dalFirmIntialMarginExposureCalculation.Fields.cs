/*
 * Holds shared state for dalFirmIntialMarginExposureCalculation: a database, a result string, a
 * SQL text starting empty, and a command starting null.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using static DAL.DBConnection;
using Derposprofitloss;

namespace DAL
{
    public partial class dalFirmIntialMarginExposureCalculation : DalDispose
    {
        private Database db;
        private string gcResult;
        private String gcSqlStateMent = String.Empty;
        private DbCommand dbCommand = null;

    }
}
