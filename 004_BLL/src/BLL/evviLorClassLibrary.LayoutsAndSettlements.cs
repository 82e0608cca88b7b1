/*
 * Serves a business layer for menu history, client and master look-ups, letter layouts and
 * settlement masters. Each public method puts a new data-access object in the shared dataAccess
 * field, calls one or more of its queries, and passes the result on. Table results are mapped into
 * typed lists through bllCommon, then serialized and compressed into a clsZipFile by Compressor.
 * Methods that return several lists first serialize each list and wrap the parts into a
 * ListContainer collection, so the receiver must read the parts in the same order. Layout saves
 * and updates go the other way: they read a compressed file from the download path and deserialize
 * it before the data layer stores it. Most methods release dataAccess and dispose their tables and
 * lists in a finally block, so cleanup runs both on return and on exception.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;
using System.Web.Configuration;
using System.IO.Compression;
using System.Transactions;

namespace BLL
{
    #region MyClass
    public partial class evviLorClassLibrary : BllDisposable
    {
        /// <summary>
        /// Records a menu visit: looks up the menu's title and parent from a numeric id, builds a
        /// display string from the title and the vState pieces, and hands both to the data layer's
        /// OptionHistory with fixed defaults.
        /// </summary>
        public void OptionHistoryBase(string vMenuName, string vState)
        {
            // The id is the first match of a string-table pattern in vMenuName; when nothing
            // matches, Value is empty and int.Parse throws FormatException before any data access
            // is created.
            int aspUniqueId = int.Parse(Regex.Match(vMenuName, Reports.StringTable.Get(28799)).Value);

            dataAccess = new dalLDClassLibrary(CurrUserObj);
            DataTable dataTable = null;

            try
            {
                // An id of zero or less skips both the lookup and the history write, so the call
                // does nothing beyond the cleanup in finally.
                if (aspUniqueId > 0)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append(Reports.StringTable.Get(28806));
                    // Firm number and user name have each single quote doubled so they stay inside
                    // their quoted literals in the formatted SQL; a null value passes through ?.
                    // as null, which AppendFormat writes as an empty string.
                    StringBuilder rs = stringBuilder.AppendFormat(Reports.StringTable.Get(28911),
                        Convert.ToString(CurrUserObj.FirmNumber)?.Replace("'", "''"), Convert.ToString(CurrUserObj.UserName)?.Replace("'", "''"), aspUniqueId);
                    dataTable = dataAccess.LD_DataTable(stringBuilder.ToString());
                    // No row means no history entry, and the method returns without error.
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        string mainMenu = string.Empty;
                        // Column 0 of the first row is the menu title and column 1 the parent
                        // menu, both trimmed; any further rows are ignored.
                        string menuTitle = Convert.ToString(dataTable.Rows[0][0]).Trim();

                        // vState is cut by a string-table pattern and the pieces are rejoined with
                        // another separator, all enclosed between two fixed strings after the
                        // title; for pieces x and y the result is title + opening text + x +
                        // separator + y + closing text.
                        string[] source = Regex.Split(vState, Reports.StringTable.Get(29053));
                        if (source != null && source.Any())
                        {
                            mainMenu = menuTitle + Reports.StringTable.Get(29084) + string.Join(Reports.StringTable.Get(8730), source) + Reports.StringTable.Get(29111);
                        }
                        else
                        {
                            mainMenu = menuTitle + Reports.StringTable.Get(29084) + vState + Reports.StringTable.Get(29111);
                        }

                        string parentMenu = Convert.ToString(dataTable.Rows[0][1]).Trim();
                        // The write gets its own data-access object, which replaces the one the
                        // lookup used in the shared field.
                        dataAccess = new dalLDClassLibrary(CurrUserObj);

                        // The operation type comes from the string table; exchange and book type
                        // are empty, settlement is 0, session kill is on and the access source is
                        // 1.
                        dataAccess.OptionHistory(parentMenu, mainMenu, aspUniqueId, Reports.StringTable.Get(11423), "", "", 0, true, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether the lookup succeeded, found nothing or threw.
                ReleaseDataAccess();
                DisposeDataTable(ref dataTable);
            }
        }

        /// <summary>
        /// Passes every argument straight to the data layer; the defaults shown apply when a caller
        /// leaves them out.
        /// </summary>
        public void OptionHistory(string MainMenu, string MenuName, int nAspUniqueid, string OperationType = "V", string Exchange = "", string Booktypecode = "", int Settlement = 0, bool KillSession = true, int nAccessFrom = 1)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.OptionHistory(MainMenu, MenuName, nAspUniqueid, OperationType, Exchange, Booktypecode, Settlement, KillSession, nAccessFrom);
            ReleaseDataAccess();
        }

        /// <summary>
        /// Returns the client list for the given selection, packed as a one-part container, so the
        /// receiver unpacks a single list.
        /// </summary>
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dataTable = null;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            List<getClientlisttable> dataTypeList = null;
            List<ListContainer> saveColl = null;
            try
            {
                dataTable = dataAccess.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend);
                // OrderBy is stable, so clients with equal Shortname keep the order in which the
                // data layer returned them.
                dataTypeList = (from a in bllCommon.FillgetClientListTableSC(dataTable)
                                orderby a.Shortname
                                select a).ToList();

                saveColl = new List<ListContainer>();
                // The list is serialized to bytes first and then wrapped, giving a container
                // collection with one element.
                saveColl = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(dataTypeList)
                });

                return Compressor.Execute(saveColl);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeGenericList(ref saveColl);
                DisposeGenericList(ref dataTypeList);

            }
        }

        //--------------------------------------Leter Print-------------------------------------------
        //--------------------------------------Start-------------------------------------------------

        public clsZipFile ExecuteGetLayoutLetter(string reportCode, string reportName)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            bllCommon bll = new bllCommon();

            DataTable dataTable = new DataTable();
            string query = string.Empty;
            // The query is a prefix, the report code with its quotes doubled, an optional
            // report-name clause and a fixed tail; a null reportCode adds nothing, because
            // concatenating null leaves the prefix alone.
            query = Reports.StringTable.Get(29128) + reportCode?.Replace("'", "''");
            if (!string.IsNullOrEmpty(reportName))
            {
                // The name clause is added only for a non-empty name; with a null or empty name
                // the query is just prefix, code and tail.
                query += Reports.StringTable.Get(29410) + reportName.Replace("'", "''") + Reports.StringTable.Get(10841);
            }
            query += Reports.StringTable.Get(29447);

            List<LetterLayout> saveColl = null;
            try
            {
                dataTable = dataAccess.LD_DataTable(query);
                // Rows become LetterLayout objects, which are serialized and compressed as one
                // list.
                saveColl = bll.FillLayoutLetter(dataTable);
                return Compressor.Execute(saveColl);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                bll = null;
                DisposeGenericList(ref saveColl);

            }
        }

        /// <summary>
        /// Stores a layout sent as a file: the file under the download path is read, decompressed
        /// and deserialized to a LetterLayout, then SaveFooterDetail receives it and its message is
        /// returned.
        /// </summary>
        public string SaveLaoyout(string fileName)
        {
            byte[] array = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + fileName);
            byte[] uncompressedData = Compressor.getUncompressByteArray(array);
            // A payload of any other type becomes null through as, and that null is what the data
            // layer then receives.
            LetterLayout oLetter = Serialization.Server.Deserialize(uncompressedData) as LetterLayout;
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            return dataAccess.SaveFooterDetail(oLetter);
        }

        /// <summary>
        /// Uses the same load path as SaveLaoyout but ends in UpdateFooterDetail, so both accept
        /// the same file format.
        /// </summary>
        public string UpdateLayout(string fileName)
        {
            byte[] array = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + fileName);
            byte[] uncompressedData = Compressor.getUncompressByteArray(array);
            LetterLayout oLetter = Serialization.Server.Deserialize(uncompressedData) as LetterLayout;
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            return dataAccess.UpdateFooterDetail(oLetter);
        }
        //--------------------------------------Leter Print-------------------------------------------
        //--------------------------------------end---------------------------------------------------

        public clsZipFile GetFirmMaster()
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            try
            {
                DataTable dataTable = dataAccess.GetFirmMaster();
                // Firm master rows are compressed as one plain list, not wrapped in a container,
                // unlike the multi-part results in this class.
                return Compressor.Execute(bllCommon.FillGetFirmMasterSC(dataTable));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        public clsZipFile getFinancialyearlist(string tcFirmfilter)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            try
            {
                // The firm filter reaches the data layer unchanged; the result is one compressed
                // list of financial years.
                DataTable dataTable = dataAccess.getFinancialyearlist(tcFirmfilter);
                return Compressor.Execute(bllCommon.FillGetFinancialyear(dataTable));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Builds the advanced-selection look-ups for firms, branches, regions and zones, reading
        /// each from its own data-access object and packing them as a four-part container.
        /// </summary>
        public clsZipFile getAdvanceSelection()
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            List<GetFirmMaster> firmList = null;
            List<GetBranchMaster> branchList = null;
            List<GetRegionMaster> regionList = null;
            List<GetZonalMaster> zonalList = null;
            List<ListContainer> saveColl = null;

            try
            {
                DataTable dataTable = null;
                bllCommon bll = new bllCommon();
                // The branch master is read with request type 1; the type is then set to 2 for
                // regions and zones, and the combined flag stays 0 for all three.
                int tndatareqtype = 1;
                int tnIsCombined = 0;

                dataTable = dataAccess.GetFirmMaster();
                firmList = bllCommon.FillGetFirmMasterSC(dataTable);

                dataAccess = new dalLDClassLibrary(CurrUserObj);
                dataTable = dataAccess.GetBranchMaster(tndatareqtype, tnIsCombined, "", "", "", Reports.StringTable.Get(10962));
                branchList = bllCommon.FillGetBranchMasterSC(dataTable);

                tndatareqtype = 2;
                dataAccess = new dalLDClassLibrary(CurrUserObj);
                dataTable = dataAccess.GetRegionmaster(tndatareqtype, tnIsCombined, "", "", "");
                regionList = bllCommon.FillGetRegionMasterSC(dataTable);

                dataAccess = new dalLDClassLibrary(CurrUserObj);
                dataTable = dataAccess.GetZonalMaster(tndatareqtype, tnIsCombined, "", "", "");
                zonalList = bllCommon.FillGetZonalMasterSC(dataTable);

                // The parts are ordered firm, branch, region, zone; a receiver that reads by
                // position depends on this order.
                saveColl = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(firmList),
                    Compressor.ExeByte(branchList),
                    Compressor.ExeByte(regionList),
                    Compressor.ExeByte(zonalList)
                });

                return Compressor.Execute(saveColl);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeGenericList(ref branchList);
                DisposeGenericList(ref firmList);
                DisposeGenericList(ref regionList);
                DisposeGenericList(ref zonalList);
                DisposeGenericList(ref saveColl);
            }
        }

        /// <summary>
        /// Fetches one stored layout as its raw bytes rather than as mapped objects.
        /// </summary>
        public clsZipFile GetLayoutStreamLetter(string reportCode, string reportName)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            DataTable dataTable = new DataTable();
            string query = string.Empty;

            query = Reports.StringTable.Get(29530) + reportCode?.Replace("'", "''");

            if (!string.IsNullOrEmpty(reportName))
            {
                query += Reports.StringTable.Get(29764) + reportName.Replace("'", "''") + Reports.StringTable.Get(10841);
            }
            else
            {
                // Without a report name, a different tail is appended in place of the name clause
                // and its closing text.
                query += Reports.StringTable.Get(29839);
            }

            try
            {
                dataTable = dataAccess.LD_DataTable(query);
                // When no row matches, the method returns null instead of a zip, so callers must
                // test for null.
                if (dataTable.Rows.Count < 1)
                {
                    return null;
                }
                // Only the first row is read; a column value that is not a byte array, such as
                // DBNull, becomes null through as.
                byte[] array = dataTable.Rows[0][Reports.StringTable.Get(28247)] as byte[];

                return Compressor.Execute(array);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref dataTable);
            }
        }

        public void Serverfileupload(string tcSourcePathfile)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            // Hands the source path to the data layer and then releases the data-access object.
            dataAccess.Serverfileupload(tcSourcePathfile);
            ReleaseDataAccess();
        }

        public string DeleteLayout(LetterLayout layout)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            // The layout object goes to the data layer as given, and that layer's message is
            // returned.
            return dataAccess.DeleteFooterDetail(layout);
        }

        public string SaveMailBody(string MailBody, string reportCode)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            return dataAccess.SaveMailBody(MailBody, reportCode);
        }

        #region Get Settlement Masster
        //--------------------------Scripless Settlement Master-------Start--

        public clsZipFile getSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, out string PreTrdDate, out string PreBankDate, out string PreTrd2Date, out string DateSetting, out string[] RoleButton)
        {
            byte[] array = null;
            // RoleButton starts null and is set only for the role-check exchange code below; the
            // four date outputs are set to empty strings after both code checks, so every out
            // value is assigned before any return.
            RoleButton = null;
            string booktypecode = string.Empty;
            List<getSettlementMaster> settlementList = null;

            List<ListContainer> saveColl = new List<ListContainer>();

            List<ModSettleExchMast> parentBrokList = new List<ModSettleExchMast>();

            DataTable dataTable = null;
            try
            {
                // Thirteen exchange codes are treated as book types: the code becomes
                // booktypecode, its default settings are read for the trade date, and the exchange
                // code is cleared, so the settlement query below runs with an empty exchange code.
                if (tcExchangecode == Reports.StringTable.Get(29874) || tcExchangecode == Reports.StringTable.Get(29897) || tcExchangecode == Reports.StringTable.Get(29930) ||
                    tcExchangecode == Reports.StringTable.Get(29947) || tcExchangecode == Reports.StringTable.Get(29962) || tcExchangecode == Reports.StringTable.Get(29979) ||
                    tcExchangecode == Reports.StringTable.Get(30006) || tcExchangecode == Reports.StringTable.Get(30035) || tcExchangecode == Reports.StringTable.Get(30050) ||
                    tcExchangecode == Reports.StringTable.Get(30079) || tcExchangecode == Reports.StringTable.Get(30100) || tcExchangecode == Reports.StringTable.Get(30121) ||
                    tcExchangecode == Reports.StringTable.Get(30150))
                {
                    booktypecode = tcExchangecode;
                    // One code is mapped to a different book type before its defaults are read;
                    // the date outputs below test for that mapped value.
                    if (tcExchangecode == Reports.StringTable.Get(30035))
                        booktypecode = Reports.StringTable.Get(30183);
                    array = new bllBenToClient(CurrUserObj).getDefaultSetting(booktypecode, tdTranDate);
                    tcExchangecode = string.Empty;
                }
                // Another code only fetches role buttons and is then cleared, which leaves
                // booktypecode empty, so the plain single-list return at the end is used.
                if (tcExchangecode == Reports.StringTable.Get(30216))
                {
                    dataAccess = new dalLDClassLibrary(CurrUserObj);
                    RoleButton = dataAccess.RolesCheck(Reports.StringTable.Get(30249), "", "");
                    tcExchangecode = string.Empty;
                }
                PreTrdDate = "";
                PreBankDate = "";
                PreTrd2Date = "";
                DateSetting = "";
                // Only selection 9 with the mapped book type fills the dates: DateSetting comes
                // from the deserialized defaults when bytes exist, the other outputs are the last
                // traded dates one and two back, and the previous bank date comes from a -1 step
                // formatted with a string-table pattern.
                if (tnAngleSelection == 9 && booktypecode == Reports.StringTable.Get(30183))
                {
                    if (array != null && array.Length > 0)
                    {
                        GetSaveSEBI_MTFPosTransfer oSetTrans = Serialization.Client.Deserialize(array) as GetSaveSEBI_MTFPosTransfer;
                        DateSetting = oSetTrans.DateSetting;
                    }
                    PreTrdDate = new dalLDClassLibrary(CurrUserObj).LastTradedDate(tdTranDate, 1);
                    PreBankDate = new dalSendMail(CurrUserObj).GetNextTradeDate(tdTranDate, CurrUserObj, -1, Reports.StringTable.Get(30276)).ToString(Reports.StringTable.Get(8791));
                    PreTrd2Date = new dalLDClassLibrary(CurrUserObj).LastTradedDate(tdTranDate, 2);
                }

                // Five of the book types skip the settlement query entirely, so for them
                // settlementList is still null when it is serialized below.
                if (booktypecode != Reports.StringTable.Get(29979) && booktypecode != Reports.StringTable.Get(30006) && booktypecode != Reports.StringTable.Get(30050) &&
                    booktypecode != Reports.StringTable.Get(30100) && booktypecode != Reports.StringTable.Get(30121))
                {
                    // One further exchange code is moved into booktypecode here, after the
                    // book-type list above, so it takes the two-part return with parent brokers.
                    if (tcExchangecode == Reports.StringTable.Get(30299))
                    {
                        booktypecode = tcExchangecode;
                        tcExchangecode = string.Empty;
                    }

                    dataAccess = new dalLDClassLibrary(CurrUserObj);
                    // The query receives the caller's tcBooktypecode, not the local booktypecode,
                    // together with the exchange code as it may have been cleared above.
                    dataTable = dataAccess.getSettlementmaster(0, tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate);
                    settlementList = bllCommon.FillSettlementMasterSC(dataTable);
                    // Parent brokers are fetched only when some row carries one particular book
                    // type; otherwise the empty list created at the start is kept.
                    if (settlementList.Where(x => x.Booktypecode == Reports.StringTable.Get(29897)).Count() > 0) parentBrokList = new bllAutoTransUpload(CurrUserObj).getParentBrok();

                    if (booktypecode == Reports.StringTable.Get(30299))
                    {
                        saveColl = Compressor.AddCollection(new byte[][]
                        {
                            Compressor.ExeByte(settlementList),
                            Compressor.ExeByte(parentBrokList)
                        });

                        return Compressor.Execute(saveColl);
                    }
                }

                // Twelve book types, the original thirteen less the remapped one, return the
                // settlements followed by the default-setting bytes; array is already serialized,
                // so it goes in without ExeByte.
                if (booktypecode == Reports.StringTable.Get(29874) || booktypecode == Reports.StringTable.Get(29897) || booktypecode == Reports.StringTable.Get(29930) ||
                    booktypecode == Reports.StringTable.Get(29947) || booktypecode == Reports.StringTable.Get(29962) || booktypecode == Reports.StringTable.Get(29979) ||
                    booktypecode == Reports.StringTable.Get(30006) || booktypecode == Reports.StringTable.Get(30050) ||
                    booktypecode == Reports.StringTable.Get(30079) || booktypecode == Reports.StringTable.Get(30100) || booktypecode == Reports.StringTable.Get(30121) || booktypecode == Reports.StringTable.Get(30150))
                {
                    saveColl = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(settlementList),
                        array
                    });

                    return Compressor.Execute(saveColl);
                }

                // Everything else returns the settlement list alone: the remapped book type, the
                // role-check code and any exchange code that matches none of the lists; for the
                // remapped type the defaults were used only to read DateSetting.
                return Compressor.Execute(settlementList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeGenericList(ref saveColl);
                DisposeGenericList(ref parentBrokList);
                DisposeDataTable(ref dataTable);
                DisposeGenericList(ref settlementList);

            }
        }
        //--------------------------Scripless Settlement Master-------End--

        public DataTable getSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            try
            {
                // The raw table is handed to the caller, who owns it, since nothing here disposes
                // it; the first argument is the same fixed 0 that the zipped overload passes.
                return dataAccess.getSettlementmaster(0, tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Collects settlement rows for each calendar day from tdstartdate to tdendDate inclusive,
        /// with one query per day, into one compressed list.
        /// </summary>
        public clsZipFile getSettlementmasterwithtwodates(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdstartdate, DateTime tdendDate)
        {
            DataTable dataTable = null;
            List<getSettlementMaster> dataTypeList = new List<getSettlementMaster>();

            try
            {
                // The comparison includes the time of day: a start of 10:00 on day D with an end
                // of 09:00 on day D+2 queries only D and D+1, and a start after the end gives no
                // query and an empty list.
                while (tdstartdate <= tdendDate)
                {
                    dataAccess = new dalLDClassLibrary(CurrUserObj);
                    // Each day uses the withoutexception variant, and a day that yields a null or
                    // empty table adds nothing.
                    dataTable = dataAccess.getSettlementmasterwithoutexception(0, tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdstartdate);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        dataTypeList.AddRange(bllCommon.FillSettlementMasterSC(dataTable));
                    }

                    tdstartdate = tdstartdate.AddDays(1);
                }


                return Compressor.Execute(dataTypeList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref dataTable);
                DisposeGenericList(ref dataTypeList);
            }
        }
        /// <summary>
        /// Works like the single-date settlement read, but for the firm named in OtherFirmNumber,
        /// which is passed to the data layer as is.
        /// </summary>
        public clsZipFile getOtherFirmSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, string OtherFirmNumber)
        {
            DataTable dataTable = null;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            List<getSettlementMaster> dataTypeList = null;

            try
            {
                dataTable = dataAccess.getOtherFirmSettlementmaster(0, tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, OtherFirmNumber);
                dataTypeList = bllCommon.FillSettlementMasterSC(dataTable);

                return Compressor.Execute(dataTypeList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeGenericList(ref dataTypeList);
                DisposeDataTable(ref dataTable);
            }
        }
        #endregion

        public string getchqbouncedet(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dataTable = new DataTable();
            dataAccess = new dalLDClassLibrary(CurrUserObj);

            dataTable = dataAccess.getChequebouncedet(tdStartdate, tdEnddate);
            // Returns the cheque bounce rows for the date range as JSON text from
            // DataTableToJsonObj, not as a zip.
            return bllCommon.DataTableToJsonObj(dataTable);
        }

        /// <summary>
        /// Splits one cheque-deposit result by a flag column: tlDeposit true keeps rows with a
        /// non-empty first column and a false flag, tlDeposit false keeps rows with a true flag,
        /// and the chosen rows go out as JSON.
        /// </summary>
        public string getChequeBankdetails_Ralletix(DateTime tdStartdate, DateTime tdEnddate, bool tlDeposit)
        {
            DataTable dataTable = new DataTable();
            DataTable dataTable1 = new DataTable();
            DataTable dataTableResult = null;

            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                dataTableResult = dataAccess.getChequeDeposit_Ralletix(tdStartdate, tdEnddate);
                if (tlDeposit)
                {
                    // Convert.ToString turns DBNull into an empty string, so a null value counts
                    // as empty; Convert.ToBoolean on a DBNull flag throws InvalidCastException,
                    // which leaves the method after the finally block runs.
                    DataRow[] rows = (from row in dataTableResult.AsEnumerable()
                                            where !string.IsNullOrEmpty(Convert.ToString(row[Reports.StringTable.Get(16109)])) && !Convert.ToBoolean(row[Reports.StringTable.Get(16119)])
                                            select row).ToArray();
                    // CopyToDataTable throws on an empty sequence, so when no row matches an empty
                    // clone with the same columns is used instead and the JSON shows zero rows.
                    dataTable = rows.Length > 0 ? rows.CopyToDataTable() : dataTableResult.Clone();
                }
                else
                {
                    DataRow[] rows = (from row in dataTableResult.AsEnumerable()
                                            where Convert.ToBoolean(row[Reports.StringTable.Get(16119)])
                                            select row).ToArray();
                    dataTable = rows.Length > 0 ? rows.CopyToDataTable() : dataTableResult.Clone();
                }

                return bllCommon.DataTableToJsonObj(dataTable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref dataTableResult);
                DisposeDataTable(ref dataTable);
                DisposeDataTable(ref dataTable1);
            }

        }
    }
    #endregion
}
