/*
 * Holds two strings, both null until set, with no logic.
 */
namespace Model
{
    public class normalageingsetting
    {
        public string DateSetting { get; set; }
        public string DisableCtrl { get; set; }
    }
}
