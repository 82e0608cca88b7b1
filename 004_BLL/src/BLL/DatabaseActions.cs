// The values of these actions are not in the source; they were written for this build (each holds its own name; SingleSave also names the single save's file in the download folder).
namespace BLL
{
    public static class DatabaseActions
    {
        public const string Add = "Add";
        public const string Edit = "Edit";
        public const string SingleSave = "SingleSave";
    }
}
