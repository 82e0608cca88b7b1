// Stand-in for the exchange API client's file service (NSE_API.clscallnseapi), which can't be had.
// The exchange's server can't be reached from here: a plain stand-in, every download answers as an
// unreached server would (false, with the reason in dllerrormessage); nothing is sent anywhere.
namespace NSE_API
{
    public class clscallnseapi
    {
        private readonly string memberCode;

        public clscallnseapi(string tcMemberCode, string tcApiKey, string tcSecureKey, string tcCidKey)
        {
            memberCode = tcMemberCode;
        }

        /// <summary>The address of the exchange's API server.</summary>
        public string apiurl { get; set; }

        /// <summary>The API version the requests name.</summary>
        public string version { get; set; }

        /// <summary>Whether the client logs its requests.</summary>
        public bool debuglog { get; set; }

        /// <summary>The reason the last request failed; empty before the first.</summary>
        public string dllerrormessage { get; private set; } = string.Empty;

        /// <summary>
        /// Downloads tcFileName of the exchange's folder tcFolder into tcDownloadPath. The server
        /// is not reached here, so no file is written and the answer is false.
        /// </summary>
        public bool downloadfile(string tcDownloadPath, string tcFolder, string tcUserId, string tcPassword, string tcFileName, string tcOption)
        {
            dllerrormessage = "The exchange API server " + apiurl + " was not reached for member " + memberCode + ": " + tcFileName + " was not downloaded.";
            return false;
        }
    }
}
