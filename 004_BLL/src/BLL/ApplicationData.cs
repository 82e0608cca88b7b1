namespace BLL
{
    // Its values are not in the source and were written for this build: the application's common temporary folder, under the application's folder, named after the member (ending in a separator, as its callers join a file name to it).
    public static class ApplicationData
    {
        public const string Temp_Folder_Name_App_Common = "Temp_App_Common/";
    }
}
