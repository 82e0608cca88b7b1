// Values not in the source, written for this build: the captions and messages hold their own names.
namespace DAL
{
    /// <summary>The option-history captions and save messages of the normal brokerage screen.</summary>
    public static class FormMessageLabel
    {
        public static class FormName_SymphonyLabel
        {
            public const string BlankFormLabel = "BlankFormLabel";
            public const string NorCashCaptionLabel = "NorCashCaptionLabel";
            public const string NorCashSaveLabel = "NorCashSaveLabel";
            public const string NorCashAddLabel = "NorCashAddLabel";
            public const string NorCashAddNewLabel = "NorCashAddNewLabel";
            public const string UniqueCashLabel = "UniqueCashLabel";
            public const string ForeignCashLabel = "ForeignCashLabel";
            public const string TriggerErrorCashLabel = "TriggerErrorCashLabel";
            public const string HolidayListNotSaveVA0002_20_006Label = "HolidayListNotSaveVA0002_20_006Label";
        }
    }
}
