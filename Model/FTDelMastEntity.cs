/*
 * Holds one row of client values as plain auto-properties with no logic. Most are strings,
 * including DDATEOFBIRTH; NCLIENTTYPE is an int and the five figure values are doubles that
 * default to zero.
 */
namespace Model
{
    public class FTDelMastEntity
    {
        public string CTERMCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CINSTITUTE { get; set; }
        public string CFII { get; set; }
        public string CWAREHOUSING { get; set; }
        public string CINTERNETTRADINGCLIENT { get; set; }
        public string CFRONTCODE { get; set; }
        public string CFOFRONTCODE { get; set; }
        public string CCURFOFRONTCODE { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        /// <summary>
        /// NCLIENTTYPE is an int, so any value is accepted and zero means unset or zero alike.
        /// </summary>
        public int NCLIENTTYPE { get; set; }
        public string CCLIENTGROUPCODE { get; set; }
        public string CACCOUNTID { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHID { get; set; }
        public string CDEALERID { get; set; }
        public string CCLIENTADDRESS { get; set; }
        public string CCLIENTCORRADDRESS { get; set; }
        public string CRESPHONENO { get; set; }
        public string CTELEPHONE { get; set; }
        public string CEMAILID { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public string CEXCHANGE { get; set; }
        public string CCITY { get; set; }
        public string CSTATE { get; set; }
        public string CGENDER { get; set; }
        public string CPANNO { get; set; }
        public string CBRCODE { get; set; }
        /// <summary>
        /// DDATEOFBIRTH is a string despite its D prefix, so no date parsing or checking happens
        /// here.
        /// </summary>
        public string DDATEOFBIRTH { get; set; }
        public double NLEDNETFIGURE { get; set; }
        /// <summary>
        /// NFOMARGINNETFITURE keeps its spelling as declared and must be referenced that way.
        /// </summary>
        public double NFOMARGINNETFITURE { get; set; }
        public double NCASHMARGINNETFIGURE { get; set; }
        public double NOSSALES { get; set; }
        public double NPOASTOCKS { get; set; }
        /// <summary>
        /// Response is a plain settable string with no fixed values.
        /// </summary>
        public string Response { get; set; }
    }
}
