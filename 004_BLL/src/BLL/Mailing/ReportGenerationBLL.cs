/*
 * Turns data fetched through ReportGeneration into lists used for manual report mailing.
 * getManualReportClientDetail maps a DataTable into ManualReport rows. getManualReport serializes
 * the fetched contracts with Serialization.Server, passes the bytes to FileUpoad.UploadFile and
 * collects what that call returns as file names. The sendManualMail overloads go the other way:
 * they read a serialized contract list back from a file path and keep only the contracts whose
 * ClientCode matches the requested clients.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Transactions;
using Model;
using System.Web;

namespace BLL.Mailing
{
    public class ReportGenerationBLL : BllDisposable
    {
        public ReportGenerationBLL()
        {

        }
        /// <summary>
        /// Returns an empty list, never null, when the fetch gives back no table. Each row's text
        /// columns pass through bllBase.String with true, and the two count columns pass through
        /// bllBase.Int32.
        /// </summary>
        public List<Model.ManualReport> getManualReportClientDetail(string UserName, string Password, string DataString, string FinancialYear, DateTime currDate)
        {
            List<Model.ManualReport> ManualReportList = new List<Model.ManualReport>();
            ReportGeneration Reportgen = new ReportGeneration();
            DataTable dtGet = new DataTable();
            dtGet = Reportgen.getManualReportClientDetail(UserName, Password, DataString, FinancialYear, currDate);
            if (dtGet != null)
            {
                ManualReportList = dtGet.Rows.Cast<System.Data.DataRow>()
                     .Select(dataRow => new Model.ManualReport
                     {
                         ClientDomicileCountry = bllBase.String(dataRow["cClientDomicilecountry"],true),
                         ClientID = bllBase.String(dataRow["Clientid"], true),
                         ClientName = bllBase.String(dataRow["shortname"], true),
                         Pdfcontract = bllBase.Int32(dataRow["CountofPdf"]),
                         Xlscontract = bllBase.Int32(dataRow["CountofXls"]),
                     })
                     .ToList(); 
            }
            return ManualReportList;
        }

        /// <summary>
        /// The shape of the result depends on Type. For "Indian" it holds three entries followed by
        /// the one for all contracts, four in all. For any other Type it holds just the
        /// all-contracts entry. It stays empty when no contracts come back.
        /// </summary>
        public List<string> getManualReport(string UserName, string Password, string DataString, string FinancialYear, DateTime currDate,string Type)
        {
            List<Model.Contract> contractlist = new List<Model.Contract>();
            ReportGeneration Reportgen = new ReportGeneration();
            contractlist = Reportgen.getManualReport(UserName, Password, DataString, FinancialYear, currDate);
            List<string> filename = new List<string>();
            if (contractlist.Count > 0)
            {

                if (Type == "Indian")
                {
                    List<Model.Contract> lstContractIndian = new List<Model.Contract>();
                    lstContractIndian = contractlist.Select(c => c).Where(c => c.cClientdomicilecountry == "India").ToList();
                    string filenameindian = string.Empty;
                    // The Indian entry is added even when no contract matches, with its name left
                    // unset, so each kind keeps its fixed position in the result. For example, if
                    // every contract is Indian, the foreign slot is still the second entry.
                    if (lstContractIndian.Count > 0)
                        filenameindian = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(lstContractIndian), "ReportGeneration");
                    filename.Add(filenameindian);
                    List<Model.Contract> lstContractForeign = new List<Model.Contract>();
                    lstContractForeign = contractlist.Select(c => c).Where(c => c.cClientdomicilecountry == "Foreign").ToList();
                    string filenameforeign = string.Empty;
                    if (lstContractForeign.Count > 0)
                        filenameforeign = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(lstContractForeign), "ReportGeneration");
                    filename.Add(filenameforeign);
                    string filenameOthers = string.Empty;
                    List<Model.Contract> lstContractOthers = new List<Model.Contract>();
                    filenameOthers = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(lstContractOthers), "ReportGeneration");
                    filename.Add(filenameOthers);
                }
                // This runs for every Type, so the file holding all contracts is always the last
                // entry.
                string filenam = string.Empty;             
                filenam = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(contractlist), "ReportGeneration");
                filename.Add(filenam);
                
            }
            return filename;
        }
        public List<Model.Contract> sendManualMail(byte[] mByte, string Type, string path)
        {
            // mByte has to deserialize to a list of client codes. A contract read from path is
            // kept when its ClientCode appears in that list.
            List<string> clientlist = Serialization.Server.Deserialize(mByte) as List<string>;
            List<Model.Contract> list = new List<Model.Contract>();
            list = Serialization.Server.Deserialize(File.ReadAllBytes(path)) as List<Model.Contract>;
            List<Model.Contract> SendList = list.Select(c => c).Where(cs => clientlist.Contains(cs.ClientCode)).ToList();
            return SendList;
        }
        /// <summary>
        /// Works like the byte-array overload but matches one ClientID exactly. For example,
        /// ClientID "C1" keeps only the contracts whose ClientCode is "C1".
        /// </summary>
        public List<Model.Contract> sendManualMail(string ClientID, string Type, string path)
        {
            List<Model.Contract> list = new List<Model.Contract>();
            list = Serialization.Server.Deserialize(File.ReadAllBytes(path)) as List<Model.Contract>;
            List<Model.Contract> SendList = list.Select(c => c).Where(cs => cs.ClientCode == ClientID).ToList();
            return SendList;
        }
    }
}
