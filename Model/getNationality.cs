/*
 * Holds nationality code and description strings under two casings; C# names are case-sensitive,
 * so these are separate properties.
 */
namespace Model
{
    public class getNationality
    {
        public string Ccnationalitydesc { get; set; }
        public string Cnationalitycode { get; set; }
        public string CNATIONALITYCODE { get; set; }
        public string CNATIONALITYDESC { get; set; }
    }
}
