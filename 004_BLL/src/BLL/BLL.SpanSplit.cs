/*
 * Two worker methods each turn records from an XML document into delimited text lines written to
 * their own StreamWriter. Each selects record nodes with XPath expressions taken from StringTable
 * and builds one string per record from node texts joined by the string at entry 34794. At the end
 * each writes a closing line, closes its writer and sets its slot in _doneEvent, whether or not
 * processing failed. The XML document, writer and _doneEvent array each method uses must already
 * be set up before it runs.
 */
namespace BLL
{
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using Microsoft.CSharp.RuntimeBinder;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using DAL;
    using Reports;

    using Microsoft.VisualBasic;

    public partial class SpanSplit : BllDisposable
    {
        /// <summary>
        /// Writes at most one line per matched node. With two entries whose fields are A1/B1 and
        /// B2, a header value H and a trailer T, and S standing for the separator, the line is A1 S
        /// H S B1 S B2 S T S.
        /// </summary>
        public void SpreadThread_BSE()
        {
            try
            {
                XmlNodeList list = null;
                list = this.moXmlDocument_BSE.SelectNodes(StringTable.GetString(721208));
                foreach (XmlNode current in list)
                {
                    dynamic item = null;
                    dynamic node = null;
                    item = current.SelectNodes(StringTable.GetString(721303));
                    string str = string.Empty;
                    foreach (XmlNode entry in item)
                    {
                        // The first entry's extra field and the header value from the single node
                        // under current are added only while str is still empty, so they appear
                        // once and at the front.
                        if (string.IsNullOrEmpty(str))
                        {
                            str = str + entry[StringTable.GetString(721312)].InnerText;
                            node = current.SelectSingleNode(StringTable.GetString(721317));
                            str += StringTable.GetString(34794) + node[StringTable.GetString(721144)].InnerText;
                        }
                        str = str + StringTable.GetString(34794) + entry[StringTable.GetString(720665)].InnerText;
                    }
                    // Nodes with no matched entries produce no line, and their trailing field is
                    // never read.
                    if (!string.IsNullOrEmpty(str))
                    {
                        str = str + StringTable.GetString(34794) + current[StringTable.GetString(721345)].InnerText;
                        str = str + StringTable.GetString(34794);
                        this.moSpreadThread_BSE_StreamWriter.WriteLine(str);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception ends processing of the remaining nodes. It is caught here and not
                // rethrown, so the caller gets no error, only a shorter output.
                int lineNumber = 0;
                dynamic trace = new StackTrace(exception, true);
                // In an exception's stack trace, the last frame is the outermost one, which is
                // this method. lineNumber therefore holds the line in this method where the failing call
                // began.
                lineNumber = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                try
                {
                    // An extra line holding just the separator string is written before the writer
                    // closes, on both the success and failure paths.
                    this.moSpreadThread_BSE_StreamWriter.WriteLine(StringTable.GetString(34794));
                    this.moSpreadThread_BSE_StreamWriter.Close();
                }
                finally
                {
                    // Index 3 is this worker's completion signal. It is set after the writer is
                    // closed on both the success and failure paths, so waiting threads are released either way.
                    this._doneEvent[3].Set();
                }
            }
        }

        /// <summary>
        /// Writes one line per matched child of each outer node. Each line holds fixed strings, the
        /// outer node's prefix, a child field, mcTranDate_MCXD, three copies of one fixed string,
        /// the values from a child's subnodes, another fixed string and two more child fields.
        /// </summary>
        public void FUTPFThread_MCXD()
        {
            try
            {
                XmlNodeList list = null;
                XmlNode node = null;
                list = this.moXmlDocument_MCXD.SelectNodes(StringTable.GetString(720518));
                foreach (XmlNode source in list)
                {
                    node = source;
                    XmlNode item = null;
                    string prefix = null;
                    item = node.SelectSingleNode(StringTable.GetString(720615));
                    // The prefix starts with the separator and is built once per outer node, so
                    // every child line under that node shares it.
                    prefix = StringTable.GetString(34794) + item[StringTable.GetString(720635)].InnerText;
                    XmlNodeList childList = null;
                    XmlNode child = null;
                    childList = node.SelectNodes(StringTable.GetString(720648));
                    foreach (XmlNode childSource in childList)
                    {
                        child = childSource;
                        string input = "";
                        input = input + StringTable.GetString(721713);
                        input = (input + prefix) + StringTable.GetString(720655);
                        input = input + StringTable.GetString(720660);
                        input = input + StringTable.GetString(34794) + child[StringTable.GetString(720665)].InnerText;
                        input = input + StringTable.GetString(34794) + this.mcTranDate_MCXD;
                        input = input + StringTable.GetString(720655);
                        input = input + StringTable.GetString(720655);
                        input = input + StringTable.GetString(720655);
                        // If this node is missing, valuesNode is null, and reading its children
                        // throws. That ends the whole run through the catch below.
                        XmlNode valuesNode = child.SelectSingleNode(StringTable.GetString(720670));
                        input = input + StringTable.GetString(34794);
                        // Index 0 is skipped. With subnodes v0, v1 and v2, the line gets v1 S v2
                        // S. InnerXml is used, so any markup inside a subnode is written as it
                        // stands.
                        for (int i = 0; i <= (valuesNode.ChildNodes.Count - 1); i++)
                        {
                            if (i > 0)
                            {
                                input = input + valuesNode.ChildNodes.Item(i).InnerXml + StringTable.GetString(34794);
                            }
                        }
                        input = input + StringTable.GetString(720675);
                        input = input + child[StringTable.GetString(720680)].InnerText + StringTable.GetString(34794);
                        input = input + child[StringTable.GetString(720683)].InnerText + StringTable.GetString(34794);
                        this.moFUTPFThread_MCXD_StreamWriter.WriteLine(input);
                    }
                }
            }
            catch (Exception exception)
            {
                int lineNumber = 0;
                StackTrace trace = new StackTrace(exception, true);
                lineNumber = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();
            }
            finally
            {
                try
                {
                    // This writes the same closing separator line as the BSE worker before the
                    // writer is closed.
                    this.moFUTPFThread_MCXD_StreamWriter.WriteLine(StringTable.GetString(34794));
                    this.moFUTPFThread_MCXD_StreamWriter.Close();
                }
                finally
                {
                    // Index 0 is this worker's completion signal. It is set after the writer is
                    // closed, so waiters are never left blocked by a failure.
                    this._doneEvent[0].Set();
                }
            }
        }
    }
}
