/*
 * Maps each row of an audit DataTable to a Model.AuditFirmBehaviourSC object. Each object carries
 * paired old and new values of firm settings, plus module, internal action, machine IP,
 * modification date and user name. Every property except DMODDATE is filled only when the table
 * has the matching column; otherwise it gets 0 or an empty string. N columns are read with
 * bllBase.Int32 or bllBase.Double, C columns with bllBase.String, and DMODDATE with
 * bllBase.DateTime. The result is a deferred LINQ query, so the conversion runs in the caller when
 * it enumerates, not here.
 */
using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
namespace BLL
{
    public partial class bllAuditAcGeneralDtls:BllDisposable
    {
        /// <summary>
        /// Returns a query over the rows of dtAudit, and no cell is converted until the caller
        /// enumerates it. A null dtAudit throws NullReferenceException at the row loop, before the
        /// query is built. Because the query is lazy, dtAudit must stay alive and unmodified until
        /// enumeration ends. Each new enumeration re-reads the rows and builds fresh objects, so
        /// calling Count() and then iterating converts every row twice. Errors from the bllBase
        /// helpers, and the missing-column error for DMODDATE, surface in the caller during
        /// enumeration, not inside this method.
        /// </summary>
        public IEnumerable<Model.AuditFirmBehaviourSC> FillAuditAcGeneralDtlsADO(System.Data.DataTable dtAudit)
        {
            // DtTemp is disposed as soon as the method returns, which is before the caller
            // enumerates the result. This does not affect the returned sequence, because the query
            // reads from dtAudit and never from DtTemp.
            using (DataTable DtTemp = Final.gDataAccessObject.GetTableStructure())
            {
                foreach (System.Data.DataRow dr in dtAudit.Rows)
                    DtTemp.ImportRow(dr);

                // Declaring the range variable as DataRow makes the query cast each item of
                // dtAudit.Rows. An empty table gives an empty sequence with no error. DMODDATE is
                // the only property read without a Columns.Contains check. A table lacking that
                // column therefore throws ArgumentException from the DataRow indexer on the first
                // row enumerated, even when every other column is present. Callers must include
                // DMODDATE in every result set passed here.
                return from DataRow row in dtAudit.Rows select new Model.AuditFirmBehaviourSC()
                {
                    // Every property except DMODDATE follows the same guard: if the column exists,
                    // its cell is converted; otherwise a default is used. The default is 0 for the
                    // Int32 and Double settings and an empty string for the C text fields. A
                    // default therefore cannot be told apart from a stored 0 or empty value.
                    // Example: a table with only NOLDTHIRDPARTYCHEQUE, NNEWTHIRDPARTYCHEQUE and
                    // DMODDATE yields one object per row with those three cells converted, every
                    // other number 0 and every text field empty. The Contains check runs once per
                    // property for every row.
                    NOLDTHIRDPARTYCHEQUE =  dtAudit.Columns.Contains("NOLDTHIRDPARTYCHEQUE")? bllBase.Int32(row["NOLDTHIRDPARTYCHEQUE"]): 0,
                    NNEWTHIRDPARTYCHEQUE = dtAudit.Columns.Contains("NNEWTHIRDPARTYCHEQUE") ? bllBase.Int32(row["NNEWTHIRDPARTYCHEQUE"]) : 0,
                    NOLDPANCOMPULSORY = dtAudit.Columns.Contains("NOLDPANCOMPULSORY") ? bllBase.Int32(row["NOLDPANCOMPULSORY"]) : 0,
                    NNEWPANCOMPULSORY = dtAudit.Columns.Contains("NNEWPANCOMPULSORY") ? bllBase.Int32(row["NNEWPANCOMPULSORY"]) : 0,
                    NOLDCHECKDUPRECPCHQ = dtAudit.Columns.Contains("NOLDCHECKDUPRECPCHQ") ? bllBase.Int32(row["NOLDCHECKDUPRECPCHQ"]) : 0,
                    NNEWCHECKDUPRECPCHQ = dtAudit.Columns.Contains("NNEWCHECKDUPRECPCHQ") ? bllBase.Int32(row["NNEWCHECKDUPRECPCHQ"]) : 0,
                    NOLDCURRENCYMINIMUM = dtAudit.Columns.Contains("NOLDCURRENCYMINIMUM") ? bllBase.Int32(row["NOLDCURRENCYMINIMUM"]) : 0,
                    NNEWCURRENCYMINIMUM = dtAudit.Columns.Contains("NNEWCURRENCYMINIMUM") ? bllBase.Int32(row["NNEWCURRENCYMINIMUM"]) : 0,
                    NOLDDERIVATIVESMINIMUM = dtAudit.Columns.Contains("NOLDDERIVATIVESMINIMUM") ? bllBase.Int32(row["NOLDDERIVATIVESMINIMUM"]) : 0,
                    NNEWDERIVATIVESMINIMUM = dtAudit.Columns.Contains("NNEWDERIVATIVESMINIMUM") ? bllBase.Int32(row["NNEWDERIVATIVESMINIMUM"]) : 0,
                    NOLDINCDECMARKETRATE = dtAudit.Columns.Contains("NOLDINCDECMARKETRATE") ? bllBase.Double(row["NOLDINCDECMARKETRATE"]) : 0,
                    NNEWINCDECMARKETRATE = dtAudit.Columns.Contains("NNEWINCDECMARKETRATE") ? bllBase.Double(row["NNEWINCDECMARKETRATE"]) : 0,
                    NOLDINCDECBROKERAGE = dtAudit.Columns.Contains("NOLDINCDECBROKERAGE") ? bllBase.Double(row["NOLDINCDECBROKERAGE"]) : 0,
                    NNEWINCDECBROKERAGE = dtAudit.Columns.Contains("NNEWINCDECBROKERAGE") ? bllBase.Double(row["NNEWINCDECBROKERAGE"]) : 0,
                    NOLDINCDECNETRATE = dtAudit.Columns.Contains("NOLDINCDECNETRATE") ? bllBase.Double(row["NOLDINCDECNETRATE"]) : 0,
                    NNEWINCDECNETRATE = dtAudit.Columns.Contains("NNEWINCDECNETRATE") ? bllBase.Double(row["NNEWINCDECNETRATE"]) : 0,
                    NOLDHTMLPASSWORD = dtAudit.Columns.Contains("NOLDHTMLPASSWORD") ? bllBase.Int32(row["NOLDHTMLPASSWORD"]) : 0,
                    NNEWHTMLPASSWORD = dtAudit.Columns.Contains("NNEWHTMLPASSWORD") ? bllBase.Int32(row["NNEWHTMLPASSWORD"]) : 0,
                    NOLDTURNBROKMINIMUM = dtAudit.Columns.Contains("NOLDTURNBROKMINIMUM") ? bllBase.Int32(row["NOLDTURNBROKMINIMUM"]) : 0,
                    NNEWTURNBROKMINIMUM = dtAudit.Columns.Contains("NNEWTURNBROKMINIMUM") ? bllBase.Int32(row["NNEWTURNBROKMINIMUM"]) : 0,
                    NOLDUSEPANASPASSWORD = dtAudit.Columns.Contains("NOLDUSEPANASPASSWORD") ? bllBase.Int32(row["NOLDUSEPANASPASSWORD"]) : 0,
                    NNEWUSEPANASPASSWORD = dtAudit.Columns.Contains("NNEWUSEPANASPASSWORD") ? bllBase.Int32(row["NNEWUSEPANASPASSWORD"]) : 0,
                    NOLDINSTITUTIONRATEUPDATE = dtAudit.Columns.Contains("NOLDINSTITUTIONRATEUPDATE") ? bllBase.Int32(row["NOLDINSTITUTIONRATEUPDATE"]) : 0,
                    NNEWINSTITUTIONRATEUPDATE = dtAudit.Columns.Contains("NNEWINSTITUTIONRATEUPDATE") ? bllBase.Int32(row["NNEWINSTITUTIONRATEUPDATE"]) : 0,
                    NOLDDISALLOWCASHINSTRATE = dtAudit.Columns.Contains("NOLDDISALLOWCASHINSTRATE") ? bllBase.Int32(row["NOLDDISALLOWCASHINSTRATE"]) : 0,
                    NNEWDISALLOWCASHINSTRATE = dtAudit.Columns.Contains("NNEWDISALLOWCASHINSTRATE") ? bllBase.Int32(row["NNEWDISALLOWCASHINSTRATE"]) : 0,
                    NOLDDISALLOWFOINSTRATE = dtAudit.Columns.Contains("NOLDDISALLOWFOINSTRATE") ? bllBase.Int32(row["NOLDDISALLOWFOINSTRATE"]) : 0,
                    NNEWDISALLOWFOINSTRATE = dtAudit.Columns.Contains("NNEWDISALLOWFOINSTRATE") ? bllBase.Int32(row["NNEWDISALLOWFOINSTRATE"]) : 0,
                    NOLDFLASHZEROBROKERAGE = dtAudit.Columns.Contains("NOLDFLASHZEROBROKERAGE") ? bllBase.Int32(row["NOLDFLASHZEROBROKERAGE"]) : 0,
                    NNEWFLASHZEROBROKERAGE = dtAudit.Columns.Contains("NNEWFLASHZEROBROKERAGE") ? bllBase.Int32(row["NNEWFLASHZEROBROKERAGE"]) : 0,
                    NOLDBSEAUTOCUSTODIAN = dtAudit.Columns.Contains("NOLDBSEAUTOCUSTODIAN") ? bllBase.Int32(row["NOLDBSEAUTOCUSTODIAN"]) : 0,
                    NNEWBSEAUTOCUSTODIAN = dtAudit.Columns.Contains("NNEWBSEAUTOCUSTODIAN") ? bllBase.Int32(row["NNEWBSEAUTOCUSTODIAN"]) : 0,
                    NOLDRUNTURNFORINSTITUTION = dtAudit.Columns.Contains("NOLDRUNTURNFORINSTITUTION") ? bllBase.Int32(row["NOLDRUNTURNFORINSTITUTION"]) : 0,
                    NNEWRUNTURNFORINSTITUTION = dtAudit.Columns.Contains("NNEWRUNTURNFORINSTITUTION") ? bllBase.Int32(row["NNEWRUNTURNFORINSTITUTION"]) : 0,
                    NOLDCLIENTEXTERNALINTERFACE = dtAudit.Columns.Contains("NOLDCLIENTEXTERNALINTERFACE") ? bllBase.Int32(row["NOLDCLIENTEXTERNALINTERFACE"]) : 0,
                    NNEWCLIENTEXTERNALINTERFACE = dtAudit.Columns.Contains("NNEWCLIENTEXTERNALINTERFACE") ? bllBase.Int32(row["NNEWCLIENTEXTERNALINTERFACE"]) : 0,
                    NOLDRESTRICTACCTACCESS = dtAudit.Columns.Contains("NOLDRESTRICTACCTACCESS") ? bllBase.Int32(row["NOLDRESTRICTACCTACCESS"]) : 0,
                    NNEWRESTRICTACCTACCESS = dtAudit.Columns.Contains("NNEWRESTRICTACCTACCESS") ? bllBase.Int32(row["NNEWRESTRICTACCTACCESS"]) : 0,
                    NOLDCHKMAKERRECEIPTATHO = dtAudit.Columns.Contains("NOLDCHKMAKERRECEIPTATHO") ? bllBase.Int32(row["NOLDCHKMAKERRECEIPTATHO"]) : 0,
                    NNEWCHKMAKERRECEIPTATHO = dtAudit.Columns.Contains("NNEWCHKMAKERRECEIPTATHO") ? bllBase.Int32(row["NNEWCHKMAKERRECEIPTATHO"]) : 0,
                    NOLDCHKMAKERPAYMENTATHO = dtAudit.Columns.Contains("NOLDCHKMAKERPAYMENTATHO") ? bllBase.Int32(row["NOLDCHKMAKERPAYMENTATHO"]) : 0,
                    NNEWCHKMAKERPAYMENTATHO = dtAudit.Columns.Contains("NNEWCHKMAKERPAYMENTATHO") ? bllBase.Int32(row["NNEWCHKMAKERPAYMENTATHO"]) : 0,
                    NOLDSTATESTAMPCHARGES = dtAudit.Columns.Contains("NOLDSTATESTAMPCHARGES") ? bllBase.Int32(row["NOLDSTATESTAMPCHARGES"]) : 0,
                    NNEWSTATESTAMPCHARGES = dtAudit.Columns.Contains("NNEWSTATESTAMPCHARGES") ? bllBase.Int32(row["NNEWSTATESTAMPCHARGES"]) : 0,
                    NOLDGRACEONRUNNING = dtAudit.Columns.Contains("NOLDGRACEONRUNNING") ? bllBase.Int32(row["NOLDGRACEONRUNNING"]) : 0,
                    NNEWGRACEONRUNNING = dtAudit.Columns.Contains("NNEWGRACEONRUNNING") ? bllBase.Int32(row["NNEWGRACEONRUNNING"]) : 0,
                    NOLDMAXBROKALLOWED = dtAudit.Columns.Contains("NOLDMAXBROKALLOWED") ? bllBase.Int32(row["NOLDMAXBROKALLOWED"]) : 0,
                    NNEWMAXBROKALLOWED = dtAudit.Columns.Contains("NNEWMAXBROKALLOWED") ? bllBase.Int32(row["NNEWMAXBROKALLOWED"]) : 0,
                    NOLDCHECKERALLOWDELETE = dtAudit.Columns.Contains("NOLDCHECKERALLOWDELETE") ? bllBase.Int32(row["NOLDCHECKERALLOWDELETE"]) : 0,
                    NNEWCHECKERALLOWDELETE = dtAudit.Columns.Contains("NNEWCHECKERALLOWDELETE") ? bllBase.Int32(row["NNEWCHECKERALLOWDELETE"]) : 0,
                    NOLDDRATLEASTAVG = dtAudit.Columns.Contains("NOLDDRATLEASTAVG") ? bllBase.Int32(row["NOLDDRATLEASTAVG"]) : 0,
                    NNEWDRATLEASTAVG = dtAudit.Columns.Contains("NNEWDRATLEASTAVG") ? bllBase.Int32(row["NNEWDRATLEASTAVG"]) : 0,
                    NOLDPROMARKUP = dtAudit.Columns.Contains("NOLDPROMARKUP") ? bllBase.Int32(row["NOLDPROMARKUP"]) : 0,
                    NNEWPROMARKUP = dtAudit.Columns.Contains("NNEWPROMARKUP") ? bllBase.Int32(row["NNEWPROMARKUP"]) : 0,
                    NOLDINCLUDEBF = dtAudit.Columns.Contains("NOLDINCLUDEBF") ? bllBase.Int32(row["NOLDINCLUDEBF"]) : 0,
                    NNEWINCLUDEBF = dtAudit.Columns.Contains("NNEWINCLUDEBF") ? bllBase.Int32(row["NNEWINCLUDEBF"]) : 0,
                    NOLDPANCONFIRMATION = dtAudit.Columns.Contains("NOLDPANCONFIRMATION") ? bllBase.Int32(row["NOLDPANCONFIRMATION"]) : 0,
                    NNEWPANCONFIRMATION = dtAudit.Columns.Contains("NNEWPANCONFIRMATION") ? bllBase.Int32(row["NNEWPANCONFIRMATION"]) : 0,
                    NOLDINCLGLOBBROK = dtAudit.Columns.Contains("NOLDINCLGLOBBROK") ? bllBase.Int32(row["NOLDINCLGLOBBROK"]) : 0,
                    NNEWINCLGLOBBROK = dtAudit.Columns.Contains("NNEWINCLGLOBBROK") ? bllBase.Int32(row["NNEWINCLGLOBBROK"]) : 0,
                    NOLDFOALLOWNEGATIVE = dtAudit.Columns.Contains("NOLDFOALLOWNEGATIVE") ? bllBase.Int32(row["NOLDFOALLOWNEGATIVE"]) : 0,
                    NNEWFOALLOWNEGATIVE = dtAudit.Columns.Contains("NNEWFOALLOWNEGATIVE") ? bllBase.Int32(row["NNEWFOALLOWNEGATIVE"]) : 0,
                    NOLDGENERATECLIENTCODE = dtAudit.Columns.Contains("NOLDGENERATECLIENTCODE") ? bllBase.Int32(row["NOLDGENERATECLIENTCODE"]) : 0,
                    NNEWGENERATECLIENTCODE = dtAudit.Columns.Contains("NNEWGENERATECLIENTCODE") ? bllBase.Int32(row["NNEWGENERATECLIENTCODE"]) : 0,
                    COLDFINANCEDRCOLORINDICATOR = dtAudit.Columns.Contains("COLDFINANCEDRCOLORINDICATOR") ? bllBase.String(row["COLDFINANCEDRCOLORINDICATOR"],true) : "",
                    CNEWFINANCEDRCOLORINDICATOR = dtAudit.Columns.Contains("CNEWFINANCEDRCOLORINDICATOR") ? bllBase.String(row["CNEWFINANCEDRCOLORINDICATOR"],true) : "",
                    COLDFINANCECRCOLORINDICATOR = dtAudit.Columns.Contains("COLDFINANCECRCOLORINDICATOR") ? bllBase.String(row["COLDFINANCECRCOLORINDICATOR"],true) : "",
                    CNEWFINANCECRCOLORINDICATOR = dtAudit.Columns.Contains("CNEWFINANCECRCOLORINDICATOR") ? bllBase.String(row["CNEWFINANCECRCOLORINDICATOR"],true) : "",
                    NOLDPANCHECKCATEGORYWISE = dtAudit.Columns.Contains("NOLDPANCHECKCATEGORYWISE") ? bllBase.Int32(row["NOLDPANCHECKCATEGORYWISE"]) : 0,
                    NNEWPANCHECKCATEGORYWISE = dtAudit.Columns.Contains("NNEWPANCHECKCATEGORYWISE") ? bllBase.Int32(row["NNEWPANCHECKCATEGORYWISE"]) : 0,
                    NOLDPRINTRECEIPTVOUCHER = dtAudit.Columns.Contains("NOLDPRINTRECEIPTVOUCHER") ? bllBase.Int32(row["NOLDPRINTRECEIPTVOUCHER"]) : 0,
                    NNEWPRINTRECEIPTVOUCHER = dtAudit.Columns.Contains("NNEWPRINTRECEIPTVOUCHER") ? bllBase.Int32(row["NNEWPRINTRECEIPTVOUCHER"]) : 0,
                    NOLDPRINTPAYMENTVOUCHER = dtAudit.Columns.Contains("NOLDPRINTPAYMENTVOUCHER") ? bllBase.Int32(row["NOLDPRINTPAYMENTVOUCHER"]) : 0,
                    NNEWPRINTPAYMENTVOUCHER = dtAudit.Columns.Contains("NNEWPRINTPAYMENTVOUCHER") ? bllBase.Int32(row["NNEWPRINTPAYMENTVOUCHER"]) : 0,
                    NOLDPRINTJOURNALVOUCHER = dtAudit.Columns.Contains("NOLDPRINTJOURNALVOUCHER") ? bllBase.Int32(row["NOLDPRINTJOURNALVOUCHER"]) : 0,
                    NNEWPRINTJOURNALVOUCHER = dtAudit.Columns.Contains("NNEWPRINTJOURNALVOUCHER") ? bllBase.Int32(row["NNEWPRINTJOURNALVOUCHER"]) : 0,
                    NOLDCHKMAKERJOURNALATHO = dtAudit.Columns.Contains("NOLDCHKMAKERJOURNALATHO") ? bllBase.Int32(row["NOLDCHKMAKERJOURNALATHO"]) : 0,
                    NNEWCHKMAKERJOURNALATHO = dtAudit.Columns.Contains("NNEWCHKMAKERJOURNALATHO") ? bllBase.Int32(row["NNEWCHKMAKERJOURNALATHO"]) : 0,
                    NOLDEXCHANGELOGOOPTIONAL = dtAudit.Columns.Contains("NOLDEXCHANGELOGOOPTIONAL") ? bllBase.Int32(row["NOLDEXCHANGELOGOOPTIONAL"]) : 0,
                    NNEWEXCHANGELOGOOPTIONAL = dtAudit.Columns.Contains("NNEWEXCHANGELOGOOPTIONAL") ? bllBase.Int32(row["NNEWEXCHANGELOGOOPTIONAL"]) : 0,
                    NOLDGENERATEFAMILYCODE = dtAudit.Columns.Contains("NOLDGENERATEFAMILYCODE") ? bllBase.Int32(row["NOLDGENERATEFAMILYCODE"]) : 0,
                    NNEWGENERATEFAMILYCODE = dtAudit.Columns.Contains("NNEWGENERATEFAMILYCODE") ? bllBase.Int32(row["NNEWGENERATEFAMILYCODE"]) : 0,
                    COLDHOSTNAME = dtAudit.Columns.Contains("COLDHOSTNAME") ? bllBase.String(row["COLDHOSTNAME"],true) : "",
                    CNEWHOSTNAME = dtAudit.Columns.Contains("CNEWHOSTNAME") ? bllBase.String(row["CNEWHOSTNAME"],true) : "",
                    COLDLOGINUSER = dtAudit.Columns.Contains("COLDLOGINUSER") ? bllBase.String(row["COLDLOGINUSER"], true) : "",
                    CNEWLOGINUSER = dtAudit.Columns.Contains("CNEWLOGINUSER") ? bllBase.String(row["CNEWLOGINUSER"], true) : "",
                    COLDLOGINPASSWORD = dtAudit.Columns.Contains("COLDLOGINPASSWORD") ? bllBase.String(row["COLDLOGINPASSWORD"], true) : "",
                    CNEWLOGINPASSWORD = dtAudit.Columns.Contains("CNEWLOGINPASSWORD") ? bllBase.String(row["CNEWLOGINPASSWORD"], true) : "",
                    NOLDPORTNUMBER = dtAudit.Columns.Contains("NOLDPORTNUMBER") ? bllBase.Int32(row["NOLDPORTNUMBER"]) : 0,
                    NNEWPORTNUMBER = dtAudit.Columns.Contains("NNEWPORTNUMBER") ? bllBase.Int32(row["NNEWPORTNUMBER"]) : 0,
                    NOLDSPLITSPANMVM = dtAudit.Columns.Contains("NOLDSPLITSPANMVM") ? bllBase.Int32(row["NOLDSPLITSPANMVM"]) : 0,
                    NNEWSPLITSPANMVM = dtAudit.Columns.Contains("NNEWSPLITSPANMVM") ? bllBase.Int32(row["NNEWSPLITSPANMVM"]) : 0,
                    NOLDIGNOREPOSTINGOFCHARGES = dtAudit.Columns.Contains("NOLDIGNOREPOSTINGOFCHARGES") ? bllBase.Int32(row["NOLDIGNOREPOSTINGOFCHARGES"]) : 0,
                    NNEWIGNOREPOSTINGOFCHARGES = dtAudit.Columns.Contains("NNEWIGNOREPOSTINGOFCHARGES") ? bllBase.Int32(row["NNEWIGNOREPOSTINGOFCHARGES"]) : 0,
                    NOLDIGNOREFIRMNAME = dtAudit.Columns.Contains("NOLDIGNOREFIRMNAME") ? bllBase.Int32(row["NOLDIGNOREFIRMNAME"]) : 0,
                    NNEWIGNOREFIRMNAME = dtAudit.Columns.Contains("NNEWIGNOREFIRMNAME") ? bllBase.Int32(row["NNEWIGNOREFIRMNAME"]) : 0,
                    NOLDKYCNUMBEROFDAYS = dtAudit.Columns.Contains("NOLDKYCNUMBEROFDAYS") ? bllBase.Int32(row["NOLDKYCNUMBEROFDAYS"]) : 0,
                    NNEWKYCNUMBEROFDAYS = dtAudit.Columns.Contains("NNEWKYCNUMBEROFDAYS") ? bllBase.Int32(row["NNEWKYCNUMBEROFDAYS"]) : 0,
                    NOLDCCMWITHCHECKERMAKER = dtAudit.Columns.Contains("NOLDCCMWITHCHECKERMAKER") ? bllBase.Int32(row["NOLDCCMWITHCHECKERMAKER"]) : 0,
                    NNEWCCMWITHCHECKERMAKER = dtAudit.Columns.Contains("NNEWCCMWITHCHECKERMAKER") ? bllBase.Int32(row["NNEWCCMWITHCHECKERMAKER"]) : 0,
                    NOLDDAYSBEFOREVALIDITY = dtAudit.Columns.Contains("NOLDDAYSBEFOREVALIDITY") ? bllBase.Int32(row["NOLDDAYSBEFOREVALIDITY"]) : 0,
                    NNEWDAYSBEFOREVALIDITY = dtAudit.Columns.Contains("NNEWDAYSBEFOREVALIDITY") ? bllBase.Int32(row["NNEWDAYSBEFOREVALIDITY"]) : 0,
                    NOLDRUNSEPFORMUT = dtAudit.Columns.Contains("NOLDRUNSEPFORMUT") ? bllBase.Int32(row["NOLDRUNSEPFORMUT"]) : 0,
                    NNEWRUNSEPFORMUT = dtAudit.Columns.Contains("NNEWRUNSEPFORMUT") ? bllBase.Int32(row["NNEWRUNSEPFORMUT"]) : 0,
                    COLDSMTPSERVER = dtAudit.Columns.Contains("COLDSMTPSERVER") ? bllBase.String(row["COLDSMTPSERVER"], true) : "",
                    CNEWSMTPSERVER = dtAudit.Columns.Contains("CNEWSMTPSERVER") ? bllBase.String(row["CNEWSMTPSERVER"], true) : "",
                    COLDSMTPLOGINNAME = dtAudit.Columns.Contains("COLDSMTPLOGINNAME") ? bllBase.String(row["COLDSMTPLOGINNAME"], true) : "",
                    CNEWSMTPLOGINNAME = dtAudit.Columns.Contains("CNEWSMTPLOGINNAME") ? bllBase.String(row["CNEWSMTPLOGINNAME"], true) : "",
                    COLDSMTPLOGINPASSWORD = dtAudit.Columns.Contains("COLDSMTPLOGINPASSWORD") ? bllBase.String(row["COLDSMTPLOGINPASSWORD"], true) : "",
                    CNEWSMTPLOGINPASSWORD = dtAudit.Columns.Contains("CNEWSMTPLOGINPASSWORD") ? bllBase.String(row["CNEWSMTPLOGINPASSWORD"], true) : "",
                    NOLDSMTPPORTNUMBER = dtAudit.Columns.Contains("NOLDSMTPPORTNUMBER") ? bllBase.Int32(row["NOLDSMTPPORTNUMBER"]) : 0,
                    NNEWSMTPPORTNUMBER = dtAudit.Columns.Contains("NNEWSMTPPORTNUMBER") ? bllBase.Int32(row["NNEWSMTPPORTNUMBER"]) : 0,
                    NOLDUNREALIZEDCREDIT = dtAudit.Columns.Contains("NOLDUNREALIZEDCREDIT") ? bllBase.Int32(row["NOLDUNREALIZEDCREDIT"]) : 0,
                    NNEWUNREALIZEDCREDIT = dtAudit.Columns.Contains("NNEWUNREALIZEDCREDIT") ? bllBase.Int32(row["NNEWUNREALIZEDCREDIT"]) : 0,
                    NOLDCONTRACTAUTOSEQUENCENUMBER = dtAudit.Columns.Contains("NOLDCONTRACTAUTOSEQUENCENUMBER") ? bllBase.Int32(row["NOLDCONTRACTAUTOSEQUENCENUMBER"]) : 0,
                    NNEWCONTRACTAUTOSEQUENCENUMBER = dtAudit.Columns.Contains("NNEWCONTRACTAUTOSEQUENCENUMBER") ? bllBase.Int32(row["NNEWCONTRACTAUTOSEQUENCENUMBER"]) : 0,
                    NOLDUSEINLDFTPTRANSFER = dtAudit.Columns.Contains("NOLDUSEINLDFTPTRANSFER") ? bllBase.Int32(row["NOLDUSEINLDFTPTRANSFER"]) : 0,
                    NNEWUSEINLDFTPTRANSFER = dtAudit.Columns.Contains("NNEWUSEINLDFTPTRANSFER") ? bllBase.Int32(row["NNEWUSEINLDFTPTRANSFER"]) : 0,
                    NOLDGLOBALBENTOPOOLCHG = dtAudit.Columns.Contains("NOLDGLOBALBENTOPOOLCHG") ? bllBase.Int32(row["NOLDGLOBALBENTOPOOLCHG"]) : 0,
                    NNEWGLOBALBENTOPOOLCHG = dtAudit.Columns.Contains("NNEWGLOBALBENTOPOOLCHG") ? bllBase.Int32(row["NNEWGLOBALBENTOPOOLCHG"]) : 0,
                    NOLDOFFMARKETCHG = dtAudit.Columns.Contains("NOLDOFFMARKETCHG") ? bllBase.Int32(row["NOLDOFFMARKETCHG"]) : 0,
                    NNEWOFFMARKETCHG = dtAudit.Columns.Contains("NNEWOFFMARKETCHG") ? bllBase.Int32(row["NNEWOFFMARKETCHG"]) : 0,
                    NOLDINTSETTLECHG = dtAudit.Columns.Contains("NOLDINTSETTLECHG") ? bllBase.Int32(row["NOLDINTSETTLECHG"]) : 0,
                    NNEWINTSETTLECHG = dtAudit.Columns.Contains("NNEWINTSETTLECHG") ? bllBase.Int32(row["NNEWINTSETTLECHG"]) : 0,
                    COLDPANVERIFICATION = dtAudit.Columns.Contains("COLDPANVERIFICATION") ? bllBase.String(row["COLDPANVERIFICATION"], true) : "",
                    CNEWPANVERIFICATION = dtAudit.Columns.Contains("CNEWPANVERIFICATION") ? bllBase.String(row["CNEWPANVERIFICATION"], true) : "",
                    NOLDGLOBALPRODUCTCHARGE = dtAudit.Columns.Contains("NOLDGLOBALPRODUCTCHARGE") ? bllBase.Int32(row["NOLDGLOBALPRODUCTCHARGE"]) : 0,
                    NNEWGLOBALPRODUCTCHARGE = dtAudit.Columns.Contains("NNEWGLOBALPRODUCTCHARGE") ? bllBase.Int32(row["NNEWGLOBALPRODUCTCHARGE"]) : 0,
                    NOLDALLOWOTHERINCOMEINMIS = dtAudit.Columns.Contains("NOLDALLOWOTHERINCOMEINMIS") ? bllBase.Int32(row["NOLDALLOWOTHERINCOMEINMIS"]) : 0,
                    NNEWALLOWOTHERINCOMEINMIS = dtAudit.Columns.Contains("NNEWALLOWOTHERINCOMEINMIS") ? bllBase.Int32(row["NNEWALLOWOTHERINCOMEINMIS"]) : 0,
                    NOLDCHKJVSEGMENT = dtAudit.Columns.Contains("NOLDCHKJVSEGMENT") ? bllBase.Int32(row["NOLDCHKJVSEGMENT"]) : 0,
                    NNEWCHKJVSEGMENT = dtAudit.Columns.Contains("NNEWCHKJVSEGMENT") ? bllBase.Int32(row["NNEWCHKJVSEGMENT"]) : 0,
                    CMODULE = dtAudit.Columns.Contains("CMODULE") ? bllBase.String(row["CMODULE"], true) : "",
                    CINTERNALACTION = dtAudit.Columns.Contains("CINTERNALACTION") ? bllBase.String(row["CINTERNALACTION"], true) : "",
                    CMACHINEIP = dtAudit.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : "",
                    DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                    CUSERNAME = dtAudit.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : "",
                };
            }
        }
    }
}
