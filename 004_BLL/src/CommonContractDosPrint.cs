/*
 * Declares an outer contract-printing class and its nested Ledger type, which inherits from
 * DosPrinting and holds the state for one print run: page and line counters, margins and offsets,
 * contract, party and item text, money amounts, clause text and lists of contract entities. Most
 * fields start at zero, an empty string, false or null. The exceptions are the contract date, the
 * title, the font-size field and the current entry, so every new instance begins from the same
 * blank state. A Ledger is built through its one constructor, which takes the current user object
 * and keeps it in a private property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Model;
using System.Data.SqlClient;
using System.Windows.Forms;
using Model.MainReport;
using Reports;

public partial class CommonContractDosPrint
{
    /// <summary>
    /// The outer constructor does nothing, so the printing state lives in instances of the nested
    /// Ledger type rather than in the outer object.
    /// </summary>
    public CommonContractDosPrint()
    {
    }
    public partial class Ledger : DosPrinting
    {
        #region GloblVaribleDesign

        /// <summary>
        /// This field has no initializer, so it starts false like any bool field until code sets
        /// it.
        /// </summary>
        private bool IsLoaded;
        /// <summary>
        /// DateTime.Now.Date is evaluated as each Ledger is constructed, giving the local date at
        /// midnight of that day; an instance kept past midnight still holds the earlier date. The
        /// field is public, so a caller can replace it.
        /// </summary>
        public DateTime tdContractDate = DateTime.Now.Date;
        /// <summary>
        /// The title is looked up from the string table by its numeric key once per instance,
        /// during field initialization, which in C# runs before the DosPrinting base constructor.
        /// </summary>
        private string Title = StringTable.GetString(109889);
        /// <summary>
        /// This and the integer counting and layout fields that follow all start at zero, so a
        /// fresh instance has printed no pages, lines or items.
        /// </summary>
        private Int32 PageCount = 0;
        private Int32 CopyCount = 0;
        private Int32 RowIndex = 0;
        private Int32 ColumnIndex = 0;
        private Int32 LineCount = 0;
        private Int32 PrintedPages = 0;
        private Int32 TotalItems = 0;
        private Int32 FirstPageNo = 0;
        private Int32 LastPageNo = 0;
        private Int32 ItemIndex = 0;
        private Int32 GroupCount = 0;
        private Int32 SectionIndex = 0;
        private Int32 FontSize = 0;
        private Int32 MarginLeft = 0;
        private Int32 MarginTop = 0;
        private Int32 MarginRight = 0;
        private Int32 MarginBottom = 0;
        private Int32 ColumnWidth = 0;
        private Int32 LineSpacing = 0;
        private Int32 PageLineLimit = 0;
        private Int32 ReportMonth = 0;
        private Int32 ContractCount = 0;
        private Int32 SkipCount = 0;
        private Int32 LeftOffset = 0;
        private Int32 TopOffset = 0;
        private Int32 PrintY = 0;
        private Int32 PrintX = 0;
        private Int32 Copies = 0;
        private Int32 Quantity = 0;
        private Int32 Sequence = 0;
        /// <summary>
        /// String fields here start as string.Empty rather than null, so they can be concatenated
        /// or have their Length read without a null check.
        /// </summary>
        private string HeaderCode = string.Empty;
        private Int32 FooterRows = 0;
        private Int32 HeaderRows = 0;
        private Int32 DetailRows = 0;
        private string ContractNo = string.Empty;
        private string CustomerName = string.Empty;
        private string CustomerAddress = string.Empty;
        private string CustomerPhone = string.Empty;
        private string CustomerTaxNo = string.Empty;
        private string SellerName = string.Empty;
        private string SellerAddress = string.Empty;
        private string SellerPhone = string.Empty;
        private string ContractCode = string.Empty;
        private string BankName = string.Empty;
        private string BankAccount = string.Empty;
        private string FooterCode = string.Empty;
        private string ProjectAddress = string.Empty;
        private string ContractSubject = string.Empty;
        private string ContractRemark = string.Empty;
        private Int32 ContractStatus = 0;
        private string ItemName = string.Empty;
        private string ItemSpec = string.Empty;
        private string ItemUnit = string.Empty;
        private string ItemRemark = string.Empty;
        private string PaymentTerms = string.Empty;
        private string DeliveryTerms = string.Empty;
        private Int32 DeliveryDays = 0;
        private Int32 WarrantyMonths = 0;
        private Int32 PenaltyDays = 0;
        private string SignPlace = string.Empty;
        private string SignDate = string.Empty;
        private string CustomerSigner = string.Empty;
        private string SellerSigner = string.Empty;
        private Int32 TaxRate = 0;
        private Int32 DiscountRate = 0;
        private string AttachmentName = string.Empty;
        private string AttachmentNote = string.Empty;
        private string WitnessName = string.Empty;
        private string WitnessPhone = string.Empty;
        private Int32 PrintCopies = 0;
        private Int32 PrintMode = 0;
        private string Footer = string.Empty;
        #endregion

        #region Desclaration
        /// <summary>
        /// Unlike most fields in Ledger, this one is public, so code outside the class can set it
        /// directly; it starts at zero.
        /// </summary>
        public int lnLinestoskip = 0;
        private string HeaderLeft = string.Empty;
        private string HeaderRight = string.Empty;
        private string HeaderCenter = string.Empty;
        private string FooterLeft = string.Empty;
        private string FooterRight = string.Empty;
        /// <summary>
        /// Amounts are held as double starting at 0. Double is binary floating point, so a value
        /// such as 0.1 is not stored exactly, and sums can differ in the last digits from decimal
        /// arithmetic.
        /// </summary>
        private double ItemPrice = 0;
        private double ItemTotal = 0;
        private double TaxAmount = 0;
        private double DiscountAmount = 0;
        private double SubTotal = 0;
        private double GrandTotal = 0;
        private double DepositAmount = 0;
        private double BalanceAmount = 0;
        private double PenaltyAmount = 0;
        private double FreightAmount = 0;
        private double InsuranceAmount = 0;
        private double ServiceAmount = 0;
        private double InstallmentAmount = 0;
        private double AdvanceAmount = 0;
        private double RetentionAmount = 0;
        private double RoundingAmount = 0;
        private double OtherAmount = 0;
        /// <summary>
        /// There are forty-three separate name fields, Item1Name through Item43Name, each starting
        /// empty. Because they are individual fields rather than an array, each one is read or
        /// written by its own name, not by an index.
        /// </summary>
        private string Item1Name = string.Empty;
        private string Item2Name = string.Empty;
        private string Item3Name = string.Empty;
        private string Item4Name = string.Empty;
        private string Item5Name = string.Empty;
        private string Item6Name = string.Empty;
        private string Item7Name = string.Empty;
        private string Item8Name = string.Empty;
        private string Item9Name = string.Empty;
        private string Item10Name = string.Empty;
        private string Item11Name = string.Empty;
        private string Item12Name = string.Empty;
        private string Item13Name = string.Empty;
        private string Item14Name = string.Empty;
        private string Item15Name = string.Empty;
        private string Item16Name = string.Empty;
        private string Item17Name = string.Empty;
        private string Item18Name = string.Empty;
        private string Item19Name = string.Empty;
        private string Item20Name = string.Empty;
        private string Item21Name = string.Empty;
        private string Item22Name = string.Empty;
        private string Item23Name = string.Empty;
        private string Item24Name = string.Empty;
        private string Item25Name = string.Empty;
        private string Item26Name = string.Empty;
        private string Item27Name = string.Empty;
        private string Item28Name = string.Empty;
        private string Item29Name = string.Empty;
        private string Item30Name = string.Empty;
        private string Item31Name = string.Empty;
        private string Item32Name = string.Empty;
        private string Item33Name = string.Empty;
        private string Item34Name = string.Empty;
        private string Item35Name = string.Empty;
        private string Item36Name = string.Empty;
        private string Item37Name = string.Empty;
        private string Item38Name = string.Empty;
        private string Item39Name = string.Empty;
        private string Item40Name = string.Empty;
        private string Item41Name = string.Empty;
        private string Item42Name = string.Empty;
        private string Item43Name = string.Empty;
        private Boolean IsPrinted = false;
        private double ReceivedAmount = 0;
        private double PaidAmount = 0;
        private double UnpaidAmount = 0;
        private double OverdueAmount = 0;
        /// <summary>
        /// This is the one integer field in the class that starts at a non-zero value.
        /// </summary>
        private int PrintFontSize = 173;
        /// <summary>
        /// The field is public and starts at zero, so a caller can set it on the instance after
        /// construction.
        /// </summary>
        public int chktnGSTContract = 0;
        private string ClauseOne = string.Empty;
        private string ClauseTwo = string.Empty;
        private string ClauseThree = string.Empty;
        private string ClauseFour = string.Empty;
        private string ClauseFive = string.Empty;
        private string ClauseSix = string.Empty;
        private string ClauseSeven = string.Empty;
        private string ClauseEight = string.Empty;
        private int ClauseIndex = 0;
        private int ClauseCount = 0;
        private string ClauseTitle = string.Empty;
        /// <summary>
        /// These three lists start null rather than empty, so a list must be assigned before
        /// anything adds to or iterates over it; otherwise a NullReferenceException is thrown.
        /// </summary>
        private List<Model.MainReport.CpmmonContractEntity> ContractList = null;
        private List<Model.MainReport.CpmmonContractEntity> PrintList = null;
        private List<Model.MainReport.CpmmonContractEntity> ReportList = null;
        /// <summary>
        /// Unlike the lists, the current entry starts as a new entity object, so it is non-null
        /// from construction onward.
        /// </summary>
        private Model.MainReport.CpmmonContractEntity CurrentEntry = new Model.MainReport.CpmmonContractEntity();
        private Boolean IsBusy = false;
        private double BaseAmount = 0;
        #endregion
        /// <summary>
        /// By the time this body runs, all the field initializers above have executed. The body
        /// only stores the given user object in CurrUserObj.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region Variables
        /// <summary>
        /// This is a private auto-property, so both reading and writing the user are limited to
        /// code inside Ledger; the constructor sets it.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion
    }
}
