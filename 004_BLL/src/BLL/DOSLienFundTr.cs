/*
 * Writes fixed-width text reports of lien and fund-transfer records through the DosPrinting base,
 * which holds the page number, line counter, page-break limit, copy count and output writer SW.
 * PrintBody takes a DataTable and picks a layout by option name: RFile, DFile, RKFile, or the
 * BFILE layout for any other name, with RRKFile as a pipe-separated variant of it. PrintBodyBulk
 * and PrintBodyDormant instead read a compressed file from the download path and unpack it into a
 * list of LienFundSC. Each of the three public print methods follows the same order:
 * GetOptionSelect, then for every copy a heading, the rows with a page break and fresh heading
 * once the line counter reaches lnPgbreak, a closing rule, and at the end a flush and close of SW.
 * The lineWidth field is shared state: PrintBody's branches, PrintBodyDormant and PrintFileHeading
 * overwrite it, while page breaks and closing rules read it.
 */
namespace BLL
{
    using DAL;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// An instance keeps lineWidth and the BFILE totals between calls, so only a new instance is
    /// sure to start from width 151 and zero totals.
    /// </summary>
    public class DOSLienFundTr : DosPrinting
    {
        /// <summary>
        /// Backing field of CurrUserObj. The attribute only hides it from the debugger's variable
        /// view.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser currUserObj;
        /// <summary>
        /// End of the dormant period. PrintBodyDormant copies its Settlement argument here, and
        /// PrintDormantHeading prints it in the title.
        /// </summary>
        private string dormantToDate;
        /// <summary>
        /// Running sum of NCVALUE, and below of NFVALUE, for the BFILE layout. Each non-RRKFile row
        /// adds to it, and the TOTAL lines print it.
        /// </summary>
        private double totalCValue = 0.0;
        private double totalFValue = 0.0;
        /// <summary>
        /// Width of rules and page breaks, 0x97 (151) on a new instance. It is not reset per call:
        /// DFile sets 106, RKFile 90, PrintBodyDormant 116, and PrintFileHeading sets 108 for
        /// RFile, so PrintBodyBulk uses whatever an earlier call left.
        /// </summary>
        private int lineWidth = 0x97;
        /// <summary>
        /// Copies the user's financial year and company name into the base heading fields. CurrUser
        /// must not be null, because its members are read at once.
        /// </summary>
        public DOSLienFundTr(Model.modUser CurrUser)
        {
            this.CurrUserObj = CurrUser;
            base.gcFinancialyear = this.CurrUserObj.FinancialYear;
            base.gcFirmname = CurrUser.CompanyName;
        }

        /// <summary>
        /// Writes loDataTable in the layout named by OptionName for every copy, then closes the
        /// writer. The names are compared case-sensitively, so a name such as "rfile" falls through
        /// to the BFILE layout.
        /// </summary>
        public void PrintBody(System.Data.DataTable loDataTable, string OptionName, string DateTime)
        {
            // The third argument must hold "runDate|runTime". If it has no '|', runDateTime[1] throws
            // IndexOutOfRangeException at the first heading.
            string[] runDateTime = DateTime.Split(new char[] { '|' });
            if (OptionName.Equals("RFile"))
            {
                // The page number starts at 0 and is raised at each break. The first heading comes
                // before the first row.
                base.lnPageno = 0;
                base.GetOptionSelect(false, "");
                // With tnTotcopies at 0 or less, no copy is written and only the flush and close
                // at the end run.
                for (int i = 0; i <= (base.tnTotcopies - 1); i++)
                {
                    // Each copy restarts the line counter at 10 and prints its own heading.
                    base.lnPlineno = 10;
                    base.tnPageskip = 0;
                    this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                    // If the heading call leaves tnPageskip at 1, the counter and page are forced
                    // back to 10 and 1.
                    if (base.tnPageskip == 1)
                    {
                        base.lnPlineno = 10;
                        base.lnPageno = 1;
                    }
                    foreach (System.Data.DataRow row in loDataTable.Rows)
                    {
                        base.llBottomconfirmation = false;
                        // Once the counter reaches lnPgbreak, a page break and a new heading come
                        // before the row, and the counter goes back to 10. With lnPgbreak at 60,
                        // rows are written at counter values 10 to 59, which is 50 rows per page.
                        if (base.lnPlineno >= base.lnPgbreak)
                        {
                            this.PrintPageBreak();
                            base.lnPageno++;
                            base.lnPlineno = 10;
                            this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                        }
                        // The client code plus one space is padded to at least 10 characters. A
                        // longer code is not cut and pushes later columns right. Convert.ToString
                        // turns DBNull into an empty string. For short values the row is
                        // 10+40+12+15 = 77 characters.
                        string rFileLine = string.Format("{0} ", System.Convert.ToString(row["CLIENTCODE"])).PadRight(10);
                        // The scrip code is padded to 40 in both branches, so a code over 40
                        // characters is printed whole.
                        rFileLine = string.Format("{0}{1}", rFileLine, System.Convert.ToString(row["CSCRIPCODE"]).Length > 40 ? System.Convert.ToString(row["CSCRIPCODE"]).PadRight(40) : System.Convert.ToString(row["CSCRIPCODE"]).PadRight(40));
                        rFileLine = string.Format("{0}{1}", rFileLine, System.Convert.ToString(row["SDEPNAME"]).PadRight(12));
                        // The quantity is right-aligned in 15 characters.
                        rFileLine = string.Format("{0}{1}", rFileLine, System.Convert.ToString(row["NQTY"]).PadLeft(15));
                        rFileLine = rFileLine + Environment.NewLine;
                        base.WritetoFile(base.lnSameLine, rFileLine);
                        base.lnPlineno++;
                    }
                    // This closing rule uses lineWidth, which PrintFileHeading has just set to 108
                    // for RFile.
                    base.WritetoFile(1, new string('-', this.lineWidth) + "\n");
                }
            }
            else
            {
                string dFileLine;
                string totalLine;
                System.DateTime time;
                if (OptionName.Equals("DFile"))
                {
                    base.lnPageno = 0;
                    // DFile rules and page breaks are 106 wide. The width is set before the first
                    // heading, so page one uses it as well.
                    this.lineWidth = 106;
                    base.GetOptionSelect(false, "");
                    for (int j = 0; j <= (base.tnTotcopies - 1); j++)
                    {
                        base.lnPlineno = 10;
                        base.tnPageskip = 0;
                        this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                        if (base.tnPageskip == 1)
                        {
                            base.lnPlineno = 10;
                            base.lnPageno = 1;
                        }
                        foreach (System.Data.DataRow loDataRow in loDataTable.Rows)
                        {
                            base.llBottomconfirmation = false;
                            if (base.lnPlineno >= base.lnPgbreak)
                            {
                                this.PrintPageBreak();
                                base.lnPageno++;
                                base.lnPlineno = 10;
                                this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                            }
                            // DFile row: client code plus space (at least 10), client name (padded
                            // to 10 and not cut), scrip code cut or padded to 40, quantity (7),
                            // the two dates, then the depository right-aligned in 8.
                            dFileLine = string.Format("{0} ", System.Convert.ToString(loDataRow["CLIENTCODE"])).PadRight(10);
                            dFileLine = string.Format("{0}{1}", dFileLine, System.Convert.ToString(loDataRow["CLIENTNAME"]).PadRight(10));
                            dFileLine = string.Format("{0}{1}", dFileLine, (System.Convert.ToString(loDataRow["CSCRIPCODE"]).Length > 40) ? System.Convert.ToString(loDataRow["CSCRIPCODE"]).Substring(0, 40).PadRight(40) : System.Convert.ToString(loDataRow["CSCRIPCODE"]).PadRight(40));
                            dFileLine = string.Format("{0}{1}", dFileLine, System.Convert.ToString(loDataRow["NQTY"]).PadRight(7));
                            // The date is appended with its object's default text. The
                            // PadRight(10) here applies to the whole line, which is already longer
                            // than 10, so the date column has no fixed width.
                            dFileLine = string.Format("{0}{1}", dFileLine, loDataRow["DREQUESTDATE"]).PadRight(10);
                            dFileLine = string.Format("{0}{1}", dFileLine, loDataRow["DAPPROVEDATE"]).PadRight(10);
                            dFileLine = string.Format("{0}{1}", dFileLine, System.Convert.ToString(loDataRow["SDEPNAME"]).PadLeft(8));
                            dFileLine = dFileLine + Environment.NewLine;
                            base.WritetoFile(base.lnSameLine, dFileLine);
                            base.lnPlineno++;
                        }
                        base.WritetoFile(1, new string('-', this.lineWidth) + "\n");
                    }
                }
                else if (OptionName.Equals("RKFile"))
                {
                    base.lnPageno = 0;
                    // RKFile uses width 90, and PrintFileHeading leaves that value unchanged for
                    // this option.
                    this.lineWidth = 90;
                    base.GetOptionSelect(false, "");
                    for (int k = 0; k <= (base.tnTotcopies - 1); k++)
                    {
                        base.lnPlineno = 10;
                        base.tnPageskip = 0;
                        this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                        if (base.tnPageskip == 1)
                        {
                            base.lnPlineno = 10;
                            base.lnPageno = 1;
                        }
                        foreach (System.Data.DataRow loDataRow in loDataTable.Rows)
                        {
                            base.llBottomconfirmation = false;
                            if (base.lnPlineno >= base.lnPgbreak)
                            {
                                this.PrintPageBreak();
                                base.lnPageno++;
                                base.lnPlineno = 10;
                                this.PrintFileHeading(runDateTime[0], runDateTime[1], OptionName);
                            }
                            string scripCode = System.Convert.ToString(loDataRow["CSCRIPCODE"]);
                            // RKFile columns are right-aligned: client code plus space in 10,
                            // scrip code cut to 35 and right-aligned in 35, quantity in 10,
                            // depository in 13, bank account in 30. For example, the scrip "ABC"
                            // becomes 32 spaces followed by "ABC".
                            string rkFileLine = string.Format("{0} ", System.Convert.ToString(loDataRow["CLIENTCODE"])).PadLeft(10);
                            rkFileLine = string.Format("{0}{1}", rkFileLine, ((scripCode.Length > 0x23) ? scripCode.Substring(0, 0x23) : scripCode).PadLeft(0x23));
                            rkFileLine = string.Format("{0}{1}", rkFileLine, System.Convert.ToString(loDataRow["NQTY"]).PadLeft(10));
                            rkFileLine = string.Format("{0}{1}", rkFileLine, System.Convert.ToString(loDataRow["SDEPNAME"]).PadLeft(13));
                            // This PadLeft(20) applies to the whole line, which is already 68 or
                            // more characters, so the approval date follows the depository
                            // directly.
                            rkFileLine = string.Format("{0}{1}", rkFileLine, loDataRow["DAPPROVEDATE"]).PadLeft(20);
                            rkFileLine = string.Format("{0}{1}", rkFileLine, System.Convert.ToString(loDataRow["SCLIENTBANKAC"]).PadLeft(30));
                            rkFileLine = rkFileLine + Environment.NewLine;
                            base.WritetoFile(base.lnSameLine, rkFileLine);
                            base.lnPlineno++;
                        }
                        base.WritetoFile(1, new string('-', this.lineWidth) + "\n");
                    }
                }
                else
                {
                    string bFileLine = string.Empty;
                    // The file is opened once, before the copies, as in the other reports; the run
                    // date is fetched again for every copy.
                    base.GetOptionSelect(false, "");
                    for (int i = 0; i <= (base.tnTotcopies - 1); i++)
                    {
                        // This branch starts counting lines at 0, not 10.
                        base.lnPlineno = 0;
                        // The page starts at 1 here. The heading is PrintBFileHeading, which
                        // prints 172 wide regardless of lineWidth.
                        base.lnPageno = 1;
                        base.tnPageskip = 0;
                        base.GetRundate(this.CurrUserObj);
                        this.PrintBFileHeading();
                        if (base.tnPageskip == 1)
                        {
                            base.lnPlineno = 0;
                            base.lnPageno = 1;
                        }
                        foreach (System.Data.DataRow row in loDataTable.Rows)
                        {
                            // At a break, PrintTotalAndNewPage writes and clears the page totals
                            // and prints the next heading. It sets the counter to 11, so each page
                            // total covers only the rows since the last break.
                            if (base.lnPlineno >= base.lnPgbreak)
                            {
                                this.PrintTotalAndNewPage();
                            }
                            if (OptionName.Equals("RRKFile"))
                            {
                                // RRKFile rows hold eight fields separated by '|', each padded and
                                // then cut to 10, 30, 4, 15, 2, 4, 2 and 2 characters. That makes
                                // every row 76 characters plus CRLF. For example, a BENEFICIARYID
                                // of "AB" becomes "AB" followed by eight spaces.
                                bFileLine = row["BENEFICIARYID"].ToString().PadRight(10).Substring(0, 10) + "|" + row["BENEFICIARYNAME"].ToString().PadRight(30).Substring(0, 0x1e) + "|" + row["BANKBRANCH"].ToString().PadRight(4).Substring(0, 4) + "|" + row["TERMCODE"].ToString().PadRight(15).Substring(0, 15) + "|" + row["ALTACCTYPE"].ToString().PadRight(2).Substring(0, 2) + "|" + row["COUNTRY"].ToString().PadRight(4).Substring(0, 4) + "|" + row["REGION"].ToString().PadRight(2).Substring(0, 2) + "|" + row["COUNTRYCODE"].ToString().PadRight(2).Substring(0, 2) + "\r\n";
                                base.WritetoFile(base.lnSameLine, bFileLine);
                            }
                            else
                            {
                                // Thirteen pieces plus CRLF, with entries 4 and 11 empty. For
                                // short amounts the widths are 9, 11, 11, 27, 15, 27, 20, 11, 10,
                                // 10 and 15, which is 166 characters.
                                string[] columns = new string[14];
                                columns[0] = row["CTRANSCODE"].ToString().PadRight(9).Substring(0, 9);
                                // DTRANSDATE must convert to a date. Convert.ToDateTime throws
                                // InvalidCastException on DBNull and FormatException on text it
                                // cannot parse. The date prints as dd/MM/yyyy padded to 11.
                                time = System.Convert.ToDateTime(row["DTRANSDATE"]);
                                columns[1] = time.ToString("dd/MM/yyyy").PadRight(11).Substring(0, 11);
                                columns[2] = row["CLIENTCODE"].ToString().PadRight(11).Substring(0, 11);
                                columns[3] = row["CSCRIPCODE"].ToString().PadRight(0x1b).Substring(0, 0x1b);
                                columns[4] = "";
                                // PadLeft(2) adds nothing here, because PadRight(15) has already
                                // made the string at least 15 long. The result is its first 15
                                // characters.
                                columns[5] = row["CTERMCODE"].ToString().PadRight(15).PadLeft(2).Substring(0, 15);
                                columns[6] = row["CNAME"].ToString().PadRight(0x1b).Substring(0, 0x1b);
                                columns[7] = row["SCLIENTBANKAC"].ToString().PadRight(20).Substring(0, 20);
                                columns[8] = row["CACCTYPE"].ToString().PadRight(11).Substring(0, 11);
                                double value = System.Convert.ToDouble(row["NCVALUE"]);
                                // Group separators and up to two decimals come from the invariant
                                // culture. The result is padded to at least 10 characters. A longer
                                // amount is printed whole, so 1234567.5 prints as "1,234,567.5",
                                // which is 11 characters.
                                columns[9] = value.ToString("###,###,###,##0.##", CultureInfo.InvariantCulture).PadLeft(10);
                                value = System.Convert.ToDouble(row["NFVALUE"]);
                                columns[10] = value.ToString("###,###,###,##0.##", CultureInfo.InvariantCulture).PadLeft(10);
                                columns[11] = "";
                                columns[12] = row["SDEPNAME"].ToString().PadRight(15).Substring(0, 15);
                                columns[13] = "\r\n";
                                bFileLine = string.Concat(columns);
                                base.WritetoFile(base.lnSameLine, bFileLine);
                            }
                            base.lnPlineno++;
                            // RRKFile rows count toward paging but add nothing to the totals.
                            if (!OptionName.Equals("RRKFile"))
                            {
                                this.totalCValue += System.Convert.ToDouble(row["NCVALUE"]);
                                this.totalFValue += System.Convert.ToDouble(row["NFVALUE"]);
                            }
                        }
                        // The BFILE rules are 171 dashes (0xab) wide, whatever lineWidth holds.
                        base.WritetoFile(base.lnSameLine, new string('-', 0xab));
                        // The label is padded to 133 characters, followed by 13 characters for C/F
                        // and 10 for F/F. The totals use default double formatting, without the
                        // grouping used in the rows. Totals are cleared after each page total and
                        // after each copy's final total.
                        totalLine = "TOTAL                                                                                                                              ".PadRight(133) + this.totalCValue.ToString().PadLeft(13) + this.totalFValue.ToString().PadLeft(10) + "\r\n";
                        base.WritetoFile(base.lnSameLine, totalLine);
                        base.WritetoFile(base.lnSameLine, new string('-', 0xab));
                        this.totalFValue = 0.0;
                        this.totalCValue = 0.0;
                    }
                }
            }
            // The writer is flushed and closed once, after every copy of whichever layout ran.
            base.SW.Flush();
            base.SW.Close();
        }

        /// <summary>
        /// The current user. PrintBFileHeading reads its CompanyName for the report title, and the
        /// BFILE branch passes it to GetRundate.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get
            {
                return this.currUserObj;
            }
            set
            {
                this.currUserObj = value;
            }
        }

        /// <summary>
        /// Ends a BFILE page: writes a rule, the TOTAL line and another rule, then clears both
        /// totals. It then raises the page number, prints the next heading 172 wide and sets the
        /// line counter to 11.
        /// </summary>
        private void PrintTotalAndNewPage()
        {
            base.WritetoFile(base.lnSameLine, new string('-', 0xab));
            string totalLine = "TOTAL                                                                                                                              ".PadRight(133) + this.totalCValue.ToString().PadLeft(13) + this.totalFValue.ToString().PadLeft(10) + "\r\n";
            base.WritetoFile(base.lnSameLine, totalLine);
            base.WritetoFile(base.lnSameLine, new string('-', 0xab));
            this.totalFValue = 0.0;
            this.totalCValue = 0.0;
            base.lnPageno++;
            base.GetHeading(base.lcReportNo, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, 0xac, true, false, false, false);
            base.lnPlineno = 11;
        }

        /// <summary>
        /// Sets the BFILE report number, a title built from the user's company name, and a column
        /// heading joined from three parts. It also builds a FROM/TO range from tdStartdate and
        /// tdEnddate in dd/MM/yyyy, then prints the heading 172 wide.
        /// </summary>
        private void PrintBFileHeading()
        {
            base.lcReportnumber = "BFILE";
            base.lcReportHeading = this.CurrUserObj.CompanyName + " - SCRIPWISE BENEFICIARY POSITION FTR(BFILE)";
            base.lcDataHeading = "TRANSACTION     DATE         CLIENT  SCRIP                                        DP ID    ACC NO                   DP NO           CDSL A/C";
            base.lcDataHeading = base.lcDataHeading + "              C/F                 F/F          DEPOSITORY";
            base.lcDataHeading = base.lcDataHeading + "    BENF NAME                                    ACCOUNT NO";
            object[] objArray1 = new object[] { "FROM ", this.tdStartdate.ToString("dd/MM/yyyy"), " TO ", this.tdEnddate.ToString("dd/MM/yyyy") };
            base.lcDateFrom = string.Concat(objArray1);
            base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, 0xac, true, false, false, false);
        }

        /// <summary>
        /// Chooses the report number, title and column heading by option: RKFile gets the DFILE
        /// set, DFile the RFILE set, and any other option the FTRFILE set with a width of 108. The
        /// run date and time flags are on only when the strings are exactly "True", so "true" or
        /// "1" turns them off. The heading prints at the current lineWidth.
        /// </summary>
        private void PrintFileHeading(string runDate, string runTime, string optionName)
        {
            if (optionName.Equals("RKFile"))
            {
                base.lcReportnumber = "DFILE";
                base.lcReportHeading = "DELIVERY FTR FROM DEMAT(DFILE)";
                base.lcDataHeading = "CLIENT    CUST NAME     SCRIP                            QTY    REQUEST DATE APPROCED DATE DEPOSITORY";
            }
            else if (optionName.Equals("DFile"))
            {
                base.lcReportnumber = "RFILE";
                base.lcReportHeading = "RELEASE FTR FROM MARGIN(RFILE)";
                base.lcDataHeading = "M.ACCNO FR     SCRIP                            QTY     DATE     FUNDOUT     YOUR REF   BBG SCHM CODE";
            }
            else
            {
                this.lineWidth = 0x6c;
                base.lcReportnumber = "FTRFILE";
                base.lcReportHeading = "FUNDS TO REALISATION SEGREGATION FILE(FTRFILE)";
                base.lcDataHeading = "TRANSACTION    TRAN DATE    CLIENT      SCRIP                          QTY     FUND TYPE GROUP A/C     BANK NAME     SETT";
            }
            base.lcDateFrom = null;
            if (runDate == "True")
            {
                base.gcSetUpRunDate = true;
            }
            else
            {
                base.gcSetUpRunDate = false;
            }
            if (runTime == "True")
            {
                base.gcSetUpRunTime = true;
            }
            else
            {
                base.gcSetUpRunTime = false;
            }
            base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, this.lineWidth, true, true, false, false);
        }

        /// <summary>
        /// The page break uses the current lineWidth, so its width depends on which layout last set
        /// the field.
        /// </summary>
        private void PrintPageBreak()
        {
            base.GetPageBreak("", this.lineWidth, true);
        }

        /// <summary>
        /// Heading for the single-group report. The two flags go straight into gcSetUpRunDate and
        /// gcSetUpRunTime, and the heading prints at the current lineWidth.
        /// </summary>
        private void PrintBulkHeading(bool runDate, bool runTime, string financialYear)
        {
            base.lcReportnumber = "SGRKFILE";
            base.lcReportHeading = "SINGLE GROUP REALISATION";
            base.lcDataHeading = "CLIENT    CLINT NAME                     SCRIP NAME                       QTY   SETTLEMENT  BILL PERCENTAGE  ISSUE SIZE";
            base.lcDateFrom = null;
            if (runDate)
            {
                base.gcSetUpRunDate = true;
            }
            else
            {
                base.gcSetUpRunDate = false;
            }
            if (runTime)
            {
                base.gcSetUpRunTime = true;
            }
            else
            {
                base.gcSetUpRunTime = false;
            }
            base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, this.lineWidth, true, true, false, false);
        }

        /// <summary>
        /// Heading for the dormant report. Its title joins lcDateFrom with dormantToDate and is
        /// built before lcDateFrom is set to null below. GetHeading gets false as its sixth
        /// argument here, where the other headings pass true.
        /// </summary>
        private void PrintDormantHeading(bool runDate, bool runTime)
        {
            base.lcReportnumber = "SGRKFILE";
            base.lcReportHeading = "FTR DORMANT FOR THE PERIOD FROM " + this.lcDateFrom + " TO " + this.dormantToDate;
            base.lcDataHeading = "CLIENT    CLINT NAME                     SCRIP NAME                       QTY   SETTLEMENT  BILL PERCENTAGE  ISSUE SIZE";
            base.lcDateFrom = null;
            if (runDate)
            {
                base.gcSetUpRunDate = true;
            }
            else
            {
                base.gcSetUpRunDate = false;
            }
            if (runTime)
            {
                base.gcSetUpRunTime = true;
            }
            else
            {
                base.gcSetUpRunTime = false;
            }
            base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, this.lineWidth, false, true, false, false);
        }

        /// <summary>
        /// Reads FileName from the download path as bytes and unpacks it with Compressor into a
        /// list of LienFundSC. It then prints one row per item for every copy. An empty list yields
        /// only the headings and closing rules.
        /// </summary>
        public void PrintBodyBulk(string FileName, string TransactionDate, string Settlement, string BulkTrades, bool RunDate, bool RunTime, string CompanyName, string FinancialYear)
        {
            byte[] file = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + FileName);
            List<Model.LienFundSC> list = Compressor.DecompExecute<List<Model.LienFundSC>>(file, "");
            base.lnPageno = 0;
            base.GetOptionSelect(false, "");
            for (int i = 0; i <= (base.tnTotcopies - 1); i++)
            {
                base.lnPlineno = 10;
                base.tnPageskip = 0;
                this.PrintBulkHeading(RunDate, RunTime, FinancialYear);
                if (base.tnPageskip == 1)
                {
                    base.lnPlineno = 10;
                    base.lnPageno = 1;
                }
                foreach (Model.LienFundSC lsc in list)
                {
                    base.llBottomconfirmation = false;
                    if (base.lnPlineno >= base.lnPgbreak)
                    {
                        this.PrintPageBreak();
                        base.lnPageno++;
                        base.lnPlineno = 10;
                        this.PrintBulkHeading(RunDate, RunTime, FinancialYear);
                    }
                    string chCode = Convert.ToString(lsc.CCLIENTCODE);
                    string chClientName = Convert.ToString(lsc.CCLIENTNAME);
                    string scYScripCode = Convert.ToString(lsc.CSCRIPCODE);
                    string scYScripName = Convert.ToString(lsc.CSCRIPNAME);
                    string tradedQty = Convert.ToString(lsc.TRADEDQTY);
                    string percentage = Convert.ToString(lsc.TRDPERC);
                    string commencement = Convert.ToString(lsc.NISSUESIZE);
                    // Each row holds a leading space, client code (13), client name cut to 29,
                    // scrip code cut to 13, scrip name cut to 29, quantity right-aligned in 17,
                    // percentage in 8 and issue size in 19, then CRLF: 129 characters in all. Text
                    // fields are trimmed first, and a right-aligned value longer than its width
                    // keeps only its leftmost characters.
                    string rowLine = " " + Convert.ToString(chCode).Trim().PadRight(13).Substring(0, 13) + Convert.ToString(chClientName).Trim().PadRight(30).Substring(0, 0x1d) + Convert.ToString(scYScripCode).Trim().PadRight(14).Substring(0, 13) + Convert.ToString(scYScripName).Trim().PadRight(30).Substring(0, 0x1d) + Convert.ToString(tradedQty).ToString().PadLeft(0x11).Substring(0, 0x11) + Convert.ToString(percentage).ToString().Trim().PadLeft(8).Substring(0, 8) + Convert.ToString(commencement).ToString().Trim().PadLeft(0x13).Substring(0, 0x13) + "\r\n";
                    base.WritetoFile(base.lnSameLine, rowLine);
                    base.lnPlineno++;
                }
                // The closing rule uses lineWidth as earlier calls on this instance left it, or
                // 151 if none changed it.
                base.WritetoFile(1, new string('-', this.lineWidth) + "\n");
            }
            base.SW.Flush();
            base.SW.Close();
        }

        /// <summary>
        /// Prints the dormant report from the same kind of compressed list, with Settlement as the
        /// end date in the title. The width of 116 is set first, so every page break and rule uses
        /// it.
        /// </summary>
        public void PrintBodyDormant(string FileName, string TransactionDate, string Settlement, string BulkTrades, bool RunDate, bool RunTime, string CompanyName, string FinancialYear)
        {
            this.lineWidth = 0x74;
            this.dormantToDate = Settlement;
            byte[] file = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + FileName);
            List<Model.LienFundSC> list = Compressor.DecompExecute<List<Model.LienFundSC>>(file, "");
            base.lnPageno = 0;
            base.GetOptionSelect(false, "");
            for (int i = 0; i <= (base.tnTotcopies - 1); i++)
            {
                base.lnPlineno = 10;
                base.tnPageskip = 0;
                this.PrintDormantHeading(RunDate, RunTime);
                if (base.tnPageskip == 1)
                {
                    base.lnPlineno = 10;
                    base.lnPageno = 1;
                }
                foreach (Model.LienFundSC lsc in list)
                {
                    base.llBottomconfirmation = false;
                    if (base.lnPlineno >= base.lnPgbreak)
                    {
                        this.PrintPageBreak();
                        base.lnPageno++;
                        base.lnPlineno = 10;
                        this.PrintDormantHeading(RunDate, RunTime);
                    }
                    string rowLine = string.Empty;
                    string clientCode = lsc.CLIENTCODE;
                    // The client name is cut or padded to exactly 30. CLIENTNAME, BANKBRANCH,
                    // CTERMCODE and both date strings have their methods called directly, so a
                    // null in any of them throws NullReferenceException.
                    string clientName = (lsc.CLIENTNAME.Length > 30) ? lsc.CLIENTNAME.Substring(0, 30).PadRight(30) : lsc.CLIENTNAME.PadRight(30);
                    string bankCode = lsc.BANKBRANCH.PadRight(6);
                    string id = lsc.CTERMCODE.PadRight(10);
                    string cashLastDate = lsc.DCASHLASTDATE.PadRight(10);
                    string ncashTotalValue = Convert.ToString(lsc.NCASHTOTALVALUE).PadLeft(15);
                    string futuresLastDate = lsc.DFUTURESLASTDATE.PadRight(10);
                    // Columns: code plus space (at least 10), name 30, bank branch 6, term code
                    // 10, cash last date 10, cash total right-aligned in 15, futures last date 10,
                    // futures total right-aligned in 15. For short values that is 106 characters,
                    // within the 116-wide rule.
                    rowLine = string.Format("{0} ", clientCode).PadRight(10);
                    rowLine = string.Format("{0}{1}", rowLine, clientName);
                    rowLine = string.Format("{0}{1}", rowLine, bankCode);
                    rowLine = string.Format("{0}{1}", rowLine, id);
                    rowLine = string.Format("{0}{1}", rowLine, cashLastDate);
                    rowLine = string.Format("{0}{1}", rowLine, ncashTotalValue);
                    rowLine = string.Format("{0}{1}", rowLine, futuresLastDate);
                    rowLine = string.Format("{0}{1}", rowLine, Convert.ToString(lsc.NFUTURESTOTALVALUE).PadLeft(15));
                    rowLine = rowLine + Environment.NewLine;
                    base.WritetoFile(base.lnSameLine, rowLine);
                    base.lnPlineno++;
                }
                // After each copy comes a rule of 116 dashes, then the writer is flushed and
                // closed once after all copies.
                base.WritetoFile(1, new string('-', this.lineWidth) + "\n");
            }
            base.SW.Flush();
            base.SW.Close();
        }
    }
}
