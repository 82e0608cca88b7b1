/*
 * Turns the NCDX XML document into three text outputs. Each method walks nested node lists from
 * moXmlDocument_NCDX and writes one line per innermost node to its own stream writer, and
 * OOPPFThread_NCDX also looks up a value in moXmlDocument_NSE. Fields are joined with the string
 * from StringTable entry 34794, and every node path and element name comes from StringTable. In
 * its finally block each method writes to and closes only its own writer and sets its own slot of
 * _doneEvent (1, 2 or 3), so the writers and documents must be ready before a method starts.
 * Errors are traced and not rethrown, which ends that method's output early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualBasic.CompilerServices;

namespace BLL
{
	using Reports;

	public partial class SpanSplit : BllDisposable
	{
		/// <summary>
		/// Writes one line per node reached by three nested selections. Outer nodes give text and
		/// text2, middle nodes give text3 and the closing field, and each inner node gives its own
		/// fields, its child list and the key for the NSE lookup. A missing child element makes the
		/// indexer return null, so the next InnerText throws and ends the whole method through
		/// catch; lines already written stay in the output.
		/// </summary>
		public void OOPPFThread_NCDX()
		{
			try
			{
				checked
				{
					XmlNodeList xpath = null;
					XmlNode xpath2 = null;
					xpath = moXmlDocument_NCDX.SelectNodes(StringTable.Get(720700));
					IEnumerator enumerator = xpath.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							XmlNode xmlNode = (XmlNode)enumerator.Current;
							xpath2 = xmlNode;
							XmlNode xmlNode2 = null;
							string text = null;
							string text2 = null;
							xmlNode2 = xpath2.SelectSingleNode(StringTable.Get(720615));
							text = xmlNode2[StringTable.Get(720626)].InnerText;
							// text2 carries the joining string as a prefix, so the NSE match below
							// prefixes the other side too before comparing.
							text2 = StringTable.Get(34794) + xmlNode2[StringTable.Get(720635)].InnerText;
							XmlNodeList xmlNodeList = null;
							XmlNode xmlNode3 = null;
							xmlNodeList = xpath2.SelectNodes(StringTable.Get(720797));
							IEnumerator enumerator2 = xmlNodeList.GetEnumerator();
							try
							{
								while (enumerator2.MoveNext())
								{
									XmlNode xmlNode4 = (XmlNode)enumerator2.Current;
									xmlNode3 = xmlNode4;
									string text3 = null;
									// text3 is prefixed the same way and lands after the inner
									// node's two fields.
									text3 = StringTable.Get(34794) + xmlNode3[StringTable.Get(720665)].InnerText;
									XmlNodeList xmlNodeList2 = null;
									XmlNode xmlNode5 = null;
									xmlNodeList2 = xmlNode3.SelectNodes(StringTable.Get(720810));
									IEnumerator enumerator3 = xmlNodeList2.GetEnumerator();
									try
									{
										while (enumerator3.MoveNext())
										{
											XmlNode xmlNode6 = (XmlNode)enumerator3.Current;
											xmlNode5 = xmlNode6;
											string value = "";
											value += text;
											value += text2;
											value = value + StringTable.Get(34794) + xmlNode5[StringTable.Get(720817)].InnerText;
											value = value + StringTable.Get(34794) + xmlNode5[StringTable.Get(720820)].InnerText;
											value += text3;
											value = value + StringTable.Get(34794) + mcTranDate_NCDX;
											value += StringTable.Get(720655);
											value += StringTable.Get(720655);
											value = value + StringTable.Get(34794) + xmlNode5[StringTable.Get(720680)].InnerText;
											// SelectSingleNode returns null when nothing matches,
											// and reading ChildNodes on null then throws.
											XmlNode xmlNode7 = xmlNode5.SelectSingleNode(StringTable.Get(720670));
											value += StringTable.Get(34794);
											int childIndex = 0;
											// Child 0 is skipped, and each later child's InnerXml
											// is written followed by the joining string. With
											// children a, b and c, only b and c appear; a node
											// with one child adds nothing here.
											while (childIndex <= xmlNode7.ChildNodes.Count - 1)
											{
												if (childIndex > 0)
												{
													value = value + xmlNode7.ChildNodes.Item(childIndex).InnerXml + StringTable.Get(34794);
												}
												childIndex++;
											}
											value += StringTable.Get(720675);
											XmlNodeList xmlNodeList3 = null;
											// The NSE list is selected again for every inner node.
											// When nothing matches, no value is added, so that
											// line has one field fewer.
											xmlNodeList3 = moXmlDocument_NSE.SelectNodes(StringTable.Get(720823));
											IEnumerator enumerator4 = xmlNodeList3.GetEnumerator();
											try
											{
												while (enumerator4.MoveNext())
												{
													XmlNode xmlNode8 = (XmlNode)enumerator4.Current;
													// Passing false gives a binary, case-sensitive
													// comparison; only the first match is used because
													// of the break.
													if (Operators.CompareString(text2.Trim(), StringTable.Get(34794) + xmlNode8[StringTable.Get(720635)].InnerText.Trim(), false) == 0)
													{
														// The value written is the third child (index 2) of
														// the matched node's 720920 element.
														value = value + xmlNode8[StringTable.Get(720920)].ChildNodes.Item(2).InnerText + StringTable.Get(34794);
														break;
													}
												}
											}
											finally
											{
												IDisposable disposable;
												if ((disposable = (enumerator4 as IDisposable)) != null)
												{
													disposable.Dispose();
												}
											}
											// The middle node's field closes every line and comes
											// after the NSE value.
											value = value + xmlNode3[StringTable.Get(720683)].InnerText + StringTable.Get(34794);
											moOOPPFThread_NCDX_StreamWriter.WriteLine(value);
										}
									}
									finally
									{
										IDisposable disposable2;
										if ((disposable2 = (enumerator3 as IDisposable)) != null)
										{
											disposable2.Dispose();
										}
									}
								}
							}
							finally
							{
								IDisposable disposable3;
								if ((disposable3 = (enumerator2 as IDisposable)) != null)
								{
									disposable3.Dispose();
								}
							}
						}
					}
					finally
					{
						IDisposable disposable4;
						if ((disposable4 = (enumerator as IDisposable)) != null)
						{
							disposable4.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is only traced, so callers see no failure, and the finally block
				// still writes, closes and signals.
				Trace.TraceError(ex.ToString());
				Exception p = ex;
				checked
				{
					int endLine = 0;
					StackTrace stackTrace = new StackTrace(p, fNeedFileInfo: true);
					endLine = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
				}
			}
			finally
			{
				// A line holding only the joining string is written last, on success and failure
				// alike.
				moOOPPFThread_NCDX_StreamWriter.WriteLine(StringTable.Get(34794));
				// Closing means each call needs a freshly opened writer, since writing to a closed
				// StreamWriter throws.
				moOOPPFThread_NCDX_StreamWriter.Close();
				// The done event is set only once the file is closed, on success and failure
				// alike, so a thread waiting on _doneEvent[1] never finds it unfinished.
				_doneEvent[1].Set();
			}
		}

		/// <summary>
		/// Writes one line per 721094 child of each outer node: the child's two fields, a field
		/// from the outer node's 721107 element, and the same-named field of its 721151 element
		/// passed through the 721176 template. Both element lookups depend only on the outer node,
		/// so every line from one outer node ends with the same two values.
		/// </summary>
		public void CCDEFThread_NCDX()
		{
			try
			{
				XmlNodeList xmlNodeList = null;
				xmlNodeList = moXmlDocument_NCDX.SelectNodes(StringTable.Get(721015));
				IEnumerator enumerator = xmlNodeList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						XmlNode xmlNode = (XmlNode)enumerator.Current;
						XmlNodeList xmlNodeList2 = null;
						XmlNode xmlNode2 = null;
						xmlNodeList2 = xmlNode.SelectNodes(StringTable.Get(721094));
						IEnumerator enumerator2 = xmlNodeList2.GetEnumerator();
						try
						{
							while (enumerator2.MoveNext())
							{
								XmlNode xmlNode3 = (XmlNode)enumerator2.Current;
								string value = "";
								value += xmlNode3[StringTable.Get(720626)].InnerText;
								value = checked(value + StringTable.Get(34794) + xmlNode3[StringTable.Get(720635)].InnerText);
								xmlNode2 = xmlNode.SelectSingleNode(StringTable.Get(721107));
								value = checked(value + StringTable.Get(34794) + xmlNode2[StringTable.Get(721144)].InnerText);
								xmlNode2 = xmlNode.SelectSingleNode(StringTable.Get(721151));
								// No joining string is added before this value by the code; the
								// template alone decides what surrounds it.
								value += string.Format(StringTable.Get(721176), xmlNode2[StringTable.Get(721144)].InnerText);
								moCCDEFThread_NCDX_StreamWriter.WriteLine(value);
							}
						}
						finally
						{
							IDisposable disposable;
							if ((disposable = (enumerator2 as IDisposable)) != null)
							{
								disposable.Dispose();
							}
						}
					}
				}
				finally
				{
					IDisposable disposable2;
					if ((disposable2 = (enumerator as IDisposable)) != null)
					{
						disposable2.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
				Exception p = ex;
				checked
				{
					int endLine = 0;
					StackTrace stackTrace = new StackTrace(p, fNeedFileInfo: true);
					endLine = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
				}
			}
			finally
			{
				moCCDEFThread_NCDX_StreamWriter.WriteLine(StringTable.Get(34794));
				moCCDEFThread_NCDX_StreamWriter.Close();
				// Slot 2 belongs to this method, so its completion can be waited on apart from the
				// other two.
				_doneEvent[2].Set();
			}
		}

		/// <summary>
		/// Writes date pairs for each outer node's 721431 children. The child's number picks the
		/// 721460 node that gives the date range, and its text2 picks the 720518 nodes whose dates
		/// are collected. Each date inside the range is paired with every later date. Each line
		/// holds text2, text3, the two dates, a running pair number and a trailing joining string.
		/// </summary>
		public void SpreadThread_NCDX()
		{
			try
			{
				checked
				{
					XmlNodeList xmlNodeList = null;
					xmlNodeList = moXmlDocument_NCDX.SelectNodes(StringTable.Get(721015));
					IEnumerator enumerator = ((IEnumerable)xmlNodeList).GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							XmlNode xmlNode = (XmlNode)enumerator.Current;
							object xpath = xmlNode.SelectNodes(StringTable.Get(721431));
							IEnumerator enumerator2 = ((IEnumerable)xpath).GetEnumerator();
							try
							{
								while (enumerator2.MoveNext())
								{
									XmlNode xmlNode2 = (XmlNode)enumerator2.Current;
									string text = string.Empty;
									// Convert.ToInt32 throws on non-numeric text, which ends the
									// method through catch.
									int nodeNumber = Convert.ToInt32(xmlNode2[StringTable.Get(721446)][StringTable.Get(721455)].InnerText);
									string text2 = xmlNode2[StringTable.Get(721446)][StringTable.Get(721312)].InnerText;
									string text3 = xmlNode2[StringTable.Get(721317)][StringTable.Get(721144)].InnerText;
									XmlNodeList xmlNodeList2 = null;
									xmlNodeList2 = xmlNode.SelectNodes(StringTable.Get(721460));
									IEnumerator enumerator3 = xmlNodeList2.GetEnumerator();
									try
									{
										while (enumerator3.MoveNext())
										{
											XmlNode xmlNode3 = (XmlNode)enumerator3.Current;
											// Only the first node whose number equals nodeNumber is used,
											// because the loop breaks after it.
											if (Convert.ToInt32(xmlNode3[StringTable.Get(721455)].InnerText) == nodeNumber)
											{
												XmlNodeList xmlNodeList3 = null;
												// This selection covers the whole document, not only
												// the current outer node, so any node whose 720635
												// field equals text2 adds dates.
												xmlNodeList3 = moXmlDocument_NCDX.SelectNodes(StringTable.Get(720518));
												ArrayList dates = new ArrayList();
												string rangeStart = xmlNode3[StringTable.Get(721491)].InnerText;
												string rangeEnd = xmlNode3[StringTable.Get(721498)].InnerText;
												IEnumerator enumerator4 = xmlNodeList3.GetEnumerator();
												try
												{
													while (enumerator4.MoveNext())
													{
														XmlNode xmlNode4 = (XmlNode)enumerator4.Current;
														// Exact, case-sensitive match with no trimming,
														// unlike the NSE lookup in OOPPFThread_NCDX.
														if (Operators.CompareString(xmlNode4[StringTable.Get(720635)].InnerText, text2, false) == 0)
														{
															IEnumerator enumerator5 = xmlNode4.SelectNodes(StringTable.Get(720648)).GetEnumerator();
															try
															{
																while (enumerator5.MoveNext())
																{
																	XmlNode xmlNode5 = (XmlNode)enumerator5.Current;
																	string date = xmlNode5[StringTable.Get(720665)].InnerText;
																	// dates is never cleared between matching nodes.
																	// If a second node matches text2, its dates are
																	// added after the earlier ones and all of them are
																	// paired again.
																	dates.Add(date);
																}
															}
															finally
															{
																IDisposable disposable;
																if ((disposable = (enumerator5 as IDisposable)) != null)
																{
																	disposable.Dispose();
																}
															}
															int firstIndex = 0;
															string firstDate = string.Empty;
															// The pair number restarts at 1 for each matching
															// node and counts only lines actually written.
															int pairNumber = 1;
															while (firstIndex < dates.Count)
															{
																// An empty list writes no pairs for this node.
																firstDate = dates[firstIndex].ToString();
																int secondIndex = firstIndex + 1;
																while (secondIndex <= dates.Count - 1)
																{
																	// Only firstDate is checked against the inclusive
																	// range, parsed by Convert.ToDateTime under the
																	// current culture; the later date is written
																	// whatever its value. With d1, d2 and d3 where only
																	// d1 and d2 are in range, the lines are (d1,d2,1),
																	// (d1,d3,2) and (d2,d3,3). d3 starts no pair because
																	// nothing follows it.
																	if (Convert.ToDateTime(firstDate) >= Convert.ToDateTime(rangeStart) && Convert.ToDateTime(firstDate) <= Convert.ToDateTime(rangeEnd))
																	{
																		string value = text2;
																		value = value + StringTable.Get(34794) + text3;
																		value = value + StringTable.Get(34794) + firstDate;
																		value = value + StringTable.Get(34794) + dates[secondIndex].ToString();
																		value = value + StringTable.Get(34794) + Conversions.ToString(pairNumber);
																		value += StringTable.Get(34794);
																		moSpreadThread_NCDX_StreamWriter.WriteLine(value);
																		pairNumber++;
																	}
																	secondIndex++;
																}
																firstIndex++;
																if (firstIndex >= dates.Count)
																{
																	break;
																}
															}
														}
													}
												}
												finally
												{
													IDisposable disposable2;
													if ((disposable2 = (enumerator4 as IDisposable)) != null)
													{
														disposable2.Dispose();
													}
												}
												break;
											}
										}
									}
									finally
									{
										IDisposable disposable3;
										if ((disposable3 = (enumerator3 as IDisposable)) != null)
										{
											disposable3.Dispose();
										}
									}
								}
							}
							finally
							{
								IDisposable disposable4;
								if ((disposable4 = (enumerator2 as IDisposable)) != null)
								{
									disposable4.Dispose();
								}
							}
						}
					}
					finally
					{
						IDisposable disposable5;
						if ((disposable5 = (enumerator as IDisposable)) != null)
						{
							disposable5.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());
				Exception p = ex;
				checked
				{
					int endLine = 0;
					StackTrace stackTrace = new StackTrace(p, fNeedFileInfo: true);
					endLine = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();
				}
			}
			finally
			{
				moSpreadThread_NCDX_StreamWriter.WriteLine(StringTable.Get(34794));
				moSpreadThread_NCDX_StreamWriter.Close();
				// Slot 3 is set only after this writer is closed.
				_doneEvent[3].Set();
			}
		}
	}
}
