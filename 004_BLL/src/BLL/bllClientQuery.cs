/*
 * Builds the client query screen's data: the list of selectable query fields, the filtered client
 * details table, and the saved layout of the user's query. Field definitions travel to and from
 * the client as compressed serialized `GetClientQuery` lists. `getQueryDetailstbl` turns them back
 * into a table, runs the filtered query (or reads a template file), masks personal data for users
 * without the unmasked role, and returns the table. The same method also starts a background
 * worker that writes a copy to a delimited text file and zips it. Every data-access object is
 * built from the `modUser` passed to the constructor, and intermediate tables are emptied through
 * `ClearDataTable` once their contents are copied out.
 */
namespace BLL
{
    using DAL;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Business layer for the client query screen; one instance serves one user, since every query
    /// and history entry it makes is tied to the stored user object.
    /// </summary>
    public class bllClientQuery : BllDisposable
    {
        /// <summary>
        /// The user object is kept for the life of the instance and passed to every data-access
        /// object and role check, so it must be set before any method runs.
        /// </summary>
        public bllClientQuery(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Current user; supplies the firm number, user name, data string and password used when
        /// querying, logging and saving layouts.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Projects each row of the field-definition table into a `GetClientQuery` in row order. An
        /// empty table gives an empty list. After mapping, the table object itself is emptied and
        /// disposed, so a caller that still holds it sees no rows or columns afterwards.
        /// </summary>
        public List<GetClientQuery> getQueryMaster(DataTable vDataTable)
        {
            List<GetClientQuery> mylist = new List<GetClientQuery>();
            try
            {
                // NSELECT is read as an integer and turned into a flag: 0 gives false, and any
                // other value (1, -1, 5) gives true.
                mylist = vDataTable.Rows.Cast<DataRow>().Select(v => new GetClientQuery()
                {
                    NSelect = bllBase.Int32(v["NSELECT"])==0?false:true,
                    cDispName = bllBase.String(v["CDISPNAME"]),
                    Ccondition = bllBase.String(v["CCONDITION"]),
                    CFilterValue = bllBase.String(v["CFILTERVALUE"]),
                    CfieldName = bllBase.String(v["CFIELDNAME"]),
                    CTableName = bllBase.String(v["CTABLENAME"]),
                    CDataType = bllBase.String(v["CDATATYPE"]),
                    CEndcondition = bllBase.String(v["CENDCONDITION"]),
                    CEndFilterValue = bllBase.String(v["CENDFilterValue"]),
                    npropercase = bllBase.Int32(v["NPROPERCASE"])
                }).ToList();
            }
            finally
            {
            }
            // Clears the shared table object, not just this local reference; assigning null below
            // only affects the local parameter because it is not passed by ref.
            this.ClearDataTable(ref vDataTable);
            vDataTable = null;
            return mylist;
        }

        /// <summary>
        /// Spreads each row's column values across wide fixed-shape objects of up to fifty
        /// properties each, one list per fifty-column range. Column index j is written to the
        /// property named "v" + (j + 1), so column 0 goes to v1 and column 49 to v50. Each range
        /// list is then chunked, serialized under the name "Query" and packed into a container list
        /// in ascending range order.
        /// </summary>
        private List<ListContainer> getQueryDetailsSerializev50(DataTable dt)
        {
            List<GetClientQueryDataDynamic_1_50> lst1_50 = new List<GetClientQueryDataDynamic_1_50>();
            List<GetClientQueryDataDynamic_51_100> lst51_100 = new List<GetClientQueryDataDynamic_51_100>();
            List<GetClientQueryDataDynamic_101_150> lst101_150 = new List<GetClientQueryDataDynamic_101_150>();
            List<GetClientQueryDataDynamic_151_200> lst151_200 = new List<GetClientQueryDataDynamic_151_200>();
            List<GetClientQueryDataDynamic_201_250> lst201_250 = new List<GetClientQueryDataDynamic_201_250>();
            List<GetClientQueryDataDynamic_251_300> lst251_300 = new List<GetClientQueryDataDynamic_251_300>();
            List<GetClientQueryDataDynamic_301_350> lst301_350 = new List<GetClientQueryDataDynamic_301_350>();
            List<GetClientQueryDataDynamic_351_400> lst351_400 = new List<GetClientQueryDataDynamic_351_400>();
            List<GetClientQueryDataDynamic_401_450> lst401_450 = new List<GetClientQueryDataDynamic_401_450>();
            List<GetClientQueryDataDynamic_451_500> lst451_500 = new List<GetClientQueryDataDynamic_451_500>();

            // All rows of a DataTable share one column count, so each row adds exactly one object
            // to the same set of range lists. That keeps list index i pointing at row i's object
            // when ClientCode is assigned below.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // The current target object; it is swapped for the next range type each time a
                // fifty-column boundary is crossed.
                object dobj = new object();
                dobj = new GetClientQueryDataDynamic_1_50();
                string ClientCode = row[0].ToString();
                for (int j = 0; j < row.ItemArray.Length; j++)
                {
                    // Properties are found by name through reflection; a column with no matching
                    // property on the current object is passed over without error, and every value
                    // is stored as its string form.
                    PropertyInfo property = dobj.GetType().GetProperty("v" + (j + 1).ToString());
                    if (property != null)
                    {
                        property.SetValue(dobj, Convert.ToString(row[j]), null);
                    }
                    // The boundary check runs after column j has been offered to the current
                    // object, so the column at index 50 is offered to the 1–50 object before the
                    // switch. The finished object is added to its list, and later columns go to
                    // the next range's object.
                    if (j == 50)
                    {
                        lst1_50.Add((GetClientQueryDataDynamic_1_50)dobj);
                        dobj = new GetClientQueryDataDynamic_51_100(); // For 51 to 100
                    }
                    else if (j == 100)
                    {
                        lst51_100.Add((GetClientQueryDataDynamic_51_100)dobj);
                        dobj = new GetClientQueryDataDynamic_101_150();
                    }
                    else if (j == 150)
                    {
                        lst101_150.Add((GetClientQueryDataDynamic_101_150)dobj);
                        dobj = new GetClientQueryDataDynamic_151_200();
                    }
                    else if (j == 200)
                    {
                        lst151_200.Add((GetClientQueryDataDynamic_151_200)dobj);
                        dobj = new GetClientQueryDataDynamic_201_250();
                    }
                    else if (j == 250)
                    {
                        lst201_250.Add((GetClientQueryDataDynamic_201_250)dobj);
                        dobj = new GetClientQueryDataDynamic_251_300();
                    }
                    else if (j == 300)
                    {
                        lst251_300.Add((GetClientQueryDataDynamic_251_300)dobj);
                        dobj = new GetClientQueryDataDynamic_301_350();
                    }
                    else if (j == 350)
                    {
                        lst301_350.Add((GetClientQueryDataDynamic_301_350)dobj);
                        dobj = new GetClientQueryDataDynamic_351_400();
                    }
                    else if (j == 400)
                    {
                        lst351_400.Add((GetClientQueryDataDynamic_351_400)dobj);
                        dobj = new GetClientQueryDataDynamic_401_450();
                    }
                    else if (j == 450)
                    {
                        lst401_450.Add((GetClientQueryDataDynamic_401_450)dobj);
                        dobj = new GetClientQueryDataDynamic_451_500();
                    }
                    else if (j == 500)
                    {
                        lst451_500.Add((GetClientQueryDataDynamic_451_500)dobj);
                    }
                }
                // The last, partly filled object is added to the list for the row's width. Only
                // this final object gets the ClientCode taken from column 0. Example: a 30-column
                // row fills v1..v30 on a 1–50 object, never reaches a boundary and lands in
                // lst1_50. A 120-column row passes the 50 and 100 boundaries and ends with its
                // third object added to lst101_150.
                if (row.ItemArray.Length < 50)
                {
                    lst1_50.Add((GetClientQueryDataDynamic_1_50)dobj);
                    lst1_50[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 100)
                {
                    lst51_100.Add((GetClientQueryDataDynamic_51_100)dobj);
                    lst51_100[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 150)
                {
                    lst101_150.Add((GetClientQueryDataDynamic_101_150)dobj);
                    lst101_150[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 200)
                {
                    lst151_200.Add((GetClientQueryDataDynamic_151_200)dobj);
                    lst151_200[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 250)
                {
                    lst201_250.Add((GetClientQueryDataDynamic_201_250)dobj);
                    lst201_250[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 300)
                {
                    lst251_300.Add((GetClientQueryDataDynamic_251_300)dobj);
                    lst251_300[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 350)
                {
                    lst301_350.Add((GetClientQueryDataDynamic_301_350)dobj);
                    lst301_350[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 400)
                {
                    lst351_400.Add((GetClientQueryDataDynamic_351_400)dobj);
                    lst351_400[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 450)
                {
                    lst401_450.Add((GetClientQueryDataDynamic_401_450)dobj);
                    lst401_450[i].ClientCode = ClientCode;
                }
                else if (row.ItemArray.Length < 500)
                {
                    lst451_500.Add((GetClientQueryDataDynamic_451_500)dobj);
                    lst451_500[i].ClientCode = ClientCode;
                }
            }
            List<ListContainer> Cltat = new List<ListContainer>();

            // if not have the data fill in the array.
            if (lst51_100.Count == 0) lst51_100.Add(new GetClientQueryDataDynamic_51_100 { ClientCode = ""});
            // Each range list after the first gets one placeholder with an empty ClientCode when
            // it has no rows, so all ten serialized collections are non-empty; lst1_50 is left as
            // is.
            if (lst101_150.Count == 0) lst101_150.Add(new GetClientQueryDataDynamic_101_150 { ClientCode = ""});
            if (lst151_200.Count == 0) lst151_200.Add(new GetClientQueryDataDynamic_151_200 { ClientCode = ""});
            if (lst201_250.Count == 0) lst201_250.Add(new GetClientQueryDataDynamic_201_250 { ClientCode = ""});
            if (lst251_300.Count == 0) lst251_300.Add(new GetClientQueryDataDynamic_251_300 { ClientCode = ""});
            if (lst301_350.Count == 0) lst301_350.Add(new GetClientQueryDataDynamic_301_350 { ClientCode = ""});
            if (lst351_400.Count == 0) lst351_400.Add(new GetClientQueryDataDynamic_351_400 { ClientCode = ""});
            if (lst401_450.Count == 0) lst401_450.Add(new GetClientQueryDataDynamic_401_450 { ClientCode = ""});
            if (lst451_500.Count == 0) lst451_500.Add(new GetClientQueryDataDynamic_451_500 { ClientCode = ""});

            // Each list is split with a chunk size argument of 50000 before being serialized under
            // the name "Query", one chunked set per range.
            var lst1_50chunk = Compressor.SplitIntoChunks(lst1_50, 50000);
            var lstbyte1_50 = Compressor.SerializeLargeData(ref lst1_50chunk, "Query");
            var lst51_100chunk = Compressor.SplitIntoChunks(lst51_100, 50000);
            var lstbyte51_100 = Compressor.SerializeLargeData(ref lst51_100chunk, "Query");
            var lst101_150chunk = Compressor.SplitIntoChunks(lst101_150, 50000);
            var lstbyte101_150 = Compressor.SerializeLargeData(ref lst101_150chunk, "Query");
            var lst151_200chunk = Compressor.SplitIntoChunks(lst151_200, 50000);
            var lstbyte151_200 = Compressor.SerializeLargeData(ref lst151_200chunk, "Query");
            var lst201_250chunk = Compressor.SplitIntoChunks(lst201_250, 50000);
            var lstbyte201_250 = Compressor.SerializeLargeData(ref lst201_250chunk, "Query");
            var lst251_300chunk = Compressor.SplitIntoChunks(lst251_300, 50000);
            var lstbyte251_300 = Compressor.SerializeLargeData(ref lst251_300chunk, "Query");
            var lst301_350chunk = Compressor.SplitIntoChunks(lst301_350, 50000);
            var lstbyte301_350 = Compressor.SerializeLargeData(ref lst301_350chunk, "Query");
            var lst351_400chunk = Compressor.SplitIntoChunks(lst351_400, 50000);
            var lstbyte351_400 = Compressor.SerializeLargeData(ref lst351_400chunk, "Query");
            var lst401_450chunk = Compressor.SplitIntoChunks(lst401_450, 50000);
            var lstbyte401_450 = Compressor.SerializeLargeData(ref lst401_450chunk, "Query");
            var lst451_500chunk = Compressor.SplitIntoChunks(lst451_500, 50000);
            var lstbyte451_500 = Compressor.SerializeLargeData(ref lst451_500chunk, "Query");

            // The position of each collection in the result follows the argument order, from
            // columns 1–50 first to 451–500 last, so a reader must take them back in that order.
            Cltat = Compressor.AddCollection(
                   Compressor.ExeByte(lstbyte1_50),
                   Compressor.ExeByte(lstbyte51_100),
                   Compressor.ExeByte(lstbyte101_150),
                   Compressor.ExeByte(lstbyte151_200),
                   Compressor.ExeByte(lstbyte201_250),
                   Compressor.ExeByte(lstbyte251_300),
                   Compressor.ExeByte(lstbyte301_350),
                   Compressor.ExeByte(lstbyte351_400),
                   Compressor.ExeByte(lstbyte401_450),
                   Compressor.ExeByte(lstbyte451_500)
                );

            // Empties the working lists, chunk lists and byte lists once their data is packed into
            // the container list.
            lst1_50.Clear(); lst1_50 = null;
            lst51_100.Clear(); lst51_100 = null;
            lst101_150.Clear(); lst101_150 = null;
            lst151_200.Clear(); lst151_200 = null;
            lst201_250.Clear(); lst201_250 = null;
            lst251_300.Clear(); lst251_300 = null;
            lst301_350.Clear(); lst301_350 = null;
            lst351_400.Clear(); lst351_400 = null;
            lst401_450.Clear(); lst401_450 = null;
            lst451_500.Clear(); lst451_500 = null;

            lst1_50chunk.Clear(); lst1_50chunk = null;
            lst51_100chunk.Clear(); lst51_100chunk = null;
            lst101_150chunk.Clear(); lst101_150chunk = null;
            lst151_200chunk.Clear(); lst151_200chunk = null;
            lst201_250chunk.Clear(); lst201_250chunk = null;
            lst251_300chunk.Clear(); lst251_300chunk = null;
            lst301_350chunk.Clear(); lst301_350chunk = null;
            lst351_400chunk.Clear(); lst351_400chunk = null;
            lst401_450chunk.Clear(); lst401_450chunk = null;
            lst451_500chunk.Clear(); lst451_500chunk = null;

            lstbyte1_50.Clear(); lstbyte1_50 = null;
            lstbyte51_100.Clear(); lstbyte51_100 = null;
            lstbyte101_150.Clear(); lstbyte101_150 = null;
            lstbyte151_200.Clear(); lstbyte151_200 = null;
            lstbyte201_250.Clear(); lstbyte201_250 = null;
            lstbyte251_300.Clear(); lstbyte251_300 = null;
            lstbyte301_350.Clear(); lstbyte301_350 = null;
            lstbyte351_400.Clear(); lstbyte351_400 = null;
            lstbyte401_450.Clear(); lstbyte401_450 = null;
            lstbyte451_500.Clear(); lstbyte451_500 = null;

            return Cltat;
        }

        /// <summary>
        /// Runs the serializer on a new empty table. With no rows, lst1_50 stays empty and the
        /// other nine lists hold only their placeholders, and the container list is handed to
        /// `Compressor.Execute`.
        /// </summary>
        public clsZipFile getQueryDetailsTest()
        {
            DataTable dt = new DataTable();
            return Compressor.Execute(getQueryDetailsSerializev50(dt));
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public DataTable test()
        {
            return null;
        }

        #region
        /// <summary>
        /// Client query details in data table format.
        /// </summary>
        public DataTable getQueryDetailstbl(byte[] listObj,
            int nchkbranch,
            string tcBranchcode,
            int nchkclientcode,
            string ctxtFromClient,
            string ctxtToClient,
            string cFirmnumber,
            int tnEntireZone,
            string tcZonefilter,
            int tnEntireregion,
            string tcRegionfilter,
            string tcImportclientlist,
            int tnEntireDate,
            DateTime lcStartDate,
            DateTime lcEndDate,
            string Option,
            out string[] FileList,
            int tnEntirefamily,
            string tcStartfamilycode,
            string tcEndFamilycode
            )
        {
            // Builds and returns the client details table for the given filters. A branch code may
            // carry a suffix after "<:Delimiter:>": "BR01<:Delimiter:>_A" gives branch "BR01" and
            // suffix "_A". Only the first two parts are read, and without the delimiter the suffix
            // stays empty. The suffix only names the background text and zip files.
            string branchSuffix = string.Empty;
            String[] lcBranchCode = tcBranchcode.Split(new string[] { "<:Delimiter:>" }, StringSplitOptions.None);
            if (lcBranchCode.Length > 1)
            {
                tcBranchcode = lcBranchCode[0];
                branchSuffix = lcBranchCode[1];
            }

            // Builds a SELECT fragment for the option history log from the option name and client
            // range. Each value passes through `SqlQuote`, so a quote inside it is doubled and
            // stays inside its literal.
            string loerror = "(select 'Function ','" + SqlQuote(Option) + "' as module_name," + "getdate(),'Input Given ','" + SqlQuote(ctxtFromClient) + "' as "
                              + "LogColumn,'" + SqlQuote(ctxtToClient) + "' as Message) a";

            DAL.dalLDClassLibrary ldr = new DAL.dalLDClassLibrary(this.CurrUserObj);
            ldr.OptionHistory("ClientQuery", loerror, 1396);


            DataTable table;
            table = new DataTable();
            // The out file list is always returned empty here.
            FileList = new string[0];

            // The incoming bytes are decompressed and deserialized back into the field-definition
            // list, then flattened into a table for the data layer.
            var clientTable = Compressor.getUncompressByteArray(listObj);
            var clientList = Serialization.Server.Deserialize(clientTable) as List<GetClientQuery>;

            var cltTable = XmlFileWriter.ListToDataTable(clientList);


            // Start and stop times of the query and masking steps are appended to a text log in
            // the download folder.
            File.AppendAllText(bllBase.getDownloadPath() + "ComboBoxSelectTime.txt",
                    "\n" + " Start : " + DateTime.Now.ToString() + "\n");

            // First read the TEMP File
            if (File.Exists(bllBase.getDownloadPath() + "QueryDetailsTemplate.xml"))
            {
                // When the template XML file exists in the download folder, the table is read from
                // it and the database query is not run, so all filter arguments are ignored in
                // that case.
                table.ReadXml(bllBase.getDownloadPath() + "QueryDetailsTemplate.xml");
            }
            else
                table = new dalClientQuery(this.CurrUserObj).getQueryDetails(cltTable, 
                nchkbranch, tcBranchcode, nchkclientcode, ctxtFromClient, ctxtToClient, cFirmnumber, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, 
                tcImportclientlist, tnEntireDate, lcStartDate, lcEndDate , tnEntirefamily, tcStartfamilycode, tcEndFamilycode);

            // Masking applies only when the user lacks the unmasked role and at least one
            // sensitive column is present. Each column is checked again per row because any subset
            // of these columns may exist.
            if (!new bllClientInformation(this.CurrUserObj).checkUnmaskedrole() && 
                (table.Columns.Contains("RESIDENCEPANNO") || table.Columns.Contains("INCOMEPANNO")
                || table.Columns.Contains("PROFESSIONPANNO") || table.Columns.Contains("MOBILENO") || table.Columns.Contains("CONTACTNUMBER")
                || table.Columns.Contains("OPTIONALMAILID") || table.Columns.Contains("OPTIONALMAILID2")
                || table.Columns.Contains("RESIDENCEEMAILID") || table.Columns.Contains("CELLPHONE1HOLDER2")
                || table.Columns.Contains("CELLPHONE1HOLDER3") || table.Columns.Contains("CELLPHONE1")))
            {
                foreach (DataRow dr in table.Rows)
                {
                    // PAN, mobile and e-mail columns are masked by the shared helpers with the
                    // counts shown; the helpers decide the exact pattern.
                    if (table.Columns.Contains("RESIDENCEPANNO"))
                        dr["RESIDENCEPANNO"] = bllBase.MaskPANNumber(Convert.ToString(dr["RESIDENCEPANNO"]), 2, 3);
                    if (table.Columns.Contains("INCOMEPANNO"))
                        dr["INCOMEPANNO"] = bllBase.MaskPANNumber(Convert.ToString(dr["INCOMEPANNO"]), 2, 3);
                    if (table.Columns.Contains("PROFESSIONPANNO"))
                        dr["PROFESSIONPANNO"] = bllBase.MaskPANNumber(Convert.ToString(dr["PROFESSIONPANNO"]), 2, 3);
                    if (table.Columns.Contains("MOBILENO"))
                        dr["MOBILENO"] = bllBase.MaskMobileNumber(Convert.ToString(dr["MOBILENO"]), 1, 2);
                    if (table.Columns.Contains("CONTACTNUMBER"))
                        dr["CONTACTNUMBER"] = bllBase.MaskMobileNumber(Convert.ToString(dr["CONTACTNUMBER"]), 1, 2);
                    if (table.Columns.Contains("OPTIONALMAILID"))
                        dr["OPTIONALMAILID"] = bllBase.MaskEmailId(Convert.ToString(dr["OPTIONALMAILID"]));
                    if (table.Columns.Contains("OPTIONALMAILID2"))
                        dr["OPTIONALMAILID2"] = bllBase.MaskEmailId(Convert.ToString(dr["OPTIONALMAILID2"]));
                    if (table.Columns.Contains("RESIDENCEEMAILID"))
                        dr["RESIDENCEEMAILID"] = bllBase.MaskEmailId(Convert.ToString(dr["RESIDENCEEMAILID"]));

                    // Joint-holder phone values are masked only when longer than 11 characters,
                    // which guarantees Substring(8, 4) is in range. For a 12-character value, the
                    // first 2 characters are kept, then six '*' characters, then characters 8–11.
                    // Characters 2–7 are hidden, and anything past index 11 is dropped.
                    if (table.Columns.Contains("CELLPHONE1") && !string.IsNullOrWhiteSpace(Convert.ToString(dr["CELLPHONE1"])) && Convert.ToString(dr["CELLPHONE1"]).Length > 11)
                    {
                        string joint1phone = Convert.ToString(dr["CELLPHONE1"]);
                        dr["CELLPHONE1"] = joint1phone.Substring(0, 2).PadRight(8, '*') + joint1phone.Substring(8, 4);
                    }
                    if (table.Columns.Contains("CELLPHONE1HOLDER2") && !string.IsNullOrWhiteSpace(Convert.ToString(dr["CELLPHONE1HOLDER2"])) && Convert.ToString(dr["CELLPHONE1HOLDER2"]).Length > 11)
                    {
                        string joint2phone = Convert.ToString(dr["CELLPHONE1HOLDER2"]);
                        dr["CELLPHONE1HOLDER2"] = joint2phone.Substring(0, 2).PadRight(8, '*') + joint2phone.Substring(8, 4);
                    }
                    if (table.Columns.Contains("CELLPHONE1HOLDER3") && !string.IsNullOrWhiteSpace(Convert.ToString(dr["CELLPHONE1HOLDER3"])) && Convert.ToString(dr["CELLPHONE1HOLDER3"]).Length > 11)
                    {
                        string joint3phone = Convert.ToString(dr["CELLPHONE1HOLDER3"]);
                        dr["CELLPHONE1HOLDER3"] = joint3phone.Substring(0, 2).PadRight(8, '*') + joint3phone.Substring(8, 4);
                    }
                }
            }
            // Contact mail columns are trimmed for every user, whether or not masking ran; blank
            // values are left as they are.
            foreach (DataRow dr in table.Rows)
            {
                if (table.Columns.Contains("CONTACTMAILID") && !string.IsNullOrWhiteSpace(Convert.ToString(dr["CONTACTMAILID"])))
                {
                    dr["CONTACTMAILID"] = Convert.ToString(dr["CONTACTMAILID"]).Trim();
                }
                if (table.Columns.Contains("CONTACTMAILID2") && !string.IsNullOrWhiteSpace(Convert.ToString(dr["CONTACTMAILID2"])))
                {
                    dr["CONTACTMAILID2"] = Convert.ToString(dr["CONTACTMAILID2"]).Trim();
                }
            }

            File.AppendAllText(bllBase.getDownloadPath() + "ComboBoxSelectTime.txt",
                       "          " + " STOP : " + DateTime.Now.ToString() + "\n");

            // For reference member code name change for tagno compare.
            table.Columns["TAG_07"].ColumnName = "MEMCODE";
            // These renames need TAG_07, TAG_02 and TAG_01 in the result. The column indexer
            // returns null for a missing name, so the assignment would then throw.
            table.Columns["TAG_02"].ColumnName = "CLCODE";
            table.Columns["TAG_01"].ColumnName = "CLNAME";

            List<object> lstAllObj = new List<object>();
            // The worker gets a copy of the table, so it can clear and dispose its table without
            // touching the table returned to the caller.
            lstAllObj.Add(table.Copy());

            BackgroundWorker bgw = new BackgroundWorker();
            DoWorkEventHandler workHandler = null;
            // The worker writes the copy to the text file and zip, then empties it, unhooks this
            // handler and disposes itself. The handler refers to itself by the variable declared
            // just above, so that variable must be assigned before it is attached.
            workHandler = delegate (object sender, DoWorkEventArgs e)
            {
                DataTable dtble = (DataTable)(e.Argument as List<object>)[0];
                Do_Client_Datatable(dtble, branchSuffix);
                dtble.Clear();
                dtble.Dispose();
                dtble = null;
                (sender as BackgroundWorker).DoWork -= workHandler;
                (sender as BackgroundWorker).Dispose();
                sender = null;
            };
            bgw.DoWork += workHandler;
            // The worker starts and this method returns at once; nothing here waits for the file
            // or observes the worker's completion.
            bgw.RunWorkerAsync(lstAllObj);

            return table;
        }

        /// <summary>
        /// Writes the table to a comma-separated text file named from "ClientMnemonic",
        /// "classClientQry" and the branch suffix, then zips that file. The table is emptied after
        /// the file is written and before zipping.
        /// </summary>
        private void Do_Client_Datatable(DataTable dt, string branchSuffix)
        {
            string myLocalDirPath = bllBase.getDownloadPath();
            string Headervalue = string.Empty; string Columnvalue = string.Empty; string DataType = string.Empty;

            // Header and column strings list each column name followed by "<:Delimiter:>". Columns
            // MEMCODE and CLCODE give "MEMCODE<:Delimiter:>CLCODE<:Delimiter:>", and the type
            // string repeats "Z<:Delimiter:>" once per column.
            foreach (DataColumn dc in dt.Columns)
            {
                Headervalue = Headervalue + dc.ColumnName + "<:Delimiter:>";
                Columnvalue = Columnvalue + dc.ColumnName + "<:Delimiter:>";
                DataType = DataType + "Z<:Delimiter:>";
            }


            // The separator is a comma and the text qualifier a double quote; the file goes to the
            // download folder.
            var filepath = bllCommon.CreateCSVFile(dt, "", myLocalDirPath
                  + "ClientMnemonic" + "classClientQry" + branchSuffix + @".txt", Headervalue, Columnvalue
                  , DataType, @",", "\"");

            // Release the object
            this.ClearDataTable(ref dt);
            dt = null;

            // Input for making zip file String Array
            string[] zipfilename = new string[] { (myLocalDirPath + "ClientMnemonic" + "classClientQry" + branchSuffix + @".txt") };
            // The zip is named by the branch suffix alone, so it has an empty name when the branch
            // code had no suffix.
            var filepath2 = Compressor.createZip(branchSuffix, zipfilename);

        }
        #endregion

        /// <summary>
        /// Returns the client details as a zipped file. It logs the request, builds the table
        /// through `getQueryDetailstbl`, writes it with `XmlFileWriter` under a generated name,
        /// then zips the matching .txt file from the download folder. `getQueryDetailstbl` writes
        /// its own history entry too, so each call here records two.
        /// </summary>
        public clsZipFile getQueryDetails(byte[] listObj,
            int nchkbranch,
            string tcBranchcode,
            int nchkclientcode,
            string ctxtFromClient,
            string ctxtToClient,
            string cFirmnumber,
            int tnEntireZone,
            string tcZonefilter,
            int tnEntireregion,
            string tcRegionfilter,
            string tcImportclientlist,
            int tnEntireDate,
            DateTime lcStartDate,
            DateTime lcEndDate,
            string Option,
            out string[] FileList,
            int tnEntirefamily,
            string tcStartfamilycode,
            string tcEndFamilycode
            )
        {
            try
            {
                // Same logged fragment as in `getQueryDetailstbl`, with quotes escaped through
                // `SqlQuote`.
                string loerror = "(select 'Function ','" + SqlQuote(Option) + "' as module_name," + "getdate(),'Input Given ','" + SqlQuote(ctxtFromClient) + "' as "
                                     + "LogColumn,'" + SqlQuote(ctxtToClient) + "' as Message) a";

                DAL.dalLDClassLibrary ldr = new DAL.dalLDClassLibrary(this.CurrUserObj);
                ldr.OptionHistory("ClientQuery", loerror, 1396);

                DataTable outputTable = getQueryDetailstbl(listObj, nchkbranch, tcBranchcode, nchkclientcode, ctxtFromClient, 
                    ctxtToClient, cFirmnumber, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcImportclientlist, 
                    tnEntireDate, lcStartDate, lcEndDate, Option, out FileList, tnEntirefamily, tcStartfamilycode, tcEndFamilycode);
                string tcFileName = "ClientQuery" + bllBase.getFileName();
                // The name has no extension here; the zip step below looks for the same name plus
                // ".txt" in the download folder, so both steps must agree on that path.
                XmlFileWriter.DataTableToXml(outputTable, tcFileName,true);

                return Compressor.createZip(tcFileName, new string[] { (bllBase.getDownloadPath() + tcFileName + ".txt") });
            }
            catch (Exception exp)
            {
                // The error message and stack trace go to the text log first. The rethrown
                // exception carries only the message, so the caller does not get the original
                // exception type or stack trace.
                File.AppendAllText(bllBase.getDownloadPath() + "ComboBoxSelectTime.txt", "\n getQueryDetails<Error>: " + exp.Message + "\n" + exp.StackTrace + "\n");
                throw new Exception(exp.Message);
            }
        }
        /// <summary>
        /// Client Query branchindividual Code and zonal code Telerik Parameter
        /// </summary>
        /// <param name="OptName"></param>
        /// <returns></returns>
        public clsZipFile getClientQryIndDet(string OptName)
        {
            // Returns one master list picked by option name: "Branch", "Region" or "Zonal",
            // matched exactly and case-sensitively. Any other name leaves the table null and the
            // container list empty, and an empty collection is passed to `Compressor.Execute`.
            int value = 0;
            DataTable mydt = null;
            List<ListContainer> cls = new List<ListContainer>();
            // Each branch fills a typed list from the master table, packs it as the only
            // collection and empties the list once its bytes are taken.
            if (OptName == "Branch")
            {
                mydt = new dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(1, value, "", "", "", "Original");
                List<GetBranchMaster> lst1 = bllCommon.FillGetBranchMasterSC(mydt);
                cls = Compressor.AddCollection(Compressor.ExeByte(lst1));
                lst1.Clear(); lst1 = null;
            }
            else if (OptName == "Region")
            {
                mydt = new dalLDClassLibrary(this.CurrUserObj).GetRegionmaster(2, value, "", "", "");
                List<GetRegionMaster> lst2 = bllCommon.FillGetRegionMasterSC(mydt);
                cls = Compressor.AddCollection(Compressor.ExeByte(lst2));
                lst2.Clear(); lst2 = null;
            }
            else if (OptName == "Zonal")
            {
                mydt = new dalLDClassLibrary(this.CurrUserObj).GetZonalMaster(1, value, "", "", "");
                List<GetZonalMaster> lst3 = bllCommon.FillGetZonalMasterSC(mydt);
                cls = Compressor.AddCollection(Compressor.ExeByte(lst3));
                lst3.Clear(); lst3 = null;
            }
            // `ClearDataTable` skips a null table, so this is also reached when no option matched.
            this.ClearDataTable(ref mydt);
            mydt = null;
            return Compressor.Execute(cls);
        }

        /// <summary>
        /// Saves or resets the user's stored query layout, named "QueryDets". "Reset" deletes the
        /// layout detail rows joined to that layout for the current user name. Any other value is
        /// taken as a file name in the download folder, whose bytes are uploaded as the layout.
        /// </summary>
        public void ClientQuerySave(string tcFileName)
        {
            string loerror = string.Empty;
            // The exact string "Reset" is a command, not a file name, so a file literally named
            // Reset cannot be saved through this method.
            if (tcFileName == "Reset")
            {
                loerror = "(select 'Function ','New' as module_name,  getdate(),'Input Given ','' as LogColumn,'' as Message) a";

                DAL.dalLDClassLibrary ldr = new DAL.dalLDClassLibrary(this.CurrUserObj);
                ldr.OptionHistory("ClientQuery", loerror, 1396);
                // The user name is quoted through `SqlQuote` before being placed in the DELETE
                // text.
                DataTable lds = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(
                    "delete  client_personal_layout_details from client_personal_layout_details " +
                    "Inner Join client_personal_layout on client_personal_layout.NLAYOUTID=" +
                    "client_personal_layout_details.NLAYOUTID and client_personal_layout.LayoutName='QueryDets' and CLIENTCODE='" + SqlQuote(this.CurrUserObj.UserName) + "'", true);


            }
            else
            {
                // The file is read before the layout lookup, so a missing file fails before
                // anything is logged or uploaded.
                byte[] output = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath() + tcFileName);
                Model.LayoutSC lms = new Model.LayoutSC();
                lms.LayoutName = "QueryDets";
                DataTable lds = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(
                    "select nlayoutid, clientcode from CLIENT_Personal_Layout where LayoutName='QueryDets' " +
                    "And  ClientCode='" + SqlQuote(this.CurrUserObj.UserName) + "'", true);

                loerror = "(select 'Button transfer','DownLoad' as module_name,  getdate(),'Input Given ','' as LogColumn,'' as Message) a";

                DAL.dalLDClassLibrary ldr = new DAL.dalLDClassLibrary(this.CurrUserObj);
                ldr.OptionHistory("ClientQuery", loerror, 1396);

                // Status "N" is sent when the user has no "QueryDets" layout row yet, and "M" when
                // one already exists.
                if (lds == null || lds.Rows.Count == 0) { lms.Status = "N"; }
                else lms.Status = "M";
                lms.gcDataString = this.CurrUserObj.DataString;
                lms.gcUserName = this.CurrUserObj.UserName;
                lms.gcPassWord = this.CurrUserObj.Password;
                lms.IsDefault = "Y";
                lms.LCDefault = "N";
                lms.NReportCode = 100;
                lms.LayoutStream = output;
                // The upload carries the current user's data string, user name and password, with
                // report code 100 and the layout marked as default.
                string Thataa = new DAL.DalLayoutManager().DoUpload(lms);
            }
        }
        /// <summary>
        /// Returns the field definitions and the firm master as one zipped container. A stored,
        /// compressed definition list is preferred. Only when none is found are definitions built
        /// from the country and the user's firm number.
        /// </summary>
        public clsZipFile getClientQueryDetails(string countryName)
        {
            try
            {
                DataTable dt = null;
                bllCommon blBase = new bllCommon();
                List<GetClientQuery> lstClientQuery = new List<GetClientQuery>();

                // A stored result is read as a byte array from the first column of the first row.
                // That byte array is decompressed and deserialized straight into the list.
                dt = new dalClientQuery(this.CurrUserObj).RetriveClientQuery();
                if (dt == null || dt.Rows.Count == 0)
                {
                    dt = new DAL.dalClientQuery(this.CurrUserObj).getClientQuery(countryName, CurrUserObj.FirmNumber, "");
                    // `getQueryMaster` empties the table it receives, so `dt` holds no data after
                    // this call.
                    lstClientQuery = getQueryMaster(dt);
                }
                else
                {
                    // If that cell is not a byte array, the `as` cast yields null and it reaches
                    // decompression as null.
                    var clientTable = dt.Rows[0][0] as byte[];
                    var clientList = Compressor.getUncompressByteArray(clientTable);
                    lstClientQuery = Serialization.Server.Deserialize(clientList) as List<GetClientQuery>;
                }

                //---For GetFirmMaster---//

                dt = new dalLDClassLibrary(this.CurrUserObj).GetFirmMaster("");
                // The firm master table replaces the earlier reference in `dt`; the earlier table
                // was already emptied by `getQueryMaster` on the first path.
                List<GetFirmMaster> lstFmMaster = bllCommon.FillGetFirmMasterSC(dt);

                List<ListContainer> lisCon = new List<ListContainer>();
                // Collection order is fixed: the query fields come first and the firm master
                // second.
                lisCon = Compressor.AddCollection(Compressor.ExeByte(lstClientQuery), Compressor.ExeByte(lstFmMaster));
                this.ClearDataTable(ref dt);
                dt = null;
                lstClientQuery.Clear();
                lstClientQuery = null;
                lstFmMaster.Clear();
                lstFmMaster = null;

                return Compressor.Execute(lisCon);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Empties and disposes a table when it is not null. Despite the ref parameter, it never
        /// nulls the caller's variable, so callers do that themselves.
        /// </summary>
        private void ClearDataTable(ref DataTable dt)
        {
            if (dt != null)
            {
                dt.Columns.Clear();
                dt.Rows.Clear();
                dt.Dispose();
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal, and turns null
        /// into an empty string. For example, "a'b" becomes "a''b".
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }

}
