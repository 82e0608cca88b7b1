/*
 * Holds two pairs of company status code and description strings.
 */
namespace Model
{
    public class getKraCompanyStatusSC
    {
        public string Ccompanycode { get; set; }
        public string Ccompanydesc { get; set; }
        public string CompanyStatusCode { get; set; }
        public string CompanyStatus { get; set; }
    }
}
