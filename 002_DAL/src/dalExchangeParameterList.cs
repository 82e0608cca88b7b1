/*
 * Saves one set of exchange parameters. It writes a history entry and then runs the
 * SPADD_EXCHG_PARAM01 stored procedure with over a hundred named inputs. The constructor stores
 * the current user and uses it to get the Database object that every later command goes through,
 * so an instance must exist before SetExchangeParameter is called. SetExchangeParameter chooses
 * one of two history calls, builds the procedure command from the incoming object and executes it.
 * Empty text fields become "N" and empty numeric fields become "0" on the way in. Any exception is
 * turned into its message and returned in place of "Success", and the command is disposed on every
 * path.
 */
#region IMPORTED NAMESPACES

using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using Model;

#endregion

namespace DAL
{
    /// <summary>
    /// Each instance is tied to the user passed at construction, because the database handle is
    /// resolved once from that user and reused for every call on the instance.
    /// </summary>
    public class dalExchangeParameterList
    {
        /// <summary>
        /// Database handle from DBHelper.GetDatabase for the current user. It creates the stored
        /// procedure command, binds its parameters and executes it, so all work in this class runs
        /// against the database chosen for that user.
        /// </summary>
        private Database ldDB;
        /// <summary>
        /// Backing store for CurrUserObj. It is also passed on to dalLDClassLibrary so the history
        /// entry is written under the same user as the main insert.
        /// </summary>
        private modUser vCurrUserObj;
        /// <summary>
        /// Takes the logged-in user object, which decides which database this instance talks to.
        /// </summary>
        public dalExchangeParameterList(modUser vCurrUserObj)
        {
            // The user must be assigned before the next line, since GetDatabase reads it through
            // CurrUserObj; reversing the two lines would pass the previous field value instead of
            // the new user.
            this.CurrUserObj = vCurrUserObj;
            this.ldDB = DBHelper.GetDatabase(this.CurrUserObj);
        }

        /// <summary>
        /// Private wrapper over vCurrUserObj, used internally both to resolve the database and to
        /// build the history helper.
        /// </summary>
        private modUser CurrUserObj { get => this.vCurrUserObj; set => this.vCurrUserObj = value; }

        /// <summary>
        /// Inserts the parameters held in vExchangeParameterList and reports the outcome as a
        /// string. It returns "Success" when the procedure ran without an exception, and otherwise
        /// the exception's message. Callers must therefore compare the text rather than catch
        /// anything. A null argument fails on the next lines with a null reference, and that
        /// message is what comes back.
        /// </summary>
        public string SetExchangeParameter(getExchangeParameterList vExchangeParameterList)
        {
            // Stays null only if neither the success path nor the catch assigns it, which cannot
            // happen here; every path through the try sets it.
            string result = null;

            // Declared outside the try so the finally block can see it. It stays null if an
            // exception occurs before GetStoredProcCommand returns, which is why the finally
            // checks it.
            DbCommand cmd = null;

            try
            {
                // Fixed value passed as the user id argument of the general history call below,
                // not taken from CurrUserObj.
                int vUserid = 8;
                // Text for the general history entry; for example, with EXCHANGE "ABC" it reads
                // "Exchange Parameter : ABC Add Exchange Parameter".
                string Desc = "Exchange Parameter : " + vExchangeParameterList.EXCHANGE + " Add Exchange Parameter";

                // Chooses between two history calls. When naspuniqueid is 2048, fixed codes are
                // used and naspuniqueid goes where the other branch passes vUserid. Any other
                // value takes the general "HISTORY" entry built from Desc. Both calls run before
                // the stored procedure, so a history entry is attempted even if the insert later
                // fails. If the history call throws, the procedure is never run and that message
                // is returned.
                if (vExchangeParameterList.naspuniqueid == 2048)
                {
                    // A fresh dalLDClassLibrary is built for each call with the same user, so the
                    // history goes through that user's context as well.
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("CMF001", "Mtf012n_Mem", vExchangeParameterList.naspuniqueid, "New", "", "", 0, true);
                }
                else 
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory("HISTORY", Desc.ToString(), vUserid, "New", "", "", 0, true);

                // The parameter names added below must match the procedure's declared parameters,
                // since they are bound by name.
                cmd = ldDB.GetStoredProcCommand("SPADD_EXCHG_PARAM01");
                // FIRM_CODE, EXCHANGE and OPERATION are passed through with no default. An empty
                // or null value reaches the procedure unchanged, unlike every text field after
                // them.
                ldDB.AddInParameter(cmd, "FIRM_CODE", DbType.String, vExchangeParameterList.FIRM_CODE);
                ldDB.AddInParameter(cmd, "EXCHANGE", DbType.String, vExchangeParameterList.EXCHANGE);
                ldDB.AddInParameter(cmd, "OPERATION", DbType.String, vExchangeParameterList.OPERATION);
                // From here on, a text field that is null or empty is sent as "N" rather than as
                // null, so the procedure never receives a null for these columns. For example, an
                // empty RECONTRACT is stored as "N", while "Y" passes through unchanged.
                ldDB.AddInParameter(cmd, "RECONTRACT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.RECONTRACT) ? "N" : vExchangeParameterList.RECONTRACT);
                ldDB.AddInParameter(cmd, "REBILL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.REBILL) ? "N" : vExchangeParameterList.REBILL);
                ldDB.AddInParameter(cmd, "MAINMEMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.MAINMEMBER) ? "N" : vExchangeParameterList.MAINMEMBER);
                ldDB.AddInParameter(cmd, "CMEMBERCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CMEMBERCODE) ? "N" : vExchangeParameterList.CMEMBERCODE);
                ldDB.AddInParameter(cmd, "AUTHSIGN1", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN1) ? "N" : vExchangeParameterList.AUTHSIGN1);
                ldDB.AddInParameter(cmd, "AUTHSIGN2", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN2) ? "N" : vExchangeParameterList.AUTHSIGN2);
                ldDB.AddInParameter(cmd, "SEBINO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.SEBINO) ? "N" : vExchangeParameterList.SEBINO);
                ldDB.AddInParameter(cmd, "STAX", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAX) ? "N" : vExchangeParameterList.STAX);
                // Numeric fields are held as strings on the model and typed here as Double. When
                // empty they are sent as "0", so an empty DTTAX becomes 0. A non-numeric string is
                // not checked here. Any conversion failure happens inside the try and comes back
                // as the returned message.
                ldDB.AddInParameter(cmd, "DTTAX", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DTTAX) ? "0" : vExchangeParameterList.DTTAX);
                ldDB.AddInParameter(cmd, "JTTAX", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.JTTAX) ? "0" : vExchangeParameterList.JTTAX);
                ldDB.AddInParameter(cmd, "OTHERCHARGE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.OTHERCHARGE) ? "0" : vExchangeParameterList.OTHERCHARGE);
                ldDB.AddInParameter(cmd, "STAMPON", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAMPON) ? "N" : vExchangeParameterList.STAMPON);
                ldDB.AddInParameter(cmd, "STAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.STAMPCHG) ? "0" : vExchangeParameterList.STAMPCHG);
                ldDB.AddInParameter(cmd, "CARRYTAXES", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CARRYTAXES) ? "N" : vExchangeParameterList.CARRYTAXES);
                ldDB.AddInParameter(cmd, "SERVICEHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.SERVICEHEADER) ? "N" : vExchangeParameterList.SERVICEHEADER);
                ldDB.AddInParameter(cmd, "TURNOVERHEADERJ", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.TURNOVERHEADERJ) ? "N" : vExchangeParameterList.TURNOVERHEADERJ);
                ldDB.AddInParameter(cmd, "TURNOVERHEADERD", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.TURNOVERHEADERD) ? "N" : vExchangeParameterList.TURNOVERHEADERD);
                ldDB.AddInParameter(cmd, "OTHERHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.OTHERHEADER) ? "N" : vExchangeParameterList.OTHERHEADER);
                ldDB.AddInParameter(cmd, "STAMPHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.STAMPHEADER) ? "N" : vExchangeParameterList.STAMPHEADER);
                // Identifier and code fields such as DPID follow the same rule as flags, so an
                // absent identifier is stored as the letter "N", not left blank.
                ldDB.AddInParameter(cmd, "DPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DPID) ? "N" : vExchangeParameterList.DPID);
                ldDB.AddInParameter(cmd, "ROUNDOFFTAX", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.ROUNDOFFTAX) ? "N" : vExchangeParameterList.ROUNDOFFTAX);
                ldDB.AddInParameter(cmd, "FAYEAR", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.FAYEAR) ? "N" : vExchangeParameterList.FAYEAR);
                ldDB.AddInParameter(cmd, "FUTCLEARING", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.FUTCLEARING) ? "N" : vExchangeParameterList.FUTCLEARING);
                ldDB.AddInParameter(cmd, "BADREALIZED", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.BADREALIZED) ? "N" : vExchangeParameterList.BADREALIZED);
                ldDB.AddInParameter(cmd, "DPCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DPCODE) ? "N" : vExchangeParameterList.DPCODE);
                ldDB.AddInParameter(cmd, "CDSLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CDSLDPID) ? "N" : vExchangeParameterList.CDSLDPID);
                ldDB.AddInParameter(cmd, "CDSLDPCODE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CDSLDPCODE) ? "N" : vExchangeParameterList.CDSLDPCODE);
                ldDB.AddInParameter(cmd, "BRKSERVINCL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.BRKSERVINCL) ? "N" : vExchangeParameterList.BRKSERVINCL);
                ldDB.AddInParameter(cmd, "CLUBTRADE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CLUBTRADE) ? "N" : vExchangeParameterList.CLUBTRADE);
                ldDB.AddInParameter(cmd, "CLUBLEVEL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CLUBLEVEL) ? "N" : vExchangeParameterList.CLUBLEVEL);
                ldDB.AddInParameter(cmd, "PREFTOUSE", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.PREFTOUSE) ? "0" : vExchangeParameterList.PREFTOUSE);
                ldDB.AddInParameter(cmd, "PCLUBTRADE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.PCLUBTRADE) ? "N" : vExchangeParameterList.PCLUBTRADE);
                ldDB.AddInParameter(cmd, "NDERTRANCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERTRANCHG) ? "0" : vExchangeParameterList.NDERTRANCHG);
                ldDB.AddInParameter(cmd, "NDERSTAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERSTAMPCHG) ? "0" : vExchangeParameterList.NDERSTAMPCHG);
                ldDB.AddInParameter(cmd, "NDERTOT", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERTOT) ? "0" : vExchangeParameterList.NDERTOT);
                ldDB.AddInParameter(cmd, "LDERTRANRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERTRANRS) ? "N" : vExchangeParameterList.LDERTRANRS);
                ldDB.AddInParameter(cmd, "LDERSTAMPRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERSTAMPRS) ? "N" : vExchangeParameterList.LDERSTAMPRS);
                ldDB.AddInParameter(cmd, "LDERTOTRS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LDERTOTRS) ? "N" : vExchangeParameterList.LDERTOTRS);
                ldDB.AddInParameter(cmd, "CBLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CBLDPID) ? "N" : vExchangeParameterList.CBLDPID);
                ldDB.AddInParameter(cmd, "LENABLEADDITION", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LENABLEADDITION) ? "N" : vExchangeParameterList.LENABLEADDITION);
                ldDB.AddInParameter(cmd, "DSTAMPCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DSTAMPCHG) ? "0" : vExchangeParameterList.DSTAMPCHG);
                ldDB.AddInParameter(cmd, "LCONTBILLCOMBINE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LCONTBILLCOMBINE) ? "N" : vExchangeParameterList.LCONTBILLCOMBINE);
                ldDB.AddInParameter(cmd, "LAUTOCREATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LAUTOCREATE) ? "N" : vExchangeParameterList.LAUTOCREATE);
                ldDB.AddInParameter(cmd, "LOPTTURN", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LOPTTURN) ? "N" : vExchangeParameterList.LOPTTURN);
                ldDB.AddInParameter(cmd, "LPRINTBALANCE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LPRINTBALANCE) ? "N" : vExchangeParameterList.LPRINTBALANCE);
                ldDB.AddInParameter(cmd, "LAUTOSCRIPCREATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LAUTOSCRIPCREATE) ? "N" : vExchangeParameterList.LAUTOSCRIPCREATE);
                ldDB.AddInParameter(cmd, "CCDSLPRINCIPAL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCDSLPRINCIPAL) ? "N" : vExchangeParameterList.CCDSLPRINCIPAL);
                ldDB.AddInParameter(cmd, "CNSDLCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CNSDLCMBPID) ? "N" : vExchangeParameterList.CNSDLCMBPID);
                ldDB.AddInParameter(cmd, "COTHERCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.COTHERCMBPID) ? "N" : vExchangeParameterList.COTHERCMBPID);
                ldDB.AddInParameter(cmd, "LTAXESONMARKET", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LTAXESONMARKET) ? "N" : vExchangeParameterList.LTAXESONMARKET);
                ldDB.AddInParameter(cmd, "LALLOWCUSTODIANMARKUP", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LALLOWCUSTODIANMARKUP) ? "N" : vExchangeParameterList.LALLOWCUSTODIANMARKUP);
                // Free-text fields such as registration numbers, names and e-mail addresses below
                // also default to "N" when empty, so "N" in these columns can mean either that
                // value or no value at all.
                ldDB.AddInParameter(cmd, "CSERVICETAXREGISTRATIONNUMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSERVICETAXREGISTRATIONNUMBER) ? "N" : vExchangeParameterList.CSERVICETAXREGISTRATIONNUMBER);
                ldDB.AddInParameter(cmd, "CEARLYPAYINNO", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CEARLYPAYINNO) ? "N" : vExchangeParameterList.CEARLYPAYINNO);
                ldDB.AddInParameter(cmd, "CINTTERMINAL", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CINTTERMINAL) ? "N" : vExchangeParameterList.CINTTERMINAL);
                ldDB.AddInParameter(cmd, "LIGNOREEXTRATAXESONCLOSEOUT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LIGNOREEXTRATAXESONCLOSEOUT) ? "N" : vExchangeParameterList.LIGNOREEXTRATAXESONCLOSEOUT);
                ldDB.AddInParameter(cmd, "NBATID", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NBATID) ? "0" : vExchangeParameterList.NBATID);
                ldDB.AddInParameter(cmd, "CCDSLDPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCDSLDPID) ? "N" : vExchangeParameterList.CCDSLDPID);
                ldDB.AddInParameter(cmd, "NSTTEXCASHJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXCASHJOB) ? "0" : vExchangeParameterList.NSTTEXCASHJOB);
                ldDB.AddInParameter(cmd, "NSTTEXCASHDEL", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXCASHDEL) ? "0" : vExchangeParameterList.NSTTEXCASHDEL);
                ldDB.AddInParameter(cmd, "NSTTEXFUTJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXFUTJOB) ? "0" : vExchangeParameterList.NSTTEXFUTJOB);
                ldDB.AddInParameter(cmd, "CSTTCASHDELHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTCASHDELHEADER) ? "N" : vExchangeParameterList.CSTTCASHDELHEADER);
                ldDB.AddInParameter(cmd, "CSTTCASHJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTCASHJOBHEADER) ? "N" : vExchangeParameterList.CSTTCASHJOBHEADER);
                ldDB.AddInParameter(cmd, "CSTTDERJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTDERJOBHEADER) ? "N" : vExchangeParameterList.CSTTDERJOBHEADER);
                ldDB.AddInParameter(cmd, "LODDLOTDELCHARGE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LODDLOTDELCHARGE) ? "N" : vExchangeParameterList.LODDLOTDELCHARGE);
                // NTMINUS is typed as String and defaults to "N", even though its neighbours in
                // the numeric group use "0".
                ldDB.AddInParameter(cmd, "NTMINUS", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.NTMINUS) ? "N" : vExchangeParameterList.NTMINUS);
                ldDB.AddInParameter(cmd, "LGLOBALMARGINSEPERATE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LGLOBALMARGINSEPERATE) ? "N" : vExchangeParameterList.LGLOBALMARGINSEPERATE);
                ldDB.AddInParameter(cmd, "CMAPINID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CMAPINID) ? "N" : vExchangeParameterList.CMAPINID);
                ldDB.AddInParameter(cmd, "DIRECTOR1", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR1) ? "N" : vExchangeParameterList.DIRECTOR1);
                ldDB.AddInParameter(cmd, "DIRECTOR2", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR2) ? "N" : vExchangeParameterList.DIRECTOR2);
                ldDB.AddInParameter(cmd, "DIRECTOR3", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR3) ? "N" : vExchangeParameterList.DIRECTOR3);
                ldDB.AddInParameter(cmd, "DIRECTOR4", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR4) ? "N" : vExchangeParameterList.DIRECTOR4);
                ldDB.AddInParameter(cmd, "DIRECTOR5", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.DIRECTOR5) ? "N" : vExchangeParameterList.DIRECTOR5);
                ldDB.AddInParameter(cmd, "AUTHSIGN3", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN3) ? "N" : vExchangeParameterList.AUTHSIGN3);
                ldDB.AddInParameter(cmd, "AUTHSIGN4", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.AUTHSIGN4) ? "N" : vExchangeParameterList.AUTHSIGN4);
                ldDB.AddInParameter(cmd, "STAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.STAMPOCHG) ? "0" : vExchangeParameterList.STAMPOCHG);
                ldDB.AddInParameter(cmd, "DSTAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.DSTAMPOCHG) ? "0" : vExchangeParameterList.DSTAMPOCHG);
                ldDB.AddInParameter(cmd, "NDERSTAMPOCHG", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NDERSTAMPOCHG) ? "0" : vExchangeParameterList.NDERSTAMPOCHG);
                ldDB.AddInParameter(cmd, "LIGNOREBILLCHARGES", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LIGNOREBILLCHARGES) ? "N" : vExchangeParameterList.LIGNOREBILLCHARGES);
                ldDB.AddInParameter(cmd, "NOPTTOT", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NOPTTOT) ? "0" : vExchangeParameterList.NOPTTOT);
                ldDB.AddInParameter(cmd, "LBOOKEQUALBROKERAGE", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LBOOKEQUALBROKERAGE) ? "N" : vExchangeParameterList.LBOOKEQUALBROKERAGE);
                ldDB.AddInParameter(cmd, "CFMCMEMBERSHIP", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CFMCMEMBERSHIP) ? "N" : vExchangeParameterList.CFMCMEMBERSHIP);
                ldDB.AddInParameter(cmd, "LTRADINGMEMBEREXIST", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.LTRADINGMEMBEREXIST) ? "N" : vExchangeParameterList.LTRADINGMEMBEREXIST);
                ldDB.AddInParameter(cmd, "NCESSCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NCESSCHARGES) ? "0" : vExchangeParameterList.NCESSCHARGES);
                // These two are typed Int32 rather than Double, so the string value has to convert
                // to a whole number; "0" is used when empty.
                ldDB.AddInParameter(cmd, "NSERVTAXONTURN", DbType.Int32, string.IsNullOrEmpty(vExchangeParameterList.NSERVTAXONTURN) ? "0" : vExchangeParameterList.NSERVTAXONTURN);
                ldDB.AddInParameter(cmd, "NSERVTAXONOTHERS", DbType.Int32, string.IsNullOrEmpty(vExchangeParameterList.NSERVTAXONOTHERS) ? "0" : vExchangeParameterList.NSERVTAXONOTHERS);
                ldDB.AddInParameter(cmd, "CCOMPLIANCEOFFICER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPLIANCEOFFICER) ? "N" : vExchangeParameterList.CCOMPLIANCEOFFICER);
                ldDB.AddInParameter(cmd, "CCOMPLIANCEEMAILID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPLIANCEEMAILID) ? "N" : vExchangeParameterList.CCOMPLIANCEEMAILID);
                ldDB.AddInParameter(cmd, "CCOMPALIANCECONTACT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CCOMPALIANCECONTACT) ? "N" : vExchangeParameterList.CCOMPALIANCECONTACT);
                ldDB.AddInParameter(cmd, "CEXCHANGEEMAILID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CEXCHANGEEMAILID) ? "N" : vExchangeParameterList.CEXCHANGEEMAILID);
                // Creation time is the local clock of the machine running this code at the moment
                // the command is built, not a value from the model or the database server.
                ldDB.AddInParameter(cmd, "CREATE_DT", DbType.DateTime, DateTime.Now);
                // Creator is always recorded as 1 here, whoever CurrUserObj is.
                ldDB.AddInParameter(cmd, "CREATE_BY", DbType.Int32, 1);
                ldDB.AddInParameter(cmd, "NVATCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NVATCHARGES) ? "0" : vExchangeParameterList.NVATCHARGES);
                ldDB.AddInParameter(cmd, "CVATHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CVATHEADER) ? "N" : vExchangeParameterList.CVATHEADER);
                ldDB.AddInParameter(cmd, "CSQOFFCTCLTERMINALID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSQOFFCTCLTERMINALID) ? "N" : vExchangeParameterList.CSQOFFCTCLTERMINALID);
                ldDB.AddInParameter(cmd, "NSTTEXOPTJOB", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEXOPTJOB) ? "0" : vExchangeParameterList.NSTTEXOPTJOB);
                ldDB.AddInParameter(cmd, "CSTTOPTJOBHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTOPTJOBHEADER) ? "N" : vExchangeParameterList.CSTTOPTJOBHEADER);
                ldDB.AddInParameter(cmd, "NSTTEQORIENTED", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTEQORIENTED) ? "0" : vExchangeParameterList.NSTTEQORIENTED);
                ldDB.AddInParameter(cmd, "CSTTEQORIENTEDHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTEQORIENTEDHEADER) ? "N" : vExchangeParameterList.CSTTEQORIENTEDHEADER);
                // Same empty-to-"0" rule as the other Double inputs.
                ldDB.AddInParameter(cmd, "NAGRIFUTURESCHARGES", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NAGRIFUTURESCHARGES) ? "0" :vExchangeParameterList.NAGRIFUTURESCHARGES);
                // These five bond stamp and cess values skip the empty check used above. Each is
                // passed as the result of its ToString call, so no "0" default is applied to them
                // here.
                ldDB.AddInParameter(cmd, "NBondJobStampCharges", DbType.Double, vExchangeParameterList.NBondJobStampCharges.ToString(""));
                ldDB.AddInParameter(cmd, "NBondDeliveryStampCharges", DbType.Double, vExchangeParameterList.NBondDeliveryStampCharges.ToString(""));
                ldDB.AddInParameter(cmd, "NBondJobStampOCharges", DbType.Double, vExchangeParameterList.NBondJobStampOCharges.ToString(""));
                ldDB.AddInParameter(cmd, "NBondDeliveryStampOCharges", DbType.Double, vExchangeParameterList.NBondDeliveryStampOCharges.ToString(""));
                ldDB.AddInParameter(cmd, "NKrishiKalyanCess", DbType.Double, vExchangeParameterList.NKrishiKalyanCess.ToString(""));
                // Text fields resume the empty-to-"N" default after the bond values.
                ldDB.AddInParameter(cmd, "CSLBMEARLYPAYINACCNUMBER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMEARLYPAYINACCNUMBER) ? "N" : vExchangeParameterList.CSLBMEARLYPAYINACCNUMBER);
                ldDB.AddInParameter(cmd, "CSLBMCDSLPOOLACCOUNT", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMCDSLPOOLACCOUNT) ? "N" : vExchangeParameterList.CSLBMCDSLPOOLACCOUNT);
                ldDB.AddInParameter(cmd, "NSTTRIGHTSORIENTED", DbType.Double, string.IsNullOrEmpty(vExchangeParameterList.NSTTRIGHTSORIENTED) ? "0" :vExchangeParameterList.NSTTRIGHTSORIENTED);
                ldDB.AddInParameter(cmd, "CSTTRIGHTSORIENTEDHEADER", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSTTRIGHTSORIENTEDHEADER) ? "N" : vExchangeParameterList.CSTTRIGHTSORIENTEDHEADER);
                ldDB.AddInParameter(cmd, "CSLBMCMBPID", DbType.String, string.IsNullOrEmpty(vExchangeParameterList.CSLBMCMBPID) ? "N" : vExchangeParameterList.CSLBMCMBPID);
                // CMTMIndicator is passed as it is on the model, with no empty check or default,
                // as the last parameter before execution.
                ldDB.AddInParameter(cmd, "CMTMIndicator", DbType.Int32, vExchangeParameterList.CMTMIndicator);
                // Runs the insert without reading any result set or row count. Success is judged
                // only by the absence of an exception, so a call that affects no rows still counts
                // as success.
                ldDB.ExecuteNonQuery(cmd);
                // Reached only when both the history call and the procedure ran without throwing.
                result = "Success";
            }
            catch (Exception Ex)
            {
                // Every exception type is caught, so this method does not throw to its caller. The
                // message text becomes the return value and the stack trace is not kept.
                result = Ex.Message;
            }
            finally
            {
                // Runs on success and on failure. The null check covers failures before the
                // command was created, such as a null argument or a failing history call.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            // Either "Success" or an exception message; no other values are produced by this
            // method.
            return result;
        }
    }
}
