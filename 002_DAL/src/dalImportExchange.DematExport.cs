/*
 * Builds a demat export data set by picking one of four export routines on an expodem object from
 * the owner code and flags in the criteria. Each routine gets the shared m_DALInitconnection and a
 * new ldclasslibrary. Errors from the routine are read from the connection afterwards and raised
 * as an exception. The connection is killed in a finally block whether the export succeeds or
 * fails.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
   public partial class dalImportExchange:DalDispose
    {
        /// <summary>
        /// Returns the data set produced by the chosen routine. COOWNCODE must not be null, because
        /// every branch test calls Trim on it. Method is "Method3" only when the fallback dpexport
        /// branch runs, and empty otherwise.
        /// </summary>
        public DataSet ExportDemat(ExchSpanMarginSC _ExcportDemat, string tcFilepath, out  string Method)
        {
            
            try
            {
                DataSet dsFetch = null;
                // Set before any branch so the out parameter has a value on every normal return;
                // only the fallback branch overwrites it.
                Method = string.Empty ;
                exportdemat.expodem obj = new exportdemat.expodem();
                Ldcommon.ldclasslibrary clsAlderia = new Ldcommon.ldclasslibrary();
               
                // This test comes first, so NSPEEDAUTOUPLOAD == 1 sends any owner code, NSD or CDS
                // included, to speedeexport. For example, COOWNCODE "NSDNSE" with auto upload on
                // never reaches the NSDL branch.
                if (_ExcportDemat.COOWNCODE.Trim().Equals("IERAM") || _ExcportDemat.NSPEEDAUTOUPLOAD==1)
                {
                    dsFetch = obj.speedeexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today, _ExcportDemat.CORDERBY, _ExcportDemat.CSETTLOFF, _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, clsAlderia, Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.NUCCCOMPULSORY, _ExcportDemat.tnCuspaPledgetransfer);
                }
                else if ((_ExcportDemat.COOWNCODE.Trim() == "NSDNSE" || _ExcportDemat.COOWNCODE.Trim() == "NSDNSI" || _ExcportDemat.COOWNCODE.Trim() == "NSDMCS" || _ExcportDemat.COOWNCODE.Trim() == "NSDBSE" || _ExcportDemat.COOWNCODE.Trim() == "NSDDAI" || _ExcportDemat.COOWNCODE.Trim() == "NSDDBC" || _ExcportDemat.COOWNCODE.Trim() == "NSDNCO" || _ExcportDemat.COOWNCODE.Trim() == "NSDMCV")
                    || (_ExcportDemat.NDIRECTCDSLNSDL == 1 && _ExcportDemat.COOWNCODE.Trim().StartsWith("NSD")))
                {

                    // Taken for the eight listed NSD codes, or for any NSD-prefixed code when
                    // NDIRECTCDSLNSDL is 1. "NSD1" with the direct flag set is already caught
                    // here.
                    dsFetch = obj.nsdlexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today, _ExcportDemat.CORDERBY, _ExcportDemat.CSETTLOFF, _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, clsAlderia, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL, Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF, _ExcportDemat.NPRIFXFORMAT, _ExcportDemat.NUCCCOMPULSORY, _ExcportDemat.tnCuspaPledgetransfer,_ExcportDemat .tnCommonFileformat);
                
                }
                else if(_ExcportDemat .COOWNCODE.Trim()=="NSD1")
                {

                    // Reached by "NSD1" only when NDIRECTCDSLNSDL is not 1, and it makes the same
                    // nsdlexport call as the branch above.
                    dsFetch = obj.nsdlexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today, _ExcportDemat.CORDERBY, _ExcportDemat.CSETTLOFF, _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, clsAlderia, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL, Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF, _ExcportDemat.NPRIFXFORMAT, _ExcportDemat.NUCCCOMPULSORY, _ExcportDemat.tnCuspaPledgetransfer, _ExcportDemat.tnCommonFileformat);
                }
                else 
                if (_ExcportDemat.NDIRECTCDSLNSDL == 1 && (_ExcportDemat.COOWNCODE.Trim() == "CDS34" || _ExcportDemat.COOWNCODE.Trim() == "CDS61" || _ExcportDemat.COOWNCODE.Trim() == "CDS64" || _ExcportDemat.COOWNCODE.Trim() == "CDS99" || _ExcportDemat.COOWNCODE.Trim() == "CDS06" || _ExcportDemat.COOWNCODE.Trim().StartsWith("CDS", StringComparison.Ordinal)))
                {

                    // Every listed CDS code also matches the ordinal, case-sensitive
                    // StartsWith("CDS"), so this branch amounts to "direct flag is 1 and the code
                    // starts with CDS". Unlike nsdlexport, it passes NEASIFORMAT instead of
                    // NPRIFXFORMAT and leaves out NUCCCOMPULSORY.
                    dsFetch = obj.cdslexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today, _ExcportDemat.CORDERBY, _ExcportDemat.CSETTLOFF, _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection, clsAlderia, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.NCDSLPOCKENBL, Convert.ToString(_ExcportDemat.NREASONCODE), _ExcportDemat.CNINERESON, _ExcportDemat.NPHYBATCHTRF, _ExcportDemat.NEASIFORMAT, _ExcportDemat.tnCuspaPledgetransfer, _ExcportDemat.tnCommonFileformat);
                
                }
                else
                {
                    // Catches every remaining case, including CDS codes whose NDIRECTCDSLNSDL is
                    // not 1 and "cds" in lower case. It takes only the common arguments.
                    dsFetch = obj.dpexport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, _ExcportDemat.NCLUBCOMMISIN, _ExcportDemat.GROUPCODE, _ExcportDemat.VALLAN, _ExcportDemat.CDEPOSITORY, System.DateTime.Today, _ExcportDemat.CORDERBY, _ExcportDemat.CSETTLOFF, _ExcportDemat.COOWNCODE.Trim(), _ExcportDemat.NBENACCTRANSF, tcFilepath, m_DALInitconnection ,clsAlderia);
                    Method = "Method3";
                                    
                }

                // The export routines report failure through the connection's gcErrormessage
                // rather than by throwing. When it holds an error, the data set already fetched is
                // dropped and an exception is raised instead.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dsFetch;

            }
            finally
            {
                // Runs after a return and after any exception, including the one thrown by the
                // error check, so the connection is killed on every exit path.
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    }
}
