/*
 * Carries the inputs for a sub-brokerage setup as plain properties: client, family and branch
 * ranges, base-or-floor choices, and four numbered sets (11 to 14) of jobbing, delivery, futures
 * and option rates with their types. Every rate is held as a string, so callers parse before
 * computing. Only the two dates are typed, as nullable DateTime.
 */
using System;

namespace Model
{
    /// <summary>SubBrokerageDetailSC: the values DAL and BLL set and read on it.</summary>
    public class SubBrokerageDetailSC
    {
        public string iccallingfromsplit { get; set; }
        public string Clientcode { get; set; }
        public string Exchcode { get; set; }
        /// <summary>
        /// The start and end family codes and the start and end client codes are independent
        /// strings. Nothing here checks that a start sorts before its end.
        /// </summary>
        public string StartFamilyCode { get; set; }
        public string EndFamilyCode { get; set; }
        public string StartClientCode { get; set; }
        public string EndClientCode { get; set; }
        public string BusinessRule { get; set; }
        public string Baseorfloor { get; set; }
        public string Futbaseorfloor { get; set; }
        public string Optbaseorfloor { get; set; }
        /// <summary>
        /// Set 11 is written out as one block, while sets 12 to 14 are grouped by field. Names also
        /// vary between sets: the sub-brokerage field is Csubrok11 and Csubrok12 but Subrok13 and
        /// Subrok14, and the option type is Optiontype11 but Opttype12 to Opttype14. Match each set
        /// by its exact names.
        /// </summary>
        public string Csubrok11 { get; set; }
        public string Jobbingrate11 { get; set; }
        public string Jobbingtype11 { get; set; }
        public string Deliveryrate11 { get; set; }
        public string Deltype11 { get; set; }
        public string Futuresrate11 { get; set; }
        public string Futtype11 { get; set; }
        public string Optionrate11 { get; set; }
        public string Optiontype11 { get; set; }
        public string Csubrok12 { get; set; }
        public string Jobbingrate12 { get; set; }
        public string Jobbingtype12 { get; set; }
        public string Subrok13 { get; set; }
        public string Jobbingrate13 { get; set; }
        public string Jobbingtype13 { get; set; }
        public string Subrok14 { get; set; }
        public string Jobbingrate14 { get; set; }
        public string Jobbingtype14 { get; set; }
        public string Futuresrate12 { get; set; }
        public string Futuresrate13 { get; set; }
        public string Futuresrate14 { get; set; }
        public string Futtype12 { get; set; }
        public string Futtype13 { get; set; }
        public string Futtype14 { get; set; }
        public string Optionrate12 { get; set; }
        public string Optionrate13 { get; set; }
        public string Optionrate14 { get; set; }
        public string Opttype12 { get; set; }
        public string Opttype13 { get; set; }
        public string Opttype14 { get; set; }
        public string Deliveryrate12 { get; set; }
        public string Deliveryrate13 { get; set; }
        public string Deliveryrate14 { get; set; }
        public string Deltype12 { get; set; }
        public string Deltype13 { get; set; }
        public string Deltype14 { get; set; }
        /// <summary>
        /// dtCutOffDt and dtvalidupto are nullable, so an unset date stays null instead of reading
        /// as DateTime.MinValue.
        /// </summary>
        public DateTime? dtCutOffDt { get; set; }
        public DateTime? dtvalidupto { get; set; }
        public string Branchcode { get; set; }
        public string icsubbrokerage { get; set; }
        public string icBaseexchangestring { get; set; }
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
        /// <summary>
        /// cvolbrok11 to cvolbrok14 follow the same 11 to 14 numbering as the rate sets above.
        /// </summary>
        public string cvolbrok11 { get; set; }
        public string cvolbrok12 { get; set; }
        public string cvolbrok13 { get; set; }
        public string cvolbrok14 { get; set; }
        /// <summary>
        /// ClientList is a single string, not a collection, so splitting it into codes is left to
        /// the caller.
        /// </summary>
        public string ClientList { get; set; }
    }
}
