/*
 * Holds client, scrip and branch codes with their names and descriptions as strings, plus the int
 * NROWNUMBER. There is no logic or validation.
 */
namespace Model
{
    public class GetClientScripBrokerage
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string CDEVICE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
