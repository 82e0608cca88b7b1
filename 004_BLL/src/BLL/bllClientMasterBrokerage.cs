/*
 * Gathers a client's brokerage rows and the related lookup lists, packs them into a compressed
 * payload, and saves brokerage changes. Each public method asks a DAL class for a DataSet or
 * DataTable and turns its rows into model lists through the private mapping helpers. It packs
 * those lists in a fixed order with Compressor.ExeByte and Compressor.AddCollection and returns
 * what Compressor.Execute gives back. The user given to the constructor is passed to each DAL and
 * BLL object this class creates, so every query runs under that user. Most mapping helpers put an
 * empty string or zero in place of a missing column, so a list keeps its shape whatever columns
 * the query returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Holds only the current user. Every call creates new DAL objects, so an instance keeps no
    /// query state from one call to the next and can serve several calls in a row.
    /// </summary>
    public class bllClientMasterBrokerage : BllDisposable
    {


        /// <summary>
        /// The user object is stored as given, with no null check, and is later handed to every DAL
        /// and BLL object built by the methods below.
        /// </summary>
        public bllClientMasterBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Private, so the user can only be set through the constructor; all methods read it and
        /// none replace it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Returns one packed payload with sixteen slots in a fixed order. When TableName equals
        /// the fixed lookup key, it fills the family, subfamily, branch and family-master slots and
        /// leaves the client slots null. Otherwise it loads the client DataSet and fills the client
        /// slots that the '~'-separated keys in TableName ask for. The account-status slot is
        /// filled on both paths. vCount comes from the DAL and stays 0 on the lookup path.
        /// </summary>
        public Model.clsZipFile GetClientBrokDetails(int? vRecordnumber, bool AllRecords, string cclientcode, string TableName, out int vCount, out string[] RoleButton, string brcode = "", string familycode = "")
        {
            try
            {
                // The out parameter must be assigned before any exit. It stays null unless no
                // record number was passed.
                RoleButton = null;
                if (vRecordnumber == null)
                {
                    // The role check runs only when vRecordnumber is null, so calls that page
                    // through records by number skip this extra query and get null.
                    RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", 540663.ToString(), "");
                }

                // This empty list is only a placeholder, because the AddCollection result further
                // down replaces it.
                List<Model.ListContainer> CompressedList = new List<Model.ListContainer>();
                DataTable myDataTable = null;
                // The same value 2 is passed as the family type to both the family and the
                // subfamily lookups.
                int Familytype = 2;
                // These empty strings and zeros act as blank filters for the lookup queries in the
                // lookup branch.
                string Empty = "";
                int ZeroInt = 0;
                int myGetSubfamily = 0;
                string myRelationship = string.Empty;
                string myClientType = string.Empty;
                string myStcklisting = string.Empty;
                // Splits the requested keys on '~'. For example "A~B" gives two keys, and a name
                // with no '~' gives one key, the whole string.
                string[] TableArr = TableName.Split(new Char[] { '~' });
                DataSet myDataSet = new DataSet();
                DataTable dt = new DataTable();
                string sclientaccstatus = string.Empty;

                // Set before any query runs, so the out value is defined even on the lookup path,
                // where no DAL call writes it.
                vCount = 0;

                // The status query runs on every call, whichever branch is taken later.
                dt = new DAL.dalClientMasterBrokerage(CurrUserObj).GetClientaccstatus(cclientcode);
                if (dt != null && dt.Rows.Count > 0)
                    sclientaccstatus = dt.Rows[0][540115.ToString()].ToString() == 14894.ToString()? 143527.ToString() : 143509.ToString();

                // The client DataSet is loaded only off the lookup path. On the lookup path
                // myDataSet stays an empty DataSet, and none of its tables is read.
                if (TableName != 628180.ToString())
                {
                    myDataSet = new DAL.dalClientMasterBrokerage(CurrUserObj).GetClientBrok(vRecordnumber, AllRecords, cclientcode, TableName, out vCount, brcode, familycode);
                }

                // Any list left null is still passed to ExeByte, so its slot exists in the payload
                // whatever branch or keys were used.
                List<Model.getclientmasterbrok> getclientexchlist = null;
                List<Model.getclientmasterbrok> getclientbrooklist = null;
                List<Model.getclientmasterbrok> getclientcarrylist = null;
                List<Model.getclientmasterbrok> getclientdellist = null;
                List<Model.getclientmasterbrok> getclientturnlist = null;
                List<Model.getclientmasterbrok> myRefList = null;


                List<Model.GetFamilyMaster> myFamilyMasterList = null;
                List<Model.GetSubfamily> myGetSubfamilys = null;
                List<Model.GetTeamLeaderMaster> myGetLeaderMasterlist = null;
                List<Model.GetIntroducerMaster> myGetIntroducerMasters = null;
                List<Model.GetRelationshipMaster> myRelationships = null;
                List<Model.GetDealerMaster> myGetDealerMasters = null;
                List<Model.GetFirmMaster> myGetFirmMasters = null;
                List<Model.ClientBranchMasterSC> myClientBranchMaster = null;
                List<Model.ClientFamilyMasterSC> myClientFamilyMaster = null;


                if (TableName != 628180.ToString())
                {
                    //// Client Details
                    getclientexchlist = GetClientIdDetails(myDataSet.Tables[0]);
                    // Each known key picks a mapper and a table index. Tables 1 and 2 are each
                    // read by more than one key, so the key decides how a table is mapped. A key
                    // that matches none of the fixed keys leaves its list null.
                    for (int i = 0; i < TableArr.Count(); i++)
                    {
                        if (TableArr.GetValue(i).ToString() == 628193.ToString())
                        {
                            getclientbrooklist = GetClientBrookId(myDataSet.Tables[1]);
                        }
                        else if (TableArr.GetValue(i).ToString() == 628212.ToString())
                        {
                            getclientcarrylist = GetClientReffmaster(myDataSet.Tables[2]);
                        }
                        else if (TableArr.GetValue(i).ToString() == 628235.ToString())
                        {
                            getclientdellist = GetClientCarryId(myDataSet.Tables[1]);
                        }
                        else if (TableArr.GetValue(i).ToString() == 628254.ToString())
                        {
                            getclientturnlist = GetClientDelId(myDataSet.Tables[2]);
                        }
                    }
                    //// Ref Table 
                    if (TableArr.GetValue(0).ToString() == 628273.ToString())
                    {
                        myRefList = GetClientTurnId(myDataSet.Tables[1]);
                    }
                }
                else
                {
                    // Lookup path: no client data is read, and only family, subfamily, branch and
                    // family-master lists are built.
                    Familytype = 2;
                    // myDataTable is reused for each lookup query in turn; each result is mapped
                    // before the next query replaces it.
                    myDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(ZeroInt, Familytype, Empty);
                    myFamilyMasterList = BLL.bllCommon.FillGetFamilyMasterSC(myDataTable);
                    Familytype = 2;
                    myDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetSubfamily(Familytype, ZeroInt, myRelationship, myClientType, myStcklisting, myGetSubfamily);
                    myGetSubfamilys = BLL.bllCommon.FillGetSubfamilySC(myDataTable);

                    myDataTable = new DAL.dalClientInformation(CurrUserObj).BranchMasterDetail();
                    myClientBranchMaster = FillClientBranchMaster(myDataTable);

                    // A null argument is passed to the family detail query. The mapper below
                    // appends a blank entry to its result.
                    myDataTable = new DAL.dalClientInformation(CurrUserObj).FamilyMasterDetail(null);
                    myClientFamilyMaster = FillClientFamilyMaster(myDataTable);
                }

                // The argument order fixes each list's slot in the packed collection, so moving an
                // argument changes which slot holds which list for anything that reads the
                // payload.
                CompressedList = Compressor.AddCollection(Compressor.ExeByte(getclientexchlist),
                                                        Compressor.ExeByte(getclientbrooklist),
                                                        Compressor.ExeByte(myFamilyMasterList),
                                                        Compressor.ExeByte(myGetSubfamilys),
                                                        Compressor.ExeByte(myGetLeaderMasterlist),
                                                         Compressor.ExeByte(myGetIntroducerMasters),
                                                           Compressor.ExeByte(myRelationships),
                                                          Compressor.ExeByte(myGetDealerMasters),
                                                         Compressor.ExeByte(myGetFirmMasters),
                                                         Compressor.ExeByte(getclientcarrylist),
                                                         Compressor.ExeByte(getclientdellist),
                                                         Compressor.ExeByte(getclientturnlist),
                                                         Compressor.ExeByte(myRefList),
                                                         Compressor.ExeByte(myClientBranchMaster),
                                                         Compressor.ExeByte(myClientFamilyMaster),
                                                         Compressor.ExeByte(sclientaccstatus)
                                       );


                // Compresses the collected slots into the single object that is returned to the
                // caller.
                return Compressor.Execute(CompressedList, true);
            }
            catch (Exception ex)
            {
                // Any failure from the DAL, the mappers or the compressor is passed on to the
                // caller as is.
                throw ex;
            }
        }
        /// <summary>
        /// Maps branch rows to code and name pairs. A null table gives an empty list. No column
        /// checks are made, so the table must have the csubbranch and cname columns.
        /// </summary>
        private List<Model.ClientBranchMasterSC> FillClientBranchMaster(DataTable dtTable)
        {
            List<Model.ClientBranchMasterSC> getBranchcodelist = new List<Model.ClientBranchMasterSC>();
            try
            {
                if (dtTable != null)
                {
                    getBranchcodelist = (from DataRow dr in dtTable.Rows
                                         select new Model.ClientBranchMasterSC()
                                         {
                                             Branchcode = bllBase.String(dr["csubbranch"], true),
                                             Branchname = bllBase.String(dr["cname"], true)

                                         }).ToList();
                }
            }
            finally
            {


            }
            return getBranchcodelist;


        }
        /// <summary>
        /// Maps family rows to code and name pairs, then always adds one blank entry at the end.
        /// For example, three rows give four entries with the blank one last, and a null table
        /// gives a list holding only the blank entry.
        /// </summary>
        private List<Model.ClientFamilyMasterSC> FillClientFamilyMaster(DataTable dtTable)
        {
            List<Model.ClientFamilyMasterSC> getGroupcodelist = new List<Model.ClientFamilyMasterSC>();
            try
            {
                if (dtTable != null)
                {

                    getGroupcodelist = (from DataRow dr in dtTable.Rows
                                        select new Model.ClientFamilyMasterSC()
                                        {
                                            Familycode = bllBase.String(dr["Familycode"], true),
                                            Familyname = bllBase.String(dr["Familyname"], true)

                                        }).ToList();
                }
                if (getGroupcodelist != null)
                    getGroupcodelist.Add(new Model.ClientFamilyMasterSC() { Familycode = "", Familyname = "" });

            }
            finally
            {


            }
            return getGroupcodelist;


        }
        /// <summary>
        /// Maps client rows. Each field falls back to "" (or 0 for the row number) when its column
        /// is absent. Rowid is not set here, and a null table is not checked for.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientIdDetails(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            try
            {

                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     // The column check runs for each row, and the ?? "" turns a
                                     // null from bllBase.String into an empty string.
                                     CFIRMNUMBER = dtTable.Columns.Contains("cfirmnumber") ? bllBase.String(dr["cfirmnumber"], true) ?? "" : "",
                                     CLIENTNAME = dtTable.Columns.Contains("cclientname") ? bllBase.String(dr["cclientname"], true) ?? "" : "",
                                     CLIENTCODE = dtTable.Columns.Contains("cclientcode") ? bllBase.String(dr["cclientcode"], true) ?? "" : "",
                                     CTERMINAL = dtTable.Columns.Contains("cterminalid") ? bllBase.String(dr["cterminalid"], true) ?? "" : "",
                                     NROWNUMBER = dtTable.Columns.Contains("rownumber") ? bllBase.Int32(dr["rownumber"]) : 0

                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }
        /// <summary>
        /// Maps brokerage rows into the first set of brokerage fields. Rowid numbers rows from 0 in
        /// row order, and a DateTime.MinValue from bllBase.DateTime becomes a null valid-upto date.
        /// The broker code is read without trimming, unlike the other text fields.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientBrookId(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            // Never assigned after this, so every valid-upto fallback in this method is null.
            DateTime? fallbackDate = null;
            int rowId = 0;
            try
            {
                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     // The counter is captured by the query and increases as
                                     // ToList walks the rows. For example, three rows get Rowid 0,
                                     // 1 and 2.
                                     Rowid = rowId++,
                                     EXCHJOBBROK = dtTable.Columns.Contains("exch") ? (bllBase.String(dr["exch"], true) ?? "") : "",
                                     BOOKJOBBROK = dtTable.Columns.Contains("book") ? (bllBase.String(dr["book"], true) ?? "") : "",
                                     BROKCDJOBBROK = dtTable.Columns.Contains("brokcode") ? (bllBase.StringWithoutTrim(dr["brokcode"], true) ?? "") : "",
                                     VALIDUPJOBBROK = dtTable.Columns.Contains("validupto") ? (bllBase.DateTime(dr["validupto"]) == DateTime.MinValue ? fallbackDate : bllBase.DateTime(dr["validupto"])) : fallbackDate,
                                     BOOKCDJOBBROK = dtTable.Columns.Contains("bookcode") ? (bllBase.String(dr["bookcode"], true) ?? "") : "",
                                     PRODCDJOBBROK = dtTable.Columns.Contains("prodcode") ? (bllBase.String(dr["prodcode"], true) ?? "") : "",
                                     PRODDESCJOBBROK = dtTable.Columns.Contains("proddesc") ? (bllBase.String(dr["proddesc"], true) ?? "") : "",
                                     BROKTRANSJOBBROK = dtTable.Columns.Contains("brokertransactiontype") ? (bllBase.String(dr["brokertransactiontype"], true) ?? "") : "",
                                     NROWNUMBER = dtTable.Columns.Contains("rownumber") ? bllBase.Int32(dr["rownumber"]) : 0


                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }
        /// <summary>
        /// Maps rows into the carry brokerage fields. DaysFrom is kept as text, valid-upto is read
        /// with no column check and no MinValue replacement, and NROWNUMBER is the row's position
        /// in the table, not a rownumber column.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientCarryId(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            int rowId = 0;
            try
            {
                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     // Rowid and NROWNUMBER both count from 0 in table order here.
                                     // For example, the third row gets 2 for both.
                                     Rowid = rowId++,
                                     EXCHCARRYBROK = dtTable.Columns.Contains("exch") ? (bllBase.String(dr["exch"], true) ?? "") : "",
                                     BOOKCARRYBROK = dtTable.Columns.Contains("book") ? (bllBase.String(dr["book"], true) ?? "") : "",
                                     BROKCARRYBROK = dtTable.Columns.Contains("brokcode") ? (bllBase.StringWithoutTrim(dr["brokcode"], true) ?? "") : "",
                                     DAYSCARRYBROK = dtTable.Columns.Contains("DaysFrom") ? (bllBase.String(dr["DaysFrom"], true) ?? "") : "",
                                     VALIDUPCARRYBROK = bllBase.DateTime(dr["validupto"]),
                                     BOOKCDCARRYBROK = dtTable.Columns.Contains("bookcode") ? (bllBase.String(dr["bookcode"], true) ?? "") : "",
                                     PRODCDCARRYBROK = dtTable.Columns.Contains("prodcode") ? (bllBase.String(dr["prodcode"], true) ?? "") : "",
                                     PRODDESCCARRYBROK = dtTable.Columns.Contains("proddesc") ? (bllBase.String(dr["proddesc"], true) ?? "") : "",
                                     BROKTRANSCARRYBROK = dtTable.Columns.Contains("brokertransactiontype") ? (bllBase.String(dr["brokertransactiontype"], true) ?? "") : "",
                                     NROWNUMBER = dtTable.Rows.IndexOf(dr)
                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }
        /// <summary>
        /// Maps rows into the delivery brokerage fields. It reads the same columns as the other
        /// brokerage mappers, takes valid-upto directly from bllBase.DateTime, and uses the
        /// rownumber column or 0.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientDelId(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            int rowId = 0;
            try
            {
                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     Rowid = rowId++,
                                     EXCHDELBROK = dtTable.Columns.Contains("exch") ? (bllBase.String(dr["exch"], true) ?? "") : "",
                                     BOOKDELBROK = dtTable.Columns.Contains("book") ? (bllBase.String(dr["book"], true) ?? "") : "",
                                     BROKCDDELBROK = dtTable.Columns.Contains("brokcode") ? (bllBase.StringWithoutTrim(dr["brokcode"], true) ?? "") : "",
                                     VALIDUPDELBROK = bllBase.DateTime(dr["validupto"]),
                                     BOOKCDDELBROK = dtTable.Columns.Contains("bookcode") ? (bllBase.String(dr["bookcode"], true) ?? "") : "",
                                     PRODCDDELBROK = dtTable.Columns.Contains("prodcode") ? (bllBase.String(dr["prodcode"], true) ?? "") : "",
                                     PRODDESCDELBROK = dtTable.Columns.Contains("proddesc") ? (bllBase.String(dr["proddesc"], true) ?? "") : "",
                                     BROKTRANSDELBROK = dtTable.Columns.Contains("brokertransactiontype") ? (bllBase.String(dr["brokertransactiontype"], true) ?? "") : "",
                                     NROWNUMBER = dtTable.Columns.Contains("rownumber") ? bllBase.Int32(dr["rownumber"]) : 0
                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }
        /// <summary>
        /// Maps rows into the turnover brokerage fields in the same way. valid-upto is read without
        /// a column check, and the broker code is left untrimmed.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientTurnId(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            int rowId = 0;
            try
            {
                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     Rowid = rowId++,
                                     EXCHTURNBROK = dtTable.Columns.Contains("exch") ? (bllBase.String(dr["exch"], true) ?? "") : "",
                                     BOOKTURNBROK = dtTable.Columns.Contains("book") ? (bllBase.String(dr["book"], true) ?? "") : "",
                                     BROKCDTURNBROK = dtTable.Columns.Contains("brokcode") ? (bllBase.StringWithoutTrim(dr["brokcode"], true) ?? "") : "",
                                     VALIDUPTURNBROK = bllBase.DateTime(dr["validupto"]),
                                     BOOKCDTURNBROK = dtTable.Columns.Contains("bookcode") ? (bllBase.String(dr["bookcode"], true) ?? "") : "",
                                     PRODCDTURNBROK = dtTable.Columns.Contains("prodcode") ? (bllBase.String(dr["prodcode"], true) ?? "") : "",
                                     PRODDESCTURNBROK = dtTable.Columns.Contains("proddesc") ? (bllBase.String(dr["proddesc"], true) ?? "") : "",
                                     BROKTRANSTURNBROK = dtTable.Columns.Contains("brokertransactiontype") ? (bllBase.String(dr["brokertransactiontype"], true) ?? "") : "",
                                     NROWNUMBER = dtTable.Columns.Contains("rownumber") ? bllBase.Int32(dr["rownumber"]) : 0
                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }

        /// <summary>
        /// Maps rows into the second brokerage field set, with the same column fallbacks as the
        /// other brokerage mappers and a Rowid counter starting at 0.
        /// </summary>
        private List<Model.getclientmasterbrok> GetClientReffmaster(DataTable dtTable)
        {
            List<Model.getclientmasterbrok> getClientList = null;
            int rowId = 0;
            try
            {
                getClientList = (from DataRow dr in dtTable.Rows
                                 select new Model.getclientmasterbrok()
                                 {
                                     Rowid = rowId++,
                                     EXCHBROKII = dtTable.Columns.Contains("exch") ? (bllBase.String(dr["exch"], true) ?? "") : "",
                                     BOOKBROKII = dtTable.Columns.Contains("book") ? (bllBase.String(dr["book"], true) ?? "") : "",
                                     BROKCDBROKII = dtTable.Columns.Contains("brokcode") ? (bllBase.StringWithoutTrim(dr["brokcode"], true) ?? "") : "",
                                     VALIDUPBROKII = bllBase.DateTime(dr["validupto"]),
                                     BOOKCDBROKII = dtTable.Columns.Contains("bookcode") ? (bllBase.String(dr["bookcode"], true) ?? "") : "",
                                     PRODCDBROKII = dtTable.Columns.Contains("prodcode") ? (bllBase.String(dr["prodcode"], true) ?? "") : "",
                                     PRODDESCBROKII = dtTable.Columns.Contains("proddesc") ? (bllBase.String(dr["proddesc"], true) ?? "") : "",
                                     BROKTRANSBROKII = dtTable.Columns.Contains("brokertransactiontype") ? (bllBase.String(dr["brokertransactiontype"], true) ?? "") : "",
                                     NROWNUMBER = dtTable.Columns.Contains("rownumber") ? bllBase.Int32(dr["rownumber"]) : 0
                                 }).ToList();

            }
            finally
            {

            }
            return getClientList;
        }

        /// <summary>
        /// Always packs three slots. A single-table result fills only the first slot. Otherwise the
        /// first two tables fill the second and third slots, and any further tables are ignored.
        /// </summary>
        public Model.clsZipFile GetBrokeCodeMaster(string Tablename)
        {
            try
            {
                DataSet myDts = null;
                myDts = new DAL.dalClientMasterBrokerage(CurrUserObj).GetBrokeCodeMaster(Tablename);
                List<Model.ListContainer> CompressedList = new List<Model.ListContainer>();
                List<Model.getbrokcodemaster> getBrokCodeMasterlist = null;
                List<Model.getbrokcodemaster> requestLimitSlab = null;
                List<Model.getbrokcodemaster> myGroupName = null;
                // For example, a DataSet with two tables leaves the first slot null and maps table
                // 0 into the second slot and table 1 into the third.
                if (myDts.Tables.Count == 1)
                {
                    getBrokCodeMasterlist = FillGetBrokCodeMaster(myDts.Tables[0]);
                }
                else
                {
                    requestLimitSlab = FillGetBrokCodeMaster(myDts.Tables[0]);
                    myGroupName = FillGetBrokCodeMaster(myDts.Tables[1]);
                }
                CompressedList = Compressor.AddCollection(Compressor.ExeByte(getBrokCodeMasterlist),
                                                           Compressor.ExeByte(requestLimitSlab),
                                                            Compressor.ExeByte(myGroupName));
                return Compressor.Execute(CompressedList, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps broker code rows to code and name pairs, keeping both values untrimmed and using ""
        /// for an absent column.
        /// </summary>
        private List<Model.getbrokcodemaster> FillGetBrokCodeMaster(DataTable dtTable)
        {
            List<Model.getbrokcodemaster> getBrokCodeMsterList = null;
            try
            {
                getBrokCodeMsterList = (from DataRow dr in dtTable.Rows
                                        select new Model.getbrokcodemaster()
                                        {
                                            BrokCode = dtTable.Columns.Contains("BrokCode") ? bllBase.StringWithoutTrim(dr["BrokCode"], true) ?? "" : "",
                                            BrokName = dtTable.Columns.Contains("BrokName") ? bllBase.StringWithoutTrim(dr["BrokName"], true) ?? "" : ""
                                        }).ToList();
            }
            finally
            {

            }
            return getBrokCodeMsterList;
        }

        /// <summary>
        /// A null name returns null. The fixed lookup key returns three slots of country, state and
        /// city lookups. Any other name returns the charge code list from the first table of the
        /// DAL result.
        /// </summary>
        public Model.clsZipFile GetChargeCodeMaster(string Tablename)
        {
            try
            {
                if (Tablename != null)
                {

                    DataSet dsTable = null;
                    if (Tablename == 628294.ToString())
                    {
                        List<Model.getCityStateLookupSC> getcountrylist = new List<Model.getCityStateLookupSC>();
                        List<Model.getCityStateLookupSC> getstatelist = new List<Model.getCityStateLookupSC>();
                        List<Model.getCityStateLookupSC> getcitylist = new List<Model.getCityStateLookupSC>();
                        bool unmaskedrole = new BLL.bllClientInformation(CurrUserObj).checkUnmaskedrole();
                        // Each lookup table is mapped by a new bllClientInformation instance that
                        // runs under the same user before the next query replaces dtLookup.
                        DataTable dtLookup = new DAL.dalClientInformation(CurrUserObj).CountryLookupDetail();
                        getcountrylist = new BLL.bllClientInformation(CurrUserObj).FillLookupMasterDetailsSC(dtLookup);
                        dtLookup = new DAL.dalClientInformation(CurrUserObj).StateLookupDetail();
                        getstatelist = new BLL.bllClientInformation(CurrUserObj).FillLookupMasterDetailsSC(dtLookup);
                        dtLookup = new DAL.dalClientInformation(CurrUserObj).CityLookupDetail(32);
                        getcitylist = new BLL.bllClientInformation(CurrUserObj).FillLookupMasterDetailsSC(dtLookup);
                        List<Model.ListContainer> CompressedList1 = Compressor.AddCollection(Compressor.ExeByte(getcountrylist),
                                                                 Compressor.ExeByte(getstatelist),
                                                                  Compressor.ExeByte(getcitylist));
                        return Compressor.Execute(CompressedList1, true);

                    }
                    else
                    {
                        dsTable = new DAL.dalClientMasterBrokerage(CurrUserObj).GetChargeCodeMaster(Tablename);
                        // Only table 0 is used. The list goes straight to Execute without
                        // AddCollection, so this payload holds one list rather than a slot
                        // collection.
                        return Compressor.Execute(FillGetChargeCodeMaster(dsTable.Tables[0]), true);
                    }
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps charge rows to code and description pairs, untrimmed, using "" when a column is
        /// missing.
        /// </summary>
        private List<Model.getchargecodemaster> FillGetChargeCodeMaster(DataTable dtTable)
        {
            List<Model.getchargecodemaster> getchargeCodeMsterList = null;
            try
            {
                getchargeCodeMsterList = (from DataRow dr in dtTable.Rows
                                          select new Model.getchargecodemaster()
                                          {
                                              ChargeCode = dtTable.Columns.Contains("ChargeCode") ? bllBase.StringWithoutTrim(dr["ChargeCode"], true) ?? "" : "",
                                              Chargedescription = dtTable.Columns.Contains("chargedescription") ? bllBase.StringWithoutTrim(dr["chargedescription"], true) ?? "" : ""
                                          }).ToList();
            }
            finally
            {

            }
            return getchargeCodeMsterList;
        }
        /// <summary>
        /// Sends the update to the DAL and turns any error message it reports into an exception. A
        /// "True" reply skips the error check and returns an empty string.
        /// </summary>
        public string GetBrokUpdate(Model.CliMasterParam vUccParam, string UserAction)
        {
            string ReturnString = new DAL.dalClientMasterBrokerage(CurrUserObj).GetBrokUpdate(vUccParam, UserAction);
            string vError = string.Empty;
            // The DAL reports a good update as "True".
            if (ReturnString != "True" && DAL.ErrorHelper.HasError(ReturnString, out vError))
            {
                // The exception carries only the message that HasError extracted from the DAL
                // reply.
                throw new Exception(vError);
            }
            // After a "True" reply this is the empty string it was set to above.
            return vError;
        }

    }
}
