/*
 * Builds the client list for institutional confirmation Excel generation and fetches one client's
 * report rows. The constructor opens a connection on the class's own ldclasslibrary, and both
 * public methods pass that object to DBConnection.Kill in their finally blocks. InstXLSGetClient
 * first writes an option history entry, then joins BoltonweborderedAPI fragments into one query: a
 * cash-client part, a UNION with an F&O part, then a family part, each bound to the user's firm
 * number. Instexcelreport hands the selected client's code and cash and F&O flags, with the shared
 * library object, to an external generator and raises any error text it leaves.
 */
#region Namespace Declaration

using System;
using System.Data;
using Ldcommon;
using Model;

#endregion

namespace DAL
{
    /// <summary>
    /// Common for FII and DII on demand contract Excel generation 
    /// </summary>
    public class dalInstutionalXLSConfirmation : DalDispose
    {
        #region Class Level Variable Declaration

        /// <summary>
        /// Supplies the firm number placed in each WHERE part of the query, and is passed to every
        /// dalLDClassLibrary created here.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the library's error text after Instexcelreport's generator call, read just before
        /// the error check.
        /// </summary>
        private string lcErrormessage;
        /// <summary>
        /// The library object that carries this instance's connection: it is opened in the
        /// constructor, passed to the report generator, and handed to DBConnection.Kill after each
        /// call.
        /// </summary>
        private ldclasslibrary lsysldclasslibrary = null;

        #endregion


        /// <summary>
        /// Constructor to get userinfo
        /// </summary>
        /// <param name="vCurrUserObj">Gets current user detail</param>
        public dalInstutionalXLSConfirmation(modUser vCurrUserObj)
        {
            // The library must exist before Initconnection, since the connection is set up on this
            // instance.
            lsysldclasslibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, lsysldclasslibrary, string.Empty);
        }

        /// <summary>
        /// This method gets the client list
        /// </summary>
        /// <param name="tcClientFilter">Gets the client filter</param>
        /// <param name="tdTransactiondate">Gets the transaction date</param>
        /// <param name="tnAnglselection">Gets the selection</param>
        /// <param name="tcContractselfilter">Gets the contract select filter</param>
        /// <param name="tcCashclientfilter">Gets the cash client filter</param>
        /// <param name="tcfoclientfilter">Gets the f&o client filter</param>
        /// <param name="tnClearingmethod">Gets the selected clearing method</param>
        /// <returns>Returns data table containing the client list to be generated</returns>
        public DataTable InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
        {
            try
            {
                // These four values form the history payload.
                string lcServicename = BoltonweborderedAPI.ServiceNameGetlist;
                string lcTransactiondate = tdTransactiondate.ToString(BoltonweborderedAPI.DateFormats);
                string lcContractselectionvalue = BoltonweborderedAPI.GetChk1InContractselection;
                // Quotes are stripped from the filter and it is trimmed, so a filter of " 'ABC' "
                // becomes "ABC"; null or whitespace gives an empty string.
                string lcClientFilter = string.IsNullOrWhiteSpace(tcClientFilter)
                    ? string.Empty
                    : tcClientFilter.Replace(BoltonweborderedAPI.DoubleQuoteStr, string.Empty).
                        Replace(BoltonweborderedAPI.SingleQuoteStr, string.Empty).Trim();

                // The parts are joined with no separator between them.
                string lcDataJson = lcServicename + lcTransactiondate + lcContractselectionvalue + lcClientFilter;
                
                string lcUserIdentity = BoltonweborderedAPI.AldeRia;
                int lnOptioncode = 1745;
                var ldalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the query runs, so it is recorded even when
                // the query later fails.
                ldalLDClassLibrary.OptionHistory(lcUserIdentity, lcDataJson, lnOptioncode, BoltonweborderedAPI.StringEmpty, string.Empty,
                    string.Empty, 0, true, 1);
                DataTable ldtReturn = new DataTable();
                string lcQuery = string.Empty;
                // A null or empty cash filter is replaced by a fixed BoltonweborderedAPI fragment
                // before it is appended to the cash condition.
                if (string.IsNullOrEmpty(tcCashclientfilter))
                    tcCashclientfilter = BoltonweborderedAPI.ErrorString;
                // The F&O filter gets the same treatment, using a different fixed fragment.
                if (string.IsNullOrEmpty(tcfoclientfilter))
                    tcfoclientfilter = BoltonweborderedAPI.Error;
                lcQuery = string.Empty;
                // Binding client list based on cash and fno by using particular client code
                lcQuery += BoltonweborderedAPI.StringBegin;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCLIENT;
                lcQuery += BoltonweborderedAPI.InstXLSSelectFAMILIYCODE; 
                lcQuery += BoltonweborderedAPI.InstXLSSelectMOBILE_PAGER; 
                lcQuery += BoltonweborderedAPI.InstXLSSelectEMAIL_ID1; 
                lcQuery += BoltonweborderedAPI.InstXLSSelectINSTITUTE_TYPE;
                lcQuery += BoltonweborderedAPI.InstXLSSelectTRADINGLIMIT;
                lcQuery += BoltonweborderedAPI.InstXLSSelectFAMILY_TRADELIMIT;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCASH_TRADELIMIT;
                lcQuery += BoltonweborderedAPI.InstXLSSelectFO_TRADELIMIT;
                lcQuery += BoltonweborderedAPI.InstXLSSelectADDRESS;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCITY; 
                lcQuery += BoltonweborderedAPI.InstXLSSelectCITIZENSHIP;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCONTACTPERSON;
                lcQuery += BoltonweborderedAPI.InstXLSSelectINTITUTIONNAME;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCASHBROKERAGE;
                lcQuery += BoltonweborderedAPI.InstXLSSelectFOBROKERAGE;
                lcQuery += BoltonweborderedAPI.InstXLSSelectCATEGORY;
                lcQuery += BoltonweborderedAPI.InstXLSSelectPINCODE;
                lcQuery += BoltonweborderedAPI.InstXLSSelectTELEPHONE;
                // Clearing method 1 adds the Tag1201 column. Any other value, including 0, adds
                // the traded-quantity column instead.
                if (tnClearingmethod == 1)
                    lcQuery += BoltonweborderedAPI.ClientonboardingSelectTag1201;
                else
                    lcQuery += BoltonweborderedAPI.ContractSelectTradedqty; 
                lcQuery += BoltonweborderedAPI.InstXLSSelectCOMMENTS;
                lcQuery += BoltonweborderedAPI.InstXLSFROMClientmaster;
                // The firm number sits between the WHERE fragment and its closing fragment, so
                // only this firm's cash clients are selected.
                lcQuery += BoltonweborderedAPI.InstXLSWHERECONDITION  + CurrUserObj.FirmNumber  + BoltonweborderedAPI.InstXLSFirmClose;
                lcQuery += BoltonweborderedAPI.InstXLSFANDCF + tcCashclientfilter;
                // Everything after this UNION forms the F&O half of the query, built from the F&O
                // client master.
                lcQuery += BoltonweborderedAPI.InstXLSUNION;
                lcQuery += BoltonweborderedAPI.InstXLSFOSelectPart1;
                lcQuery += BoltonweborderedAPI.InstXLSFOSelectPart2;
                lcQuery += BoltonweborderedAPI.InstXLSFOSelectPart3;
                lcQuery += BoltonweborderedAPI.InstXLSFOSelectPart4;
                // This repeats the clearing-method choice from the cash half, so both halves of
                // the UNION get the same kind of column in the same place.
                if (tnClearingmethod == 1)
                    lcQuery += BoltonweborderedAPI.InstXLSFOSelectTag1201; 
                else
                    lcQuery += BoltonweborderedAPI.InstXLSFOSelectTradedqty;
                lcQuery += BoltonweborderedAPI.InstXLSFOSelectCOMMENTS;
                lcQuery += BoltonweborderedAPI.InstXLSFROMFOClientmaster;
                lcQuery += BoltonweborderedAPI.InstXLSFOWHERECONDITION  + CurrUserObj.FirmNumber  + BoltonweborderedAPI.InstXLSFirmClose;
                lcQuery += BoltonweborderedAPI.InstXLSFOANDCF + tcfoclientfilter;
                // A third UNION part adds family rows, again bound to the user's firm number.
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYUNION;
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYWHERECONDITION  + CurrUserObj.FirmNumber  + BoltonweborderedAPI.InstXLSFAMILYFirmClose;
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYPart1;
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYPart2;
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYPart3;
                lcQuery += BoltonweborderedAPI.InstXLSFAMILYPart4;
                // The caller's client filter is appended as passed, after the family fragments.
                lcQuery += BoltonweborderedAPI.ClientonboardingAndClientfilter  + tcClientFilter;
                lcQuery += BoltonweborderedAPI.StringEnd;
                // The finished text runs through a new dalLDClassLibrary, not through
                // lsysldclasslibrary, and its table is returned directly.
                ldtReturn = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true);
                return ldtReturn;
            }
            finally
            {
                // This runs whether the query succeeds or throws.
                DBConnection.Kill(lsysldclasslibrary);
            }
        }


        /// <summary>
        /// This method gets the FII & DII client detail
        /// </summary>
        /// <param name="vFIISelected">Gets the selected client object</param>
        /// <param name="tdTransactiondate">Gets the transaction date</param>
        /// <param name="tnAnglselection">Gets the selection code</param>
        /// <param name="tcContractselfilter">Gets the contract select filter</param>
        /// <param name="tcFamilyfilter">Gets the family code filter</param>
        /// <param name="tcCashclientfilter">Gets the cash client filter</param>
        /// <param name="tcfoclientfilter">Gets the f&o client filter</param>
        /// <param name="tcMainString">Gets the main filter string</param>
        /// <param name="tnGeneratebyfamily">Gets the contract generationby family flag</param>
        /// <returns>Returns the complete FII & DII client data for the report</returns>
        public DataTable Instexcelreport(getFIIXLSClientDetail vFIISelected, DateTime tdTransactiondate,
            int tnAnglselection, string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter,
            string tcMainString, int tnGeneratebyfamily)
        {
            try
            {
                DataTable ldtReturnDataTable = new DataTable();
                // The rows come from this generator, and this class adds only the error check.
                Institutionondemandexcel.Instexcelgenerate lsysMethodcalls = new Institutionondemandexcel.Instexcelgenerate();
                Ldcommon.ldclasslibrary lsysAddonclasslibrary = new Ldcommon.ldclasslibrary();
                // The client's code and its CASHEXIST and FOEXIST flags come from the selected
                // object. The remaining arguments are passed on unchanged, together with the
                // shared library that holds the connection.
                ldtReturnDataTable = lsysMethodcalls.Instexcelreport(lsysldclasslibrary, vFIISelected.CLIENTCODE,
                    vFIISelected.CASHEXIST, vFIISelected.FOEXIST, tdTransactiondate, tnAnglselection, tcContractselfilter, tcFamilyfilter,
                    tcCashclientfilter, tcfoclientfilter, tcMainString, tnGeneratebyfamily);


                    // Handle any error from the source program
                    lcErrormessage = lsysldclasslibrary.gcErrormessage;
                // HasError puts the reason into this buffer, and that reason, not the raw message,
                // becomes the exception text.
                string lcReasonBuffer = string.Empty;
                if (ErrorHelper.HasError(lcErrormessage, out lcReasonBuffer))
                    throw new Exception(lcReasonBuffer);
                return ldtReturnDataTable;
            }
            finally
            {
                // The connection is passed to Kill even when the generator or the error check
                // throws.
                DBConnection.Kill(lsysldclasslibrary);
            }
        }
    }
}
