/*
 * Holds two text settings for a reconciliation summary screen.
 */
namespace Model
{
    public class BankRecoSummarysetting
    {
        public string DateSetting { get; set; }
        public string DisableCtrl { get; set; }
    }
}
