/*
 * Produces brokerage report files and client or company code lists. getDosFile fetches one
 * brokerage DataTable from the data layer and picks one of four ledger printers by OptionType. It
 * copies the report parameters onto that printer, sorts the table's DefaultView by the requested
 * order, and prints a PDF named from ctxtFileName. It then returns that PDF zipped.
 * getClientlisttable and getcompanylisttable choose a table name, or a branch-filtered subquery,
 * from a filter code, read the rows, and return them compressed as a list of firm codes. The
 * static Fill methods turn DataTable rows into model objects by column name.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;


namespace BLL
{
    public partial class BLLClientwiszalriFenage:BllDisposable
    {

        //Client Brokerage
        public clsZipFile getDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter,int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string lcFirmFilter, string lcProductFilter, string ctxtFileName, int tnCopies, string gcCompanyName, string lcReportOutput,bool gcSetupDate, bool gcSetupTime,string lcReportNo, string lcReportSelect,int tnEntireproduct, string tcProductfilter,string OptionType,string tcStartclientname,string tcEndclientname)
        {
            // Each branch below returns on its own, so at most one ledger prints per call. Any
            // exception from the data layer, a printer or the zipper reaches the caller through
            // the catch, with nothing logged or cleaned up here.
            try
            {
                DataTable ngd = new DataTable();
                // tcBooktypecode is expected as two parts joined by '|'. blk[0] goes to the data
                // layer as the book type filter, and blk[1] goes to the printers. For example,
                // "X|Y" sends "X" to the query and "Y" to the report. An empty string splits to a
                // single empty element, so the later ternaries skip blk[1]. A non-empty value with
                // no '|' has no blk[1] and throws there. A null value throws at Split.
                string[] blk = tcBooktypecode.Split('|');

                // Only the gross refund comparison uses its own query, and only that query gets
                // the start and end client names. Every other OptionType goes to getBrokerage.
                // getBrokerage receives OptionType itself, so the refund and addon options get
                // their rows from the same call.
                if(OptionType == "Subbroker Gross Refund Compare")
                {
                    ngd = new DAL.DALGetBrokerage(CurrUserObj).getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, blk[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                    tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter,
                    lcFirmFilter, tnEntireproduct,tcProductfilter, tcStartclientname, tcEndclientname);
                }
                else
                {
                ngd = new DAL.DALGetBrokerage(CurrUserObj).getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, blk[0], tnStartsettlement,
                tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, 
                tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter,
                lcFirmFilter,tnEntireproduct ,tcProductfilter, OptionType,"");
                }
               
                // Each printer branch declares its own ledger. The property assignments that
                // follow are the same across all four, so a new report parameter has to be added
                // in every branch.
                AldeRia.bll.LevelBrok.Ledger xy;
                string nmj;
                if (OptionType == "Subbroker Brokerage Payable")
                {
                    xy = new AldeRia.bll.LevelBrok.Ledger(CurrUserObj);
                    nmj = lcReportOutput;
                    xy.lcReportNo = lcReportNo;
                    xy.tcReportselect = lcReportSelect;
                    // The same path set here is the one zipped on return. The printer is expected
                    // to write its output to tcOutputfile.
                    xy.tcOutputfile = ctxtFileName + ".pdf";
                    xy.tnTotcopies = tnCopies;
                    xy.tcZonecode = tcZonefilter;
                    xy.tcRegioncode = tcRegionfilter;
                    xy.tcBranchcode = tcBranchfilter;
                    // The report shows the second part of the book type code, while the query was
                    // filtered by the first part.
                    xy.tcBooktypecode = tcBooktypecode != "" ? blk[1] : "";
                    xy.tnSettleFrom = tnStartsettlement;
                    xy.tnSettleTo = tnEndSettlement;
                    xy.tcTransactioncode = tcTransactiontype;
                    xy.tcFirmCode = lcFirmFilter;
                    xy.tcExchangecode = tcExchangecode;
                    xy.tcProductcode = lcProductFilter;
                    xy.gcSetUpRunDate = gcSetupDate;
                    xy.gcSetUpRunTime = gcSetupTime;
                    xy.gcFinancialyear = CurrUserObj.FinancialYear;

                    xy.gcFirmname = gcCompanyName;
                    xy.tdStartdate = tdStartdate;
                    xy.tdEnddate = tdEnddate;
                    // The sort applies only when lcReportOutput is exactly "Ascending" or
                    // "Descending", and the match is case-sensitive. Any other value leaves rows
                    // in the order the data layer returned them. FIRM_CODE must exist in the
                    // returned table, or setting Sort throws.
                    if (nmj == "Ascending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Asc";

                    }
                    if (nmj == "Descending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Desc";

                    }
                    // DefaultView.ToTable copies the rows in view order into a new table. This is
                    // how the sort reaches the printer, since passing ngd itself would ignore the
                    // view's Sort.
                    xy.PrintBody(ngd.DefaultView.ToTable());
                    return ServerZip.fnZipData(xy.tcOutputfile);
                }
               
                string lkl;
                DosRefundBrokerage.Ledger skd;
               
                // The refund and addon options share one ledger type. The rows it prints were
                // already narrowed by getBrokerage, which was given OptionType.
                if(OptionType== "Subbroker Refund Brokerage Payable" || OptionType == "Subbroker Addon Brokerage Payable")
                {
                    lkl = lcReportOutput;
                    skd = new DosRefundBrokerage.Ledger(CurrUserObj);
                    skd.lcReportNo = lcReportNo;
                    skd.tcReportselect = lcReportSelect;
                    skd.tcOutputfile = ctxtFileName + ".pdf";
                    skd.tnTotcopies = tnCopies;
                    skd.tcZonecode = tcZonefilter;
                    skd.tcRegioncode = tcRegionfilter;
                    skd.tcBranchcode = tcBranchfilter;
                    skd.tcBooktypecode = tcBooktypecode != "" ? blk[1] : "";
                    skd.tnSettleFrom = tnStartsettlement;
                    skd.tnSettleTo = tnEndSettlement;
                    skd.tcTransactioncode = tcTransactiontype;
                    skd.tcFirmCode = lcFirmFilter;
                    skd.tcExchangecode = tcExchangecode;
                    skd.tcProductcode = lcProductFilter;
                    skd.gcSetUpRunDate = gcSetupDate;
                    skd.gcSetUpRunTime = gcSetupTime;
                    skd.gcFinancialyear = CurrUserObj.FinancialYear;

                    skd.gcFirmname = gcCompanyName;
                    skd.tdStartdate = tdStartdate;
                    skd.tdEnddate = tdEnddate;
                    if (lkl == "Ascending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Asc";

                    }
                    if (lkl == "Descending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Desc";

                    }
                    skd.PrintBody(ngd.DefaultView.ToTable());
                    return ServerZip.fnZipData(skd.tcOutputfile);
                }

               
                
                // Reached only for the gross refund comparison, whose rows came from
                // getSubbrokerGrossRefundcompare rather than getBrokerage.
                if (OptionType == "Subbroker Gross Refund Compare")
                {
                    lkl = lcReportOutput;

                    DosGrossRefund.Ledger classes = new DosGrossRefund.Ledger(CurrUserObj);
                    classes.lcReportNo = lcReportNo;
                    classes.tcReportselect = lcReportSelect;
                    classes.tcOutputfile = ctxtFileName + ".pdf";
                    classes.tnTotcopies = tnCopies;
                    classes.tcZonecode = tcZonefilter;
                    classes.tcRegioncode = tcRegionfilter;
                    classes.tcBranchcode = tcBranchfilter;
                    classes.tcBooktypecode = tcBooktypecode != "" ? blk[1] : "";
                    classes.tnSettleFrom = tnStartsettlement;
                    classes.tnSettleTo = tnEndSettlement;
                    classes.tcTransactioncode = tcTransactiontype;
                    classes.tcFirmCode = lcFirmFilter;
                    classes.tcExchangecode = tcExchangecode;
                    classes.tcProductcode = lcProductFilter;
                    classes.gcSetUpRunDate = gcSetupDate;
                    classes.gcSetUpRunTime = gcSetupTime;
                    classes.gcFinancialyear = CurrUserObj.FinancialYear;
                    classes.gcFirmname = gcCompanyName;

                    classes.tdStartdate = tdStartdate;
                    classes.tdEnddate = tdEnddate;
                    if (lkl == "Ascending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Asc";
                    }
                    if (lkl == "Descending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Desc";
                    }
                    // The flag tells the printer whether UNREALISED holds real values.
                    // DataColumnCollection.Contains ignores case, so this matches the same column
                    // that FillGrossRefund checks as "unrealised" and otherwise fills with 0.
                    bool mbo = false;
                    if (ngd.Columns.Contains("UNREALISED"))
                    {
                        mbo = true;
                    }
                    List<getClientBrokerage> yus = new List<getClientBrokerage>();
                    // This ledger takes typed objects rather than a table. The list is built from
                    // the sorted view, so the DefaultView sort set above carries through to it.
                    yus = FillGrossRefund(ngd.DefaultView.ToTable());
                    classes.PrintBody(yus,mbo);

                    return ServerZip.fnZipData(classes.tcOutputfile);

                }
                // The fallback for every OptionType not matched above. Here the sort is chosen by
                // report number rather than by printer type.
                ClientBrok.Ledger det = new ClientBrok.Ledger(CurrUserObj);
                string rrt = lcReportOutput;
                det.lcReportNo = lcReportNo;
                det.tcReportselect = lcReportSelect;
                det.tcOutputfile = ctxtFileName + ".pdf";
                det.tnTotcopies = tnCopies;
                det.tcZonecode = tcZonefilter;
                det.tcRegioncode = tcRegionfilter;
                det.tcBranchcode = tcBranchfilter;
                det.tcBooktypecode = tcBooktypecode != "" ? blk[1] : "";
                det.tnSettleFrom = tnStartsettlement;
                det.tnSettleTo = tnEndSettlement;
                det.tcTransactioncode = tcTransactiontype;
                det.tcFirmCode = lcFirmFilter;
                det.tcExchangecode = tcExchangecode;
                det.tcProductcode = lcProductFilter;
                det.gcSetUpRunDate = gcSetupDate;
                det.gcSetUpRunTime = gcSetupTime;
                det.gcFinancialyear = CurrUserObj.FinancialYear;

                det.gcFirmname = gcCompanyName;
                det.tdStartdate = tdStartdate;
                det.tdEnddate = tdEnddate;
                // Reports CBR00011 and CBR00012 use the plain ascending or descending firm-code
                // order. CBR00013 to CBR00015 read lcReportOutput as the name of a sort key. Any
                // other report number leaves the data layer's row order.
                if (lcReportNo == "CBR00011" || lcReportNo == "CBR00012")
                {

                    if (rrt == "Ascending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Asc";
                    }
                    if (rrt == "Descending")
                    {
                        ngd.DefaultView.Sort = "FIRM_CODE Desc";
                    }
                }
                else if (lcReportNo == "CBR00013")
                {
                    // The two if/else pairs here are checked separately, but each lcReportOutput
                    // value matches at most one literal, so at most one Sort is assigned. Every
                    // named column must exist in the table returned for that report, or setting
                    // Sort throws.
                    if (lcReportOutput == "Code")
                    {
                        ngd.DefaultView.Sort = "SFIRM_NO,CFIRM_CODE,CREFUND";
                    }
                    else if (lcReportOutput == "ParentName")
                    {
                        ngd.DefaultView.Sort = "SNAME,CFIRM_CODE,CREFUND";
                    }

                    if (lcReportOutput == "BranchRegionZone")
                    {
                        ngd.DefaultView.Sort = "CBRACODE,CFIRM_CODE,CREFUND";
                    }
                    else if (lcReportOutput == "Zone Region Branch")
                    {
                        // "Zone Region Branch" sorts on the three separate code columns.
                        // "BranchRegionZone" sorts on CBRACODE first, then firm code and refund.
                        ngd.DefaultView.Sort = "ZONE_CODE,REGION_CODE,BRANCH_CODE";
                    }
                }
                else if (lcReportNo == "CBR00014")
                {
                    // Most keys for this report end with NTOTTURN as the last tie-break. For
                    // example, "Refund" gives "CREFUND,NTOTTURN", so rows with equal CREFUND come
                    // out in ascending NTOTTURN order. The DataView sort is ascending when no
                    // direction is given.
                    if (lcReportOutput == "Code")
                    {
                        ngd.DefaultView.Sort = "SFIRM_NO,CFIRM_CODE,CREFUND,NTOTTURN";
                    }
                    else if (lcReportOutput == "ParentName")
                    {
                        ngd.DefaultView.Sort = "SNAME,CFIRM_CODE,CREFUND,NTOTTURN";
                    }
                    
                    if (lcReportOutput == "Name")
                    {
                        ngd.DefaultView.Sort = "CNAME,CFIRM_CODE,CREFUND,NTOTTURN";
                    }
                    else if (lcReportOutput == "Refund")
                    {
                        // Unlike the keys above, this and the later single-purpose keys do not
                        // start with a firm or parent column, so rows from different firms
                        // interleave.
                        ngd.DefaultView.Sort = "CREFUND,NTOTTURN";
                    }
                    if (lcReportOutput == "TotalBrokerage")
                    {
                        ngd.DefaultView.Sort = "NAMOUNT,NTOTTURN";
                    }
                    else if (lcReportOutput == "TotalDue")
                    {
                        ngd.DefaultView.Sort = "NTOTTURN";
                    }
                    if (lcReportOutput == "BranchRegionZone")
                    {
                        ngd.DefaultView.Sort = "CBRACODE,CFIRM_CODE,CREFUND";
                    }
                    else if (lcReportOutput == "Zone Region Branch")
                    {
                        ngd.DefaultView.Sort = "ZONE_CODE,REGION_CODE,BRANCH_CODE";
                    }
                    // The bank and document keys sort on a single column. Ties keep no defined
                    // secondary order beyond what the DataView gives.
                    if (lcReportOutput == "BankName")
                    {
                        ngd.DefaultView.Sort = "CBANKNAME";
                    }
                    else if (lcReportOutput == "Bank")
                    {
                        ngd.DefaultView.Sort = "CBANK";
                    }
                    if (lcReportOutput == "RIF")
                    {
                        ngd.DefaultView.Sort = "CREFUND";
                    }
                    else if (lcReportOutput == "REF_DOC_NO")
                    {
                        ngd.DefaultView.Sort = "REF_DOC_NO";
                    }
                }
                else if (lcReportNo == "CBR00015")
                {
                    // This report sorts on single code columns, and its "ParentName" choice sorts
                    // by SFIRM_CODE rather than a name column.
                    if (lcReportOutput == "Code")
                    {
                        ngd.DefaultView.Sort = "CFIRM_CODE";
                    }
                    else if (lcReportOutput == "ParentName")
                    {
                        ngd.DefaultView.Sort = "SFIRM_CODE";
                    }

                    if (lcReportOutput == "BranchRegionZone")
                    {
                        ngd.DefaultView.Sort = "CBRACODE";
                    }
                    else if (lcReportOutput == "Zone Region Branch")
                    {
                        ngd.DefaultView.Sort = "ZONE_CODE,REGION_CODE,BRANCH_CODE";
                    }
                }
                // Prints the sorted copy, not ngd, for the same reason as the other branches.
                det.PrintBody(ngd.DefaultView.ToTable());

                return ServerZip.fnZipData(det.tcOutputfile);
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        /// <summary>
        /// The filter code picks the source. "A" reads all of Client_master, except that angle
        /// selection 23 leaves the table name empty. "C" reads the seat-sharing view. Any other
        /// value is treated as a branch code.
        /// </summary>
        public clsZipFile getClientlisttable(int tnAngleselection,string lcFilter)
        {
            try
            {
                DataTable ngd = new DataTable();
                bllCommon bnp = new bllCommon();
                String lcTableName = String.Empty;
                // Session, app data, alias and connection are passed as zero and empty strings.
                // This method supplies no values for them.
                int lnlnSessionID = 0;
                string lcappData = "";
                string lcDBFAlias = "";
                string lcConnectionstring = "";

                if (lcFilter == "A")
                {
                    if (tnAngleselection != 23)
                    {
                        lcTableName = "Client_master";
                    }
                }
                else if (lcFilter == "C")
                {
                    lcTableName = "View_CLient_seat_sharing";
                }
                else
                {
                    // The branch code is trimmed on the column side only, so lcFilter must match
                    // the trimmed code exactly. Single quotes are doubled inside the N'' literal;
                    // for example, B'1 becomes N'B''1'. A null filter becomes an empty string. The
                    // subquery is aliased Client_Master, so the caller's query can use it where a
                    // table name is expected.
                    lcTableName = "(select * from Client_Master where Ltrim(Rtrim(branch_Code))=N'" + (lcFilter ?? "").Replace("'", "''") + "') Client_Master";
                }




                // Passes the chosen table name along with the fixed literal arguments shown.
                ngd = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(tnAngleselection, lnlnSessionID, lcConnectionstring, lcappData, lcTableName, lcDBFAlias, "DT","");

                // Only the firm code column is carried into the result, so other columns the query
                // returns are dropped before compression.
                List<getClientlisttable> yus = FillgetClientListSC(ngd);
                return Compressor.Execute(yus, true, false, "");

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }
        /// <summary>
        /// Same shape as getClientlisttable, but "A" always means Company_master with no angle
        /// check. "C" still points at the client seat-sharing view, and the read goes through
        /// DALGetBrokerage instead.
        /// </summary>
        public clsZipFile getcompanylisttable(int tnAngleselection, string lcFilter)
        {
            try
            {
                DataTable ngd = new DataTable();
                bllCommon bnp = new bllCommon();
                String lcTableName = String.Empty;
                int lnlnSessionID = 0;
                string lcappData = "";
                string lcDBFAlias = "";
                string lcConnectionstring = "";

                if (lcFilter == "A")
                {
                   
                        lcTableName = "Company_master";
                    
                }
                else if (lcFilter == "C")
                {
                    lcTableName = "View_CLient_seat_sharing";
                }
                else
                {
                    // Same quoting and trimming rule as the client branch filter. The alias is
                    // Company_Master.
                    lcTableName = "(select * from Company_Master where Ltrim(Rtrim(branch_Code))=N'" + (lcFilter ?? "").Replace("'", "''") + "') Company_Master";
                }

                ngd = new DAL.DALGetBrokerage(CurrUserObj).getcompanylisttable(tnAngleselection, lnlnSessionID, lcConnectionstring, lcappData, lcTableName, lcDBFAlias);

                // Reuses the client list mapper, so the company query must return a CFIRM_CODE
                // column, or the mapping throws.
                List<getClientlisttable> yus = FillgetClientListSC(ngd);
                return Compressor.Execute(yus, true, false, "");

            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        /// <summary>
        /// Maps each row to an object carrying only CFIRM_CODE. Field&lt;string&gt; returns null
        /// for a DBNull value, and a missing column throws ArgumentException. An empty table gives
        /// an empty list.
        /// </summary>
        public static List<getClientlisttable> FillgetClientListSC(DataTable vDataTable)
        {
            var result = (from row in vDataTable.AsEnumerable()
                          select new getClientlisttable
                          {
                              CFIRM_CODE = row.Field<string>("CFIRM_CODE"),
                          }).ToList();

            return result;
        }
        /// <summary>
        /// Copies only the STerminal column, and it lands in SEXCH rather than a field of the same
        /// name.
        /// </summary>
        public static List<getClientBrokerage> FillRefundBrok(DataTable loDataTable)
        {
            List<getClientBrokerage> styled = new List<getClientBrokerage>();
            styled = (from row in loDataTable.AsEnumerable()
                      select new getClientBrokerage
                      {
                          SEXCH = row.Field<string>("STerminal"),
                      }).ToList();

            return styled;
        }
        /// <summary>
        /// Maps a full client detail row. Every numeric, date and bool field is read as a
        /// non-nullable type, so a DBNull in any of those columns throws InvalidCastException. The
        /// column's stored type must also match exactly; for example, nQuantity must be Int32 and
        /// nPrice must be Double. String fields return null for DBNull.
        /// </summary>
        public static List<getClientBrokerage> FillRefundBrokClientDetails(DataTable loDataTable)
        {
            List<getClientBrokerage> styled = new List<getClientBrokerage>();
            styled = (from row in loDataTable.AsEnumerable()
                      select new getClientBrokerage
                      {
                          CFIRM_CODE = row.Field<string>("FIRM_CODE"),
                          CNAME = row.Field<string>("cClientName"),
                          CSCRIP_CODE = row.Field<string>("SCRIP_CODE"),
                          DTRADE_DATE = row.Field<DateTime>("TRADE_DATE"),
                          CBOOK_TYPE= row.Field<string>("cBookType"),
                          NQUANTITY= row.Field<Int32>("nQuantity"),
                          CSCRIP_NAME= row.Field<string>("cScrip_Name"),
                          NPRICE= row.Field<Double>("nPrice"),
                          CSETT_NO= row.Field<string>("SETT_NO"),
                          CSHARETYPE= row.Field<string>("cShareType"),
                          CSETT_TYPE= row.Field<string>("SETT_TYPE"),
                          NPROD_PERC= row.Field<Double>("nProd_Perc"),
                          CPRODUCT= row.Field<string>("cPRODUCT"),
                          CMINSTT= row.Field<string>("cMinsttSchemeType"),
                          FROMSETTNO = Convert.ToString(row.Field<string>("FROMSetno")),
                          TOSETTNO = Convert.ToString(row.Field<string>("TOSetno")),
                          FROMSETTDATE=row.Field<DateTime>("fromSetDate"),
                          TOSETTDATE= row.Field<DateTime>("tosetDate"),
                          CEXCHANGE = row.Field<string>("cexchange"),
                          CBAB_PARENT_BROK = row.Field<string>("cbab_par_brok"),
                          CBAB_PARENT_SERVICE_TAX = row.Field<string>("cbab_par_serv_tax"),
                          CSUB_BROK_NAME = row.Field<string>("cSub_Brok_Name"),
                          CLEVEL_PARENT = row.Field<string>("cLevel_Parent"),
                          EXCH = row.Field<Double>("exch"),
                          TOTTURN = row.Field<Double>("Tottrn"),
                          DAYTURN = row.Field<Double>("daytrn"),
                          BACKMONTH = row.Field<Double>("backmonth"),
                          BACK2MONTH = row.Field<Double>("back2month"),
                          UNREALISED = row.Field<Double>("unrealised"),
                          REALISED = row.Field<Double>("realised"),
                          BAB_PARENT_BROK = row.Field<Double>("bab_par_brok"),
                          BAB_PARENT_SERVICE_TAX = row.Field<Double>("bab_par_serv_tax"),
                          CPARENT_1 = row.Field<Double>("cParent_1"),
                          CPARENT_2 = row.Field<Double>("cParent_2"),
                          CPARENT_3 = row.Field<Double>("cParent_3"),
                          CPARENT_4 = row.Field<Double>("cParent_4"),
                          DACTIVATION = row.Field<DateTime>("dActivation"),
                          CADDRESS1 = row.Field<string>("cAddress1"),
                          CADDRESS2 = row.Field<string>("cAddress2"),
                          CCITY = row.Field<string>("cCity"),
                          CZONE_NAME = row.Field<string>("cZone_name"),
                          CREGION_NAME = row.Field<string>("cRegion_name"),
                          CBRANCH_NAME = row.Field<string>("cBranch_name"),
                          CSTATENAME = row.Field<string>("cStateName"),
                          CSTATUS = row.Field<string>("cStatus"),
                          CMOBILE_NO = row.Field<string>("cMobile_No"),
                          CEMAIL = row.Field<string>("cEmail"),
                          CPAN_NO = row.Field<string>("cPan_No"),
                          CSERTAX_REGDNO = row.Field<string>("cSerTax_RegdNo"),
                          CCONTACT_PERSON = row.Field<string>("cContact_person"),
                          PLOCATION = row.Field<bool>("pLocation"),
                          CLOCATION_DESC = row.Field<string>("cLocation_Desc"),
                          AADHAR_NO = row.Field<string>("aadhar_no"),
                          SCMCLIENTID= row.Field<string>("SCM_CLIENT_ID"),
                          LADD = row.Field<bool>("adptd")


                      }).ToList();

            return styled;
        }
        /// <summary>
        /// Builds the typed rows the gross refund ledger prints. The refund code comes from
        /// cBookType and the parent from parent_Code. As in the other mappers, non-nullable fields
        /// throw on DBNull.
        /// </summary>
        public static List<getClientBrokerage> FillGrossRefund(DataTable loDataTable)
        {
          
            List<getClientBrokerage> styled = new List<getClientBrokerage>();
            styled = (from row in loDataTable.AsEnumerable()
                      select new getClientBrokerage
                   {
                       CFIRM_CODE=row.Field<String>("FIRM_CODE"),
                       SFIRM_NO=row.Field<String>("parent_Code"),
                       nBrokerage=row.Field<Double>("Subbroker_Brokerage_RUP"),
                       nAddon_Slab=row.Field<Double>("Subbroker_Addon_Brokerage_RUP"),
                       CNAME = row.Field<String>("cName"),
                       CSCHEMETYPE = row.Field<String>("cSchemetype"),
                       TOTBROK= row.Field<Double>("TOTBROK"),
                       Money_Chq=row.Field<Double>("MoneyChq"),
                       CENTRY_TYPE=row.Field<String>("cEntry_Type"),
                       CEXCHANGE=row.Field<String>("cExchange"),
                       
                       CREFUND=row.Field<String>("cBookType"),
                       STerminal = row.Field<string>("STerminal"),
                       PBARCODE_REQD = row.Field<bool>("pBarcode_Reqd"),
                       UNREALISED = row.Table.Columns.Contains("unrealised") ? row.Field<Double>("unrealised") : 0,
                       REALISED = row.Field<Double>("realised"),
                       CREF_NARR =row.Field<string>("CREF_NARR"),
                       REF_DOC_NO =row.Field<Double>("REF_DOC_NO")
                   }).ToList();
            
            return styled;
        }
    }
}
