// The hidden strings of the client master's save: their table is not part of the source, so every
// member holds no text and returns the empty string.
namespace BLL
{
    public static class DynamicLib
    {
        public static string Get(string vId)
        {
            return "";
        }
    }
}
