/*
 * Lists the bank accounts that bank reconciliation details can be deleted for, and passes delete
 * requests to the data layer. The parameterless getBankmaster gets the user's role buttons and a
 * client table from the data library, maps the rows with the DataTable overload, and returns the
 * list compressed. DeleteBankReco builds the data-layer object with the same current user and
 * returns its result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Model;
using System.Text;
namespace BLL
{
    /// <summary>
    /// File: BLLDeleteBankRecoDet.cs
    /// Description: This is the Object that deletes the bank position 
    /// </summary>
    public class BLLDeleteBankRecoDet : BllDisposable
    {
        /// <summary>
        /// Current user given to every data-layer object this class creates; the constructor sets
        /// it.
        /// </summary>
        Model.modUser _CurrUserObj;
        public BLLDeleteBankRecoDet(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        Model.modUser CurrUserObj
        {
            get{ return _CurrUserObj;}
            set { _CurrUserObj = value; }
        }
        public Model.clsZipFile getBankmaster(out string[] RoleButton)
        {
            try
            {
                RoleButton = null;
                // The out parameter is set first, so RoleButton holds the role check result before
                // the client list is queried.
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Reports.StringTable.GetString(372828), null, null);

                // Fixed query inputs: client type 3, order 0, and empty list, search key and
                // dealer code.
                int ClType = 3;
                int ClientOrder = 0;
                string ClientList = string.Empty;
                string SearchKey = string.Empty;
                string menu = Reports.StringTable.GetString(372863);
                string DealerCode = string.Empty;
                string ClientCode = Reports.StringTable.GetString(10962);
                DataTable dt = new DataTable();
                dt = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(ClType, ClientOrder, ClientList, SearchKey,
                   menu, DealerCode, ClientCode, "");

                List<Model.DeleteBankRecoDetSc> vobj = this.getBankmaster(dt);

                // Wraps the mapped list in a clsZipFile; an empty table still yields a zip of an
                // empty list.
                return Compressor.Execute<List<Model.DeleteBankRecoDetSc>>(vobj, true, false, "");
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }
        public List<Model.DeleteBankRecoDetSc> getBankmaster(DataTable vDataTable)
        {
            List<Model.DeleteBankRecoDetSc> lstclass = new List<Model.DeleteBankRecoDetSc>();
            try
            {
                // Makes one item per row, in row order; both dates get the current time and
                // TransactionType a fixed string.
                lstclass = vDataTable.Rows.Cast<DataRow>().Select(p => new Model.DeleteBankRecoDetSc
                {
                    Oowncode = bllBase.String(p[Reports.StringTable.GetString(12395)], true),
                    Fibsacct = bllBase.String(p[Reports.StringTable.GetString(746569)], true),
                    StartDate = DateTime.Now,
                    EndDate = DateTime.Now,
                    TransactionType = Reports.StringTable.GetString(1140554)
                }).ToList();
            }
            finally
            { }

            return lstclass;
        }
        public string DeleteBankReco(bool tlCMS, string FirmNumber, string Oowncode, string TransactionType, DateTime StartDate, DateTime EndDate)
        {
            try
            {

                DAL.DALDeleteBankRecoDet obj = new DAL.DALDeleteBankRecoDet(CurrUserObj);

                // Arguments pass through unchanged, and the data layer's string result is returned
                // as is.
                return obj.DeleteBankReco(tlCMS, FirmNumber, Oowncode, TransactionType, StartDate, EndDate);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
