/*
 * Builds payout delivery instructions in two stages. GetPayoutInstruction loads a dataset and the
 * slip book table through the DAL, maps the rows into model lists, serializes each list and packs
 * them into one compressed file. getPayoutInstructionDosFile later reads such a file back from the
 * download folder and prints a normal DP report and a restricted risk report from it, zipping each
 * one. The two stages depend on a shared order: the first container holds the full rows and the
 * second holds the restricted rows. The static Fill methods map DataTable rows to model objects,
 * one column per property, through bllBase converters.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Holds the current user and passes it to every DAL object it creates, so data access and
    /// report headers use that user's company and financial year.
    /// </summary>
    public class bllPayoutDeliveryInstruction : BllDisposable
    {
        // Private Fields
        private Model.modUser _currUserobj;

        // Constructor
        public bllPayoutDeliveryInstruction(Model.modUser vCurrUserObj)
        {
            // Assigns through the property rather than the field, so any logic later added to the
            // setter also runs here.
            currUserobj = vCurrUserObj;
        }

        public Model.modUser currUserobj
        {
            get { return _currUserobj; }
            set { _currUserobj = value; }
        }

        /// <summary>
        /// Passes every parameter unchanged to the DAL, which does all filtering and serial
        /// numbering; this method only reshapes and packs the result.
        /// </summary>
        public Model.clsZipFile GetPayoutInstruction(
            Int64 tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected,
            string tcExchangecode, DateTime tdExecutiondate, Int32 tnEntireserialno, Int64 tnStartserial,
            Int64 tnEndserial, string tcParentbroker, string tcOperation, Int32 tnReinitialize, Int32 tnClubisin, string tcOrderby, double tnMarketvalue,
            int tnClienttype)
        {
            // The returned DataSet must hold at least two tables: Tables[1] carries the full
            // transfer rows and Tables[0] the restricted rows. A missing table throws before
            // anything is packed.
            DataSet ds = new DAL.dalPayoutDeliveryInstruction(currUserobj).GetPayoutInstruction(tnLastserialno, tcSlipbookxmlfile, tcDpid,
                tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial,
                tcParentbroker, tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue, tnClienttype);

            // The slip book comes from the inter-settlement DAL, not the payout DAL, and it is
            // fetched without any of the filters above.
            DataTable dt1 = new DAL.dalInterSettlementTransfer(currUserobj).GetSlipBook();

            List<getSlipBookMaster> slipBook = fillSlipBook(dt1);

            List<ListContainer> ListCont = new List<ListContainer>();

            // The order of this array is a contract. getPayoutInstructionDosFile reads container 0
            // as the full list and container 1 as the restricted list, so swapping entries here
            // would print each report from the wrong data.
            ListCont = Compressor.AddCollection(new byte[][]{
                                       Compressor.ExeByte(FillInterSettlement(ds.Tables[1])),
                                       Compressor.ExeByte(FillInterSettlementRestricted(ds.Tables[0])),
                                       Compressor.ExeByte(slipBook)
                                   });


            // Returns the packed containers as one zip object. The caller is expected to hand its
            // file name back later as the part before '~' in getPayoutInstructionDosFile.
            return Compressor.Execute(ListCont);
        }

        /// <summary>
        /// Maps each slip book row into a getSlipBookMaster, one property per column; an empty
        /// table gives an empty list. The finally block is empty, so a missing column or a failed
        /// conversion propagates to the caller and no partial list is returned.
        /// </summary>
        public static List<getSlipBookMaster> fillSlipBook(DataTable vDataTable)
        {
            List<getSlipBookMaster> Lst = null;
            try
            {
                Lst = (from DataRow dr in vDataTable.Rows
                       select new getSlipBookMaster()
                       {
                           CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                           CEXCHCODE = bllBase.String(dr["CEXCHCODE"], true),
                           CSLIPBOOK = bllBase.String(dr["CSLIPBOOK"], true),
                           NSTARTSLIPNUMBER = bllBase.Int64(dr["NSTARTSLIPNUMBER"]),
                           NENDSLIPNUMBER = bllBase.Int64(dr["NENDSLIPNUMBER"]),
                           NENTRIESALLOWED = bllBase.Int64(dr["NENTRIESALLOWED"]),
                           NUSED = bllBase.Int64(dr["NUSED"]),
                           NTOTALPAGES = bllBase.Int64(dr["NTOTALPAGES"]),
                           RECORDUPDATE = bllBase.String(dr["RECORDUPDATE"], true),
                           ICPREFIX = bllBase.String(dr["ICPREFIX"], true)
                       }).ToList();
            }
            finally
            {

            }

            return Lst;
        }

        /// <summary>
        /// Maps only the five columns the restricted (risk) report needs. The CinstituteName column
        /// is stored in ClientName, so both lists expose the name through the same property.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillInterSettlementRestricted(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> Lst = null;
            try
            {
                Lst = (from DataRow dr in vDataTable.Rows
                       select new GetInterSettlementTransfer()
                       {
                           ClientName = bllBase.String(dr["CinstituteName"], true),
                           CDPCODE = bllBase.String(dr["CDPCODE"], true),
                           CDPID = bllBase.String(dr["CDPID"], true),
                           Compcode = bllBase.String(dr["Compcode"], true),
                           CSMSMessage = bllBase.String(dr["CSMSMessage"], true)
                       }).ToList();
            }
            finally
            {

            }

            return Lst;
        }

        /// <summary>
        /// Maps the full transfer row set used by the normal DP report. A missing column in the
        /// table makes the whole call throw.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillInterSettlement(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> Lst = null;
            try
            {
                Lst = (from DataRow dr in vDataTable.Rows
                       select new GetInterSettlementTransfer()
                       {
                           Transaction = bllBase.String(dr["Transaction"], true),
                           Subtrans = bllBase.String(dr["Subtrans"], true),
                           Givqtys = Convert.ToDouble(dr["Givqtys"]),
                           Egroup = bllBase.String(dr["Egroup"], true),
                           CBookType = bllBase.String(dr["CBookType"], true),
                           Vallan = bllBase.Int32(dr["Vallan"]),
                           ClientCode = bllBase.String(dr["ClientCode"], true),
                           ClientName = bllBase.String(dr["ClientName"], true),
                           Givdepository = bllBase.String(dr["Givdepository"], true),
                           InterSerial = bllBase.Int64(dr["InterSerial"]),
                           Isincode = bllBase.String(dr["Isincode"], true),
                           CDPCODE = bllBase.String(dr["CDPCODE"], true),
                           CDPID = bllBase.String(dr["CDPID"], true),
                           Compcode = bllBase.String(dr["Compcode"], true),
                           Shortscrip = bllBase.String(dr["Shortscrip"], true),
                           Exchcode = bllBase.String(dr["Exchcode"], true),
                           CTermCode = bllBase.String(dr["CTermCode"], true),
                           DirClint = bllBase.String(dr["DirClint"], true),
                           Active = bllBase.String(dr["Active"], true),
                           NTOTID = bllBase.String(dr["NTOTID"], true),
                           CRestrictOutGoing = bllBase.String(dr["CRestrictOutGoing"], true),
                           CUnknownID = bllBase.String(dr["CUnknownID"], true),
                           CPrincipal = bllBase.String(dr["CPrincipal"], true),
                           CSendSMS = bllBase.String(dr["CSendSMS"], true),
                           CIndicator = bllBase.String(dr["CIndicator"], true),
                           NValue = bllBase.String(dr["NValue"], true),
                           CMobile = bllBase.String(dr["CMobile"], true),
                           CSMSMessage = bllBase.String(dr["CSMSMessage"], true),
                           Market1 = bllBase.String(dr["Market1"], true),
                           CSDLDPID = bllBase.String(dr["CSDLDPID"], true),
                           CDSLDPCode = bllBase.String(dr["CDSLDPCode"], true),
                           NSDLDPCode = bllBase.String(dr["NSDLDPCode"], true),
                           CCDSLPrincipalAccount = bllBase.String(dr["CCDSLPrincipalAccount"], true),
                           ICPREFIX = bllBase.String(dr["ICPREFIX"], true),
                           CDepositoryName = bllBase.String(dr["CDepositoryName"], true),
                           NSDLClientID = bllBase.String(dr["NSDLClientID"], true),
                           NAUTORELEASE = (BLLConverter.GetDouble(dr, "NAUTORELEASE")),
                           NTOTAMOUNT = (BLLConverter.GetDouble(dr, "NTOTAMOUNT")),
                           
                       }).ToList();
            }
            finally
            {
            }
            return Lst;
        }

        /// <summary>
        /// _listFileName must have the form "packedFile~value". The part before '~' names the file
        /// made by GetPayoutInstruction, and the part after it goes to PrintBody. Without a '~',
        /// reading arrFile[1] throws IndexOutOfRangeException, but only after the file has already
        /// been read and unpacked.
        /// </summary>
        public List<Model.clsZipFile> getPayoutInstructionDosFile(string _listFileName, string Depositor, string DPID,
            DateTime ExecutionDate, string cOutputFileName, int tnNoOfCopies, string tcAction, string Address,
            bool ExtraBlankLine, bool DpName)
        {
            string[] arrFile = _listFileName.Split('~');

            // The packed file name is checked by GetDownloadFilePath, so only a bare file name
            // inside the download folder is read.
            byte[] InterByteArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(arrFile[0]));
            List<ListContainer> Containers = Compressor.DecompExecute<List<ListContainer>>(InterByteArr);
            // Only the first two containers are unpacked; the slip book in the third container is
            // not used here.
            List<GetInterSettlementTransfer> lstIneter = Compressor.DecompExecute<List<GetInterSettlementTransfer>>
                (Containers[0].ListItem);
            List<GetInterSettlementTransfer> lstIneter1 = Compressor.DecompExecute<List<GetInterSettlementTransfer>>
                (Containers[1].ListItem);

            List<Model.clsZipFile> list = new List<Model.clsZipFile>();
            List<string> lstFile = new List<string>();
            // One generated name serves as the extension for both reports, and as the fallback
            // output name when the configured name for a report is blank.
            string lcFileName = bllBase.getFileName();

            List<string> lstOutFileName = new List<string>();

            // Index 0 names the DP report output and index 1 the risk report output. The blocks
            // below rely on this order.
            lstOutFileName.Add(A.S_MISCELLENOUS.Trim_PDI_DP);
            lstOutFileName.Add(A.S_MISCELLENOUS.Trim_PDI_Risk);
            //--------------------------------------------Normal DP

            dosPayoutDeliveryInstruction dos = new dosPayoutDeliveryInstruction();
            // The same dos instance prints both reports, so the report type, copy count and
            // exchange flag set here also apply to the risk report.
            dos.tcReportselect = tcAction;
            dos.tnTotcopies = tnNoOfCopies;
            dos.tnEntireexchange = 0;
            dos.FileExt = lcFileName;
            dos.tcOutputfile = string.IsNullOrWhiteSpace(lstOutFileName[0]) ? lcFileName : lstOutFileName[0];
            dos.PrintBody(lstIneter, Depositor, DPID, ExecutionDate,
                currUserobj.CompanyName, currUserobj.FinancialYear, Address, ExtraBlankLine, DpName, arrFile[1]);
            // Each report is zipped right after it is printed, before tcOutputfile is replaced for
            // the next report.
            list.Add(ServerZip.fnZipData(dos.tcOutputfile));
            // lstFile collects the full paths of both report zips so they can be bundled together
            // below.
            lstFile.Add(bllBase.getDownloadPath("", false) + list[0].ZipName);
            //--------------------------------------------RISK
            dos.FileExt = lcFileName;
            // Only the output name and extension are reset for the risk report; every other
            // setting is carried over from the DP run.
            dos.tcOutputfile = string.IsNullOrWhiteSpace(lstOutFileName[1]) ? lcFileName : lstOutFileName[1];
            dos.PrintBodyRestricted(lstIneter1, currUserobj.CompanyName, currUserobj.FinancialYear);
            list.Add(ServerZip.fnZipData(dos.tcOutputfile));
            lstFile.Add(bllBase.getDownloadPath("", false) + list[1].ZipName);
            // The bundle zip is added only for the DOWNLOAD and ALL actions. The result therefore
            // has three entries in those cases and two otherwise, always with the DP zip first and
            // the risk zip second.
            if (tcAction == A.S_FILETYPE.DOWNLOAD || tcAction == A.S_FILETYPE.ALL)
                list.Add(Compressor.createZip(bllBase.getFileName(), lstFile.ToArray())); //Create Zip


            return list;
        }

        /// <summary>
        /// Path.GetFileName strips any directory part, so a name that differs from its own file
        /// name carries a path and is rejected. For example, "..\\x.zip" becomes "x.zip", which
        /// does not match, and the method throws. "." and ".." are rejected by name, since
        /// GetFileName leaves them unchanged.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName != Path.GetFileName(fileName) || fileName == "." || fileName == "..")
                throw new ArgumentException("Invalid file name.", "fileName");
            return bllBase.getDownloadPath("", false) + fileName;
        }

        /// <summary>
        /// Maps the CCLTCODE column into ClientID and copies CMAINMEMBER. Rows with other columns
        /// are not read.
        /// </summary>
        public static List<GetInterSettlementTransfer> FillCMClient(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> Lst = null;
            try
            {
                Lst = (from DataRow dr in vDataTable.Rows
                       select new GetInterSettlementTransfer()
                       {
                           ClientID = bllBase.String(dr["CCLTCODE"], true),
                           CMAINMEMBER = bllBase.String(dr["CMAINMEMBER"], true)
                       }).ToList();
            }
            finally
            {
            }
            return Lst;
        }

        /// <summary>
        /// Reads only the Market1 column; every other property of each returned object keeps its
        /// default value.
        /// </summary>
        public static List<GetInterSettlementTransfer> fillMarket1(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> Lst = null;
            try
            {
                Lst = (from DataRow dr in vDataTable.Rows
                       select new GetInterSettlementTransfer()
                       {
                           Market1 = bllBase.String(dr["Market1"], true)
                       }).ToList();
            }
            finally
            {

            }

            return Lst;
        }

    }
}
