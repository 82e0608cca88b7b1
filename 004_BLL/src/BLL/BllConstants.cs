/*
 * Gathers column names as string constants whose value is always the member name, plus two
 * one-letter flag values. Because every member is const, its value is copied into calling code
 * when that code compiles, so a changed value reaches another assembly only after that assembly is
 * rebuilt.
 */
namespace BLL
{
    // Values not in the source, written for this build: the column names the client ledger's mappers read hold their own names; the two flags hold the values the given code uses for them.
    public static class BllConstants
    {
        /// <summary>
        /// Add1 to Add3 and Address1 to Address3 are separate names with separate values, so one
        /// set cannot be used to read the other's columns.
        /// </summary>
        public const string Add1 = "Add1";
        public const string Add2 = "Add2";
        public const string Add3 = "Add3";
        public const string Address1 = "Address1";
        public const string Address2 = "Address2";
        public const string Address3 = "Address3";
        /// <summary>
        /// The Address-prefixed city, country, pin and state names are distinct from the plain
        /// City, Country, Pin and State constants further down.
        /// </summary>
        public const string AddressCity = "AddressCity";
        public const string AddressCountry = "AddressCountry";
        public const string AddressPin = "AddressPin";
        public const string AddressState = "AddressState";
        public const string BookType = "BookType";
        public const string BranchCode = "BranchCode";
        public const string BrkCode = "BrkCode";
        public const string C = "C";
        public const string CDPCode = "CDPCode";
        public const string CFINITYFISDOMFLAG = "CFINITYFISDOMFLAG";
        public const string City = "City";
        public const string ClientCode = "ClientCode";
        public const string ClientName = "ClientName";
        public const string CompCode = "CompCode";
        public const string Country = "Country";
        public const string DematClientCode = "DematClientCode";
        public const string DematClientName = "DematClientName";
        public const string DematType = "DematType";
        public const string DpCode = "DpCode";
        /// <summary>
        /// DpCode and DpId are different strings, as are DematClientCode and ClientCode.
        /// </summary>
        public const string DpId = "DpId";
        public const string EConfirmation = "EConfirmation";
        public const string EMailid = "EMailid";
        public const string FAX = "FAX";
        public const string FamilyCode = "FamilyCode";
        public const string GivDepository = "GivDepository";
        public const string GivQty = "GivQty";
        public const string ISDNo = "ISDNo";
        public const string ISPANASPASSWORD = "ISPANASPASSWORD";
        public const string Introducer = "Introducer";
        public const string IsinCode = "IsinCode";
        public const string Message = "Message";
        /// <summary>
        /// Mobile and MobileNo are two separate constants with different values.
        /// </summary>
        public const string Mobile = "Mobile";
        public const string MobileNo = "MobileNo";
        public const string PANGIR = "PANGIR";
        public const string Pin = "Pin";
        public const string Prefix = "Prefix";
        public const string RecDepository = "RecDepository";
        public const string RecQty = "RecQty";
        public const string Relational = "Relational";
        public const string RowId = "RowId";
        public const string STDNo = "STDNo";
        public const string Serial = "Serial";
        public const string ShortScrip = "ShortScrip";
        /// <summary>
        /// SmsFlag holds the column name, while the flag's on value is SmsFlagOn below.
        /// </summary>
        public const string SmsFlag = "SmsFlag";
        public const string State = "State";
        public const string SubFamily = "SubFamily";
        public const string Subgroup = "Subgroup";
        public const string TeamLeader = "TeamLeader";
        /// <summary>
        /// The three Telephone constants are numbered 1 to 3, while STDNo and ISDNo are separate
        /// names.
        /// </summary>
        public const string Telephone1 = "Telephone1";
        public const string Telephone2 = "Telephone2";
        public const string Telephone3 = "Telephone3";
        public const string TerminalCode = "TerminalCode";
        public const string TransferDate = "TransferDate";
        public const string TransferFlag = "TransferFlag";
        public const string Vallan = "Vallan";
        public const string VoucherNo = "VoucherNo";
        /// <summary>
        /// nfaRefNo is the only member that starts in lower case, and its value keeps that spelling
        /// exactly.
        /// </summary>
        public const string nfaRefNo = "nfaRefNo";
        // the send status a new e-mail entry starts with, as the other screens set it
        public const string DefaultSendStatus = "P";
        // the SMS flag's "on" value, as the other screens compare it
        public const string SmsFlagOn = "Y";
    }
}
