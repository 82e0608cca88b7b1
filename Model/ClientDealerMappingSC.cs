/*
 * Bundles the text codes and numeric figures of one record into a single object of public
 * auto-properties with no logic. Strings start as null, while the double and int members start at
 * 0. A reader therefore cannot tell an unset number from a real zero.
 */
namespace Model
{
    public class ClientDealerMappingSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRANCHTYPE { get; set; }
        public string CFII { get; set; }
        public string CINSTITUTE { get; set; }
        public string CWAREHOUSING { get; set; }
        public string CACTIVE { get; set; }
        public string CLASCLIENT { get; set; }
        /// <summary>
        /// NNRICLIENT is a double, not a string like the C-prefixed codes around it, so it defaults
        /// to 0 and takes only numeric values.
        /// </summary>
        public double NNRICLIENT { get; set; }
        public double NTOTALBANKBALANCE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CBRCODE { get; set; }
        /// <summary>
        /// NPRODUCTCODE is an int, so it holds whole numbers only and reads as 0 when it was never
        /// set.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NMARGIN { get; set; }
        public double NNETFIGURE { get; set; }
        public double NOSSALES { get; set; }
        public double NTRADINGNETFIGURE { get; set; }
        public double NFOMARGINNETFIGURE { get; set; }
        public double NCASHMARGINNETFIGURE { get; set; }
        public string CASIANSEGMENTACCOUNT { get; set; }
        public string CSUBCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public double NCOLLSTOCK { get; set; }
        public double NEARLYCREDIT { get; set; }
        public double NPOASTOCKS { get; set; }
        public double NTODELSTOCKS { get; set; }
        public string CCTCLDEALERCODE { get; set; }
        public string CACCOUNTID { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CEXCHANGE { get; set; }
    }
}
