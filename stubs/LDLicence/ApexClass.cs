// Stand-in for LDLicence.ApexClass of the maker's licence library, which can't be had.
// The login asks it whether the user's licence is valid (CheckLicence) and asks it for a new
// licence key (RequestLic); as a licence service it is a plain stand-in that always refuses:
// CheckLicence answers false, RequestLic answers no key, and each gives the reason in mError.
namespace LDLicence
{
    public class ApexClass
    {
        private const string Refusal = "Error 0xL0 - The licence service is not available.";

        public bool CheckLicence(string vUserName, string vPassword, string vDataString, ref string mError)
        {
            mError = Refusal;
            return false;
        }

        public string RequestLic(string vUserName, string vPassword, string vDataString, ref string mError)
        {
            mError = Refusal;
            return string.Empty;
        }
    }
}
