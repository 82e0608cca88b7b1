/*
 * Exposes report and utility operations to the upper layers. Most methods pass their parameters
 * straight through to dalLDClassLibrary and return its DataTable, DataSet or string. Each such
 * call follows the same order: assign a new data access object to the shared dataAccess field,
 * invoke one DAL method, then call ReleaseDataAccess, usually in a finally block so it runs even
 * when the DAL throws. A few methods build output files instead, writing XML or collecting
 * document paths under the download folder and handing them to Compressor for a zip. The rest run
 * short SQL lookups for firm details, logos and paths, quoting text values with EscapeSqlText
 * before splicing them into the query.
 */
using System;
using System.Net.Mail;
using System.IO;
using System.Data;
using System.Linq;
using DAL;
using Model;
using System.Collections.Generic;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        /// <summary>
        /// Forwards every argument unchanged and returns the DAL table as is. The finally releases
        /// the data access object whether the call returns or throws.
        /// </summary>
        public DataTable getServicetaxPayable(global::System.DateTime tdFromdate, global::System.DateTime tdTodate, string tcScripcharges, string tcTrxcharge, string tcSebiFees, string tcMultiFirm, string tcFinancialyear)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getServicetaxPayable(tdFromdate, tdTodate, tcScripcharges, tcTrxcharge, tcSebiFees, tcMultiFirm, tcFinancialyear);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// tblNrifindet is an out parameter filled only by the DAL call. If that call throws, the
        /// caller's variable is never assigned by this method.
        /// </summary>
        public DataTable getnricontract(global::System.DateTime tdstartdate, global::System.DateTime tdenddate, string tcbankcode, string tcStartclientcode, string tcEndclientcode, string tcbankaccount, string tcfileformat, string tcFinancialyear, int tnUccclientcategory, string tcFilepath, out DataTable tblNrifindet, int tnExportTerminalcode, int tnConsolidate, int tnClearing, int tnClubpurchasesales, string tcStartFamilyCode, string tcEndFamilyCode, string tcBranchCode, int tnIgnoreNROAccount, string tcCrBankAccount)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getnricontract(tdstartdate, tdenddate, tcbankcode, tcStartclientcode, tcEndclientcode, tcbankaccount, tcfileformat, tcFinancialyear, tnUccclientcategory, tcFilepath, out tblNrifindet, tnExportTerminalcode, tnConsolidate, tnClearing, tnClubpurchasesales, tcStartFamilyCode, tcEndFamilyCode, tcBranchCode, tnIgnoreNROAccount, tcCrBankAccount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns null when the DAL gives a null or empty table, so callers must handle a missing
        /// zip. Otherwise the rows are written as XML into the download folder under a GUID file
        /// name, and that base name is passed to Compressor.fnZipData.
        /// </summary>
        public clsZipFile Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            DataTable Dt = dataAccess.Accruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation);
            // Released before any file work starts, since only the returned table is needed from
            // here on.
            ReleaseDataAccess();
            if (Dt != null && Dt.Rows.Count > 0)
            {
                // A new GUID on every call keeps simultaneous exports from writing to the same
                // file name.
                string lcCompressFileName = global::System.Guid.NewGuid().ToString();
                string lcDownloadSathPath = bllBase.getDownloadPath();
                // The table name becomes the element name of each row in the written XML.
                Dt.TableName = "XML";
                Dt.WriteXml(lcDownloadSathPath + lcCompressFileName + ".xml");
                Dt = null;
                return Compressor.fnZipData(lcCompressFileName);
            }
            else
                return null;
        }

        /// <summary>
        /// tnSelectioncriteria and tcOperator are forwarded untouched. Their meaning is settled
        /// entirely inside the DAL method.
        /// </summary>
        public DataTable Auditmenu(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria, string tcOperator)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Auditmenu(tdStartdate, tdEnddate, tnSelectioncriteria, tcOperator);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Same create, call, release pattern as the other audit reports, with the operator filter
        /// and date range passed on unchanged.
        /// </summary>
        public DataTable Auditdatabase(DateTime tdStartdate, DateTime tdEnddate, string tcOperator)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Auditdatabase(tdStartdate, tdEnddate, tcOperator);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        public DataTable AuditBranch(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria, string tcOperator)
        { 
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.AuditBranch(tdStartdate, tdEnddate, tnSelectioncriteria, tcOperator);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// tnEntiredate and tnEntirebranch are int flags passed alongside the date range and branch
        /// code. This layer does not check that the dates or the branch agree with those flags.
        /// </summary>
        public DataTable Clientinactive(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnEntirebranch, string tcBranchcode, DateTime tdTodaydate, int tnAcrosssegment)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tdTodaydate, tnAcrosssegment);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// tnDatasessionid, tcBackend and tcMainstring reach the DAL exactly as given. Nothing here
        /// validates them.
        /// </summary>
        public DataTable TradingStatistics(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcBackend, string tcMainstring, int tnAcrosssegment)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.TradingStatistics(tdStartdate, tdEnddate, tnDatasessionid, tcBackend, tcMainstring, tnAcrosssegment);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Arguments, including the twelve tnTotaldays values and the out tcSebiageingdate, are
        /// forwarded in exactly the order declared here. Adding a parameter therefore means
        /// matching the DAL signature position for position.
        /// </summary>
        public DataTable Debtcredageing(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnAgeingasperld, string tcFirmfilter, out string tcSebiageingdate, int tnIncludepreviousyear)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Debtcredageing(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnAgeingasperld, tcFirmfilter, out tcSebiageingdate, tnIncludepreviousyear);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Six out strings are filled by the DAL call: tcCashpayindate, tcFopayindate and
        /// tcSebiageingdate, plus their Malphodo counterparts. Many parameters share the int type,
        /// so a swapped position between this list and the DAL signature would still compile but
        /// send values to the wrong slot.
        /// </summary>
        public DataTable Ageingacrossyear(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, DateTime tdMarketdate, DateTime tdPoadate, string tcFirmfilter, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnIncludepreviousyear, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, string tcClientcode, int tnTplus2days, out string tcSebiageingdate, int tnCreatedate, int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode, string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, int tnTransfermodeclearance, int tnAgeinginallbucket, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Ageingacrossyear(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tdMarketdate, tdPoadate, tcFirmfilter, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnIncludepreviousyear, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution, tnonlyReconciledentries, tnTerminalcodejoin, out tcCashpayindate, out tcFopayindate, tnIncludesetupaccount, tnAgeingonTransactiondate, tcClientcode, tnTplus2days, out tcSebiageingdate, tnCreatedate, tnEntirebranch, tnEntireproduct, tcBranchcode, tcProductcode, tcBeneficiarydpid, tcBeneficiarydpcode, out tcSebiageingdateMalphodo, out tcCashpayindateMalphodo, out tcFopayindateMalphodo, tnTransfermodeclearance, tnAgeinginallbucket, tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }



        /// <summary>
        /// Unlike the other ageing calls, this one appends the download folder from
        /// bllBase.getDownloadPath as a final argument. That folder is fetched before the data
        /// access object is created. tcBlockedclients and tcUnblockedclients come back as out
        /// values from the DAL.
        /// </summary>
        public DataTable AgeingBlockTemplate(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, DateTime tdMarketdate, DateTime tdPoadate, string tcFirmfilter, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnIncludepreviousyear, bool tlPriderenfile, out string tcBlockedclients, out string tcUnblockedclients)
        {
            string downloadPath = bllBase.getDownloadPath();
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.AgeingBlockTemplate(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tdMarketdate, tdPoadate, tcFirmfilter, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnIncludepreviousyear, tlPriderenfile, out tcBlockedclients, out tcUnblockedclients, downloadPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Straight pass-through with the twelve day buckets forwarded in declared order. tcSegment
        /// and tcDatastring are not checked here.
        /// </summary>
        public DataTable debtorminimumageing(int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode, DateTime tdFinancialdate, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, string tcSegment, string tcDatastring, string tcDatacriteria, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnIgnorebounced, int tnIncludepreviousyear)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.debtorminimumageing(tnEntirebranch, tnEntireproduct, tcBranchcode, tcProductcode, tdFinancialdate, tnTotaldays1, tnTotaldays2, tnTotaldays3, tnTotaldays4, tnTotaldays5, tnTotaldays6, tcSegment, tcDatastring, tcDatacriteria, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnIgnorebounced, tnIncludepreviousyear);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Builds several names from one GUID-suffixed base, so every file from a run shares the
        /// same unique tail. The DAL then fills dt by reference, and the files listed in its
        /// DocPath column are zipped.
        /// </summary>
        public clsZipFile Sebiblocknewpurchase(string tcFirmfilter, string lcXmlFileName, string OptionName, int tnIgnoreprovider, DateTime tdFinancedate)
        {

            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                DataTable dt = new DataTable();
                // For example, with a GUID g, lcCompressFileName is SEBI_BuyerBlock followed by g,
                // lcDatPath becomes SEBI_BuyBlockSEBI_BuyerBlock followed by g, and lcFormname
                // becomes SEBIBLOCKBUYNEWSEBI_BuyerBlock followed by g.
                string lcCompressFileName = "SEBI_BuyerBlock" + Guid.NewGuid().ToString();
                // No separator is inserted between the download folder and lcXmlFileName, here or
                // in Accruedrealized. The two only join into a valid path if the folder string
                // already ends with one.
                string lcSchemaPath = bllBase.getDownloadPath() + lcXmlFileName;
                string lcDatPath = "SEBI_BuyBlock" + lcCompressFileName;
                string lcTXTPath = "SEBI_Datfilename" + lcCompressFileName;
                string lcDownloadSathPath = bllBase.getDownloadPath();
                string lcFormname = "SEBIBLOCKBUYNEW" + lcCompressFileName;
                dataAccess.Sebiblocknewpurchase(tcFirmfilter, lcDownloadSathPath, ref dt, lcSchemaPath, lcDatPath, lcTXTPath, OptionName, tnIgnoreprovider, tdFinancedate, lcFormname);
                // Field<string> throws if dt lacks a DocPath column or holds it as a non-string
                // type. A DBNull cell becomes null in the array handed to the zipper.
                string[] writtenDocPaths = dt.AsEnumerable().Select(row => row.Field<string>("DocPath"))
                                    .ToArray();
                // The zip is named by bllBase.getFileName(), not by the GUID base used for the
                // individual files.
                return Compressor.createZip(bllBase.getFileName(), writtenDocPaths);
            }
            catch (Exception Expo)
            {
                throw Expo;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Forwards all arguments in declared order. Most of them are int flags and several are
        /// DateTime values, so reordering the DAL signature without updating this call would still
        /// compile.
        /// </summary>
        public DataTable MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, int tnSortorder, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin, int tnFastmethod, int tnIgnoreFundedstocks, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod, int tnInterest5050mtf)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginfirm, tnSortorder, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, tnIgnoreAdhoc, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate,tnIgnoreCashVarmargin, tnFastmethod, tnIgnoreFundedstocks, tnIntradaymargin, tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4, tninterestnetmethod, tnInterest5050mtf);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns the DAL's string result and passes back its out tblFilename table. Both are set
        /// only when the DAL call completes.
        /// </summary>
        public string Priderendirectdeposit(string tcFirmfilter, string tcFilepath, out global::System.Data.DataTable tblFilename, string tcMarginfile, string tcDirectdepositfile, string tcFormulatype, DateTime tdTransactiondate, double tnOssalespercent, string tcOption, double tnRepledgevar, string tcDerivativesdepositfile, string tcComDerivativesdepositfile)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Priderendirectdeposit(tcFirmfilter, tcFilepath, out tblFilename, tcMarginfile, tcDirectdepositfile, tcFormulatype, tdTransactiondate, tnOssalespercent, tcOption, tnRepledgevar, tcDerivativesdepositfile, tcComDerivativesdepositfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns the DAL's DataSet as is. This layer does not inspect or reshape its tables.
        /// </summary>
        public DataSet MarginFundingbreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnLoginfirm, DateTime tdSpandate, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnFastmethod)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.MarginFundingbreakup(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tcClientcode, tcBranchcode, tnLoginfirm, tdSpandate, tnTransfermodeclearance, tnIgnorecusaaccount, tnAboveage, tnIgnorePoabenefitflag, tdPoadate, tnFastmethod);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Dat file Generation
        /// </summary>
        public void DatFileGeneration(DataTable dt,string FileName,string tcFilePath = "")
        {
            // Uses dalContracts rather than the shared dataAccess field. It therefore disposes its
            // own object in the finally block instead of calling ReleaseDataAccess.
            dalContracts objDAL = new dalContracts(CurrUserObj);
            try
            {
                // The last three arguments are fixed at an empty string and two zeros for every
                // call. Only dt, FileName and tcFilePath vary.
                List<string> lstdat = objDAL.DigitalDatFile(dt, FileName, tcFilePath, "",0,0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objDAL.Dispose();
                objDAL = null;
            }
        }

        /// <summary>
        /// Looks up the Depository of the billparty row that matches the current firm and the given
        /// party code, returning the first column of the first row. If no row matches, it throws an
        /// Exception with a fixed message. A DBNull value converts to an empty string.
        /// </summary>
        public string getDepository(string Dpcode)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            DataTable Dt = new DataTable();
            try
            {
                // Both values go through EscapeSqlText before being placed inside single quotes in
                // the SQL text.
                Dt = dataAccess.LD_DataTable("select Depository from billparty where Firmnumber='" + EscapeSqlText(CurrUserObj.FirmNumber) + "' and Partycode = '" + EscapeSqlText(Dpcode) +"'", true);

              
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    return Convert.ToString(Dt.Rows[0][0]);
                }

                else throw new Exception("Dpcode of Bank doesn't exists");     
            }

            catch (Exception ex)
            {
                throw ex;
            }finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref Dt);
            }
        }



        /// <summary>
        /// Every failure path ends in null. This covers no rows, a DBNull banner_image (which
        /// leaves data null) and any DAL exception, all of which are caught, as well as a
        /// zero-length byte array.
        /// </summary>
        public global::System.IO.MemoryStream GetCompanyLogo(string lcFirmNumber, string lcFinancialYear)
        {
            var lcSQlcommand = string.Empty;
            DataTable dt = null;
            bllCommon objbllCommon = new bllCommon();
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                dt = dataAccess.GetCompanyLogo(lcFirmNumber, lcFinancialYear);

                var data = dt.Rows[0]["banner_image"] as byte[];
                if (data.Length > 0)
                {
                    // After Write, the stream's Position sits at the end of the data, so a reader
                    // must reset it to zero before reading the image.
                    var ms = new global::System.IO.MemoryStream();
                    ms.Write(data, 0, data.Length);
                    return ms;
                }
                else
                    return null;
                
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }


        /// <summary>
        /// Reads the first column of the firm query and resizes it with
        /// ImageEditor.getResizeImageInBytes using 76 and 56. Returns null when the current firm
        /// has no row.
        /// </summary>
        public byte[] GetLogo()
        {
            byte[] returnByte = null;
            string sql = "select Logo,FirmName from firm where firmnumber='" + EscapeSqlText(CurrUserObj.FirmNumber) + "'";

            dataAccess = new dalLDClassLibrary(CurrUserObj);
            DataTable Dt = dataAccess.LD_DataTable(sql, true);

            if (Dt != null && Dt.Rows.Count > 0)
            {
                // as byte[] yields null for a DBNull logo, and that null is what the resize helper
                // receives.
                byte[] OrgImg = Dt.Rows[0][0] as byte[];
                returnByte = ImageEditor.getResizeImageInBytes(OrgImg, 76, 56);
               

            }
            ReleaseDataAccess();
            DisposeDataTable(ref Dt);
            return returnByte;
        }

        /// <summary>
        /// Returns the image column of the first msgdisclaimer row. The result is null when the
        /// table is empty or the cell is not a byte array.
        /// </summary>
        public Byte[] getDisclaimer()
        {
            byte[] returnByte = null;
            string sql = "select top 1 * from msgdisclaimer";

            dataAccess = new dalLDClassLibrary(CurrUserObj);
            DataTable Dt = dataAccess.LD_DataTable(sql, true);
            if (Dt != null && Dt.Rows.Count > 0)
            {
                ReleaseDataAccess();
                return Dt.Rows[0]["image"] as byte[];
            }

            else
            {
                ReleaseDataAccess();
                DisposeDataTable(ref Dt);
                return returnByte;
            }
        }
        /// <summary>
        /// To save menu wise history
        /// </summary>
        public void OptionHistory(string MenuName, int AspUniqId, string Resolution)
        {
            // Records one menu use with its name, id and resolution, then releases the data access
            // object in straight-line order without a try block.
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.OptionHistory(MenuName, AspUniqId, Resolution);
            ReleaseDataAccess();
        }

        /// <summary>
        /// Projects every row into a ChargeLabelPair with an empty ErrMsg. Field&lt;string&gt; maps
        /// DBNull to null but throws if a named column is missing or not text, so vDataTable must
        /// carry all ten columns as strings. An empty table yields an empty list, while a null
        /// table throws.
        /// </summary>
        public List<Model.ChargeLabelPair> GetFirmDet(DataTable vDataTable)
        {
            List<Model.ChargeLabelPair> result = null;
            result = vDataTable.Rows.Cast<DataRow>().Select(s => new Model.ChargeLabelPair()
                                                       {
                                                           FIRMNAME = s.Field<string>("FIRMNAME"),
                                                           ADDRESS = s.Field<string>("ADDRESS"),
                                                           PHONE1 = s.Field<string>("PHONE1"),
                                                           PHONE2 = s.Field<string>("PHONE2"),
                                                           PHONE3 = s.Field<string>("PHONE3"),
                                                           PHONE4 = s.Field<string>("PHONE4"),
                                                           PHONE5 = s.Field<string>("PHONE5"),
                                                           PHONE6 = s.Field<string>("PHONE6"),
                                                           EMAIL = s.Field<string>("EMAIL"),
                                                           WEBSITE = s.Field<string>("WEBSITE"),
                                                           ErrMsg = ""

                                                       }).ToList();
            return result;
        }

        public void Logout(string cOperator)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.Logout(cOperator);
            ReleaseDataAccess();
        }
        /// <summary>
        /// Returns the stored downloadpath for the current firm and login, trimmed, but only when
        /// that directory exists on the machine running this code. A missing row and a missing
        /// directory both give an empty string.
        /// </summary>
        public string DownloadLocation()
        {
           
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            // The firm number and user name go through EscapeSqlText before being formatted into
            // the quoted SQL literals.
            DataTable Dt = dataAccess.LD_DataTable(string.Format("SELECT downloadpath from useraccessfolder where firmnumber='{0}' and login = '{1}'", EscapeSqlText(CurrUserObj.FirmNumber), EscapeSqlText(CurrUserObj.UserName)), true);
            ReleaseDataAccess();
            if (Dt != null && Dt.Rows.Count > 0)
            {
                string downLoadPath = Convert.ToString(Dt.Rows[0][0]).Trim();
                if (Directory.Exists(downLoadPath))
                    return downLoadPath;
                else
                    return "";
               
            }
            else
                return "";

        }
        /// <summary>
        /// Wraps any failure in a new Exception carrying only the original message. Callers cannot
        /// catch by the original exception type or read an inner exception.
        /// </summary>
        public string getLoginDateTime(out bool OleClass)
        {
            try
            {
                // The data access object is created inside the try, so the finally's
                // ReleaseDataAccess also runs if construction throws.
                dataAccess = new dalLDClassLibrary(CurrUserObj);
                return dataAccess.getLoginDateTime(out OleClass);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// To validate whether cheque no which already issued
        /// </summary>
        public void DuplicateChequeNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            // The method has no return value. Its only outcome for callers is whether the DAL
            // check completes or throws.
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.DuplicateChequeNo(CashBank, ChequeNo, VoucherNo);
            ReleaseDataAccess();
        }

        public void DuplClientChqNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.DuplClientChqNo(CashBank, ChequeNo, VoucherNo);
            ReleaseDataAccess();
        }

        /// <summary>
        /// Runs the given SQL text unchanged, so any values in it must already be quoted by the
        /// caller the way EscapeSqlText does. The finally releases the data access object whether
        /// the query succeeds or throws.
        /// </summary>
        public DataTable LD_DataTable(string Sql)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.LD_DataTable(Sql, true);
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Loads a DataTable from the XML file at DataTablePath, converts it with
        /// bllCommon.FillLoginFirmSeleSC and hands the list to Compressor.Execute. No data access
        /// object is involved, so nothing needs releasing.
        /// </summary>
        public clsZipFile GetLoginFirm(string DataTablePath)
        {
            DataTable dt = new DataTable();
            XmlReadMode XML = dt.ReadXml(DataTablePath);
            List<LoginFirmSeleSC> sLoginFirmSeleSC = bllCommon.FillLoginFirmSeleSC(dt);
            return Compressor.Execute(sLoginFirmSeleSC, true, false, "");
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal; for example,
        /// A'B becomes A''B. Convert.ToString turns null into an empty string, so a null value
        /// produces an empty literal.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
