/*
 * Holds one option for a combo box, with the display text, value and member names kept as strings.
 */
namespace Model
{
    public class modFillComboBox
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string Items { get; set; }
        public string ShortName { get; set; }
        public string StringDisplayMember { get; set; }
        public string StringValueMember { get; set; }
    }
}
