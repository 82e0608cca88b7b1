/*
 * Holds one client's limit and flag values as plain properties with no checks. Flags such as
 * IBBLOCK, NBLOCK, IBDELETED and NDUPLICATE are ints, so any number is stored, while CDELETED is a
 * string. Limits and margins mix types: NCEXPOSURELIMIT and NADDLMARGINPERCENT are ints, so
 * fractions cannot be held, while NTOTLIMIT, NTOTDEALERLIMIT and NTOTOTHERLIMIT are doubles.
 * Nothing here derives NTOTLIMIT from the dealer and other limits.
 */
namespace Model
{
    public class OdinExportError
    {
        /// <summary>
        /// AbsoluteExposurePer is an int, so a percentage is held in whole units only.
        /// </summary>
        public int AbsoluteExposurePer { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CBROKERNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTID { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCONTACTPERSON { get; set; }
        public string CCONTCNO1 { get; set; }
        public string CDELETED { get; set; }
        public string CEMAIL { get; set; }
        public string CPAN { get; set; }
        public string CUSTOMTYPE { get; set; }
        public int DMARGINUTILISED { get; set; }
        public int IBBLOCK { get; set; }
        public int IBDELETED { get; set; }
        public double NADDLMARGIN { get; set; }
        public int NADDLMARGINPERCENT { get; set; }
        public int NBLOCK { get; set; }
        public int NBRANCHCODE { get; set; }
        public int NCEXPOSURELIMIT { get; set; }
        public int NCONFIRMHOLD { get; set; }
        public int NCOUNTEROFFSET { get; set; }
        public int NCUSTOMTYPE { get; set; }
        public int NDUPLICATE { get; set; }
        public double NH1 { get; set; }
        public double NH2 { get; set; }
        public double NH3 { get; set; }
        public double NH4 { get; set; }
        public double NH5 { get; set; }
        public int NIGNALERT { get; set; }
        public int NIMCLIENT { get; set; }
        public double NLOCALNETDEBIT { get; set; }
        public int NMANAGEMTM { get; set; }
        public double NSIGNEDMKT { get; set; }
        public int NSQUAREOFFENABLEDONDEALER { get; set; }
        public int NSQUAREOFFENABLEDONOTHER { get; set; }
        public double NTOTDEALERLIMIT { get; set; }
        public double NTOTLIMIT { get; set; }
        public double NTOTOTHERLIMIT { get; set; }
        public int NUSECLDR { get; set; }
        public double NVAPCOLATMYNET { get; set; }
    }
}
