/*
 * Loads CTCL IP master rows through DALCTCLIPMaster for an option name, maps each row to a
 * numbered BranchGrpMasterSC and returns the list packed by Compressor.Execute. Saves go straight
 * to the data layer, and both paths use the user passed to the constructor.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using Model;
using System.Data;

namespace BLL
{
    public class BLLCTCLIPMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }

        public BLLCTCLIPMaster(modUser currUser)
        {
            this.CurrUserObj = currUser;
        }

        public clsZipFile getCTCLIPMaster(string tcOptionName)
        {
            DataTable dtDetails = new DataTable();
            // The counter starts at 1 and rises inside the projection, so rows are numbered 1, 2,
            // 3… in DataTable order.
            int rowCnt = 1;

            dtDetails = new DAL.DALCTCLIPMaster(CurrUserObj).getCTCLIPMaster(tcOptionName);

            // For "ICICI_LINUX" no branch code column is read and cEltalioBranchCode stays unset;
            // any other option name needs a cEltalioBranchCode column.
            if (tcOptionName == "ICICI_LINUX")
            {
                var userDetails = (from row in dtDetails.Rows.Cast<DataRow>()
                                   select new BranchGrpMasterSC()
                                   {
                                       NROWNUMBER = rowCnt++,
                                       cEltalioIpAddress = bllBase.String(row["cIpAddress"], true),
                                   }).ToList();

                return Compressor.Execute(userDetails, true, false, "");
            }
            else
            {
                var userDetails = (from row in dtDetails.Rows.Cast<DataRow>()
                                   select new BranchGrpMasterSC()
                                   {
                                       NROWNUMBER = rowCnt++,
                                       cEltalioIpAddress = bllBase.String(row["cIpAddress"], true),
                                       cEltalioBranchCode = bllBase.String(row["cEltalioBranchCode"], true)
                                   }).ToList();

                return Compressor.Execute(userDetails, true, false, "");
            }
        }

        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {
            // The data layer's result string is returned unchanged.
            return new DAL.DALCTCLIPMaster(CurrUserObj).SaveCTCLIPMast(tcOptionName, tcAction, tcIpAddr, tcBranchCode);
        }
    }
}
