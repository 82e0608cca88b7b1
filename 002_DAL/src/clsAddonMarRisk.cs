using System.Data;

namespace DAL
{
    /// <summary>
    /// The add-on margin risk reads of the risk-factor screen (bllRelRiskFact), on the customer
    /// database named in the configuration (DALHelper.CUST_DB_NAME), as it is opened without a
    /// user. No file holds this class: its member runs the stored procedure of its name, with the
    /// caller's value as a parameter, and hands back what its RESULT cursor answers.
    /// </summary>
    public class clsAddonMarRisk : DalDispose
    {
        public DataSet tblEquitybasedDV(bool tlEquitybased)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database loDatabase =
                Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(DALHelper.CUST_DB_NAME);
            return dalProcedure.Query(loDatabase, "tblEquitybasedDV", new[] { "RESULT" }, "tlEquitybased", tlEquitybased);
        }
    }
}
