/*
 * Holds two pairs of code and description strings; the pairs are separate properties, and nothing
 * copies values between them.
 */
namespace Model
{
    public class PanExpmptCategorySC
    {
        public string PanExemptCode { get; set; }
        public string PanExemptDesc { get; set; }
        public string CPANEXEMPTCODE { get; set; }
        public string CPANEXEMPTDESC { get; set; }
    }
}
