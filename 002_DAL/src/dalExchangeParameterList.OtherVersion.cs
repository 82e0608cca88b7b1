/*
 * Saves a firm's whole exchange setup in one stored procedure call. SetExchangeParameter writes an
 * audit entry, then maps each model field onto a named procedure parameter. Blank text gets a
 * fallback chosen by the parameter's type: "Y" for text, "0.00" for Double and "0" for Int32. A
 * server timestamp and a fixed process mode are added, the command is executed, and the outcome
 * comes back as a string. The command is created and disposed within the one call, and no other
 * state changes after construction.
 */
using System;
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Data access for a broker's exchange setup. Each instance uses the database resolved for the
    /// user given to the constructor.
    /// </summary>
    public class dalExchangeParameterList:DalDispose
    {
        /// <summary>
        /// Assigned only in the constructor and read only by SetExchangeParameter.
        /// </summary>
        Database objDataBase;
        /// <summary>
        /// Passed to GetDatabase at construction and to each dalLDClassLibrary audit call.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// The database is looked up once here, so every later call on this instance goes to that
        /// user's database.
        /// </summary>
        public dalExchangeParameterList(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // Reads the property set on the line above, so swapping these two lines would pass
            // null to GetDatabase.
            objDataBase = DBHelper.GetDatabase(CurrUserObj);
        }


        /// <summary>
        /// Writes an audit entry, then saves every setup field through one stored procedure call.
        /// Failures inside the try are not rethrown. The caller gets either "Saved Successfully" or
        /// the exception's message, and must compare against that exact text to tell them apart. A
        /// null argument fails on the next lines and is reported the same way.
        /// </summary>
        public string SetExchangeParameter(getExchangeParameterList vExchangeParameterList)
        {
            // Every path through the try or the catch assigns this before the return, so the value
            // returned is always one of the two outcomes.
            string strResult = null;
            DbCommand objCommand = null;
            try
            {
                // Used as the audit option id on every call except when naspuniqueid is 2048.
                int iOptionFeatures = 8;
                // The trailing empty string adds nothing. For EXCHANGE "X" the text is "Setup
                // Name:X", and a null EXCHANGE gives "Setup Name:".
                string strDetails = "Setup Name:" + vExchangeParameterList.EXCHANGE +"";

                // When naspuniqueid is 2048, the audit call gets that value as its option id and a
                // literal two-quote string as details. Otherwise it gets option 8 and the setup
                // name. The audit runs before the command is built, so if it throws, the procedure
                // never runs and only the error text comes back.
                if (vExchangeParameterList.naspuniqueid == 2048)
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DAL.dalExchangeParameter.SetExchangeParameter", "''", vExchangeParameterList.naspuniqueid, "", "", "", 0, true, 1);
                else
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DAL.dalExchangeParameter.SetExchangeParameter", strDetails, iOptionFeatures, "", "", "", 0, true, 1);

                // The names added below must match the stored procedure's parameter names.
                // Renaming one here without changing the procedure breaks the call at execution
                // time.
                objCommand = objDataBase.GetStoredProcCommand(GetSPName.SET_EXCHANGE_PARAMETER_LIST);
                // Firm code, exchange and operation have no fallback and go through exactly as
                // supplied.
                objDataBase.AddInParameter(objCommand, "FIRM_CODE", DbType.String, vExchangeParameterList.FIRM_CODE);
                // The same EXCHANGE value also goes into the audit details text, so a null
                // exchange is both logged and bound as null.
                objDataBase.AddInParameter(objCommand, "EXCHANGE", DbType.String, vExchangeParameterList.EXCHANGE);
                objDataBase.AddInParameter(objCommand, "OPERATION", DbType.String, vExchangeParameterList.OPERATION);
                // From here on, a null or empty text field falls back to "Y". That includes fields
                // holding codes, IDs, names and contact details, not just yes/no switches.
                objDataBase.AddInParameter(objCommand, "RECONTRACT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.RECONTRACT) ? "Y": vExchangeParameterList.RECONTRACT);
                objDataBase.AddInParameter(objCommand, "REBILL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.REBILL) ? "Y" : vExchangeParameterList.REBILL);
                // Each of these text fields is tested on its own, so a partly filled model gets
                // "Y" only in the fields left blank.
                objDataBase.AddInParameter(objCommand, "MAINMEMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.MAINMEMBER) ? "Y" : vExchangeParameterList.MAINMEMBER);
                // A blank member code is stored as the single letter "Y", while a code such as
                // "A1" is sent as is.
                objDataBase.AddInParameter(objCommand, "CMEMBERCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CMEMBERCODE) ? "Y" : vExchangeParameterList.CMEMBERCODE);
                objDataBase.AddInParameter(objCommand, "AUTHSIGN1", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN1) ? "Y" : vExchangeParameterList.AUTHSIGN1);
                objDataBase.AddInParameter(objCommand, "AUTHSIGN2", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN2) ? "Y" : vExchangeParameterList.AUTHSIGN2);
                // The fallback only handles null or "", so a value of one space is sent unchanged.
                objDataBase.AddInParameter(objCommand, "SEBINO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.SEBINO) ? "Y" : vExchangeParameterList.SEBINO);
                objDataBase.AddInParameter(objCommand, "STAX", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAX) ? "Y" : vExchangeParameterList.STAX);
                // Charge and rate fields are bound as text under a Double type, and a blank one
                // falls back to "0.00". The text is only converted when the command runs. Text
                // that is not a number therefore surfaces as an error message from the catch, not
                // here.
                objDataBase.AddInParameter(objCommand, "DTTAX", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DTTAX) ? "0.00" : vExchangeParameterList.DTTAX);
                // Examples: null and "" both become "0.00", while "1.5" is sent as "1.5".
                objDataBase.AddInParameter(objCommand, "JTTAX", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.JTTAX) ? "0.00" : vExchangeParameterList.JTTAX);
                objDataBase.AddInParameter(objCommand, "OTHERCHARGE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.OTHERCHARGE) ? "0.00" : vExchangeParameterList.OTHERCHARGE);
                // STAMPON sits between two Double fields but is text, so its fallback is "Y". The
                // fallback follows each parameter's type, not its place in the list.
                objDataBase.AddInParameter(objCommand, "STAMPON", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAMPON) ? "Y" : vExchangeParameterList.STAMPON);
                objDataBase.AddInParameter(objCommand, "STAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.STAMPCHG) ? "0.00" : vExchangeParameterList.STAMPCHG);
                objDataBase.AddInParameter(objCommand, "CARRYTAXES", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CARRYTAXES) ? "Y" : vExchangeParameterList.CARRYTAXES);
                objDataBase.AddInParameter(objCommand, "SERVICEHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.SERVICEHEADER) ? "Y" : vExchangeParameterList.SERVICEHEADER);
                objDataBase.AddInParameter(objCommand, "TURNOVERHEADERJ", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.TURNOVERHEADERJ) ? "Y" : vExchangeParameterList.TURNOVERHEADERJ);
                objDataBase.AddInParameter(objCommand, "TURNOVERHEADERD", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.TURNOVERHEADERD) ? "Y" : vExchangeParameterList.TURNOVERHEADERD);
                objDataBase.AddInParameter(objCommand, "OTHERHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.OTHERHEADER) ? "Y" : vExchangeParameterList.OTHERHEADER);
                objDataBase.AddInParameter(objCommand, "STAMPHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAMPHEADER) ? "Y" : vExchangeParameterList.STAMPHEADER);
                // Examples: "" becomes "Y", while "X1" passes through.
                objDataBase.AddInParameter(objCommand, "DPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DPID) ? "Y" : vExchangeParameterList.DPID);
                objDataBase.AddInParameter(objCommand, "ROUNDOFFTAX", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.ROUNDOFFTAX) ? "Y" : vExchangeParameterList.ROUNDOFFTAX);
                objDataBase.AddInParameter(objCommand, "FAYEAR", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.FAYEAR) ? "Y" : vExchangeParameterList.FAYEAR);
                objDataBase.AddInParameter(objCommand, "FUTCLEARING", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.FUTCLEARING) ? "Y" : vExchangeParameterList.FUTCLEARING);
                objDataBase.AddInParameter(objCommand, "BADREALIZED", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.BADREALIZED) ? "Y" : vExchangeParameterList.BADREALIZED);
                objDataBase.AddInParameter(objCommand, "DPCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DPCODE) ? "Y" : vExchangeParameterList.DPCODE);
                objDataBase.AddInParameter(objCommand, "CDSLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CDSLDPID) ? "Y" : vExchangeParameterList.CDSLDPID);
                objDataBase.AddInParameter(objCommand, "CDSLDPCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CDSLDPCODE) ? "Y" : vExchangeParameterList.CDSLDPCODE);
                objDataBase.AddInParameter(objCommand, "BRKSERVINCL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.BRKSERVINCL) ? "Y" : vExchangeParameterList.BRKSERVINCL);
                objDataBase.AddInParameter(objCommand, "CLUBTRADE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CLUBTRADE) ? "Y" : vExchangeParameterList.CLUBTRADE);
                objDataBase.AddInParameter(objCommand, "CLUBLEVEL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CLUBLEVEL) ? "Y" : vExchangeParameterList.CLUBLEVEL);
                // PREFTOUSE is surrounded by text switch fields but is bound as Double, so its
                // fallback is "0.00".
                objDataBase.AddInParameter(objCommand, "PREFTOUSE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.PREFTOUSE) ? "0.00" : vExchangeParameterList.PREFTOUSE);
                objDataBase.AddInParameter(objCommand, "PCLUBTRADE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.PCLUBTRADE) ? "Y" : vExchangeParameterList.PCLUBTRADE);
                objDataBase.AddInParameter(objCommand, "NDERTRANCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERTRANCHG) ? "0.00" : vExchangeParameterList.NDERTRANCHG);
                objDataBase.AddInParameter(objCommand, "NDERSTAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERSTAMPCHG) ? "0.00" : vExchangeParameterList.NDERSTAMPCHG);
                objDataBase.AddInParameter(objCommand, "NDERTOT", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERTOT) ? "0.00" : vExchangeParameterList.NDERTOT);
                // These three are text with a "Y" fallback, while the NDERTRANCHG, NDERSTAMPCHG
                // and NDERTOT values above are Double with "0.00".
                objDataBase.AddInParameter(objCommand, "LDERTRANRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERTRANRS) ? "Y" : vExchangeParameterList.LDERTRANRS);
                objDataBase.AddInParameter(objCommand, "LDERSTAMPRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERSTAMPRS) ? "Y" : vExchangeParameterList.LDERSTAMPRS);
                objDataBase.AddInParameter(objCommand, "LDERTOTRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERTOTRS) ? "Y" : vExchangeParameterList.LDERTOTRS);
                objDataBase.AddInParameter(objCommand, "CBLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CBLDPID) ? "Y" : vExchangeParameterList.CBLDPID);
                objDataBase.AddInParameter(objCommand, "LENABLEADDITION", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LENABLEADDITION) ? "Y" : vExchangeParameterList.LENABLEADDITION);
                objDataBase.AddInParameter(objCommand, "DSTAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DSTAMPCHG) ? "0.00" : vExchangeParameterList.DSTAMPCHG);
                objDataBase.AddInParameter(objCommand, "LCONTBILLCOMBINE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LCONTBILLCOMBINE) ? "Y" : vExchangeParameterList.LCONTBILLCOMBINE);
                objDataBase.AddInParameter(objCommand, "LAUTOCREATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LAUTOCREATE) ? "Y" : vExchangeParameterList.LAUTOCREATE);
                objDataBase.AddInParameter(objCommand, "LOPTTURN", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LOPTTURN) ? "Y" : vExchangeParameterList.LOPTTURN);
                objDataBase.AddInParameter(objCommand, "LPRINTBALANCE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LPRINTBALANCE) ? "Y" : vExchangeParameterList.LPRINTBALANCE);
                objDataBase.AddInParameter(objCommand, "LAUTOSCRIPCREATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LAUTOSCRIPCREATE) ? "Y" : vExchangeParameterList.LAUTOSCRIPCREATE);
                objDataBase.AddInParameter(objCommand, "CCDSLPRINCIPAL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCDSLPRINCIPAL) ? "Y" : vExchangeParameterList.CCDSLPRINCIPAL);
                objDataBase.AddInParameter(objCommand, "CNSDLCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CNSDLCMBPID) ? "Y" : vExchangeParameterList.CNSDLCMBPID);
                objDataBase.AddInParameter(objCommand, "COTHERCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.COTHERCMBPID) ? "Y" : vExchangeParameterList.COTHERCMBPID);
                objDataBase.AddInParameter(objCommand, "LTAXESONMARKET", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LTAXESONMARKET) ? "Y" : vExchangeParameterList.LTAXESONMARKET);
                objDataBase.AddInParameter(objCommand, "LALLOWCUSTODIANMARKUP", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LALLOWCUSTODIANMARKUP) ? "Y" : vExchangeParameterList.LALLOWCUSTODIANMARKUP);
                objDataBase.AddInParameter(objCommand, "CSERVICETAXREGISTRATIONNUMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSERVICETAXREGISTRATIONNUMBER) ? "Y" : vExchangeParameterList.CSERVICETAXREGISTRATIONNUMBER);
                objDataBase.AddInParameter(objCommand, "CEARLYPAYINNO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CEARLYPAYINNO) ? "Y" : vExchangeParameterList.CEARLYPAYINNO);
                objDataBase.AddInParameter(objCommand, "CINTTERMINAL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CINTTERMINAL) ? "Y" : vExchangeParameterList.CINTTERMINAL);
                objDataBase.AddInParameter(objCommand, "LIGNOREEXTRATAXESONCLOSEOUT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LIGNOREEXTRATAXESONCLOSEOUT) ? "Y" : vExchangeParameterList.LIGNOREEXTRATAXESONCLOSEOUT);
                // NBATID is bound as Double, so a blank value becomes "0.00" rather than "Y".
                objDataBase.AddInParameter(objCommand, "NBATID", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NBATID) ? "0.00" : vExchangeParameterList.NBATID);
                objDataBase.AddInParameter(objCommand, "CCDSLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCDSLDPID) ? "Y" : vExchangeParameterList.CCDSLDPID);
                objDataBase.AddInParameter(objCommand, "NSTTEXCASHJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXCASHJOB) ? "0.00" : vExchangeParameterList.NSTTEXCASHJOB);
                objDataBase.AddInParameter(objCommand, "NSTTEXCASHDEL", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXCASHDEL) ? "0.00" : vExchangeParameterList.NSTTEXCASHDEL);
                objDataBase.AddInParameter(objCommand, "NSTTEXFUTJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXFUTJOB) ? "0.00" : vExchangeParameterList.NSTTEXFUTJOB);
                objDataBase.AddInParameter(objCommand, "CSTTCASHDELHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTCASHDELHEADER) ? "Y" : vExchangeParameterList.CSTTCASHDELHEADER);
                objDataBase.AddInParameter(objCommand, "CSTTCASHJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTCASHJOBHEADER) ? "Y" : vExchangeParameterList.CSTTCASHJOBHEADER);
                objDataBase.AddInParameter(objCommand, "CSTTDERJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTDERJOBHEADER) ? "Y" : vExchangeParameterList.CSTTDERJOBHEADER);
                objDataBase.AddInParameter(objCommand, "LODDLOTDELCHARGE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LODDLOTDELCHARGE) ? "Y" : vExchangeParameterList.LODDLOTDELCHARGE);
                // NTMINUS is bound as text and falls back to "Y".
                objDataBase.AddInParameter(objCommand, "NTMINUS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.NTMINUS) ? "Y" : vExchangeParameterList.NTMINUS);
                objDataBase.AddInParameter(objCommand, "LGLOBALMARGINSEPERATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LGLOBALMARGINSEPERATE) ? "Y" : vExchangeParameterList.LGLOBALMARGINSEPERATE);
                objDataBase.AddInParameter(objCommand, "CMAPINID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CMAPINID) ? "Y" : vExchangeParameterList.CMAPINID);
                objDataBase.AddInParameter(objCommand, "DIRECTOR1", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR1) ? "Y" : vExchangeParameterList.DIRECTOR1);
                objDataBase.AddInParameter(objCommand, "DIRECTOR2", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR2) ? "Y" : vExchangeParameterList.DIRECTOR2);
                objDataBase.AddInParameter(objCommand, "DIRECTOR3", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR3) ? "Y" : vExchangeParameterList.DIRECTOR3);
                objDataBase.AddInParameter(objCommand, "DIRECTOR4", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR4) ? "Y" : vExchangeParameterList.DIRECTOR4);
                objDataBase.AddInParameter(objCommand, "DIRECTOR5", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR5) ? "Y" : vExchangeParameterList.DIRECTOR5);
                objDataBase.AddInParameter(objCommand, "AUTHSIGN3", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN3) ? "Y" : vExchangeParameterList.AUTHSIGN3);
                objDataBase.AddInParameter(objCommand, "AUTHSIGN4", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN4) ? "Y" : vExchangeParameterList.AUTHSIGN4);
                objDataBase.AddInParameter(objCommand, "STAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.STAMPOCHG) ? "0.00" : vExchangeParameterList.STAMPOCHG);
                objDataBase.AddInParameter(objCommand, "DSTAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DSTAMPOCHG) ? "0.00" : vExchangeParameterList.DSTAMPOCHG);
                objDataBase.AddInParameter(objCommand, "NDERSTAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERSTAMPOCHG) ? "0.00" : vExchangeParameterList.NDERSTAMPOCHG);
                objDataBase.AddInParameter(objCommand, "LIGNOREBILLCHARGES", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LIGNOREBILLCHARGES) ? "Y" : vExchangeParameterList.LIGNOREBILLCHARGES);
                objDataBase.AddInParameter(objCommand, "NOPTTOT", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NOPTTOT) ? "0.00" : vExchangeParameterList.NOPTTOT);
                objDataBase.AddInParameter(objCommand, "LBOOKEQUALBROKERAGE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LBOOKEQUALBROKERAGE) ? "Y" : vExchangeParameterList.LBOOKEQUALBROKERAGE);
                objDataBase.AddInParameter(objCommand, "CFMCMEMBERSHIP", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CFMCMEMBERSHIP) ? "Y" : vExchangeParameterList.CFMCMEMBERSHIP);
                objDataBase.AddInParameter(objCommand, "LTRADINGMEMBEREXIST", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LTRADINGMEMBEREXIST) ? "Y" : vExchangeParameterList.LTRADINGMEMBEREXIST);
                objDataBase.AddInParameter(objCommand, "NCESSCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NCESSCHARGES) ? "0.00" : vExchangeParameterList.NCESSCHARGES);
                // This parameter and the next are Int32, so their blank fallback is "0" rather
                // than "0.00", and whole-number text is expected. For example, "2" is sent as "2".
                objDataBase.AddInParameter(objCommand, "NSERVTAXONTURN", DbType.Int32, string.IsNullOrEmpty(vExchangeParameterList.NSERVTAXONTURN) ? "0" : vExchangeParameterList.NSERVTAXONTURN);
                objDataBase.AddInParameter(objCommand, "NSERVTAXONOTHERS", DbType.Int32, string.IsNullOrEmpty(vExchangeParameterList.NSERVTAXONOTHERS) ? "0" : vExchangeParameterList.NSERVTAXONOTHERS);
                objDataBase.AddInParameter(objCommand, "CCOMPLIANCEOFFICER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPLIANCEOFFICER) ? "Y" : vExchangeParameterList.CCOMPLIANCEOFFICER);
                objDataBase.AddInParameter(objCommand, "CCOMPLIANCEEMAILID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPLIANCEEMAILID) ? "Y" : vExchangeParameterList.CCOMPLIANCEEMAILID);
                objDataBase.AddInParameter(objCommand, "CCOMPALIANCECONTACT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPALIANCECONTACT) ? "Y" : vExchangeParameterList.CCOMPALIANCECONTACT);
                objDataBase.AddInParameter(objCommand, "CEXCHANGEEMAILID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CEXCHANGEEMAILID) ? "Y" : vExchangeParameterList.CEXCHANGEEMAILID);
                // The stamp is the local server clock when the parameters are built, not UTC, and
                // the caller cannot supply it.
                objDataBase.AddInParameter(objCommand, "DDATETIME", DbType.DateTime, System.DateTime.Now);
                // This method always sends process mode 1.
                objDataBase.AddInParameter(objCommand, "NPROCESSMODE", DbType.Int32, 1);
                // Blank VAT charges fall back to "0.00", while the VAT header below falls back to
                // "Y".
                objDataBase.AddInParameter(objCommand, "NVATCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NVATCHARGES) ? "0.00" : vExchangeParameterList.NVATCHARGES);
                objDataBase.AddInParameter(objCommand, "CVATHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CVATHEADER) ? "Y" : vExchangeParameterList.CVATHEADER);
                objDataBase.AddInParameter(objCommand, "CSQOFFCTCLTERMINALID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSQOFFCTCLTERMINALID) ? "Y" : vExchangeParameterList.CSQOFFCTCLTERMINALID);
                objDataBase.AddInParameter(objCommand, "NSTTEXOPTJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXOPTJOB) ? "0.00" : vExchangeParameterList.NSTTEXOPTJOB);
                objDataBase.AddInParameter(objCommand, "CSTTOPTJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTOPTJOBHEADER) ? "Y" : vExchangeParameterList.CSTTOPTJOBHEADER);
                objDataBase.AddInParameter(objCommand, "NSTTEQORIENTED", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEQORIENTED) ? "0.00" : vExchangeParameterList.NSTTEQORIENTED);
                objDataBase.AddInParameter(objCommand, "CSTTEQORIENTEDHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTEQORIENTEDHEADER) ? "Y" : vExchangeParameterList.CSTTEQORIENTEDHEADER);
                objDataBase.AddInParameter(objCommand, "NAGRIFUTURESCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NAGRIFUTURESCHARGES) ? "0.00" : vExchangeParameterList.NAGRIFUTURESCHARGES);
                // These bond stamp values are numeric on the model and are formatted to two
                // decimals before binding. For example, 7.126 is sent as "7.13" and 5 as "5.00".
                // No blank check is needed because a numeric value is never empty.
                objDataBase.AddInParameter(objCommand, "NBondJobStampCharges", DbType.Double, vExchangeParameterList.NBondJobStampCharges.ToString("F2"));
                // The "F2" format uses the current thread culture, so the decimal separator in the
                // text follows that culture.
                objDataBase.AddInParameter(objCommand, "NBondDeliveryStampCharges", DbType.Double, vExchangeParameterList.NBondDeliveryStampCharges.ToString("F2"));
                objDataBase.AddInParameter(objCommand, "NBondJobStampOCharges", DbType.Double, vExchangeParameterList.NBondJobStampOCharges.ToString("F2"));
                objDataBase.AddInParameter(objCommand, "NBondDeliveryStampOCharges", DbType.Double, vExchangeParameterList.NBondDeliveryStampOCharges.ToString("F2"));
                // This one keeps three decimals instead of two. For example, 0.12345 is sent as
                // "0.123" and 0.2 as "0.200".
                objDataBase.AddInParameter(objCommand, "NKrishiKalyanCess", DbType.Double, vExchangeParameterList.NKrishiKalyanCess.ToString("F3"));
                // These account and pool identifiers are text, so a blank one becomes "Y".
                objDataBase.AddInParameter(objCommand, "CSLBMEARLYPAYINACCNUMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMEARLYPAYINACCNUMBER) ? "Y" : vExchangeParameterList.CSLBMEARLYPAYINACCNUMBER);
                objDataBase.AddInParameter(objCommand, "CSLBMCDSLPOOLACCOUNT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMCDSLPOOLACCOUNT) ? "Y" : vExchangeParameterList.CSLBMCDSLPOOLACCOUNT);
                objDataBase.AddInParameter(objCommand, "NSTTRIGHTSORIENTED", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTRIGHTSORIENTED) ? "0.00" : vExchangeParameterList.NSTTRIGHTSORIENTED);
                objDataBase.AddInParameter(objCommand, "CSTTRIGHTSORIENTEDHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTRIGHTSORIENTEDHEADER) ? "Y" : vExchangeParameterList.CSTTRIGHTSORIENTEDHEADER);
                objDataBase.AddInParameter(objCommand, "CSLBMCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMCMBPID) ? "Y" : vExchangeParameterList.CSLBMCMBPID);
                // Passed through as is, with no blank fallback.
                objDataBase.AddInParameter(objCommand, "CMTMIndicator", DbType.Int32, vExchangeParameterList.CMTMIndicator);
                // A blank options stamp charge is sent as "0.00".
                objDataBase.AddInParameter(objCommand, "nOptionsStampcharges", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.nOptionsStampcharges) ? "0.00" : vExchangeParameterList.nOptionsStampcharges);
                objDataBase.AddInParameter(objCommand, "Cpcmid", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.Cpcmid) ? "Y" : vExchangeParameterList.Cpcmid);
                // Unlike the earlier charge fields, these values are wrapped in Convert.ToString.
                // The blank check still sends "0.00" when the value is null or empty.
                objDataBase.AddInParameter(objCommand, "NRIGHTSTOCHARGE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NRIGHTSTOCHARGE) ? "0.00" : Convert.ToString(vExchangeParameterList.NRIGHTSTOCHARGE));
                objDataBase.AddInParameter(objCommand, "NNIFTYTOCHARGE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NNIFTYTOCHARGE) ? "0.00" : Convert.ToString(vExchangeParameterList.NNIFTYTOCHARGE));
                objDataBase.AddInParameter(objCommand, "NCOMMODITYDELCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NCOMMODITYDELCHG) ? "0.00" : Convert.ToString(vExchangeParameterList.NCOMMODITYDELCHG));
                // These account and ID fields follow the text rule, so a blank value is stored as
                // "Y".
                objDataBase.AddInParameter(objCommand, "CTMPANNO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CTMPANNO) ? "Y" : vExchangeParameterList.CTMPANNO);
                objDataBase.AddInParameter(objCommand, "CCMPANNO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCMPANNO) ? "Y" : vExchangeParameterList.CCMPANNO);
                objDataBase.AddInParameter(objCommand, "CCMDEMATACCNO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCMDEMATACCNO) ? "Y" : vExchangeParameterList.CCMDEMATACCNO);
                objDataBase.AddInParameter(objCommand, "CPCMCDSLID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CPCMCDSLID) ? "Y" : vExchangeParameterList.CPCMCDSLID);
                objDataBase.AddInParameter(objCommand, "INOFSSTAMP", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.INOFSSTAMP) ? "0.00" : Convert.ToString(vExchangeParameterList.INOFSSTAMP));
                objDataBase.AddInParameter(objCommand, "INTAKEOVERSTAMP", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.INTAKEOVERSTAMP) ? "0.00" : Convert.ToString(vExchangeParameterList.INTAKEOVERSTAMP));
                // This is the only field checked with IsNullOrWhiteSpace, so "   " also becomes
                // "Y" here. Every other text field above would pass whitespace through unchanged.
                objDataBase.AddInParameter(objCommand, "crbbrokerid", DbType.String, string.IsNullOrWhiteSpace(vExchangeParameterList.crbbrokerid) ? "Y" : vExchangeParameterList.crbbrokerid);
                // The rows-affected count is not checked.
                int sExeCutedRow = objDataBase.ExecuteNonQuery(objCommand);
                // Success is reported whenever execution returns without throwing, including when
                // the procedure changed no rows.
                strResult = "Saved Successfully";

            }
            catch (System.Exception ex)
            {

                // Only the message is kept. The exception type, inner exception and stack trace
                // are not returned to the caller.
                strResult = ex.Message;
            }
            finally
            {
                // The command is still null if the audit call or command creation threw, so the
                // null check keeps the finally block itself from throwing.
                if (objCommand != null)
                    objCommand.Dispose();
            }
            // Returns "Saved Successfully" or an exception message, never anything else.
            return strResult;
        }

    }
}
