/*
 * Turns commodity-specific stamp and charge data from the data-access layer into packed payloads
 * for callers, and writes printable or XML exports of the same data. Each public method creates a
 * new DAL object bound to the stored user and reads a DataSet or DataTable. It maps each row into
 * a model list through bllBase converters keyed by StringTable column names, then wraps the lists
 * with Compressor.AddCollection and Compressor.Execute into a clsZipFile. The update, browse and
 * export methods write an OptionHistory entry before their data call, so the entry is recorded
 * even when that call later fails. The user object given to the constructor is the only state
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Reports;
using DAL;
using Model;

namespace BLL
{
    public class bllCommoditySpecific : BllDisposable
    {

        /// <summary>
        /// The user is stored as given, with no null check, and is passed to every DAL and report
        /// object created here.
        /// </summary>
        public bllCommoditySpecific(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Set only by the constructor in this class, so an instance acts for one user throughout.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public clsZipFile GetCommoditySpecificView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            RoleButton = null;
            // The role check runs before any data is read, so RoleButton is filled even if the
            // later DAL call throws.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(StringTable.Get(637232), StringTable.Get(637287), StringTable.Get(637344));
            DataSet dsCommoditySpecificView =  new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);

            // Only record number 55 together with AllRecords takes this branch, and the result
            // then holds one collection of valuation ranges instead of the three built below.
            if (vRecordnumber == 55 && AllRecords)
            {
                List<GetValuationRangeDetails> GetValuationRangeDetails = new List<GetValuationRangeDetails>();
                // Each row of table 0 becomes one range with start, end and factor as doubles and
                // ROWID as a string; an empty table yields an empty list, not null.
                GetValuationRangeDetails = dsCommoditySpecificView.Tables[0].AsEnumerable().Select(dtRow => new GetValuationRangeDetails
                {
                    NSTARTRANGE = bllBase.Double(dtRow[StringTable.Get(1250151)]),
                    NENDRANGE = bllBase.Double(dtRow[StringTable.Get(1250174)]),
                    NVALFACTOR = bllBase.Double(dtRow[StringTable.Get(290209)]),
                    ROWID = bllBase.String(dtRow[StringTable.Get(1217400)], true)
                }).ToList();

                List<ListContainer> lstContainer = new List<ListContainer>();
                lstContainer = Compressor.AddCollection(Compressor.ExeByte<List<GetValuationRangeDetails>>(GetValuationRangeDetails));
                return Compressor.Execute<List<ListContainer>>(lstContainer, true);
            }
            else
            {
                // A three-table result carries a count in table 1. Reading it here overwrites the
                // vCount the DAL returned, and this must happen before the detail branch below
                // tests vCount.
                if(dsCommoditySpecificView.Tables.Count == 3)
                {
                    // Takes the first cell of the first row, so table 1 must have at least one row
                    // when three tables come back.
                    vCount = Convert.ToInt32(dsCommoditySpecificView.Tables[1].Rows[0][0]);
                };

                // Table 0 holds the header rows, and each row becomes one GetCommoditySpecific.
                // CSTAMPCODE, BROKCODE and CHARGECODE read the same column, and BROKNAME and
                // CSTAMPDESC also share one.
                List<GetCommoditySpecific> GetCommoditySpecific = dsCommoditySpecificView.Tables[0].AsEnumerable().Select(dtRow => new GetCommoditySpecific
                {
                    CSTAMPCODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                    BROKCODE  = bllBase.String(dtRow[StringTable.Get(994279)], true),
                    BROKNAME = bllBase.String(dtRow[StringTable.Get(994173)], true),
                    CHARGECODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                    CSTAMPDESC = bllBase.String(dtRow[StringTable.Get(994173)], true),
                    CCOMPCODE = bllBase.String(dtRow[StringTable.Get(1250132)], true),
                    CCOMPNAME = bllBase.String(dtRow[StringTable.Get(994341)], true),
                    CDESCRIPTION = bllBase.String(dtRow[StringTable.Get(109181)], true),
                    CCHARGEON = bllBase.String(dtRow[StringTable.Get(994260)], true),
                    NROWNUMBER = bllBase.Int32(dtRow[StringTable.Get(1073215)]),
                }).ToList();

                // Stays null when vCount is not positive and table 0 is empty, and that null is
                // still serialized as the second collection.
                List<GetCommoditySpecificDetails> GetCommoditySpecificDetails = null;

                // The position of the detail table depends on the result's shape. With three
                // tables it is table 2, because table 1 holds the count; otherwise it is table 1.
                // For example, a three-table result with a count of 4 reads its details from table
                // 2.
                if (vCount > 0)
                {
                    if(dsCommoditySpecificView.Tables.Count == 3)
                        GetCommoditySpecificDetails = dsCommoditySpecificView.Tables[2].AsEnumerable().Select(dtRow => new GetCommoditySpecificDetails
                        {
                            CSTAMPCODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                            CCOMPCODE = bllBase.String(dtRow[StringTable.Get(1250132)], true),
                            NSTARTQTY = bllBase.Double(dtRow[StringTable.Get(994957)]),
                            NENDQTY = bllBase.Double(dtRow[StringTable.Get(994976)]),
                            NQTYMULTIPLE = bllBase.Double(dtRow[StringTable.Get(994456)]),
                            NSTAMPRATE = bllBase.Double(dtRow[StringTable.Get(994414)]),
                            CSTAMPINRS = bllBase.String(dtRow[StringTable.Get(994435)], true),
                            ROWID = bllBase.String(dtRow[StringTable.Get(1217400)], true)
                        }).ToList();
                    else
                        GetCommoditySpecificDetails = dsCommoditySpecificView.Tables[1].AsEnumerable().Select(dtRow => new GetCommoditySpecificDetails
                        {
                            CSTAMPCODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                            CCOMPCODE = bllBase.String(dtRow[StringTable.Get(1250132)], true),
                            NSTARTQTY = bllBase.Double(dtRow[StringTable.Get(994957)]),
                            NENDQTY = bllBase.Double(dtRow[StringTable.Get(994976)]),
                            NQTYMULTIPLE = bllBase.Double(dtRow[StringTable.Get(994456)]),
                            NSTAMPRATE = bllBase.Double(dtRow[StringTable.Get(994414)]),
                            CSTAMPINRS = bllBase.String(dtRow[StringTable.Get(994435)], true),
                            ROWID = bllBase.String(dtRow[StringTable.Get(1217400)], true)
                        }).ToList();
                }
                else
                {
                    // With no positive count, details are read from table 1 only when header rows
                    // exist.
                    if(dsCommoditySpecificView.Tables[0].Rows.Count != 0)
                        GetCommoditySpecificDetails = dsCommoditySpecificView.Tables[1].AsEnumerable().Select(dtRow => new GetCommoditySpecificDetails
                        {
                            CSTAMPCODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                            CCOMPCODE = bllBase.String(dtRow[StringTable.Get(1250132)], true),
                            NSTARTQTY = bllBase.Double(dtRow[StringTable.Get(994957)]),
                            NENDQTY = bllBase.Double(dtRow[StringTable.Get(994976)]),
                            NQTYMULTIPLE = bllBase.Double(dtRow[StringTable.Get(994456)]),
                            NSTAMPRATE = bllBase.Double(dtRow[StringTable.Get(994414)]),
                            CSTAMPINRS = bllBase.String(dtRow[StringTable.Get(994435)], true),
                            ROWID = bllBase.String(dtRow[StringTable.Get(1217400)], true)
                        }).ToList();
                }

                // A second DAL call supplies the maximum brokerage allowed whatever the record
                // number; each row of its table 0 becomes one double.
                DataSet dsCommoditySpecificOtherDetails = new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificOtherDetails();

                List<GetCommoditySpecificMaxBrokAllowed> GetCommoditySpecificMaxBroAllowed = dsCommoditySpecificOtherDetails.Tables[0].AsEnumerable().Select(dtRow => new GetCommoditySpecificMaxBrokAllowed
                {
                    MAXBROKALLOWED  = bllBase.Double(dtRow[StringTable.Get(1202808)]),
                }).ToList();

                List<ListContainer> lstContainer = new List<ListContainer>();
                // The order fixes the collection positions the caller reads: headers first, then
                // details, then maximum brokerage.
                lstContainer = Compressor.AddCollection(Compressor.ExeByte<List<GetCommoditySpecific>>(GetCommoditySpecific),
                    Compressor.ExeByte<List<GetCommoditySpecificDetails>>(GetCommoditySpecificDetails),
                    Compressor.ExeByte<List<GetCommoditySpecificMaxBrokAllowed>>(GetCommoditySpecificMaxBroAllowed));
                return Compressor.Execute<List<ListContainer>>(lstContainer, true);
            }
        }
        /// <summary>
        /// Lists charge codes with their internal descriptions for the current firm, packed as a
        /// single collection.
        /// </summary>
        public clsZipFile GetCommoditySpecificExtraDetail()
        {
            DataTable DtCommoditySpecificExraDetails =null;

            string vSQL = string.Empty;
            vSQL = StringTable.Get(637405);
            // The query text is built from two fixed fragments with the current user's firm number
            // placed between them.
            vSQL = vSQL + StringTable.Get(637685) + CurrUserObj.FirmNumber + StringTable.Get(637764);

            DtCommoditySpecificExraDetails = new dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQL, true);

            List<GetCommoditySpecificExtraDetails> GetCommoditySpecificExtraDetailsData = DtCommoditySpecificExraDetails.AsEnumerable().Select(dtRow => new GetCommoditySpecificExtraDetails
            {
                CHARGECODE =bllBase.String(dtRow[StringTable.Get(1217231)], true),
                INTERNALDESCRIPTION = bllBase.String(dtRow[StringTable.Get(1250193)], true),
            }).ToList();

            List<ListContainer> lstContainer = new List<ListContainer>();
            lstContainer = Compressor.AddCollection(Compressor.ExeByte<List<GetCommoditySpecificExtraDetails>>(GetCommoditySpecificExtraDetailsData));
            return Compressor.Execute<List<ListContainer>>(lstContainer, true);
        }

        /// <summary>
        /// Logs the action, runs the change through the DAL and returns its result string. A result
        /// of "Y" is returned as is, while a non-"Y" result that ErrorHelper reports as an error is
        /// thrown as an Exception carrying the extracted message.
        /// </summary>
        public string GetCommoditySpecificUpdate(CommoditySpecificParam vCommoditySpecificParam, string UserAction)
        {
            // The history text names the stamp code and company code from the parameter object, so
            // the entry identifies the record being changed.
            string OptionHistory_String = StringTable.Get(637811) + vCommoditySpecificParam.icstampcode + StringTable.Get(637943) + vCommoditySpecificParam.iccompcode;

            // UserAction is compared with two StringTable values. Any other value, null included,
            // gets the third suffix, so an unrecognised action is still logged.
            if (UserAction == StringTable.Get(107050))
                OptionHistory_String = OptionHistory_String + StringTable.Get(31481) + StringTable.Get(638034);
            else if (UserAction == StringTable.Get(107067))
                OptionHistory_String = OptionHistory_String + StringTable.Get(31481) + StringTable.Get(638007);
            else
                OptionHistory_String = OptionHistory_String + StringTable.Get(31481) + StringTable.Get(637980);

            new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(107117), OptionHistory_String, 1214, StringTable.Get(11423), "", "", 0, true, 1);

            string vResult = new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificUpdate(vCommoditySpecificParam, UserAction);
            string p_Error = string.Empty;

            // A non-"Y" result that ErrorHelper does not flag falls through and is returned
            // unchanged, so callers can receive values other than "Y" without an exception.
            if (vResult != "Y" && DAL.ErrorHelper.HasError(vResult, out p_Error))
                throw new Exception(p_Error);

            return vResult;
        }

        /// <summary>
        /// Reads browse rows by main and sub strings, logs the lookup with the option type and
        /// packs the rows as one collection. p_Error is passed by reference straight to the DAL, so
        /// whatever the DAL writes there reaches the caller.
        /// </summary>
        public clsZipFile GetCommoditySpecificBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            string OptionHistory_String = StringTable.Get(638061);
            OptionHistory_String = OptionHistory_String + StringTable.Get(31481) + tcOptionType + StringTable.Get(66054);
            new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(107117), OptionHistory_String, 1214, StringTable.Get(11423), "", "", 0, true, 1);

            DataTable DSet = null;
            DSet = new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificBrowse(tcMainstring, tcSubstring, ref p_Error);

            List<GetCommoditySpecificBrowse> GetCommoditySpecificBrowse = DSet.AsEnumerable().Select(dtRow => new GetCommoditySpecificBrowse
            {
                OOWNCODE = bllBase.String(dtRow[StringTable.Get(132611)], true),
                CSCRIPCODE = bllBase.String(dtRow[StringTable.Get(204161)], true),
                CSTAMPCODE = bllBase.String(dtRow[StringTable.Get(994279)], true),
                CSTAMPDESC = bllBase.String(dtRow[StringTable.Get(994173)], true),
                CCOMPCODE = bllBase.String(dtRow[StringTable.Get(1250132)], true),
                CCOMPNAME = bllBase.String(dtRow[StringTable.Get(994341)], true),
                CLEVISAPPLICABLE = bllBase.String(dtRow[StringTable.Get(994260)], true),
                CDESCRIPTION = bllBase.String(dtRow[StringTable.Get(109181)], true),
                NSTARTQUANTITY = bllBase.Double(dtRow[StringTable.Get(994360)]),
                NENDQUANTITY = bllBase.Double(dtRow[StringTable.Get(994389)]),
                NSTAMPRATE = bllBase.Double(dtRow[StringTable.Get(994414)]),
                CSTAMPINRS = bllBase.String(dtRow[StringTable.Get(994435)], true),
                NQTYMULTIPLE = bllBase.Double(dtRow[StringTable.Get(994456)])
            }).ToList();

            List<ListContainer> lstContainer = new List<ListContainer>();
            lstContainer = Compressor.AddCollection(Compressor.ExeByte<List<GetCommoditySpecificBrowse>>(GetCommoditySpecificBrowse));
            return Compressor.Execute<List<ListContainer>>(lstContainer, true);
        }

        /// <summary>
        /// Exports browse rows as an XML file when tnFileType is 2, or otherwise as a ledger
        /// report, and returns the zipped file. p_OutputType holds the XML file name for type 2 and
        /// is empty in the other cases.
        /// </summary>
        public clsZipFile GetDosCommoditySpecific(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            try
            {
                string OptionHistory_String = StringTable.Get(638061);
                // The nested conditional picks one of four labels, for types 0, 1 and 2 and for
                // any other value, so the history entry records the requested output kind.
                OptionHistory_String = OptionHistory_String + StringTable.Get(31481) + ((tnFileType == 0) ? StringTable.Get(560410) : (tnFileType == 1) ? StringTable.Get(560375) : (tnFileType == 2) ? StringTable.Get(560330) : StringTable.Get(560293));
                new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(107117), OptionHistory_String, 1211, StringTable.Get(11423), "", "", 0, true, 1);

                string ErrorSp = "";
                DataTable DSet = new DataTable();
                // tcStartCode fills the sub-string slot of the same browse query used by
                // GetCommoditySpecificBrowse.
                DSet = new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificBrowse(tcMainstring, tcStartCode, ref ErrorSp);

                // Type 2 returns or throws inside this block, so XML output never reaches the
                // Ledger path.
                if (tnFileType == 2)
                {
                    if (DSet.Rows.Count != 0)
                    {
                        string tcxmlFile = "";
                        // A new GUID names the XML file, so separate exports do not share a file
                        // name.
                        tcxmlFile = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(DSet, tcxmlFile, true);
                        p_OutputType = tcxmlFile;

                        return ServerZip.fnZipData(tcxmlFile);
                    }
                    else
                    {
                        // An empty result is an exception for XML output, whereas the report path
                        // below returns null.
                        throw new Exception(StringTable.Get(638144));
                    }
                }

                if (DSet.Rows.Count != 0)
                {
                    DosCommoditySpecific.Ledger objleder = new DosCommoditySpecific.Ledger(CurrUserObj);
                    // Types 0 and 1 each get their own report selection; every other type reaching
                    // here, that is anything but 2, gets the third.
                    objleder.tcReportselect = (tnFileType == 0) ? StringTable.Get(191490) : ((tnFileType == 1) ? StringTable.Get(191481) : StringTable.Get(486306));
                    // Path.GetFileName drops any directory part, so a tcfilename of a/b/stamp
                    // becomes stamp followed by the fixed suffix.
                    objleder.tcOutputfile = Path.GetFileName(tcfilename) + StringTable.Get(8733);
                    objleder.tnTotcopies = tncopies;

                    // All three settings are assigned before PrintBody receives the rows, and the
                    // zip then reads the file named by tcOutputfile.
                    objleder.PrintBody(DSet);
                    p_OutputType = "";
                    return ServerZip.fnZipData(objleder.tcOutputfile);
                }
                else
                {
                    p_OutputType = "";
                    // An empty report result yields null instead of an archive, so callers must
                    // handle a null return.
                    return null;
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Returns the raw browse DataTable without mapping or packing, passing the filter as the
        /// main string and tcOrderBy as the sub string. Unlike the other browse paths, it writes no
        /// history entry.
        /// </summary>
        public DataTable getCommoditySpecificPrinting(string tcFilterString, string tcOrderBy)
        {
            string p_Error = String.Empty;
            DataTable DSet = new dalCommoditySpecific(CurrUserObj).GetCommoditySpecificBrowse(tcFilterString, tcOrderBy, ref p_Error);
            return DSet;
        }
    }
}
