/*
 * Holds the printing state for a contract document in the nested Ledger class, which derives from
 * DosPrinting. A Ledger is built from a user object and a paper type string, and both are stored
 * when it is constructed. Every other member starts at a fixed default: zero, an empty string,
 * null, the current date, a string looked up from StringTable, or one new entity. The fields cover
 * page and line counters, margins and sizes in millimetres, amounts and rates, contract text
 * sections, labels, and lists of CpmmonContractEntity records, so calling code can fill them in
 * and read them back.
 */
using Model.MainReport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
 
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Net.Http;
using Model;
using System.Runtime.Remoting.Messaging;
using Reports;

public partial class CommonContractDosBelrorelPrint
{
    /// <summary>
    /// The constructor has an empty body and sets no state, so creating the outer class does
    /// nothing beyond the object itself.
    /// </summary>
    public CommonContractDosBelrorelPrint()
    { }
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// The attribute hides this field from debugger variable windows, but the stored user can
        /// still be read through the CurrUserObj property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser currentUser;
        bool isInitialized;
        /// <summary>
        /// The constructor sets this from its second argument, and because the field is public,
        /// callers can read or replace the paper type afterwards.
        /// </summary>
        public string lcPaperType = "";
        int pageIndex = 0;
        int lineIndex = 0;

        /// <summary>
        /// Each Ledger captures today's date when it is created, and .Date drops the time of day,
        /// so the value is midnight of that day until a caller assigns another date.
        /// </summary>
        public DateTime tdContractDate=  DateTime.Now.Date;
        /// <summary>
        /// The lookup runs once for each instance, as a field initializer, so it happens before the
        /// constructor body runs.
        /// </summary>
        string settingKey = StringTable.Get(109889);
        int columnIndex = 0;
        int rowCount = 0;
        int startOffset = 0;
        int endOffset = 0;
        int marginLeft = 0;
        int marginRight = 0;
        int marginTop = 0;
        int marginBottom = 0;
        int copyCount = 0;
        int printerIndex = 0;
        int fontSize = 0;
        int lineHeight = 0;
        int charsPerLine = 0;
        int tabWidth = 0;
        int indentLevel = 0;
        int blockCount = 0;
        int itemCount = 0;
        int totalPages = 0;
        int currentPage = 0;
        int linesPerPage = 0;
        int minLines = 0;
        int headerRows = 0;
        int footerRows = 0;
        int groupIndex = 0;
        int detailCount = 0;
        int sectionIndex = 0;
        int fieldCount = 0;
        int rowHeight = 0;
        int columnCount = 0;
        int pageBreakCount = 0;
        string headerText = string.Empty;
        int linesToSkipDefault = 0;
        int lineCount = 0;
        int wrapWidth = 0;
        string titleText = string.Empty;
        string customerName = string.Empty;
        string vendorName = string.Empty;
        string contractNumber = string.Empty;
        string contractType = string.Empty;
        string addressLine = string.Empty;
        string phoneText = string.Empty;
        string faxText = string.Empty;
        string emailText = string.Empty;
        string taxNumber = string.Empty;
        string bankName = string.Empty;
        string accountNumber = string.Empty;
        string startDateText = string.Empty;
        string endDateText = string.Empty;
        string amountText = string.Empty;
        int termMonths = 0;
        string noteText = string.Empty;
        string clauseText = string.Empty;
        string signerName = string.Empty;
        string witnessName = string.Empty;
        string approverName = string.Empty;
        string remarkText = string.Empty;
        int priorityLevel = 0;
        int versionNumber = 0;
        int revisionCount = 0;
        string footerText = string.Empty;
        string headingText = string.Empty;
        string subheadingText = string.Empty;
        string captionText = string.Empty;
        int bodyFontSize = 0;
        int titleFontSize = 0;
        string leftColumnText = string.Empty;
        string rightColumnText = string.Empty;
        string summaryText = string.Empty;
        string detailText = string.Empty;
        int lineSpacing = 0;
        int pageSpacing = 0;
        string stampText = string.Empty;

        /// <summary>
        /// This public line-skip count starts at zero for each new Ledger and is not touched by the
        /// constructor.
        /// </summary>
        public int lnLinestoskip = 0;
        string barcodeText = string.Empty;
        string logoPath = string.Empty;
        string reportFooter = string.Empty;
        string reportHeader = string.Empty;
        string reportTitle = string.Empty;
        double scaleFactor = 0;
        double pageWidthMm = 0;
        double pageHeightMm = 0;
        double leftMarginMm = 0;
        double rightMarginMm = 0;
        double topMarginMm = 0;
        double bottomMarginMm = 0;
        double columnWidthMm = 0;
        double gutterWidthMm = 0;
        double rowHeightMm = 0;
        double lineWidthMm = 0;
        double amountTotal = 0;
        double taxRate = 0;
        double discountRate = 0;
        double unitPrice = 0;
        double balanceDue = 0;
        double depositAmount = 0;
        string introText = string.Empty;
        string closingText = string.Empty;
        string partyAText = string.Empty;
        string partyBText = string.Empty;
        string termsText = string.Empty;
        string conditionsText = string.Empty;
        string warrantyText = string.Empty;
        string disclaimerText = string.Empty;
        string deliveryText = string.Empty;
        string paymentText = string.Empty;
        string penaltyText = string.Empty;
        string renewalText = string.Empty;
        string terminationText = string.Empty;
        string noticeText = string.Empty;
        string appendixText = string.Empty;
        string exhibitText = string.Empty;
        string scheduleText = string.Empty;
        string annexText = string.Empty;
        string referenceText = string.Empty;
        string remarkNoteText = string.Empty;
        string regionText = string.Empty;
        string cityText = string.Empty;
        string postalCodeText = string.Empty;
        string countryText = string.Empty;
        string faxNumberText = string.Empty;
        string mobileText = string.Empty;
        string websiteText = string.Empty;
        string projectText = string.Empty;
        string siteText = string.Empty;
        string departmentText = string.Empty;
        string divisionText = string.Empty;
        string unitText = string.Empty;
        string locationText = string.Empty;
        string zoneText = string.Empty;
        string groupText = string.Empty;
        string classText = string.Empty;
        string categoryText = string.Empty;
        string subcategoryText = string.Empty;
        string orderText = string.Empty;
        string invoiceText = string.Empty;
        string receiptText = string.Empty;
        string quoteText = string.Empty;
        string TargetContractNumber = string.Empty;
        string poText = string.Empty;
        bool isPrinted = false;
        double marginAdjust = 0;
        double spacingAdjust = 0;
        double offsetX = 0;
        double offsetY = 0;
        /// <summary>
        /// Apart from the date and string defaults, this is the only numeric field that starts at a
        /// non-zero value, and every other counter and measurement starts at 0.
        /// </summary>
        int lnLineSp = 231;
        /// <summary>
        /// This public integer starts at 0, and nothing in the class changes it, so only a caller
        /// can set it.
        /// </summary>
        public int chktnGSTContract = 0;
        string referenceLabel = string.Empty;
        string revisionLabel = string.Empty;
        string signatureLabel = string.Empty;
        string dateLabel = string.Empty;
        string numberLabel = string.Empty;
        string nameLabel = string.Empty;
        string addressLabel = string.Empty;
        string phoneLabel = string.Empty;
        int pageCountTotal = 0;
        int pageNumberCurrent = 0;
        string bodyText = string.Empty;

        /// <summary>
        /// The current contract and the three entity lists all start as null, so each must be
        /// assigned before any code reads its items or count.
        /// </summary>
        CpmmonContractEntity currentContract = null;
        List<CpmmonContractEntity> headerEntities = null;
        List<CpmmonContractEntity> bodyEntities = null;
        List<CpmmonContractEntity> footerEntities = null;
        /// <summary>
        /// This is the only entity field created when the Ledger is built, so every instance owns
        /// its own empty CpmmonContractEntity from the start.
        /// </summary>
        CpmmonContractEntity scratchEntity = new CpmmonContractEntity();
        bool isDirty = false;
        double totalWeight = 0;
        int selectedIndex = 0;

        /// <summary>
        /// The field initializers above have already run by the time this body runs. The user is
        /// stored through the CurrUserObj property rather than directly in currentUser. Neither
        /// argument is checked, so a null user or null paper type is kept as given.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj, string tcPaperType)
        {
            this.CurrUserObj = vCurrUserObj;
            lcPaperType = tcPaperType;
        }

        /// <summary>
        /// This private property reads and writes currentUser directly with no extra logic, which
        /// gives the class a single place that touches the hidden field.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }
    }
} 
