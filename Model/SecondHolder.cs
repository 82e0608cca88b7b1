/*
 * Holds one set of values as settable properties with no logic. Every member is a string except
 * nisdno, which is a long.
 */
namespace Model
{
    /// <summary>SecondHolder: the values the BLL sets and reads on it.</summary>
    public class SecondHolder
    {
        public string ccorrRefid { get; set; }
        /// <summary>
        /// ccorraddproofdt, cperaddproofdt, cnetworthdt and cipvdt are strings, so the caller must
        /// parse and format any date they hold.
        /// </summary>
        public string ccorraddproofdt { get; set; }
        public string ccorrcountry { get; set; }
        public string ccorrstate { get; set; }
        public string ccorrothstate { get; set; }
        public string cperaddproof { get; set; }
        public string cperaddproofdt { get; set; }
        public string cperRefid { get; set; }
        public string cpercountry { get; set; }
        public string cperstate { get; set; }
        public string cperothstate { get; set; }
        public string cresistatus { get; set; }
        public string cnriresistate { get; set; }
        public string cannualincome { get; set; }
        public string cmaritalstatus { get; set; }
        public string cnetworth { get; set; }
        public string cnetworthdt { get; set; }
        public string cpoliticalconn { get; set; }
        public string cdocsubmitted { get; set; }
        public string cgender { get; set; }
        public string cregno { get; set; }
        public string cfathername { get; set; }
        public string coccupation { get; set; }
        public string coccupationdet { get; set; }
        public string cpanenclose { get; set; }
        public string cidproof { get; set; }
        public string cispanexempt { get; set; }
        public string cexemptcat { get; set; }
        public string cnationality { get; set; }
        public string cothers { get; set; }
        public string cadharno { get; set; }
        /// <summary>
        /// nisdno is a long and defaults to 0. nstdno, nresino, nofficeno, nmobileno and nfaxno
        /// share the same n prefix but are strings, so leading zeros survive only in those.
        /// </summary>
        public long nisdno { get; set; }
        public string nstdno { get; set; }
        public string nresino { get; set; }
        public string nofficeno { get; set; }
        public string nmobileno { get; set; }
        public string nfaxno { get; set; }
        public string cinperverify { get; set; }
        public string cipvdt { get; set; }
        public string cnameofper { get; set; }
        public string cnameofdesig { get; set; }
        public string cnameoforg { get; set; }
        /// <summary>
        /// ccorraddproof is declared last, apart from the other ccorr members, but it is an
        /// ordinary string like them.
        /// </summary>
        public string ccorraddproof { get; set; }
    }
}
