#pragma warning disable 1591
namespace BLL
{
    using Reports;

    public partial class SpanSplit : BllDisposable
	{

		/// <summary>
		/// Reads the nodes selected from moXmlDocument_NSEC, writes one text line per matching
		/// child node to moFUTPFThread_NSEC_StreamWriter, then closes that writer and signals
		/// _doneEvent[0] whatever the outcome.
		/// </summary>
		public void FUTPFThread_NSEC()
		{

			try
			{
				System.Xml.XmlNodeList moFUTPF_NSEC_NodeLst_Y = null;
				System.Xml.XmlNode moFUTPF_NSEC_Nd = null;
				moFUTPF_NSEC_NodeLst_Y = moXmlDocument_NSEC.SelectNodes(StringTable.Get(720518));

				foreach (System.Xml.XmlNode xmlnode in moFUTPF_NSEC_NodeLst_Y)
				{
					moFUTPF_NSEC_Nd = xmlnode;

					dynamic nSymbol = null;
					string SymbolVal;
					string sExpiry_ddMMMyyyy;

					nSymbol = moFUTPF_NSEC_Nd.SelectSingleNode(StringTable.Get(720615));
					SymbolVal = nSymbol[StringTable.Get(720626)].Value;
					// StringTable entry 34794 is placed before or after each value, so the expiry
					// is written with it in front.
					sExpiry_ddMMMyyyy = StringTable.Get(34794) + nSymbol[StringTable.Get(720635)].Value;

					dynamic oStrike = null;
					oStrike = moFUTPF_NSEC_Nd.SelectNodes(StringTable.Get(720648));

					// Each matched child node gives its own output line, with the parent's symbol
					// and expiry repeated at its start.
					foreach (var oStrike2 in oStrike)
					{
						string sLine;
						sLine = "";
						sLine += SymbolVal;
						sLine += sExpiry_ddMMMyyyy;
						sLine += StringTable.Get(720655);
						sLine += StringTable.Get(720660);
						sLine += StringTable.Get(34794) + oStrike2[StringTable.Get(720665)].Value;

						sLine = sLine + StringTable.Get(34794) + mcTranDate_NSEC;
						sLine += StringTable.Get(720655);
						sLine += StringTable.Get(720655);
						sLine += StringTable.Get(720655);
						var roxmlnode_NSEC = oStrike2.SelectSingleNode(StringTable.Get(720670));

						sLine += StringTable.Get(34794);
						// Index 0 is skipped: with four attributes, the values at indices 1, 2 and
						// 3 are appended, each followed by entry 34794.
						for (int j = 0; j <= roxmlnode_NSEC.Attributes.Count - 1; j++)
						{
							if (j > 0)
							{
								sLine += roxmlnode_NSEC.Attributes.Item(j).Value + StringTable.Get(34794);
							}
						}
						sLine += StringTable.Get(720675);
						sLine += oStrike2[StringTable.Get(720680)].Value + StringTable.Get(34794);
						sLine += oStrike2[StringTable.Get(720683)].Value + StringTable.Get(34794);

						moFUTPFThread_NSEC_StreamWriter.WriteLine(sLine);
					}
				}

			}

			catch (System.Exception oException)
			{
				// The exception is logged and not rethrown, so lines written before the failure
				// stay in the output.
				System.Diagnostics.Trace.TraceError(oException.ToString());
				// The line number computed below is not used further.
				int liLineNo = 0;
				var ost = new System.Diagnostics.StackTrace(oException, true);
				liLineNo = ost.GetFrame(ost.FrameCount - 1).GetFileLineNumber();

			}
			finally
			{
				// This final line is written even when no nodes were processed. The writer is then
				// closed and cannot be written to again.
				moFUTPFThread_NSEC_StreamWriter.WriteLine(StringTable.Get(34794));
				moFUTPFThread_NSEC_StreamWriter.Close();
				// Signalled once the writer is closed, on success and failure alike, so a waiter
				// neither resumes before the final line is written nor is blocked forever.
				_doneEvent[0].Set();
			}

		}

	}

}
#pragma warning restore 1591
