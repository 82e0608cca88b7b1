/*
 * Turns report queries into compressed payloads for callers. Each report method creates a DAL
 * object for the stored user and gets a DataTable. A Fill method then maps each row to a model
 * object through the bllBase converters, and Compressor.Execute turns the resulting list into a
 * clsZipFile. The two file-export methods also zip a file that the DAL names, returning it through
 * an out parameter only when rows come back. The user object given to the constructor is the only
 * state kept, and it is passed to every DAL constructor.
 */
using System;
using System.Collections.Generic;

using Model;
using DAL;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Report service bound to one user. Every public report method opens a fresh DAL object, so no
    /// connection or result is kept between calls.
    /// </summary>
    public class BLLDuplicateEntryReports : BllDisposable
    {

        /// <summary>
        /// Stores the user as given, with no null check. A null user reaches every DAL constructor
        /// unchanged.
        /// </summary>
        public BLLDuplicateEntryReports(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Set only by the constructor and read by every report method.
        /// </summary>
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Passes the firm filter and the entire-firm flag to the DAL unchanged. Filtering by these
        /// two values happens there, not here.
        /// </summary>
        public Model.clsZipFile DuplicateEmail( string tcFirmfilter, int tnEntireFirm)
        {
            try
            {
                DataTable ldt_result = new DAL.DALDuplicateEntryReports(this.CurrUserObj).getDuplicateEmail(tcFirmfilter, tnEntireFirm);
                List<DuplicateEmail> llstData = FillDuplicateEmail(ldt_result);
                return Compressor.Execute(llstData);
            }
            catch (Exception ex)
            {
                // Any failure in the DAL call, the row mapping or compression reaches the caller.
                // No partial result is returned.
                throw ex;
            }
        }


        /// <summary>
        /// Same flow as DuplicateEmail. Only the DAL query differs, and each row carries a mobile
        /// number in place of an email.
        /// </summary>
        public Model.clsZipFile DuplicateMobile(string tcFirmfilter, int tnEntireFirm)
        {
            try
            {
                DataTable ldt_result = new DAL.DALDuplicateEntryReports(this.CurrUserObj).getDuplicateMobile(tcFirmfilter, tnEntireFirm);
                List<DuplicateMobile> llstData = FillDuplicateMobile(ldt_result);
                return Compressor.Execute(llstData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one DuplicateEmail per row, in row order. An empty table gives an empty list, not
        /// null, because ToList always returns a list. A null table or a missing column throws
        /// instead.
        /// </summary>
        public List<DuplicateEmail> FillDuplicateEmail(DataTable vDataTable)
        {
            List<DuplicateEmail> llstDuplicateEmail = null;
            try
            {
                llstDuplicateEmail = (from DataRow ldr_row in vDataTable.Rows
                                      select new DuplicateEmail
                                      {
                                          // The string column names must match the DAL result
                                          // exactly. If one is renamed in the query, the mapping
                                          // fails at run time, not at compile time.
                                          CFIRMNUMBER = bllBase.String(ldr_row["Firm_Number"], true),
                                          CCLIENTCODE = bllBase.String(ldr_row["Client_Code"], true),
                                          CTERMINALCODE = bllBase.String(ldr_row["Terminal_code"], true),
                                          CCLIENTNAME = bllBase.String(ldr_row["Client_Name"], true),
                                          CBRANCHCODE = bllBase.String(ldr_row["Branch_Code"], true),
                                          CFAMILY = bllBase.String(ldr_row["Family"], true),
                                          CSUBFAMILY = bllBase.String(ldr_row["Subfamily"], true),
                                          CDEALERCODE = bllBase.String(ldr_row["Dealer_Code"], true),
                                          CSUBCODE = bllBase.String(ldr_row["SubBroker_Code"], true),
                                          CINTRODUCERCODE = bllBase.String(ldr_row["Introducer_Code"], true),
                                          CTEAMLEADERCODE = bllBase.String(ldr_row["TeamLeader_Code"], true),
                                          CEMAIL = bllBase.String(ldr_row["Email_Id"], true),
                                      }).ToList();
            }
            finally
            {

            }

            return llstDuplicateEmail;
        }
        /// <summary>
        /// Mirrors FillDuplicateEmail column for column, except that Mobile_Number fills CMOBILE.
        /// An empty table likewise yields an empty list.
        /// </summary>
        public List<DuplicateMobile> FillDuplicateMobile(DataTable vDataTable)
        {
            List<DuplicateMobile> llstDuplicateMobile = null;
            try
            {
                llstDuplicateMobile = (from DataRow ldr_row in vDataTable.Rows
                                       select new DuplicateMobile
                                      {
                                          CFIRMNUMBER = bllBase.String(ldr_row["Firm_Number"], true),
                                          CCLIENTCODE = bllBase.String(ldr_row["Client_Code"], true),
                                          CTERMINALCODE = bllBase.String(ldr_row["Terminal_code"], true),
                                          CCLIENTNAME = bllBase.String(ldr_row["Client_Name"], true),
                                          CBRANCHCODE = bllBase.String(ldr_row["Branch_Code"], true),
                                          CFAMILY = bllBase.String(ldr_row["Family"], true),
                                          CSUBFAMILY = bllBase.String(ldr_row["Subfamily"], true),
                                          CDEALERCODE = bllBase.String(ldr_row["Dealer_Code"], true),
                                          CSUBCODE = bllBase.String(ldr_row["SubBroker_Code"], true),
                                          CINTRODUCERCODE = bllBase.String(ldr_row["Introducer_Code"], true),
                                          CTEAMLEADERCODE = bllBase.String(ldr_row["TeamLeader_Code"], true),
                                          CMOBILE = bllBase.String(ldr_row["Mobile_Number"], true),
                                      }).ToList();
            }
            finally
            {

            }

            return llstDuplicateMobile;
        }
        /// <summary>
        /// Unlike the other report methods, this one has no try block. It loads the firm master
        /// with an empty-string argument, keeps only the name, number and commodity code of each
        /// firm, and wraps that list in a ListContainer collection before compressing.
        /// </summary>
        public Model.clsZipFile getMasterDetails()
        {
            DataTable ldt_result = null;
            bllCommon llbllCommon = new bllCommon();
            List<Model.ListContainer> llstData = new List<Model.ListContainer>();
            ldt_result = new DAL.dalLDClassLibrary(this.CurrUserObj).GetFirmMaster("");

            List<GetFirmMaster> llstGetFirm = new List<GetFirmMaster>();
            // N_COMM_EXCHANGE_CODE goes through bllBase.Int32, while the other two columns go
            // through bllBase.String. The number is exposed as CUSERFIRMCODE, not under a
            // number-named property.
            llstGetFirm = (from DataRow ldr_row in ldt_result.Rows
                           select new GetFirmMaster
                           {
                               CFIRMNAME = bllBase.String(ldr_row["FIRM_NAME"], true),
                               CUSERFIRMCODE = bllBase.String(ldr_row["FIRM_NUMBER"], true),
                               NCOMMODITY = bllBase.Int32(ldr_row["N_COMM_EXCHANGE_CODE"]),
                           }).ToList();
            // The array holds exactly one serialized list, so the container has a single entry,
            // the firm list. A reader on the other side must expect that one entry at the first
            // position.
            llstData = Compressor.AddCollection(new byte[][] {
                                           Compressor.ExeByte(llstGetFirm),
                                   });

            return Compressor.Execute(llstData);
        }

        /// <summary>
        /// Passes both dates straight to the DAL. The range is not checked here, so a start after
        /// the end is left for the query to handle.
        /// </summary>
        public Model.clsZipFile getHRRTReport(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                DataTable ldt_result = new DAL.DALDuplicateEntryReports(this.CurrUserObj).getHRRTReport(tdStartdate, tdEnddate);
                List<HRRTDetailsSC> llstData = FillHRRTDtls(ldt_result);
                return Compressor.Execute(llstData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps each row to an HRRTDetailsSC, converting by column type: dates through
        /// bllBase.DateTime, amounts through Double, the product code through Int32, and text
        /// through String.
        /// </summary>
        public List<HRRTDetailsSC> FillHRRTDtls(DataTable vDataTable)
        {
            List<HRRTDetailsSC> llstData = null;
            try
            {
                llstData = (from DataRow ldr_row in vDataTable.Rows
                            select new HRRTDetailsSC
                            {
                                DTRANSACTIONDATE = bllBase.DateTime(ldr_row["DT_TRANSACTION_DATE"]),
                                CRECORDIDENTIFIED = bllBase.String(ldr_row["C_RECORD_IDENTIFIED"], true),
                                CCLIENTCODE = bllBase.StringWithoutTrim(ldr_row["Client_Code"], true),
                                CCLIENTNAME = bllBase.String(ldr_row["Client_Name"], true),
                                CBRANCHCODE = bllBase.String(ldr_row["Branch_Code"], true),
                                CFAMILY = bllBase.String(ldr_row["Family"], true),
                                CSUBFAMILY = bllBase.String(ldr_row["Subfamily"], true),
                                CDEALERCODE = bllBase.String(ldr_row["Dealer_Code"], true),
                                CTEAMLEADER = bllBase.String(ldr_row["TeamLeader_Code"], true),
                                CINTRODUCERCODE = bllBase.String(ldr_row["Introducer_Code"], true),
                                CRELATIONSHIPCODE = bllBase.String(ldr_row["Relationship_Code"], true),
                                CSEGMENT = bllBase.String(ldr_row["Segment"], true),
                                DTAWEXPIRYDATE = bllBase.DateTime(ldr_row["T_TAW_EXPIRY_DATE"]),
                                CTAWREFERENCENUMBER = bllBase.String(ldr_row["C_TAW_REFERENCE_NUMBER"], true),
                                CEXTERNALREFERENCENUMBER = bllBase.String(ldr_row["C_External_Reference_Number"], true),
                                CEBBSREFERENCENUMBER = bllBase.String(ldr_row["C_EBBS_REFERENCE_NUMBER"], true),
                                DEBBSBLOCKDATE = bllBase.DateTime(ldr_row["T_EBBS_BLOCK_DATE"]),
                                CCURRENCYCODE = bllBase.String(ldr_row["C_CURRENCY_CODE"], true),
                                CBANKACCOUNTNUMBER = bllBase.String(ldr_row["Product_Account_Number"], true),
                                NTAWBLOCKAMOUNT = bllBase.Double(ldr_row["N_TAW_BLOCK_AMOUNT"]),
                                NACTIVEBLOCK = bllBase.Double(ldr_row["N_Active_Block_Amount"]),
                                NEBBSBLOCKAMOUNT = bllBase.Double(ldr_row["N_EBBS_BLOCK_AMOUNT"]),
                                NAMOUNTRELEASED = bllBase.Double(ldr_row["N_Amount_Released"]),
                                DEBBSEXPIRYDATE = bllBase.DateTime(ldr_row["T_EBBS_EXPIRY_DATE"]),
                                CREMARKS = bllBase.String(ldr_row["C_Remarks"], true),
                                NTOTALUTILIZED = bllBase.Double(ldr_row["N_Total_Utilized"]),
                                NBALANCEBLOCKAMOUNT = bllBase.Double(ldr_row["N_Balance_Block_Amount_INR"]),
                                NLDPICKUPAMOUNT = bllBase.Double(ldr_row["N_LD_PICKUP_AMOUNT"]),
                                NPRODUCTCODE = bllBase.Int32(ldr_row["Product_Code"]),
                                CPRODUCTDESCRIPTION = bllBase.String(ldr_row["Product_Name"], true),
                                NDIFFBALANCEBLOCKAMOUNT = bllBase.Double(ldr_row["N_Diff_Balance_BlockAmount"]),
                            }).ToList();
            }
            finally
            {

            }

            return llstData;
        }

        /// <summary>
        /// Returns the mapped rows as a compressed list and, when rows exist, a zip of the exported
        /// file through tcOutputfile. The caller's tcFileName is never read, because the DAL call
        /// below overwrites it.
        /// </summary>
        public Model.clsZipFile getAFLFileExport(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype, string tcFileName, int tnIgnoresuffix, out Model.clsZipFile tcOutputfile)
        {
            DataTable ldt_result = new DataTable();
            // An out parameter must be assigned on every path. It starts as null so that a result
            // with no rows leaves tcOutputfile null.
            tcOutputfile = null;
            // The same download path goes to the DAL and, below, is stripped from the returned
            // name. The strip only works if the DAL builds the name from this path.
            string lcPath = bllBase.getDownloadPath("");

            // tcFileName is passed as out, so after this call it holds whatever name or path the
            // DAL set, not the caller's value.
            ldt_result = new DAL.DALDuplicateEntryReports(this.CurrUserObj).getAFLFileExport(tdTransactionDate, tdFinancialDate, lcPath, tcSegmenttype, tnIgnoresuffix, out tcFileName);
            // With zero rows, no zip is built, but the empty list is still compressed and returned
            // below.
            if (ldt_result.Rows.Count > 0)
            {
                // Reduces the DAL's full name to a bare file name. For example, with lcPath
                // "D:\Down" and a returned name "D:\Down/AFL.csv", removing the path gives
                // "/AFL.csv" and removing "/" gives "AFL.csv". A null name would throw here.
                string lcFilename = tcFileName.ToString().Replace(lcPath, "").Replace("/", "");
                // getZipData receives the bare name, the folder and "/" as the separator. It is
                // reached only when the export produced rows.
                tcOutputfile = bllCommon.getZipData(lcFilename, lcPath, "/");
            }

            // Mapping runs even for an empty table and then yields an empty list.
            List<HRRTDetailsSC> llstData = FillAflDtls(ldt_result);
            return Compressor.Execute(llstData);
        }

        /// <summary>
        /// Reuses HRRTDetailsSC with a different column set. Dates here are read as strings into
        /// C-prefixed properties, while FillHRRTDtls fills the D-prefixed DateTime properties.
        /// Properties not set here keep their defaults.
        /// </summary>
        public List<HRRTDetailsSC> FillAflDtls(DataTable vDataTable)
        {
            List<HRRTDetailsSC> llstData = null;
            try
            {
                llstData = (from DataRow ldr_row in vDataTable.Rows
                            select new HRRTDetailsSC
                            {
                                CCLIENTCODE = bllBase.StringWithoutTrim(ldr_row["Client_Code"], true),
                                CCLIENTNAME = bllBase.String(ldr_row["Client_Name"], true),
                                CTERMCODE = bllBase.String(ldr_row["term_code"], true),
                                CFAMILY = bllBase.String(ldr_row["Family"], true),
                                CBRANCHCODE = bllBase.String(ldr_row["Branch_Code"], true),
                                CSUBFAMILY = bllBase.String(ldr_row["Subfamily"], true),
                                CDEALERCODE = bllBase.String(ldr_row["Dealer_Code"], true),
                                CTEAMLEADER = bllBase.String(ldr_row["TeamLeader_Code"], true),
                                CINTRODUCERCODE = bllBase.String(ldr_row["Introducer_Code"], true),
                                CRELATIONSHIPCODE = bllBase.String(ldr_row["Relationship_Code"], true),
                                NLEDGERBALANCE = bllBase.Double(ldr_row["N_NET_BALANCE"]),
                                NAMOUNTBLOCKED = bllBase.Double(ldr_row["N_AMOUNT_BLOCKED"]),
                                CTAWEXPIRYDATE = bllBase.String(ldr_row["T_TAW_EXPIRY_DATE"], true),
                                CTAWREFERENCENUMBER = bllBase.String(ldr_row["C_TAW_REFERENCE_NUMBER"], true),
                                CEBBSREFERENCENUMBER = bllBase.String(ldr_row["C_EBBS_REFERENCE_NUMBER"], true),
                                CEBBSBLOCKDATE = bllBase.String(ldr_row["T_EBBS_BLOCK_DATE"], true),
                                CEBBSEXPIRYDATE = bllBase.String(ldr_row["T_EBBS_EXPIRY_DATE"], true),
                                CCURRENCYCODE = bllBase.String(ldr_row["C_CURRENCY_CODE"], true),
                                CSEGMENT = bllBase.String(ldr_row["Segment"], true),
                                CBANKACCOUNTNUMBER = bllBase.String(ldr_row["Product_Account_Number"], true),
                                NPICKUPAMOUNT = bllBase.Double(ldr_row["PICKUPAMOUNT"]),
                                NPRODUCTCODE = bllBase.Int32(ldr_row["Product_Code"]),
                            }).ToList();
            }
            finally
            {

            }

            return llstData;
        }

        /// <summary>
        /// Same flow as getAFLFileExport but with the omnibus DAL query. The zip is built only when
        /// rows come back, and the result list is mapped with FillAflDtls.
        /// </summary>
        public Model.clsZipFile getomnyfileexp(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype, string tcFileName, int tnIgnoresuffix, out Model.clsZipFile tcOutputfile)
        {

            DataTable ldt_result = new DataTable();
            tcOutputfile = null;
            string lcPath = bllBase.getDownloadPath("");
            tcFileName = tcSegmenttype.Replace("Omnibus Trial", "").Trim() + tcFileName;
            ldt_result = new DAL.DALDuplicateEntryReports(this.CurrUserObj).getomnyfileexp(tdTransactionDate, tdFinancialDate, lcPath, tcSegmenttype, tnIgnoresuffix, out tcFileName);
            if (ldt_result.Rows.Count > 0)
            {
                // Uses the same path stripping as the AFL export: the download path and every "/"
                // are removed from the name the DAL returned.
                string lcFilename = tcFileName.ToString().Replace(lcPath, "").Replace("/", "");
                tcOutputfile = bllCommon.getZipData(lcFilename, lcPath, "/");
            }

            // Because FillAflDtls is shared, the omnibus query must return the same column names
            // as the AFL query, or mapping throws.
            List<HRRTDetailsSC> llstData = FillAflDtls(ldt_result);
            return Compressor.Execute(llstData);
        }

    }
}
