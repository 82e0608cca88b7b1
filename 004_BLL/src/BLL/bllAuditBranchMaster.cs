/*
 * Reads three kinds of audit records from the data layer and returns each as a compressed list of
 * model objects for the caller. Each public get method builds a new dalAuditBranchMaster with the
 * user stored at construction, fetches a DataTable or DataSet for the given period and filters,
 * maps every row through one of the fill methods, and passes the list to Compressor.Execute. The
 * branch-master and receipt-request mappings place each audited field's old and new values side by
 * side with a 0/1 difference flag and a "Center" alignment string. The transaction-change mapping
 * copies old and new values without flags. The current user is the only state the methods share,
 * and it is fixed once the object is created.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for the audit reports; it derives from BllDisposable, and every
    /// database call it makes goes through a fresh dalAuditBranchMaster built with the stored user.
    /// </summary>
    public class bllAuditBranchMaster : BllDisposable
    {
        #region Constructors
        /// <summary>
        /// The user passed here is kept as is and handed to every data-layer object this instance
        /// creates; the constructor does not check it for null.
        /// </summary>
        public bllAuditBranchMaster(modUser vCurrUserObj)
        {
            // Set only here, so every report run from this instance uses the same user context.
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private auto-property and the only instance state; a null value only reaches the
        /// dalAuditBranchMaster constructor.
        /// </summary>
        modUser CurrUserObj { get; set; }
        #endregion

        #region getAuditBranchMaster
        /// <summary>
        /// Runs the branch-master audit query for the given date range, operator and
        /// selection-criteria number, maps the rows with FillAuditBranchMast and returns the
        /// compressed list. An empty result table still produces a compressed empty list rather
        /// than an exception, unlike getAuditTransactionChanges.
        /// </summary>
        public clsZipFile getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {
            // The try only rethrows, so an exception from the query, the row mapping or the
            // compression reaches the caller.
            try
            {
                // All four arguments go to the data layer unchanged; this layer does no range or
                // operator validation of its own.
                DataTable lAuditBranchMast = new dalAuditBranchMaster(this.CurrUserObj).getAuditBranchMaster(tdStartdate, tdEnddate, tcOperator, tnSelectioncriteria);
                // The mapping runs on the whole table before compression, so a missing column in
                // any row stops the whole report.
                List<getAuditBranchMaster> lRetAuditBranchMast = FillAuditBranchMast(lAuditBranchMast);
                // The caller receives the result of Compressor.Execute, not the list itself.
                return Compressor.Execute(lRetAuditBranchMast);
            }
            catch (Exception ex)
            {
                // Passes the caught exception on to the caller.
                throw ex;
            }
        }
        #endregion

        #region FillAuditBranchMast
        /// <summary>
        /// Turns each row of the branch-master audit table into one getAuditBranchMaster object.
        /// Most audited fields are read as an old value and a new value from two columns, and a
        /// ConverterValueN flag records whether they differ (0 same, 1 different), with a
        /// HoriAlignN of "Center" for that pair. Public, so it can be called on any DataTable that
        /// has every referenced column; a missing column throws. An empty table yields an empty
        /// list, and a null table throws when Rows is read.
        /// </summary>
        public List<getAuditBranchMaster> FillAuditBranchMast(DataTable vDataTable)
        {
            // Stays null only if the query throws, and in that case the method does not return
            // normally, so a normal return always gives a list.
            List<getAuditBranchMaster> lAuditBranchMast = null;
            // Parsed with the en-IN culture and the dd-MMM-yyyy pattern; nothing in the query
            // reads this value.
            DateTime empty = DateTime.ParseExact("01-Jan-0001", "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-IN"));
            // Nothing in the query changes this value, so ConverterValue0 is 0 on every row.
            short index = 0;
            // There is no catch, so any exception from a column lookup or a conversion passes
            // straight to the caller.
            try
            {
                // Each row is read once, but most columns are read twice: once to fill the
                // displayed value and once more inside the comparison for the flag. A null on
                // either side is coalesced to "" before comparing, so null against "" gives 0,
                // while "A" against "B" gives 1. Only the machine-IP pair (ConverterValue3) trims
                // both sides, so "abc " against "abc" gives 0 there but would give 1 in any other
                // pair. Str1 to Str4 keep nulls, and the other string fields are stored as "" when
                // null.
                lAuditBranchMast = (from row in vDataTable.Rows.Cast<DataRow>()
                                    select new getAuditBranchMaster
                                    {
                                        // Order inside the initializer does not matter, so
                                        // HoriAlign36 being set before ConverterValue36 has no
                                        // effect. The two date pairs (ConverterValue20 and 21)
                                        // compare the bllBase.DateTime results directly with no
                                        // coalescing. The copies and pincode pairs store Double
                                        // values but set their flags by comparing the
                                        // bllBase.String texts of the columns. CMODULE,
                                        // CINTERNALACTION, the modification date and Str55 and
                                        // Str56 have no flag. Str1 and Str2 (request form number
                                        // and client code) are not compared.
                                        ConverterValue0 = index,
                                        Str1 = bllBase.String(row["CReqFormNo"], true),
                                        Str2 = bllBase.String(row["CClientCode"], true),
                                        Str3 = bllBase.String(row["ccheckoutstatus"], true),
                                        Str4 = bllBase.String(row["CNewCheck"], true),
                                        ConverterValue1 = (bllBase.String(row["ccheckoutstatus"], true) ?? "") == (bllBase.String(row["CNewCheck"], true) ?? "") ? 0 : 1,
                                        HoriAlign1 = "Center",
                                        Str5 = bllBase.String(row["CCheckOutEmp"], true) ?? "",
                                        Str6 = bllBase.String(row["CNewCheckEmp"], true) ?? "",
                                        ConverterValue2 = (bllBase.String(row["CCheckOutEmp"], true) ?? "") == (bllBase.String(row["CNewCheckEmp"], true) ?? "") ? 0 : 1,
                                        HoriAlign2 = "Center",
                                        Str7 = bllBase.String(row["cmachineip"], true) ?? "",
                                        Str8 = bllBase.String(row["CNewCheckMac"], true) ?? "",
                                        ConverterValue3 = (bllBase.String(row["cmachineip"], true) ?? "").Trim() == (bllBase.String(row["CNewCheckMac"], true) ?? "").Trim() ? 0 : 1,
                                        HoriAlign3 = "Center",
                                        Str9 = bllBase.String(row["CSignStatus"], true) ?? "",
                                        Str10 = bllBase.String(row["CNewSignStatus"], true) ?? "",
                                        ConverterValue4 = (bllBase.String(row["CSignStatus"], true) ?? "") == (bllBase.String(row["CNewSignStatus"], true) ?? "") ? 0 : 1,
                                        HoriAlign4 = "Center",
                                        Str11 = bllBase.String(row["CSignCehckEmp"], true) ?? "",
                                        Str12 = bllBase.String(row["CNewSignCheckEmp"], true) ?? "",
                                        ConverterValue5 = (bllBase.String(row["CSignCehckEmp"], true) ?? "") == (bllBase.String(row["CNewSignCheckEmp"], true) ?? "") ? 0 : 1,
                                        HoriAlign5 = "Center",
                                        Str13 = bllBase.String(row["CSignCehckMac"], true) ?? "",
                                        Str14 = bllBase.String(row["CNewSignCheckMac"], true) ?? "",
                                        ConverterValue6 = (bllBase.String(row["CSignCehckMac"], true) ?? "") == (bllBase.String(row["CNewSignCheckMac"], true) ?? "") ? 0 : 1,
                                        HoriAlign6 = "Center",
                                        Str15 = bllBase.String(row["CClientName"], true) ?? "",
                                        Str16 = bllBase.String(row["CNewclientName"], true) ?? "",
                                        ConverterValue7 = (bllBase.String(row["CClientName"], true) ?? "") == (bllBase.String(row["CNewclientName"], true) ?? "") ? 0 : 1,
                                        HoriAlign7 = "Center",
                                        Str17 = bllBase.String(row["CAccountType"], true) ?? "",
                                        Str18 = bllBase.String(row["CNewAccountType"], true) ?? "",
                                        ConverterValue8 = (bllBase.String(row["CAccountType"], true) ?? "") == (bllBase.String(row["CNewAccountType"], true) ?? "") ? 0 : 1,
                                        HoriAlign8 = "Center",
                                        Str19 = bllBase.String(row["CImageCeckEmp"], true) ?? "",
                                        Str20 = bllBase.String(row["CNewImageCheckEmp"], true) ?? "",
                                        ConverterValue9 = (bllBase.String(row["CImageCeckEmp"], true) ?? "") == (bllBase.String(row["CNewImageCheckEmp"], true) ?? "") ? 0 : 1,
                                        HoriAlign9 = "Center",
                                        Str21 = bllBase.String(row["CImageCehckMac"], true) ?? "",
                                        Str22 = bllBase.String(row["CNewImageCheckMac"], true) ?? "",
                                        ConverterValue10 = (bllBase.String(row["CImageCehckMac"], true) ?? "") == (bllBase.String(row["CNewImageCheckMac"], true) ?? "") ? 0 : 1,
                                        HoriAlign10 = "Center",
                                        Str23 = bllBase.String(row["CRealisationStautus"], true) ?? "",
                                        Str24 = bllBase.String(row["CNewRealisationStatus"], true) ?? "",
                                        ConverterValue11 = (bllBase.String(row["CRealisationStautus"], true) ?? "") == (bllBase.String(row["CNewRealisationStatus"], true) ?? "") ? 0 : 1,
                                        HoriAlign11 = "Center",
                                        Str25 = bllBase.String(row["CVoucherName"], true) ?? "",
                                        Str26 = bllBase.String(row["CNewVoucherName"], true) ?? "",
                                        ConverterValue12 = (bllBase.String(row["CVoucherName"], true) ?? "") == (bllBase.String(row["CNewVoucherName"], true) ?? "") ? 0 : 1,
                                        HoriAlign12 = "Center",
                                        Str27 = bllBase.String(row["CRejectReasonName"], true) ?? "",
                                        Str28 = bllBase.String(row["CNewRejectReasonName"], true) ?? "",
                                        ConverterValue13 = (bllBase.String(row["CRejectReasonName"], true) ?? "") == (bllBase.String(row["CNewRejectReasonName"], true) ?? "") ? 0 : 1,
                                        HoriAlign13 = "Center",
                                        Str29 = bllBase.String(row["CBookTypeName"], true) ?? "",
                                        Str30 = bllBase.String(row["CNewBookTypeName"], true) ?? "",
                                        ConverterValue14 = (bllBase.String(row["CBookTypeName"], true) ?? "") == (bllBase.String(row["CNewBookTypeName"], true) ?? "") ? 0 : 1,
                                        HoriAlign14 = "Center",
                                        Str31 = bllBase.String(row["COperatorName"], true) ?? "",
                                        Str32 = bllBase.String(row["CNewOperatorName"], true) ?? "",
                                        ConverterValue15 = (bllBase.String(row["COperatorName"], true) ?? "") == (bllBase.String(row["CNewOperatorName"], true) ?? "") ? 0 : 1,
                                        HoriAlign15 = "Center",
                                        Str33 = bllBase.String(row["CAccountTypeName"], true) ?? "",
                                        Str34 = bllBase.String(row["CNewAccountTypeName"], true) ?? "",
                                        ConverterValue16 = (bllBase.String(row["CAccountTypeName"], true) ?? "") == (bllBase.String(row["CNewAccountTypeName"], true) ?? "") ? 0 : 1,
                                        HoriAlign16 = "Center",
                                        Str35 = bllBase.String(row["CSettlementName"], true) ?? "",
                                        Str36 = bllBase.String(row["CNewSettlementName"], true) ?? "",
                                        ConverterValue17 = (bllBase.String(row["CSettlementName"], true) ?? "") == (bllBase.String(row["CNewSettlementName"], true) ?? "") ? 0 : 1,
                                        HoriAlign17 = "Center",
                                        Str37 = bllBase.String(row["CInstActionName"], true) ?? "",
                                        Str38 = bllBase.String(row["CNewInstActionName"], true) ?? "",
                                        ConverterValue18 = (bllBase.String(row["CInstActionName"], true) ?? "") == (bllBase.String(row["CNewInstActionName"], true) ?? "") ? 0 : 1,
                                        HoriAlign18 = "Center",
                                        Str39 = bllBase.String(row["CSpeacialIndName"], true) ?? "",
                                        Str40 = bllBase.String(row["CNewSpcialIndName"], true) ?? "",
                                        ConverterValue19 = (bllBase.String(row["CSpeacialIndName"], true) ?? "") == (bllBase.String(row["CNewSpcialIndName"], true) ?? "") ? 0 : 1,
                                        HoriAlign19 = "Center",
                                        ddpDate1 = bllBase.DateTime(row["CIndicatorFundRecdON"]),
                                        ddpDate2 = bllBase.DateTime(row["CNewIndicatorFundRecdOn"]),
                                        ConverterValue20 = bllBase.DateTime(row["CIndicatorFundRecdON"]) == bllBase.DateTime(row["CNewIndicatorFundRecdOn"]) ? 0 : 1,
                                        HoriAlign20 = "Center",
                                        ddpDate3 = bllBase.DateTime(row["CFundRecdDate"]),
                                        ddpDate4 = bllBase.DateTime(row["CNewFundsRecdDate"]),
                                        ConverterValue21 = bllBase.DateTime(row["CFundRecdDate"]) == bllBase.DateTime(row["CNewFundsRecdDate"]) ? 0 : 1,
                                        HoriAlign21 = "Center",
                                        Str41 = bllBase.String(row["CStatusName"], true) ?? "",
                                        Str42 = bllBase.String(row["CNewStatusName"], true) ?? "",
                                        ConverterValue22 = (bllBase.String(row["CStatusName"], true) ?? "") == (bllBase.String(row["CNewStatusName"], true) ?? "") ? 0 : 1,
                                        HoriAlign22 = "Center",
                                        Str43 = bllBase.String(row["CSendMode"], true) ?? "",
                                        Str44 = bllBase.String(row["CNewSendMode"], true) ?? "",
                                        ConverterValue23 = (bllBase.String(row["CSendMode"], true) ?? "") == (bllBase.String(row["CNewSendMode"], true) ?? "") ? 0 : 1,
                                        HoriAlign23 = "Center",
                                        Str45 = bllBase.String(row["CReqSendModePath"], true) ?? "",
                                        Str46 = bllBase.String(row["CNewRequestSendModePath"], true) ?? "",
                                        ConverterValue24 = (bllBase.String(row["CReqSendModePath"], true) ?? "") == (bllBase.String(row["CNewRequestSendModePath"], true) ?? "") ? 0 : 1,
                                        HoriAlign24 = "Center",
                                        Str47 = bllBase.String(row["CSignImage"], true) ?? "",
                                        Str48 = bllBase.String(row["CnewSignImage"], true) ?? "",
                                        ConverterValue25 = (bllBase.String(row["CSignImage"], true) ?? "") == (bllBase.String(row["CnewSignImage"], true) ?? "") ? 0 : 1,
                                        HoriAlign25 = "Center",
                                        Str49 = bllBase.String(row["CBankBranch"], true) ?? "",
                                        Str50 = bllBase.String(row["CNewBankBranch"], true) ?? "",
                                        ConverterValue26 = (bllBase.String(row["CBankBranch"], true) ?? "") == (bllBase.String(row["CNewBankBranch"], true) ?? "") ? 0 : 1,
                                        HoriAlign26 = "Center",
                                        Str51 = bllBase.String(row["CMasterBankName"], true) ?? "",
                                        Str52 = bllBase.String(row["CNewMasterBankName"], true) ?? "",
                                        ConverterValue27 = (bllBase.String(row["CMasterBankName"], true) ?? "") == (bllBase.String(row["CNewMasterBankName"], true) ?? "") ? 0 : 1,
                                        HoriAlign27 = "Center",
                                        Str53 = bllBase.String(row["CBankName"], true) ?? "",
                                        Str54 = bllBase.String(row["CNewBankName"], true) ?? "",
                                        ConverterValue28 = (bllBase.String(row["CBankName"], true) ?? "") == (bllBase.String(row["CNewBankName"], true) ?? "") ? 0 : 1,
                                        HoriAlign28 = "Center",
                                        Str57 = bllBase.String(row["CBenfaryAc"], true) ?? "",
                                        Str58 = bllBase.String(row["CNewBankBenfaryAc"], true) ?? "",
                                        ConverterValue29 = (bllBase.String(row["CBenfaryAc"], true) ?? "") == (bllBase.String(row["CNewBankBenfaryAc"], true) ?? "") ? 0 : 1,
                                        HoriAlign29 = "Center",
                                        Str59 = bllBase.String(row["CAlterCCNo"], true) ?? "",
                                        Str60 = bllBase.String(row["CNewAlterCCNo"], true) ?? "",
                                        ConverterValue30 = (bllBase.String(row["CAlterCCNo"], true) ?? "") == (bllBase.String(row["CNewAlterCCNo"], true) ?? "") ? 0 : 1,
                                        HoriAlign30 = "Center",
                                        Str61 = bllBase.String(row["CNPAccno"], true) ?? "",
                                        Str62 = bllBase.String(row["CNewNPAccNo"], true) ?? "",
                                        ConverterValue31 = (bllBase.String(row["CNPAccno"], true) ?? "") == (bllBase.String(row["CNewNPAccNo"], true) ?? "") ? 0 : 1,
                                        HoriAlign31 = "Center",
                                        Str63 = bllBase.String(row["CShowPRn"], true) ?? "",
                                        Str64 = bllBase.String(row["CNewShowPrn"], true) ?? "",
                                        ConverterValue32 = (bllBase.String(row["CShowPRn"], true) ?? "") == (bllBase.String(row["CNewShowPrn"], true) ?? "") ? 0 : 1,
                                        HoriAlign32 = "Center",
                                        NOLDNOOFCOPIES = bllBase.Double(row["NoOfCopies"]),
                                        NNEWNOOFCOPIES = bllBase.Double(row["NNEWNOOFCOPIES"]),
                                        ConverterValue33 = (bllBase.String(row["NoOfCopies"], true) ?? "") == (bllBase.String(row["NNEWNOOFCOPIES"], true) ?? "") ? 0 : 1,
                                        HoriAlign33 = "Center",
                                        COLDCITY = bllBase.String(row["CCITY"], true) ?? "",
                                        CNEWCITY = bllBase.String(row["CNEWCITY"], true) ?? "",
                                        ConverterValue34 = (bllBase.String(row["CCITY"], true) ?? "") == (bllBase.String(row["CNEWCITY"], true) ?? "") ? 0 : 1,
                                        HoriAlign34 = "Center",
                                        NOLDPINCODE = bllBase.Double(row["NPINCODE"]),
                                        NNEWPINCODE = bllBase.Double(row["NNEWPINCODE"]),
                                        ConverterValue35 = (bllBase.String(row["NPINCODE"], true) ?? "") == (bllBase.String(row["NNEWPINCODE"], true) ?? "") ? 0 : 1,
                                        HoriAlign35 = "Center",
                                        COLDSTATE = bllBase.String(row["CState"], true) ?? "",
                                        CNEWSTATE = bllBase.String(row["CNEWSTATE"], true) ?? "",
                                        HoriAlign36 = "Center",
                                        ConverterValue36 = (bllBase.String(row["CState"], true) ?? "") == (bllBase.String(row["CNEWSTATE"], true) ?? "") ? 0 : 1,
                                        COLDCOUNTRY = bllBase.String(row["CCOUNTRY"], true) ?? "",
                                        CNEWCOUNTRY = bllBase.String(row["CNEWCOUNTRY"], true) ?? "",
                                        ConverterValue37 = (bllBase.String(row["CCOUNTRY"], true) ?? "") == (bllBase.String(row["CNEWCOUNTRY"], true) ?? "") ? 0 : 1,
                                        HoriAlign37 = "Center",
                                        CMODULE = bllBase.String(row["CMODULE"], true) ?? "",
                                        CINTERNALACTION = bllBase.String(row["CINTERNALACTION"], true) ?? "",
                                        ddpDate5 = bllBase.DateTime(row["DMODDATE"]),
                                        Str55 = bllBase.String(row["CLASTMODIFIEDBY"], true) ?? "",
                                        Str56 = bllBase.String(row["CMACHINEIP"], true) ?? ""
                                    }).ToList();

            }
            finally
            {
            }

            // Always the ToList result here: one object per row, in the table's row order.
            return lAuditBranchMast;
        }
        #endregion

        #region getAuditReceiptRequest
        /// <summary>
        /// Runs the receipt-request audit query for the date range and operator, maps the rows with
        /// FillAuditRecRecpt and returns the compressed list. tnEntireOperator goes to the data
        /// layer unchanged. As with getAuditBranchMaster, an empty result still compresses an empty
        /// list.
        /// </summary>
        public clsZipFile getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            // The try only rethrows, so exceptions from the query, the mapping or the compression
            // reach the caller.
            try
            {
                // Uses the stored user like the other entry points; a new data-layer object is
                // made for this single call.
                DataTable lAuditRecRecpt = new dalAuditBranchMaster(CurrUserObj).getAuditReceiptRequest(tdStartdate, tdEnddate, tcOperator, tnEntireOperator);
                // Maps the rows before anything is compressed, so a missing or unconvertible
                // column aborts the call.
                List<tblAuditReciptRequest> lRetAuditRecRecpt = FillAuditRecRecpt(lAuditRecRecpt);
                // Wraps the mapped list with Compressor.Execute, the same packaging the
                // branch-master report uses.
                return Compressor.Execute(lRetAuditRecRecpt);
            }
            catch (Exception ex)
            {
                // Passes the caught exception on to the caller.
                throw ex;
            }
        }
        #endregion

        #region getAuditTransactionChanges
        /// <summary>
        /// Runs the transaction-change audit query with the period, the operator and the account,
        /// exchange, book-type, settlement and operation filters, and returns the mapped first
        /// table compressed. Unlike the other two get methods it refuses an empty result: a null
        /// DataSet, a DataSet with no tables, or a first table with no rows each throw an Exception
        /// with the text "No data to display.", so the caller never receives a compressed empty
        /// list from here.
        /// </summary>
        public clsZipFile getAuditTransactionChanges(DateTime vAuditStartDate, DateTime vAuditEndDate, int vOperator, string vAccountFilter, int vIgnoreAcctOpnName, int vAcctorOperator, string vExchangeFilter, string vBookTypeFilter, string vSettlementFilter, string vOperation)
        {
            // Starts as an empty list but is always replaced or abandoned by a throw before it is
            // returned.
            List<modAuditTransactionChanges> lretAudittransCha = new List<modAuditTransactionChanges>();

            // All ten arguments are passed to the data layer unchanged; the result is a DataSet,
            // and only its first table is used below.
            DataSet lAuditTransChange = new dalAuditBranchMaster(CurrUserObj).getAuditTransactionChanges(vAuditStartDate, vAuditEndDate, vOperator, vAccountFilter, vIgnoreAcctOpnName, vAcctorOperator, vExchangeFilter, vBookTypeFilter, vSettlementFilter, vOperation);
            // Checked first so that reading Tables on the next check cannot fail on a null
            // reference.
            if (lAuditTransChange == null)
                throw new Exception("No data to display.");
            // Guards the Tables[0] access below; a DataSet with no tables counts as no data.
            if (lAuditTransChange.Tables.Count == 0)
                throw new Exception("No data to display.");

            // Any further tables in the DataSet are ignored. With at least one row,
            // fillAuditTransaChange never takes its null branch, so the list passed to compression
            // is never null or empty.
            if (lAuditTransChange.Tables[0].Rows.Count > 0)
                lretAudittransCha = fillAuditTransaChange(lAuditTransChange.Tables[0]);
            else
                throw new Exception("No data to display.");

            // Reached only with a non-empty list, since every empty case has already thrown.
            return Compressor.Execute(lretAudittransCha);
        }
        #endregion

        #region FillAuditRecRecpt
        /// <summary>
        /// Turns each row of the receipt-request audit table into one tblAuditReciptRequest. Nine
        /// old/new pairs each get an NVALCONVERTn flag (0 when the values match, 1 when they
        /// differ) and a "Center" HoriAlignn. Public, so it works on any DataTable with all the
        /// referenced columns; an empty table gives an empty list, and a missing column throws.
        /// </summary>
        public List<tblAuditReciptRequest> FillAuditRecRecpt(DataTable vDataTable)
        {
            // Left null only when the query throws, in which case there is no normal return.
            List<tblAuditReciptRequest> lAuditRecRecpt = null;
            // No catch is present, so column-lookup and conversion errors reach the caller
            // unchanged.
            try
            {
                // The stored old and new strings are not coalesced and may be null, but each
                // comparison coalesces both sides to "", so a null old value against an empty new
                // value gives 0. The checked-on and image-checked-on columns are read through
                // bllBase.String rather than bllBase.DateTime, so their flags compare text and two
                // dates written differently count as different. Nothing is trimmed in this
                // mapping.
                lAuditRecRecpt = (from row in vDataTable.Rows.Cast<DataRow>()
                                  select new tblAuditReciptRequest
                                  {
                                      // Token number is read as a Double, and the request and
                                      // modification dates through bllBase.DateTime. These fields,
                                      // together with client code, client name, user name and
                                      // machine IP, are carried without a change flag.
                                      NTOKENNUMBER = bllBase.Double(row["nTokenNumber"]),
                                      DREQUESTDATE = bllBase.DateTime(row["DREQUESTDATE"]),
                                      CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                                      CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                                      COLDSTATUS = bllBase.String(row["COLDSTATUS"], true),
                                      CNEWSTATUS = bllBase.String(row["CNEWSTATUS"], true),
                                      NVALCONVERT1 = (bllBase.String(row["COLDSTATUS"], true) ?? "") == (bllBase.String(row["CNEWSTATUS"], true) ?? "") ? 0 : 1,
                                      HoriAlign1 = "Center",
                                      COLDCHECKEDBY = bllBase.String(row["COLDCHECKEDBY"], true),
                                      CNEWCHECKEDBY = bllBase.String(row["CNEWCHECKEDBY"], true),
                                      NVALCONVERT2 = (bllBase.String(row["COLDCHECKEDBY"], true) ?? "") == (bllBase.String(row["CNEWCHECKEDBY"], true) ?? "") ? 0 : 1,
                                      HoriAlign2 = "Center",
                                      DOLDCHECKEDON = bllBase.String(row["DOLDCHECKEDON"], true),
                                      DNEWCHECKEDON = bllBase.String(row["DNEWCHECKEDON"], true),
                                      NVALCONVERT3 = (bllBase.String(row["DOLDCHECKEDON"], true) ?? "") == (bllBase.String(row["DNEWCHECKEDON"], true) ?? "") ? 0 : 1,
                                      HoriAlign3 = "Center",
                                      COLDSIGNSTAUS = bllBase.String(row["COLDSIGNSTAUS"], true),
                                      CNEWSIGNSTAUS = bllBase.String(row["CNEWSIGNSTAUS"], true),
                                      NVALCONVERT4 = (bllBase.String(row["COLDSIGNSTAUS"], true) ?? "") == (bllBase.String(row["CNEWSIGNSTAUS"], true) ?? "") ? 0 : 1,
                                      HoriAlign4 = "Center",
                                      COLDVOUCHER = bllBase.String(row["COLDVOUCHER"], true),
                                      CNEWVOUCHER = bllBase.String(row["CNEWVOUCHER"], true),
                                      NVALCONVERT5 = (bllBase.String(row["COLDVOUCHER"], true) ?? "") == (bllBase.String(row["CNEWVOUCHER"], true) ?? "") ? 0 : 1,
                                      HoriAlign5 = "Center",
                                      COLDREJECTREASON = bllBase.String(row["COLDREJECTREASON"], true),
                                      CNEWREJECTREASON = bllBase.String(row["CNEWREJECTREASON"], true),
                                      NVALCONVERT6 = (bllBase.String(row["COLDREJECTREASON"], true) ?? "") == (bllBase.String(row["CNEWREJECTREASON"], true) ?? "") ? 0 : 1,
                                      HoriAlign6 = "Center",
                                      COLDIMAGECHECKEDBY = bllBase.String(row["COLDIMAGECHECKEDBY"], true),
                                      CNEWIMAGECHECKEDBY = bllBase.String(row["CNEWIMAGECHECKEDBY"], true),
                                      NVALCONVERT7 = (bllBase.String(row["COLDIMAGECHECKEDBY"], true) ?? "") == (bllBase.String(row["CNEWIMAGECHECKEDBY"], true) ?? "") ? 0 : 1,
                                      HoriAlign7 = "Center",
                                      DOLDIMAGECHECKEDON = bllBase.String(row["DOLDIMAGECHECKEDON"], true),
                                      DNEWIMAGECHECKEDON = bllBase.String(row["DNEWIMAGECHECKEDON"], true),
                                      NVALCONVERT8 = (bllBase.String(row["DOLDIMAGECHECKEDON"], true) ?? "") == (bllBase.String(row["DNEWIMAGECHECKEDON"], true) ?? "") ? 0 : 1,
                                      HoriAlign8 = "Center",
                                      COLDREALIZATIONSTATUS = bllBase.String(row["COLDREALIZATIONSTATUS"], true),
                                      CNEWREALIZATIONSTATUS = bllBase.String(row["CNEWREALIZATIONSTATUS"], true),
                                      NVALCONVERT9 = (bllBase.String(row["COLDREALIZATIONSTATUS"], true) ?? "") == (bllBase.String(row["CNEWREALIZATIONSTATUS"], true) ?? "") ? 0 : 1,
                                      HoriAlign9 = "Center",
                                      DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                                      CUSERNAME = bllBase.String(row["CUSERNAME"], true),
                                      CMACHINEIP = bllBase.String(row["CMACHINEIP"], true)
                                  }).ToList();
            }
            finally
            {
            }

            // The ToList result: one object per row, in the table's row order.
            return lAuditRecRecpt;
        }
        #endregion

        #region fillAuditTransChange
        /// <summary>
        /// Private mapper for the transaction-change table. Each column is read through a
        /// BLLConverter.TryGet method using a name from AuditTransationKeys, so a column name
        /// changes in one place and not in this method. No change flags or alignment values are
        /// produced; old and new values are copied side by side for display.
        /// </summary>
        private List<modAuditTransactionChanges> fillAuditTransaChange(DataTable dtTable)
        {
            // Stays null on the empty-table path, which is the value returned there.
            List<modAuditTransactionChanges> absts = null;

            // Returns null instead of an empty list for a table with no rows;
            // getAuditTransactionChanges checks the row count before calling, so that path is not
            // taken from there.
            if (dtTable.Rows.Count == 0)
                return null;
            else
            {

                // The reader chosen for each field decides the value's type, and the pairs do not
                // all match: the market rates and the old quantity go through TryGetInt32, while
                // the new quantity and the rate, brokerage, product and marker fields go through
                // TryGetdouble. Changing a model property's type means changing its reader here
                // too. Dates such as the SLBM expiry and the modification date use TryGetDateTime,
                // and the order and trade times are kept as strings.
                absts = (from row in dtTable.Rows.Cast<DataRow>()
                         select new modAuditTransactionChanges
                         {
                             // Exchange, book type and book type code come first and describe the
                             // transaction, not a change; NVALLAN is read as an Int32 from the
                             // column keyed Clmn_Client_Code.
                             CEXCHCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Excheng_Code),
                             CBOOKTYPE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Book_Desc),
                             CBOOKTYPECODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Book_Code),
                             NVALLAN = BLLConverter.TryGetInt32(row, AuditTransationKeys.Clmn_Client_Code),
                             DSAUDADATE = BLLConverter.TryGetDateTime(row, AuditTransationKeys.Clmn_Trans_Date),
                             CSCRIPCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Sript_Code),
                             CSCRIPNAME = BLLConverter.TryGetString(row, AuditTransationKeys.Script_Desc),
                             NSTRIKEPRICE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Strick_Prc),
                             COPTIONTYPE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Option_Type),
                             CORDERNUMBER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Order_No),
                             CORDERTIME = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Order_Time),
                             CTRADENUMBER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Trade_No),
                             CTRADETIME = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Trade_Time),
                             NOLDMARKETRATE = BLLConverter.TryGetInt32(row, AuditTransationKeys.Clmn_Old_Markt_Rte),
                             NNEWMARKETRATE = BLLConverter.TryGetInt32(row, AuditTransationKeys.Clmn_New_Markt_Rte),
                             COLDCLIENTCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Client_Code),
                             CNEWCLIENTCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Client_Code),
                             COLDCLIENTNAME = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Client_Name),
                             CNEWCLIENTNAME = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Client_Name),
                             NOLDQUANTITY = BLLConverter.TryGetInt32(row, AuditTransationKeys.Clmn_Old_Qty),
                             NNEWQUANTITY = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Qty),
                             NOLDNETRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Net_Rte),
                             NNEWNETRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Net_Rte),
                             NOLDSUBBROKRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sub_Brok),
                             NNEWSUBBROKRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sub_Brok),
                             NOLDSUBBROKRATE1 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sub_Brok1),
                             NNEWSUBBROKRATE1 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sub_Brok1),
                             NOLDSUBBROKRATE2 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sub_Brok2),
                             NNEWSUBBROKRATE2 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sub_Brok2),
                             NOLDSUBBROKRATE3 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sub_Brok3),
                             NNEWSUBBROKRATE3 = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sub_Brok3),
                             NOLDBROKPERCONTRACT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Bro_Per_Cont),
                             NNEWBROKPERCONTRACT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Bro_Per_Cont),
                             NOLDPRODUCTCODE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Product_Code),
                             NNEWPRODUCTCODE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Product_Code),
                             NOLDINSTITUTIONALMARKER = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Instution_Mark),
                             NNEWINSTITUTIONALMARKER = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Instution_Mark),
                             COLDSQOFFEXCHANGE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Squaroff_Excng),
                             CNEWSQOFFEXCHANGE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Squaroff_Excng),
                             COLDCLEAREXCHCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Cler_Exchg_Code),
                             CNEWCLEAREXCHCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Cler_Exchg_Code),
                             COLDCLEARBOOKTYPECODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Clear_BookType_Code),
                             CNEWCLEARBOOKTYPECODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Clear_BookType_Code),
                             NOLDCLEARVALLAN = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Cler_Val),
                             NNEWCLEARVALLAN = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Clear_Val),
                             COLDSPECIALIND = BLLConverter.TryGetString(row, AuditTransationKeys.Old_Special_Ind),
                             CNEWSPECIALIND = BLLConverter.TryGetString(row, AuditTransationKeys.New_Special_Ind),
                             COLDSAUDATYPE = BLLConverter.TryGetString(row, AuditTransationKeys.Old_Sauda_Type),
                             CNEWSAUDATYPE = BLLConverter.TryGetString(row, AuditTransationKeys.New_Sauda_Type),
                             COLDSTERMINAL = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Terminal),
                             CNEWSTERMINAL = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Terminal),
                             NOLDDELQTY = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Del_Qty),
                             NNEWDELQTY = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Del_Qty),
                             NOLDORIGNALNO = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Originnal_No),
                             NNEWORIGNALNO = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Originnal_No),
                             NOLDDECREMENT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Decremate),
                             NNEWDECREMENT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Decremate),
                             NOLDHAVALA_RATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Hvl_Rte),
                             NNEWHAVALA_RATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Hvl_Rte),
                             NOLDOLDRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Old_Rte),
                             NNEWOLDRATE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Old_Rte),
                             COLDBRCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Branch_Code),
                             CNEWBRCODE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Branch_Code),
                             COLDBLOCKIDENTIFIER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Block_Ind),
                             CNEWBLOCKIDENTIFIER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Block_Ind),
                             DOLDSLBMEXPIRYDATE = BLLConverter.TryGetDateTime(row, AuditTransationKeys.Clmn_Old_Slbm_Expry_Date),
                             DNEWSLBMEXPIRYDATE = BLLConverter.TryGetDateTime(row, AuditTransationKeys.Clmn_New_Slbm_Expry_Date),
                             NOLDIGNORESAUDA = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Ignor_Sauda),
                             NNEWIGNORESAUDA = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Ignor_Sauda),
                             NOLDSEBIMTFOPENAMT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sebi_Opn_Amt),
                             NNEWSEBIMTFOPENAMT = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sebi_Opn_Amt),
                             NOLDSLBMROLLOVER = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Slbm_Roll_Over),
                             NNEWSLBMROLLOVER = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Slbm_Roll_Over),
                             COLDPARENTBROKER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Old_Perent_Broker),
                             CNEWPARENTBROKER = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_New_Perent_Broker),
                             NOLDSUBPRODUCTCODE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_Old_Sub_Product_Code),
                             NNEWSUBPRODUCTCODE = BLLConverter.TryGetdouble(row, AuditTransationKeys.Clmn_New_Sub_Product_Code),
                             CMODULE = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Module),
                             CINTERNALACTION = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Internalaction),
                             DMODDATE = BLLConverter.TryGetDateTime(row, AuditTransationKeys.Clmn_Moddate),
                             CLASTMODIFIEDBY = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Lastmodifiedby),
                             CMACHINEIP = BLLConverter.TryGetString(row, AuditTransationKeys.Clmn_Machineip)

                         }).ToList();

                // Returns one object per row, in the table's row order; this branch is reached
                // only when the table has at least one row.
                return absts;
            }
        }
        #endregion
    }
}
