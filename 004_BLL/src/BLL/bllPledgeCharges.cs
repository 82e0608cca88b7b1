/*
 * Builds the data for a pledge charges screen and runs its charge process. getPledgeChargesDetail
 * reads series, exchange, narration and pledgee lookups, packs the four lists into one compressed
 * container, and returns the user's role buttons through an out parameter. ExProcPldgeeCharges
 * fills in the output directory and a csv file name, runs the data-layer process, then reads the
 * rows left in temptrans and returns them compressed. Both paths record an OptionHistory entry,
 * and every data-layer call uses the user held by the instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public  class bllPledgeCharges : BllDisposable
    {
        /// <summary>
        /// Passed to each data-layer object so that queries and logging run for this user and firm.
        /// </summary>
        modUser CurrUserObj;
        public bllPledgeCharges(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public clsZipFile getPledgeChargesDetail(out string[] RoleButton)
        {
            DataTable dsTabCol = null;
            RoleButton = null;
            int iAccountType = 0;
            string pSeriesCtrl = Common.Gen.Form24;
            int pIntParam = 1;
            // RoleButton is overwritten here, so the null set above only matters if this call
            // throws.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(Common.Gen.Form459, "", "");
            dsTabCol = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(pIntParam, iAccountType, String.Empty, Common.Gen.FolioSequence, String.Empty, pSeriesCtrl);
            List<getSeriesmaster> getSeriesmaster = bllCommon.FillgetSeriesmasterSC(dsTabCol);

            // From this point the value 2 is used by both the exchange and narration lookups.
            pIntParam = 2;
            //Get Exchange Details
            DataSet ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, pIntParam);
            List<getExchangemaster> getExchangeMaster = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            List<getNarrationmaster> getNarrationmaster = bllCommon.FillgetNarrationmasterSC(new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(pIntParam, iAccountType, String.Empty, String.Empty, String.Empty, pSeriesCtrl));
            string strCondition = string.Empty;

            // Collects each distinct PAN of the current firm across the reverse, posted and
            // temporary journals, leaving out the two fixed placeholder PAN values.
            strCondition = "SELECT DISTINCT PAN FROM (";
            strCondition += " SELECT DISTINCT PAN AS PAN, Firmnumber FROM reversejour UNION SELECT DISTINCT PAN AS PAN, Firmnumber FROM postjour";
            strCondition += " UNION SELECT DISTINCT PAN AS PAN, Firmnumber FROM tempjour";
            strCondition = strCondition + ") pan where Firmnumber=" + CurrUserObj.FirmNumber + " and PAN <>'ZZZZZZZZZZ' and  PAN <>'PANNOTAVBL'";
            dsTabCol = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strCondition,true);

            //Get pledgeemaster data .
            List<SCGetPledgeeMaster> listSCGetPledgeeMaster = new bllPledgeeMaster(CurrUserObj).FillPledgeeMaster(dsTabCol);

            List<ListContainer> ListContainer = new List<ListContainer>();
            // The four entries are packed in this fixed order: series, exchange, narration,
            // pledgee.
            ListContainer = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte(getSeriesmaster,""),
                Compressor.ExeByte(getExchangeMaster,""),
                Compressor.ExeByte(getNarrationmaster,""),
                Compressor.ExeByte(listSCGetPledgeeMaster,"")
            });
            new dalLDClassLibrary(CurrUserObj).OptionHistory("FormOpen", "FormOpen", 1631, "", "", "", 0, true, 1);
            return Compressor.Execute(ListContainer, true);
        }
        public clsZipFile ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)                 
        {
            GetDirPath vGetDirPathReq =  bllCommon.filedirectory(CurrUserObj);
            // The directory and file name must be set before the process call, which receives them
            // in the same parameter object.
            vGetWriteOffExProcExeParm.icfiledirectory = vGetDirPathReq.DirPath;
            vGetWriteOffExProcExeParm.icwriteofffile = bllBase.getFileName() + ".csv";
            string strResult = new dalWriteOffBal(CurrUserObj).ExProcPldgeeCharges(vGetWriteOffExProcExeParm);
            new dalLDClassLibrary(CurrUserObj).OptionHistory("FormOpen", "FormOpen", 1631, "ExProcPldgeeCharges", vGetWriteOffExProcExeParm.icexchangecode, "", 0, true, 1);
            string strErrMsg = string.Empty;

            // Only a non-"Success" result that ErrorHelper also reports as an error stops
            // execution; any other result goes on to read temptrans.
            if (strResult != "Success" && ErrorHelper.HasError(strResult, out strErrMsg))
                throw new Exception(strErrMsg);

            string pStrCond = string.Empty;

            pStrCond = "SELECT vouchernumber,description,";
            pStrCond += "vouchervalue";
            pStrCond += " FROM temptrans";

            // The query has no filter, so every row currently in temptrans is returned.
            DataTable vDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(pStrCond, true);
            List<Modtempjourimportstatus> filledschedule = Filltempjourimport(vDataTable);

            return Compressor.Execute(filledschedule, true);
        }
        public List<Modtempjourimportstatus> Filltempjourimport(DataTable vDataTable)
        {
            List<Modtempjourimportstatus> Result = null;

            // Each row becomes one status object with its three columns read as strings, and an
            // empty table gives an empty list.
            Result = vDataTable.Rows.Cast<DataRow>().Select(rw => new Modtempjourimportstatus()
            {
                CVOUCHERNUMBER = bllBase.String(rw["vouchernumber"], true),
                CDESCRIPTION = bllBase.String(rw["description"], true),
                CVOUCHERVALUE = bllBase.String(rw["vouchervalue"], true)
            }).ToList();

            return Result;
        }

    }
}
