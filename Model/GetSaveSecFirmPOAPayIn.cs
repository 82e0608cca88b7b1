/*
 * Carries two strings, DisableCtrl and DateSetting, both null until set and never parsed here.
 */
namespace Model
{
    public class GetSaveSecFirmPOAPayIn
    {
        public string DisableCtrl { get; set; }
        public string DateSetting { get; set; }
    }
}
