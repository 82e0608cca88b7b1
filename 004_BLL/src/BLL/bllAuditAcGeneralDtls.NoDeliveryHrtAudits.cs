/*
 * Builds audit reports for no-delivery changes, ISIN configuration changes and HRT block and entry
 * changes, and returns each one as a clsZipFile. Each public get method follows the same path. It
 * records an option-history entry through dalLDClassLibrary, fetches rows through
 * dalAuditAcGeneralDtls, and maps every DataRow into a list of SC objects with one of the helper
 * methods. It then serializes that list with Compressor.ExeByte, wraps it with
 * Compressor.AddCollection and passes it to Compressor.Execute. The get methods assign the class
 * members OptionCode, OptionDetail, OptionId and auditDataAccess, so the history call and the
 * fetch must come after those assignments. The finally blocks dispose the fetched data whether the
 * call returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;
using DAL;
using Model;


namespace BLL
{

    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Chooses the report by OptionType. Only the exact, case-sensitive string "AUDSECISIN"
        /// selects the ISIN configuration audit, and any other value, null included, falls through
        /// to the no-delivery audit. Both branches log, fetch, map and pack in the same order and
        /// share the single return below.
        /// </summary>
        public clsZipFile getAuditNoDelivery( DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode, string OptionType)
        {
            // Declared outside the try so the finally block can dispose whatever was assigned;
            // these stay null if an exception occurs before the fetch.
            DataTable loDataTable = null;
            List<AuditNoDeliverySC> lcAuditNoDeliverySCList = null; List<AuditISINSC> lcAuditISINSCList = null;
            try
            {
                List<ListContainer> auditList = new List<ListContainer>();
                if (OptionType=="AUDSECISIN")
                {
                    // With a blank or whitespace-only account code the text ends in "With Account
                    // :All". Both dates go through Convert.ToString, so their format follows the
                    // current culture.
                    string lcQuery = "As On :" + Convert.ToString(tdAuditstartdate) + " To " + Convert.ToString(tdAuditenddate) + " With Account :" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "All" : tcAccountcode);
                    OptionCode = "INS";
                    OptionDetail = "Audit All Trail ISIN Configuration Screen" + lcQuery;
                    // OptionId is 3144 in this branch and 2607 in the no-delivery branch; it is
                    // passed to the history call together with OptionCode and OptionDetail.
                    OptionId = 3144;

                   // The history entry is written before any data is fetched, so the request is
                   // still recorded if the fetch or the mapping throws. The return value of
                   // OptionHistory is discarded.
                   _ = new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, CurrUserObj.cUserName, "", "", 0, true, 1);

                    // A new data-access object is created for each call and stored in the shared
                    // auditDataAccess member before it is used.
                    auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                    loDataTable = auditDataAccess.getAuditISINReport(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                    lcAuditISINSCList = _FillAuditISIN(loDataTable);
                    // The whole mapped list becomes one byte array, so auditList ends up holding a
                    // single entry.
                    auditList = Compressor.AddCollection(new byte[][]
                    { Compressor.ExeByte(lcAuditISINSCList)
                    });
                }
                else
                {
                    string lcQuery = "As On :" + Convert.ToString(tdAuditstartdate) + " To " + Convert.ToString(tdAuditenddate) + " With Account :" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "All" : tcAccountcode);
                    OptionCode = "INS";
                    OptionDetail = "Audit No Delivery" + lcQuery;
                    OptionId = 2607;

                    _ = new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, CurrUserObj.cUserName, "", "", 0, true, 1);


                    auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                    loDataTable = auditDataAccess.getAuditNoDelivery(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                    lcAuditNoDeliverySCList = _FillNoDelivery(loDataTable);
                    auditList = Compressor.AddCollection(new byte[][]
                    { Compressor.ExeByte(lcAuditNoDeliverySCList)
                    });
                }                
                // Whichever branch ran, auditList holds exactly that branch's one packed entry.
                // The true flag is passed to Execute unchanged.
                return Compressor.Execute(auditList, true);
            }
            catch (Exception tloException) { throw tloException; }
            finally
            {
                // The finally block runs on both success and exception, after Execute has produced
                // the return value, so disposing here cannot affect the zip being returned.
                GC.Collect();
                // Disposes the table only after _FillAuditISIN or _FillNoDelivery has finished
                // copying its rows into objects.
                DisposeDataTable(ref loDataTable);
                DisposeGenericList(ref lcAuditNoDeliverySCList);
            }
        }
        /// <summary>
        /// Maps each row to an AuditISINSC by column name. Every column is read as a string except
        /// DMODDATE, which is read as a date. Reading and converting each value, including missing
        /// or DBNull values, is left to BLLConverter. An empty table yields an empty list.
        /// </summary>
        public List<AuditISINSC> _FillAuditISIN(DataTable vDataTable)
        {
            List<AuditISINSC> lcAuditISINSCList = null;
            try
            {
                // ToList runs the mapping immediately, so the returned list no longer depends on
                // the DataTable that the caller disposes afterwards.
                lcAuditISINSCList = vDataTable.Rows.Cast<DataRow>().Select(f => new AuditISINSC()
                {
                    CSCRIPCODE = BLLConverter.GetString(f, "CSCRIPCODE"),
                    CSCRIPNAME = BLLConverter.GetString(f, "CSCRIPNAME"),
                    COLDISINCODE = BLLConverter.GetString(f, "COLDISINCODE"),
                    CNEWISINCODE = BLLConverter.GetString(f, "CNEWISINCODE"),
                    COLDISINSERIES = BLLConverter.GetString(f, "COLDISINSERIES"),
                    CNEWISINSERIES = BLLConverter.GetString(f, "CNEWISINSERIES"),
                    COLDISINTYPE = BLLConverter.GetString(f, "COLDISINTYPE"),
                    CNEWISINTYPE = BLLConverter.GetString(f, "CNEWISINTYPE"),
                    COLDISINDEFAULT = BLLConverter.GetString(f, "COLDISINDEFAULT"),
                    CNEWISINDEFAULT = BLLConverter.GetString(f, "CNEWISINDEFAULT"),
                    COLDINSTRUMENTTYPE = BLLConverter.GetString(f, "COLDINSTRUMENTTYPE"),
                    CNEWINSTRUMENTTYPE = BLLConverter.GetString(f, "CNEWINSTRUMENTTYPE"),
                    CMODULE = BLLConverter.GetString(f, "CMODULE"),
                    CINTERNALACTION = BLLConverter.GetString(f, "CINTERNALACTION"),
                    DMODDATE = BLLConverter.GetDateTime(f, "DMODDATE"),
                    CUSERNAME = BLLConverter.GetString(f, "CUSERNAME"),
                    CMACHINEIP = BLLConverter.GetString(f, "CMACHINEIP"),
                }).ToList();
            }
            finally
            {
               
            }

            return lcAuditISINSCList;

        }
        /// <summary>
        /// Uses the same row-to-object pattern as _FillAuditISIN for AuditNoDeliverySC. DUMODDATE
        /// and DDPMODDATE are read as dates and the other eight columns as strings.
        /// </summary>
        public List<AuditNoDeliverySC> _FillNoDelivery(DataTable vDataTable)
        {
            List<AuditNoDeliverySC> lcAuditNoDeliverySCList = null;
            try
            {
                // ToList runs the mapping now, before the caller disposes the source table.
                lcAuditNoDeliverySCList = vDataTable.Rows.Cast<DataRow>().Select(f => new AuditNoDeliverySC()
                {
                    CACCCATEGORY = BLLConverter.GetString(f, "CACCCATEGORY"),
                    DUMODDATE = BLLConverter.GetDateTime(f, "DUMODDATE"),
                    CUSERNAME = BLLConverter.GetString(f, "CUSERNAME"),
                    CMACHINEIP = BLLConverter.GetString(f, "CMACHINEIP"),
                    CACCODE = BLLConverter.GetString(f, "CACCODE"),
                    CACCOUNTCODE= BLLConverter.GetString(f, "CACCOUNTCODE"),
                    CACCNAME = BLLConverter.GetString(f, "CACCNAME"),
                    DDPMODDATE = BLLConverter.GetDateTime(f, "DDPMODDATE"),
                    CACCBRANCH = BLLConverter.GetString(f, "CACCBRANCH"),
                    CAOFCODE = BLLConverter.GetString(f, "CAOFCODE"),
                }).ToList();
            }
            finally
            {
            }
            return lcAuditNoDeliverySCList;
        }

        /// <summary>
        /// tnAcctorOperator and tnIgnoreacctopname are passed unchanged to the data layer together
        /// with OptionType; this method does not interpret them.
        /// </summary>
        public clsZipFile getHrtBlockAudit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator,string tcAccountcode, int tnIgnoreacctopname, string OptionType)
        {
            DataSet loDataTableSet = null;
            List<HrtBlockAuditSC> lcHrtBlockAuditSCList = null;
            List<HrtEntryAuditSC> lcHrtEntryAuditSCList = null;
            try
            {
                List<ListContainer> auditList = new List<ListContainer>();
                // The filter text is built once, before the branch, and both history details reuse
                // it.
                string lcQuery = "As On :" + Convert.ToString(tdAuditstartdate) + " To " + Convert.ToString(tdAuditenddate) + " With Account :" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "All" : tcAccountcode);
                OptionCode = "INS";
                // When OptionType is "HRTENTRYAUDIT", the detail is "Audit HRTBlock" with id 2617;
                // any other value gives "Audit HRTEntry" with id 2618. The test on OptionType
                // further down picks the mapper with the same comparison, so the two tests must
                // change together.
                if (OptionType== "HRTENTRYAUDIT")
                {
                    OptionDetail = "Audit HRTBlock" + lcQuery;
                    OptionId = 2617;
                }
                else
                { 
                OptionDetail = "Audit HRTEntry" + lcQuery;
                OptionId = 2618;
                }

                _ = new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, CurrUserObj.cUserName, "", "", 0, true, 1);


                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                // The data layer returns a DataSet, and only Tables[0] is read. If the set has no
                // tables, the Tables[0] lookups below throw, and the finally block still runs.
                loDataTableSet = auditDataAccess.getHrtBlockAudit(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, OptionType);
                // "HRTENTRYAUDIT" sends the rows through _HRTBlockAudit; any other value sends
                // them through _HRTEntryAudit.
                if (OptionType == "HRTENTRYAUDIT")
                {
                    lcHrtBlockAuditSCList = _HRTBlockAudit(loDataTableSet.Tables[0]);
                    auditList = Compressor.AddCollection(new byte[][]
                        { Compressor.ExeByte(lcHrtBlockAuditSCList)
                        });
                }
                else
                {
                    lcHrtEntryAuditSCList = _HRTEntryAudit(loDataTableSet.Tables[0]);
                    auditList = Compressor.AddCollection(new byte[][]
                        { Compressor.ExeByte(lcHrtEntryAuditSCList)
                        });

                }
                // Only one of the two lists is filled, so auditList holds a single packed entry.
                return Compressor.Execute(auditList, true);
            }
            catch (Exception tloException) { throw tloException; }
            finally
            {
                // Both list variables are passed for disposal; the one whose branch did not run is
                // still null.
                GC.Collect();
                DisposeDataSet(ref loDataTableSet);
                DisposeGenericList(ref lcHrtBlockAuditSCList);
                DisposeGenericList(ref lcHrtEntryAuditSCList);
            }
        }
        /// <summary>
        /// Maps each row to an HrtBlockAuditSC. The three freeze fields, including the freeze date
        /// and time, are read as strings. DMODDATE, ORIGINAL_MODDATE and ORIGINAL_MODTIME are read
        /// as dates.
        /// </summary>
        public List<HrtBlockAuditSC> _HRTBlockAudit(DataTable vDataTable)
        {
            List<HrtBlockAuditSC> lcHrtBlockAuditSCList = null;
            try
            {
                lcHrtBlockAuditSCList = vDataTable.Rows.Cast<DataRow>().Select(f => new HrtBlockAuditSC()
                {
                    CACCCATEGORY = BLLConverter.GetString(f, "CACCCATEGORY"),
                    CACCOUNTCODE = BLLConverter.GetString(f, "CACCOUNTCODE"),
                    CACCNAME = BLLConverter.GetString(f, "CACCNAME"),
                    CACCBRANCH = BLLConverter.GetString(f, "CACCBRANCH"),
                    CACCTRADE = BLLConverter.GetString(f, "CACCTRADE"),
                    CACCTFREEZE = BLLConverter.GetString(f, "CACCTFREEZE"),
                    CACCFREEZEDT = BLLConverter.GetString(f, "CACCFREEZEDT"),
                    CACCFREEZETIME = BLLConverter.GetString(f, "CACCFREEZETIME"),
                    DMODDATE = BLLConverter.GetDateTime(f, "DMODDATE"),
                    CUSERNAME = BLLConverter.GetString(f, "CUSERNAME"),
                    CMACHINEIP = BLLConverter.GetString(f, "CMACHINEIP"),
                    CMODIFYBY = BLLConverter.GetString(f, "CMODIFYBY"),
                    CLEVELNO = BLLConverter.GetString(f, "CLEVELNO"),
                    COPERATOR = BLLConverter.GetString(f, "COPERATOR"),
                    COPERBRANCH = BLLConverter.GetString(f, "COPERBRANCH"),
                    CREASONCODE = BLLConverter.GetString(f, "CREASONCODE"),
                    CREMARKS = BLLConverter.GetString(f, "CREMARKS"),
                    CSCRIP = BLLConverter.GetString(f, "CSCRIP"),
                    ORIGINAL_MACHINEIP =BLLConverter.GetString(f, "ORIGINAL_MACHINEIP"),
                    ORIGINAL_MODDATE = BLLConverter.GetDateTime(f, "ORIGINAL_MODDATE"),
                    ORIGINAL_MODTIME = BLLConverter.GetDateTime(f, "ORIGINAL_MODTIME"),
                    ORIGINAL_USERNAME = BLLConverter.GetString(f, "ORIGINAL_USERNAME"),
                    ORIGINAL_UUID = BLLConverter.GetString(f, "ORIGINAL_UUID")
                }).ToList();
            }
            finally
            {
            }
            // The list was fully built by ToList, so it remains valid after the caller disposes
            // the DataSet.
            return lcHrtBlockAuditSCList;
        }
        /// <summary>
        /// Maps each row to an HrtEntryAuditSC. It reads the same columns as _HRTBlockAudit except
        /// the three freeze fields. Date handling is the same: DMODDATE, ORIGINAL_MODDATE and
        /// ORIGINAL_MODTIME are read as dates.
        /// </summary>
        public List<HrtEntryAuditSC> _HRTEntryAudit(DataTable vDataTable)
        {
            List<HrtEntryAuditSC> lcHrtEntryAuditSCList = null;
            try
            {
                lcHrtEntryAuditSCList = vDataTable.Rows.Cast<DataRow>().Select(f => new HrtEntryAuditSC()
                {
                    CACCCATEGORY = BLLConverter.GetString(f, "CACCCATEGORY"),
                    CACCOUNTCODE = BLLConverter.GetString(f, "CACCOUNTCODE"),
                    CACCNAME = BLLConverter.GetString(f, "CACCNAME"),
                    CACCBRANCH = BLLConverter.GetString(f, "CACCBRANCH"),
                    CACCTRADE = BLLConverter.GetString(f, "CACCTRADE"),
                    COPERATOR = BLLConverter.GetString(f, "COPERATOR"),
                    COPERBRANCH = BLLConverter.GetString(f, "COPERBRANCH"),
                    CLEVELNO = BLLConverter.GetString(f, "CLEVELNO"),
                    CREASONCODE = BLLConverter.GetString(f, "CREASONCODE"),
                    CREMARKS = BLLConverter.GetString(f, "CREMARKS"),
                    CSCRIP = BLLConverter.GetString(f, "CSCRIP"),
                    DMODDATE = BLLConverter.GetDateTime(f, "DMODDATE"),
                    CUSERNAME = BLLConverter.GetString(f, "CUSERNAME"),
                    CMACHINEIP = BLLConverter.GetString(f, "CMACHINEIP"),
                    CMODIFYBY = BLLConverter.GetString(f, "CMODIFYBY"),
                    ORIGINAL_MACHINEIP = BLLConverter.GetString(f, "ORIGINAL_MACHINEIP"),
                    ORIGINAL_MODDATE = BLLConverter.GetDateTime(f, "ORIGINAL_MODDATE"),
                    ORIGINAL_MODTIME = BLLConverter.GetDateTime(f, "ORIGINAL_MODTIME"),
                    ORIGINAL_USERNAME = BLLConverter.GetString(f, "ORIGINAL_USERNAME"),
                    ORIGINAL_UUID = BLLConverter.GetString(f, "ORIGINAL_UUID")
                }).ToList();
            }
            finally
            {
            }
            // An empty table returns an empty list, not null; a null table throws before anything
            // is assigned.
            return lcHrtEntryAuditSCList;
        }

    }
    // bllAuditAcGeneralDtls class ends
}
