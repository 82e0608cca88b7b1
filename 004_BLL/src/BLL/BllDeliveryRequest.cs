/*
 * Turns database rows about branches, clients, depository (DP) accounts and delivery requests into
 * compressed clsZipFile payloads, and hands uploaded delivery requests to the data layer. Each
 * public method builds a data-access object from the user given to the constructor, runs a query,
 * maps the rows to entity lists through the private Fill helpers, and passes the list to
 * Compressor.Execute. getDeliveryRequest first checks the client's branch row. It then writes the
 * fetched DataSet to an XML file, reads it back, and packs the request list and the DP account
 * list into one payload. SqlText doubles single quotes in every value that is built into a SQL
 * string here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using DAL;
using Model;
using Serialization;

namespace BLL
{
    /// <summary>
    /// Business Layer For Delivery Request
    /// </summary>
    public class bllDeliveryRequest : BllDisposable
    {
        #region Constructure

        /// <summary>
        /// Treding Application Object.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// The user object supplies the firm number, financial year and login branch used in the
        /// queries. It is passed to every data-access object this class creates.
        /// </summary>
        public bllDeliveryRequest(modUser currUserObj)
        {
            CurrUserObj = currUserObj;
        }

        #endregion Constructure



        #region Report Branch

        /// <summary>
        /// Get List Of Branch
        /// </summary>
        /// <returns>File</returns>
        public clsZipFile getBranchList()
        {
            // Branches are requested for the current user's login branch code. The table is mapped
            // by bllCommon and compressed without further filtering.
            DataTable Data = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, string.Empty, string.Empty, string.Empty, CurrUserObj.LoginBranchCode);
            List<GetBranchMaster>     Info    = bllCommon.FillGetBranchMasterSC(Data);
            return Compressor.Execute(Info, true, false, "");
        }

        #endregion Report Branch



        #region Client Master

        /// <summary>
        /// Get ClientList
        /// </summary>
        /// <param name="ClientName"></param>
        /// <param name="BranchCode"></param>
        /// <returns></returns>
        public clsZipFile getClientList(string ClientName, string BranchCode)
        {
            DataTable                           DT      = null;
            dalLDClassLibrary                   ObjDal  = new dalLDClassLibrary(CurrUserObj);
            if (DT == null || DT.Rows.Count == 0)
            {
                throw new Exception("No Data Found !");
            }
            List<ClientListEntity> tList = FillClientMasterDRSC(DT);
            return Compressor.Execute<List<ClientListEntity>>(tList, true, false, "");
        }

        /// <summary>
        /// get Trans. Date From Server Database
        /// </summary>
        /// <returns>Trans Date or Empty</returns>
        private string GetTransDateServer()
        {
            // Picks the BSE previous rate date when the BSE EOD flag is 'Y' and that date is set.
            // Otherwise it picks the NSE one under the same test, and otherwise an empty string,
            // all for the user's firm.
            DataTable DT = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select case when EOD_RATE_RUN_BSE_FLAG='Y' and BSE_RATE_DATE_PREV_1 is not null then BSE_RATE_DATE_PREV_1 when EOD_RATE_RUN_NSE_FLAG='Y' and NSE_RATE_DATE_PREV_1 is not null then NSE_RATE_DATE_PREV_1 else '' end trans_date from ld_eodflags where FIRMNUMBER='" + SqlText(CurrUserObj.FirmNumber) + "' ", true);
            if (DT != null && DT.Rows.Count > 0)
            {
                // When the flags query returns any row, the date is taken from the first row of
                // ld_bseprice_last. If that table has no rows, the method falls through to the
                // next source.
                DT = new DataTable();
                DT = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select distinct trans_date from ld_bseprice_last", true);
                if (DT != null && DT.Rows.Count > 0)
                    return Convert.ToString(DT.Rows[0][0]);
            }

            DT = new DataTable();
            // Groups last-transaction rows by the day of last_update_time, newest day first. Each
            // row carries the latest trans_date, that day, and the latest update time within it.
            DT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(string.Format("select max(trans_date) LAST_DATE, trunc(last_update_time) UPDATE_DATE,max(last_update_time) UPDATE_TIME from ld_lasttra where firmnumber = '{0}' and financial_yr = '{1}' group by trunc(last_update_time) order by 2 desc", SqlText(CurrUserObj.FirmNumber), SqlText(CurrUserObj.FinancialYear)), true);
            if (DT != null && DT.Rows.Count > 1 && !string.IsNullOrWhiteSpace(Convert.ToString(DT.Rows[0][0])))
            {
                // This needs at least two groups and a non-blank first date. For example, if the
                // second-newest update day holds a later trans_date than the newest day, that
                // group's update time (column 2) is returned rather than a trans_date.
                if (Convert.ToDateTime(DT.Rows[1][0]) > Convert.ToDateTime(DT.Rows[0][0]))
                {
                    return Convert.ToString(DT.Rows[1][2]);
                }
            }

            // This is the last fallback: the first holiday trans_date. Because the match against
            // today is a string comparison in yyyy-MM-dd form, a value stored in any other format
            // never matches today and is returned.
            DT = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select distinct trans_date from ld_bse_holiday", true);
            if (DT != null && DT.Rows.Count > 0)
            {
                var tDate = Convert.ToString(DT.Rows[0][0]);
                if (tDate != DateTime.Today.ToString("yyyy-MM-dd"))
                    return Convert.ToString(DT.Rows[0][0]);
            }

            // An empty string means no source produced a date, and it reaches the caller through
            // TransDateCheck.
            return "";
        }

         /// <summary>
        /// Get Client
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <param name="BranchCode"></param>
        /// <param name="Option"></param>
        /// <param name="ClientExistMessage"></param>
        /// <param name="TransDateCheck"></param>
        /// <returns>File</returns>

        public clsZipFile getClient(string ClientCode, string BranchCode, string Option, out string ClientExistMessage, out string TransDateCheck)
        {
            DataTable DT = null;
            ClientExistMessage = string.Empty;

            // The server transaction date is computed before the client lookup and handed back
            // through the out parameter.
            TransDateCheck = GetTransDateServer();

            dalLDClassLibrary ObjDal = new dalLDClassLibrary(CurrUserObj);
            if (DT == null || DT.Rows.Count == 0)
            {
                // For option "MIG" an empty lookup sets ClientExistMessage instead of throwing.
                // Any other option raises "No Data Found !".
                if (Option.Equals("MIG"))
                {
                    ClientExistMessage = "Client Not Register In Broker Direct Gateway !";
                    dalDeliveryRequest Obj = new dalDeliveryRequest(CurrUserObj);
                }
                else
                {
                    throw new Exception("No Data Found !");
                }
            }
            List<ClientListEntity> tList1 = DT == null ? null : FillClientMasterDRSC(DT);
            if (tList1 != null && tList1.Count > 0)
                return Compressor.Execute<List<ClientListEntity>>(tList1, true, false, "");
            else
                return Compressor.Execute<List<ClientListEntity>>(tList1, true, false, "");
        }

        #endregion Client Master



        #region Save Intra

        /// <summary>
        /// Get DPCodes
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <returns></returns>
        public clsZipFile getDPCodes(string ClientCode)
        {
            List<DPEntity> List = null;

            dalDeliveryRequest Obj = new dalDeliveryRequest(CurrUserObj);
            // Returns the client's DP accounts. A null or empty table stops the call before
            // mapping.
            DataTable Data = Obj.getDPCodes(ClientCode);
            // Throws when Data is null or has no rows.
            if (Data == null || Data.Rows.Count == 0)
                throw new Exception("Save/Print Data Not Found !");

            List = FillDPDR(Data);
            return Compressor.Execute<List<DPEntity>>(List, true, false, "");
        }

        #endregion Save Intra  



        #region Browser 

        /// <summary>
        /// Get getDeliveryRequest
        /// </summary>
        /// <param name="ClientCode"></param>
        /// <param name="transactiondate"></param>
        /// <returns>File</returns>
        public clsZipFile getDeliveryRequest(string ClientCode, DateTime transactiondate, string PanNumber, int tnEntirerefno, string tcReferencenumber)
        {
            // Reads user name, salary branch, account type and the trimmed PAN (0 when null) for
            // the client within the user's firm, joined to the branch master.
            var LSTRSTRSEG = "SELECT USER_NAME,SALARY_BRANCH,ACCTYPE,nvl(trim(pan_number),0) from users us,branchmaster bm where firmnumber = '" + SqlText(CurrUserObj.FirmNumber) + "' and  CLIENT_CODE='" + SqlText(ClientCode) + "' and us.salary_branch=bm.branch_code";

            DataTable tbt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(LSTRSTRSEG, true);
            // Three checks run in order, each only when a row exists. A user name containing
            // CLEARANCE BRANCH (any case) is rejected, then a salary branch of "0", then an
            // account type of CLIENT. When no row is found, no check runs and the fetch proceeds.
            if (tbt != null && tbt.Rows.Count > 0 && tbt.Rows[0][0].ToString().Trim().ToUpper().Contains("CLEARANCE BRANCH"))
            {
                throw new Exception("Client branch code mismatch, Please Login with Primary branch !");
            }

            if (tbt != null && tbt.Rows.Count > 0 && tbt.Rows[0][1].ToString() == "0")
            {
                throw new Exception("Salary Branch Not Maintained For Client.");
            }

            if (tbt != null && tbt.Rows.Count > 0 && tbt.Rows[0][2].ToString().Trim() == "CLIENT")
            {
                throw new Exception("Can't Referral Code/s / User DP. Please Log In With Branch Level.");
            }


            dalDeliveryRequest Obj = new dalDeliveryRequest(CurrUserObj);

            DataSet DS = Obj.getDeliveryRequest(ClientCode, transactiondate, PanNumber, tnEntirerefno, tcReferencenumber);

            // The file name is made unique with a new GUID under the download path. The file is
            // not removed here.
            var tXmlPath = bllBase.getDownloadPath("", false) + "XMLQRYDATA_" + Guid.NewGuid().ToString() + ".xml";
            DS.WriteXml(tXmlPath, XmlWriteMode.WriteSchema);

            // The result set is read back from the file written above. DTD processing and
            // external resolution are turned off for that read.
            if (File.Exists(tXmlPath))
            {
                DS = new DataSet();
                using (XmlReader tReader = XmlReader.Create(tXmlPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    DS.ReadXml(tReader);
            }

            // The delivery rows must arrive in a table named XMLQRYDATA with at least one row.
            // Otherwise the method ends with "No Data Found for Delivery Request".
            if (DS != null && DS.Tables.Count > 0 && DS.Tables["XMLQRYDATA"].Rows.Count > 0)
            {
                List<DeliveryRequestEntity> List = FillDeliveryRequestDR(DS.Tables["XMLQRYDATA"]);

                if (List == null)
                    throw new Exception("Data Not Found");

                List<DPEntity> dPEntity = null;

                tbt = new DataTable();
                // DP accounts are fetched again for the same client. Having none is treated as a
                // trading restriction even when delivery rows exist.
                tbt = Obj.getDPCodes(ClientCode);
                if (tbt == null || tbt.Rows.Count == 0)
                {
                    throw new Exception("Client not authorised/Restricted to trade, account under debit, Please contact branch.");
                }
                else
                {
                    dPEntity = FillDPDR(tbt);
                }

                var DefaultCLDPID = string.Empty;
                // The first account flagged as default is used. When
                // none is flagged, the first account is used. DefaultCLDPID is computed but not
                // part of the returned payload.
                if (dPEntity.Where(p => p.IsDefault).ToList().Count > 0)
                    DefaultCLDPID = dPEntity.Where(p => p.IsDefault).FirstOrDefault().CLDPID;
                else
                    DefaultCLDPID = dPEntity[0].CLDPID;

                var listContainer = new List<ListContainer>();
                var ListD = new List<ListContainer>();

                // Two serialized lists go into one container in a fixed order, delivery requests
                // first and then DP accounts. A reader must unpack them in that order.
                ListD = Compressor.AddCollection(new byte[][]
                {
                Compressor.ExeByte(List,""),
                Compressor.ExeByte(dPEntity,""),
                });


                return Compressor.Execute<List<ListContainer>>(ListD, true, false, "");
            }

            throw new Exception("No Data Found for Delivery Request");
        }
        #endregion






        #region Upload

        /// <summary>
        /// Insert Or Update Delivery Request
        /// </summary>
        /// <param name="deliveryParameter"></param>
        /// <returns></returns>
        public string InsertUpdateDeliveryRequest(byte[] deliveryParameter, DeliveryRequestEntity deliveryRequest)
        {
            // The uploaded bytes must deserialize to a List of DeliveryRequestEntity, or the cast
            // throws. The list and the single entity are both passed on, and the data layer's
            // string result is returned as is.
            List<DeliveryRequestEntity> tParameters = (List<DeliveryRequestEntity>)Server.Deserialize(deliveryParameter);

            dalDeliveryRequest Obj = new dalDeliveryRequest(CurrUserObj);
            return Obj.InsertUpdateDeliveryRequest(tParameters, deliveryRequest);
        }
        #endregion Upload
        #region EndPoint

        private static string SqlText(object value)
        {
            // Doubles each single quote so a value stays inside its SQL string literal, e.g.
            // O'Neil becomes O''Neil. A null value becomes an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Maps margin and balance columns into one formula object per row. It returns null rather
        /// than an empty list when the table has no rows.
        /// </summary>
        private List<DeliveryRequestFormula> FillDeliveryRequestFormula(DataTable Data)
        {
            List<DeliveryRequestFormula> List = null;
            if (Data.Rows.Count == 0)
                return null;
            else
            {
                List = (from t in Data.Rows.Cast<DataRow>()
                        select new DeliveryRequestFormula
                        {
                            CCLIENTCODE = bllBase.String(t["CCLIENTCODE"], true),
                            NFINANCEAMOUNT = bllBase.Double(t["NFINANCEAMOUNT"]),
                            NADDDEBIT = bllBase.Double(t["NADDDEBIT"]),
                            NNETMARGIN = bllBase.Double(t["NNETMARGIN"]),
                            NOVERALLPOSITION = bllBase.Double(t["NOVERALLPOSITION"]),
                            NREDOVERALL = bllBase.Double(t["NREDOVERALL"]),
                            NAVLBAL = bllBase.Double(t["NAVLBAL"]),
                            NMARGINPERCENTAGE = bllBase.Double(t["NMARGINPERCENTAGE"]),
                        }).ToList();

                return List;
            }
        }


        /// <summary>
        /// Fill the List.
        /// </summary>
        /// <param name="Data">Source Data</param>
        /// <returns>List</returns>
        private List<DeliveryRequestEntity> FillDeliveryRequestDR(DataTable Data)
        {
            // A table with no rows yields null, which getDeliveryRequest turns into "Data Not
            // Found".
            List<DeliveryRequestEntity> List = null;
            if (Data.Rows.Count == 0)
                return null;
            else
            {

                List = (from t in Data.Rows.Cast<DataRow>()
                        select new DeliveryRequestEntity
                        {
                            TokenNo = bllBase.Int32(t["ENTIREREFNO"]),
                            ClientCode = bllBase.String(t["CCLIENTCODE"], true),
                            ScripCode = bllBase.String(t["ISINCODE"], true),
                            ScripName = bllBase.String(t["ISINNAME"], true),
                            ActiveFlag = FillDeliveryRequestDR_DRStatus(bllBase.Int32(t["NACTIVEFLAG"]), bllBase.String(t["DRSTATUS"], true)),
                            ProductCode = bllBase.Int32(t["CCLIENTCODE"]),
                            AvailableQty = bllBase.Int32(t["NQTY"]),
                            RequestQty = bllBase.Int32(t["NQTY"]),
                            MarketRate = bllBase.Double(t["SELL_RATE"]),
                            NewMarketValue = bllBase.Int32(t["NQTY"]) * bllBase.Double(t["SELL_RATE"]),
                            dpcode = bllBase.String(t["DP_CODE"], true),
                            dpid = bllBase.String(t["DP_ID"], true),
                            CLDPCode = bllBase.String(t["DP_CODE"], true),
                            CLDPID = bllBase.String(t["DP_ID"], true),
                            Remark = bllBase.String(t["REMARKS"], true),
                            CombineDP = string.Format("{0}-{1}", t["DP_CODE"].ToString().Trim(), t["DP_ID"].ToString().Trim()),
                            Status = FillDeliveryRequestDR_DRStatus(bllBase.String(t["DRSTATUS"], true)),
                        }).ToList();

                return List;
            }
        }
        /// <summary>
        /// A blank status becomes "Partial Confirmed".
        /// </summary>
        private string FillDeliveryRequestDR_DRStatus(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "Partial Confirmed" : value;
        }
        /// <summary>
        /// The label is "(Active)" only when the status is blank or "Partial Confirmed" and the
        /// flag is 0. Flag 0 with "Confirmed" gives "(Deactive)", as does flag 1 with a blank
        /// status.
        /// </summary>
        private string FillDeliveryRequestDR_DRStatus(int ActiveFlag, string Status)
        {
            var DRStatus = "(Deactive)";
            if (string.IsNullOrWhiteSpace(Status) || Status == "Partial Confirmed")
            {
                if (ActiveFlag == 0)
                    DRStatus = "(Active)";
            }
            return DRStatus;
        }



        /// <summary>
        /// Fill the List.
        /// </summary>
        /// <param name="Data">Source Data</param>
        /// <returns>List</returns>
        private List<ClientListEntity> FillClientMasterDRSC(DataTable Data)
        {
            List<ClientListEntity> List = null;
            if (Data.Rows.Count == 0)
                return null;
            else
            {
                // InternalCode is left empty when the table lacks UNIQUE_ID_FOR_LOGIN, so tables
                // with or without that column both map.
                List = (from t in Data.Rows.Cast<DataRow>()
                        select new ClientListEntity
                        {
                            ClientCode = bllBase.String(t["CCLIENTCODE"], true),
                            ClientName = bllBase.String(t["NCLIENTSURNAME"], true),
                            InternalCode = Data.Columns.Contains("UNIQUE_ID_FOR_LOGIN") ? bllBase.String(t["UNIQUE_ID_FOR_LOGIN"], true) : "",
                        }).ToList();
                return List;
            }
        }


        /// <summary>
        /// Fill the List.
        /// </summary>
        /// <param name="Data">Source Data</param>
        /// <returns>List</returns>
        private List<DPEntity> FillDPDR(DataTable Data)
        {
            List<DPEntity> List = null;
            if (Data.Rows.Count == 0)
                return null;
            else
            {
                List = (from t in Data.Rows.Cast<DataRow>()
                        select new DPEntity
                        {
                            oowncode = bllBase.String(t["OOWNCODE"], true),
                            dpcode = bllBase.String(t["DPCODE"], true),
                            dpid = bllBase.String(t["DPID"], true),
                            CLDPID = string.Format("{0}-{1}", t["DPCODE"].ToString().Trim(), t["DPID"].ToString().Trim()),
                            IsDefault = Convert.ToString(t["DEFDELIVERY"]) == "N" ? false : true,
                            IsPowerOfAttorney = Convert.ToString(t["POA_FLAG"]) == "N" ? false : true
                        }).ToList();

                return List;
            }
        }
        #endregion EndPoint
    }
}
