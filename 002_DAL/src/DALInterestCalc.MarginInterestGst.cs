/*
 * Computes margin interest with GST by handing the request to one of several add-on classes,
 * chosen first by tcOptionType and, for MARGININTEREST_GALVETRO, by the user's licence value.
 * Every add-on gets the shared objldclasslibrary, which carries its error message back and whose
 * connection is killed in the finally block on every exit. In the sub-broker variant, the add-on's
 * result is written to an XML file, passed back into a second add-on call that filters it, and the
 * filtered rows are appended as tab-separated lines to a new file whose path is returned. The
 * other paths return "OK" and hand their results back through IntDet, tblClient, tblJvInterest and
 * tcOutputfile.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using Model;

namespace DAL
{
    public partial class DALInterestCalc:DalDispose
    {
        /// <summary>
        /// Returns either "OK" or, on the sub-broker path, the full path of the generated
        /// client-wise file, so callers must tell these apart. Any add-on error is raised as an
        /// Exception whose message is the add-on's own text, and no catch is present, so it reaches
        /// the caller.
        /// </summary>
        public string MarginInterest_GSTCalc(string tcOptionType, DateTime dtJournal,
            DateTime dtStartDate, DateTime dtEndDate, double lnInterestAmt, 
            string lcSeriesCode, string lcAccountCode, int lnEntireBranch, string lcBranchCode,
            int lnSetOffExch, string lcExchCode, int lnExcludeDerivative, int lnEntireFirm,
            string lcFirmNum, int lnSetOffCashAcc, int lnEntireProduct, int lnProductCode,
            int lnCreditInterest, string lcNarr1, string lcNarr2, string lcNarr3, string lcNarr4,
            int lnIgnoreFamily, int lnFileGen, int lnProductInterest, string lcProductString,
            string lcInterestFreq, int lnIgnoreInactive, int lnclearbalance, int lnIgnoreMutualfund,
            out string tcBlockomge, string tccgstaccount, string tcsgstaccount,
            string tcigstaccount, string tcugstaccount, int tnapplygst, string tcProductcode,
            string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcServicestate, string tcIncomeIntoffsetaccount, out DataTable IntDet,
            out string tcOutputfile, int tnreceiptonrealized, int tnMarkettype, GetDirPath tcOutputlocation, int tnUsePaymentstop,
            int tnIncludePeak, int tnNewformat,out DataTable tblClient, out DataTable tblJvInterest)
        {
            // C# requires every out parameter to be assigned before any return. Setting them here
            // means a tcOptionType that matches no branch still returns "OK", with blank strings
            // and empty tables.
            tcBlockomge = tcOutputfile = "";            
            tblClient = new DataTable();
            IntDet = new DataTable();
            tblJvInterest = new DataTable();
            // Every add-on is handed the client and branch filters stored on the logged-in user
            // object currUserObj, not the filter values passed in as parameters.
            string tcClients = currUserObj.gcClient_filter;
            string tcBranchs = currUserObj.gcBranch_filter;
            string tcSatutsoring = "";
            string tcError = String.Empty;
            // These are passed unchanged to every add-on call. Only the MARGININTEREST_GALVETRO
            // path can replace tnPreviosdays, taking the value packed into lcNarr1.
            int tnPreviosdays = 0, tnClosed = 1;

            // The try has a finally but no catch, so an exception from an add-on, from parsing or
            // from file writing propagates only after the connection has been killed.
            try
            {
                // Option strings are matched exactly and case-sensitively, so "armani" falls
                // through to the final return "OK" without doing any work.
                if (tcOptionType == "ARMANI")
                {
                    Ralletix.AR objAR = new Ralletix.AR();
                    // Unlike the ABC call below, this call also passes lcInterestFreq as a
                    // trailing argument.
                    IntDet = objAR.MarginInterestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                        lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                        dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                        tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, lcInterestFreq);
                    // Add-ons report failure through objldclasslibrary.gcErrormessage rather than by
                    // throwing. It is read before Dispose so the add-on is released before the
                    // error is raised.
                    tcError = objldclasslibrary.gcErrormessage;
                    objAR.Dispose();
                    objAR = null;
                    // The add-on's message becomes the exception text. The return on the next line
                    // is reached only when HasError reports no error.
                    if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);
                    return "OK";
                }
                else if (tcOptionType == "ABC")
                {
                    // Same flow as the ARMANI branch: call the add-on, capture the message,
                    // dispose it, then throw or return "OK".
                    Bradelin.Ab objAb = new Bradelin.Ab();
                    IntDet = objAb.MarginInterestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                        lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                        dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                        tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak);
                    tcError = objldclasslibrary.gcErrormessage;
                    objAb.Dispose();
                    objAb = null;
                    if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);
                    return "OK";
                }
                else if (tcOptionType == "MARGININTEREST_GALVETRO")
                {
                    string lcGALVETROMarginsubbroker = string.Empty;
                    // lcNarr1 can carry packed values separated by "##". Example: "Interest
                    // charged##3##T" gives narration "Interest charged", tnPreviosdays 3 and
                    // sub-broker flag "T". With no "##", Split returns one element, the block
                    // below is skipped and the flag stays empty.
                    string[] lcarr = lcNarr1.Split(new string[] { "##" }, StringSplitOptions.None);                    
                    
                    if (lcarr != null && lcarr.Length >= 2)
                    {
                        lcNarr1 = lcarr[0];
                        // Convert.ToInt32 throws FormatException if the second part is not an
                        // integer. That includes an empty part, as in "text####T", and the
                        // exception propagates through the finally.
                        tnPreviosdays = Convert.ToInt32(lcarr[1]);
                        // The third part is optional. "text##3" leaves the flag empty and takes
                        // the direct add-on path further down.
                        lcGALVETROMarginsubbroker = lcarr.Length > 2 ? lcarr[2] : string.Empty;
                    }
                    // Only an exact "T" selects the sub-broker file. A lowercase "t" or any other
                    // value goes to the plain add-on calls.
                    if (lcGALVETROMarginsubbroker == "T")
                    {
                        // The licence checks go in a fixed order. GALVINIA and LANROREX are matched
                        // before the myCondition test, so myCondition routes to BravoTec only for
                        // other licences, and any licence not listed falls through to the Galvetro
                        // add-on.
                        if (currUserObj.lcLicVal == "GALVINIA")
                        {
                            // Each sub-broker branch works in two passes: this call computes the
                            // interest into IntDet, and after the error check the table is saved
                            // to XML and re-read by Interestdigitalclifilter, which replaces
                            // IntDet.
                            Galvinia.Fisdomaddon objAddon = new Galvinia.Fisdomaddon();
                            IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                                lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                                dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                                tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);
                            tcError = objldclasslibrary.gcErrormessage;
                            objAddon.Dispose();
                            objAddon = null;
                           
                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            // A new GUID name per run keeps files from separate runs apart.
                            // DefaultView.ToTable() copies the rows as the default view currently
                            // presents them before they are written.
                            string filename = System.Guid.NewGuid().ToString();
                            XmlFileWriter.DataTableToXml(IntDet.DefaultView.ToTable(), filename, true);

                            string con1 = DBConnection.Initconnection(currUserObj, objldclasslibrary, "");
                           
                            // A fresh add-on instance is created for the filtering pass because
                            // the first one was disposed above.
                            Galvinia.Fisdomaddon callconnection = new Galvinia.Fisdomaddon();
                            Ldcommon.ldclasslibrary clientObj = new Ldcommon.ldclasslibrary();

                            // The last argument must point at the XML written above. It is built
                            // as the download path plus the GUID name plus ".xml", so the two
                            // places must agree on the file's location and name.
                            IntDet = callconnection.Interestdigitalclifilter(dtStartDate, objldclasslibrary, 1,
                                0, "", "", "", bllBase.getDownloadPath(), 0, 0,
                                clientObj, "", "", 0, 0,
                                0, 0, 0.00, 0.00, "", 0, bllBase.getDownloadPath() + filename + ".xml");

                            // The error message is captured again after the second pass so that a
                            // failure in filtering is raised before the row check.
                            tcError = objldclasslibrary.gcErrormessage;
                            callconnection.Dispose();
                            callconnection = null;
                            
                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);
                            
                            // An empty filtered result is raised as an error, so the file-writing
                            // loop below always has at least one row to write.
                            if (!(IntDet.Rows.Count > 0))
                                throw new Exception("SUB BROKER CODE ISN'T AVIABLE TO GENERATE THIS FILE");
                        }
                        else if (currUserObj.lcLicVal == "LANROREX")
                        {
                            // Same two-pass flow as the branch above, using the Lanrorex add-on
                            // for both passes.
                            Lanrorex.Cholaaddon objAddon = new Lanrorex.Cholaaddon();
                            IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                                lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                                dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                                tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);
                            tcError = objldclasslibrary.gcErrormessage;
                            objAddon.Dispose();
                            objAddon = null;

                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            string filename = System.Guid.NewGuid().ToString();
                            XmlFileWriter.DataTableToXml(IntDet.DefaultView.ToTable(), filename, true);

                            string con1 = DBConnection.Initconnection(currUserObj, objldclasslibrary, "");

                            Lanrorex.Cholaaddon callconnection = new Lanrorex.Cholaaddon();
                            Ldcommon.ldclasslibrary clientObj = new Ldcommon.ldclasslibrary();

                            IntDet = callconnection.Interestdigitalclifilter(dtStartDate, objldclasslibrary, 1,
                                0, "", "", "", bllBase.getDownloadPath(), 0, 0,
                                clientObj, "", "", 0, 0,
                                0, 0, 0.00, 0.00, "", 0, bllBase.getDownloadPath() + filename + ".xml");

                            tcError = objldclasslibrary.gcErrormessage;
                            callconnection.Dispose();
                            callconnection = null;
                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            if (!(IntDet.Rows.Count > 0))
                                throw new Exception("SUB BROKER CODE ISN'T AVIABLE TO GENERATE THIS FILE");
                        }
                        else if (currUserObj.lcLicVal == "BRAVOTEC" || currUserObj.myCondition == true)
                        {
                            // Same two-pass flow, using the BravoTec add-on for both passes.
                            BravoTec.BravoTecaddon objAddon = new BravoTec.BravoTecaddon();
                            IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                                lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                                dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                                tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);
                            tcError = objldclasslibrary.gcErrormessage;
                            objAddon.Dispose();
                            objAddon = null;

                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            string filename = System.Guid.NewGuid().ToString();
                            XmlFileWriter.DataTableToXml(IntDet.DefaultView.ToTable(), filename, true);

                            string con1 = DBConnection.Initconnection(currUserObj, objldclasslibrary, "");

                            BravoTec.BravoTecaddon callconnection = new BravoTec.BravoTecaddon();
                            Ldcommon.ldclasslibrary clientObj = new Ldcommon.ldclasslibrary();

                            IntDet = callconnection.Interestdigitalclifilter(dtStartDate, objldclasslibrary, 1,
                                0, "", "", "", bllBase.getDownloadPath(), 0, 0,
                                clientObj, "", "", 0, 0,
                                0, 0, 0.00, 0.00, "", 0, bllBase.getDownloadPath() + filename + ".xml");

                            tcError = objldclasslibrary.gcErrormessage;
                            callconnection.Dispose();
                            callconnection = null;

                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            if (!(IntDet.Rows.Count > 0))
                                throw new Exception("SUB BROKER CODE ISN'T AVIABLE TO GENERATE THIS FILE");
                        }
                        else
                        {
                            // Only the Galvetro add-on receives tnNewformat and fills
                            // tblJvInterest. On every other path tblJvInterest stays the empty
                            // table created at entry.
                            Galvetro.Kotakaddon objAddon = new Galvetro.Kotakaddon();
                            // This call passes two extra trailing arguments, tnNewformat and out
                            // tblJvInterest, beyond those the other add-ons receive.
                            IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                                lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                                dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                                tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient, tnNewformat, out tblJvInterest);
                            tcError = objldclasslibrary.gcErrormessage;
                            objAddon.Dispose();
                            objAddon = null;

                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            string filename = System.Guid.NewGuid().ToString();
                            XmlFileWriter.DataTableToXml(IntDet.DefaultView.ToTable(), filename, true);
                            
                            string con1 = DBConnection.Initconnection(currUserObj, objldclasslibrary, "");

                            Galvetro.Kotakaddon callconnection = new Galvetro.Kotakaddon();
                            Ldcommon.ldclasslibrary clientObj = new Ldcommon.ldclasslibrary();

                            IntDet = callconnection.Interestdigitalclifilter(dtStartDate, objldclasslibrary, 1,
                                0, "", "", "", bllBase.getDownloadPath(), 0,0,
                                clientObj, "", "", 0, 0,
                                0, 0, 0.00, 0.00, "", 0, bllBase.getDownloadPath() + filename + ".xml");

                            tcError = objldclasslibrary.gcErrormessage;
                            callconnection.Dispose();
                            callconnection = null;
                            clientObj.Dispose();
                            clientObj = null;

                            if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);

                            // Here a null IntDet is also treated as having no rows and gets the
                            // same message instead of failing on Rows.
                            if (IntDet == null || IntDet.Rows.Count <= 0) throw new Exception("SUB BROKER CODE ISN'T AVIABLE TO GENERATE THIS FILE");

                        }
                        
                        //finally creating text file for Client wise 
                        string contents1 = string.Empty;
                        // The file gets a GUID name and an .xls extension, but it holds plain text
                        // lines whose fields are separated by tab characters.
                        string Filepath1 = bllBase.getDownloadPath() + "\\" + Guid.NewGuid().ToString() + ".xls";
                        // One line is written per row of the filtered IntDet, in table order.
                        for (int i = 0; i <= IntDet.Rows.Count - 1; i++)
                        {
                            // The column layout depends on the licence value. QUANTA, or any user
                            // with myCondition set, gets 25 fields that use DATE, col_10,
                            // Brokerage and the ST_Txn columns. Every other user gets 19 fields
                            // that use Date_, Interest_rate and the two Brokerage_Excl_S and
                            // Brokerage_Incl_S columns. Naming a column the table lacks makes the
                            // row indexer throw ArgumentException.
                            if (currUserObj.lcLicVal == "QUANTA" || currUserObj.myCondition == true)
                            {
                                // Each field is trimmed and followed by a tab, so every line ends
                                // with a trailing tab before WriteLine adds the line break.
                                contents1 = IntDet.Rows[i]["ShortCode"].ToString().Trim() + "\t" + IntDet.Rows[i]["DATE"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["CLIENT_NAM"].ToString().Trim() + "\t" + IntDet.Rows[i]["CLIENT_ADD"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_01"].ToString().Trim() + "\t" + Convert.ToDateTime(IntDet.Rows[i]["CRDATE"]).ToString("dd/MM/yyyy") + "\t"
                                        + IntDet.Rows[i]["COL_05"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_09"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["col_10"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_11"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_13"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_16"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_19"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_22"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["Brokerage"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_25"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_27"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_29"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["ST_Txn_With_Pe"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_31"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_33"].ToString().Trim() + "\t" + IntDet.Rows[i]["ST_Txn_Without_"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_35"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_37"].ToString().Trim() + "\t" + 
                                        IntDet.Rows[i]["COL_39"].ToString().Trim()+"\t";
                            }
                            else
                            {
                                // The non-QUANTA layout reads Date_ instead of DATE and the
                                // COL_15, COL_23 and COL_28 columns instead of COL_13, COL_16,
                                // COL_22 and the other QUANTA-only fields.
                                contents1 = IntDet.Rows[i]["ShortCode"].ToString().Trim() + "\t" + IntDet.Rows[i]["Date_"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["CLIENT_NAM"].ToString().Trim() + "\t" + IntDet.Rows[i]["CLIENT_ADD"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_01"].ToString().Trim() + "\t" + Convert.ToDateTime(IntDet.Rows[i]["CRDATE"]).ToString("dd/MM/yyyy") + "\t"
                                        + IntDet.Rows[i]["COL_05"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_09"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["Interest_rate"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_11"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_15"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_19"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_23"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_28"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["Brokerage_Excl_S"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_33"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["Brokerage_Incl_S"].ToString().Trim() + "\t" + IntDet.Rows[i]["COL_37"].ToString().Trim() + "\t"
                                        + IntDet.Rows[i]["COL_39"].ToString().Trim() + "\t";
                            }
                            // Opening in append mode lets the first row create the file and each
                            // later row add to it. The writer is opened and closed once per row.
                            using (StreamWriter sw1 = new StreamWriter((Filepath1), true))
                            {
                                sw1.WriteLine(contents1);
                            }
                        }
                        // The sub-broker path returns the written file's path. tcOutputfile still
                        // holds whatever the first add-on call returned through its own out
                        // argument.
                        return Filepath1;
                    }
                    else if (currUserObj.lcLicVal == "GALVINIA")
                    {
                        // Without the sub-broker flag, each licence gets a single add-on call with
                        // no XML pass, no filtering and no empty-result check. Its error is only
                        // captured here and raised after the branches.
                        Galvinia.Fisdomaddon objAddon = new Galvinia.Fisdomaddon();
                        IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                            lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                            dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                            tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);

                        // The message is read before Dispose, following the same order as the
                        // branches above.
                        tcError = objldclasslibrary.gcErrormessage; objAddon.Dispose();objAddon = null;
                    }
                    else if (currUserObj.lcLicVal == "LANROREX")
                    {
                        Lanrorex.Cholaaddon objAddon = new Lanrorex.Cholaaddon();
                        IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                            lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                            dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                            tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);
                        tcError = objldclasslibrary.gcErrormessage; objAddon.Dispose(); objAddon = null;
                    }
                    else if (currUserObj.lcLicVal == "BRAVOTEC" || currUserObj.myCondition ==true)
                    {
                        // As in the sub-broker block, myCondition routes here only when the
                        // licence is neither GALVINIA nor LANROREX.
                        BravoTec.BravoTecaddon objAddon = new BravoTec.BravoTecaddon();
                        IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                            lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                            dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                            tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient);
                        tcError = objldclasslibrary.gcErrormessage; objAddon.Dispose(); objAddon = null;
                    }
                    else
                    {
                        // The fallback for any other licence, and the only direct call that
                        // returns tblJvInterest.
                        Galvetro.Kotakaddon objAddon = new Galvetro.Kotakaddon();

                        IntDet = objAddon.Interestcalculation_gst(dtStartDate, dtEndDate, objldclasslibrary, 0, bllBase.getDownloadPath(),
                            lcSeriesCode, tcClients, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, tcBranchs, lcAccountCode,
                            dtJournal, tcSatutsoring, tnPreviosdays, tnClosed, out tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                            tcigstaccount, tcugstaccount, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, tnIncludePeak, out tblClient, tnNewformat, out tblJvInterest);

                        tcError = objldclasslibrary.gcErrormessage; objAddon.Dispose(); objAddon = null;
                    }

                    // objldclasslibrary's message is read again after the branches, so a message set during
                    // Dispose also surfaces. A blank message keeps the value captured in the
                    // branch.
                    if(objldclasslibrary!=null && !String.IsNullOrWhiteSpace(objldclasslibrary.gcErrormessage))
                        tcError=objldclasslibrary.gcErrormessage;

                    
                    // A single check covers all four direct branches, so the disposed add-on's
                    // error is raised here instead of inside each branch.
                    if (ErrorHelper.HasError(tcError)) throw new Exception(tcError);
                    // Success on the direct path reports "OK". The data itself comes back through
                    // IntDet, tblClient, tblJvInterest and tcOutputfile.
                    return "OK";
                }
                // This is reached only when tcOptionType matches none of the three options.
                // Nothing is computed, and the finally block still kills the connection.
                return "OK";
            }
            finally
            {
                // The connection held by objldclasslibrary is killed on every exit, whether by return or by
                // throw, including errors thrown by the add-ons.
                DBConnection.Kill(objldclasslibrary);
            }
        }
    }
}
