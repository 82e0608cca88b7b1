/*
 * Builds a delivery-position report for the current user. Two data-layer queries run in parallel:
 * one fills a demat-instruction list and the other a receivable/deliverable position list, each
 * mapped from a DataTable to NotionalProfitLossDerEntity objects by the Fill methods. The position
 * list can then be narrowed by delivery status using the sign of NDELQTY. DeliveryPosition
 * compresses both lists into a clsZipFile, while getDeliveryPositionDosFile hands the position
 * list to a DOS print ledger and zips the file it writes. Every data-layer object is built from
 * currUserobj, so it must be set before either report method runs.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace BLL
{
    public class bllDeliveryPosition : BllDisposable
    {
        #region Properties and Constructors

        /// <summary>
        /// Stores the user as given, with no null check; every dalDeliveryPosition and
        /// dalLDClassLibrary created later, and the company and year fields read for printing, come
        /// from this object.
        /// </summary>
        public bllDeliveryPosition(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj { get; set; }
        /// <summary>
        /// Being static, this one DataSet reference is shared by every instance of the class.
        /// </summary>
        public static DataSet DataPreview;
        
        /// <summary>
        /// Returns a zip holding two serialized lists, demat instructions first and delivery
        /// positions second. OrderBy is filled from the data layer before the queries start, so it
        /// is assigned on every path that returns, and also on paths that throw after that point.
        /// </summary>
        public clsZipFile DeliveryPosition(string tcDematsettlementfilter, string tcClientfilter, string tcScripfilter,
            string tcMainstring, string tcSubstring, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter,
            string tcSettlementfilter, string OptionType, string tcStartclientname, string tcEndclientname, string tcStartclientcode,
            string tcEndclientcode, string tcStartscripcode, string tcEndscripcode,
            string tcStartscripname, string tcEndscripname, out string OrderBy, string DeliveryStatus = "")
        {
            // Only "PDF", "Excel" and "Dos" record an OptionHistory entry; any other OptionType
            // records nothing. PDF builds its parameter text from the scrip filter, the others
            // from the client filter. For example, an empty client filter gives "Period of
            // Position as on : [ALL]", and "C1" gives "Period of Position as on : [C1]".
            if (OptionType == "PDF")
            {
                int optionid = 262;
                string parameterlist = "Period of Position as on : " + (string.IsNullOrWhiteSpace(tcScripfilter) ? "[ALL]" : "[" + tcScripfilter + "]");
                new dalLDClassLibrary(currUserobj).OptionHistory("", parameterlist, optionid, "U", "", "", 0, true, 1);
            }
            else if (OptionType == "Excel")
            {
                int optionid = 176;
                string parameterlist = "Period of Position as on : " + (string.IsNullOrWhiteSpace(tcClientfilter) ? "[ALL]" : "[" + tcClientfilter + "]");
                new dalLDClassLibrary(currUserobj).OptionHistory("", parameterlist, optionid, "U", "", "", 0, true, 1);
            }
            else if (OptionType == "Dos")
            {
                int optionid = 210;
                string parameterlist = "Period of Position as on : " + (string.IsNullOrWhiteSpace(tcClientfilter) ? "[ALL]" : "[" + tcClientfilter + "]");
                new dalLDClassLibrary(currUserobj).OptionHistory("", parameterlist, optionid, "U", "", "", 0, true, 1);
            }

            DataTable lcTable = new DataTable();
            DataTable lcTempTable = new DataTable();
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntitydata = new List<NotionalProfitLossDerEntity>();
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntitydataReceivable = new List<NotionalProfitLossDerEntity>();
            // Read once here and returned through the out parameter so the caller can order the
            // unpacked lists the same way.
            OrderBy = new dalDeliveryPosition(currUserobj).getOrderby();
            
            // The two queries run concurrently. Each task builds its own dalDeliveryPosition
            // rather than sharing one, and each writes a different captured list, so neither task
            // touches the other's result.
            List<Task> Mytasks = new List<Task>();

            int i = 0;
            Mytasks.Add(Task.Factory.StartNew(p =>
                {
                    dalDeliveryPosition dalPo = new dalDeliveryPosition(currUserobj);
                    // "PDF" is passed to the data layer as "PDFAll", and other option types pass
                    // unchanged. The lambda replaces the empty list created above, and the new
                    // value is only read after WaitAll below has returned.
                    NotionalProfitLossDerEntitydata = FillDematInstruction(dalPo.getDeliveryPosition(tcDematsettlementfilter, tcClientfilter, tcScripfilter, tcMainstring, tcSubstring, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, OptionType == "PDF" ? "PDFAll" : OptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname));
                }, i));
                i++;
                Mytasks.Add(Task.Factory.StartNew(p =>
                {
                    dalDeliveryPosition dalPo = new dalDeliveryPosition(currUserobj);
                    NotionalProfitLossDerEntitydataReceivable = FillDeliveryPosition(dalPo.getDeliveryPositionR(tcDematsettlementfilter, tcClientfilter, tcScripfilter, tcMainstring, tcSubstring, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, OptionType == "PDF" ? "PDFAll" : OptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname));
                }, i));
                // WaitAll waits for both tasks and raises an AggregateException if either one
                // faulted. The catch flattens every inner exception into a single plain Exception,
                // so the original exception types are lost to callers. For example, two failures
                // give "msg1\nstack1msg2\nstack2", with no separator between entries.
                try
                {
                    Task.WaitAll(Mytasks.ToArray());
                }
                catch (AggregateException ae)
                {
                    var strErr = string.Empty;
                    foreach (var ex in ae.InnerExceptions)
                        strErr = strErr + ex.Message + "\n" + ex.StackTrace;

                    throw new Exception(strErr);
                }
            
            // Only the position list is filtered. A null or empty DeliveryStatus, or an OptionType
            // other than the three report types, leaves it as fetched.
            if (DeliveryStatus!=null)
            {
                if (DeliveryStatus!="" && (OptionType.Equals("PDF")||OptionType.Equals("Dos")||OptionType.Equals("Excel")))
                {
                    
                        // The "All" test and the "Pending" tests are separate ifs, so one status
                        // string can apply both. The string tests are case-sensitive: "Pending To
                        // Deliver" has a capital T, and "Pending to Receivable" a lowercase one.
                        // For NDELQTY values 5, 0 and -3, "All" keeps 5 and -3, "Pending To
                        // Deliver" keeps 5, and "Pending to Receivable" keeps -3.
                        if (DeliveryStatus.StartsWith("All"))
                        {
                        NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e=>e.NDELQTY!=0).ToList();
        }
                        if (DeliveryStatus.Contains("Pending To Deliver"))
                        {
                            NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e => e.NDELQTY > 0).ToList();
                        }
                        else if (DeliveryStatus.Contains("Pending to Receivable"))
                        {
                            NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e => e.NDELQTY < 0).ToList();
                        }
                }
            }
            // Each list is serialized by ExeByte and combined in a fixed order, demat first and
            // positions second. Anything that unpacks the zip depends on that order.
            List<ListContainer> lxList = new List<ListContainer>();
            lxList = Compressor.AddCollection(Compressor.ExeByte(NotionalProfitLossDerEntitydata, ""), Compressor.ExeByte(NotionalProfitLossDerEntitydataReceivable, ""));
            return Compressor.Execute(lxList, true, false, "");
        }
        /// <summary>
        /// Maps each row of the demat-instruction table to an entity, and an empty table gives an
        /// empty list. Required columns are read with the DataRow indexer, which throws
        /// ArgumentException if a column is absent. The hierarchy and branch columns are optional
        /// and fall back to "" when the table lacks them. Property names do not follow the column
        /// names: ISINCODE takes SHORTNAME, SERIAL takes USERID, DPID takes SCODAMT and DPCODE
        /// takes IM_ID. Change a mapping by its source column, not by the property name.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillDematInstruction(DataTable dt)
        {
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntityList = null;
            NotionalProfitLossDerEntityList = dt.Rows.Cast<DataRow>().Select(r => new NotionalProfitLossDerEntity
            {
                OOWNCODE = bllBase.String(r["RTACODE"]),
                DEMAT = bllBase.String(r["DEMATNO"]),
                EXCHCODE = bllBase.String(r["EXCODE"]),
                EGROUP = bllBase.String(r["SETTTNO"]),
                TRANSFERDATE = bllBase.DateTime(r["E_DATE"]),
                VALLAN = bllBase.Int32(r["DESLIP"]),
                COMPCODE = bllBase.String(r["COCODE"]),
                SHORTSCRIP = bllBase.String(r["BUSNAME"]),
                CLIENTNAME = bllBase.String(r["ACNAME"]),
                ISINCODE = bllBase.String(r["SHORTNAME"]),
                DIRCLINT = bllBase.String(r["DIRCLIENT"]),
                DIRNAME = bllBase.String(r["DIRNAME"]),
                RECQTY = bllBase.Double(r["QTY_REC"]),
                GIVQTY = bllBase.Double(r["QTY_DEL"]),
                SERIAL = bllBase.Int64(r["USERID"]),

                GIVDEPOSITORY = bllBase.String(r["GIVEDID"]),
                RECDEPOSITORY = bllBase.String(r["RECEVDID"]),

                DPCODE = bllBase.String(r["IM_ID"]),
                DPID = bllBase.String(r["SCODAMT"]),

                TRANSFERFLAG = bllBase.String(r["F_POSTED"]),
                TRFEGROUP = bllBase.String(r["TRFEGROUP"]),
                TRFVALLAN  = bllBase.Int32(r["TRFVALLAN" ]),
                POOLTOPOOL = bllBase.String(r["POOLTOPOOL"]),
                NEWTRANSACTION =  bllBase.Int64(r["NEWTRANSACTION" ]),
                NORIGINATEDFROM = bllBase.Int32(r["NORIGINATEDFROM"]),
                BOOKTYPE = bllBase.String(r["BOOKTYPE"]),
                CROCODE = dt.Columns.Contains("CROCODE")?bllBase.String(r["CROCODE"]):"",
                CRONAME = dt.Columns.Contains("CRONAME") ? bllBase.String(r["CRONAME"]) : "",
                CZOCODE = dt.Columns.Contains("CZOCODE")?bllBase.String(r["CZOCODE"]):"",
                CZONAME = dt.Columns.Contains("CZONAME") ? bllBase.String(r["CZONAME"]) : "",
                CBRANCHNAME = dt.Columns.Contains("BRNAME") ? bllBase.String(r["BRNAME"]) : "",
                BrCode = dt.Columns.Contains("BRNAME") ? bllBase.String(r["BRNAME"]) : "",
                Cfamilyname = dt.Columns.Contains("C_FAMILYNAME") ? bllBase.String(r["C_FAMILYNAME"]) : "",
                Csubfamilyname = dt.Columns.Contains("C_SUBFAMILYNAME") ? bllBase.String(r["C_SUBFAMILYNAME"]) : "",
                Cdealername = dt.Columns.Contains("C_DEALERNAME") ? bllBase.String(r["C_DEALERNAME"]) : "",
                Cteamleadername = dt.Columns.Contains("C_TEAMLEADERNAME") ? bllBase.String(r["C_TEAMLEADERNAME"]) : "",
                Cintroducername = dt.Columns.Contains("C_INTRODUCERNAME") ? bllBase.String(r["C_INTRODUCERNAME"]) : "",
                Crelationshipname = dt.Columns.Contains("C_RELATIONSHIPNAME") ? bllBase.String(r["C_RELATIONSHIPNAME"]) : "",
                Cnationalheadcode = dt.Columns.Contains("C_NATIONALHEADCODE") ? bllBase.String(r["C_NATIONALHEADCODE"]) : "",
                Cnationalheadname = dt.Columns.Contains("C_NATIONALHEADNAME") ? bllBase.String(r["C_NATIONALHEADNAME"]) : "",
                Cregionalheadcode = dt.Columns.Contains("C_REGIONALHEADCODE") ? bllBase.String(r["C_REGIONALHEADCODE"]) : "",
                Cregionalheadname = dt.Columns.Contains("C_REGIONALHEADNAME") ? bllBase.String(r["C_REGIONALHEADNAME"]) : "",
                Cregionalmanagercode = dt.Columns.Contains("C_REGIONALMANAGERCODE") ? bllBase.String(r["C_REGIONALMANAGERCODE"]) : "",
                Cregionalmanagername = dt.Columns.Contains("C_REGIONALMANAGERNAME") ? bllBase.String(r["C_REGIONALMANAGERNAME"]) : "",
                Careamanagercode = dt.Columns.Contains("C_AREAMANAGERCODE") ? bllBase.String(r["C_AREAMANAGERCODE"]) : "",
                Careamanagername = dt.Columns.Contains("C_AREAMANAGERNAME") ? bllBase.String(r["C_AREAMANAGERNAME"]) : "",
                Cbranchmanagercode = dt.Columns.Contains("C_BRANCHMANAGERCODE") ? bllBase.String(r["C_BRANCHMANAGERCODE"]) : "",
                Cbranchmanagername = dt.Columns.Contains("C_BRANCHMANAGERNAME") ? bllBase.String(r["C_BRANCHMANAGERNAME"]) : "",
                Cclusterheadcode = dt.Columns.Contains("C_CLUSTERHEADCODE") ? bllBase.String(r["C_CLUSTERHEADCODE"]) : "",
                Cclusterheadname = dt.Columns.Contains("C_CLUSTERHEADNAME") ? bllBase.String(r["C_CLUSTERHEADNAME"]) : "",
                Cteammanagercode = dt.Columns.Contains("C_TEAMMANAGERCODE") ? bllBase.String(r["C_TEAMMANAGERCODE"]) : "",
                Cteammanagername = dt.Columns.Contains("C_TEAMMANAGERNAME") ? bllBase.String(r["C_TEAMMANAGERNAME"]) : "",
            }).ToList();
            // ToList always gives a list, so the null this local starts with is never returned.
            return NotionalProfitLossDerEntityList;
        }

        /// <summary>
        /// Maps each row of the position table in the same way as FillDematInstruction: required
        /// columns are read directly and optional ones default to "". NDELQTY, read here, is the
        /// value the delivery-status filters test, where a positive value means pending delivery
        /// and a negative one pending receipt. NPRODUCTCODE is converted to double from the
        /// C_CLIENTCODE column. BrCode is read from BRCODE here, while FillDematInstruction fills
        /// it from BRNAME.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillDeliveryPosition(DataTable dt)
        {
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntityList = null;
            NotionalProfitLossDerEntityList = dt.Rows.Cast<DataRow>().Select(r => new NotionalProfitLossDerEntity
            {
                OOWNCODE = bllBase.String(r["OOWNCODE"]),
                CCLIENTNAME = bllBase.String(r["CLIENTNAME"]),
                CSCRIPCODE = bllBase.String(r["I_ISIN"]),
                CSCRIPNAME = bllBase.String(r["SHORTSCRIP"]),
                EXCHCODE = bllBase.String(r["EXCHCODE"]),
                CBOOKTYPECODE = bllBase.String(r["CODE"]),
                BOOKTYPE = bllBase.String(r["BOOKTYPE"]),
                VALLAN = bllBase.Int32(r["DIN"]),
                ISINCODE = bllBase.String(r["ISINCODE"]),
                CNDEL = bllBase.String(r["CNDEL"]),
                NPRODUCTCODE = bllBase.Double(r["C_CLIENTCODE"]),
                NPURCHQTY = bllBase.Double(r["NPURCHQTY"]),
                NPURCHVALUE = bllBase.Double(r["NPURCHVALUE"]),
                NSALESQTY = bllBase.Double(r["NSALESQTY"]),
                NSALESVALUE = bllBase.Double(r["NSALESVALUE"]),
                NNETQTY = bllBase.Double(r["NNETQTY"]),
                NNETVALUE = bllBase.Double(r["NNETVALUE"]),
                NDELQTY = bllBase.Double(r["NDELQTY"]),
                NDELVALUE = bllBase.Double(r["NDELVALUE"]),
                NPHYSICALRECQTY = bllBase.Double(r["NPHYSICALRECQTY"]),
                NNSDLRECQTY = bllBase.Double(r["NNSDLRECQTY"]),
                NCDSLRECQTY = bllBase.Double(r["NCDSLRECQTY"]),
                NRECTOTAL = bllBase.Double(r["NRECTOTAL"]),
                NPHYSICALGIVQTY = bllBase.Double(r["NPHYSICALGIVQTY"]),
                NNSDLGIVQTY = bllBase.Double(r["NNSDLGIVQTY"]),
                NCDSLGIVQTY = bllBase.Double(r["NCDSLGIVQTY"]),
                NPAYTOTAL = bllBase.Double(r["NPAYTOTAL"]),
                Mobile = dt.Columns.Contains("MOBILE")?bllBase.String(r["MOBILE"]):"",
                CROCODE = dt.Columns.Contains("CROCODE")?bllBase.String(r["CROCODE"]):"",
                CRONAME = dt.Columns.Contains("CRONAME")?bllBase.String(r["CRONAME"]):"",
                CZOCODE = dt.Columns.Contains("CZOCODE")?bllBase.String(r["CZOCODE"]):"",
                CZONAME = dt.Columns.Contains("CZONAME")?bllBase.String(r["CZONAME"]):"",
                CBRANCHNAME = dt.Columns.Contains("BRNAME")?bllBase.String(r["BRNAME"]):"",
                BrCode = dt.Columns.Contains("BRCODE")?bllBase.String(r["BRCODE"]):"",
                Cfamilyname = dt.Columns.Contains("C_FAMILYNAME")?bllBase.String(r["C_FAMILYNAME"]):"",
                Csubfamilyname = dt.Columns.Contains("C_SUBFAMILYNAME")?bllBase.String(r["C_SUBFAMILYNAME"]):"",
                Cdealername = dt.Columns.Contains("C_DEALERNAME")?bllBase.String(r["C_DEALERNAME"]):"",
                Cteamleadername = dt.Columns.Contains("C_TEAMLEADERNAME")?bllBase.String(r["C_TEAMLEADERNAME"]):"",
                Cintroducername = dt.Columns.Contains("C_INTRODUCERNAME")?bllBase.String(r["C_INTRODUCERNAME"]):"",
                Crelationshipname = dt.Columns.Contains("C_RELATIONSHIPNAME")?bllBase.String(r["C_RELATIONSHIPNAME"]):"",
                Cnationalheadcode = dt.Columns.Contains("C_NATIONALHEADCODE")?bllBase.String(r["C_NATIONALHEADCODE"]):"",
                Cnationalheadname = dt.Columns.Contains("C_NATIONALHEADNAME")?bllBase.String(r["C_NATIONALHEADNAME"]):"",
                Cregionalheadcode = dt.Columns.Contains("C_REGIONALHEADCODE")?bllBase.String(r["C_REGIONALHEADCODE"]):"",
                Cregionalheadname = dt.Columns.Contains("C_REGIONALHEADNAME")?bllBase.String(r["C_REGIONALHEADNAME"]):"",
                Cregionalmanagercode = dt.Columns.Contains("C_REGIONALMANAGERCODE")?bllBase.String(r["C_REGIONALMANAGERCODE"]):"",
                Cregionalmanagername = dt.Columns.Contains("C_REGIONALMANAGERNAME")?bllBase.String(r["C_REGIONALMANAGERNAME"]):"",
                Careamanagercode = dt.Columns.Contains("C_AREAMANAGERCODE")?bllBase.String(r["C_AREAMANAGERCODE"]):"",
                Careamanagername = dt.Columns.Contains("C_AREAMANAGERNAME")?bllBase.String(r["C_AREAMANAGERNAME"]):"",
                Cbranchmanagercode = dt.Columns.Contains("C_BRANCHMANAGERCODE")?bllBase.String(r["C_BRANCHMANAGERCODE"]):"",
                Cbranchmanagername = dt.Columns.Contains("C_BRANCHMANAGERNAME")?bllBase.String(r["C_BRANCHMANAGERNAME"]):"",
                Cclusterheadcode = dt.Columns.Contains("C_CLUSTERHEADCODE")?bllBase.String(r["C_CLUSTERHEADCODE"]):"",
                Cclusterheadname = dt.Columns.Contains("C_CLUSTERHEADNAME")?bllBase.String(r["C_CLUSTERHEADNAME"]):"",
                Cteammanagercode = dt.Columns.Contains("C_TEAMMANAGERCODE")?bllBase.String(r["C_TEAMMANAGERCODE"]):"",
                Cteammanagername = dt.Columns.Contains("C_TEAMMANAGERNAME")?bllBase.String(r["C_TEAMMANAGERNAME"]):"",
            }).ToList();
            return NotionalProfitLossDerEntityList;
        }

        /// <summary>
        /// Runs the same two queries as DeliveryPosition, but with the main string fixed to "ALL"
        /// and the substring to "", and without recording option history. It then prints the
        /// position list through the DOS ledger and returns the zipped output. NoCopies goes
        /// through Convert.ToInt32, so non-numeric text throws FormatException and null gives 0
        /// copies.
        /// </summary>
        public clsZipFile getDeliveryPositionDosFile(string tcDematsettlementfilter,string NoCopies, string SendOutputto, string ClientFilter, string ScripFilter,
            string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter,
            string tcSettlementfilter, string OptionType, string tcStartclientname, string tcEndclientname, string tcStartclientcode,
            string tcEndclientcode, string tcStartscripcode, string tcEndscripcode,
            string tcStartscripname, string tcEndscripname, DateTime DtTrnas,out string OrderBy, Boolean IsPageSkip=false, string DeliveryStatus = "")
        {
            // Fetched first because PrintDeliveryPosition takes it at the end, and the out
            // parameter must be set before returning.
            OrderBy = new dalDeliveryPosition(currUserobj).getOrderby();
            DataTable lcTable = new DataTable();
            DataTable lcTempTable = new DataTable();
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntitydata = new List<NotionalProfitLossDerEntity>();
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntitydataReceivable = new List<NotionalProfitLossDerEntity>();
            List<Task> Mytasks = new List<Task>();

            int i = 0;
            // The same parallel pattern as DeliveryPosition: each task has its own data-layer
            // object and its own captured list, and the lists are read only after WaitAll.
            Mytasks.Add(Task.Factory.StartNew(p =>
                {
                    dalDeliveryPosition dalPo = new dalDeliveryPosition(currUserobj);
                    NotionalProfitLossDerEntitydata = FillDematInstruction(dalPo.getDeliveryPosition(tcDematsettlementfilter, ClientFilter, ScripFilter, "ALL", "", tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, OptionType == "PDF" ? "PDFAll" : OptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname));
                }, i));
                i++;
                Mytasks.Add(Task.Factory.StartNew(p =>
                {
                    dalDeliveryPosition dalPo = new dalDeliveryPosition(currUserobj);
                    NotionalProfitLossDerEntitydataReceivable = FillDeliveryPosition(dalPo.getDeliveryPositionR(tcDematsettlementfilter, ClientFilter, ScripFilter, "ALL", "", tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, OptionType == "PDF" ? "PDFAll" : OptionType, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, tcStartscripcode, tcEndscripcode, tcStartscripname, tcEndscripname));
                }, i));
                // Errors from either query are flattened into one Exception holding every inner
                // message and stack trace, concatenated as in DeliveryPosition.
                try
                {
                    Task.WaitAll(Mytasks.ToArray());
                }
                catch (AggregateException ae)
                {
                    var strErr = string.Empty;
                    foreach (var ex in ae.InnerExceptions)
                        strErr = strErr + ex.Message + "\n" + ex.StackTrace;

                    throw new Exception(strErr);
                }

            // Only the position list is checked, and both null and empty raise
            // clsConstant.RecordNotFound. The check runs before the status filter, so a filter
            // that removes every row still goes on to printing with an empty list.
            if (NotionalProfitLossDerEntitydataReceivable == null)
                throw new Exception(clsConstant.RecordNotFound);
            else if(NotionalProfitLossDerEntitydataReceivable.Count==0)
                throw new Exception(clsConstant.RecordNotFound);


            // The same delivery-status narrowing as DeliveryPosition, including the separate "All"
            // test and the case-sensitive "Pending" strings.
            if (DeliveryStatus != "" && (OptionType.Equals("PDF") || OptionType.Equals("Dos") || OptionType.Equals("Excel")))
            {
                if (DeliveryStatus.StartsWith("All"))
                {
                    NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e => e.NDELQTY != 0).ToList();
        }
                if (DeliveryStatus.Contains("Pending To Deliver"))
                {
                    NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e => e.NDELQTY > 0).ToList();
                }
                else if (DeliveryStatus.Contains("Pending to Receivable"))
                {
                    NotionalProfitLossDerEntitydataReceivable = NotionalProfitLossDerEntitydataReceivable.Where(e => e.NDELQTY < 0).ToList();
                }
            }


            // The ledger's output file name depends on OptionType: "Dos" gives
            // DeliveryPositionDos, and "Excel" or "PDF" gives DeliveryPositionForPrint. Any other
            // value leaves tcOutputfile unset here, and that name is what gets zipped at the end.
            BLL.DosReports.QweryData.ClientWiseDetails.DelSharesDematDosPrint.Ledger DosReport = new BLL.DosReports.QweryData.ClientWiseDetails.DelSharesDematDosPrint.Ledger(currUserobj);

            if (OptionType.Equals("Dos"))
                DosReport.tcOutputfile = "DeliveryPositionDos";
            else if (OptionType.Equals("Excel") || OptionType.Equals("PDF"))
                DosReport.tcOutputfile = "DeliveryPositionForPrint";

            // Copy count, financial year, firm name, start date and output target are all copied
            // onto the ledger before printing, because the print call receives only the list,
            // option type, page-skip flag and ordering.
            DosReport.tnTotcopies = Convert.ToInt32(NoCopies);
            DosReport.gcFinancialyear = currUserobj.FinancialYear;
            DosReport.gcFirmname = currUserobj.CompanyName;
            DosReport.tdStartdate = DtTrnas;
            DosReport.tcReportselect = SendOutputto;
            // The address is trimmed before the whitespace test, and a blank line is replaced by a
            // single space rather than left empty. For example, "  " becomes " ", and " Main Rd "
            // becomes "Main Rd".
            DosReport.gcCompanyAdd1 = string.IsNullOrWhiteSpace(currUserobj.CompanyAddress1.Trim()) ? " " : currUserobj.CompanyAddress1.Trim();
            DosReport.gcCompanyAdd2 = string.IsNullOrWhiteSpace(currUserobj.CompanyAddress2.Trim()) ? " " : currUserobj.CompanyAddress2.Trim();
          
            // Printing must come before zipping, because fnZipData is given the file name held in
            // tcOutputfile for the output this call produces.
            DosReport.PrintDeliveryPosition(NotionalProfitLossDerEntitydataReceivable, OptionType, IsPageSkip,OrderBy);
            return ServerZip.fnZipData(DosReport.tcOutputfile);
        }
        #endregion
        #region Methods
        #endregion
    }
}
