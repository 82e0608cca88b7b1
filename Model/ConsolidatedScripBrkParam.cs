/*
 * Holds ten string parameters for one icbrokcode entry, including firm, financial year, user
 * action and device values. Even inmintotalbrok and incontractbrok are strings, so they read null,
 * not 0, when unset.
 */
using System;

namespace Model
{
    /// <summary>ConsolidatedScripBrkParam: the values DAL and BLL set and read on it.</summary>
    public class ConsolidatedScripBrkParam
    {
        public string icbrokcode { get; set; }
        public string icbrokname { get; set; }
        public string icbrokdetail { get; set; }
        public string icuseraction { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string inmintotalbrok { get; set; }
        public string icbrokdefault { get; set; }
        public string icdevice { get; set; }
        public string incontractbrok { get; set; }
    }
}
