/*
 * Assembles and returns one long query text for a group audit report out of StringTable fragments,
 * after first writing an option history entry for the request. The text is built as several
 * consecutive segments. When ChkDate matches one fixed table value, each segment gets the same
 * From/To date clause. At two points the current user's FirmNumber chooses between a pair of
 * fragments. The method only builds and returns the string and does not execute it; CurrUserObj
 * must be set before the call, because both the history entry and the firm checks read it.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Security.Cryptography;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
            #region GroupAudit Report
        /// <summary>
        /// ChkDate is compared against only one table value; any other value, null included, leaves
        /// out every date clause. DtFrom and DtTo are still written into the history text either
        /// way.
        /// </summary>
        public string GroupAuditRepQ(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // The history entry is logged before any query text is built, and its method name
            // embeds both dates in the same format that the date clauses use.
            OptionFormName = StringTable.Get(523340);
            OptionMethodName = StringTable.Get(4380607) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(2001346) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(343891);
            // These three values are members of the instance, not locals, so they keep the values
            // set here after the method returns.
            OptionId = 2162;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, StringTable.Get(13356), "", "", 0, true, 1);


            #region Org and GroupUsers History Query
            // First segment. Fragments 4381000, 4381130 and 4381235 also appear in each of the
            // next three segments, so changing one of them changes all four.
            string strQuery = string.Empty;
            strQuery += StringTable.Get(4380714);
            strQuery += StringTable.Get(4380745);
            strQuery += StringTable.Get(4380830);
            strQuery += StringTable.Get(4380891);
            strQuery += StringTable.Get(4381000);
            strQuery += StringTable.Get(4381130);
            strQuery += StringTable.Get(4381235);
            strQuery += StringTable.Get(4381344);
            strQuery += StringTable.Get(4381407);
            strQuery += StringTable.Get(4381498);
            strQuery += StringTable.Get(4381654);
            strQuery += StringTable.Get(4381747);
            strQuery += StringTable.Get(4381842);

            // The clause opens with one fragment, then each bound is wrapped in the same prefix
            // and suffix fragments, with both DtFrom and DtTo formatted by the 290632 pattern.
            // This block is identical in the first four segments.
            if (ChkDate == StringTable.Get(86781))  // if true means check inbetween date
            {
                strQuery += StringTable.Get(4381931);
                strQuery = strQuery + StringTable.Get(4382069) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
                strQuery += StringTable.Get(4382106);
                strQuery = strQuery + StringTable.Get(4382069) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
            }
            // Fragment 4382244 closes each of the first three segments.
            strQuery += StringTable.Get(4382244);

            strQuery += StringTable.Get(4382271);
            strQuery += StringTable.Get(4382354);
            strQuery += StringTable.Get(4382415);
            strQuery += StringTable.Get(4381000);
            strQuery += StringTable.Get(4381130);
            strQuery += StringTable.Get(4381235);
            strQuery += StringTable.Get(4381344);
            strQuery += StringTable.Get(4382540);
            strQuery += StringTable.Get(4382629);
            strQuery += StringTable.Get(4382779);
            strQuery += StringTable.Get(4381654);
            // A user whose FirmNumber equals the table value gets the first fragment; any other
            // firm, null included, gets the second.
            if (CurrUserObj.FirmNumber == StringTable.Get(362012))
            {
                strQuery += StringTable.Get(4382874);
            }
            else
            {
                strQuery += StringTable.Get(4382949);
            }

            if (ChkDate == StringTable.Get(86781))  // if true means check inbetween date
            {
                strQuery += StringTable.Get(4381931);
                strQuery = strQuery + StringTable.Get(4382069) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
                strQuery += StringTable.Get(4382106);
                strQuery = strQuery + StringTable.Get(4382069) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
            }
            strQuery += StringTable.Get(4382244);

            // The third and fourth segments both start with fragment 4383026, add 4383085 where
            // the first two segments do not, and append 4383395 after their date clause.
            strQuery += StringTable.Get(4383026);
            strQuery += StringTable.Get(4380830);
            strQuery += StringTable.Get(4380891);
            strQuery += StringTable.Get(4381000);
            strQuery += StringTable.Get(4381130);
            strQuery += StringTable.Get(4381235);
            strQuery += StringTable.Get(4383085);
            strQuery += StringTable.Get(4381407);
            strQuery += StringTable.Get(4383144);
            strQuery += StringTable.Get(4383300);
            strQuery += StringTable.Get(4381842);

            if (ChkDate == StringTable.Get(86781))  // if true means check inbetween date
            {
                strQuery += StringTable.Get(4381931);
                strQuery = strQuery + StringTable.Get(4382069) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
                strQuery += StringTable.Get(4382106);
                strQuery = strQuery + StringTable.Get(4382069) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
            }
            strQuery += StringTable.Get(4383395);
            strQuery += StringTable.Get(4382244);

            strQuery += StringTable.Get(4383026);
            strQuery += StringTable.Get(4382354);
            strQuery += StringTable.Get(4382415);
            strQuery += StringTable.Get(4381000);
            strQuery += StringTable.Get(4381130);
            strQuery += StringTable.Get(4381235);
            strQuery += StringTable.Get(4383085);
            strQuery += StringTable.Get(4382540);
            strQuery += StringTable.Get(4383486);
            strQuery += StringTable.Get(4383636);

            if (ChkDate == StringTable.Get(86781))  // if true means check inbetween date
            {
                strQuery += StringTable.Get(4381931);
                strQuery = strQuery + StringTable.Get(4382069) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
                strQuery += StringTable.Get(4382106);
                strQuery = strQuery + StringTable.Get(4382069) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
            }
            strQuery += StringTable.Get(4383395);
            // This is the second firm check; it uses a different fragment pair from the first and
            // follows the same equal-or-other rule.
            if (CurrUserObj.FirmNumber == StringTable.Get(362012))
            {
                strQuery += StringTable.Get(4383731);
            }
            else
            {
                strQuery += StringTable.Get(4383814);
            }
            strQuery += StringTable.Get(4383899);

            // The fifth date clause opens with 4384049 instead of 4381931, but it wraps the same
            // two bounds in the same way.
            if (ChkDate == StringTable.Get(86781))  // if true means check inbetween date
            {
                strQuery += StringTable.Get(4384049);
                strQuery = strQuery + StringTable.Get(4382069) + DtFrom.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
                strQuery += StringTable.Get(4382106);
                strQuery = strQuery + StringTable.Get(4382069) + DtTo.ToString(StringTable.Get(290632)) + StringTable.Get(1820128);
            }
            // The remaining fragments close the text with no further conditions, so this tail is
            // the same on every call.
            strQuery += StringTable.Get(4384189);
            strQuery += StringTable.Get(4384198);
            strQuery += StringTable.Get(4384364);
            strQuery += StringTable.Get(4384421);
            strQuery += StringTable.Get(4384474);
            strQuery += StringTable.Get(4384529);
            strQuery += StringTable.Get(4384612);
            strQuery += StringTable.Get(4384643);
            strQuery += StringTable.Get(4384722);
            #endregion
            // For an unmatched ChkDate and the same firm, every call returns identical text,
            // whatever dates are passed.
            return strQuery;
        }
    }
        #endregion
}
