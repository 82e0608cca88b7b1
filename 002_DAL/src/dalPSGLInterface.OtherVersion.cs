/*
 * Builds one SQL query that totals bank cash amounts per bank account code for a single day, and
 * returns the result as a DataTable shaped like journal lines. The constructor resolves the user's
 * Database through DBHelper, creates the pobjLib library object and opens its connection through
 * DBConnection.Initconnection. getPSGLDetails runs its query through pobjLib, turns any error text
 * the library reports into an exception, and in its finally block passes pobjLib to
 * DBConnection.Kill, whether the query returns or throws.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data;
using System;

namespace DAL
{
    public class dalPSGLInterface
    {
        private Database db;
        private Model.modUser vCurrUserObj;
        /// <summary>
        /// The library object every query goes through; the constructor creates it and binds its
        /// connection, and getPSGLDetails hands it to DBConnection.Kill after each call.
        /// </summary>
        Ldcommon.ldclasslibrary pobjLib = null;

        public dalPSGLInterface(Model.modUser vCurrUserObj)
        {

            // Assigned first because GetDatabase and Initconnection both read the user through the
            // CurrUserObj property.
            this.CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            pobjLib = new Ldcommon.ldclasslibrary();
            // Binds pobjLib's connection for this user; the third argument is passed as an empty
            // string.
            string pError = DBConnection.Initconnection(CurrUserObj, pobjLib, "");

        }
        public Model.modUser CurrUserObj
        {
            get { return vCurrUserObj; }
            set { vCurrUserObj = value; }
        }

        /// <summary>
        /// Returns one row per distinct ac.bankacccode, with TYPE 'Credit' and DollarAmount as the
        /// sum of CASHININR over the matching rows; tcDateCheck picks whether the day is matched on
        /// voucher date or on LAGDATE.
        /// </summary>
        public DataTable getPSGLDetails(string tcDateCheck, DateTime tdTransactionDate)
        {
            try
            {
                DataTable pdtb = new DataTable();
                string lcErrormessage = String.Empty;
                string lcSQL = String.Empty;
                // Apart from AccountCode, DollarOrigin and DollarAmount, every column below is a
                // constant, so the row layout stays fixed whatever data matches.
                lcSQL += "select 'Credit' AS TYPE" + System.Environment.NewLine;
                lcSQL += ",0 As CompanyCode" + System.Environment.NewLine;
                lcSQL += ",' ' As Department" + System.Environment.NewLine;
                lcSQL += ",ac.bankacccode AS AccountCode" + System.Environment.NewLine;
                lcSQL += ",'' As ProductCode" + System.Environment.NewLine;
                lcSQL += ",'' As FutureUse" + System.Environment.NewLine;
                lcSQL += ",'' As Interco" + System.Environment.NewLine;
                lcSQL += ",ac.bankacccode AS DollarOrigin" + System.Environment.NewLine;
                lcSQL += ",sum(F.CASHININR) As DollarAmount" + System.Environment.NewLine;
                lcSQL += ",0 As QuantityOrigin" + System.Environment.NewLine;
                lcSQL += ",0 As QuantityAmount" + System.Environment.NewLine;
                lcSQL += ",'INR' As CurrencyCode" + System.Environment.NewLine;
                lcSQL += ",0 As ExchangeRate" + System.Environment.NewLine;
                lcSQL += ",0 As VendorNumber" + System.Environment.NewLine;
                lcSQL += ",0 As CustomerNumber" + System.Environment.NewLine;
                lcSQL += ",0 As EmployeeNumber" + System.Environment.NewLine;
                lcSQL += ",0 As OtherVendorCustomer" + System.Environment.NewLine;
                lcSQL += ",0 As ItemNumber" + System.Environment.NewLine;
                lcSQL += ",' ' As WarehouseCode" + System.Environment.NewLine;
                lcSQL += ",0 As LineNumber" + System.Environment.NewLine;
                lcSQL += ",'' As AccountingPeriod" + System.Environment.NewLine;
                lcSQL += ",'' As FiscalYear" + System.Environment.NewLine;
                lcSQL += ",'' As EffectiveDate" + System.Environment.NewLine;
                lcSQL += ",'' As AccountingDate" + System.Environment.NewLine;
                lcSQL += ",'LD' As JournalSource" + System.Environment.NewLine;
                lcSQL += ",'GL' As JournalCategory" + System.Environment.NewLine;
                lcSQL += ",'' As JournalHeaderDescription" + System.Environment.NewLine;
                lcSQL += ",'' As JournalLineDescription" + System.Environment.NewLine;
                lcSQL += ",0 As JournalHeaderReferenceField1" + System.Environment.NewLine;
                lcSQL += ",0 As JournalHeaderReferenceField2" + System.Environment.NewLine;
                lcSQL += ",0 As JournalHeaderReferenceField3" + System.Environment.NewLine;
                lcSQL += ",0 As JournalHeaderReferenceField4" + System.Environment.NewLine;
                lcSQL += ",'' As JournalLineReferenceField1 " + System.Environment.NewLine;
                lcSQL += ",'' As JournalLineReferenceField2 " + System.Environment.NewLine;
                lcSQL += ",'' As JournalLineFreeText1" + System.Environment.NewLine;
                lcSQL += ",'' As JournalLineFreeText2" + System.Environment.NewLine;
                lcSQL += ",0 As PostMonetaryAmount" + System.Environment.NewLine;
                lcSQL += ",'' As Phantom" + System.Environment.NewLine;
                lcSQL += ",'' As JELinePOID" + System.Environment.NewLine;
                lcSQL += ",'' As JELineType" + System.Environment.NewLine;
                // Left joins keep trnbankmaster rows that have no matching bank master; their
                // bankacccode is null, and they are grouped into one null-code row.
                lcSQL += "from trnbankmaster f" + System.Environment.NewLine;
                lcSQL += "left join con_chq c on c.clgid=f.convid" + System.Environment.NewLine;
                lcSQL += "left join sl_chqdr i on i.chqid=c.chqid" + System.Environment.NewLine;
                lcSQL += "left join bnkmaswma fsc on fsc.ctin =f.mbankmascode" + System.Environment.NewLine;
                lcSQL += "left join bnkmstma ac on ac.ctin =f.bankcode" + System.Environment.NewLine;
                lcSQL += "left join bnkserma k on k.ctin =f.seriescode" + System.Environment.NewLine;
                lcSQL += "left join sl_fa fa on fa.fincode =f.fincode" + System.Environment.NewLine;
                lcSQL += "left join sl_fa mn on mn.fincode=f.mfincode" + System.Environment.NewLine;

                // The comparison is exact and case-sensitive, so any value other than "LAGGING
                // PERIOD", including null, falls through to the voucher-date filter.
                if (!(tcDateCheck == "LAGGING PERIOD"))
                {
                    // trunc drops the time of day, so a voucher at any hour of the requested day
                    // matches the dd-MMM-yyyy literal; the month abbreviation comes from the
                    // current culture.
                    lcSQL += "where  trunc(F.vchdate) = '" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' ";
                }
                else
                {
                    // LAGDATE is compared without trunc, so a stored time of day other than
                    // midnight keeps a row from matching.
                    lcSQL += "where  F.LAGDATE = '" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' ";
                }
                // Grouping by bankacccode alone is enough because every other selected column is
                // either a constant or the SUM.
                lcSQL += "group by ac.bankacccode";

                // Ld_Datatable reports failure through gcErrormessage, which is read on the next
                // line.
                pdtb = pobjLib.Ld_Datatable(lcSQL);
                lcErrormessage = pobjLib.gcErrormessage;
                // Turns the library's error text into an exception; the finally block still runs
                // before it reaches the caller.
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                return pdtb;
            }
            finally
            {
                // Runs on both the return path and the throw path.
                DBConnection.Kill(pobjLib);
            }
        }
    }
}
