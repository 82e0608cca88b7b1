/*
 * Holds a product master record: codes, names, descriptions, settings and a modification date, all
 * settable and with no logic.
 */
namespace Model
{
    public class ProductMaster
    {
        /// <summary>
        /// Several names differ only in case, such as Cproddesc and cProdDesc. C# treats them as
        /// separate properties, so the exact name matters.
        /// </summary>
        public string Cproduct { get; set; }
        public string Cproddesc { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string cProdCode { get; set; }
        public string cProdName { get; set; }
        public string cTktAllw { get; set; }
        public string cProdDesc { get; set; }
        public string cSebiProdCode { get; set; }
        public string cCountry { get; set; }
        public string cIntType { get; set; }
        /// <summary>
        /// dNoAtyBfrTrnsfr is a decimal and dModDate is a DateTime, while nDftIntRate is an int and
        /// so holds no fractional part.
        /// </summary>
        public decimal dNoAtyBfrTrnsfr { get; set; }
        public int nDftIntRate { get; set; }
        public int nPassword { get; set; }
        public int nMaxTries { get; set; }
        public string cGrcMail { get; set; }
        public string cHRState { get; set; }
        public System.DateTime dModDate { get; set; }
        public string cAMCCode { get; set; }
        public string cIPCode { get; set; }
        public string cPanLifeTime { get; set; }
        public string cDocLifeTime { get; set; }
        public string CPRODTYPE { get; set; }
    }
}
