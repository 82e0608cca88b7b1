/*
 * Handles a voucher series master screen by running saves through the data layer and building
 * compressed packages of lookup data. The screen's initial load packs series master, exchange and
 * branch lists together with the role buttons, and a separate call loads the client list filtered
 * by a code. Each method creates its own data-layer objects from the user given at construction.
 */
using Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using DAL;

namespace BLL
{
    public class bllVoucharSeriesMaster : BllDisposable
    {
        Model.modUser CurrUserObj { get; set; }

        public bllVoucharSeriesMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string ExProcVovSeriesMast(GetVoucharSeriesParam vGetProcVovSeriesMastExeParm, string UserAction)
        {
            dalVouSeriesMaster odalVouSeriesMaster = new dalVouSeriesMaster(CurrUserObj);
            string Resultdata = odalVouSeriesMaster.ExProcVovSeriesMast(vGetProcVovSeriesMastExeParm, UserAction);

            string strErrorMsg = string.Empty;
            // Only the exact text "SUCCESS" skips the error check. Any other result that HasError
            // flags is thrown, and the message from HasError is returned.
            if (Resultdata != "SUCCESS" && ErrorHelper.HasError(Resultdata, out strErrorMsg))
            {
                throw new Exception(strErrorMsg);
            }
            return strErrorMsg;
        }

        public clsZipFile getClientlisttable(string lcBankcode)
        {
            System.Data.DataTable dttbl = null;
            int tnDbCall = 6;
            int tnType = default(int);
            string tcClientId = "";
            string tcClientCategory = "";
           // Null becomes empty and each single quote is doubled before the code is placed in the
           // SQL filter. For example, AB'C becomes CTCLID='AB''C'. Only rows with CSUCCESSFLAG='Y'
           // are kept.
           string tcWhere = " AND CTCLID='"+ (lcBankcode ?? "").Replace("'", "''") + "' AND CSUCCESSFLAG='Y' ";
            string tcBranch_Cd = "";
            string tcUserid = "DocNumbering";
           
            dttbl = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(tnDbCall, tnType, tcClientId, tcClientCategory, tcWhere, tcBranch_Cd, tcUserid, "");

            //-- Organize data
            List<Model.getClientlisttable> lstClientlist = bllCommon.FillgetClientListTableSC(dttbl);

            //-- Organize data
            List<ListContainer> objLstResult = new List<ListContainer>();
            objLstResult = Compressor.AddCollection(new Byte[][] {
                                            Compressor.ExeByte(lstClientlist),
                                  });

            return Compressor.Execute(objLstResult);
        }

        /// <summary>
        /// Writes an option history entry first, then reads series master rows, exchange details
        /// and branch master rows before checking the role buttons. The three lists are packed in
        /// that order.
        /// </summary>
        public clsZipFile getVovSeriesMaster(out string[] RoleButton)
        {
            System.Data.DataTable dttbl = null;
            int tnType = 0;
            string tctable = "DocNumbering";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("L", "SAVE into the Voucher Series Master table", 59, "-", "", "", 0, true, 1);//Running this History when we access the VoucherSeriesMaster

            // tcBranch_Cd holds the table name. It is not reset at the second call, so
            // "DocNumbering" is passed to both getSeriesmaster and GetBranchMaster.
            int tnDbCall = 1; string tcip = ""; string tcformid = ""; string tcuserid = ""; string tcBranch_Cd = tctable;
            dttbl = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(tnDbCall, tnType, tcip, tcformid, tcuserid, tcBranch_Cd);

            //-- Organize data
            List<Model.getSeriesmaster> lstSeriesmaster = bllCommon.FillgetSeriesmasterSC(dttbl);

            // The exchange lookup uses call code 2, and only the first table of the returned
            // DataSet is mapped.
            tnDbCall = 2;
            System.Data.DataSet dtset = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, tnDbCall);
            List<Model.getExchangemaster> lstgetExchangeDetails = bllCommon.FillgetExchangemasterSC(dtset.Tables[0]);


             tnDbCall = 1; tcip = ""; tcformid = ""; tcuserid = "";
            dttbl = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnDbCall, tnType, tcip, tcformid, tcuserid, tcBranch_Cd);

            //-- Organize data
            List<Model.GetBranchMaster> lstBranchMaster = bllCommon.FillGetBranchMasterSC(dttbl);

            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Voucher Serial Number Master", "ADD_REC", "SAVE");


            //-- Organize data
            List<ListContainer> objLstResult = new List<ListContainer>();
            objLstResult = Compressor.AddCollection(new Byte[][] {
                                            Compressor.ExeByte(lstSeriesmaster),
                                            Compressor.ExeByte(lstgetExchangeDetails),
                                            Compressor.ExeByte(lstBranchMaster)
                                  });

            return Compressor.Execute(objLstResult);
        }

    }
}
