/*
 * Exports one exchange's open derivative positions for a transaction date to a CSV file and also
 * returns them as a DataSet. Asianderivativesposition first checks the shared Oracle connection
 * and the process bitness. It then reads firm settings and exchange parameters through loAldeRia
 * and turns branch and client restrictions into SQL fragments before filling a position table.
 * Each row with a non-zero footstkpren gets a margin chosen by tcOptionwriterexposure and a
 * quantity rescaled by tcOperation, and is both written to the file and copied into a margin
 * table. Every exit closes loLdcommon.gcConn if it is open, and failures return null with the
 * reason left in loLdcommon.gcErrormessage.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Prisavex
{
    public partial class Dravano
    {
        /// <summary>
        /// Expects loLdcommon.gcConn to be open already, and the method only ever closes it. On
        /// failure it returns null, and the caller reads gcErrormessage for the reason. On success
        /// it returns a DataSet with three tables in a fixed order: the output file path, the
        /// margin rows and the position rows. In that case gcErrormessage holds "Total Count : N"
        /// rather than a message starting with "OK". Status from the helper calls is read through
        /// that same shared gcErrormessage field.
        /// </summary>
        public DataSet Asianderivativesposition(Int32 tnOptionselected, Int32 tnEntireclients, String tcClientcode,String tcFilepath,String tcFilename,
            Ldcommon.ldclasslibrary loLdcommon,Int32 tnProductclassification,String tcOptionwriterexposure,String tcExchangecode,
            DateTime tdTransactiondate,String tcOperation,String tcExportdatafor,String tcVersioncontrol,String tcBackend,Ldcommon.ldclasslibrary loAldeRia)
        {

            // The caller must open the connection first, because nothing in this method opens it.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database connection error, please contact administrator!";
                return null;
            }

            // A 32-bit process on a 64-bit OS is rejected here. The connection is closed before
            // returning, as at every other exit.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "Kindly install Oracle 64 bit client!";

                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }


            // Declared before the try so the catch block can close a half-written file.
            StreamWriter tmpOutputFile = null;
            DataSet dstemp = new DataSet();
            DataTable dttempmargin = new DataTable();
            DataTable dttemposition = new DataTable();
            DataTable dttempoutfile = new DataTable();
            DataTable dtfirmdetails = new DataTable();

            // Kept outside the try so both error-log calls can record the last SQL text that was
            // assembled.
            String lscmdtext = String.Empty;

            try
            {
                Double lnShoflag;
                String Filename;

                // Expects exactly one settlement-master row for the exchange. The helper signals
                // success by leaving gcErrormessage starting with "OK".
                dtfirmdetails = loAldeRia.getSettlementmaster(1, 6, tcExchangecode, "SHO", 0, tdTransactiondate, loLdcommon);
                // Any status other than "OK" aborts, and the helper's own message is left in
                // gcErrormessage for the caller.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") { if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }

                // More than one matching row is ambiguous, so the user is asked to pick the
                // exchange client. Otherwise the first row is used.
                if (dtfirmdetails.Rows.Count > 1)
                {
                    loLdcommon.gcErrormessage = "Kindly select exchange client - " + tcExchangecode + " in utils";

                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // Read once here, then spliced into the position query as text through ToString.
                lnShoflag = Convert.ToDouble(dtfirmdetails.Rows[0]["shoflag"]);

                String lscondtion = String.Empty;
                // Zero means a single client. For example, a tcClientcode of " AB'1 " becomes the
                // clause And clicode = 'AB''1' after trimming and quote doubling.
                if (tnEntireclients == 0)
                {
                    lscondtion = "And clicode = '" + Sqlquote(tcClientcode.Trim()) + "'";
                }

                // logic to export path to temp
                if (tcFilepath.Trim() == "")
                    Filename = Path.GetTempPath();
                else
                    Filename = tcFilepath.Trim();

                // At this point Filename holds only a directory. It becomes the full file path
                // after the position query.
                if (!Directory.Exists(Filename))
                {
                    // Try to create the directory.
                    try
                    {
                        // Creates any missing parent directories too. Any failure lands in the
                        // catch below and ends the export.
                        DirectoryInfo di = Directory.CreateDirectory(Filename);
                    }
                    catch (Exception ex)
                    {
                        String Lnstmsg = String.Empty;
                        // Looks in the stack trace for the ":line" marker and takes the text that
                        // follows it.
                        Boolean lostackmatch = Regex.IsMatch(ex.StackTrace, @":line");
                        if (lostackmatch != false)
                        {
                            if (Regex.Match(ex.StackTrace, @":line").Index > 0)
                            {
                                Lnstmsg = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                            }
                        }
                        // The message blames the path whatever the exception was. It is logged
                        // with code "707", and lscmdtext is still empty at this point.
                        loLdcommon.gcErrormessage = "Export path '" + Filename + "' is not existing, kindly provide correct path please !";
                        loLdcommon.WriteToErrorLog("FIU", ex.StackTrace, loLdcommon.gcErrormessage, "", "707", lscmdtext);


                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }

                lscmdtext = String.Empty;
                lscmdtext = "";
                // Every query replaces the shared loLdcommon.moDataadapter, so afterwards it holds
                // only the last query run.
                loLdcommon.moDataadapter = new OracleDataAdapter(lscmdtext, loLdcommon.gcConn);
                // Filling gives dttempmargin its column schema. The drmargin rows added in the
                // loop need those columns to exist.
                loLdcommon.moDataadapter.Fill(dttempmargin);

                lscmdtext = String.Empty;
                lscmdtext = "";
                loLdcommon.moDataadapter = new OracleDataAdapter(lscmdtext, loLdcommon.gcConn);
                // Provides the table whose option_type column later receives the output path. It
                // is returned as the first table.
                loLdcommon.moDataadapter.Fill(dttempoutfile);

                // Builds a LIKE pattern from the exchange and the financial year. For example,
                // exchange "X1" and year "FY1" give "X1$SETT_NO$FY1%".
                String lscsd = tcExchangecode + "$SETT_NO$" + loLdcommon.gcFinancialyear + "%";
                Int32 lntype = 1;
                Int32 lntype1 = 1;
                String lscond1 = String.Empty;
                String lstype1 = String.Empty;
                String lstype2 = String.Empty;
                String lsmassupload = "OTCEXFILE:OTCVINUPLIMIT,OTCVINDNLIMIT";
                DataTable dtexinputs = loAldeRia.getExchangeparameter(lntype, lntype1, lscsd, lscond1, tcBackend, lsmassupload, tcExchangecode, tcOperation, loLdcommon);
                // Same "OK" status check as after the settlement lookup: any other prefix ends the
                // export.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") { if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }

                String lsbranch = String.Empty;
                String lscond = String.Empty;
                // Only users whose branch id starts with "H" and is not "HOHOHO" get a branch
                // clause. Every other user leaves lsbranch empty.
                if (Convert.ToString(loLdcommon.gcBranchid).Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HOHOHO")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnCnt = 1;
                            lsbranch = "OR c.branchcode in (";
                            // Appends each quoted sub-branch code, adding a comma when the next
                            // entry is non-blank. At the first blank entry it closes the list and
                            // stops. For example, {"B1","B2",""} yields OR c.branchcode in
                            // ('B1','B2').
                            for (lnCnt = 0; lnCnt <= loLdcommon.gaSubbranchho.Length - 1; lnCnt++)
                            {
                                lsbranch = lsbranch + "'" + Sqlquote(loLdcommon.gaSubbranchho[lnCnt]) + "'";

                                if ((lnCnt + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnCnt + 1].Trim() != String.Empty)
                                    {
                                        lsbranch += ",";
                                    }
                                    else { lsbranch += ")"; break; }
                                }
                            }

                            // The flags are tested in order: family, subfamily, dealer, current
                            // dealer, team leader, introducer, and relationship otherwise. The
                            // first flag set decides which code column every entry in
                            // gaSubbranchcode is compared with.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                lnCnt = 0;
                                // Opens a parenthesised group with a first term, so that every
                                // code appended after it can begin with OR.
                                lscond = lscond + "and(c.clicode=''";

                                for (lnCnt = 0; lnCnt <= loLdcommon.gaSubbranchcode.Length - 1; lnCnt++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1) { lscond = lscond + "OR upper(c.FAMILYCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else if (loLdcommon.gnSubFamilyfilter == 1) { lscond = lscond + "OR upper(c.SUBFAMILYCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else if (loLdcommon.gnDealerfilter == 1) { lscond = lscond + "OR upper(c.DEALERCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else if (loLdcommon.gnCurDealerfilter == 1) { lscond = lscond + "OR upper(c.curdealercode)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else if (loLdcommon.gnTeamleaderfilter == 1) { lscond = lscond + "OR upper(c.TEAMLEADERCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else if (loLdcommon.gnIntroducerfilter == 1) { lscond = lscond + "OR upper(c.INTRODUCERCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }
                                    else { lscond = lscond + "OR upper(c.RELATIONSHIPCODE)='" + Sqlquote(loLdcommon.gaSubbranchcode[lnCnt]) + "'"; }


                                    // Terms are separated by a space. The group is closed and the
                                    // loop stopped at the first blank code, the same way the
                                    // branch list is built.
                                    if ((lnCnt + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnCnt + 1].Trim() != String.Empty)
                                        {
                                            lscond += " ";
                                        }
                                        else { lscond += ")"; break; }
                                    }
                                }


                            }

                        }
                        else
                        {
                            // Without sub-head-office mode the user is limited to their own single
                            // gcBranchcode.
                            lsbranch = lsbranch + "OR c.branchcode in ('" + Sqlquote(loLdcommon.gcBranchcode) + "')";
                        }
                    }
                }

                /* Open Positions */
                String lsfiltervalue, lsfiltercond, lsfilterprefix;

                // The open-position query is assembled from fragments. WEAF adds a leading piece,
                // and lstype1 and lstype2 are interleaved in a fixed sequence.
                lscmdtext = String.Empty;
                lscmdtext = "";
                if (tcOptionwriterexposure == "WEAF")
                {
                    lscmdtext = lscmdtext + "";
                }
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + Sqlquote(tcExchangecode) + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype1 + "";
                lscmdtext = lscmdtext + "" + lstype2 + "";
                lscmdtext = lscmdtext + "";

                // There are three variants. WEAF and WEAR each add firm number, lsbranch and the
                // transaction date twice, and WEAR also repeats the lstype sequence. Every other
                // mode adds a single fragment.
                if (tcOptionwriterexposure != "WEAR" && tcOptionwriterexposure != "WEAF")
                {
                    lscmdtext = lscmdtext + "";
                }
                else if (tcOptionwriterexposure == "WEAF")
                {
                    lsfiltervalue = "";
                    lsfiltercond = "" + lsfiltervalue + "" + lsfiltervalue + "";
                    lsfilterprefix = "";
                    lscmdtext = lscmdtext + "";
                    lscmdtext = lscmdtext + "" + lsfilterprefix + lsfiltercond;
                    lscmdtext = lscmdtext + "" + Sqlquote(loLdcommon.gcFirmnumber) + "'";
                    lscmdtext = lscmdtext + "" + lsbranch;
                    lscmdtext = lscmdtext + "";
                    // The dd-MMM-yyyy pattern takes its month abbreviation from the current
                    // culture, because no culture is passed.
                    lscmdtext = lscmdtext + "" + tdTransactiondate.ToString("dd-MMM-yyyy") + "";
                    lscmdtext = lscmdtext + "" + tdTransactiondate.ToString("dd-MMM-yyyy") + "";
                    lscmdtext = lscmdtext + "";
                }
                else
                {
                    lsfiltervalue = "";
                    lsfiltercond = "" + lsfiltervalue + "" + lsfiltervalue + "";
                    lsfilterprefix = "";
                    lscmdtext = lscmdtext + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype1 + "";
                    lscmdtext = lscmdtext + "" + lstype2 + "";
                    lscmdtext = lscmdtext + "";
                    lscmdtext = lscmdtext + "" + lsfilterprefix + lsfiltercond;
                    lscmdtext = lscmdtext + "" + Sqlquote(loLdcommon.gcFirmnumber) + "'";
                    lscmdtext = lscmdtext + "" + lsbranch;
                    lscmdtext = lscmdtext + "";
                    lscmdtext = lscmdtext + "" + tdTransactiondate.ToString("dd-MMM-yyyy") + "";
                    lscmdtext = lscmdtext + "" + tdTransactiondate.ToString("dd-MMM-yyyy") + "";
                    lscmdtext = lscmdtext + "";
                }

                // This tail is shared by every mode. It adds firm number, exchange, shoflag, the
                // branch and hierarchy filters, the client condition and the date. ROE and WEAF
                // add one more fragment.
                lscmdtext = lscmdtext + "" + Sqlquote(loLdcommon.gcFirmnumber) + "'";
                lscmdtext = lscmdtext + "" + Sqlquote(tcExchangecode) + "'";
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + lnShoflag.ToString().Trim() + "";
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + lsbranch + lscond;
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + lscondtion;
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + Sqlquote(tcExchangecode) + "";
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + tdTransactiondate.ToString("dd-MMM-yyyy") + "";
                lscmdtext = lscmdtext + "";
                if (tcOptionwriterexposure == "ROE" || tcOptionwriterexposure == "WEAF")
                {
                    lscmdtext = lscmdtext + "";
                }
                lscmdtext = lscmdtext + "";
                lscmdtext = lscmdtext + "" + Sqlquote(tcExchangecode) + "";
                lscmdtext = lscmdtext + "";
                // tnProductclassification 1 selects one query ending, and any other value selects
                // the alternative.
                if (tnProductclassification == 1)
                {
                    lscmdtext = lscmdtext + "";
                }
                else
                {
                    lscmdtext = lscmdtext + "";
                }

                // Runs the finished query on the shared connection. A query error falls through to
                // the outer catch, which logs this lscmdtext.
                loLdcommon.moDataadapter = new OracleDataAdapter(lscmdtext, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dttemposition);

                /* Open Positions END */

                if (dttemposition.Rows.Count == 0)
                {
                    // With no positions, the export stops before any file is created. The message
                    // carries the exchange code and date.
                    loLdcommon.gcErrormessage = "" + tcExchangecode.Trim() + "" + tdTransactiondate.ToString("dd-MMM-yyyy");
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                Int32 lnPos1 = 0;
                Int32 lnwritecount = 0;
                String lsexportfor = String.Empty;
                // Chooses the token written into every output line. Only "BI" after trimming
                // yields "BI".
                switch (tcExportdatafor.Trim())
                {
                    case "BI":
                        lsexportfor = "BI";
                        break;
                    case "RI":
                        lsexportfor = "";
                        break;
                    default:
                        lsexportfor = "";
                        break;
                }

                String lsrecordtype = String.Empty;
                String lsheader = String.Empty;
                string fileprocess = string.Empty;
                // tcOperation picks the file-name prefix, the header and the record type. POSICHD,
                // POSICHK and any unlisted operation all fall back to NSFOPOSOT.
                switch (tcOperation.Trim())
                {
                    case "EQDERI_FO_OTC_POSICHD":
                    case "EQDERI_FO_OTC_POSICHK":
                        fileprocess = "NSFOPOSOT";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    case "EQDERI_FO_OTC_POSICHB":
                        fileprocess = "NSFOPOSOB";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    case "EQDERI_FO_OTC_POSICHNAES":
                        fileprocess = "NSFOPOSON";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    case "EQDERI_FO_OTC_POSICHNAEX":
                        fileprocess = "NSFOPOSXN";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    case "EQDERI_FO_OTC_POSICHNAESD":
                        fileprocess = "NSFOPOSOD";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    case "EQDERI_FO_OTC_POSICHNAEXD":
                        fileprocess = "NSFOPOSXD";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                    default:
                        fileprocess = "NSFOPOSOT";
                        lsheader = "";
                        lsrecordtype = "";
                        break;
                }

                // Appends a backslash and the file name. For example, directory C:\out with
                // EQDERI_FO_OTC_POSICHB gives C:\out\NSFOPOSOB_ followed by the dd-MM-yyyy date
                // and .csv. StreamWriter overwrites an existing file of that name.
                Filename = Filename + "\\" + fileprocess + "_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".csv";
                tmpOutputFile = new StreamWriter(Filename);
                // The header line comes first, so the row lines and the size trailer follow it.
                tmpOutputFile.WriteLine(lsheader + tdTransactiondate.ToString("") + "");

                DataRow dr;
                // The full output path is stored in one row so the caller can find the file. This
                // is the first returned table.
                dr = dttempoutfile.NewRow();
                dr["option_type"] = Filename;
                dttempoutfile.Rows.Add(dr);

                /* Append output */
                Int32 lnrowcount = 0;
                // lnPos1 counts every row read. lnrowcount and lnwritecount count only rows with a
                // non-zero footstkpren. Rows with zero footstkpren are skipped in both the file
                // and the margin table.
                Int32 lnRowindex = 0;
                while (lnRowindex <= dttemposition.Rows.Count - 1)
                {
                    lnPos1++;
                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                    {
                        lnrowcount = lnrowcount + 1;
                        // The margin starts at zero. Modes that set nothing, such as WEAR or WEAF
                        // when their guard fails, keep it at zero.
                        Double lnMargin = 0;
                        if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) == 0 && Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                        {
                            // With a zero LOTSIZE the margin becomes a per-unit rate, which the
                            // writer multiplies back by the quantity. For example, a value of
                            // 1234.5 over a quantity of 10 gives 123.45, and the written amount is
                            // 1234.5 again.
                            lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex][""]) / Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                        }
                        else if (Convert.ToString(dttemposition.Rows[lnRowindex]["subbranchcode"]).Substring(0, 1) == "H")
                        {
                            // For sub-branch codes starting with "H", R and HAIRCUT compare
                            // footstkpren above LOTSIZE. The non-H branch below reverses the
                            // comparison.
                            switch (tcOptionwriterexposure.Trim())
                            {
                                case "R":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]))
                                    {
                                        // For example, footstkpren 150 and LOTSIZE 100 give 50. A
                                        // footstkpren of 80 falls to the 0.01 floor.
                                        lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) - Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]);
                                    }
                                    else
                                    {
                                        lnMargin = 0.01;
                                    }
                                    break;
                                case "WE":
                                    lnMargin = 0.00;
                                    break;
                                case "ALL":
                                    lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                                    break;
                                case "HAIRCUT":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]))
                                    {
                                        // The excess is scaled by the absolute quantity and
                                        // rounded to 2 places. For example, (150 − 100) × 150
                                        // gives 7500.00.
                                        lnMargin = Math.Round((Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) - Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"])) * Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"])), 2);
                                    }
                                    else
                                    {
                                        lnMargin = 0.01;
                                    }
                                    break;
                                case "WEAR":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                                    {
                                        // The sign follows footstkpren. For example, BASEFIGURE
                                        // 500 with footstkpren −20 gives −25.
                                        lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["BASEFIGURE"]) / Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                                    }
                                    break;
                                case "WEAF":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                                    {
                                        lnMargin = Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["MTOMULTIPLIER"]));
                                    }
                                    break;
                                default:
                                    // Unknown modes use the lot size itself as the margin.
                                    lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]);
                                    break;
                            }
                        }
                        else
                        {
                            switch (tcOptionwriterexposure.Trim())
                            {
                                case "R":
                                    // Mirror of the H branch. For example, footstkpren 80 and
                                    // LOTSIZE 100 give 20, while 150 falls to 0.01.
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]))
                                    {
                                        lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) - Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                                    }
                                    else
                                    {
                                        lnMargin = 0.01;
                                    }
                                    break;
                                case "WE":
                                    lnMargin = 0.00;
                                    break;
                                case "ALL":
                                    lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                                    break;
                                case "HAIRCUT":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]))
                                    {
                                        // For example, (100 − 80) × |80| gives 1600.00, rounded to
                                        // 2 places.
                                        lnMargin = Math.Round((Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) - Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"])) * Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"])), 2);
                                    }
                                    else
                                    {
                                        lnMargin = 0.01;
                                    }
                                    break;
                                case "WEAR":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                                    {
                                        lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["BASEFIGURE"]) / Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                                    }
                                    break;
                                case "WEAF":
                                    if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) != 0)
                                    {
                                        lnMargin = Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["MTOMULTIPLIER"]));
                                    }
                                    break;
                                default:
                                    lnMargin = Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]);
                                    break;
                            }
                        }

                        // Captures the original quantity before footstkpren is rescaled.
                        // Zero-lot-size amounts use this value, while the sign and quantity
                        // columns use the rescaled one.
                        Double lnQuantity = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]);
                        Double lnlotsize;
                        // Rescales footstkpren in place by operation. POSICHD and unlisted
                        // operations keep the original quantity.
                        switch (tcOperation.Trim())
                        {
                            case "EQDERI_FO_OTC_POSICHNAES":
                            case "EQDERI_FO_OTC_POSICHK":
                            case "EQDERI_FO_OTC_POSICHNAEXD":
                            case "EQDERI_FO_OTC_POSICHNAES1":
                            case "EQDERI_FO_OTC_POSICHNAESD":
                            case "EQDERI_FO_OTC_POSICHNAEX":
                                lnlotsize = loLdcommon.Qtytounitconversion(lnQuantity, Convert.ToString(dttemposition.Rows[lnRowindex]["symbol"]).Trim(), Convert.ToString(dttemposition.Rows[lnRowindex]["contractsp_code"]).Trim(), Convert.ToDouble(dttemposition.Rows[lnRowindex]["lotsize"]), tcOperation);
                                dttemposition.Rows[lnRowindex]["footstkpren"] = lnlotsize;

                                break;

                            case "EQDERI_FO_OTC_POSICHB":
                            case "EQDERI_FO_OTC_POSICHNAEX1":
                            case "EQDERI_FO_OTC_POSICHNAESD1":
                            case "EQDERI_FO_OTC_POSICHNAEXD1":
                            case "EQDERI_FO_OTC_POSICHNAES2":
                                // For example, quantity 200, MTOMULTIPLIER 10, unitvalue 1 and
                                // LOTSIZE 50 give 200 × 10 / 50 = 40.
                                lnlotsize = (lnQuantity * Convert.ToDouble(dttemposition.Rows[lnRowindex]["MTOMULTIPLIER"])) / (Convert.ToDouble(dttemposition.Rows[lnRowindex]["unitvalue"]) * Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]));
                                dttemposition.Rows[lnRowindex]["footstkpren"] = lnlotsize;

                                break;
                            case "EQDERI_FO_OTC_POSICHNAEX2":
                            case "EQDERI_FO_OTC_POSICHNAESD2":
                                // For example, 200 × 10 × basefigure 5 divided by (1 × 50 ×
                                // ctrprice 20) gives 10000 / 1000 = 10.
                                lnlotsize = (lnQuantity * Convert.ToDouble(dttemposition.Rows[lnRowindex]["MTOMULTIPLIER"]) * Convert.ToDouble(dttemposition.Rows[lnRowindex]["basefigure"])) / (Convert.ToDouble(dttemposition.Rows[lnRowindex]["unitvalue"]) * Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) * Convert.ToDouble(dttemposition.Rows[lnRowindex]["ctrprice"]));
                                dttemposition.Rows[lnRowindex]["footstkpren"] = lnlotsize;

                                break;
                            case "EQDERI_FO_OTC_POSICHNAEXD2":

                                // A zero ctrprice stops the whole export. The rows already written
                                // stay in the closed file, and no file statistics are recorded.
                                if (Convert.ToDouble(dttemposition.Rows[lnRowindex]["ctrprice"]) == 0)
                                {
                                    loLdcommon.gcErrormessage = "Kindly excute Ond Close Price for symbol " + Convert.ToString(dttemposition.Rows[lnRowindex]["symbol"]) + " and proceed!";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                                    if (tmpOutputFile != null) tmpOutputFile.Close();
                                    return null;
                                }

                                lnlotsize = lnQuantity / Convert.ToDouble(dttemposition.Rows[lnRowindex]["ctrprice"]);
                                dttemposition.Rows[lnRowindex]["footstkpren"] = lnlotsize;

                                break;
                        }

                        // Writes one line per kept row. A positive footstkpren fills the first
                        // quantity column and a negative one fills the second as an absolute
                        // value, leaving the other blank. The amount is the rounded |lnQuantity| ×
                        // lnMargin when LOTSIZE is zero, otherwise the rounded margin. A zero
                        // LOTSIZE is also printed blank.
                        tmpOutputFile.WriteLine(lsrecordtype + "" + Convert.ToString(dttemposition.Rows[lnRowindex][""]).Trim() + "" + lsexportfor + ""
                            + Convert.ToString(dttemposition.Rows[lnRowindex][""]).Trim() + ""
                            + Convert.ToString(dttemposition.Rows[lnRowindex][""]).Trim() + ""
                            + Convert.ToString(dttemposition.Rows[lnRowindex][""]) + ""
                            + (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) != 0 ? Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]).ToString().Trim() : "") + ""
                            + dttemposition.Rows[lnRowindex]["subbranchcode"] + ""
                            + (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > 0 ? Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]).ToString().Trim() : "") + ""
                            + (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < 0 ? Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"])).ToString().Trim() : "") + ""
                            + (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > 0 ? (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) == 0 ? String.Format("", Math.Round(lnQuantity * lnMargin, 2)).Trim() : String.Format("", Math.Round(lnMargin, 2))) : "") + ""
                            + (Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < 0 ? (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) == 0 ? String.Format("", Math.Round(Math.Abs(lnQuantity) * lnMargin, 2)).Trim() : String.Format("", Math.Round(lnMargin, 2))) : ""));
                        // Counts written lines for the file statistics, separately from lnPos1,
                        // which counts rows read.
                        lnwritecount++;

                        // Mirrors the written line as numbers. Where the file leaves a field
                        // blank, this row stores zero.
                        DataRow drmargin = dttempmargin.NewRow();
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin[""] = dttemposition.Rows[lnRowindex][""];
                        drmargin["LOTSIZE"] = Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]);
                        drmargin["subbranchcode"] = Convert.ToString(dttemposition.Rows[lnRowindex]["subbranchcode"]);
                        drmargin[""] = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > 0 ? Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) : 0d;
                        // The amount follows the same rule as the file. When the lot size is zero
                        // it is quantity * rate, otherwise it is the rounded margin. Here the
                        // quantity is lnQuantity, as in the file.
                        drmargin[""] = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) > 0 ? (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) == 0 ? Math.Round(lnQuantity * lnMargin, 2) : Math.Round(lnMargin, 2)) : 0d;
                        // Sell-side counterpart of the quantity above, stored as an absolute value
                        // or zero.
                        drmargin[""] = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < 0 ? Math.Abs(Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"])) : 0d;
                        // Uses the same amount rule as the file's second amount field, with the
                        // absolute original quantity when the lot size is zero.
                        drmargin[""] = Convert.ToDouble(dttemposition.Rows[lnRowindex]["footstkpren"]) < 0 ? (Convert.ToDouble(dttemposition.Rows[lnRowindex]["LOTSIZE"]) == 0 ? Math.Round(Math.Abs(lnQuantity) * lnMargin, 2) : Math.Round(lnMargin, 2)) : 0d;
                        drmargin[""] = "";
                        drmargin[""] = 0;
                        dttempmargin.Rows.Add(drmargin);
                    }

                    lnRowindex++;
                }

                // The trailer gives the number of kept rows. For example, three rows with one zero
                // footstkpren give size:2.
                tmpOutputFile.WriteLine("size:" + lnrowcount.ToString());
                if (tmpOutputFile != null) tmpOutputFile.Close();
                // Reports every position row, including the skipped ones, so three rows read give
                // Total Count : 3.
                loLdcommon.gcErrormessage = "Total Count : " + dttemposition.Rows.Count.ToString();


                // Runs after Close so that the buffered output is flushed and the file length is
                // final. Passes rows read, lines written, byte length and last write time.
                loLdcommon.setUserImportFilesstat(tdTransactiondate, "Prisavex", Filename, tcExchangecode, "EQDERI", 0, lnPos1, lnwritecount, new FileInfo(Filename).Length, File.GetLastWriteTime(Filename));


                // The connection is closed on success as well, so the caller must reopen it before
                // further queries.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }


                // The tables are added in a fixed order: output path, margin rows, then positions
                // with the rescaled footstkpren values.
                dstemp.Tables.Add(dttempoutfile);
                dstemp.Tables.Add(dttempmargin);
                dstemp.Tables.Add(dttemposition);
                return dstemp;
            }
            catch (Exception ex)
            {
                Int32 lnstackint = 0;
                Boolean lostackmatch = Regex.IsMatch(ex.StackTrace, @":line");
                if (lostackmatch != false)
                {
                    if (Regex.Match(ex.StackTrace, @":line").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6), @"^\d+").Value, out lnstackint);
                    }
                }
                // The message names the method through reflection. The log gets firm number, user
                // id and the last assembled SQL text.
                loLdcommon.gcErrormessage = "Error occured in process of " + ex.Message + System.Environment.NewLine + "in Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Line no:" + lnstackint;
                loLdcommon.WriteToErrorLog("FIU", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lscmdtext);

                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Closing the writer releases the file, but any rows already written stay on disk.
                if (tmpOutputFile != null) tmpOutputFile.Close();

                return null;
            }

        }

        /// <summary>
        /// Doubles every apostrophe so a value can sit inside a single-quoted SQL literal. For
        /// example, a'b becomes a''b, and null stays null.
        /// </summary>
        private static String Sqlquote(String tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
