/*
 * Builds a day-by-day beneficiary holding export and packs account records from it.
 * getbenaccountBll starts one task per calendar day from the start date to the end date inclusive,
 * with every task sharing one HoldingFetchState and told its day only by the index passed as task
 * state. Once every task has finished, it numbers and tags each day's rows, names the tables,
 * writes the XML files and returns the holding tables. getbenaccount either reloads a cached
 * temp.xml from the download path or calls getbenaccountBll, maps up to seven named tables to
 * benaccount lists through ConvertTableToList, and hands the serialized lists to Compressor. The
 * per-day lists are sized before any task starts, so no task ever adds to or removes from a shared
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.MsmqIntegration;
using System.Threading.Tasks;
using AldeRia.Branch;
namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        /// <summary>
        /// Returns one holding DataSet with a table per day, named anydatatable followed by the day
        /// index counted from zero. The zero-holding tables for the same days reach only the XML
        /// files and the merged sheet, not the return value. Any failure in a day's task is
        /// rethrown as a single Exception whose message joins every inner message and stack trace.
        /// </summary>
        public DataSet getbenaccountBll(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {

            // Collects the per-day holding tables; this is the DataSet the method returns.
            DataSet lodb = new DataSet();
            // Collects the per-day zero-holding tables, which are written to the file named by
            // lcFileName.
            DataSet loXMLds = new DataSet();
            // Gathers every day's zero-holding rows into one table, which is written out with the
            // holding tables.
            DataTable loSheet = new DataTable();

            loSheet = new DataTable();

            // listOftd, listOfxmltd and dtList are parallel lists: index i holds the date, the
            // holding table and the zero-holding table for day i.
            List<DataTable> listOftd = new List<DataTable>();
            List<DataTable> listOfxmltd = new List<DataTable>();
            List<DateTime> dtList = new List<DateTime>();
            try
            {
                // Days counts whole days, so any time of day is dropped: a start at midnight and
                // an end at noon two days later gives 2, and the loops then run three times
                // because the end day is included. If the end is before the start, noOfDays + 1 is
                // zero or less and no day is processed.
                int noOfDays = Convert.ToInt32((tdenddate - tdStartdate).Days);

                List<System.Threading.Tasks.Task> allTasks = new List<System.Threading.Tasks.Task>();
                // Adds one date and two empty tables per day before any task starts. This lets
                // each task reach its day's entries by index alone, with no shared list growing
                // while the tasks run.
                for (int j = 0; j < noOfDays + 1; j++)
                {
                    dtList.Add(tdStartdate.AddDays(j));
                    listOftd.Add(new DataTable());
                    listOfxmltd.Add(new DataTable());
                }

                // Each day's task fetches that day's holding and zero-holding tables into its own slot.
                HoldingFetchState fetch = new HoldingFetchState { Owner = this, Dates = dtList, HoldingResults = listOftd, ZeroResults = listOfxmltd,
                    FirstCode = tnPledgetminus1, FirstName = tcExchangeOperation, SecondCode = tnIncludeOwnPoaccount, SecondName = lcFileName,
                    ThirdCode = tnNewFormat, ThirdName = tcExchangecode, EffectiveDate = tcEndDate, FirstFlag = tnIgnoreRemissier,
                    SecondFlag = tnSingleproaccount, ThirdFlag = tnIncludeCdsl, FourthFlag = tnIncludensdl };
                
                // Starts one task per day. All of them run against the same fetch object and
                // differ only in the index they receive.
                for (int i = 0; i < noOfDays + 1; i++)
                {
                    {
                        // The index goes in as the task's state object rather than being captured
                        // by the lambda. A for loop shares one variable across iterations, so a
                        // captured i could already have moved on by the time the task reads it;
                        // boxing it as state gives each task its own copy.
                        allTasks.Add(System.Threading.Tasks.Task.Factory.StartNew((state) =>
                        {
                            try
                            {
                                List<DataTable> ltdLocal = new List<DataTable>();
                                List<DataTable> ltdxmlLocal = new List<DataTable>();

                                int nocal = (int)state;
                                fetch.FetchHoldingData(state);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }, i));
                    }
                }
                try
                {
                    // WaitAll returns only after every task has ended. If any task faulted, it
                    // throws one AggregateException holding all the faults, so none of the
                    // post-processing below runs on partly filled tables.
                    System.Threading.Tasks.Task.WaitAll(allTasks.ToArray());
                    
                }
                catch (AggregateException ae)
                {
                    // Joins every inner exception's message and stack trace into one string. The
                    // exception thrown from here keeps that text but not the original exception
                    // types.
                    string lcResult = string.Empty;
                    foreach (Exception ex in ae.InnerExceptions)
                        lcResult = lcResult + ex.Message + "\n" + ex.StackTrace;

                    throw new Exception(lcResult);
                }


                // Runs after the fetch is complete. The extra columns are added to tables that
                // already hold the fetched rows, so they are filled here row by row.
                for (int i = 0; i < noOfDays + 1; i++)
                {

                    // Tags every holding row as "individual" and numbers the rows from 1 within
                    // each day. The counter restarts for every table, so a day with three rows
                    // gets "1", "2" and "3" whatever came before.
                    listOftd[i].Columns.Add("rowid");
                    DataColumn ldclass = listOftd[i].Columns.Add("resulttable");

                    long nocal = 0;
                    foreach (DataRow dr in listOftd[i].Rows)
                    {
                        dr["resulttable"] = "individual";
                        dr["rowid"] = Convert.ToString(++nocal);
                    }
                    // Table names must be unique within a DataSet. The day index keeps them
                    // unique, and lookups in getbenaccount rely on this anydatatable plus digit
                    // pattern.
                    listOftd[i].TableName = "anydatatable" + i.ToString();
                    DataColumn ldDate = listOftd[i].Columns.Add("xmlFileName");
                    // Only the first row of a day's holding table carries xmlFileName, set to the
                    // day's date as day, month and four-digit year with no separators. A day that
                    // has no rows gets the column but no value.
                    if (listOftd[i] != null && listOftd[i].Rows.Count > 0)
                    {
                        listOftd[i].Rows[0]["xmlFileName"] = dtList[i].ToString("ddMMyyyy");
                    }
                    // A DataTable can belong to only one DataSet at a time, which is why the
                    // holding and zero-holding tables are kept as separate objects.
                    lodb.Tables.Add(listOftd[i]);

                    // Uses the same name as the matching holding table; this is allowed because
                    // the two tables go into different DataSets.
                    listOfxmltd[i].TableName = "anydatatable" + i.ToString();
                    listOfxmltd[i].Columns.Add("clientdate");
                    DataColumn lduniqueId = listOfxmltd[i].Columns.Add("rowid");
                    DataColumn ldclass1 = listOfxmltd[i].Columns.Add("resulttable");
                    nocal = 0;

                    // Stamps each zero-holding row with its day's date, the "individual" tag and a
                    // row number that restarts at 1 for each day.
                    foreach (DataRow dr in listOfxmltd[i].Rows)
                    {
                        dr["clientdate"] = dtList[i].ToString("ddMMyyyy");
                        dr["resulttable"] = "individual";
                        dr["rowid"] = Convert.ToString(++nocal);
                    }

                    loXMLds.Tables.Add(listOfxmltd[i]);
                    // The merge runs after the extra columns are filled, so every row in the
                    // combined sheet keeps its clientdate. The row numbers restart for each day,
                    // so rowid repeats across days in the merged sheet and does not identify a row
                    // there.
                    loSheet.Merge(listOfxmltd[i]);
                }


                // The two file names used here are built from the same strings as the paths zipped
                // in getbenaccount, so a change to either naming scheme must be made in both
                // places.
                XmlFileWriter.DataSetToXml(loXMLds, lcFileName);

                XmlFileWriter.DataSetToXml(lodb, "Beneficiaryholdt" + lcFileName);
                XmlFileWriter.DataTableToXml(loSheet, "Beneficiaryholdt" + lcFileName, true);


                // Holds only the holding tables. Callers that need the zero-holding data must read
                // it from the written XML.
                return lodb;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        /// <summary>
        /// Produces the packed account lists for the caller. Each of the seven slots is filled from
        /// a named table when that table exists, and otherwise stays an empty list, so the output
        /// always has seven entries in a fixed order.
        /// </summary>
        public clsZipFile getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {
            DataSet lds = new DataSet();
            List<benaccount> ldtAccessStart = new List<benaccount>();
            List<benaccount> ldtAccessEnd = new List<benaccount>();
            List<benaccount> ldtUnauthenticatedEnd = new List<benaccount>();
            List<benaccount> ldtUnauthenticatedStart = new List<benaccount>();
            List<benaccount> ldtAuthenticatedInit = new List<benaccount>();
            List<benaccount> ldtAuthenticatedEnd = new List<benaccount>();
            List<benaccount> ldtAuthenticatedExpired = new List<benaccount>();

            List<ListContainer> ldlist = new List<ListContainer>();

            // If temp.xml is present in the download path, it is used in place of a fresh run. In
            // that case the date range and flags are ignored and getbenaccountBll writes no new
            // XML files.
            string lcDownloadPath = bllBase.getDownloadPath("", false);
            if (System.IO.File.Exists(lcDownloadPath + "temp.xml"))
            {
                // ReadXml loads the file's tables into lds; the read mode it returns is not used.
                var temp = lds.ReadXml(lcDownloadPath + "temp.xml");
            }
            else
                lds = getbenaccountBll(tdStartdate, tdenddate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, lcFileName, tnNewFormat, tcExchangecode, tcEndDate, tnIgnoreRemissier, tnSingleproaccount, tnIncludeCdsl, tnIncludensdl);
            // A missing table returns null here rather than throwing, so the target list stays
            // empty. On a fresh run the tables are named by day index, so anydatatable1 to
            // anydatatable5 are the first to fifth days after the start date, and only those that
            // fall inside the range exist.
            if (lds.Tables["MFAServices"] != null)
            {
                ldtAccessStart = ConvertTableToList(lds.Tables["MFAServices"]);

            }
            if (lds.Tables["anydatatable"] != null)
            {
                ldtAccessEnd = ConvertTableToList(lds.Tables["anydatatable"]);

            }

            if (lds.Tables["anydatatable1"] != null)
            {
                ldtUnauthenticatedEnd = ConvertTableToList(lds.Tables["anydatatable1"]);

            }
            if (lds.Tables["anydatatable2"] != null)
            {
                ldtUnauthenticatedStart = ConvertTableToList(lds.Tables["anydatatable2"]);
            }

            if (lds.Tables["anydatatable3"] != null)
            {
                ldtAuthenticatedInit = ConvertTableToList(lds.Tables["anydatatable3"]);

            }

            if (lds.Tables["anydatatable4"] != null)
            {
                ldtAuthenticatedEnd = ConvertTableToList(lds.Tables["anydatatable4"]);

            }
            if (lds.Tables["anydatatable5"] != null)
            {
                ldtAuthenticatedExpired = ConvertTableToList(lds.Tables["anydatatable5"]);

            }

            // Zips the two XML files written by getbenaccountBll, locating them from the download
            // path and the same name strings.
            clsZipFile zz = Compressor.createZip(lcFileName, new string[] { lcDownloadPath + lcFileName + ".xml", lcDownloadPath + "Beneficiaryholdt" + lcFileName + ".xml" });
            // The order of these seven arrays fixes the slot order in the container list. Anything
            // reading the result by position depends on it, so new entries belong at the end.
            ldlist = Compressor.AddCollection(new byte[][]
       {
                    Compressor.ExeByte<List<benaccount>>(ldtAccessStart, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtAccessEnd, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtUnauthenticatedEnd, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtUnauthenticatedStart, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtAuthenticatedInit, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtAuthenticatedEnd, ""),
                    Compressor.ExeByte<List<benaccount>>(ldtAuthenticatedExpired, "")
       });

            // The value returned to the caller is what Compressor.Execute produces from the
            // container list.
            return Compressor.Execute<List<ListContainer>>(ldlist, true, false, "");
        }
        /// <summary>
        /// Returns "unauth" only when both coordinates compare exactly equal, and "auth" in every
        /// other case. The comparison is exact, with no tolerance, so values that differ only by
        /// rounding count as different: 0.1 + 0.2 compared with 0.3 gives "auth". Any NaN
        /// coordinate also gives "auth", because NaN never equals itself.
        /// </summary>
        string ComparePointPairs(double firstX, double firstY, double secondX, double secondY)
        {
            if (firstX == secondX && firstY == secondY)
                return "unauth";
            else
                return "auth";
        }
        /// <summary>
        /// Maps each row to a benaccount. Identity, status, date and code fields come from row
        /// columns, and most other fields get fixed defaults: "N" flags, empty strings, zero
        /// amounts, and a 1900-01-01 placeholder for the modify and confirm dates. An empty table
        /// gives an empty list. A row missing any column named here makes the DataRow indexer
        /// throw.
        /// </summary>
        List<benaccount> ConvertTableToList(DataTable dtTable)
        {
            List<benaccount> ldtResult = new List<benaccount>();
            // The finally block is empty, so any conversion or lookup exception passes to the
            // caller unchanged.
            try
            {
                // ToList runs the query at once, so a bad row fails here and no partial list is
                // returned.
                ldtResult = (from rw in dtTable.Rows.Cast<DataRow>()
                             select new benaccount()
                             {
                                 // The plain ToString calls turn a DBNull into an empty string,
                                 // and so do the Convert.ToString calls. The Convert.ToDateTime
                                 // calls throw on DBNull, so createdate, openingdate, periodfrom
                                 // and the exchange date columns must hold values in every row.
                                 // beneficiaryid has surrounding whitespace trimmed, unlike the
                                 // other copied strings. versiondate and clientdate both come from
                                 // the clientdate column. TrackingDate is the CreateDate column
                                 // converted to a string.
                                 beneficiarypostcode = rw["beneficiarypostcode"].ToString(),
                                 holdingblocked = "N",
                                 remissierblocked = "N",
                                 remissiercode = "",
                                 remissierregdate = "",
                                 remissierispoa = "",
                                 remissierboid = "",
                                 remissiercompanyname = "",
                                 remissierbankacname = "",
                                 remissiernetbank = "N",
                                 remissiermicr = "",
                                 remissiernsdlclientid = "",
                                 remissierbankname = "",
                                 remissierbankcity = "",
                                 remissierbankcategory = "",
                                 remissierbankifsc = "",
                                 remissierbankmicr = "",
                                 pledgetminus1 = "",
                                 remissierdpname = "",
                                 remissier13dig = "",
                                 remissiernsdlverify = "N",
                                 remissierbonustype = "",
                                 remissierbonusrate = 0.00M,
                                 remissiervalidupto = "",
                                 remissierbonuscomnt = "",
                                 feegroupcode = "",
                                 ismaintenancefeescheduledtocall = "N",
                                 maintenancefeeamount = 0.00M,
                                 maintenanceperiod = "",
                                 isfirstbillable = "N",
                                 firstmaintenancefeepostingperiod = "",
                                 introducerdpid = "",
                                 introducerdpname = "",
                                 introducerdpclientid = "",
                                 selfintroduced = "N",
                                 automaticintroduction = "N",
                                 accountintroducedbycode = "",
                                 accountintroducedbyname = "",
                                 accountintroducedbypoa = "",
                                 createdate = Convert.ToDateTime(rw["createdate"]),
                                 createtime = Convert.ToString(rw["createtime"]),
                                 operatorcode = Convert.ToString(rw["operatorcode"]),
                                 blockedby = "",
                                 blockreason = "",
                                 closedby = "",
                                 closereason = "",
                                 audit = string.Format("1|1|1|1|1|1|1|1|1|"),
                                 modifyby = "",
                                 modifydate = Convert.ToDateTime("1900-01-01"),
                                 modifytime = "",
                                 confirmedby = "",
                                 confirmedate = Convert.ToDateTime("1900-01-01"),
                                 confirmtime = "",
                                 Remarks = string.Empty,
                                 isammendmentcall = "",
                                 exchangecode = "",
                                 membersegment = "",
                                 exchangesegmenttype = "",
                                 counteringexchange = "",
                                 exchangesegment = "",
                                 exchangestatus = "",
                                 exchangeinitdate = Convert.ToDateTime(rw["exchangeinitdate"]),
                                 exchangeauthdate = Convert.ToDateTime(rw["exchangeauthdate"]),
                                 exchangemodifydate = Convert.ToDateTime(rw["exchangemodifydate"]),
                                 exchangereceiveflag = "",
                                 exchangereceiveddate = Convert.ToDateTime(rw["exchangereceiveddate"]),
                                 exchangereceivetime = "",
                                 exchangeapprove = "",
                                 exchangeapprovedate = Convert.ToDateTime(rw["exchangeapprovedate"]),
                                 exchangeapprovetime = "",
                                 exchangeapprovedby = "",
                                 exchangereject = "",
                                 exchangerejectdate = Convert.ToDateTime(rw["exchangerejectdate"]),
                                 exchangerejecttime = "",
                                 exchangerejectby = "",
                                 exchangerejectreason = "",
                                 slipnumber = "",
                                 broadrecordid = "",
                                 changesFrom = "",
                                 changedfieldname = "",
                                 exchangeoperation = Convert.ToString(rw["exchangeoperationcode"]),
                                 exchangecounterpartystatus = "S",
                                 exchangecountervalue = 0.00M,
                                 exchangecode1 = "",
                                 exchangecode2 = "",
                                 exchangecode3 = "",
                                 noteconfirmedby = "",
                                 noteconfirmeddate = "",
                                 noteconfirmtime = "",
                                 noteconfirmremark = "",
                                 versionno = 1M,
                                 dealername = "DEALERNAME",
                                 temppan = "PANTEMP",
                                 dpforssi = "SQ0",
                                 pledgetminusonee = 0,
                                 exchangeedittime = "0:00:00",
                                 exchangereceivedate = "1900-01-01",
                                 cdslstatus = "N",
                                 mrekstatus = "N",
                                 mrekclass = "",
                                 othproviderbillstatus = "0",
                                 entitletodisputeselfint = "N",
                                 esignstatus = "N",
                                 syncstatus = "N",
                                 syncchanges = "",
                                 syncfirstdownload = "N",
                                 cdslfornsdlconvertion = "N",
                                 isMFAEnabled = "",
                                 MFAMethod = "",
                                 versiondate = Convert.ToString(rw["clientdate"]),
                                 versiontime = "09:00:00",
                                 exchangereceivestatus = "",
                                 exchangepartybank = "",
                                 exchangepartymicr = "",
                                 exchangepartymicrnetbank = "",
                                 syncerrmsg = "",
                                 shrholdersname = "",
                                 shrholdingname = "",
                                 shrholdingmobile = "",
                                 shrholdingemail = "",
                                 shrholdingifsc = "",
                                 delymode = "",
                                 dpcountry = "IN",
                                 remissierauthflag = "",
                                 clientdate = Convert.ToString(rw["clientdate"]),
                                 remittermode = "",
                                 introtypefromothdp = "",
                                 isintrchanged = "",
                                 syncerrno = "",
                                 clientmarked = "",
                                 clienterrormsg = "",
                                 allowcm = 0,
                                 esigncm = 0,
                                 ncdslcm = 0,
                                 cdslcm = 0,
                                 cm = 1M,
                                 bifurcationclass = "",
                                 dboperationclass = "",
                                 fundtrfdpid = "",
                                 fundtrfexistingclientid = "",
                                 fundtrfexistingdpid = "",
                                 fundtrfexistingclientid16 = "",
                                 issuernbfcissuedpan = "",
                                 remissieraddincll = "",
                                 maintenancefeeblocked = "",
                                 beneficiaryaddress2 = "",
                                 oldaccounttype = "",
                                 oldhisaccountid = "",
                                 TrackingDate = Convert.ToString(rw["CreateDate"]),
                                 ReasonCode = "",
                                 AdditionalRemark = "",
                                 statementperiod = "DAILY",
                                 remissierdpstpganumber = "",
                                 remissierdpmtcganumber = "",
                                 remissornetbanking = "Y",
                                 cdslflag = "",
                                 nsdlflag = "",
                                 cdslData = "",
                                 nsdlData = "",
                                 mob_nsdlflag = "",
                                 incase_validateholding = "",
                                 beneficiarydpid = "",
                                 tmpclientdate = Convert.ToString(rw["tmpclientdate"]),
                                 custodiancode = Convert.ToString(rw["custodiancode"]),
                                 LicenceType = Convert.ToString(rw["LicenceType"]),
                                 accountcategory = Convert.ToString(rw["pacategorycode"]),
                                 introducercode = Convert.ToString(rw["introcode"]),
                                 introducedby = Convert.ToString(rw["introtype"]),
                                 beneficiaryid = rw["poa"].ToString().Trim(),
                                 beneficiaryname = rw["poaname"].ToString(),
                                 tradingbeneficiaryid = "",
                                 tradingbeneficiaryname = "",
                                 holdingnature = "",
                                 constitutionstatus = "",
                                 accountstatuscode = rw["status"].ToString(),
                                 introdate = Convert.ToDateTime(rw["openingdate"]),
                                 accounttype = rw["holdingtype"].ToString(),
                                 residentstatus = rw["resstatuscode"].ToString(),
                                 tradingaccountid = rw["tradingid"].ToString(),
                                 shortname = rw["dpclientid"].ToString(),
                                 dematactdate = Convert.ToDateTime(rw["periodfrom"]),
                                 dpname = "",
                                 pan = Convert.ToString(rw["pan"]),
                                 financialyear = "NA",
                                 agreementdate = "",
                                 extdpid = ""
                             }).ToList();


            }
            finally
            {
            }
            // Holds one benaccount per input row, in the table's row order.
            return ldtResult;

        }
    }
}
