/*
 * Builds register reports for pledge, POA, margin, OTP and transaction data, and returns the
 * generated file zipped. The two report methods share a pattern. Each creates the shared
 * transactionBookDal field for the call, uses the OptionType string to pick one data-access query,
 * and sorts through the table's DefaultView. For tnFileType 2 it writes XML under a fresh GUID
 * name; otherwise it configures a DOS-style printer object that is given a .Dat name. The output
 * name is then passed to ServerZip.fnZipData, and ReleaseResources runs in finally whatever the
 * outcome. The Fill methods are standalone mappers that turn DataTable rows into model lists by
 * column name or position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Model;
using DAL;
using System.IO;
using System.Data;
namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
   {
        /// <summary>
        /// Get the register data for the selected option and return the generated output file zipped.
        /// </summary>
        public clsZipFile getDosSaudaregister(int tnAngleselection,string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string tcExchBooktyp, string tcTrnsactionType, int tnFileType, int tncopies, string tcfilename, string OptionType, int tnZeroBrokerage, out string p_OutputType,int tnOnlyError,DateTime tdVardate)
        {
            // Exactly one branch below fills this table. The empty-result check after the branches
            // then applies to whichever query ran.
            DataTable tableaudaregister =null;
            // A fresh DAL object is created on each call and stored in the shared field. The
            // finally block calls ReleaseResources on success, on the no-data exception and on any
            // other failure.
            transactionBookDal = new dalTransactionBook(CurrUserObj);
            try
            {
                // Only the file-name part is kept, so "C:\out\reg" becomes "reg". If tcfilename is
                // null, Path.GetFileName returns null. That null does not equal string.Empty, so
                // the printer name later becomes ".Dat".
                tcfilename = Path.GetFileName(tcfilename);
                // String.Equals is ordinal and case-sensitive, so "xmlpledgeoutput" matches no
                // branch and falls through to the default sauda-register query at the end.
                if (OptionType.Equals("XMLPledgeOutput"))
                {
                    // In this option the two settlement-filter strings carry dates. A string that
                    // cannot be parsed throws FormatException, which leaves the method through the
                    // catch and finally. A null string converts to DateTime.MinValue.
                    DateTime vcashSettFrm = Convert.ToDateTime(tcCashsettlementfilter);
                    DateTime vFOSettTo = Convert.ToDateTime(tcFosettlementfilter);
                    DateTime vqueryDate = tdTransactiondate;
                    // The zero-brokerage integer and the separate tdVardate are passed straight
                    // through to the pledge/repledge query.
                    tableaudaregister = transactionBookDal.getPledgerepledgevalue(tnAngleselection, vcashSettFrm, vFOSettTo, vqueryDate,tnZeroBrokerage,tdVardate);
                }
                else if (OptionType.Equals("XMLIlliquidOutput"))
                {
                    // For this option tcExchBooktyp holds a date string, which becomes the second
                    // date given to the illiquid-scrip query.
                    DateTime tranddate = Convert.ToDateTime(tcExchBooktyp);
                    string termslabel = "";
                    string terms3 = "";
                    string terms4 = "";
                    bool isPoa = false;

                    // This DAL object is local to the branch and is disposed right after its
                    // query, so it never touches the shared transactionBookDal field.
                    dalBasketBreakup dalBasketBreakupObj = new dalBasketBreakup(CurrUserObj);
                    tableaudaregister = dalBasketBreakupObj.IllquidScrip(tdTransactiondate, tranddate, OptionType);
                    dalBasketBreakupObj.Dispose();
                    dalBasketBreakupObj = null;

                }
                else if (OptionType.Equals("PLEDGEOutput"))
                {
                    // The parameters are reused under other meanings here: tcExchBooktyp is a
                    // date, the cash filter is the segment and the FO filter is a subtitle.
                    DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                    string vseg = tcCashsettlementfilter;
                    string vsubtitle1 = tcFosettlementfilter;
                    var zerobrk = tnZeroBrokerage == 0 ? Properties.Resources.vonlyoptns
                             : tnZeroBrokerage == 1 ? Properties.Resources.vonlyfut : tnZeroBrokerage == 2 ? Properties.Resources.vCommodity :
                              tnZeroBrokerage == 3 ? Properties.Resources.vEquity : tnZeroBrokerage == 4 ? Properties.Resources.vCommodity_ND :
                              tnZeroBrokerage == 5 ? Properties.Resources.vCDS_NN : Properties.Resources.vrefwoptns;
                    bool blnzero = tnZeroBrokerage == 1 ? true : false;
                    // Only the transaction date, the parsed date and the segment reach the
                    // client-opening-date query; this DAL object is created inline for the one
                    // call.
                    tableaudaregister = new dalClientOpeningDate(CurrUserObj).GetClientOpeningDate(tdTransactiondate, vBooktype, vseg);
                }
                else if (OptionType.Equals("Dos_POAOutput") || OptionType.Equals("Dos_POAOutput_summation"))
                {
                    // The summation variant passes 2 and the plain POA option passes 1.
                    // getDosPledgeRegister uses the same mapping, so both entry points fetch the
                    // same balance data for these options.
                    int vCharge = OptionType.Equals("Dos_POAOutput_summation") ? 2 : 1;
                    tableaudaregister = transactionBookDal.getpledgerepledgebalance(vCharge, tdTransactiondate);
                }
                else if (OptionType.Equals("Dos_POAReconciliationOutput"))
                {
                    // Reconciliation always requests option 1. tnOnlyError is forwarded unchanged
                    // so the query can restrict its rows.
                    int tnpoaReconcil = 1;
                    tableaudaregister = transactionBookDal.getPledgePOAReconcilation(tnpoaReconcil, tdTransactiondate, tnOnlyError);
                }
                else if (OptionType.Equals("Dos_OTPOutput"))
                {
                    // The same reuse as the PLEDGEOutput branch applies: a date from
                    // tcExchBooktyp, the segment from the cash filter and the subtitle from the FO
                    // filter.
                    DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                    string vseg = tcCashsettlementfilter;
                    string vsubtitle1 = tcFosettlementfilter;
                    // The mode is chosen by tnZeroBrokerage: 0 gives vonlyoptns, 1 vonlyfut, 2
                    // vCommodity, 3 vEquity, 4 vCommodity_ND and 5 vCDS_NN. Any other value, such
                    // as 6 or -1, falls to vrefwoptns.
                    var zerobrk = tnZeroBrokerage == 0 ? Properties.Resources.vonlyoptns
                         : tnZeroBrokerage == 1 ? Properties.Resources.vonlyfut : tnZeroBrokerage == 2 ? Properties.Resources.vCommodity :
                          tnZeroBrokerage == 3 ? Properties.Resources.vEquity : tnZeroBrokerage == 4 ? Properties.Resources.vCommodity_ND :
                          tnZeroBrokerage == 5 ? Properties.Resources.vCDS_NN : Properties.Resources.vrefwoptns;
                    // The flag is true only when tnZeroBrokerage is exactly 1, so 0 and 2 through
                    // 5 all give false.
                    bool blnzero = tnZeroBrokerage == 1 ? true : false;

                    // The query returns the main table that feeds the report. It also produces a
                    // second brokerage table through its out parameter.
                    tableaudaregister = transactionBookDal.getOTPPledgeConfitmaton(tnAngleselection, vseg,
                                vsubtitle1, tdTransactiondate, vBooktype, zerobrk, blnzero, out DataTable tableOTPPledgeConfitmatonBrk);
                }
                else if (OptionType.Equals("Dos_MARGINPLEDGE"))
                {

                    // The margin-pledge query receives the same date, segment and subtitle reuse
                    // as the other DOS pledge options.
                    DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                    string vseg = tcCashsettlementfilter;
                    string vsubtitle1 = tcFosettlementfilter;
                    // Here the mode comes from the transaction-type letter, not the integer. "O"
                    // gives vonlyoptns, "H" vonlyfut, "D" vCommodity, "E" vEquity and "N"
                    // vCommodity_ND. The comparison is case-sensitive, so "o" or any unlisted
                    // letter gives vrefwoptns.
                    string vtranMarkType = tcTrnsactionType == "O" ? Properties.Resources.vonlyoptns
                             : tcTrnsactionType == "H" ? Properties.Resources.vonlyfut : tcTrnsactionType == "D" ? Properties.Resources.vCommodity :
                              tcTrnsactionType == "E" ? Properties.Resources.vEquity : tcTrnsactionType == "N" ? Properties.Resources.vCommodity_ND :
                              tcTrnsactionType == "H" ? Properties.Resources.vCDS_NN : Properties.Resources.vrefwoptns;
                    // The zero-brokerage flag still comes from tnZeroBrokerage == 1, independent
                    // of the letter-based mode above.
                    bool blnzero = tnZeroBrokerage == 1 ? true : false;
                    tableaudaregister = transactionBookDal.getMarginPledgeRegister(tnAngleselection, vseg, vsubtitle1, tdTransactiondate, vBooktype, vtranMarkType, blnzero);
                }
                else if (OptionType.Equals("Dos_PEAKPLEDGE"))
                {
                    DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                    string vseg = tcCashsettlementfilter;
                    string vsubtitle1 = tcFosettlementfilter;
                    string[] vSplitMarkType = vsubtitle1.Split(new string[] { Microsoft.VisualBasic.Constants.vbNullChar }, StringSplitOptions.None);
                    // In this option the zero-brokerage integer is reused as the broker code for
                    // the peak-margin query.
                    int vBrkcode = tnZeroBrokerage;
                    tableaudaregister = transactionBookDal.getPeakMargin(tnAngleselection, tdTransactiondate, vBooktype, vBrkcode, vseg,
                                System.Convert.ToDouble(vSplitMarkType[0]), System.Convert.ToDouble(vSplitMarkType[1]), System.Convert.ToDouble(vSplitMarkType[2]));
                }
                else
                {
                    // Any OptionType not matched above lands here, including "Dos_POutput" and
                    // "Dos_FDPost", which only get their output names later.
                    tableaudaregister = transactionBookDal.getSaudaregister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, tnZeroBrokerage);
                    // Only this branch sets a sort, and it is applied to the DefaultView rather
                    // than the rows. The later DefaultView.ToTable() calls produce copies in this
                    // order. Other branches keep the query's row order.
                    tableaudaregister.DefaultView.Sort = "review_part,codeorderby";
                }
                // An empty result stops the request with this message. The catch rethrows it and
                // the finally still releases resources.
                if ((tableaudaregister != null) && (tableaudaregister.Rows.Count == 0))
                {
                    throw new Exception("No data found as per selection criteria!");
                }
                // File type 2 selects XML output; every other value goes to the DOS printer path.
                if (tnFileType == 2)
                {
                    string _XmlBrokerageSumteam = string.Empty;
                    // A new GUID gives each XML output its own name. The same string is returned
                    // in p_OutputType and given to fnZipData, so the caller can find the file.
                    _XmlBrokerageSumteam = System.Guid.NewGuid().ToString();
                    // ToTable() copies the view, so the XML follows any sort set on DefaultView
                    // without the source table being reordered.
                    XmlFileWriter.DataTableToXml(tableaudaregister.DefaultView.ToTable(), _XmlBrokerageSumteam, true);
                    p_OutputType = _XmlBrokerageSumteam;
                    return ServerZip.fnZipData(_XmlBrokerageSumteam);
                }
                else
                {
                    if (tableaudaregister.Rows.Count > 0)
                    {
                        // Both flags are always true here and are handed to the printer as its
                        // run-date and run-time settings.
                        bool setuprunDate=true, setuprunTime=true;
                        // The report-select code follows the file type: 0 gives "D", 1 "H" and 3
                        // "T". Any other value, such as 4, gives an empty string; value 2 never
                        // reaches this point.
                        TransactionBookDos _TransactionBookDos = new TransactionBookDos(CurrUserObj)
                        {
                            tcReportselect = tnFileType == 0 ? "D" :
                                tnFileType == 1 ? "H" : tnFileType == 3 ? "T" : string.Empty,
                            gcFinancialyear = CurrUserObj.FinancialYear
                        };
                        // Each output branch uses the same naming rule. An empty file name picks a
                        // fixed default without an extension, and any other name gets ".Dat"
                        // appended, so "reg" becomes "reg.Dat". Options with no branch here, such
                        // as XMLIlliquidOutput or the default register, leave tcOutputfile as the
                        // printer object was constructed.
                        if (OptionType == "Dos_POutput")
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "Pledgereg" : tcfilename + ".Dat";
                        }
                        else if (OptionType == "Dos_FDPost") //FD doc
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "Delrec" : tcfilename + ".Dat";
                        }
                        else if (OptionType.Equals("Dos_POAOutput") || OptionType.Equals("Dos_POAOutput_summation")) //POA post
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "POA" : tcfilename + ".Dat";
                            // The POA outputs take the transaction date as their start date and
                            // set no end date.
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                        }
                        else if (OptionType.Equals("Dos_POAReconciliationOutput")) //POA reconciliation
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "POAReconc" : tcfilename + ".Dat";
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                        }
                        else if (OptionType.Equals("Dos_MARGINPLEDGE")) //MarginPledge post
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "MarginPledge" : tcfilename + ".Dat";
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                        }
                        else if (OptionType.Equals("Dos_OTPOutput")) //OTP post
                        {
                            // tcExchBooktyp is parsed a second time, giving the same date the
                            // query branch used, and it becomes the report's end date.
                            DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "OTPPledgeConf" : tcfilename + ".Dat";
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                            _TransactionBookDos.tdEnddate = vBooktype;
                        }
                        else if (OptionType.Equals("Dos_PEAKPLEDGE")) //PeakMargin post
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "Peak_Report" : tcfilename + ".Dat";
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                        }
                        else if (OptionType.Equals("PLEDGEOutput"))
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "PledgeOutput" : tcfilename + ".Dat";
                            // For PLEDGEOutput, the start date is the transaction date and the end
                            // date is the date parsed from tcExchBooktyp, the same one passed to
                            // the client-opening query.
                            DateTime vBooktype = Convert.ToDateTime(tcExchBooktyp);
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                            _TransactionBookDos.tdEnddate = vBooktype;
                        }
                        else if (OptionType.Equals("XMLPledgeOutput"))
                        {
                            _TransactionBookDos.tcOutputfile = tcfilename == string.Empty ? "PledgeRepledge" : tcfilename + ".Dat";
                            // For XMLPledgeOutput with a non-XML file type, the end date comes
                            // from the FO filter string, matching the settlement-to date used in
                            // the query.
                            DateTime vFOSettTo = Convert.ToDateTime(tcFosettlementfilter);
                            _TransactionBookDos.tdStartdate = tdTransactiondate;
                            _TransactionBookDos.tdEnddate = vFOSettTo;
                        }
                        // These settings are common to every option and are applied after the
                        // option-specific ones, before PrintBody is called.
                        _TransactionBookDos.tnTotcopies = tncopies;
                        _TransactionBookDos.tdMarketdate = tdTransactiondate;
                        // The raw transaction-type letter is passed to the printer as-is, even for
                        // options whose query ignored it.
                        _TransactionBookDos.tcTransactioncode = tcTrnsactionType;
                        _TransactionBookDos.gcFirmname = CurrUserObj.CompanyName;
                        _TransactionBookDos.gcSetUpRunDate = setuprunDate;
                        _TransactionBookDos.gcSetUpRunTime = setuprunTime;
                        // The printer gets the sorted copy and the option string. fnZipData is
                        // then given the same tcOutputfile name the printer was configured with,
                        // so printing must come before zipping.
                        _TransactionBookDos.PrintBody(tableaudaregister.DefaultView.ToTable(), OptionType);
                        // An empty output type tells the caller that the result is the zipped .Dat
                        // file, not a GUID-named XML file.
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(_TransactionBookDos.tcOutputfile);
                    }
                    else
                    {
                        p_OutputType = string.Empty;
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller, and the finally block below still runs
                // first.
                throw ex;
            }
            finally
            {
                // This runs on every exit path, so transactionBookDal must not be used after the
                // method returns.
                ReleaseResources();
            }
        }

        /// <summary>
        /// Get data and convert to modal
        /// </summary>
        public List<getSettlementMaster> FillSettlement(DataTable vDataTable)
        {
            List<getSettlementMaster> tSettlemetns = null;
            tSettlemetns = vDataTable.Rows.Cast<DataRow>().Select(row => new getSettlementMaster
            {
                Prty = row["Prty"] == DBNull.Value ? Convert.ToInt32(0) : Convert.ToInt32(row["Prty"]),
                Code = Convert.ToString(row["Code"]),
                Review_part = Convert.ToString(row["Review_part"]),
                Title = Convert.ToString(row["Title"]),
                Amount = Convert.ToDouble(row["Amount"]),
                Cash = row["Cash"] == DBNull.Value ? Convert.ToDouble(0) : Convert.ToDouble(row["Cash"]),
                Fno = row["Fno"] == DBNull.Value ? Convert.ToDouble(0) : Convert.ToDouble(row["Fno"]),
                Cds = row["Cds"] == DBNull.Value ? Convert.ToDouble(0) : Convert.ToDouble(row["Cds"]),
                Com = row["Com"] == DBNull.Value ? Convert.ToDouble(0) : Convert.ToDouble(row["Com"]),
                accno = row["accno"] == DBNull.Value ? string.Empty : Convert.ToString(row["accno"]),
                note = row["note"] == DBNull.Value ? string.Empty : Convert.ToString(row["note"]),
                accunderpool = row["accunderpool"] == DBNull.Value ? string.Empty : Convert.ToString(row["accunderpool"]),
                Sybbolname = row["Sybbolname"] == DBNull.Value ? string.Empty : Convert.ToString(row["Sybbolname"]),
                pan = row["pan"] == DBNull.Value ? string.Empty : Convert.ToString(row["pan"]),
                calldate = row["calldate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["calldate"]),
                shortname = row["shortname"] == DBNull.Value ? string.Empty : Convert.ToString(row["shortname"]),
                marginDueDate = row["Margin Due Date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["Margin Due Date"])
            }).ToList();
            // Every source row yields one model, so an empty table returns an empty list, not
            // null.
            return tSettlemetns;
        }
        /// <summary>
        /// Fill Transaction SC
        /// </summary>
        public List<getTransactionBookSC> FillTrnasaction(DataTable vDataTable)
        {
            List<getTransactionBookSC> tTransactionBookSC = null;
            // PLINQ converts rows in parallel, and AsOrdered makes ToList keep the table's row
            // order. No column has a DBNull guard: the numeric and date conversions throw on
            // DBNull, and PLINQ surfaces such failures wrapped in an AggregateException.
            // Convert.ToString maps DBNull to an empty string.
            tTransactionBookSC = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new getTransactionBookSC
            {
                XMLSEGMENT = Convert.ToString(row["XMLSEGMENT"]),
                codenamewpan = Convert.ToString(row["codenamewpan"]),
                codenamewpan1 = Convert.ToString(row["codenamewpan1"]),
                codenamewpan2 = Convert.ToString(row["codenamewpan2"]),
                codenamewpan3 = Convert.ToString(row["codenamewpan3"]),
                address1 = Convert.ToString(row["address1"]),
                nseucc = Convert.ToString(row["nseucc"]),
                bseucc = Convert.ToString(row["bseucc"]),
                settno = Convert.ToString(row["settno"]),
                dd_newintu = Convert.ToDouble(row["dd_newintu"]),
                datepart1 = Convert.ToString(row["datepart1"]),
                datepart2 = Convert.ToString(row["datepart2"]),
                datepart3 = Convert.ToString(row["datepart3"]),
                diffqty = Convert.ToDouble(row["diffqty"]),
                diffqty1 = Convert.ToDouble(row["diffqty1"]),
                diffqty2 = Convert.ToDouble(row["diffqty2"]),
                netrateu = Convert.ToDouble(row["netrateu"]),
                netrateu1 = Convert.ToDouble(row["netrateu1"]),
                netrateu2 = Convert.ToDouble(row["netrateu2"]),
                dd_net_rate = Convert.ToDouble(row["dd_net_rate"]),
                dd_tradegrp = Convert.ToString(row["dd_tradegrp"]),
                dd_trdcode = Convert.ToString(row["dd_trdcode"]),
                dd_srno = Convert.ToInt32(row["dd_srno"]),
                inscharge = Convert.ToDouble(row["inscharge"]),
                inscharge1 = Convert.ToDouble(row["inscharge1"]),
                dd_importdiffbr = Convert.ToDouble(row["dd_importdiffbr"]),
                svat = Convert.ToDouble(row["svat"]),
                svat2 = Convert.ToDouble(row["svat2"]),
                trsvatamt = Convert.ToDouble(row["trsvatamt"]),
                fut_fin_type = Convert.ToString(row["fut_fin_type"]),
                party_code = Convert.ToString(row["party_code"]),
                partycode1 = Convert.ToString(row["partycode1"]),
                partycode2 = Convert.ToString(row["partycode2"]),
                broktag = Convert.ToDouble(row["broktag"]),
                broktag1 = Convert.ToDouble(row["broktag1"]),
                broktag2 = Convert.ToDouble(row["broktag2"]),
                taxtag = Convert.ToDouble(row["taxtag"]),
                brate = Convert.ToDouble(row["brate"]),
                brate1 = Convert.ToDouble(row["brate1"]),
                brate2 = Convert.ToDouble(row["brate2"]),
                tottag = Convert.ToDouble(row["tottag"]),
                partyname = Convert.ToString(row["name"]),
                partycode = Convert.ToString(row["partycode"]),
                cltcode = Convert.ToString(row["cltcode"]),
                cltname = Convert.ToString(row["cltname"]),
                Instrument = Convert.ToString(row["Instrument"]),
                Symbol = Convert.ToString(row["Symbol"]),
                Expirydate = Convert.ToDateTime(row["Expirydate"]),
                Exprice = Convert.ToString(row["Exprice"]),
                OptionType = Convert.ToString(row["OptionType"]),
                INSSTYPE = Convert.ToString(row["INSSTYPE"]),
                CORRECTIONFOLLOWS = Convert.ToString(row["CORRECTIONFOLLOWS"]),
                BrokageAmt = Convert.ToDouble(row["BrokageAmt"]),
                DP_ChRGS = Convert.ToDouble(row["DP_ChRGS"]),
                VARDATE = Convert.ToDateTime(row["VARDATE"]),
                Machine = Convert.ToString(row["Machine"]),
                TerminalId = Convert.ToString(row["TerminalId"]),
                SCRIPCOUNT = Convert.ToInt32(row["SCRIPCOUNT"]),
                dp_id = Convert.ToString(row["dp_id"]),
                dp_cltid = Convert.ToString(row["dp_cltid"]),
                depositoryparticipantname = Convert.ToString(row["depositoryparticipantname"]),
                clientbeneficiaryname = Convert.ToString(row["clientbeneficiaryname"]),
                _7 = Convert.ToString(row[7]),
                _8 = Convert.ToString(row[8]),
                _14 = Convert.ToDouble(row[14]),
                _15 = Convert.ToString(row[15]),
                _16 = Convert.ToString(row[16]),
                _17 = Convert.ToString(row[17]),
                _18 = Convert.ToString(row[18]),
                _20 = Convert.ToDouble(row[20]),
                _21 = Convert.ToString(row[21]),
                _22 = Convert.ToDouble(row[22]),
                _23 = Convert.ToString(row[23]),
                _24 = Convert.ToString(row[24]),
                _29 = Convert.ToString(row[29]),
                _31 = Convert.ToString(row[31]),
                _33 = Convert.ToString(row[33]),
                _34 = Convert.ToDouble(row[34]),
                _35 = Convert.ToString(row[35]),
                _36 = Convert.ToString(row[36]),
                _37 = Convert.ToString(row[37]),
                _39 = Convert.ToString(row[39]),
                _40 = Convert.ToString(row[40]),
                _41 = Convert.ToString(row[41]),
                _42 = Convert.ToString(row[42]),
                _43 = Convert.ToString(row[43]),
                _44 = Convert.ToString(row[44]),
                _47 = Convert.ToString(row[47]),
                _48 = Convert.ToString(row[48])
            }).ToList();
            // The list has one entry per row, in table order.
            return tTransactionBookSC;
        }

        /// <summary>
        /// Fill Pledge Register SC
        /// </summary>
        public List<getPledgeRegisterSC> FillPledgeRegister(DataTable vDataTable)
        {
            DateTime _vfromTime_start= DateTime.Now;
            List<getPledgeRegisterSC> tPledgeRegisterSC = null;

            // This uses ordered parallel mapping like FillTrnasaction. The string keys such as "7"
            // look up columns named "7", not the column at position 7 as row[7] does above. The
            // Int64 and Int32 conversions throw on DBNull, wrapped by PLINQ in an
            // AggregateException.
            tPledgeRegisterSC = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new getPledgeRegisterSC
            {
                codenamewpan1 = Convert.ToString(row["codenamewpan1"]),
                XMLSEGMENT = Convert.ToString(row["XMLSEGMENT"]),
                segid = Convert.ToString(row["segid"]),
                dp_id = Convert.ToString(row["dp_id"]),
                dp_cltid = Convert.ToString(row["dp_cltid"]),
                party_code1 = Convert.ToString(row["party_code1"]),
                broker_name = Convert.ToString(row["broker_name"]),
                firmname = Convert.ToString(row["firmname"]),
                party_code = Convert.ToString(row["party_code"]),
                name = Convert.ToString(row["name"]),
                broker_code = Convert.ToString(row["broker_code"]),
                dpname = Convert.ToString(row["dpname"]),
                settno = Convert.ToString(row["settno"]),
                sett_no = Convert.ToString(row["settno"]),
                bdpid = Convert.ToString(row["bdpid"]),
                bcltdpid = Convert.ToString(row["bcltdpid"]),
                dptype = Convert.ToInt32(row["dptype"]),
                scripcd = Convert.ToString(row["scripcd"]),
                scripname = Convert.ToString(row["scripname"]),
                isin = Convert.ToString(row["isin"]),
                internalrefno = Convert.ToString(row["internalrefno"]),
                dateprt1 = Convert.ToString(row["dateprt1"]),
                qty = Convert.ToInt64(row["qty"]),
                qtyinlocktod = Convert.ToInt64(row["qtyinlocktod"]),
                matured_qty = Convert.ToInt64(row["matured_qty"]),
                Ledgerbala = Convert.ToInt64(row["Ledgerbala"]),
                bsepartyid = Convert.ToString(row["bsepartyid"]),
                scripname_isin = Convert.ToString(row["scripname_isin"]),
                dateprt2 = Convert.ToString(row["dateprt2"]),
                flagvalue = Convert.ToInt32(row["flagvalue"]),
                _0 = Convert.ToString(row["0"]),
                _1 = Convert.ToString(row["1"]),
                _2 = Convert.ToString(row["2"]),
                _3 = Convert.ToString(row["3"]),
                _4 = Convert.ToString(row["4"]),
                _7 = Convert.ToString(row["7"]),
                _8 = Convert.ToString(row["8"]),
                _risky_scrip = Convert.ToString(row["risky_scrip"]),
                _19 = Convert.ToString(row["19"]),
                _21 = Convert.ToString(row["21"]),
                _22 = Convert.ToString(row["22"]),
                _23 = Convert.ToString(row["23"]),
                _24 = Convert.ToString(row["24"]),
                _25 = Convert.ToString(row["25"]),
                _27 = Convert.ToString(row["27"]),
                _31 = Convert.ToString(row["31"]),
                _32 = Convert.ToString(row["32"]),
                _33 = Convert.ToString(row["33"]),
                _34 = Convert.ToString(row["34"]),
                _35 = Convert.ToString(row["35"]),
                _37 = Convert.ToString(row["37"]),
                _38 = Convert.ToString(row["38"]),
                _19_39 = Convert.ToString(row["19"]),
                _40 = Convert.ToString(row["40"]),
                _41 = Convert.ToString(row["41"]),
                _42 = Convert.ToString(row["42"]),
                _43 = Convert.ToString(row["43"]),


            }).ToList();
            // Row order matches the table because of AsOrdered.
            return tPledgeRegisterSC;
        }

        /// <summary>
        /// Fill Zero Brok
        /// </summary>
        public List<getTransactionBookSC> FillZeroBrok(DataTable vDataTable)
        {
            List<getTransactionBookSC> tTransactionBookSC = null;
            // The mapping is the same as FillTrnasaction except that XMLSEGMENT, VARDATE and all
            // positional columns are not read. It therefore works on tables that lack them, and
            // those properties keep their defaults in each model.
            tTransactionBookSC = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new getTransactionBookSC
            {
                codenamewpan = Convert.ToString(row["codenamewpan"]),
                codenamewpan1 = Convert.ToString(row["codenamewpan1"]),
                codenamewpan2 = Convert.ToString(row["codenamewpan2"]),
                codenamewpan3 = Convert.ToString(row["codenamewpan3"]),
                address1 = Convert.ToString(row["address1"]),
                nseucc = Convert.ToString(row["nseucc"]),
                bseucc = Convert.ToString(row["bseucc"]),
                settno = Convert.ToString(row["settno"]),
                dd_newintu = Convert.ToDouble(row["dd_newintu"]),
                datepart1 = Convert.ToString(row["datepart1"]),
                datepart2 = Convert.ToString(row["datepart2"]),
                datepart3 = Convert.ToString(row["datepart3"]),
                diffqty = Convert.ToDouble(row["diffqty"]),
                diffqty1 = Convert.ToDouble(row["diffqty1"]),
                diffqty2 = Convert.ToDouble(row["diffqty2"]),
                netrateu = Convert.ToDouble(row["netrateu"]),
                netrateu1 = Convert.ToDouble(row["netrateu1"]),
                netrateu2 = Convert.ToDouble(row["netrateu2"]),
                dd_net_rate = Convert.ToDouble(row["dd_net_rate"]),
                dd_tradegrp = Convert.ToString(row["dd_tradegrp"]),
                dd_trdcode = Convert.ToString(row["dd_trdcode"]),
                dd_srno = Convert.ToInt32(row["dd_srno"]),
                inscharge = Convert.ToDouble(row["inscharge"]),
                inscharge1 = Convert.ToDouble(row["inscharge1"]),
                dd_importdiffbr = Convert.ToDouble(row["dd_importdiffbr"]),
                svat = Convert.ToDouble(row["svat"]),
                svat2 = Convert.ToDouble(row["svat2"]),
                trsvatamt = Convert.ToDouble(row["trsvatamt"]),
                fut_fin_type = Convert.ToString(row["fut_fin_type"]),
                party_code = Convert.ToString(row["party_code"]),
                partycode1 = Convert.ToString(row["partycode1"]),
                partycode2 = Convert.ToString(row["partycode2"]),
                broktag = Convert.ToDouble(row["broktag"]),
                broktag1 = Convert.ToDouble(row["broktag1"]),
                broktag2 = Convert.ToDouble(row["broktag2"]),
                taxtag = Convert.ToDouble(row["taxtag"]),
                brate = Convert.ToDouble(row["brate"]),
                brate1 = Convert.ToDouble(row["brate1"]),
                brate2 = Convert.ToDouble(row["brate2"]),
                tottag = Convert.ToDouble(row["tottag"]),
                partyname = Convert.ToString(row["name"]),
                partycode = Convert.ToString(row["partycode"]),
                cltcode = Convert.ToString(row["cltcode"]),
                cltname = Convert.ToString(row["cltname"]),
                Instrument = Convert.ToString(row["Instrument"]),
                Symbol = Convert.ToString(row["Symbol"]),
                Expirydate = Convert.ToDateTime(row["Expirydate"]),
                Exprice = Convert.ToString(row["Exprice"]),
                OptionType = Convert.ToString(row["OptionType"]),
                INSSTYPE = Convert.ToString(row["INSSTYPE"]),
                CORRECTIONFOLLOWS = Convert.ToString(row["CORRECTIONFOLLOWS"]),
                BrokageAmt = Convert.ToDouble(row["BrokageAmt"]),
                DP_ChRGS = Convert.ToDouble(row["DP_ChRGS"]),
                Machine = Convert.ToString(row["Machine"]),
                TerminalId = Convert.ToString(row["TerminalId"]),
                SCRIPCOUNT = Convert.ToInt32(row["SCRIPCOUNT"]),
                dp_id = Convert.ToString(row["dp_id"]),
                dp_cltid = Convert.ToString(row["dp_cltid"]),
                depositoryparticipantname = Convert.ToString(row["depositoryparticipantname"]),
                clientbeneficiaryname = Convert.ToString(row["clientbeneficiaryname"])
            }).ToList();
            // One model per row, in table order; an empty table gives an empty list.
            return tTransactionBookSC;
        }

        /// <summary>
        /// Fill Otp non confirmation SC
        /// </summary>
        public List<getotpnonconfirmationsqoff> FillOtpnonconfirmationsqoff(DataTable vDataTable)
        {
            List<getotpnonconfirmationsqoff> lstgetotpnonconfirmationsqoff = null;
            // The amounts, prices and codes use decimal, quantity uses Int32 and expirydate stays
            // a string. Any DBNull in the numeric columns throws, and PLINQ wraps the failure in
            // an AggregateException.
            lstgetotpnonconfirmationsqoff = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new getotpnonconfirmationsqoff
            {
                Leg = Convert.ToString(row["Leg"]),
                dealstamp = Convert.ToString(row["dealstamp"]),
                stamp = Convert.ToString(row["stamp"]),
                AmendStamp = Convert.ToString(row["AmendStamp"]),
                dealnumber = Convert.ToString(row["dealnumber"]),
                insttype = Convert.ToString(row["insttype"]),
                mktsegmentid = Convert.ToString(row["mktsegmentid"]),
                tradegrouptype = Convert.ToString(row["tradegrouptype"]),
                markettype = Convert.ToString(row["markettype"]),
                tradecategory = Convert.ToString(row["tradecategory"]),
                clearingmembercode = Convert.ToString(row["clearingmembercode"]),
                tradingmembercode = Convert.ToString(row["tradingmembercode"]),
                clientflag = Convert.ToString(row["clientflag"]),
                clientid = Convert.ToString(row["clientid"]),
                mclientid = Convert.ToString(row["mclientid"]),
                bclientid = Convert.ToString(row["bclientid"]),
                mbclientid = Convert.ToString(row["mbclientid"]),
                ciorpro = Convert.ToString(row["ciorpro"]),
                branchid = Convert.ToString(row["branchid"]),
                mbranchid = Convert.ToString(row["mbranchid"]),
                bcode = Convert.ToDecimal(row["bcode"]),
                mbcode = Convert.ToDecimal(row["mbcode"]),
                exchangeinstrumentid = Convert.ToString(row["exchangeinstrumentid"]),
                internalid = Convert.ToString(row["internalid"]),
                symbol = Convert.ToString(row["symbol"]),
                expirydate = Convert.ToString(row["expirydate"]),
                optiontype = Convert.ToString(row["optiontype"]),
                strikeprice = Convert.ToDecimal(row["strikeprice"]),
                buysellflag = Convert.ToString(row["buysellflag"]),
                quantity = Convert.ToInt32(row["quantity"]),
                amount = Convert.ToDecimal(row["amount"]),
                tradepremium = Convert.ToDecimal(row["tradepremium"]),
                settlornumber = Convert.ToString(row["settlornumber"]),
                settlortype = Convert.ToString(row["settlortype"]),
                pooletypelevel = Convert.ToDecimal(row["pooletypelevel"]),
                trmsrialnumber = Convert.ToDecimal(row["trmsrialnumber"]),
                fillertopbi = Convert.ToDecimal(row["fillertopbi"])
            }).ToList();
            // Row order is preserved by AsOrdered.
            return lstgetotpnonconfirmationsqoff;
        }

        /// <summary>
        /// Pledge getDosPledgeRegister
        /// </summary>
        /// <param name="tdStartdate">tdStartdate</param>
        /// <param name="tdEnddate">tdEnddate</param>
        /// <param name="tcOrderDataby">tcOrderDataby</param>
        /// <param name="tnFileType">tnFileType</param>
        /// <param name="tncopies">tncopies</param>
        /// <param name="tcfilename">tcfilename</param>
        /// <param name="OptionType">OptionType</param>
        /// <param name="p_OutputType">p_OutputType</param>
        public clsZipFile getDosPledgeRegister(DateTime tdStartdate, DateTime tdEnddate, string tcOrderDataby, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType, int tnOnlyError)
        {
            // As in getDosSaudaregister, the shared DAL field is created per call and released in
            // finally.
            transactionBookDal = new dalTransactionBook(CurrUserObj);
            try
            {
                // This strips any directory part, as in getDosSaudaregister, so only a bare name
                // is used for the .Dat output.
                tcfilename = Path.GetFileName(tcfilename);
                DataTable _tablepledgereg = null;
                // The POA options use the same 2/1 mapping and the same balance query as
                // getDosSaudaregister, keyed on the start date. This branch and the reconciliation
                // branch write no option-history entry.
                if (OptionType.Equals("Dos_POAOutput") || OptionType.Equals("Dos_POAOutput_summation"))
                {
                    int vOption = OptionType.Equals("Dos_POAOutput_summation") ? 2 : 1;
                    _tablepledgereg = transactionBookDal.getpledgerepledgebalance(vOption, tdStartdate);
                }
                else if (OptionType.Equals("Dos_POAReconciliationOutput"))
                {
                    // Reconciliation always requests option 1 and forwards tnOnlyError.
                    int vpoaReconcil = 1
                    ;
                    _tablepledgereg = transactionBookDal.getPledgePOAReconcilation(vpoaReconcil, tdStartdate, tnOnlyError);
                }
                else if (OptionType.Equals("Dos_XMLPledgeRepeatSummary"))
                {
                    string ldesc = "";
                    // The log text follows the file type: 0 gives the DOS text label, 1 gives "H"
                    // and 2 the XML label. Any other value, such as 3, leaves ldesc empty, so the
                    // log reads "Output format: ;".
                    switch (tnFileType)
                    {
                        case 0:
                            {
                                ldesc = "D (DOS Format Text File)";
                                break;
                            }

                        case 1:
                            {
                                ldesc = "H";
                                break;
                            }

                        case 2:
                            {
                                ldesc = "X (XML Data File)";
                                break;
                            }
                    }
                    string tcloghistory = "Request serviced - Segment: Tx Pledge Summary Report" + " Output format: " + ldesc + "; Confirmation Letter: Email:No";
                    // The history entry is written before the query, so the run is logged even
                    // when the query fails or returns no rows.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Run", tcloghistory, 3077, "Transaction_Pledge", "", "", 0, true, 1);
                    // The summary report calls the same getPledgeRegister query as the default
                    // branch, passing 222 where the default passes 1.
                    int vcharge = 222;
                    _tablepledgereg = transactionBookDal.getPledgeRegister(vcharge, tdStartdate, tdEnddate);
                }
                else
                {
                    string ldesc = "";
                    switch (tnFileType)
                    {
                        case 0:
                            {
                                ldesc = "D (DOS Format Text File)";
                                break;
                            }

                        case 1:
                            {
                                ldesc = "H";
                                break;
                            }

                        case 2:
                            {
                                ldesc = "X (XML Data File)";
                                break;
                            }
                    }
                    // Every option not matched above, whatever its name, is logged under this
                    // Transaction_Pledge text and uses the default register query.
                    string tcloghistory = "Request serviced - Segment: Transaction_Pledge" + " Output format: " + ldesc + "; Confirmation Letter: Email:No";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Run", tcloghistory, 1581, "Transaction_Pledge", "", "", 0, true, 1);
                    int vcharge = 1;
                    // The default register passes charge code 1 with the start and end dates.
                    _tablepledgereg = transactionBookDal.getPledgeRegister(vcharge, tdStartdate, tdEnddate);
                }
                // Choosing "rdoPldSettTypewise" orders rows by settlement, then party. Any other
                // value orders by party, then settlement. Scrip name is descending in both cases.
                if (tcOrderDataby == "rdoPldSettTypewise")
                {
                    _tablepledgereg.DefaultView.Sort = "settno,party_code,scripname desc";
                }
                else
                {
                    _tablepledgereg.DefaultView.Sort = "party_code,settno,scripname desc";
                }

                // Unlike getDosSaudaregister, an empty table does not throw here. Both output
                // paths skip it and fall through to the null return at the end.
                if (tnFileType == 2)
                {
                    if (_tablepledgereg.Rows.Count > 0)
                    {
                        string _XmlBrokerageSumteam = string.Empty;
                        // The GUID name is returned through p_OutputType so the caller can find
                        // the XML file inside the zip.
                        _XmlBrokerageSumteam = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(_tablepledgereg.DefaultView.ToTable(), _XmlBrokerageSumteam, true);
                        p_OutputType = _XmlBrokerageSumteam;
                        return ServerZip.fnZipData(_XmlBrokerageSumteam);
                    }

                }
                else
                {
                    if (_tablepledgereg.Rows.Count > 0)
                    {
                        bool setuprunDate = true, setuprunTime = true;
                        // The output name defaults to "spreadsheetb2b" for every option when
                        // tcfilename is empty. tcTransactioncode carries the ordering choice
                        // rather than a transaction letter.
                        PledgeRegisterDos _PledgeRegisterDos = new PledgeRegisterDos(CurrUserObj)
                        {
                            tcReportselect = tnFileType == 0 ? "D" : tnFileType == 1 ? "H" : tnFileType == 3 ? "T" : string.Empty,
                            gcFinancialyear = CurrUserObj.FinancialYear,
                            tcOutputfile = tcfilename == string.Empty ? "spreadsheetb2b" : tcfilename + ".Dat",
                            tnTotcopies = tncopies,
                            tdStartdate = tdStartdate,
                            tdEnddate = tdEnddate,
                            tcTransactioncode = tcOrderDataby,
                            gcFirmname = CurrUserObj.CompanyName,
                            gcSetUpRunDate = setuprunDate,
                            gcSetUpRunTime = setuprunTime
                        };
                        // The printer gets the sorted copy, and fnZipData is given the same
                        // tcOutputfile name, so printing must happen before zipping.
                        _PledgeRegisterDos.PrintBody(_tablepledgereg.DefaultView.ToTable(), OptionType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(_PledgeRegisterDos.tcOutputfile);
                    }
                }
                // This is reached only when the chosen table has no rows. The caller then gets
                // null with an empty output type.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller, and the finally block runs first.
                throw ex;
            }
            finally
            {
                // Resources are released on every exit path, including the null return for empty
                // data.
                ReleaseResources();
            }
        }

    }
}
