using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using DAL;
using Model;
using Reports;




namespace BLL
{
    /// <summary>
    /// Business layer for cheque book master data: each public method takes rows from
    /// dalChequeBookMaster or dalLDClassLibrary for the user given at construction, maps them to
    /// GetChequeBookMaster lists and returns them packed by Compressor.Execute or ServerZip.
    /// </summary>
    public class bllChequeBookMaster : BllDisposable
    {
        public bllChequeBookMaster(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get; set; }

        /// <summary>
        /// The role check for Save, Edit and Delete runs only when RecordNum is null, so RoleButton
        /// stays null when a single record is requested.
        /// </summary>
        public clsZipFile GetbllChqBookLoad(int? RecordNum, bool AllRecords, out int vcount, out string[] RoleButton)
        {
            RoleButton = null;

            if (!RecordNum.HasValue)
                RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("Save", "Edit", "Delete");

            DataSet ds = new dalChequeBookMaster(currUserobj).GetdalCHQBookLoad(RecordNum, AllRecords, out vcount);
            if (ds.Tables.Count > 1)
            {
                // When the data layer returns a second table, the first cell of its first row
                // replaces the count from the out parameter; that table must then hold at least
                // one row.
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // Only the first table is mapped; the list is packed with the same Compressor.Execute
            // arguments used by every list method in this class.
            return Compressor.Execute(fnGetdalCHQBookLoad(ds.Tables[0]), true, false, "");
        }

        /// <summary>
        /// Maps each row to a GetChequeBookMaster, taking BookNumber from ChqBookSeries; an empty
        /// table yields an empty list.
        /// </summary>
        List<GetChequeBookMaster> fnGetdalCHQBookLoad(DataTable poTable)
        {
            List<GetChequeBookMaster> vGetChqBookLoadall = null;

            try
            {
                vGetChqBookLoadall = (from vCHQBookLoad in poTable.Rows.Cast<DataRow>()
                                        select new GetChequeBookMaster
                                        {
                                            BankCode = bllBase.String(vCHQBookLoad["BankCode"], true),
                                            BookNumber = bllBase.Double(vCHQBookLoad["ChqBookSeries"]),
                                            StartNum = bllBase.Double(vCHQBookLoad["StartNum"]),
                                            EndNum = bllBase.Double(vCHQBookLoad["EndNum"]),
                                            NROWNUMBER = bllBase.Int32(vCHQBookLoad["nrownumber"])

                                        }).ToList();
            }
            finally
            {

            }

            return vGetChqBookLoadall;
        }


        /// <summary>
        /// Asks the shared client list lookup for bank accounts; with Optioned set to 35 the filter
        /// becomes "(Optioned = 35)", and each search entry joins the trimmed record number and
        /// BankName with a comma.
        /// </summary>
        public clsZipFile getBankName()
        {
            int Optioned = 35;
            string searchcriteria = "ltrim(str(RECORDNUM,6)) + ',' + BankName";
            string searchcolumn = "Accname";
            string filtercrit = "(Optioned = " + Optioned + ")";
            int columnnum = 0;

            DataTable poTable = new DAL.dalLDClassLibrary(currUserobj).getClientlisttable(Optioned, columnnum, filtercrit, searchcolumn, searchcriteria, "","", "");      
            return Compressor.Execute(fnGetBankName(poTable), true, false, "");
        }
        /// <summary>
        /// Here BankCode is filled from RecordNum, not from a bank code column, and BankName comes
        /// from AccName.
        /// </summary>
        List<GetChequeBookMaster> fnGetBankName(DataTable poTable)
        {
            List<GetChequeBookMaster> vGetChqBookLoadall = new List<GetChequeBookMaster>();

            try
            {
                vGetChqBookLoadall = (from vCHQBookLoad in poTable.Rows.Cast<DataRow>()
                                      select new GetChequeBookMaster
                                      {
                                          BankName = bllBase.String(vCHQBookLoad["AccName"], true),
                                          BankCode = bllBase.String(vCHQBookLoad["RecordNum"], true),


                                      }).ToList();
            }
            finally
            {

            }
            return vGetChqBookLoadall;
        }
        /// <summary>
        /// Passes the cheque book and the action to the data layer and returns its reply string; a
        /// null reply is returned as is.
        /// </summary>
        public string GetChqBookDetails(GetChequeBookMaster vPledgeeParam, string UserAction)
        {
          
            string vchqlogin = new dalChequeBookMaster(currUserobj).GetdalChqBookDetails(vPledgeeParam, UserAction);

            if (vchqlogin != null)
            {
                string vMess;
                // When ErrorHelper finds an error in the reply, its message is raised as a plain
                // Exception, so callers see a failure instead of a returned string.
                if (ErrorHelper.HasError(vchqlogin, out vMess))
                {
                    throw new Exception(vMess);
                }
            }
            return vchqlogin;
        }


        /// <summary>
        /// An option history entry is written before the data is read; with tcOptionType "Full" the
        /// state text is "Barcode Full printing".
        /// </summary>
        public clsZipFile getWholeChequeBookbll(string tcOptionType)
        {
            string vOptionState = "Barcode " + tcOptionType + " printing";

            string vUserId = "Bcadmin";
            int vOptionID = 1347;

            
            new dalLDClassLibrary(currUserobj).OptionHistory(vUserId, vOptionState, vOptionID,
                                                   "ChequeBook Management",
                                                   "", "", 0, true, 1);


            DataSet dt = new dalChequeBookMaster(currUserobj).getWholeChequeBookdal();
            return Compressor.Execute(fnGetWholeChequeBook(dt.Tables[0]), true, false, "");
        }

        /// <summary>
        /// Same mapping as fnGetdalCHQBookLoad, with BankName added from the BankName column.
        /// </summary>
        List<GetChequeBookMaster> fnGetWholeChequeBook(DataTable poTable)
        {
            List<GetChequeBookMaster> vGetWholeChequebook = null;

            try
            {
                vGetWholeChequebook = (from vwholebook in poTable.Rows.Cast<DataRow>()
                                       select new GetChequeBookMaster
                                       {
                                          BankCode = bllBase.String(vwholebook["BankCode"], true),
                                          BankName = bllBase.String(vwholebook["BankName"], true),
                                          BookNumber = bllBase.Double(vwholebook["ChqBookSeries"]),
                                          StartNum = bllBase.Double(vwholebook["StartNum"]),
                                          EndNum = bllBase.Double(vwholebook["EndNum"]),
                                          NROWNUMBER = bllBase.Int32(vwholebook["nrownumber"])

                                       }).ToList();
            }
            finally
            {

            }
            return vGetWholeChequebook;
        }

        /// <summary>
        /// lcFilter goes to getBankMaster unchanged, and only the first returned table is mapped.
        /// </summary>
        public clsZipFile getBankListSearch(string lcFilter)
        {           
            DataSet poTable = new dalChequeBookMaster(currUserobj).getBankMaster(lcFilter);
            return Compressor.Execute(fnGetBankListSearch(poTable.Tables[0]), true, false, "");
        }

        List<GetChequeBookMaster> fnGetBankListSearch(DataTable poTable)
        {
            List<GetChequeBookMaster> vGetChqBookLoadall = null;

            try
            {
                vGetChqBookLoadall = (from vCHQBookLoad in poTable.Rows.Cast<DataRow>()
                                      select new GetChequeBookMaster
                                      {
                                          // Column names differ in case from the other mappers;
                                          // DataRow lookup by name ignores case when the match is
                                          // unambiguous.
                                          BankCode= bllBase.String(vCHQBookLoad["Bankcode"], true),
                                          BankName = bllBase.String(vCHQBookLoad["bankName"], true),                                          
                                          NROWNUMBER = bllBase.Int32(vCHQBookLoad["nrownumber"])

                                      }).ToList();
            }
            finally
            {

            }

            return vGetChqBookLoadall;
        }
        /// <summary>
        /// Unlike the other methods, this returns the raw first table with no mapping or
        /// compression.
        /// </summary>
        public DataTable getChequeDetailsForPrinting()
        {
            DataSet _detset = new dalChequeBookMaster(currUserobj).getChequeDOSDetails();
            return _detset.Tables[0];
        }
        /// <summary>
        /// Logs the print action, loads the cheque rows, then either exports them as zipped XML or
        /// renders a report, depending on p_OutputType.
        /// </summary>
        public clsZipFile getChequeDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string vOptionState = "Cheque Dos printing";

            string vUserId = "Bcadmin";
            int vOptionID = 1347;


            new dalLDClassLibrary(currUserobj).OptionHistory(vUserId, vOptionState, vOptionID,
                                                   "ChequeBook Management",
                                                   "", "", 0, true, 1);


            DataSet dt = new DataSet();
            // ctxtFilename must contain a '~', and the part after it must contain a '|'; otherwise
            // the indexing here or in the report call throws IndexOutOfRangeException.
            string[] filenameAll = ctxtFilename.Split('~');
            string[] fldHeights = filenameAll[1].Split('|');
            dt = new dalChequeBookMaster(currUserobj).getChequeDOSDetails();

            // For "_extdata", the first table is written to XML under a new GUID name and that
            // file is zipped; an empty table returns null instead of a file.
            if (p_OutputType == "_extdata")
            {
                if (dt != null && dt.Tables[0].Rows.Count != 0)
                {
                    string vfilename = "";
                    vfilename = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(dt.Tables[0].DefaultView.ToTable(), vfilename, true);
                    p_OutputType = vfilename;
                    return ServerZip.fnZipData(vfilename);

                }
                else
                    return null;
            }
            else
            {
                // Any other output type is passed to ClientListReport as the report selection,
                // together with copies, financial year and firm name.
                ClientListReport _objReportPrint = new ClientListReport();
                _objReportPrint.tcReportselect = p_OutputType;
                // Only the file name part of the text before '~' is kept, so "C:\out\list~10|20"
                // gives "list" and the output file "list.xml".
                string vOutputName = string.IsNullOrWhiteSpace(filenameAll[0]) ? "" : System.IO.Path.GetFileName(filenameAll[0]);
                // A blank name falls back to bllBase.getFileName() before ".xml" is appended.
                _objReportPrint.tcOutputfile = (string.IsNullOrWhiteSpace(vOutputName) ? bllBase.getFileName() : vOutputName) + ".xml";
                _objReportPrint.tnTotcopies = tnCopies;
                _objReportPrint.tnEntireexchange = 0;
                _objReportPrint.gcFinancialyear = currUserobj.FinancialYear;
                _objReportPrint.gcFirmname = companyName;
                // The two values split from the part after '~' are passed in order; in the example
                // these are "10" and "20".
                _objReportPrint.PrintClientList(dt.Tables[0], fldHeights[0], fldHeights[1]);
                return ServerZip.fnZipData(_objReportPrint.tcOutputfile);

            }            
        }
    }
}
