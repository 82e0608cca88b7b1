using System;
using System.Data;
using Ldcommon;

namespace Intersettle
{
    /// <summary>
    /// A HoldandIntersettle job DAL's dalInsertStockTransfer runs that no file holds: as the others in
    /// HoldandIntersettle.Procedures.cs, it hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class HoldandIntersettle
    {
        /// <summary>The manual inter-settlement instructions of the exchange.</summary>
        public DataTable MainualIntersettlementinstruction(int tnDatasessionid, string tcExchangecode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("MainualIntersettlementinstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode);
            return loResult.Tables[0].Copy();
        }
    }
}
