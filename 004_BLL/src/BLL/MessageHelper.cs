// Hidden strings: the message table behind GetMessage is not part of the source.
// This class holds no text; every lookup returns the empty string.
namespace BLL
{
    public static class MessageHelper
    {
        public static string GetMessage(int id) => "";
    }
}
