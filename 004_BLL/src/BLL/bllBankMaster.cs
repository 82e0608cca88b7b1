/*
 * Serves the bank master screen's records, saves edits to them and produces bank listing files.
 * Reads go through DAL.dalBankMaster: result tables are mapped row by row into getBankmaster
 * objects, then packed by Compressor into a clsZipFile. Saves go through SetBankMaster, which
 * turns reported error text into an exception. The listing is written either as an XML-based XLSX
 * file or as a text ledger through dosBankMaster.Ledger, and that file is then zipped by
 * ServerZip. Every method builds fresh DAL objects from currUserobj, the only state the class
 * keeps, and both GetNotesPrefix and getBankDosFile record an option history entry before fetching
 * data.
 */
using AldeRia;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllBankMaster : BllDisposable
    {
        /// <summary>
        /// Every DAL call and the ledger's financial year rely on the user object stored here.
        /// </summary>
        public bllBankMaster(modUser vCurrUserObj) { currUserobj = vCurrUserObj; }
        public modUser currUserobj { get; set; }

        #region OPTION RECORD RELATED

        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            // The label is plain concatenation with no space after "Bank Master", so tcOptionType
            // "Edit" logs "Bank MasterEdit View".
            string tcFormOption = "Bank Master" + tcOptionType + " View",
                tcDescrip = "BLLBNK";
            int tnRecordno = 1593;
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory(tcDescrip, tcFormOption, tnRecordno, "", "", "", 0, true, 1);
            RoleButton = null;
            // RoleButton is only filled when no record number is given; with a record number it is
            // returned as null.
            if (RecordNum == null)
                RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("MNU04", "DTL18", "Bank Master");

            var resultSet = new DAL.dalBankMaster(currUserobj).GetNotesPrefix(RecordNum, AllRecords, out vcount);
            // When the DAL returns a second table, the first cell of its first row replaces the
            // count that came back through the out parameter, so that table must have at least one
            // row.
            if (resultSet.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(resultSet.Tables[1].Rows[0][0]);
            }
            List<getBankmaster> Notesprefix = GetData(resultSet.Tables[0]);

            var PaymentMode = new DAL.dalBankMaster(currUserobj).PaymentMode();
            List<getBankmaster> DisplayPaymentMode = GetPayMode(PaymentMode);

            List<ListContainer> vContainers = new List<ListContainer>();

            // The packed output holds two collections in this order, bank rows first and payment
            // modes second, and callers must unpack them in the same order.
            vContainers = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(Notesprefix, ""),Compressor.ExeByte(DisplayPaymentMode, "")
                    });

            return Compressor.Execute(vContainers, true, false);

        }
        /// <summary>
        /// Only the PAYMODE column is read, giving one object per row with every other property
        /// left at its default; an empty table gives an empty list.
        /// </summary>
        List<getBankmaster> GetPayMode(DataTable instrumentadjust)
        {
            List<getBankmaster> totaldiscount = null;
            totaldiscount = (from DataRow dr in instrumentadjust.Rows
                             select new getBankmaster

                             {
                                 PaymentMode = bllBase.String(dr["PAYMODE"], true),

                             }).ToList();

            return totaldiscount;
        }

        /// <summary>
        /// The NotesPrefix column is mapped into Oowncode here, whereas GetSearch reads a column
        /// named Oowncode. NATOMBANK, catombankcode, CASBABANK and nrtgsamount are not read, so
        /// they keep their defaults in this list.
        /// </summary>
        private List<getBankmaster> GetData(DataTable notes)
        {
            List<getBankmaster> data = new List<getBankmaster>();
            try
            {
                data = (from DataRow dr
                        in notes.Rows
                        select new getBankmaster
                        {
                            Oowncode = BLLConverter.GetString(dr, "NotesPrefix", true),
                            Fibsacct = BLLConverter.GetString(dr, "Fibsacct", true),
                            Address1 = BLLConverter.GetString(dr, "Address1", true),
                            Address2 = BLLConverter.GetString(dr, "Address2", true),
                            Address3 = BLLConverter.GetString(dr, "Address3", true),
                            City = BLLConverter.GetString(dr, "City", true),
                            PinCode = BLLConverter.GetInt32(dr, "PinCode"),
                            ACCOUNTNOLENGTH = BLLConverter.GetInt32(dr, "ACCOUNTNOLENGTH"),
                            RTGSBANKNAME = BLLConverter.GetString(dr, "RTGSBANKNAME", true),
                            PaymentMode = BLLConverter.GetString(dr, "PaymentMode", true),

                            CODINBANKCODE = BLLConverter.GetString(dr, "CODINBANKCODE", true),
                            CLIENCODE = BLLConverter.GetString(dr, "CLIENCODE", true),
                            NMAPPING = BLLConverter.GetInt32(dr, "NMAPPING"),
                            NDUALMAPPING = BLLConverter.GetInt32(dr, "NDUALMAPPING"),
                            CCOMMONIFSCCODE = BLLConverter.GetString(dr, "CCOMMONIFSCCODE"),
                            CALPHAACCOUNT = GetHistoryFlag("calphaaccount", notes, dr),


                            NROWNUMBER = BLLConverter.GetInt32(dr, "nrownumber")
                        }
                        ).ToList();
            }

            finally
            {
            }
            return data;
        }

        /// <summary>
        /// Returns one of two string-table entries: the first when the column exists and its value
        /// matches the compared entry, otherwise the second, which is also the result when the
        /// result set has no such column.
        /// </summary>
        private string GetHistoryFlag(string columnName, DataTable notes, DataRow dr)
        {
            if (notes.Columns.Contains(columnName) && bllBase.String(dr[columnName], true) == Reports.StringTable.Get(14870))
                return Reports.StringTable.Get(10576);
            else
                return Reports.StringTable.Get(10571);
        }

        /// <summary>
        /// All arguments go to the DAL unchanged. A non-null result is checked with
        /// ErrorHelper.HasError, and any errors it reports are thrown as a single Exception
        /// carrying their text. Otherwise the DAL result is returned as is, and it may be null.
        /// </summary>
        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode, string UserAction, string CODINBANKCODE, string CLIENCODE,int NMAPPING, int NDUALMAPPING,int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC,string CASBABANK, int nrtgsamount)
        {

            string errorList = string.Empty;
            string result = new DAL.dalBankMaster(currUserobj).SetBankMaster(Oowncode, Fibsacct, Address1, Address2, Address3, City, Pincode, AccountNoLength, RTGSBankName, PaymentMode, UserAction,CODINBANKCODE, CLIENCODE, NMAPPING, NDUALMAPPING, NATOMBANK, CATOMBANKCODE, CCOMMONIFSCCODE, CALPHACC, CASBABANK, nrtgsamount);

            if (result != null)
            {
                if (DAL.ErrorHelper.HasError(result, out errorList))
                {
                    throw new Exception(errorList);
                }
            }

            return result;

        }

        public clsZipFile getBankDosFile(string ctxtFilename, int tnCopies, string companyName, string p_OutputType, string lcSubString)
        {
            string tcFormOption = "Bank Master Dos",
                tcDescrip = "BLLBNK";
            int tnRecordno = 1593;
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory(tcDescrip, tcFormOption, tnRecordno, "", "", "", 0, true, 1);
            DataSet resultSet = new DataSet();

            // ctxtFilename must contain a '~', because element 1 is read on every path. Element 0
            // is the text file's base name, and element 1 is split on '|' into the two values
            // handed to PrintBody. For example, "ledger~A|B" writes "ledger.txt" and passes "A"
            // and "B".
            string[] FileArray = ctxtFilename.Split('~');
            string[] currFile = FileArray[1].Split('|');

            resultSet = new DAL.dalBankMaster(currUserobj).getBankDOSDetails(lcSubString);
            var t = resultSet.Tables[0];

            // The comparison is exact and case-sensitive, so "xlsx" or any other value takes the
            // text ledger path.
            if (p_OutputType.Equals("XLSX"))
            {
                // Both paths return null when the first table has no rows, so callers must handle
                // a null result.
                if (resultSet != null && resultSet.Tables[0].Rows.Count != 0)
                {
                    string fileName = "";
                    // A new GUID becomes the file name, so repeated calls do not overwrite each
                    // other's files.
                    fileName = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(resultSet.Tables[0].DefaultView.ToTable(), fileName, true);

                    p_OutputType = fileName;

                    return ServerZip.fnZipData(fileName);
                }
                else
                    return null;
            }
            else
            {
                if (t.Rows.Count > 0)
                {
                    dosBankMaster.Ledger f = new dosBankMaster.Ledger();
                    f.tcReportselect = p_OutputType;
                    // A blank base name falls back to bllBase.getFileName(), and ".txt" is always
                    // appended to whichever name is used.
                    f.tcOutputfile = (string.IsNullOrWhiteSpace(FileArray[0]) ? bllBase.getFileName() : FileArray[0]) + ".txt";
                    f.tnTotcopies = tnCopies;
                    f.tnEntireexchange = 0;
                    f.gcFinancialyear = currUserobj.FinancialYear;
                    f.gcFirmname = companyName;
                    // The two values from the '|' split are only used here, so ctxtFilename needs
                    // a '|' after the '~' when the output is not XLSX.
                    f.PrintBody(resultSet.Tables[0], currFile[0], currFile[1]);
                    return ServerZip.fnZipData(f.tcOutputfile); ;
                }
                else
                    return null;
            }

        }

        /// <summary>
        /// Returns the first table unmapped, with no option history entry and no role check.
        /// </summary>
        public System.Data.DataTable getBankDetailsForPrinting()
        {
            DataSet resultSet = new DAL.dalBankMaster(currUserobj).getBankDetailsPrinting();

            return resultSet.Tables[0];
        }

        /// <summary>
        /// Unlike GetNotesPrefix, only one collection is compressed here, with no history entry,
        /// role check or payment mode list.
        /// </summary>
        public clsZipFile getBankSearch(string SearchFilter)
        {
            DataSet resultSet = new DAL.dalBankMaster(currUserobj).getBanKSearch(SearchFilter);

            return Compressor.Execute(GetSearch(resultSet.Tables[0]), true, false);
        }
        /// <summary>
        /// NMAPPING, NDUALMAPPING and NATOMBANK go through Convert.ToInt32 directly, so these
        /// columns must exist and hold non-null values, because a DBNull would make Convert throw.
        /// The other fields use BLLConverter, and CALPHAACCOUNT uses the same flag logic as
        /// GetData.
        /// </summary>
        private List<getBankmaster> GetSearch(DataTable notes)
        {
            List<getBankmaster> data = new List<getBankmaster>();
            try
            {
                data = (from DataRow dr
                        in notes.Rows
                        select new getBankmaster
                        {
                            Oowncode = BLLConverter.GetString(dr, "Oowncode", true),
                            Fibsacct = BLLConverter.GetString(dr, "Fibsacct", true),
                            Address1 = BLLConverter.GetString(dr, "Address1", true),
                            Address2 = BLLConverter.GetString(dr, "Address2", true),
                            Address3 = BLLConverter.GetString(dr, "Address3", true),
                            City = BLLConverter.GetString(dr, "City", true),
                            PinCode = BLLConverter.GetInt32(dr, "PinCode"),
                            ACCOUNTNOLENGTH = BLLConverter.GetInt32(dr, "ACCOUNTNOLENGTH"),
                            RTGSBANKNAME = BLLConverter.GetString(dr, "RTGSBANKNAME", true),
                            PaymentMode = BLLConverter.GetString(dr, "PaymentMode", true),
                            CODINBANKCODE = BLLConverter.GetString(dr, "CODINBANKCODE", true),
                            CLIENCODE = BLLConverter.GetString(dr, "CLIENCODE", true),
                            NMAPPING = Convert.ToInt32(dr["NMAPPING"]),
                            NDUALMAPPING = Convert.ToInt32(dr["NDUALMAPPING"]),
                            NATOMBANK = Convert.ToInt32(dr["NATOMBANK"]),
                            catombankcode = BLLConverter.GetString(dr, "catombankcode", true),
                            CCOMMONIFSCCODE = BLLConverter.GetString(dr, "CCOMMONIFSCCODE"),
                            CALPHAACCOUNT= GetHistoryFlag("calphaaccount", notes, dr),
                            CASBABANK = BLLConverter.GetString(dr, "casbabank"),
                            nrtgsamount = BLLConverter.GetInt32(dr, "nrtgsamount")
                        }
                        ).ToList();
            }

            finally
            {
            }
            return data;
        }

        #endregion
    }
}
