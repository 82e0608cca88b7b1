namespace BLL
{
    // Values not in the source, written for this build: the cash/bank statement's column names, report types and screen name hold their own name; the filter that selects the statement's rows is empty (every row); the default report file is named after the member.
    public static class CommonWords
    {
        public const string EmptyString = "";
        public const string VoucherDateBnk = "VoucherDateBnk";
        public const string ValueDateBnk = "ValueDateBnk";
        public const string RecoDateBnk = "RecoDateBnk";
        public const string DateTra = "DateTra";
        public const string condition = "";
        public const string VouchrTra = "VouchrTra";
        public const string VouchNoBnk = "VouchNoBnk";
        public const string VouchAmountBnk = "VouchAmountBnk";
        public const string UTRNoBnk = "UTRNoBnk";
        public const string RuningBnk = "RuningBnk";
        public const string RemarksBnk = "RemarksBnk";
        public const string PrefinYrBnk = "PrefinYrBnk";
        public const string ParticularsS = "ParticularsS";
        public const string OurUTRNoBnk = "OurUTRNoBnk";
        public const string NumberBec = "NumberBec";
        public const string Lastmodified = "Lastmodified";
        public const string EntryNoBnk = "EntryNoBnk";
        public const string DepostBnk = "DepostBnk";
        public const string DebitAmt = "DebitAmt";
        public const string CreditAmt = "CreditAmt";
        public const string ContainchequeBnk = "ContainchequeBnk";
        public const string ClnNameBlc = "ClnNameBlc";
        public const string CheqNoBnk = "CheqNoBnk";
        public const string BnkloctionBnk = "BnkloctionBnk";
        public const string BnkRecBnk = "BnkRecBnk";
        public const string BnkNameFtCbl = "BnkNameFtCbl";
        public const string BnkNameBlc = "BnkNameBlc";
        public const string BanCode = "BanCode";
        public const string AccCdBal = "AccCdBal";
        public const string REPORTXLS = "REPORTXLS";
        public const string REPORTWORD = "REPORTWORD";
        public const string ClientLan = "ClientLan";
        public const string CashbankWor = "CashbankWor";
        public const string CashBankStatement = "CashBankStatement.prn";
    }
}
