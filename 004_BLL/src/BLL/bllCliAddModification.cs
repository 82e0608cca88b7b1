/*
 * Reads, lookups and saves for client address maintenance, all run as the user given to the
 * constructor. GetClientAddress and getstatecitylookup fetch DataSets through the data layer and
 * map their tables into getcliaddressmodification or getKraAddressProofSC lists. They pack those
 * lists with Compressor into a clsZipFile for the caller. GetAddressDetails passes a save request
 * to the data layer and turns an error reply into an exception. For one option it then runs two
 * more SQL statements built from text fragments and SqlText-quoted values. getSearchMaster records
 * option history for known option numbers before fetching and compressing a filtered client list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Model;
namespace BLL
{
    using StringTable = global::Reports.StringTable;

    /// <summary>
    /// Keeps no state between calls except the user, and creates a fresh DAL object for every
    /// data-layer call.
    /// </summary>
    public class bllCliaddmodification : BllDisposable
    {
        /// <summary>
        /// Passed to every DAL object this class creates, so every query and history entry is made
        /// as this user; it is set only in the constructor.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllCliaddmodification(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Returns the compressed address records, with the row count in vCount. RoleButton is
        /// filled by a role check only when vRecordnumber is null, and stays null otherwise. When
        /// vRecordnumber is -1 and a client code is given, the first record also gets branch state,
        /// service state and service tax from an extra query.
        /// </summary>
        public clsZipFile GetClientAddress(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount,out string[] RoleButton)
        {
            // Out parameters must be assigned on every path; a null RoleButton tells the caller
            // that no role check was made.
            RoleButton = null;
            if(vRecordnumber==null)
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", StringTable.GetString(548024), "");
            }

            // vCount is first set by the data layer and may be overwritten just below.
            var vResult = new DAL.dalCliaddmodification(CurrUserObj).GetClientAddress(vRecordnumber, AllRecords,cclientcode, out vCount);

            // A second table, when present, carries the total count in its first cell and replaces
            // the count from the DAL call; that table must then have at least one row, or Rows[0]
            // throws.
            if (vResult.Tables.Count > 1)
            {
                int foo;
                foo = System.Convert.ToInt32(vResult.Tables[1].Rows[0][0]);
                vCount = foo;
            }
            
            // Table 0 is always mapped, so the DAL result must contain at least one table.
            List<getcliaddressmodification> collection = getCollectionFromTableclient(vResult.Tables[0]);
            // The short-circuit order keeps the extra query from running when the client code is
            // blank or nothing was found; only collection[0] is ever enriched.
            if (vRecordnumber == -1 && !string.IsNullOrWhiteSpace(cclientcode) && collection != null && collection.Count > 0)
            {
                // The client code goes through SqlText, which doubles single quotes, before being
                // joined into the SQL text; the firm number is inserted as it is.
                var vSPName = StringTable.GetString(623636) + CurrUserObj.FirmNumber + StringTable.GetString(548970) + SqlText(cclientcode) + StringTable.GetString(624178);
                var vlegalinfrmbranch = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vSPName, true);
                if (vlegalinfrmbranch != null && vlegalinfrmbranch.Rows.Count > 0)
                {
                    // Columns are read by position, 0, 1 and 2, from the first row only; any
                    // further rows are ignored.
                    collection[0].ClientBrState = Convert.ToString(vlegalinfrmbranch.Rows[0][0]);
                    collection[0].ClientSrvState = Convert.ToString(vlegalinfrmbranch.Rows[0][1]);
                    collection[0].ClientServiceTax = Convert.ToString(vlegalinfrmbranch.Rows[0][2]);
                }
            }
            return Compressor.Execute(collection);
        }

        /// <summary>
        /// The data layer returns one DataSet whose first four tables are read by position. The
        /// order of the array passed to AddCollection is the order the caller must unpack: states,
        /// state–city pairs, countries, then address proof codes. With fewer than four tables,
        /// Tables[3] throws and the catch below rethrows it.
        /// </summary>
        public clsZipFile getstatecitylookup()
        {
            try
            {
                var data = new DAL.dalCliaddmodification(CurrUserObj).getstatelookup();

                List<getcliaddressmodification> colStatelookup = getStatelookupFromTableclient(data.Tables[0]);

                // Table 1 gives state–city pairs, filled into both the permanent and the
                // correspondence lookup fields.
                List<getcliaddressmodification> colCorstatelookup = getCorStatelookupFromTableclient(data.Tables[1]);

                // Table 2 fills only COUNTRYLOOKUP, read from its COUNTRY column.
                List<getcliaddressmodification> colcorCityLookup = getCorCityLookupFromTableclient(data.Tables[2]);

                List<getKraAddressProofSC> colcAddressProofCode = getcAddressProofCodeFromTableclient(data.Tables[3]);
                List<ListContainer> cc = new List<ListContainer>();

                // Each list is turned into bytes on its own by ExeByte, and AddCollection wraps
                // the four byte arrays into ListContainer entries. That container list is then
                // compressed again as a whole by Execute.
                cc = Compressor.AddCollection(new[]{Compressor.ExeByte(colStatelookup), Compressor.ExeByte(colCorstatelookup),
                Compressor.ExeByte(colcorCityLookup),Compressor.ExeByte(colcAddressProofCode)});

                return Compressor.Execute(cc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A null table gives a null list rather than an empty one. A missing column, or a null
        /// from bllBase.String, gives the StringTable 8730 text for that field.
        /// </summary>
        private List<getKraAddressProofSC> getcAddressProofCodeFromTableclient(DataTable data)
        {
            List<getKraAddressProofSC> collection = null;
            try
            {
                if (data != null)
                {
                    collection = (from DataRow _dr in data.Rows
                                  select new getKraAddressProofSC
                                  {
                                      // Checking Columns.Contains before indexing avoids the
                                      // DataRow indexer throwing on an absent column; the ??
                                      // covers a null value.
                                      Caddressproofcode = data.Columns.Contains("cAddressProofCode") ? bllBase.String(_dr[("cAddressProofCode")], true) ?? StringTable.GetString(8730) : StringTable.GetString(8730),
                                      Caddressproofdesc = data.Columns.Contains("cAddressproofdesc") ? bllBase.String(_dr[("cAddressproofdesc")], true) ?? StringTable.GetString(8730) : StringTable.GetString(8730)
                                  }).ToList();
                }
            }
            finally
            {
            }
            return collection;
        }

        /// <summary>
        /// Returns the text that DAL.ErrorHelper.HasError wrote when it reported no error, or an
        /// empty string when the DAL replied "SUCCESS". When HasError reports an error, an
        /// exception carrying its text is thrown instead, and nothing further runs.
        /// </summary>
        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        {
            var vMessage = new DAL.dalCliaddmodification(CurrUserObj).GetAddressDetails(vAddressParam, UserAction);
            string Exception = string.Empty;
            // Because of the short-circuit, a "SUCCESS" reply never reaches HasError, so Exception
            // keeps its empty value.
            if (vMessage != "SUCCESS" && DAL.ErrorHelper.HasError(vMessage, out Exception))
            {
                throw new Exception(Exception);
            }

            // The two follow-up statements run only for this one option, and only after the save
            // call above has not thrown.
            if (vAddressParam.OptionName == StringTable.GetString(624257))
            {

                string lcSQLStatement = "";

                // The first statement combines the branch state and the client code (icowncode),
                // both quoted by SqlText, with the firm number inserted twice as it is.
                lcSQLStatement = StringTable.GetString(624276) + SqlText(vAddressParam.ClientBrState) + StringTable.GetString(624337) + CurrUserObj.FirmNumber + StringTable.GetString(624382) + CurrUserObj.FirmNumber + StringTable.GetString(548970) + SqlText(vAddressParam.icowncode) + StringTable.GetString(62398);
                var vlegalinfrmbranch = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQLStatement, true);


                // The second statement combines service state, service tax and client code through
                // SqlText with the firm number. It is run only after the first statement returns.
                lcSQLStatement = StringTable.GetString(624518) + SqlText(vAddressParam.ClientSrvState) + StringTable.GetString(624593) + SqlText(vAddressParam.ClientServiceTax) + StringTable.GetString(624622) + CurrUserObj.FirmNumber + StringTable.GetString(624669) + SqlText(vAddressParam.icowncode) + StringTable.GetString(34207);
                vlegalinfrmbranch = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQLStatement, true);
            }
            return Exception;
        }
        /// <summary>
        /// Maps each row of the client address table to one record. An absent column gives an empty
        /// string, and a null from bllBase.String gives the StringTable 8730 text.
        /// </summary>
        private List<getcliaddressmodification> getCollectionFromTableclient(DataTable data)
        {
            List<getcliaddressmodification> collection = null;
            // Stays null; it supplies a typed DateTime? null for both fallback arms of the date
            // conditionals.
            DateTime? vdate = null;
            try
            {
                collection = (from DataRow _dr in data.Rows
                              select new getcliaddressmodification
                              {
                                  // PINCODE is read without a column check, so the table must have
                                  // that column. For CEMAIL, CEMAILCC and CEMAILBCC, a value
                                  // ending in the StringTable 31421 text has its last character
                                  // dropped. For example, a 10-character value ending in that text
                                  // becomes its first 9 characters. A date equal to
                                  // DateTime.MinValue becomes null. nFreezeaccount is true only
                                  // when the Int16 column named by StringTable 540115 equals 1;
                                  // any other value gives false.
                                  CFIRMNUMBER = data.Columns.Contains("cFIRMNumber") ? bllBase.String(_dr[("cFIRMNumber")], true) ?? StringTable.GetString(8730) : "",
                                  CLIENTNAME = data.Columns.Contains("Common_Name") ? bllBase.String(_dr[("Common_Name")], true) ?? StringTable.GetString(8730) : "",
                                  CLIENTCODE = data.Columns.Contains("Client_Code") ? bllBase.String(_dr[("Client_Code")], true) ?? StringTable.GetString(8730) : "",
                                  CTERMINAL = data.Columns.Contains("cTerminal") ? bllBase.String(_dr[("cTerminal")], true) ?? StringTable.GetString(8730) : "",
                                  ADDRESS1 = data.Columns.Contains("ADDRESS1") ? bllBase.String(_dr[("ADDRESS1")], true) ?? StringTable.GetString(8730) : "",
                                  ADDRESS2 = data.Columns.Contains("ADDRESS2") ? bllBase.String(_dr[("ADDRESS2")], true) ?? StringTable.GetString(8730) : "",
                                  ADDRESS3 = data.Columns.Contains("ADDRESS3") ? bllBase.String(_dr[("ADDRESS3")], true) ?? StringTable.GetString(8730) : "",
                                  COUNTRY = data.Columns.Contains("COUNTRY") ? bllBase.StringWithoutTrim(_dr[("COUNTRY")], true) ?? StringTable.GetString(8730) : "",
                                  STATE = data.Columns.Contains("STATE") ? bllBase.String(_dr[("STATE")], true) ?? StringTable.GetString(8730) : "",
                                  CITY = data.Columns.Contains("CITY") ? bllBase.String(_dr[("CITY")], true) ?? StringTable.GetString(8730) : "",
                                  PINCODE = bllBase.Int32(_dr[("PINCODE")]),
                                  ISDSTDNO = data.Columns.Contains("ISDSTDNO") ? bllBase.StringWithoutTrim(_dr[("ISDSTDNO")], true) ?? StringTable.GetString(8730) : "",
                                  TEL1 = data.Columns.Contains("Comm_Ph1") ? bllBase.StringWithoutTrim(_dr[("Comm_Ph1")], true) ?? StringTable.GetString(8730) : "",
                                  TEL2 = data.Columns.Contains("Comm_Ph2") ? bllBase.StringWithoutTrim(_dr[("Comm_Ph2")], true) ?? StringTable.GetString(8730) : "",
                                  TEL3 = data.Columns.Contains("Comm_Ph3") ? bllBase.StringWithoutTrim(_dr[("Comm_Ph3")], true) ?? StringTable.GetString(8730) : "",
                                  CEMAIL = data.Columns.Contains("CEMAIL") ? bllBase.StringWithoutTrim(_dr[("CEMAIL")], true).EndsWith(StringTable.GetString(31421))!=true? bllBase.String(_dr[("CEMAIL")], true) ?? StringTable.GetString(8730) : bllBase.String(_dr[("CEMAIL")], true).Substring(0, bllBase.String(_dr[("CEMAIL")], true).Length - 1) : "",
                                  CEMAILCC = data.Columns.Contains("CEMAILCC") ? bllBase.String(_dr[("CEMAILCC")], true).EndsWith(StringTable.GetString(31421)) != true ? bllBase.String(_dr[("CEMAILCC")], true) ?? StringTable.GetString(8730) : bllBase.String(_dr[("CEMAILCC")], true).Substring(0, bllBase.String(_dr[("CEMAILCC")], true).Length - 1) : "",
                                  CEMAILBCC = data.Columns.Contains("CEMAILBCC") ? bllBase.String(_dr[("CEMAILBCC")], true).EndsWith(StringTable.GetString(31421)) != true ? bllBase.String(_dr[("CEMAILBCC")], true) ?? StringTable.GetString(8730) : bllBase.String(_dr[("CEMAILBCC")], true).Substring(0, bllBase.String(_dr[("CEMAILBCC")], true).Length - 1) : "",
                                  FAX = data.Columns.Contains("FAX") ? bllBase.StringWithoutTrim(_dr[("FAX")], true) ?? StringTable.GetString(8730) : "",
                                  MOBILE = data.Columns.Contains("MOBILE") ? bllBase.StringWithoutTrim(_dr[("MOBILE")], true) ?? StringTable.GetString(8730) : "",
                                  PAGER = data.Columns.Contains("PAGER") ? bllBase.String(_dr[("PAGER")], true) ?? StringTable.GetString(8730) : "",
                                  cMobileFamilyrelan = data.Columns.Contains("cMobileFamilyrelan") ? bllBase.String(_dr[("cMobileFamilyrelan")], true) ?? StringTable.GetString(8730) : "",
                                  cEmailFamilyreln = data.Columns.Contains("cEmailFamilyreln") ? bllBase.String(_dr[("cEmailFamilyreln")], true) ?? StringTable.GetString(8730) : "",
                                  FTPDIR = data.Columns.Contains("FTPDIR") ? bllBase.String(_dr[("FTPDIR")], true) ?? StringTable.GetString(8730) : "",
                                  REFERREDBY = data.Columns.Contains("REFERREDBY") ? bllBase.String(_dr[("REFERREDBY")], true) ?? StringTable.GetString(8730) : "",
                                  CORADDRESS1 = data.Columns.Contains("CORADDRESS1") ? bllBase.String(_dr[("CORADDRESS1")], true) ?? StringTable.GetString(8730) : "",
                                  CORADDRESS2 = data.Columns.Contains("CORADDRESS2") ? bllBase.String(_dr[("CORADDRESS2")], true) ?? StringTable.GetString(8730) : "",
                                  CORADDRESS3 = data.Columns.Contains("CORADDRESS3") ? bllBase.String(_dr[("CORADDRESS3")], true) ?? StringTable.GetString(8730) : "",
                                  CORCOUNTRY = data.Columns.Contains("CORCOUNTRY") ? bllBase.String(_dr[("CORCOUNTRY")], true) ?? StringTable.GetString(8730) : "",
                                  CORSTATE = data.Columns.Contains("CORSTATE") ? bllBase.String(_dr[("CORSTATE")], true) ?? StringTable.GetString(8730) : "",
                                  CORCITY = data.Columns.Contains("CORCITY") ? bllBase.String(_dr[("CORCITY")], true) ?? StringTable.GetString(8730) : "",
                                  CORPINCODE = BLLConverter.GetInt32(_dr, "CORPINCODE"),
                                  CorreTel1 = data.Columns.Contains("CorreTel1") ? bllBase.StringWithoutTrim(_dr[("CorreTel1")], true) ?? StringTable.GetString(8730) : "",
                                  ICCORREISD = data.Columns.Contains("ICCORREISD") ? bllBase.StringWithoutTrim(_dr[("ICCORREISD")], true) ?? StringTable.GetString(8730) : "",
                                  LNSAMEPASPER = BLLConverter.GetInt32(_dr, "LNSAMEPASPER"),
                                  CorrAddressproofdesc = data.Columns.Contains("CorrAddressproofdesc") ? bllBase.String(_dr[("CorrAddressproofdesc")], true) ?? StringTable.GetString(8730) : "",
                                  PerAddressproofdesc = data.Columns.Contains("PerAddressproofdesc") ? bllBase.String(_dr[("PerAddressproofdesc")], true) ?? StringTable.GetString(8730) : "",
                                  CorrAddressproofrefid = data.Columns.Contains("CorrAddressproofrefid") ? bllBase.String(_dr[("CorrAddressproofrefid")], true) ?? StringTable.GetString(8730) : "",
                                  PerAddressproofrefid = data.Columns.Contains("PerAddressproofrefid") ? bllBase.String(_dr[("PerAddressproofrefid")], true) ?? StringTable.GetString(8730) : "",
                                  CorrAddproofdate = data.Columns.Contains("CorrAddproofdate") ? bllBase.DateTime(_dr[("CorrAddproofdate")]) != DateTime.MinValue ? bllBase.DateTime(_dr[("CorrAddproofdate")]) : (vdate) : (vdate),
                                  PerAddproofdate = data.Columns.Contains("PerAddproofdate") ? bllBase.DateTime(_dr[("PerAddproofdate")]) != DateTime.MinValue ? bllBase.DateTime(_dr[("PerAddproofdate")]) : (vdate) : (vdate),
                                  Uccservice = data.Columns.Contains("Uccservice") ? bllBase.String(_dr[("Uccservice")], true) ?? StringTable.GetString(8730) : StringTable.GetString(8730),
                                  nFreezeaccount = (BLLConverter.GetInt16(_dr, StringTable.GetString(540115)) == 1 ? 1 : 0) == 0 ? false : true,
                              }).ToList();
            }
            finally
            {
            }
            return collection;
        }
        /// <summary>
        /// Each row's STATE value is copied into both STATELOOKUP and CORSTATELOOKUP, so both state
        /// lists come from one table, and COUNTRYLOOKUP comes from Countrylookup. data must not be
        /// null here; only getcAddressProofCodeFromTableclient guards against a null table.
        /// </summary>
        private List<getcliaddressmodification> getStatelookupFromTableclient(DataTable data)
        {
            List<getcliaddressmodification> collection = null;
            try
            {
                collection = (from DataRow _dr in data.Rows
                              select new getcliaddressmodification
                              {
                                  STATELOOKUP = data.Columns.Contains("STATE") ? bllBase.String(_dr[("STATE")], true) ?? StringTable.GetString(8730) : "",
                                  CORSTATELOOKUP = data.Columns.Contains("STATE") ? bllBase.String(_dr[("STATE")], true) ?? StringTable.GetString(8730) : "",
                                  COUNTRYLOOKUP = data.Columns.Contains("Countrylookup") ? bllBase.String(_dr[("Countrylookup")], true) ?? StringTable.GetString(8730) : ""
                              }).ToList();
            }
            finally
            {
            }
            return collection;
        }
        /// <summary>
        /// Each row gives one state–city pair, with STATE and cityLookup copied into both the
        /// permanent and the correspondence fields so that either address can filter cities by
        /// state.
        /// </summary>
        private List<getcliaddressmodification> getCorStatelookupFromTableclient(DataTable data)
        {
            List<getcliaddressmodification> collection = null;
            try
            {
                collection = (from DataRow _dr in data.Rows
                              select new getcliaddressmodification
                              {
                                  STATELOOKUP = data.Columns.Contains("STATE") ? bllBase.String(_dr[("STATE")], true) ?? StringTable.GetString(8730) : "",
                                  CITYLOOKUP = data.Columns.Contains("cityLookup") ? bllBase.String(_dr[("cityLookup")], true) ?? StringTable.GetString(8730) : "",
                                  CORSTATELOOKUP = data.Columns.Contains("STATE") ? bllBase.String(_dr[("STATE")], true) ?? StringTable.GetString(8730) : "",
                                  CORCITYLOOKUP = data.Columns.Contains("cityLookup") ? bllBase.String(_dr[("cityLookup")], true) ?? StringTable.GetString(8730) : "",
                              }).ToList();
            }
            finally
            {
            }
            return collection;
        }
        /// <summary>
        /// Only COUNTRYLOOKUP is set on each record; every other field keeps its default.
        /// </summary>
        private List<getcliaddressmodification> getCorCityLookupFromTableclient(DataTable data)
        {
            List<getcliaddressmodification> collection = null;
            try
            {
                collection = (from DataRow _dr in data.Rows
                              select new getcliaddressmodification
                              {
                                  COUNTRYLOOKUP = data.Columns.Contains("COUNTRY") ? bllBase.String(_dr[("COUNTRY")], true) ?? StringTable.GetString(8730) : "",
                              }).ToList();
            }
            finally
            {
            }
            return collection;
        }
        /// <summary>
        /// Seven option numbers first write an option-history entry, and any other number skips
        /// straight to the search. The filter text is then built from lcFilter, and the client list
        /// is fetched, mapped and compressed. lcsubstring defaults to null and is passed on
        /// unchanged as the entered words.
        /// </summary>
        public clsZipFile getSearchMaster(int tnAngleselection, string lcFilter, int tnOptionNo, string lcsubstring = null)
        {
            try
            {
                //Method used to get the Search Master.
                DataTable vResult;
                bllCommon vBLLCommon;

                string encString;
                int returnColumns;
                string orderby, filerword;


                // Every entry shares the first and last text arguments and passes the option
                // number itself; only the second text differs per option.
                switch (tnOptionNo)
                {
                    case 1386:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(624702), 1386, StringTable.GetString(11423));
                        break;
                    case 1385:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(624870), 1385, StringTable.GetString(11423));
                        break;
                    case 1383:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(624985), 1383, StringTable.GetString(11423));
                        break;
                    case 1382:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(625108), 1382, StringTable.GetString(11423));
                        break;
                    case 1381:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(625219), 1381, StringTable.GetString(11423));
                        break;
                    case 2801:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(625349), 2801, StringTable.GetString(11423));
                        break;
                    case 2802:
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.GetString(107117), StringTable.GetString(625567), 2802, StringTable.GetString(11423));
                        break;
                }


                vResult = new DataTable();
                vBLLCommon = new bllCommon();
                filerword = string.Empty;
                string enteredWords = lcsubstring;
                returnColumns = 0;
                // encString and orderby both take the same StringTable 107743 text, and
                // returnColumns stays 0.
                encString = StringTable.GetString(107743);
                orderby = StringTable.GetString(107743);

                // Two recognised filter values map to fixed filter fragments. Any other value is
                // wrapped between fragments 626244 and 478994 after SqlText, so a filter a'b is
                // inserted as a''b.
                if (lcFilter == StringTable.GetString(65835))
                {
                    filerword = StringTable.GetString(625933);
                }
                else if (lcFilter == StringTable.GetString(196632))
                {
                    filerword = StringTable.GetString(625988);
                }
                else
                {
                    filerword = StringTable.GetString(626244) + SqlText(lcFilter) + StringTable.GetString(478994);
                }

                // The DataTable returned here is mapped into getClientlisttable records by
                // bllCommon.FillgetClientListTableSC before compression.
                vResult = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(tnAngleselection, returnColumns, orderby, encString, filerword, enteredWords, StringTable.GetString(10962), "");

                List<getClientlisttable> collection = BLL.bllCommon.FillgetClientListTableSC(vResult);

                return Compressor.Execute(collection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Convert.ToString turns a null object into an empty string, so this never returns null.
        /// Every single quote is doubled for embedding in SQL text, for example a'b becomes a''b;
        /// no other characters are changed.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
