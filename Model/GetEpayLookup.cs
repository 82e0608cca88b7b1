/*
 * Holds location codes, names and PRINTLOCATION as strings, plus lookup text and the int lookupid.
 */
namespace Model
{
    public class GetEpayLookup
    {
        public string LOCATIONCODE { get; set; }
        public string LOCATIONNAME { get; set; }
        public string PRINTLOCATION { get; set; }
        public int lookupid { get; set; }
        public string lookupcode { get; set; }
        public string lookupdescription { get; set; }
    }
}
