/*
 * Serves investor group records for the current user. It reads rows through the data layer, maps
 * them to model objects and returns them as a compressed payload. It saves a group and raises any
 * error found in the data layer's reply. It also exports the group list either as an on-screen XML
 * file or as a fixed-width text report. Both export paths first log an option-history entry with
 * protocol 2109, and every data and logging call uses the user object passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.Data;
using System.IO;
namespace BLL
{
    public class blbelbeNexorGroupMaster:BllDisposable
    {
        public blbelbeNexorGroupMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj { get; set; }
        public Model.clsZipFile GetInvestorGroup(int? RecordNum, bool AllRecords, String tcOptionType, out int vcount, out string[] RoleButton)
        {
            
            // The parts are joined without spaces, so an option type of "View" gives "Investor
            // GroupMasterViewprocessed".
            string opattern = "Investor GroupMaster" + tcOptionType + "processed";
            string phostname = DAL.dalLDClassLibrary.OptionHistoryObj.hostname;
            int pProtocol = 2109;
            new DAL.dalLDClassLibrary(currUserobj)
            .OptionHistory(phostname, opattern,pProtocol, "","","", 0,true, 1);
            RoleButton = null;
            // Role buttons are looked up only when no specific record is requested; for a single
            // record RoleButton stays null.
            if (RecordNum == null)
                RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("77", "WAA", "OL");
            var dbresult = new DAL.dabelbeNexorGroupMaster(currUserobj).GetInvestorGroup(RecordNum, AllRecords, out vcount);
            // When the query returns a second table, its first cell replaces the count that the
            // data layer set through the out parameter.
            if (dbresult.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(dbresult.Tables[1].Rows[0][0]);
            }
            var resultData = ConverttoListImpl(dbresult.Tables[0]);
            List<ListContainer> container = new List<ListContainer>();
            // The mapped list is serialized into one byte array and wrapped as the only entry of
            // the collection that is then compressed.
            container = Compressor.AddCollection(new byte[][] {
            Compressor.ExeByte<List<GetInvestorGroupMaster>>(resultData,"")
            });

            return Compressor.Execute(container, true, false, "");
        }
        /// <summary>
        /// Reads each row by column name, so a result without one of these columns throws from the
        /// row indexer. An empty table yields an empty list.
        /// </summary>
        List<Model.GetInvestorGroupMaster> ConverttoListImpl(System.Data.DataTable dt)
        {
            List<Model.GetInvestorGroupMaster> returnval = null;
            try
            {
                returnval = dt.Rows.Cast<DataRow>().Select(row => new Model.GetInvestorGroupMaster
                {
                    InvestorGroupID = BLL.bllBase.String(row["INVESTORGROUPID"], true),
                    InvestorGroupName = BLL.bllBase.String(row["INVESTORGROUPNAME"], true),
                    Address = BLL.bllBase.String(row["ADDRESS"], true),
                    City = BLL.bllBase.String(row["CITY"], true),
                    Pincode = BLL.bllBase.Int32(row["PINCODE"]),
                    State = BLL.bllBase.String(row["STATE"], true),
                    Country = BLL.bllBase.String(row["COUNTRY"], true),
                    Telephone = BLL.bllBase.String(row["TELEPHONE"], true),
                    Fax = BLL.bllBase.String(row["FAX"], true),
                    EmailID = BLL.bllBase.String(row["EMAILID"], true),
                    PanGir = BLL.bllBase.String(row["PANGIR"], true),
                    Mobile = BLL.bllBase.String(row["MOBILE"], true),
                    NROWNUMBER = BLL.bllBase.Int32(row["NROWNUMBER"])
                }).ToList();
            }
            finally { }
            return (returnval);
        }
        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City, int Pincode, string State, string Country, string Telephone, string Fax, string EmailID, string PanGir, string Mobile, string UserAction)
        {
            string result = new DAL.dabelbeNexorGroupMaster(currUserobj).SetInvestorGroup(InvestorGroupID, InvestorGroupName, Address, City, Pincode, State, Country, Telephone, Fax, EmailID, PanGir, Mobile, UserAction);
            // A null reply skips the error check and is returned as null.
            if (result != null)
            {
                string error;
                // When ErrorHelper finds an error in the reply, its text becomes the message of a
                // plain Exception. Otherwise the reply is returned unchanged.
                if (DAL.ErrorHelper.HasError(result, out error))
                {
                    throw new Exception(error);
                }
            }
            return result;

        }
        public Model.clsZipFile getInvestorDosFile(String ctxtFilename, int tnCopies, String companyName, String p_OutputType)
        {
            string opattern = "Investor GroupMaster" + p_OutputType + "processed";
            string phostname = DAL.dalLDClassLibrary.OptionHistoryObj.hostname;
            int pProtocol = 2109;
            new DAL.dalLDClassLibrary(currUserobj)
            .OptionHistory(phostname, opattern,pProtocol, "", "", "", 0, true, 1);
            DataSet ds = new DataSet();
            // The file name is expected as "name~width|width". For example, "Inv~10|40" gives the
            // output name "Inv" and the widths "10" and "40". Input without "~" makes the next
            // line throw IndexOutOfRangeException.
            string[] lcFileName = ctxtFilename.Split('~');
            // To get columns length and sprit string 
            string[] dosLength = lcFileName[1].Split('|');


            ////////////////////////Call DataSources/////////////////////////////////////////////////////////////////
            ds = new DAL.dabelbeNexorGroupMaster(currUserobj).getInvestorDosFile();
            if (p_OutputType == Model.Msgtype.outputOnScreen)
            {

                if (ds == null || ds.Tables[0].Rows.Count == 0)
                    return null;

                else
                {
                    string tcFileName = "";

                    // A new GUID gives each on-screen export its own XML file name, and that same
                    // name is then zipped.
                    tcFileName = Guid.NewGuid().ToString();

                    XmlFileWriter.DataTableToXml(ds.Tables[0].DefaultView.ToTable(),
                         tcFileName, true);
                    p_OutputType = tcFileName;
                    return ServerZip.fnZipData(tcFileName);
                }
            }
            else
            {
                ////////////////DOS FIle Processing/////////////////////////////////////////////////////////////////

                dosInvestorGroupMaster.Ledger rpt1 = new dosInvestorGroupMaster.Ledger();

                rpt1.tcReportselect = p_OutputType;
                // Path.GetFileName drops any directory, so "C:\out\Inv" becomes "Inv". A blank
                // name falls back to bllBase.getFileName(), and ".Lis" is appended either way.
                string lcOutputName = string.IsNullOrWhiteSpace(lcFileName[0]) ? "" : Path.GetFileName(lcFileName[0]);
                rpt1.tcOutputfile = (string.IsNullOrWhiteSpace(lcOutputName) ? BLL.bllBase.getFileName() : lcOutputName) + ".Lis";
                rpt1.tnTotcopies = tnCopies;
                rpt1.tnEntireexchange = 0;
                rpt1.gcFinancialyear = currUserobj.FinancialYear;
                rpt1.gcFirmname = companyName;

                // The two width strings taken from the file name are passed unchanged to PrintBody
                // along with the first table.
                rpt1.PrintBody(ds.Tables[0], dosLength[0], dosLength[1]);


                return ServerZip.fnZipData(rpt1.tcOutputfile);
            }
        }
        /// <summary>
        /// Runs the same query as the DOS export and returns its first table without logging,
        /// zipping or formatting.
        /// </summary>
        public DataTable getInvestorPrinting()
        {
            var returnval = new DAL.dabelbeNexorGroupMaster(currUserobj).getInvestorDosFile();

           
            return returnval.Tables[0];
        }
    }
}
