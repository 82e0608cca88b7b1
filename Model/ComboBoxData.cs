/*
 * Pairs a DisplayMember string with a CValueMember string, both null until set.
 */
namespace Model
{
    public class ComboBoxData
    {
        public string DisplayMember { get; set; }
        public string CValueMember { get; set; }
    }
}
