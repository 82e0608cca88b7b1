using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        /// <summary>
        /// The company codes of a CODE, NAME table (GEN_MST_COMPANYCODES, as bllExchangeMaster
        /// reads it) as client lookups: one a row, its code and name.
        /// </summary>
        public static List<Model.CCLookUp> FillCCLookUp(DataTable dt)
        {
            return (from DataRow row in dt.Rows
                    select new Model.CCLookUp
                    {
                        ccl_code = bllBase.String(row["CODE"]),
                        ccl_name = bllBase.String(row["NAME"])
                    }).ToList();
        }
    }
}
