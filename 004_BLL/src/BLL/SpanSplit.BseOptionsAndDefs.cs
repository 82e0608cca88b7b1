/*
 * Reads the BSE XML document in moXmlDocument_BSE and turns parts of it into separator-joined text
 * lines, with each method writing to its own stream writer. OOPPFThread_BSE walks
 * OrderManagementNotification, then CorporateAction, then Change, and writes one line per Change.
 * CCDEFThread_BSE writes one line per OrderManagementConfirmationBody. Both catch any exception
 * and stop there. Their finally blocks still write an end-marker line, close their writer and set
 * their own _doneEvent slot (1 and 2). The document, both writers, mcTranDate_BSE and _doneEvent
 * must be assigned before either method runs, since the finally blocks use the writers and events
 * unconditionally.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.Diagnostics;
using System.IO;
namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// Header values read once per notification are copied into every Change line under it, so
        /// one notification with two CorporateActions of three Changes each gives six lines.
        /// </summary>
        public void OOPPFThread_BSE()
        {
            try
            {
                //major tags
                XmlNodeList moXmlNodeList_OMG = null;
                XmlNode moXmlNode_OMG = null;

                moXmlNodeList_OMG = moXmlDocument_BSE.SelectNodes("/xmlmsg/data/BSEOrderIntegration/OrderManagementNotification");
                foreach (XmlNode xmlNode in moXmlNodeList_OMG)
                {
                    moXmlNode_OMG = xmlNode;
                    XmlNode moXmlNode_BSEHeader = null;
                    String mcFromBrokerCode = null;
                    String mcToClientId = null;
                    // A missing BSEHeader or header child throws here; the outer catch then ends
                    // all processing and the lines already written stay in the file.
                    moXmlNode_BSEHeader = moXmlNode_OMG.SelectSingleNode("./BSEHeader");
                    mcFromBrokerCode = moXmlNode_BSEHeader["FromBrokerCode"].InnerText;
                    // The separator token is prefixed here so that this value can be compared with
                    // an inbox ToClientId that gets the same prefix.
                    mcToClientId = "<INSTRUMENTIDENTIFIER>" + moXmlNode_BSEHeader["ToClientId"].InnerText;
                    //
                    // Corporate Action
                    //
                    XmlNodeList moXmlNodeList_CA = null;
                    XmlNode moXmlNode_CA = null;
                    moXmlNodeList_CA = moXmlNode_OMG.SelectNodes("./CorporateAction");
                    foreach (XmlNode xmlNode_CA in moXmlNodeList_CA)
                    {
                        moXmlNode_CA = xmlNode_CA;
                        string mcLastRepletionDate = null;
                        // ExDate is read once per CorporateAction and reused for each of its
                        // Changes.
                        mcLastRepletionDate = "<INSTRUMENTIDENTIFIER>" + moXmlNode_CA["ExDate"].InnerText;
                        //
                        // Change
                        //
                        XmlNodeList moXmlNodeList_CHG = null;
                        XmlNode moXmlNode_CHG = null;
                        moXmlNodeList_CHG = moXmlNode_CA.SelectNodes("./Change");
                        foreach (XmlNode xmlNode_CHG in moXmlNodeList_CHG)
                        {
                            moXmlNode_CHG = xmlNode_CHG;
                            String mcCPCode = "";
                            mcCPCode += mcFromBrokerCode;
                            mcCPCode += mcToClientId;
                            // Fields go in the order broker code, client id, terminal, trader, ex
                            // date, transaction date, two bare FROMTRADERID tokens, transaction
                            // code. Each field after the first is preceded by a separator.
                            mcCPCode = mcCPCode + "<INSTRUMENTIDENTIFIER>" + moXmlNode_CHG["TerminalNumber"].InnerText;
                            mcCPCode = mcCPCode + "<INSTRUMENTIDENTIFIER>" + moXmlNode_CHG["FromTraderId"].InnerText;
                            mcCPCode += mcLastRepletionDate;
                            mcCPCode = mcCPCode + "<INSTRUMENTIDENTIFIER>" + mcTranDate_BSE;
                            mcCPCode += "<FROMTRADERID>";
                            mcCPCode += "<FROMTRADERID>";
                            mcCPCode = mcCPCode + "<INSTRUMENTIDENTIFIER>" + moXmlNode_CHG["TransactionCode"].InnerText;
                            XmlNode moXmlNode_ChangeBody = moXmlNode_CHG.SelectSingleNode("./ChangeBody");
                            mcCPCode += "<INSTRUMENTIDENTIFIER>";
                            // Index 0 is visited but never appended. With three ChangeBody
                            // children, items 1 and 2 are each added followed by a separator, and
                            // a single child adds nothing. A missing ChangeBody throws on
                            // ChildNodes.
                            for (int liIdx = 0; liIdx <= moXmlNode_ChangeBody.ChildNodes.Count - 1; liIdx++)
                            {
                                if (liIdx > 0)
                                {
                                    mcCPCode = mcCPCode + moXmlNode_ChangeBody.ChildNodes.Item(liIdx).InnerXml + "<INSTRUMENTIDENTIFIER>";
                                }
                            }
                            mcCPCode += "<CHANGEBODY>";
                            //
                            // ToClientName
                            //
                            XmlNodeList moXmlNodeList_OMInboxGFN = null;
                            XmlNode moXmlNode_OMInboxGFN = null;
                            // The inbox is searched over the whole document for every Change, not
                            // just within the current notification.
                            moXmlNodeList_OMInboxGFN = moXmlDocument_BSE.SelectNodes("/xmlmsg/data/BSEOrderIntegration/OrderManagementInbox/GeneralFileName");
                            foreach (XmlNode xmlNode_OMInboxGFN in moXmlNodeList_OMInboxGFN)
                            {
                                moXmlNode_OMInboxGFN = xmlNode_OMInboxGFN;
                                // Both sides are trimmed, and the first GeneralFileName whose
                                // ToClientId matches wins because of the break. When nothing
                                // matches, no name field is added and the line goes straight on to
                                // CorporateRecDate.
                                if (mcToClientId.Trim() == ("<INSTRUMENTIDENTIFIER>" + moXmlNode_OMInboxGFN["ToClientId"].InnerText.Trim()))
                                {
                                    // Takes the third child of OMInboxGFNBody; a body with fewer
                                    // than three children throws and ends processing.
                                    mcCPCode = mcCPCode + moXmlNode_OMInboxGFN["OMInboxGFNBody"].ChildNodes.Item(2).InnerText + "<INSTRUMENTIDENTIFIER>";
                                    break;
                                }
                            }
                            //
                            // COrporateRecDate
                            //
                            mcCPCode = mcCPCode + moXmlNode_CA["CorporateRecDate"].InnerText + "<INSTRUMENTIDENTIFIER>";
                            moOOPPFThread_BSE_StreamWriter.WriteLine(mcCPCode);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                int iLineNumber = 0;
                StackTrace st = new StackTrace(e, true);
                iLineNumber = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // The end marker is written even after a failure, so a reader always sees a
                // terminating line.
                moOOPPFThread_BSE_StreamWriter.WriteLine("<INSTRUMENTIDENTIFIER>");
                moOOPPFThread_BSE_StreamWriter.Close();
                // The event is signalled after the end marker is written and the writer closed,
                // on failure too, so a waiter is not blocked.
                _doneEvent[1].Set();
            }
        }

        /// <summary>
        /// lcCPCode is declared outside the loops and holds the bare ToClientId, which the log
        /// entry below uses.
        /// </summary>
        public void CCDEFThread_BSE()
        {
            string lcCPCode = string.Empty;
            try
            {
                //major tags
                XmlNodeList moXmlNodeList_OMT = null;

                moXmlNodeList_OMT = moXmlDocument_BSE.SelectNodes("/xmlmsg/data/BSEOrderIntegration/OrderManagementConfirmation");
                foreach (XmlNode xmlNode_OMT in moXmlNodeList_OMT)
                {
                    XmlNodeList moXmlNodeList_OMTBody = null;
                    XmlNode moXmlNode_OMTBody = null;
                    moXmlNodeList_OMTBody = xmlNode_OMT.SelectNodes("./OrderManagementConfirmationBody");
                    foreach (XmlNode xmlNode_OMTBody in moXmlNodeList_OMTBody)
                    {
                        moXmlNode_OMTBody = xmlNode_OMTBody;
                        string lcCPCode_Temp = "";
                        // This copy has no separator prefix, unlike the value added to
                        // lcCPCode_Temp two lines further on.
                        lcCPCode = moXmlNode_OMTBody["ToClientId"].InnerText;
                        lcCPCode_Temp += moXmlNode_OMTBody["FromBrokerCode"].InnerText;
                        lcCPCode_Temp = lcCPCode_Temp + "<INSTRUMENTIDENTIFIER>" + moXmlNode_OMTBody["ToClientId"].InnerText;
                        // Error is looked up on the confirmation, not on the body, so every body
                        // of one confirmation gets the same ErrorCode. A missing Error node throws
                        // and stops all remaining output.
                        XmlNode moXmlNode_Error = xmlNode_OMT.SelectSingleNode("./Error");
                        lcCPCode_Temp = lcCPCode_Temp + "<INSTRUMENTIDENTIFIER>" + moXmlNode_Error["ErrorCode"].InnerText;
                        try
                        {
                            // If ErrorMessage or its ErrorCode child is absent, the lookup throws.
                            // The catch then adds an empty ERRORMESSAGE field and logs the client
                            // id. When it is present with value E, the line ends with ERRORMESSAGE
                            // followed by E.
                            moXmlNode_Error = xmlNode_OMT.SelectSingleNode("./ErrorMessage");
                            lcCPCode_Temp += String.Format("<ERRORMESSAGE>{0}", moXmlNode_Error["ErrorCode"].InnerText);
                        }
                        catch (Exception)
                        {
                            lcCPCode_Temp += "<ERRORMESSAGE>";
                            try
                            {
                                // The lock serialises appends to the shared daily log file among
                                // threads that take lockObject.
                                lock (lockObject)
                                {
                                    StreamWriter oCCDEFThread_StreamWriter = null;
                                    // The file name is the download path plus DateTime.Today as
                                    // yyyyMMdd, with ".TXT" added. Failures while logging are
                                    // swallowed so the record is still written.
                                    string lcLogFile = String.Format("{0}{1:yyyyMMdd}.TXT", bllBase.getDownloadPath("", false), System.DateTime.Today);
                                    oCCDEFThread_StreamWriter = new System.IO.StreamWriter(lcLogFile, true);
                                    oCCDEFThread_StreamWriter.WriteLine("BSEAddon-PhysicalDemat-BSEImpl-CCDEFThread-" + lcCPCode);
                                    oCCDEFThread_StreamWriter.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // One line is written per body whether the ERRORMESSAGE field was filled
                        // or left empty.
                        moCCDEFThread_BSE_StreamWriter.WriteLine(lcCPCode_Temp);
                    }
                }
            }
            catch (Exception e)
            {
                int iLineNumber = 0;
                StackTrace st = new StackTrace(e, true);
                iLineNumber = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // As in OOPPFThread_BSE, the marker, the close and then slot 2 are done in this
                // order even after an exception, so a waiter sees a complete, closed file.
                moCCDEFThread_BSE_StreamWriter.WriteLine("<INSTRUMENTIDENTIFIER>");
                moCCDEFThread_BSE_StreamWriter.Close();
                //
                //Signale Done For Reply.
                //
                _doneEvent[2].Set();
            }
        }
    }
}
