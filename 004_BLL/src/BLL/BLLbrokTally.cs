/*
 * Builds the brokerage-tally and exchange-obligation data served to callers, mostly by calling DAL
 * routines, mapping the returned DataTables into Model lists, and packing those lists with
 * Compressor into a clsZipFile. Reconciliation data is fetched in several "angles": getBrokTally
 * runs four VallanTally queries, and the Fill* mappers turn each table into typed rows. Some
 * mappers read optional columns and others rely on fixed positions inside the DataTable name.
 * Report paths write DataTables or DataSets to XML with schema or hand them to DOS-print Ledger
 * writers, and the resulting file is zipped. Every DAL object is built from the same CurrUserObj
 * given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;

namespace BLL
{
    public class bllBrokTally : BllDisposable
    {
        #region Property and Constructor
        /// <summary>
        /// User context handed to every DAL and printer object this class creates; it is set once
        /// in the constructor and never replaced.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// The instance keeps no other state, so one object can serve any sequence of the public
        /// calls below.
        /// </summary>
        public bllBrokTally(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion Property and Constructor
        /// <summary>
        /// Returns the branch master list compressed into a clsZipFile; RoleButton is filled only
        /// when tnOptionType is 1 and stays null for any other value.
        /// </summary>
        public Model.clsZipFile getBranchDetails(int tnOptionType, out string[] RoleButton)
        {
            RoleButton = null;
            // The role check runs only for option type 1, using the page path literal and two
            // empty arguments; for example, option type 0 skips the DAL call and the caller gets
            // RoleButton == null.
            if (tnOptionType == 1)
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("‮‮‮‭‫‬‬‪‭‬‬‫‭‬‎‫‪‮‬‬‏‬‏‮‏‭‭‎‮‭‪‏‮‫‬‬‪‬‫‫‭‫‬‏‭‎‮‏‎‫‮‏‮‭Mtally\\BrokTally.aspx", "", "");

            // Fixed query arguments: module type 1, flag 0, and empty master type, client code,
            // reference name and roles, so branches are requested without any of those narrowing
            // values.
            int tnModuleType = 1;
            int tnflag = 0;
            string tcmasterType = string.Empty;
            string tcClientCode = string.Empty;
            string tcReferenceName = string.Empty;
            // These reassign the same empty values set just above and do not change the query.
            tcmasterType = string.Empty;
            tcClientCode = string.Empty;
            tcReferenceName = string.Empty;
            string Roles = "";
            DataTable dt = new DataTable();
            // The empty DataTable created on the line above is replaced by the DAL result.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnModuleType, tnflag, tcmasterType, tcClientCode, tcReferenceName, Roles);
            System.Collections.Generic.List<Model.GetBranchMaster> objgetBranchMaster = null; 
           
              // bllCommon.FillGetBranchMasterSC turns the branch rows into Model.GetBranchMaster
              // objects before compression.
              objgetBranchMaster = bllCommon.FillGetBranchMasterSC(dt);
            return Compressor.Execute<List<Model.GetBranchMaster>>(objgetBranchMaster);
        }

        /// <summary>
        /// Runs the book-type transfer query twice, first with the caller's angle and then with
        /// angle 2, saves each result as an XML file, and returns both record lists in one
        /// compressed container. tcFileName1 and tcFileName2 report where the two files went.
        /// </summary>
        public Model.clsZipFile getAutobooktypetransfer(int tnAngleSelection, string tcMainDematsettlementfilter, string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcExCashSettlementfilter, out string tcFileName1, out string tcFileName2, DateTime tdTransactionDate)
        {
            // The option, form and control names are recorded in option history with option ID
            // 1116 before any data is fetched, so the history entry is written even if the later
            // queries fail.
            string optionName = "‭‬‏‮‬‬‎‮‪‭‬‮‮‏‬‎‮‮‬‮‏‪‭‪‎‬‪‬‬‫‪‫‪‎‬‬‬‬‎‮‮‭‭‭AUTOBOOKTYPETRANSFER", formName = "‬‮‏‬‮‏‎‫‮‎‪‮‎‏‭‪‪‭‏‮‫‮‭‎‮‮𝐅𝐫𝐦𝐃𝐁_𝐀𝐮𝐭𝐨𝐁𝐨𝐨𝐤𝐓", controlName = "‮‏‫‮‮‮‎‭‮‭‪‪‮𝐁𝐭𝐧_𝐆𝐨";
            int tnOptionID = 1116;
            // The trailing arguments (two empty strings, 0, true, 1) are passed to OptionHistory
            // as they stand.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(controlName, formName, tnOptionID, optionName, "", "", 0, true, 1);
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();
            // Relative folder under DownloadFiles taken from bllBase.getDownloadPath; both XML
            // files below are written into it.
            string tcFileName = string.Format("‬DownloadFiles/{0}", bllBase.getDownloadPath("", false));
            // First query uses whatever tnAngleSelection the caller passed, together with all six
            // settlement filters and the transaction date.
            dt1 = new DAL.dalBrokerageTally(CurrUserObj).Autobooktypetransfer(tnAngleSelection, tcMainDematsettlementfilter, tcCashsettlementfilter, tcNodelsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcExCashSettlementfilter, tdTransactionDate);
            string fileName1 = bllBase.getFileName();
            // The table name is set before WriteXml because it becomes the element name in the
            // written XML and schema.
            dt1.TableName = "‫‫‮‫‏‎‏‬𝐁𝐨𝐨𝐤𝐓𝐲𝐩𝐞𝐓𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐑𝐞𝐜𝐨𝐫𝐝";
            // WriteSchema embeds the column schema so the file can be read back with its types;
            // the file name comes from bllBase.getFileName.
            dt1.WriteXml(tcFileName + "‬/" + fileName1 + ".xml", XmlWriteMode.WriteSchema);

            // The parameter is overwritten, so the second query always uses angle 2 with the same
            // filters; if the caller also passed 2, both queries ask for the same angle.
            tnAngleSelection = 2;
            dt2 = new DAL.dalBrokerageTally(CurrUserObj).Autobooktypetransfer(tnAngleSelection, tcMainDematsettlementfilter, tcCashsettlementfilter, tcNodelsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcExCashSettlementfilter, tdTransactionDate);
            // A second getFileName call gives the second table its own file name.
            string fileName2 = bllBase.getFileName();
            dt2.TableName = "‮‪‎‪‮‏‏‬𝐃𝐞𝐦𝐚𝐭𝐓𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐑𝐞𝐜𝐨𝐫𝐝";
            dt2.WriteXml(tcFileName + "‬/" + fileName2 + ".xml", XmlWriteMode.WriteSchema);
            // The out values join the folder string and the generated name directly, with no
            // separator and no ".xml" extension added.
            tcFileName1 = tcFileName + fileName1;
            tcFileName2 = tcFileName + fileName2;

            // Container order is fixed: index 0 holds the first-angle records and index 1 the
            // angle-2 records, so callers must unpack them in that order.
            List<Model.ListContainer> container = new List<Model.ListContainer>();
            // Both tables go through the same mapper, so any column missing from one table simply
            // takes that mapper's default values.
            List<Model.AutoBookTypeTransfer> oGetDtBookTypetransferRecord = FillAutoBookTypeTransfer(dt1);
            List<Model.AutoBookTypeTransfer> oDematTransferRecord = FillAutoBookTypeTransfer(dt2);
            container = Compressor.AddCollection(Compressor.ExeByte<List<Model.AutoBookTypeTransfer>>(oGetDtBookTypetransferRecord),
                                                                Compressor.ExeByte<List<Model.AutoBookTypeTransfer>>(oDematTransferRecord)
                                                                );
            return Compressor.Execute<List<Model.ListContainer>>(container);
        }

        /// <summary>
        /// Forwards the two file names and three dates to the DAL save routine and returns its
        /// error string unchanged; an empty string is what the DAL returns when it reports no
        /// error.
        /// </summary>
        public string SaveAutobooktypetransfer(string tcDelFilename, string tcToBeDelFilename, DateTime tdExecutionDate, DateTime tdDoExecutionDate, DateTime tdTransactionDate)
        {

            string tcErrorString = string.Empty;
            tcErrorString = new DAL.dalBrokerageTally(CurrUserObj).SaveAutobooktypetransfer(tcDelFilename, tcToBeDelFilename, tdExecutionDate, tdDoExecutionDate, tdTransactionDate);

            return tcErrorString;
        }

        /// <summary>
        /// Maps each row to Model.AutoBookTypeTransfer and returns null when dt is null. A column
        /// missing from the table yields "" for text, 0 for numbers and DateTime.Now for the two
        /// dates. For example, a table without the transfer-quantity column gives NTRANSFERQTY = 0
        /// on every row instead of throwing. Text values go through bllBase.String with true as its
        /// second argument.
        /// </summary>
        public List<Model.AutoBookTypeTransfer> FillAutoBookTypeTransfer(System.Data.DataTable dt)
        {
            List<Model.AutoBookTypeTransfer> oAutoBookTypeTransfer = null;

            // Every Columns.Contains check is re-evaluated for each row inside the lambda; the
            // result is the same per table, so all rows get the same set of defaulted fields.
            if (dt != null)
                oAutoBookTypeTransfer = dt.Rows.Cast<DataRow>().Select(AA => new Model.AutoBookTypeTransfer()
                {
                    CEXCHCODE = dt.Columns.Contains("‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    CBOOKTYPECODE = dt.Columns.Contains("‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"], true) : "",
                    CBOOKTYPE = dt.Columns.Contains("𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                    NSETTLEMENT = dt.Columns.Contains("𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Double(AA["𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    NTRANSACTION = dt.Columns.Contains("𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐢𝐨𝐧") == true ? bllBase.Double(AA["𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐢𝐨𝐧"]) : 0,
                    NSUBTRANSACTNO = dt.Columns.Contains("‬‪‫‬‎‭‏‏‬𝐬𝐮𝐛𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐧𝐨") == true ? bllBase.Double(AA["‬‪‫‬‎‭‏‏‬𝐬𝐮𝐛𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐧𝐨"]) : 0,
                    NSUBTRANS = dt.Columns.Contains("‫‬‏‬‪𝐬𝐮𝐛𝐭𝐫𝐚𝐧𝐬") == true ? bllBase.Double(AA["‫‬‏‬‪𝐬𝐮𝐛𝐭𝐫𝐚𝐧𝐬"]) : 0,
                    DTRANDATE = dt.Columns.Contains("‪‮‮‭𝐭𝐫𝐚𝐧𝐝𝐚𝐭𝐞") == true ? bllBase.DateTime(AA["‪‮‮‭𝐭𝐫𝐚𝐧𝐝𝐚𝐭𝐞"]) : DateTime.Now,
                    CSCRIPCODE = dt.Columns.Contains("‫‭‮𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‫‭‮𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞"], true) : "",
                    CSCRIPNAME = dt.Columns.Contains("𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞"], true) : "",
                    CTOCLIENTCODE = dt.Columns.Contains("‭𝙩𝙤𝙘𝙡𝙞𝙚𝙣𝙩𝙘𝙤𝙙𝙚") == true ? bllBase.String(AA["‭𝙩𝙤𝙘𝙡𝙞𝙚𝙣𝙩𝙘𝙤𝙙𝙚"], true) : "",
                    CTOCLIENTNAME = dt.Columns.Contains("𝐭𝐨𝐜𝐢𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["𝐭𝐨𝐜𝐢𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞"], true) : "",
                    CFROMCLIENTCODE = dt.Columns.Contains("‮‭‮‬‮‏‪𝙛𝙧𝙤𝙢𝙘𝙡𝙞𝙚𝙣𝙩𝙘𝙤𝙙𝙚") == true ? bllBase.String(AA["‮‭‮‬‮‏‪𝙛𝙧𝙤𝙢𝙘𝙡𝙞𝙚𝙣𝙩𝙘𝙤𝙙𝙚"], true) : "",
                    CFROMCLIENTNAME = dt.Columns.Contains("‬‮‬‬‪‪𝐟𝐫𝐨𝐦𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["‬‮‬‬‪‪𝐟𝐫𝐨𝐦𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞"], true) : "",
                    CISINCODE = dt.Columns.Contains("𝐢𝐬𝐢𝐧𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐢𝐬𝐢𝐧𝐜𝐨𝐝𝐞"], true) : "",
                    NTRANSFERQTY = dt.Columns.Contains("‮‮‮‪‪‎𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐪𝐭𝐲") == true ? bllBase.Double(AA["‮‮‮‪‪‎𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐪𝐭𝐲"]) : 0,
                    CDPCODE = dt.Columns.Contains("𝐝𝐩𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐝𝐩𝐜𝐨𝐝𝐞"], true) : "",
                    CDPID = dt.Columns.Contains("‪‏‮𝐝𝐩𝐢𝐝") == true ? bllBase.String(AA["‪‏‮𝐝𝐩𝐢𝐝"], true) : "",
                    NCHEQUENO = dt.Columns.Contains("𝐜𝐡𝐞𝐪𝐮𝐞𝐧𝐨") == true ? bllBase.Double(AA["𝐜𝐡𝐞𝐪𝐮𝐞𝐧𝐨"]) : 0,
                    NTRANSACTNO = dt.Columns.Contains("𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐧𝐨") == true ? bllBase.Double(AA["𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐧𝐨"]) : 0,
                    CTRANSFERFLAG = dt.Columns.Contains("𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐟𝐥𝐚𝐠") == true ? bllBase.String(AA["𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐟𝐥𝐚𝐠"], true) : "",
                    DTRANSFERDATE = dt.Columns.Contains("𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐝𝐚𝐭𝐞") == true ? bllBase.DateTime(AA["𝐭𝐫𝐚𝐧𝐬𝐟𝐞𝐫𝐝𝐚𝐭𝐞"]) : DateTime.Now,
                    CGIVDEPOSITORY = dt.Columns.Contains("𝐠𝐢𝐯𝐝𝐞𝐩𝐨𝐬𝐢𝐭𝐨𝐫𝐲") == true ? bllBase.String(AA["𝐠𝐢𝐯𝐝𝐞𝐩𝐨𝐬𝐢𝐭𝐨𝐫𝐲"], true) : "",
                    CRECDEPOSITORY = dt.Columns.Contains("𝐫𝐞𝐜𝐝𝐞𝐩𝐨𝐬𝐢𝐭𝐨𝐫𝐲") == true ? bllBase.String(AA["𝐫𝐞𝐜𝐝𝐞𝐩𝐨𝐬𝐢𝐭𝐨𝐫𝐲"], true) : "",
                    CALLOCCODE = dt.Columns.Contains("‮‬𝐚𝐥𝐥𝐨𝐜𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‮‬𝐚𝐥𝐥𝐨𝐜𝐜𝐨𝐝𝐞"], true) : "",
                    CDEMAT = dt.Columns.Contains("𝐝𝐞𝐦𝐚𝐭") == true ? bllBase.String(AA["𝐝𝐞𝐦𝐚𝐭"], true) : "",
                    CLOCKRECORD = dt.Columns.Contains("‮‭‫‏𝐥𝐨𝐜𝐤𝐫𝐞𝐜𝐨𝐫𝐝") == true ? bllBase.String(AA["‮‭‫‏𝐥𝐨𝐜𝐤𝐫𝐞𝐜𝐨𝐫𝐝"], true) : "",
                    CBRANCHCODE = dt.Columns.Contains("𝐛𝐫𝐚𝐧𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐛𝐫𝐚𝐧𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    CRECFROM = dt.Columns.Contains("𝐫𝐞𝐜𝐟𝐫𝐨𝐦") == true ? bllBase.String(AA["𝐫𝐞𝐜𝐟𝐫𝐨𝐦"], true) : "",
                    CRECEXCHCODE = dt.Columns.Contains("‌𝐫𝐞𝐜𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‌𝐫𝐞𝐜𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    CRECBOOKTYPE = dt.Columns.Contains("𝐫𝐞𝐜𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐫𝐞𝐜𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                    CRECBOOKTYPECODE = dt.Columns.Contains("𝐫𝐞𝐜𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐫𝐞𝐜𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"], true) : "",
                    NRECSETTLEMENT = dt.Columns.Contains("𝐫𝐞𝐜𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Double(AA["𝐫𝐞𝐜𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    CGIVENTO = dt.Columns.Contains("𝐠𝐢𝐯𝐞𝐧𝐭𝐨") == true ? bllBase.String(AA["𝐠𝐢𝐯𝐞𝐧𝐭𝐨"], true) : "",
                    CGIVEXCHCODE = dt.Columns.Contains("𝐠𝐢𝐯𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐠𝐢𝐯𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    CGIVBOOKTYPE = dt.Columns.Contains("𝐠𝐢𝐯𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐠𝐢𝐯𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                    CGIVBOOKTYPECODE = dt.Columns.Contains("𝐠𝐢𝐯𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐠𝐢𝐯𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"], true) : "",
                    NGIVSETTLEMENT = dt.Columns.Contains("‫‮‫‎𝐠𝐢𝐯𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Double(AA["‫‮‫‎𝐠𝐢𝐯𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    NFINALQTY = dt.Columns.Contains("𝐟𝐢𝐧𝐚𝐥𝐪𝐭𝐲") == true ? bllBase.Double(AA["𝐟𝐢𝐧𝐚𝐥𝐪𝐭𝐲"]) : 0,
                    nOriginatedfrom = dt.Columns.Contains("𝐧𝐨𝐫𝐢𝐠𝐢𝐧𝐚𝐭𝐞𝐝𝐟𝐫𝐨𝐦") == true ? bllBase.Int32(AA["𝐧𝐨𝐫𝐢𝐠𝐢𝐧𝐚𝐭𝐞𝐝𝐟𝐫𝐨𝐦"]) : 0,
                    cGivbrcode = dt.Columns.Contains("‪‬‭‎‪𝐜𝐠𝐢𝐯𝐛𝐫𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‪‬‭‎‪𝐜𝐠𝐢𝐯𝐛𝐫𝐜𝐨𝐝𝐞"], true) : ""

                }).ToList();

            // An empty but non-null table gives an empty list, not null.
            return oAutoBookTypeTransfer;
        }

        /// <summary>
        /// Builds the four reconciliation views for one transaction date and returns them in a
        /// single compressed container with fixed order: bill-wise difference, ledger tally without
        /// collaterals, ledger tally with collaterals, exchange tally. The tcCashfilter and
        /// tcFofilter arguments are used only by angle 1. Angles 2 and 3 use filters rebuilt from
        /// tcBillfilter.
        /// </summary>
        public Model.clsZipFile getBrokTally(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            #region Angle 1 (BillWise Difference & Obligation)
            // The incoming angle value is ignored; each section sets its own angle before
            // querying.
            tnAngleselection = 1;
            DataTable dt = new DataTable();
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter,
                tcBranchfilter, tnAngleselection, tcCashfilter,
                tcFofilter, tnIncludecustodian);
            // Angle 1 is mapped with FillBrokTally, like angles 2 and 3; only angle 4 uses the
            // reduced mapper.
            List<Model.BrokTallyEntity> loVBrokTallyV1 = FillBrokTally(dt);
            #endregion Angle 1 (BillWise Difference & Obligation)

            #region Angle 2 (Ledger Tally without Collaterals)
            tnAngleselection = 2;
            // Posting setting fetched through the DAL; only the value 1 switches this section to
            // the ledger-posting variant below.
            int lnCCLPosting = new DAL.dalLDClassLibrary(CurrUserObj).getCCLPosting();
            // The cash and F&O filters are derived from the bill filter by prefix substitution.
            // For example, a bill filter "BILL.X = 'A'" gives the cash filter "CASH.X = 'A'" and
            // the F&O filter "FO.X = 'A'". Every occurrence is replaced, and the match is
            // case-sensitive.
            tcCashfilter = ReplaceFilter(tcBillfilter, "BILL.", "CASH.");
            tcFofilter = ReplaceFilter(tcBillfilter, "BILL.", "FO.");
            // to get the difference in bill commensurate with difference in ledger posting
            if (lnCCLPosting == 1)
            {
                // Angle 22 replaces angle 2, and both derived filters are rewritten through
                // ToLedgerPostFilter, so the prefix swap above must happen first.
                tnAngleselection = 22;
                tcCashfilter = ToLedgerPostFilter(tcCashfilter);
                tcFofilter = ToLedgerPostFilter(tcFofilter);
            }

            // dt is reused for each angle; the previous table has already been mapped into its
            // list, so overwriting it here is intended.
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter,
                tcBranchfilter, tnAngleselection, tcCashfilter,
                tcFofilter, tnIncludecustodian);
            List<Model.BrokTallyEntity> loVBrokTallyV2 = FillBrokTally(dt);
            #endregion Angle 2 (Ledger Tally without Collaterals)

            #region Angle 3 (Ledger Tally with Collaterals)
            // Angle 3 reuses the cash and F&O filters from angle 2, including the ledger-posting
            // rewrite when the posting setting is 1.
            tnAngleselection = 3;
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter,
                tcBranchfilter, tnAngleselection, tcCashfilter,
                tcFofilter, tnIncludecustodian);
            List<Model.BrokTallyEntity> loVBrokTallyV3 = FillBrokTally(dt);
            #endregion Angle 3 (Ledger Tally with Collaterals)

            #region Angle 4 (Exchange Tally)
            tnAngleselection = 4;
            // The exchange tally is queried with empty bill, ledger, branch, cash and F&O filters,
            // so it is not narrowed by any caller filter; only the date and custodian flag apply.
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, "", "", "",
                tnAngleselection, "", "",
                tnIncludecustodian);
            // FillBrokTallyExtrd reads only the name, settlement and sort-order columns, so the
            // other entity fields stay at their defaults for this angle.
            List<Model.BrokTallyEntity> loVBrokTallyV4 = FillBrokTallyExtrd(dt);
            #endregion 

            List<Model.ListContainer> container = new List<Model.ListContainer>();
            // Each list is serialized with ExeByte and the four results are combined by
            // AddCollection; the argument order decides the container index, angles 1 to 4 as
            // indexes 0 to 3.
            container = Compressor.AddCollection(Compressor.ExeByte<List<Model.BrokTallyEntity>>(loVBrokTallyV1),
                Compressor.ExeByte<List<Model.BrokTallyEntity>>(loVBrokTallyV2),
                Compressor.ExeByte<List<Model.BrokTallyEntity>>(loVBrokTallyV3),
                Compressor.ExeByte<List<Model.BrokTallyEntity>>(loVBrokTallyV4)
                );

            return Compressor.Execute<List<Model.ListContainer>>(container);
        }

        /// <summary>
        /// Runs one VallanTally query from the criteria object, writes it as XML with schema into
        /// the Bin folder under the application base directory, and returns the generated base name
        /// without its extension.
        /// </summary>
        public string GetBrokTallyReportNameBll(Model.BrokTallyCriteria objBrokTallyCriteria)
        {
            // The name is a prefix followed by the current hour, minute and second without zero
            // padding; at 9:05:07 the three numbers format as "9", "5", "7", giving the suffix
            // "957".
            string FilenameBrokTallyJasper = string.Format("‮‫‍‎‪‬BrokTally{0}{1}{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            DataTable dt = new DataTable();
            // A second bllBrokTally with the same user is created only to call getBrokTallydt; it
            // runs the same DAL call this instance would.
            dt = new BLL.bllBrokTally(CurrUserObj).getBrokTallydt(objBrokTallyCriteria.TransactionDate, objBrokTallyCriteria.BillFilter, objBrokTallyCriteria.LedgerFilter, objBrokTallyCriteria.BranchFilter, objBrokTallyCriteria.tnAngleselection, objBrokTallyCriteria.tcCashfilter, objBrokTallyCriteria.tcFofilter, objBrokTallyCriteria.tnIncludecustodian);
            // The table name is set so the XML root content has a fixed element name for whatever
            // reads this file.
            dt.TableName = "‪𝐃𝐚𝐭𝐚𝐓𝐚𝐛𝐥𝐞";
            string tcFileName = string.Format("{0}\\Bin", AppDomain.CurrentDomain.BaseDirectory);
            dt.WriteXml(tcFileName + "‬/" + FilenameBrokTallyJasper + ".xml", XmlWriteMode.WriteSchema);

            return FilenameBrokTallyJasper;

        }
        /// <summary>
        /// Direct pass-through to the DAL VallanTally query that returns the raw DataTable without
        /// any mapping; the angle and filters come from the caller unchanged.
        /// </summary>
        public System.Data.DataTable getBrokTallydt(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            DataTable dt = new DataTable();
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter, tcBranchfilter, tnAngleselection, tcCashfilter, tcFofilter, tnIncludecustodian);
            return dt;
        }
        /// <summary>
        /// Checks one exchange on the angle-4 tally and returns true only if, on every returned
        /// row, the two compared amount columns are equal after conversion to Int64. It returns
        /// false at the first row that differs. It also returns true when the query returns no
        /// rows.
        /// </summary>
        public bool VallanTally(DateTime tdTransactiondate, string Exchange, int tnIncludecustodian)
        {
            #region Angle 1 (BillWise Difference & Obligation)
            DataTable dt = new DataTable();
            // The exchange code is concatenated between fixed literal pieces to form the bill,
            // cash and F&O filters, so the value goes into the filter text as given.
            string tcBillfilter = "‌‮‭‏‎‮‮‮‌‎‬‪‪‍‮‭‮‬𝐃𝐁𝐎𝐁𝐖.𝐂𝐄𝐊𝐒𝐄𝐆𝐌𝐄𝐍𝐓𝐏𝐄𝐑𝐌𝐈𝐓𝐓𝐄𝐃⁢⁢=𝐏‘" + Exchange + "‮.‬𝐂𝐄𝐗𝐂𝐇𝐂𝐎𝐃𝐄";
            string tcCashfilter = "‫‬‫‫‮‮‬‬‪‍‭‌‫𝐃𝐂𝐑.𝐂𝐄𝐊𝐒𝐄𝐆𝐌𝐄𝐍𝐓𝐏𝐄𝐑𝐌𝐈𝐓𝐓𝐄𝐃=𝐏‘" + Exchange + "‪‮.‮𝐂𝐄𝐗𝐂𝐇𝐂𝐎𝐃𝐄";
            string tcFofilter = "‏‬‪‬‌‎‮‫‬‌𝐅𝐎𝐁𝐖.𝐂𝐄𝐊𝐒𝐄𝐆𝐌𝐄𝐍𝐓𝐏𝐄𝐑𝐌𝐈𝐓𝐓𝐄𝐃=𝐏‘" + Exchange + "‫‭‫.‬‏‏𝐂𝐄𝐗𝐂𝐇𝐂𝐎𝐃𝐄";

            // Ledger and branch filters are left empty, so only the exchange-specific filters
            // narrow this query.
            string tcLedgerfilter = "";
            string tcBranchfilter = "";
            int tnAngleselection = 4;
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(tdTransactiondate, tcBillfilter, tcLedgerfilter,
                tcBranchfilter, tnAngleselection, tcCashfilter,
                tcFofilter, tnIncludecustodian);
            foreach (DataRow lddr in dt.Rows)
            {
                // Both values are converted with Convert.ToInt64, which rounds to a whole number,
                // so amounts that differ only below one unit compare as equal. A DBNull in either
                // column makes the conversion throw instead of returning false.
                if (Convert.ToInt64(lddr["‮‏‭‭‏‪‏𝐍𝐋𝐄𝐃𝐆𝐄𝐑𝐏𝐎𝐒𝐓𝐀𝐌𝐎𝐔𝐍𝐓"]) != Convert.ToInt64(lddr["‬‏‬‬‭𝐍𝐄𝐗𝐂𝐇𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍"]))
                    return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Maps tally rows to Model.BrokTallyEntity and returns null for a null table. The first
        /// block checks each column with Columns.Contains and defaults missing ones to "" or 0. The
        /// later obligation fields are read through BLLConverter helpers that take the row and the
        /// column name directly.
        /// </summary>
        public List<Model.BrokTallyEntity> FillBrokTally(System.Data.DataTable dt)
        {
            List<Model.BrokTallyEntity> oBrokTallyEntity = null;
            if (dt != null)
                oBrokTallyEntity = dt.Rows.Cast<DataRow>().Select(AA => new Model.BrokTallyEntity()
                {
                    ExchangeName = dt.Columns.Contains("‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    BookType = dt.Columns.Contains("𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                    BookTypeCode = dt.Columns.Contains("‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"], true) : "",
                    Settlement = dt.Columns.Contains("𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Int32(AA["𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    Description = dt.Columns.Contains("‫‭‌𝐃𝐞𝐬𝐜𝐫𝐢𝐩𝐭𝐢𝐨𝐧") == true ? bllBase.String(AA["‫‭‌𝐃𝐞𝐬𝐜𝐫𝐢𝐩𝐭𝐢𝐨𝐧"], true) : "",
                    DrAmt = dt.Columns.Contains("𝐍𝐃𝐫𝐀𝐦𝐨𝐮𝐧𝐭") == true ? bllBase.Double(AA["𝐍𝐃𝐫𝐀𝐦𝐨𝐮𝐧𝐭"]) : 0,
                    CrAmt = dt.Columns.Contains("𝐍𝐂𝐫𝐀𝐦𝐨𝐮𝐧𝐭") == true ? bllBase.Double(AA["𝐍𝐂𝐫𝐀𝐦𝐨𝐮𝐧𝐭"]) : 0,
                    SortOrder = dt.Columns.Contains("‮‮𝐒𝐨𝐫𝐭𝐎𝐫𝐝𝐞𝐫") == true ? bllBase.Int32(AA["‮‮𝐒𝐨𝐫𝐭𝐎𝐫𝐝𝐞𝐫"]) : 0,
                    NREALIZEDAMOUNT = dt.Columns.Contains("𝐍𝐑𝐄𝐀𝐋𝐈𝐙𝐄𝐃𝐀𝐌𝐎𝐔𝐍𝐓") == true ? bllBase.Double(AA["𝐍𝐑𝐄𝐀𝐋𝐈𝐙𝐄𝐃𝐀𝐌𝐎𝐔𝐍𝐓"]) : 0,
                    NACCRUEDBROKERAGE = dt.Columns.Contains("𝐍𝐀𝐂𝐂𝐑𝐔𝐄𝐃𝐁𝐑𝐎𝐊𝐄𝐑𝐀𝐆𝐄") == true ? bllBase.Double(AA["𝐍𝐀𝐂𝐂𝐑𝐔𝐄𝐃𝐁𝐑𝐎𝐊𝐄𝐑𝐀𝐆𝐄"]) : 0,
                    NDIFFERENCE = dt.Columns.Contains("‍‬𝐍𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄") == true ? bllBase.Double(AA["‍‬𝐍𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄"]) : 0,
                    NEXCHOBLIGATION = dt.Columns.Contains("𝐍𝐄𝐗𝐂𝐇𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍") == true ? bllBase.Double(AA["𝐍𝐄𝐗𝐂𝐇𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍"]) : 0,
                    NLEDGERPOSTAMOUNT = dt.Columns.Contains("𝐍𝐋𝐄𝐃𝐆𝐄𝐑𝐏𝐎𝐒𝐓𝐀𝐌𝐎𝐔𝐍𝐓") == true ? bllBase.Double(AA["𝐍𝐋𝐄𝐃𝐆𝐄𝐑𝐏𝐎𝐒𝐓𝐀𝐌𝐎𝐔𝐍𝐓"]) : 0,
                    NINCLCHARGE = dt.Columns.Contains("‬𝐍𝐈𝐍𝐂𝐋𝐂𝐇𝐀𝐑𝐆𝐄") == true ? bllBase.Double(AA["‬𝐍𝐈𝐍𝐂𝐋𝐂𝐇𝐀𝐑𝐆𝐄"]) : 0,
                    NINSTDIFFERENCE = dt.Columns.Contains("‌‏‬‬‮‌𝐍𝐈𝐍𝐒𝐓𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄") == true ? bllBase.Double(AA["‌‏‬‬‮‌𝐍𝐈𝐍𝐒𝐓𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄"]) : 0,
                    //Option Added By obligation Report
                    DEXPIRYDATE = BLLConverter.GetDateTime(AA, "𝐃𝐄𝐗𝐏𝐈𝐑𝐘𝐃𝐀𝐓𝐄") ,
                    NEXASTOTAL = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗𝐀𝐒𝐓𝐎𝐓𝐀𝐋") ,
                    NEX_EXASTOTAL = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗_𝐄𝐗𝐀𝐒𝐓𝐎𝐓𝐀𝐋") ,
                    nassignedvalue = BLLConverter.GetDouble(AA, "𝐍𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐕𝐀𝐋𝐔𝐄") ,
                    nex_assignedqty = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗_𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘") ,
                    nexcercisevalue = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗𝐂𝐄𝐑𝐂𝐈𝐒𝐄𝐕𝐀𝐋𝐔𝐄") ,
                    nex_excercisevalue = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗_𝐄𝐗𝐂𝐄𝐑𝐂𝐈𝐒𝐄𝐕𝐀𝐋𝐔𝐄") ,



                }).ToList();
            return oBrokTallyEntity;
        }

        /// <summary>
        /// Reduced mapper for the angle-4 exchange tally that fills only ExchangeName, Settlement
        /// and SortOrder, each from that table's own column names; every other field keeps its
        /// default value.
        /// </summary>
        public List<Model.BrokTallyEntity> FillBrokTallyExtrd(System.Data.DataTable dt)
        {
            List<Model.BrokTallyEntity> oBrokTallyEntity = null;
            if (dt != null)
                oBrokTallyEntity = dt.Rows.Cast<DataRow>().Select(AA => new Model.BrokTallyEntity()
                {
                    ExchangeName = dt.Columns.Contains("‫‫‌‮𝐍𝐀𝐌𝐄") == true ? bllBase.String(AA["‫‫‌‮𝐍𝐀𝐌𝐄"], true) : "",
                    Settlement = dt.Columns.Contains("𝐍𝐒𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Int32(AA["𝐍𝐒𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    SortOrder = dt.Columns.Contains("‮‬‬‪𝐒𝐎𝐑𝐓𝐎𝐑𝐃𝐄𝐑") == true ? bllBase.Int32(AA["‮‬‬‪𝐒𝐎𝐑𝐓𝐎𝐑𝐃𝐄𝐑"]) : 0,
                }).ToList();
            return oBrokTallyEntity;
        }

        /// <summary>
        /// Function for getting DosPrint 
        /// </summary>
        /// <param name="objBrokTallyCriteria"></param>
        /// <returns></returns>
        public Model.clsZipFile getBrokTallyDosFile(Model.BrokTallyCriteria objBrokTallyCriteria)
        {
            // The empty list created here is replaced by FillBrokTally's result, or discarded when
            // the early return fires.
            System.Collections.Generic.List<Model.BrokTallyEntity> LoBrokTally = new System.Collections.Generic.List<Model.BrokTallyEntity>();

            DataTable dt = new DataTable();
            dt = new DAL.dalBrokerageTally(CurrUserObj).VallanTally(objBrokTallyCriteria.TransactionDate, objBrokTallyCriteria.BillFilter, objBrokTallyCriteria.LedgerFilter, objBrokTallyCriteria.BranchFilter, objBrokTallyCriteria.tnAngleselection, objBrokTallyCriteria.tcCashfilter, objBrokTallyCriteria.tcFofilter, objBrokTallyCriteria.tnIncludecustodian);
            // With no rows, the method returns ServerZip.fnZipData of an empty string and no print
            // file is produced.
            if (dt.Rows.Count == 0)
                return ServerZip.fnZipData("");
            LoBrokTally = FillBrokTally(dt);

            // The Ledger printer is configured entirely through properties: output file, copies,
            // year, firm and report mode must all be set before PrintBody runs.
            BLL.DosReports.QweryData.BrokerageDetails.BrokTallyDosPrinting.Ledger convertdosDirectprint = new BLL.DosReports.QweryData.BrokerageDetails.BrokTallyDosPrinting.Ledger(CurrUserObj);
            // The print file name is the caller's FileName with the ".DosPrt" suffix; the same
            // value is zipped at the end.
            convertdosDirectprint.tcOutputfile = objBrokTallyCriteria.FileName  + "‬.DosPrt";
            convertdosDirectprint.tnTotcopies = objBrokTallyCriteria.NoOfCopies;

            //Calling Header
            convertdosDirectprint.gcFinancialyear = CurrUserObj.FinancialYear;
            convertdosDirectprint.gcFirmname = CurrUserObj.CompanyName;
            // Only an exact match with the SUMMARY literal picks summary mode; any other
            // ReportType value, including null, prints the DETAILED layout.
            if (objBrokTallyCriteria.ReportType == "‬SUMMARY")
                convertdosDirectprint.tcReportselect = "‬SUMMARY";
            else
                convertdosDirectprint.tcReportselect = "‏DETAILED";
            // Calling Body
            convertdosDirectprint.PrintBody(LoBrokTally, objBrokTallyCriteria);



            return ServerZip.fnZipData(convertdosDirectprint.tcOutputfile); ;
        }
        /// <summary>
        /// Fetches the exchange list (module type 2, flag 0), sorts it by exchange name in
        /// ascending order, maps it to Model.getExchangemaster and returns it as a one-entry
        /// compressed container.
        /// </summary>
        public Model.clsZipFile getExchObligationDetails()
        {
            #region Extraction From Server
            try
            {
                // objbllcommon is created but the mapping below calls the static
                // bllCommon.FillgetExchangemasterSC.
                System.Data.DataSet ds = null;
                BLL.bllCommon objbllcommon = new bllCommon();
                int tnModuleType = 2;
                int tnflag = 0;
                ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(tnflag, tnModuleType);
                DataTable dt = new DataTable();                               // for preparing DataTable according to selector
                ds.Tables[0].DefaultView.Sort = "‮‬‬‬𝐄𝐗𝐂𝐇𝐍𝐀𝐌𝐄 asc";                                   // By this line, sorting is done according to EXCHNAME in ascending order
                dt = ds.Tables[0].DefaultView.ToTable();                      // ds.Tables[0] => returns only the 1st table,  DefaultView-> to perform sorting,  ToTable is used to Create a DataTable

                List<Model.getExchangemaster> objgetExchangemaster = bllCommon.FillgetExchangemasterSC(dt);

                List<Model.ListContainer> container = new List<Model.ListContainer>();
                container = Compressor.AddCollection(Compressor.ExeByte<List<Model.getExchangemaster>>(objgetExchangemaster));

                return Compressor.Execute<List<Model.ListContainer>>(container);
            }
            catch (Exception ex)
            {
                // Any exception from the DAL, the sort or the mapping is rethrown to the caller,
                // so no partial result is returned.
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Replaces every case-sensitive occurrence of tcOldValue in tcSource. A null tcSource
        /// throws NullReferenceException, and an empty tcOldValue throws ArgumentException from
        /// string.Replace.
        /// </summary>
        private string ReplaceFilter(string tcSource, string tcOldValue, string tcNewValue)
        {
            string result = "";
            result = tcSource.Replace(tcOldValue, tcNewValue);
            return result;
        }
        /// <summary>
        /// Rewrites a cash or F&amp;O filter for the ledger-posting query through four chained
        /// Replace calls applied left to right. Each call replaces all occurrences, and a filter
        /// that contains none of the four search strings comes back unchanged.
        /// </summary>
        private string ToLedgerPostFilter(string tcFilter)
        {
            return tcFilter.Replace("‌𝐃𝐂𝐑.", "‬𝐃𝐁.").Replace("‮𝐓𝐗𝐍𝐅", "𝐓𝐗𝐍𝐋").Replace("‍𝐃𝐂𝐑𝐁𝐚𝐥𝐚𝐧𝐜𝐞", "𝐃𝐁𝐁𝐚𝐥𝐚𝐧𝐜𝐞").Replace("‪𝐂𝐂𝐑𝐁𝐚𝐥𝐚𝐧𝐜𝐞", "‫𝐂𝐁𝐁𝐚𝐥𝐚𝐧𝐜𝐞");
        }

        /// <summary>
        /// Logs option history, fetches two DataSets from the DAL, and turns each table into a
        /// chunked, compressed Model list. A list of tags is appended as the last container entry.
        /// The tags are in the same order as the data entries, so tag i describes container entry
        /// i.
        /// </summary>
        public Model.clsZipFile getExchObligationData(System.Collections.Generic.List<string> loExchange, System.Collections.Generic.List<string> loSegmentPermitted,
                                     System.Collections.Generic.List<string> loExchangeOperation,
                                     DateTime tdStartDate, DateTime tdEndDate, int tnIncludeCustodian, int tnTransactiontype, System.Collections.Generic.List<string> WapOperation)
        {
            #region Extraction From Server
            try
            {
                // Control and form names recorded with option ID 306 before the data query, so the
                // history entry is written even if extraction fails.
                string controlName = "‫‏‮‪‪𝐁𝐭𝐧_𝐆𝐨", formName = "‭‍𝐅𝐦𝐃𝐁_𝐄𝐗𝐂𝐇𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍";
                string tcOptionName = "‏‬‎‌‭‬EXCHANGE‏‎‪‭‫‎‏⁦‪‫‭‏‏‮‌‮🅾🅱🅻🅸🅶🅰🆃🅸🅾🅽‮⁩⁩‍";

                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(controlName, formName, 306, tcOptionName, "", "", 0, true, 1);
                string tcReturnError = string.Empty;
                string tcWhlcaption = string.Empty;
                List<Model.ListContainer> container = new List<Model.ListContainer>();
                System.Data.DataSet ds1 = new System.Data.DataSet();
                System.Data.DataSet ds2 = new System.Data.DataSet();
                System.Collections.Generic.List<string> lcTableInfo = new System.Collections.Generic.List<string>();
                // ds2 is filled through the DAL out parameter; the empty DataSet assigned to it
                // above is replaced.
                ds1 = new DAL.dalBrokerageTally(CurrUserObj).getExchObligationData(loExchange, loSegmentPermitted,
                    loExchangeOperation, tdStartDate, tdEndDate, tnIncludeCustodian, out ds2, tnTransactiontype, WapOperation);

                foreach (System.Data.DataTable dt in ds1.Tables)  // This forech loop is creating model object from the data table contain inside dataset obj
                {
                    // Characters 7-8 of the table name hold the segment type, so each table name
                    // must be at least 10 characters long or the Substring calls throw
                    // ArgumentOutOfRangeException. For example, if characters 7-8 are "DR", the
                    // table is mapped as futures-style rows.
                    string lcSegmentType = dt.TableName.ToString().Substring(7, 2).Replace("‭​ ", "").Trim();
                    string lcSegmentOperation = dt.TableName.ToString().Substring(9, 1).Replace("‭​ ", "").Trim();

                    // "DR" tables go to FillExchFutObligation and are tagged "DR"; every other
                    // table, whatever its type letters, goes to FillExchObligation and is tagged
                    // "CR".
                    if (lcSegmentType == "DR")
                    {
                        lcTableInfo.Add("DR");
                        var objExchObligation = FillExchFutObligation(dt);
                        // The list is split with a chunk size of 30000, each chunk is serialized
                        // by SerializeLargeData into a clsZipFile, and that list of zip parts is
                        // serialized again with ExeByte into one container entry.
                        var objChunks = Compressor.SplitIntoChunks<Model.ExchFutObligation>(objExchObligation, 30000);
                        var compresseddataSlots = Compressor.SerializeLargeData<System.Collections.Generic.List<Model.ExchFutObligation>>(ref objChunks);
                        container.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte<List<Model.clsZipFile>>(compresseddataSlots) });
                    }
                    else
                    {
                        lcTableInfo.Add("CR");
                        var objExchObligation = FillExchObligation(dt);
                        var objChunks = Compressor.SplitIntoChunks<Model.ExchObligation>(objExchObligation, 30000);
                        var compresseddataSlots = Compressor.SerializeLargeData<System.Collections.Generic.List<Model.ExchObligation>>(ref objChunks);
                        container.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte<List<Model.clsZipFile>>(compresseddataSlots) });
                    }

                }

                // Only "DR" tables from ds2 are used, and each is tagged "F_PR". A ds2 table of
                // any other type is skipped and gets no tag, which keeps the tags aligned with the
                // container entries.
                foreach (System.Data.DataTable dt in ds2.Tables)  // This forech loop is creating model object from the data table contain inside dataset obj
                {
                    string lcSegmentType = dt.TableName.ToString().Substring(7, 2).Replace("‭​ ", "").Trim();
                    string lcSegmentOperation = dt.TableName.ToString().Substring(9, 1).Replace("‭​ ", "").Trim();

                    if (lcSegmentType == "DR")
                    {
                        lcTableInfo.Add("F_PR");
                        var objExchObligation = FillExchFutObligation(dt);
                        var objChunks = Compressor.SplitIntoChunks<Model.ExchFutObligation>(objExchObligation, 30000);
                        var compresseddataSlots = Compressor.SerializeLargeData<System.Collections.Generic.List<Model.ExchFutObligation>>(ref objChunks);
                        container.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte<List<Model.clsZipFile>>(compresseddataSlots) });
                    }
                }
                // For table info
                container.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte<List<string>>(lcTableInfo) });



                return Compressor.Execute<List<Model.ListContainer>>(container);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// Maps a non-futures obligation table to Model.ExchObligation. TABLENAME comes from
        /// table-name characters 3-6 and EXCHOPERATION from characters 7-8, each with a fixed
        /// character sequence removed and the result trimmed. Most columns default to "" or 0 when
        /// absent.
        /// </summary>
        public List<Model.ExchObligation> FillExchObligation(System.Data.DataTable dt)
        {
            // The table name is read here, before the null check below, so this line requires a
            // non-null table with a name long enough for Substring(7, 2).
            string lcExchOperation = dt.TableName.ToString().Substring(7, 2).Replace("‭​ ", "").Trim();
            List<Model.ExchObligation> oExchObligation = null;
            try
            {
                if (dt != null)
                {
                    oExchObligation = dt.Rows.Cast<DataRow>().Select(AA => new Model.ExchObligation()
                    {
                        TABLENAME = dt.TableName.ToString().Substring(3, 4).Replace("‭​ ", "").Trim(),
                        EXCHOPERATION = lcExchOperation,
                        EXCHCODE = dt.Columns.Contains("‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                        BOOKTYPECODE = dt.Columns.Contains("‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"], true) : "",
                        BOOKTYPE = dt.Columns.Contains("𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                        SETTLEMENT = dt.Columns.Contains("𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Double(AA["𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                        TRANSACTIONDATE = bllBase.DateTime(AA["‪‏‫𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐢𝐨𝐧𝐝𝐚𝐭𝐞"]),
                        CCLIENTCODE = dt.Columns.Contains("𝐜𝐥𝐢𝐞𝐧𝐭𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐜𝐥𝐢𝐞𝐧𝐭𝐜𝐨𝐝𝐞"], true) : "",
                        CCLIENTNAME = dt.Columns.Contains("‏‮‏𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["‏‮‏𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞"], true) : "",
                        SCRIPCODE = dt.Columns.Contains("‌𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞") == true ? bllBase.StringWithoutTrim(AA["‌𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞"], true) : "",
                        SCRIPNAME = dt.Columns.Contains("𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞"], true) : "",
                        DRQUANTITY = dt.Columns.Contains("DRQUANTITY") == true ? bllBase.Double(AA["DRQUANTITY"]) : 0,
                        DRVALUE = dt.Columns.Contains("DRVALUE") == true ? bllBase.Double(AA["DRVALUE"]) : 0,
                        FINALDRVALUE = dt.Columns.Contains("FINALDRVALUE") == true ? bllBase.Double(AA["FINALDRVALUE"]) : 0,
                        CRQUANTITY = dt.Columns.Contains("CRQUANTITY") == true ? bllBase.Double(AA["CRQUANTITY"]) : 0,
                        CRVALUE = dt.Columns.Contains("CRVALUE") == true ? bllBase.Double(AA["CRVALUE"]) : 0,
                        FINALCRVALUE = dt.Columns.Contains("FINALCRVALUE") == true ? bllBase.Double(AA["FINALCRVALUE"]) : 0,
                        OUTSTANDINGQTY = dt.Columns.Contains("OUTSTANDINGQTY") == true ? bllBase.Double(AA["OUTSTANDINGQTY"]) : 0,
                        HAVALARATE = dt.Columns.Contains("HAVALARATE") == true ? bllBase.Double(AA["HAVALARATE"]) : 0,
                        NETVALUE_AT_STDRATE = dt.Columns.Contains("NETVALUE_AT_STDRATE") == true ? bllBase.Double(AA["NETVALUE_AT_STDRATE"]) : 0,
                        BALANCEQTY = dt.Columns.Contains("BALANCEQTY") == true ? bllBase.Double(AA["BALANCEQTY"]) : 0,
                        NETVALUE = dt.Columns.Contains("NETVALUE") == true ? bllBase.Double(AA["NETVALUE"]) : 0,
                        FINALNETVALUE = dt.Columns.Contains("FINALNETVALUE") == true ? bllBase.Double(AA["FINALNETVALUE"]) : 0,
                        STANDARDDIFF = dt.Columns.Contains("STANDARDDIFF") == true ? bllBase.Double(AA["STANDARDDIFF"]) : 0,
                        NETPAYREC = dt.Columns.Contains("NETPAYREC") == true ? bllBase.Double(AA["NETPAYREC"]) : 0,
                        FINALNETPAYREC = dt.Columns.Contains("FINALNETPAYREC") == true ? bllBase.Double(AA["FINALNETPAYREC"]) : 0,
                        EXOBLIGATION = dt.Columns.Contains("𝐍𝐄𝐗𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍") == true ? bllBase.Double(AA["𝐍𝐄𝐗𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍"]) : 0,
                        ERROR = dt.Columns.Contains("‌‍𝐍𝐄𝐑𝐑𝐎𝐑") == true ? bllBase.Double(AA["‌‍𝐍𝐄𝐑𝐑𝐎𝐑"]) : 0,
                        CFAMILY = dt.Columns.Contains("‫‍‬𝐟𝐚𝐦𝐢𝐥𝐲") == true ? bllBase.String(AA["‫‍‬𝐟𝐚𝐦𝐢𝐥𝐲"], true) : "",
                        CBRANCHCODE = dt.Columns.Contains("𝐛𝐫𝐚𝐧𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐛𝐫𝐚𝐧𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                        CSUBFAMILY = dt.Columns.Contains("‎𝐬𝐮𝐛𝐟𝐚𝐦𝐢𝐥𝐲") == true ? bllBase.String(AA["‎𝐬𝐮𝐛𝐟𝐚𝐦𝐢𝐥𝐲"], true) : "",
                        CDEALERCODE = dt.Columns.Contains("‮𝐝𝐞𝐚𝐥𝐞𝐫𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‮𝐝𝐞𝐚𝐥𝐞𝐫𝐜𝐨𝐝𝐞"], true) : "",
                        CTEAMLEADER = dt.Columns.Contains("𝐭𝐞𝐚𝐦𝐥𝐞𝐚𝐝𝐞𝐫") == true ? bllBase.String(AA["𝐭𝐞𝐚𝐦𝐥𝐞𝐚𝐝𝐞𝐫"], true) : "",
                        CINTRODUCERCODE = dt.Columns.Contains("‌‬𝐢𝐧𝐭𝐫𝐨𝐝𝐮𝐜𝐞𝐫𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‌‬𝐢𝐧𝐭𝐫𝐨𝐝𝐮𝐜𝐞𝐫𝐜𝐨𝐝𝐞"], true) : "",
                        CRELATIONSHIPCODE = dt.Columns.Contains("𝐫𝐞𝐥𝐚𝐭𝐢𝐨𝐧𝐬𝐡𝐢𝐩𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐫𝐞𝐥𝐚𝐭𝐢𝐨𝐧𝐬𝐡𝐢𝐩𝐜𝐨𝐝𝐞"], true) : "",
                        NCLIENTPURCHASE = dt.Columns.Contains("NCLIENTPURCHASE") == true ? bllBase.Double(AA["NCLIENTPURCHASE"]) : 0,
                        NCLIENTSALESVALUE = dt.Columns.Contains("NCLIENTSALESVALUE") == true ? bllBase.Double(AA["NCLIENTSALESVALUE"]) : 0,
                        NEXPURCHASE = dt.Columns.Contains("NEXPURCHASE") == true ? bllBase.Double(AA["NEXPURCHASE"]) : 0,
                        NEXSALES = dt.Columns.Contains("NEXSALES") == true ? bllBase.Double(AA["NEXSALES"]) : 0,
                        NDIFFERENCE = dt.Columns.Contains("‍‬𝐍𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄") == true ? bllBase.Double(AA["‍‬𝐍𝐃𝐈𝐅𝐅𝐄𝐑𝐄𝐍𝐂𝐄"]) : 0,
                        NOURHDDRQTY = dt.Columns.Contains("NOURHDDRQTY") == true ? bllBase.Double(AA["NOURHDDRQTY"]) : 0,
                        NOURCUSTDRQTY = dt.Columns.Contains("NOURCUSTDRQTY") == true ? bllBase.Double(AA["NOURCUSTDRQTY"]) : 0,
                        NOURHDCRQTY = dt.Columns.Contains("NOURHDCRQTY") == true ? bllBase.Double(AA["NOURHDCRQTY"]) : 0,
                        NOURCUSTCRQTY = dt.Columns.Contains("NOURCUSTCRQTY") == true ? bllBase.Double(AA["NOURCUSTCRQTY"]) : 0,
                        NEXHDDRQTY = dt.Columns.Contains("NEXHDDRQTY") == true ? bllBase.Double(AA["NEXHDDRQTY"]) : 0,
                        NEXCUSTDRQTY = dt.Columns.Contains("NEXCUSTDRQTY") == true ? bllBase.Double(AA["NEXCUSTDRQTY"]) : 0,
                        NEXHDCRQTY = dt.Columns.Contains("NEXHDCRQTY") == true ? bllBase.Double(AA["NEXHDCRQTY"]) : 0,
                        NEXCUSTCRQTY = dt.Columns.Contains("NEXCUSTCRQTY") == true ? bllBase.Double(AA["NEXCUSTCRQTY"]) : 0,
                        NQTYERROR = dt.Columns.Contains("NQTYERROR") == true ? bllBase.Double(AA["NQTYERROR"]) : 0,
                        cBsecode = dt.Columns.Contains("cBsecode") == true ? bllBase.String(AA["cBsecode"], true) : "",
                        cNseseries = dt.Columns.Contains("cNseseries") == true ? bllBase.String(AA["cNseseries"], true) : "",
                        cNseSymbol = dt.Columns.Contains("cNseSymbol") == true ? bllBase.String(AA["cNseSymbol"], true) : ""
                    }).ToList();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oExchObligation;
        }

        /// <summary>
        /// Maps a "DR" obligation table to Model.ExchFutObligation, using BLLConverter helpers for
        /// almost every field. TABLENAME and EXCHOPERATION come from the table name in the same way
        /// as FillExchObligation. Only the transaction date and scrip code are read through the raw
        /// row indexer, so those two columns must exist.
        /// </summary>
        public List<Model.ExchFutObligation> FillExchFutObligation(System.Data.DataTable dt)
        {
            string lcExchOperation = dt.TableName.ToString().Substring(7, 2).Replace("‭​ ", "").Trim();
            List<Model.ExchFutObligation> oExchObligation = null;
            try
            {
                if (dt != null)
                {
                    oExchObligation = dt.Rows.Cast<DataRow>().Select(AA => new Model.ExchFutObligation()
                    {
                        TABLENAME = dt.TableName.ToString().Substring(3, 4).Replace("‭​ ", "").Trim(),
                        EXCHOPERATION = lcExchOperation,
                        EXCHCODE = BLLConverter.GetString(AA, "‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"),
                        BOOKTYPECODE = BLLConverter.GetString(AA, "‭‪‪‪‪‎𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞𝐜𝐨𝐝𝐞"),
                        BOOKTYPE = BLLConverter.GetString(AA, "𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"),
                        SETTLEMENT = BLLConverter.GetDouble(AA, "𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"),
                        TRANSACTIONDATE = bllBase.DateTime(AA["𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐢𝐨𝐧𝐝𝐚𝐭𝐞"]),
                        CLIENTCODE = BLLConverter.GetString(AA, "𝐜𝐥𝐢𝐞𝐧𝐭𝐜𝐨𝐝𝐞"),
                        CLIENTNAME = BLLConverter.GetString(AA, "𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞"),
                        OPERATION = BLLConverter.GetString(AA, "𝐨𝐩𝐞𝐫𝐚𝐭𝐢𝐨𝐧"),
                        BRANCHCODE = BLLConverter.GetString(AA, "𝐛𝐫𝐚𝐧𝐜𝐡𝐜𝐨𝐝𝐞"),
                        TERMCODE = BLLConverter.GetString(AA, "‏𝐭𝐞𝐫𝐦𝐜𝐨𝐝𝐞"),
                        TEAMLEADER = BLLConverter.GetString(AA, "𝐭𝐞𝐚𝐦𝐥𝐞𝐚𝐝𝐞𝐫"),
                        FAMILY = BLLConverter.GetString(AA, "‫‍‬𝐟𝐚𝐦𝐢𝐥𝐲"),
                        DEALERCODE = BLLConverter.GetString(AA, "‮𝐝𝐞𝐚𝐥𝐞𝐫𝐜𝐨𝐝𝐞"),
                        INTRODUCERCODE = BLLConverter.GetString(AA, "‌‬𝐢𝐧𝐭𝐫𝐨𝐝𝐮𝐜𝐞𝐫𝐜𝐨𝐝𝐞"),
                        RELATIONSHIPCODE = BLLConverter.GetString(AA, "𝐫𝐞𝐥𝐚𝐭𝐢𝐨𝐧𝐬𝐡𝐢𝐩𝐜𝐨𝐝𝐞"),
                        SUBFAMILY = BLLConverter.GetString(AA, "‎𝐬𝐮𝐛𝐟𝐚𝐦𝐢𝐥𝐲"),

                        SCRIPCODE = bllBase.StringWithoutTrim(AA["𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞"], true),
                        SCRIPNAME = BLLConverter.GetString(AA, "𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞"),
                        STRIKEPRICE = BLLConverter.GetDouble(AA, "‬‏‍‭‪‫‮𝐬𝐭𝐫𝐢𝐤𝐞𝐩𝐫𝐢𝐜𝐞"),
                        OPTIONTYPE = BLLConverter.GetString(AA, "‍‎‎𝐨𝐩𝐭𝐢𝐨𝐧𝐭𝐲𝐩𝐞"),
                        SYMBOL = BLLConverter.GetString(AA, "𝐒𝐲𝐦𝐛𝐨𝐥"),
                        BASEUNIT = BLLConverter.GetDouble(AA, "𝐁𝐚𝐬𝐞𝐔𝐧𝐢𝐭"),
                        UNITOFTRADING = BLLConverter.GetString(AA, "𝐔𝐧𝐢𝐭𝐎𝐟𝐓𝐫𝐚𝐝𝐢𝐧𝐠"),
                        UNITOFMEASUREMENT = BLLConverter.GetString(AA, "𝐔𝐧𝐢𝐭𝐎𝐟𝐌𝐞𝐚𝐬𝐮𝐫𝐞𝐦𝐞𝐧𝐭"),
                        GENERALNUMERATOR = BLLConverter.GetDouble(AA, "𝐆𝐞𝐧𝐞𝐫𝐚𝐥𝐍𝐮𝐦𝐞𝐫𝐚𝐭𝐨𝐫"),
                        GENERALDENOMINATOR = BLLConverter.GetDouble(AA, "𝐆𝐞𝐧𝐞𝐫𝐚𝐥𝐃𝐞𝐧𝐨𝐦𝐢𝐧𝐚𝐭𝐨𝐫"),
                        PRICENUMERATOR = BLLConverter.GetDouble(AA, "‏𝐏𝐫𝐢𝐜𝐞𝐍𝐮𝐦𝐞𝐫𝐚𝐭𝐨𝐫"),
                        PRICEDENOMINATOR = BLLConverter.GetDouble(AA, "𝐏𝐫𝐢𝐜𝐞𝐃𝐞𝐧𝐨𝐦𝐢𝐧𝐚𝐭𝐨𝐫"),
                        TRADEABLELOT = BLLConverter.GetDouble(AA, "𝐓𝐫𝐚𝐝𝐞𝐚𝐛𝐥𝐞𝐋𝐨𝐭"),
                        BFLONGQTY = BLLConverter.GetDouble(AA, "‎‏𝐁𝐅𝐋𝐎𝐍𝐆𝐐𝐓𝐘"),
                        EXBFLONGQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐁𝐅𝐋𝐎𝐍𝐆𝐐𝐓𝐘"),
                        BFLONGVALUE = BLLConverter.GetDouble(AA, "𝐁𝐅𝐋𝐎𝐍𝐆𝐕𝐀𝐋𝐔𝐄"),
                        EXBFLONGVALUE = BLLConverter.GetDouble(AA, "𝐄𝐗𝐁𝐅𝐋𝐎𝐍𝐆𝐕𝐀𝐋𝐔𝐄"),
                        BFSHORTQTY = BLLConverter.GetDouble(AA, "𝐁𝐅𝐒𝐇𝐎𝐑𝐓𝐐𝐓𝐘"),
                        EXBFSHORTQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐁𝐅𝐒𝐇𝐎𝐑𝐓𝐐𝐓𝐘"),
                        BFSHORTVALUE = BLLConverter.GetDouble(AA, "𝐁𝐅𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋𝐔𝐄"),
                        EXBFSHORTVALUE = BLLConverter.GetDouble(AA, "‌𝐄𝐗𝐁𝐅𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋𝐔𝐄"),
                        DAYLONGQTY = BLLConverter.GetDouble(AA, "𝐃𝐀𝐘𝐋𝐎𝐍𝐆𝐐𝐓𝐘"),
                        EXDAYLONGQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐃𝐀𝐘𝐋𝐎𝐍𝐆𝐐𝐓𝐘"),
                        DAYLONGVALUE = BLLConverter.GetDouble(AA, "𝐃𝐀𝐘𝐋𝐎𝐍𝐆𝐕𝐀𝐋𝐔𝐄"),
                        EXDAYLONGVALUE = BLLConverter.GetDouble(AA, "𝐄𝐗𝐃𝐀𝐘𝐋𝐎𝐍𝐆𝐕𝐀𝐋𝐔𝐄"),
                        DAYSHORTQTY = BLLConverter.GetDouble(AA, "‬𝐃𝐀𝐘𝐒𝐇𝐎𝐑𝐓𝐐𝐓𝐘"),
                        EXDAYSHORTQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐃𝐀𝐘𝐒𝐇𝐎𝐑𝐓𝐐𝐓𝐘"),
                        DAYSHORTVALUE = BLLConverter.GetDouble(AA, "𝐃𝐀𝐘𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋𝐔𝐄"),
                        EXDAYSHORTVALUE = BLLConverter.GetDouble(AA, "𝐄𝐗𝐃𝐀𝐘𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋𝐔𝐄"),
                        EXCERCISEDQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐂𝐄𝐑𝐂𝐈𝐒𝐄𝐃𝐐𝐓𝐘"),
                        EX_EXCERCISEDQTY = BLLConverter.GetDouble(AA, "𝐄𝐗𝐄𝐗𝐂𝐄𝐑𝐂𝐈𝐒𝐄𝐃𝐐𝐓𝐘"),
                        ASSIGNEDQTY = BLLConverter.GetDouble(AA, "𝐍𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘"),
                        EX_ASSIGNEDQTY = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗_𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘"),
                        ERRORRECORD = BLLConverter.GetDouble(AA, "𝐄𝐫𝐫𝐨𝐫𝐑𝐞𝐜𝐨𝐫𝐝"),
                        NNETPREMIUM = BLLConverter.GetDouble(AA, "𝐍𝐍𝐄𝐓𝐏𝐑𝐄𝐌𝐈𝐔𝐌"),
                        NEXNETPREMIUM = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗𝐍𝐄𝐓𝐏𝐑𝐄𝐌𝐈𝐔𝐌"),
                        NPREMDIFF = BLLConverter.GetDouble(AA, "𝐍𝐏𝐑𝐄𝐌𝐃𝐈𝐅𝐅"),
                        NDAYMTM = BLLConverter.GetDouble(AA, "𝐍𝐃𝐀𝐘𝐌𝐓𝐌"),
                        NEXDAYMTM = BLLConverter.GetDouble(AA, "𝐍𝐄𝐗𝐃𝐀𝐘𝐌𝐓𝐌"),
                        NMTMDIFF = BLLConverter.GetDouble(AA, "𝐍𝐌𝐓𝐌𝐃𝐈𝐅𝐅"),
                        dExpirydate = BLLConverter.GetDateTime(AA, "𝐝𝐄𝐱𝐩𝐢𝐫𝐲𝐝𝐚𝐭𝐞"),
                        nExcercisedvalue = BLLConverter.GetDouble(AA, "𝐧𝐄𝐱𝐜𝐞𝐫𝐜𝐢𝐬𝐞𝐝𝐯𝐚𝐥𝐮𝐞"),
                        nEx_Excercisedvalue = BLLConverter.GetDouble(AA, "𝐧𝐄𝐱_𝐄𝐱𝐜𝐞𝐫𝐜𝐢𝐬𝐞𝐝𝐯𝐚𝐥𝐮𝐞"),
                        nAssignedvalue = BLLConverter.GetDouble(AA, "𝐧𝐀𝐬𝐬𝐢𝐠𝐧𝐞𝐝𝐯𝐚𝐥𝐮𝐞"),
                        nEx_Assignedvalue = BLLConverter.GetDouble(AA, "𝐧𝐄𝐱_𝐀𝐬𝐬𝐢𝐠𝐧𝐞𝐝𝐯𝐚𝐥𝐮𝐞"),
                        nExastotal = BLLConverter.GetDouble(AA, "‍𝐧𝐄𝐱𝐚𝐬𝐭𝐨𝐭𝐚𝐥"),
                        nEx_Exastotal = BLLConverter.GetDouble(AA, "‫𝐧𝐄𝐱_𝐄𝐱𝐚𝐬𝐭𝐨𝐭𝐚𝐥"),
                        CEXCHANGEOPERATION = BLLConverter.GetString(AA, "𝐨𝐩𝐞𝐫𝐚𝐭𝐢𝐨𝐧"),
                        NBFLONGVAL = BLLConverter.GetDouble(AA, "𝐍𝐁𝐅𝐋𝐎𝐍𝐆𝐕𝐀𝐋"),
                        NBFSHORTVAL = BLLConverter.GetDouble(AA, "‮‎‌𝐍𝐁𝐅𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋"),
                        NDAYLONGVAL = BLLConverter.GetDouble(AA, "𝐍𝐃𝐀𝐘𝐋𝐎𝐍𝐆𝐕𝐀𝐋"),
                        NDAYSHORTVAL = BLLConverter.GetDouble(AA, "‭𝐍𝐃𝐀𝐘𝐒𝐇𝐎𝐑𝐓𝐕𝐀𝐋")
                    }).ToList();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oExchObligation;
        }

        /// <summary>
        /// Maps a combined obligation table to Model.ExchCombObligation. It takes TABLENAME from
        /// characters 3-6, EXCHOPERATION from characters 7-8 and SEGMENTPERMITTED from character 9
        /// of the table name, so the name needs at least 10 characters. Missing optional columns
        /// default to "" or 0.
        /// </summary>
        public List<Model.ExchCombObligation> FillCombExchObligation(System.Data.DataTable dt)
        {
            string lcExchOperation = dt.TableName.ToString().Substring(7, 2).Replace("‭​ ", "").Trim();
            string lcSegmentPermitted = dt.TableName.ToString().Substring(9, 1).Replace("‭​ ", "").Trim();
            List<Model.ExchCombObligation> oExchObligation = null;

            if (dt != null)
            {
                oExchObligation = dt.Rows.Cast<DataRow>().Select(AA => new Model.ExchCombObligation()
                {
                    TABLENAME = dt.TableName.ToString().Substring(3, 4).Replace("‭​ ", "").Trim(),
                    EXCHOPERATION = lcExchOperation,
                    SEGMENTPERMITTED = lcSegmentPermitted,
                    EXCHCODE = dt.Columns.Contains("‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‬‮‮‪‫‏‎𝐞𝐱𝐜𝐡𝐜𝐨𝐝𝐞"], true) : "",
                    BOOKTYPE = dt.Columns.Contains("𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞") == true ? bllBase.String(AA["𝐛𝐨𝐨𝐤𝐭𝐲𝐩𝐞"], true) : "",
                    SETTLEMENT = dt.Columns.Contains("𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭") == true ? bllBase.Double(AA["𝐬𝐞𝐭𝐭𝐥𝐞𝐦𝐞𝐧𝐭"]) : 0,
                    TRANSACTIONDATE = bllBase.DateTime(AA["‪‏‫𝐭𝐫𝐚𝐧𝐬𝐚𝐜𝐭𝐢𝐨𝐧𝐝𝐚𝐭𝐞"]),
                    CLIENTCODE = dt.Columns.Contains("𝐜𝐥𝐢𝐞𝐧𝐭𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["𝐜𝐥𝐢𝐞𝐧𝐭𝐜𝐨𝐝𝐞"], true) : "",
                    CLIENTNAME = dt.Columns.Contains("‏‮‏𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["‏‮‏𝐜𝐥𝐢𝐞𝐧𝐭𝐧𝐚𝐦𝐞"], true) : "",
                    SCRIPCODE = dt.Columns.Contains("‌𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞") == true ? bllBase.String(AA["‌𝐬𝐜𝐫𝐢𝐩𝐜𝐨𝐝𝐞"], true) : "",
                    SCRIPNAME = dt.Columns.Contains("𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞") == true ? bllBase.String(AA["𝐬𝐜𝐫𝐢𝐩𝐧𝐚𝐦𝐞"], true) : "",
                    ASSIGNEDQTY = dt.Columns.Contains("𝐍𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘") == true ? bllBase.Double(AA["𝐍𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘"]) : 0,
                    EX_ASSIGNEDQTY = dt.Columns.Contains("𝐍𝐄𝐗_𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘") == true ? bllBase.Double(AA["𝐍𝐄𝐗_𝐀𝐒𝐒𝐈𝐆𝐍𝐄𝐃𝐐𝐓𝐘"]) : 0,
                    ERRORRECORD = dt.Columns.Contains("𝐄𝐫𝐫𝐨𝐫𝐑𝐞𝐜𝐨𝐫𝐝") == true ? bllBase.Double(AA["𝐄𝐫𝐫𝐨𝐫𝐑𝐞𝐜𝐨𝐫𝐝"]) : 0,
                    EXOBLIGATION = dt.Columns.Contains("𝐍𝐄𝐗𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍") == true ? bllBase.Double(AA["𝐍𝐄𝐗𝐎𝐁𝐋𝐈𝐆𝐀𝐓𝐈𝐎𝐍"]) : 0,
                    ERROR = dt.Columns.Contains("‌‍𝐍𝐄𝐑𝐑𝐎𝐑") == true ? bllBase.Double(AA["‌‍𝐍𝐄𝐑𝐑𝐎𝐑"]) : 0
                }).ToList();
            }
            return oExchObligation;
        }
        #region QweryDataAllOption
        /// <summary>
        /// Fetches the same two obligation DataSets as getExchObligationData, then either writes
        /// ds1 as XML with schema (file type 3) or prints ds1 through the DosExchangeObligation
        /// Ledger, and returns the zipped result. p_OutputType is always set to an empty string.
        /// </summary>
        public Model.clsZipFile GetDosExchangeObligation(System.Collections.Generic.List<string> loExchange, System.Collections.Generic.List<string> loSegmentPermitted,
                                     System.Collections.Generic.List<string> loExchangeOperation,
                                     DateTime tdStartDate, DateTime tdEndDate, string tcfilename, int tncopies, int tnFileType, int tnIncludeCustodian,
                                     out string p_OutputType, int tnTransactiontype, System.Collections.Generic.List<string> WapOperation = null)
        {
            p_OutputType = "";
            List<Model.ListContainer> container = new List<Model.ListContainer>();
            System.Data.DataSet ds1 = new System.Data.DataSet();
            System.Data.DataSet ds2 = new System.Data.DataSet();
            ds1 = new DAL.dalBrokerageTally(CurrUserObj).getExchObligationData(loExchange, loSegmentPermitted,
                loExchangeOperation, tdStartDate, tdEndDate, tnIncludeCustodian, out ds2, tnTransactiontype, WapOperation);

            // File type 3 bypasses the printer entirely; the XML goes into the download folder,
            // and the generated name, without extension, is what gets zipped.
            if (tnFileType == 3)
            {
                //Converting the data to XML 
                string lcPath = string.Format("‪DownloadFiles/{0}", bllBase.getDownloadPath("", false));
                string tcFileName = bllBase.getFileName();
                ds1.WriteXml(lcPath + "‬/" + tcFileName + ".xml", XmlWriteMode.WriteSchema);
                return ServerZip.fnZipData(tcFileName); ;
            }
            else
            {
                DosExchangeObligation.Ledger convertdosDirectprint = new DosExchangeObligation.Ledger(CurrUserObj);
                // Print mode by file type: 0 selects cheque print, 1 selects invoice, and any
                // other value except 3 selects regular print; for example, 2 gives
                // DosRegularPrint.
                convertdosDirectprint.tcReportselect = tnFileType == 0 ? "‪DosChequePrint" : (tnFileType == 1 ? "‫DosInvoice" : "‬DosRegularPrint");
                // A null, empty or whitespace-only tcfilename falls back to a generated name;
                // ".DosPrt" is appended in both cases, and the same value is zipped on return.
                convertdosDirectprint.tcOutputfile = (string.IsNullOrWhiteSpace(tcfilename) ? bllBase.getFileName() : tcfilename) + "‬.DosPrt";
                convertdosDirectprint.tnTotcopies = tncopies;
                // tnEntireexchange is fixed at 0 on every print call.
                convertdosDirectprint.tnEntireexchange = 0;
                convertdosDirectprint.gcFinancialyear = CurrUserObj.FinancialYear;
                convertdosDirectprint.gcFirmname = CurrUserObj.CompanyName;
                // Only ds1 is passed to the printer.
                convertdosDirectprint.PrintBody(ds1);

                return ServerZip.fnZipData(convertdosDirectprint.tcOutputfile);
            }
        }
        #endregion
    }
}
