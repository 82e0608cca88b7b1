/*
 * Loads custodial mark/unmark trade rows for the current user and returns them as a compressed
 * list. It also saves an edited list by writing it to an XML file and passing that file's path to
 * the data layer. Both data-layer calls use the user passed to the constructor. A save throws when
 * the data layer's reply carries an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllCustodialMarkUnmark : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllCustodialMarkUnmark(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public Model.clsZipFile getCustodialMarkupdetails(Model.modCustodialMarkUnmarkparam param, out string[] RoleButton)
        {
            RoleButton = null;
            // The same entry role is passed for all three role arguments. The result reaches the
            // caller through the out parameter even when no trade rows are found.
            RoleButton = (new DAL.dalLDClassLibrary(CurrUserObj)).RolesCheck(Properties.EntryRole.Self_Custodial_Deal_Allocation_UMC, Properties.EntryRole.Self_Custodial_Deal_Allocation_UMC, Properties.EntryRole.Self_Custodial_Deal_Allocation_UMC);
            DataTable dt = new DAL.dalCustodialMarkUnmark(CurrUserObj).getCustodialMarkupdetails(param);

            List<Model.MarkUnmarkDetails> lstMarkUnmark = new List<Model.MarkUnmarkDetails>();
            // When the table is null or has no rows, an empty list is compressed, so the caller
            // still gets a zip object rather than null.
            if (dt != null && dt.Rows.Count > 0)
                lstMarkUnmark =GetMarkDetails(dt);

            return Compressor.Execute(lstMarkUnmark);
        }

        /// <summary>
        /// Builds one MarkUnmarkDetails per row, in row order, reading each column named in
        /// Properties.Fields. Text columns are kept untrimmed, and numeric columns are read as
        /// double or Int32 through BLLConverter.
        /// </summary>
        private List<Model.MarkUnmarkDetails> GetMarkDetails(DataTable dt)
        {
            List<Model.MarkUnmarkDetails> trades = new List<Model.MarkUnmarkDetails>();
            trades = (from DataRow i in dt.Rows
                      select new Model.MarkUnmarkDetails()
                      {
                          DTOFTRAN = BLLConverter.GetDateTime(i, Properties.Fields.DTOFTRAN),
                          SORDER = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.SORDER),
                          TRADE_NO = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.TRADE_NO),
                          TRADE_TIME = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.TRADE_TIME),
                          STERMINAL = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.STERMINAL),
                          COMPCODE = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.COMPCODE),
                          COMPANYNAME = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.COMPANYNAME),
                          OOWNCODE = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.OOWNCODE),
                          CLIENTNAME = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.CLIENTNAME),

                          QUANTITY = BLLConverter.GetDouble(i, Properties.Fields.QUANTITY),
                          AQUANTITY = BLLConverter.GetDouble(i, Properties.Fields.AQUANTITY),
                          MARKET = BLLConverter.GetDouble(i, Properties.Fields.MARKET),
                          FINAL_RAT1 = BLLConverter.GetDouble(i, Properties.Fields.FINAL_RAT1),
                          TRANSACTION = BLLConverter.GetDouble(i, Properties.Fields.TRANSACTION),

                          BUYSELL = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.BUYSELL),
                          DELETEFLAG = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.DELETEFLAG),
                          EXCHCODE = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.EXCHCODE),
                          EGROUP = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.EGROUP),
                          CBOOKTYPE = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.CBOOKTYPE),

                          VALLAN = BLLConverter.GetInt32(i, Properties.Fields.VALLAN),



                          SUBTRANS = BLLConverter.GetDouble(i, Properties.Fields.SUBTRANS),
                          ORIGNALNO = BLLConverter.GetDouble(i, Properties.Fields.ORIGNALNO),

                          BRCODE = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.BRCODE),

                          BROKPERCONTRACT = BLLConverter.GetDouble(i, Properties.Fields.BROKPERCONTRACT),
                          NINSTITUTIONALMARKER = BLLConverter.GetDouble(i, Properties.Fields.NINSTITUTIONALMARKER),

                          SPECIALIND = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.SPECIALIND),
                          CORDERTIME = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.CORDERTIME),
                          CEXCHOPERATION = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.CEXCHOPERATION),

                          cClearexchcode = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.cClearexchcode),
                          cClearbooktypecode = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.cClearbooktypecode),
                          nClearvallan = BLLConverter.GetInt32(i, Properties.Fields.nClearvallan),
                          cClearExchOperation = BLLConverter.GetStringWithoutTrim(i, Properties.Fields.cClearExchOperation),
                          nLotquantity = BLLConverter.GetDouble(i, Properties.Fields.nLotquantity),
                      }).ToList();
            return trades;
        }

        /// <summary>
        /// The list is sent to the database as a file rather than row by row. It is serialised to
        /// XML and only its path is handed to the data layer.
        /// </summary>
        public string SaveCustodialMark(List<Model.MarkUnmarkDetails> listMarkUnmark, Model.modCustodialMarkUnmarkparam param)
        {
            string saveMessage = string.Empty;
            string strError = string.Empty;
            string fileName = bllBase.getFileName();
            // The XML is written under the local XML folder using a generated file name.
            string xmlFile = Properties.LocalFilePath.xmlPath + fileName;

            XmlFileWriter.ListToXml(listMarkUnmark, xmlFile);

            string fpath = bllBase.getDownloadPath();
            // The path passed on is the download path, then the local XML path, then the XML
            // extension. The file is written above before this call, so it already exists when the
            // data layer is given its path.
            saveMessage = new DAL.dalCustodialMarkUnmark(CurrUserObj).SaveCustodialMark(fpath + xmlFile + Properties.Date.dotxml, param);

            // HasError pulls the error text out of the reply, and that text becomes the exception
            // message. Otherwise the reply is returned unchanged.
            if (DAL.ErrorHelper.HasError(saveMessage, out strError))
                throw new Exception(strError);

            return saveMessage;
        }
    }
}
