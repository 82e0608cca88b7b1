/*
 * Groups client detail fields with a separate run of session fields and Me-prefixed bool flags in
 * one flat class of fifty properties. The class has no logic and no link between the two groups.
 */
using System;

namespace Model
{
    /// <summary>generalsplitmodify: the values DAL and BLL set and read on it.</summary>
    public class generalsplitmodify
    {
        public string CLIENTCODE { get; set; }
        public string CFATHERHUSBANDNAME { get; set; }
        /// <summary>
        /// CINCOME is a long despite its C prefix, and NNETWORTH is a double, so neither can be
        /// null, and an unset value reads as 0.
        /// </summary>
        public long CINCOME { get; set; }
        public double NNETWORTH { get; set; }
        public string CGENDER { get; set; }
        /// <summary>
        /// DDATEOFBIRTH and LoginDate are non-nullable DateTime, so an unset date reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DDATEOFBIRTH { get; set; }
        public long nisdnumber { get; set; }
        public string _Telphone1cor { get; set; }
        public string CUCCSERVICEREQUIRED { get; set; }
        public string icreferredcode { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        public string COCCUPATION { get; set; }
        public string CMARITALSTATUS { get; set; }
        public string CNATIONALITYCODE { get; set; }
        public string PANGIR { get; set; }
        public string CUNIQUEIDENTIFICATION { get; set; }
        public string FAMILY { get; set; }
        public string SUBGROPCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CINVESTORGROUP { get; set; }
        public string CCURDEALERCODE { get; set; }
        public string CREFERREDBY { get; set; }
        public string CPOSTMARGINTOMARGINACCOUNT { get; set; }
        public string CREALFAMILYCODE { get; set; }
        public double SplitId { get; set; }
        public double UserId { get; set; }
        public DateTime LoginDate { get; set; }
        public string LoginTime { get; set; }
        /// <summary>
        /// The Me-prefixed flags are bools that default to false, so every one is off until
        /// assigned.
        /// </summary>
        public bool Meglobal { get; set; }
        public bool Meaccess { get; set; }
        public bool Memaster { get; set; }
        public bool MeTallycredits { get; set; }
        public bool MeRepconnect { get; set; }
        public bool MeCurrmovt { get; set; }
        public bool MeMonitor { get; set; }
        public bool MeJV { get; set; }
        public bool MeHoldings { get; set; }
        public bool MeCrmovt { get; set; }
        public bool MeBillselc { get; set; }
        public bool MeBackoffrep { get; set; }
        public string LoginMode { get; set; }
        public string EmpSplitPath { get; set; }
        /// <summary>
        /// MeTallyCredits differs from MeTallycredits above only by case, and C# treats them as two
        /// properties with separate values.
        /// </summary>
        public bool MeTallyCredits { get; set; }
        public bool nFreezeaccount { get; set; }
        public string OOWNCODE { get; set; }
        /// <summary>
        /// CREFERREDCODE1 is separate from icreferredcode and CREFERREDBY, and each holds its own
        /// value.
        /// </summary>
        public string CREFERREDCODE1 { get; set; }
        public int NOOFDIRECTORS { get; set; }
    }
}
