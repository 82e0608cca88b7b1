using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>
        /// The branch codes of a comma-separated list (the user's TradeAllow, e.g. ",040999,056999,")
        /// as a condition on cbranchcode: "cbranchcode in ('040999','056999')", in groups of at most
        /// 1000 codes joined by " or ". Callers put their own column name in place of cbranchcode.
        /// </summary>
        public static string addSqlINString(string vCodes)
        {
            List<string> laCodes = (vCodes ?? "").Split(',').Select(c => c.Trim()).Where(c => c != "")
                .Select(c => "'" + c.Replace("'", "''") + "'").ToList();
            List<string> laGroups = new List<string>();
            for (int i = 0; i < laCodes.Count; i += 1000)
                laGroups.Add("cbranchcode in (" + string.Join(",", laCodes.Skip(i).Take(1000)) + ")");
            return string.Join(" or ", laGroups);
        }
    }
}
