/*
 * Builds and returns the SQL text for a group audit report without running it. It first records a
 * history entry for the report request, then appends fixed text fragments from
 * `LDRakshakDll.LDRakshak.Protect` into one string. Two things change the result: whether
 * `ChkDate` matches a set value, which adds date-range filters, and the current user's
 * `FirmNumber`, which picks between alternative fragments. The caller executes the returned
 * string.
 */
using System;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

namespace DAL
{
    public partial class dalGroupMenuRoleUser 
    {

        #region  For Group Audit Report 
        /// <summary>
        /// Returns only the query text; it does not execute it. `DtFrom` and `DtTo` always go into
        /// the history entry, but they only reach the SQL when `ChkDate` matches. `CurrUserObj`
        /// must be set, because both the history call and the firm checks read it.
        /// </summary>
        public string GroupAuditRepQ(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {

            // These class members are filled here and then passed straight to `OptionHistory`
            // below. The method name text embeds both dates, using the same format fragment
            // (248484) that the query uses later.
            OptionFormName = LDRakshakDll.LDRakshak.Protect(469327);
            OptionMethodName = LDRakshakDll.LDRakshak.Protect(1967706) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(545304) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(558890); 
            // A fixed numeric id for this report, passed with the names to `OptionHistory`.
            OptionId = 2162;
            // The history entry is written before any SQL is built. It is recorded even if the
            // caller never runs the returned query.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, LDRakshakDll.LDRakshak.Protect(2738), "","",
                0,
                true
                );

            // The query is grown by repeated concatenation, so fragment order is query order.
            // Moving or dropping any line changes the SQL text.
            string strSQL = string.Empty;

            // First segment. Many fragments here reappear in later segments, such as 1968099,
            // 1968229 and 1968334, so the segments share much of their text.
            strSQL += LDRakshakDll.LDRakshak.Protect(1967813);
            strSQL += LDRakshakDll.LDRakshak.Protect(1967844);
            strSQL += LDRakshakDll.LDRakshak.Protect(1967929);
            strSQL += LDRakshakDll.LDRakshak.Protect(1967990);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968099);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968229);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968334);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968443);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968506);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968597);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968753);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968846);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968941);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969032);
            // An exact string comparison. Any other `ChkDate`, including null, skips this filter
            // and its four sister blocks, and no date reaches the SQL.
            if (ChkDate == LDRakshakDll.LDRakshak.Protect(66436))
            {
                strSQL += LDRakshakDll.LDRakshak.Protect(1969121);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969296);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
            }

            // Second segment. Fragment 1969434 separates each segment from the previous one.
            strSQL += LDRakshakDll.LDRakshak.Protect(1969434);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969461);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969544);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969605);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968099);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968229);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968334);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968443);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969730);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969819);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969969);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968941);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968753);

            // Picks one of two fragments by the user's firm number. Only an exact match with
            // fragment 308021 takes the first branch.
            if (CurrUserObj.FirmNumber == LDRakshakDll.LDRakshak.Protect(308021)) strSQL += LDRakshakDll.LDRakshak.Protect(1970064);
            else strSQL += LDRakshakDll.LDRakshak.Protect(1970139);

            // Second date filter, built the same way as the first. Each date is formatted with
            // fragment 248484 and wrapped between fragments 1969259 and 521131, then inserted as
            // literal text rather than as a parameter.
            if (ChkDate == LDRakshakDll.LDRakshak.Protect(66436))
            {
                strSQL += LDRakshakDll.LDRakshak.Protect(1969121);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969296);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
            }

            // Third segment, opened by the same separator 1969434 followed by 1970216.
            strSQL += LDRakshakDll.LDRakshak.Protect(1969434);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970216);
            strSQL += LDRakshakDll.LDRakshak.Protect(1967929);
            strSQL += LDRakshakDll.LDRakshak.Protect(1967990);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968099);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968229);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968334);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970275);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968506);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970334);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970490);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969032);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970585);
            // Third date filter. Here closing fragment 1970682 is appended after it whether or not
            // the filter was added.
            if (ChkDate == LDRakshakDll.LDRakshak.Protect(66436))
            {
                strSQL += LDRakshakDll.LDRakshak.Protect(1969121);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969296);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
            }
            // Appended whether or not the date filter above was added, so the segment always ends
            // with this text.
            strSQL += LDRakshakDll.LDRakshak.Protect(1970682);

            // Fourth segment, also opened by 1969434 and 1970216. It reuses pieces of the second
            // segment, such as 1969544, 1969605 and 1969730.
            strSQL += LDRakshakDll.LDRakshak.Protect(1969434);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970216);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969544);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969605);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968099);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968229);
            strSQL += LDRakshakDll.LDRakshak.Protect(1968334);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970275);
            strSQL += LDRakshakDll.LDRakshak.Protect(1969730);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970773);
            strSQL += LDRakshakDll.LDRakshak.Protect(1970923);
            // Fourth date filter, again followed unconditionally by 1970682.
            if (ChkDate == LDRakshakDll.LDRakshak.Protect(66436))
            {
                strSQL += LDRakshakDll.LDRakshak.Protect(1969121);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969296);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
            }
            strSQL += LDRakshakDll.LDRakshak.Protect(1970682);

            // Second firm-number branch, with the same test as the first but choosing different
            // fragments.
            if (CurrUserObj.FirmNumber == LDRakshakDll.LDRakshak.Protect(308021)) strSQL += LDRakshakDll.LDRakshak.Protect(1971018);
            else strSQL += LDRakshakDll.LDRakshak.Protect(1971097);

            // Closing section. It ends with a fifth date filter.
            strSQL += LDRakshakDll.LDRakshak.Protect(1971178);
            strSQL += LDRakshakDll.LDRakshak.Protect(1971275);
            // This filter starts with fragment 1971437 instead of 1969121, but the dates are
            // wrapped the same way. With a matching `ChkDate` all five filters are added;
            // otherwise none are.
            if (ChkDate == LDRakshakDll.LDRakshak.Protect(66436))
            {
                strSQL += LDRakshakDll.LDRakshak.Protect(1971437);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtFrom.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969296);
                strSQL += LDRakshakDll.LDRakshak.Protect(1969259) + DtTo.ToString(LDRakshakDll.LDRakshak.Protect(248484)) + LDRakshakDll.LDRakshak.Protect(521131);
            }
            // Trailing fragments always appended after the final filter.
            strSQL += LDRakshakDll.LDRakshak.Protect(1971569);
            strSQL += LDRakshakDll.LDRakshak.Protect(1971676);
            strSQL += LDRakshakDll.LDRakshak.Protect(1971842);
            strSQL += LDRakshakDll.LDRakshak.Protect(1971899);
            strSQL += LDRakshakDll.LDRakshak.Protect(1971952);
            strSQL += LDRakshakDll.LDRakshak.Protect(1972007);
            strSQL += LDRakshakDll.LDRakshak.Protect(1972090);
            strSQL += LDRakshakDll.LDRakshak.Protect(1972121);
            strSQL += LDRakshakDll.LDRakshak.Protect(1972200);

            // The returned text contains both dates only when `ChkDate` matched.
            return strSQL;

        }
        #endregion For Group Audit Report 
    }
}
