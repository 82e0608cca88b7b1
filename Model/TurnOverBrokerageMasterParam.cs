/*
 * Gathers the parameters for one action as seventeen string properties, with no logic and no
 * defaults other than null. Even members that look numeric, such as infreeintradayvolume or
 * inmonthlycharges, are strings. A reader must parse them and handle both null and empty text.
 */
using System;

namespace Model
{
    /// <summary>TurnOverBrokerageMasterParam: the values DAL and BLL set and read on it.</summary>
    public class TurnOverBrokerageMasterParam
    {
        public string icbrokcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icbrokname { get; set; }
        public string incontractbrok { get; set; }
        public string icbrokdefault { get; set; }
        public string infreeintradayvolume { get; set; }
        public string infreedeliveryvolume { get; set; }
        public string inmonthlycharges { get; set; }
        public string icchargesinterval { get; set; }
        public string icturnschemetype { get; set; }
        public string icturninterval { get; set; }
        public string icbrokdetail { get; set; }
        public string icminimumonbothside { get; set; }
        public string incrossbrokapply { get; set; }
        public string icdevice { get; set; }
    }
}
