/*
 * Runs one UCC export job end to end inside a single Oracle transaction on moProc.gcConn. It reads
 * the firm's LD_AUDIT codes from ldoptions and builds the export file name from the operation
 * code, batch number and today's date. It uploads the import file, chooses and calls one stored
 * procedure, downloads the files that procedure produced into the local Data folder, and writes
 * two process-log entries. Option flags are tested in a fixed priority order, so when several are
 * set only the first matching branch takes effect. Downloaded paths come back through lcOutfile.
 * Failures are logged with a stack-trace line number, rolled back and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using Model;

namespace DAL
{
    public partial class dalUccRegrestartion : DalDispose
    {
        /// <summary>
        /// Most tn* arguments are 1/0 switches, and only the value 1 selects a branch.
        /// tcExchOperation is trimmed before most comparisons, but the tests that decide which
        /// output files to fetch compare it untrimmed, so callers should pass it without padding.
        /// lcOutfile is always assigned, starting empty, so callers get a list even when nothing is
        /// downloaded.
        /// </summary>
        public DataTable ExecuteUCCproc(string tcFirmnumber, string tcExchange, string tcExchOperation, int tnSelectiveclient, string tcImportfile, int tnOnlyUnexported, int tnOnlyPAN, int tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, int tnBatchnumber, int tnIgnoreInactivecl, int tnCompulsorybank, int tnBulkModification, int tnClearExportedClients, int tncashorderivatives, int tnonlyModified, int tnBankBranchAddressreplc, DateTime tdStartdate, DateTime tdEnddate, int tnBulkEmailmobilemodification, int tnUIDUpdation, int tnCommodityItemsTradingstatus, out List<string> lcOutfile, GetDirPath tcOutputlocation, bool tbAPIlink, int tnBulkIncome, int tnAccountclosure, int tnBSECustodian, int tnBulkAddressModification, int tnNewFomat, int tnBulkBseBankDetails, int tnUnfreezeUccFile, string tcBSEMOption, int tnBSEMBulk)
        {
            string lcSql = string.Empty;
            string impFile = string.Empty;
            DateTime Systemdatetime = DateTime.Now;
            // The default date segment is ddMMyyyy: day 05 of month 03 gives "0503" followed by
            // the four-digit year. Many branches below replace it with ddMM or yyMMdd, and the
            // replaced value is also used later when naming the local copies of the downloaded
            // files.
            string lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMMyyyy"));
            string lcStampleCode = string.Empty;
            string lcClientReg = string.Empty;
            string lcTrantypeReg = string.Empty;
            lcOutfile = new List<string>();
            DataTable loDatatableProc = new DataTable();
            DataSet loDataset;
            OracleTransaction loTrans = null;
            // The transaction opens before any work and is committed only after the procedure
            // call, the downloads and the log entries have all succeeded. The catch block rolls it
            // back.
            loTrans = moProc.gcConn.BeginTransaction();
            lcSql = (" select ldoptions.opt_tcode,ldoptions.tm_c_code,");
            lcSql += (" ldoptions.tm_d_code");
            lcSql += (" from ldoptions");
            lcSql += (" where ldoptions.exe_name= 'LD_AUDIT'");
            // Exchange, firm and financial year are bound by name through the Enterprise Library
            // database object, so the lookup targets one firm, exchange and year.
            lcSql = lcSql + (" and ldoptions.exchange = :tcexchange");
            lcSql = lcSql + (" and ldoptions.firmname = :tcfirmnumber");
            lcSql = lcSql + (" and ldoptions.Financial_year = :tcfinancialyear");
            moCmd = moDB.GetSqlStringCommand(lcSql);
            moDB.AddInParameter(moCmd, "tcexchange", DbType.AnsiString, tcExchange);
            moDB.AddInParameter(moCmd, "tcfirmnumber", DbType.AnsiString, tcFirmnumber);
            moDB.AddInParameter(moCmd, "tcfinancialyear", DbType.AnsiString, Convert.ToString(moProc.gcFinancialyear));
            DBHelper.AddCursor(ref moCmd, "cur_ldoptions");
            loDataset = moDB.ExecuteDataSet(moCmd);
            loDatatableProc = loDataset.Tables[0];
            // Only the first matching row is read. When no row exists, the three codes stay empty,
            // and any file name that uses them gets an empty segment, for example
            // "Bk_Cm_<date>__03" with no client code.
            if (loDatatableProc.Rows.Count > 0)
            {
                // opt_tcode decides, for MOD, whether the file name carries tm_c_code (value 'Y')
                // or tm_d_code (anything else).
                lcStampleCode = Convert.ToString(loDatatableProc.Rows[0]["opt_tcode"]).Trim();
                lcClientReg = Convert.ToString(loDatatableProc.Rows[0]["tm_c_code"]).Trim();
                lcTrantypeReg = Convert.ToString(loDatatableProc.Rows[0]["tm_d_code"]).Trim();
            }
            // The bulk email/mobile flag outranks every other option when naming the file. Under
            // it, only FF, PRCS, CM, XF and XFR produce a name; any other operation leaves impFile
            // empty.
            if (tnBulkEmailmobilemodification.Equals(1))
            {
                if (tcExchOperation.Trim().Equals(("FF")) || tcExchOperation.Trim().Equals(("PRCS")))
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    // PadLeft(2, '0') affects only single-digit batches: batch 7 gives "bk0503_07"
                    // for day 05 of month 03, while batch 12 stays "12" and batch 123 stays "123".
                    impFile = "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
                else if (tcExchOperation.Trim().Equals(("CM")))
                {
                    // CM does not reassign the date, so the name keeps the full ddMMyyyy form and
                    // includes the tm_c_code value from ldoptions.
                    impFile = "bk" + lcRepotDate + "_" + lcClientReg + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
                else if (tcExchOperation.Trim().Equals(("XF")))
                {
                    // XF is the only bulk email/mobile name that carries a .txt extension.
                    impFile = "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0') + (".txt");
                }
                else if (tcExchOperation.Trim().Equals(("XFR")))
                {
                    impFile = lcClientReg + "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
            }
            else
            {
                // Without the bulk email flag, the checks run in this order: bulk modification
                // with FF, bulk address with XF, bulk income, new format for the XF family, new
                // format for FF, PY and PRCS, unfreeze, BSE custodian, bulk BSE bank with XF, BSEM
                // bulk, and finally the plain operation switch. Bulk income matches whatever the
                // operation code is.
                if (tnBulkModification.Equals(1) && tcExchOperation.Trim().Equals(("FF")))
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
                else if (tnBulkAddressModification == 1 && tcExchOperation.Trim().Equals(("XF")))
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
                else if (tnBulkIncome.Equals(1))
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = "bk" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                }
                else if (tnNewFomat == 1 && (tcExchOperation.Trim().Equals(("XF")) || tcExchOperation.Trim().Equals(("XFN")) || tcExchOperation.Trim().Equals(("XFP"))))
                {
                    Systemdatetime = DateTime.Now;
                    // The new-format XF family uses a yyMMdd date and an unpadded batch number,
                    // giving "NEXCL_<yyMMdd>_7.txt" for batch 7.
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("yyMMdd"));
                    impFile = ("NEXCL") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString() + ".txt";
                }
                else if (tnNewFomat == 1 && (tcExchOperation.Trim().Equals(("FF")) || tcExchOperation.Trim().Equals("PY") || tcExchOperation.Trim().Equals(("PRCS"))))
                {
                    lcRepotDate = string.Empty;
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    // Here the batch number is concatenated directly, so batch 7 gives "_7" rather
                    // than "_07".
                    impFile = ("CNEXCL") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                }
                else if (tnUnfreezeUccFile == 1)
                {
                    lcRepotDate = string.Empty;
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = ("BkUNFreeze") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                }
                else if (tnBSECustodian == 1)
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("yyMMdd"));
                    impFile = ("NXF") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                }
                else if (tnBulkBseBankDetails == 1 && tcExchOperation.Trim().Equals(("XF")))
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = ("NXFBKUpd") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                }
                else if (tnBSEMBulk == 1)
                {
                    Systemdatetime = DateTime.Now;
                    lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                    impFile = ("Bk_urg") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                }
                else
                {
                    // Fallback used when no option flag matched. FF, PRCS and PY switch the date
                    // to ddMM, while MOD, DRV, PTW, CM, COM, the XF family, XFR and XFM keep
                    // ddMMyyyy. An unlisted operation leaves impFile empty.
                    string lcTrantype = tcExchOperation.Trim();
                    switch (lcTrantype)
                    {
                        case ("FF"):
                            Systemdatetime = DateTime.Now;
                            lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                            impFile = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            break;
                        case ("MOD"):
                            if (lcStampleCode.Equals(("Y")))
                            {
                                impFile = ("Bulk_Mod_") + lcRepotDate + "_" + lcClientReg + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            }
                            else
                            {
                                impFile = ("Bulk_Mod_") + lcRepotDate + "_" + lcTrantypeReg + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            }
                            break;
                        case ("DRV"):
                            // For DRV, tncashorderivatives = 1 selects the cash name with
                            // tm_c_code; any other value selects the derivatives name with
                            // tm_d_code.
                            if (tncashorderivatives.Equals(1))
                            {
                                impFile = ("Bk_Cash_") + lcRepotDate + "_" + lcClientReg + "_" + tnBatchnumber.ToString();
                            }
                            else
                            {
                                impFile = ("Bk_Deriv_") + lcRepotDate + "_" + lcTrantypeReg + "_" + tnBatchnumber.ToString();
                            }
                            break;
                        case ("PTW"):
                            impFile = ("Bk_Ptw_") + lcRepotDate + "_" + lcClientReg + "_" + tnBatchnumber.ToString();
                            break;
                        case ("CM"):
                            impFile = ("Bk_Cm_") + lcRepotDate + "_" + lcClientReg + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            break;
                        case ("COM"):
                            impFile = ("Bk_Com_") + lcRepotDate + "_" + tnBatchnumber.ToString();
                            break;
                        case ("XF"):
                        case ("XFP"):
                            // Compares the untrimmed operation code. A padded "XF " reaching this
                            // case gets the NXF name unless bulk address modification is set,
                            // which gives XFP with that flag the Bk_ClientCode name as well.
                            if (tnBulkAddressModification == 1 || tcExchOperation == ("XF"))
                            {
                                impFile = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            }
                            else
                            {
                                impFile = ("NXF") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                            }
                            break;
                        case ("XFN"):
                            impFile = ("NXF") + "_" + lcRepotDate + "_" + tnBatchnumber + ".txt";
                            break;
                        case ("PRCS"):
                            Systemdatetime = DateTime.Now;
                            lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                            impFile = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            break;
                        case ("XFR"):
                            impFile = lcClientReg + ("BkAddrmod") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            break;
                        case ("XFM"):
                            impFile = lcClientReg + ("Bk_Xfm_") + lcRepotDate + "_" + tnBatchnumber.ToString();
                            break;
                        case ("PY"):
                            Systemdatetime = DateTime.Now;
                            lcRepotDate = Convert.ToString(Systemdatetime.ToString("ddMM"));
                            impFile = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + tnBatchnumber.ToString().PadLeft(2, '0');
                            break;
                        default:
                            break;
                    }
                }
            }
            string lcProcedure = string.Empty;
            string lcDatapath = string.Empty;
            string xmlErrMsg = string.Empty;
            // lcOutputpath is handed to the stored procedure. lcDatapath is the local
            // BaseDirectory + "Data/" folder, which is both the source of the uploaded import file
            // and the target of every downloaded output file.
            string lcOutputpath = tcOutputlocation.DirPath;
            lcDatapath = AppDomain.CurrentDomain.BaseDirectory.ToString() + ("Data/");
            try
            {
                // cmdtemp1 leaves BindByName at its default of false, so parameters reach the
                // procedure by position. The order of the Parameters.Add calls in each branch must
                // match that procedure's argument list, and the parameter names do not decide
                // which argument a value fills. p34 carries the financial year, p4 the output path
                // and p5 the exchange code.
                OracleCommand cmdtemp1 = new OracleCommand();
                OracleParameter p1 = new OracleParameter("@tcfirmnumber", OracleDbType.Char, 10);
                OracleParameter p2 = new OracleParameter("@tnstransactiontype", OracleDbType.NChar, 1);
                OracleParameter p3 = new OracleParameter("@tcissuetype", OracleDbType.Char, 100);
                OracleParameter p4 = new OracleParameter("@tcinputpath", OracleDbType.Char, 100);
                OracleParameter p34 = new OracleParameter("@tnpurposeforupdate", OracleDbType.Char, 9);
                OracleParameter p5 = new OracleParameter("@tcoutputpath", OracleDbType.Char);
                OracleParameter p8 = new OracleParameter("@tcimagefile", OracleDbType.Char, 100);
                OracleParameter p25 = new OracleParameter("@tnrelexport", OracleDbType.NChar, 1);
                OracleParameter p28 = new OracleParameter("@tnpan", OracleDbType.NChar, 1);
                OracleParameter p33 = new OracleParameter("@tncashorderivatives", OracleDbType.NChar, 1);
                OracleParameter p16 = new OracleParameter("@tnifsccode", OracleDbType.NChar, 1);
                OracleParameter p19 = new OracleParameter("@tncommonplantrelative", OracleDbType.Char, 4);
                OracleParameter p30 = new OracleParameter("@tcstartclient", OracleDbType.Char, 10);
                OracleParameter p31 = new OracleParameter("@tcendclient", OracleDbType.Char, 10);
                OracleParameter p41 = new OracleParameter("@tnonlyinactive", OracleDbType.NChar, 1);
                OracleParameter p29 = new OracleParameter("@tnonlymodified", OracleDbType.NChar, 7);
                OracleParameter p26 = new OracleParameter("@tnrelbank", OracleDbType.NChar, 1);
                OracleParameter p17 = new OracleParameter("@tntransactiondate", OracleDbType.NChar, 9);
                OracleParameter p42 = new OracleParameter("@tnbankbranchaddrreplc", OracleDbType.NChar, 1);
                OracleParameter p20 = new OracleParameter("@tnrelativeallowto", OracleDbType.Char);
                OracleParameter p21 = new OracleParameter("@tnallowchangeallowedfrom", OracleDbType.Char);
                OracleParameter p37 = new OracleParameter("@tnclaimofsetoff", OracleDbType.NChar);
                // pnplaceofbirth carries tcBSEMOption in the branches that bind it.
                OracleParameter pnplaceofbirth = new OracleParameter("@tnplaceofbirth", OracleDbType.Char);

                // Uploads Data/<tcImportfile> to the server under the same name before the
                // procedure runs. A flagged error is thrown and the transaction is rolled back.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcDatapath + tcImportfile, tcImportfile, moProc);
                xmlErrMsg = moProc.gcErrormessage;
                if (ErrorHelper.HasError(xmlErrMsg))
                {
                    throw new Exception(xmlErrMsg);
                }

                // apiResult stays empty unless the process-log step below fills it; it is the
                // method's return value.
                DataTable apiResult = new DataTable();
                cmdtemp1.Parameters.Clear();
                cmdtemp1.CommandType = CommandType.StoredProcedure;
                cmdtemp1.Connection = moProc.gcConn;
                // The procedure is chosen in this priority order: bulk email/mobile, commodity
                // trading status, account closure, bulk income, BSE custodian, BSEM bulk,
                // new-format commodity exchanges, new-format exchanges, unfreeze, UID update, bulk
                // address with XF, bulk BSE bank with XF, bulk modification with FF, then the
                // operation switch. This order differs from the file-name order above, so account
                // closure, for example, still takes its impFile from the plain operation switch.
                if (tnBulkEmailmobilemodification.Equals(1))
                {
                    if (tcExchOperation.Trim().Equals(("FF")) || tcExchOperation.Trim().Equals(("PRCS")))
                    {
                        // This branch binds the widest set, including the PAN, compulsory-bank and
                        // batch values. Its date range goes in as dd/MM/yyyy strings, for example
                        // the 5th of March as "05/03/" plus the year.
                        lcProcedure = ("pkg_ld_uccreg.pr_Proceedwithoutmailid");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch; cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                        cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl; cmdtemp1.Parameters.Add(p26).Value = tnCompulsorybank; cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                    }
                    else if (tcExchOperation.Trim().Equals(("CM")))
                    {
                        // The CM variant binds no unexported or PAN flags, so its argument
                        // positions differ from the FF/PRCS branch.
                        lcProcedure = ("pkg_ld_uccreg.pr_regenmobnoupdate");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                        cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl; cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                    }
                    else if (tcExchOperation.Trim().Equals(("XF")))
                    {
                        lcProcedure = ("pkg_ld_uccreg.pr_Nomailrshmobile");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p33).Value = tncashorderivatives;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                        cmdtemp1.Parameters.Add(p29).Value = tnonlyModified; cmdtemp1.Parameters.Add(p26).Value = tnCompulsorybank; cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                    }
                    else if (tcExchOperation.Trim().Equals(("XFR")))
                    {
                        lcProcedure = ("pkg_ld_uccreg.pr_Processemailmobile");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                        cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl; cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                    }
                }
                else if (tnCommodityItemsTradingstatus == 1)
                {
                    // Exchange codes are compared exactly. Any exchange other than BSECD or NSECD
                    // leaves lcProcedure empty, and the run then only commits and returns an empty
                    // table.
                    if (tcExchange == ("BSECD"))
                    {
                        lcProcedure = ("pkg_ld_uccreg.PR_CTDBSECATG");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                    }
                    else if (tcExchange == ("NSECD"))
                    {
                        lcProcedure = ("pkg_ld_uccreg.PR_CTDNSECATG");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                    }
                }
                else if (tnAccountclosure.Equals(1))
                {
                    // Account closure binds only nine values, and impFile comes last, after the
                    // start client. This order differs from the other branches and has to match
                    // that procedure's argument positions.
                    lcProcedure = ("pkg_ld_uccreg.Pr_clientaccisclosing");
                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient;
                    cmdtemp1.Parameters.Add(p8).Value = impFile;
                }
                else if (tnBulkIncome.Equals(1))
                {
                    lcProcedure = ("pkg_ld_uccreg.pr_incomeupdation");
                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                    cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient;
                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                    cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                    cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                }
                else if (tnBSECustodian == 1)
                {
                    // The BSE custodian call binds only the seven common values, from the firm
                    // number to the image file name.
                    lcProcedure = ("pkg_ld_uccreg.Pr_BSECATEGORY");
                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                }
                else if (tnBSEMBulk == 1)
                {
                    lcProcedure = ("pkg_ld_uccreg.pr_bulkmodfile");
                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl; cmdtemp1.Parameters.Add(pnplaceofbirth).Value = tcBSEMOption;
                    // The boolean API-link switch goes in as 1 or 0.
                    cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                }
                else
                {
                    // New-format commodity exchanges are recognised by their exact codes; other
                    // exchanges fall through to the next test.
                    if (tnNewFomat == 1 && (tcExchange == ("MCXCOM") || tcExchange == ("NCDEXCOM") || tcExchange == "NCX" || tcExchange == ("ICEXCOM")))
                    {
                        lcProcedure = ("pkg_ld_uccreg.pr_commodity_newformat");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p33).Value = tncashorderivatives; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                        cmdtemp1.Parameters.Add(p29).Value = tnonlyModified;
                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                    }
                    else if (tnNewFomat == 1 && (tcExchange == ("MCX") || tcExchange == ("NCDEX") || tcExchange == ("NMCE") || tcExchange == ("ICEX")))
                    {
                        lcProcedure = ("pkg_ld_uccreg.Pr_Uccrestart_newfmt");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                        cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                    }
                    else if (tnUnfreezeUccFile == 1)
                    {
                        // Unfreeze calls a procedure in a different package and binds no
                        // selective-client flag, so its positions start with the firm number,
                        // financial year and import file.
                        lcProcedure = ("pkg_ldunfreezeucc.pr_unfreeze_regmainapi");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                    }
                    else if (tnUIDUpdation == 1)
                    {
                        // UID updation binds no batch number or date range.
                        lcProcedure = ("pkg_ld_uccreg.pr_uidupdate");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient;
                        cmdtemp1.Parameters.Add(p29).Value = tnonlyModified;
                    }
                    else if (tnBulkAddressModification == 1 && tcExchOperation.Trim().Equals(("XF")))
                    {
                        // Bulk address modification binds the cash/derivatives flag, the date
                        // range and the batch number, but no client range.
                        lcProcedure = ("pkg_ld_uccreg.pr_bulkmodfilenff");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p33).Value = tncashorderivatives;
                        cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                        cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                    }
                    else if (tnBulkBseBankDetails == 1 && tcExchOperation.Trim().Equals(("XF")))
                    {
                        lcProcedure = ("pkg_ld_uccreg.pr_bsebankupdate");
                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p33).Value = tncashorderivatives;
                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                        cmdtemp1.Parameters.Add(p29).Value = tnonlyModified;
                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                    }
                    else
                    {
                        // Bulk modification with FF binds the PAN flag and the date range but not
                        // the unexported flag.
                        if (tnBulkModification.Equals(1) && tcExchOperation.Trim().Equals(("FF")))
                        {
                            lcProcedure = ("pkg_ld_uccreg.Pr_Bulkmod");
                            cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                            cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                            cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                            cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                            cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                            cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                            cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                            cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                            cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient;
                            cmdtemp1.Parameters.Add(p20).Value = tdStartdate.ToString("dd/MM/yyyy");
                            cmdtemp1.Parameters.Add(p21).Value = tdEnddate.ToString("dd/MM/yyyy");
                            cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                            cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                        }
                        else
                        {
                            // The final switch is keyed on the trimmed operation code. FF, PY and
                            // PRCS share one procedure pair, and XF, XFP and XFN share another.
                            string lcTrantypeconversion = tcExchOperation.Trim();
                            switch (lcTrantypeconversion)
                            {
                                case ("FF"):
                                case ("PY"):
                                case ("PRCS"):
                                    // BSE gets its own restart procedure without the PAN, batch
                                    // and compulsory-bank values; every other exchange uses
                                    // Pr_Uccrestart with the full set.
                                    if (tcExchange == ("BSE"))
                                    {
                                        lcProcedure = ("pkg_ld_uccreg.Pr_Uccrestart_bse");
                                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                                    }
                                    else
                                    {
                                        lcProcedure = ("pkg_ld_uccreg.Pr_Uccrestart");
                                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                        cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl; cmdtemp1.Parameters.Add(p26).Value = tnCompulsorybank;
                                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                                    }
                                    break;
                                case ("XF"):
                                case ("XFP"):
                                case ("XFN"):
                                    // BSEDEBT additionally binds tcBSEMOption in last position;
                                    // other exchanges take pr_nffrestart, which adds the PAN,
                                    // cash/derivatives, only-modified and compulsory-bank values.
                                    if (tcExchange == ("BSEDEBT"))
                                    {
                                        lcProcedure = ("pkg_ld_uccreg.Pr_Nffrestart_bsedebt");
                                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                                        cmdtemp1.Parameters.Add(pnplaceofbirth).Value = tcBSEMOption;
                                    }
                                    else
                                    {
                                        lcProcedure = ("pkg_ld_uccreg.pr_nffrestart");
                                        cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                        cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                        cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                        cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                        cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                        cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p33).Value = tncashorderivatives;
                                        cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                        cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                        cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                        cmdtemp1.Parameters.Add(p29).Value = tnonlyModified; cmdtemp1.Parameters.Add(p26).Value = tnCompulsorybank;
                                        cmdtemp1.Parameters.Add(p37).Value = tbAPIlink ? 1 : 0;
                                    }
                                    break;
                                case ("PTW"):
                                    lcProcedure = ("pkg_ld_uccreg.pr_payouttowardsrestart");
                                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear; cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                    break;
                                case ("MOD"):
                                    lcProcedure = ("pkg_ld_uccreg.pr_modification");
                                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                                    cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                    break;
                                case ("DRV"):
                                    lcProcedure = ("pkg_ld_uccreg.pr_payoutepmsrestart");
                                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN;
                                    cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode; cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                    break;
                                case ("CM"):
                                    lcProcedure = ("pkg_ld_uccreg.pr_cmrestart");
                                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient; cmdtemp1.Parameters.Add(p31).Value = tcEndClient; cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                    break;
                                case ("XFR"):
                                    lcProcedure = ("pkg_ld_uccreg.pr_bankbranchaddreplace");
                                    cmdtemp1.Parameters.Add(p1).Value = tcFirmnumber;
                                    cmdtemp1.Parameters.Add(p34).Value = moProc.gcFinancialyear;
                                    cmdtemp1.Parameters.Add(p2).Value = tnSelectiveclient;
                                    cmdtemp1.Parameters.Add(p3).Value = tcImportfile;
                                    cmdtemp1.Parameters.Add(p4).Value = lcOutputpath; cmdtemp1.Parameters.Add(p5).Value = tcExchange; cmdtemp1.Parameters.Add(p8).Value = impFile;
                                    cmdtemp1.Parameters.Add(p25).Value = tnOnlyUnexported; cmdtemp1.Parameters.Add(p28).Value = tnOnlyPAN; cmdtemp1.Parameters.Add(p16).Value = tnEntireBranch;
                                    cmdtemp1.Parameters.Add(p19).Value = tcBranchcode;
                                    cmdtemp1.Parameters.Add(p30).Value = tcStartClient;
                                    cmdtemp1.Parameters.Add(p31).Value = tcEndClient;
                                    cmdtemp1.Parameters.Add(p17).Value = tnBatchnumber;
                                    cmdtemp1.Parameters.Add(p41).Value = tnIgnoreInactivecl;
                                    // Only XFR passes the bank-branch address replacement flag, as
                                    // its last argument.
                                    cmdtemp1.Parameters.Add(p42).Value = tnBankBranchAddressreplc;
                                    break;
                                // An unlisted operation leaves lcProcedure empty, so nothing is
                                // executed or downloaded.
                                default:
                                    break;
                            }
                        }
                    }
                }
                // When no procedure was chosen, the execution, the downloads and the process log
                // are all skipped. The transaction is still committed and an empty table is
                // returned.
                if (!string.IsNullOrWhiteSpace(lcProcedure))
                {
                    cmdtemp1.CommandText = lcProcedure;
                    int count = cmdtemp1.ExecuteNonQuery();
                    // These operation codes are compared untrimmed. A padded code skips the
                    // ldsoftoffice handling and takes the single-file download in the else branch.
                    if (tcExchOperation.Equals(("XF")) || tcExchOperation.Equals(("FF")) || tcExchOperation.Equals(("PRCS")) || tcExchOperation.Equals(("PY")) || tcExchOperation.Equals(("XFP")) || tcExchOperation.Equals(("XFN")))
                    {
                        lcSql = (string.Empty);
                        System.Data.DataTable apiResult2 = new System.Data.DataTable();
                        int filecount = tnBatchnumber;
                        string tcfilename = string.Empty;
                        try
                        {
                            // Each ldsoftoffice row names, in clientcodeexport, a server file
                            // produced by the procedure; each one is downloaded under a local name
                            // chosen below.
                            lcSql = (" Select clientcodeexport,financialstamptype from ldsoftoffice");
                            moProc.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, moProc.gcConn);
                            int countConn = moProc.moDataadapter.Fill(apiResult2);
                            xmlErrMsg = moProc.gcErrormessage;
                            if (ErrorHelper.HasError(xmlErrMsg))
                                throw new Exception(xmlErrMsg);
                        }
                        catch (Exception errsoftoff)
                        {
                            // Rethrows with only the message, which sends control to the outer
                            // catch for logging and rollback.
                            throw new Exception(errsoftoff.Message);
                        }
                        // Per-row downloads happen only when ldsoftoffice has rows and the bulk
                        // email flag is off. The else-if branches cover the bulk email flag, or an
                        // empty ldsoftoffice combined with bulk address modification.
                        if (apiResult2.Rows.Count > 0 && tnBulkEmailmobilemodification.Equals(0))
                        {
                            string lcExportOperation = tcExchOperation.Trim();
                            switch (lcExportOperation)
                            {
                                case ("XF"):
                                case ("XFP"):
                                case ("XFN"):
                                    // For each row, the local name depends on the server file
                                    // name: dataNSECLI_0, dataARVI_0, or the plain NXF pattern.
                                    // The numeric suffix starts at tnBatchnumber and moves up past
                                    // names already present in the Data folder.
                                    for (int j = 0; j <= apiResult2.Rows.Count - 1; j++)
                                    {
                                        if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataNSECLI_0")))
                                        {
                                            tcfilename = ("NXF_") + lcRepotDate + ("_DataNSECLI_0_") + filecount.ToString() + (".txt");
                                        }
                                        else if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                        {
                                            tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                        }
                                        else
                                        {
                                            tcfilename = ("NXF_") + lcRepotDate + "_" + filecount.ToString() + (".txt");
                                        }
                                        // Probes for a free name up to 999. For example, with
                                        // batch 2, if NXF_<date>_2.txt and _3.txt exist, the loop
                                        // settles on _4. If 999 is also taken, the counter becomes
                                        // 1000 and that name is used without being checked.
                                        while (filecount <= 999)
                                        {
                                            if (File.Exists(lcDatapath + tcfilename))
                                            {
                                                filecount++;
                                                if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataNSECLI_0")))
                                                {
                                                    tcfilename = ("NXF_") + lcRepotDate + ("_DataNSECLI_0_") + filecount.ToString() + (".txt");
                                                }
                                                else if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                                {
                                                    tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                                }
                                                else
                                                {
                                                    tcfilename = ("NXF_") + lcRepotDate + "_" + filecount.ToString() + (".txt");
                                                }
                                            }
                                            else
                                            {
                                                if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataNSECLI_0")))
                                                {
                                                    tcfilename = ("NXF_") + lcRepotDate + ("_DataNSECLI_0_") + filecount.ToString() + (".txt");
                                                }
                                                else if (apiResult2.Rows[j]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                                {
                                                    tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                                }
                                                break;
                                            }
                                        }
                                        // The path is recorded before the download runs.
                                        // Increasing filecount here makes the next row start one
                                        // number higher.
                                        lcOutfile.Add(lcDatapath + tcfilename);
                                        filecount++;
                                        ftpservertransfer.WebRequestput.Serverfiledownload("", Convert.ToString(apiResult2.Rows[j]["clientcodeexport"]), "", lcDatapath + tcfilename, moProc);
                                        xmlErrMsg = moProc.gcErrormessage;
                                        if (ErrorHelper.HasError(xmlErrMsg))
                                        {
                                            throw new Exception(xmlErrMsg);
                                        }
                                    }
                                    break;
                                case ("FF"):
                                case ("PY"):
                                    // With bulk modification, the local name uses the "bk" prefix
                                    // and the same ddMM date as impFile. Otherwise dataARVI_0
                                    // sources keep their own pattern and all others become
                                    // Bk_ClientCode names.
                                    for (int i = 0; i <= apiResult2.Rows.Count - 1; i++)
                                    {
                                        if (tnBulkModification == 1)
                                        {
                                            tcfilename = ("bk") + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                        }
                                        else
                                        {
                                            if (apiResult2.Rows[i]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                            {
                                                tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                            }
                                            else
                                            {
                                                tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                            }
                                        }
                                        while (filecount <= 999)
                                        {
                                            if (File.Exists(lcDatapath + tcfilename))
                                            {
                                                filecount++;
                                                if (tnBulkModification == 1)
                                                {
                                                    tcfilename = ("bk") + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                                }
                                                else
                                                {
                                                    if (apiResult2.Rows[i]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                                    {
                                                        tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                                    }
                                                    else
                                                    {
                                                        tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (tnBulkModification == 1)
                                                {
                                                    tcfilename = ("bk") + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                                }
                                                else
                                                {
                                                    if (apiResult2.Rows[i]["clientcodeexport"].ToString().Contains(("dataARVI_0")))
                                                    {
                                                        tcfilename = ("dataARVI_0") + lcRepotDate + "_" + filecount.ToString() + ("_Y.txt");
                                                    }
                                                    else
                                                    {
                                                        tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        lcOutfile.Add(lcDatapath + tcfilename);
                                        filecount++;
                                        ftpservertransfer.WebRequestput.Serverfiledownload("", Convert.ToString(apiResult2.Rows[i]["clientcodeexport"]), "", lcDatapath + tcfilename, moProc);
                                        xmlErrMsg = moProc.gcErrormessage;
                                        if (ErrorHelper.HasError(xmlErrMsg))
                                        {
                                            throw new Exception(xmlErrMsg);
                                        }
                                    }
                                    break;
                                // PRCS does not advance the counter after each row. The next row
                                // finds a higher free number only because the file just downloaded
                                // now exists under the current one.
                                case ("PRCS"):
                                    for (int k = 0; k <= apiResult2.Rows.Count - 1; k++)
                                    {
                                        tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                        while (filecount <= 999)
                                        {
                                            if (File.Exists(lcDatapath + tcfilename))
                                            {
                                                filecount++;
                                                tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                            }
                                            else
                                            {
                                                tcfilename = ("Bk_ClientCode") + "_" + lcRepotDate + "_" + filecount.ToString().PadLeft(2, '0');
                                                break;
                                            }
                                        }
                                        lcOutfile.Add(lcDatapath + tcfilename);
                                        ftpservertransfer.WebRequestput.Serverfiledownload("", Convert.ToString(apiResult2.Rows[k]["clientcodeexport"]), "", lcDatapath + tcfilename, moProc);
                                        xmlErrMsg = moProc.gcErrormessage;
                                        if (ErrorHelper.HasError(xmlErrMsg))
                                        {
                                            throw new Exception(xmlErrMsg);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (tnBulkEmailmobilemodification == 1)
                        {
                            lcOutfile.Add(lcDatapath + impFile);
                            ftpservertransfer.WebRequestput.Serverfiledownload("", impFile, "", lcDatapath + impFile, moProc);
                            xmlErrMsg = moProc.gcErrormessage;
                            if (ErrorHelper.HasError(xmlErrMsg))
                            {
                                throw new Exception(xmlErrMsg);
                            }
                        }
                        else if (tnBulkAddressModification == 1)
                        {
                            lcOutfile.Add(lcDatapath + impFile);
                            ftpservertransfer.WebRequestput.Serverfiledownload("", impFile, "", lcDatapath + impFile, moProc);
                            xmlErrMsg = moProc.gcErrormessage;
                            if (ErrorHelper.HasError(xmlErrMsg))
                            {
                                throw new Exception(xmlErrMsg);
                            }
                        }
                    }
                    else
                    {
                        // Operations outside the export list fetch impFile directly unless bulk
                        // address modification is set, in which case nothing is downloaded.
                        if (tnBulkAddressModification != 1)
                        {
                            lcOutfile.Add(lcDatapath + impFile);
                            ftpservertransfer.WebRequestput.Serverfiledownload("", impFile, "", lcDatapath + impFile, moProc);
                            xmlErrMsg = moProc.gcErrormessage;
                            if (ErrorHelper.HasError(xmlErrMsg))
                            {
                                throw new Exception(xmlErrMsg);
                            }
                        }
                    }
                    lcSql = (string.Empty);
                    try
                    {
                        // Writes a 20-percent status entry 'S' to SP_LDPROCESS_LOG through a data
                        // adapter; :tcfirmnumber and :tcexchange are bound by name, and the other
                        // arguments are literals.
                        lcSql = ("exec SP_LDPROCESS_LOG " + ":tcfirmnumber" + ",'" + "MASTER" + "'," + ":tcexchange" + "," + "0," + "20,");
                        lcSql += ("'UCC RESTART COMPLETED'");
                        lcSql += ("," + "'S'");
                        moProc.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, moProc.gcConn);
                        moProc.moDataadapter.SelectCommand.BindByName = true;
                        moProc.moDataadapter.SelectCommand.Parameters.Add("tcfirmnumber", OracleDbType.Varchar2).Value = tcFirmnumber;
                        moProc.moDataadapter.SelectCommand.Parameters.Add("tcexchange", OracleDbType.Varchar2).Value = tcExchange;
                        int lnLogcount = moProc.moDataadapter.Fill(apiResult);
                        // The first log call's result is discarded, so apiResult ends up holding
                        // only what the second call returns.
                        apiResult.Clear();
                        // The second entry records completion, 100 with status 'C', and passes the
                        // firm number once more as an extra trailing argument.
                        lcSql = ("exec SP_LDPROCESS_LOG " + ":tcfirmnumber" + ",'" + "MASTER" + "'," + ":tcexchange" + "," + "0," + "100,");
                        lcSql += ("'UCC RESTART COMPLETED'");
                        lcSql += ("," + "'C'");
                        lcSql += (" ");
                        lcSql = lcSql + (",") + ":tcfirmnumber";
                        moProc.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, moProc.gcConn);
                        moProc.moDataadapter.SelectCommand.BindByName = true;
                        moProc.moDataadapter.SelectCommand.Parameters.Add("tcfirmnumber", OracleDbType.Varchar2).Value = tcFirmnumber;
                        moProc.moDataadapter.SelectCommand.Parameters.Add("tcexchange", OracleDbType.Varchar2).Value = tcExchange;
                        moProc.moDataadapter.Fill(apiResult);
                        xmlErrMsg = moProc.gcErrormessage;
                        if (ErrorHelper.HasError(xmlErrMsg)) throw new Exception(xmlErrMsg);
                    }
                    catch (Exception errauditlog)
                    {
                        // Log failures are rethrown with only the message, so a failed log entry
                        // rolls back the whole export.
                        throw new Exception(errauditlog.Message);
                    }
                }
                // Commits only after every step has succeeded; the finally block still releases
                // the connection after this return.
                loTrans.Commit();
                return apiResult;
            }
            catch (Exception ex)
            {
                int lnline;
                lnline = 0;
                if (Regex.IsMatch(ex.StackTrace, "line.[0-9]+"))
                {
                    if (Regex.Match(ex.StackTrace, "line.[0-9]+").Index > 0)
                    {
                        lnline = Convert.ToInt32(Regex.Match(ex.StackTrace, "line.([0-9]+)").Groups[1].Value);
                    }
                }
                // The detailed message, including the method name and line number, is stored in
                // moProc.gcErrormessage for callers that read it after catching.
                moProc.gcErrormessage = (("Procedure error is ") + ex.Message + Environment.NewLine + ("Module") + MethodBase.GetCurrentMethod().Name
                   + (" line number is") + lnline.ToString());

                // Logs the method name, stack trace, message, firm number and the most recent
                // lcSql text, which may be the ldoptions lookup, the ldsoftoffice query or a log
                // statement depending on where the failure happened.
                moProc.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, "", moProc.gcErrormessage, moProc.gcFirmnumber, lcSql);
                if (loTrans != null)
                {
                    // Rolls back only while the transaction still has a connection.
                    if (loTrans.Connection != null)
                    {
                        loTrans.Rollback();
                    }
                }
                // Rethrows only the original message; the stack trace survives only in the error
                // log written above.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Releases the shared connection on every path, after the commit or the rollback.
                DBConnection.Kill(moProc);
            }
        }
    }
}
