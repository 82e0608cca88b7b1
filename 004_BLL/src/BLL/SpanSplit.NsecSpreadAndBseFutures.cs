/*
 * Turns two XML documents already held in fields into space-separated text lines, with one method
 * per document and each method writing to its own stream writer. SpreadThread_NSEC reads Table1
 * rows and FUTPFThread_BSE reads CONTRACT entries, and neither returns a value. Each method ends
 * by writing a one-space line, closing its writer and setting its own slot in _doneEvent (3 for
 * NSEC, 0 for BSE). The document, writer and event fields must therefore be assigned before either
 * method is called.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows;
using DAL;
using System.Xml;
using BLL;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {

        #region SpreadThread_NSEC

        /// <summary>
        /// Builds one line per Table1 node that has at least one SPAN_OPTPF_QUERY_RESULT child; a
        /// Table1 without such children leaves lcValue empty, so nothing is written for it.
        /// </summary>
        public void SpreadThread_NSEC()
        {
            try
            {
                XmlNodeList loXmlNodeList = null;

                loXmlNodeList = moXmlDocument_NSEC.SelectNodes("//Table1");

                foreach (XmlNode loTable1Node in loXmlNodeList)
                {
                    dynamic loSPAN_OPTPF_QUERY_RESULT = null;
                    dynamic loPFQUERYResult = null;

                    loSPAN_OPTPF_QUERY_RESULT = loTable1Node.SelectNodes("SPAN_OPTPF_QUERY_RESULT");


                    string lcValue = string.Empty;
                    foreach (XmlNode loXmlNode_SPAN_OPTPF_QUERY_RESULT in loSPAN_OPTPF_QUERY_RESULT)
                    {
                        // The empty check puts the underlying name and the contract expiry from
                        // the row's OPTPF_QUERY_RESULT in front of the first child's expiry date,
                        // and only once. For example, children with U_XPRY_DT values A and B give
                        // "UNDERLYING EXPIRY A B", and the span result plus a trailing space are
                        // added further down.
                        if (string.IsNullOrEmpty(lcValue))
                        {
                            // If UNDERLYING, OPTPF_QUERY_RESULT or any other named element is
                            // missing, the indexer yields null and InnerText throws, so the catch
                            // ends the whole run; lines written before that point stay in the
                            // file.
                            lcValue += loXmlNode_SPAN_OPTPF_QUERY_RESULT["UNDERLYING"].InnerText;
                            loPFQUERYResult = loTable1Node.SelectSingleNode("OPTPF_QUERY_RESULT");

                            lcValue += Conversions.ToString(" ") + loPFQUERYResult["CONTRACT_EXPIRY"].InnerText;
                        }
                        lcValue = lcValue + Conversions.ToString(" ") + loXmlNode_SPAN_OPTPF_QUERY_RESULT["U_XPRY_DT"].InnerText;
                    }
                    if (!string.IsNullOrEmpty(lcValue))
                    {
                        lcValue = lcValue + Conversions.ToString(" ") + loTable1Node["SPAN_RESULT"].InnerText;
                        lcValue += Conversions.ToString(" ");
                        moSpreadThread_NSEC_StreamWriter.WriteLine(lcValue);
                    }
                }
            }
            catch (Exception loEx)
            {
                int lnLine = 0;
                dynamic loStackTrace = new System.Diagnostics.StackTrace(loEx, true);
                lnLine = loStackTrace.GetFrame(loStackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // The closing one-space line is written on success and on failure alike.
                moSpreadThread_NSEC_StreamWriter.WriteLine(Conversions.ToString(" "));
                moSpreadThread_NSEC_StreamWriter.Close();
                // The event is set here, after the close, so a failure inside the line number
                // lookup cannot leave a waiter blocked and no waiter reads an open file.
                _doneEvent[3].Set();
            }
        }

        #endregion SpreadThread_NSEC


        #region FUTPFThread_BSE

        /// <summary>
        /// Writes one line per FUTPF child of each CONTRACT and repeats the contract's CPF
        /// instrument name and price factor on every one of those lines.
        /// </summary>
        public void FUTPFThread_BSE()
        {
            try
            {
                XmlNodeList loXmlNodeList = null;
                XmlNode loXmlNodeContract = null;

                loXmlNodeList = moXmlDocument_BSE.SelectNodes("//CONTRACT");
                foreach (XmlNode loXmlNode_Contract in loXmlNodeList)
                {
                    loXmlNodeContract = loXmlNode_Contract;

                    XmlNode loXmlNodePF = null;
                    string lcInSTRUMENT_NAME = null;
                    string lcTRD_PRICE_FACTOR = null;

                    XmlNodeList loXmlNodeListPF = null;


                    loXmlNodePF = loXmlNodeContract.SelectSingleNode("CPF");

                    lcInSTRUMENT_NAME = loXmlNodePF["INSTRUMENT_NAME"].InnerText;
                    // The factor is stored with its leading space, so the name and factor come out
                    // separated each time they are concatenated into a line.
                    lcTRD_PRICE_FACTOR = Conversions.ToString(" ") + loXmlNodePF["TRD_PRICE_FACTOR"].InnerText;

                    loXmlNodeListPF = loXmlNodeContract.SelectNodes("FUTPF");

                    XmlNode lcFUTPF;
                    XmlNode XmlNodelcFUTPF = null;

                    foreach (XmlNode lcFUTPF_loopVariable in loXmlNodeListPF)
                    {
                        lcFUTPF = lcFUTPF_loopVariable;
                 
                        string lcValue = null;

                        lcValue = "";
                        lcValue += lcInSTRUMENT_NAME;
                        lcValue += lcTRD_PRICE_FACTOR;
                        // The fixed runs of spaces set the field layout: three spaces plus the
                        // separator before the expiry, and later four spaces plus separators
                        // before the CCM values.
                        lcValue += Strings.StrDup(3, " ");
                        lcValue = lcValue + Conversions.ToString(" ") + lcFUTPF["U_XPRY_DT"].InnerText;
                        lcValue = lcValue + Conversions.ToString(" ") + mcTranDate_BSE;
                        lcValue = lcValue + Conversions.ToString(" ") + Strings.StrDup(4, " ");
                        XmlNodelcFUTPF = lcFUTPF.SelectSingleNode("CCM");
                        lcValue = lcValue + Conversions.ToString(" ");
                        // The loop visits every CCM child, but the guard drops index 0, so only
                        // the second child onward is appended, each as its InnerXml followed by a
                        // space. A CCM with zero or one child adds nothing, and a missing CCM
                        // makes ChildNodes throw into the catch.
                        for (int lcFUTPFChilNodeCount = 0; lcFUTPFChilNodeCount <= XmlNodelcFUTPF.ChildNodes.Count - 1; lcFUTPFChilNodeCount++)
                        {
                            if (lcFUTPFChilNodeCount > 0)
                            {
                                lcValue = lcValue + Conversions.ToString(XmlNodelcFUTPF.ChildNodes.Item(lcFUTPFChilNodeCount).InnerXml + Conversions.ToString(" "));
                            }
                        }
                        // The dot follows the last space directly, so the tail reads like "v1 v2
                        // .NPV VAR ", with NET_PRESENT_VAL joined to the dot and each value
                        // followed by a space.
                        lcValue += Conversions.ToString(".");
                        lcValue = lcValue + lcFUTPF["NET_PRESENT_VAL"].InnerText + Conversions.ToString(" ");
                        lcValue = lcValue + lcFUTPF["VAR_MARGIN"].InnerText + Conversions.ToString(" ");

                        moFUTPFThread_BSE_StreamWriter.WriteLine(lcValue);
                    }
                }
            }
            catch (Exception loEx)
            {
                int lnLine = 0;
                System.Diagnostics.StackTrace loStackTrace = new System.Diagnostics.StackTrace(loEx, true);
                lnLine = loStackTrace.GetFrame(loStackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // Mirrors the NSEC method's closing one-space line and close.
                moFUTPFThread_BSE_StreamWriter.WriteLine(Conversions.ToString(" "));
                moFUTPFThread_BSE_StreamWriter.Close();
                // Set only once the file is closed, on success and failure, so waiters are
                // released either way.
                _doneEvent[0].Set();
            }
        }

        #endregion FUTPFThread_BSE
    }
}
