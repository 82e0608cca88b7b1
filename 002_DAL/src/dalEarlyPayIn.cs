/*
 * Builds early pay-in instructions and their exports over an Oracle connection held by a library
 * object. The constructor connects that object once. GetEarlyPayIn logs the option, writes the
 * slip book to an XML file and passes it to deminst.EarlyPayininstruction. getEarlyPayInExport
 * runs one of two deminst exports and kills the object in its finally block. The class's own
 * EarlyPayininstruction takes a library object as a parameter: it checks inputs and setup dates,
 * builds one of two long SQL statements from StringTable text, gives serials from the slip book
 * ranges to the rows it fetches, and writes each claimed counter back to the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Configuration.Assemblies;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL
{
    public partial class dalEarlyPayIn : DalDispose
    {
        #region Variable

        /// <summary>
        /// Database resolved for the user in the constructor. The methods in this file run their
        /// SQL through loLdcommon's Oracle connection instead.
        /// </summary>
        Database gdatabase;
        /// <summary>
        /// Backing field for CurrUserObj, hidden from the debugger's variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser mUserObj = null;
        /// <summary>
        /// Last status text copied out of loLdcommon.gcErrormessage before it is thrown.
        /// </summary>
        private string errorMessage = string.Empty;
        /// <summary>
        /// Library object created and connected in the constructor and shared by both parts of the
        /// class. It carries the Oracle connection, the firm and year values, and the
        /// gcErrormessage text that every library call leaves behind.
        /// </summary>
        Ldcommon.ldclasslibrary loLdcommon = null;

        #endregion Variable

        #region Constructor

        /// <summary>
        /// CurrUserObj is set first because both the database lookup and Initconnection read it.
        /// Initconnection's result is discarded, so a failed connect shows up only when a later
        /// call reports through gcErrormessage.
        /// </summary>
        public dalEarlyPayIn(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            gdatabase = DBHelper.GetDatabase(CurrUserObj);

            loLdcommon = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, loLdcommon, "");
        }

        #endregion Constructor

        #region Property Definition

        public Model.modUser CurrUserObj
        {
            get
            {
                return mUserObj;
            }
            set
            {
                mUserObj = value;
            }
        }
        #endregion Property Definition

        #region Function

        /// <summary>
        /// Overload that adds the principal flag and the transaction date. It logs the option,
        /// writes the slip book to a GUID-named XML file, inverts tnOptionselected and passes
        /// everything to deminst.EarlyPayininstruction. It throws when loLdcommon reports an error
        /// and leaves loLdcommon alive, so getEarlyPayInExport can still run on this instance.
        /// </summary>
        public DataSet GetEarlyPayIn(Int32 tnLastserialno, string tcDpid, string tcDepository, Int32 tnOptionselected, string tcExchangecode, System.DateTime tdExecutiondate, Int32 tnEntireserialno, long tnStartserial, long tnEndserial, string tcCashsettlementfilter, string tcExcashsettlementfilter, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, string tcDematsettlementfilter, bool tlPrincipaltoearlypayin, DateTime tdTransactiondate)
        {
            // The log text joins two StringTable pieces around the execution date, which is
            // formatted with a StringTable pattern.
            string ProcessName = StringTable.Get(4192988) + tdExecutiondate.ToString(StringTable.Get(290632)) + StringTable.Get(4193150);
            dalLDClassLibrary dal = new dalLDClassLibrary(CurrUserObj);
            // The entry is logged under process 1118 before any work, so it exists even when a
            // later step throws.
            dal.OptionHistory(StringTable.Get(474208), ProcessName, 1118, StringTable.Get(13356), "", "", 0, true, 1);

            DataSet lods = new DataSet();
            string lcSqlstatement = string.Empty;
            Ldcommon.ldclasslibrary loAldeRia = new Ldcommon.ldclasslibrary();
            // The slip book comes back through a separate library object, while loLdcommon
            // supplies the connection and receives the status text.
            DataTable ldt1 = loAldeRia.getslipbook(1, 0, "", "", "", loLdcommon);

            errorMessage = loLdcommon.gcErrormessage;
            // Success is a status starting with "OK", and any other text is thrown unchanged. A
            // status shorter than two characters makes Substring throw an
            // ArgumentOutOfRangeException instead.
            if (errorMessage.Substring(0, 2) != "OK")
                throw new Exception(errorMessage);

            // DataTable.WriteXml refuses a table without a name, so the table is named before it
            // is written.
            ldt1.TableName = StringTable.Get(4190627);
            // lcSqlstatement holds a file path here: the download folder is formatted into
            // StringTable text around a new GUID, so each run writes its own file.
            lcSqlstatement = string.Format(StringTable.Get(4193157) + Guid.NewGuid().ToString() + StringTable.Get(344098), bllBase.getDownloadPath());
            // WriteSchema stores the column types with the data, so reading the file back yields
            // typed columns.
            ldt1.WriteXml(lcSqlstatement, System.Data.XmlWriteMode.WriteSchema);

            dematInstructions.deminst det = new dematInstructions.deminst();

            // Inverts the caller's choice before the deminst call: 1 becomes 0, and every other
            // value, 0 included, becomes 1.
            if (tnOptionselected == 1)
                tnOptionselected = 0;
            else
                tnOptionselected = 1;

            // The cash and ex-cash settlement filters are converted by bllBase.ClearExchConvert
            // with two StringTable codes before they go in. The demat settlement filter, the
            // principal flag and the transaction date pass through as given.
            lods = det.EarlyPayininstruction(loLdcommon, tnLastserialno, lcSqlstatement, tcDpid, tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, bllBase.ClearExchConvert(tcCashsettlementfilter, StringTable.Get(4193184)), bllBase.ClearExchConvert(tcExcashsettlementfilter, StringTable.Get(4193195)), tcOperation, tnReinitialize, tnClubisin, tcOrderby, tcDematsettlementfilter, tlPrincipaltoearlypayin, tdTransactiondate);

            // After the instruction build the check uses ErrorHelper.HasError instead of the "OK"
            // prefix test.
            errorMessage = loLdcommon.gcErrormessage;
            if (ErrorHelper.HasError(errorMessage))
                throw new Exception(errorMessage);

            return lods;

        }

        /// <summary>
        /// Logs the export and writes a trace line through bllBase.FileWrite. It then runs one of
        /// two deminst exports depending on tlPrincipaltoearlypayin. The finally block kills
        /// loLdcommon whether the export succeeds, reports an error or throws.
        /// </summary>
        public DataTable getEarlyPayInExport(string tcFilepath, string tcXmlFile, string tcDpCode, Int32 tnSpeedeformat, Int32 tnActualpayin, Int32 tnDirectexport, System.DateTime tdExecutiondate, Int32 tnNsdledpm, string tcDepository, Int32 tnTransnet, System.DateTime tdPreviousexecutiondate, bool tlPrincipaltoearlypayin, string tcTransfercriteria, Int32 tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, Int32 tnPhysicaltransfer, Int32 tnEasiformat, DataTable tblbentopool, Int32 tnDailyscripmaster, DateTime tdTransactiondate, Int32 tnSLBMrevpaying, string tcDematsettlementfilter, string tcExchange ,string Operation )
        {
            try
            {
                // Same log text as GetEarlyPayIn except for the closing StringTable piece.
                string ProcessName = StringTable.Get(4192988) + tdExecutiondate.ToString(StringTable.Get(290632)) + StringTable.Get(1793696);
                dalLDClassLibrary dal = new dalLDClassLibrary(CurrUserObj);
                dal.OptionHistory(StringTable.Get(474208), ProcessName, 1118, StringTable.Get(13356), "", "", 0, true, 1);

                Ldcommon.ldclasslibrary loAldeRia = new Ldcommon.ldclasslibrary();

                // The trace line carries tnActualpayin, a StringTable separator and the current
                // local time.
                bllBase.FileWrite(StringTable.Get(4193210), tnActualpayin.ToString() + StringTable.Get(4193237) + DateTime.Now.ToString());
                dematInstructions.deminst det = new dematInstructions.deminst();
                DataTable ldt = new DataTable();

                // The principal flag selects the principal export.
                if (tlPrincipaltoearlypayin)
                {
                    // The principal export builds from tblbentopool, the execution date, the
                    // direct-export flag, the download path, the DP code, and the prefix,
                    // physical-transfer and format options. The file path, XML file, depository
                    // and the other options are passed only on the regular path.
                    ldt = det.cdslprincipalexport("", tblbentopool, tdExecutiondate, tnDirectexport, bllBase.getDownloadPath(), tcDpCode, loLdcommon, tnPrefixformat, tnPhysicaltransfer, tnEasiformat);
                }
                else
                {
                    // The regular export takes loLdcommon for the connection and status, loAldeRia
                    // as a second library object, and the full set of export options.
                    ldt = det.ExportEarlyPayin(loLdcommon, loAldeRia, tcFilepath, tcXmlFile, tcDpCode, tnSpeedeformat, tnActualpayin, tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository, tnTransnet, tdPreviousexecutiondate, tnDailyscripmaster, tdTransactiondate, tnSLBMrevpaying, tcDematsettlementfilter, tcExchange, Operation);
                }

                // Both exports report through loLdcommon, so one check covers either path.
                errorMessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return ldt;

            }
            finally
            {
                // Runs on success and on every throw, so an instance that has exported holds a
                // killed library object.
                DBConnection.Kill(loLdcommon);
            }
        }

        /// <summary>
        /// Works on the library object passed in, which hides the field of the same name, so the
        /// field is never touched here. On a validation failure it sets gcErrormessage, closes the
        /// connection if open and returns null; exceptions go to the catch, which does the same
        /// after logging. On success it returns a DataSet with one table of fetched rows. The
        /// serial counters it claimed are already committed at that point.
        /// </summary>
        public DataSet EarlyPayininstruction(Ldcommon.ldclasslibrary loLdcommon, Int64 tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, Int32 tnOptionselected, string tcExchangecode, System.DateTime tdExecutiondate, Int32 tnEntireserialno, Int64 tnStartserial, Int64 tnEndserial, string tcCashsettlementfilter, string tcExcashsettlementfilter, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, string tcDematsettlementfilter, bool tlPrincipaltoearlypayin, DateTime tdTransactiondate)
        {
            string lcSqlstatement = string.Empty;
            DataSet lods = new DataSet();
            DataTable ldt = new DataTable();

            try
            {
                // Needs an open connection. With a closed one it sets the message and returns
                // null, leaving the connection as it is.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {

                    loLdcommon.gcErrormessage = StringTable.Get(1315);
                    return null;
                }

                // A 32-bit process on a 64-bit system is refused with a StringTable message, and
                // the connection is closed.
                if (Environment.Is64BitOperatingSystem && System.Environment.Is64BitProcess != true)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(1519);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // lcSubco and lcSubcode are pieces of SQL text that are spliced into the
                // statements below. When both stay empty, those splice points add nothing.
                string lcSubco = string.Empty; string lcSubcode = string.Empty;
                // Both strings are built only when the branch id starts with one StringTable value
                // and is not equal to another. For any other branch id both stay empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == StringTable.Get(391355) && loLdcommon.gcBranchid != StringTable.Get(391358))
                {
                    // With gnSubho set to 1, both strings are built from gaSubbranchho. Otherwise
                    // each wraps gcBranchcode alone.
                    if (loLdcommon.gnSubho == 1)
                    {
                        lcSubco = StringTable.Get(391369);
                        lcSubcode = StringTable.Get(391369);
                        // Each entry is wrapped in StringTable text, with a different prefix for
                        // each of the two strings. After an entry, a separator piece follows when
                        // the next entry is non-blank. At the first blank next entry a closing
                        // piece is added and the loop stops. If no blank entry follows, the loop
                        // ends after the last entry without adding the closing piece.
                        for (int li = 0; li <= loLdcommon.gaSubbranchho.Length - 1; li++)
                        {
                            lcSubco = lcSubco + StringTable.Get(4193252) + loLdcommon.gaSubbranchho[li] + StringTable.Get(15714);
                            lcSubcode = lcSubcode + StringTable.Get(492104) + loLdcommon.gaSubbranchho[li] + StringTable.Get(15714);
                            if ((li + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                            {
                                // Trim is applied to the next entry, so an entry of only spaces
                                // counts as blank and ends the list.
                                if (loLdcommon.gaSubbranchho[li + 1].Trim() != string.Empty)
                                {

                                    lcSubco = lcSubco + StringTable.Get(1915);
                                    lcSubcode = lcSubcode + StringTable.Get(1915);
                                }
                                else
                                {
                                    lcSubco = lcSubco + StringTable.Get(92132);
                                    lcSubcode = lcSubcode + StringTable.Get(92132);
                                    break;
                                }
                            }
                        }
                        // When any of the seven filter flags is 1, a second list from
                        // gaSubbranchcode is appended to lcSubco only. lcSubcode keeps what the
                        // first loop built.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                        {
                            int lnsub = 0;
                            lcSubco = lcSubco + StringTable.Get(1924);
                            lnsub = 0;
                            // Same separator and closing rule as the first loop: the list runs
                            // until the next entry is blank or the array ends.
                            for (lnsub = 0; lnsub <= loLdcommon.gaSubbranchcode.Length - 1; lnsub++)
                            {
                                // The first set flag in this order picks the prefix: family,
                                // sub-family, dealer, current dealer, team leader, introducer. The
                                // final branch is reached only when none of these six is set,
                                // which under the enclosing test means the relationship flag is
                                // the one set.
                                if (loLdcommon.gnFamilyfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(391826) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(391859) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else if (loLdcommon.gnDealerfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(391898) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(391939) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(391988) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                    lcSubco = lcSubco + StringTable.Get(392031) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);
                                else
                                    lcSubco = lcSubco + StringTable.Get(392082) + loLdcommon.gaSubbranchcode[lnsub] + StringTable.Get(15714);

                                if ((lnsub + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchcode[lnsub + 1].Trim() != string.Empty)

                                        lcSubco = lcSubco + StringTable.Get(1915);
                                    else
                                    {
                                        lcSubco = lcSubco + StringTable.Get(92132);
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Without gnSubho, each string is a single condition on gcBranchcode,
                        // wrapped in its own StringTable prefix and closing piece.
                        lcSubco = StringTable.Get(4193287) + loLdcommon.gcBranchcode + StringTable.Get(15714);
                        lcSubcode = StringTable.Get(492170) + loLdcommon.gcBranchcode + StringTable.Get(15714);
                    }
                }

                // The slip book XML written by the caller must exist. The message names the path
                // that was checked.
                if (!System.IO.File.Exists(tcSlipbookxmlfile))
                {
                    loLdcommon.gcErrormessage = "No . of Data is not exits in path " + tcSlipbookxmlfile + ". Please select valid option";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Record type used in every slip book filter below.
                string lcRecordtype = "22";

                // A negative last serial is refused. A positive one is accepted only when
                // tnReinitialize is 1, and zero leaves the slip book counters as they stand.
                if (tnLastserialno < 0)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(4193335);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else if (tnLastserialno > 0 && tnReinitialize == 0)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(4193422);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                DataTable ldtSetup = new DataTable();
                // Row 0 of the setup parameters holds the two dates that bound the execution date.
                ldtSetup = loLdcommon.getsetupparameters(1, 1);
                // Any status not starting with a StringTable code counts as failure, and the
                // method returns null with the library's own message left in place.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != StringTable.Get(1763))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else if (tdExecutiondate < Convert.ToDateTime(ldtSetup.Rows[0][StringTable.Get(1822293)]) || tdExecutiondate > Convert.ToDateTime(ldtSetup.Rows[0][StringTable.Get(4193560)]))
                {
                    // The execution date must lie between the two setup dates, both ends included.
                    loLdcommon.gcErrormessage = StringTable.Get(4193579);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else if (tlPrincipaltoearlypayin && tcDepository.Trim() != StringTable.Get(1821986))
                {
                    // The principal flag is allowed for only one depository value, which is
                    // compared with the trimmed tcDepository.
                    loLdcommon.gcErrormessage = StringTable.Get(4193700);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // One command object serves every update below. Each use opens its own transaction
                // and commits it at once, so counters written earlier stay committed when a later
                // step fails.
                OracleCommand lcOraCmd = loLdcommon.gcConn.CreateCommand();
                OracleTransaction oTra = null;
                DataRow[] drs = null;
                int lnn = 0;
                DataTable dt = new DataTable();
                // The slip book read back from the XML is an in-memory copy. Its counters are
                // advanced together with each database update, so later picks in this call see the
                // new values.
                XmlReadMode ln = dt.ReadXml(tcSlipbookxmlfile);
                // Exchange filter text: tcExchangecode with one StringTable substring replaced,
                // wrapped in StringTable pieces. It is used here and in the second numbering path.
                string lcasexc = StringTable.Get(4193830) + tcExchangecode.Replace(StringTable.Get(2468), StringTable.Get(4193869)) + StringTable.Get(3711699);
                // A nonzero last serial resets the counter of one slip book row before any
                // numbering.
                if (tnLastserialno != 0)
                {
                    // Slip rows matching the depository, the record type and the exchange filter
                    // text.
                    drs = dt.Select(StringTable.Get(4193906) + tcDepository + StringTable.Get(4193929) + lcRecordtype + StringTable.Get(15714) + lcasexc);
                    for (int i = 0; i <= drs.Length - 1; i++)
                    {
                        // In a slip row, one column acts as a counter, one as a base serial and
                        // one as a limit. A row has room while counter plus base does not exceed
                        // the limit, and only the first row with room is changed.
                        if ((Convert.ToInt32(drs[i][StringTable.Get(4166656)]) + Convert.ToInt64(drs[i][StringTable.Get(4166623)])) <= Convert.ToInt64(drs[i][StringTable.Get(4193964)]))
                        {
                            // The last serial must fall within the chosen row's range, from its
                            // base to its limit inclusive, or the method returns null with a
                            // StringTable message.
                            if (tnLastserialno < Convert.ToInt64(drs[i][StringTable.Get(4166623)]))
                            {
                                loLdcommon.gcErrormessage = StringTable.Get(4193993);
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                            if (tnLastserialno > Convert.ToInt64(drs[i][StringTable.Get(4193964)]))
                            {
                                loLdcommon.gcErrormessage = StringTable.Get(4194086);
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                            lcOraCmd.CommandType = CommandType.Text;
                            // The new counter is written for the firm and the row's identifying
                            // columns, in a transaction of its own.
                            oTra = null; oTra = loLdcommon.gcConn.BeginTransaction();
                            lcOraCmd.Transaction = oTra;
                            lcOraCmd.CommandText = StringTable.Get(4166667);
                            lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166825);
                            lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166979);
                            // The new counter is the last serial minus the base. With base 1000
                            // and last serial 1050 the counter becomes 50, so the next serial
                            // picked from this row is 1050.
                            OracleParameter par1 = lcOraCmd.Parameters.Add(StringTable.Get(361959), (tnLastserialno - Convert.ToInt64(drs[i][StringTable.Get(4166623)])));
                            OracleParameter par2 = lcOraCmd.Parameters.Add(StringTable.Get(4167127), loLdcommon.gcFirmnumber);
                            OracleParameter par3 = lcOraCmd.Parameters.Add(StringTable.Get(4167146), drs[i][StringTable.Get(437873)]);
                            OracleParameter par4 = lcOraCmd.Parameters.Add(StringTable.Get(4167165), drs[i][StringTable.Get(4167184)]);
                            OracleParameter par5 = lcOraCmd.Parameters.Add(StringTable.Get(4167207), drs[i][StringTable.Get(4167226)]);
                            OracleParameter par6 = lcOraCmd.Parameters.Add(StringTable.Get(4167245), drs[i][StringTable.Get(514059)]);
                            lcOraCmd.ExecuteNonQuery();
                            oTra.Commit();
                            // lnn remembers the slip row used. The numbering loops overwrite it
                            // each time they pick a row.
                            lnn = i;
                            // Mirrors the database change in the in-memory slip book, so numbering
                            // below starts from the new counter.
                            drs[i][StringTable.Get(4166656)] = (tnLastserialno - Convert.ToInt64(drs[i][StringTable.Get(4166623)]));
                            break;
                        }
                    }
                }
                // With tnEntireserialno other than 1, a serial range from tnStartserial to
                // tnEndserial is built for the second statement. With 1 it stays empty and adds
                // nothing.
                String lcSerialno = "";
                if (tnEntireserialno != 1)
                    lcSerialno = StringTable.Get(4194181) + tnStartserial.ToString() + StringTable.Get(4194220) + tnEndserial.ToString();

                string lcdpm = tcDepository;
                // Exchange code for tcOperation. Only the re-query run under tnClubisin uses it.
                string lcStockexchangecode = loLdcommon.getStockexchangecode(tcOperation);
                // Status text spliced into the second statement and the re-query, just before the
                // serial range.
                string lcRejectstatus = StringTable.Get(4194259);
                // Value 1 builds the first statement and numbers its rows here. Any other value
                // builds the second statement further down.
                if (tnOptionselected == 1)
                {
                    // The first statement is assembled from StringTable pieces. The firm number,
                    // lcSubcode, the cash and ex-cash filters, lcSubco, the depository and the
                    // financial year are spliced in as text rather than bound.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194280);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194319);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194412);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194515);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194610);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194729);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194824);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194915);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195012);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195113);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195164);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(601096);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195269);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1092666);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(600881);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(600952);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(946869);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(615438);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195449);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195544);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195619);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195684);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195753);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195824);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195893);
                    // Firm number placed between StringTable pieces. The same pattern recurs
                    // wherever gcFirmnumber appears below.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195960) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196033);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1094673);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196142);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196253);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196360);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196469);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196574);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(589110);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196697);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196780);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4196899);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197020);
                    // lcSubcode goes in here. It is empty when the branch test above did not
                    // match.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197152) + lcSubcode;
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197267);
                    // The converted cash settlement filter is appended as raw text after a
                    // StringTable piece.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197378) + tcCashsettlementfilter;
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197479);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1826565);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1826636);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197550);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1826719);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197625);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197704);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197775);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197850);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197929);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197972);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198027);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(772824);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198138);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198324);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(728653);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(773173);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1222834);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(713282);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198431);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198532);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198591);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198636);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198675);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198768);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198857);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4198946);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199051);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199132);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199221);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199314);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199407);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199498);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199561);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199644);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199725);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199806);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199895);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4199972);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200053);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200136);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200221);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200252);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200353);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194515);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200460);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200583);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200682);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4194915);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195012);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195113);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200777);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200886);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(615438);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(601096);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4200975);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201159);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(600881);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(600952);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(946869);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195544);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201270);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195684);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195753);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195824);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4195893);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201339) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201416);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201529);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201634);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201749);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201860);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4201947);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202070);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202195);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202331);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202450);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197378);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202565);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202678);
                    // lcSubco goes in here, including any second filter list.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202787) + lcSubco;
                    // The ex-cash settlement filter is appended as raw text.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202914) + tcExcashsettlementfilter;
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4202991);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203066);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197550);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203153);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203248);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203331);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197775);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197850);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197929);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4197972);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203406);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203521);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(713282);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(772824);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203616);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203806);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(728653);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(773173);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1222834);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203923);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4203982);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204025);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204173);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204321);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204493);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204629);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204777);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4204931);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205085);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205239);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205330);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205441);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(7387);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(8133);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205564);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205681);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(8280);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205800);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4205990);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206051);
                    // tcDepository sits between two StringTable pieces and is not trimmed.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(520646) + tcDepository + StringTable.Get(4206132);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206175);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206218);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(3682504);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206281);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206398);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206523);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206644);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206786);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4206928);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207114);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207246);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207317);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207404);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207519);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207651);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207756);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4207873);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1932326) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208013);
                    // Financial year taken from the library object.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1932528) + loLdcommon.gcFinancialyear + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208219);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1749603) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208296);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208458);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208531) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208600);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208760);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208946);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1933886);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209090);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209318);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209369);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209474);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209583);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209646) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209735);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(630800);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209832);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4209921);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1936158);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4210097);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4210224);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4210351);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4210470);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4210597);

                    // The statement runs through a new adapter stored on the library object.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                    int result = loLdcommon.moDataadapter.Fill(ldt);
                    // On this path an empty result is an error, and the method returns null with a
                    // StringTable message.
                    if (ldt.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = StringTable.Get(4210727);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    // State for the numbering loop: the key values of the row that last claimed a
                    // serial, the counter taken at that pick (lnCalpickserno), how many rows have
                    // counted against it since (lnserecount), and how many the slip row allows
                    // (lnpickcount). The key values start from row 0.
                    String lcEserialno = string.Empty;
                    string lcsub = Convert.ToString(ldt.Rows[0][StringTable.Get(513880)]);
                    int lncode = Convert.ToInt32(ldt.Rows[0][StringTable.Get(514078)]);
                    string lcfilter = Convert.ToString(ldt.Rows[0][StringTable.Get(1774093)]);
                    string lchoid = Convert.ToString(ldt.Rows[0][StringTable.Get(1342970)]);
                    int lnCalpickserno = 0;
                    int lnserecount = 0;
                    int lnpickcount = 0;
                    for (int i = 0; i <= ldt.Rows.Count - 1; i++)
                    {
                        // Only rows whose serial column is 0 are numbered. Rows that already hold
                        // a serial keep it and do not move the counts.
                        if (Convert.ToInt32(ldt.Rows[i][StringTable.Get(4210873)]) == 0)
                        {
                            lnserecount++;
                            // When the count reaches the slip row's allowance, all three values
                            // are reset, which forces a new pick below.
                            if (lnserecount == lnpickcount)
                            {
                                lnserecount = 0;
                                lnCalpickserno = 0;
                                lnpickcount = 0;
                            }
                            // A row reuses the current serial when a pick is active and its code,
                            // sub value and serial text all equal those of the picking row. Trace
                            // with an allowance of 3 and four matching rows: row 1 picks at
                            // counter 10 and the count resets to 0. Rows 2 and 3 count 1 and 2 and
                            // reuse base+10. Row 4 counts 3, resets and picks base+11.
                            if ((lnpickcount != 0) && (Convert.ToInt32(ldt.Rows[i][StringTable.Get(514078)]) == lncode && lcsub == Convert.ToString(ldt.Rows[i][StringTable.Get(513880)]))
                                 && (lcEserialno == Convert.ToString(ldt.Rows[i][StringTable.Get(514059)])))
                            {

                            }
                            else
                            {
                                // Otherwise this row becomes the new key, and a serial is claimed
                                // from the slip rows for this row's depository, the record type
                                // and its serial text.
                                lcEserialno = Convert.ToString(ldt.Rows[i][StringTable.Get(514059)]);
                                lcsub = Convert.ToString(ldt.Rows[i][StringTable.Get(513880)]);
                                lncode = Convert.ToInt32(ldt.Rows[i][StringTable.Get(514078)]);
                                lcfilter = Convert.ToString(ldt.Rows[i][StringTable.Get(1774093)]);
                                lchoid = Convert.ToString(ldt.Rows[i][StringTable.Get(1342970)]);
                                // This filter uses the row's own depository column and serial text
                                // rather than the exchange filter used for the last-serial step.
                                drs = dt.Select(StringTable.Get(4193906) + Convert.ToString(ldt.Rows[i][StringTable.Get(4210888)]) + StringTable.Get(4193929) + lcRecordtype + StringTable.Get(4210917) + lcEserialno + StringTable.Get(15714));
                                // No matching slip row is an error that names the depository, the
                                // record type and the serial text.
                                if (drs.Length == 0)
                                {
                                    loLdcommon.gcErrormessage = StringTable.Get(4210952) + Convert.ToString(ldt.Rows[i][StringTable.Get(4210888)]) + StringTable.Get(4211049) + lcRecordtype + StringTable.Get(4211078) + lcEserialno + StringTable.Get(10546);
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                bool lc = false;
                                // Only the first slip row with room is used.
                                for (int j = 0; j <= drs.Length - 1; j++)
                                {
                                    if ((Convert.ToInt32(drs[j][StringTable.Get(4166656)]) + Convert.ToInt64(drs[j][StringTable.Get(4166623)])) <= Convert.ToInt64(drs[j][StringTable.Get(4193964)]))
                                    {
                                        // Takes the allowance, keeps the counter value from before
                                        // the increment, then advances the counter in memory and
                                        // then in the database.
                                        lnpickcount = Convert.ToInt32(drs[j][StringTable.Get(4211107)]);
                                        lnCalpickserno = Convert.ToInt32(drs[j][StringTable.Get(4166656)]);
                                        drs[j][StringTable.Get(4166656)] = Convert.ToInt32(drs[j][StringTable.Get(4166656)]) + 1;
                                        lcOraCmd.CommandType = CommandType.Text;
                                        oTra = null; oTra = loLdcommon.gcConn.BeginTransaction();
                                        lcOraCmd.Transaction = oTra;
                                        lcOraCmd.CommandText = StringTable.Get(4166667);
                                        lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166825);
                                        lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166979);
                                        // The command still holds the parameters of the previous
                                        // update, so they are cleared before the new set is added.
                                        lcOraCmd.Parameters.Clear();
                                        OracleParameter par1 = lcOraCmd.Parameters.Add(StringTable.Get(361959), drs[j][StringTable.Get(4166656)]);
                                        OracleParameter par2 = lcOraCmd.Parameters.Add(StringTable.Get(4167127), loLdcommon.gcFirmnumber);
                                        OracleParameter par3 = lcOraCmd.Parameters.Add(StringTable.Get(4167146), drs[j][StringTable.Get(437873)]);
                                        OracleParameter par4 = lcOraCmd.Parameters.Add(StringTable.Get(4167165), drs[j][StringTable.Get(4167184)]);
                                        OracleParameter par5 = lcOraCmd.Parameters.Add(StringTable.Get(4167207), drs[j][StringTable.Get(4167226)]);
                                        OracleParameter par6 = lcOraCmd.Parameters.Add(StringTable.Get(4167245), drs[j][StringTable.Get(514059)]);
                                        lcOraCmd.ExecuteNonQuery();
                                        oTra.Commit();
                                        lc = true;
                                        lnn = j;
                                        break;
                                    }
                                }
                                // Matching rows that all lack room give the same error as no match
                                // at all.
                                if (!lc)
                                {
                                    loLdcommon.gcErrormessage = StringTable.Get(4210952) + Convert.ToString(ldt.Rows[i][StringTable.Get(4210888)]) + StringTable.Get(4211049) + lcRecordtype + StringTable.Get(4211078) + lcEserialno + StringTable.Get(10546);
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                // A fresh pick restarts the count at 0, so the picking row itself
                                // does not count against the allowance.
                                lnserecount = 0;
                            }
                            // Serial = base of the picked slip row + counter taken at the pick;
                            // with base 1000 and counter 10 the row gets 1010. A reusing row reads
                            // drs and lnn from the last pick, so it gets the same serial and
                            // companion text.
                            Int64 lcSerno = (Convert.ToInt64(drs[lnn][StringTable.Get(4166623)]) + lnCalpickserno);
                            string lcEpserno = Convert.ToString(drs[lnn][StringTable.Get(4211138)]);
                            // Serials are written only into the fetched table on this path. The
                            // rows themselves are not updated in the database by this method.
                            ldt.Rows[i][StringTable.Get(4210873)] = lcSerno;
                            ldt.Rows[i][StringTable.Get(4211138)] = lcEpserno;
                        }
                    }
                }
                else
                {
                    // The second statement is built the same way from StringTable pieces. The firm
                    // number, the execution date, the depository, the financial year, the exchange
                    // code, the DP id, the status, the serial range, lcSubco and the caller's
                    // demat settlement filter are spliced in as text.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211153);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211206);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211338);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211706);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211795);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211890);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4208219);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4211949);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212060);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212155) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212222);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212317);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212447);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212522);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212597);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212672);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212747);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212822);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212897);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4212972);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213047);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213122);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213197);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213258);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213333);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213475);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213498);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(614510);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213553);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213572);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213635);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213767);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213876);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4213981);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214111);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214232);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214335);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214432) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    // The execution date is formatted here with one StringTable pattern. The
                    // exchange clause further down uses another pattern.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214533) + tdExecutiondate.ToString(StringTable.Get(329223)) + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(427582);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214628);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214711);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214780);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214851);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214912);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4214977);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215030);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(494085);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215105);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215184);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215247);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215316);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215377);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215438);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215507);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215574);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215663);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215740);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215823);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215900);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(494235);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4215975);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216088);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216218);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216309);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216396);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216483);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216613);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(495017);
                    // tcDepository goes in untrimmed, between StringTable pieces.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216819) + tcDepository + StringTable.Get(4216850);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216879);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(27832);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(787003);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4216980);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217112);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(610337);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217246);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(787389);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217450);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217507);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217677);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217851);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4217999);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218114);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218237);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218356);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218496);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218636);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(658361);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218766);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218825);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4218918);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219015);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(566931);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219070);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219165);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(642128);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219252);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219345);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(1765947);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219436);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219531);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219610);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219695);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219816);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4219941);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220066) + loLdcommon.gcFinancialyear + StringTable.Get(15714);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220151);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220252);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(567186);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220357);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220454);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220535);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220671);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220821);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220948);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4220997);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221088);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221171);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221252);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221333);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221422);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221503) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                    // The exchange code has a StringTable substring replaced before splicing. This
                    // replacement differs from the one used for the slip book filter.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221562) + tcExchangecode.Replace(StringTable.Get(2468), StringTable.Get(563636)) + StringTable.Get(2286);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221619) + tdExecutiondate.ToString(StringTable.Get(290632)) + StringTable.Get(401040);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221698);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221767);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221826);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4221895);
                    // The principal flag adds one fixed piece to the statement.
                    if (tlPrincipaltoearlypayin)
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221966);
                    // One depository value, compared after trimming, adds another fixed piece. The
                    // re-query below repeats the same test.
                    if (tcDepository.Trim() == StringTable.Get(1763749))
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222089);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222317);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222370);
                    // lcdpm is tcDepository under another name.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222473) + lcdpm + StringTable.Get(15714);
                    // Status, then the serial range (empty when the whole range is chosen), then
                    // lcSubco with one StringTable substring replaced by another.
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222538) + lcRejectstatus + StringTable.Get(15714) + lcSerialno + StringTable.Get(10546) + lcSubco.Replace(StringTable.Get(4222589), StringTable.Get(4222606));
                    // The caller's demat settlement filter is appended as raw SQL text. It must be
                    // empty or fit at this point of the statement.
                    lcSqlstatement = lcSqlstatement + tcDematsettlementfilter;
                    lcSqlstatement = lcSqlstatement + StringTable.Get(788465);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222619);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222664);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222705);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222746);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(4222795);
                    lcSqlstatement = lcSqlstatement + StringTable.Get(3382070);

                    // The full statement is written to the SQL log before it runs, along with the
                    // current status text, the firm, and the user id joined to the login address.
                    loLdcommon.WriteToSqlLog(MethodBase.GetCurrentMethod().Name, "", loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstatement);
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                    int result2 = loLdcommon.moDataadapter.Fill(ldt);

                    // An empty result is not an error on this path. The method goes on and returns
                    // an empty table.
                    if (ldt.Rows.Count != 0)
                    {
                        // Same loop state as the first path, except that lcsub holds the serial
                        // text and starts empty. The ex-cash value, the filter and the id start
                        // from row 0.
                        string lcsub = string.Empty;
                        string lcExccash = Convert.ToString(ldt.Rows[0][StringTable.Get(513880)]);
                        int lncode = Convert.ToInt32(ldt.Rows[0][StringTable.Get(514078)]);
                        string lcfilter = Convert.ToString(ldt.Rows[0][StringTable.Get(4222840)]);
                        string lchoid = Convert.ToString(ldt.Rows[0][StringTable.Get(4222861)]);
                        int lnCalpickserno = 0;
                        int lnserecount = 0;
                        int lnpickcount = 0;
                        for (int i = 0; i <= ldt.Rows.Count - 1; i++)
                        {
                            // With tnReinitialize 1 every row is renumbered, including rows that
                            // already hold a serial.
                            if (Convert.ToInt64(ldt.Rows[i][StringTable.Get(4222878)]) == 0 || tnReinitialize == 1)
                            {
                                // With tnClubisin 1 the count rises only when the filter or id
                                // value differs from the previous key row; without it every
                                // numbered row counts. Trace with an allowance of 2 and pairs A,
                                // A, B, B, C on rows that share the other keys: rows 1 to 4 share
                                // one serial and row 5 picks a new one.
                                if (tnClubisin == 1)
                                {
                                    if (lcfilter != Convert.ToString(ldt.Rows[i][StringTable.Get(4222840)]) || lchoid != Convert.ToString(ldt.Rows[i][StringTable.Get(4222861)]))
                                    {

                                        lnserecount++;
                                        lcfilter = Convert.ToString(ldt.Rows[i][StringTable.Get(4222840)]);
                                        lchoid = Convert.ToString(ldt.Rows[i][StringTable.Get(4222861)]);
                                    }
                                }
                                else
                                {
                                    lnserecount++;
                                }
                                // The same reset rule as the first path. When both values are 0
                                // the reset changes nothing, and the next test picks.
                                if (lnserecount == lnpickcount)
                                {
                                    lnserecount = 0;
                                    lnCalpickserno = 0;
                                    lnpickcount = 0;
                                }
                                // Reuse needs an active pick and the same code, ex-cash value and
                                // serial text as the key row.
                                if ((lnpickcount != 0) && (Convert.ToInt32(ldt.Rows[i][StringTable.Get(514078)]) == lncode && lcExccash == Convert.ToString(ldt.Rows[i][StringTable.Get(513880)]))
                                 && (lcsub == Convert.ToString(ldt.Rows[i][StringTable.Get(514059)])))
                                {

                                }
                                else
                                {

                                    lcsub = Convert.ToString(ldt.Rows[i][StringTable.Get(514059)]);
                                    lcExccash = Convert.ToString(ldt.Rows[i][StringTable.Get(513880)]);
                                    lncode = Convert.ToInt32(ldt.Rows[i][StringTable.Get(514078)]);
                                    lcfilter = Convert.ToString(ldt.Rows[i][StringTable.Get(4222840)]);
                                    lchoid = Convert.ToString(ldt.Rows[i][StringTable.Get(4222861)]);
                                    // On this path slip rows are filtered by the row's depository
                                    // column, the record type and the exchange filter text.
                                    drs = dt.Select(StringTable.Get(4193906) + Convert.ToString(ldt.Rows[i][StringTable.Get(4222891)]) + StringTable.Get(4193929) + lcRecordtype + StringTable.Get(15714) + lcasexc);
                                    if (drs.Length == 0)
                                    {
                                        // The error names the depository, the record type and the
                                        // exchange code.
                                        loLdcommon.gcErrormessage = StringTable.Get(4210952) + Convert.ToString(ldt.Rows[i][StringTable.Get(4222891)]) + StringTable.Get(4211049) + lcRecordtype + StringTable.Get(4222918) + tcExchangecode + StringTable.Get(10546);
                                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        {
                                            loLdcommon.gcConn.Close();
                                        }
                                        return null;
                                    }
                                    bool lc = false;
                                    for (int j = 0; j <= drs.Length - 1; j++)
                                    {
                                        if ((Convert.ToInt32(drs[j][StringTable.Get(4166656)]) + Convert.ToInt64(drs[j][StringTable.Get(4166623)])) <= Convert.ToInt64(drs[j][StringTable.Get(4193964)]))
                                        {
                                            lnpickcount = Convert.ToInt32(drs[j][StringTable.Get(4211107)]);
                                            lnCalpickserno = Convert.ToInt32(drs[j][StringTable.Get(4166656)]);
                                            // The counter is advanced in memory before it is bound
                                            // to the update, so the database receives the new
                                            // value.
                                            drs[j][StringTable.Get(4166656)] = Convert.ToInt32(drs[j][StringTable.Get(4166656)]) + 1;
                                            lcOraCmd.CommandType = CommandType.Text;
                                            oTra = null; oTra = loLdcommon.gcConn.BeginTransaction();
                                            lcOraCmd.Transaction = oTra;
                                            lcOraCmd.CommandText = StringTable.Get(4166667);
                                            lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166825);
                                            lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4166979);
                                            lcOraCmd.Parameters.Clear();
                                            OracleParameter par1 = lcOraCmd.Parameters.Add(StringTable.Get(361959), drs[j][StringTable.Get(4166656)]);
                                            OracleParameter par2 = lcOraCmd.Parameters.Add(StringTable.Get(4167127), loLdcommon.gcFirmnumber);
                                            OracleParameter par3 = lcOraCmd.Parameters.Add(StringTable.Get(4167146), drs[j][StringTable.Get(437873)]);
                                            OracleParameter par4 = lcOraCmd.Parameters.Add(StringTable.Get(4167165), drs[j][StringTable.Get(4167184)]);
                                            OracleParameter par5 = lcOraCmd.Parameters.Add(StringTable.Get(4167207), drs[j][StringTable.Get(4167226)]);
                                            OracleParameter par6 = lcOraCmd.Parameters.Add(StringTable.Get(4167245), drs[j][StringTable.Get(514059)]);
                                            int result1 = lcOraCmd.ExecuteNonQuery();
                                            oTra.Commit();
                                            lc = true;
                                            lnn = j;
                                            break;
                                        }
                                    }
                                    if (!lc)
                                    {
                                        loLdcommon.gcErrormessage = StringTable.Get(4210952) + Convert.ToString(ldt.Rows[i][StringTable.Get(4222891)]) + StringTable.Get(4211049) + lcRecordtype + StringTable.Get(4222918) + tcExchangecode + StringTable.Get(10546);
                                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        {
                                            loLdcommon.gcConn.Close();
                                        }
                                        return null;
                                    }
                                    // A fresh pick restarts the count, as on the first path.
                                    lnserecount = 0;
                                }
                                // The serial is derived as on the first path: base of the picked
                                // slip row plus the counter taken at the pick.
                                Int64 lcCashserial = (Convert.ToInt64(drs[lnn][StringTable.Get(4166623)]) + lnCalpickserno);
                                string lcCashEpserial = Convert.ToString(drs[lnn][StringTable.Get(4211138)]);
                                lcOraCmd.CommandType = CommandType.Text;
                                // Unlike the first path, each numbered row is written back as
                                // well. The update carries the serial, the companion text, the
                                // firm and two numeric columns of the row converted to double, in
                                // a transaction of its own.
                                oTra = null; oTra = loLdcommon.gcConn.BeginTransaction();
                                lcOraCmd.Transaction = oTra;
                                lcOraCmd.CommandText = StringTable.Get(4222947);
                                lcOraCmd.CommandText = lcOraCmd.CommandText + StringTable.Get(4223131);
                                lcOraCmd.Parameters.Clear();
                                OracleParameter par7 = lcOraCmd.Parameters.Add(StringTable.Get(361959), lcCashserial);
                                OracleParameter par8 = lcOraCmd.Parameters.Add(StringTable.Get(361981), lcCashEpserial);
                                OracleParameter par9 = lcOraCmd.Parameters.Add(StringTable.Get(4167127), loLdcommon.gcFirmnumber);
                                lcOraCmd.Parameters.Add(StringTable.Get(4167146), Convert.ToDouble(ldt.Rows[i][StringTable.Get(1373109)]));
                                lcOraCmd.Parameters.Add(StringTable.Get(4167165), Convert.ToDouble(ldt.Rows[i][StringTable.Get(1373132)]));
                                int result3 = lcOraCmd.ExecuteNonQuery();
                                oTra.Commit();
                                // The fetched table is updated to match what was written.
                                ldt.Rows[i][StringTable.Get(4222878)] = lcCashserial;
                                ldt.Rows[i][StringTable.Get(4211138)] = lcCashEpserial;
                            }
                        }
                    }
                    // With tnClubisin 1 the numbered rows are replaced by the result of a second
                    // query. The serials written above stay in the database.
                    if (tnClubisin == 1)
                    {
                        // Clear removes the rows but keeps the columns, so Fill adds the new rows
                        // into the existing schema.
                        ldt.Clear();
                        lcSqlstatement = string.Empty;

                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211153);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211206);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211338);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211706);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211795);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211890);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4208219);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4211949);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212060);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212155) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212222);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212317);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212447);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212522);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212597);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212672);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212747);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212822);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212897);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4212972);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213047);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213122);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213258);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213197);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213333);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213475);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213498);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(614510);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213553);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213572);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213635);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213767);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213876);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4213981);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214111);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214232);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214335);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214432) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                        // This statement uses tdTransactiondate where the second statement used
                        // the execution date.
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214533) + tdTransactiondate.ToString(StringTable.Get(329223)) + StringTable.Get(15714);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(427582);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223258);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215030);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(494085);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215105);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215184);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215247);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223331);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215377);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223402);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216309);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216396);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4214912);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215438);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215574);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215663);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(494235);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4215975);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217677);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217851);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223495);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216613);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(495017);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216819) + tcDepository + StringTable.Get(4216850);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216879);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(27832);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(787003);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216980);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217112);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(610337);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217246);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(787389);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217450);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223647);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223831);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4223975);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224100);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224234);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224364);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224514);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224664);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(658361);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4218766);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4218825);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4218918);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219015);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(566931);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219070);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219165);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219695);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219816);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219941);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220066) + loLdcommon.gcFinancialyear + StringTable.Get(15714);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(1765947);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219436);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219531);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4219610);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(567186);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220357);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220454);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220151);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220252);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220535);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220671);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220821);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220948);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4220997);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221088);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221171);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221252);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221333);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221422);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221503) + loLdcommon.gcFirmnumber + StringTable.Get(15714);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221562) + tcExchangecode.Replace(StringTable.Get(2468), StringTable.Get(563636)) + StringTable.Get(2286);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221619) + tdExecutiondate.ToString(StringTable.Get(290632)) + StringTable.Get(401040);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221698);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221767);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224804);
                        if (tcDepository.Trim() == StringTable.Get(1763749))
                            lcSqlstatement = lcSqlstatement + StringTable.Get(4222089);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4221826);
                        // Adds the exchange code returned by getStockexchangecode for tcOperation.
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224859) + lcStockexchangecode + StringTable.Get(15714);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222317);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222370);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222473) + lcdpm + StringTable.Get(15714);
                        // Status and serial range as in the second statement, but lcSubco is not
                        // added.
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222538) + lcRejectstatus + StringTable.Get(15714) + lcSerialno + StringTable.Get(10546);
                        lcSqlstatement = lcSqlstatement + tcDematsettlementfilter;
                        lcSqlstatement = lcSqlstatement + StringTable.Get(640609);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222619);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222664);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224920);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4224969);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222705);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(661189);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225018);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225059);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222795);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225102);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222746);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225157);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225210);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225277);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225342);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225407);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225547);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225630);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225747);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225868);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4226002);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(495017);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216819) + tcDepository + StringTable.Get(4216850);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216879);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(27832);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(787003);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4216980);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217112);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(610337);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4217246);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(787389);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4226176);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(788465);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222664);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225059);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4225018);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4222746);
                        lcSqlstatement = lcSqlstatement + StringTable.Get(4226197);

                        // Logged the same way as the second statement before it runs.
                        loLdcommon.WriteToSqlLog(MethodBase.GetCurrentMethod().Name, "", loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstatement);
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                        // No empty-result check follows, so an empty re-query returns an empty
                        // table.
                        loLdcommon.moDataadapter.Fill(ldt);
                    }
                }
                // Both query paths end here with the single table the method returns.
                lods.Tables.Add(ldt);
                // The connection is closed on success, as it is on every failure path.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return lods;
            }
            catch (Exception ex)
            {
                // Takes the first number that follows "line " in the stack trace. That text
                // appears only when line information is available; otherwise 0 is reported.
                int lnStackLenth = 0;
                if (Regex.IsMatch(ex.StackTrace, "line "))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, "line ").Index) > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnStackLenth);
                    }
                }
                // The message joins the exception text, the method name, a StringTable piece and
                // that line number.
                loLdcommon.gcErrormessage = "Error: [Message] " + ex.Message + Environment.NewLine + "[Stack Trace] " + MethodBase.GetCurrentMethod().Name + StringTable.Get(15719) + lnStackLenth.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The error log receives the stack trace and whatever SQL text has been built so
                // far, which may be empty or partial.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstatement);
                return null;
            }
        }
        #endregion Function



    }
}
