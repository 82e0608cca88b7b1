/*
 * Exports position rows for one closeout date to a comma-separated ".p" file and returns the rows
 * it read. Connection, branch restrictions, filter flags, the unit-conversion helper and the error
 * log all come from the shared loLdcommon object, and the caller must open loLdcommon.gcConn
 * first. Ps03Filegeneration builds a location filter, reads the PS03 rows, and fills a maker group
 * table. It then rescales three quantity columns per instrument code and writes the rows that pass
 * a buy/sell test. Every exit after the connection check closes gcConn; failures set
 * gcErrormessage and return null instead of a DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace tranpluspos
{
    public partial class tranposplus
    {
        /// <summary>
        /// Returns a DataSet whose first table holds the selected PS03 rows with converted
        /// quantities, including rows that were not written to the file. The second table holds the
        /// maker group rows plus one added row whose sgroupname is the full path of the generated
        /// file. A null result means gcErrormessage explains the failure. tnAngleselection and
        /// tcFohavingfilter are not read in this method.
        /// </summary>
        public DataSet Ps03Filegeneration(Int32 tnAngleselection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement,
            string tcFilepath, Ldcommon.ldclasslibrary loLdcommon)
        {
            // Declared outside the try so the catch block can close a partly written file.
            StreamWriter lofile = null;
            string lcsqlstring = String.Empty;
            DataSet ds1 = new System.Data.DataSet();
            try
            {
                // A closed gcConn stops the method before any query, appending to any existing
                // gcErrormessage rather than replacing it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "No data found in your search parameter. Please revise to continue..";
                    ds1 = null;
                    return ds1;
                }
                // On a 64-bit operating system a 32-bit process is rejected here, before any work
                // is done, and the already-open connection is closed.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Run API process in 64 Bit Mode";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        ds1 = null;
                        return ds1;
                    }
                }

                string lcwherelocation, lcsubwherelocation;
                string filePath;
                // Collects every bind parameter for the first query. Branch codes in
                // lcsubwherelocation are quoted literals and are not bound here.
                List<OracleParameter> laParameters = new List<OracleParameter>();
                lcwherelocation = "";
                lcsubwherelocation = "";

                // The location filter is skipped when gcRestrictrec is "0" or "9999", or when
                // gcBranchid does not start with "N". In those cases both filter strings stay
                // empty and all firms and branches are read.
                if (!(loLdcommon.gcRestrictrec == "0" || loLdcommon.gcRestrictrec == "9999"))
                {
                    if (loLdcommon.gcBranchid.Substring(0, 1) == "N")
                    {
                        if (loLdcommon.gcBranchid != "3")
                        {
                            // With gnSubho set to 1, the firms come from gaSubbranchho; otherwise
                            // a single firm, gcBranchcode, is matched.
                            if (loLdcommon.gnSubho == 1)
                            {

                                int i;
                                lcwherelocation = " AND correspondingfirm in (";
                                // Builds an IN list of bind names firm0, firm1 and so on, and
                                // stops at the first blank entry that follows a bound one. For
                                // {"A","B",""}, i=0 binds :firm0 and adds a comma because "B" is
                                // not blank. i=1 binds :firm1 and closes the list because the next
                                // entry is blank, which gives " AND correspondingfirm in
                                // (:firm0,:firm1)". The first entry is always bound even if it is
                                // blank.
                                for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                                {
                                    lcwherelocation = lcwherelocation + ":firm" + i;
                                    laParameters.Add(new OracleParameter("firm" + i, loLdcommon.gaSubbranchho[i]));
                                    if ((i + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if ((loLdcommon.gaSubbranchho[i + 1]).Trim() != string.Empty)
                                        {
                                            lcwherelocation = lcwherelocation + ",";
                                        }
                                        else
                                        {
                                            lcwherelocation = lcwherelocation + ")";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcwherelocation = lcwherelocation + ")";
                                    }
                                }
                                // A branch filter is added only when at least one of the eight
                                // filter flags equals 1. The flags are tested in a fixed order, so
                                // the first flag set to 1 picks the branch that formats each code.
                                if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) ||
                                    (loLdcommon.gnIntroducerfilter == 1)
                                    || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1) || (loLdcommon.gnCrossdealerfilter == 1))
                                {
                                    lcsubwherelocation = lcsubwherelocation + " AND correspondingbranch in (";
                                    // Each branch code is placed in single quotes inside the SQL
                                    // text, and the list ends at the first blank entry, as the
                                    // firm list does.
                                    for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                    {
                                        if (loLdcommon.gnFamilyfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }
                                        else if (loLdcommon.gnSubFamilyfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }

                                        else if (loLdcommon.gnDealerfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }

                                        else if (loLdcommon.gnCurDealerfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }

                                        else if (loLdcommon.gnCrossdealerfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'" + "," + "'" + loLdcommon.gaSubbranchcode[i] + "'";

                                        }
                                        else if (loLdcommon.gnTeamleaderfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }
                                        else if (loLdcommon.gnIntroducerfilter == 1)
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }

                                        else
                                        {
                                            lcsubwherelocation = lcsubwherelocation + "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                        }

                                        // A comma is added only if a non-blank code follows. A
                                        // blank next entry closes the list and leaves the loop,
                                        // and the last array entry closes it without a comma.
                                        if ((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                        {
                                            if ((loLdcommon.gaSubbranchcode[i + 1]).Trim() != string.Empty)
                                            {

                                                lcsubwherelocation = lcsubwherelocation + ",";
                                            }
                                            else
                                            {
                                                lcsubwherelocation = lcsubwherelocation + ")";
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            lcsubwherelocation = lcsubwherelocation + ")";
                                        }
                                    }


                                }

                            }

                            else
                            {
                                // The single-firm match is a bound parameter, so gcBranchcode is
                                // never spliced into the SQL text.
                                lcwherelocation = " AND (correspondingfirm=:branchcode)";
                                laParameters.Add(new OracleParameter("branchcode", loLdcommon.gcBranchcode));
                            }


                        }
                    }
                }

                // A blank or all-space tcFilepath sends the file to the system temp directory.
                // Otherwise the trimmed path is used as given.
                if (tcFilepath.Trim() == "")
                {
                    filePath = Path.GetTempPath();
                }
                else
                {
                    filePath = tcFilepath.Trim();
                }

                // Determine whether the directory exists.
                if (!Directory.Exists(filePath))
                {
                    try
                    {
                        // Create the directory it does not exist.
                        DirectoryInfo di = Directory.CreateDirectory(filePath);

                    }
                    catch (Exception e)
                    {
                        // A failed directory creation is logged along with the SQL text, which is
                        // still empty here. The method then closes the connection and returns
                        // null, so no query runs.
                        loLdcommon.gcErrormessage = " The Directory : '" + filePath + "' Doesnt Exist " + "Line : ";

                        loLdcommon.WriteToErrorLog("desktop.Generatepopupgenerate", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "Background", lcsqlstring);

                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        ds1 = null;
                        return ds1;

                    }
                }


                DataTable laData1 = new DataTable();
                lcsqlstring = String.Empty;
                // The column list sets the field names that the conversion and writing steps below
                // read from each row.
                lcsqlstring = lcsqlstring + "select [closeoutdate],[exchcode],[booktypecode],[sec],[code],[descript],[sedol],[isin],";
                lcsqlstring = lcsqlstring + "[cusip],[cki],[curpos],[issuedate],[maturity],";
                lcsqlstring = lcsqlstring + "[paydate],[coupondate],[cutoffdate],";
                lcsqlstring = lcsqlstring + "[origface],[facevalue],[price],[payment],[interest],[couponrate],";
                lcsqlstring = lcsqlstring + "[opengdval],[todaygdval],[longgdval],";
                lcsqlstring = lcsqlstring + "[shortgdval],[longindem],[shortindem],[salesprice],";
                lcsqlstring = lcsqlstring + "[descript1],[effdate],[utired],[undivided],[exchcode2],";
                lcsqlstring = lcsqlstring + "[maxundivided],[maxutired],[marginrate],[wam],[create_by],";
                lcsqlstring = lcsqlstring + "[create_date],[create_time],[modify_by],[modify_date],[modify_time],";
                lcsqlstring = lcsqlstring + "[maker_mac],[revision_no],[tag],[bs_ind],[origqty],[settlesw]";
                // The closeout date goes into the SQL as a yyyy-MM-dd literal, so the time part of
                // tdCloseoutdate is dropped. Rows whose origface is 0 or 1 are excluded, which
                // keeps the division by origface in the MUL case from dividing by zero.
                lcsqlstring = lcsqlstring + " from  [Pluspos].[PS03] where closeoutdate= TO_DATE('" + tdCloseoutdate.ToString("yyyy-MM-dd") + "' , 'yyyy-mm-dd')" +
                    " and settlesw =" + tnSettlement + "" +
                    "  and upper(origface) <> 0 and upper(origface) <> 1" + lcwherelocation + lcsubwherelocation;

                // The text "** All **" turns off the exchange filter. Any other value, including
                // an empty string, is matched exactly through a bound parameter.
                if (tcExchangecode != "** All **")
                {
                    lcsqlstring = lcsqlstring + " and exchcode=:exchcode";
                    laParameters.Add(new OracleParameter("exchcode", tcExchangecode));
                }
                if (tcBooktypecode != "** All **")
                {
                    lcsqlstring = lcsqlstring + " and booktypecode=:booktypecode";
                    laParameters.Add(new OracleParameter("booktypecode", tcBooktypecode));
                }

                OracleCommand locommand = new OracleCommand(lcsqlstring, loLdcommon.gcConn);
                // Name binding lets the parameters match their :name placeholders whatever order
                // they were added in. That matters because the firm, exchange and book parameters
                // are added conditionally.
                locommand.BindByName = true;
                locommand.Parameters.AddRange(laParameters.ToArray());
                // The adapter is stored on the shared loLdcommon object and is replaced by the
                // second query below, so only the last adapter remains there.
                loLdcommon.moDataadapter = new OracleDataAdapter(locommand);
                loLdcommon.moDataadapter.Fill(laData1);

                // An empty result ends the run before the output file is created, so no previous
                // file is deleted in this case.
                if (laData1.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Record Found..";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    ds1 = null;

                    return ds1;
                }

                DataTable laData2 = new DataTable();
                lcsqlstring = String.Empty;
                // This query has no parameters and no date filter; it returns every group row for
                // category CLIENT and code MAKER.
                lcsqlstring = "select sgroupname,sgroupcode,sgroupcode+'-'+groupname as customer from groupcode where scategoryid='CLIENT' and  scategorycode='MAKER'";


                loLdcommon.moDataadapter = new OracleDataAdapter(lcsqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(laData2);



                String lctempfilename;
                lctempfilename = string.Empty;

                // The file name is built from the filter values with asterisks removed and the
                // ends trimmed. With "** All **" as the exchange, book "AB" and settlement 1, it
                // becomes filePath + "\All_AB_1s.p".
                lctempfilename = filePath + "\\" + tcExchangecode.Replace("*", "").Trim() + "_" + tcBooktypecode.Replace("*", "").Trim() + "_" + tnSettlement.ToString() + "s" + ".p";
                // Any earlier file of the same name is deleted, so each run writes a fresh file
                // rather than appending to the old one.
                if (File.Exists(lctempfilename))
                {
                    File.Delete(lctempfilename);
                }
                // The generated path goes into the returned group table so the caller can find the
                // file; the other columns of this added row stay unset.
                DataRow dr1 = laData2.NewRow();

                dr1["sgroupname"] = lctempfilename;
                laData2.Rows.Add(dr1);

                lofile = new StreamWriter(lctempfilename);

                // Rows are visited from last to first, so file lines appear in the reverse of the
                // query order.
                for (Int32 i = laData1.Rows.Count - 1; i >= 0; i--)
                {
                    // The trimmed descript1 code chooses how curpos, todaygdval and longgdval are
                    // rescaled. The results are written back into the row, so the buy/sell test
                    // and the returned table both use converted values. Codes not listed keep
                    // their raw values.
                    string lcinsType = Convert.ToString(laData1.Rows[i]["descript1"]).Trim();
                    switch (lcinsType)
                    {
                        case "CBL":
                        case "CDL":
                        case "CPL":
                        case "EQL":
                        case "MAL":
                        case "OTL":
                        case "PFL":
                            // The quantity-to-unit conversion is delegated to loLdcommon, passing
                            // each value with the row's exchange, sec, origface and untrimmed
                            // descript1.
                            double ldycurposF = loLdcommon.Qtytounitconversion(Convert.ToDouble(laData1.Rows[i]["curpos"]), Convert.ToString(laData1.Rows[i]["exchcode"]).Trim(),
                            Convert.ToString(laData1.Rows[i]["sec"]).Trim(), Convert.ToDouble(laData1.Rows[i]["origface"]), Convert.ToString(laData1.Rows[i]["descript1"]));
                            laData1.Rows[i]["curpos"] = ldycurposF;

                            ldycurposF = loLdcommon.Qtytounitconversion(Convert.ToDouble(laData1.Rows[i]["todaygdval"]), Convert.ToString(laData1.Rows[i]["exchcode"]).Trim(),
    Convert.ToString(laData1.Rows[i]["sec"]).Trim(), Convert.ToDouble(laData1.Rows[i]["origface"]), Convert.ToString(laData1.Rows[i]["descript1"]));
                            laData1.Rows[i]["todaygdval"] = ldycurposF;


                            ldycurposF = loLdcommon.Qtytounitconversion(Convert.ToDouble(laData1.Rows[i]["longgdval"]), Convert.ToString(laData1.Rows[i]["exchcode"]).Trim(),
    Convert.ToString(laData1.Rows[i]["sec"]).Trim(), Convert.ToDouble(laData1.Rows[i]["origface"]), Convert.ToString(laData1.Rows[i]["descript1"]));
                            laData1.Rows[i]["longgdval"] = ldycurposF;
                            break;

                        case "CLL":
                        case "CVL":
                        case "TBL":
                            // Value × origface ÷ (facevalue × payment) is computed in double
                            // arithmetic. For example, curpos 2000, origface 10, facevalue 50 and
                            // payment 4 gives 20000 ÷ 200 = 100.
                            double ldycurposC = Convert.ToDouble(laData1.Rows[i]["curpos"]) * Convert.ToDouble(laData1.Rows[i]["origface"])
                            / (Convert.ToDouble(laData1.Rows[i]["facevalue"]) * Convert.ToDouble(laData1.Rows[i]["payment"]));

                            laData1.Rows[i]["curpos"] = ldycurposC;

                            ldycurposC = Convert.ToDouble(laData1.Rows[i]["todaygdval"]) * Convert.ToDouble(laData1.Rows[i]["origface"])
                            / (Convert.ToDouble(laData1.Rows[i]["facevalue"]) * Convert.ToDouble(laData1.Rows[i]["payment"]));

                            laData1.Rows[i]["todaygdval"] = ldycurposC;

                            ldycurposC = Convert.ToDouble(laData1.Rows[i]["longgdval"]) * Convert.ToDouble(laData1.Rows[i]["origface"])
                            / (Convert.ToDouble(laData1.Rows[i]["facevalue"]) * Convert.ToDouble(laData1.Rows[i]["payment"]));

                            laData1.Rows[i]["longgdval"] = ldycurposC;

                            break;

                        case "SBL":
                        case "XBL":
                            // Value × origface × facevalue ÷ (payment × price × coupondate), with
                            // coupondate read as a number. For example, curpos 100, origface 2,
                            // facevalue 1000, payment 4, price 50 and coupondate 10 gives 200000 ÷
                            // 2000 = 100.
                            double ldycurposB = Convert.ToDouble(laData1.Rows[i]["curpos"]) * Convert.ToDouble(laData1.Rows[i]["origface"]) *
                                Convert.ToDouble(laData1.Rows[i]["facevalue"]) / (Convert.ToDouble(laData1.Rows[i]["payment"])
                                * Convert.ToDouble(laData1.Rows[i]["price"]) * Convert.ToDouble(laData1.Rows[i]["coupondate"]));
                            laData1.Rows[i]["curpos"] = ldycurposB;

                            ldycurposB = Convert.ToDouble(laData1.Rows[i]["todaygdval"]) * Convert.ToDouble(laData1.Rows[i]["origface"]) *
                                Convert.ToDouble(laData1.Rows[i]["facevalue"]) / (Convert.ToDouble(laData1.Rows[i]["payment"])
                                * Convert.ToDouble(laData1.Rows[i]["price"]) * Convert.ToDouble(laData1.Rows[i]["coupondate"]));
                            laData1.Rows[i]["todaygdval"] = ldycurposB;

                            ldycurposB = Convert.ToDouble(laData1.Rows[i]["longgdval"]) * Convert.ToDouble(laData1.Rows[i]["origface"]) *
                                Convert.ToDouble(laData1.Rows[i]["facevalue"]) / (Convert.ToDouble(laData1.Rows[i]["payment"])
                                * Convert.ToDouble(laData1.Rows[i]["price"]) * Convert.ToDouble(laData1.Rows[i]["coupondate"]));
                            laData1.Rows[i]["longgdval"] = ldycurposB;
                            break;

                        // Each of the three values is divided by origface. The query has already
                        // excluded origface values of 0 and 1.
                        case "MUL":
                            ldycurposF = Convert.ToDouble(laData1.Rows[i]["curpos"]) / Convert.ToDouble(laData1.Rows[i]["origface"]);

                            laData1.Rows[i]["curpos"] = ldycurposF;


                            ldycurposF = Convert.ToDouble(laData1.Rows[i]["todaygdval"]) / Convert.ToDouble(laData1.Rows[i]["origface"]);

                            laData1.Rows[i]["todaygdval"] = ldycurposF;

                            ldycurposF = Convert.ToDouble(laData1.Rows[i]["longgdval"]) / Convert.ToDouble(laData1.Rows[i]["origface"]);

                            laData1.Rows[i]["longgdval"] = ldycurposF;

                            break;
                        default:
                            break;
                    }

                    // A row is written only when it passes this test. For bs_ind "B" the test is
                    // origqty > curpos, and for "S" it is origqty < curpos, with the same rule for
                    // negative and non-negative curpos. Any other bs_ind value leaves the row out
                    // of the file. For example, "B" with origqty 500 and a converted curpos of 300
                    // is written.
                    bool lbfound = false;
                    if (Convert.ToDouble(laData1.Rows[i]["curpos"]) < 0)
                    {
                        if (Convert.ToString(laData1.Rows[i]["bs_ind"]) == "B")
                        {
                            if (Convert.ToDouble(laData1.Rows[i]["origqty"]) > Convert.ToDouble(laData1.Rows[i]["curpos"]))
                            {
                                lbfound = true;
                            }
                        }
                        if (Convert.ToString(laData1.Rows[i]["bs_ind"]) == "S")
                        {
                            if (Convert.ToDouble(laData1.Rows[i]["origqty"]) < Convert.ToDouble(laData1.Rows[i]["curpos"]))
                            {
                                lbfound = true;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToString(laData1.Rows[i]["bs_ind"]) == "B")
                        {
                            if (Convert.ToDouble(laData1.Rows[i]["origqty"]) > Convert.ToDouble(laData1.Rows[i]["curpos"]))
                            {
                                lbfound = true;
                            }
                        }
                        if (Convert.ToString(laData1.Rows[i]["bs_ind"]) == "S")
                        {
                            if (Convert.ToDouble(laData1.Rows[i]["origqty"]) < Convert.ToDouble(laData1.Rows[i]["curpos"]))
                            {
                                lbfound = true;
                            }
                        }

                    }

                    if (lbfound)
                    {
                        // The closeout date in yyyyMMdd form fills both the first and the sixth
                        // field of the output line.
                        DateTime ldtouputdate = Convert.ToDateTime(laData1.Rows[i]["closeoutdate"]);
                        var lcsearlfileformat = ldtouputdate.ToString("yyyyMMdd");

                        var lcyorn = String.Empty;
                        // A zero facevalue gives a field of two spaces. Otherwise the field is the
                        // text of origface with any letter O replaced by E.
                        if (Convert.ToDouble(laData1.Rows[i]["facevalue"]) == 0)
                        {
                            lcyorn = lcyorn.PadLeft(2, ' ');
                        }
                        else
                        {
                            lcyorn = Convert.ToString(laData1.Rows[i]["origface"]).Replace('O', 'E');
                        }
                        // The two line layouts differ only in the trailing field: rows with
                        // settlesw 1 carry a thirteenth field holding settlesw, and other rows
                        // stop at twelve fields.
                        if (Convert.ToInt16(laData1.Rows[i]["settlesw"]) == 1)
                        {

                            lofile.WriteLine(lcsearlfileformat + "," +
                                                                  Convert.ToString(laData1.Rows[i]["descript"]).Trim() + "," +
                                                                  Convert.ToString(laData1.Rows[i]["exchcode"]).Trim() + "," +
                                                                  Convert.ToString(laData1.Rows[i]["booktypecode"]).Trim() + "," +
                                                                  Convert.ToString(laData1.Rows[i]["sec"]).Trim() + "," +
                                                                  lcsearlfileformat + "," +
                                                                  Convert.ToString(laData1.Rows[i]["code"]).Trim() + "," +
                                                                  lcyorn + "," +

                                                                  (Convert.ToDouble(laData1.Rows[i]["todaygdval"]) > 0 ? Convert.ToString(laData1.Rows[i]["todaygdval"]) : string.Empty) + "," +
                                                                  (Convert.ToDouble(laData1.Rows[i]["todaygdval"]) < 0 ? Convert.ToString(laData1.Rows[i]["todaygdval"]) : string.Empty) + "," +

                                                                  (Convert.ToDouble(laData1.Rows[i]["longgdval"]) > 0 ? Convert.ToString(laData1.Rows[i]["longgdval"]) : string.Empty) + "," +
                                                                  (Convert.ToDouble(laData1.Rows[i]["longgdval"]) < 0 ? Convert.ToString(laData1.Rows[i]["longgdval"]) : string.Empty) + "," +
                                                                  Convert.ToString(laData1.Rows[i]["settlesw"]));



                        }
                        else
                        {
                            lofile.WriteLine(lcsearlfileformat + "," +
                                                      Convert.ToString(laData1.Rows[i]["descript"]).Trim() + "," +
                                                      Convert.ToString(laData1.Rows[i]["exchcode"]).Trim() + "," +
                                                      Convert.ToString(laData1.Rows[i]["booktypecode"]).Trim() + "," +
                                                      Convert.ToString(laData1.Rows[i]["sec"]).Trim() + "," +
                                                      lcsearlfileformat + "," +
                                                      Convert.ToString(laData1.Rows[i]["code"]).Trim() + "," +
                                                      lcyorn + "," +

                                (Convert.ToDouble(laData1.Rows[i]["todaygdval"]) > 0 ? Convert.ToString(laData1.Rows[i]["todaygdval"]) : string.Empty) + "," +
                                (Convert.ToDouble(laData1.Rows[i]["todaygdval"]) < 0 ? Convert.ToString(laData1.Rows[i]["todaygdval"]) : string.Empty) + "," +

                                (Convert.ToDouble(laData1.Rows[i]["longgdval"]) > 0 ? Convert.ToString(laData1.Rows[i]["longgdval"]) : string.Empty) + "," +
                                (Convert.ToDouble(laData1.Rows[i]["longgdval"]) < 0 ? Convert.ToString(laData1.Rows[i]["longgdval"]) : string.Empty));

                        }
                    }

                }

                // Marks the rewritten quantities as unchanged, so the returned table carries no
                // pending row modifications.
                laData1.AcceptChanges();

                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Closing the writer flushes the buffered lines to disk; until then the file may
                // be incomplete.
                if (lofile != null)
                {
                    lofile.Close();
                }

                // Both tables go into one DataSet in a fixed order: the position rows first, then
                // the group rows with the file path.
                ds1.Tables.Add(laData1);
                ds1.Tables.Add(laData2);
                return ds1;

            }
            catch (Exception ex)
            {
                int lnerrorper = 0;
                if (Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        lnerrorper = Convert.ToInt32(Regex.Match(ex.StackTrace, "line [0-9]+").Value.Substring(5));

                    }
                }

                // The message replaces any earlier gcErrormessage and names the current method
                // through reflection. The log call also records the user, the login address and
                // the last SQL text that was built.
                loLdcommon.gcErrormessage = "Error occurred.." + System.Environment.NewLine + ex.Message + System.Environment.NewLine + "Class name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line Num:" + lnerrorper;
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                loLdcommon.WriteToErrorLog("Whereleft-regenerate", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress,
                        lcsqlstring);

                // The writer is closed here as well, so lines written before the failure are
                // flushed and the file handle is released.
                if (lofile != null)
                {
                    lofile.Close();
                }
                ds1 = null;

            }

            // Only the catch path reaches this return, and it always returns null there; every
            // successful or early exit returns inside the try.
            return ds1;
        }
    }
}
