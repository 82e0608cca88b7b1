/*
 * Produces the client fund report as compressed data and supports writing and zipping its files.
 * getClientFund logs the request, has the data layer return a three-table set, maps each table to
 * a list of ClientFundRepSC, serialises the lists to byte arrays and compresses them together; it
 * also returns the member code and a download folder through out parameters. CreateDAT passes file
 * names and contents to the data layer for writing, CreateZip archives files, and getExchange
 * supplies the exchange list in the same compressed form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;

namespace BLL
{
    public class BLLClientFundRep : BllDisposable
    {
        public BLLClientFundRep(modUser currUser)
        {
            this.currUserObj = currUser;
        }
        /// <summary>
        /// Set only by the constructor; each data-layer object built here receives it.
        /// </summary>
        modUser currUserObj { set; get; }

        public clsZipFile getExchange()
        {
            int lnCnt = 2;
            int lnExchCnt = 0;
            DataSet ds = new DataSet();
            // The arguments 0 and 2 are fixed, and only the first table is read, as in
            // BLLActiveInactiveClient.
            ds = (new DAL.dalLDClassLibrary(currUserObj)).GetExchangeDetails(lnExchCnt, lnCnt);
            List<ExchSpanMarginSC> oLst = new List<ExchSpanMarginSC>();
            oLst = FillExch(ds.Tables[0]);

            return Compressor.Execute(oLst, true, false);
        }
        public clsZipFile getClientFund(string tcExch, DateTime dtStartDate, DateTime dtEndDate, int tnFileGen,
            string tcFileName, int tnIgnoreFO, int tnLedgerBal, out string cMemberCode, out string datPath)
        {           
            // Enquiry 2357 is shared with CreateDAT, so both steps are logged under one number;
            // the text holds the range, for example BillStartDate : 01/04/2023 BillEndDate :
            // 31/03/2024 TntFileGen=2.
            int lnEnquiryNumber = 2357;
            string cha = "BillStartDate : " + dtStartDate.ToString("dd/MM/yyyy") + " BillEndDate : " + dtEndDate.ToString("dd/MM/yyyy") + " TntFileGen=2";
            (new DAL.dalLDClassLibrary(currUserObj)).OptionHistory(OraInfo.conndb, cha, lnEnquiryNumber, "", "", "", 0, true, 1);

            DataSet ds = new DataSet();
            DataTable dtMemCode = new DataTable();
            // The returned set must hold at least three tables: detail rows at index 0, front
            // office clients at 1 and the summary at 2.
            ds = (new DAL.DALClientFundRep(currUserObj)).getClientFund(tcExch, dtStartDate, dtEndDate, tnFileGen, tcFileName, tnIgnoreFO, tnLedgerBal, bllCommon.filedirectory(currUserObj));
            // The member code comes from a separate query on the exchange, not from the report
            // set.
            dtMemCode = (new DAL.DALClientFundRep(currUserObj)).getMembCode(tcExch);
            cMemberCode = getMemberCode(dtMemCode);
            
            DataTable dtClientFund = new DataTable();
            DataTable dtFrontOffice = new DataTable();
            DataTable dtSummCleintfund = new DataTable();
            List<ClientFundRepSC> oLstClientFund = new List<ClientFundRepSC>();
            List<ClientFundRepSC> oLstFrontOffice = new List<ClientFundRepSC>();
            List<ClientFundRepSC> oLstSummCleintFund = new List<ClientFundRepSC>();

            dtClientFund = ds.Tables[0];
            dtFrontOffice = ds.Tables[1];
            dtSummCleintfund = ds.Tables[2];

            oLstClientFund = FillClientFundList(dtClientFund);
            oLstFrontOffice = FillFrontOfficeList(dtFrontOffice);
            oLstSummCleintFund = FillSummarisedClientFund(dtSummCleintfund);

            // ClientFund is appended directly to the download path, with no separator added here.
            datPath = bllBase.getDownloadPath("", false) + "ClientFund";

            List<ListContainer> lstListContainer = new List<ListContainer>();
            // Each list is serialised on its own and the byte arrays are bundled as detail, front
            // office, summary, matching table indexes 0, 1 and 2, before one compression.
            lstListContainer = Compressor.AddCollection(new byte[][] 
            { 
                Compressor.ExeByte(oLstClientFund),
                Compressor.ExeByte(oLstFrontOffice),
                Compressor.ExeByte(oLstSummCleintFund)
            });
            return Compressor.Execute(lstListContainer, true, false);
        }

        /// <summary>
        /// Maps every row but returns only the first row's MEMBERCODE, so the table must be
        /// non-null and hold at least one row.
        /// </summary>
        public string getMemberCode(DataTable dt)
        {
            List<ClientFundRepSC> Data = new List<ClientFundRepSC>();
            if (dt != null)
                Data = dt.Rows.Cast<DataRow>().Select(dRow => new ClientFundRepSC
                {
                    cMemberCode = bllBase.String(dRow["MEMBERCODE"])
                }).ToList();

            return Data[0].cMemberCode;
        }

        /// <summary>
        /// Logs with the text Create Dat under the same enquiry number as getClientFund, then
        /// leaves writing the files to the data layer.
        /// </summary>
        public string CreateDAT(List<string> lstFileName, List<string> lstFileData)
        {
            int lnEnquiryNumber = 2357;
            string cha = "Create Dat";
            (new DAL.dalLDClassLibrary(currUserObj)).OptionHistory(OraInfo.conndb, cha, lnEnquiryNumber, "", "", "", 0, true, 1);
            return(new DAL.DALClientFundRep(currUserObj)).CreateDAT(lstFileName,lstFileData);
        }
        public string CreateZip(List<string> arr)
        {
            // The name starts with a backslash and takes its tail from bllBase.getFileName; unlike
            // the client list CreateZip, it is returned without a .zip extension.
            var fileName = @"\Clientfundrep" + bllBase.getFileName();
            var obj = Compressor.createZip(fileName, arr.ToArray());
            return fileName;
        }
        /// <summary>
        /// Same mapping as in BLLActiveInactiveClient: null for a null table, empty strings for
        /// missing columns or null values.
        /// </summary>
        public List<ExchSpanMarginSC> FillExch(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> Data = null;
            if (vDataTable != null)
                Data = vDataTable.Rows.Cast<DataRow>().Select(dRow => new ExchSpanMarginSC
                {
                    EXCHCODE = vDataTable.Columns.Contains("EXCHCODE") ? bllBase.String(dRow["EXCHCODE"]) ?? "" : "",
                    OPERATION = vDataTable.Columns.Contains("OPERATION") ? bllBase.String(dRow["OPERATION"]) ?? "" : "",

                }).ToList();
            return Data;
        }
        /// <summary>
        /// Returns an empty list for a null table or one with no rows; all seven columns must
        /// exist, and the date column here is TRANDATED, not TRANDATE. A mapping failure is thrown
        /// again as a new Exception carrying only the original message.
        /// </summary>
        List<ClientFundRepSC> FillSummarisedClientFund(DataTable dataTable)
        {
            List<ClientFundRepSC> Data = new List<ClientFundRepSC>();
            if (dataTable != null)
            {
                try
                {
                    if (dataTable != null)
                        if (dataTable.Rows.Count > 0)
                            Data = dataTable.Rows.Cast<DataRow>().Select(dRow => new ClientFundRepSC
                            {
                                nNoOfClient = bllBase.Int32(dRow["NOOFCLIENT"]),
                                dTranDate = bllBase.DateTime(dRow["TRANDATED"]),
                                dTotFund = bllBase.Double(dRow["TOTALFUND"]),
                                dNormClients = bllBase.Double(dRow["NORMCLIENTS"]),
                                dInstitutional = bllBase.Double(dRow["INSTITUTIONAL"]),
                                dMarginFund = bllBase.Double(dRow["MARGINFUND"]),
                                NMARGINCLIENT = bllBase.Int64(dRow["NMARGINCLIENT"])
                            }).ToList();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            return Data;
        }

        List<ClientFundRepSC> FillClientFundList(DataTable dataTable)
        {
            List<ClientFundRepSC> Data = new List<ClientFundRepSC>();
            if (dataTable != null)
            {
                try
                {
                    // Sorted by date, then book type, then cVallan, then client name; two rows on
                    // one date with book types N and T come out N first, whatever their order in
                    // the table.
                    Data = dataTable.Rows.Cast<DataRow>().Select(dRow => new ClientFundRepSC
                    {
                        dTranDate = bllBase.DateTime(dRow["TRANDATE"]),
                        cBookType = bllBase.String(dRow["BOOKTYPE"]),
                        cVallan = bllBase.String(dRow["VALLAN"]),
                        cClientCode = bllBase.String(dRow["CLIENTCODE"]),
                        cClientName = bllBase.String(dRow["CLIENTSHORTNAME"]),
                        nBillFig = bllBase.Double(dRow["BILLFIG"]),
                        nLedgerFig = bllBase.Double(dRow["LEDGERFIG"]),
                        dTotFund = bllBase.Double(dRow["TOTALFUND"])
                    }).OrderBy(cd => cd.dTranDate).ThenBy(cd => cd.cBookType).ThenBy(cd => cd.cVallan).ThenBy(cd => cd.cClientName).ToList();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            return Data;
        }
        List<ClientFundRepSC> FillFrontOfficeList(DataTable dataTable)
        {
            List<ClientFundRepSC> Data = new List<ClientFundRepSC>();
            if (dataTable != null)
            {
                try
                {
                    // Only code and name are read, from lowercase column names, and the list is
                    // sorted by client name alone.
                    Data = dataTable.Rows.Cast<DataRow>().Select(dRow => new ClientFundRepSC
                    {
                        cClientCode = bllBase.String(dRow["clientcode"]),
                        cClientName = bllBase.String(dRow["clientname"]),
                    }).OrderBy(cd => cd.cClientName).ToList();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            return Data;
        }


    }
}
