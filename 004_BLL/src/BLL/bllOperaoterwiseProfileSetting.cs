/*
 * Loads and saves per-operator profile settings and looks up a client list, leaving all database
 * work to the data layer under the user object given to the constructor. Reads map DataTable rows
 * into model objects and return them as a compressed clsZipFile. Profile settings are first
 * wrapped in a List<ListContainer>, while the client list is compressed as a plain list. Saving
 * turns a data-layer message that signals an error into an exception.
 */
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
    public class bllOperaoterwiseProfileSetting : BLL.BllDisposable
    {
        #region "Constructor"
        public bllOperaoterwiseProfileSetting(modUser vCurrUserObj)
        {
            // The user object is kept for the data-layer objects built in each method.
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
        /// Most fields go through BLLConverter.GetString by column name. SetAsDefault and cDisGrap
        /// are read through the row indexer instead, so Pref_Csvalue2 and Pref_Name must be present
        /// in the table or the indexer throws. ClientCode is taken from Login_Name.
        /// </summary>
        private List<ModOperatorWiseProfileSetting> FillModOperatorWiseProfileSetting(DataTable dtgetOperatorWiseProfileSetting)
        {
            List<ModOperatorWiseProfileSetting> lolist = null;

            lolist = (from DataRow dr in dtgetOperatorWiseProfileSetting.Rows
                      select new ModOperatorWiseProfileSetting
                      {
                          // The list query selects only Pref_Name (the chart saved as DISGRAP)
                          // and Pref_Csvalue2 (the default flag); the other settings read as empty.
                          Operator = BLLConverter.GetString(dr, "User_id"),
                          ClientCode = BLLConverter.GetString(dr, "Login_Name"),
                          ClientName = BLLConverter.GetString(dr, "User_id"),
                          Exchange = BLLConverter.GetString(dr, "EXCH"),
                          BookType = BLLConverter.GetString(dr, "BOOK_TYPE"),
                          SetAsDefault = BLL.bllBase.String(dr["Pref_Csvalue2"], true),
                          Settlement = BLLConverter.GetString(dr, "SETTMENT_NO"),
                          PrintOrder = BLLConverter.GetString(dr, "PRINT_ORDER"),
                          DecimalPoint = BLLConverter.GetString(dr, "DECI_POINT"),
                          OutstandingPosition = BLLConverter.GetString(dr, "OUTSTANDING_POS"),
                          RunningBalance = BLLConverter.GetString(dr, "RUNNING_BALANCE"),
                          MarketRate = BLLConverter.GetString(dr, "MARKET_RATE"),
                          AllowZooming = BLLConverter.GetString(dr, "ALLOW_ZOOMING"),
                          DosFormat = BLLConverter.GetString(dr, "DOS_FORMAT"),
                          FinancialStatement = BLLConverter.GetString(dr, "Financial_Statement"),
                          XpTheme = BLLConverter.GetString(dr, "XpTheme"),
                          cemailaddress = BLLConverter.GetString(dr, "emailaddress"),
                          cdownloaddirectory = BLLConverter.GetString(dr, "download"),
                          cEscclose = BLLConverter.GetString(dr, "CloseonEsc"),
                          cXbarclose = BLLConverter.GetString(dr, "Display_show_bar"),
                          cDisGrap = BLL.bllBase.String(dr["Pref_Name"], true),
                          cGenPdfloc = BLLConverter.GetString(dr, "Previewpdf")
                      }).ToList();

            return lolist;
        }
        #endregion

        #endregion

        /// <summary>
        /// The single list becomes the only ListContainer, so the caller unpacks the first
        /// container to get the settings.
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
        /// The exact text "Save record successfully" short-circuits the check, so HasError is never
        /// called and an empty string comes back. For any other text, HasError decides. If it
        /// reports an error, the extracted message is thrown. Otherwise whatever it wrote to
        /// errormessage is returned.
        /// </summary>
        public string SaveOperatorWiseProfileSetting(ModOperatorWiseProfileSetting lolist)
        {
            string message = new dalOperaoterwiseProfileSetting(this.CurrUserObj).SaveOperatorWiseProfileSetting(lolist);
            string errormessage = string.Empty;
            if (message != "Save record successfully" && DAL.ErrorHelper.HasError(message, out errormessage))
            {
                throw new Exception(errormessage);
            }
            return errormessage;
        }

        /// <summary>
        /// Unlike the settings read, this list is compressed directly without a ListContainer
        /// wrapper, so the caller must unpack it as a List&lt;getClientlisttable&gt;. Only
        /// tcMainstring varies between calls; the other arguments to getClientlisttable are fixed.
        /// </summary>
        public clsZipFile getProCliDtls(string tcMainstring)
        {
            dalLDClassLibrary objdalLDClassLibrary = new DAL.dalLDClassLibrary(this.CurrUserObj);
            DataTable dtclienttaken = objdalLDClassLibrary.getClientlisttable(41, 0, "", "Clients", tcMainstring, "", "A");

            List<getClientlisttable> lolist = bllCommon.FillgetClientListTableSC(dtclienttaken);

            return Compressor.Execute<List<getClientlisttable>>(lolist);
        }

        #endregion
    }
}
