/*
 * Turns query results held in DataTable objects into either JSON text or lists of Model objects
 * for the rest of the program. Every method is static and works only on its arguments, so none
 * shares state and they can be called in any order. DataTableToJsonObj walks rows and columns by
 * index and writes every cell as a quoted, escaped string. Each Fill method casts the rows, builds
 * one model object per row by reading named columns, and materialises the result with ToList, so
 * an empty table gives an empty list. A missing column, an unparsable number, date or boolean, or
 * a null table throws, and the exception reaches the caller because the finally blocks do nothing.
 */
using Model;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        /// <summary>
        /// Needs no setup, since every method here is static and needs no instance.
        /// </summary>
        public bllCommon()
        {
        }
        /// <summary>
        /// Builds a JSON array with one object per row, where each key is a trimmed column name and
        /// each value is the trimmed ToString text of the cell, always in quotes. Numbers and
        /// booleans therefore come out as strings, and DBNull comes out as an empty string.
        /// Example: columns Id and Name with rows (1, "A") and (2, " B ") give [ {
        /// "Id":"1","Name":"A" }, { "Id":"2","Name":"B" }  ] with exactly that spacing.
        /// </summary>
        public static string DataTableToJsonObj(DataTable tblExportable)
        {
            DataSet ds = new DataSet();

            // Merge copies the passed table's schema and rows into the new DataSet, so Tables[0]
            // below refers to that copy.
            ds.Merge(tblExportable);
            System.Text.StringBuilder JsonString = new System.Text.StringBuilder();
            // Only the row count decides between output and null. A table that has rows but no
            // columns still produces one "{  }" per row, because the column loop never runs.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                //start generating the Json
                JsonString.Append("[ ");
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    //loop the Datarow 
                    JsonString.Append("{ ");

                    // Within a row, every column except the last takes the first branch and ends
                    // its pair with a comma. The last column takes the else-if branch without one,
                    // so no object ends in a trailing comma.
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {
                        //loop the Columns 
                        if (j < ds.Tables[0].Columns.Count - 1)
                        {
                            // JavaScriptStringEncode escapes quotes, backslashes and control
                            // characters in both the name and the value, so a cell such as He said
                            // "hi" cannot end the string early. Trim runs before encoding and
                            // removes outer whitespace from names and values alike. Date and
                            // number cells are written with the current culture's ToString
                            // formatting.
                            JsonString.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(ds.Tables[0].Columns[j].ColumnName.ToString().Trim()) +
                                "\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ds.Tables[0].Rows[i][j].ToString().Trim()) + "\",");
                        }
                        else if (j == ds.Tables[0].Columns.Count - 1)
                        {
                            // This is the same pair as above, written without a comma because it
                            // closes the object.
                            JsonString.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(ds.Tables[0].Columns[j].ColumnName.ToString().Trim()) +
                                "\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(ds.Tables[0].Rows[i][j].ToString().Trim()) + "\"");
                        }
                    }
                    // The last row closes with " } " and earlier rows with " }, ", which keeps
                    // commas only between objects.
                    if (i == ds.Tables[0].Rows.Count - 1)
                    {
                        JsonString.Append(" } ");
                    }
                    else
                    {
                        JsonString.Append(" }, ");
                    }
                }

                JsonString.Append(" ]");
                return JsonString.ToString();
            }
            else
            {
                // Callers get null, not an empty array, for a table with no rows, and must check
                // for it before using the text.
                return null;
            }
        }
        /// <summary>
        /// Maps rows to SampleFiles from columns whose names mix cases, such as "Description" and
        /// "format". DataRow name lookup also finds a column whose name differs only in case, but a
        /// column absent from the table throws ArgumentException.
        /// </summary>
        public static List<Model.SampleFiles> FillSampleFiles(DataTable vDataTable)
        {
            List<Model.SampleFiles> SampleFilesList = null;
            try
            {
                // Rows.Cast<DataRow> lets LINQ project the untyped row collection. The Select runs
                // only when ToList enumerates it, still inside the try, so the first bad row stops
                // the whole conversion and no partial list is returned.
                SampleFilesList = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.SampleFiles()
                          {
                              Description = row["Description"].ToString(),
                              Format = row["format"].ToString(),
                              Name = row["name"].ToString(),
                              Path = row["path"].ToString(),
                              SasCode = row["sascode"].ToString(),
                          }
                          ).ToList();
            }
            finally
            {

            }
            return SampleFilesList;
        }
        /// <summary>
        /// SeId goes through int.Parse on the cell text. A DBNull cell, whose text is empty, or a
        /// value such as "3.0" throws FormatException. SeriesName is copied as text.
        /// </summary>
        public static List<Model.getSeriesmaster> FillgetSeriesmasterSC(DataTable vDataTable)
        {
            List<Model.getSeriesmaster> getSeriesmasterList = null;
            
            try
            {
                getSeriesmasterList = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.getSeriesmaster()
                          { SeId = int.Parse(row["SeId"].ToString()),
                              SeriesName = row["SeriesName"].ToString()
                          }
                ).ToList();
            }
            finally
            {

            }
            return getSeriesmasterList;
        }
        /// <summary>
        /// Only CId is parsed. Locked, LockedOn and the other fields stay as the cell's text, so a
        /// bit column arrives as "True" or "False" and a date arrives as current-culture text.
        /// </summary>
        public static List<Model.getClientlisttable> FillgetClientListTableSC(DataTable vDataTable)
        {
            List<Model.getClientlisttable> getClientlisttable = null;
           
            try
            {
                getClientlisttable = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.getClientlisttable()
                          {
                              CId = int.Parse(row["CId"].ToString()), ClientCode = row["ClientCode"].ToString(), ClientName = row["ClientName"].ToString(), Mobile = row["Mobile"].ToString(), Email = row["Email"].ToString(), BankId = row["BankId"].ToString(), Locked = row["Locked"].ToString(), Remarks = row["Remarks"].ToString(), Saign = row["Saign"].ToString(), LockedBy = row["LockedBy"].ToString(), LockedOn = row["LockedOn"].ToString(), LockReason = row["LockReason"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return getClientlisttable;
        }
        /// <summary>
        /// Reads the id from a column named "Cid" and parses it with int.Parse, so an empty or
        /// non-integer cell throws FormatException. All other fields are copied as text.
        /// </summary>
        public static List<Model.getClientListQTR> FillgetClientListQTRSC(DataTable vDataTable)
        {
            List<Model.getClientListQTR> getClientListQTR = null;
          
            try
            {
                getClientListQTR = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.getClientListQTR()
                          {
                              CId = int.Parse(row["Cid"].ToString()),
                              Firmname = row["Firmname"].ToString(),
                              ClientCode = row["ClientCode"].ToString(),
                              ClientName = row["ClientName"].ToString(),
                              Mobile = row["Mobile"].ToString(),
                              Email = row["Email"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return getClientListQTR;
        }
        /// <summary>
        /// Maps the lookup columns "ld-value" and "ld-desc" to AcType and AcTypename, keeping both
        /// as text and the rows in table order.
        /// </summary>
        public static List<Model.GetAcctlookup> FillgetAcctlookupTableSC(DataTable vDataTable)
        {
            List<Model.GetAcctlookup> getAcctlookup = null;
            
            try
            {
                getAcctlookup = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetAcctlookup()
                          {
                              AcType = row["ld-value"].ToString(),
                              AcTypename = row["ld-desc"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return getAcctlookup;
        }
        /// <summary>
        /// Reads the same "ld-value" and "ld-desc" columns as the account lookup and maps them to
        /// SectorValue and SectorDepName, with no sorting.
        /// </summary>
        public static List<Model.GetSectorLookup> FillGetSectorLookupTableSC(DataTable vDataTable)
        {
            List<Model.GetSectorLookup> vLstGetSectorLookup = null;
           
            try
            {
                vLstGetSectorLookup = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetSectorLookup()
                          {
                              SectorValue = row["ld-value"].ToString(),
                              SectorDepName = row["ld-desc"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }

            return vLstGetSectorLookup;

        }
        /// <summary>
        /// Unlike the one-argument overload further down, this sets SeCode to an empty string on
        /// every item. All other fields are read from the same columns as that overload.
        /// </summary>
        public static List<Model.DefaultBankDetails> FillDefaultBankmasterSC(DataTable vDataTable, Model.modUser _CurrUserObj, string DefaultSeries)
        {
            List<Model.DefaultBankDetails> vLstDefaultBankDetails = null;
            
            try
            {
                // bool.Parse accepts "True" or "False" in any case, with surrounding whitespace,
                // which is what a bit column's ToString produces. A DBNull cell gives "" and
                // throws FormatException, as does non-integer text in BId.
                vLstDefaultBankDetails = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.DefaultBankDetails()
                          {
                              BankAcCode = row["BankAcCode"].ToString(),
                              BankBranch = row["BankBranch"].ToString(),
                              BankName = row["BankName"].ToString(),
                              BeneficiaryAcCode = row["BeneficiaryAcCode"].ToString(),
                              BeneficiaryAcName = row["BeneficiaryAcName"].ToString(),
                              BId = int.Parse(row["BId"].ToString()),
                              BranchAddress = row["BranchAddress"].ToString(),
                              CountryISOCode = row["Countryiso2code"].ToString(),
                              Isdefault = bool.Parse(row["Isdefault"].ToString()),
                              LockedBy = row["LockedBy"].ToString(),
                              LockedOn = row["LockedOn"].ToString(),
                              LockReason = row["LockReason"].ToString(),
                              Locked = bool.Parse(row["Locked"].ToString()),
                              MICRCode = row["MICRCode"].ToString(),
                              SeCode = "",
                          }).ToList();
            }
            finally
            {

            }
            return vLstDefaultBankDetails;
        }
        /// <summary>
        /// All four analyst fields are copied as text, so no cell value can make this mapper throw;
        /// only a missing column can.
        /// </summary>
        public static List<Model.GetAnalystmaster> FillGetAnalystmasterTableSC(DataTable vDataTable)
        {
            List<Model.GetAnalystmaster> vGetAnalystmaster = null;
           
            try
            {
                vGetAnalystmaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetAnalystmaster()
                          {
                              Analystcode = row["AnalystCode"].ToString(),
                              AnalystName = row["AnalystName"].ToString(),
                              Type = row["Type"].ToString(),
                              RegistrationNo = row["RegistrationNo"].ToString()

                          }).ToList();
            }
            finally
            {

            }
            return vGetAnalystmaster;

        }
        /// <summary>
        /// The keys must match the query's column names exactly, apart from case. Address1 comes
        /// from "Address1", but Address2 and Address3 come from "Address_2" and "Address_3".
        /// Country comes from "Country " with a trailing space, and Locked comes from "Lock". All
        /// values stay text.
        /// </summary>
        public static List<Model.getExchangemaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<Model.getExchangemaster> getExchangemaster = null;
            
            try
            {
                getExchangemaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.getExchangemaster()
                          {
                              Exchcode = row["Exchcode"].ToString(),
                              ExchangeName = row["ExchangeName"].ToString(),
                              AddInfo = row["Addinfo"].ToString(),
                              Address1 = row["Address1"].ToString(),
                              Address2 = row["Address_2"].ToString(),
                              Address3 = row["Address_3"].ToString(),
                              Country = row["Country "].ToString(),
                              Email = row["Email"].ToString(),
                              Locked = row["Lock"].ToString(),
                              Phones = row["Phones"].ToString(),
                              Website = row["Website"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return getExchangemaster;
        }
        /// <summary>
        /// Maps ExchSeg, Booktype and Description as text, putting the Booktype column into the
        /// Booktype1 property.
        /// </summary>
        public static List<Model.Booktype> FillBooktypeSC(DataTable vDataTable)
        {
            List<Model.Booktype> getBooktype = null;
          
            try
            {
                getBooktype = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.Booktype()
                          {
                              ExchSeg = row["ExchSeg"].ToString(),
                              Booktype1 = row["Booktype"].ToString(),
                              Description = row["Description"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return getBooktype;
        }
        /// <summary>
        /// NarrId is parsed with int.Parse and fails on empty or non-integer text. NarrDesc is
        /// copied as text.
        /// </summary>
        public static List<Model.getNarrationmaster> FillgetNarrationmasterSC(DataTable vDataTable)
        {
            List<Model.getNarrationmaster> getNarration = null;
           
            try
            {
                getNarration = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.getNarrationmaster()
                          {
                              NarrId = int.Parse(row["NarrId"].ToString()),
                              NarrDesc = row["NarrDesc"].ToString()
                          }
                ).ToList();
            }
            finally
            {

            }
            return getNarration;
        }
        
        /// <summary>
        /// Copies BranchCode and Address as text, one item per row in table order.
        /// </summary>
        public static List<Model.GetBranchMaster> FillGetBranchMasterSC(DataTable vDataTable)
        {
            List<Model.GetBranchMaster> vGetBranchMasterList = null;
           
            try
            {
                vGetBranchMasterList = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetBranchMaster()
                          {
                              BranchCode = row["BranchCode"].ToString(),
                              Address = row["Address"].ToString()
                          }).ToList();
            }
            finally
            {

            }
            return vGetBranchMasterList;
        }
        /// <summary>
        /// Copies every beneficiary column as text, so only a missing column throws. The address
        /// columns are read as "Address_1" to "Address_3", and several others are read by
        /// lower-case names such as "dpname", "pan" and "vkey".
        /// </summary>
        public static List<Model.GetBenMaster> FillGetBenMasterSC(DataTable vDataTable)
        {
            List<Model.GetBenMaster> vGetBenMaster = null;
           
            try
            {
                vGetBenMaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetBenMaster()
                          {
                              Benid = row["Benid"].ToString(),
                              Address1 = row["Address_1"].ToString(),
                              Address2 = row["Address_2"].ToString(),
                              Address3 = row["Address_3"].ToString(),
                              BankAccNo = row["BankAccNo"].ToString(),
                              BankName = row["BankName"].ToString(),
                              BenType = row["BenType"].ToString(),
                              Branch = row["Branch"].ToString(),

                              City = row["City"].ToString(),
                              Country = row["Country"].ToString(),
                              DpId = row["DpId"].ToString(),
                              DpName = row["dpname"].ToString(),
                              EMail = row["EMail"].ToString(),
                              Exchid = row["Exchid"].ToString(),

                              GrpCode = row["GrpCode"].ToString(),
                              GroupName = row["groupname"].ToString(),
                              Locked = row["Locked"].ToString(),

                              Mobile = row["Mobile"].ToString(),

                              Name = row["Name"].ToString(),
                              OEMail = row["OEMail"].ToString(),
                              OSTD = row["OSTD"].ToString(),
                              Otele = row["OTele"].ToString(),
                              Pan = row["pan"].ToString(),
                              Photo = row["photo"].ToString(),
                              Pincode = row["Pincode"].ToString(),

                              Remark = row["Remark"].ToString(),
                              SebiNo = row["SebiNo"].ToString(),
                              State = row["state"].ToString(),

                              STD = row["STD"].ToString(),
                              Tele = row["Tele"].ToString(),
                              Vkey = row["vkey"].ToString(),
                              Saign = row["Saign"].ToString(),
                              Lockedon = row["LockedOn"].ToString(),
                              Lockedby = row["LockedBy"].ToString(),
                              Lockreason = row["LockReason"].ToString()
                          }).ToList();
            }
            finally
            {

            }
            return vGetBenMaster;

        }
        /// <summary>
        /// Reads the same columns as FillGetBenMasterSC plus BankAccType, IfscCode and MicrCode. A
        /// table that suits this mapper therefore also suits that one, but not the reverse, because
        /// the three extra columns must be present here.
        /// </summary>
        public static List<Model.GetBenMasterSingle> FillGetBenMasterSingleSC(DataTable vDataTable)
        {
            List<Model.GetBenMasterSingle> vGetBenMasterSingle = null;
            
            try
            {
                vGetBenMasterSingle = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetBenMasterSingle()
                          {
                              Benid = row["Benid"].ToString(),
                              Address1 = row["Address_1"].ToString(),
                              Address2 = row["Address_2"].ToString(),
                              Address3 = row["Address_3"].ToString(),
                              BankAccNo = row["BankAccNo"].ToString(),
                              BankAccType = row["BankAccType"].ToString(),
                              BankName = row["BankName"].ToString(),
                              BenType = row["BenType"].ToString(),
                              Branch = row["Branch"].ToString(),

                              City = row["City"].ToString(),
                              Country = row["Country"].ToString(),
                              DpId = row["DpId"].ToString(),
                              DpName = row["dpname"].ToString(),
                              EMail = row["EMail"].ToString(),
                              Exchid = row["Exchid"].ToString(),

                              GrpCode = row["GrpCode"].ToString(),
                              GroupName = row["groupname"].ToString(),
                              Locked = row["Locked"].ToString(),

                              Mobile = row["Mobile"].ToString(),

                              Name = row["Name"].ToString(),
                              OEMail = row["OEMail"].ToString(),
                              OSTD = row["OSTD"].ToString(),
                              Otele = row["OTele"].ToString(),
                              Pan = row["pan"].ToString(),
                              Photo = row["photo"].ToString(),
                              Pincode = row["Pincode"].ToString(),

                              Remark = row["Remark"].ToString(),
                              SebiNo = row["SebiNo"].ToString(),
                              State = row["state"].ToString(),

                              STD = row["STD"].ToString(),
                              Tele = row["Tele"].ToString(),
                              Vkey = row["vkey"].ToString(),
                              Saign = row["Saign"].ToString(),
                              Lockedon = row["LockedOn"].ToString(),
                              Lockedby = row["LockedBy"].ToString(),
                              Lockreason = row["LockReason"].ToString(),
                              IfscCode = row["IfscCode"].ToString(),
                              MICRCode = row["MicrCode"].ToString(),
                          }).ToList();

            }
            finally
            {

            }
            return vGetBenMasterSingle;
        }
        /// <summary>
        /// Copies the region code and description as text, one item per row.
        /// </summary>
        public static List<Model.GetRegionMaster> FillGetRegionMasterSC(DataTable vDataTable)
        {
            List<Model.GetRegionMaster> vGetRegionMaster = null;
          
            try
            {
                vGetRegionMaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetRegionMaster()
                          {
                              RegCode = row["RegCode"].ToString(),
                              RegDesc = row["RegDesc"].ToString()
                          }
                ).ToList();
            }
            finally
            {

            }
            return vGetRegionMaster;
        }
        /// <summary>
        /// Copies the zone code and description as text, one item per row.
        /// </summary>
        public static List<Model.GetZonalMaster> FillGetZonalMasterSC(DataTable vDataTable)
        {
            List<Model.GetZonalMaster> vGetZonalMaster = null;
          
            try
            {
                vGetZonalMaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetZonalMaster()
                          {
                              ZoneCode = row["ZoneCode"].ToString(),
                              ZoneDesc = row["ZoneDesc"].ToString()

                          }).ToList();
            }
            finally
            {

            }
            return vGetZonalMaster;

        }
        /// <summary>
        /// DateTime.Now is read again for each row inside the projection. The date part therefore
        /// comes from the clock at the moment each row is mapped, not from the data.
        /// </summary>
        public static List<Model.GetFirmMaster> FillGetFirmMasterSC(DataTable vDataTable)
        {
            List<Model.GetFirmMaster> vGetFirmMaster = null;
          
            try
            {
                // NSEFOLastOrderTime is today's short date in the current culture, then a space,
                // then the column text. A column value of "15:30" gives the date followed by "
                // 15:30". DBNull or a column the query does not select gives "", so the result then
                // ends in a single space. FirmId (the firm number GCFirmno) must be integer text, or
                // int.Parse throws FormatException.
                vGetFirmMaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetFirmMaster()
                          {
                              FirmName = row["FirmName"].ToString(),
                              FirmId = int.Parse(row["GCFirmno"].ToString()),
                              Sebino = BLLConverter.GetString(row, "SebiNo"),
                              NSEFOLastOrderTime = DateTime.Now.ToShortDateString() + " " + BLLConverter.GetString(row, "NSEFOLastOrderTime")
                          }).ToList();
            }
            finally
            {

            }
            return vGetFirmMaster;

        }
        /// <summary>
        /// Each date cell goes through ToString and then Convert.ToDateTime, both in the current
        /// culture, so a DateTime column survives the round trip but loses any fraction of a
        /// second. A DBNull cell gives "" and throws FormatException. Every row yields one
        /// FromDate/ToDate pair.
        /// </summary>
        public static List<Model.GetSetupParameters> FillGetFinancialyear(DataTable vDataTable)
        {
            List<Model.GetSetupParameters> vGetSetupParameters = null;
            
            try
            {
                vGetSetupParameters = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetSetupParameters()
                          {
                              FromDate = Convert.ToDateTime(row["FromDate"].ToString()),
                              ToDate = Convert.ToDateTime(row["ToDate"].ToString())
                          }).ToList();
            }
            finally
            {

            }
            return vGetSetupParameters;

        }
        /// <summary>
        /// Sets only Paymode on each tblld, from "ld-desc"; the other tblld properties keep their
        /// defaults.
        /// </summary>
        public static List<Model.tblld> FillPayMode(DataTable vDataTable)
        {
            List<Model.tblld> vGetSetupParameters = null;
           
            try
            {
                vGetSetupParameters = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.tblld()
                          {
                              Paymode = row["ld-desc"].ToString(),
                          }).ToList();
            }
            finally
            {

            }
            return vGetSetupParameters;

        }
        /// <summary>
        /// Has the same shape as FillPayMode but puts "ld-desc" into FirmBank, so the two lists
        /// hold tblld items with different properties set.
        /// </summary>
        public static List<Model.tblld> FillGetFirmBank(DataTable vDataTable)
        {
            List<Model.tblld> vGetSetupParameters = null;
           
            try
            {
                vGetSetupParameters = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.tblld()
                          {
                              FirmBank = row["ld-desc"].ToString(),
                          }).ToList();
            }
            finally
            {

            }
            return vGetSetupParameters;

        }
        /// <summary>
        /// Copies every field as text, including TradingEnableDateTo, which arrives formatted in
        /// the current culture if it is a date column. ActCode comes from the "accountcode" column
        /// and DpTypeS from "dptype".
        /// </summary>
        public static List<Model.LoginFirmSeleSC> FillLoginFirmSeleSC(DataTable vDataTable)
        {
            List<Model.LoginFirmSeleSC> vDealerRightsSP = null;
            
            try
            {
                vDealerRightsSP = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.LoginFirmSeleSC()
                          {
                              Exchseg = row["exchseg"].ToString(),
                              CPcode = row["cpcode"].ToString(),
                              Pan = row["pan"].ToString(),
                              DpTypeS = row["dptype"].ToString(),
                              DpId = row["dpid"].ToString(),
                              DpName = row["dpname"].ToString(),
                              Address1 = row["address_1"].ToString(),
                              Address2 = row["address_2"].ToString(),
                              Address3 = row["address_3"].ToString(),
                              City = row["city"].ToString(),
                              Pincode = row["pincode"].ToString(),
                              State = row["state"].ToString(),
                              Country = row["country"].ToString(),
                              CBillFlag = row["cbillflag"].ToString(),
                              ActCode = row["accountcode"].ToString(),
                              TradingEnableDateTo = row["TradingEnableDateTo"].ToString()
                          }
                          ).ToList();
            }
            finally
            {

            }
            return vDealerRightsSP;
        }
        /// <summary>
        /// Reads the same columns as FillDefaultBankmasterSC but builds BankDetails and reads
        /// MICRCode from "MicrCode". BId must be integer text, and Isdefault and Locked must be
        /// "True" or "False", or the call throws FormatException.
        /// </summary>
        public static List<Model.BankDetails> FillBankmasterSC(DataTable vDataTable)
        {
            List<Model.BankDetails> vBankDetails = null;
            
            try
            {
                vBankDetails = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.BankDetails()
                          {
                              BankAcCode = row["BankAcCode"].ToString(),
                              BankBranch = row["BankBranch"].ToString(),
                              BankName = row["BankName"].ToString(),
                              BeneficiaryAcCode = row["BeneficiaryAcCode"].ToString(),
                              BeneficiaryAcName = row["BeneficiaryAcName"].ToString(),
                              BId = int.Parse(row["BId"].ToString()),
                              BranchAddress = row["BranchAddress"].ToString(),
                              CountryISOCode = row["Countryiso2code"].ToString(),
                              Isdefault = bool.Parse(row["Isdefault"].ToString()),

                              LockedBy = row["LockedBy"].ToString(),
                              LockedOn = row["LockedOn"].ToString(),
                              LockReason = row["LockReason"].ToString(),
                              Locked = bool.Parse(row["Locked"].ToString()),
                              MICRCode = row["MicrCode"].ToString(),
                          }).ToList();
            }
            finally
            {

            }
            return vBankDetails;
        }
        /// <summary>
        /// Produces the same items as the three-argument overload, except that SeCode is not
        /// assigned and keeps whatever the DefaultBankDetails type starts with.
        /// </summary>
        public static List<Model.DefaultBankDetails> FillDefaultBankmasterSC(DataTable vDataTable)
        {
            List<Model.DefaultBankDetails> vLstDefaultBankDetails = null;
            
            try
            {
                vLstDefaultBankDetails = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.DefaultBankDetails()
                          {
                              BankAcCode = row["BankAcCode"].ToString(),
                              BankBranch = row["BankBranch"].ToString(),
                              BankName = row["BankName"].ToString(),
                              BeneficiaryAcCode = row["BeneficiaryAcCode"].ToString(),
                              BeneficiaryAcName = row["BeneficiaryAcName"].ToString(),
                              BId = int.Parse(row["BId"].ToString()),
                              BranchAddress = row["BranchAddress"].ToString(),
                              CountryISOCode = row["Countryiso2code"].ToString(),
                              Isdefault = bool.Parse(row["Isdefault"].ToString()),
                              LockedBy = row["LockedBy"].ToString(),
                              LockedOn = row["LockedOn"].ToString(),
                              LockReason = row["LockReason"].ToString(),
                              Locked = bool.Parse(row["Locked"].ToString()),
                              MICRCode = row["MICRCode"].ToString(),
                          }).ToList();
            }
            finally
            {

            }
            return vLstDefaultBankDetails;
        }

        public static List<Model.GetProductMaster> FillGetProductMasterSC(DataTable vDataTable)
        {
            List<Model.GetProductMaster> vLstGetProductMaster = null;
            
            try
            {
                // Sorts by ProdDesc with the default string comparer, which is culture-sensitive.
                // OrderBy is stable, so equal descriptions keep table order. The columns here are
                // "ld-Value" and "ld-Description", not the "ld-desc" used by the other lookups.
                vLstGetProductMaster = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.GetProductMaster()
                          {
                              ProdCode = row["ld-Value"].ToString(),
                              ProdDesc = row["ld-Description"].ToString()
                          }
                          ).OrderBy(oex=>oex.ProdDesc)
                          .ToList();
            }
            finally
            {

            }
            return vLstGetProductMaster;
        }
        public static List<Model.Purposecode> FillPurposecode(DataTable vDataTable)
        {
            List<Model.Purposecode> Purposecodes = null;
            
            try
            {
                // PurOrder is kept as text, but the sort converts it with Convert.ToInt32 to give
                // numeric order. For example, "10", "2", "1" sort as 1, 2, 10, where a text sort
                // would give 1, 10, 2. An empty or non-integer order cell throws FormatException
                // when ToList runs the sort.
                Purposecodes = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.Purposecode()
                          {
                              
                              PurCode = row["ld-Value"].ToString(),
                              PurDesc = row["ld-Description"].ToString(),
                              PurOrder = row["ld-order"].ToString()
                          }
                          ).OrderBy(Order=>Convert.ToInt32(Order.PurOrder)).
                          ToList();
            }
            finally
            {

            }
            return Purposecodes;
        }
        /// <summary>
        /// Builds one Search item per row with only BillNo set, parsed from the "Billno" column. An
        /// empty cell throws FormatException.
        /// </summary>
        public static List<Model.Search> FillSearchSC(DataTable vDataTable)
        {
            List<Model.Search> vSearch = null;
            
            try
            {
                vSearch = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.Search() { BillNo = int.Parse(row["Billno"].ToString()) }).ToList();
            }
            finally
            {

            }
            return vSearch;
        }
        
        public static List<Model.PersonalBalGrid> FillExchPersonalBalSC(DataTable vDataTable)
        {
            List<Model.PersonalBalGrid> vPersonalBal = null;
           
            try
            {
                // Opbal, Tranamt and Clbal go through Double.Parse in the current culture, so
                // "1234.50" reads as 1234.5 where the decimal separator is a period. Hold and
                // Repledge go through int.Parse and need whole-number text: a cell of "5" works,
                // while "5.00" or an empty DBNull cell throws FormatException.
                vPersonalBal = vDataTable.Rows.Cast<DataRow>().Select(
                          row => new Model.PersonalBalGrid()
                          {
                              Exchseg = row["exchseg"].ToString(),
                              Cpcode = row["cpcode"].ToString(),
                              Clienttype = row["clienttype"].ToString(),
                              Dpid = row["dpid"].ToString(),
                              Accountcode = row["accountcode"].ToString(),
                              Accname = row["accname"].ToString(),
                              Opbal = Double.Parse(row["opbal"].ToString()),
                              Tranamt = Double.Parse(row["tranamt"].ToString()),
                              Clbal = Double.Parse(row["clbal"].ToString()),
                              Description = row["description"].ToString(),
                              Hold = int.Parse(row["Hold"].ToString()),
                              Repledge = int.Parse(row["repledge"].ToString())

                          }).ToList();
            }
            finally
            {

            }
            return vPersonalBal;
        }
    }
}
