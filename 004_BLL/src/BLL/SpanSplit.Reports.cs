/*
 * Turns two XML files, a contract file and a parameter file, into comma-separated lines written to
 * four writers held by the partial class. WriteReports walks the contract records in order and
 * writes a futures or options line for each. It also builds rows of adjacent contract codes per
 * group in a DataTable, and writes them out as numbered spread lines whenever the group code
 * changes and once more at the end. The span margin computed for one record is carried into the
 * row added by the next record. The writers must be open before the call and are closed in the
 * finally block.
 */
using System;
using System.Data;
using System.Xml;

namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// datFile must hold CCDEF and SPSFL records; xmlFile must hold Record and MarginRecord
        /// elements keyed by BranchCode. Any exception is swallowed, such as a missing element
        /// giving a null node or non-numeric text reaching Convert, so the caller sees a normal
        /// return with partial output.
        /// </summary>
        public void WriteReports(string datFile, string xmlFile)
        {
            try
            {
                string textPath = datFile;
                string textXml = xmlFile;
                string futUpperLimit = string.Empty;
                System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                System.Xml.XmlDocument xdocParam = new System.Xml.XmlDocument();
                // A null XmlResolver stops Load from fetching external DTDs or entities named in
                // either document.
                xdoc.XmlResolver = null;
                xdocParam.XmlResolver = null;
                System.Xml.XmlNodeList xlist = null;

                string minRef = string.Empty;
                string maxRef = string.Empty;
                string curCode = string.Empty;
                string preCurCode = string.Empty;
                double spanMargin = 0;
                xdoc.Load(textPath);
                xdocParam.Load(textXml);
                // The upper limit comes from the first CCDEF record only and is appended to every
                // futures and options line. If no such text node exists, Item(0) is null and the
                // read throws into the catch.
                futUpperLimit = xdoc.SelectNodes("CCDEF//Record//Element29_CCD//Text()").Item(0).InnerText;

                xlist = xdoc.SelectNodes("SPSFL//Record");
                #region Var CCDEF
                int RecordCtr = 1;
                decimal fOP = 0.000000000m; decimal fOPL = 0.000000000m;
                XmlNodeList spl1 = null;

                #endregion
                // Holds one row per pair of adjacent contract codes in the current group. CurCode
                // is the group, MinRef and MaxRef are the two codes, and SpdType is the span
                // margin of the earlier code. The table is cleared at each group change.
                DataTable dtProductType = new DataTable();
                dtProductType.Columns.Add("CurCode");
                DataColumn dtRes1 = dtProductType.Columns.Add("MinRef");
                DataColumn dtRes2 = dtProductType.Columns.Add("MaxRef");
                DataColumn dtRes3 = dtProductType.Columns.Add("SpdType");

                foreach (System.Xml.XmlNode xnode in xlist)
                {
                    string recCurCodeEx = xnode["Element2_SFL"].InnerText;
                    string recRefCode = xnode["Element4_SFL"].InnerText;

                    // preCurCode starts empty, so the first record only seeds minRef and maxRef
                    // with its contract code.
                    if (string.IsNullOrEmpty(preCurCode))    // new currency
                    {

                        minRef = recCurCodeEx.Replace("\r", "");
                        maxRef = recCurCodeEx.Replace("\r", "");
                    }
                    else if (preCurCode == xnode["Element3_SFL"].InnerText) //same product group
                    {


                        // Example: codes 101, 102 and 103 in one group add rows (101,102) and
                        // (102,103) here. minRef then moves to the current code, so the next row
                        // starts where this one ended.
                        curCode = recCurCodeEx.Replace("\r", "");
                        dtProductType.Rows.Add(preCurCode, minRef, curCode, spanMargin);
                        minRef = recCurCodeEx.Replace("\r", "");
                        RecordCtr++;
                    }
                    else //new product group type
                    {
                        // On a group change, a closing row pairs the previous group's last code
                        // with itself before the table is written out. In the example this adds
                        // (103,103).
                        System.Data.DataRow dr = dtProductType.Rows.Add(preCurCode, curCode, curCode, spanMargin);

                        // RecordCtr numbers the spread lines within the group, starting at 1.
                        RecordCtr = 0;
                        for (int i = 0; i < dtProductType.Rows.Count; i++)
                        {
                            for (int j = 0; j < dtProductType.Rows.Count; j++)
                            {
                                // For each row i, a line is written for every other row j whose
                                // MinRef is not numerically below row i's. With distinct codes
                                // 101, 102 and 103 this gives (101,102,1), (101,103,2) and
                                // (102,103,3). Convert.ToInt32 needs the codes to be integer text.
                                if (!(Convert.ToInt32(dtProductType.Rows[j]["MinRef"]) < Convert.ToInt32(dtProductType.Rows[i]["MinRef"])))
                                {
                                    if (!(dtProductType.Rows[i]["MinRef"] == dtProductType.Rows[j]["MinRef"]))
                                    {
                                        RecordCtr++;
                                        moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", dtProductType.Rows[i]["CurCode"],
                                                 dtProductType.Rows[i]["MinRef"], dtProductType.Rows[j]["MinRef"], RecordCtr
                                                 , dtProductType.Rows[i]["SpdType"]));
                                    }
                                }
                            }
                            // The last row gets one extra line with its own MinRef and MaxRef,
                            // which is (103,103,4) in the example.
                            if (i == dtProductType.Rows.Count - 1)
                            {
                                RecordCtr++;
                                moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", dtProductType.Rows[i]["CurCode"],
                                         dtProductType.Rows[i]["MinRef"], dtProductType.Rows[i]["MaxRef"], RecordCtr
                                         , dtProductType.Rows[i]["SpdType"]));
                            }
                        }
                        // Clear empties the rows but keeps the columns, and the current record's
                        // code seeds the new group.
                        dtProductType.Clear();
                        minRef = recCurCodeEx.Replace("\r", ""); maxRef = recCurCodeEx.Replace("\r", "");
                        RecordCtr = 1;
                    }
                    // Set only after the branch above, so the group comparison sees the previous
                    // record's group.
                    preCurCode = xnode["Element3_SFL"].InnerText;
                    string futLine = string.Empty;
                    string optLine = string.Empty;
                    // The futures line starts with fixed fields. Then comes MarginRate from every
                    // MarginRecord whose BranchCode matches Element4_SFL, and LotSize from every
                    // matching Record. Several matches append several values, and no match appends
                    // nothing.
                    if (xnode["Element5_SFL"].InnerText == "FUT")
                    {
                        futLine += "NCDX,";
                        futLine += preCurCode;
                        futLine += ",0";
                        futLine += ",F";
                        futLine = futLine + "" + recCurCodeEx.Replace("\r", "");
                        futLine = futLine + "" + futUpperLimit.Replace("\r", "");
                        futLine += ",0";
                        futLine += ",0";
                        futLine += ",0";
                        futLine += "";
                        XmlNodeList futNodes = null;
                        futNodes = xdocParam.SelectNodes("//MarginRecord");
                        foreach (System.Xml.XmlNode marginNode in futNodes)
                        {
                            if (recRefCode == marginNode["BranchCode"].InnerText)
                            {
                                futLine = futLine + marginNode["MarginRate"].InnerXml + "";
                            }
                        }
                        futLine += ",";
                        futNodes = xdocParam.SelectNodes("//Record");
                        foreach (System.Xml.XmlNode paramNode in futNodes)
                        {
                            if (recRefCode == paramNode["BranchCode"].InnerText)
                            {
                                futLine = futLine + paramNode["LotSize"].InnerXml + "";
                            }
                        }
                        futLine = futLine + recCurCodeEx.Replace("\r", "") + "";
                        moFUTPFThread_NCDX_StreamWriter.WriteLine(futLine);
                    }
                    // The options line takes Element6_SFL, and Element7_SFL unless it is "0". It
                    // then adds lot size, margin rate, strike interval and ",E", followed by the
                    // lot size again from a second Record pass. strikeInterval keeps the value of
                    // the last matching Record.
                    if (xnode["Element5_SFL"].InnerText == "OPT")
                    {
                        string strikeInterval = string.Empty;
                        optLine += "NCDX,";
                        optLine += preCurCode;
                        optLine = optLine + "" + xnode["Element6_SFL"].InnerText;
                        if (xnode["Element7_SFL"].InnerText != "0")
                        {
                            optLine = optLine + "" + xnode["Element7_SFL"].InnerText;
                        }
                        optLine = optLine + "" + recCurCodeEx.Replace("\r", "");
                        optLine = optLine + "" + futUpperLimit.Replace("\r", "");
                        optLine += ",0";
                        optLine += ",0";
                        XmlNodeList optNodes = null;
                        optNodes = xdocParam.SelectNodes("//Record");
                        foreach (System.Xml.XmlNode paramNode in optNodes)
                        {
                            if (recRefCode == paramNode["BranchCode"].InnerText)
                            {
                                optLine = optLine + "" + paramNode["LotSize"].InnerXml + "";
                                strikeInterval = paramNode["StrikeInterval"].InnerXml + "";
                            }
                        }
                        optNodes = xdocParam.SelectNodes("//MarginRecord");
                        foreach (System.Xml.XmlNode marginNode in optNodes)
                        {
                            if (recRefCode == marginNode["BranchCode"].InnerText)
                            {
                                optLine = optLine + marginNode["MarginRate"].InnerXml + "";
                            }
                        }
                        optLine += strikeInterval;
                        optLine += ",E";
                        optNodes = xdocParam.SelectNodes("//Record");
                        foreach (System.Xml.XmlNode paramNode in optNodes)
                        {
                            if (recRefCode == paramNode["BranchCode"].InnerText)
                            {
                                optLine = optLine + paramNode["LotSize"].InnerXml + "";
                            }
                        }
                        optLine = optLine + recCurCodeEx.Replace("\r", "") + "";
                        moOOPPFThread_NCDX_StreamWriter.WriteLine(optLine);
                    }
                    // Computes the span margin used by the next row. The first Record matching
                    // both BranchCode and the contract code gives UnitPrice * NonSpanMargin / 100;
                    // for example, 2500 and 4 give 100. With no match, spanMargin keeps the
                    // previous record's value.
                    spl1 = xdocParam.SelectNodes("//Record");
                    foreach (System.Xml.XmlNode serNode in spl1)
                    {
                        if (recRefCode == serNode["BranchCode"].InnerText)
                        {
                            if (recCurCodeEx.Replace("\r", "") == serNode["CurCode"].InnerText)
                            {
                                fOP = Convert.ToDecimal(serNode["UnitPrice"].InnerText);
                                fOPL = Convert.ToDecimal(serNode["NonSpanMargin"].InnerText);
                                spanMargin = Convert.ToDouble((fOP * fOPL) / 100.0m);
                                break;
                            }
                        }
                    }


                }
                // Flushes the last group the same way a group change does, because no later record
                // triggers it.
                System.Data.DataRow dr1 = dtProductType.Rows.Add(preCurCode, curCode, curCode, spanMargin);
                RecordCtr = 0;
                for (int i = 0; i < dtProductType.Rows.Count; i++)
                {
                    for (int j = 0; j < dtProductType.Rows.Count; j++)
                    {
                        if (!(Convert.ToInt32(dtProductType.Rows[j]["MinRef"]) < Convert.ToInt32(dtProductType.Rows[i]["MinRef"])))
                        {
                            if (!(dtProductType.Rows[i]["MinRef"] == dtProductType.Rows[j]["MinRef"]))
                            {
                                RecordCtr++;
                                moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", dtProductType.Rows[i]["CurCode"],
                                         dtProductType.Rows[i]["MinRef"], dtProductType.Rows[j]["MinRef"], RecordCtr
                                         , dtProductType.Rows[i]["SpdType"]));
                            }
                        }
                    }
                    if (i == dtProductType.Rows.Count - 1)
                    {
                        RecordCtr++;
                        moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", dtProductType.Rows[i]["CurCode"],
                                 dtProductType.Rows[i]["MinRef"], dtProductType.Rows[i]["MaxRef"], RecordCtr
                                 , dtProductType.Rows[i]["SpdType"]));
                    }
                }
                dtProductType.Clear();
                // Two closing spread lines follow, numbered from RecordCtr as the final flush left
                // it. maxRef is still the first code of the last group, and curCode is its last
                // code.
                moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", preCurCode, maxRef,
                             curCode, RecordCtr, spanMargin));
                moSpreadThread_NCDX_StreamWriter.WriteLine(string.Format("{0},{1},{2},{3},{4}", preCurCode, curCode,
                      curCode, RecordCtr + 1, spanMargin));
                // Each writer gets a trailing empty line before closing. The CCDEF writer receives
                // nothing else in this method.
                moCCDEFThread_NCDX_StreamWriter.WriteLine("");
                moFUTPFThread_NCDX_StreamWriter.WriteLine("");
                moOOPPFThread_NCDX_StreamWriter.WriteLine("");
                moSpreadThread_NCDX_StreamWriter.WriteLine("");
                moCCDEFThread_NCDX_StreamWriter.Close();
                moFUTPFThread_NCDX_StreamWriter.Close();
                moOOPPFThread_NCDX_StreamWriter.Close();
                moSpreadThread_NCDX_StreamWriter.Close();
                xdoc = null;
                xdocParam = null;
            }
            catch (Exception)
            {
                // Failures are swallowed. The writers are closed here and closed again in finally.
                moSpreadThread_NCDX_StreamWriter.Close();
                moCCDEFThread_NCDX_StreamWriter.Close();
                moFUTPFThread_NCDX_StreamWriter.Close();
                moOOPPFThread_NCDX_StreamWriter.Close();
            }
            finally
            {
                // Runs after both the normal path and the catch, so the writers end closed either
                // way.
                moSpreadThread_NCDX_StreamWriter.Close();
                moCCDEFThread_NCDX_StreamWriter.Close();
                moFUTPFThread_NCDX_StreamWriter.Close();
                moOOPPFThread_NCDX_StreamWriter.Close();
            }
        }
    }
}
