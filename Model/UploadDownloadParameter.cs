namespace Model
{
    /// <summary>UploadDownloadParameter: the values the BLL sets and reads on it.</summary>
    public class UploadDownloadParameter
    {

    }
}
