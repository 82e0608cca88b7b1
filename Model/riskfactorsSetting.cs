/*
 * Two strings, null until set, with no logic.
 */
namespace Model
{
    public class riskfactorsSetting
    {
        public string DateSetting { get; set; }
        public string DisableCtrl { get; set; }
    }
}
