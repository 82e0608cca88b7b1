/*
 * Carries a single DateSetting string that is null until set and is never parsed or format-checked
 * here.
 */
namespace Model
{
    public class GetSaveSEBI_MTFPosTransfer
    {
        public string DateSetting { get; set; }
    }
}
