/*
 * Builds a compressed physical share register for a date range. getPhysicalregister creates a
 * data-access object for the current user, fetches the matching rows as a DataTable, maps each row
 * into a ShareRegPhySC record, and passes the list to Compressor.Execute. The data-access object
 * and the table are released in a finally block, whether the export succeeds or throws.
 */
using System.Collections.Generic;
using DAL;
using Model;
using System.Linq;
using System;
using System.Data;

namespace BLL
{
    public class BLLShareRegPhy : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
       
        /// <summary>
        /// Created fresh on each getPhysicalregister call and cleared by DisposeDS afterwards, so
        /// it is null between calls.
        /// </summary>
        private DAL.DALShareRegPhy dalShareRegPhy = null;
        public BLLShareRegPhy(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
        }

        /// <summary>
        /// Setting the field to null after disposing means a second call does nothing.
        /// </summary>
        private void DisposeDS()
        {
            if (dalShareRegPhy != null)
            {
                dalShareRegPhy.Dispose();
                dalShareRegPhy = null;
            }
        }

        public clsZipFile getPhysicalregister(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable dt = new DataTable();

            try
            {
                // The user stored by the constructor is handed to the data-access layer here.
                dalShareRegPhy = new DALShareRegPhy(CurrUserObj);
                dt = dalShareRegPhy.getPhysicalregister(tdStartDate, tdEndDate);
                return Compressor.Execute(PhysicalData(dt), true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposal runs even when the query or compression throws, so no data-access
                // object outlives the call.
                DisposeDS();
                DisposeDataTable(ref dt);
            }
        }
        /// <summary>
        /// An empty table gives an empty list; every column named below must exist in the table.
        /// </summary>
        private List<ShareRegPhySC> PhysicalData(DataTable dt)
        {
            List<ShareRegPhySC> lst = new List<ShareRegPhySC>();
            try
            {
              
                lst = (from DataRow ds in dt.Rows
                       select new ShareRegPhySC()
                       {
                           CEXCHCODE = bllBase.String(ds["CEXCHCODE"], true),
                           CBOOKTYPECODE = bllBase.String(ds["CBOOKTYPECODE"], true),
                           CBOOKTYPE = bllBase.String(ds["CBOOKTYPE"], true),
                           NSETTLEMENT = bllBase.Int64(ds["NSETTLEMENT"]),
                           NTRANNUMBER = bllBase.String(ds["NTRANNUMBER"], true),
                           DTRANSACTIONDATE = Convert.ToDateTime(bllBase.String(ds["DTRANSACTIONDATE"], true)).ToString("dd/MM/yyyy"),
                           CSCRIPCODE = bllBase.String(ds["CSCRIPCODE"], true),
                           CSCRIPNAME = bllBase.String(ds["CSCRIPNAME"], true),
                           CRECFROM = bllBase.String(ds["CRECFROM"], true),
                           CRECNAME = bllBase.String(ds["CRECNAME"], true),
                           CGIVENTO = bllBase.String(ds["CGIVENTO"], true),
                           CGIVENNAME = bllBase.String(ds["CGIVENNAME"], true),
                           NTOTALQTY = bllBase.Double(ds["NTOTALQTY"]),
                           DTDDATE = Convert.ToDateTime(bllBase.String(ds["DTDDATE"], true)).ToString("dd/MM/yyyy"),
                           NBREAKQTY = bllBase.Double(ds["NBREAKQTY"]),
                           CINTRODUCER = bllBase.String(ds["CINTRODUCER"], true),
                           NSTARTDISTNO = bllBase.Int64(ds["NSTARTDISTNO"]),
                           NENDDISTNO = bllBase.Int64(ds["NENDDISTNO"]),
                           CCERTIFICATENO = bllBase.String(ds["CCERTIFICATENO"], true),
                           CFOLIONO = bllBase.String(ds["CFOLIONO"], true),
                           CFOLIONAME1 = bllBase.String(ds["CFOLIONAME1"], true),
                           CFOLIONAME2 = bllBase.String(ds["CFOLIONAME2"], true),
                           CFOLIONAME3 = bllBase.String(ds["CFOLIONAME3"], true)
                       }).ToList();
            }
            finally
            {

            }
            return lst;
        }
    }
}
