/*
 * Builds a bank-wise report of cheque books, with used, unused and total cheques per book, from
 * one data-access query run with the fixed arguments 1, 0 and three empty strings. The results go
 * out in three ways: as a zip made from a typed, ordered list; as a raw table sorted by bank name;
 * or as a printed report file that is then zipped for download. Each public method creates its own
 * data-access object from the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Model;
using DAL;
using System.IO.Compression;




namespace BLL
{
    public class BLLUsedUnusedCheque : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor. It is passed to every data-access object, and the printing
        /// path reads its financial year.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public BLLUsedUnusedCheque(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public clsZipFile getusedunusedchequedetails()
        {
            DAL.DALUsedUnusedCheque objDALUsedUnusedCheque = new DAL.DALUsedUnusedCheque(CurrUserObj);
            DataTable resultdata = new DataTable();
            resultdata = objDALUsedUnusedCheque.getusedunusedchequedetails(1, 0, "", "", "");

            // Rows become typed objects ordered by bank name and then book number. The serialized
            // list is the only entry in the container that Execute zips.
            List<UsedUnusedCheque> UsedUnusedChequeList = FillUsedUnusedCheque(resultdata);
            List<ListContainer> ListContainerList = new List<ListContainer>();
            ListContainerList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(UsedUnusedChequeList, "") });
            return Compressor.Execute(ListContainerList, true, false, "");
        }

        public DataTable getusedunusedTables()
        {
            DAL.DALUsedUnusedCheque objDALUsedUnusedCheque = new DAL.DALUsedUnusedCheque(CurrUserObj);
            DataTable resultdata = new DataTable();

            resultdata = objDALUsedUnusedCheque.getusedunusedchequedetails(1, 0, "", "", "");
            // Setting the view's Sort and then calling ToTable gives a new table in bank-name
            // order. Without ToTable, the returned table would keep the query's row order.
            resultdata.DefaultView.Sort = "CBANKNAME";
            resultdata = resultdata.DefaultView.ToTable();
            return resultdata;


        }


        public clsZipFile getusedunusedDosFile(String ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            DAL.DALUsedUnusedCheque objDALUsedUnusedCheque = new DAL.DALUsedUnusedCheque(CurrUserObj);
            DataTable resultdata = new DataTable();

            resultdata = objDALUsedUnusedCheque.getusedunusedchequedetails(1, 0, "", "", "");
            resultdata.DefaultView.Sort = "CBANKNAME";
            resultdata = resultdata.DefaultView.ToTable();


            // Only the bare file name is kept, with any directory part dropped. An empty name
            // falls back to the default report name below.
            ctxtFilename = System.IO.Path.GetFileName(ctxtFilename);

            var objUseUnusedChequeDosPrinting = new UseUnusedChequeDosPrinting.Ledger();

            objUseUnusedChequeDosPrinting.tcReportselect = p_OutputType;
            objUseUnusedChequeDosPrinting.tcOutputfile = (ctxtFilename != "") ? "" + ctxtFilename + "" : "UseUnusedChequesReport";
            objUseUnusedChequeDosPrinting.tnTotcopies = tnCopies;
            objUseUnusedChequeDosPrinting.tnEntireexchange = 0;
            objUseUnusedChequeDosPrinting.gcFinancialyear = CurrUserObj.FinancialYear;
            objUseUnusedChequeDosPrinting.gcFirmname = companyName;

            // PrintBody must run before the zip is created, because the zip reads the file written
            // under tcOutputfile in the download path.
            objUseUnusedChequeDosPrinting.PrintBody(resultdata);

            return Compressor.createZip(ctxtFilename, new string[] { bllBase.getDownloadPath() + objUseUnusedChequeDosPrinting.tcOutputfile });
        }



        /// <summary>
        /// The empty finally catches nothing, so a failing column conversion throws to the caller.
        /// An empty table yields an empty list. Sorting by book number within each bank keeps a
        /// bank's books together in ascending order.
        /// </summary>
        public static List<UsedUnusedCheque> FillUsedUnusedCheque(DataTable vDataTable)
        {
            List<UsedUnusedCheque> vUsedUnusedChequeList = null;
            try
            {
                vUsedUnusedChequeList = (from DataRow dr in vDataTable.Rows
                                         select new UsedUnusedCheque()
                                         {
                                             CBANKCODE = bllBase.String(dr["CBANKCODE"]),
                                             CBANKNAME = bllBase.String(dr["CBANKNAME"]),
                                             NBOOKNUMBER = bllBase.Double(dr["NBOOKNUMBER"]),
                                             NSTARTCHEQUENO = bllBase.Double(dr["NSTARTCHEQUENO"]),
                                             NENDCHEQUENO = bllBase.Double(dr["NENDCHEQUENO"]),
                                             NCHEQUESUSED = bllBase.Double(dr["NCHEQUESUSED"]),
                                             NUNUSEDCHEQUES = bllBase.Double(dr["NUNUSEDCHEQUES"]),
                                             NTOTCHEQUES = bllBase.Double(dr["NTOTCHEQUES"])



                                         }).OrderBy(t => t.CBANKNAME).ThenBy(t => t.NBOOKNUMBER).ToList();
            }
            finally
            { }
            return vUsedUnusedChequeList;
        }



    }
}
