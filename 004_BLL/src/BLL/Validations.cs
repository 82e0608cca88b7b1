// Hidden strings: the message table behind fnReadErrorDetails is not part of the source.
// This class holds no text; every lookup returns the empty string.
namespace BLL
{
    public static class Validations
    {
        public static string fnReadErrorDetails(int id) => "";
    }
}
