/*
 * Holds a brokerage row: codes and names, many order and contract limits as doubles, rate and text
 * pairs, and buy and sell settings with int type fields. It has no logic.
 */
namespace Model
{
    /// <summary>GetNormalBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetNormalBrokerageBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CDEVICE { get; set; }
        public double MINTOTALBROK { get; set; }
        public double MAXORDERBROK { get; set; }
        public double FARCONTRACTBROK { get; set; }
        public double NMINIMUMORDERPERCENTAGE { get; set; }
        public double NFOMAXBROK { get; set; }
        /// <summary>
        /// nTotalContractbrok is mixed case, unlike NTOTALCONTRACTBROK in
        /// GetConsolidatedScripBrkBrowse. Mapping by name between the two must allow for that.
        /// </summary>
        public double nTotalContractbrok { get; set; }
        public double NMAXORDSECLEGBROK { get; set; }
        public double NLOTWISESECONDLEG { get; set; }
        public double NOPENPOSMAXORDBROK { get; set; }
        public double NOPENPOSLOTWISE { get; set; }
        public string APPLICABILITY { get; set; }
        public string BROKDEFAULT { get; set; }
        /// <summary>
        /// NBROKDEFAULT is a string here but an int in GetDeliveryBrokerageBrowse and
        /// GetConsolidatedScripBrkBrowse. Moving values between them needs a conversion, for
        /// example int.Parse("1") gives 1.
        /// </summary>
        public string NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public double VSQUARE { get; set; }
        public string VSQAURERS { get; set; }
        public double OPENPOS { get; set; }
        public string OPPOSRS { get; set; }
        public string SEGMENT { get; set; }
        public string VARIATION { get; set; }
        public double BUYRATEUPTO { get; set; }
        /// <summary>
        /// BUYVALUETYPE and SELLVALUETYPE are ints paired with the double BUYVALUE and SELLVALUE.
        /// They have the same shape as the DL-prefixed fields in GetDeliveryBrokerageBrowse,
        /// without the prefix.
        /// </summary>
        public int BUYVALUETYPE { get; set; }
        public double BUYVALUE { get; set; }
        public double SELLVALUE { get; set; }
        public int SELLVALUETYPE { get; set; }
        public double BUYVALUECENTAGE { get; set; }
        public double SELLVALUECENTAGE { get; set; }
        /// <summary>
        /// nrownum is lower case, matching GetDeliveryBrokerageBrowse rather than NROWNUMBER.
        /// </summary>
        public int nrownum { get; set; }
    }
}
