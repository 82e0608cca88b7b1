/*
 * Business-layer access to firm records for the user given at construction. Each public method
 * creates a new data-access object for that user and forwards the call. Creating and saving a firm
 * are each followed by a separate logo write on another data-access instance. Reading the firm
 * list maps the returned DataTable row by row into models, then hands that list to the compressor.
 * The stored user object is the only state the calls share.
 */
using IBLL = BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{

    public class bllAppendInformation : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj; it is set once in the constructor and passed to every
        /// data-access object this class creates.
        /// </summary>
        private modUser _CurrUserObj;
        public bllAppendInformation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Runs two independent data-access calls: first the firm creation, then the logo insert,
        /// each on its own instance.
        /// </summary>
        public Boolean CreateFirm(AppendInformationSC mAppendInformationSC)
        {
            Boolean retValue = new DAL.dalAppendInformation(CurrUserObj).CreateFirm(mAppendInformationSC);
            // The logo insert runs whatever CreateFirm returned, so a false result still reaches
            // InsertLogo. The returned flag reflects only the firm creation.
            new DAL.dalAppendInformation(CurrUserObj).InsertLogo(mAppendInformationSC.CUSERFIRMCODE, mAppendInformationSC.CCOMPANYLOGO);
            return retValue;
        }

        /// <summary>
        /// Reads all firm rows, converts them to AppendInformationSC models and returns them in
        /// compressed form.
        /// </summary>
        public clsZipFile GetFirmList()
        {
            DataTable vDataList = new DataTable();
            vDataList = new DAL.dalAppendInformation(CurrUserObj).GetFirmList();

            return Compressor.Execute(GenerateDataToList(vDataList), true, false);
        }
        /// <summary>
        /// Saves the firm details and returns the data layer's result string unchanged; the logo is
        /// written only on request.
        /// </summary>
        public  string SaveFirmList(AppendInformationSC mData)
        {
            string result = new DAL.dalAppendInformation(CurrUserObj).SaveFirmList(mData);
            // The logo is rewritten only when ISLOGOUPDATED is set, so saving other fields leaves
            // the stored logo alone; this call does not affect the returned string.
            if (mData.ISLOGOUPDATED) new DAL.dalAppendInformation(CurrUserObj).UpdateLogo(mData.CUSERFIRMCODE, mData.CCOMPANYLOGO);
            return result;
        }
        /// <summary>
        /// Maps each DataRow to one model by reading the column named after each property through
        /// BLLConverter, with byte, string and Int32 readers chosen per property type.
        /// </summary>
        private List<AppendInformationSC> GenerateDataToList(DataTable dt)
        {
            List<AppendInformationSC> lstModels = new List<AppendInformationSC>();
            // A null table skips mapping and yields the empty list created above, so the
            // compressor still receives a list and never null.
            if (dt != null)
            {
                List<DataRow> dataList = dt.Rows.Cast<DataRow>().ToList();

                // CUSERFIRMCODE is filled from the CFIRMCODE column, so a model taken from this
                // list and sent back to SaveFirmList updates the logo under its own firm code.
                lstModels = dataList.Select(dataRow => new AppendInformationSC
                {
                    CCOMPANYLOGO = IBLL.BLLConverter.GetByte(dataRow, nameof(AppendInformationSC.CCOMPANYLOGO)),
                    CFIRMCODE = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CFIRMCODE)),
                     CFIRMNAME = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CFIRMNAME)),
                    CUSERFIRMCODE = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CFIRMCODE)),
                    CADDRESS1 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CADDRESS1)),
                    CADDRESS2 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CADDRESS2)),
                    CADDRESS3 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CADDRESS3)),
                    CBACKUPREMINDER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CBACKUPREMINDER)),
                    CSTARTFY = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CSTARTFY)),
                    CENDFY = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CENDFY)),
                    CCONNECTION = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCONNECTION)),
                    CDATASOURCENAME = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CDATASOURCENAME)),
                    CDATASTORE = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CDATASTORE)),
                    CSHORTNAME = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CSHORTNAME)),
                    CCORRADDRESS1 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCORRADDRESS1)),
                    CCORRADDRESS2 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCORRADDRESS2)),
                    CCORRADDRESS3 = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCORRADDRESS3)),
                    NCOMMODITY = IBLL.BLLConverter.GetInt32(dataRow, nameof(AppendInformationSC.NCOMMODITY)),
                    CEMAILID = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CEMAILID)),
                     CFAXNUMBER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CFAXNUMBER)),
                    CTELENUMBER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CTELENUMBER)),
                     CCOMPLIANCEOFFICER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCOMPLIANCEOFFICER)),
                    CCOMPLIANCEEMAILID = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCOMPLIANCEEMAILID)),
                    CCOMPLIANCECONTACT = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCOMPLIANCECONTACT)),
                    CTECHEMAILID = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CTECHEMAILID)),
                    CTECHTELNUMBER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CTECHTELNUMBER)),
                    CCUSTEMAILID = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCUSTEMAILID)),
                    CCUSTTELNUMBER = IBLL.BLLConverter.GetString(dataRow, nameof(AppendInformationSC.CCUSTTELNUMBER)),
                    NCLIENTLEVEL = IBLL.BLLConverter.GetInt32(dataRow, nameof(AppendInformationSC.NCLIENTLEVEL))
                }).ToList();
            }
            // Empty when the table is null or has zero rows; otherwise one model per row, in row
            // order.
            return lstModels;
        }


    }
}
