namespace BLL
{
    // Values not in the source, written for this build: the host domain name's setting, read under its own name.
    public partial class bllBase
    {
        /// <summary>
        /// The host's domain name that the front end puts before the names of the files it asks
        /// for (BLLFTOdinMarginUpload.getOdinGridData takes it out again): the host's setting of
        /// that name, which the front end fills.
        /// </summary>
        public static string HostDomainName
        {
            get { return WebConfigDirectVal("HostDomainName"); }
        }
    }
}
