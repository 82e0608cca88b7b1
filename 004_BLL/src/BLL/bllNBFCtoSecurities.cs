/*
 * Builds the data behind the NBFC-to-securities screens: lookup lists, a client grid for
 * transfers, and transfer export files. Each public method asks a DAL class for a DataTable or
 * DataSet, maps its rows to Model objects, and packs the lists with Compressor into one compressed
 * container for the caller. InsertNBFCtoSecuritybll reads back a compressed client grid saved in
 * the download folder, writes a pipe-delimited export file split into chunks, and hands it to the
 * DAL to post vouchers. It then zips the two result files. Every DAL call takes the shared
 * CurrUserObj, so changing its FirmNumber changes which firm later queries use.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DAL;
using Serialization;
using System.IO;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace BLL
{
    /// <summary>
    /// Business layer for moving funds between the NBFC and securities sides, plus institutional
    /// payout. Every DAL object it creates is built from the same user object.
    /// </summary>
    public class bllNBFCtoSecurities : BLL.BllDisposable
    {
        /// <summary>
        /// Passed to every DAL constructor here, so its user name and firm number set the context
        /// of each query; getNBFCtoSecuritiesDetailsFilter changes FirmNumber on it for a while.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Keeps a reference to the caller's user object rather than a copy, so firm changes made
        /// by this class are visible to the caller while they last.
        /// </summary>
        public bllNBFCtoSecurities(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns the last cheque number through chequeno and the cash figure through cashamount,
        /// and returns a fixed message by its number.
        /// </summary>
        public string showDD(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno, out string chequeno, out double cashamount)
        {
            dalNBFCtoSecurities DAL = new dalNBFCtoSecurities(CurrUserObj);
            // The cheque number is looked up by account type, cash/bank code, series and voucher
            // number together.
            chequeno = DAL.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno);
            dalLDClassLibrary dALLD = new dalLDClassLibrary(CurrUserObj);
            // The cash figure depends only on the user name and the cash/bank code, not on the
            // series or voucher.
            cashamount = dALLD.showcash(CurrUserObj.UserName, tcCashbankcode);
            DAL.Dispose(); DAL = null; dALLD.Dispose(); dALLD = null;
            // Both DAL objects are already disposed here; the result is only the message fetched
            // by its number.
            return MessageHelper.GetMessage(14561);
        }

        /// <summary>
        /// Gathers every lookup list the screen needs and packs them into one compressed container.
        /// The argument order at the end fixes the position of each list in that container.
        /// </summary>
        public clsZipFile getNBFCtoSecuritiesDetails()
        {
            DataTable vDataTable = null;
            string sqlWhere = string.Format(@"""");
            var sequence = 0;
            // Series are limited to those with purpose 45; the filter method uses 44 instead.
            string sqlSearch = @"Purpose = 45";
            int code = 1;
            string sqlAdd = "";
            string exp = ""; string tableName = string.Format(@"""");
            List<string> lstRoles = new List<string>();

            vDataTable = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(code, sequence, exp, sqlSearch, sqlAdd, sqlWhere);
            var seriesmasterlist = bllCommon.FillgetSeriesmasterSC(vDataTable);
            sqlSearch = string.Empty;
            code = 35;
            // Code, exp and sequence are reassigned between calls, so each query uses the values
            // set just before it, not the initial ones.
            sqlSearch = "CACCTYPE = 'C0101' or CACCTYPE = 'C0102' or CACCTYPE ='C0105'";
            tableName = string.Format(@"""");
            exp = "CACCTYPE";

            sequence = 0;
            vDataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(code, sequence, exp, tableName, sqlSearch, sqlAdd, sqlWhere,string.Empty);
            var getClientlisttablelist = bllCommon.FillgetClientListTableSC(vDataTable);

            code = 1;
            sqlSearch = string.Empty;
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(code, sequence, exp, sqlSearch, sqlAdd, sqlWhere);
            var getNarrationList2 = bllCommon.FillgetNarrationmasterSC(vDataTable);

            code = 2; //Exchange master
            // The exchange query returns a DataSet, and only its first table is mapped.
            DataSet vds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(sequence, code);
            var getExchangemasterlist = bllCommon.FillgetExchangemasterSC(vds.Tables[0]);

            vDataTable = new dalLDClassLibrary(CurrUserObj).GetFirmMaster(string.Empty);
            var firmmasterlist = bllCommon.FillGetFirmMasterSC(vDataTable);

            code = 1;
            vDataTable = new dalLDClassLibrary(CurrUserObj).getBankmaster(code, sequence, "CBANKTYPE='B' or CBANKTYPE='C' or CBANKTYPE='F' or CBANKTYPE='T' or CBANKTYPE='I'", sqlSearch, sqlAdd, 2);
            var bankmasterlist = bllCommon.FillBankmasterSC(vDataTable);

            code = 1;
            vDataTable = new dalLDClassLibrary(CurrUserObj).getsetupparameters(sequence, code);
            // Setup rows are mapped by this class's own GetSetup, not by bllCommon, because only
            // the NBFC setup columns are read.
            var setupparamlist = GetSetup(vDataTable);

            var RolesCheck = new dalLDClassLibrary(CurrUserObj).RolesCheck(string.Empty, string.Empty, string.Empty); 
            lstRoles = RolesCheck.ToList<string>();

            vDataTable = new dalLDClassLibrary(CurrUserObj).getrecpurposecode();
            var _Purposecodelist = bllCommon.FillPurposecode(vDataTable);
         
            List<Model.ListContainer> VListContainer = new List<Model.ListContainer>();

            // Nine lists are serialized in this order: series, clients, narrations, exchanges,
            // firms, banks, setup, roles, purpose codes. A reader of the container must take them
            // in the same order.
            VListContainer = Compressor.AddCollection(Compressor.ExeByte<List<getSeriesmaster>>(seriesmasterlist)
             , Compressor.ExeByte<List<getClientlisttable>>(getClientlisttablelist)
             , Compressor.ExeByte<List<getNarrationmaster>>(getNarrationList2), Compressor.ExeByte<List<getExchangemaster>>(getExchangemasterlist), Compressor.ExeByte<List<GetFirmMaster>>(firmmasterlist), Compressor.ExeByte<List<BankDetails>>(bankmasterlist), Compressor.ExeByte<List<GetSetupParameters>>(setupparamlist), Compressor.ExeByte<List<string>>(lstRoles), Compressor.ExeByte<List<Purposecode>>(_Purposecodelist));

            // The flags passed to Execute are the same in every packing call in this class.
            return Compressor.Execute(VListContainer, true, false, string.Empty);

        }

        /// <summary>
        /// Maps setup rows into GetSetupParameters, one object per row. The breakup,
        /// minimum-balance and net-worth columns are read as Int64 and the client limit as Int32.
        /// InsertNBFCtoSecuritybll receives the breakup and minimum-balance values as parameters.
        /// </summary>
        public static List<Model.GetSetupParameters> GetSetup(DataTable vDataTable)
        {
            // Declaring the list instance
            System.Collections.Generic.List<Model.GetSetupParameters> objList = null;

            // Using DataTable-->List Object
            try
            {
                //Query Execution
                objList = vDataTable.Rows.Cast<DataRow>().Select(
                r => new Model.GetSetupParameters
                {
                    CHDFCepay = bllBase.String(r["CHDFCepay"], true),

                    NNbfcNetWorth = bllBase.Int64(r["NNbfcNetWorth"]),

                    NNbfcClientLimit = bllBase.Int32(r["NNbfcClientLimit"]),

                    NNbfcMinimumBalance = bllBase.Int64(r["NNbfcMinimumBalance"]),

                    NNbfcBreakupValue = bllBase.Int64(r["NNbfcBreakupValue"])


                }).ToList();
            }
            finally
            {
            }

            // Returns one item per row, so an empty table gives an empty list.
            return objList;
        }

        /// <summary>
        /// Gives the same lists as getNBFCtoSecuritiesDetails for series, clients, narrations and
        /// exchanges, but for the firm the caller picks. Firms, banks, setup, roles and purpose
        /// codes are left out.
        /// </summary>
        public clsZipFile getNBFCtoSecuritiesDetailsFilter(string SelectedFirmnumber)
        {
            DataTable vDataTable = null;
            string sqlWhere = string.Format(@"""");
            var sequence = 0;
            string sqlSearch = string.Format(@"Purpose = 44");
            int code = 1;
            string sqlAdd = "";
            string exp = "";
            string tableName = string.Format(@"""");

            // Saves the user's own firm number so it can be put back once the firm-specific
            // queries have run.
            string firmnumber = CurrUserObj.FirmNumber;
            // A null or blank selection leaves the current firm in place; any other value makes
            // the following DAL calls query that firm.
            if (!string.IsNullOrWhiteSpace(SelectedFirmnumber))
                CurrUserObj.FirmNumber = SelectedFirmnumber;

            vDataTable = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(code, sequence, exp, sqlSearch, sqlAdd, sqlWhere);
            var seriesmasterlist = bllCommon.FillgetSeriesmasterSC(vDataTable);

            sqlSearch = string.Empty;
            code = 35;
            // Adds Cisclient <> 'N' to the account-type filter, so accounts flagged 'N' are
            // dropped here but kept in the unfiltered method.
            sqlSearch = "Cisclient <> 'N' and (CACCTYPE = 'C0101' or CACCTYPE = 'C0102' or CACCTYPE ='C0105')";
            exp = "CACCTYPE";
            sequence = 0;
            vDataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(code, sequence, exp, tableName, sqlSearch,  sqlAdd, sqlWhere,string.Empty);
            var getClientlisttablelist = bllCommon.FillgetClientListTableSC(vDataTable);

            code = 1;
            sqlSearch = string.Empty;
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(code, sequence, exp, sqlSearch, sqlAdd, sqlWhere);
            var getNarrationList2 = bllCommon.FillgetNarrationmasterSC(vDataTable);

            code = 2; //Exchange master
            DataSet vds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(sequence, code);
            var getExchangemasterlist = bllCommon.FillgetExchangemasterSC(vds.Tables[0]);
            // Restores the original firm only after all four firm-specific queries, so the
            // selected firm is in force for each of them.
            CurrUserObj.FirmNumber = firmnumber;
            var VListContainer = new List<Model.ListContainer>();
            // Four lists in the order series, clients, narrations, exchanges, the same order as
            // the first four of the unfiltered method.
            VListContainer = Compressor.AddCollection(Compressor.ExeByte<List<getSeriesmaster>>(seriesmasterlist), Compressor.ExeByte<List<getClientlisttable>>(getClientlisttablelist), Compressor.ExeByte<List<getNarrationmaster>>(getNarrationList2), Compressor.ExeByte<List<getExchangemaster>>(getExchangemasterlist));
            return Compressor.Execute(VListContainer, true, false, string.Empty);

        }
        /// <summary>
        /// Records an activity-history entry, then fetches the client grid for the given criteria
        /// and returns it compressed as one list.
        /// </summary>
        public clsZipFile GetNBFCtoSecuritybll(Model.ModNBFCtoSecurities nbfc)
        {
            new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserName, "Activity Option executed for number = NBFC To Securities for NBFC Fund transfer cash bank: " + Convert.ToString(nbfc.NBFCFundTrasnferCashBank), 1513, string.Empty, string.Empty, string.Empty, 0, true, 1);

            DataSet vDataTable = null;
            dalNBFCtoSecurities DAL = new dalNBFCtoSecurities(CurrUserObj);
            // Returns a DataSet whose first table holds the grid rows; GetListNBFCtoSecurity maps
            // it.
            vDataTable = DAL.GetNBFCtoSecuritydal(nbfc);
            var contractlist = GetListNBFCtoSecurity(vDataTable);
            List<Model.ListContainer> VListContainer = new List<Model.ListContainer>();
            VListContainer = Compressor.AddCollection(Compressor.ExeByte<List<ModNBFCtoSecuritiesGrid>>(contractlist));
            var data = Compressor.Execute(VListContainer, true, false, string.Empty);
            // Disposal runs after Execute has produced data, so clearing the DataSet and lists
            // cannot affect the returned container.
            DAL.Dispose(); DAL = null;
            DisposeDataSet(ref vDataTable);
            this.DisposeGenericList(ref contractlist);
            this.DisposeGenericList(ref VListContainer);
            return data;
        }
        /// <summary>
        /// Maps the first table of the DataSet into grid rows, including the totalDrBalance and
        /// limitAllowed values that InsertNBFCtoSecuritybll later splits into export lines. A null
        /// DataSet, or one without tables, gives an empty list rather than null.
        /// </summary>
        public static List<Model.ModNBFCtoSecuritiesGrid> GetListNBFCtoSecurity(DataSet vDataTable)
        {

            // Declaring the list instance
            System.Collections.Generic.List<Model.ModNBFCtoSecuritiesGrid> objList = null;

            // Using DataTable-->List Object
            if (vDataTable == null || vDataTable.Tables.Count == 0 || vDataTable.Tables[0] == null)
                return new List<ModNBFCtoSecuritiesGrid>();
            // Only Tables[0] is read; any other tables in the DataSet are ignored.
            try
            {
                //Query Execution
                objList = vDataTable.Tables[0].Rows.Cast<System.Data.DataRow>().Select(
                r => new Model.ModNBFCtoSecuritiesGrid
                {
                    clientCode = bllBase.String(r["CLIENT1_CODE"], true),
                    clientName = bllBase.String(r["LONG_NAME"], true),

                    paymentRatio = bllBase.Double(r["PayoutRatio"]),

                    financialLimit = bllBase.Double(r["FinanciallimitField"]),

                    fundingPerScrip = bllBase.Int32(r["FUNDINGPERSCRIPLIMIT"]),

                    totalDrBalance = bllBase.Double(r["TOTALDRBALANCE"]),

                    totalBillDebit = bllBase.Double(r["TOTALBILLDEBIT"]),

                    requiredFund = bllBase.Double(r["REQUIREDFUND"]),

                    limitSanctioned = bllBase.Double(r["LIMITSANCTIONED"]),

                    limitAllowed = bllBase.Double(r["LIMITALLOWED"]),

                }).ToList<Model.ModNBFCtoSecuritiesGrid>();
            }
            finally
            {
            }

            return objList;


        }
        /// <summary>
        /// Builds the export file from a saved client grid and posts the NBFC and securities
        /// vouchers through the DAL. It returns the name of a zip holding the two files the DAL
        /// produces. The file-name parameters are overwritten with new generated names before use.
        /// </summary>
        public string InsertNBFCtoSecuritybll(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber, string icnbfctransfer, long NNbfcBreakupValue, long NNbfcMinimumBalance, string tcOption, int tnPurpose, int tnautomarkbankreco)
        {
            string exception = string.Empty, ExportFile = string.Empty;

            #region NBFC File Generate

            // The import file name is resolved against the download folder and checked first, so a
            // name that leads outside that folder throws before anything is read.
            byte[] container = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath(string.Empty, false), icimportfile));
            byte[] buffer = Compressor.getUncompressByteArray(container);
            // The buffer must deserialize to a List of ModNBFCtoSecuritiesGrid, as saved by the
            // grid methods' packing; the as-cast gives null for any other type.
            List<ModNBFCtoSecuritiesGrid> contractlist = Serialization.Server.Deserialize(buffer) as List<ModNBFCtoSecuritiesGrid>;

            #region File Writing
            // The export file is the download folder plus a bare GUID with no extension; a new
            // GUID each call keeps separate runs apart even though the writer appends.
            ExportFile = string.Format(@"{0}{1}", bllBase.getDownloadPath(string.Empty, false), Guid.NewGuid());

            // Fresh GUID names with a .export extension; the branch below replaces them with _SoD
            // names, so these stand only when tcOption is NOOVERDRAFT.
            icnbfcfile = string.Format(@"{0}", Guid.NewGuid().ToString() + ".export");
            icsecuritiesfile = string.Format(@"{0}", Guid.NewGuid().ToString() + ".export");

            // Any option other than NOOVERDRAFT splits totalDrBalance, above the minimum balance,
            // and logs under 1515. NOOVERDRAFT splits limitAllowed with no minimum check and logs
            // under 1513.
            if (tcOption != "NOOVERDRAFT")
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserName, "Activity Option executed for number = NBFC To Securities Transfer cash bank: " + Convert.ToString(icnbfccashbank), 1515, string.Empty, string.Empty, string.Empty, 0, true, 1);
                // Both output names get an _SoD suffix in this branch, which tells them apart from
                // the NOOVERDRAFT files.
                icnbfcfile = string.Format(@"{0}", Guid.NewGuid().ToString() + "_SoD.export");
                icsecuritiesfile = string.Format(@"{0}", Guid.NewGuid().ToString() + "_SoD.export");


                // Function to write records in a file.
                using (StreamWriter sw = new StreamWriter(ExportFile, true))
                {
                    // Each line is client code, pipe, amount, pipe; one client can give several
                    // lines when its amount is split.
                    foreach (var obj in contractlist)
                    {
                        // A client needs a positive balance strictly above NNbfcMinimumBalance;
                        // for example, with a minimum of 1000, a balance of exactly 1000 writes
                        // nothing.
                        if (obj.totalDrBalance > 0 && (obj.totalDrBalance > NNbfcMinimumBalance))
                        {
                            // A breakup value of 0 turns splitting off, so the whole balance goes
                            // on one line.
                            if (obj.totalDrBalance <= NNbfcBreakupValue || NNbfcBreakupValue == 0)
                            {
                                sw.WriteLine(obj.clientCode + "|" + obj.totalDrBalance.ToString() + "|");//"CLTCode" "|"
                            }
                            else
                            {
                                // FirstAmt sums the full chunks written; LastAmt is what is left
                                // after them.
                                var FirstAmt = (double)0;
                                var LastAmt = (double)0;

                                // Writes one line per full breakup chunk. With a balance of 2500
                                // and a breakup of 1000, the loop runs at i = 1000 and 2000 and
                                // stops at 3000. That gives two lines of 1000 and leaves FirstAmt
                                // at 2000.
                                for (var i = FirstAmt + NNbfcBreakupValue; i <= obj.totalDrBalance; i += NNbfcBreakupValue)
                                {
                                    sw.WriteLine(obj.clientCode + "|" + NNbfcBreakupValue.ToString() + "|");//"CLTCode" "|"
                                    FirstAmt += NNbfcBreakupValue;
                                }

                                // The remainder is written only if positive: 2500 − 2000 gives a
                                // line of 500, while a balance of exactly 3000 leaves 0 and no
                                // extra line.
                                LastAmt = obj.totalDrBalance - FirstAmt;
                                if (LastAmt > 0)
                                {
                                    sw.WriteLine(obj.clientCode + "|" + LastAmt.ToString() + "|");//"CLTCode" "|"

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserName, "Activity Option executed for number = NBFC To Securities for NBFC Fund transfer cash bank: " + Convert.ToString(icnbfccashbank), 1513, string.Empty, string.Empty, string.Empty, 0, true, 1);
                // Function to write records in a file.
                using (StreamWriter sw = new StreamWriter(ExportFile, true))
                {
                    foreach (var obj in contractlist)
                    {
                        // In this branch only limitAllowed counts: any positive value is written,
                        // with no minimum-balance threshold.
                        if (obj.limitAllowed > 0d)
                        {
                            // Same rule as the other branch: with no breakup, or an amount within
                            // it, the whole limit goes on one line.
                            if (obj.limitAllowed <= NNbfcBreakupValue || NNbfcBreakupValue == 0)
                            {
                                sw.WriteLine(obj.clientCode + "|" + obj.limitAllowed.ToString() + "|");//"CLTCode" "|"

                            }
                            else
                            {
                                var FirstAmt = (double)0;
                                var LastAmt = (double)0;

                                // Same chunking as above applied to limitAllowed: a limit of 1500
                                // with a breakup of 1000 writes 1000, then a remainder line of
                                // 500.
                                for (var i = FirstAmt + NNbfcBreakupValue; i <= obj.limitAllowed; i += NNbfcBreakupValue)
                                {
                                    sw.WriteLine(obj.clientCode + "|" + NNbfcBreakupValue.ToString() + "|");//"CLTCode" "|"
                                    FirstAmt += NNbfcBreakupValue;
                                }

                                LastAmt = obj.limitAllowed - FirstAmt;
                                if (LastAmt > 0)
                                {
                                    sw.WriteLine(obj.clientCode + "|" + LastAmt.ToString() + "|");//"CLTCode" "|"

                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #endregion

            // The DAL is created only after the export file is closed by the using block, so the
            // file is complete when its path is passed in.
            dalNBFCtoSecurities DAL = new dalNBFCtoSecurities(CurrUserObj);

            // Passes the export path and the new output names; the DAL is expected to write those
            // two files into the download folder, where the zip step looks for them.
            exception = DAL.InsertNBFCtoSecuritydal(ExportFile, icnbfcfile, icsecuritiesfile, icfiledirectory, icnbfcvoucherseries, icnbfcexchange, innbfcvoucherno, idnbfcvoucherdate, icnbfccashbank, icnbfcchequenumber, icnbfcnarrationline1, icnbfcnarrationline2, icnbfcnarrationline3, icnbfcnarrationline4, icsecuritiesfirmnumber, icsecuritiesvoucherseries, icsecuritiesexchange, insecuritiesvoucherno, idsecuritiesvoucherdate, icsecuritiescashbank, icsecuritiesnarrationline1, icsecuritiesnarrationline2, icsecuritiesnarrationline3, icsecuritiesnarrationline4, icexportbankformat, icnbfcshortcode, icnbfcbankaccountnumber, icnbfcbankbranch, icsecuritiesbankaccountnumber, icnbfctransfer, NNbfcBreakupValue, tnPurpose, tnautomarkbankreco, bllCommon.filedirectory(CurrUserObj));

            DAL.Dispose(); DAL = null;
            string message = string.Empty;

            // An error result from the DAL becomes an exception with its message, so no zip name
            // is returned after a failed insert.
            if (global::DAL.ErrorHelper.HasError(exception, out message))
            {
                throw new Exception(message);
            }
            // The zip name is a new GUID chosen here; the caller gets this name back to fetch the
            // zip.
            var CLAwTrans = string.Format(@"{0}", Guid.NewGuid());
            var directory = bllBase.getDownloadPath(string.Empty, false);
            // The zip is built only when both output files exist; otherwise the name is still
            // returned but nothing is zipped under it.
            if (File.Exists(directory + icnbfcfile) && File.Exists(directory + icsecuritiesfile))
            {
                clsZipFile zip = Compressor.createZip(CLAwTrans, directory + icnbfcfile, directory + icsecuritiesfile);
            }
            // Returns the generated zip name as a string.
            return CLAwTrans;

        }
        /// <summary>
        /// Fetches the securities-to-NBFC grid and returns it compressed as one list, after logging
        /// activity under 1515.
        /// </summary>
        public clsZipFile getSecuritytoNBFC(Model.ModNBFCtoSecurities nbfc)
        {
            new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserName, "Activity Option executed for number = NBFC To Securities for NBFC Fund transfer cash bank: " + Convert.ToString(nbfc.NBFCFundTrasnferCashBank), 1515, string.Empty, string.Empty, string.Empty, 0, true, 1);

            DataTable vDataTable = null;
            var contractlist = new List<ModNBFCtoSecuritiesGrid>();
            dalNBFCtoSecurities DAL = new dalNBFCtoSecurities(CurrUserObj);
            vDataTable = DAL.getSecuritytoNBFC(nbfc);
            // With IgnorePaisa equal to 1 the DAL result has the CLIENT1_CODE/TOTALDRBALANCE
            // column layout; otherwise it uses the cClientcode/cAmount layout, so the matching
            // mapper must be chosen.
            if (nbfc.IgnorePaisa == 1)
                contractlist = FillSectoNBFCIng(vDataTable);
            else
                contractlist = FillSectoNBFC(vDataTable);


            List<Model.ListContainer> VListContainer = new List<Model.ListContainer>();
            VListContainer = Compressor.AddCollection(Compressor.ExeByte<List<ModNBFCtoSecuritiesGrid>>(contractlist));
            var data = Compressor.Execute(VListContainer, true, false, string.Empty);
            DAL.Dispose(); DAL = null;
            this.DisposeGenericList(ref contractlist);
            this.DisposeGenericList(ref VListContainer);
            return data;
        }
        /// <summary>
        /// Maps rows with the upper-case column layout into grid rows, filling totalDrBalance from
        /// TOTALDRBALANCE and NMAXIMUMALLOWED. It leaves the limit and fund fields unset.
        /// </summary>
        public static List<Model.ModNBFCtoSecuritiesGrid> FillSectoNBFCIng(DataTable vDataTable)
        {
            // Declaring the list instance
            System.Collections.Generic.List<Model.ModNBFCtoSecuritiesGrid> objList = null;

            // Using DataTable-->List Object
            try
            {
                //Query Execution
                objList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(
                r => new Model.ModNBFCtoSecuritiesGrid
                {
                    clientCode = bllBase.String(r["CLIENT1_CODE"], true),
                    clientName = bllBase.String(r["LONG_NAME"], true),

                    paymentRatio = bllBase.Double(r["PAYOUTRATIO"]),

                    financialLimit = bllBase.Double(r["FINANCIALLIMITFIELD"]),

                    totalDrBalance = bllBase.Double(r["TOTALDRBALANCE"]),

                    NMAXIMUMALLOWED = bllBase.Double(r["NMAXIMUMALLOWED"])

                }).ToList<Model.ModNBFCtoSecuritiesGrid>();
            }

            finally
            {
            }

            return objList;
        }
        /// <summary>
        /// Maps rows with the c-prefixed column layout. The transfer amount comes from cAmount and
        /// is stored in totalDrBalance, so both mappers show the amount in the same property.
        /// </summary>
        public static List<Model.ModNBFCtoSecuritiesGrid> FillSectoNBFC(DataTable vDataTable)
        {
            // Declaring the list instance
            System.Collections.Generic.List<Model.ModNBFCtoSecuritiesGrid> objList = null;
            // Using DataTable-->List Object
            try
            {

                //Query Execution
                objList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(
                r => new Model.ModNBFCtoSecuritiesGrid
                {
                    clientCode = bllBase.String(r["cClientcode"], true),
                    clientName = bllBase.String(r["cClientname"], true),

                    paymentRatio = bllBase.Double(r["cPayoutratio"]),

                    financialLimit = bllBase.Double(r["cFinancialLimit"]),

                    totalDrBalance = bllBase.Double(r["cAmount"]),

                    NMAXIMUMALLOWED = bllBase.Double(r["NMAXIMUMALLOWED"])
                }).ToList<Model.ModNBFCtoSecuritiesGrid>();
            }

            finally
            {
            }

            return objList;
        }
        /// <summary>
        /// Runs the institutional payout insert and returns its result grid, plus, when the DAL
        /// reports file names, a zip of the generated files, together in one container.
        /// </summary>
        public clsZipFile insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile,Model.InstitutionpayoutSC _InstitutionpayoutSC)
        {

            List<Model.InstitutionpayoutgridSC> gridlist = new List<Model.InstitutionpayoutgridSC>();
            string exception = string.Empty;
            DataTable dtTable = new DataTable();
            dalNBFCtoSecurities DAL = new dalNBFCtoSecurities(CurrUserObj);
            // The DAL gives back the grid table and, through the out string, a tilde-separated
            // text whose segments name the generated files.
            dtTable = DAL.insertInstitutionalpayout(lcJustfilename, lcoption, lcInstitutionalFile, _InstitutionpayoutSC, bllCommon.filedirectory(CurrUserObj), out exception);
            gridlist = FillGridDetails(dtTable);

            List<string> files = new List<string>();
            // Files are collected only when the text contains '~' and its second segment is not
            // blank. Segments 1 and 3 are then read as file names in the download folder.
            if (!string.IsNullOrWhiteSpace(exception) && exception.Contains("~") && !string.IsNullOrWhiteSpace(exception.Split('~')[1]))
            {
                files.Add(bllBase.getDownloadPath(string.Empty, false) + exception.Split('~')[1]);//direct dbf file
                files.Add(bllBase.getDownloadPath(string.Empty, false) + exception.Split('~')[3]);//pick up
            }

            byte[] zip = null;

            // With no file names, zip stays null and the container gets the grid with a null
            // second entry.
            if (files != null && files.Count > 0)
            {
                clsZipFile zipfull = Compressor.createZip(bllBase.getFileName(), files.ToArray());
                zip = zipfull.ZipStream;
            }

            var VListContainer = new List<Model.ListContainer>();
            // The container holds the serialized grid first, then the raw zip bytes.
            VListContainer = Compressor.AddCollection(Compressor.ExeByte<List<InstitutionpayoutgridSC>>(gridlist), zip);

            var data = Compressor.Execute(VListContainer, true, false, string.Empty);
            DAL.Dispose(); DAL = null;
            return data;
        }
        /// <summary>
        /// Joins directory and file name and checks the result stays inside the directory. A blank
        /// file name throws UnauthorizedAccessException. So does a name that resolves elsewhere:
        /// "..\x" under "D:\dl\" resolves to "D:\x", which does not start with "D:\dl\".
        /// </summary>
        private static string GetDownloadFilePath(string directory, string fileName)
        {
            string combined = directory + fileName;
            // An empty directory is treated as the current working directory for the check.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            // A trailing separator is added so that a folder such as "D:\dl2" cannot pass a prefix
            // test against "D:\dl".
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            // The candidate path is normalized the same way as the base, so "." and ".." segments
            // are resolved before comparing.
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? Path.Combine(".", fileName ?? string.Empty) : combined);
            // The comparison ignores case, the same for both separator styles.
            if (string.IsNullOrWhiteSpace(fileName) || !fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid import file path.");
            // Returns the joined string as given, not the normalized full path.
            return combined;
        }

        /// <summary>
        /// Maps payout rows into grid rows through BLLConverter by column name. nVallan is read as
        /// Int64 and the three amounts as doubles; a table with no rows gives an empty list.
        /// </summary>
        private List<Model.InstitutionpayoutgridSC> FillGridDetails(System.Data.DataTable vDataTable)
        {

            // Declaring the list instance
            System.Collections.Generic.List<Model.InstitutionpayoutgridSC> objList = new List<Model.InstitutionpayoutgridSC>();

            // The initial empty list is replaced by this mapped list, one item per row in table
            // order.
            objList = vDataTable.Rows.Cast<System.Data.DataRow>().Select(
            r => new Model.InstitutionpayoutgridSC
            {
                cClientcode = BLLConverter.GetString(r, "cClientcode"),

                cClientname = BLLConverter.GetString(r, "cClientname"),

                cBranchcode = BLLConverter.GetString(r, "cBranchcode"),

                nVallan = BLLConverter.GetInt64(r, "nVallan"),

                cCpcode = BLLConverter.GetString(r, "ccpcode"),

                nOverallamount = BLLConverter.GetDouble(r, "nOverallamount"),

                nPickupamount = BLLConverter.GetDouble(r, "nPickupamount"),

                nAdjustdiff = BLLConverter.GetDouble(r, "nAdjustdiff"),

            }).ToList<Model.InstitutionpayoutgridSC>();
            return objList;
        }


    }
}
