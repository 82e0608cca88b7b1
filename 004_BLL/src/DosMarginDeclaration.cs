/*
 * Declares the nested Ledger class, a DosPrinting subclass holding state for a margin declaration:
 * a current user, company details, a transaction date, twenty-two margin amounts, further amounts
 * and texts, integer and string option settings, and a result DataSet. Only the constructors and
 * the user property carry logic here. The Ledger constructor stores the given user through the
 * private property into a field hidden from the debugger.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using AldeRia.BLL;
using System;
using System.Data;
using System.Diagnostics;

public partial class DosMarginDeclaration
{
    /// <summary>
    /// Parameterless constructor with an empty body, so creating the outer class does no setup.
    /// </summary>
    public DosMarginDeclaration()
    {
    }

    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Backing field for CurrUserObj; DebuggerBrowsableState.Never keeps it out of debugger
        /// variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Model.modUser currentUser;
        public string lcCompanyDetails;
        public DateTime tdTransactionDate;
        /// <summary>
        /// MarginAmount1 to MarginAmount22 have no initializers, so each starts at 0.0.
        /// </summary>
        private double MarginAmount1;
        private double MarginAmount2;
        private double MarginAmount3;
        private double MarginAmount4;
        private double MarginAmount5;
        private double MarginAmount6;
        private double MarginAmount7;
        private double MarginAmount8;
        private double MarginAmount9;
        private double MarginAmount10;
        private double MarginAmount11;
        private double MarginAmount12;
        private double MarginAmount13;
        private double MarginAmount14;
        private double MarginAmount15;
        private double MarginAmount16;
        private double MarginAmount17;
        private double MarginAmount18;
        private double MarginAmount19;
        private double MarginAmount20;
        private double MarginAmount21;
        private double MarginAmount22;
        /// <summary>
        /// The public tn and tc option fields default to 0 or the empty string, which is what a
        /// caller gets for any it leaves unset.
        /// </summary>
        public int tnCustomFormat = 0;
        public int tnHairCutApply = 0;
        public int tnPOA_Value = 0;
        public int tnPPOA_Value = 0;
        public int tnExposureMargin_Value = 0;
        public int tnMasterAsAddition = 0;
        public int tnScripVarMargin = 0;
        public string tcOutputFormat = "";
        public int tnSortingOrder = 0;
        public string tcSpecialMessage = "";
        public int tnLatestCircular = 0;
        private string CompanyCode = String.Empty;
        /// <summary>
        /// Starts as an empty DataSet rather than null.
        /// </summary>
        private DataSet ResultDataSet = new DataSet();
        private double Amount23 = 0.00;
        private string OutputText = "";
        private double Amount24 = 0.00;
        private double Amount25 = 0.00;
        private double Amount26 = 0.00;
        private double Amount27 = 0.00;
        private double Amount28 = 0.00;
        private double Amount29 = 0.00;
        private string MessageText = "";
        private double Amount30 = 0.00;
        private double Amount31 = 0.00;
        private double Amount32 = 0.00;
        private double Amount33 = 0.00;

        /// <summary>
        /// Stores the passed user through the private property; there is no null check here, so a
        /// null user is stored as is.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Reads and writes currentUser directly, with no validation.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }
    }
}
