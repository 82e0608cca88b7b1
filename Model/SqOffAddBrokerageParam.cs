/*
 * A plain bag of nine string properties with no logic or defaults, so each value stays null until
 * a caller sets it.
 */
using System;

namespace Model
{
    /// <summary>SqOffAddBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class SqOffAddBrokerageParam
    {
        public string icBrokcode { get; set; }
        public string icBrokdetail { get; set; }
        public string icBrokname { get; set; }
        public string icExchcode { get; set; }
        public string icFinancialyear { get; set; }
        public string icFirmnumber { get; set; }
        public string icUserAction { get; set; }
        /// <summary>
        /// This and inOptionlotwise are strings like the rest, so any number parsing or checking
        /// falls to the code that reads them.
        /// </summary>
        public string inMaxOrderbrok { get; set; }
        public string inOptionlotwise { get; set; }
    }
}
