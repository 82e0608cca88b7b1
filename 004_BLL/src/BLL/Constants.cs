namespace BLL
{
    /// <summary>
    /// The constants the mail and letter jobs read. The date format is the data layer's
    /// (DAL.DALResources.DateFormat); the log's file name and the application's name serve only as
    /// names, so each holds its own member name. cSuccess, the status text a save hands back to the
    /// user on success, is a message whose text no file shows: it holds no text.
    /// </summary>
    public static partial class Constants
    {
        public const string DateFormat = DAL.DALResources.DateFormat;
        public const string ExceptionLog = "ExceptionLog";
        public const string app_Name = "app_Name";
        public const string cSuccess = "";
    }
}
