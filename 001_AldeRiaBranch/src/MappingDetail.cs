/*
 * Classifies a single reason, lead or date string by testing it against fixed lists of accepted
 * values, with each private predicate returning true on a match. Matching uses string equality, so
 * it is exact and case-sensitive, with no trimming. Every predicate appends the input plus a
 * newline to MappingDet.txt under the path from bllBase.getDownloadPath(). Some write on every
 * call and others only when the value is rejected, so the file grows across calls and is shared by
 * all of them.
 */
using System.IO;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Writes the value to the log before testing it, so every call is recorded whatever the
        /// result. A null r is written as an empty line and then throws at Contains.
        /// </summary>
        private bool reason_prev(string r)
        {
            File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
            if (r.Contains("IH") && (r == "B" || r == "H" || r == "B2" || r == "H2" || r == "PREV5"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Logs only when the value is rejected, and a null r throws at Contains before anything is
        /// written.
        /// </summary>
        private bool reason_Next(string r)
        {
            if (!r.Contains("IH") || (r != "LB" && r != "LH" && r != "NEXT3"))
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Accepts only the exact label "Free Leads". Null, blank or differently cased input is
        /// logged and rejected, and a null value is written as an empty line.
        /// </summary>
        private bool leads(string r)
        {
            if (!string.IsNullOrWhiteSpace(r) && r == "Free Leads")
                return true;
            else
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
                return false;
            }
        }
        /// <summary>
        /// Two lists are tried in turn, first the IH codes and then the DQ and ADM codes, and a
        /// value in neither is logged. Because matching is case-sensitive, "ih017" fails both
        /// lists. The Contains call makes a null r throw instead of being logged.
        /// </summary>
        private bool edu_Reason(string r)
        {
            if (r.Contains("IH")
                && (r == "IHUNK" || r == "IH017" || r == "IH022" || r == "IH023" || r == "IH038" || r == "IH039" || r == "IH040" || r == "IH044" || r == "IH045" || r == "IH046"
                || r == "IHUNKB" || r == "IH017B" || r == "IH022B"))
                return true;
            else if (r == "DQ3" || r == "DQ5" || r == "DQ6" || r == "DQ9" || r == "DQ10" || r == "DQ13" || r == "DQ14" || r == "DQ15" || r == "DQ16" || r == "DQ17" || r == "DQ18" || r == "DQ19" || r == "DQ20"
                || r == "DQ21" || r == "DQ22" || r == "DQ25" || r == "ADM3" || r == "ADM4" || r == "ADM20" || r == "ADM21" || r == "ADM22" || r == "ADM8" || r == "ADM22" || r == "ADM14" || r == "ADM15")
                return true;
            else
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
                return false;
            }
        }
        /// <summary>
        /// Like reason_prev, this logs every value before testing it. The blank check lets a null r
        /// reach a false result without throwing.
        /// </summary>
        private bool reason_insurance(string r)
        {
            File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
            if (!string.IsNullOrWhiteSpace(r) && (r == "Resell Insurance" || r == "Make Insurance Invoice" || r == "ReMatch Insurance" || r == "ReMatch Resell" || r == "Co Pay" || r == "INS6" || r == "INS7"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Accepts the listed labels plus the codes OTHER08 through OTHER46. Anything else, such as
        /// "OTHER07" or "OTHER47", is logged and returns false.
        /// </summary>
        private bool reason_Other(string r)
        {
            if (!string.IsNullOrWhiteSpace(r) && (r == "Visa Extension" || r == "COS out of State" || r == "NonImmigrant Swift" || r == "H1B Stamping" || r == "H4 Attorney Support" || r == "H4 Inhouse Support" || r == "1 yr CPT"
                || r == "OTHER08" || r == "OTHER09" || r == "OTHER10" || r == "OTHER11" || r == "OTHER12" || r == "OTHER13" || r == "OTHER14" || r == "OTHER15" || r == "OTHER16" || r == "OTHER17"
                || r == "OTHER18" || r == "OTHER19" || r == "OTHER20" || r == "OTHER21" || r == "OTHER22" || r == "OTHER23" || r == "OTHER24" || r == "OTHER25" || r == "OTHER26" || r == "OTHER27"
                || r == "OTHER28" || r == "OTHER29" || r == "OTHER30" || r == "OTHER31" || r == "OTHER32" || r == "OTHER33" || r == "OTHER34" || r == "OTHER35" || r == "OTHER36" || r == "OTHER37"
                || r == "OTHER38" || r == "OTHER39" || r == "OTHER40" || r == "OTHER41" || r == "OTHER42" || r == "OTHER43" || r == "OTHER44" || r == "OTHER45" || r == "OTHER46"))
                return true;
            else
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
                return false;
            }
        }
        /// <summary>
        /// Values are compared as text, not parsed as dates, so one with a time part or a different
        /// layout does not match a listed string and is logged. DATE18 to DATE22 codes are also
        /// accepted.
        /// </summary>
        private bool rptDate(string r)
        {
            if (!string.IsNullOrWhiteSpace(r) && (r == "2020-11-28" || r == "2021-11-11" || r == "2021-07-29" || r == "2021-07-02" || r == "2020-12-02" || r == "2020-09-17" || r == "2021-02-28" || r == "2020-09-06" || r == "2020-08-06" || r == "2020-09-15" || r == "2020-10-06" || r == "2021-08-10" || r == "2020-09-01" || r == "2021-08-17" || r == "2021-04-15" || r == "2021-03-24" || r == "2021-03-06"
                || r == "DATE18" || r == "DATE19" || r == "DATE20" || r == "DATE21" || r == "DATE22"))
                return true;
            else
            {
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDet.txt", r + System.Environment.NewLine);
                return false;
            }
        }
    }
}
