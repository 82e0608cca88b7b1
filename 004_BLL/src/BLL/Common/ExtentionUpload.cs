// Its values are not in the source and were written for this build.
namespace BLL.Common
{
    public static class ExtentionUpload
    {
        public const string XML = ".xml";
    }
}
