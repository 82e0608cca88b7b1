/*
 * Holds one client's product permissions as a row of string switches, followed by one product's
 * id, category, name, status, maturity date and subcategory.
 */
namespace Model
{
    /// <summary>ProductDet: the values the BLL sets and reads on it.</summary>
    public class ProductDet
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// Each C*ALLOWED value is a string, not a bool, so its accepted values lie with whoever
        /// writes and reads it. A null means the property was never set.
        /// </summary>
        public string CIPOALLOWED { get; set; }
        public string CMFALLOWED { get; set; }
        public string CGOIALLOWED { get; set; }
        public string CNCDALLOWED { get; set; }
        public string CFDALLOWED { get; set; }
        public string CPORTFOLIOTRACKERALLOWED { get; set; }
        public string CMFSSALLOWED { get; set; }
        public string CSTARMFALLOWED { get; set; }
        public string CINFRABONDSALLOWED { get; set; }
        public string COFSALLOWED { get; set; }
        public string CISBSEPHYALLOWED { get; set; }
        public string CISBSEDEMATALLOWED { get; set; }
        public string CISBSEMFIALLOWED { get; set; }
        public string CISBSEMFDALLOWED { get; set; }
        public string CSGBALLOWED { get; set; }
        public string CBUYBACK { get; set; }
        public string CUCCMFI { get; set; }
        public string CUCCMFD { get; set; }
        public string CFATCA { get; set; }
        public string CCKYCUPLOAD { get; set; }
        public string CIMAGEUPLOAD { get; set; }
        /// <summary>
        /// productid through Subcat describe one product, while the properties above describe a
        /// client. Both groups travel in the same object.
        /// </summary>
        public string productid { get; set; }
        public string Categorycode { get; set; }
        public string productname { get; set; }
        public string status { get; set; }
        /// <summary>
        /// maturitydt is a string, so it is neither parsed nor checked as a date here.
        /// </summary>
        public string maturitydt { get; set; }
        public string Subcat { get; set; }
    }
}
