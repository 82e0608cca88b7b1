/*
 * Holds one client row made of the shared client and hierarchy block, then financial balance,
 * margin, position, collateral, stock, funding and transfer figures, all as independent settable
 * values with no logic.
 */
namespace Model
{
    public class SEBIMTFPosTrns
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// nNetStktransfer sits among the code members but is a double like the figures below;
        /// where it is declared has no effect on behaviour.
        /// </summary>
        public double nNetStktransfer { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
        /// <summary>
        /// No figure is derived from another inside the class; NNETAVAILABLE and nFinalbuyingpower,
        /// for example, are set directly, so a caller that changes an input figure must also update
        /// any result it keeps.
        /// </summary>
        public double NFINDRCR { get; set; }
        public double NCASHMARGIN { get; set; }
        public double NFOMARGIN { get; set; }
        public double NPOSITIONS { get; set; }
        public double nFundingLimit { get; set; }
        public double NMTMLOSS { get; set; }
        /// <summary>
        /// CBRANCHCODE1 is a separate string from CBRANCHCODE, and nothing keeps the two equal.
        /// </summary>
        public string CBRANCHCODE1 { get; set; }
        public double NNETAVAILABLE { get; set; }
        public double NSQOFFVALUE { get; set; }
        public double NTLESS1DRCR { get; set; }
        public double NFDCOLLATERAL { get; set; }
        public double NNORMALCOLLATERAL { get; set; }
        public double NSTOCKCOLLATERAL { get; set; }
        public double NNORMALSTOCK { get; set; }
        public double NSEBICREDIT { get; set; }
        /// <summary>
        /// NFUNDEDSTOCK and NVARMARGIN share names with members of SEBIMTFFundedStock but belong to
        /// a different type, so values must be copied across explicitly.
        /// </summary>
        public double NFUNDEDSTOCK { get; set; }
        public double NPRODFINAMT { get; set; }
        public double NVARMARGIN { get; set; }
        public double NNONNORMALSTOCK { get; set; }
        public double NSEBIMTFFINAMT { get; set; }
        /// <summary>
        /// The members from nNetstkavailable on use a lower-case n prefix; because C# names are
        /// case-sensitive, names such as nNettransfer and NNETAVAILABLE must be spelled exactly as
        /// declared.
        /// </summary>
        public double nNetstkavailable { get; set; }
        public double nFinalbuyingpower { get; set; }
        public double nNettransfer { get; set; }
        public double nJvTransfer { get; set; }
        public double nFindifferencetoadd { get; set; }
        /// <summary>
        /// nVarmethod is a double like the figures around it, so any method choice it records is a
        /// number assigned by callers.
        /// </summary>
        public double nVarmethod { get; set; }
    }
}
