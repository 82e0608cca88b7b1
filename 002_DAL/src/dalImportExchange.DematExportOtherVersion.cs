/*
 * Picks one export routine on an exportdemat.expodem object by matching the trimmed COOWNCODE of
 * the model, sometimes together with a flag on the model, against fixed codes, and returns the
 * DataSet that routine produces. Every routine gets a largely shared argument list built from the
 * model, the file path, the shared m_DALInitconnection and a fresh Ldcommon.ldclasslibrary;
 * branches differ mainly in which trailing flags they pass. After the call, the error text left on
 * m_DALInitconnection is copied into the class field lcErrormessage and turned into an exception
 * if ErrorHelper.HasError reports it. The connection is handed to DBConnection.Kill on every exit.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using AldeRia;


namespace DAL
{
    public partial class dalImportExchange
    {
        /// <summary>
        /// Returns the DataSet from whichever export routine the else-if chain selects; the first
        /// matching condition wins, so branch order decides the routing. The out value Method is
        /// "DP" only when the fallback dpexport ran, and empty on every other successful return.
        /// The model and its COOWNCODE must be non-null, because Trim is called on COOWNCODE before
        /// any routine runs; a null code raises NullReferenceException at the first test, and the
        /// finally block still runs.
        /// </summary>
        public DataSet ExportDemat(Model.ExchSpanMarginSC _ExcportDemat, string tcFilepath,out string Method)
        {
            
            // There is no catch, so exceptions from the routines or from the error check go
            // straight to the caller; the try exists only so the finally block can release the
            // connection on every path.
            try
            {
                DataSet loDS=null;

                // Method is set here, before any branch, so the out parameter has a value on every
                // normal return; only the fallback branch overwrites it.
                Method = string.Empty;
                // A new expodem and a new ldclasslibrary are created on each call, and the library
                // object is passed as an argument to whichever routine is chosen.
                exportdemat.expodem loExport = new exportdemat.expodem();
                Ldcommon.ldclasslibrary aldeRiaClassLibrary = new Ldcommon.ldclasslibrary();
                DataTable loDT = null;

                // All code tests are exact, case-sensitive string comparisons on the trimmed code,
                // so the asterisk here and in later codes is a literal character, not a wildcard.
                // NSPEEDAUTOUPLOAD == 1 sends any code to speedeexport, ahead of every branch
                // below it.
                if ((_ExcportDemat.COOWNCODE.Trim().Equals("2111*14") == true) || (_ExcportDemat.NSPEEDAUTOUPLOAD == 1))
                {
                    // speedeexport takes no NSTOCKHOLTRANS and none of the direct, EDPM or pocket
                    // flags; it receives the reason code converted to a string as its last
                    // argument. Today's date and the literal "True" are passed in the same
                    // positions as in every other branch.
                    loDS = loExport.speedeexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, System.Convert.ToString(_ExcportDemat.NREASONCODE));
                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "3316")
                {
                    // iciciexport is the first routine to receive NSTOCKHOLTRANS and the three
                    // trailing flags NDIRECTCDSLNSDL, NNSDLEDPM and NCDSLPOCKENBL, a shape most
                    // later branches share.
                    loDS = loExport.iciciexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                    _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);
                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "IN303565" || _ExcportDemat.COOWNCODE.Trim() == "IN302438" || _ExcportDemat.COOWNCODE.Trim() == "0011"
                    || _ExcportDemat.COOWNCODE.Trim() == "IN300183" || _ExcportDemat.COOWNCODE.Trim() == "IN301696" || _ExcportDemat.COOWNCODE.Trim() == "IN303313"
                    || _ExcportDemat.COOWNCODE.Trim() == "IN303693" || _ExcportDemat.COOWNCODE.Trim() == "IN303127" || _ExcportDemat.COOWNCODE.Trim() == "IN301954"
                    || (_ExcportDemat.NDIRECTCDSLNSDL == 1 && _ExcportDemat.COOWNCODE.Trim().StartsWith("00")))
                {

                    // Besides the listed codes, any code starting with "00" lands here when
                    // NDIRECTCDSLNSDL is 1. For example, "0001" with the direct flag at 1 goes to
                    // nsdlexport, so the later "0001" branch is reached only when that flag is not
                    // 1. nsdlexport gets the longest argument list, adding the reason code string,
                    // CNINERESON, NPHYBATCHTRF and NPRIFXFORMAT.
                    loDS = loExport.nsdlexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL,
                     System.Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF, _ExcportDemat.NPRIFXFORMAT);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "IN301550")
                {
                    // The argument list matches the nsdlexport call in the branch above exactly,
                    // so "IN301550" produces the same call as the codes listed there.
                    loDS = loExport.nsdlexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL,
                     System.Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF, _ExcportDemat.NPRIFXFORMAT);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "IN300476")
                {
                    // cenexport uses the common shape: the shared arguments plus NSTOCKHOLTRANS
                    // and the three trailing flags, with no reason code.
                    loDS = loExport.cenexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "0110*01")
                {
                    // hdfcexport is called with the same argument shape as cenexport.
                    loDS = loExport.hdfcexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "ILFS*")
                {
                    // "ILFS*" matches only that literal text with its asterisk. ilfsexport adds
                    // the reason code and CNINERESON but not NPHYBATCHTRF or NPRIFXFORMAT.
                    loDS = loExport.ilfsexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL, _ExcportDemat.NREASONCODE.ToString(), _ExcportDemat.CNINERESON);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "1201620")
                {
                    // fortisexport uses the same argument shape as cenexport.
                    loDS = loExport.fortisexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                        _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                       _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "12050100")
                {
                    // utiexport uses the same argument shape as cenexport.
                    loDS = loExport.utiexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                        _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                       _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "10123" && _ExcportDemat.NDIRECTCDSLNSDL == 0)
                {
                    // This branch applies only when NDIRECTCDSLNSDL is 0, so the flag passed last
                    // is always 0 here. "10123" with any other flag value matches no later branch
                    // and falls through to dpexport, which sets Method to "DP".
                    loDS = loExport.bobcdsl(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                        _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                       _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "12060032")
                {
                    // ifcicdslexport uses the same argument shape as cenexport.
                    loDS = loExport.ifcicdslexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                       _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                      _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);
                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "IN301485" || _ExcportDemat.COOWNCODE.Trim() == "IN301549" || _ExcportDemat.COOWNCODE.Trim() == "IN301771"
                    || _ExcportDemat.COOWNCODE.Trim() == "IN301330" || _ExcportDemat.COOWNCODE.Trim().StartsWith("SIR") || _ExcportDemat.COOWNCODE.Trim().StartsWith("MTF")
                    )
                {
                    // Inside this group the club flag is checked first, so NCLUBCOMMISIN == 1
                    // overrides NDIRECTCDSLNSDL. cdslexport runs only when the club flag is not 1
                    // and the direct flag is 1.
                    if (_ExcportDemat.NCLUBCOMMISIN == 1) loDS = loExport.mangalexportclub(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);
                    else if (_ExcportDemat.NDIRECTCDSLNSDL == 1) loDS = loExport.cdslexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                        _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                       _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL, System.Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF);
                    else loDS = loExport.mangalexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                        _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                       _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NCDSLPOCKENBL);
                }
                else if ((_ExcportDemat.COOWNCODE.Trim() == "120911") && (_ExcportDemat.NSTOCKHOLTRANS == 1))
                {
                    // This branch requires NSTOCKHOLTRANS == 1. "120911" with any other value
                    // matches nothing below and ends in dpexport.
                    loDS = loExport.stockcdsl(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                     _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                    _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);
                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "0001")
                {
                    // This branch is reached only when NSPEEDAUTOUPLOAD is not 1 and
                    // NDIRECTCDSLNSDL is not 1, because earlier branches take "0001" otherwise.
                    // bobexport gets the direct and EDPM flags but not NCDSLPOCKENBL.
                    loDS = loExport.bobexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                     _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                    _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM);

                }
                else if (_ExcportDemat.COOWNCODE.Trim() == "914100000000*")
                {
                    // The code must equal this literal, including the trailing asterisk; codes
                    // that only share the prefix fall to dpexport.
                    loDS = loExport.giltexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                      _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                     _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL);

                }
                else
                {
                
                    // This fallback handles every code not matched above, including the
                    // conditional misses for "10123" and "120911". dpexport gets the shortest
                    // list: no NSTOCKHOLTRANS, no flags and no reason code.
                    loDS = loExport.dpexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES,
                                         _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today,
                                        _ExcportDemat.CORDERBY, "True", _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, aldeRiaClassLibrary);

                    // The caller can read "DP" to tell that the fallback routine produced the
                    // result rather than a code-specific one.
                    Method = "DP";
                }

                // The export routines report failure through gcErrormessage on the object they
                // were passed, not by throwing. The text is kept in
                // lcErrormessage and raised as a plain Exception, so no data
                // set is returned once an error has been recorded.
                this.lcErrormessage = m_DALInitconnection.gcErrormessage;
                // The throw happens before the return, so a recorded error discards loDS. The
                // finally block runs before the exception reaches the caller.
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                // loDS may still be null if the chosen routine returned null; nothing here checks
                // for that.
                return loDS;
            }
            finally
            {
                // Runs after the return value is computed or an exception is thrown, so
                // m_DALInitconnection has been passed to Kill on every exit path. Any later use of
                // that field on this instance happens after this call.
                DBConnection.Kill(m_DALInitconnection);

            }
        }
    }
}
