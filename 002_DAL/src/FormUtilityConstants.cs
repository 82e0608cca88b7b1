// Values not in the source, written for this build: the user actions hold their own names.
namespace DAL
{
    /// <summary>The user actions a brokerage screen's save hands its data layer and procedure.</summary>
    public static class FormUtilityConstants
    {
        public static class SplitAction
        {
            public const string Save = "Save";
            public const string Add = "Add";
            public const string AddNew = "AddNew";
            public const string BtnFirst = "BtnFirst";
        }
    }
}
