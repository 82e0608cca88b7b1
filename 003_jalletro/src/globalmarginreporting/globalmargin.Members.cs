namespace globalmarginreporting
{
    public partial class globalmargin
    {
        // The commodity exchanges' file headers: read back by DAL after margin, and set by DAL
        // before marginexport.
        public string gcNcdexheader;
        public string gcIcexheader;
        public string gcNmceHeader;
    }
}
