/*
 * Turns parsed risk parameter XML documents into comma-separated text files, one worker method per
 * output file, each meant to run on its own thread. Each method walks its document with XPath,
 * builds one row per contract or option by joining strings, and writes it to a class-owned writer
 * that must already be open. Whatever happens, the finally block writes a lone comma line, closes
 * that writer and sets the method's own slot in _doneEvent (4, 0 or 1). A missing element or bad
 * number throws and ends the whole pass, but rows already written stay in the file.
 * OOPPFThread_MCX also reads moXmlDocument_NSE, so that document must be loaded before it runs.
 */
using Model;
using System;
using System.Xml;
using System.Diagnostics;
using System.Data.SqlClient;
using DAL;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// For each RiskArrayDetails node, writes one row per delivery ContractArray with its
        /// symbol, its expiry, the option symbol and expiry from the first matching option entry
        /// under the same RiskArrayDetails, and its ResultArray text. Example: symbol X, expiry E,
        /// no matching option, ResultArray R gives "X,E" then "X,E,," then "X,E,,,R" and finally
        /// "X,E,,,R,".
        /// </summary>
        public void SpreadThread_NCDX_New()
        {
            try
            {
                XmlNodeList moXmlNodeList_Instrument;
                XmlNode moXmlNode;
                // An absolute path that matches nothing yields an empty list, so the file then
                // holds only the trailing comma line.
                moXmlNodeList_Instrument = moXmlDocument_NCDX.SelectNodes("/AddonRiskParameterFile/AddonRiskParameterFileDetails/RiskArrayDetails");
                foreach (XmlNode moInstrumentXmlNode in moXmlNodeList_Instrument)
                {
                    moXmlNode = moInstrumentXmlNode;
                    dynamic moXmlNodeList_ContractArrayTagName = null;
                    moXmlNodeList_ContractArrayTagName = moXmlNode.SelectNodes("DelRiskArrayDetails/ElementDetails_New/ContractArray");


                    foreach (XmlNode moContaractArrayXmlNode in moXmlNodeList_ContractArrayTagName)
                    {
                        string vcOut = string.Empty;

                        // A lot size that is not a number throws here, and the catch then ends the
                        // whole file, not just this row.
                        int vnLotSize = Convert.ToInt32(moContaractArrayXmlNode["ContractID"]["DevLotSize"].InnerText);
                        string vcFutInstrument = moContaractArrayXmlNode["ContractID"]["Symbol"].InnerText;
                        string vcExpiryDate = moContaractArrayXmlNode["ContractID"]["ExpiryDate"].InnerText;

                        XmlNodeList moShortOptionNode = null;

                        vcOut = vcFutInstrument + "," + vcExpiryDate;
                        // A match appends at least two commas, so the length test below never
                        // mistakes a matched row for an unmatched one.
                        int vnBaseLength = vcOut.Length;
                        // The option list is selected again for every delivery contract, from the
                        // same RiskArrayDetails node, so each contract searches the whole option
                        // list.
                        moShortOptionNode = moXmlNode.SelectNodes("OptionRiskArrayDetails/ElementDetails_New/ContractArray");
                        foreach (XmlNode moSpreadXmlNode in moShortOptionNode)
                        {
                            // The test is a plain text search over the whole option node's markup,
                            // so the first node whose markup holds that text anywhere wins. Its
                            // symbol is then read from its ContractID child and its expiry as a
                            // direct child, which throws if either is missing.
                            if (moSpreadXmlNode.OuterXml.IndexOf("(ContractID)") >= 0)
                            {
                                vcOut += "," + moSpreadXmlNode["ContractID"]["Symbol"].InnerText;
                                vcOut += "," + moSpreadXmlNode["ExpiryDate"].InnerText;
                                break;
                            }
                        }
                        // When no option node matches, empty option symbol and expiry columns are
                        // added, so the row has the same columns as a matched one.
                        if (vcOut.Length == vnBaseLength)
                        {
                            vcOut += ",,";
                        }
                        // ResultArray text is written as it stands, so any commas inside it become
                        // extra columns.
                        vcOut += "," + moContaractArrayXmlNode["ResultArray"].InnerText;
                        vcOut += ",";
                        moSpreadThread_NCDX_StreamWriter.WriteLine(vcOut);

                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is traced, as the worker runs on its own thread; the line number
                // taken below is never used.
                Trace.TraceError(ex.ToString());
                int vnLineNo = 0;
                StackTrace moStackTrace = new StackTrace(ex, true);
                vnLineNo = moStackTrace.GetFrame(moStackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // This lone comma line ends the file after a full pass and after a failure alike.
                moSpreadThread_NCDX_StreamWriter.WriteLine(",");
                moSpreadThread_NCDX_StreamWriter.Close();
                // The event is set only once the trailing line is written and the file is closed,
                // on success and failure alike, so a waiter is never left blocked.
                _doneEvent[4].Set();
            }
        }

        /// <summary>
        /// Writes one row per ContractRiskParameter of each ProductRiskParameter. Example:
        /// commodity C, product P, expiry E, trade date T, Othersvariables children a, b, c, scan
        /// range S and delta D give "C,P,,,E,T,,,,b,c,,S,D,".
        /// </summary>
        public void FUTPFThread_MCX()
        {
            try
            {
                XmlNodeList moTrancheXmlNodeList;
                XmlNode moTrancheXmlNode;
                moTrancheXmlNodeList = moXmlDocument_MCX.SelectNodes("/SpanRiskParameterFile/ProductRiskParameter");
                foreach (XmlNode moInstrumentXmlNode in moTrancheXmlNodeList)
                {
                    moTrancheXmlNode = moInstrumentXmlNode;
                    XmlNode vcSpanRiskModelCode = null;
                    string vcInstrumentSymbol = null;
                    string vcSPSymbol = null;

                    // SelectSingleNode returns null when the element is missing, and the indexer
                    // on the next line then throws, ending the file.
                    vcSpanRiskModelCode = moTrancheXmlNode.SelectSingleNode("SpanRiskModelCode");
                    vcInstrumentSymbol = vcSpanRiskModelCode["CommoditySymbol"].InnerText;
                    // The product symbol keeps its leading comma, so it joins straight onto the
                    // commodity symbol as the next column.
                    vcSPSymbol = "," + vcSpanRiskModelCode["ProductSymbol"].InnerText;

                    XmlNodeList moContractXmlNodeList = null;
                    XmlNode moContractXmlNode = null;
                    moContractXmlNodeList = moTrancheXmlNode.SelectNodes("ContractRiskParameter");
                    foreach (XmlNode moContractNode in moContractXmlNodeList)
                    {
                        moContractXmlNode = moContractNode;
                        string vcOut = null;

                        vcOut = "";
                        vcOut = vcOut + vcInstrumentSymbol;
                        vcOut += vcSPSymbol;
                        vcOut += ",";
                        vcOut += ",";
                        vcOut = vcOut + "," + moContractXmlNode["ContractExpiryDate"].InnerText;

                        // The trade date is the same class field for every row and is read as it
                        // stands while each row is built.
                        vcOut = vcOut + "," + mcTranDate_MCX;
                        vcOut += ",";
                        vcOut += ",";
                        vcOut += ",";

                        // A contract without Othersvariables gives null here, and reading
                        // ChildNodes then throws.
                        XmlNode vcMarginArrayTagName = moContractXmlNode.SelectSingleNode("Othersvariables");
                        vcOut += ",";
                        int vnOutIndex = 0;
                        // The loop starts at zero but skips index zero, so the first child is
                        // never written; with only one child nothing is added. InnerXml is used,
                        // so any nested markup is written as is.
                        for (vnOutIndex = 0; vnOutIndex <= vcMarginArrayTagName.ChildNodes.Count - 1; vnOutIndex++)
                        {
                            if (vnOutIndex > 0)
                            {
                                vcOut = vcOut + vcMarginArrayTagName.ChildNodes.Item(vnOutIndex).InnerXml + ",";
                            }
                        }
                        vcOut += ",";

                        // Both values come from the contract node, and each is followed by a
                        // comma, so the row ends in a comma.
                        vcOut = vcOut + moContractXmlNode["PriceScanRange"].InnerText + ",";
                        vcOut = vcOut + moContractXmlNode["DelDeltaRatio"].InnerText + ",";
                        moFUTPFThread_MCX_StreamWriter.WriteLine(vcOut);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                int vnLineNo = 0;
                StackTrace moStackTrace = new StackTrace(ex, true);
                vnLineNo = moStackTrace.GetFrame(moStackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                moFUTPFThread_MCX_StreamWriter.WriteLine(",");
                moFUTPFThread_MCX_StreamWriter.Close();
                // Slot 0 of the shared event array belongs to this method.
                _doneEvent[0].Set();
            }
        }

        /// <summary>
        /// Writes one row per OptionRiskParameter of each contract, adding a volatility looked up
        /// in the NSE document. Example: C, P, strike K, factor F, expiry E, date T, scan range S,
        /// children a, b, c, volatility V and delta D give "C,P,K,F,E,T,,,S,b,c,,V,D,"; with no
        /// volatility match it becomes "...,S,b,c,,,D,".
        /// </summary>
        public void OOPPFThread_MCX()
        {
            try
            {
                XmlNodeList moTrancheXmlNodeList;
                XmlNode moTrancheXmlNode;
                moTrancheXmlNodeList = moXmlDocument_MCX.SelectNodes("/SpanRiskParameterFile/ProductRiskParameter");
                foreach (XmlNode moInstrumentXmlNode in moTrancheXmlNodeList)
                {
                    moTrancheXmlNode = moInstrumentXmlNode;
                    XmlNode vcSpanRiskModelCode = null;
                    string vcInstrumentSymbol = null;
                    string vcSPSymbol = null;

                    vcSpanRiskModelCode = moTrancheXmlNode.SelectSingleNode("SpanRiskModelCode");
                    vcInstrumentSymbol = vcSpanRiskModelCode["CommoditySymbol"].InnerText;
                    vcSPSymbol = "," + vcSpanRiskModelCode["ProductSymbol"].InnerText;

                    XmlNodeList moContractXmlNodeList = null;
                    XmlNode moContractXmlNode = null;
                    moContractXmlNodeList = moTrancheXmlNode.SelectNodes("ContractRiskParameter");
                    foreach (XmlNode moContractNode in moContractXmlNodeList)
                    {
                        moContractXmlNode = moContractNode;
                        string vcContractSymbol = null;

                        // The contract expiry carries its leading comma and is shared by every
                        // option row of that contract.
                        vcContractSymbol = "," + moContractXmlNode["ContractExpiryDate"].InnerText;
                        XmlNodeList moValidOptionsXmlNodeList = null;
                        XmlNode moOptionsInstrumentXmlNode = null;
                        moValidOptionsXmlNodeList = moContractXmlNode.SelectNodes("OptionRiskParameter");
                        foreach (XmlNode moValidOptionsNode in moValidOptionsXmlNodeList)
                        {
                            moOptionsInstrumentXmlNode = moValidOptionsNode;
                            string vcOut = "";
                            vcOut += vcInstrumentSymbol;
                            vcOut += vcSPSymbol;
                            vcOut = vcOut + "," + moOptionsInstrumentXmlNode["StrikePrice"].InnerText;
                            vcOut = vcOut + "," + moOptionsInstrumentXmlNode["StrikePriceMultiplicationFactor"].InnerText;
                            vcOut += vcContractSymbol;

                            vcOut = vcOut + "," + mcTranDate_MCX;
                            vcOut += ",";
                            vcOut += ",";
                            vcOut = vcOut + "," + moOptionsInstrumentXmlNode["PriceScanRange"].InnerText;
                            XmlNode vcMarginArrayTagName = moOptionsInstrumentXmlNode.SelectSingleNode("Othersvariables");
                            vcOut += ",";
                            int vnOutIndex = 0;
                            for (vnOutIndex = 0; vnOutIndex <= vcMarginArrayTagName.ChildNodes.Count - 1; vnOutIndex++)
                            {
                                if (vnOutIndex > 0)
                                {
                                    vcOut = vcOut + vcMarginArrayTagName.ChildNodes.Item(vnOutIndex).InnerXml + ",";
                                }
                            }
                            vcOut += ",";

                            XmlNodeList voValidOptionsXmlNodeList = null;
                            // The whole NSE document is searched afresh for each option row, and
                            // the selection is the same every time.
                            voValidOptionsXmlNodeList = moXmlDocument_NSE.SelectNodes("/SpanRiskParameterFile/ProductRiskParameter/ContractRiskParameter/OptionRiskParameter/OptionRate");
                            // A match appends at least one comma, so the length check below can
                            // tell a match from none.
                            int vnVolaLength = vcOut.Length;
                            foreach (XmlNode moVolas in voValidOptionsXmlNodeList)
                            {
                                // The MCX product symbol already starts with a comma, so one is
                                // added to the NSE symbol too; Trim strips only whitespace at the
                                // ends, so that comma stays. The break keeps the first matching
                                // entry.
                                if (vcSPSymbol.Trim() == "," + moVolas["ProductSymbol"].InnerText.Trim())
                                {
                                    // Takes the third child of VolatilityOnOffset. This throws if
                                    // fewer than three children exist, and if no product matches,
                                    // the volatility column is left empty.
                                    vcOut = vcOut + moVolas["VolatilityOnOffset"].ChildNodes.Item(2).InnerText + ",";
                                    break;
                                }
                            }
                            // The single comma keeps the delta ratio in the same column as on a
                            // matched row.
                            if (vcOut.Length == vnVolaLength)
                            {
                                vcOut += ",";
                            }
                            // The delta ratio is read from the parent contract, not from the
                            // option, so all options of one contract share it.
                            vcOut = vcOut + moContractXmlNode["DelDeltaRatio"].InnerText + ",";
                            moOOPPFThread_MCX_StreamWriter.WriteLine(vcOut);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole pass, and the rows already written stay in the file.
                Trace.TraceError(ex.ToString());
                int vnLineNo = 0;
                StackTrace moStackTrace = new StackTrace(ex, true);
                vnLineNo = moStackTrace.GetFrame(moStackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                moOOPPFThread_MCX_StreamWriter.WriteLine(",");
                moOOPPFThread_MCX_StreamWriter.Close();
                // Slot 1 of the shared event array belongs to this method, after the writer is
                // closed.
                _doneEvent[1].Set();
            }
        }
    }
}
