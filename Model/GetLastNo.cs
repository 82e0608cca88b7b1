/*
 * Holds NLASTSERIESNO, which is a string despite its N prefix.
 */
namespace Model
{
    public class GetLastNo
    {
        public string NLASTSERIESNO { get; set; }
    }
}
