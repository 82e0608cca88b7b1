using System.Collections.Generic;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Operator-wise security: which clients (or branches) an operator may add, edit, delete and
    /// view, by option type (UDF4, Dispatch); the DBA users the Dispatch option lists; saving the
    /// rows the screen sends back.
    /// </summary>
    public class dalOperatorWiseSecurity : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalOperatorWiseSecurity(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>The operator's rows: oowncode, clientname, restrictionadd/edit/delete/view, brcode, OperatorName.</summary>
        public DataTable getOperatorWiseDetail(string Coperator, string OptionType)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_OPERATORWISESECURITY",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPERATOR", Coperator, "ICOPTIONTYPE", OptionType);
        }

        /// <summary>One table of the DBA users (AccountName).</summary>
        public DataSet GetDBAUsers()
        {
            return dalProcedure.Query(moDatabase, "USP_GET_DBAUSERS", new[] { "RESULT" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>Saves the rows one by one; stops at, and returns, the first result that is an error.</summary>
        public string SaveOperatorSecurity(List<Model.getOperatorWiseSecurity> lstOperatorWiseList, string OptionType)
        {
            string lcResult = string.Empty;
            foreach (Model.getOperatorWiseSecurity loRow in lstOperatorWiseList)
            {
                lcResult = dalProcedure.Execute(moDatabase, "USP_SAVE_OPERATORWISESECURITY",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPTIONTYPE", OptionType, "ICOPERATOR", loRow.coperator,
                    "ICCLIENTCODE", loRow.cclientcode, "ICBRANCHCODE", loRow.branchcode,
                    "ICRESTRICTADD", loRow.restrictadd, "ICRESTRICTEDIT", loRow.restrictedit,
                    "ICRESTRICTDELETE", loRow.restrictdelete, "ICRESTRICTVIEW", loRow.restrictview,
                    "ICUSER", CurrUserObj.UserName);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }
    }
}
