/*
 * Declares an empty class, so an instance carries no data of its own.
 */
namespace Model
{
    public class FileUploadStatus
    {
    }
}
