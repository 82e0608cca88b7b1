/*
 * Holds a wide row of brokerage codes and names, scrip identity, and many numeric settings with no
 * logic. Most rates are doubles with a text neighbour, for example BROKRATE with BROKRS, DSQUARE
 * with DSQRS, VSQUARE with VSQAURERS, and OPENPOS with OPPOSRS.
 */
namespace Model
{
    public class GetConsolidatedScripBrkBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string OOWNCODE { get; set; }
        public string CDEVICE { get; set; }
        public double MINBROK { get; set; }
        public string CMINBROK { get; set; }
        /// <summary>
        /// BROKDEFAULT is text and NBROKDEFAULT is an int. Nothing here keeps the two consistent.
        /// </summary>
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
        public double DSQUARE { get; set; }
        public string DSQRS { get; set; }
        public double VSQUARE { get; set; }
        public string VSQAURERS { get; set; }
        public double OPENPOS { get; set; }
        public string OPPOSRS { get; set; }
        /// <summary>
        /// CONTBROK is text while NCONTRACTBROK is a double, and each is set independently.
        /// </summary>
        public string CONTBROK { get; set; }
        public double NCONTRACTBROK { get; set; }
        public string CMINBOTHSIDE { get; set; }
        public double NMAXORDERBROK { get; set; }
        public double NFARCONTRACTBROK { get; set; }
        public double NMINIMUMORDERPERCENTAGE { get; set; }
        public double NFOMAXBROK { get; set; }
        public double NTOTALCONTRACTBROK { get; set; }
        public double NMAXORDSECLEGBROK { get; set; }
        public double NLOTWISESECONDLEG { get; set; }
        public double NOPENPOSMAXORDBROK { get; set; }
        public double NOPENPOSLOTWISE { get; set; }
        /// <summary>
        /// STARTRS is a double but ENDRS is a string here, unlike the double ENDRS in
        /// GetClientScripBrowse. ENDRS must be parsed before the two are compared:
        /// double.Parse("1000") gives 1000.
        /// </summary>
        public double STARTRS { get; set; }
        public string ENDRS { get; set; }
        public double BROKMIN { get; set; }
        public string INSTRUMENTTYPE { get; set; }
    }
}
