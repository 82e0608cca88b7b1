/*
 * Reads and applies brokerage-type changes for clients. Client, exchange, book type, product and
 * brokerage-code rows come from DAL classes, are mapped into Model.modBrokTypeChange lists, and
 * are returned compressed as Model.clsZipFile. Uploaded changes arrive as a compressed serialized
 * file in the download folder, whose path GetDownloadFilePath checks. InsertBrokTypeData either
 * applies them at once through Active_method, which writes a CSV and passes it to the DAL, or
 * saves each row through SaveToTemp when a scheduler entry comes with them. Each instance keeps
 * state between calls: the shared dt table, and the XML file, table name and refresh tag that
 * Active_method sets.
 */
#region Using System

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;


#endregion

namespace BLL
{
    public class bllBrokTypeChange : BllDisposable
    {
        /// <summary>
        /// Shared working table that GetExchangeList, GetBrokTypeData and GetBrokCode overwrite;
        /// several methods declare a local dt that hides it.
        /// </summary>
        DataTable dt = new DataTable();

        /// <summary>
        /// Set by Active_method and passed to bllCommon.CreateCSVFile. When no branch there
        /// matches, these keep the values from an earlier call on this instance, or stay empty on
        /// the first call.
        /// </summary>
        string strXmlFile = string.Empty;
        string cTableName = string.Empty;
        string cTempRefreshDt = string.Empty;
        private string mStrFieldList, mStrSpecifiedList;
        /// <summary>
        /// Holds the table returned by the last Active_method call.
        /// </summary>
        DataTable mTempDt = new DataTable();
        /// <summary>
        /// The user given here goes to every DAL object this class creates, so one instance works
        /// on behalf of one user.
        /// </summary>
        public bllBrokTypeChange(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Looks up the client table name through the 'clientall' tag and fetches the client list
        /// with tcFilter as the filter value. Only code, name, branch and terminal survive the
        /// mapping before the list is compressed.
        /// </summary>
        public Model.clsZipFile BrokTypeClientlist(string tcFilter)
        {
            try
            {
                DataTable dt = new DataTable();
                bllCommon bCom = new bllCommon();
              
               
                int nselected = 23;
              
                string filterval = string.Empty;
                string userRights = "";

                Int32 nAuthenticated = 0;
                string StrQry = "";
                string strTable = "";

                strTable = bCom.GetTable("minfo", "where tAG ='clientall'");

                {
                    filterval = tcFilter;
                    dt = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(nselected, nAuthenticated, strTable, StrQry, filterval, userRights, "", "");
                }

                List<Model.modBrokTypeChange> _lstBrok = fillModBrokTypeChange(dt);

                return Compressor.Execute(_lstBrok);
            }
            catch (Exception exc)
            { throw exc; }
        }

        /// <summary>
        /// The DataRow indexer throws if any of the four columns is missing, so the DAL result must
        /// carry all of them; FillBrokCode is the lenient variant.
        /// </summary>
        private List<Model.modBrokTypeChange> fillModBrokTypeChange(DataTable dt)
        {
            List<Model.modBrokTypeChange> _lstnodCtrl = new List<Model.modBrokTypeChange>();
            _lstnodCtrl = (from dr in dt.Rows.Cast<DataRow>()
                           select new Model.modBrokTypeChange
                           {
                               cClientcode = bllBase.String(dr["cClientCode"], true),
                               cClientname = bllBase.String(dr["cClientname"], true),
                               cBranchcode  = bllBase.String(dr["cbranchcode"] ,true),
                               cTerminalcode  = bllBase.String(dr["cterminalcode"] , true),
                             

                           }).ToList();
            return _lstnodCtrl;
        }

        /// <summary>
        /// Builds four lists and packs them in a fixed order: exchanges, book types, brokerage
        /// categories, products. A caller that unpacks the container must read them in that same
        /// order.
        /// </summary>
        public Model.clsZipFile GetExchangeList(string DirFileType)
        {
            List<Model.getExchangemaster> _lstgetExchangemaster = new List<Model.getExchangemaster>();
            List<Model.Booktype> _lstBooktype = new List<Model.Booktype>();
            List<Model.modBrokTypeChange> _lstbrok = new List<Model.modBrokTypeChange>();
            List<Model.ProductMaster> _lstProduct = new List<Model.ProductMaster>();
            dt = new DAL.dalBrokTypeChange(CurrUserObj).GetExchangeList();
            _lstgetExchangemaster = bllCommon.FillgetExchangemasterSC(dt);

            // Exchange file directories are filled only when DirFileType is non-blank. Each
            // exchange is then looked up for today's date, and the out value is overwritten on
            // every pass.
            if (!string.IsNullOrWhiteSpace(DirFileType))
            {
                string FileDirectry = string.Empty;
                foreach (var item in _lstgetExchangemaster)
                {
                    item.FileDirectry = new DAL.dalMarginMoney(CurrUserObj).getExchfilename(item.CODE, DateTime.Today, DirFileType, "", "", "", out FileDirectry,0);
                }
            }

            dt = new DAL.dalBrokTypeChange(CurrUserObj).GetBookTypeList();

            dt.DefaultView.Sort = "code";
            _lstBooktype = bllCommon.FillBooktypeSC(dt);

          _lstbrok = fillBrokCategory();

            dt = new DAL.dalBrokTypeChange(CurrUserObj).GetProductList();
            _lstProduct = bllCommon.FillProductMaster(dt);

            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            lstContainer = Compressor.AddCollection(new[] { Compressor.ExeByte(_lstgetExchangemaster), Compressor.ExeByte(_lstBooktype), Compressor.ExeByte(_lstbrok), Compressor.ExeByte(_lstProduct), });

            return Compressor.Execute(lstContainer);

        }

        /// <summary>
        /// Maps every column the grid needs for the chosen option. _nApprovedBy is a display flag
        /// derived from napprovedby: a value of 1 gives "Y", and any other value, for example 0,
        /// gives "N".
        /// </summary>
        public Model.clsZipFile GetBrokTypeData(string OptName)
        {
            List<Model.modBrokTypeChange> lstbrk = new List<Model.modBrokTypeChange>();
            dt = new DAL.dalBrokTypeChange(CurrUserObj).GetBrokTypeData(OptName);
            lstbrk = (from dr in dt.Rows.Cast<DataRow>()
                      select new Model.modBrokTypeChange
                      {
                          cClientcode = bllBase.String(dr["cClientCode"], true),
                          cClientname = bllBase.String(dr["cClientname"], true),
                          CODE = bllBase.String(dr["Code"], true),
                          BookType = bllBase.String(dr["BookType"], true),
                          GroupCode = bllBase.String(dr["GroupCode"], true),
                          cBrokCategory = bllBase.String(dr["cBrokCategory"], true),
                          cBrokCode = bllBase.String(dr["cBrokCode"], true),
                          dCutOffDt = bllBase.DateTime(dr["dCutOffDt"]),
                          CPRODUCTDESCRIPTION = bllBase.String(dr["CPRODUCTDESCRIPTION"], true),
                          NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                          napprovedby = bllBase.Int32(dr["napprovedby"]),
                          _nApprovedBy = bllBase.Int32(dr["napprovedby"]) == 1 ? "Y" : "N",
                          cprocessflag = bllBase.String(dr["cprocessflag"], true),
                          nselected = bllBase.Int32(dr["nselected"]),
                          nrecordidentifier = bllBase.Int32(dr["nrecordidentifier"]),
                          cyesno = bllBase.String(dr["cyesno"], true),
                          cRemark = bllBase.String(dr["cRemark"], true)

                      }).ToList();

            return Compressor.Execute(lstbrk);
        }

        /// <summary>
        /// Fetches brokerage codes into the shared dt, then maps them with FillBrokCode.
        /// </summary>
        public Model.clsZipFile GetBrokCode()
        {
            List<Model.modBrokTypeChange> lstdata = new List<Model.modBrokTypeChange>();
            dt = new DAL.dalBrokTypeChange(CurrUserObj).getBrokarageCode();
            lstdata = FillBrokCode(dt);

            return Compressor.Execute(lstdata);
        }


        /// <summary>
        /// Each field is filled only if its column exists, otherwise "". The trailing ?? "" turns a
        /// null result from bllBase.String into "" as well, so tables with fewer columns still map
        /// without throwing.
        /// </summary>
        public List<Model.modBrokTypeChange> FillBrokCode(DataTable vDataTable)
        {
            List<Model.modBrokTypeChange> lstbrokCode = null;
            lstbrokCode = (from dr in vDataTable.Rows.Cast<DataRow>()
                           select new Model.modBrokTypeChange
                           {
                               cBrokCode = (!vDataTable.Columns.Contains("cBrokCode") ? "" : bllBase.String(dr["cBrokCode"], true)) ?? "",
                               cBrokDesc = (!vDataTable.Columns.Contains("cBrokDesc") ? "" : bllBase.String(dr["cBrokDesc"], true)) ?? "",
                               cBrokCategory = (!vDataTable.Columns.Contains("cBrokCategory") ? "" : bllBase.String(dr["cBrokCategory"], true)) ?? "",

                           }).ToList();

            return lstbrokCode;
        }

        /// <summary>
        /// Fixed list of five categories in this order; only cBrokCategory is set on each entry.
        /// </summary>
        public List<Model.modBrokTypeChange> fillBrokCategory()
        {
            List<Model.modBrokTypeChange> broktype = new List<Model.modBrokTypeChange>();

            broktype.Add(new Model.modBrokTypeChange()
            {
                cBrokCategory = "Futures"
            });
            broktype.Add(new Model.modBrokTypeChange()
            {
                cBrokCategory = "Call Options"
            });
            broktype.Add(new Model.modBrokTypeChange()
            {
                cBrokCategory = "Put Options"
            });
            broktype.Add(new Model.modBrokTypeChange()
            {
                cBrokCategory = "ETD Currency Options"
            });
            broktype.Add(new Model.modBrokTypeChange()
            {
                cBrokCategory = "ETD Currency Futrues"
            });

            return broktype;
        }

        /// <summary>
        /// The uploaded file must decompress to a List of ListContainer with at least two entries.
        /// Entry 0 holds the client rows and entry 1 the scheduler rows, and a shorter list throws
        /// on indexing.
        /// </summary>
        public Model.clsZipFile InsertBrokTypeData(string filename, string flag, string OptionName)
        {
            var _InsDataFrom = "";
            var _InsDataTo = "";
            // Only the two multiple-change options write an option-history record; other option
            // names skip it.
            if (OptionName == "Multiple Annual BrokType Changed")
            {
                _InsDataFrom = "";
                _InsDataTo = "";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.cUserName, _InsDataFrom, 1776, OptionName, "", _InsDataTo, 0, true, 1);
            }
            else if (OptionName == "Multiple One Time BrokType Changed")
            {
                _InsDataFrom = "";
                _InsDataTo = "";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.cUserName, _InsDataFrom, 1759, OptionName, "", _InsDataTo, 0, true, 1);
            }

            string cPath = string.Empty;

            DataTable dt = new DataTable();

            List<Model.modBrokTypeChange> lstresult = new List<Model.modBrokTypeChange>();


            // GetDownloadFilePath throws ArgumentException for a name that leaves the download
            // folder, so nothing is read in that case.
            var _param = Compressor.ConvertFileToByteArr(GetDownloadFilePath(filename));
            var _thcpParam = Compressor.getUncompressByteArray(_param);
            var lstData = new List<Model.ListContainer>();
            lstData = (Serialization.Server.Deserialize(_thcpParam)) as List<Model.ListContainer>;

            var _lst = (Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lstData[0].ListItem))) as List<Model.modBrokTypeChange>;
            var _ModelIequateScheduler = (Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lstData[1].ListItem))) as List<Model.ModelIequateScheduler>;

            DataTable _dtmodBrokTypeChange = XmlFileWriter.ListToDataTable(_lst);

            // With no scheduler rows the change is applied at once and dt receives the DAL result.
            // Otherwise each row is saved through SaveToTemp, which sets cRemark on the items of
            // _lst in place. dt then stays empty, the marking loop below is skipped, and those
            // remarks are what gets returned.
            if (_ModelIequateScheduler == null || _ModelIequateScheduler.Count == 0)
            {                
                dt = Active_method(flag, OptionName, _dtmodBrokTypeChange);
            }
            else if (_ModelIequateScheduler != null && _ModelIequateScheduler.Count > 0)
            {
                var temp = SaveToTemp(_lst, _ModelIequateScheduler,flag,OptionName);
            }
            // Marks each uploaded client "Defined Clients" if its code, trimmed, matches any
            // returned row, and "Un-Defined Clients" otherwise. The i == 0 pass resets every
            // non-matching remark, and later passes never downgrade a match. Example: rows A and B
            // with items A and C. Pass 0 gives A Defined and C Un-Defined; pass 1 matches neither,
            // and A keeps Defined.
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    foreach (var item in _lst)
                    {
                        if (Convert.ToString(dt.Rows[i]["cClientCode"]).Trim() == Convert.ToString(item.cClientcode).Trim())
                        {
                            item.cRemark = "Defined Clients";
                        }
                        else if (i == 0 || item.cRemark != "Defined Clients")
                        {
                            item.cRemark = "Un-Defined Clients";
                        }
                    }
                }
            }
            return Compressor.Execute(_lst);
        }

        /// <summary>
        /// The three settings chosen here feed CreateCSVFile. The annual option wins regardless of
        /// flag. Otherwise flag picks the single or one-time XML layout, and both single spellings
        /// are accepted.
        /// </summary>
        private DataTable Active_method(string flag, string cOptDesc, DataTable Dt)
        {
            string strProcess_ID = string.Empty;
            string Db_Pathdt = bllBase.getDownloadPath("");
            // A GUID in the name keeps concurrent uploads from overwriting each other's CSV. The
            // leading backslash lets the name be appended straight to the download path and also
            // passed alone to the DAL.
            string Filename = "\\BrokTypeChange" + System.Guid.NewGuid().ToString() + ".csv";

            if (cOptDesc == "Multiple Annual BrokType Changed")
            {
                strXmlFile = @"D:\LDWorkstation\Application\PROD\BrokType.xml";
                cTableName = "BrokType";
                cTempRefreshDt = "brokchange";
            }
            else
            {
                if (flag == "Single BrokType Change" || flag == "Single Broktype Change")
                {
                    strXmlFile = @"D:\LDWorkstation\Application\PROD\BrokType.xml";
                    cTableName = "BrokType";
                    cTempRefreshDt = "brokchange";
                }
                else if (flag == "Multiple One Time BrokType Changed")
                {
                    strXmlFile = @"D:\LDWorkstation\Application\PROD\BrokTypeOneTime.xml";
                    cTableName = "BrokTypeOneTime";
                    cTempRefreshDt = "brokchange";
                }
            }
            bllCommon.CreateCSVFile(Dt, "", Db_Pathdt + Filename, strXmlFile, cTableName, cTempRefreshDt, "MainPathBrok", "Counter", true, cOptDesc, "COMMA", "", false, false, "", false);
            // The DAL receives only the relative file name plus the user's file directory, so it
            // must resolve the CSV the same way CreateCSVFile wrote it.
            mTempDt = new DAL.dalBrokTypeChange(CurrUserObj).InsertBrokTypeData(Filename, flag, cOptDesc, bllCommon.filedirectory(CurrUserObj));
            return mTempDt;
        }


        /// <summary>
        /// Returns the DAL's message for the client code unchanged.
        /// </summary>
        public string ClientCodeExist(string tcClientCode)
        {
            string _msg = new DAL.dalBrokTypeChange(CurrUserObj).CheckClientCode(tcClientCode);

            return _msg;
        }

        /// <summary>
        /// Saves each row separately so one failure does not stop the rest. The result shows in
        /// each item's cRemark: the extracted error text, or "Saved". Every row uses the first
        /// scheduler entry's JobStartDate, so the scheduler list must not be empty.
        /// </summary>
        public List<Model.modBrokTypeChange> SaveToTemp(List<Model.modBrokTypeChange> mInsertList, List<Model.ModelIequateScheduler> _ModelIequateScheduler,string flag, string optionName)
        {
            string msg = string.Empty;
            DataTable dt = new DataTable();
            string _msg = string.Empty;
            try
            {
                foreach (var item in mInsertList)
                {
                    msg = string.Empty;

                    _msg = new DAL.dalBrokTypeChange(CurrUserObj).SaveToTemp(item,optionName, _ModelIequateScheduler[0].JobStartDate);

                    if (DAL.ErrorHelper.HasError(_msg, out msg))
                    {
                        _msg = "Error!";
                        item.cRemark = msg;
                    }

                    else
                    {
                        _msg = "Saved";
                        item.cRemark = _msg;
                    }
                }
            }
            catch (Exception exp)
            {
                // The exception is rethrown, with the extracted text as its message, only when
                // ErrorHelper.HasError reports an error in its text. Otherwise the list is
                // returned with the remarks set so far.
                if (DAL.ErrorHelper.HasError(exp.ToString(), out _msg))
                    throw new Exception(_msg);
            }
            return mInsertList;
        }

        /// <summary>
        /// Applies the change only when StartDate is today or earlier, and returns "" on success or
        /// a message when the date has passed the limit. UpdateBrokTypechange runs in both cases;
        /// for a future date it gets an empty list.
        /// </summary>
        public string BrokTypeChange(string OptionName, string StartDate, string flag)
        {
            string msg = string.Empty;
            Model.modBrokTypeChange Cls = new Model.modBrokTypeChange();
            List<Model.modBrokTypeChange> lstclient = new List<Model.modBrokTypeChange>();

            DataTable mdtFilteredClient = new DataTable();

            string mStrCurDate;
            DateTime mdtCurD;
            DataTable dtCmin;
            DateTime mdtOpenDate;

            // Formatting and parsing today's date drops the time of day, so the comparison below
            // is by calendar day alone.
            mStrCurDate = DateTime.Now.ToString("MM/dd/yyyy");
            mdtCurD = System.DateTime.ParseExact(mStrCurDate, "MM/dd/yyyy",
                                           new System.Globalization.CultureInfo("en-IN"));

            // The client list is fetched before StartDate is parsed. ParseExact throws
            // FormatException unless StartDate is exactly MM/dd/yyyy, and by then the DAL call has
            // already run.
            dtCmin = new DAL.dalBrokTypeChange(CurrUserObj).GetClientlist(OptionName, StartDate);
            mdtOpenDate = System.DateTime.ParseExact(StartDate, "MM/dd/yyyy",
                                           new System.Globalization.CultureInfo("en-IN"));

            // True when today is after or equal to the start date, that is, when the start date is
            // not in the future.
            if ((System.DateTime.Compare(mdtCurD, mdtOpenDate)) > 0 || System.DateTime.Compare(mdtOpenDate, mdtCurD) == 0)
            {
                mdtFilteredClient = Active_method(flag, OptionName, dtCmin);

                foreach (DataRow dr in dtCmin.Rows)
                {
                    // cRemark first holds the row's user name. The marking loop below replaces it
                    // on pass 0, but only when mdtFilteredClient has rows.
                    Cls = new Model.modBrokTypeChange()
                    {
                        cClientcode = dr["cClientcode"].ToString(),
                        cBrokCategory = dr["cBrokCategory"].ToString(),
                        CODE = dr["BookType"].ToString(),
                        GroupCode = dr["GroupCode"].ToString(),
                        cBrokCode = dr["cBrokCode"].ToString(),
                        NPRODUCTCODE = Convert.ToInt32(dr["nProductCode"]),
                        dDate = dr["dDate"].ToString(),
                        cRemark = dr["cUserName"].ToString()
                    };
                    lstclient.Add(Cls);
                }
                // Same marking rule as in InsertBrokTypeData: a client is Defined if it matched
                // any returned row, and Un-Defined otherwise.
                if (mdtFilteredClient.Rows.Count > 0)
                {
                    for (int i = 0; i < mdtFilteredClient.Rows.Count; i++)
                    {
                        foreach (var item in lstclient)
                        {
                            if (Convert.ToString(mdtFilteredClient.Rows[i]["cClientCode"]).Trim() == Convert.ToString(item.cClientcode).Trim())
                            {
                                item.cRemark = "Defined Clients";
                            }
                            else if (i == 0 || item.cRemark != "Defined Clients")
                            {
                                item.cRemark = "Un-Defined Clients";
                            }
                        }
                    }
                }
            }
            else
                msg = "Processing Date is Over!";
            new DAL.dalBrokTypeChange(CurrUserObj).UpdateBrokTypechange(lstclient, StartDate);
            return msg;
        }



        /// <summary>
        /// The file decompresses to a serialized List of modBrokTypeChange. The DAL fills in client
        /// details for those rows, and the result is returned compressed.
        /// </summary>
        public Model.clsZipFile GetClientNamelist(string tcFilename)
        {
            var Param = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcFilename));
            var mParam = Compressor.getUncompressByteArray(Param);
            List<Model.modBrokTypeChange> _lst = new List<Model.modBrokTypeChange>();

            _lst = (Serialization.Server.Deserialize(mParam)) as List<Model.modBrokTypeChange>;
            List<Model.modBrokTypeChange> _lsteq = Serialization.Server.Deserialize(mParam) as List<Model.modBrokTypeChange>;

            List<Model.modBrokTypeChange> _lstresult;

            _lstresult = new List<Model.modBrokTypeChange>();
            _lstresult = new DAL.dalBrokTypeChange(CurrUserObj).GetDetailsfromimport(_lsteq);

            return Compressor.Execute(_lstresult);
        }

        /// <summary>
        /// Joins basePath and fileName by plain concatenation, so the separator between them has to
        /// come from one side. The name is rejected if any segment is made only of dots and is at
        /// least two characters long, such as "..". It is also rejected if the resolved path does
        /// not lie strictly inside the base folder; the base folder itself fails because a
        /// separator must follow it. Example: "\\a.bin" passes, "\\x\\..\\y" throws.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath("");
            string fullPath = basePath + fileName;
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd('\\', '/');
            string fileFull = Path.GetFullPath(string.IsNullOrEmpty(fullPath) ? "." : fullPath);
            bool hasParentSegment = (fileName ?? string.Empty).Split('\\', '/')
                .Any(s => s.Trim().Length >= 2 && s.Trim().Trim('.').Length == 0);
            if (hasParentSegment || !fileFull.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            return fullPath;
        }

    }
}
