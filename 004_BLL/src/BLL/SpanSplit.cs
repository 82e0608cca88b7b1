/*
 * Converts SPAN-style XML documents into apostrophe-delimited text files, and GunZip can first
 * expand a gzip archive into a sibling file. Before any NSE conversion runs, the caller must load
 * moXmlDocument_NSE, set mcTranDate_NSE, open the matching StreamWriter and fill _doneEvent. Each
 * conversion walks the document with XPath and writes one line per matching node. In its finally
 * block it appends a lone apostrophe line, closes its writer and sets its own event, so a caller
 * waiting on _doneEvent learns when every output file is complete. Appends to the daily error
 * files are serialized through lockObject.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace BLL
{
    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// Parsed source documents, one per suffix. The NSE conversions below read only
        /// moXmlDocument_NSE and call SelectNodes on it directly.
        /// </summary>
        public XmlDocument moXmlDocument_NSE;
        public XmlDocument moXmlDocument_NCDX;
        public XmlDocument moXmlDocument_MCX;
        public XmlDocument moXmlDocument_MCXC;
        public XmlDocument moXmlDocument_NSEC;
        public XmlDocument moXmlDocument_BSE;
        public XmlDocument moXmlDocument_MCXD;
        /// <summary>
        /// Each NSE conversion sets a fixed index of this array, so it must hold at least three
        /// events before those methods run.
        /// </summary>
        public ManualResetEvent[] _doneEvent;
        /// <summary>
        /// The trade date text is inserted verbatim after an apostrophe into every FUTPF and OOPPF
        /// line for the same suffix.
        /// </summary>
        public string mcTranDate_NSE;
        public string mcFutpfThread_NSE;
        public string mcOoppfThread_NSE;
        public string mcCcdefThread_NSE;
        public string mcSpreadThread_NSE;
        public string mcTranDate_NCDX;
        public string mcFutpfThread_NCDX;
        public string mcOoppfThread_NCDX;
        public string mcCcdefThread_NCDX;
        public string mcSpreadThread_NCDX;
        public string mcTranDate_MCX;
        public string mcFutpfThread_MCX;
        public string mcOoppfThread_MCX;
        public string mcCcdefThread_MCX;
        public string mcSpreadThread_MCX;
        public string mcSpreadThread_New_MCX;
        public string mcTranDate_MCXC;
        public string mcFutpfThread_MCXC;
        public string mcOoppfThread_MCXC;
        public string mcCcdefThread_MCXC;
        public string mcSpreadThread_MCXC;
        public string mcTranDate_NSEC;
        public string mcFutpfThread_NSEC;
        public string mcOoppfThread_NSEC;
        public string mcCcdefThread_NSEC;
        public string mcSpreadThread_NSEC;
        public string mcTranDate_BSE;
        public string mcFutpfThread_BSE;
        public string mcOoppfThread_BSE;
        public string mcCcdefThread_BSE;
        public string mcSpreadThread_BSE;
        public string mcTranDate_MCXD;
        public string mcFutpfThread_MCXD;
        public string mcOoppfThread_MCXD;
        public string mcCcdefThread_MCXD;
        public string mcSpreadThread_MCXD;
        /// <summary>
        /// Output writers, one per conversion and suffix. Each conversion closes its writer in its
        /// finally block, so a writer can serve only one run.
        /// </summary>
        public StreamWriter moFUTPFThread_NSE_StreamWriter;
        public StreamWriter moOOPPFThread_NSE_StreamWriter;
        public StreamWriter moCCDEFThread_NSE_StreamWriter;
        public StreamWriter moSpreadThread_NSE_StreamWriter;
        public StreamWriter moFUTPFThread_NCDX_StreamWriter;
        public StreamWriter moOOPPFThread_NCDX_StreamWriter;
        public StreamWriter moCCDEFThread_NCDX_StreamWriter;
        public StreamWriter moSpreadThread_NCDX_StreamWriter;
        public StreamWriter moFUTPFThread_MCX_StreamWriter;
        public StreamWriter moOOPPFThread_MCX_StreamWriter;
        public StreamWriter moCCDEFThread_MCX_StreamWriter;
        public StreamWriter moSpreadThread_MCX_StreamWriter;
        public StreamWriter moSpreadThread_New_MCX_StreamWriter;
        public StreamWriter moFUTPFThread_MCXC_StreamWriter;
        public StreamWriter moOOPPFThread_MCXC_StreamWriter;
        public StreamWriter moCCDEFThread_MCXC_StreamWriter;
        public StreamWriter moSpreadThread_MCXC_StreamWriter;
        public StreamWriter moFUTPFThread_NSEC_StreamWriter;
        public StreamWriter moOOPPFThread_NSEC_StreamWriter;
        public StreamWriter moCCDEFThread_NSEC_StreamWriter;
        public StreamWriter moSpreadThread_NSEC_StreamWriter;
        public StreamWriter moFUTPFThread_BSE_StreamWriter;
        public StreamWriter moOOPPFThread_BSE_StreamWriter;
        public StreamWriter moCCDEFThread_BSE_StreamWriter;
        public StreamWriter moSpreadThread_BSE_StreamWriter;
        public StreamWriter moFUTPFThread_MCXD_StreamWriter;
        public StreamWriter moOOPPFThread_MCXD_StreamWriter;
        public StreamWriter moCCDEFThread_MCXD_StreamWriter;
        public StreamWriter moSpreadThread_MCXD_StreamWriter;
        /// <summary>
        /// Guards the shared daily error files, so conversions on this instance that fail together
        /// append whole lines instead of clashing on the same file.
        /// </summary>
        private object lockObject = new object();

        public SpanSplit()
        {
        }

        /// <summary>
        /// Decompresses a gzip file into a sibling path and returns that path. For example,
        /// span.xml.gz gives span.xml.
        /// </summary>
        public string GunZip(FileInfo p_FileInfo)
        {
            using (FileStream fs = p_FileInfo.OpenRead())
            {
                string _fileName = p_FileInfo.FullName;
                // Only the last extension is stripped. If the name has no extension, the output
                // path equals the input path.
                string _newFileName = _fileName.Remove(_fileName.Length - p_FileInfo.Extension.Length);

                // File.Create replaces any existing file at the target path.
                using (FileStream _decompressedFileStream = File.Create(_newFileName))
                {
                    using (System.IO.Compression.GZipStream _decompressionStream = new System.IO.Compression.GZipStream(fs, System.IO.Compression.CompressionMode.Decompress))
                    {
                        byte[] _buffer = new byte[2048];
                        int _byteCount = 0;

                        // Copies in 2048-byte chunks until Read returns 0. The final Write of zero
                        // bytes does nothing.
                        do
                        {
                            _byteCount = _decompressionStream.Read(_buffer, 0, _buffer.Length);
                            _decompressedFileStream.Write(_buffer, 0, _byteCount);
                        } while (_byteCount != 0);
                        _decompressedFileStream.Close();
                        return _newFileName;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one line per BHAV_TASK under each TASK. With MARKET_TYPE N, SEGMENT_CD FO,
        /// INSTRUMENT_CD X, trade date D, data children a, b, c, TOM_IDT_NUM 1 and SETT_PRICE 2,
        /// the line is N'FO,,'X'D,,,'b'c',1'2'.
        /// </summary>
        public void FUTPFThread_NSE()
        {
            try
            {
                XmlNodeList _oTASKNodeList = null;
                XmlNode _oXmlTASKElement = null;
                _oTASKNodeList = moXmlDocument_NSE.SelectNodes("/CONTRACT/TASKS/TASK");
                foreach (XmlNode _oTASKNode in _oTASKNodeList)
                {
                    _oXmlTASKElement = _oTASKNode;
                    XmlNode _oTASKNodeForMembers = null;
                    String _scSegmentSeries = null;
                    String _scSegmentCdAndSeries = null;
                    _oTASKNodeForMembers = _oXmlTASKElement.SelectSingleNode("TASK_DATA");
                    // The XmlNode string indexer returns null for a missing child. The resulting
                    // exception jumps to the catch, and no further lines are written for this run.
                    _scSegmentSeries = _oTASKNodeForMembers["TASK_DATA.MARKET_TYPE"].InnerText;
                    // Market type and segment code are read once per TASK and repeated on every
                    // line built from that TASK's BHAV_TASK children.
                    _scSegmentCdAndSeries = "'" + _oTASKNodeForMembers["TASK_DATA.SEGMENT_CD"].InnerText;
                    XmlNodeList _oBHAVANodeList = null;
                    XmlNode _oXmlBHAVAElement = null;
                    _oBHAVANodeList = _oXmlTASKElement.SelectNodes("BHAV_TASK");
                    foreach (XmlNode _oBHAVANode in _oBHAVANodeList)
                    {
                        _oXmlBHAVAElement = _oBHAVANode;
                        String _scOutputLine;
                        _scOutputLine = "";
                        _scOutputLine += _scSegmentSeries;
                        _scOutputLine += _scSegmentCdAndSeries;
                        _scOutputLine += ",";
                        _scOutputLine += ",";
                        _scOutputLine += "'" + _oXmlBHAVAElement["BHAV_TASK.INSTRUMENT_CD"].InnerText;
                        _scOutputLine += "'" + mcTranDate_NSE;
                        _scOutputLine += ",";
                        _scOutputLine += ",";
                        _scOutputLine += ",";
                        XmlNode _oXmlSubElementNode = _oXmlBHAVAElement.SelectSingleNode("BHAV_TASK_DATA");
                        _scOutputLine += "'";
                        // Skips the first child of BHAV_TASK_DATA. Every later child is written as
                        // its inner XML followed by an apostrophe.
                        for (int _lnAttrCnt = 0; _lnAttrCnt <= _oXmlSubElementNode.ChildNodes.Count - 1; _lnAttrCnt++)
                        {
                            if (_lnAttrCnt != 0)
                            {
                                _scOutputLine += _oXmlSubElementNode.ChildNodes.Item(_lnAttrCnt).InnerXml + "'";
                            }
                        }
                        _scOutputLine += ",";
                        _scOutputLine += _oXmlBHAVAElement["BHAV_TASK.TOM_IDT_NUM"].InnerText + "'";
                        _scOutputLine += _oXmlBHAVAElement["BHAV_TASK.SETT_PRICE"].InnerText + "'";
                        moFUTPFThread_NSE_StreamWriter.WriteLine(_scOutputLine);
                    }
                }
            }
            catch (Exception e)
            {
                int lineNumber = 0;
                StackTrace st = new StackTrace(e, true);
                lineNumber = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // The lone apostrophe line closes the file, and it is written even after a
                // failure. Readers of the output therefore always see the same last line.
                moFUTPFThread_NSE_StreamWriter.WriteLine("'");
                moFUTPFThread_NSE_StreamWriter.Close();
                // Each conversion owns one slot of _doneEvent: FUTPF uses 0, OOPPF uses 1 and
                // CCDEF uses 2. The slot is set only once the file is closed, on success and
                // failure alike, so a waiting caller never reads an unfinished file.
                _doneEvent[0].Set();
            }
        }

        /// <summary>
        /// Writes one line per BPGRP_TASK under each BHAV_TASK. The line holds market type, segment
        /// code, the group's instrument code and expiry date, the parent BHAV_TASK instrument code,
        /// the trade date, BPRICE_VALUE, the group data children after the first, an optional
        /// matched value and the parent settlement price.
        /// </summary>
        public void OOPPFThread_NSE()
        {
            try
            {
                XmlNodeList _oTASKNodeList = null;
                XmlNode _oXmlTASKElement = null;
                _oTASKNodeList = moXmlDocument_NSE.SelectNodes("/CONTRACT/TASKS/TASK");
                foreach (XmlNode _oTASKNode in _oTASKNodeList)
                {
                    _oXmlTASKElement = _oTASKNode;
                    XmlNode _oTASKNodeForMembers = null;
                    String _scSegmentSeries = null;
                    String _scSegmentCdAndSeries = null;
                    _oTASKNodeForMembers = _oXmlTASKElement.SelectSingleNode("TASK_DATA");
                    _scSegmentSeries = _oTASKNodeForMembers["TASK_DATA.MARKET_TYPE"].InnerText;
                    _scSegmentCdAndSeries = "'" + _oTASKNodeForMembers["TASK_DATA.SEGMENT_CD"].InnerText;
                    XmlNodeList _oBHAVANodeList = null;
                    XmlNode _oXmlBHAVAElement = null;
                    _oBHAVANodeList = _oXmlTASKElement.SelectNodes("BHAV_TASK");
                    foreach (XmlNode _oBHAVANode in _oBHAVANodeList)
                    {
                        _oXmlBHAVAElement = _oBHAVANode;
                        String _scOutputLine;
                        // This prefix holds the parent BHAV_TASK instrument code. It is built once
                        // and reused for every BPGRP_TASK child of that BHAV_TASK.
                        _scOutputLine = "'" + _oXmlBHAVAElement["BHAV_TASK.INSTRUMENT_CD"].InnerText;
                        XmlNodeList _oBHAVANodeList1 = null;
                        XmlNode _oXmlBHAVAElement1 = null;
                        _oBHAVANodeList1 = _oXmlBHAVAElement.SelectNodes("BPGRP_TASK");
                        foreach (XmlNode _oBHAVANode1 in _oBHAVANodeList1)
                        {
                            _oXmlBHAVAElement1 = _oBHAVANode1;
                            String _scOutputLine1;
                            _scOutputLine1 = "";
                            _scOutputLine1 += _scSegmentSeries;
                            _scOutputLine1 += _scSegmentCdAndSeries;
                            _scOutputLine1 = _scOutputLine1 + "'" + _oXmlBHAVAElement1["BPGRP_TASK.INSTRUMENT_CD"].InnerText;
                            _scOutputLine1 = _scOutputLine1 + "'" + _oXmlBHAVAElement1["BPGRP_TASK.EXPIRY_DATE"].InnerText;
                            // Placed after the group's expiry date, so the group instrument code
                            // comes before the parent instrument code on the line.
                            _scOutputLine1 += _scOutputLine;
                            _scOutputLine1 = _scOutputLine1 + "'" + mcTranDate_NSE;
                            _scOutputLine1 += ",";
                            _scOutputLine1 += ",";
                            _scOutputLine1 = _scOutputLine1 + "'" + _oXmlBHAVAElement1["BPGRP_TASK.BPRICE_VALUE"].InnerText;
                            XmlNode _oXmlSubElementNode = _oXmlBHAVAElement1.SelectSingleNode("BPGRP_TASK_DATA");
                            _scOutputLine1 += "'";
                            for (int _lnAttrCnt = 0; _lnAttrCnt <= _oXmlSubElementNode.ChildNodes.Count - 1; _lnAttrCnt++)
                            {
                                if (_lnAttrCnt != 0)
                                {
                                    _scOutputLine1 += _oXmlSubElementNode.ChildNodes.Item(_lnAttrCnt).InnerXml + "'";
                                }
                            }
                            _scOutputLine1 += ",";
                            XmlNodeList _oTASKNodeList1 = null;
                            // Rescans every BHAV_TASK in the whole document for each BPGRP_TASK
                            // line, so the work grows with the number of groups times the number
                            // of BHAV_TASK nodes.
                            _oTASKNodeList1 = moXmlDocument_NSE.SelectNodes("/CONTRACT/TASKS/TASK/BHAV_TASK");
                            foreach (XmlNode _oNode1 in _oTASKNodeList1)
                            {
                                // Matches a BHAV_TASK whose INSTRUMENT_CD equals this TASK's
                                // SEGMENT_CD, comparing both sides with an apostrophe prefix after
                                // Trim. Only the first match is used because of the break.
                                if (_scSegmentCdAndSeries.Trim() == "'" + _oNode1["BHAV_TASK.INSTRUMENT_CD"].InnerText.Trim())
                                {
                                    // Takes the inner text of the third child, at index 2, of the
                                    // matched BHAV_TASK_DATA. If no BHAV_TASK matches, nothing is
                                    // appended, and the settlement price follows the comma
                                    // directly.
                                    _scOutputLine1 += _oNode1["BHAV_TASK_DATA"].ChildNodes.Item(2).InnerText + "'";
                                    break;
                                }
                            }
                            _scOutputLine1 += _oXmlBHAVAElement["BHAV_TASK.SETT_PRICE"].InnerText + "'";
                            moOOPPFThread_NSE_StreamWriter.WriteLine(_scOutputLine1);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure, records a fixed message without details in BHAVError_ followed
                // by the date as yyyyMMdd under the download path. Lines already written remain in
                // the output file.
                try
                {
                    lock (lockObject)
                    {
                        StreamWriter loErrorWriter = null;
                        String lcFileToRecord = String.Format(@"{0}/BHAVError_{1:yyyyMMdd}.txt", bllBase.getDownloadPath("", false), System.DateTime.Today);
                        loErrorWriter = new StreamWriter(@lcFileToRecord, true);
                        loErrorWriter.WriteLine("Data Corrept OR null");
                        loErrorWriter.Close();
                    }
                }
                catch (Exception) { }
            }
            finally
            {
                moOOPPFThread_NSE_StreamWriter.WriteLine("'");
                moOOPPFThread_NSE_StreamWriter.Close();
                _doneEvent[1].Set();
            }
        }

        /// <summary>
        /// Writes one line per METADATA under each INSTRUMENT_DATA found anywhere in the document.
        /// With INSTRUMENT_NAME N1, SYMBOL S, SPD code A and in-process code B the line is
        /// N1'S'A,'B'. Without INPROCESS_INSTRUMENT_DATA it is N1'S'A,''.
        /// </summary>
        public void CCDEFThread_NSE()
        {
            // Declared outside the try so the inner catch can log the symbol of the instrument
            // being processed.
            string lsSymbol = String.Empty;
            try
            {
                XmlNodeList _oTASKNodeList = null;
                _oTASKNodeList = moXmlDocument_NSE.SelectNodes(@"//INSTRUMENT_DATA");
                foreach (XmlNode _oTASKNode in _oTASKNodeList)
                {
                    XmlNodeList _oINSTNodeList = null;
                    XmlNode _oXmlINSTElement = null;
                    _oINSTNodeList = _oTASKNode.SelectNodes("METADATA");
                    foreach (XmlNode _oINSTNode in _oINSTNodeList)
                    {
                        _oXmlINSTElement = _oINSTNode;
                        String _scOutputLine;
                        _scOutputLine = "";
                        lsSymbol = _oXmlINSTElement["SYMBOL"].InnerText;
                        _scOutputLine += _oXmlINSTElement["INSTRUMENT_NAME"].InnerText;
                        _scOutputLine += "'" + _oXmlINSTElement["SYMBOL"].InnerText;
                        // The SPD and in-process codes come from the INSTRUMENT_DATA node, not
                        // from METADATA. If one INSTRUMENT_DATA has several METADATA children,
                        // they all share these codes.
                        XmlNode _oXmlSubElementNode = _oTASKNode.SelectSingleNode("SPD_INSTRUMENT_DATA");
                        // A missing SPD_INSTRUMENT_DATA node is not handled locally. It ends the
                        // whole conversion through the outer catch.
                        _scOutputLine += "'" + _oXmlSubElementNode["INSTRUMENT_CD"].InnerText;
                        // Only the in-process code is optional. Its absence makes SelectSingleNode
                        // return null, the indexer access then throws, and the catch writes an
                        // empty quoted field instead.
                        try
                        {
                            _oXmlSubElementNode = _oTASKNode.SelectSingleNode("INPROCESS_INSTRUMENT_DATA");
                            _scOutputLine += string.Format(",'{0}'", _oXmlSubElementNode["INSTRUMENT_CD"].InnerText);
                        }
                        catch (Exception exr)
                        {
                            _scOutputLine += ",''";
                            try
                            {
                                // Appends the fixed message plus the symbol to INSTRUMENTError_
                                // followed by the date as yyyyMMdd, then continues with the same
                                // line. One missing code therefore does not stop the file.
                                lock (lockObject)
                                {
                                    StreamWriter loErrorWriter = null;
                                    String lcFileToRecord = String.Format(@"{0}/INSTRUMENTError_{1:yyyyMMdd}.txt", bllBase.getDownloadPath("", false), System.DateTime.Today);
                                    loErrorWriter = new StreamWriter(@lcFileToRecord, true);
                                    loErrorWriter.WriteLine("Data Corrept OR null" + lsSymbol);
                                    loErrorWriter.Close();
                                }
                            }
                            catch (Exception eFile) { }
                        }
                        moCCDEFThread_NSE_StreamWriter.WriteLine(_scOutputLine);
                    }
                }
            }
            catch (Exception e)
            {
                int lineNumber = 0;
                StackTrace st = new StackTrace(e, true);
                lineNumber = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                // Same end marker, close and signal as the other conversions, here on slot 2.
                moCCDEFThread_NSE_StreamWriter.WriteLine("'");
                moCCDEFThread_NSE_StreamWriter.Close();
                _doneEvent[2].Set();
            }
        }
    }
}
