/*
 * Holds two string properties, DateSetting and DisableCtrl, both null until set.
 */
namespace Model
{
    public class benoperation
    {
        public string DateSetting { get; set; }
        public string DisableCtrl { get; set; }
    }
}
