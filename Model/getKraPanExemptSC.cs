/*
 * Holds PanExempt lookup codes and descriptions; DefaultEnable is a string, so no boolean value is
 * enforced.
 */
namespace Model
{
    public class getKraPanExemptSC
    {
        public string Cpanexemptcode { get; set; }
        public string Cpanexemptdesc { get; set; }
        public string PanExemptID { get; set; }
        public string PanExempt { get; set; }
        public string DefaultEnable { get; set; }
    }
}
