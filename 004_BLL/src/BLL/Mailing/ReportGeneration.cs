// Its procedure names and parameters are not in the source and were written for this build.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace BLL.Mailing
{
    /// <summary>The mailing report builder: reads, from the central database the job reports use,
    /// the clients with contracts on a day and the contract rows to be mailed.</summary>
    public class ReportGeneration
    {
        /// <summary>One row a client: cClientDomicilecountry, Clientid, shortname, CountofPdf, CountofXls.</summary>
        public DataTable getManualReportClientDetail(string UserName, string Password, string DataString, string FinancialYear, DateTime currDate)
        {
            DataSet ds = Run("proc_getManualReportClientDetail", UserName, Password, DataString, FinancialYear, currDate);
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>The contract rows of the day, read as the contract report reads them.</summary>
        public List<Model.Contract> getManualReport(string UserName, string Password, string DataString, string FinancialYear, DateTime currDate)
        {
            DataSet ds = Run("proc_getManualReport", UserName, Password, DataString, FinancialYear, currDate);
            if (ds.Tables.Count == 0)
                return new List<Model.Contract>();
            return ds.Tables[0].Rows.Cast<DataRow>().Select(dr => new Model.Contract
            {
                ClientCode = bllBase.String(dr["ClientCode"], true),
                ClientName = bllBase.String(dr["ClientName"], true),
                cClientdomicilecountry = bllBase.String(dr["cClientdomicilecountry"], true),
                ClientEmailID = bllBase.String(dr["ClientEmailID"], true),
                ContractNo = bllBase.String(dr["ContractNo"], true),
                Exchange = bllBase.String(dr["Exchange"], true),
                ScripCode = bllBase.String(dr["ScripCode"], true),
                ScripName = bllBase.String(dr["ScripName"], true),
                BuySell = bllBase.String(dr["BuySell"], true),
                Quantity = bllBase.Int32(dr["Quantity"]),
                PricePerUnit = bllBase.Double(dr["PricePerUnit"]),
                NetAmount = bllBase.Double(dr["NetAmount"]),
            }).ToList();
        }

        private static DataSet Run(string procedure, string UserName, string Password, string DataString, string FinancialYear, DateTime currDate)
        {
            Database db = DAL.DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
            var cmd = db.GetStoredProcCommand(procedure);
            db.AddInParameter(cmd, "FINYEAR", DbType.Int32, Convert.ToInt32(FinancialYear));
            db.AddInParameter(cmd, "RPTDATE", DbType.Date, currDate.Date);
            ((OracleCommand)cmd).Parameters.Add("p_result", OracleDbType.RefCursor, ParameterDirection.Output);
            return db.ExecuteDataSet(cmd);
        }
    }
}
