namespace Model
{
    /// <summary>Outputtable: the values the BLL sets and reads on it.</summary>
    public class Outputtable
    {
        public string lcExch { get; set; }
        public string lcBooktypecode { get; set; }
        public string lcBooktype { get; set; }
        public string lnVallan { get; set; }
        public string lcFilename { get; set; }
        public string lcExchOperation { get; set; }
        public string lcAnnexureFileName { get; set; }
        public clsZipFile lodosfile { get; set; }
    }
}
