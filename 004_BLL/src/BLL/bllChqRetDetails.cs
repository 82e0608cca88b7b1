/*
 * Business logic for cheque returns: it loads return records, builds lookup lists and works out
 * the next box number, with every query going through DAL objects created with the user passed to
 * the constructor. Rows from the cheque-return query are mapped to models and returned compressed
 * as a clsZipFile. The status and reason-memo lists are packed together with the user's role
 * buttons. The next box number is derived from the active box series and the last box number used.
 * Saves go to the DAL, and any error text it returns is raised as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using DAL;
using System.Data;
using System.Text.RegularExpressions;


namespace BLL
{
    public partial class bllChqRetDetails : BllDisposable
    {
        ///<summary>
        ///Used for initializing modUser class object
        ///</summary> 
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllChqRetDetails(modUser vCurrUserObj)
        {
            // Kept for every DAL call below, and its UserName is stamped onto each mapped
            // cheque-return row.
            CurrUserObj = vCurrUserObj;
        }



        /// <summary>
        /// Fetches the rows for the given filter, throws "No data found" when the table is null or
        /// empty, and otherwise returns the mapped list compressed into a clsZipFile.
        /// </summary>
        public clsZipFile getChqRetDetails(modChqRetDetailsparam param)
        {


            System.Data.DataTable resultSet = new dalChqRetDetails(CurrUserObj).getChqRetDetails(param);
            if (resultSet == null || resultSet.Rows.Count == 0)
                throw new Exception("No data found");

            List<modChqRetDetails> ChqRetDetails = new List<modChqRetDetails>();
            ChqRetDetails = FillChqRetDetails(resultSet);

            return Compressor.Execute<List<modChqRetDetails>>(ChqRetDetails, true, false);


        }


        /// <summary>
        /// Runs two lookups, cheque statuses and reason memos, each through its own query on a new
        /// dalLDClassLibrary, and fills RoleButton from the role check for this module.
        /// </summary>
        public clsZipFile getStatusMemoDetails(out string[] RoleButton)
        {
            List<ModChequeStatusSC> getStatus = new List<ModChequeStatusSC>();
            List<ComboBoxData> getMemo = new List<ComboBoxData>();
            // RoleButton starts as null and is replaced by the role check result further down.
            RoleButton = null;

            System.Data.DataTable resultSet = new System.Data.DataTable();
            dalChqRetDetails dal = new dalChqRetDetails(CurrUserObj);

            string SQL = string.Empty;
            SQL = dal.StatusQuery();
            resultSet = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQL, true);
            getStatus = bllCategoryMaster.FillChequeStatus(resultSet);

            SQL = dal.ReasonMemoQuiry();
            resultSet = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQL, true);
            getMemo = FillMemo(resultSet);

            List<Model.ListContainer> lst = new List<Model.ListContainer>();
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.FETSModuleName(), this.FETSDeptName(), this.FETSSubModuleName());
            // The two lists are serialized and packed in a fixed order, status first and memo
            // second, so the receiving side must unpack them in that order.
            lst = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getStatus), Compressor.ExeByte(getMemo) });

            return Compressor.Execute<List<ListContainer>>(lst, true, false);
        }


        /// <summary>
        /// Returns a two-item list: index 0 is the next box number to use and index 1 is the
        /// default status, which may be empty.
        /// </summary>
        public List<string> getLastRowCbox()
        {

            List<string> CboxDataList = new List<string>();
            System.Data.DataTable resultSet = new System.Data.DataTable();
            dalChqRetDetails dal = new dalChqRetDetails(CurrUserObj);

            string SQL = string.Empty;
            string BoxNoLastrowSQL = string.Empty;
            string DefaultStatus1 = string.Empty;

            SQL = dal.cBoxSeries();
            resultSet = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQL, true);
            if (resultSet == null || resultSet.Rows.Count == 0)
                throw new Exception("No data found");
            // Column 0 of the first row is the series prefix; column 1 is treated as the highest
            // serial allowed in that series.
            string CBoxSeries = Convert.ToString(resultSet.Rows[0].ItemArray[0]).Trim();
            int CBoxSeriesLength = Convert.ToInt32(resultSet.Rows[0].ItemArray[1]);

            SQL = dal.LastRowQuery(CBoxSeries);
            resultSet = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQL, true);
            // No row gives an empty last box number, so SerialNumber returns an empty string. A
            // blank value falls back to the series itself, so numbering continues from the series
            // text.
            if (resultSet == null || resultSet.Rows.Count == 0)
                BoxNoLastrowSQL = string.Empty;
            else if (!string.IsNullOrWhiteSpace(resultSet.Rows[0].ItemArray[0].ToString()))
                BoxNoLastrowSQL = Convert.ToString(resultSet.Rows[0].ItemArray[0]).Trim();
            else
                BoxNoLastrowSQL = CBoxSeries;

            SQL = dal.Defaultstatus1Query();
            resultSet = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SQL, true);
            // A missing row or a null value both leave the default status empty.
            if (resultSet == null || resultSet.Rows.Count == 0)
                DefaultStatus1 = string.Empty;
            else if (resultSet.Rows[0].ItemArray[0] != null)
                DefaultStatus1 = Convert.ToString(resultSet.Rows[0].ItemArray[0]);
            else
                DefaultStatus1 = string.Empty;


            string cBoxLastSerialNo;

            SerialNumber(CBoxSeries, ref BoxNoLastrowSQL, ref CBoxSeriesLength, out cBoxLastSerialNo);
            CboxDataList.Add(cBoxLastSerialNo);
            CboxDataList.Add(DefaultStatus1);

            return CboxDataList;
        }

        /// <summary>
        /// Works out the box number after BoxNoLastrowSQL. Despite their names, Alphabet is true
        /// when the text has any digit and onlyAlphabet is true when it has any letter. Text with
        /// neither, such as an empty string, gives an empty result.
        /// </summary>
        private void SerialNumber(string CBoxSeries, ref string BoxNoLastrowSQL, ref int CBoxSeriesLength, out string cBoxLastSerialNo)
        {

            var Alphabet = BoxNoLastrowSQL.Any(char.IsDigit);
            var onlyAlphabet = BoxNoLastrowSQL.Any(char.IsLetter);
            cBoxLastSerialNo = string.Empty;
            if (Alphabet)
            {
                int IntSerialNumber = 0;
                Regex regex = new Regex("(\\d+)", RegexOptions.CultureInvariant);
                // Only the first run of digits counts; for "BX12" the match is "12".
                Match match = regex.Match(BoxNoLastrowSQL);
                if (match.Success)
                {

                    // A digit run above 32767 makes Convert.ToInt16 throw an OverflowException.
                    IntSerialNumber = Convert.ToInt16(match.Groups[1].Value);
                    // Once the serial reaches the series length, the series is marked as filled
                    // through the DAL and the caller gets an exception instead of a number. A DAL
                    // error is raised in place of the completion message.
                    if (IntSerialNumber >= CBoxSeriesLength)
                    {
                        string SQL = new dalChqRetDetails(CurrUserObj).UpdateBoxfillStatus(CBoxSeries);
                        string Chk1 = string.Empty;
                        if (ErrorHelper.HasError(SQL, out Chk1))
                            throw new Exception(Chk1);

                        throw new Exception("All BoxNumbers Are Completed in the current series. kindly enter the new series & proceed to cheque return");
                    }
                    // Keeps the text before where the number first appears and appends the number
                    // plus one: "BX12" with a length of 50 gives prefix "BX", then "BX13".
                    cBoxLastSerialNo = BoxNoLastrowSQL.Substring(0, BoxNoLastrowSQL.IndexOf(IntSerialNumber.ToString()));
                    IntSerialNumber = IntSerialNumber + 1;
                    cBoxLastSerialNo = cBoxLastSerialNo + IntSerialNumber.ToString();

                }

            }
            else if (onlyAlphabet)
            {
                // Text with letters but no digits gets "1" appended, so "BX" becomes "BX1".
                cBoxLastSerialNo = BoxNoLastrowSQL + 1.ToString();
            }
        }


        public string SaveChqRetDetails(List<modChqRetDetails> list, modChqRetDetailsparam param)
        {
            string SQL = new dalChqRetDetails(CurrUserObj).SaveChqRetDetails(list, param);
            string strMessage = string.Empty;
            // The DAL reports a good save as "Data saved successfully"; any other message is
            // raised as an exception. Otherwise the message is passed back to the caller.
            if (SQL != "Data saved successfully" && ErrorHelper.HasError(SQL, out strMessage))
                throw new Exception(strMessage);
            // When the DAL returns the exact success text, the && stops before HasError runs, so
            // strMessage stays empty and an empty string is returned.
            return strMessage;

        }



        #region Fill Objects


        /// <summary>
        /// Creates one model per row, reading each property from the column of the same name. Dates
        /// and amounts use nullable getters, while CUSERNAME comes from the current user rather
        /// than from the row.
        /// </summary>
        private List<modChqRetDetails> FillChqRetDetails(System.Data.DataTable dt)
        {
            List<modChqRetDetails> DTO = new List<modChqRetDetails>();
            DTO = dt.Rows.Cast<System.Data.DataRow>().Select(
                Row => new modChqRetDetails()
                {
                    CBANKCODE = BLLConverter.GetString(Row, "CBANKCODE"),
                    CBANKNAME = BLLConverter.GetString(Row, "CBANKNAME"),
                    CBRANCHCODE = BLLConverter.GetString(Row, "CBRANCHCODE"),
                    CVOUCHERNUMBER = BLLConverter.GetString(Row, "CVOUCHERNUMBER"),
                    DVOUCHERDATE = BLLConverter.GetNullableDateTime(Row, "DVOUCHERDATE"),
                    CACCOUNTCODE = BLLConverter.GetString(Row, "CACCOUNTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(Row, "CCLIENTNAME"),
                    NVOUCHERAMOUNT = BLLConverter.GetNullableDouble(Row, "NVOUCHERAMOUNT"),
                    NVOUCHERDR = BLLConverter.GetNullableDouble(Row, "NVOUCHERDR"),
                    NVOUCHERCR = BLLConverter.GetNullableDouble(Row, "NVOUCHERCR"),
                    CHEQUENO = BLLConverter.GetString(Row, "CHEQUENO"),
                    CDESCRIPT1 = BLLConverter.GetString(Row, "CDESCRIPT1"),
                    CDESCRIPT2 = BLLConverter.GetString(Row, "CDESCRIPT2"),
                    CDESCRIPT3 = BLLConverter.GetString(Row, "CDESCRIPT3"),
                    CDESCRIPT4 = BLLConverter.GetString(Row, "CDESCRIPT4"),
                    NCASHBANKTYPE = BLLConverter.GetNullableDouble(Row, "NCASHBANKTYPE"),
                    NTOKENNUMBER = BLLConverter.GetNullableDouble(Row, "NTOKENNUMBER"),
                    CSTATUS = BLLConverter.GetString(Row, "CSTATUS"),
                    CBOXNO = BLLConverter.GetString(Row, "CBOXNO"),
                    DCHEQUEDATE = BLLConverter.GetNullableDateTime(Row, "DCHEQUEDATE"),
                    CREASON = BLLConverter.GetString(Row, "CREASON"),
                    txtFIRSTMESSAGE = BLLConverter.GetString(Row, "txtFIRSTMESSAGE"),
                    txtSECONDMESSAGE = BLLConverter.GetString(Row, "txtSECONDMESSAGE"),
                    txtTHIRDMESSAGE = BLLConverter.GetString(Row, "txtTHIRDMESSAGE"),
                    txtFINALMESSAGE = BLLConverter.GetString(Row, "txtFINALMESSAGE"),
                    CREMARK1 = BLLConverter.GetString(Row, "CREMARK1"),
                    CREMARK2 = BLLConverter.GetString(Row, "CREMARK2"),
                    CRECEIPTSTATUS = BLLConverter.GetString(Row, "CRECEIPTSTATUS"),
                    CUSERNAME = CurrUserObj.UserName
                }).ToList();
            return DTO;
        }


        /// <summary>
        /// Only DisplayMember is filled, taken from the CDISPLAYMEMBER column, one entry per row.
        /// </summary>
        private List<ComboBoxData> FillMemo(DataTable dt)
        {
            List<ComboBoxData> DTO = new List<ComboBoxData>();

            DTO = dt.Rows.Cast<System.Data.DataRow>().Select(
                Row => new ComboBoxData()
                {
                    DisplayMember = BLLConverter.GetString(Row, "CDISPLAYMEMBER"),
                }).ToList();
            return DTO;

        }

        #endregion Fill Objects



    }
}
