/*
 * Serves the POA client slip book screen. It gets query text from dalNBFCPoaClientSlipBMast and
 * runs it with LD_DataTable. Each row is mapped to a getNBFCPoaClientSlipBMast, and the list is
 * returned compressed in a clsZipFile along with the role buttons for the current user.
 * getClientMaster builds a client list through the shared getClientlisttable call.
 * ExProcNbfcpoaSlipMast sends a save action to the DAL and turns a reported error into an
 * exception. Every DAL object is created per call from the user stored at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AP = Addons.Properties;
using Model;
using System.Data.SqlClient;
using DAL;
using BLL;
using Microsoft.VisualBasic;

namespace BLL
{
    public class bllNBFCPoaClientSlipBMast : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        // Ctor
        public bllNBFCPoaClientSlipBMast(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        // Retrive Nbfcpoa  Client Slip Book  master 
        public Model.clsZipFile getNBFCPoaClientSlipBookMaster(out string[] RoleButton)
        {
            DataTable dt = new DataTable();
            dalNBFCPoaClientSlipBMast Obj_Chqbouncemaster = new dalNBFCPoaClientSlipBMast(CurrUserObj);
            // The DAL returns query text here, not rows; the next line executes it.
            string PoaClientSlipBookmaster = Obj_Chqbouncemaster.getNbfcpoaslipbook();
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(PoaClientSlipBookmaster, true);

            List<Model.getNBFCPoaClientSlipBMast> NBFCpoaClientsliplist = NBFCPOAslipbookSC(dt);
            RoleButton = null;

            // Role buttons are looked up only after the rows have mapped, so a mapping failure
            // surfaces as an exception before any buttons are set.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(AP.Resources.ClientSlipBook, AP.Resources.DC, AP.Resources.AmendID);


            List<Model.ListContainer> Clist = new List<Model.ListContainer>();
            // Only one collection is packed, so the caller finds the slip book rows as the single
            // entry of the compressed result.
            Clist = Compressor.AddCollection(new[] { Compressor.ExeByte(NBFCpoaClientsliplist, "") });
            return Compressor.Execute(Clist, true, false);
        }

        // For Getting NBFCPOA Clients
        public Model.clsZipFile getClientMaster(string tcMainstring)
        {
            // The fixed value 43 is passed as the first argument of getClientlisttable. The other
            // filters are zero or empty, which leaves tcMainstring and the firm code as the only
            // values that narrow the list.
            int n = 43;
            int tnDebtorsOnly = 0;
            string cAccountCode = "";
            string cFirmCode = AP.Resources.FirmCode;
            string cgroupcode = "";
            string cNbfcpoatype = "";
            DataTable dt = new DataTable();
            dt = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(n, tnDebtorsOnly, cAccountCode, cNbfcpoatype, tcMainstring, cgroupcode, cFirmCode,"");
            List<Model.getClientlisttable> NBFCpoaClientsliplist = bllCommon.FillgetClientListTableSC(dt);

            List<Model.ListContainer> Clist = new List<Model.ListContainer>();
            Clist = Compressor.AddCollection(new[] { Compressor.ExeByte(NBFCpoaClientsliplist, "") });
            return Compressor.Execute(Clist, true, false);
        }


        // Converts Nbfcpoa slip master DataTable values to getNBFCPoaClientSlipBMast
        private List<Model.getNBFCPoaClientSlipBMast> NBFCPOAslipbookSC(DataTable mDataTable)
        {
            List<Model.getNBFCPoaClientSlipBMast> NBFCPOAslipbookSC = null;

            try
            {
                // Each row becomes one object: text columns go through bllBase.String with true
                // and numeric columns through bllBase.Int64. An empty table therefore gives an
                // empty list, not null, and a missing column or failed conversion is not caught
                // here.
                NBFCPOAslipbookSC = mDataTable.Rows.Cast<DataRow>().Select(o => new Model.getNBFCPoaClientSlipBMast
                {
                    OOWNCODE = bllBase.String(o[AP.Resources.OWNCODE], true),
                    FIBSACCT = bllBase.String(o[AP.Resources.FIBSACCa], true),
                    DEPOSITORY = bllBase.String(o[AP.Resources.DEPOSITORY], true),
                    BOOKNUMBER = bllBase.Int64(o[AP.Resources.BOOKNUMBER]),
                    STARTCHEQUENO = bllBase.Int64(o[AP.Resources.STARTCHEQUENO]),
                    ENDCHEQUENO = bllBase.Int64(o[AP.Resources.ENDTCHEQUENO]),
                    NENTRIESALLOWED = bllBase.Int64(o[AP.Resources.ENTRIESALLOWED]),
                    USED = bllBase.Int64(o[AP.Resources.USED]),
                    TOTPAGES = bllBase.Int64(o[AP.Resources.TOTPGES])
                }).ToList();
            }
            finally { }

            return NBFCPOAslipbookSC;
        }

        // For Execute  NBFCPOA  client slipbook master passing parameter
        public string ExProcNbfcpoaSlipMast(Model.getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            // ErrorHelper.HasError must assign result through its out parameter, and that value is
            // what the caller receives when no error is reported.
            string dbError = new dalNBFCPoaClientSlipBMast(CurrUserObj).ExProcNbfcpoaSlipMast(vGetProcsNbfcpoaParam, UserAction);
            string result;

            // Check if there is error from DAL
            if (ErrorHelper.HasError(dbError, out result))
            {
                throw new Exception(result);
            }

            return result;
        }
    }
}
