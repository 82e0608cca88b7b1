/*
 * Turns the instrument XML held in moXmlDocument_MCXD into three comma-separated text outputs, one
 * per method, each written to its own StreamWriter field. OOPPFThread_MCXD walks
 * OP_INSTRUMENT_ATTRIBUTE nodes down through titles to details. CCDEFThread_MCXD and
 * SpreadThread_MCXD both walk CA_INSTRUMENT_ATTRIBUTE nodes, one for their details and one for
 * their leg entries. The methods only read the shared document and never touch each other's
 * writer. Each swallows its own exceptions, then in a finally block writes a closing "," line,
 * closes its writer and calls Set on its own _doneEvent entry (1, 2 and 3). Its writer must
 * therefore be open when a method starts, and it is closed when the method returns.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// Writes one line per OP_INSTRUMENT_DETAILS node, combining fields from the enclosing legs
        /// and title nodes with mcTranDate_MCXD. The type code is read once per attribute and the
        /// picklist code once per title, then reused by every detail row below them.
        /// </summary>
        public void OOPPFThread_MCXD()
        {
            try
            {
                try
                {
                    XmlNodeList loOPInstrumentNodeList_MCXD = null;
                    XmlNode loXmlNode_MCXD = null;
                    // The leading "//" matches attribute nodes at any depth of the document, in
                    // document order, so row order follows the XML.
                    loOPInstrumentNodeList_MCXD = moXmlDocument_MCXD.SelectNodes("//OP_INSTRUMENT_ATTRIBUTE");
                    foreach (XmlNode loXmlNode_ForEach_MCXD in loOPInstrumentNodeList_MCXD)
                    {
                        loXmlNode_MCXD = loXmlNode_ForEach_MCXD;
                        XmlNode loOPInstrumentLegsNode_MCXD;
                        string lcInstrumentTypeCode_MCXD;
                        // Only the first OP_INSTRUMENT_LEGS child is used. If there is none, the
                        // indexer on the next line is applied to null, the resulting exception
                        // ends processing, and no further rows are written.
                        loOPInstrumentLegsNode_MCXD = loXmlNode_MCXD.SelectSingleNode("OP_INSTRUMENT_LEGS");
                        // Each stored code carries its own leading comma, so appending it adds a
                        // field. A missing INSTRUMENT_TYPE_CDE child makes the indexer return null
                        // and likewise stops the output.
                        lcInstrumentTypeCode_MCXD = "," + loOPInstrumentLegsNode_MCXD["INSTRUMENT_TYPE_CDE"].InnerText;
                        XmlNodeList loOPInstrumentTitleList_MCXD;
                        XmlNode loOPInstrumentTitleNode_MCXD;
                        loOPInstrumentTitleList_MCXD = null;
                        loOPInstrumentTitleNode_MCXD = null;
                        loOPInstrumentTitleList_MCXD = loXmlNode_MCXD.SelectNodes("OP_INSTRUMENT_TITLE");
                        foreach (XmlNode loXmlNode_ForEach_MCXD_1 in loOPInstrumentTitleList_MCXD)
                        {
                            loOPInstrumentTitleNode_MCXD = loXmlNode_ForEach_MCXD_1;
                            string lcIntrumentPickList_MCXD;
                            lcIntrumentPickList_MCXD = "," + loOPInstrumentTitleNode_MCXD["INSTRUMENT_PICKLIST_CDE"].InnerText;
                            XmlNodeList loOPInstrumentDetailsList_MCXD;
                            XmlNode loOPInstrumentDetailsNode_MCXD;
                            loOPInstrumentDetailsList_MCXD = null;
                            loOPInstrumentDetailsNode_MCXD = null;
                            loOPInstrumentDetailsList_MCXD = loOPInstrumentTitleNode_MCXD.SelectNodes("OP_INSTRUMENT_DETAILS");
                            foreach (XmlNode loXmlNode_ForEach_MCXD_2 in loOPInstrumentDetailsList_MCXD)
                            {
                                loOPInstrumentDetailsNode_MCXD = loXmlNode_ForEach_MCXD_2;
                                string lcDetails_MCXD;
                                lcDetails_MCXD = "";
                                // Values are appended as they stand, without quoting. With type T,
                                // code C, sub-type S, picklist P, date D, state X and status
                                // children a, b, c, the row becomes
                                // 'G',,T,C,S,P,D,'','',,'','',,X,b,c,,,,,'''''' with an empty
                                // second field made by "'G'," followed by the type's own comma.
                                lcDetails_MCXD += "'G',";
                                lcDetails_MCXD += lcInstrumentTypeCode_MCXD;
                                lcDetails_MCXD += "," + loOPInstrumentDetailsNode_MCXD["INSTRUMENT_CDE"].InnerText;
                                lcDetails_MCXD += "," + loOPInstrumentDetailsNode_MCXD["INSTRUMENT_SUB_TYPE_CDE"].InnerText;
                                lcDetails_MCXD += lcIntrumentPickList_MCXD;
                                lcDetails_MCXD += "," + mcTranDate_MCXD;
                                lcDetails_MCXD += ",\'\',\'\',";
                                lcDetails_MCXD += ",\'\',\'\',";
                                lcDetails_MCXD += "," + loOPInstrumentDetailsNode_MCXD["INSTRUMENT_STATE_CDE"].InnerText;
                                XmlNode loXMLNextInstrStatus_MCXD;
                                // The path starts with ".//", so it searches below this detail
                                // node only; each row gets its own NEXT_INSTRUMENT_STATUS element.
                                loXMLNextInstrStatus_MCXD = loOPInstrumentDetailsNode_MCXD.SelectSingleNode(".//NEXT_INSTRUMENT_STATUS");
                                lcDetails_MCXD += ",";
                                int liForEachCounter_MCXD;
                                liForEachCounter_MCXD = 0;
                                // Runs only when a NEXT_INSTRUMENT_STATUS element exists, stepping
                                // the index from 0 to ChildNodes.Count - 1. Without that element
                                // the row goes straight from the state field to the trailing
                                // commas, as in ...,X,,,,,
                                for (; loXMLNextInstrStatus_MCXD != null && !(liForEachCounter_MCXD > loXMLNextInstrStatus_MCXD.ChildNodes.Count - 1); liForEachCounter_MCXD += 1)
                                {
                                    // The first child node is skipped and each later one is
                                    // emitted as its InnerXml plus a comma, so markup inside a
                                    // child is kept. ChildNodes counts text and comment nodes too,
                                    // so such a node in first place is the one skipped.
                                    if (liForEachCounter_MCXD > 0)
                                    {
                                        lcDetails_MCXD += loXMLNextInstrStatus_MCXD.ChildNodes.Item(liForEachCounter_MCXD).InnerXml + ",";
                                    }
                                }
                                // The number of fields in a row therefore varies with the count of
                                // status children.
                                lcDetails_MCXD += ",,";
                                lcDetails_MCXD += ",,";
                                lcDetails_MCXD += "''''''";
                                moOOPPFThread_MCXD_StreamWriter.WriteLine(lcDetails_MCXD);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged through Trace and swallowed, so rows already written
                    // stay in the file and the caller sees no exception.
                    Trace.TraceError(ex.ToString());
                    int pnLineNumber_FLEI;
                    pnLineNumber_FLEI = 0;
                    var st = new StackTrace(ex, true);
                    pnLineNumber_FLEI = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                }
            }
            finally
            {
                // Runs after success or failure alike, so every output from this method ends with
                // a lone "," line.
                moOOPPFThread_MCXD_StreamWriter.WriteLine(",");
                moOOPPFThread_MCXD_StreamWriter.Close();
                // Set here, after the closing line is written and the file closed, so a waiting
                // thread is released on success and failure alike, even if the stack-trace lookup
                // throws.
                _doneEvent[1].Set();
            }
        }

        /// <summary>
        /// Writes one line per CA_INSTRUMENT_DETAILS node under each CA_INSTRUMENT_ATTRIBUTE.
        /// Unlike the first method, a failure here is swallowed without a Trace entry.
        /// </summary>
        public void CCDEFThread_MCXD()
        {
            try
            {
                try
                {
                    XmlNodeList loCorpActionLegsList_MCXD;
                    loCorpActionLegsList_MCXD = null;
                    loCorpActionLegsList_MCXD = moXmlDocument_MCXD.SelectNodes("//CA_INSTRUMENT_ATTRIBUTE");
                    foreach (XmlNode loXmlNode_ForEach_MCXD in loCorpActionLegsList_MCXD)
                    {
                        XmlNode loXmlNode_MCXD = loXmlNode_ForEach_MCXD;
                        XmlNodeList loCorpActionDetailsList_MCXD;
                        XmlNode loCorpActionDetailsNode_MCXD;
                        loCorpActionDetailsList_MCXD = null;
                        loCorpActionDetailsNode_MCXD = null;
                        loCorpActionDetailsList_MCXD = loXmlNode_MCXD.SelectNodes("CA_INSTRUMENT_DETAILS");
                        foreach (XmlNode loXmlNode_ForEach_MCXD_1 in loCorpActionDetailsList_MCXD)
                        {
                            loCorpActionDetailsNode_MCXD = loXmlNode_ForEach_MCXD_1;
                            // With type T and put/call indicator P the finished row is
                            // 'G',,T,'','',P,'','',
                            string loDetails_MCXD = "";
                            loDetails_MCXD += "'G',";
                            loDetails_MCXD += "," + loCorpActionDetailsNode_MCXD["INSTRUMENT_TYPE_CDE"].InnerText;
                            loDetails_MCXD += ",\'\',\'\',";
                            XmlNode loCorpActionUDTNode_MCXD;
                            // Looked up on the attribute node, not the detail node, so every
                            // detail row of one attribute carries the same put/call value, taken
                            // from the first CA_INSTRUMENT_UDT. Without that element the indexer
                            // on the next line fails and output stops.
                            loCorpActionUDTNode_MCXD = loXmlNode_MCXD.SelectSingleNode("CA_INSTRUMENT_UDT");
                            loDetails_MCXD += string.Format("{0},'','',", loCorpActionUDTNode_MCXD["INSTRUMENT_PUT_CALL_IND"].InnerText);
                            moCCDEFThread_MCXD_StreamWriter.WriteLine(loDetails_MCXD);
                        }
                    }
                }
                catch (Exception ex)
                {
                    int pnLineNumber_FLEI;
                    pnLineNumber_FLEI = 0;
                    var st = new StackTrace(ex, true);
                    pnLineNumber_FLEI = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                }
            }
            finally
            {
                // Same finish as the first method: closing "," line, writer closed, then entry 2
                // of _doneEvent set.
                moCCDEFThread_MCXD_StreamWriter.WriteLine(",");
                moCCDEFThread_MCXD_StreamWriter.Close();
                _doneEvent[2].Set();
            }
        }

        /// <summary>
        /// Writes one line per CA_INSTRUMENT_LEGS_ENTRIES node. It joins each entry's long/short
        /// and put/call indicators with the ratio fields of the CA_INSTRUMENT_LEGS sibling that has
        /// the same leg number.
        /// </summary>
        public void SpreadThread_MCXD()
        {
            try
            {
                try
                {
                    XmlNodeList loCorpActionLegsList_MCXD;
                    loCorpActionLegsList_MCXD = null;
                    loCorpActionLegsList_MCXD = moXmlDocument_MCXD.SelectNodes("//CA_INSTRUMENT_ATTRIBUTE");
                    foreach (XmlNode loXmlNode_ForEach_MCXD in loCorpActionLegsList_MCXD)
                    {
                        XmlNode loXmlNode_MCXD = loXmlNode_ForEach_MCXD;
                        XmlNodeList loCorpActionLegsEnteriesList_MCXD;
                        XmlNode loCorpActionLegsEnteriesNode_MCXD;
                        loCorpActionLegsEnteriesList_MCXD = loXmlNode_MCXD.SelectNodes("CA_INSTRUMENT_LEGS_ENTRIES");
                        foreach (XmlNode loXmlNode_ForEach_MCXD_1 in loCorpActionLegsEnteriesList_MCXD)
                        {
                            loCorpActionLegsEnteriesNode_MCXD = loXmlNode_ForEach_MCXD_1;
                            string loDetails_MCXD;
                            loDetails_MCXD = string.Empty;
                            int liInstrumentLegNumber_MCXD;
                            // Convert.ToInt32 throws on text that is not a whole number, which
                            // ends this method's output like any other exception.
                            liInstrumentLegNumber_MCXD = Convert.ToInt32(loCorpActionLegsEnteriesNode_MCXD["INSTRUMENT_LEG_ENTRIES_NBR"]["INSTRUMENT_LEG_NBR"].InnerText);
                            string lcLegLongShortInd_MCXD;
                            lcLegLongShortInd_MCXD = loCorpActionLegsEnteriesNode_MCXD["INSTRUMENT_LEG_ENTRIES_NBR"]["LEG_LONG_SHORT_IND"].InnerText;
                            loDetails_MCXD = lcLegLongShortInd_MCXD;
                            loDetails_MCXD = loDetails_MCXD + "," + loCorpActionLegsEnteriesNode_MCXD["INSTRUMENT_LEG_UDT"]["INSTRUMENT_PUT_CALL_IND"].InnerText;
                            XmlNodeList loXmlNode_ForEach2_MCXD;
                            XmlNode loXmlNode2_MCXD;
                            // The legs list is queried again for every entry, so matching costs
                            // one scan of the attribute's legs per entry.
                            loXmlNode_ForEach2_MCXD = loXmlNode_MCXD.SelectNodes("CA_INSTRUMENT_LEGS");
                            foreach (XmlNode loXmlNode_ForEach_MCXD_2 in loXmlNode_ForEach2_MCXD)
                            {
                                loXmlNode2_MCXD = loXmlNode_ForEach_MCXD_2;
                                // Leg numbers are compared as integers, so "02" matches 2. Every
                                // legs node up to the match is parsed, so a non-numeric number in
                                // an earlier leg also stops the output. Only the first matching
                                // leg is used.
                                if (Convert.ToInt32(loXmlNode2_MCXD["INSTRUMENT_LEG_NBR"].InnerText) == liInstrumentLegNumber_MCXD)
                                {
                                    loDetails_MCXD = loDetails_MCXD + "," + loXmlNode2_MCXD["SPREAD_LEG_RATIO"].InnerText;
                                    loDetails_MCXD = loDetails_MCXD + "," + loXmlNode2_MCXD["PUT_CALL_RATIO_IND"].InnerText;
                                    break;
                                }
                            }
                            // When no leg matches, the two ratio fields are left out rather than
                            // emptied. With L, C, ratio 1, indicator Y and state A, a matched row
                            // reads L,C,1,Y,A, while an unmatched one reads L,C,A,
                            loDetails_MCXD = loDetails_MCXD + "," + loCorpActionLegsEnteriesNode_MCXD["INSTRUMENT_STATE_CDE"].InnerText;
                            loDetails_MCXD += ",";
                            moSpreadThread_MCXD_StreamWriter.WriteLine(loDetails_MCXD);
                        }
                    }
                }
                catch (Exception ex)
                {
                    int pnLineNumber_FLEI;
                    pnLineNumber_FLEI = 0;
                    var st = new StackTrace(ex, true);
                    pnLineNumber_FLEI = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                }
            }
            finally
            {
                // Finishes like the other two methods, setting entry 3 of _doneEvent last.
                moSpreadThread_MCXD_StreamWriter.WriteLine(",");
                moSpreadThread_MCXD_StreamWriter.Close();
                _doneEvent[3].Set();
            }
        }
    }
}
