/*
 * Holds one special-terms row flattened into settable properties. It covers client, exchange,
 * book, group, settlement, scrip and product keys, brokerage rates each with a text companion, and
 * four sub-broker slots. Each slot repeats code, name, subrate, rate type, and the delivery,
 * futures and option rates and types. The first slot has no suffix and the rest end in 1, 2 and 3.
 */
namespace Model
{
    /// <summary>GetSpecialTermsBrokDetails: the values the BLL sets and reads on it.</summary>
    public class GetSpecialTermsBrokDetails
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string EXCHANGE { get; set; }
        public string BOOKTYPE { get; set; }
        public string GROUPCODE { get; set; }
        /// <summary>
        /// SETTLEMENT is a double and PRODUCTCODE is an int, and both are 0 when unset.
        /// </summary>
        public double SETTLEMENT { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public int PRODUCTCODE { get; set; }
        public string PRODUCTDESCRIPTION { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public double VSQUARE { get; set; }
        public string VSQAURERS { get; set; }
        public double OPENPOS { get; set; }
        public string OPPOSRS { get; set; }
        /// <summary>
        /// DBROKRATE and DBROKRS form one more rate-and-text pair next to BROKRATE and BROKRS, and
        /// the two pairs are stored separately.
        /// </summary>
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
        /// <summary>
        /// The sub-broker slot fields repeat four times with no shared type, so each slot is set
        /// and read field by field.
        /// </summary>
        public string SCODE { get; set; }
        public string SNAME { get; set; }
        public double SUBRATE { get; set; }
        /// <summary>
        /// RATETYPE and the other TYPE fields here are strings, while GetSpecialTermsSubBrokers
        /// holds its type fields as bools, so copying between the two needs a conversion.
        /// </summary>
        public string RATETYPE { get; set; }
        public double DELRATE { get; set; }
        public string DELTYPE { get; set; }
        public double FUTURESRATE { get; set; }
        public string FUTURESTYPE { get; set; }
        public double OPTIONRATE { get; set; }
        public string OPTIONTYPE { get; set; }
        /// <summary>
        /// Slot 1 starts here and matches the unsuffixed slot field for field.
        /// </summary>
        public string SCODE1 { get; set; }
        public string SNAME1 { get; set; }
        public double SUBRATE1 { get; set; }
        public string RATETYPE1 { get; set; }
        public double DELRATE1 { get; set; }
        public string DELTYPE1 { get; set; }
        public double FUTURESRATE1 { get; set; }
        public string FUTURESTYPE1 { get; set; }
        public double OPTIONRATE1 { get; set; }
        public string OPTIONTYPE1 { get; set; }
        public string SCODE2 { get; set; }
        public string SNAME2 { get; set; }
        public double SUBRATE2 { get; set; }
        public string RATETYPE2 { get; set; }
        public double DELRATE2 { get; set; }
        public string DELTYPE2 { get; set; }
        public double FUTURESRATE2 { get; set; }
        public string FUTURESTYPE2 { get; set; }
        public double OPTIONRATE2 { get; set; }
        public string OPTIONTYPE2 { get; set; }
        public string SCODE3 { get; set; }
        public string SNAME3 { get; set; }
        public double SUBRATE3 { get; set; }
        public string RATETYPE3 { get; set; }
        public double DELRATE3 { get; set; }
        public string DELTYPE3 { get; set; }
        public double FUTURESRATE3 { get; set; }
        public string FUTURESTYPE3 { get; set; }
        public double OPTIONRATE3 { get; set; }
        public string OPTIONTYPE3 { get; set; }
    }
}
