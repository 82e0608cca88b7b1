namespace BLL
{
    // The values of bllTurnoverdetails.DosClientTurnover.cs: those the main file's copy of the same jobs shows are taken from there (the option history's type and captions, the client filters, the SEBI MTF report's tables); the rest are not in the source and were written for this build: names (columns of the built export table, captions, log and table names, report selections) hold their own name, files are named after the member, the client list's columns are those the SQL and mapper beside it use (clientcode, firmnumber), dates are formatted dd/MM/yyyy, and message texts hold no text.
    public partial class bllTurnoverdetails
    {
        private static class G
        {
            public const string CtypeConstant = "Internal Turnover";
            public const string uiType = "";
            public const string EXCEPTION = "EXCEPTION";
        }

        private const string _TUR_361 = "dd/MM/yyyy";
        private const string _TUR_493 = "CLIENTCODE";
        private const string _TUR_511 = ".txt";
        private const string _TUR_512 = "_TUR_512";
        private const string _TUR_5348 = "All";
        private const string _TUR_5378 = "','";
        private const string _TUR_5379 = "_TUR_5379.txt";
        private const string _TUR_550 = ",";
        private const string _TUR_772 = "_TUR_772";
        private const string _TUR_779 = "_TUR_779";
        private const string _TUR_833 = "";
        private const string _TUR_834 = "";
        private const string _TUR_835 = "_TUR_835";
        private const string _TUR_836 = "_TUR_836";
        private const string _TUR_837 = "_TUR_837";
        private const string _TUR_838 = "_TUR_838";
        private const string _TUR_839 = "_TUR_839";
        private const string _TUR_840 = "_TUR_840";
        private const string _TUR_841 = "_TUR_841";
        private const string _TUR_842 = "_TUR_842";
        private const string _TUR_843 = "_TUR_843";
        private const string _TUR_844 = "_TUR_844";
        private const string _TUR_845 = "_TUR_845";
        private const string _TUR_846 = "_TUR_846";
        private const string _TUR_849 = "_TUR_849";
        private const string _TUR_850 = "_TUR_850";
        private const string _TUR_851 = "_TUR_851";
        private const string _TUR_852 = "_TUR_852";
        private const string _TUR_853 = "_TUR_853";
        private const string _TUR_854 = "_TUR_854";
        private const string _TUR_855 = "_TUR_855";
        private const string _TUR_856 = "_TUR_856";
        private const string _TUR_857 = "clientcode";
        private const string _TUR_874 = "STRUGMTF: Business to client reports for ";
        private const string _TUR_875 = " and EC.Party_Code >='";
        private const string _TUR_876 = "' and EC.Party_Code <='";
        private const string _TUR_877 = "' ";
        private const string _TUR_878 = " and EC.long_Name >='";
        private const string _TUR_879 = "' and EC.long_name <='";
        private const string _TUR_880 = " and CM.party_code in ('";
        private const string _TUR_881 = "') ";
        private const string _TUR_882 = "_TUR_882";
        private const string _TUR_883 = "firmnumber";
        private const string _TUR_884 = ",";
        private const string _TUR_885 = "_TUR_885";
        private const string _TUR_886 = "STRUGNEWTURN: Download - Internal Turnover, Brokerage and STT";
        private const string _TUR_887 = "STRUGNEWTURN: Download - Internal Turnover and Brokerage";
        private const string _TUR_888 = "STRUGNEWTURN: Download - Internal Turnover with split branch and sub-broker";
        private const string _TUR_891 = "Primarytable";
        private const string _TUR_892 = "secondarytable";
        private const string _TUR_893 = "ternarytable";
        private const string _TUR_894 = "quaternarytable";
        private const string _TUR_895 = "_TUR_895";
        private const string _TUR_896 = "_TUR_896";
        private const string _TUR_897 = "_TUR_897";
        private const string _TUR_898 = "_TUR_898";
        private const string _TUR_899 = "CLIENTCODE";
        private const string _TUR_900 = "clientcode";
        private const string _TUR_901 = "CLIENTCODE";
        private const string _TUR_902 = "CSCRIPCODE";
        private const string _TUR_903 = "_TUR_903";
        private const string _TUR_904 = "_TUR_904";
        private const string SebiMtfProductDescription = "SebiMtfProductDescription";
    }
}
