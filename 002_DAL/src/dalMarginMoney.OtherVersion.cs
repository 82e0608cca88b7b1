/*
 * Wraps the global margin reporting library for one user. The constructor prepares the shared obj
 * through DBConnection.Initconnection, and every method passes that same obj to a globalmargin or
 * ldclasslibrary call, reads obj.gcErrormessage afterwards and throws when ErrorHelper.HasError
 * flags it. Results move between calls as XML files named with a new Guid in the application base
 * directory: Margin writes its whole DataSet to such a file, globalposmargincalc rewrites that
 * file with its mtmandMarginSummary and globalmargin tables, and globalmarginsave reads those two
 * tables back, so the calls run in that order. Each of the five margin methods ends by passing obj
 * to DBConnection.Kill in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using LD;
using System.IO;

using AldeRia;
using System.Globalization;
using Ldcommon;
using Ldmasters;
using static utility.sQLHelper;
using System.Reflection.Emit;
using System.Security.Cryptography;

namespace DAL
{
    public partial class dalMarginMoney
    {
        string lcConnectionstring;
        /// <summary>
        /// Created in the constructor and passed to every library call; after each call its
        /// gcErrormessage decides whether the method throws.
        /// </summary>
        Ldcommon.ldclasslibrary obj = null;
        Model.modUser _currUser = null;
        bool oradb = true;

        /// <summary>
        /// Creates obj and passes it, with currUser and an empty third argument, to
        /// DBConnection.Initconnection, so the instance is prepared before any method hands it to
        /// the library.
        /// </summary>
        public dalMarginMoney(Model.modUser currUser)
        {
            obj = new Ldcommon.ldclasslibrary();
            _currUser = currUser;

            string lcOutput = DBConnection.Initconnection(currUser, obj, "");
        }
        /// <summary>
        /// Runs the library's margin build for the date and session, then saves the returned
        /// DataSet with its schema to a new Guid-named XML file and returns that path through
        /// tcXmlmarginfile. The three exchange headers are copied from the globalmargin instance
        /// after the call, and all out values are set only on success because every error throws
        /// first. tdTransactiondate must match dd/MM/yyyy exactly, day first; any other text makes
        /// ParseExact throw FormatException before the library is called.
        /// </summary>
        public DataSet Margin(string tdTransactiondate, int tnDatasessionid, string tcBackend, int tnFullcollection,
            int tnEntireclients, out string NcdxHeader, out string tcXmlmarginfile, out string Icexheader, out string NmceHeader,
            int tnNewformat, string tcMarginxmlfile)
        {
            // There is no catch here, so parse errors, library errors and XML write errors reach
            // the caller unchanged after the finally block has run.
            try
            {
                // Parse date of input
                DateTime tdTransactiondt = DateTime.ParseExact(tdTransactiondate, "dd/MM/yyyy", new CultureInfo("en-US"));

                // create instance of helper class
                globalmarginreporting.globalmargin ldrep = new globalmarginreporting.globalmargin();
                Ldcommon.ldclasslibrary ldclass = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary ldclass2 = new Ldcommon.ldclasslibrary();

                DataSet dsOutput = ldrep.margin(tdTransactiondt, tnDatasessionid, obj, tcBackend, ldclass, ldclass2, tnFullcollection, tnEntireclients,
                    tnNewformat, tcMarginxmlfile);

                // The library reports its outcome on obj. The message is read right after the
                // call, before any header or file work, so a flagged error stops the method before
                // a file is written.
                string lcErrMsg = obj.gcErrormessage;

                // check for error
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);

                NcdxHeader = ldrep.gcNcdexheader;

                Icexheader = ldrep.gcIcexheader;

                NmceHeader = ldrep.gcNmceHeader;

                // BaseDirectory is used as the prefix without an added separator, so the file
                // lands directly in the base directory when that path ends in one. The Guid text
                // holds only hex digits and hyphens, so putting it into the format string adds no
                // placeholders.
                tcXmlmarginfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);

                // Write data to xml

                dsOutput.WriteXml(tcXmlmarginfile, XmlWriteMode.WriteSchema);

                // The DataSet returned is the same one just written with WriteXmlMode.WriteSchema,
                // so a later ReadXml on the file restores these tables with their column types
                // instead of inferring them.
                return dsOutput;
            }
            finally
            {
                // Runs whether the build succeeded or threw, so every path through Margin ends
                // with obj passed to DBConnection.Kill.
                DBConnection.Kill(obj);
            }
        }

        /// <summary>
        /// Takes the file path in tcXmlmarginfile, copies its mtmandMarginSummary table into a
        /// separate file for the library and runs the position margin calculation. On success the
        /// same file is rewritten: mtmandMarginSummary is replaced by the tblMtmwithmargin table
        /// the library returns, and the result is added under the name globalmargin, which is the
        /// layout globalmarginsave reads.
        /// </summary>
        public DataTable globalposmargincalc(DateTime tdMarketdate, int tnDatasessionid, int tnExchposition, string tcNsefocode,
            string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, int tnExchcut,
            int tnIncludefofa, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement,
            int tnFostocks, int tnIgnorehaircut, string tcBackend, int tnBenstocks, int tnLasPoastock, DateTime tdPoadate,
            int tnExchval, DateTime tdBentopooldate, DateTime tdBentopoolenddate, string tcXmlmarginfile,
            int tnEnablerules, string tcFilepath, int tnPoamovement, string tcMcxfocode,
            int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition, int tnBentopoolactualcr,
            DateTime tdMtmfinancedate, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange,
            int tnApplybouncedebit, DateTime tdMargincrdate, out DataTable tblMtmwithmargin, int tnIgnorespan,
            int tnFamilymargincredit, int tnPersonalpoastocks, int tnExcludecashmargin, DateTime tdMargincr1date, int tnNetMtmcredit,
            int tnExcludeSebimtf, string tcIcexexchangecode, DateTime tdTplus1date, int tnNewformat, int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange,
            int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnCashsettlement,
            int tnPledgeinvocation, DateTime tdMtmplus2financedate)
        {
            string lcErrmsg = string.Empty;

            try
            {

                // A fresh globalmargin and ldclasslibrary are built for this call, and obj is
                // inserted into the argument list after tnExchcut.
                globalmarginreporting.globalmargin LdMargin = new globalmarginreporting.globalmargin();
                Ldcommon.ldclasslibrary ldplus = new Ldcommon.ldclasslibrary();
                DataSet tmpds = new DataSet();
                // The file must contain a table named mtmandMarginSummary. If it does not, the
                // indexer below returns null and WriteXml throws a NullReferenceException, which
                // the catch then rewraps.
                tmpds.ReadXml(tcXmlmarginfile);

                // Only that one table goes into the new file, so the library gets
                // mtmandMarginSummary alone instead of the whole DataSet.
                string lcXmlmarginfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);

                tmpds.Tables["mtmandMarginSummary"].WriteXml(lcXmlmarginfile, XmlWriteMode.WriteSchema);

                DataTable dtOutput = LdMargin.globalposmargincalc(tdMarketdate, tnDatasessionid, tnExchposition, tcNsefocode, tcMcxcurcode,
                    tcNsecurcode, tcBsefocode, tdIllstartdate, tnExchcut, obj, tnIncludefofa, tdTransactiondate, tdFinancedate,
                    tnSettlement, tnFostocks, tnIgnorehaircut, tcBackend, tnBenstocks, tnLasPoastock, tdPoadate,
                    tnExchval, tdBentopooldate, tdBentopoolenddate, lcXmlmarginfile, tnEnablerules, tcFilepath, tnPoamovement, tcMcxfocode,
                    tnEntireclients, out tblMtmwithmargin, tcBsecurcode, tnClearbalance, tnMasterstockposition, tnBentopoolactualcr,
                    tdMtmfinancedate, ldplus, tcMcxcomexchange, tcNcdexcomexchange, tcNmceexchange, tnApplybouncedebit, tdMargincrdate,
                    tnIgnorespan, tnFamilymargincredit, tnPersonalpoastocks, tnExcludecashmargin, tdMargincr1date, tnNetMtmcredit, tnExcludeSebimtf,
                    tcIcexexchangecode, tdTplus1date, tnNewformat, tnApplyCommoditylogic, tcBsecomexchange, tcNsecomexchange,
                    tnIgnorecusaaccount, tcBsecashexchange, tcNsecashexchange, tnCashsettlement, tnPledgeinvocation, tdMtmplus2financedate);

                // The library result is used only after obj.gcErrormessage passes
                // ErrorHelper.HasError, so a reported error leaves the caller's file as it was.
                lcErrmsg = obj.gcErrormessage;

                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);

                // The old table is removed before the new one is added, so the set never holds two
                // tables with the same name. DataTableCollection.Add throws DuplicateNameException
                // on a repeated name and ArgumentException if the table already belongs to another
                // DataSet.
                tmpds.Tables.Remove("mtmandMarginSummary");
                tmpds.Tables.Add(tblMtmwithmargin);

                // globalmarginsave looks up the name globalmargin when it reads this file back.
                // Renaming the table here would make that lookup return null.
                dtOutput.TableName = "globalmargin";
                tmpds.Tables.Add(dtOutput);

                // Overwrites the caller's file in place, so the path the caller passed in now
                // holds the updated tables.
                tmpds.WriteXml(tcXmlmarginfile, XmlWriteMode.WriteSchema);
                tmpds = null;

                // After the main file is written, tblMtmwithmargin is also passed to
                // DALHelper.DataTableToXml under the name mtmwithmarginbackup. If that call fails,
                // the catch runs even though tcXmlmarginfile has already been rewritten.
                DALHelper.DataTableToXml("mtmwithmarginbackup", tblMtmwithmargin);

                return dtOutput;
            }

            catch (Exception ex)
            {

                // Every failure is rewrapped with obj.gcErrormessage in front. For the HasError
                // throw above, the library text therefore appears twice, as the prefix and again
                // as ex.Message, separated by a newline.
                throw new Exception(obj.gcErrormessage + " \n " + ex.Message);
            }

            finally
            {
                DBConnection.Kill(obj);
            }
        }
        /// <summary>
        /// Passes its arguments to the library's breakup call, with obj after tnExchcut and
        /// tcOperation passed through unchanged. It returns that DataSet as it is and reads or
        /// writes no XML file.
        /// </summary>
        public DataSet globalposbreakup(DateTime tdMarketdate, int tnDatasessionid, int tnExchposition,
            string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, int tnExchcut,
            int tnIncludefofa, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement,
            int tnFostocks, int tnIgnorehaircut, string tcBackend, string tcOperation, int tnBenstocks, int tnLasPoastock,
            DateTime tdPoadate, int tnExchval, DateTime tdBentopooldate, DateTime tdBentopoolenddate,
            int tnEnablerules, string tcMcxfocode, int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition,
            int tnBentopoolactualcr, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, int tnApplybouncedebit,
            DateTime tdMtmFinancedate, int tnIgnorespan, int tnPersonalpoastocks, int tnExcludecashmargin, int tnExcludeSebimtf,
            string tcIcexexchangecode, int tnNewformat, int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange,
            int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnCashsettlement,
            int tnPledgeinvocation, DateTime tdMtmplus2financedate, int tnNetMtmcredit)

        {
            string lcErrmsg = string.Empty;

            try
            {
                globalmarginreporting.globalmargin LdMargin = new globalmarginreporting.globalmargin();
                Ldcommon.ldclasslibrary ldplus = new Ldcommon.ldclasslibrary();
                DataSet dsOutput = LdMargin.globalposbreakup(tdMarketdate, tnDatasessionid, tnExchposition, tcNsefocode,
                    tcMcxcurcode, tcNsecurcode, tcBsefocode, tdIllstartdate, tnExchcut, obj, tnIncludefofa, tdTransactiondate, tdFinancedate,
                    tnSettlement, tnFostocks, tnIgnorehaircut, tcBackend, tcOperation, tnBenstocks, tnLasPoastock, tdPoadate, tnExchval,
                    tdBentopooldate, tdBentopoolenddate, tnEnablerules, tcMcxfocode, tnEntireclients, tcBsecurcode, tnClearbalance,
                    tnMasterstockposition, tnBentopoolactualcr, tcMcxcomexchange, tcNcdexcomexchange, tcNmceexchange, tnApplybouncedebit,
                    tdMtmFinancedate, tnIgnorespan, tnPersonalpoastocks, tnExcludecashmargin, tnExcludeSebimtf, tcIcexexchangecode,
                    tnNewformat, tnApplyCommoditylogic, tcBsecomexchange, tcNsecomexchange, tnIgnorecusaaccount, tcBsecashexchange,
                    tcNsecashexchange, tnCashsettlement, tnPledgeinvocation, tdMtmplus2financedate, tnNetMtmcredit);

                // The same error check as the other methods: a flagged gcErrormessage becomes an
                // exception that the catch below rewraps.
                lcErrmsg = obj.gcErrormessage;

                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);

                return dsOutput;
            }

            catch (Exception ex)
            {

                // The added phrase While generating margins sets these exceptions apart from the
                // same library messages raised by globalposmargincalc.
                throw new Exception(obj.gcErrormessage + " \n While generating margins.  " + ex.Message);
            }

            finally
            {
                DBConnection.Kill(obj);
            }
        }
        /// <summary>
        /// Reads a file laid out the way globalposmargincalc writes it, copies its
        /// mtmandMarginSummary and globalmargin tables into two new Guid-named files, and asks the
        /// library to save them with tcFilepath for tdTransactiondate. Both tables must be in the
        /// file. If one is absent, the indexer returns null, the following WriteXml throws, and the
        /// catch logs the error.
        /// </summary>
        public bool globalmarginsave(DateTime tdTransactiondate, string tcXmlmarginfile, string tcMarginbreakupXmlfile, string tcFilepath)
        {
            try
            {
                globalmarginreporting.globalmargin LdMargin = new globalmarginreporting.globalmargin();
                DataSet tmpds = new DataSet();
                tmpds.ReadXml(tcXmlmarginfile);

                DataTable dt = tmpds.Tables["mtmandMarginSummary"];
                // The table gets back the name it already has, which leaves it unchanged. Written
                // alone, its file holds just this table and its schema.
                dt.TableName = "mtmandMarginSummary";
                string lcXmlmarginfile = string.Format(@"{0}" + Guid.NewGuid() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dt.WriteXml(lcXmlmarginfile, XmlWriteMode.WriteSchema);

                // The variable is reused for the second table, and the library receives file paths
                // only, not the tables.
                dt = tmpds.Tables["globalmargin"];
                string lcMarginbreakupXml = string.Format(@"{0}" + Guid.NewGuid() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dt.WriteXml(lcMarginbreakupXml, XmlWriteMode.WriteSchema);

                Ldcommon.ldclasslibrary ldplus = new Ldcommon.ldclasslibrary();
                // The library gets both new paths, tcFilepath and a fresh ldclasslibrary alongside
                // obj. Its bool result is returned only when gcErrormessage passes the HasError
                // check.
                bool outval = LdMargin.globalmarginsave(obj, tdTransactiondate, lcXmlmarginfile, lcMarginbreakupXml, tcFilepath, ldplus);
                string lcErrmsg = obj.gcErrormessage;

                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);

                return outval;

            }

            catch (Exception ex)
            {
                // The message and stack trace are appended to MarginSaveErrorLog.txt under the
                // download path. The exception thrown next carries only the message, so the stack
                // trace is kept only in that log.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "MarginSaveErrorLog.txt", ex.Message + " \n " + ex.StackTrace);
                throw new Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(obj);
            }
        }
        /// <summary>
        /// Splits the dataset in tcMtmrepxmlfile into one new file per table and passes those paths
        /// to the library export. Each per-exchange xml-file parameter is given its new path before
        /// it is used, so the values a caller passes for those parameters are never read. After a
        /// successful export, mtmandMarginSummary in the caller's original file is replaced by
        /// tblMtmrepsmod.
        /// </summary>
        public DataTable marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile, string tcMcxcurxmlfile,
            string tcBsefxmlfile, string tcMcxfoxmlfile, string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile,
            string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange,
            DateTime tdTransactiondate, string tcMcxcapexchange, string tcMcxcapmarginfile, int tnDatasessionid,
            string tcFilepath, string tcBackend, string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile, string tcMcxcomexchange,
            string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange, string tcNcdexmarginfile, string tcNcdexxmlfile,
            string tcNmceexchange, string tcNmceexchangefile, string tcNmcexmlfile, string NcdxHeader,
            string tcIcexexchange, string tcIcexexchangefile, string Icexheader, string NmceHeader, out DataTable tblMtmrepsmod,
            int tnEntireclients, int tnSettlement, int tnNewformat, int tnIncludecollformtm,
            string tcNsecomexchange, string tcNsecomexchangefile, string tcBsecomexchange, string tcBsecomexchangefile, 
            string tcNsecashexchange, string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile)
        {
            try
            {
                DataSet dsxmldts = new DataSet();

                // tcOrg keeps the caller's path because tcMtmrepxmlfile is pointed at a new file
                // next. The updated dataset is written back to tcOrg at the end.
                string tcOrg = tcMtmrepxmlfile;

                // Read xml from general MTM
                XmlReadMode reader = dsxmldts.ReadXml(tcMtmrepxmlfile);

                // Rewrite xml to instance writable file
                tcMtmrepxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);


                // Each table is written to its own file with its schema, so the library gets one
                // table per path. Every table name looked up below must exist in the file, or the
                // indexer yields null and WriteXml throws before the export starts.
                dsxmldts.Tables["mtmandMarginSummary"].WriteXml(tcMtmrepxmlfile, XmlWriteMode.WriteSchema);

                tcNsefoxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalNSEFOmargin"].WriteXml(tcNsefoxmlfile, XmlWriteMode.WriteSchema);

                tcNsecurxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalNSECURmargin"].WriteXml(tcNsecurxmlfile, XmlWriteMode.WriteSchema);

                tcMcxcurxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalMCXCURmargin"].WriteXml(tcMcxcurxmlfile, XmlWriteMode.WriteSchema);

                tcBsefxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalBSEFOmargin"].WriteXml(tcBsefxmlfile, XmlWriteMode.WriteSchema);

                tcMcxfoxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalMCXFOmargin"].WriteXml(tcMcxfoxmlfile, XmlWriteMode.WriteSchema);

                tcBsecurxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalBSECURmargin"].WriteXml(tcBsecurxmlfile, XmlWriteMode.WriteSchema);

                tcMcxcomxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalmcxcommargin"].WriteXml(tcMcxcomxmlfile, XmlWriteMode.WriteSchema);

                tcNcdexxmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalNCDEXCOMMARGIN"].WriteXml(tcNcdexxmlfile, XmlWriteMode.WriteSchema);

                tcNmcexmlfile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalNMCECOMMARGIN"].WriteXml(tcNmcexmlfile, XmlWriteMode.WriteSchema);

                tcIcexexchangefile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalicexCOMMARGIN"].WriteXml(tcIcexexchangefile, XmlWriteMode.WriteSchema);

                tcNsecomexchangefile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalnsecomMARGIN"].WriteXml(tcNsecomexchangefile, XmlWriteMode.WriteSchema);

                tcBsecomexchangefile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalbsecomMARGIN"].WriteXml(tcBsecomexchangefile, XmlWriteMode.WriteSchema);

                tcBsecashexchangefile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalbsecashmargin"].WriteXml(tcBsecashexchangefile, XmlWriteMode.WriteSchema);

                tcNsecashexchangefile = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory);
                dsxmldts.Tables["globalnsecashmargin"].WriteXml(tcNsecashexchangefile, XmlWriteMode.WriteSchema);

                tblMtmrepsmod = new DataTable();

                globalmarginreporting.globalmargin LdMargin = new globalmarginreporting.globalmargin();

                // The header strings, which Margin hands out through its out parameters, are set
                // on this new globalmargin instance before marginexport is called on it.
                LdMargin.gcNcdexheader = NcdxHeader;
                LdMargin.gcIcexheader = Icexheader;
                LdMargin.gcNmceHeader = NmceHeader;

                Ldcommon.ldclasslibrary ldplus = new Ldcommon.ldclasslibrary();

                DataTable dtOutput = new DataTable();

                dtOutput = LdMargin.marginexport(tcMtmrepxmlfile,
                   tcNsefoxmlfile, tcNsecurxmlfile, tcMcxcurxmlfile, tcBsefxmlfile, tcMcxfoxmlfile, obj, tcNsemarginfile,
                   tcNsecurmarginfile, tcMcxcurmarginfile, tcBsefmarginfile, tcNseexchange, tcNsecurexchange, tcMcxcurexchange,
                   tcBsefexchange, tdTransactiondate, tcMcxcapexchange, tcMcxcapmarginfile, tnDatasessionid, tcFilepath, tcBackend,
                   tcBsecurxmlfile, tcBsecurcode, tcBsecurmarginfile, tcMcxcomexchange, tcMcxcommarginfile, tcMcxcomxmlfile, tcNcdexexchange, tcNcdexmarginfile, tcNcdexxmlfile,
                   tcNmceexchange, tcNmceexchangefile, tcNmcexmlfile, ldplus, out tblMtmrepsmod, tcIcexexchange, tcIcexexchangefile,
                   tnEntireclients, tnSettlement, tnNewformat, tnIncludecollformtm, tcNsecomexchange, tcNsecomexchangefile, tcBsecomexchange, tcBsecomexchangefile,
                   tcNsecashexchange, tcNsecashexchangefile, tcBsecashexchange, tcBsecashexchangefile);




                // If the library flags an error, the method throws here before the caller's
                // original file is touched.
                string lcErrmsg = obj.gcErrormessage;

                if (ErrorHelper.HasError(lcErrmsg))
                    throw new Exception(lcErrmsg);

                DataTable val = dsxmldts.Tables["mtmandMarginSummary"];


                // CanRemove returns false when the table is null or constraints hold it in the
                // set. In that case the swap and the rewrite are skipped, and the original file
                // stays as it was read.
                if (dsxmldts.Tables.CanRemove(val))
                {
                    dsxmldts.Tables.Remove(val);
                    // The name is given only after the old table is removed, so the added table
                    // takes the mtmandMarginSummary name without a duplicate-name clash.
                    tblMtmrepsmod.TableName = "mtmandMarginSummary";
                    dsxmldts.Tables.Add(tblMtmrepsmod);

                    //Apply mtm data to xml
                    dsxmldts.WriteXml(tcOrg, XmlWriteMode.WriteSchema);
                }

                return dtOutput;
            }
            finally
            {
                DBConnection.Kill(obj);
            }
        }
        /// <summary>
        /// Looks up an exchange file name through a fresh ldclasslibrary, with obj passed for the
        /// error report. The format comes back through tcFileFormat, and the DataTable the same
        /// lookup produces is dropped. Unlike the margin methods, this one has no finally block.
        /// </summary>
        public string getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode,
            string tcBankcode, string tcBankfileformat, out string tcFileFormat, int tnSettlement)
        {
            Ldcommon.ldclasslibrary ldase = new Ldcommon.ldclasslibrary();
            DataTable dtOutput = new DataTable();

            string fileName = ldase.getExchfilenames(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode,
                tcBankfileformat, obj, out tcFileFormat, tnSettlement, out dtOutput);

            string lcErrmsg = obj.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);

            return fileName;
        }

        /// <summary>
        /// Runs the same lookup as the overload above but returns the DataTable it produces,
        /// dropping the file name and format. The empty DataTable assigned beforehand is replaced
        /// by the out result.
        /// </summary>
        public DataTable getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode,
           string tcBankcode, string tcBankfileformat, int tnSettlement)
        {
            Ldcommon.ldclasslibrary ldase = new Ldcommon.ldclasslibrary();
            string tcFileFormat = "";
            DataTable dtOutput = new DataTable();

            string fileName = ldase.getExchfilenames(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode,
                tcBankfileformat, obj, out tcFileFormat, tnSettlement, out dtOutput);

            string lcErrmsg = obj.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);

            return dtOutput;
        }
    }
}
