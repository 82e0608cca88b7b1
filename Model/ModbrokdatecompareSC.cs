/*
 * Holds one row of amounts as plain settable properties with no logic, so whatever fills it
 * decides every value. All amounts are double?, which lets an absent amount stay null instead of
 * becoming zero; only GRECORDID is a non-nullable long that starts at zero. The amounts come in
 * matched sets, each name appearing with and without a P after its prefix, and the class never
 * relates the two sets.
 */
namespace Model
{
    public class ModbrokdatecompareSC
    {
        public long GRECORDID { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CBRCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CINCDEC { get; set; }
        public double? NCASHEXCHANGE { get; set; }
        public double? NDEREXCHANGE { get; set; }
        public double? NCOMMEXCHANGE { get; set; }
        public double? NCURREXCHANGE { get; set; }
        /// <summary>
        /// NTOTALBROK is stored as given; nothing here sums the exchange amounts above into it, so
        /// a caller that changes one of them must set the total itself.
        /// </summary>
        public double? NTOTALBROK { get; set; }
        public double? NCASHPEXCHANGE { get; set; }
        public double? NDERPEXCHANGE { get; set; }
        public double? NCOMMPEXCHANGE { get; set; }
        public double? NCURRPEXCHANGE { get; set; }
        /// <summary>
        /// NTOTALPBROK likewise holds only what it is given and is never checked against the P
        /// amounts.
        /// </summary>
        public double? NTOTALPBROK { get; set; }
        public double? NBSEEXCHANGE { get; set; }
        public double? NNSEEXCHANGE { get; set; }
        public double? NNSEFEXCHANGE { get; set; }
        public double? NBSEFEXCHANGE { get; set; }
        public double? NMCXEXCHANGE { get; set; }
        public double? NNCDEXEXCHANGE { get; set; }
        public double? NMCXCUREXCHANGE { get; set; }
        public double? NNSECUREXCHANGE { get; set; }
        public double? NUSECUREXCHANGE { get; set; }
        public double? NACEEXCHANGE { get; set; }
        public double? NOTHEREXCHANGE { get; set; }
        public double? NBSEPEXCHANGE { get; set; }
        public double? NNSEPEXCHANGE { get; set; }
        public double? NNSEFPEXCHANGE { get; set; }
        public double? NBSEFPEXCHANGE { get; set; }
        public double? NMCXPEXCHANGE { get; set; }
        public double? NNCDEXPEXCHANGE { get; set; }
        public double? NMCXCURPEXCHANGE { get; set; }
        public double? NNSECURPEXCHANGE { get; set; }
        public double? NUSECURPEXCHANGE { get; set; }
        public double? NACEPEXCHANGE { get; set; }
        public double? NOTHERPEXCHANGE { get; set; }
        public double? NTOTALDAYS { get; set; }
    }
}
