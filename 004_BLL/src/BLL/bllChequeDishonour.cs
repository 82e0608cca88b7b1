/*
 * Business-layer routines that load report data from dalChequesDishonour as DataTables, map each
 * row into model objects and return the result as a compressed clsZipFile. They cover bounced
 * cheques, VaR/margin and net-worth views, exchange span and exclusion journal data, and client
 * pledge registers. Every data-layer and helper object is built with the user given to the
 * constructor, so that user drives every query. Several flows take two calls: the first writes a
 * compressed file to the download folder and returns its name, and a later call passes the name
 * back, which is resolved through GetDownloadFilePath and decompressed. Exchange exclusion results
 * are also mailed to each client using the SMTP settings from the web configuration, and the
 * outcomes are written to a log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DAL;
using Model;
using System.Data;
using System.IO;
using System.Xml;
using System.Configuration;
using System.Net.Mail;
using System.Net.Configuration;
using System.Web.Configuration;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

namespace BLL
{
    /// <summary>
    /// Its only state is the user fixed at construction, so the public methods can be called in any
    /// order. The exception is that the DOS report and the tilde forms of GetManualSpanJVDet expect
    /// a file name that an earlier call wrote to the download folder.
    /// </summary>
    public class bllChequeDishonour : BllDisposable
    {
        /// <summary>
        /// The user handed to every data-layer and helper object created in this class. It is set
        /// once by the constructor and never replaced.
        /// </summary>
        private modUser currentUserObj
        {
            get;
            set;
        }
        /// <summary>
        /// The user is stored without a null check. The DOS report reads FinancialYear and the mail
        /// body reads CompanyName from it, so a null user fails on those paths.
        /// </summary>
        public bllChequeDishonour(modUser vCurrUserobj)
        {
       
            currentUserObj = vCurrUserobj;
        }



        /// <summary>
        /// Returns one of three shapes. Client code "5215" gives a zip of the raw rows as XML. With
        /// IsSMS, it returns a clsZipFile whose ZipName carries only a status text. Otherwise it
        /// returns the mapped cheque list, compressed.
        /// </summary>
        public clsZipFile GetChequesDishonour(DateTime ldStartDate, DateTime ldEndDate, string tcClientcode, bool IsSMS = false)
        {
            // The query runs before any branch, so every outcome costs one data-layer call. The
            // trailing true is passed through unchanged.
            DataTable dt = new dalChequesDishonour(currentUserObj).GetChequeDishonourDet(ldStartDate, ldEndDate, tcClientcode, true);
            // This is an exact string match, unlike GetVarMarginDetails, which uses Contains. Here
            // the row mapping is skipped and the table goes out as it is.
            if (tcClientcode == "5215")
            {
                string guid = "";
                // A fresh GUID names the XML file, so repeated calls write to distinct files.
                // ServerZip receives the same name to package the output.
                guid = Guid.NewGuid().ToString(); 
                // DefaultView.ToTable copies the rows as the default view presents them, so any
                // sort or filter set on the view is applied to the exported XML.
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), guid, true);
                return ServerZip.fnZipData(guid);
            }
            // The rows are mapped once, and that list feeds both the SMS outcome and the
            // compressed-list outcome.
            var lCheque = GetListChequesDishon(dt);
            if (IsSMS)
            {
                // Only rows with a mobile number, CSENDSMS exactly "Success" and a non-empty
                // message become SMS entries. A row with CSENDSMS "success" in lower case, or with
                // an empty message, is left out. Each entry starts with an empty CSTATUS and
                // NSelect set to true.
                var smsList = (lCheque.Where(z => z.CMOBILE != "" && z.CSENDSMS == "Success" && z.CSMSMESSAGE != "")
                               .Select(c => new SMSSEND
                               {
                                   CCLIENTCODE = c.CCLIENTCODE,
                                   CCLIENTNAME = c.CCLIENTNAME,
                                   CMOBILE = c.CMOBILE,
                                   CMESSAGE = c.CSMSMESSAGE,
                                   CSTATUS = "",
                                   NSelect = true
                               })).ToList();              

                // These are the out targets for bllSMSSENDZIP. rr receives the result text that
                // decides the ZipName returned below.
                List<SMSSEND> lstSMSPAcket = null;
                string rr = string.Empty;
                
                // The SMS helper is called only when at least one row qualified. Otherwise rr is
                // set to a fixed message, which the prefix test below passes through as the
                // ZipName.
                if (smsList != null && smsList.Count > 0)
                {
                    new bllSMS(currentUserObj).bllSMSSENDZIP(1, string.Empty, out lstSMSPAcket, out rr, smsList);
                }
                else
                    rr = "No records Found";
                clsZipFile vFileDetail = new clsZipFile();
                
                // A result that does not start with "Err" becomes the ZipName as it stands. An
                // "Err..." result is replaced by a tally built from smsList.
                if (rr.Substring(0,3) != "Err")
                {
                    vFileDetail.ZipName = rr;
                }
                else
                {

                    // Only entries whose CSTATUS equals "Success.", with the trailing period,
                    // count as sent. For example, 5 entries of which 3 have "Success." give "Total
                    // [5] SMS Sent [3] SMS Not Sent [2]".
                    vFileDetail.ZipName = string.Format("Total [{0}] SMS Sent [{1}] SMS Not Sent [{2}]", smsList.Count, smsList.Where(z => z.CSTATUS == "Success.").Count(), smsList.Where(c => c.CSTATUS != "Success.").Count());
                }
               
                

                // In SMS mode the caller gets only this status text in ZipName, with no compressed
                // payload.
                return vFileDetail;
            }
            else
             return Compressor.Execute(lCheque);
        }

        /// <summary>
        /// Every column read here must be present in the table, because DataRow's string indexer
        /// throws for an unknown column name. The bllBase helpers convert each cell to the typed
        /// field.
        /// </summary>
        public List<ChequesDishonourSC> GetListChequesDishon(DataTable vDatatable)
        {
            List<ChequesDishonourSC> Lstcheque = new List<ChequesDishonourSC>();
            try
            {
                // Several fields are derived. NAMOUNT takes DR_AMT when it is non-zero and CR_AMT
                // otherwise, so DR 0 with CR 500 gives 500. CDESCRIPTION joins CDESCRIPTON and
                // three remark columns with no separator. CTELEPHONE joins CREM1 to CREM3.
                // CTRANSACTIONTYPE and CVOUCHERTYPE both come from CCODE_DESCRIPTION.
                Lstcheque = vDatatable.Rows.Cast<DataRow>().Select(c => new ChequesDishonourSC
                          {
                              DVOUCHERDATE = bllBase.DateTime(c["DVOUCHERDATE"]),
                              CCLIENTCODE = bllBase.String(c["CLCODECL"], true),
                              CCLIENTNAME = bllBase.String(c["LONGNAME"], true)
                            ,CDESCRIPTION = bllBase.String(c["CDESCRIPTON"], true) + bllBase.String(c["CREMARK1"], true) + bllBase.String(c["CREMARK2"], true) + bllBase.String(c["CREMARK3"], true),
                              CTRANSACTIONTYPE = bllBase.String(c["CCODE_DESCRIPTION"], true),
                              CVOUCHERNUMBER = bllBase.String(c["CVOUCHERNO"], true),
                              NAMOUNT = (bllBase.Double(c["DR_AMT"]) != 0 ? bllBase.Double(c["DR_AMT"]) : bllBase.Double(c["CR_AMT"])),
                              CHEQUE = bllBase.String(c["CHEQUENO"], true),
                              CBANKNAME = bllBase.String(c["BANKNAME"], true),
                              CDEALERCODE = bllBase.String(c["CDEALERCODE"], true),
                              CFAMILY = bllBase.String(c["CFAMILY"], true),
                              CFAX = bllBase.String(c["CFAX"], true),
                              CINDICATOR = bllBase.String(c["CINDICATOR"], true),
                              CINTRODUCERCODE = bllBase.String(c["CINTRODUCERCODE"], true),
                              CMOBILE = bllBase.String(c["CMOBILE"], true),
                              CREALATIONSHIPCODE = bllBase.String(c["CREALATIONSHIPCODE"], true),
                              CSENDSMS = bllBase.String(c["CSENDSMS"], true),
                              CSMSMESSAGE = bllBase.String(c["CSMSMESSAGE"], true),
                              CSTDNO = bllBase.String(c["CSTDNO"], true),
                              CSUBCODE = bllBase.String(c["CSUBCODE"], true),
                              CSUBFAMILY = bllBase.String(c["CSUBFAMILY"], true),
                              CTEAMLEADER = bllBase.String(c["CTEAMLEADER"], true),
                              CTELEPHONE = bllBase.String(c["CREM1"], true) + bllBase.String(c["CREM2"], true) + bllBase.String(c["CREM3"], true),
                              CTERMCODE = bllBase.String(c["CTERMCODE"], true),
                              CVOUCHERTYPE = bllBase.String(c["CCODE_DESCRIPTION"], true),
                              NCASHBANKTYPE = bllBase.Int64(c["NCASHBANKTYPE"]),
                              NISDNO = bllBase.Int64(c["NSHORTINTSRESERVED"]),
                              NVALUE = bllBase.Int64(c["NVALUE"]),
                              NTOTALTIMES = bllBase.Int32(c["NCODE1"]),
                              NTOTALAMT = bllBase.Double(c["MASTERAMT"]),
                              DLASTBOUNCEDT = bllBase.DateTime(c["LASTDISHONOUR"]),
                              NLASTBOUNCEAMOUNT = bllBase.Double(c["AMOUNT"]),
                              NLEDGERBALANCE = bllBase.Double(c["NLEDBALANCE"]),
                              Cfamilyname = bllBase.String(c["Family_Name"], true),
                              Csubfamilyname = bllBase.String(c["SubFamily_Name"], true),
                              Cdealername = bllBase.String(c["Dealer_Name"], true),
                              Cteamleadername = bllBase.String(c["TeamLeader_Name"], true),
                              Cintroducername = bllBase.String(c["Introducer_Name"], true),
                              Crelationshipname = bllBase.String(c["RM_Name"], true),
                              Cnationalheadcode = bllBase.String(c["NationalHead_Cd"], true),
                              Cnationalheadname = bllBase.String(c["NationalHead_Name"], true),
                              Cregionalheadcode = bllBase.String(c["RegionalHead_Cd"], true),
                              Cregionalheadname = bllBase.String(c["RegionalHead_Name"], true),
                              Cregionalmanagercode = bllBase.String(c["RegionalManager_Cd"], true),
                              Cregionalmanagername = bllBase.String(c["RegionalManager_Name"], true),
                              Careamanagercode = bllBase.String(c["AreaManager_Cd"], true),
                              Careamanagername = bllBase.String(c["AreaManager_Name"], true),
                              Cbranchmanagercode = bllBase.String(c["BranchManager_Cd"], true),
                              Cbranchmanagername = bllBase.String(c["BranchManager_Name"], true),
                              Cclusterheadcode = bllBase.String(c["ClusterHead_Cd"], true),
                              Cclusterheadname = bllBase.String(c["ClusterHead_Name"], true),
                              Cteammanagercode = bllBase.String(c["TeamManager_Cd"], true),
                              Cteammanagername = bllBase.String(c["TeamManager_Name"], true),
                              Cbranchname = bllBase.String(c["CBRANCHNAME"], true)
                          }).ToList();
            }
            catch (Exception ex)
            {
                // Any failure, including a missing column, reaches the caller. Lstcheque is
                // assigned only after ToList completes, so a partly built list is never returned.
                throw ex; ;
            }
            // A table with no rows gives an empty list, not null.
            return Lstcheque;           
		}

        /// <summary>
        /// Builds the HTML (".htm") print report for either the bounced cheque or the Var &amp;
        /// Margin option. It first writes an option-history entry, then loads or builds the
        /// compressed data file, decompresses it and passes the rows to
        /// DosChequesDishonour.PrintBody. The parameter named DateTime is a string, so inside this
        /// method that name refers to the argument, not the System type.
        /// </summary>
        public clsZipFile GetchequeDishonourDosFile(string DateTime, int tnNoofCopies, string Companyname, string tcOutputFileName, string FileName, DateTime ldStartDate, DateTime ldEndDate, string UserState, string OptionName, string tcClientcode)
        {
            string lcCommand = string.Empty;
            // 577 stays for the Var & Margin option and 1195 is used for any other option. The
            // value is passed to OptionHistory as the module id.
            int lnModuleId = 577;

            // Only the exact text "Var & Margin", spaces and ampersand included, selects the
            // var-margin history text and data path. Any other OptionName is treated as the
            // bounced cheque report.
            if (OptionName == "Var & Margin")
            {
                // The history text embeds both dates as dd/MM/yyyy and the UserState text.
                lcCommand = "Var & Margin - " + ldStartDate.ToString("dd/MM/yyyy") + "-" + ldEndDate.ToString("dd/MM/yyyy") + " for " + UserState + " Report Selected";
                lnModuleId = 577;
            }
            else
            {
                lcCommand = "BOUNCED CHEQUES - " + ldStartDate.ToString("dd/MM/yyyy") + "-" + ldEndDate.ToString("dd/MM/yyyy") + " for " + UserState + " Report Selected";
                lnModuleId = 1195;
            }


             var lcType = "G";
            // The history row is written before any data is fetched, so it is recorded even when
            // building the report fails later.
            new dalLDClassLibrary(currentUserObj).OptionHistory(lcType, lcCommand, lnModuleId, "", "", "",0, true, 1);

            // An empty tcOutputFileName means no earlier call produced the data file. In that case
            // the data is built now and its ZipName is reused. A non-empty name must refer to a
            // file already in the download folder.
            if(string.IsNullOrEmpty(tcOutputFileName))
            {
                if (OptionName == "Var & Margin")
                {
                    // Only this branch applies tcClientcode. Its text also picks the mapping mode
                    // inside GetVarMarginDetails.
                    clsZipFile clsvar = GetVarMarginDetails(ldStartDate, ldEndDate,  tcClientcode);
                    tcOutputFileName = clsvar.ZipName.ToString();
                }
                else
                {
                    // The cheque branch always asks for all clients and never SMS mode, so it gets
                    // the compressed ChequesDishonourSC list.
                    clsZipFile cls = GetChequesDishonour(ldStartDate, ldEndDate, "", false);
                    tcOutputFileName = cls.ZipName.ToString();
                }    
            }
            
            // GetDownloadFilePath rejects a name that resolves outside the download folder before
            // any bytes are read.
            byte[] Compresseddata = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcOutputFileName));
            // Both branches are decompressed as List<ChequesDishonourSC>. GetVarMarginDetails
            // yields that element type only on its default mapping path.
            var lcharge = Compressor.DecompExecute<List<ChequesDishonourSC>>(Compresseddata);


            // The string must contain at least one '|', because both parts are passed to
            // PrintBody. For example, "a|b" gives "a" and "b", while a string with no pipe leaves
            // only index 0.
            var ltydate = DateTime.Split('|');
            // call Dos rpt
            DosChequesDishonour vDos = new DosChequesDishonour(currentUserObj);
            vDos.tnTotcopies = tnNoofCopies;
            vDos.tnEntireexchange = 0; //report wise all need to pass "0".
            vDos.tcReportselect = UserState;
            vDos.gcFinancialyear = currentUserObj.FinancialYear;
            vDos.gcFirmname = Companyname;
            string lcstartdtate = ldStartDate.ToString("dd/MM/yyyy");
            string lcenddtate = ldEndDate.ToString("dd/MM/yyyy");
            // A blank FileName falls back to a generated name. ".htm" is always appended, and that
            // HTML file is what gets zipped and returned.
            vDos.tcOutputfile = (string.IsNullOrWhiteSpace(FileName) ? bllBase.getFileName():FileName) + ".htm";
            // PrintBody receives the same dd/MM/yyyy strings that were used in the history text.
            vDos.PrintBody(lcharge, ltydate[0], ltydate[1], lcstartdtate, lcenddtate, UserState, OptionName);
            return ServerZip.fnZipData(vDos.tcOutputfile);
        }


        /// <summary>
        /// Returns VaR/margin or related data, and tcClientcode doubles as a mode selector. A
        /// pipe-separated value with three or more parts uses its first part as the mode. The exact
        /// words "WithNetWorth" and "WithNetWorthZoom" also select modes. Any text containing
        /// "5215" gives raw XML.
        /// </summary>
        public clsZipFile GetVarMarginDetails(DateTime ldStartDate, DateTime ldEndDate, string tcClientcode)
        {
            string NOrLSTR = string.Empty;

            // StringSplitOptions.None keeps empty parts, so "EPILst||x" still yields three
            // elements and the mode "EPILst". A value with no pipe yields a single element and
            // leaves NOrLSTR empty.
            string[] tcclientcode = tcClientcode.Split(new[] { "|" }, StringSplitOptions.None);
            if (tcclientcode != null && tcclientcode.Length >= 3)
                NOrLSTR = tcclientcode[0];
            // These exact matches set the mode even though the value has no pipes.
            if (tcClientcode == "WithNetWorth")
                NOrLSTR = "WithNetWorth";
            if (tcClientcode == "WithNetWorthZoom")
                NOrLSTR = "WithNetWorthZoom";
            // The incoming text is kept in NoGecking because tcClientcode may be cleared on the
            // next line, and the raw-XML test below must still see the original.
            string NoGecking = tcClientcode;
            // This uses Contains rather than equality. Any value with that sequence anywhere, for
            // example "X|5215|Y", sends an empty client code to the data layer. Every other value
            // is passed whole, pipes included.
            tcClientcode = tcClientcode.Contains("5215") ? "" : tcClientcode;
            DataTable dt = new dalChequesDishonour(currentUserObj).GetVarMarginDetails(ldStartDate, ldEndDate, tcClientcode);
            // A result with zero rows raises "Records Not Found.." before any output file is
            // written.
            if (dt != null && dt.Rows.Count == 0)
                throw new Exception("Records Not Found..");
            if (NoGecking.Contains("5215"))
            {
                string guid = "";
                guid =  Guid.NewGuid().ToString(); 
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), guid, true);
                return ServerZip.fnZipData(guid);
            }

            // The mode picks the row mapper, and so the element type inside the compressed result.
            // The caller must decompress with the matching type.
            if (NOrLSTR == "WithNetWorth")
            {
                List<Model.VariableNetWorthSC> lstvarnetworth = GetVarNetWorth(dt);
                return Compressor.Execute(lstvarnetworth);
            }
            else if (NOrLSTR == "WithNetWorthZoom")
            {
                List<Model.VariableNetWorthZoomSC> lstvarnetworthzoom = GetVarNetWorthZoom(dt);
                return Compressor.Execute(lstvarnetworthzoom);
            }
            else if (NOrLSTR == "EPILst")
            {
                List<Model.EPIlstSC> lstvarnetworth = GetEPILst(dt);
                return Compressor.Execute(lstvarnetworth);
            }
            else if (NOrLSTR == "UpDown")
            {
                List<Model.UpStreamDownStreamSC> lstvarnetworth = GetUpDownStreamLst(dt);
                return Compressor.Execute(lstvarnetworth);
            }
            // Any other mode, including an empty one, falls through to the VaR/margin mapping into
            // ChequesDishonourSC.
            var lVargin = GetListVarMargin(dt);
            return Compressor.Execute(lVargin);
        }

        /// <summary>
        /// Unlike GetListChequesDishon, most columns here are optional: a missing column yields ""
        /// or 0, so one mapper serves tables of different shapes. CEXCHCODE, VARMARGIN, TOTALVAR,
        /// cscripcode and CSCRIPNAME have no such guard and must be present. DTRANSACTIONDATE is
        /// read from the DT column.
        /// </summary>
        public List<ChequesDishonourSC> GetListVarMargin(DataTable vDataTable)
        {
            List<ChequesDishonourSC> Lstcheque = new List<ChequesDishonourSC>();
            try
            {

                Lstcheque = vDataTable.Rows.Cast<DataRow>().Select(c => new ChequesDishonourSC
                           {
                               DTRANSACTIONDATE = BLLConverter.GetDateTime(c, "DT"),
                               CCLIENTCODE = c.Table.Columns.Contains("CCLIENTCODE") ? bllBase.String(c["CCLIENTCODE"], true) : "",
                               CCLIENTNAME = c.Table.Columns.Contains("CCLIENTNAME") ? bllBase.String(c["CCLIENTNAME"], true) : "",
                               CDEALERCODE = c.Table.Columns.Contains("cdealercode") ? bllBase.String(c["cdealercode"], true) : "",
                               CFAMILY = c.Table.Columns.Contains("CFAMILY") ? bllBase.String(c["CFAMILY"], true) : "",
                               CINTRODUCERCODE = c.Table.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(c["CINTRODUCERCODE"], true) : "",
                               CREALATIONSHIPCODE = c.Table.Columns.Contains("CREALATIONSHIPCODE") ? bllBase.String(c["CREALATIONSHIPCODE"], true) : "",
                               CEXCHCODE = bllBase.String(c["CEXCHCODE"], true),
                               CSUBFAMILY = c.Table.Columns.Contains("CSUBFAMILY") ? bllBase.String(c["CSUBFAMILY"], true) : "",
                               CTEAMLEADER = c.Table.Columns.Contains("CTEAMLEADER") ? bllBase.String(c["CTEAMLEADER"], true) : "",
                               NVARMARGIN = bllBase.Double(c["VARMARGIN"]),
                               NTOTALVAR = bllBase.Double(c["TOTALVAR"]),
                               CSCRIPCODE = bllBase.String(c["cscripcode"], true),
                               CSCRIPNAME = bllBase.String(c["CSCRIPNAME"], true),
                               CBRANCHCODE = c.Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(c["CBRANCHCODE"], true) : "",
                               CROCODE = c.Table.Columns.Contains("CROCODE") ? bllBase.String(c["CROCODE"], true) : "",
                               CRONAME = c.Table.Columns.Contains("CRONAME") ? bllBase.String(c["CRONAME"], true) : "",
                               CZOCODE = c.Table.Columns.Contains("CZOCODE") ? bllBase.String(c["CZOCODE"], true) : "",
                               CZONAME = c.Table.Columns.Contains("CZONAME") ? bllBase.String(c["CZONAME"], true) : "",
                               CBRANCHNAME = c.Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(c["CBRANCHNAME"], true) : "",
                               Cfamilyname = c.Table.Columns.Contains("Family_Name") ? bllBase.String(c["Family_Name"], true) : "",
                               Csubfamilyname = c.Table.Columns.Contains("SubFamily_Name") ? bllBase.String(c["SubFamily_Name"], true) : "",
                               Cdealername = c.Table.Columns.Contains("Dealer_Name") ? bllBase.String(c["Dealer_Name"], true) : "",
                               Cteamleadername = c.Table.Columns.Contains("TeamLeader_Name") ? bllBase.String(c["TeamLeader_Name"], true) : "",
                               Cintroducername = c.Table.Columns.Contains("Introducer_Name") ? bllBase.String(c["Introducer_Name"], true) : "",
                               Crelationshipname = c.Table.Columns.Contains("RM_Name") ? bllBase.String(c["RM_Name"], true) : "",
                               Cnationalheadcode = c.Table.Columns.Contains("NationalHead_Cd") ? bllBase.String(c["NationalHead_Cd"], true) : "",
                               Cnationalheadname = c.Table.Columns.Contains("NationalHead_Name") ? bllBase.String(c["NationalHead_Name"], true) : "",
                               Cregionalheadcode = c.Table.Columns.Contains("RegionalHead_Cd") ? bllBase.String(c["RegionalHead_Cd"], true) : "",
                               Cregionalheadname = c.Table.Columns.Contains("RegionalHead_Name") ? bllBase.String(c["RegionalHead_Name"], true) : "",
                               Cregionalmanagercode = c.Table.Columns.Contains("RegionalManager_Cd") ? bllBase.String(c["RegionalManager_Cd"], true) : "",
                               Cregionalmanagername = c.Table.Columns.Contains("RegionalManager_Name") ? bllBase.String(c["RegionalManager_Name"], true) : "",
                               Careamanagercode = c.Table.Columns.Contains("AreaManager_Cd") ? bllBase.String(c["AreaManager_Cd"], true) : "",
                               Careamanagername = c.Table.Columns.Contains("AreaManager_Name") ? bllBase.String(c["AreaManager_Name"], true) : "",
                               Cbranchmanagercode = c.Table.Columns.Contains("BranchManager_Cd") ? bllBase.String(c["BranchManager_Cd"], true) : "",
                               Cbranchmanagername = c.Table.Columns.Contains("BranchManager_Name") ? bllBase.String(c["BranchManager_Name"], true) : "",
                               Cclusterheadcode = c.Table.Columns.Contains("ClusterHead_Cd") ? bllBase.String(c["ClusterHead_Cd"], true) : "",
                               Cclusterheadname = c.Table.Columns.Contains("ClusterHead_Name") ? bllBase.String(c["ClusterHead_Name"], true) : "",
                               Cteammanagercode = c.Table.Columns.Contains("TeamManager_Cd") ? bllBase.String(c["TeamManager_Cd"], true) : "",
                               Cteammanagername = c.Table.Columns.Contains("TeamManager_Name") ? bllBase.String(c["TeamManager_Name"], true) : "",
                               NTOTALMTMVALUE =  c.Table.Columns.Contains("TOTALMTMVALUE")? bllBase.Double(c["TOTALMTMVALUE"]):0,
                               NMTMVALUE = c.Table.Columns.Contains("MTMVALUE") ?  bllBase.Double(c["MTMVALUE"]) : 0
                           }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Lstcheque;

        }

        /// <summary>
        /// Maps the "UpDown" mode rows through BLLConverter helpers, which take the row and a
        /// column name. CRELATIONSHIPCODE is read from the column spelled CREALATIONSHIPCODE, the
        /// same spelling the other mappers use.
        /// </summary>
        public List<UpStreamDownStreamSC> GetUpDownStreamLst(DataTable vDataTable)
        {
            List<UpStreamDownStreamSC> Lstcheque = new List<UpStreamDownStreamSC>();
            try
            {
                Lstcheque = vDataTable.Rows.Cast<DataRow>().Select(c => new UpStreamDownStreamSC
                {
                    CCLIENTCODE = BLLConverter.GetString(c, "CCLIENTCODE"),
                    CCMCCCODE = BLLConverter.GetString(c, "CCMCCCODE"),
                    NMTFFLAG = BLLConverter.GetDouble(c, "NMTFFLAG"),
                    NLEDBALANCE = BLLConverter.GetDouble(c, "nledbalance"),
                    NGROSSBILL = BLLConverter.GetDouble(c, "NGROSSBILL"),
                    NNETBILL = BLLConverter.GetDouble(c, "NNETBILL"),
                    NRUNNETBILL = BLLConverter.GetDouble(c, "NRUNNETBILL"),
                    NSUMNETBILL = BLLConverter.GetDouble(c, "NSUMNETBILL"),
                    NNETLEDGER = BLLConverter.GetDouble(c, "NNETLEDGER"),
                    NSTAMPAMOUNT = BLLConverter.GetDouble(c, "NSTAMPAMOUNT"),
                    NSTTAMOUNT = BLLConverter.GetDouble(c, "NSTTAMOUNT"),
                    NBROKERAGE = BLLConverter.GetDouble(c, "NBROKERAGE"),
                    NGSTAMOUNT = BLLConverter.GetDouble(c, "NGSTAMOUNT"),
                    NTURNOVERCHG = BLLConverter.GetDouble(c, "NTURNOVERCHG"),
                    NOTHERCHG = BLLConverter.GetDouble(c, "NOTHERCHG"),
                    NSTTSTAMP = BLLConverter.GetDouble(c,"NSTTSTAMP"),
                    NNONSTTSTAMP = BLLConverter.GetDouble(c, "NNONSTTSTAMP"),
                    CCLIENTNAME = BLLConverter.GetString(c, "CCLIENTNAME"),
                    CTERMCODE = BLLConverter.GetString(c, "CTERMCODE"),
                    CBRANCHCODE = BLLConverter.GetString(c, "CBRANCHCODE"),
                    CFAMILY = BLLConverter.GetString(c, "CFAMILY"),
                    CSUBFAMILY = BLLConverter.GetString(c, "CSUBFAMILY"),
                    CSUBCODE = BLLConverter.GetString(c, "CSUBCODE"),
                    CDEALERCODE = BLLConverter.GetString(c, "CDEALERCODE"),
                    CINTRODUCERCODE = BLLConverter.GetString(c, "CINTRODUCERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(c, "CTEAMLEADER"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(c, "CREALATIONSHIPCODE"),
                    NMTFPROP = BLLConverter.GetDouble(c, "NMTFPROP"),
                    NNONMTFPROP = BLLConverter.GetDouble(c, "NNONMTFPROP"),
                    NCLIENTDOWN = BLLConverter.GetDouble(c, "NCLIENTDOWN"),
                    NPRVALLOCATION = BLLConverter.GetDouble(c, "NPRVALLOCATION"),
                }).ToList();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Lstcheque;

        }

        /// <summary>
        /// Maps the "EPILst" mode rows, carrying email, SMS and indicator columns alongside the
        /// bill and balance amounts. NVALUE is read as a double here, whereas GetListChequesDishon
        /// reads it as Int64.
        /// </summary>
        public List<EPIlstSC> GetEPILst(DataTable vDataTable)
        {
            List<EPIlstSC> Lstcheque = new List<EPIlstSC>();
            try
            {

                Lstcheque = vDataTable.Rows.Cast<DataRow>().Select(c => new EPIlstSC
                {
                    CCLIENTCODE = BLLConverter.GetString(c, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(c, "CCLIENTNAME"),
                    CTERMCODE = BLLConverter.GetString(c, "CTERMCODE"),
                    CBRANCHCODE = BLLConverter.GetString(c, "CBRANCHCODE"),
                    NFINALBILLAMOUNT = BLLConverter.GetDouble(c, "NFINALBILLAMOUNT"),
                    NLEDBALANCE = BLLConverter.GetDouble(c, "NLEDBALANCE"),
                    NCREDITBALANCE = BLLConverter.GetDouble(c, "NCREDITBALANCE"),
                    CMEMBERCODE = BLLConverter.GetString(c, "CMEMBERCODE"),
                    NAMOUNTTOPICKUP = BLLConverter.GetDouble(c, "NAMOUNTTOPICKUP"),
                    NEDITABLEAMOUNT = BLLConverter.GetDouble(c, "NEDITABLEAMOUNT"),
                    CEMAILID = BLLConverter.GetString(c, "CEMAILID"),
                    CEMAILCC = BLLConverter.GetString(c, "CEMAILCC"),
                    CEMAILBC = BLLConverter.GetString(c, "CEMAILBC"),
                    CMOBILE = BLLConverter.GetString(c, "CMOBILE"),
                    CSENDSMS = BLLConverter.GetString(c, "CSENDSMS"),
                    CSMSMESSAGE = BLLConverter.GetString(c, "CSMSMESSAGE"),
                    CINDICATOR = BLLConverter.GetString(c, "CINDICATOR"),
                    NVALUE = BLLConverter.GetDouble(c, "NVALUE"),

                }).ToList();



            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Lstcheque;

        }

        /// <summary>
        /// Maps the "WithNetWorth" mode into three fields per row. NFUNDRETAINED is taken from the
        /// NET_WORTH column and the segment from SEGMENT.
        /// </summary>
        public List<VariableNetWorthSC> GetVarNetWorth(DataTable vDataTable)
        {
            List<VariableNetWorthSC> Lstvarmargin = new List<VariableNetWorthSC>();
            try
            {
                Lstvarmargin = vDataTable.Rows.Cast<DataRow>().Select(c => new VariableNetWorthSC
                {
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(c, "DT"),
                    CSEGMENT = BLLConverter.GetString(c, "SEGMENT"),
                    NFUNDRETAINED = BLLConverter.GetDouble(c, "NET_WORTH"),
                }).ToList();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Lstvarmargin;

        }
        /// <summary>
        /// Maps the "WithNetWorthZoom" mode. It has the same date, segment and NET_WORTH fields as
        /// GetVarNetWorth, plus client and hierarchy codes, with CFAMILYCODE read from FAMILY_CODE.
        /// </summary>
        public List<VariableNetWorthZoomSC> GetVarNetWorthZoom(DataTable vDataTable)
        {
            List<VariableNetWorthZoomSC> Lstvarmargin = new List<VariableNetWorthZoomSC>();
            try
            {
                Lstvarmargin = vDataTable.Rows.Cast<DataRow>().Select(c => new VariableNetWorthZoomSC
                {
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(c, "DT"),
                    CSEGMENT = BLLConverter.GetString(c, "SEGMENT"),
                    CCLIENTCODE = BLLConverter.GetString(c, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(c, "CCLIENTNAME"),
                    CFAMILYCODE = BLLConverter.GetString(c, "FAMILY_CODE"),
                    CBRANCHCODE = BLLConverter.GetString(c, "CBRANCHCODE"),
                    CTERMCODE = BLLConverter.GetString(c, "CTERMCODE"),
                    CDEALERCODE = BLLConverter.GetString(c, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(c, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(c, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(c, "CREALATIONSHIPCODE"),
                    CSUBFAMILY = BLLConverter.GetString(c, "CSUBFAMILY"),
                    NFUNDRETAINED = BLLConverter.GetDouble(c, "NET_WORTH"),

                }).ToList();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Lstvarmargin;

        }
        /// <summary>
        /// Processes each distinct exchange in lstExchange according to OptionName.
        /// "SettleFinalfun" only runs a data-layer step. "Exlexclsion" builds, mails and returns
        /// exclusion rows. "ManSpan" posts previously built rows as journal data. Any other option
        /// maps fresh span rows. Results are gathered as compressed byte arrays inside one
        /// compressed container.
        /// </summary>
        public clsZipFile GetManualSpanJVDet(List<Model.getExchangemaster> lstExchange, DateTime ldStartDate, DateTime ldEndDate, string OptionName, string tcSeriescode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, int tnOnlyothershort)
        {
           
            // Holds one compressed byte array per exchange that produced output, in the order the
            // exchanges are visited.
            List<ListContainer> lstClientList = new List<ListContainer>();
            

            // GroupBy keeps the first entry for each EXCHANGE value. Later duplicates lose their
            // OPERATION and CSEGMENTPERMITTED values.
            var distinctexc = lstExchange.GroupBy(n => n.EXCHANGE).Select(n => n.First()).ToList();

            if(lstExchange != null)
            {
                foreach (var toexc in distinctexc)
                {
                    string Exchange = toexc.EXCHANGE;
                    string Operation = toexc.OPERATION;
                    string cSegmentpermitted = toexc.CSEGMENTPERMITTED;
                    List<Model.ManualSpanPnenatyJV> lst = new List<Model.ManualSpanPnenatyJV>();
                    DataTable dt = null;

                    
                    // This branch only triggers the data-layer month routine for the exchange.
                    // Nothing is added to lstClientList.
                    if (OptionName.Contains("SettleFinalfun"))
                    {
                        new dalChequesDishonour(currentUserObj).FoFarmonth(Exchange, ldEndDate, tcSeriescode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcOffsetaccount, OptionName);

                    }
                    else if (OptionName != null && OptionName.Contains("Exlexclsion"))
                    {
                        // A tilde splits OptionName into the option and a file name. For example,
                        // "Exlexclsion~abc.zip" loads "abc.zip" written by an earlier call.
                        // Without a tilde the data is queried afresh.
                        List<string> lstcp = OptionName.Split('~').ToList();

                        if (lstcp.Count > 1)
                        {
                            // The file is read from the download folder, uncompressed and
                            // deserialized. If the payload holds another type, the "as" cast
                            // leaves lst null.
                            byte[] bArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(lstcp[1]));
                            byte[] byteArr = Compressor.getUncompressByteArray(bArr);
                            lst = Serialization.Server.Deserialize(byteArr) as List<Model.ManualSpanPnenatyJV>;
                            // The FileWrite markers "Pre"/"Post", and "Calling"/"Called" below,
                            // bracket each step under the fixed name ExlFile. The table snapshot
                            // is written as XML under that same name for every exchange and call.
                            XmlFileWriter.FileWrite("ExlFile", "Pre");
                           
                            dt = XmlFileWriter.ListToDataTable(lst);
                            string strguid = "ExlFile";
                            XmlFileWriter.DataTableToXml(dt, strguid, true);
                            XmlFileWriter.FileWrite("ExlFile", "Post");
                            // On this file path mail is sent whatever the list holds. On the
                            // fresh-query path below it is sent only when rows were mapped.
                            lst = PostEmailDetails(lst, Exchange);
						}
                        else
                        {
                            XmlFileWriter.FileWrite("ExlFile", "Calling");
                            // The query receives the full OptionName, the operation, the segment
                            // and tnOnlyothershort for this exchange.
                            dt = new dalChequesDishonour(currentUserObj).GetManualSpanJVDet(Exchange, Operation, ldStartDate, ldEndDate, cSegmentpermitted, OptionName, tnOnlyothershort);
                            string strguid = "ExlFile";
                            XmlFileWriter.DataTableToXml(dt, strguid, true);
                            XmlFileWriter.FileWrite("ExlFile", "Called");

                            // The mapper is called without exchange or segment. GetSegmentValue
                            // therefore sees an empty segment, and the Exchange field stays empty
                            // on each item.
                            lst = ExchangeExclusionImpoct(Operation, dt);
                            if (lst.Count > 0)
                                lst = PostEmailDetails(lst, Exchange);
                        }
                        // This branch adds one entry per exchange whether or not the list has
                        // items.
                        lstClientList.Add(new ListContainer { ListItem = Compressor.ExeByte(lst) });

                    }
                    else if (OptionName != null && OptionName.Contains("ManSpan"))
                    {
                        // With a tilde file, previously returned span rows are turned back into a
                        // table and handed to the data layer, which writes a journal file. Without
                        // a tilde, this branch adds nothing.
                        List<string> lstcp = OptionName.Split('~').ToList();

                        if (lstcp.Count > 1)
                        {
                            byte[] bArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(lstcp[1]));
                            byte[] byteArr = Compressor.getUncompressByteArray(bArr);
                            lst = Serialization.Server.Deserialize(byteArr) as List<Model.ManualSpanPnenatyJV>;

                            // A generated name gives each call its own XML file. Its full path
                            // under the download folder, with ".Xml" appended, is passed to the
                            // data layer below.
                            string strguid = "ManSpan" + (bllBase.getFileName());

                            var lst1 = new DataTable();
                            lst1 = XmlFileWriter.ListToDataTable(lst);
                            
                            /***** Datatable column name PNYMASPAN must be replaced by MASPAN ***/
                            if (lst1.Columns.Contains("PNYMASPAN"))
                                lst1.Columns["PNYMASPAN"].ColumnName = "MASPAN";
                            // The XML must be written before Saveexchangespandebit runs, because
                            // that call reads the file at the path it is given.
                            XmlFileWriter.DataTableToXml(lst1, strguid, true);
                            string spjvdir = string.Empty;
                            // spjvdir receives the path of the journal file produced by the data
                            // layer.
                            DataTable dtc = new dalChequesDishonour(currentUserObj).Saveexchangespandebit(tcSeriescode, Exchange, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcSpecialjv, tcOffsetaccount, ldStartDate, ldEndDate,
                                out spjvdir, bllBase.getDownloadPath() + strguid + ".Xml");
                            List<Model.ScJvImport> ltsj = new List<ScJvImport>();
                            // Only when that file exists are its parsed JV rows and a zip of the
                            // file itself added. The method then returns at once, so later
                            // exchanges in distinctexc are not processed.
                            if (!string.IsNullOrWhiteSpace(spjvdir) && File.Exists(spjvdir))
                            {
                                BLLInterestCalc vblldrv = new BLLInterestCalc(currentUserObj);
                                ltsj = vblldrv.getJVGalvetroFiletoList(spjvdir);
                                lstClientList.Add(new ListContainer { ListItem = Compressor.ExeByte(ltsj) });
                                clsZipFile vZip = new clsZipFile();
                                // The zip is named after the journal file without its extension
                                // and contains just that file.
                                vZip = Compressor.createZip((Path.GetFileNameWithoutExtension(spjvdir)), new[] { spjvdir });
                                lstClientList.Add(new ListContainer { ListItem = vZip.ZipStream });
                                return Compressor.Execute(lstClientList);
                            }
                        }

                    }
                    else
                    {
                        // Exchange and segment are passed to the mapper, so GetSegmentValue can
                        // choose segment-specific columns. A table with no rows adds nothing for
                        // that exchange.
                        dt = new dalChequesDishonour(currentUserObj).GetManualSpanJVDet(Exchange, Operation, ldStartDate, ldEndDate, cSegmentpermitted, OptionName, tnOnlyothershort);
						if (dt != null && dt.Rows.Count > 0)
						{
							lst = ExchangeExclusionImpoct(Operation, dt, Exchange, cSegmentpermitted);
							lstClientList.Add(new ListContainer { ListItem = Compressor.ExeByte(lst) });
						}
                    }

                }
            }
            
           
            
            // The container can be empty, for example when every exchange took the SettleFinalfun
            // branch or returned no rows.
            return Compressor.Execute(lstClientList);
        }

        /// <summary>
        /// Sends one HTML mail per item and records the outcome on that item (Status and
        /// cMailStatus). The returned list is the same list with statuses filled in. Failures are
        /// caught per item, so one bad address does not stop the others.
        /// </summary>
        List<Model.ManualSpanPnenatyJV> PostEmailDetails(List<Model.ManualSpanPnenatyJV> lst,string exchcode)
        {
            string ls = string.Empty;
            foreach (var cd in lst)
            {
                try
                {
                  
                    // A new client and a new configuration read are made for every item inside the
                    // loop, so a configuration failure is also recorded per item.
                    SmtpClient objSmtp = new SmtpClient();

                    // Settings are read from the web configuration of the current request's
                    // application path, so this needs an active HttpContext. The first section of
                    // the first child group of system.net/mailSettings is used as the SMTP
                    // section.
                    Configuration objConfig = WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
                    MailSettingsSectionGroup objMailSetting = objConfig.GetSectionGroup("system.net/mailSettings") as MailSettingsSectionGroup;
                    SmtpSection objSmtpSection = (SmtpSection)objMailSetting.SectionGroups[0].Sections[0];

                    MailMessage vmail = new MailMessage();
                    vmail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                    vmail.From = new MailAddress(objSmtpSection.From);
                    // A blank or malformed CEMAILADDRESS makes MailAddress throw. That lands in
                    // the catch and marks the item as Error.
                    vmail.To.Add(new MailAddress((Convert.ToString(cd.CEMAILADDRESS))));
                    vmail.Priority = MailPriority.High;
                    string msgbody = "";

                    // When the three segment values sum to zero, the body reports NTOTALMARGIN,
                    // NMARGINCOLL and NTOTALMARSHORT instead. For example, 0+0+0 takes this
                    // branch, while 0+5+0 shows the segment values. The subject and the penalty
                    // line are the same in both branches.
                    if ((cd.NNSEFMAR + cd.NNSEFMARCOLL + cd.NNSEFSHORTMAR) == 0  )
                    {
                        vmail.Subject = "Exchange Dashboard - SPAN & LT Pending from Yesterday : Streamlining Risk Operations";

                        // The greeting inserts exchcode, and the client's code follows on the next
                        // line from CTERMCODE. CMORETHAN5 and CCONTI3TIMES fill the MCC and unit
                        // lines.
                        msgbody = "Dear Client - " + exchcode + @", <br />";
                        msgbody += "Client Code         : " + cd.CTERMCODE + "<br />";
                        msgbody += "Dated               : " + cd.DTRANSACTIONDATE.ToString("dd/MM/yyyy") + "<br />";
                        msgbody += "Client MCC Code     : " + cd.CMORETHAN5 + "<br />";
                        msgbody += "Unit Code           : " + cd.CCONTI3TIMES + "<br />";
                        msgbody += "SPAN Margin Collected         : " + cd.NTOTALMARGIN.ToString() + "<br />";
                        msgbody += "LT Margin Amount :" + cd.NMARGINCOLL.ToString() + "<br />";
                        msgbody += "Long-Term Contract Margin Amount :" + cd.NTOTALMARSHORT.ToString() + "<br />";

                        msgbody += "<p>SPAN Margin Collected Short by " + cd.NPENALTY.ToString() + "</p>";


                        msgbody += "Regards<br />";
                        msgbody += currentUserObj.CompanyName+"<br />";
                    }
                    else
                    {

                        vmail.Subject = "Exchange Dashboard - SPAN & LT Pending from Yesterday : Streamlining Risk Operations";

                        msgbody = "Dear Client - " + exchcode + @", <br />";
                        msgbody += "Client Code         : " + cd.CTERMCODE + "<br />";
                        msgbody += "Dated               : " + cd.DTRANSACTIONDATE.ToString("dd/MM/yyyy") + "<br />";
                        msgbody += "Client MCC Code     : " + cd.CMORETHAN5 + "<br />";
                        msgbody += "Unit Code           : " + cd.CCONTI3TIMES + "<br />";
                        msgbody += "SPAN Margin Collected         : " + cd.NNSEFMAR.ToString() + "<br />";
                        msgbody += "LT Margin Amount :" + cd.NNSEFMARCOLL.ToString() + "<br />";
                        msgbody += "Long-Term Contract Margin Amount :" + cd.NNSEFSHORTMAR.ToString() + "<br />";

                        msgbody +="<p>SPAN Margin Collected Short by "+ cd.NPENALTY.ToString()+"</p>";

                        msgbody += "Regards<br />";
                        msgbody += currentUserObj.CompanyName+"<br />";
                    }
                    vmail.Body = msgbody;
                    vmail.IsBodyHtml = true;
                    objSmtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                    objSmtp.Host = objSmtpSection.Network.Host;
                    objSmtp.Port = objSmtpSection.Network.Port;
                    // SSL is on when the configured port is 465 or EnableSsl is set. For example,
                    // port 587 with EnableSsl false sends without SSL.
                    bool lcSSL = false;
                    if (objSmtpSection.Network.Port == 465)
                        lcSSL = true;

                    if (objSmtpSection.Network.EnableSsl)
                        lcSSL = true;
 


                    objSmtp.EnableSsl = lcSSL;
                    objSmtp.Send(vmail);

                    // On success Status becomes "Success!!" while cMailStatus becomes "Success".
                    // Callers testing either field must use the matching text.
                    ls = "Success!!";
                    cd.Status = ls;
                    cd.cMailStatus = "Success";
                }
                catch (Exception ex)
                {
                    // The exception message is stored as Status, so the caller can see why a mail
                    // failed.
                    ls = cd.Status = ex.Message;
                    cd.cMailStatus = "Error";
                }
            }
            // The log is written once, after all sends, and covers successes and failures alike.
            sendmaterial(lst);
            return lst;
        }
        
        /// <summary>
        /// Writes one log line per mailed item to a fixed text file in the download folder, then
        /// passes that folder, the file name and the user's directory settings to InsertEmailLog.
        /// </summary>
        void sendmaterial(List<Model.ManualSpanPnenatyJV> eml)
        {
            var dirPath = bllCommon.filedirectory(currentUserObj);
            // Placeholders {0} to {4} take today's date, the transaction date, the user name, the
            // trimmed client code and the mail status. Entries are joined with newlines, and a
            // null CCLIENTCODE fails at Trim.
            var Sent = string.Join(Environment.NewLine, eml.Select(cd => string.Format("Hi {4}{0}hope this mail finds you in good health{0}Regards,{0}Streamlining Risk Operations {1} CC- {2}{0}{3}", System.DateTime.Today, cd.DTRANSACTIONDATE, currentUserObj.UserName, cd.CCLIENTCODE.Trim(), cd.cMailStatus, cd.CEMAILADDRESS, dirPath.DirPath)).ToArray());

            // File.WriteAllText replaces any earlier file, so each run's log overwrites the
            // previous one before it is recorded.
            File.WriteAllText(bllBase.getDownloadPath() + "JvExlForMaillog.txt", Sent);
            dalLDClassLibrary vdal = new dalLDClassLibrary(currentUserObj);
            var lcpath = vdal.InsertEmailLog(bllBase.getDownloadPath(), "JvExlForMaillog.txt", dirPath);

        }
        /// <summary>
        /// Maps span/exclusion rows into ManualSpanPnenatyJV. The three segment fields come from
        /// GetSegmentValue with the keys MAR, COLL and SHORT, which choose the source column from
        /// the operation and segment. Most other fields read named columns that must exist.
        /// NPENALTY comes from PNYMASPAN as an integer, and CTERMCODE is the only optional one.
        /// </summary>
        List<Model.ManualSpanPnenatyJV> ExchangeExclusionImpoct(string vOperation, DataTable vDataTable, string Exchange="", string cSegmentpermitted="", string vExtraCode = "")
        {
            System.Collections.Generic.List<Model.ManualSpanPnenatyJV> t = null;
            // These keys must match the strings GetSegmentValue compares against exactly. Any
            // other key returns 0.
            string vcMarKey = "MAR";
            string vcCollKey = "COLL";
            string vcShortKey = "SHORT";

            t = vDataTable.Rows.Cast<DataRow>().Select(c => new Model.ManualSpanPnenatyJV
            {
                DTRANSACTIONDATE = bllBase.DateTime(c["DT"]),
                CCLIENTCODE = bllBase.String(c["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(c["CCLIENTNAME"], true),
                CFAMILY = bllBase.String(c["CFAMILY"], true),
                CBRANCHCODE = bllBase.String(c["CBRANCHCODE"], true),
                CSUBFAMILY = bllBase.String(c["CSUBFAMILY"], true),
                CDEALERCODE = bllBase.String(c["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(c["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(c["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(c["CREALATIONSHIPCODE"], true),
                NSETTLERANK = bllBase.Int32(c["NCLRANK"]),
                CMORETHAN5 = bllBase.String(c["CMORE5"], true),
                CCONTI3TIMES = bllBase.String(c["CCONTI"], true),
                NNSEFMAR = GetSegmentValue(vOperation, vDataTable, c, vcMarKey, cSegmentpermitted, vExtraCode),
                NNSEFMARCOLL = GetSegmentValue(vOperation, vDataTable, c, vcCollKey, cSegmentpermitted, vExtraCode),
                NNSEFSHORTMAR = GetSegmentValue(vOperation, vDataTable, c, vcShortKey, cSegmentpermitted, vExtraCode),
                NTOTALMARSHORT = BLLConverter.GetDouble(c, "NLONGTERMMARGIN"),
                NTOTALMARGIN = BLLConverter.GetDouble(c, "NSPANMARGIN"),
                NMARGINCOLL = BLLConverter.GetDouble(c, "NSHORTCOVERSOV"),
                CMARGINTYPE = BLLConverter.GetString(c, "CSHORTCOVERSOVTYPE"),
                NPENALTY = bllBase.Int32(c["PNYMASPAN"]),
                CEMAILADDRESS = bllBase.String(c["CEMAILID"], true),
                CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(c["CTERMCODE"], true) : string.Empty,
                Exchange = Exchange,
                Mobile = BLLConverter.GetString(c, "cmobile"),
                SendSMS = BLLConverter.GetString(c, "CSENDSMS"),
                SMSMessage = BLLConverter.GetString(c, "CSMSMESSAGE")
            }).ToList();

			return t;

        }

        /// <summary>
        /// Joins the download folder and a file name, and throws if the result resolves outside
        /// that folder. With a base ending in a separator, "sub\x.zip" passes, while "..\x.zip"
        /// resolves above the folder and is rejected. The prefix comparison ignores case. The
        /// joined path is returned as built, not the normalised full path.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            // A null download path becomes empty, which makes the process's current directory the
            // root for the check.
            string lcBase = bllBase.getDownloadPath() ?? string.Empty;
            string lcPath = lcBase + tcFileName;
            // Appending "." and normalising yields the folder itself, and a separator is then
            // added. This stops a sibling folder that merely shares the prefix from passing the
            // StartsWith test.
            string lcRoot = Path.GetFullPath(lcBase + ".");
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(lcPath);
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
            return lcPath;
        }

        /// <summary>
        /// A missing column gives 0 instead of throwing, so tables without some segment columns
        /// still map.
        /// </summary>
        int GetColumnValue(DataTable vDataTable, DataRow vRow, string vColumn)
        {
            return vDataTable.Columns.Contains(vColumn) ? bllBase.Int32(vRow[vColumn]) : 0;
        }

        /// <summary>
        /// Chooses which column supplies a segment value, based on the key, the operation and the
        /// permitted segment, and returns it through GetColumnValue. For example, MAR with
        /// OPERATION_4 and SEGMENT_1 reads MAR_COLUMN_4, and with any other segment it reads
        /// MAR_COLUMN_5.
        /// </summary>
        int GetSegmentValue(string vOperation, DataTable vDataTable, DataRow vRow, string vKey, string cSegmentpermitted = "", string vExtraCode = "")
        {
            // MAR and COLL follow the same operation ladder. The segment only matters for
            // OPERATION_4, OPERATION_5 and "Error". Any unlisted operation falls to column 10.
            if (vKey == "MAR")
            {
                if (vOperation == "OPERATION_1")
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_1");
                else if (vOperation == "OPERATION_2")
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_2");
                else if (vOperation == "OPERATION_3")
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_3");
                else if (vOperation == "OPERATION_4")
                {
                    if (cSegmentpermitted == "SEGMENT_1")
                        return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_4");
                    else
                        return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_5");
                }
                else if (vOperation == "OPERATION_5")
                {
                    if (cSegmentpermitted == "SEGMENT_2")
                        return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_6");
                    else
                        return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_7");
                }
                else if (vOperation == "OPERATION_6")
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_8");
                else if (vOperation == "Error" && cSegmentpermitted == "SEGMENT_2")
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_9");
                else
                    return GetColumnValue(vDataTable, vRow, "MAR_COLUMN_10");
            }
            else if (vKey == "COLL")
            {
                if (vOperation == "OPERATION_1")
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_1");
                else if (vOperation == "OPERATION_2")
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_2");
                else if (vOperation == "OPERATION_3")
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_3");
                else if (vOperation == "OPERATION_4")
                {
                    if (cSegmentpermitted == "SEGMENT_1")
                        return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_4");
                    else
                        return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_5");
                }
                else if (vOperation == "OPERATION_5")
                {
                    if (cSegmentpermitted == "SEGMENT_2")
                        return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_6");
                    else
                        return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_7");
                }
                else if (vOperation == "OPERATION_6")
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_8");
                else if (vOperation == "Error" && cSegmentpermitted == "SEGMENT_2")
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_9");
                else
                    return GetColumnValue(vDataTable, vRow, "COLL_COLUMN_10");
            }
            else if (vKey == "SHORT")
            {
                // SHORT checks operations in a different order, and only two non-error
                // combinations depend on the segment. For example, OPERATION_4 with SEGMENT_2
                // falls to SHORT_COLUMN_7, while under MAR it gives MAR_COLUMN_5.
                if (vOperation == "Error")
                {
                    if (cSegmentpermitted == "SEGMENT_2")
                        return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_1");
                    else
                        return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_2");
                }
                else if (vOperation == "OPERATION_6")
                    return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_3");
                else if (vOperation == "OPERATION_1")
                    return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_4");
                else if (vOperation == "OPERATION_5" && cSegmentpermitted == "SEGMENT_2")
                    return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_5");
                else if (vOperation == "OPERATION_4" && cSegmentpermitted == "SEGMENT_1")
                    return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_6");
                else
                    return GetColumnValue(vDataTable, vRow, "SHORT_COLUMN_7");
            }
            else
                return 0;
        }
        /// <summary>
        /// A tnExchangepledge of exactly 2 selects the client-wise pledge/unpledge query and its
        /// short mapper. Any other value uses the detailed query, which also returns an XML file
        /// name. Either way the mapped list is returned compressed.
        /// </summary>
        public clsZipFile GetClientPldgeDetails(DateTime tdTransdate, DateTime tdMarketdate, int tnExchangepledge, out string lcXmlFileName)
        {
            List<ClientPledgeRegister> lstClientList = new List<ClientPledgeRegister>();
            if (tnExchangepledge == 2)
            {
                // The out parameter must be assigned on every path. This query produces no file,
                // so it is set to empty.
                lcXmlFileName = string.Empty;
                DataTable dt = new dalChequesDishonour(currentUserObj).GetClientWisePledgeUnpledge(tdTransdate, tdMarketdate);
                lstClientList = ClientPelreg(dt);
            }
            else
            {
                // The data layer fills lcXmlFileName on this path, and the caller can pass it on
                // to ExportExcPledgeScrip.
                DataTable dt = new dalChequesDishonour(currentUserObj).GetClientPldgeDetails(tdTransdate, tdMarketdate, tnExchangepledge, out lcXmlFileName);
                lstClientList = ClientPldeg(dt);
            }
            return Compressor.Execute(lstClientList);
        }
        /// <summary>
        /// Short pledge mapping: codes, scrip, quantities and client, with the closure date
        /// converted by bllBase.DateTime.
        /// </summary>
        List<ClientPledgeRegister> ClientPelreg(DataTable vDataTable)
        {
            List<ClientPledgeRegister> lstClientList = new List<ClientPledgeRegister>();
            lstClientList = vDataTable.Rows.Cast<DataRow>().Select(c => new ClientPledgeRegister
            {
                CPLEDGEECODE = bllBase.String(c["cpledgeecode"], true),
                DCLOSUREDATE = bllBase.DateTime(c["dclosuredate"]),
                CSCRIPCODE = bllBase.String(c["CSCRIPCODE"], true),
                CSCRIPNAME = bllBase.String(c["CSCRIPNAME"], true),
                NPLEDGEQTY = bllBase.Double(c["NPLEDGEQTY"]),
                NUNPLEDGEQTY = bllBase.Double(c["NUNPLEDGEQTY"]),
                BRCODE = bllBase.String(c["BRCODE"], true),
                CCLIENTCODE = bllBase.String(c["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(c["CCLIENTNAME"], true),
            }).ToList();
            return lstClientList;
        }
        /// <summary>
        /// Full pledge mapping with pledgee, depository, beneficiary and amount columns. The
        /// closure date goes through DateTimeDDMMYYYY here, unlike ClientPelreg. nMarketrate is
        /// read from the nrate column.
        /// </summary>
        List<ClientPledgeRegister> ClientPldeg(DataTable vDataTable)
        {
            List<ClientPledgeRegister> lstClientList = new List<ClientPledgeRegister>();
            lstClientList = vDataTable.Rows.Cast<DataRow>().Select(c => new ClientPledgeRegister
            {
                CPLEDGEECODE = bllBase.String(c["cpledgeecode"], true),
                CPLEDGEENAME = bllBase.String(c["cpledgeeName"], true),
                NFUNDINGALLOWED = bllBase.Int64(c["nfundingallowed"]),
                CAGREENMENTNUMBER = bllBase.String(c["Cagreementnumber"], true),
                DCLOSUREDATE = bllBase.DateTimeDDMMYYYY(c["dclosuredate"]),
                CPLEDGEDPCODE = bllBase.String(c["cDepositoryid"], true),
                CPLEDGEDPID = bllBase.String(c["cDpid"], true),
                CSCRIPCODE = bllBase.String(c["CSCRIPCODE"], true),
                CISINCODE = bllBase.String(c["CISINCODE"], true),
                CSCRIPNAME = bllBase.String(c["CSCRIPNAME"], true),
                NPLEDGEQTY = bllBase.Double(c["NPLEDGEQTY"]),
                NUNPLEDGEQTY = bllBase.Double(c["NUNPLEDGEQTY"]),
                CBENDPCODE = bllBase.String(c["CBENDPCODE"], true),
                CBENDPID = bllBase.String(c["CBENDPID"], true),
                nMarketrate = bllBase.Double(c["nrate"]),
                nPledgeAmount = bllBase.Double(c["nPledgeAmount"]),
                nUnPledgeAmount = bllBase.Double(c["nUnPledgeAmount"]),
                CSYMBOL = bllBase.String(c["CSymbol"], true),
            }).ToList();
            return lstClientList;
        }
        /// <summary>
        /// The data layer writes three files to the download folder and returns their paths through
        /// out parameters. All three go into one zip under a generated name. The same object is
        /// both returned and assigned to vFileDetail.
        /// </summary>
        public clsZipFile ExportExcPledgeScrip(DateTime tdTransactiondate, string tcXmlFile, string tcExchangecode, string tcOperation, out clsZipFile vFileDetail)
        {
            string lcSpjv = null;
            string lcLX = null;
            vFileDetail = null;
            string lcCurrDirXml = string.Empty;
            string lcFileCurrDir = bllBase.getDownloadPath();
            // The download path is passed so the data layer writes its output where createZip can
            // read it on the next line.
            DataTable dtc = new dalChequesDishonour(currentUserObj).ExportExcPledgeScrip(tdTransactiondate, bllBase.getDownloadPath(), tcXmlFile, tcExchangecode, tcOperation, out lcSpjv, out lcCurrDirXml, out lcLX);
            vFileDetail = Compressor.createZip(bllBase.getFileName(), new[] { lcSpjv, lcCurrDirXml, lcLX });
            return vFileDetail;
        }
    }

}
