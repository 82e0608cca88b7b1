/*
 * Two routines turn XML documents held in fields into text lines. SpreadThread_NSE reads
 * moXmlDocument_NSE, and FUTPFThread_NCDX reads moXmlDocument_NCDX. Each builds lines by joining
 * node text with string-table entries and writes them to its own StreamWriter field. In its
 * finally block, each routine writes one last line, closes the writer and sets its _doneEvent
 * slot. Exceptions are traced and swallowed. Because the writer is closed, each routine can run
 * only once per writer, and the documents, writers and _doneEvent must be set up before either
 * routine starts.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Threading;
using BLL;
namespace BLL
{
	public partial class SpanSplit : BllDisposable
	{
		
		/// <summary>
		/// Writes one line for each node selected by entry 721208. Take a node with legs A and B:
		/// the line holds A's 721312 text, the node's last-trade value, A's 720665 text, B's 720665
		/// text, the node's 721345 text and a trailing 34794 entry, with entry 34794 placed between
		/// these values.
		/// </summary>
		public void SpreadThread_NSE()
		{
			try
			{
				XmlNodeList oXmlNodeList;
				// These dynamic locals hold an XmlNodeList and an XmlNode at run time, so their
				// members are bound late.
				dynamic oProductLegNodeList;
				dynamic oLastTradePriceNode;
				string lcConcatLastTradePrice;
				oXmlNodeList = moXmlDocument_NSE.SelectNodes(Reports.StringTable.Get(721208));
				
				foreach ( XmlNode moProductLegOrSpreadNode in oXmlNodeList )
				{
					oProductLegNodeList = moProductLegOrSpreadNode.SelectNodes(Reports.StringTable.Get(721303));
					lcConcatLastTradePrice = string.Empty;
					oLastTradePriceNode = null;
					
					foreach ( XmlNode oProductLegNode in oProductLegNodeList )
					{
						// The string is still empty on the first leg, so the header part goes in
						// before that leg's own value.
						if ( string.IsNullOrEmpty ( lcConcatLastTradePrice )  ) 
						{
							lcConcatLastTradePrice = lcConcatLastTradePrice + oProductLegNode[Reports.StringTable.Get(721312)].InnerText;
							oLastTradePriceNode = moProductLegOrSpreadNode.SelectSingleNode(Reports.StringTable.Get(721317));
							// The value is read by reflection through GetMemberValue, so a missing
							// member fails at run time and lands in the catch.
							lcConcatLastTradePrice = lcConcatLastTradePrice + (Reports.StringTable.Get(34794) + GetMemberValue(oLastTradePriceNode[Reports.StringTable.Get(721144)], Reports.StringTable.Get(721326)));
						}
						lcConcatLastTradePrice = lcConcatLastTradePrice + Reports.StringTable.Get(34794) + oProductLegNode[Reports.StringTable.Get(720665)].InnerText;
					}
					
					// A node with no legs leaves the string empty, so no line is written for it.
					if ( ! string.IsNullOrEmpty ( lcConcatLastTradePrice )  ) 
					{
						lcConcatLastTradePrice = lcConcatLastTradePrice + Reports.StringTable.Get(34794) + moProductLegOrSpreadNode[Reports.StringTable.Get(721345)].InnerText;
						lcConcatLastTradePrice = lcConcatLastTradePrice + Reports.StringTable.Get(34794);
						moSpreadThread_NSE_StreamWriter.WriteLine(lcConcatLastTradePrice);
					}
				}
			}
			catch (Exception ex)
			{
				// Any error ends the loop at once, and the lines already written stay in the file.
				Trace.TraceError(ex.ToString());
				int Line;
				object loStackTrace = new StackTrace(ex, true);
				// Gets a line number from the last stack frame through reflection. The value is
				// not used after this, and the exception is not rethrown.
				Line = Convert.ToInt32(InvokeMemberByName(InvokeMemberByName(loStackTrace, Reports.StringTable.Get(721393), Convert.ToInt32(GetMemberValue(loStackTrace, Reports.StringTable.Get(721410))) - 1), Reports.StringTable.Get(721358)));
			}
			finally
			{
				// This closing line and Close run even after an error, so the file always ends
				// with the entry 34794 line.
				moSpreadThread_NSE_StreamWriter.WriteLine(Reports.StringTable.Get(34794));
				moSpreadThread_NSE_StreamWriter.Close();
				// Slot 3 belongs to this routine and slot 0 to the NCDX one. The coordinator waits
				// on these, so it is signalled here, once the file is closed, on success and failure.
				_doneEvent[3].Set();
			}
		}
		
		/// <summary>
		/// For each position node selected by entry 720518, reads two client values once. It then
		/// writes one line for each matching child, adding that child's 720665 text,
		/// mcTranDate_NCDX, its status children and two more fields.
		/// </summary>
		public void FUTPFThread_NCDX()
		{
			try
			{
				XmlNodeList oXmlNodeList;
				XmlNode oXmlNode;
				dynamic oClientData;
				string lcNCDX_ClientData;
				string lcNCDX_PNData;
				oXmlNodeList = moXmlDocument_NCDX.SelectNodes(Reports.StringTable.Get(720518));
				
				foreach ( XmlNode moPositionNode in oXmlNodeList )
				{
					oXmlNode = moPositionNode;
					oClientData = null;
					lcNCDX_ClientData = null;
					lcNCDX_PNData = null;
					oClientData = oXmlNode.SelectSingleNode(Reports.StringTable.Get(720615));
					lcNCDX_ClientData = oClientData[Reports.StringTable.Get(720626)].InnerText;
					lcNCDX_PNData = Reports.StringTable.Get(34794) + oClientData[Reports.StringTable.Get(720635)].InnerText;
					XmlNodeList FutPFPositionNodeList;
					XmlNode oFutPFPositionNode;
					FutPFPositionNodeList = oXmlNode.SelectNodes(Reports.StringTable.Get(720648));
					
					foreach ( XmlNode oFutPFPositionNodeItr in FutPFPositionNodeList )
					{
						oFutPFPositionNode = oFutPFPositionNodeItr;
						string lcField;
						lcField = null;
						lcField = "";
						lcField += lcNCDX_ClientData;
						lcField += lcNCDX_PNData;
						lcField += Reports.StringTable.Get(720655);
						lcField += Reports.StringTable.Get(720660);
						lcField = lcField + Reports.StringTable.Get(34794) + oFutPFPositionNode[Reports.StringTable.Get(720665)].InnerText;
						lcField = (lcField + Reports.StringTable.Get(34794) + mcTranDate_NCDX);
						lcField += Reports.StringTable.Get(720655);
						lcField += Reports.StringTable.Get(720655);
						lcField += Reports.StringTable.Get(720655);
						XmlNode oClientDataStatusNode;
						oClientDataStatusNode = oFutPFPositionNode.SelectSingleNode(Reports.StringTable.Get(720670));
						lcField += Reports.StringTable.Get(34794);
						
						// Index 0 is skipped. With three status children, only children 1 and 2
						// are added, each followed by entry 34794.
						for ( int lnIndex = 0 ; lnIndex <= oClientDataStatusNode.ChildNodes.Count - 1 ; ++ lnIndex )
						{
							if ( lnIndex > 0 )
							{
								lcField = (lcField + oClientDataStatusNode.ChildNodes.Item(lnIndex).InnerXml + Reports.StringTable.Get(34794));
							}
						}
						
						lcField += Reports.StringTable.Get(720675);
						lcField = (lcField + oFutPFPositionNode[Reports.StringTable.Get(720680)].InnerText + Reports.StringTable.Get(34794));
						lcField = (lcField + oFutPFPositionNode[Reports.StringTable.Get(720683)].InnerText + Reports.StringTable.Get(34794));
						moFUTPFThread_NCDX_StreamWriter.WriteLine(lcField);
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
				int Line;
				StackTrace loStackTrace = new StackTrace(ex, true);
				Line = loStackTrace.GetFrame(loStackTrace.FrameCount - 1).GetFileLineNumber();
			}
			finally
			{
				moFUTPFThread_NCDX_StreamWriter.WriteLine(Reports.StringTable.Get(34794));
				moFUTPFThread_NCDX_StreamWriter.Close();
				// Slot 0 is signalled only after the writer is closed, on both success and
				// failure.
				_doneEvent[0].Set();
			}
		}
		
		/// <summary>
		/// Reads a public instance property or field by name through reflection, and throws if no
		/// such member exists.
		/// </summary>
		private static object GetMemberValue(object target, string memberName)
		{
			return target.GetType().InvokeMember(memberName, BindingFlags.GetProperty | BindingFlags.GetField | BindingFlags.Public | BindingFlags.Instance, null, target, null);
		}
		
		/// <summary>
		/// Calls a public instance method by name with the given arguments, and is used above on a
		/// StackTrace.
		/// </summary>
		private static object InvokeMemberByName(object target, string memberName, params object[] args)
		{
			return target.GetType().InvokeMember(memberName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
		}
	}
}
