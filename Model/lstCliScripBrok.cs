/*
 * Carries one slab row of code strings and double amounts as public auto-properties, holding data
 * only and checking nothing.
 */
namespace Model
{
    public class lstCliScripBrok
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// NSTARTRS and NENDRS are independent doubles that both default to 0, and nothing here
        /// requires NSTARTRS to be below NENDRS.
        /// </summary>
        public double NSTARTRS { get; set; }
        public double NENDRS { get; set; }
        public double NBROKRATE { get; set; }
        public string CBROKRS { get; set; }
        public double NDAYSQRATE { get; set; }
        public string CDAYBROKRS { get; set; }
        public double NBROKMIN { get; set; }
        public double NSQOFFRATE { get; set; }
        public string CSQBROKRS { get; set; }
        public double NOPENPOSRATE { get; set; }
        public string COPENBROKRS { get; set; }
        public string ExchangeCode { get; set; }
        public string ScheduleType { get; set; }
        public string CommonCode { get; set; }
        public string ScripCode { get; set; }
        /// <summary>
        /// EffectiveDate is stored as text, so any string, including null, is accepted.
        /// </summary>
        public string EffectiveDate { get; set; }
        public string BrokerageSlabPerCr { get; set; }
    }
}
