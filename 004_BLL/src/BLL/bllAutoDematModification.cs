/*
 * Serves a demat modification screen by loading client or scrip pick lists, trades open for
 * editing, DP code and ID rows, direct client rows, single client details and the product master,
 * and by saving an edited trade list. Every read follows one path: a data-access call returns a
 * DataTable, a private or static mapper turns its rows into a Model list, and Compressor.Execute
 * packs that list into a clsZipFile for the caller. The methods share the dalObjAutoDematMod
 * field, which each one fills with a fresh data-access object built for CurrUserObj and then
 * clears through ReleaseResource. Trades for edit are fetched only after every supplied record has
 * passed its lock check and the client filter has been checked against the database.
 */
using System;
using System.Data;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Security.Cryptography;
using System.Data.Common;
using System.Windows.Forms;
using Model;
using DAL;
using BLL;

namespace BLL
{
    /// <summary>
    /// Holds the user for all data access and at most one dalAutoDematModification at a time.
    /// Because each method writes the same field, calls on one instance must not overlap.
    /// </summary>
    public class bllAutoDematModification : BllDisposable
    {
        Model.modUser currUserObj;
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Set at the start of a call and disposed and set to null by ReleaseResource, so between
        /// calls it is normally null.
        /// </summary>
        private dalAutoDematModification dalObjAutoDematMod = null;

        /// <summary>
        /// Disposes only when the field holds an object and always sets it to null, so a second
        /// call, or a call before any object exists, does nothing.
        /// </summary>
        private void ReleaseResource()
        {
            if (dalObjAutoDematMod != null)
                dalObjAutoDematMod.Dispose();
            dalObjAutoDematMod = null;
        }

        /// <summary>
        /// Only stores the user. No data-access object is made until a method needs one.
        /// </summary>
        public bllAutoDematModification(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        //Client List for Top Grid When Selecting Payout
        public Model.clsZipFile getAutoDematModiCllist(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter = "")
        {
            //fill clientlist for Transfers
            int clSortSeq;
            // Fixed arguments for getClientlisttable. Only clAngle ever changes, to 2 in the
            // branch that is not NEWSELECTION, while sort 0, empty code, "CNAME" and an empty
            // client filter are always passed as they stand.
            byte clAngle;
            string clClientCode, clClientName, clClientFilter;
            DataTable dtAutoDematModi = new DataTable();

            clAngle = 1;
            clSortSeq = 0;
            clClientCode = "";
            clClientName = "CNAME";
            clClientFilter = "";

            string tcCashstrng = string.Empty;
            string tcFostrng = string.Empty;
            string lcFilterCll = string.Empty;
            List<Model.ListContainer> loListContagainer = new System.Collections.Generic.List<Model.ListContainer>();

            DataSet dsPayoutDetails = new DataSet();
            DataTable dtPayoutData = new DataTable();
            // Made before the try so that the finally block releases it on both return and throw.
            dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
            try
            {
                // Exact, case-sensitive compare. Any other CalledFrom, null included, takes the
                // scrip branch, which calls with angle 2 and maps only code and name.
                if (CalledFrom == "NEWSELECTION")
                {
                    // The whole filter text goes inside a LIKE on CFOPEN, with each single quote
                    // doubled, so O'X becomes O''X.
                    if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains("NOTSUSPENDED"))
                        lcFilterCll = " And CFOPEN like '" + lcFilter.Replace("'", "''") + "' ";

                    // This assigns rather than appends, so a filter holding both markers keeps
                    // only the DCLOSEDATE condition. Filter text with neither marker adds no
                    // condition in this branch.
                    if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains("NOTINACTIVE"))
                        lcFilterCll = " And DCLOSEDATE>Getdate() ";

                    dtAutoDematModi = dalObjAutoDematMod.getClientlisttable(clAngle, clSortSeq, clClientCode, clClientName, tcCashstring, tcFostring, clClientFilter, lcFilterCll);

                    List<Clientlist> clientcontainer = FillClientListFromDataTable(dtAutoDematModi);
                    // The client list is compressed to bytes and becomes the only item in the
                    // container list.
                    loListContagainer.Add(new ListContainer { ListItem = Compressor.ExeByte(clientcontainer, "") });
                    // The bytes already hold the data, so the list is released before the outer
                    // compression.
                    DisposeGenericList(ref clientcontainer);
                }
                else
                {
                    clAngle = 2;
                    // Here lcFilter reaches the data layer unchanged, with no marker handling or
                    // quote doubling.
                    dtAutoDematModi = dalObjAutoDematMod.getClientlisttable(clAngle, clSortSeq, clClientCode, clClientName, tcCashstring, tcFostring, clClientFilter, lcFilter);

                    List<Scriplistcheck> scripdetltrdfrmodi = FillScriplistcheckListFromDataTable(dtAutoDematModi);
                    loListContagainer.Add(new ListContainer { ListItem = Compressor.ExeByte(scripdetltrdfrmodi, "") });
                    DisposeGenericList(ref scripdetltrdfrmodi);
                    DisposeDataTable(ref dtAutoDematModi);
                }
                // Compresses again, this time the container list that holds the inner compressed
                // bytes.
                return Compressor.Execute(loListContagainer, true, false, "");
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseResource();
            }
        }

        /// <summary>
        /// Maps every row to a Clientlist. Each named column must exist in the table, or the
        /// DataRow indexer throws. An empty table gives an empty list.
        /// </summary>
        private List<Clientlist> FillClientListFromDataTable(DataTable dtSourceTable)
        {
            List<Model.Clientlist> objPopulateClientList = new List<Model.Clientlist>();

            objPopulateClientList = (from objRow in dtSourceTable.Rows.Cast<DataRow>()
                                     select new Model.Clientlist
                                     {
                                         CLIENTCODE = bllBase.String(objRow["CCODE"]),
                                         CLIENTNAME = bllBase.String(objRow["CNAME"]),
                                         BRCODE = bllBase.String(objRow["CBRCODE"]),
                                         FAMILY = bllBase.String(objRow["CFAMILY"]),
                                         SUBFAMILY = bllBase.String(objRow["CSUBFAMILY"]),
                                         SUBCODE = bllBase.String(objRow["CSUBCODE"]),
                                         CTERMCODE = bllBase.String(objRow["CTERMCODE"]),
                                         DEALERCODE = bllBase.String(objRow["CDEALERCODE"]),
                                         CINTRODUCERCODE = bllBase.String(objRow["CINTRODUCERCODE"]),
                                         CTEAMLEADER = bllBase.String(objRow["CTEAMLEADER"]),
                                         CRELATIONSHIPCODE = bllBase.String(objRow["CRELATIONSHIPCODE"])
                                     }).ToList();
            return objPopulateClientList;
        }

        /// <summary>
        /// Reads only CCODE and CNAME. The code goes through StringWithoutTrim while the name goes
        /// through String.
        /// </summary>
        private List<Scriplistcheck> FillScriplistcheckListFromDataTable(DataTable dtSourceTable)
        {
            List<Model.Scriplistcheck> objPopulateScriplist = new List<Model.Scriplistcheck>();
            objPopulateScriplist = (from ObjRow in dtSourceTable.Rows.Cast<DataRow>()
                                    select new Model.Scriplistcheck
                                    {
                                        CSCRIPCODE = bllBase.StringWithoutTrim(ObjRow["CCODE"]),
                                        CSCRIPNAME = bllBase.String(ObjRow["CNAME"]),
                                    }).ToList();
            return objPopulateScriplist;
        }

        //for populating trades
        public Model.clsZipFile getAutoDemattradesforedit(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate,
            string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter,
            string tchecklockstatus)
        {
            // Works in three stages that must run in order. It lock-checks each record in
            // tchecklockstatus, then replaces the client filter with codes the database confirms,
            // and only then loads trades with angle 1 and compresses them.
            dalLDClassLibrary dalObjTmpUsrLck;
            int lcUpdStatus = 0;
            // Markers are stripped and placeholders become the configured column and row
            // separators. This must happen before the Split below, which splits only on those
            // separators.
            tchecklockstatus = tchecklockstatus.Replace("[*--#--*]", "");
            tchecklockstatus = tchecklockstatus.Replace("#SEPCOL#", FormUIGlobals.g_strSeperatorChar_Col);
            tchecklockstatus = tchecklockstatus.Replace("[&##&]", FormUIGlobals.g_strSeperatorChar_Row);
            tchecklockstatus = tchecklockstatus.Replace("#Equity Issue Debt Issue F&O Oth Prop#", "");

            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHER#", "");
            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHERAPPROVAL#", "");
            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHERCLOSEDMONTHS#", "");

            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHER#", "");
            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHERAPPROVAL#", "");
            tchecklockstatus = tchecklockstatus.Replace("#Payment_PAYMENTVOUCHERCLOSEDMONTHS#", "");
            // Every single quote is removed, so none reach the lock check values.
            tchecklockstatus = tchecklockstatus.Replace("'", "");

            string[] strSplitDetails = null;

            // Each row must hold at least three column parts, the third an integer. Fewer parts
            // make the index access throw and a non-numeric third part makes Convert throw. Empty
            // input gives one empty row, which also fails at the index access.
            strSplitDetails = tchecklockstatus.Split(new String[] { FormUIGlobals.g_strSeperatorChar_Row }, StringSplitOptions.None);

            foreach (string strLckUpdatprt in strSplitDetails)
            {
                string[] strListUpd = strLckUpdatprt.Split(new String[] { FormUIGlobals.g_strSeperatorChar_Col }, StringSplitOptions.None);
                dalObjTmpUsrLck = new dalLDClassLibrary(CurrUserObj);
                // A return of 0 means the record is locked. The loop stops at the first such row,
                // so later rows are not checked. Row "X|Y|12" gives the message "X-Y-12 locked by
                // Another User".
                lcUpdStatus = dalObjTmpUsrLck.checklockstatus("DEMATTRF", strListUpd[0].Trim(), strListUpd[1].Trim(),
                    Convert.ToInt32(strListUpd[2]), "DEMATMODI", DateTime.MinValue, false);
                if (lcUpdStatus == 0)
                {
                    throw new Exception((strListUpd[0].Trim() + "-" + strListUpd[1].Trim() + "-" + Convert.ToInt32(strListUpd[2]).ToString() + " locked by Another User"));
                }
            }

            // Turns "[##]"-separated codes into a quoted, comma-separated list. "A[##]B" builds
            // "'A','B',", and the trailing comma is then cut to give "'A','B'".
            if (!string.IsNullOrWhiteSpace(tcClientfilter))
            {
                string strClients = string.Empty;
                string[] Clients = null;
                Clients = tcClientfilter.Split(new String[] { "[##]" }, StringSplitOptions.None);
                foreach (string s in Clients)
                {
                    strClients = strClients + "'" + s.ToString().Replace("'", "''") + "'" + ",";
                }

                // A single empty entry builds "''," of length 3, which is not over 3, so its comma
                // stays. A single code "A" gives "'A'," of length 4, which becomes "'A'".
                if (strClients.Length > 3)
                    strClients = strClients.Substring(0, strClients.Length - 1);

                DataTable dt = new DataTable();
                dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
                dt = dalObjAutoDematMod.getClientDetails(strClients);
                // Released at once because the same field is filled again for the trade query
                // below.
                ReleaseResource();

                // The filter is rebuilt only from the first column of the returned rows, so codes
                // the database does not return are dropped. No rows at all throws.
                tcClientfilter = string.Empty;
                if (dt.Rows.Count != 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        tcClientfilter = tcClientfilter + dt.Rows[i][0].ToString() + "[##]";
                    }
                }
                else if (dt.Rows.Count == 0)
                {
                    throw (new Exception("Valid Any Client Code For Searching The Trade"));

                }
                // Cuts the trailing four-character "[##]", so "C1[##]C2[##]" becomes "C1[##]C2".
                // An empty result has already thrown, so the string is always at least four
                // characters here.
                if (tcClientfilter.Length > 3)
                    tcClientfilter = tcClientfilter.Substring(0, tcClientfilter.Length - 4);
            }

            DataTable dtDemat = new DataTable();

            int nAngle = 1;

            List<ModAutoDematModification> objAutoDematContainer = null;
            try
            {
                // The ex-cash filter is joined to the demat settlement filter with no separator.
                // Then each "CNOBILLING='C'" is rewritten to "1=1 and McettRfId.CNOBILLING='C'".
                tcDematsettlementfilter += tcExcashsettlementfilter;
                tcDematsettlementfilter = tcDematsettlementfilter.Replace("CNOBILLING='C'", "1=1 and McettRfId.CNOBILLING='C'");
                dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
                dtDemat = dalObjAutoDematMod.getDemattradesforedit(nAngle, tcDematsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository);
                objAutoDematContainer = FillAutoDematContainerFromDataTable(dtDemat);
                return Compressor.Execute(objAutoDematContainer, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseResource();
                // The list and table are released in finally, after compression, whether the query
                // succeeded or threw.
                DisposeGenericList(ref objAutoDematContainer);
                DisposeDataTable(ref dtDemat);
            }

        }

        /// <summary>
        /// Maps each trade row and marks ROWSTATE with the unchanged marker. CALLOCCODE and
        /// CINTERNALCODE are read through TryGetString and DTRANSFERDATE through
        /// GetNullableDateTime. Every other column is read directly and must exist.
        /// </summary>
        private List<ModAutoDematModification> FillAutoDematContainerFromDataTable(DataTable dtSourceTable)
        {
            List<Model.ModAutoDematModification> objAutoDematContainer = new List<Model.ModAutoDematModification>();
            objAutoDematContainer = (from objRow in dtSourceTable.Rows.Cast<DataRow>()
                                     select new ModAutoDematModification
                                     {
                                         NTRANSACTION = bllBase.Double(objRow["NTRANSACTION"]),
                                         NSUBTRANS = bllBase.Double(objRow["NSUBTRANS"]),
                                         DDTOFTRAN = bllBase.DateTime(objRow["DDTOFTRAN"]),
                                         CSCRIPCODE = bllBase.String(objRow["CSCRIPCODE"]),
                                         CEXCHCODE = bllBase.String(objRow["CEXCHCODE"]),
                                         CBOOKTYPECODE = bllBase.String(objRow["CBOOKTYPECODE"]),
                                         CBOOKTYPE = bllBase.String(objRow["CBOOKTYPE"]),
                                         NSETTLEMENT = bllBase.Int32(objRow["NSETTLEMENT"]),
                                         CSCRIPNAME = bllBase.String(objRow["CSCRIPNAME"]),
                                         CCLIENTCODE = bllBase.String(objRow["CCLIENTCODE"]),
                                         CCLIENTNAME = bllBase.String(objRow["CCLIENTNAME"]),
                                         CFAMILYCODE = bllBase.String(objRow["CFAMILYCODE"]),
                                         CBRANCHCODE = bllBase.String(objRow["CBRANCHCODE"]),
                                         CTERMCODE = bllBase.String(objRow["CTERMCODE"]),
                                         CDEALERCODE = bllBase.String(objRow["CDEALERCODE"]),
                                         CTEAMLEADER = bllBase.String(objRow["CTEAMLEADER"]),
                                         CINTRODUCERCODE = bllBase.String(objRow["CINTRODUCERCODE"]),
                                         CRELATIONSHIPCODE = bllBase.String(objRow["CRELATIONSHIPCODE"]),
                                         CSUBFAMILY = bllBase.String(objRow["CSUBFAMILY"]),
                                         CRECDEPOSITORY = bllBase.String(objRow["CRECDEPOSITORY"]),
                                         CGIVDEPOSITORY = bllBase.String(objRow["CGIVDEPOSITORY"]),
                                         CDIRCLINT = string.IsNullOrWhiteSpace(bllBase.String(objRow["CDIRCODE"])) ? "" : bllBase.String(objRow["CDIRCODE"]),
                                         CDIRNAME = bllBase.String(objRow["CDIRNAME"]),
                                         NRECQTY = bllBase.Double(objRow["NRECQTY"]),
                                         NGIVQTY = bllBase.Double(objRow["NGIVQTY"]),
                                         PERMITQTY = !bllBase.Double(objRow["NRECQTY"]).Equals(0) ? bllBase.Double(objRow["NRECQTY"]) : bllBase.Double(objRow["NGIVQTY"]),
                                         CTRANSFERFLAG = bllBase.String(objRow["CTRANSFERFLAG"]),
                                         DTRANSFERDATE = BLLConverter.GetNullableDateTime(objRow, "DTRANSFERDATE"),
                                         CDPCODE = bllBase.String(objRow["CDPCODE"]),
                                         CDPID = bllBase.String(objRow["CDPID"]),
                                         CDELETEFLAG = bllBase.String(objRow["CDELETEFLAG"]),
                                         NPRODUCTCODE = bllBase.Int32(objRow["NPRODUCTCODE"]),
                                         CPRODUCTDESCRIPTION = bllBase.String(objRow["CPRODUCTDESCRIPTION"]),
                                         NORIGINATEDFROM = bllBase.Int32(objRow["NORIGINATEDFROM"]),
                                         CDEMATSOURCE = bllBase.String(objRow["CDEMATSOURCE"]),
                                         NDEMATTRANSACT = bllBase.Double(objRow["NDEMATTRANSACT"]),
                                         CALLOCCODE = BLLConverter.TryGetString(objRow, "CALLOCCODE"),
                                         ROWSTATE = UITables.g_DMSTenPayrowUnchanged,
                                         CINTERNALCODE = BLLConverter.TryGetString(objRow, "CINTERNALCODE"),
                                         CISINCODE = bllBase.String(objRow["CISINCODE"])
                                     }).ToList();
            
            // Drops rows whose NORIGINATEDFROM is negative after mapping, so -1 is left out and 0
            // is kept.
            objAutoDematContainer = objAutoDematContainer.Where(obj => obj.NORIGINATEDFROM >= 0).ToList();


            return objAutoDematContainer;
        }


        /// <summary>
        /// Reads the .bcs counterpart of the given file from the download path, decompresses and
        /// deserializes it, writes it out as XML, and then has the data layer save it. For "x.bll"
        /// it reads "x.bcs", writes XML under base name "x", and passes "x.bll" on.
        /// </summary>
        public string setClienttradesforModi(string clTrdfrModi, string tcDematOptionType, string tcDematTransactionType, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // Replace acts on every ".bll" in the name, not just the extension.
            byte[] btArr = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath(string.Empty, false) + clTrdfrModi.Replace(".bll", ".bcs"));
            byte[] btDecompressArr = Compressor.getUncompressByteArray(btArr, "");
            btArr = null;
            string lcRetResult = string.Empty;

            // The as cast gives null when the payload is some other type, and that null goes on to
            // ListToXml.
            List<ModAutoDematModification> objDematContainer = Serialization.Server.Deserialize(btDecompressArr) as List<ModAutoDematModification>;
            btDecompressArr = null;

            // Cuts from the last dot onward. A name with no dot makes LastIndexOf return -1, and
            // Remove then throws.
            string strNewStr = clTrdfrModi.Remove(clTrdfrModi.LastIndexOf('.'));
            XmlFileWriter.ListToXml<ModAutoDematModification>(objDematContainer, strNewStr);

            dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
            string lcResult = dalObjAutoDematMod.setClienttradesforbrtrf(clTrdfrModi.Replace(".brtrf", ".bll"), tcDematOptionType, tcDematTransactionType, tdTransactionDate, tcClientCode, tcScripCode);
            ReleaseResource();

            // "NOMORE" counts as success and is never tested as an error. Any other result goes to
            // ErrorHelper.HasError and throws with the message it extracts. The raw lcResult is
            // returned, so success returns "NOMORE".
            string lcRetUpdate = lcResult == "NOMORE" ? "Record Saved Successfully" : lcResult;
            if (ErrorHelper.HasError(lcRetUpdate, out lcRetResult))
            {
                throw new Exception(lcRetResult);
            }

            return lcResult;
        }

        //To get dpcode and dpid details
        public Model.clsZipFile DpCodedpIDDepository(string tcClientCode, string tcDpCode, string tcDpid = " ")
        {
            DataTable dtAutoDematModiDp = new DataTable();
            dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
            List<ModADMDpIdDepository> objAdmdp = null;
            try
            {
                // The third argument is always empty. When the caller omits tcDpid, it is a single
                // space.
                dtAutoDematModiDp = dalObjAutoDematMod.getDpIDDepository(tcClientCode, tcDpCode, "", tcDpid);
                // Tells the mapper whether rows exist, so an empty table still yields a
                // placeholder entry.
                bool lnCount = false;
                if (dtAutoDematModiDp.Rows.Count > 0)
                    lnCount = true;

                objAdmdp = fnModAdmDpIdDep(dtAutoDematModiDp, lnCount);
                return Compressor.Execute(objAdmdp, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseResource();
                DisposeGenericList(ref objAdmdp);
                DisposeDataTable(ref dtAutoDematModiDp);
            }
        }

        //To get client details
        public Model.clsZipFile getParticularClientDetails(int vAngle, string vClientCode)
        {
            // Builds a where clause on CCLIENTCODE with single quotes doubled, or no filter when
            // the code is blank. Arguments then pass as angle, sort 0, empty account type, empty
            // name, the filter and an empty code.
            bllCommon objBllCommon = new bllCommon(); ;
            string strClientFilter = "";
            string clClientCode = "";
            int clSortSeqs = 0;
            string clClientName = "";
            string clAccountType = "";
            if (!string.IsNullOrWhiteSpace(vClientCode))
                strClientFilter = " where CCLIENTCODE='" + vClientCode.Replace("'", "''") + "'";

            DataTable loDebitCreditDt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(vAngle, clSortSeqs, clAccountType, clClientName, strClientFilter, clClientCode,
                "", "");

            // Mapping is done by the static bllCommon.FillgetClientListTableSC.
            List<getClientlisttable> objClientTable = bllCommon.FillgetClientListTableSC(loDebitCreditDt);

            return Compressor.Execute(objClientTable, true, false, "");
        }

        /// <summary>
        /// Returns mapped DP rows, or, when lnCount is false, one entry with empty CDPCODE and
        /// CDPID, so callers always get at least one element. Every column read except NPRODUCTCODE
        /// must be present.
        /// </summary>
        public static List<ModADMDpIdDepository> fnModAdmDpIdDep(DataTable loDataTable, bool lnCount)
        {
            List<Model.ModADMDpIdDepository> objCollAdmPopulate = new List<Model.ModADMDpIdDepository>();
            if (lnCount)
            {
                objCollAdmPopulate = (from objRow in loDataTable.Rows.Cast<DataRow>()
                                      select new Model.ModADMDpIdDepository
                                      {
                                          CDPCODE = bllBase.StringWithoutTrim(objRow["CDPCODE"]),
                                          CDPID = bllBase.String(objRow["CDPID"]),
                                          NPRODCODE = Convert.ToInt16(loDataTable.Columns.Contains("NPRODUCTCODE") ? BLLConverter.GetInt16(objRow, "NPRODUCTCODE") : Convert.ToInt16(0)),
                                          CRESTRICTOUTGOING = bllBase.String(objRow["CRESTRICTOUTGOING"]),
                                          CGIVDEPOSITORY = bllBase.String(objRow["CSETTLORNSDLID"]),
                                          CDEPOSITORYNAME = bllBase.String(objRow["CDEPOSITORYNAME"]),
                                          CPRODUCTDESCRIPTION = bllBase.String(objRow["CPRODUCTDESCRIPTION"]),
                                          cDefault = bllBase.String(objRow["default"]),
                                          cFirmBen = bllBase.String(objRow["firmben"]),
                                          cPayoutstatusquo = bllBase.String(objRow["payoutstatusquo"]),
                                          cExchange = bllBase.String(objRow["exchange"]),
                                          cPOA = bllBase.String(objRow["POA"]),
                                          cSelectionstring = Convert.ToString(bllBase.StringWithoutTrim(objRow["CDPCODE"]) + "[##]" + bllBase.String(objRow["CDPID"]) + "[##]" + (loDataTable.Columns.Contains("NPRODUCTCODE") ? Convert.ToInt16(BLLConverter.GetInt16(objRow, "NPRODUCTCODE")) : Convert.ToInt16(0)))
                                      }).ToList();
            }
            else
                objCollAdmPopulate.Add(new Model.ModADMDpIdDepository
                {
                    CDPCODE = "",
                    CDPID = ""
                });

            return objCollAdmPopulate;
        }

        // code to get direct client details 
        public Model.clsZipFile DirectClientDetails(string tcClientCode, string tcDirectCode)
        {
            DataTable dtAutoDematModiDir = new DataTable();
            dalObjAutoDematMod = new dalAutoDematModification(CurrUserObj);
            // There is no try here, and the field stays set after return until another method's
            // ReleaseResource clears it.
            dtAutoDematModiDir = dalObjAutoDematMod.getDirectCodeDetails(tcClientCode, tcDirectCode);
            List<ModADMDircClient> clientdetailscontainer = FillModADMDircClientFromDataTable(dtAutoDematModiDir);
            return Compressor.Execute(clientdetailscontainer, true, false, "");
        }

        /// <summary>
        /// Maps only DP code, DP ID and client name. The DP code goes through StringWithoutTrim.
        /// </summary>
        private List<ModADMDircClient> FillModADMDircClientFromDataTable(DataTable dtSourceTable)
        {
            List<Model.ModADMDircClient> objAdmdirpPopulate = new List<Model.ModADMDircClient>();
            objAdmdirpPopulate = (from objRow in dtSourceTable.Rows.Cast<DataRow>()
                                  select new Model.ModADMDircClient
                                  {
                                      CDPCODE = bllBase.StringWithoutTrim(objRow["CDPCODE"]),
                                      CDPID = bllBase.String(objRow["CDPID"]),
                                      CCLIENTNAME = bllBase.String(objRow["CCLIENTNAME"]),
                                  }).ToList();
            return objAdmdirpPopulate;
        }

        //function to get all the product details
        public Model.clsZipFile getproductdetails()
        {
            // A fresh dalLDClassLibrary loads the product master with angle 1, sort 0 and three
            // empty strings. bllCommon.FillProductMaster maps the rows.
            int clAngle = 1;
            int clSortSeq = 0;
            DataTable loProductMaster = new dalLDClassLibrary(CurrUserObj).GetProductMaster(clAngle, clSortSeq, "", "", "");
            List<ProductMaster> objProductMaster = bllCommon.FillProductMaster(loProductMaster);

            return Compressor.Execute(objProductMaster, true, false, "");
        }
    }
}
