/*
 * Business-layer contract reports for one user, who is stored at construction and passed to every
 * data-access object. getAdsReportImage builds an execute string for a stored procedure, runs it,
 * writes each returned row's image bytes to a .jpg under the reports directory, and returns one
 * AdsReportImage per row carrying that file's path. derivativescontractForYear wraps its selection
 * in a one-row parameter table and hands it to dalContracts. When that returns any tables, it adds
 * the print setup table, saves the whole DataSet as XML and maps the first table to a list. Both
 * methods read firm or branch details from the stored user, so it must not be null when they run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using Model;
using System.Diagnostics;
using Model.MainReport;
using System.IO;


namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        #region constructor
        /// <summary>
        /// The user passed here supplies FirmNumber, OleClass and BranchID, and is given to each
        /// DAL constructor.
        /// </summary>
        public bllContracts(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #endregion

        #region private members
        #region objects
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser userRecord;
        #endregion


        #region variables

        private string lastKey;
        private int distinctKeyCount;
        private int initialStep = 1;
        #endregion
        #endregion

        private modUser CurrUserObj
        {
            get { return userRecord; }
            set { userRecord = value; }
        }

        /// <summary>
        /// Doubles every single quote so a value stays inside its quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, which concatenates as nothing.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region Ads report image

        #region getAdsReportImage

        /// <summary>
        /// This method returns AdsReportImage list object
        /// </summary>
        /// <returns>AdsReportImage</returns>
        public List<AdsReportImage> getAdsReportImage(string tcTransDate, string tcOptName = "Contract", string tcDateFormat = "dd/MM/yyyy")
        {

            // With the defaults this builds: execute Usp_getadsreportimage
            // '','<firm>','Contract','<date>','dd/MM/yyyy','<date>','dd/MM/yyyy'. That is seven
            // arguments, and the transaction date and its format are sent twice.
            string lcSql = "execute Usp_getadsreportimage " + "'";
            lcSql += "'" + ",'";
            lcSql += SqlQuote(CurrUserObj.FirmNumber) + "'";
            lcSql += "," + "'" + SqlQuote(tcOptName) + "'" + ",'" + SqlQuote(tcTransDate) + "','" + SqlQuote(tcDateFormat) + "'" + ",'" + SqlQuote(tcTransDate) + "','" + SqlQuote(tcDateFormat) + "'";

            DataTable llDt = (new dalLDClassLibrary(CurrUserObj)).LD_DataTable(lcSql, true);

            //Declare the property of AdsReportImage Class
            List<AdsReportImage> llAdsReportImage = new List<AdsReportImage>();


            // No rows from the procedure gives an empty list and writes no files.
            foreach (DataRow lrow in llDt.Rows)
            {
                string lcDirPath;
                string lcFileName;
                // Directory and file name are fetched anew for every row, so each row gets its own
                // image file from bllBase.getFileName().
                lcDirPath = bllBase.getDirPath("AspgReports");
                lcFileName = @"\" + bllBase.getFileName() + ".jpg";

                // OpenOrCreate writes the bytes from the start of the file; a DBNull image still
                // leaves the file created and its path recorded below.
                FileStream llStream = new FileStream(lcDirPath + lcFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                if (!(lrow["image_file"] == DBNull.Value))
                {
                    byte[] bytes = (byte[])(lrow["image_file"]);
                    llStream.Write(bytes, 0, bytes.Length);

                }
                llStream.Close();
                llStream = null;

                //Catching the Values in the Class property
                llAdsReportImage.Add(new AdsReportImage()
                {

                    cstartbranchcode = Convert.ToString(lrow["cstartbranchcode"]),
                    cendbranchcode = Convert.ToString(lrow["cendbranchcode"]),
                    cstartclientcode = Convert.ToString(lrow["cstartclientcode"]),
                    cendclientcode = Convert.ToString(lrow["cendclientcode"]),
                    cstartfamilycode = Convert.ToString(lrow["cstartfamilycode"]),
                    cendfamilycode = Convert.ToString(lrow["cendfamilycode"]),
                    nnriclient = Convert.ToInt16(lrow["nnriclient"]),
                    clasclient = Convert.ToString(lrow["clasclient"]),
                    csebimtf = Convert.ToString(lrow["csebimtf"]),
                    cspecialmessage = Convert.ToString(lrow["cspecialmessage"]),
                    preportimagePath = lcDirPath + lcFileName
                });

            }
            // One entry per result row, in the order the procedure returned them.
            return llAdsReportImage;

        }
    #endregion

        #region derivativescontractForYear

        /// <summary>
        /// Returns an empty list when the DAL gives a null DataSet or one with no tables; in that
        /// case dataset and vXmlFileName keep whatever the DAL set.
        /// </summary>
        public List<getContractClientMaster> derivativescontractForYear(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, Double tnStartcontractno, Double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode, out DataSet dataset, out string vXmlFileName)
        {
            DataTable dtGroupCode = new DataTable();

            dalContracts dalContracts = new dalContracts(CurrUserObj);
            DalPrePrintedCommonContract objPrePrintedContractBO = new DalPrePrintedCommonContract(CurrUserObj);
            try
            {
                // Values are assigned by column index below, so the order of these Add calls fixes
                // which argument lands in which column; the int settlement is stored as a string.
                dtGroupCode.TableName = "GroupCode";
                DataColumn exchnageCode = dtGroupCode.Columns.Add("EXCHANGECODE", typeof(string));
                DataColumn booktype = dtGroupCode.Columns.Add("BOOKTYPE", typeof(string));
                DataColumn groupSlab = dtGroupCode.Columns.Add("GROUP_SLAB", typeof(string));
                DataColumn settl = dtGroupCode.Columns.Add("SETTLEMENTNUMBER", typeof(string));
                DataColumn tcexChangeOperation=dtGroupCode.Columns.Add("EXCHANGEOPERATION",typeof(string));
                dtGroupCode.Rows.Add();
                dtGroupCode.Rows[0][0] = tcExchangecode;
                dtGroupCode.Rows[0][1] = tcBooktypecode;
                dtGroupCode.Rows[0][2] = tcGroupName;
                dtGroupCode.Rows[0][3] = tnSettlement;
                dtGroupCode.Rows[0][4] = tcExchangeOperation;

                List<getContractClientMaster> dt = new List<getContractClientMaster>();
                // The DAL receives both the separate arguments and the GroupCode table, and it
                // assigns the out parameters.
                dataset = dalContracts.derivativescontract(tcExchangecode, tcBooktypecode, tcGroupName, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode, out vXmlFileName, false, dtGroupCode);
                if(dataset != null && dataset.Tables.Count > 0)
                {
                    DataTable PrePrint = new DataTable();
                    // The print setup is read for all branches ("%") unless the user's OleClass
                    // flag is true, when only the user's branch is used.
                    string strBrancode = "%";
                    if (CurrUserObj.OleClass == true)
                        strBrancode = CurrUserObj.BranchID;
                    PrePrint = objPrePrintedContractBO.getCommonContractSetup(tcExchangecode, strBrancode);
                    PrePrint.TableName = "tblPRINTCOMM";
                    // A copy is added because a DataTable can belong to only one DataSet.
                    dataset.Tables.Add(PrePrint.Copy());
                    // The file is placed in the download path; the Guid keeps names unique across
                    // runs with the same exchange, group and settlement.
                    vXmlFileName = Path.Combine(bllBase.getDownloadPath("", false), "Contracts_" + tcExchangecode.Trim() + "_" + tcGroupName.Trim() + "_" + tnSettlement.ToString().Trim() + "_" + Guid.NewGuid().ToString() + ".xml");
                    // Writing after tblPRINTCOMM is added puts the setup table in the file, and
                    // WriteSchema stores column types so it can be read back as typed data.
                    dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                    // Only the first table is mapped to the returned list.
                    dt = FillContractClientMasterListSC(dataset.Tables[0]);
                    foreach (var row in dt)
                    {
                        row.EXCHCODE = tcExchangecode;
                        // BOOKTYPE is filled from the group name, not from tcBooktypecode.
                        row.BOOKTYPE = tcGroupName;
                        row.TRDATE = tdTransactiondate;
                        row.Settlement = Convert.ToString(tnSettlement);
                    }
                }
                return dt;

               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Both DAL objects are disposed whether the call returns or throws.
                dalContracts.Dispose();
                dalContracts = null;
                objPrePrintedContractBO.Dispose();
                objPrePrintedContractBO = null;
            }
        }

        #endregion


        #endregion
    }
}
