/*
 * Turns the data-access layer's DataSets for one client and base date into Model.TheaofExch
 * objects for remisier exchange details, segment activation and product activation, and forwards
 * user reactivation requests. Each public loader makes the same moves: it calls
 * dalClientInformation, treats a non-empty out message as failure, reads the table named "Table"
 * and walks its rows in order. For every row, a private DataRow overload of the same name builds a
 * list item, and selected columns are also copied onto scalar fields of the TheaofExch being
 * returned. Columns are looked up by name and nearly always guarded by Columns.Contains, so a
 * result set that leaves a column out keeps that field at a default value. Any exception is caught
 * and thrown again as a plain Exception that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DAL;

namespace BLL
{
    /// <summary>
    /// Client Information related BLL
    /// </summary>
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Function to get remisier exchange detail for given remisier
        /// </summary>
        /// <param name="cClientCode">Remisier Code</param>
        /// <returns>Theaof remisier exchange detail</returns>
        public Model.TheaofExch RemissierExchDetail(string cClientCode, System.DateTime dBsedate)
        {
            DataSet ds;
            DataTable dt = new DataTable();
            DataRow dr;
            // With zero result rows this first instance is the one returned, and only its
            // RemExchList is filled in (with an empty list). When there are rows, the loop
            // replaces it.
            Model.TheaofExch theaofExch = new Model.TheaofExch();
            string cMessage = "";
            // Gathers one RemissierExchDetailSC per result row, in row order. It is attached to
            // the returned object only after the try block succeeds.
            System.Collections.Generic.List<Model.RemissierExchDetailSC> listTheaofExchSC = new System.Collections.Generic.List<global::Model.RemissierExchDetailSC>();
            // Starts as the default (null) value and is reassigned on every loop pass before being
            // added, so no null entry reaches the list.
            Model.RemissierExchDetailSC rem = default(Model.RemissierExchDetailSC);

            try
            {
                // The DAL reports failure through cMessage rather than by throwing. An empty
                // string means the DataSet is usable.
                ds = dalClientInformation.RemissierExchDetail(cClientCode, dBsedate, out cMessage);

                // Any other message, however short, is treated as an error. It is thrown with that
                // text and then rewrapped by the catch below.
                if ((cMessage == String.Empty))
                {
                    // The table is looked up by name. If the DataSet has no table called "Table",
                    // dt becomes null, reading Rows throws, and the caller gets the rewrapped
                    // exception.
                    dt = ds.Tables["Table"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dr = dt.Rows[i];
                        // Passing a DataRow selects the private overload below, which builds the
                        // list item. The header fields that follow are filled separately from the
                        // same row.
                        rem = RemissierExchDetail(dr);
                        // A fresh header is created for every row, so the returned object holds
                        // only the last row's values. For example, rows with Cexchange "X" and
                        // then "Y" give a result with Cexchange "Y" and a RemExchList of two
                        // items.
                        theaofExch = new Model.TheaofExch();
                        // The Contains check depends only on the table's columns, so it gives the
                        // same answer for every row. A stored procedure that leaves a column out
                        // simply leaves that property at its default instead of throwing.
                        if (dt.Columns.Contains("Cexchange"))
                        {
                            // Every header field in this method is read with
                            // BLLConverter.GetString. None of these columns is parsed into a
                            // number or date here, even turnover, fee and rate values.
                            theaofExch.Cexchange = BLLConverter.GetString(dr, "Cexchange");
                        }
                        if (dt.Columns.Contains("ordtotalturnover"))
                        {
                            theaofExch.Ordtotalturnover = BLLConverter.GetString(dr, "ordtotalturnover");
                        }
                        if (dt.Columns.Contains("feebscash"))
                        {
                            theaofExch.Feebscash = BLLConverter.GetString(dr, "feebscash");
                        }
                        if (dt.Columns.Contains("feebsfno"))
                        {
                            theaofExch.Feebsfno = BLLConverter.GetString(dr, "feebsfno");
                        }
                        if (dt.Columns.Contains("ordsbstampsdu"))
                        {
                            theaofExch.Ordsbstampsdu = BLLConverter.GetString(dr, "ordsbstampsdu");
                        }
                        if (dt.Columns.Contains("ordsbregfee"))
                        {
                            theaofExch.Ordsbregfee = BLLConverter.GetString(dr, "ordsbregfee");
                        }
                        if (dt.Columns.Contains("ordsbintfee"))
                        {
                            theaofExch.Ordsbintfee = BLLConverter.GetString(dr, "ordsbintfee");
                        }
                        if (dt.Columns.Contains("ordsbstampdueagr"))
                        {
                            theaofExch.Ordsbstampdueagr = BLLConverter.GetString(dr, "ordsbstampdueagr");
                        }
                        if (dt.Columns.Contains("ordsbtotalincome"))
                        {
                            theaofExch.Ordsbtotalincome = BLLConverter.GetString(dr, "ordsbtotalincome");
                        }
                        if (dt.Columns.Contains("orderrate"))
                        {
                            theaofExch.Orderrate = BLLConverter.GetString(dr, "orderrate");
                        }
                        if (dt.Columns.Contains("orderaddrate"))
                        {
                            theaofExch.Orderaddrate = BLLConverter.GetString(dr, "orderaddrate");
                        }
                        if (dt.Columns.Contains("defchargeorcr"))
                        {
                            theaofExch.Defchargeorcr = BLLConverter.GetString(dr, "defchargeorcr");
                        }
                        if (dt.Columns.Contains("ddbacfeeday"))
                        {
                            theaofExch.Ddbacfeeday = BLLConverter.GetString(dr, "ddbacfeeday");
                        }
                        if (dt.Columns.Contains("Multievtprf"))
                        {
                            // DataColumnCollection.Contains and the DataRow name lookup ignore
                            // case, so mixed-case names such as this one match whatever casing the
                            // result set uses.
                            theaofExch.Multievtprf = BLLConverter.GetString(dr, "Multievtprf");
                        }
                        if (dt.Columns.Contains("roundbausband"))
                        {
                            theaofExch.Roundbausband = BLLConverter.GetString(dr, "roundbausband");
                        }
                        if (dt.Columns.Contains("roundband"))
                        {
                            theaofExch.Roundband = BLLConverter.GetString(dr, "roundband");
                        }
                        if (dt.Columns.Contains("roundadsvalue"))
                        {
                            theaofExch.Roundadsvalue = BLLConverter.GetString(dr, "roundadsvalue");
                        }
                        if (dt.Columns.Contains("roundcontpart"))
                        {
                            theaofExch.Roundcontpart = BLLConverter.GetString(dr, "roundcontpart");
                        }
                        if (dt.Columns.Contains("servicetax"))
                        {
                            theaofExch.Servicetax = BLLConverter.GetString(dr, "servicetax");
                        }
                        if (dt.Columns.Contains("eduservicetax"))
                        {
                            theaofExch.Eduservicetax = BLLConverter.GetString(dr, "eduservicetax");
                        }
                        if (dt.Columns.Contains("higheduservicetax"))
                        {
                            theaofExch.Higheduservicetax = BLLConverter.GetString(dr, "higheduservicetax");
                        }
                        if (dt.Columns.Contains("sharefutechg"))
                        {
                            theaofExch.Sharefutechg = BLLConverter.GetString(dr, "sharefutechg");
                        }
                        if (dt.Columns.Contains("optionrate"))
                        {
                            theaofExch.Optionrate = BLLConverter.GetString(dr, "optionrate");
                        }
                        if (dt.Columns.Contains("expirygenerationdays"))
                        {
                            theaofExch.Expirygenerationdays = BLLConverter.GetString(dr, "expirygenerationdays");
                        }
                        if (dt.Columns.Contains("islusystem"))
                        {
                            theaofExch.Islusystem = BLLConverter.GetString(dr, "islusystem");
                        }
                        if (dt.Columns.Contains("custconfid"))
                        {
                            theaofExch.Custconfid = BLLConverter.GetString(dr, "custconfid");
                        }
                        if (dt.Columns.Contains("multiplelapseadvice"))
                        {
                            theaofExch.Multiplelapseadvice = BLLConverter.GetString(dr, "multiplelapseadvice");
                        }
                        if (dt.Columns.Contains("backmariinfo"))
                        {
                            theaofExch.Backmariinfo = BLLConverter.GetString(dr, "backmariinfo");
                        }
                        if (dt.Columns.Contains("Circuitfilter"))
                        {
                            theaofExch.Circuitfilter = BLLConverter.GetString(dr, "Circuitfilter");
                        }
                        if (dt.Columns.Contains("loginmaintenance"))
                        {
                            theaofExch.Loginmaintenance = BLLConverter.GetString(dr, "loginmaintenance");
                        }
                        if (dt.Columns.Contains("terminalreset"))
                        {
                            theaofExch.Terminalreset = BLLConverter.GetString(dr, "terminalreset");
                        }
                        if (dt.Columns.Contains("halfturnoverset"))
                        {
                            theaofExch.Halfturnoverset = BLLConverter.GetString(dr, "halfturnoverset");
                        }
                        if (dt.Columns.Contains("allowuserreg"))
                        {
                            theaofExch.Allowuserreg = BLLConverter.GetString(dr, "allowuserreg");
                        }
                        if (dt.Columns.Contains("darkmode"))
                        {
                            theaofExch.Darkmode = BLLConverter.GetString(dr, "darkmode");
                        }
                        if (dt.Columns.Contains("uploadplanning"))
                        {
                            theaofExch.Uploadplanning = BLLConverter.GetString(dr, "uploadplanning");
                        }
                        if (dt.Columns.Contains("ismulzone"))
                        {
                            theaofExch.Ismulzone = BLLConverter.GetString(dr, "ismulzone");
                        }
                        if (dt.Columns.Contains("backupdb"))
                        {
                            theaofExch.Backupdb = BLLConverter.GetString(dr, "backupdb");
                        }
                        if (dt.Columns.Contains("fullservicetax"))
                        {
                            theaofExch.Fullservicetax = BLLConverter.GetString(dr, "fullservicetax");
                        }
                        if (dt.Columns.Contains("comparesr"))
                        {
                            theaofExch.Comparesr = BLLConverter.GetString(dr, "comparesr");
                        }
                        if (dt.Columns.Contains("nasubpriceval"))
                        {
                            theaofExch.Nasubpriceval = BLLConverter.GetString(dr, "nasubpriceval");
                        }
                        if (dt.Columns.Contains("obligationholder"))
                        {
                            theaofExch.Obligationholder = BLLConverter.GetString(dr, "obligationholder");
                        }
                        if (dt.Columns.Contains("vatpersent"))
                        {
                            theaofExch.Vatpersent = BLLConverter.GetString(dr, "vatpersent");
                        }
                        if (dt.Columns.Contains("inactiveuser"))
                        {
                            theaofExch.Inactiveuser = BLLConverter.GetString(dr, "inactiveuser");
                        }
                        if (dt.Columns.Contains("plchange"))
                        {
                            theaofExch.Plchange = BLLConverter.GetString(dr, "plchange");
                        }
                        if (dt.Columns.Contains("endselect"))
                        {
                            theaofExch.Endselect = BLLConverter.GetString(dr, "endselect");
                        }
                        if (dt.Columns.Contains("UtiIsin"))
                        {
                            theaofExch.UtiIsin = BLLConverter.GetString(dr, "UtiIsin");
                        }
                        if (dt.Columns.Contains("transactiondate"))
                        {
                            // Both date-named columns (this one and somedate) are also kept as
                            // strings. No date conversion or MinValue handling happens for them.
                            theaofExch.Transactiondate = BLLConverter.GetString(dr, "transactiondate");
                        }
                        if (dt.Columns.Contains("somedate"))
                        {
                            theaofExch.Somedate = BLLConverter.GetString(dr, "somedate");
                        }
                        if (dt.Columns.Contains("scmsInterest"))
                        {
                            theaofExch.ScmsInterest = BLLConverter.GetString(dr, "scmsInterest");
                        }
                        if (dt.Columns.Contains("scmsThreshold"))
                        {
                            theaofExch.ScmsThreshold = BLLConverter.GetString(dr, "scmsThreshold");
                        }

                        // The list item is added after the header fields are set, but it does not
                        // depend on them. Reordering these steps would not change the list.
                        listTheaofExchSC.Add(rem);
                    }
                }
                else
                {
                    throw new Exception(cMessage);
                }
            }
            catch (Exception ex)
            {

                // The new Exception keeps only the message text. Callers cannot see the original
                // exception type, inner exception or stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {

                // This only clears the local reference. The DataSet and DataTable are not disposed
                // here.
                dt = null;
            }

            // This line is reached only on success, because every catch path throws. The list is
            // attached to whichever header instance the loop left in place.
            theaofExch.RemExchList= listTheaofExchSC;

            return theaofExch;
        }

        /// <summary>
        ///  Function to prepare remisier exchange detail
        /// </summary>
        /// <param name="dr">row of data</param>
        /// <returns></returns>
        private Model.RemissierExchDetailSC RemissierExchDetail(DataRow dr)
        {
            // The row's owning table is used only to test which columns exist before reading them.
            DataTable dt = dr.Table;
            Model.RemissierExchDetailSC remissierexchdetailsc = new Model.RemissierExchDetailSC();
            try
            {
                // Each string field follows one rule: the value is used if the column exists, with
                // null replaced by "", and "" is used if the column is absent. These four fields
                // are therefore never null.
                if (dt.Columns.Contains("Exchcode"))
                {
                    remissierexchdetailsc.Exchcode = bllBase.String(dr["Exchcode"], true) ?? "";
                }
                else 
                {
                    remissierexchdetailsc.Exchcode = "";
                }

                if (dt.Columns.Contains("Ccashsegmentbusiness"))
                {
                    remissierexchdetailsc.Ccashsegmentbusiness = bllBase.String(dr["Ccashsegmentbusiness"], true) ?? "";
                }
                else 
                {
                    remissierexchdetailsc.Ccashsegmentbusiness = "";
                }

                if (dt.Columns.Contains("Futuresbusiness"))
                {
                    remissierexchdetailsc.Futuresbusiness = bllBase.String(dr["Futuresbusiness"], true) ?? "";
                }
                else 
                {
                    remissierexchdetailsc.Futuresbusiness = "";
                }

                if (dt.Columns.Contains("Optionbusiness"))
                {
                    remissierexchdetailsc.Optionbusiness = bllBase.String(dr["Optionbusiness"], true) ?? "";
                }
                else 
                {
                    remissierexchdetailsc.Optionbusiness = "";
                }

                // These three fields are read through BLLConverter.GetString directly, with no
                // Contains check in this method.
                remissierexchdetailsc.csdoNiftybaseorfloor = BLLConverter.GetString(dr, "csdoNiftybaseorfloor");
                remissierexchdetailsc.csdoBankbaseorfloor = BLLConverter.GetString(dr, "csdoBankbaseorfloor");
                remissierexchdetailsc.csdoStockBaseorfloor = BLLConverter.GetString(dr, "csdoStockBaseorfloor");

            }
            catch (Exception ex)
            {

                // Same rewrapping as the public loaders: only the message survives.
                throw new Exception(ex.Message);
            }
            finally
            {
                dt = null;
            }
            return remissierexchdetailsc;
        }

        /// <summary>
        /// Function to get segment activation detail for given clients
        /// </summary>
        /// <param name="cClientCode">Client Code</param>
        /// <returns>Theaof exchange detail</returns>
        public Model.TheaofExch SegmentActivationDetails(string cClientCode, DateTime dBsedate)
        {
            // One header instance is shared by all rows, so each guarded field ends up with the
            // value from the last row that has the column. For two rows with Cflag "A" and then
            // "B", Cflag is "B".
            Model.TheaofExch theaofExch = new Model.TheaofExch();
            try
            {
                // Same DAL contract as above: the DataSet is valid only when the out message is
                // empty.
                DataSet ds = dalClientInformation.SegmentActivationDetails(cClientCode, dBsedate, out string cMessage);

                if ((cMessage == String.Empty))
                {
                    // Same "Table" lookup rule: a missing table leaves dt null and the next
                    // statement throws.
                    DataTable dt = ds.Tables["Table"];
                    // SetOrdinal throws ArgumentOutOfRangeException unless the ordinal is within
                    // the column count. The table must therefore already have at least 13 columns.
                    // With 20 columns, the new column moves to index 13 and the old columns 13
                    // through 19 shift to 14 through 20. Statusonegrains is then placed at index
                    // 14.
                    dt.Columns.Add("Dumactivation_deactivation", Type.GetType("System.Double")).SetOrdinal(13);
                    // The columns are typed with Type.GetType on fully qualified system type
                    // names, which gives typeof(double) and typeof(bool).
                    dt.Columns.Add("Statusonegrains", Type.GetType("System.Boolean")).SetOrdinal(14);

                    System.Collections.Generic.List<Model.SegmentActivationDetailsSC> listTheaofExchSC = new System.Collections.Generic.List<Model.SegmentActivationDetailsSC>();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Columns added to a table that already has rows start as DBNull in those
                        // rows. Each row gets explicit values of 0 and false before it is mapped.
                        // This changes only this local table.
                        dt.Rows[i]["Dumactivation_deactivation"] = 0;
                        dt.Rows[i]["Statusonegrains"] = false;

                        DataRow dr = dt.Rows[i];
                        // This calls the private DataRow overload, which builds the per-row
                        // SegmentActivationDetailsSC. It reads the same row the header fields are
                        // copied from.
                        Model.SegmentActivationDetailsSC rem = SegmentActivationDetails(dr);
                        if (dt.Columns.Contains("CAdharName"))
                        {
                            theaofExch.CAdharName = BLLConverter.GetString(dr, "CAdharName");
                        }
                        if (dt.Columns.Contains("csdomobileNoverified"))
                        {
                            // Several header properties are named differently from their source
                            // columns: csdomobileNoverified feeds cMobileVerifed,
                            // dsdomobileverifieddate feeds dMobileVerifedDte,
                            // isaddharkycmailverified feeds cEmailVerifed, and
                            // dbaddharkycmailverifieddate feeds dEmailVerifedDte. Renaming a
                            // column means finding the property by its column string.
                            theaofExch.cMobileVerifed = BLLConverter.GetString(dr, "csdomobileNoverified");
                        }
                        if (dt.Columns.Contains("dsdomobileverifieddate"))
                        {
                            theaofExch.dMobileVerifedDte = BLLConverter.GetString(dr, "dsdomobileverifieddate");
                        }
                        if (dt.Columns.Contains("isaddharkycmailverified"))
                        {
                            theaofExch.cEmailVerifed = BLLConverter.GetString(dr, "isaddharkycmailverified");
                        }
                        if (dt.Columns.Contains("dbaddharkycmailverifieddate"))
                        {
                            theaofExch.dEmailVerifedDte = BLLConverter.GetString(dr, "dbaddharkycmailverifieddate");
                        }
                        if (dt.Columns.Contains("Istaxdeduction"))
                        {
                            theaofExch.Istaxdeduction = BLLConverter.GetString(dr, "Istaxdeduction");
                        }
                        if (dt.Columns.Contains("Cexchsegment"))
                        {
                            theaofExch.Cexchsegment = BLLConverter.GetString(dr, "Cexchsegment");
                        }
                        if (dt.Columns.Contains("Dedate"))
                        {
                            theaofExch.Dedate = BLLConverter.GetString(dr, "Dedate");
                        }
                        if (dt.Columns.Contains("OdIndieflag"))
                        {
                            theaofExch.OdIndieflag = BLLConverter.GetString(dr, "OdIndieflag");
                        }
                        if (dt.Columns.Contains("MisEmailid"))
                        {
                            // The MisEmailid column is stored in the property named emailid.
                            theaofExch.emailid = BLLConverter.GetString(dr, "MisEmailid");
                        }
                        if (dt.Columns.Contains("Pmisinnerexceptcomp"))
                        {
                            theaofExch.Pmisinnerexceptcomp = BLLConverter.GetString(dr, "Pmisinnerexceptcomp");
                        }
                        if (dt.Columns.Contains("Pmisinnerexceptgroup"))
                        {
                            theaofExch.Pmisinnerexceptgroup = BLLConverter.GetString(dr, "Pmisinnerexceptgroup");
                        }
                        if (dt.Columns.Contains("CMisexpress"))
                        {
                            theaofExch.CMisexpress = BLLConverter.GetString(dr, "CMisexpress");
                        }
                        if (dt.Columns.Contains("Cpmiscomments"))
                        {
                            theaofExch.Cpmiscomments = BLLConverter.GetString(dr, "Cpmiscomments");
                        }
                        if (dt.Columns.Contains("MGIIPp"))
                        {
                            // The column string is "MGIIPp" but the property is MGIIpp. Because
                            // the lookup ignores case, the casing of the column name returned by
                            // the query does not matter.
                            theaofExch.MGIIpp = BLLConverter.GetString(dr, "MGIIPp");
                        }
                        if (dt.Columns.Contains("Cflag"))
                        {
                            theaofExch.Cflag = BLLConverter.GetString(dr, "Cflag");
                        }
                        if (dt.Columns.Contains("Tagreementdate"))
                        {
                            // On the header, Tagreementdate is a string. The row mapper turns the
                            // same column into a nullable date in which MinValue becomes null. The
                            // two results can differ for an empty date.
                            theaofExch.Tagreementdate = BLLConverter.GetString(dr, "Tagreementdate");
                        }
                        if (dt.Columns.Contains("Creasonforactivation"))
                        {
                            theaofExch.Creasonforactivation = BLLConverter.GetString(dr, "Creasonforactivation");
                        }
                        if (dt.Columns.Contains("Tclosuredate"))
                        {
                            theaofExch.Tclosuredate = BLLConverter.GetString(dr, "Tclosuredate");
                        }
                        if (dt.Columns.Contains("cOdindietflag"))
                        {
                            theaofExch.COdindietflag = BLLConverter.GetString(dr, "cOdindietflag");
                        }

                        if (dt.Columns.Contains("UCCRegdDate"))
                        {
                            // The header receives UCCRegdDate as text. The list item receives it
                            // as dUCCRegddate, a nullable date.
                            theaofExch.UCCRegddate = BLLConverter.GetString(dr, "UCCRegdDate");
                          
                        }

                        if (dt.Columns.Contains("PanValidationdate"))
                        {
                            theaofExch.PanValidationdate = BLLConverter.GetString(dr, "PanValidationdate");
                         
                        }
                        if (dt.Columns.Contains("cPanstatus"))
                        {
                            theaofExch.cPanstatus = BLLConverter.GetString(dr, "cPanstatus");
                        }
                        if (dt.Columns.Contains("cAadharpanstatus"))
                        {
                            theaofExch.cAadharpanstatus = BLLConverter.GetString(dr, "cAadharpanstatus");
                        }
                        if (dt.Columns.Contains("cPanstatusremark"))
                        {
                            theaofExch.cPanstatusremark = BLLConverter.GetString(dr, "cPanstatusremark");
                        }
                        if (dt.Columns.Contains("cAadharpanstatussave"))
                        {
                            theaofExch.cAadharpanstatussave = BLLConverter.GetString(dr, "cAadharpanstatussave");
                        }
                        if (dt.Columns.Contains("cPanstatusremarksave"))
                        {
                            theaofExch.cPanstatusremarksave = BLLConverter.GetString(dr, "cPanstatusremarksave");
                        }
                        if (dt.Columns.Contains("cTradingallowed"))
                        {
                            theaofExch.cTradingallowed = BLLConverter.GetString(dr, "cTradingallowed");
                        }

                        if (dt.Columns.Contains("cMobileverstatus"))
                        {
                            theaofExch.cMobileverstatus = BLLConverter.GetString(dr, "cMobileverstatus");
                        }

                        if(dt.Columns.Contains("dMobverificationdate"))
                        {
                            theaofExch.dMobverificationdate = BLLConverter.GetString(dr, "dMobverificationdate");
                        }
                        if (dt.Columns.Contains("cEmailverstatus"))
                        {
                            theaofExch.cEmailverstatus = BLLConverter.GetString(dr, "cEmailverstatus");
                        }

                        if (dt.Columns.Contains("dEmailverificationdate"))
                        {
                            theaofExch.dEmailverificationdate = BLLConverter.GetString(dr, "dEmailverificationdate");
                        }
                        if (dt.Columns.Contains("dAsbastatusdate"))
                        {
                            theaofExch.dAsbastatusdate = BLLConverter.GetString(dr, "dAsbastatusdate");
                        }
                        if (dt.Columns.Contains("cAsbauccstatus"))
                        {
                            theaofExch.cAsbauccstatus = BLLConverter.GetString(dr, "cAsbauccstatus");
                        }     

                        // List items keep the result-set row order. One item is added per row,
                        // even when several rows carry the same exchange code.
                        listTheaofExchSC.Add(rem);
                    }
                    // SegActList is assigned only inside the success branch. On an empty table it
                    // is set to an empty list, and the header fields stay at their defaults.
                    theaofExch.SegActList = listTheaofExchSC;
                }
                else
                {
                    // A non-empty DAL message becomes the text of the exception that the caller
                    // finally receives.
                    throw new Exception(cMessage);
                }
            }
            catch (Exception ex)
            {

                // Only the message is kept. Type and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
            }
            
            return theaofExch;
        }

        /// <summary>
        /// Function to prepare segment activation detail
        /// </summary>
        /// <param name="dr">Data row</param>
        /// <returns>Segment activation detail</returns>
        private Model.SegmentActivationDetailsSC SegmentActivationDetails(DataRow dr)
        {
            // The owning table is used only for the Columns.Contains tests below.
            DataTable dt = dr.Table;
            Model.SegmentActivationDetailsSC segemntactivationsc = new Model.SegmentActivationDetailsSC();
            try
            {
                // String fields use the same rule as the other mappers: the column value with null
                // turned into "", or "" when the column is absent.
                if (dt.Columns.Contains("Cexchcode"))
                {
                    segemntactivationsc.Cexchcode = bllBase.String(dr["Cexchcode"], true) ?? "";
                }
                else 
                {
                    segemntactivationsc.Cexchcode = "";
                }

                if (dt.Columns.Contains("Csegmentactivation"))
                {
                    segemntactivationsc.Csegmentactivation = bllBase.String(dr["Csegmentactivation"], true) ?? "";
                }
                else 
                {
                    segemntactivationsc.Csegmentactivation = "";
                }

                if (dt.Columns.Contains("Cflag"))
                {
                    segemntactivationsc.Cflag = bllBase.String(dr["Cflag"], true) ?? "";
                }
                else 
                {
                    segemntactivationsc.Cflag = "";
                }

                if (dt.Columns.Contains("Tagreementdate"))
                {
                    // A MinValue result from bllBase.DateTime counts as "no date" and becomes
                    // null. Any other value is kept. The conversion runs twice, once for the test
                    // and once for the value.
                    segemntactivationsc.Dtagreementdate = bllBase.DateTime(dr["Tagreementdate"]) != DateTime.MinValue ? bllBase.DateTime(dr["Tagreementdate"]) : (DateTime?)null;
                }
                else 
                {
                    segemntactivationsc.Dtagreementdate = null;
                }

                if (dt.Columns.Contains("Creasonforactivation"))
                {
                    segemntactivationsc.Creasonforactivation = bllBase.String(dr["Creasonforactivation"], true) ?? "";
                }
                else 
                {
                    segemntactivationsc.Creasonforactivation = "";
                }

                // This read has no Contains guard. The DataRow string indexer throws
                // ArgumentException when the column is missing, so the result set must include
                // Tclosuredate or the whole load fails. The value is also stored without the
                // MinValue-to-null step used for the other dates.
                segemntactivationsc.Dtclosuredate=bllBase.DateTime(dr["Tclosuredate"]);

                if (dt.Columns.Contains("cOdindietflag"))
                {
                    segemntactivationsc.cOdindietflag = bllBase.String(dr["cOdindietflag"], true) ?? "";
                }
                else 
                {
                    segemntactivationsc.cOdindietflag = "";
                }

                // The && short-circuits, so the row is never indexed when the column is missing. A
                // missing column or a MinValue date both give null.
                segemntactivationsc.dUCCRegddate = dt.Columns.Contains("UCCRegdDate") && bllBase.DateTime(dr["UCCRegdDate"]) != DateTime.MinValue ? bllBase.DateTime(dr["UCCRegdDate"]) : (DateTime?)null;
                segemntactivationsc.dPanValidationdate = dt.Columns.Contains("PanValidationdate") && bllBase.DateTime(dr["PanValidationdate"]) != DateTime.MinValue ? bllBase.DateTime(dr["PanValidationdate"]) : (DateTime?)null;
                // ?? binds more tightly than ?:, so this reads as Contains ? (value ?? "") : "".
                // The field is never null.
                segemntactivationsc.cPanstatus = dt.Columns.Contains("cPanstatus") ? bllBase.String(dr["cPanstatus"], true) ?? "" : "";
                segemntactivationsc.cAadharpanstatus = dt.Columns.Contains("cAadharpanstatus") ? bllBase.String(dr["cAadharpanstatus"], true) ?? "" : "";
                segemntactivationsc.cPanstatusremark = dt.Columns.Contains("cPanstatusremark") ? bllBase.String(dr["cPanstatusremark"], true) ?? "" : "";
                segemntactivationsc.cAadharpanstatussave = dt.Columns.Contains("cAadharpanstatussave") ? bllBase.String(dr["cAadharpanstatussave"], true) ?? "" : "";
                segemntactivationsc.cPanstatusremarksave = dt.Columns.Contains("cPanstatusremarksave") ? bllBase.String(dr["cPanstatusremarksave"], true) ?? "" : "";
                segemntactivationsc.cTradingallowed = dt.Columns.Contains("cTradingallowed") ? bllBase.String(dr["cTradingallowed"], true) ?? "" : "";

                segemntactivationsc.cMobileverstatus = dt.Columns.Contains("cMobileverstatus") ? bllBase.String(dr["cMobileverstatus"], true) ?? "" : "";
                // The mobile, email and ASBA date fields follow the same guarded pattern: null
                // when the column is missing or the converted date equals DateTime.MinValue.
                segemntactivationsc.dMobverificationdate = dt.Columns.Contains("dMobverificationdate") && bllBase.DateTime(dr["dMobverificationdate"]) != DateTime.MinValue ? bllBase.DateTime(dr["dMobverificationdate"]) : (DateTime?)null;
                segemntactivationsc.cEmailverstatus = dt.Columns.Contains("cEmailverstatus") ? bllBase.String(dr["cEmailverstatus"], true) ?? "" : "";
                segemntactivationsc.dEmailverificationdate = dt.Columns.Contains("dEmailverificationdate") && bllBase.DateTime(dr["dEmailverificationdate"]) != DateTime.MinValue ? bllBase.DateTime(dr["dEmailverificationdate"]) : (DateTime?)null;
                segemntactivationsc.dAsbastatusdate = dt.Columns.Contains("dAsbastatusdate") && bllBase.DateTime(dr["dAsbastatusdate"]) != DateTime.MinValue ? bllBase.DateTime(dr["dAsbastatusdate"]) : (DateTime?)null;
                // This field relies on BLLConverter.GetString with no Contains check in this
                // method, unlike the guarded fields above it.
                segemntactivationsc.cAsbauccstatus= (BLLConverter.GetString(dr, "cAsbauccstatus"));
                
            }
            catch (Exception ex)
            {

                // Any failure in this row mapper, including a missing Tclosuredate column, reaches
                // the public loader as a message-only Exception and is wrapped again there.
                throw new Exception(ex.Message);
            }
            finally
            {
                dt = null;
            }
            return segemntactivationsc;
        }

        /// <summary>
        /// Function to get product activation details
        /// </summary>
        /// <param name="cClientCode">Client Code</param>
        /// <returns>Product activation detail</returns>
        public Model.TheaofExch ProductActivationDetails(string cClientCode, DateTime dBsedate)
        {
            // The single header instance means that Cproductcode, Productname and the interest
            // fields hold the last row's values after the loop.
            Model.TheaofExch theaofExch = new Model.TheaofExch();

            try
            {
                // Same DAL contract: a non-empty cMessage is treated as failure.
                DataSet ds = dalClientInformation.ProductActivationDetails(cClientCode, dBsedate, out string cMessage);

                if ((cMessage == String.Empty))
                {
                    DataTable dt = ds.Tables["Table"];
                    System.Collections.Generic.List<Model.ProductActivationDetailsSC> listProductActivationDetailsSC = new System.Collections.Generic.List<global::Model.ProductActivationDetailsSC>();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        Model.ProductActivationDetailsSC prodactivationdetailsc = ProductActivationDetails(dr);
                        if (dt.Columns.Contains("Cproductcode"))
                        {
                            // The header reads this column with BLLConverter.GetInt32, while the
                            // row mapper uses bllBase.Int32. The same column is converted by two
                            // different helpers.
                            theaofExch.Cproductcode = BLLConverter.GetInt32(dr, "Cproductcode");
                        }
                        if (dt.Columns.Contains("Cprodflag"))
                        {
                            theaofExch.Cprodflag = BLLConverter.GetString(dr, "Cprodflag");
                        }
                        if (dt.Columns.Contains("Cpayoutstatusquo"))
                        {
                            theaofExch.Cpayoutstatusquo = BLLConverter.GetString(dr, "Cpayoutstatusquo");
                        }
                        if (dt.Columns.Contains("Ndrinterest"))
                        {
                            // The interest columns are converted to double here. In this method
                            // only the header receives Productgroupinterest.
                            theaofExch.Ndrinterest = BLLConverter.GetDouble(dr, "Ndrinterest");
                        }
                        if (dt.Columns.Contains("Ncrinterest"))
                        {
                            theaofExch.Ncrinterest = BLLConverter.GetDouble(dr, "Ncrinterest");
                        }
                        if (dt.Columns.Contains("Productgroupinterest"))
                        {
                            // Productgroupinterest is copied only to the header. The per-row
                            // ProductActivationDetailsSC is never given this column.
                            theaofExch.Productgroupinterest = BLLConverter.GetDouble(dr, "Productgroupinterest");
                        }
                        if (dt.Columns.Contains("Productname"))
                        {
                            theaofExch.Productname = BLLConverter.GetString(dr, "Productname");
                        }

                        // One item is added per row, in result order.
                        listProductActivationDetailsSC.Add(prodactivationdetailsc);
                    }
                    // The list is attached only on success. An empty result gives an empty
                    // ProdActList.
                    theaofExch.ProdActList = listProductActivationDetailsSC;
                }
                else
                {
                    // The DAL's message becomes the exception text, which is then rewrapped by the
                    // catch below.
                    throw new Exception(cMessage);
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
            }
            
            return theaofExch;
        }


        /// <summary>
        /// Function to prepare product activation detail
        /// </summary>
        /// <param name="dr">Data row</param>
        /// <returns>Product activation detail</returns>
        private Model.ProductActivationDetailsSC ProductActivationDetails(DataRow dr)
        {
            DataTable dt = dr.Table;
            // Every field is set on each path, so a missing column yields a fixed default rather
            // than a value left over from another row.
            Model.ProductActivationDetailsSC prodactivationdetailsc = new Model.ProductActivationDetailsSC();
            try
            {
                // An absent product code column gives 0, which callers cannot tell apart from a
                // real code of 0.
                if (dt.Columns.Contains("Cproductcode"))
                {
                    prodactivationdetailsc.Cproductcode = bllBase.Int32(dr["Cproductcode"]);
                }
                else 
                {
                    prodactivationdetailsc.Cproductcode = 0;
                }

                if (dt.Columns.Contains("Cprodflag"))
                {
                    prodactivationdetailsc.Cprodflag = bllBase.String(dr["Cprodflag"], true) ?? "";
                }
                else 
                {
                    prodactivationdetailsc.Cprodflag = "";
                }

                if (dt.Columns.Contains("Cpayoutstatusquo"))
                {
                    prodactivationdetailsc.Cpayoutstatusquo = bllBase.String(dr["Cpayoutstatusquo"], true) ?? "";
                }
                else 
                {
                    prodactivationdetailsc.Cpayoutstatusquo = "";
                }

                // The interest fields default to 0.00 when the column is absent. Otherwise they
                // come from bllBase.Double.
                if (dt.Columns.Contains("Ndrinterest"))
                {
                    prodactivationdetailsc.Ndrinterest = bllBase.Double(dr["Ndrinterest"]);
                }
                else 
                {
                    prodactivationdetailsc.Ndrinterest = 0.00;
                }

                if (dt.Columns.Contains("Ncrinterest"))
                {
                    prodactivationdetailsc.Ncrinterest = bllBase.Double(dr["Ncrinterest"]);
                }
                else 
                {
                    prodactivationdetailsc.Ncrinterest = 0.00;
                }

                if (dt.Columns.Contains("Productname"))
                {
                    // Productname follows the string rule: the value with null replaced by "", or
                    // "" when the column is missing.
                    prodactivationdetailsc.Productname = bllBase.String(dr["Productname"], true) ?? "";
                }
                else 
                {
                    prodactivationdetailsc.Productname = "";
                }

            }
            catch (Exception ex)
            {

                // Conversion errors come out as a message-only Exception and are wrapped again by
                // ProductActivationDetails.
                throw new Exception(ex.Message);
            }
            finally
            {
                dt = null;
            }
            return prodactivationdetailsc;
        }

        #region
        /// <summary>
        /// Reactivation of inactive users
        /// </summary>
        /// <param name="Scode">user</param>
        /// <param name="Sreason">Reason of Reactivation</param>
        /// <param name="loginUser">Activation By</param>
        /// <returns>Message of success or error</returns>
        public string ReactivateInactiveUsers(string Scode, string Sreason, string loginUser, bool BoolActivate, System.Nullable<System.DateTime> Dactive, bool bResetNseActCodeFlag)
        {
            try
            {
                if ((BoolActivate == true))
                {
                    // All arguments, including BoolActivate, the nullable Dactive and
                    // bResetNseActCodeFlag, are passed to the DAL unchanged. The DAL's returned
                    // message is handed back to the caller as it is.
                    return dalClientInformation.ReactivateInactiveUsers(Scode, Sreason, loginUser, BoolActivate, Dactive, bResetNseActCodeFlag);
                }
                else
                {
                    return dalClientInformation.ReactivateInactiveUsers(Scode, Sreason, loginUser, BoolActivate, Dactive, bResetNseActCodeFlag);
                }
            }
            catch (Exception ex)
            {

                // DAL exceptions reach the caller as a plain Exception that carries only the
                // original message.
                throw new Exception(ex.Message);
            }

        }

        #endregion
    }
}
