namespace Model
{
    /// <summary>tblDeletion: the values the BLL sets and reads on it.</summary>
    public class tblDeletion
    {
        public string CFOFRONTCODE { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string CCTLIPADDRESS { get; set; }
    }
}
