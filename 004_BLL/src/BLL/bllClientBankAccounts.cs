/*
 * Business layer for client bank accounts. It serves the bank master list, a page of clients, and
 * one client's bank rows with their account status, and it saves bank edits. Every DAL object is
 * created with the user given to the constructor. Read results are mapped to model lists and
 * compressed with Compressor into clsZipFile values. The update path records the request with
 * OptionHistory before calling the DAL and turns error results into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;
using static BLL.bllBase;

namespace BLL
{
    public class bllClientBankAccounts : BllDisposable
    {
        public bllClientBankAccounts(modUser _modUser)
        {
            this.CurrUserObj = _modUser;
        }
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Maps ClientCode, ClientName and TermCode with no empty check, so zero rows give an empty
        /// list.
        /// </summary>
        private List<ClientDetailsForSearch> FillClientDetails(DataTable dt)
        {
            List<ClientDetailsForSearch> objFillClients = null;
            try
            {
                objFillClients = (from x in dt.AsEnumerable()
                                  select new ClientDetailsForSearch
                                  {
                                      ClientCode = String(x["ClientCode"]),
                                      ClientName = String(x["ClientName"]),
                                      TermCode = String(x["TermCode"]),
                                  }).ToList<ClientDetailsForSearch>();
            }
            finally { }
            return objFillClients;
        }

        /// <summary>
        /// The display name comes from the column named "bank", not "BankName".
        /// </summary>
        private List<BankNameDetalis> FillBankDetails(DataTable dt)
        {
            List<BankNameDetalis> objFillBanks = null;

            try
            {
                objFillBanks = (from x in dt.AsEnumerable()
                                select new BankNameDetalis
                                {
                                    BankName = String(x["bank"]),
                                    BankCode = String(x["BankCode"]),
                                }).ToList<BankNameDetalis>();
            }
            finally { }
            return objFillBanks;
        }

        public clsZipFile getBankNames()
        {
            DataTable dt = (new DAL.dalClientBankAccounts(CurrUserObj)).getBankMaster();
            List<BankNameDetalis> lstBank = FillBankDetails(dt);
            return Compressor.Execute(lstBank, true, false, "");
        }

        /// <summary>
        /// Role buttons are always fetched, checking only the middle role code. TotalCount is
        /// whatever the DAL out parameter reports.
        /// </summary>
        public clsZipFile getClients(int? RecordNumber, string strClientCode, out int TotalCount, out string[] RoleButton)
        {
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", "PNCCLB102", "");
            DataSet ds = new DAL.dalClientBankAccounts(CurrUserObj).getClientDetails(RecordNumber, strClientCode, out TotalCount);
            return Compressor.Execute(FillClientDetails(ds.Tables[0]), true, false, "");
        }

        public clsZipFile getClientBankDetails(string strclientCode)
        {
            List<ListContainer> oList = new List<ListContainer>();
            DataTable dt = new DataTable();
            string strclientstatus = string.Empty;

            dt = new DAL.dalClientMasterBrokerage(CurrUserObj).GetClientaccstatus(strclientCode);
            // Reads the first row, so the status lookup must return at least one row. "A" becomes
            // "Active"; any other value becomes "In-Activity".
            strclientstatus = dt.Rows[0]["CLIENTACCSTATUS"].ToString() == "A" ? "Active" : "In-Activity";
            DataTable dtb = new DAL.dalClientBankAccounts(CurrUserObj).getClientBankDetails(strclientCode);
            List<ClientBankDetails> lstClientbank = new List<ClientBankDetails>();
            lstClientbank = bllCommon.FillClientBankDetails(dtb);
            // The result holds two entries in this order: the bank detail list, then the status
            // text.
            oList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstClientbank, ""), Compressor.ExeByte(strclientstatus, "") });
            return Compressor.Execute(oList, true, false, "");
        }

        /// <summary>
        /// Logs the update with the grid rows and client code, then saves through the DAL.
        /// </summary>
        public string UpdateBankDetails(ClientBankDetails o, string strGridRows)
        {
            string strOptionDetails = "Start: Update Bank Details " + strGridRows + "Client code" + o.ClientCode;
            string UserIP = @"Master/Standinginstruction.aspx"; int nLogOptionID = 1387;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(UserIP, strOptionDetails, nLogOptionID, "", "", "", 0);
            string result = (new DAL.dalClientBankAccounts(CurrUserObj)).UpdateBankDetails(o, strGridRows);
            string strError = string.Empty;
            // The short-circuit skips the error check when the result is exactly
            // "savedsuccessfully". In that case strError is still empty when it is returned.
            if (result != "savedsuccessfully" && ErrorHelper.HasError(result, out strError)) throw new Exception(strError);
            return strError;
        }
    }
}
