/*
 * Carries three filter values and a depository participant's bank, address, registration and
 * member values for reports. The parameterless constructor leaves every property at its default,
 * and the long constructor fills the twenty-five participant properties in one call.
 * CPRODUCTFILTER, nAngleselection and cClientcode are set by neither constructor and must be
 * assigned afterwards.
 */
namespace Model
{
    public class modReportBase
    {
        public string CPRODUCTFILTER { get; set; }
        public int nAngleselection { get; set; }
        public string cClientcode { get; set; }

        /// <summary>
        /// NAvailableHoldingno is a long and IsRequired is the only bool. Every other participant
        /// value is a string, nPin and DeclarationDate included.
        /// </summary>
        public long NAvailableHoldingno { get; set; }
        public string CDSLUser { get; set; }
        public string CDSLPassword { get; set; }
        public string cBankname { get; set; }
        public string cBranchAddress1 { get; set; }
        public string cBranchAddress2 { get; set; }
        public string cBranchAddress3 { get; set; }
        public string cBranchAddress4 { get; set; }
        public string nPin { get; set; }
        public string DpName { get; set; }
        public string BranchIDHead { get; set; }
        public string BranchID { get; set; }
        public string NseMember { get; set; }
        public string BseMember { get; set; }
        public string NseSebiRegNo { get; set; }
        public string BseSebiRegNo { get; set; }
        public string BseCorrespond { get; set; }
        public string NseCorrespond { get; set; }
        public string DPSebiRegNo { get; set; }
        public string CDSLDPID { get; set; }
        public string DeclarationDate { get; set; }
        public string DPBranchName { get; set; }
        public string RepoBank { get; set; }
        public bool IsRequired { get; set; }
        public string AccountIn { get; set; }

        /// <summary>
        /// Declaring the long constructor removes the compiler's implicit parameterless one, so
        /// this empty constructor keeps new modReportBase() and object initializers compiling.
        /// </summary>
        public modReportBase()
        {
        }

        /// <summary>A depository participant's details, given in the order of the columns they come from.</summary>
        public modReportBase(long vAvailableHoldingno, string vCDSLUser, string vCDSLPassword, string vBankname, string vBranchAddress1, string vBranchAddress2,
            string vBranchAddress3, string vBranchAddress4, string vPin, string vDpName, string vBranchIDHead, string vBranchID, string vNseMember, string vBseMember,
            string vNseSebiRegNo, string vBseSebiRegNo, string vBseCorrespond, string vNseCorrespond, string vDPSebiRegNo, string vCDSLDPID, string vDeclarationDate,
            string vDPBranchName, string vRepoBank, bool vIsRequired, string vAccountIn)
        {
            // Each argument is copied to the property with the same stem, strictly by position.
            // Twenty-two of the arguments are strings, so swapping two of them still compiles and
            // puts values in the wrong properties.
            NAvailableHoldingno = vAvailableHoldingno;
            CDSLUser = vCDSLUser;
            CDSLPassword = vCDSLPassword;
            cBankname = vBankname;
            cBranchAddress1 = vBranchAddress1;
            cBranchAddress2 = vBranchAddress2;
            cBranchAddress3 = vBranchAddress3;
            cBranchAddress4 = vBranchAddress4;
            nPin = vPin;
            DpName = vDpName;
            BranchIDHead = vBranchIDHead;
            BranchID = vBranchID;
            NseMember = vNseMember;
            BseMember = vBseMember;
            NseSebiRegNo = vNseSebiRegNo;
            BseSebiRegNo = vBseSebiRegNo;
            BseCorrespond = vBseCorrespond;
            NseCorrespond = vNseCorrespond;
            DPSebiRegNo = vDPSebiRegNo;
            CDSLDPID = vCDSLDPID;
            DeclarationDate = vDeclarationDate;
            DPBranchName = vDPBranchName;
            RepoBank = vRepoBank;
            // IsRequired comes from the only bool argument, the twenty-fourth of twenty-five, just
            // before AccountIn.
            IsRequired = vIsRequired;
            AccountIn = vAccountIn;
        }
    }
}
