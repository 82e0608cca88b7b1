/*
 * Two thread bodies turn parts of the shared XML document moXmlDocument_NSEC into dash-separated
 * text rows, and each writes to its own stream writer. The first walks OOPF, then OFT, then OFD
 * nodes, and builds one row per OFD from fields of its parent nodes, the transaction date, OFR
 * children and a matching emf element. The second walks CCD and COF nodes, writing one short row
 * per COF. Each ends its output with a "-" line, closes its writer and sets its own slot in
 * _doneEvent. The document, the date and both writers must therefore be ready before either runs,
 * and neither writer can be used again afterwards.
 */
using System;
using System.Web;
using System.Xml;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;
using Model;
using DAL;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// Fields are joined by "-". With key K, status S, OFD fields J and L, OFT key F, date D,
        /// OFD field I, OFR children [x,y,z], emf value E and OFT field H, the row is
        /// "K-S-J-L-F-D---I-y-z--E-H-".
        /// </summary>
        public void OOPPFThread_NSEC()
        {
            try
            {
                XmlNodeList moOOPFNodes;
                XmlNode moOOPPFNode;

                moOOPFNodes = moXmlDocument_NSEC.SelectNodes("/CTOP/OOPF");
                foreach (XmlNode moOOPPFNode_loopVariable in moOOPFNodes)
                {
                    moOOPPFNode = moOOPPFNode_loopVariable;
                    XmlNode PMFNode;
                    string pmfKey = null;
                    string pmfStatus = null;
                    PMFNode = moOOPPFNode.SelectSingleNode("PMF");
                    pmfKey = PMFNode["OIIS01"].InnerText;
                    // The status keeps its leading "-" so it can be appended as it is, and so the
                    // check against "-" plus each emf status can compare like with like.
                    pmfStatus = "-" + PMFNode["OIKA02"].InnerText;
                    XmlNodeList OFTNodes = null;
                    XmlNode OFTNode = null;
                    OFTNodes = moOOPPFNode.SelectNodes("OFT");
                    foreach (XmlNode OFTNode_loopVariable in OFTNodes)
                    {
                        OFTNode = OFTNode_loopVariable;
                        string oftKey = null;
                        oftKey = "-" + OFTNode["OIJF01"].InnerText;
                        XmlNodeList OFDNodes;
                        XmlNode OFDNode = null;
                        OFDNodes = OFTNode.SelectNodes("OFD");
                        foreach (XmlNode OFDNode_loopVariable in OFDNodes)
                        {
                            OFDNode = OFDNode_loopVariable;
                            string ffField;
                            ffField = "";
                            ffField += pmfKey;
                            ffField += pmfStatus;
                            ffField = ffField + "-" + OFDNode["OIJJ01"].InnerText;
                            ffField = ffField + "-" + OFDNode["OIJK02"].InnerText;
                            ffField += oftKey;
                            ffField = ffField + "-" + mcTranDate_NSEC;
                            ffField += "-";
                            ffField += "-";
                            ffField = ffField + "-" + OFDNode["OIJI02"].InnerText;
                            XmlNode OFRNode = null;
                            // If an OFD has no OFR child, reading ChildNodes throws and ends the
                            // whole pass in the catch.
                            OFRNode = OFDNode.SelectSingleNode("OFR");
                            ffField += "-";
                            Int32 loopIntVariable;

                            loopIntVariable = 0;
                            // The loop steps through indexes 0 to Count-1 but skips index 0, so
                            // only the second and later children are appended, each followed by
                            // "-". A single child adds nothing.
                            while (!(loopIntVariable > OFRNode.ChildNodes.Count - 1))
                            {
                                if (loopIntVariable > 0)
                                {
                                    ffField = ffField + OFRNode.ChildNodes.Item(loopIntVariable).InnerXml + "-";
                                }
                                loopIntVariable += 1;
                            }
                            ffField += "-";

                            dynamic emfNodes = null;
                            // For every row the emf list is selected again. The first emf whose
                            // trimmed status matches, case-sensitively, adds the third child of
                            // its OIOA. If none matches, the field and its "-" are left out, which
                            // shifts the fields after it.
                            emfNodes = moXmlDocument_NSEC.SelectNodes("/CTOP/emf");
                            foreach (XmlNode dynemfNode in emfNodes)
                            {
                                if (string.Compare(pmfStatus.Trim(), "-" + dynemfNode["OIKA02"].InnerText.Trim(), false) == 0)
                                {
                                    ffField = ffField + dynemfNode["OIOA"].ChildNodes.Item(2).InnerText + "-";
                                    break;
                                }
                            }
                            ffField = ffField + OFTNode["OIJH03"].InnerText + "-";
                            moOOPPFThread_NSEC_StreamWriter.WriteLine(ffField);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // The rows written before the failure stay in the file.
                Int32 LineNo = 0;
                StackTrace stackTrace = new StackTrace(Ex, true);
                LineNo = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // The closing "-" line is written even after a failure, so a partial file still
                // ends with it.
                moOOPPFThread_NSEC_StreamWriter.WriteLine("-");
                moOOPPFThread_NSEC_StreamWriter.Close();
                // The completion event is set once the file is closed, on failure too, so a
                // thread waiting on all events is never left blocked nor reads an open file.
                _doneEvent[1].Set();
            }
        }

        /// <summary>
        /// Each row holds the COF's OIIS01 and OIKA02 and the CCD's CMF OIJF01, followed by
        /// ".000-". For example, A, B and C give "A-B-C.000-".
        /// </summary>
        public void CCDEFThread_NSEC()
        {
            try
            {
                XmlNodeList moCCDNodes;
                XmlNode moCCDNode;

                moCCDNodes = moXmlDocument_NSEC.SelectNodes("/CTOP/CCD");
                foreach (XmlNode moCCDNode_loopVariable in moCCDNodes)
                {
                    moCCDNode = moCCDNode_loopVariable;
                    dynamic COFNodes;
                    dynamic CMFNode;
                    COFNodes = moCCDNode.SelectNodes("COF");
                    foreach (XmlNode COFNode in COFNodes)
                    {
                        string ffField;
                        ffField = "";
                        ffField += COFNode["OIIS01"].InnerText;
                        ffField = ffField + "-" + COFNode["OIKA02"].InnerText;
                        // CMF is looked up again for each COF, so every row from one CCD shares
                        // the same third field. A CCD without CMF throws here and ends the pass.
                        CMFNode = moCCDNode.SelectSingleNode("CMF");
                        ffField += "-" + CMFNode["OIJF01"].InnerText;
                        ffField += ".000-";
                        moCCDEFThread_NSEC_StreamWriter.WriteLine(ffField);
                    }
                }
            }
            catch (Exception Ex)
            {
                Int32 LineNo = 0;
                dynamic stackTrace = new StackTrace(Ex, true);
                LineNo = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                moCCDEFThread_NSEC_StreamWriter.WriteLine("-");
                moCCDEFThread_NSEC_StreamWriter.Close();
                // This thread sets slot 2, while the OOPF thread sets slot 1. Slot 2 is set only
                // after the writer is closed.
                _doneEvent[2].Set();
            }
        }
    }
}
