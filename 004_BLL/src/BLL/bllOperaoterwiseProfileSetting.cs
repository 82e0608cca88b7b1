using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Web.Mail;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using Model;
using System.Runtime.Serialization.Formatters.Binary;
using DAL;

namespace BLL
{
    /// <summary>
    /// Reads and saves the current operator's profile preferences and fetches client lists for the
    /// profile screen.
    /// </summary>
    public class bllOperaoterwiseProfileSetting : BLL.BllDisposable
    {
        #region "Constructor"
        public bllOperaoterwiseProfileSetting(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region "Variable declaration"

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj
        { get; set; }

        #endregion

        #region "Procedure"

        #region "Fill object list"

        #region "COMMON FILL FUNCTIONS"
        /// <summary>
        /// Maps each profile row to the model; an empty table gives an empty list.
        /// </summary>
        private List<ModOperatorWiseProfileSetting> FillModOperatorWiseProfileSetting(DataTable dtgetOperatorWiseProfileSetting)
        {
            List<ModOperatorWiseProfileSetting> lolist = null;

            lolist = (from DataRow dr in dtgetOperatorWiseProfileSetting.Rows
                      select new ModOperatorWiseProfileSetting
                      {
                          // Operator and ClientName both read User_id, and ClientCode reads
                          // Login_Name.
                          Operator = BLL.bllBase.String(dr["User_id"], true),
                          ClientCode = BLL.bllBase.String(dr["Login_Name"], true),
                          ClientName = BLL.bllBase.String(dr["User_id"], true),
                          Exchange = BLL.bllBase.String(dr["EXCH"], true),
                          BookType = BLL.bllBase.String(dr["BOOK_TYPE"], true),
                          SetAsDefault = BLL.bllBase.String(dr["SET_AS_DEFAULT"], true),
                          Settlement = BLL.bllBase.String(dr["SETTMENT_NO"], true),
                          PrintOrder = BLL.bllBase.String(dr["PRINT_ORDER"], true),
                          DecimalPoint = BLL.bllBase.String(dr["DECI_POINT"], true),
                          OutstandingPosition = BLL.bllBase.String(dr["OUTSTANDING_POS"], true),
                          RunningBalance = BLL.bllBase.String(dr["RUNNING_BALANCE"], true),
                          MarketRate = BLL.bllBase.String(dr["MARKET_RATE"], true),
                          AllowZooming = BLL.bllBase.String(dr["ALLOW_ZOOMING"], true),
                          DosFormat = BLL.bllBase.String(dr["DOS_FORMAT"], true),
                          FinancialStatement = BLL.bllBase.String(dr["Financial_Statement"], true),
                          XpTheme = BLL.bllBase.String(dr["XpTheme"], true),
                          cemailaddress = BLL.bllBase.String(dr["emailaddress"], true),
                          cdownloaddirectory = BLL.bllBase.String(dr["download"], true),
                          cEscclose = BLL.bllBase.String(dr["CloseonEsc"], true),
                          cXbarclose = BLL.bllBase.String(dr["Display_show_bar"], true),
                          cDisGrap = BLL.bllBase.String(dr["DefaultChart"], true),
                          cGenPdfloc = BLLConverter.GetString(dr, "Previewpdf")
                      }).ToList();

            return lolist;
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns the current operator's profile rows packed as a single-entry list container.
        /// </summary>
        public Model.clsZipFile getOperatorWiseProfileSetting()
        {
            try
            {
                dalOperaoterwiseProfileSetting _objOperatorWisesettingBAL = new DAL.dalOperaoterwiseProfileSetting(this.CurrUserObj);
                DataTable objgetOperatorWiseProfileSetting = new DataTable();
                objgetOperatorWiseProfileSetting = _objOperatorWisesettingBAL.GetOperatorWiseProfileSetting();
                List<ModOperatorWiseProfileSetting> lolist = FillModOperatorWiseProfileSetting(objgetOperatorWiseProfileSetting);

                bllCommon objbllCommon = new bllCommon();
                List<ListContainer> objList = new List<ListContainer>();
                objList = Compressor.AddCollection(
                     Compressor.ExeByte<List<ModOperatorWiseProfileSetting>>(lolist, ""));
                return Compressor.Execute<List<ListContainer>>(objList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The data layer reports failure through the returned message; an error found there is
        /// raised as an exception.
        /// </summary>
        public string SaveOperatorWiseProfileSetting(ModOperatorWiseProfileSetting lolist)
        {
            string message = new dalOperaoterwiseProfileSetting(this.CurrUserObj).SaveOperatorWiseProfileSetting(lolist);
            string errormessage = string.Empty;
            if (message != "Save record successfully" && DAL.ErrorHelper.HasError(message, out errormessage))
            {
                throw new Exception(errormessage);
            }
            // Reached only when no error was found, so this returns whatever text the error check
            // leaves in errormessage.
            return errormessage;
        }

        /// <summary>
        /// Fetches clients matching the given search text through the shared client list query,
        /// using fixed call settings.
        /// </summary>
        public clsZipFile getProCliDtls(string tcMainstring)
        {
            dalLDClassLibrary objdalLDClassLibrary = new DAL.dalLDClassLibrary(this.CurrUserObj);
            DataTable dtclienttaken = objdalLDClassLibrary.getClientlisttable(41, 0, "", "Clients", tcMainstring, "", "A");

            List<getClientlisttable> lolist = bllCommon.FillgetClientListTableSC(dtclienttaken);

            // Unlike the other methods, the list is compressed directly, with no list container
            // around it.
            return Compressor.Execute<List<getClientlisttable>>(lolist);
        }

        #endregion
    }
}
