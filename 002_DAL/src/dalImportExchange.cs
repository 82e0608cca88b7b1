/*
 * Runs the same family of operations over m_DALInitconnection: close-out or cash-settle exports, a
 * terminal update through a stored procedure chosen from operation and segment, DP reason lookup,
 * and depository pledge and unpledge exports. The constructor resolves DB from the current user
 * and opens the session object that is handed to every library call. Failures come back in its
 * gcErrormessage text, which each method copies into lcErrormessage and throws when HasError
 * reports one. Library-backed methods kill the session in finally, and getPledgeSetup reopens it
 * before unpledge exports and after a FILE_WRITE result. DalDispose supplies DisposeDataTable,
 * used to release getPledgeSetup's working tables.
 */
using System;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        /// <summary>
        /// Built once in the constructor; used only by getTerminalUpdate to create and run stored
        /// procedure commands.
        /// </summary>
        Database DB;
        DbCommand DBCmd;
        /// <summary>
        /// Backing field for CurrUserObj, hidden from debugger variable windows; it supplies firm
        /// and year parameters and the user for every Initconnection call.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser m_CurrUserObj;
        /// <summary>
        /// Latest copy of m_DALInitconnection.gcErrormessage, overwritten after each library call
        /// and shared by all methods of the instance.
        /// </summary>
        string lcErrormessage;
        /// <summary>
        /// Session and error carrier passed into every tranpluspos, Ldcommon and exportdemat call
        /// in this class.
        /// </summary>
        private Ldcommon.ldclasslibrary m_DALInitconnection = null;
        public dalImportExchange(modUser vCurrUserObj)
        {
            // Stored first because GetDatabase and Initconnection both read CurrUserObj.
            CurrUserObj = vCurrUserObj;
            m_DALInitconnection = new Ldcommon.ldclasslibrary();
            DB = DBHelper.GetDatabase(CurrUserObj);
            // The string returned by Initconnection is not inspected here.
            string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
        }
        private modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }

        }
        /// <summary>
        /// Runs either the cash-settle or the close-out export through tranposplus and returns its
        /// DataSet. tcCashexchangecode, tnClearingmember and tcCashbooktypecode reach only the
        /// cash-settle call, and tcExchangeoperation reaches only the close-out call.
        /// </summary>
        public DataSet focloseout(string tcClientfilter, string tcScripfilter, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath, int tnSeperatefile, string tcCashexchangecode, string OptionName, int tnClearingmember, string tcExchangeoperation, string tcCashbooktypecode)
        {
            // Created outside the try so the finally block can dispose it on every exit.
            tranpluspos.tranposplus focloseout = new tranpluspos.tranposplus();
            try
            {
                DataSet dsfocloseout = null;
                // Passed as the first argument to either export, fixed at 1.
                int tnhandle = 1;

                // Only the exact text "ExportCashSettle" selects cash settlement; every other
                // OptionName, including null, falls to default and runs focloseout.
                switch (OptionName)
                {
                    case "ExportCashSettle":
                        dsfocloseout = focloseout.focashsettle(tnhandle, tcClientfilter, tcScripfilter, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, m_DALInitconnection, tnSeperatefile, tcCashexchangecode, tnClearingmember,tcCashbooktypecode);
                        break;
                    default:
                        dsfocloseout = focloseout.focloseout(tnhandle, tcClientfilter, tcScripfilter, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, m_DALInitconnection, tnSeperatefile, tcExchangeoperation);
                        break;
                }
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // Failures arrive in gcErrormessage rather than as exceptions, so the text is
                // checked here and rethrown.
                if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                return dsfocloseout;

            }
            finally
            {
                // Kills the session and disposes the export object on success and on failure
                // alike.
                DBConnection.Kill(m_DALInitconnection);
                focloseout.Dispose(); focloseout = null;
            }
        }
        /// <summary>
        /// Returns "succ" when the procedure runs, otherwise the exception message; it never
        /// throws, so callers must inspect the string.
        /// </summary>
        public string getTerminalUpdate(ExchSpanMarginSC _lst, GetDirPath tcOutputlocation)
        {
            string mSET = string.Empty;
            string mPATH = string.Empty;
            DbCommand DBCmd = null;
            mPATH = tcOutputlocation.DirPath;
            try
            {

                // Six OPERATION/CSEGMENTPERMITTED pairs each pick one procedure; values are
                // compared exactly, and any other pair leaves DBCmd null.
                if (_lst.OPERATION == "NETSETT" && _lst.CSEGMENTPERMITTED == "Y")
                {
                    DBCmd = DB.GetStoredProcCommand("SP_TMP_CLALLOC");
                }
                else if (_lst.OPERATION == "INTERIMFINAIZATION" && _lst.CSEGMENTPERMITTED == "Y")
                {
                    DBCmd = DB.GetStoredProcCommand("SP_TMP_VISTEXP_CIS");
                }
                else if (_lst.OPERATION == "NETSETT" && _lst.CSEGMENTPERMITTED == "C")
                {

                    DBCmd = DB.GetStoredProcCommand("SP_TMPEXPSETCLSC");
                }

                else if (_lst.OPERATION == "NETSETTSUMMARY" && _lst.CSEGMENTPERMITTED == "C")
                {

                    DBCmd = DB.GetStoredProcCommand("SP_TMPEXPSETCLSC_SUMMARY");
                }
                else if (_lst.OPERATION == "SETTCALCUL" && _lst.CSEGMENTPERMITTED == "C")
                {

                    DBCmd = DB.GetStoredProcCommand("SP_TMPSETCALCULSC");
                }
                else if (_lst.OPERATION == "SETTCALSUMM" && _lst.CSEGMENTPERMITTED == "C")
                {

                    DBCmd = DB.GetStoredProcCommand("SP_TMPSETCALCULSCSUMMARY");
                }
                DB.AddInParameter(DBCmd, "@TCFIRMNO", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(DBCmd, "@TCYEAR", DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(DBCmd, "@TCEXCHCODE", DbType.String, _lst.EXCHCODE);
                // Among the six pairs, only NETSETTSUMMARY, SETTCALCUL and SETTCALSUMM with
                // segment C send @TCGROUPNAME.
                if (!(_lst.OPERATION == "NETSETT" && _lst.CSEGMENTPERMITTED == "Y") && !(_lst.OPERATION == "INTERIMFINAIZATION" && _lst.CSEGMENTPERMITTED == "Y") && !(_lst.OPERATION == "NETSETT" && _lst.CSEGMENTPERMITTED == "C"))
                {
                    DB.AddInParameter(DBCmd, "@TCGROUPNAME", DbType.String, _lst.GROUPNAME);
                }
                DB.AddInParameter(DBCmd, "@TCGROUPCODE", DbType.String, _lst.GROUPCODE);
                DB.AddInParameter(DBCmd, "@TNVALLAN", DbType.Double, _lst.VALLAN);
                // Both tests must hold, so every Y pair skips the date and all four C pairs send
                // it, as text in yyyy-MM-dd form.
                if (_lst.OPERATION != "INTERIMFINAIZATION" && _lst.CSEGMENTPERMITTED != "Y")
                {
                    DB.AddInParameter(DBCmd, "@TDTRANSACTIONDATE", DbType.String, _lst.TDTRANSACTIONDATE.ToString("yyyy-MM-dd"));
                }
                DB.AddInParameter(DBCmd, "@TCNEWFILENAME", DbType.String, _lst.NEWFILENAME);
                DB.AddInParameter(DBCmd, "@TCFNAME", DbType.String, mPATH);
                // @TNBUTTON is sent as 1 for the four C pairs and omitted for both Y pairs.
                if (!(_lst.OPERATION == "NETSETT" && _lst.CSEGMENTPERMITTED == "Y") && !(_lst.OPERATION == "INTERIMFINAIZATION" && _lst.CSEGMENTPERMITTED == "Y"))
                {
                    DB.AddInParameter(DBCmd, "@TNBUTTON", DbType.Int32, 1);
                }
                // Only SETTCALSUMM/C gets this extra flag, fixed at 0.
                if (_lst.OPERATION == "SETTCALSUMM" && _lst.CSEGMENTPERMITTED == "C")
                {
                    DB.AddInParameter(DBCmd, "@TNBUTTON_NETT", DbType.Int32, 0);
                }
                DB.ExecuteNonQuery(DBCmd);

                // Fixed success marker that callers can compare against.
                mSET = "succ";

            }
            catch (Exception ex)
            {
                // The exception is swallowed and its message is returned in place of the marker.
                mSET = ex.Message;
            }

            finally
            {
                // DBCmd is still null here when no pair matched or when creating the command
                // failed.
                if (DBCmd != null)
                    DBCmd.Dispose();
            }
            return mSET;
        }
        /// <summary>
        /// Reads DP reasons through a new Ldcommon object, with m_DALInitconnection as session,
        /// zero flags and the code "EXPORT", and throws the session's error text if one is set.
        /// </summary>
        public System.Data.DataTable getdpreason()
        {
            try
            {
                DataTable dptable = null;
                Ldcommon.ldclasslibrary DALDPReason = new Ldcommon.ldclasslibrary();
                dptable = DALDPReason.getdpreason(0, 0, string.Empty, string.Empty, string.Empty, "EXPORT", m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (lcErrormessage.HasError())
                {
                    throw new Exception(lcErrormessage);
                }
                return dptable;
            }
            finally
            {
                // Kills the session after the read, whether or not the error check threw.
                DBConnection.Kill(m_DALInitconnection);
            }
        }


        /// <summary>
        /// Exports pledge and/or unpledge data according to PledgeMethod and returns copies of the
        /// resulting tables in one DataSet; the library fills tbloutexportpledge and
        /// tbloutexportunpledge through ref arguments. Method is always returned empty.
        /// </summary>
        public DataSet getPledgeSetup(ExchSpanMarginSC _ExcportDemat, string tcFilepath, string OptionName, out string Method, out DataTable tbloutexportpledge, out DataTable tbloutexportunpledge)
        {
            // Working tables start empty and live outside the try so the finally block can dispose
            // them; a skipped export leaves its table empty, and that empty table may still be
            // added.
            DataTable dtToTrans = new DataTable();
            DataTable dtToTransack = new DataTable();
            DataTable unPledge = new DataTable();
            DataTable Nsperpdg = new DataTable();
            DataTable Nspeupdg = new DataTable();
            exportdemat.expodem objExportData = new exportdemat.expodem();
            Ldcommon.ldclasslibrary Ldobjclass = new Ldcommon.ldclasslibrary();
            try
            {
                Method = string.Empty;
                DataSet DsExportData = new DataSet();
                tbloutexportpledge = new DataTable();
                tbloutexportunpledge = new DataTable();

                // A trimmed COOWNCODE starting with "PROC" (case-sensitive) takes the Speede/NSDL
                // path; any other code takes the CDSL path.
                if (_ExcportDemat.COOWNCODE.Trim().StartsWith("PROC"))
                {
                    // NSPEEDAUTOUPLOAD of 1 chooses the Speede pledge export; otherwise the NSDL
                    // pledge export is considered only when NDIRECTCDSLNSDL is 1. Example: a PROC
                    // code with NSPEEDAUTOUPLOAD 0, NDIRECTCDSLNSDL 0 and PledgeMethod Both yields
                    // a single table, the unpledge one; with NSPEEDAUTOUPLOAD 1 it yields two.
                    if (_ExcportDemat.NSPEEDAUTOUPLOAD == 1)
                    {
                        // PledgeMethod "Pledge" or "Both" runs the pledge export; "UnPledge" skips
                        // it, but the empty table is still added below.
                        if (_ExcportDemat.PledgeMethod == "Pledge" || _ExcportDemat.PledgeMethod == "Both")
                        {
                            dtToTrans = objExportData.SpeedePledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportpledge, _ExcportDemat.CSCRIPCODE, _ExcportDemat.tcDdpiPoaid, _ExcportDemat.tcDdpiPoacode, _ExcportDemat.NNSDLEDPM);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;
                            // A message containing FILE_WRITE is treated as non-fatal. The result
                            // and pledge tables are replaced with empty ones, the pledge table
                            // gets a fixed name, and the session is reopened; any other error
                            // throws.
                            if (lcErrormessage.Contains(@"FILE_WRITE"))
                            {
                                dtToTrans = new DataTable();
                                tbloutexportpledge = new DataTable();
                                tbloutexportpledge.TableName = "DemateXMLpledge";
                                string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                            }
                            else if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                        }
                        // Adds a copy so the DataSet is independent of dtToTrans, which the
                        // finally block disposes.
                        DsExportData.Tables.Add(dtToTrans.Copy());
                    }
                    else if (_ExcportDemat.NDIRECTCDSLNSDL == 1)
                    {
                        if (_ExcportDemat.PledgeMethod == "Pledge" || _ExcportDemat.PledgeMethod == "Both")
                        {
                            dtToTransack = objExportData.NsdlPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportpledge, _ExcportDemat.NNSDLEDPM, _ExcportDemat.tnCommonFileformat);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;
                            if (lcErrormessage.Contains(@"FILE_WRITE"))
                            {
                                dtToTransack = new DataTable();
                                tbloutexportpledge = new DataTable();
                                tbloutexportpledge.TableName = "NsdlXMLpledge";
                                string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                            }
                            else if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                        }
                        DsExportData.Tables.Add(dtToTransack.Copy());
                    }
                    // The unpledge export runs for "UnPledge" or "Both". It uses Speede when
                    // NSPEEDAUTOUPLOAD is 1 and NSDL otherwise, whatever NDIRECTCDSLNSDL holds.
                    if (_ExcportDemat.PledgeMethod == "UnPledge" || _ExcportDemat.PledgeMethod == "Both")
                    {

                        if (_ExcportDemat.NSPEEDAUTOUPLOAD == 1)
                        {
                            // The session is reopened before each unpledge export, whatever the
                            // pledge step did to it.
                            string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                            Nspeupdg = objExportData.SpeedeUnPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportunpledge, _ExcportDemat.NCDSLPOCKENBL, _ExcportDemat.NNSDLEDPM);
                        }
                        else
                        {
                            string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                            Nspeupdg = objExportData.NsdlUnPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportunpledge, _ExcportDemat.NCDSLPOCKENBL, _ExcportDemat.NNSDLEDPM, _ExcportDemat.tnCommonFileformat);
                        }
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        // Same FILE_WRITE handling as the pledge step, applied to the unpledge
                        // result with its own fixed table name.
                        if (lcErrormessage.Contains(@"FILE_WRITE"))
                        {
                            Nspeupdg = new DataTable();
                            tbloutexportunpledge = new DataTable();
                            tbloutexportunpledge.TableName = "Nspe_Unpled";
                            string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                        }
                        else if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                    }

                    // Added even when PledgeMethod is "Pledge", in which case the table is empty.
                    DsExportData.Tables.Add(Nspeupdg.Copy());

                }
                else
                {
                    // On the CDSL path, pledge and unpledge steps are each gated by PledgeMethod,
                    // but both tables are always added, so this path always returns two tables,
                    // pledge first.
                    if (_ExcportDemat.PledgeMethod == "Pledge" || _ExcportDemat.PledgeMethod == "Both")
                    {
                        Nsperpdg = objExportData.CdslPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportpledge, _ExcportDemat.NBENACCTRANSF, _ExcportDemat.tcDdpiPoaid, _ExcportDemat.tcDdpiPoacode, _ExcportDemat.NNSDLEDPM, _ExcportDemat.tnCommonFileformat);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        if (lcErrormessage.Contains(@"FILE_WRITE"))
                        {
                            Nsperpdg = new DataTable();
                            tbloutexportpledge = new DataTable();
                            tbloutexportpledge.TableName = "NsperXMLPledge";
                            string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                        }
                        else if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                    }
                    DsExportData.Tables.Add(Nsperpdg.Copy());
                    if (_ExcportDemat.PledgeMethod == "UnPledge" || _ExcportDemat.PledgeMethod == "Both")
                    {
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        // Reopens the session before the CDSL unpledge export.
                        string lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                        unPledge = objExportData.CdslUnPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES, _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS, m_DALInitconnection, tcFilepath, _ExcportDemat.DEXCUTIONDT, _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, "EXPORT", Ldobjclass, _ExcportDemat.COOWNCODE.Trim(), ref tbloutexportunpledge, _ExcportDemat.NBENACCTRANSF, _ExcportDemat.NCDSLPOCKENBL, _ExcportDemat.tnCommonFileformat, _ExcportDemat.tnDirectPayin);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        // Same FILE_WRITE handling as the CDSL pledge step, with its own fixed
                        // table name.
                        if (lcErrormessage.Contains(@"FILE_WRITE"))
                        {
                            unPledge = new DataTable();
                            tbloutexportunpledge = new DataTable();
                            tbloutexportunpledge.TableName = "NsperUn_Pledge";
                            lcoutreturn = DBConnection.Initconnection(CurrUserObj, m_DALInitconnection);
                        }
                        else if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                    }
                    DsExportData.Tables.Add(unPledge.Copy());
                }
                // Final check of the session message after the last export or reopen.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (lcErrormessage.HasError()) { throw new Exception(lcErrormessage); }
                return DsExportData;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                // Runs on every exit: it kills the session, then disposes the working tables and
                // library objects; the returned DataSet holds copies, so it is unaffected.
                DBConnection.Kill(m_DALInitconnection);
                DisposeDataTable(ref dtToTrans);
                DisposeDataTable(ref dtToTransack);
                DisposeDataTable(ref unPledge);
                DisposeDataTable(ref Nsperpdg);
                DisposeDataTable(ref Nspeupdg);
                objExportData.Dispose(); objExportData = null;
                Ldobjclass.Dispose(); Ldobjclass = null;
            }
        }
    }
}
