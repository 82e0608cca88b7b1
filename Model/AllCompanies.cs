/*
 * Pairs a firm's number with its name, both as strings.
 */
namespace Model
{
    public class AllCompanies
    {
        public string Firmnumber { get; set; }
        public string Firmname { get; set; }
    }
}
