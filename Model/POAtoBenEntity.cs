/*
 * Carries two string settings, both null until set.
 */
namespace Model
{
    public class POAtoBenEntity
    {
        public string DisableCtrl { get; set; }
        public string DateSetting { get; set; }
    }
}
