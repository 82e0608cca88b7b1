/*
 * Holds one stored dealer master row. Its fields largely mirror DealerMasterParam in upper case,
 * and it adds NRECORDNO and NINACTIVE.
 */
namespace Model
{
    public class DealerMasterSC
    {
        public string OOWNCODE { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE is an int, so a leading zero is lost and an unset value reads 0.
        /// </summary>
        public int PINCODE { get; set; }
        public string STATE { get; set; }
        public string COUNTRY { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        public string FRONTCODE { get; set; }
        public string FOFRONTCODE { get; set; }
        public string CURFOFRONTCODE { get; set; }
        public int INDEFAULT { get; set; }
        public int NRECORDNO { get; set; }
        public string CEMAIL { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public int NCATEGORY { get; set; }
        public int NMAPPING { get; set; }
        public double NFSHAREPERCENT { get; set; }
        public double NSSHAREPERCENT { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBC { get; set; }
        public string CMOBILE { get; set; }
        /// <summary>
        /// NINACTIVE is an int flag that defaults to 0; the class attaches no meaning to other
        /// values.
        /// </summary>
        public int NINACTIVE { get; set; }
    }
}
