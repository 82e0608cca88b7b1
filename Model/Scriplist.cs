namespace Model
{
    public class Scriplist
    {
        public string cScripCode { get; set; }
        public string cTrCode { get; set; }
        public string cScripName { get; set; }
        public string cScripType { get; set; }
        public string nLotSize { get; set; }
        public string cIsin { get; set; }
        public string cSector { get; set; }
        public string dnmc { get; set; }
        public string cGrp { get; set; }
        public string cSebiCds { get; set; }
        public string dStartDt { get; set; }
        public string dEndDt { get; set; }
        public string ctype { get; set; }
        public string cStatus { get; set; }
        public string cAnalyst { get; set; }
        public string cBOType { get; set; }
    }
}
