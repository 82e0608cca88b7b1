/*
 * Reads client risk and stock limit figures and bank book entries as DataTables, maps each row
 * onto model objects, and returns the objects packed by Compressor as a zip file model. The public
 * getStockLimitDetails first looks for a local RISK0000.xml in the download folder and only
 * queries dalStockLimit when that file is absent. The record set tag from the DAL then picks one
 * of two row mappers. The date-range getInspBookofAccounts also writes the raw table to XML on a
 * background thread, named after the archive it returns. ExportInspBookofAccounts has the DAL
 * write a spreadsheet under the download folder, and IsWithinFolder rejects any account-derived
 * path that resolves outside that folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.IO;

namespace BLL
{
    /// <summary>
    /// Holds the current user and passes it to each dalStockLimit it creates, one new DAL object
    /// for each public call, so calls share no DAL state.
    /// </summary>
    public class bllStockLimit : BLL.BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and handed unchanged to every dalStockLimit constructed
        /// here.
        /// </summary>
        Model.modUser CurrUserObj;
         
        /// <summary>
        /// Stores the user object as given. A null user is not checked here and reaches the DAL as
        /// null.
        /// </summary>
        public bllStockLimit(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }        

        /// <summary>
        /// Returns risk rows for tdTransactionDate as a zip model. tcXmlFileName receives the DAL's
        /// XML file name, or stays empty when the local RISK0000.xml is used. blkotak is copied
        /// into every row, but only on the "NEW" mapping path.
        /// </summary>
        public Model.clsZipFile getStockLimitDetails(DateTime tdTransactionDate, out string tcXmlFileName, bool blkotak = false)
        {
            // The out value must be assigned on every path, and the file branch below never sets
            // it, so it starts empty.
            tcXmlFileName = string.Empty;

            // Starts as an empty table so that ReadXml has an instance to load into. The DAL
            // branch replaces it with its own table.
            System.Data.DataTable lReader = new DataTable();
            // The file branch never sets this, so it stays empty there. The comparison below then
            // sends rows read from RISK0000.xml to the shorter mapper.
            string recordSet = string.Empty;
            
            // A RISK0000.xml in the download folder takes priority over the database, and in that
            // case tdTransactionDate is not used at all.
            if (System.IO.File.Exists(bllBase.getDownloadPath() + "\\" + "RISK0000.xml"))
            {
                // ReadXml loads the rows into lReader itself, and later steps read only lReader.
                var data = lReader.ReadXml(bllBase.getDownloadPath() + "\\" + "RISK0000.xml");
            }
            else
            {
                // The DAL fills both out values. recordSet carries the tag that selects the mapper
                // below.
                lReader = new DAL.dalStockLimit(this.CurrUserObj).getStockLimitDetails(tdTransactionDate, out tcXmlFileName, out recordSet);
            }
             
           
            // The new list is always replaced by one of the two mapper results.
            List<Model.ModelRelRiskFact> lList = new List<Model.ModelRelRiskFact>();
            
            
            // The comparison is ordinal and case-sensitive. Only the exact text "NEW" picks the
            // full stock limit mapper, and any other value, including an empty one, picks the
            // book-of-accounts mapper.
            if (recordSet == "NEW")
                lList = getStockLimitDetails(lReader, blkotak);
            else
                lList = getInspBookofAccounts(lReader);

            // Passes the mapped list to Compressor.SplitIntoChunks with a chunk size of 50000
            // rows.
            var newList = Compressor.SplitIntoChunks<Model.ModelRelRiskFact>(lList, 50000);
            // newList is passed by ref, so SerializeLargeData may change the variable as well as
            // return the list that goes on to Execute.
            var lFinalList = Compressor.SerializeLargeData(ref newList);
            // The archive built from the serialized chunks is the method's result.
            return Compressor.Execute(lFinalList);
        }
       
        

        /// <summary>
        /// Maps each row onto a full ModelRelRiskFact. Most fields are guarded by Columns.Contains,
        /// so a missing column gives 0 for numbers, "" for most text fields, and "NO" for
        /// CSEBIMTFCLIENT and XUSERDEFINED1 to XUSERDEFINED4. DMINDATE, DMAXDATE and DOPENINGDATE
        /// are read without that guard, so the table must contain those three columns, or the
        /// DataRow indexer throws for every row.
        /// </summary>
        List<Model.ModelRelRiskFact> getStockLimitDetails(DataTable lReader, bool blkotak)
        {
            // Replaced by the query result, so the method never returns null, and an empty table
            // gives an empty list.
            List<Model.ModelRelRiskFact> lList = null;
            // AsParallel spreads the row mapping over threads, and AsOrdered keeps the output in
            // the table's row order, so row n of the table is item n of the list. The lambda only
            // reads lReader, and Columns.Contains is checked again for each field of each row.
            lList = lReader.Rows.Cast<DataRow>().AsParallel().AsOrdered().Select(row => new Model.ModelRelRiskFact()
            {
                lbkotak = blkotak,
                CCLIENTCODE = lReader.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : "",
                CLILENTNAME = lReader.Columns.Contains("CLILENTNAME") ? bllBase.String(row["CLILENTNAME"], true) : "",
                NPRODUCTCODE = lReader.Columns.Contains("NPRODUCTCODE") ? bllBase.Double(row["NPRODUCTCODE"]) : 0,
                DMINDATE = bllBase.DateTime(row["DMINDATE"]),
                DMAXDATE = bllBase.DateTime(row["DMAXDATE"]),
                NTOTALDAYS = lReader.Columns.Contains("NTOTALDAYS") ? bllBase.Double(row["NTOTALDAYS"]) : 0,
                NTOTALCHEQUES = lReader.Columns.Contains("NTOTALCHEQUES") ? bllBase.Double(row["NTOTALCHEQUES"]) : 0,
                CBRANCHCODE = lReader.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : "",
                NLEDBAL = lReader.Columns.Contains("NLEDBAL") ? bllBase.Double(row["NLEDBAL"]) : 0,
                NUNREALIZEDBAL = lReader.Columns.Contains("NUNREALIZEDBAL") ? bllBase.Double(row["NUNREALIZEDBAL"]) : 0,
                NMFNOTIONAL = lReader.Columns.Contains("NMFNOTIONAL") ? bllBase.Double(row["NMFNOTIONAL"]) : 0,
                NBENSTOCKS = lReader.Columns.Contains("NBENSTOCKS") ? bllBase.Double(row["NBENSTOCKS"]) : 0,
                NBENBSTOCKS = lReader.Columns.Contains("NBENBSTOCKS") ? bllBase.Double(row["NBENBSTOCKS"]) : 0,
                NBENBAPPROVED = lReader.Columns.Contains("NBENBAPPROVED") ? bllBase.Double(row["NBENBAPPROVED"]) : 0,
                NBENBNONAPPROVED = lReader.Columns.Contains("NBENBNONAPPROVED") ? bllBase.Double(row["NBENBNONAPPROVED"]) : 0,
                NBENAPPROVED = lReader.Columns.Contains("NBENAPPROVED") ? bllBase.Double(row["NBENAPPROVED"]) : 0,
                NBENNONAPPROVED = lReader.Columns.Contains("NBENNONAPPROVED") ? bllBase.Double(row["NBENNONAPPROVED"]) : 0,
                NBENBLIQUID = lReader.Columns.Contains("NBENBLIQUID") ? bllBase.Double(row["NBENBLIQUID"]) : 0,
                NBENBNONLIQUID = lReader.Columns.Contains("NBENBNONLIQUID") ? bllBase.Double(row["NBENBNONLIQUID"]) : 0,
                NBENLIQUID = lReader.Columns.Contains("NBENLIQUID") ? bllBase.Double(row["NBENLIQUID"]) : 0,
                NBENNONLIQUID = lReader.Columns.Contains("NBENNONLIQUID") ? bllBase.Double(row["NBENNONLIQUID"]) : 0,
                NPOASTOCKS = lReader.Columns.Contains("NPOASTOCKS") ? bllBase.Double(row["NPOASTOCKS"]) : 0,
                NPOABSTOCKS = lReader.Columns.Contains("NPOABSTOCKS") ? bllBase.Double(row["NPOABSTOCKS"]) : 0,
                NPOABAPPROVED = lReader.Columns.Contains("NPOABAPPROVED") ? bllBase.Double(row["NPOABAPPROVED"]) : 0,
                NFREEPOABAPPROVED = lReader.Columns.Contains("NFREEPOABAPPROVED") ? bllBase.Double(row["NFREEPOABAPPROVED"]) : 0,
                NFREEPOABNONAPPROVED = lReader.Columns.Contains("NFREEPOABNONAPPROVED") ? bllBase.Double(row["NFREEPOABNONAPPROVED"]) : 0,
                NPOAAPPROVED = lReader.Columns.Contains("NPOAAPPROVED") ? bllBase.Double(row["NPOAAPPROVED"]) : 0,
                NFREEPOAAPPROVED = lReader.Columns.Contains("NFREEPOAAPPROVED") ? bllBase.Double(row["NFREEPOAAPPROVED"]) : 0,
                NPOANONAPPROVED = lReader.Columns.Contains("NPOANONAPPROVED") ? bllBase.Double(row["NPOANONAPPROVED"]) : 0,
                NFREEPOANONAPPROVED = lReader.Columns.Contains("NFREEPOANONAPPROVED") ? bllBase.Double(row["NFREEPOANONAPPROVED"]) : 0,
                NPOABLIQUID = lReader.Columns.Contains("NPOABLIQUID") ? bllBase.Double(row["NPOABLIQUID"]) : 0,
                NFREEPOABLIQUID = lReader.Columns.Contains("NFREEPOABLIQUID") ? bllBase.Double(row["NFREEPOABLIQUID"]) : 0,
                NPOABNONLIQUID = lReader.Columns.Contains("NPOABNONLIQUID") ? bllBase.Double(row["NPOABNONLIQUID"]) : 0,
                NFREEPOABNONLIQUID = lReader.Columns.Contains("NFREEPOABNONLIQUID") ? bllBase.Double(row["NFREEPOABNONLIQUID"]) : 0,
                NPOALIQUID = lReader.Columns.Contains("NPOALIQUID") ? bllBase.Double(row["NPOALIQUID"]) : 0,
                NFREEPOALIQUID = lReader.Columns.Contains("NFREEPOALIQUID") ? bllBase.Double(row["NFREEPOALIQUID"]) : 0,
                NPOANONLIQUID = lReader.Columns.Contains("NPOANONLIQUID") ? bllBase.Double(row["NPOANONLIQUID"]) : 0,
                NFREEPOANONLIQUID = lReader.Columns.Contains("NFREEPOANONLIQUID") ? bllBase.Double(row["NFREEPOANONLIQUID"]) : 0,
                NMFSTOCKS = lReader.Columns.Contains("NMFSTOCKS") ? bllBase.Double(row["NMFSTOCKS"]) : 0,
                NMFBSTOCKS = lReader.Columns.Contains("NMFBSTOCKS") ? bllBase.Double(row["NMFBSTOCKS"]) : 0,
                NMfPOAStocks= lReader.Columns.Contains("NMFPOASTOCKS") ? bllBase.Double(row["NMFPOASTOCKS"]) : 0,
                NFREEMFPOASTOCKS= lReader.Columns.Contains("NFREEMFPOASTOCKS") ? bllBase.Double(row["NFREEMFPOASTOCKS"]) : 0,
                NMFPOABSTOCKS= lReader.Columns.Contains("NMFPOABSTOCKS") ? bllBase.Double(row["NMFPOABSTOCKS"]) : 0,
                NFREEMFPOABSTOCKS= lReader.Columns.Contains("NFREEMFPOABSTOCKS") ? bllBase.Double(row["NFREEMFPOABSTOCKS"]) : 0,
                NCOLLSTOCKS = lReader.Columns.Contains("NCOLLSTOCKS") ? bllBase.Double(row["NCOLLSTOCKS"]) : 0,
                NCOLLBSTOCKS = lReader.Columns.Contains("NCOLLBSTOCKS") ? bllBase.Double(row["NCOLLBSTOCKS"]) : 0,
                NCOLLBAPPROVED = lReader.Columns.Contains("NCOLLBAPPROVED") ? bllBase.Double(row["NCOLLBAPPROVED"]) : 0,
                NCOLLBNONAPPROVED = lReader.Columns.Contains("NCOLLBNONAPPROVED") ? bllBase.Double(row["NCOLLBNONAPPROVED"]) : 0,
                NCOLLAPPROVED = lReader.Columns.Contains("NCOLLAPPROVED") ? bllBase.Double(row["NCOLLAPPROVED"]) : 0,
                NCOLLNONAPPROVED = lReader.Columns.Contains("NCOLLNONAPPROVED") ? bllBase.Double(row["NCOLLNONAPPROVED"]) : 0,
                NCOLLBLIQUID = lReader.Columns.Contains("NCOLLBLIQUID") ? bllBase.Double(row["NCOLLBLIQUID"]) : 0,
                NCOLLBNONLIQUID = lReader.Columns.Contains("NCOLLBNONLIQUID") ? bllBase.Double(row["NCOLLBNONLIQUID"]) : 0,
                NCOLLLIQUID = lReader.Columns.Contains("NCOLLLIQUID") ? bllBase.Double(row["NCOLLLIQUID"]) : 0,
                NCOLLNONLIQUID = lReader.Columns.Contains("NCOLLNONLIQUID") ? bllBase.Double(row["NCOLLNONLIQUID"]) : 0,
                NFDEXPOSURE = lReader.Columns.Contains("NFDEXPOSURE") ? bllBase.Double(row["NFDEXPOSURE"]) : 0,
                NMAXPOSSTOCKLIMIT = lReader.Columns.Contains("NMAXPOSSTOCKLIMIT") ? bllBase.Double(row["NMAXPOSSTOCKLIMIT"]) : 0,
                NMAXPOSBHCUTLIMIT = lReader.Columns.Contains("NMAXPOSBHCUTLIMIT") ? bllBase.Double(row["NMAXPOSBHCUTLIMIT"]) : 0,
                NCASHMARGIN = lReader.Columns.Contains("NCASHMARGIN") ? bllBase.Double(row["NCASHMARGIN"]) : 0,
                NBILLMARGIN = lReader.Columns.Contains("NBILLMARGIN") ? bllBase.Double(row["NBILLMARGIN"]) : 0,
                NFONOTIONAL = lReader.Columns.Contains("NFONOTIONAL") ? bllBase.Double(row["NFONOTIONAL"]) : 0,
                NNETMARGINSTOCKLIMIT = lReader.Columns.Contains("NNETMARGINSTOCKLIMIT") ? bllBase.Double(row["NNETMARGINSTOCKLIMIT"]) : 0,
                NNETMARGINSTOCKLIMITBHCUT = lReader.Columns.Contains("NNETMARGINSTOCKLIMITBHCUT") ? bllBase.Double(row["NNETMARGINSTOCKLIMITBHCUT"]) : 0,
                NNETMARGIN = lReader.Columns.Contains("NNETMARGIN") ? bllBase.Double(row["NNETMARGIN"]) : 0,
                NNETBMARGIN = lReader.Columns.Contains("NNETBMARGIN") ? bllBase.Double(row["NNETBMARGIN"]) : 0,
                NFOEXPOSURE = lReader.Columns.Contains("NFOEXPOSURE") ? bllBase.Double(row["NFOEXPOSURE"]) : 0,
                NOSSALES = lReader.Columns.Contains("NOSSALES") ? bllBase.Double(row["NOSSALES"]) : 0,
                NAPPROVEDOSSALES = lReader.Columns.Contains("NAPPROVEDOSSALES") ? bllBase.Double(row["NAPPROVEDOSSALES"]) : 0,
                NNONAPPROVEDOSSALES = lReader.Columns.Contains("NNONAPPROVEDOSSALES") ? bllBase.Double(row["NNONAPPROVEDOSSALES"]) : 0,
                NLIQUIDOSSALES = lReader.Columns.Contains("NLIQUIDOSSALES") ? bllBase.Double(row["NLIQUIDOSSALES"]) : 0,
                NNONLIQUIDOSSALES = lReader.Columns.Contains("NNONLIQUIDOSSALES") ? bllBase.Double(row["NNONLIQUIDOSSALES"]) : 0,
                NGROSSEXPOSURE = lReader.Columns.Contains("NGROSSEXPOSURE") ? bllBase.Double(row["NGROSSEXPOSURE"]) : 0,
                NGEBHAIRCUT = lReader.Columns.Contains("NGEBHAIRCUT") ? bllBase.Double(row["NGEBHAIRCUT"]) : 0,
                NPERMARGIN = lReader.Columns.Contains("NPERMARGIN") ? bllBase.Double(row["NPERMARGIN"]) : 0,
                NPERBMARGIN = lReader.Columns.Contains("NPERBMARGIN") ? bllBase.Double(row["NPERBMARGIN"]) : 0,
                NMARGINSTOCK = lReader.Columns.Contains("NMARGINSTOCK") ? bllBase.Double(row["NMARGINSTOCK"]) : 0,
                NMARGINBSTOCKS = lReader.Columns.Contains("NMARGINBSTOCKS") ? bllBase.Double(row["NMARGINBSTOCKS"]) : 0,
                CSEBIMTFCLIENT = lReader.Columns.Contains("CSEBIMTFCLIENT") ? bllBase.String(row["CSEBIMTFCLIENT"], true) :"NO",
                DOPENINGDATE = bllBase.DateTime(row["DOPENINGDATE"]),
                NCUSASTOCKS = lReader.Columns.Contains("NCUSASTOCKS") ? bllBase.Double(row["NCUSASTOCKS"]) : 0,
                NCUSABSTOCKS = lReader.Columns.Contains("NCUSABSTOCKS") ? bllBase.Double(row["NCUSABSTOCKS"]) : 0,
                NTDAYLEDBAL = lReader.Columns.Contains("NTDAYLEDBAL") ? bllBase.Double(row["NTDAYLEDBAL"]) : 0,
                NCASHVARMARGIN = lReader.Columns.Contains("NCASHVARMARGIN") ? bllBase.Double(row["NCASHVARMARGIN"]) : 0,
                NFOMARGIN = lReader.Columns.Contains("NFOMARGIN") ? bllBase.Double(row["NFOMARGIN"]) : 0,
                NEARLYCREDIT = lReader.Columns.Contains("NEARLYCREDIT") ? bllBase.Double(row["NEARLYCREDIT"]) : 0,
                NTDAYCASHVAR = lReader.Columns.Contains("NTDAYCASHVAR") ? bllBase.Double(row["NTDAYCASHVAR"]) : 0,
                NTODAYDRCR = lReader.Columns.Contains("NTODAYDRCR") ? bllBase.Double(row["NTODAYDRCR"]) : 0,
                NPLEDGESTOCKS = lReader.Columns.Contains("NPLEDGESTOCKS") ? bllBase.Double(row["NPLEDGESTOCKS"]) : 0,
                NPLEDGEBSTOCKS = lReader.Columns.Contains("NPLEDGEBSTOCKS") ? bllBase.Double(row["NPLEDGEBSTOCKS"]) : 0,
                NPLEDGENETSTOCKSVALUE = lReader.Columns.Contains("NPLEDGENETSTOCKSVALUE") ? bllBase.Double(row["NPLEDGENETSTOCKSVALUE"]) : 0,
                NTOTALSPAN = lReader.Columns.Contains("NTOTALSPAN") ? bllBase.Double(row["NTOTALSPAN"]) : 0,
                NTDAYVAR = lReader.Columns.Contains("NTDAYVAR") ? bllBase.Double(row["NTDAYVAR"]) : 0,
                NTOTALSTOCK = lReader.Columns.Contains("NTOTALSTOCK") ? bllBase.Double(row["NTOTALSTOCK"]) : 0,
                NTOTALSTKAFHCUT = lReader.Columns.Contains("NTOTALSTKAFHCUT") ? bllBase.Double(row["NTOTALSTKAFHCUT"]) : 0,
                NTDAYVALUE = lReader.Columns.Contains("NTDAYVALUE") ? bllBase.Double(row["NTDAYVALUE"]) : 0,
                NTDAY1VALUE = lReader.Columns.Contains("NTDAY1VALUE") ? bllBase.Double(row["NTDAY1VALUE"]) : 0, 
                NTDAYVALUEBHCUT = lReader.Columns.Contains("NTDAYVALUEBHCUT") ? bllBase.Double(row["NTDAYVALUEBHCUT"]) : 0,
                NTDAY1VALUEBHCUT = lReader.Columns.Contains("NTDAY1VALUEBHCUT") ? bllBase.Double(row["NTDAY1VALUEBHCUT"]) : 0,
                NTOTALEARLYCREDIT = lReader.Columns.Contains("NTOTALEARLYCREDIT") ? bllBase.Double(row["NTOTALEARLYCREDIT"]) : 0,
                NSPECVALUE = lReader.Columns.Contains("NSPECVALUE") ? bllBase.Double(row["NSPECVALUE"]) : 0,
                NOPTEXPOSURE = lReader.Columns.Contains("NOPTEXPOSURE") ? bllBase.Double(row["NOPTEXPOSURE"]) : 0,
                NMUTCREDITAMOUNT = lReader.Columns.Contains("NMUTCREDITAMOUNT") ? bllBase.Double(row["NMUTCREDITAMOUNT"]) : 0,
                NMINIMUMMARGIN = lReader.Columns.Contains("NMINIMUMMARGIN") ? bllBase.Double(row["NMINIMUMMARGIN"]) : 0,
                NEXTRACHARGES = lReader.Columns.Contains("NEXTRACHARGES") ? bllBase.Double(row["NEXTRACHARGES"]) : 0,
                NBROKERAGE = lReader.Columns.Contains("NBROKERAGE") ? bllBase.Double(row["NBROKERAGE"]) : 0,
                NPURCHDELVALUE = lReader.Columns.Contains("NPURCHDELVALUE") ? bllBase.Double(row["NPURCHDELVALUE"]) : 0,
                NLOSSSPECVALUE = lReader.Columns.Contains("NLOSSSPECVALUE") ? bllBase.Double(row["NLOSSSPECVALUE"]) : 0,
                NPOAPLEDGEBEFOREDIFF = lReader.Columns.Contains("NPOAPLEDGEBEFOREDIFF") ? bllBase.Double(row["NPOAPLEDGEBEFOREDIFF"]) : 0,
                NPOAPLEDGEDIFF = lReader.Columns.Contains("NPOAPLEDGEDIFF") ? bllBase.Double(row["NPOAPLEDGEDIFF"]) : 0,
                NGLOBPURCHDELVALUE = lReader.Columns.Contains("NGLOBPURCHDELVALUE") ? bllBase.Double(row["NGLOBPURCHDELVALUE"]) : 0,
                NGLOBLOSSSPECVALUE = lReader.Columns.Contains("NGLOBLOSSSPECVALUE") ? bllBase.Double(row["NGLOBLOSSSPECVALUE"]) : 0,
                NGLOBSPECVALUE = lReader.Columns.Contains("NGLOBSPECVALUE") ? bllBase.Double(row["NGLOBSPECVALUE"]) : 0,
                NREPLEDGEVALUE = lReader.Columns.Contains("NREPLEDGEVALUE") ? bllBase.Double(row["NREPLEDGEVALUE"]) : 0,
                NPEAKMARGIN = lReader.Columns.Contains("NPEAKMARGIN") ? bllBase.Double(row["NPEAKMARGIN"]) : 0,
                NCASHBROKERAGE = lReader.Columns.Contains("NCASHBROKERAGE") ? bllBase.Double(row["NCASHBROKERAGE"]) : 0,
                NCASHEXTRACHARGES = lReader.Columns.Contains("NCASHEXTRACHARGES") ? bllBase.Double(row["NCASHEXTRACHARGES"]) : 0,
                NPOABELIGIBLE = lReader.Columns.Contains("NPOABELIGIBLE") ? bllBase.Double(row["NPOABELIGIBLE"]) : 0,
                NPOAELIGIBLE = lReader.Columns.Contains("NPOAELIGIBLE") ? bllBase.Double(row["NPOAELIGIBLE"]) : 0,
                NPOABNONELIGIBLE = lReader.Columns.Contains("NPOABNONELIGIBLE") ? bllBase.Double(row["NPOABNONELIGIBLE"]) : 0,
                NPOANONELIGIBLE = lReader.Columns.Contains("NPOANONELIGIBLE") ? bllBase.Double(row["NPOANONELIGIBLE"]) : 0,
                NREPLEDGECASH = lReader.Columns.Contains("NREPLEDGECASH") ? bllBase.Double(row["NREPLEDGECASH"]) : 0,
                NREPLEDGENONCASH = lReader.Columns.Contains("NREPLEDGENONCASH") ? bllBase.Double(row["NREPLEDGENONCASH"]) : 0,
                NSEBIMTFFUNDEDSTOCK = lReader.Columns.Contains("NSEBIMTFFUNDEDSTOCK") ? bllBase.Double(row["NSEBIMTFFUNDEDSTOCK"]) : 0,
                NNRICLIENT = lReader.Columns.Contains("NNRICLIENT") ? bllBase.Double(row["NNRICLIENT"]) : 0,
                NFUTBILLDRCR = lReader.Columns.Contains("NFUTBILLDRCR") ? bllBase.Double(row["NFUTBILLDRCR"]) : 0,
                NFOBROKERAGE = lReader.Columns.Contains("NFOBROKERAGE") ? bllBase.Double(row["NFOBROKERAGE"]) : 0,
                NFOEXTRACHARGES = lReader.Columns.Contains("NFOEXTRACHARGES") ? bllBase.Double(row["NFOEXTRACHARGES"]) : 0,
                NSIMPLEFINBALANCE = lReader.Columns.Contains("NSIMPLEFINBALANCE") ? bllBase.Double(row["NSIMPLEFINBALANCE"]) : 0,
                NORIGSIMPLEFINBALANCE = lReader.Columns.Contains("NORIGSIMPLEFINBALANCE") ? bllBase.Double(row["NORIGSIMPLEFINBALANCE"]) : 0,
                NCASHALLOCATED = lReader.Columns.Contains("NCASHALLOCATED") ? bllBase.Double(row["NCASHALLOCATED"]) : 0,
                NORIGFINAMT = lReader.Columns.Contains("NORIGFINAMT") ? bllBase.Double(row["NORIGFINAMT"]) : 0,
                NORIGTDAYLEDBAL = lReader.Columns.Contains("NORIGTDAYLEDBAL") ? bllBase.Double(row["NORIGTDAYLEDBAL"]) : 0,
                NORIGTILLFINAMT = lReader.Columns.Contains("NORIGTILLFINAMT") ? bllBase.Double(row["NORIGTILLFINAMT"]) : 0,
                NPAYTOSTOP = lReader.Columns.Contains("NPAYTOSTOP") ? bllBase.Double(row["NPAYTOSTOP"]) : 0,
                NORIGTILLDATEBAL = lReader.Columns.Contains("NORIGTILLDATEBAL") ? bllBase.Double(row["NORIGTILLDATEBAL"]) : 0,
                NPROFITLOSSFIGURE = lReader.Columns.Contains("NPROFITLOSSFIGURE") ? bllBase.Double(row["NPROFITLOSSFIGURE"]) : 0,
                NFUNDEDMARKETVALUE = lReader.Columns.Contains("NFUNDEDMARKETVALUE") ? bllBase.Double(row["NFUNDEDMARKETVALUE"]) : 0,
                NSAVEDAGEINGAMOUNT = lReader.Columns.Contains("NSAVEDAGEINGAMOUNT") ? bllBase.Double(row["NSAVEDAGEINGAMOUNT"]) : 0,
                NODINMTF = lReader.Columns.Contains("NODINMTF") ? bllBase.Double(row["NODINMTF"]) : 0,
                NODINMTM = lReader.Columns.Contains("NODINMTM") ? bllBase.Double(row["NODINMTM"]) : 0,
                NSEBIMTFNETLEDGER = lReader.Columns.Contains("NSEBIMTFNETLEDGER") ? bllBase.Double(row["NSEBIMTFNETLEDGER"]) : 0,
                NNONMFPOASTOCKS = lReader.Columns.Contains("NNONMFPOASTOCKS") ? bllBase.Double(row["NNONMFPOASTOCKS"]) : 0,
                NNONMFPOABSTOCKS = lReader.Columns.Contains("NNONMFPOABSTOCKS") ? bllBase.Double(row["NNONMFPOABSTOCKS"]) : 0,
                NPOASCRIPVALVALUE = lReader.Columns.Contains("NPOASCRIPVALVALUE") ? bllBase.Double(row["NPOASCRIPVALVALUE"]) : 0,
                NMAXPOSSTOCKVALLIMIT = lReader.Columns.Contains("NMAXPOSSTOCKVALLIMIT") ? bllBase.Double(row["NMAXPOSSTOCKVALLIMIT"]) : 0,
                NVARMARGIN = lReader.Columns.Contains("NVARMARGIN") ? bllBase.Double(row["NVARMARGIN"]) : 0,
                NMKTVARMARGIN = lReader.Columns.Contains("NMKTVARMARGIN") ? bllBase.Double(row["NMKTVARMARGIN"]) : 0,
                NSCRIPMKTVARMARGIN = lReader.Columns.Contains("NSCRIPMKTVARMARGIN") ? bllBase.Double(row["NSCRIPMKTVARMARGIN"]) : 0,
                NMTFVARMARGIN = lReader.Columns.Contains("NMTFVARMARGIN") ? bllBase.Double(row["NMTFVARMARGIN"]) : 0,
                NMTFSCRIPVARMARGIN = lReader.Columns.Contains("NMTFSCRIPVARMARGIN") ? bllBase.Double(row["NMTFSCRIPVARMARGIN"]) : 0,
                NNEOLIMIT = lReader.Columns.Contains("NNEOLIMIT") ? bllBase.Double(row["NNEOLIMIT"]) : 0,
                NNEOOTHERS = lReader.Columns.Contains("NNEOOTHERS") ? bllBase.Double(row["NNEOOTHERS"]) : 0,
                NITMSLIMIT = lReader.Columns.Contains("NITMSLIMIT") ? bllBase.Double(row["NITMSLIMIT"]) : 0,
                NITMSOTHERS = lReader.Columns.Contains("NITMSOTHERS") ? bllBase.Double(row["NITMSOTHERS"]) : 0,
                NGREEKMTM = lReader.Columns.Contains("NGREEKMTM") ? bllBase.Double(row["NGREEKMTM"]) : 0,
                NMTFPOAVALVALUE = lReader.Columns.Contains("NMTFPOAVALVALUE") ? bllBase.Double(row["NMTFPOAVALVALUE"]) : 0,
                NMTFPOASCRIPVALVALUE = lReader.Columns.Contains("NMTFPOASCRIPVALVALUE") ? bllBase.Double(row["NMTFPOASCRIPVALVALUE"]) : 0,
                NNONMTFPOAVALVALUE = lReader.Columns.Contains("NNONMTFPOAVALVALUE") ? bllBase.Double(row["NNONMTFPOAVALVALUE"]) : 0,
                NNONMTFPOASCRIPVALVALUE = lReader.Columns.Contains("NNONMTFPOASCRIPVALVALUE") ? bllBase.Double(row["NNONMTFPOASCRIPVALVALUE"]) : 0,
                NNONMFPOASCRIPSTOCKS = lReader.Columns.Contains("NNONMFPOASCRIPSTOCKS") ? bllBase.Double(row["NNONMFPOASCRIPSTOCKS"]) : 0,
                NMTFLEDGERBALANCE = lReader.Columns.Contains("NMTFLEDGERBALANCE") ? bllBase.Double(row["NMTFLEDGERBALANCE"]) : 0,
                NNORMALLEDGERBALANCE = lReader.Columns.Contains("NNORMALLEDGERBALANCE") ? bllBase.Double(row["NNORMALLEDGERBALANCE"]) : 0,
                XUSERDEFINED1 = lReader.Columns.Contains("XUSERDEFINED1") ? bllBase.String(row["XUSERDEFINED1"], true) : "NO",
                XUSERDEFINED2 = lReader.Columns.Contains("XUSERDEFINED2") ? bllBase.String(row["XUSERDEFINED2"], true) : "NO",
                XUSERDEFINED3 = lReader.Columns.Contains("XUSERDEFINED3") ? bllBase.String(row["XUSERDEFINED3"], true) : "NO",
                XUSERDEFINED4 = lReader.Columns.Contains("XUSERDEFINED4") ? bllBase.String(row["XUSERDEFINED4"], true) : "NO",
                NLEDBALNONMTF = lReader.Columns.Contains("NLEDBALNONMTF") ? bllBase.Double(row["NLEDBALNONMTF"]) : 0,
                NTOTALSPANLEVIED = lReader.Columns.Contains("NTOTALSPANLEVIED") ? bllBase.Double(row["NTOTALSPANLEVIED"]) : 0,
                NTOKENNUMBER = lReader.Columns.Contains("NTOKENNUMBER") ? bllBase.Double(row["NTOKENNUMBER"]) : 0,
                NKSNETMARBPAYOUT = lReader.Columns.Contains("NKSNETMARBPAYOUT") ? bllBase.Double(row["NKSNETMARBPAYOUT"]) : 0,
                NKSNETMARAPAYOUT = lReader.Columns.Contains("NKSNETMARAPAYOUT") ? bllBase.Double(row["NKSNETMARAPAYOUT"]) : 0,
                NFINALKSNETMAR = lReader.Columns.Contains("NFINALKSNETMAR") ? bllBase.Double(row["NFINALKSNETMAR"]) : 0,
                NNEO_NRO_LIMIT = lReader.Columns.Contains("NNEO_NRO_LIMIT") ? bllBase.Double(row["NNEO_NRO_LIMIT"]) : 0,
                NNEO_NRI_LIMIT = lReader.Columns.Contains("NNEO_NRI_LIMIT") ? bllBase.Double(row["NNEO_NRI_LIMIT"]) : 0,
                NITMS_NRO_LIMIT = lReader.Columns.Contains("NITMS_NRO_LIMIT") ? bllBase.Double(row["NITMS_NRO_LIMIT"]) : 0,
                NITMS_NRI_LIMIT = lReader.Columns.Contains("NITMS_NRI_LIMIT") ? bllBase.Double(row["NITMS_NRI_LIMIT"]) : 0,
                NNROCLIENT = lReader.Columns.Contains("NNROCLIENT") ? bllBase.Double(row["NNROCLIENT"]) : 0,
                NCASH2EXTRA = lReader.Columns.Contains("NCASH2EXTRA") ? bllBase.Double(row["NCASH2EXTRA"]) : 0,
                NMTFLOSSFIGURE = lReader.Columns.Contains("NMTFLOSSFIGURE") ? bllBase.Double(row["NMTFLOSSFIGURE"]) : 0,
                NFREEPOASTOCKS = lReader.Columns.Contains("NFREEPOASTOCKS") ? bllBase.Double(row["NFREEPOASTOCKS"]) : 0,
                NFREEPOABSTOCKS = lReader.Columns.Contains("NFREEPOABSTOCKS") ? bllBase.Double(row["NFREEPOABSTOCKS"]) : 0,
                cLocationcode = BLLConverter.GetString(row, "CLOCCODE"),
            }).ToList();
            // Materialized by ToList, so later chunking and serializing work on a fixed list and
            // not on a pending parallel query.
            return lList;
        }


        /// <summary>
        /// Maps each row onto the book-of-accounts fields of ModelRelRiskFact. Several properties
        /// copy the same source column under a second name. For example, NDEMATSTOCK and
        /// NBENRELSTOCKS both read NBENRELSTOCKS, and NFREEPOASTOCK and NFREEPOASTOCKBHCUT both
        /// read NFUNDEDSTOCK.
        /// </summary>
        static List<Model.ModelRelRiskFact> getInspBookofAccounts(DataTable lReader)
        {
            // Always replaced by the query result, so callers get an empty list and not null when
            // the table has no rows.
            List<Model.ModelRelRiskFact> lList = null;
            // Runs sequentially, unlike the parallel stock limit mapper, and keeps row order.
            // NNRICLIENT and NAGEINGCLIENT are read as text: exactly "YES" becomes "NRI", any
            // other text becomes "RES", and a missing column also gives "RES". NMTFMARGIN,
            // NFUNDEDSTOCK and CLOCCODE go through BLLConverter with no Columns.Contains guard
            // here.
            lList = lReader.Rows.Cast<DataRow>().Select(row => new Model.ModelRelRiskFact()
            {
                CBRANCHCODE = lReader.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : "",
                CCTCLBRANCHCODE = lReader.Columns.Contains("CCTCLBRANCHCODE") ? bllBase.String(row["CCTCLBRANCHCODE"], true) : "",
                CCLIENTCODE = lReader.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : "",
                CCLIENTNAME = lReader.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : "",
                NMTFMARGIN = BLLConverter.GetDouble(row, "NMTFMARGIN"),
                NFUNDEDSTOCK = BLLConverter.GetDouble(row, "NFUNDEDSTOCK"),
                NLEDBAL = lReader.Columns.Contains("NLEDBAL") ? bllBase.Double(row["NLEDBAL"]) : 0,
                NMFNOTIONAL = lReader.Columns.Contains("NMFNOTIONAL") ? bllBase.Double(row["NMFNOTIONAL"]) : 0,
                NBENRELSTOCKS = lReader.Columns.Contains("NBENRELSTOCKS") ? bllBase.Double(row["NBENRELSTOCKS"]) : 0,
                NBENBRELSTOCKS = lReader.Columns.Contains("NBENBRELSTOCKS") ? bllBase.Double(row["NBENBRELSTOCKS"]) : 0,
                NPOARELSTOCKS = lReader.Columns.Contains("NPOARELSTOCKS") ? bllBase.Double(row["NPOARELSTOCKS"]) : 0,
                NPOABRELSTOCKS = lReader.Columns.Contains("NPOABRELSTOCKS") ? bllBase.Double(row["NPOABRELSTOCKS"]) : 0,
                NCOLLRELSTOCKS = lReader.Columns.Contains("NCOLLRELSTOCKS") ? bllBase.Double(row["NCOLLRELSTOCKS"]) : 0,
                NCOLLBRELSTOCKS = lReader.Columns.Contains("NCOLLBRELSTOCKS") ? bllBase.Double(row["NCOLLBRELSTOCKS"]) : 0,
                NCASHMARGIN = lReader.Columns.Contains("NCASHMARGIN") ? bllBase.Double(row["NCASHMARGIN"]) : 0,
                NBILLMARGIN = lReader.Columns.Contains("NBILLMARGIN") ? bllBase.Double(row["NBILLMARGIN"]) : 0,
                NFONOTIONAL = lReader.Columns.Contains("NFONOTIONAL") ? bllBase.Double(row["NFONOTIONAL"]) : 0,
                NNETRELMARGIN = lReader.Columns.Contains("NNETMARGIN") ? bllBase.Double(row["NNETMARGIN"]) : 0,
                NOSSALES = lReader.Columns.Contains("NOSSALES") ? bllBase.Double(row["NOSSALES"]) : 0,
                NGROSSRELEXPOSURE = lReader.Columns.Contains("NGROSSRELEXPOSURE") ? bllBase.Double(row["NGROSSRELEXPOSURE"]) : 0,
                NPERRELMARGIN = lReader.Columns.Contains("NPERRELMARGIN") ? bllBase.Double(row["NPERRELMARGIN"]) : 0,
                NFOEXPOSURE = lReader.Columns.Contains("NFOEXPOSURE") ? bllBase.Double(row["NFOEXPOSURE"]) : 0,
                NNETBRELMARGIN = lReader.Columns.Contains("NNETBRELMARGIN") ? bllBase.Double(row["NNETBRELMARGIN"]) : 0,
                NGERELBHAIRCUT = lReader.Columns.Contains("NGERELBHAIRCUT") ? bllBase.Double(row["NGERELBHAIRCUT"]) : 0,
                NPERBRELMARGIN = lReader.Columns.Contains("NPERBRELMARGIN") ? bllBase.Double(row["NPERBRELMARGIN"]) : 0,
                CFIRMNAME = lReader.Columns.Contains("CFIRMNAME") ? bllBase.String(row["CFIRMNAME"], true) : "",
                CCLICATEGORY = lReader.Columns.Contains("CCLICATEGORY") ? bllBase.String(row["CCLICATEGORY"], true) : "",
                CSCHEMETYPE = lReader.Columns.Contains("CSCHEMETYPE") ? bllBase.String(row["CSCHEMETYPE"], true) : "",
                CPREVIOUSDAYBRANCHREPLY = lReader.Columns.Contains("CPREVIOUSDAYBRANCHREPLY") ? bllBase.String(row["CPREVIOUSDAYBRANCHREPLY"], true) : "",
                CPREVIOUSDAYRMCREPLY = lReader.Columns.Contains("CPREVIOUSDAYRMCREPLY") ? bllBase.String(row["CPREVIOUSDAYRMCREPLY"], true) : "",
                CDAYBEFOREBRANCHREPLY = lReader.Columns.Contains("CDAYBEFOREBRANCHREPLY") ? bllBase.String(row["CDAYBEFOREBRANCHREPLY"], true) : "",
                CDAYBEFORERMCREPLY = lReader.Columns.Contains("CDAYBEFORERMCREPLY") ? bllBase.String(row["CDAYBEFORERMCREPLY"], true) : "",
                CDEALERBRANCHCODE = lReader.Columns.Contains("CDEALERBRANCHCODE") ? bllBase.String(row["CDEALERBRANCHCODE"], true) : "",
                CDEALERCODE = lReader.Columns.Contains("CDEALERCODE") ? bllBase.String(row["CDEALERCODE"], true) : "",
                CEMPLOYEENAME = lReader.Columns.Contains("CEMPLOYEENAME") ? bllBase.String(row["CEMPLOYEENAME"], true) : "",
                CENGPHONE = lReader.Columns.Contains("CENGPHONE") ? bllBase.String(row["CENGPHONE"], true) : "",
                COFFPHONE = lReader.Columns.Contains("COFFPHONE") ? bllBase.String(row["COFFPHONE"], true) : "",
                CMOBILE = lReader.Columns.Contains("CMOBILE") ? bllBase.String(row["CMOBILE"], true) : "",
                CEMPLOYEENO = lReader.Columns.Contains("CEMPLOYEENO") ? bllBase.String(row["CEMPLOYEENO"], true) : "",
                NUNREALIZEDBAL = lReader.Columns.Contains("NUNREALIZEDBAL") ? bllBase.Double(row["NUNREALIZEDBAL"]) : 0,
                NPENCHQACCEPT = lReader.Columns.Contains("NPENCHQACCEPT") ? bllBase.Double(row["NPENCHQACCEPT"]) : 0,
                NADHOCCHARGES = lReader.Columns.Contains("NADHOCCHARGES") ? bllBase.Double(row["NADHOCCHARGES"]) : 0,
                NINTEREST = lReader.Columns.Contains("NINTEREST") ? bllBase.Double(row["NINTEREST"]) : 0,
                CNEXTDATE = lReader.Columns.Contains("CNEXTDATE") ? bllBase.String(row["CNEXTDATE"], true) : "",
                CBDRCODE = lReader.Columns.Contains("CBDRCODE") ? bllBase.String(row["CBDRCODE"], true) : "",
                NPISAMOUNT = lReader.Columns.Contains("NPISAMOUNT") ? bllBase.Double(row["NPISAMOUNT"]) : 0,
                NGLOBALMARGIN = lReader.Columns.Contains("NGLOBALMARGIN") ? bllBase.Double(row["NGLOBALMARGIN"]) : 0,
                NTOTALSTOCK = lReader.Columns.Contains("NTOTALSTOCK") ? bllBase.Double(row["NTOTALSTOCK"]) : 0,
                NMFRELSTOCKS = lReader.Columns.Contains("NMFRELSTOCKS") ? bllBase.Double(row["NMFRELSTOCKS"]) : 0,
                NMFPOARELSTOCKS = lReader.Columns.Contains("NMFPOARELSTOCKS") ? bllBase.Double(row["NMFPOARELSTOCKS"]) : 0,
                NDEMATCHARGES = lReader.Columns.Contains("NDEMATCHARGES") ? bllBase.Double(row["NDEMATCHARGES"]) : 0,
                nNriclient = lReader.Columns.Contains("NNRICLIENT") ? bllBase.String(row["NNRICLIENT"], true) == "YES" ? "NRI" : "RES"  : "RES",
                nAgeingClient = lReader.Columns.Contains("NAGEINGCLIENT") ?  bllBase.String(row["NAGEINGCLIENT"], true) == "YES" ? "NRI" : "RES" : "RES",
                cAuthorisationType = lReader.Columns.Contains("CAUTHORISATIONTYPE") ? bllBase.String(row["CAUTHORISATIONTYPE"], true) : "",
                CCLIENTCATEGORY = lReader.Columns.Contains("CCLICATEGORY") ? bllBase.String(row["CCLICATEGORY"], true) : "",
                CCOMPANYNAME = lReader.Columns.Contains("CFIRMNAME") ? bllBase.String(row["CFIRMNAME"], true) : "",
                CSTATUS = lReader.Columns.Contains("CSTATUS") ? bllBase.String(row["CSTATUS"], true) : "",
                NACCRUEDINTEREST = lReader.Columns.Contains("NINTEREST")? bllBase.Double(row["NINTEREST"]) : 0,
                NADHOCCHARGE = lReader.Columns.Contains("NADHOCCHARGES") ? bllBase.Double(row["NADHOCCHARGES"]) : 0,
                NBILLAMOUNT = lReader.Columns.Contains("NBILLMARGIN") ? bllBase.Double(row["NBILLMARGIN"]) : 0,                
                NCOLLATERAL = lReader.Columns.Contains("NCOLLRELSTOCKS") ? bllBase.Double(row["NCOLLRELSTOCKS"]) : 0,
                NCOLLATERALBHCUT = lReader.Columns.Contains("NCOLLBRELSTOCKS") ? bllBase.Double(row["NCOLLBRELSTOCKS"]) : 0,                
                NDEMATSTOCK = lReader.Columns.Contains("NBENRELSTOCKS") ? bllBase.Double(row["NBENRELSTOCKS"]) : 0,
                NDEMATSTOCKBHCUT = lReader.Columns.Contains("NBENBRELSTOCKS") ? bllBase.Double(row["NBENBRELSTOCKS"]) : 0,
                NDPCHARGES = lReader.Columns.Contains("NDEMATCHARGES") ? bllBase.Double(row["NDEMATCHARGES"]) : 0,
                NFINANCEAMOUNT = lReader.Columns.Contains("NLEDBAL") ? bllBase.Double(row["NLEDBAL"]) : 0,
                NFREEMARGIN = lReader.Columns.Contains("NNETRELMARGIN") ? bllBase.Double(row["NNETRELMARGIN"]) : 0,
                NMARGINAMOUNT = lReader.Columns.Contains("NCASHMARGIN") ? bllBase.Double(row["NCASHMARGIN"]) : 0,
                NMARGINPER = lReader.Columns.Contains("NPERRELMARGIN") ? bllBase.Double(row["NPERRELMARGIN"]) : 0,
                NMARGINPERCENTAGE = lReader.Columns.Contains("NPERRELMARGIN") ? bllBase.Double(row["NPERRELMARGIN"]) : 0,
                NMARGINREQUIRED = lReader.Columns.Contains("NNETRELMARGIN") ? bllBase.Double(row["NNETRELMARGIN"]) : 0,
                NNETMARGIN = lReader.Columns.Contains("NNETMARGIN") ? bllBase.Double(row["NNETMARGIN"]) : 0,
                NPENDINGACCEPTED = lReader.Columns.Contains("NPENCHQACCEPT") ? bllBase.Double(row["NPENCHQACCEPT"]) : 0,
                NTOTALMARGIN = lReader.Columns.Contains("NMTFMARGIN") ? bllBase.Double(row["NMTFMARGIN"]) : 0,
                NUNREALIZEDAMOUNT = lReader.Columns.Contains("NUNREALIZEDBAL") ? bllBase.Double(row["NUNREALIZEDBAL"]) : 0,
                NDERIVATIVESNOTIONAL = lReader.Columns.Contains("NFONOTIONAL") ? bllBase.Double(row["NFONOTIONAL"]) : 0,
                NFREEPOASTOCK = lReader.Columns.Contains("NFUNDEDSTOCK") ? bllBase.Double(row["NFUNDEDSTOCK"]) : 0,
                NFREEPOASTOCKBHCUT = lReader.Columns.Contains("NFUNDEDSTOCK") ? bllBase.Double(row["NFUNDEDSTOCK"]) : 0,
                cLocationcode = BLLConverter.GetString(row, "CLOCCODE"),
            }).ToList();
            // Materialized list, in the same row order as lReader.
            return lList;

        }

        /// <summary>
        /// Fetches bank book entries for the date range and financial year, maps them to
        /// InspBookofAcctsSC, and returns them compressed. Each field is guarded by
        /// Columns.Contains. A missing column gives "" for text, 0 for amounts and null for the two
        /// dates.
        /// </summary>
        public Model.clsZipFile getInspBookofAccounts(DateTime tdStartDate, DateTime tdEndDate, string PreFinancialYear)
        {
            // This empty instance is replaced at once by the DAL result.
            DataTable lReader = new DataTable();
            // Assigned from Compressor.Execute before the background write starts, because that
            // write takes its file name from this object.
            Model.clsZipFile _funResp = null;
            // The DAL receives all three filter arguments unchanged, and this method does no
            // checking of its own on the date order.
            lReader = new DAL.dalStockLimit(this.CurrUserObj).getInspBookofAccounts(tdStartDate, tdEndDate, PreFinancialYear);
            // Builds one InspBookofAcctsSC per row, in row order. DEBIT, CREDIT and RUNNING are
            // copied as given and are not recomputed here.
            List<Model.InspBookofAcctsSC> lList = lReader.Rows.Cast<DataRow>().Select(row => new Model.InspBookofAcctsSC()
            {
                CBANKCODE = lReader.Columns.Contains("CBANKCODE") ? bllBase.String(row["CBANKCODE"], true) : "",
                CBANKNAME = lReader.Columns.Contains("CBANKNAME") ? bllBase.String(row["CBANKNAME"], true) : "",
                CBANKTYPE = lReader.Columns.Contains("CBANKTYPE") ? bllBase.String(row["CBANKTYPE"], true) : "",
                DTRANSACTIONDATE = lReader.Columns.Contains("DTRANSACTIONDATE") ? BLLConverter.GetNullableDateTime(row, "DTRANSACTIONDATE") : null,
                DVALUEDATE = lReader.Columns.Contains("DVALUEDATE") ? BLLConverter.GetNullableDateTime(row, "DVALUEDATE") : null,
                CACCOUNTNAME = lReader.Columns.Contains("CACCOUNTNAME") ? bllBase.String(row["CACCOUNTNAME"], true) : "",
                CBANKACCTNO = lReader.Columns.Contains("CBANKACCTNO") ? bllBase.String(row["CBANKACCTNO"], true) : "",
                CCLIENTCODE = lReader.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : "",
                CTERMCODE = lReader.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : "",
                CPANNUMBER = lReader.Columns.Contains("CPANNUMBER") ? bllBase.String(row["CPANNUMBER"], true) : "",
                CBDESC1 = lReader.Columns.Contains("CBDESC1") ? bllBase.String(row["CBDESC1"], true) : "",
                NCASHBANKTYPE = lReader.Columns.Contains("NCASHBANKTYPE") ? bllBase.Double(row["NCASHBANKTYPE"]) : 0,
                CVOUCHERNUMBER = lReader.Columns.Contains("CVOUCHERNUMBER") ? bllBase.String(row["CVOUCHERNUMBER"], true) : "",
                CSETTLEMENTNO = lReader.Columns.Contains("CSETTLEMENTNO") ? bllBase.String(row["CSETTLEMENTNO"], true) : "",
                CCHEQUENO = lReader.Columns.Contains("CCHEQUENO") ? bllBase.String(row["CCHEQUENO"], true) : "",
                CPURPOSE = lReader.Columns.Contains("CPURPOSE") ? bllBase.String(row["CPURPOSE"], true) : "",
                DEBIT = lReader.Columns.Contains("DEBIT") ? bllBase.Double(row["DEBIT"]) : 0,
                CREDIT = lReader.Columns.Contains("CREDIT") ? bllBase.Double(row["CREDIT"]) : 0,
                RUNNING = lReader.Columns.Contains("RUNNING") ? bllBase.Double(row["RUNNING"]) : 0,
            }).ToList();
            // The archive holds the mapped list, while the XML written below holds the raw
            // DataTable with all its columns.
            _funResp = Compressor.Execute(lList);            
            // Writes the XML off the request thread, so the method returns without waiting for the
            // file.
            var lThread = new System.ComponentModel.BackgroundWorker();
            // The file name is the archive name without its extension. For example, a ZipName of
            // "Book123.zip" gives "Book123". The lambda captures lReader, so the table must not be
            // changed while the worker may still be reading it.
            lThread.DoWork += (o, e) => XmlFileWriter.DataTableToXml(lReader, Path.GetFileNameWithoutExtension(_funResp.ZipName), true);
            // Starts the write and does not wait for it. A caller cannot assume the XML file
            // exists when this method returns, and a failure inside the worker is not reported to
            // the caller.
            lThread.RunWorkerAsync();
            // Returned at once. The background write may still be running.
            return _funResp;
        }

        /// <summary>
        /// Requires at least one entry in _listBookAc, because the Excel file name comes from the
        /// first entry's CACCOUNTNAME. An empty list throws. The returned archive is built from a
        /// list that is always empty. The exported file comes back through tcBookAcFile and
        /// vFileDetail, and vFileDetail stays null unless the DAL reply is "1", its success status.
        /// </summary>
        public Model.clsZipFile ExportInspBookofAccounts(List<Model.InspBookofAcctsSC> _listBookAc,out string tcBookAcFile,out Model.clsZipFile vFileDetail)
        {
            // Holds the DAL's status reply. Only "1" leads to building vFileDetail.
            string lsend = string.Empty;
            // Both out values start null so that every path, including a DAL reply other than "1",
            // assigns them.
            tcBookAcFile = null;
            vFileDetail = null;
            // The account name is appended to the download path directly, with no separator added
            // here, unlike the RISK0000.xml lookup, which inserts "\\".
            var lcSaveExcelFileName = bllBase.getDownloadPath() + _listBookAc[0].CACCOUNTNAME;
            // The folder that the target file must stay inside, and the prefix stripped from the
            // DAL's file name below.
            string lcFilePath = bllBase.getDownloadPath();            
            // An account name containing ".." segments or a rooted path can resolve outside the
            // download folder. That is rejected before the DAL is called, so nothing is written
            // for it.
            if (!IsWithinFolder(lcFilePath, lcSaveExcelFileName))
                throw new ArgumentException("The account name does not form a valid export file name.", "_listBookAc");
            // Nothing is ever added to this list, and it is only passed to Compressor.Execute for
            // the return value.
            List<Model.ListContainer> _listContainer = new List<Model.ListContainer>();
            // The DAL receives the folder and the full target name and returns the written file
            // path through tcBookAcFile.
            lsend = new DAL.dalStockLimit(this.CurrUserObj).ExportInspBookofAccounts(lcFilePath, lcSaveExcelFileName, out tcBookAcFile);
            // Exact match on "1". Any other reply leaves vFileDetail null and tcBookAcFile as the
            // DAL set it.
            if (lsend == "1")
            {
                // Reduces the returned path to a bare name, because getZipData takes the name,
                // folder and extension separately. For example, "C:\dl\Acct1.xlsx" with folder
                // "C:\dl\" gives "Acct1". Every occurrence of each substring is removed, not only
                // the leading folder and the trailing extension.
                string lcFileName = tcBookAcFile.ToString().Replace(lcFilePath, "").Replace(".xlsx", "");
                // Packs the exported .xlsx from the download folder as the detail returned through
                // vFileDetail.
                vFileDetail = bllCommon.getZipData(lcFileName, lcFilePath, ".xlsx");
            }
           // The result comes from the empty container list, so the exported file reaches the
           // caller only through the out parameters.
           return Compressor.Execute(_listContainer);
        }

        /// <summary>
        /// Returns true only when tcPath, fully resolved, lies strictly inside tcFolder. The
        /// comparison ignores case and resolves relative paths against the current directory. For
        /// example, "C:\dl\..\x.xlsx" resolves to "C:\x.xlsx" and fails, and "C:\dl" itself fails
        /// because it lacks the trailing separator that the prefix requires.
        /// </summary>
        private static bool IsWithinFolder(string tcFolder, string tcPath)
        {
            // Combining the folder with "_" and then taking the directory name gives the folder itself whether or
            // not it ends with a separator. For example, "C:\dl\" becomes "C:\dl\_", which gives
            // "C:\dl". The separator added back makes "C:\dl\" the required prefix, so a sibling
            // path such as "C:\dl2\x" does not match.
            string lcFolder = Path.GetDirectoryName(Path.GetFullPath(Path.Combine(tcFolder, "_"))).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses "." and ".." segments, so the prefix test sees the real target
            // location and not the text as typed.
            string lcFullPath = Path.GetFullPath(tcPath);
            // Ordinal and case-insensitive, so "C:\DL\a.xlsx" passes for folder "C:\dl\". Paths
            // are not case-sensitive on Windows, which the "\\" separators used elsewhere in this
            // class assume.
            return lcFullPath.StartsWith(lcFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
