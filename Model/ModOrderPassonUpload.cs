namespace Model
{
    /// <summary>ModOrderPassonUpload: one client's order pass-on shares, as the upload file holds them.</summary>
    public class ModOrderPassonUpload
    {
        public string CCLIENTCODE { get; set; }
        public double NORDERPASSON1 { get; set; }
        public double NORDERPASSON2 { get; set; }
        public double NORDERPASSON3 { get; set; }
        public double NORDERPASSON4 { get; set; }
    }
}
