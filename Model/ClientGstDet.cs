/*
 * Holds five strings, including DTRANSDATE, which stays text rather than a DateTime.
 */
namespace Model
{
    public class ClientGstDet
    {
        public string OOWNCODE { get; set; }
        public string NGSTSTATECODE { get; set; }
        public string CGSTNO { get; set; }
        public string cflag { get; set; }
        public string DTRANSDATE { get; set; }
    }
}
