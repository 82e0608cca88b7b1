/*
 * Builds one Oracle query by joining SQL fragments from SqlText.Get with the caller's filter
 * values, runs it on the open connection in loLdcommon and returns the rows as a DataTable. The
 * text grows in four sections. Each section rebuilds the exchange, book type, settlement, date,
 * firm, branch, product and transaction-type filters with its own fragments, and a closing part
 * follows the four sections. tnAngleselection decides which fragments each part adds. loLdcommon
 * supplies the connection, firm, user, branch and filter flags, and it receives gcErrormessage and
 * moDataadapter. Every failure returns null with gcErrormessage set.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace brokerage
{
	public partial class brokqry
	{

		/// <summary>
		/// Returns the filled table, or null when the connection is not open, when a 32-bit process
		/// runs on a 64-bit OS, or when any step throws. The tnEntire... arguments act as switches:
		/// 0 applies the matching comma list and any other value skips it. tnAngleselection values
		/// 1, 2, 3, 4, 5 and 44 have variants 1002 to 1005 and 1044. These variants follow the same
		/// branches as their base values and insert extra fragments. Any other value gets none of
		/// the angle-specific fragments.
		/// </summary>
		public DataTable getBrokeragedetail(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnEntireproduct, string tcProductfilter, int tnIncludeotherincome, string tcFinalfilter)
		{
			// Declared outside the try so the catch can log the SQL text built up to the point of
			// failure.
			string lcSqlstr=string.Empty;
			// These filter strings are reassigned before each of the four sections, so each one
			// holds only the current section's SQL piece.
			string lcBooktype, lcExchange, lcSettlement, lcMsfirmnumber, lcFincaldatefilter;
			DataTable ldt;
			string lcTradefieldalias;
			string lcTradetablealias;
			string lcTradejoinalias;
			// Becomes true once any grouping flag is on for a sub-HO user, and nothing sets it
			// back to false. From then on every section adds an extra fragment after its head and
			// appends its grouping condition.
			bool lbGrpaftersum;
			string lcProductfilter;
			string lcFiltercond,lcBranchcond;
			string lcProductcodefield;
			string lcTrantypevalue,lcTrantypecond,lcSegmentvalue;
			try
			{
				// This check comes first and returns null before any other work, and it leaves the
				// connection as it is.
				if (loLdcommon.gcConn.State!=ConnectionState.Open)
				{
					loLdcommon.gcErrormessage="Connection with database already closed";
					return null;
				}
				// On a 64-bit OS a 32-bit process is refused. The method sets the message, closes
				// the shared connection and returns null, so the caller must reopen gcConn before
				// trying again. On a 32-bit OS this check passes straight through.
				if (Environment.Is64BitOperatingSystem)
				{
					if (!Environment.Is64BitProcess)
					{
						loLdcommon.gcErrormessage="This function can be executed only in 64 bit process. Please change the project 'x64' from build properties";

						if (loLdcommon.gcConn.State==ConnectionState.Open)
						{
							loLdcommon.gcConn.Close();
						}
						return null;
					}
				}

				// Doubling each single quote lets these values sit inside quoted SQL literals, so
				// O'Neil becomes O''Neil. The null-conditional operator keeps a null input null
				// instead of throwing.
				tcExchangecode=tcExchangecode?.Replace("'","''");
				tcZonefilter=tcZonefilter?.Replace("'","''");
				tcRegionfilter=tcRegionfilter?.Replace("'","''");
				tcBranchfilter=tcBranchfilter?.Replace("'","''");
				tcProductfilter=tcProductfilter?.Replace("'","''");
				lcExchange=string.Empty;
				lcBooktype=string.Empty;
				lcSettlement=string.Empty;
				lcMsfirmnumber=string.Empty;
				lcFincaldatefilter=string.Empty;
				// ldt is created before any filter is built and is filled only if the whole text
				// is built without throwing.
				ldt=new DataTable();
				lcTradetablealias=string.Empty;
				// The trade field and join aliases are set once here and reused unchanged by later
				// sections. The table alias is set just before the first section.
				lcTradefieldalias=SqlText.Get(2738877);
				lcTradejoinalias=SqlText.Get(2738882);
				lbGrpaftersum=false;

				// The first section's exchange list is used only when a code list is given and
				// tnEntireexchange is 0. Each comma becomes the separator fragment and a closing
				// "')" is added, so "A,B" becomes prefix + A + separator + B + "')". A blank list
				// leaves the filter empty.
				if (string.IsNullOrWhiteSpace(tcExchangecode)==false)
				{
					lcExchange=tnEntireexchange==0 ? SqlText.Get(326)+tcExchangecode.Replace(",",SqlText.Get(374))+"')" :"";
				}
				if (string.IsNullOrWhiteSpace(tcBooktypecode)==false)
				{
					// The book type list applies only when both the exchange switch and the book
					// type switch are 0, so choosing all exchanges also drops any book type limit.
					lcBooktype=(tnEntireexchange==0 && tnEntirebooktype==0) ? SqlText.Get(760)+tcBooktypecode.Replace(",",SqlText.Get(801))+"')":"";
				}
				lcSettlement="";
				// The settlement filter also needs both switches at 0. Start 0 with end 0 means no
				// filter. Equal values such as 12 and 12 use the single-value form. Otherwise, for
				// example 10 to 14, the range form takes both numbers.
				if(tnEntireexchange==0 && tnEntirebooktype==0)
				{
					if (tnStartsettlement==0 && tnEndSettlement==0)
					{
						lcSettlement="";
					}
					else if (tnStartsettlement==tnEndSettlement)
					{
						lcSettlement=SqlText.Get(2808739)+tnStartsettlement+SqlText.Get(5262);
					}
					else
					{
						lcSettlement=SqlText.Get(2679)+tnStartsettlement+SqlText.Get(2718)+tnEndSettlement+SqlText.Get(5262);
					}
				}
				lcFincaldatefilter="";
				// Dates are written as dd-MMM-yyyy using the current culture's month
				// abbreviations. Equal dates use the single-day fragment, and different dates go
				// into the range fragment.
				if (Convert.ToString(tdStartdate)!=string.Empty)
				{
					if (Convert.ToString(tdEnddate)!=string.Empty)
					{
						if (tdStartdate==tdEnddate)
						{
							lcFincaldatefilter=SqlText.Get(2840964)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(27717);
						}
						else
						{
							lcFincaldatefilter=SqlText.Get(2841218)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(2963992)
							+tdEnddate.ToString("dd-MMM-yyyy")+SqlText.Get(27717);
						}
					}
				}

				// With tnIgnorefirmnumber at 0 the query is limited to loLdcommon.gcFirmnumber.
				// Any other value uses the comma list in tcFirmFilter instead. In that case
				// tcFirmFilter must not be null, or Replace throws and the catch returns null.
				lcMsfirmnumber=tnIgnorefirmnumber==0 ? SqlText.Get(2808776)+loLdcommon.gcFirmnumber+SqlText.Get(8864) : SqlText.Get(2555616)+tcFirmFilter.Replace(",",SqlText.Get(2555665))+"')";

				lcBranchcond="";
				lcFiltercond="";
				// Branch limits apply only to branch ids that start with A and are not exactly
				// ALL. An empty gcBranchid makes Substring throw, which ends in the catch.
				if(loLdcommon.gcBranchid.Substring(0,1)=="A" && loLdcommon.gcBranchid!="ALL")
				{
					if(loLdcommon.gnSubho==1)
					{
						// Up to 75 sub-branch codes are listed inline, and so is any number of
						// codes for an individual login. Longer lists are replaced by a condition
						// built from the firm number and user id.
						if(loLdcommon.gaSubbranchho.Length<=75 || loLdcommon.gnIndividuallogin==1)
						{
							lcBranchcond=SqlText.Get(25546);
							// Each code is wrapped in its item fragment. A separator follows when
							// the next entry is non-blank. A blank next entry adds the closing
							// fragment and stops the loop. For {B1, B2, ""} the result is B1,
							// separator, B2, closing fragment, then break. Entries after the first
							// blank are never read.
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchho.Length-1;branchho++)
							{
								lcBranchcond=lcBranchcond+SqlText.Get(450808)+loLdcommon.gaSubbranchho[branchho]+SqlText.Get(8864);
								if((branchho+1)<=loLdcommon.gaSubbranchho.Length-1)
								{
									if(loLdcommon.gaSubbranchho[branchho+1].Trim()!=string.Empty)
									{
										lcBranchcond+=SqlText.Get(24611);
									}
									else
									{
										lcBranchcond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
						else
						{
							// For a long list the condition uses gcFirmnumber and gcUserid instead
							// of listing codes, and a trailing fragment completes it.
							lcBranchcond=SqlText.Get(614062)+SqlText.Get(24795)+loLdcommon.gcFirmnumber+SqlText.Get(24868)+loLdcommon.gcUserid+SqlText.Get(8864);
							lcBranchcond+=SqlText.Get(24929);
						}
						// If any of the eight grouping flags is set, grouped output is turned on
						// and lcFiltercond is built over gaSubbranchcode. Each code gets one
						// fragment kind, picked by the first flag set in this order: family,
						// sub-family, dealer, current dealer, cross dealer, team leader,
						// introducer. The relationship flag, the only one left, falls to the final
						// else.
						if(loLdcommon.gnFamilyfilter==1 || loLdcommon.gnSubFamilyfilter==1 || loLdcommon.gnDealerfilter==1 || loLdcommon.gnTeamleaderfilter==1 || loLdcommon.gnIntroducerfilter==1 || loLdcommon.gnRelationshipfilter==1 || loLdcommon.gnCurDealerfilter==1  || loLdcommon.gnCrossdealerfilter==1)
						{
							lbGrpaftersum=true;
							lcFiltercond+=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchcode.Length-1;branchho++)
							{
								if(loLdcommon.gnFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25559)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnSubFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25592)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCurDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25672)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCrossdealerfilter==1)
								{
									// Cross dealer puts the same code into the condition twice,
									// joined by its own fragment.
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(218907)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnTeamleaderfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25721)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnIntroducerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25764)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25815)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								// Same separator and blank-stop rule as the sub-branch list above.
								if((branchho+1)<=loLdcommon.gaSubbranchcode.Length-1)
								{
									if(loLdcommon.gaSubbranchcode[branchho+1].Trim()!=string.Empty)
									{
										lcFiltercond+=SqlText.Get(24611);
									}
									else
									{
										lcFiltercond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
					}
					else
					{
						// A user who is not sub-HO gets a single condition on gcBranchcode.
						lcBranchcond=SqlText.Get(450839)+loLdcommon.gcBranchcode+SqlText.Get(8864);
					}
				}

				// The product filter starts empty and is built only when tnEntireproduct is 0.
				// tcProductfilter must then be non-null. Later sections reassign it only under the
				// same condition, so with a non-zero switch it stays empty in every section.
				lcProductfilter=string.Empty;
				if(tnEntireproduct==0)
				{
					// Commas in the product list become the separator fragment and a closing
					// fragment ends the list, so P1,P2 becomes prefix, P1, separator, P2, closing.
					lcProductfilter=SqlText.Get(2842383)+tcProductfilter.Replace(",",SqlText.Get(2812952))+SqlText.Get(26674);
				}

				// The second section overwrites this field fragment. The third and fourth sections
				// do not use it.
				lcProductcodefield=SqlText.Get(2396913);
				lcTrantypevalue=string.Empty;
				lcTrantypecond=string.Empty;
				// The transaction type is compared with four fragment values. The first three set
				// lcTrantypevalue and place it in the same condition shape. An unmatched or null
				// type leaves lcTrantypecond empty in every section, because every section matches
				// the same input.
				if(tcTransactiontype==SqlText.Get(2670116))
				{
					lcTrantypevalue=SqlText.Get(3114447);
					lcTrantypecond=SqlText.Get(3114452)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(2670109))
				{
					lcTrantypevalue=SqlText.Get(457853);
					lcTrantypecond=SqlText.Get(3114452)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(2670090))
				{
					lcTrantypevalue=SqlText.Get(3114497);
					lcTrantypecond=SqlText.Get(3114452)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(3114430))
				{
					// The fourth type sets lcSegmentvalue and uses a different condition fragment,
					// and it leaves lcTrantypevalue untouched.
					lcSegmentvalue=SqlText.Get(3114502);
					lcTrantypecond=SqlText.Get(3114505)+lcSegmentvalue+SqlText.Get(8864);
				}

				// The first section starts here: head fragments, the table alias, then
				// angle-specific column fragments.
				lcTradetablealias=SqlText.Get(3114552);
				lcSqlstr+=SqlText.Get(2964083);
				lcSqlstr=lcSqlstr+SqlText.Get(1771626)+lcTradetablealias;
				// Every angle above 1000 gets one extra fragment before the columns shared with
				// its base angle. Each section repeats this pattern.
				if(tnAngleselection>1000)
				{
					lcSqlstr+=SqlText.Get(3114593);
				}
				// Angles 4 and 44 and their variants share one column fragment. Angles 5, 3 and 2
				// each add their own column fragment plus a shared trailer. Angle 1 adds the
				// above-1000 fragment itself plus the angle-2 columns.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(2964519);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(2964357);
					lcSqlstr+=SqlText.Get(2964677);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(2964436);
					lcSqlstr+=SqlText.Get(2964677);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(2964598);
					lcSqlstr+=SqlText.Get(2964677);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3114593)+SqlText.Get(3114672)+SqlText.Get(3114743)+SqlText.Get(2964598)+SqlText.Get(2964677);
				}
				lcSqlstr+=SqlText.Get(2964270);
				// The switch lists exactly the eleven supported angle codes. For any other value
				// this section gets no body fragments.
				switch(tnAngleselection)
				{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 44:
					case 1002:
					case 1003:
					case 1004:
					case 1005:
					case 1044:
						lcSqlstr+=SqlText.Get(2813802)+SqlText.Get(3114814)+SqlText.Get(226674)+SqlText.Get(3114903)
							+SqlText.Get(3115049)+SqlText.Get(3115201)+SqlText.Get(3115296)+SqlText.Get(3115446)
							+SqlText.Get(3115592)+SqlText.Get(3115744)+SqlText.Get(3115839)+SqlText.Get(572083)
							+SqlText.Get(102063)+SqlText.Get(226674)+SqlText.Get(3114903)+SqlText.Get(3115989)
							+SqlText.Get(3115201)+SqlText.Get(3116135)+SqlText.Get(3115446)+SqlText.Get(3116279)
							+SqlText.Get(3115744)+SqlText.Get(3116425)+SqlText.Get(572083)+SqlText.Get(3116569);
						lcSqlstr+=SqlText.Get(2813802)+SqlText.Get(3114814)+SqlText.Get(226674)+SqlText.Get(3116670)
							+SqlText.Get(3115296)+SqlText.Get(3116840)+SqlText.Get(3115839)+SqlText.Get(46180)
							+SqlText.Get(10308)+SqlText.Get(572083)+SqlText.Get(102063)+SqlText.Get(226674)
							+SqlText.Get(3116670)+SqlText.Get(3116135)+SqlText.Get(3116840)+SqlText.Get(3116425)
							+SqlText.Get(46180)+SqlText.Get(10308)+SqlText.Get(572083)+SqlText.Get(3117010);
						lcSqlstr+=SqlText.Get(2813802)+SqlText.Get(3114814)+SqlText.Get(226674)+SqlText.Get(3117226)
							+SqlText.Get(3115296)+SqlText.Get(3117378)+SqlText.Get(3115839)+SqlText.Get(46180)
							+SqlText.Get(10308)+SqlText.Get(572083)+SqlText.Get(102063)+SqlText.Get(226674)
							+SqlText.Get(3117530)+SqlText.Get(3117744)+SqlText.Get(3117898)+SqlText.Get(3118112)
							+SqlText.Get(3117226)+SqlText.Get(3116135)+SqlText.Get(3117378)+SqlText.Get(3116425)
							+SqlText.Get(46180)+SqlText.Get(10308)+SqlText.Get(572083)+SqlText.Get(3118266);
						break;
				}

				// The grouping fragment is added when grouping is on. Filters then follow in a
				// fixed order: date, exchange, the caller's tcMainstring and tcSubstring as given,
				// book type, settlement, firm, branch and transaction type.
				lcSqlstr=lcSqlstr+SqlText.Get(2904440)+(lbGrpaftersum ? SqlText.Get(3118462) : "");
				lcSqlstr=lcSqlstr+SqlText.Get(2854862)+lcFincaldatefilter+lcExchange+tcMainstring+tcSubstring;
				lcSqlstr=lcSqlstr+lcBooktype+lcSettlement+lcMsfirmnumber+lcBranchcond+lcTrantypecond;
				// With tnEntirebranch at 0 the branch list is added here and again after the
				// product and grouping fragments, so tcBranchfilter must be non-null.
				if (tnEntirebranch==0)
				{
					lcSqlstr=lcSqlstr+SqlText.Get(2969291)+tcBranchfilter.Replace(",",SqlText.Get(2812265))+"')";
				}
				lcSqlstr+=SqlText.Get(2969496);
				// The trade field and join aliases set at the start are wrapped in their fragments
				// here.
				lcSqlstr=lcSqlstr+SqlText.Get(2969652)+lcTradefieldalias+SqlText.Get(8864);
				lcSqlstr+=SqlText.Get(2969759);
				lcSqlstr=lcSqlstr+SqlText.Get(2923076)+lcTradejoinalias+SqlText.Get(2812759);
				// The product field fragment is always added. lcProductfilter follows it and is
				// empty unless a product list was requested.
				lcSqlstr=lcSqlstr+SqlText.Get(2923326)+lcProductcodefield+SqlText.Get(5262)+lcProductfilter;
				// With grouping on, two fixed fragments are added, followed by the code condition
				// built from gaSubbranchcode.
				if (lbGrpaftersum)
				{
					lcSqlstr+=SqlText.Get(2923389);
					lcSqlstr=lcSqlstr+SqlText.Get(2923484)+lcFiltercond;
				}
				if (tnEntirebranch==0)
				{
					lcSqlstr=lcSqlstr+SqlText.Get(2969291)+tcBranchfilter.Replace(",",SqlText.Get(2812265))+"')";
				}
				// The closing fragments also depend on the angle. The above-1000 variants insert
				// one more fragment before the common ending.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(618755);
					if(tnAngleselection==1004 || tnAngleselection==1044)
					{
						lcSqlstr+=SqlText.Get(2855713);
					}
					lcSqlstr+=SqlText.Get(3118493);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(618802);
					lcSqlstr+=SqlText.Get(3118542);
					if(tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(2855713);
					}
					lcSqlstr+=SqlText.Get(3118493);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(3118585);
					lcSqlstr+=SqlText.Get(3118542);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(2855713);
					}
					lcSqlstr+=SqlText.Get(3118493);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(619081);
					lcSqlstr+=SqlText.Get(3118542);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(2855713);
					}
					lcSqlstr+=SqlText.Get(3118493);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(618734)+SqlText.Get(2482714)+SqlText.Get(2692226)+SqlText.Get(2692269)
						+SqlText.Get(3118542)+SqlText.Get(619081)+SqlText.Get(3118493)+SqlText.Get(1544471);
				}

				// The second section recomputes every filter from the same inputs with its own
				// fragments and overwrites the first section's values. A value that is not
				// reassigned keeps its earlier content.
				if (string.IsNullOrWhiteSpace(tcExchangecode)==false)
				{
					lcExchange=tnEntireexchange==0 ? SqlText.Get(424)+tcExchangecode.Replace(",",SqlText.Get(473))+"')" :"";
				}
				if (string.IsNullOrWhiteSpace(tcBooktypecode)==false)
				{
					lcBooktype=(tnEntireexchange==0 && tnEntirebooktype==0) ? SqlText.Get(840)+tcBooktypecode.Replace(",",SqlText.Get(885))+"')":"";
				}
				lcSettlement="";
				// Besides the exchange and book type switches, the settlement filter here is left
				// empty for angle 11. It is also left empty for 6, -6, 206 and -206 through
				// Math.Abs, and for 9 and 5009.
				if (tnEntireexchange==0 && tnEntirebooktype==0 && tnAngleselection!=11)
				{
					if (Math.Abs(tnAngleselection)!=6 && tnAngleselection!=9 && tnAngleselection!=5009 && Math.Abs(tnAngleselection)!=206)
					{
						if (tnStartsettlement==0 && tnEndSettlement==0)
						{
							lcSettlement="";
						}
						else if (tnStartsettlement==tnEndSettlement)
						{
							lcSettlement=SqlText.Get(2813164)+tnStartsettlement+SqlText.Get(5262);
						}
						else
						{
							lcSettlement=SqlText.Get(2757)+tnStartsettlement+SqlText.Get(2800)+tnEndSettlement+SqlText.Get(5262);
						}
					}
				}
				lcFincaldatefilter="";
				if (Convert.ToString(tdStartdate)!=string.Empty)
				{
					if (Convert.ToString(tdEnddate)!=string.Empty)
					{
						if (tdStartdate==tdEnddate)
						{
							lcFincaldatefilter=SqlText.Get(2841015)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(2454889);
						}
						else
						{
							lcFincaldatefilter=SqlText.Get(2841332)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(2970119)
							+tdEnddate.ToString("dd-MMM-yyyy")+SqlText.Get(2454889);
						}
					}
				}
				lcMsfirmnumber=tnIgnorefirmnumber==0 ? SqlText.Get(27467)+loLdcommon.gcFirmnumber+SqlText.Get(8864) : SqlText.Get(27149)+tcFirmFilter.Replace(",",SqlText.Get(2555824))+"')";
				// The product code field switches to this section's fragment before it is added
				// below.
				lcProductcodefield=SqlText.Get(2813205);

				// Branch and grouping conditions are rebuilt from scratch. lbGrpaftersum can only
				// be set to true here, never cleared.
				lcBranchcond="";
				lcFiltercond=string.Empty;
				if(loLdcommon.gcBranchid.Substring(0,1)=="A" && loLdcommon.gcBranchid!="ALL")
				{
					if(loLdcommon.gnSubho==1)
					{
						if(loLdcommon.gaSubbranchho.Length<=75 || loLdcommon.gnIndividuallogin==1)
						{
							lcBranchcond=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchho.Length-1;branchho++)
							{
								lcBranchcond=lcBranchcond+SqlText.Get(24576)+loLdcommon.gaSubbranchho[branchho]+SqlText.Get(8864);
								if((branchho+1)<=loLdcommon.gaSubbranchho.Length-1)
								{
									if(loLdcommon.gaSubbranchho[branchho+1].Trim()!=string.Empty)
									{
										lcBranchcond+=SqlText.Get(24611);
									}
									else
									{
										lcBranchcond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
						else
						{
							lcBranchcond=SqlText.Get(25370)+SqlText.Get(24795)+loLdcommon.gcFirmnumber+SqlText.Get(24868)+loLdcommon.gcUserid+SqlText.Get(8864);
							lcBranchcond+=SqlText.Get(24929);
						}
						if(loLdcommon.gnFamilyfilter==1 || loLdcommon.gnSubFamilyfilter==1 || loLdcommon.gnDealerfilter==1 || loLdcommon.gnTeamleaderfilter==1 || loLdcommon.gnIntroducerfilter==1 || loLdcommon.gnRelationshipfilter==1 || loLdcommon.gnCurDealerfilter==1  || loLdcommon.gnCrossdealerfilter==1)
						{
							lbGrpaftersum=true;
							lcFiltercond+=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchcode.Length-1;branchho++)
							{
								if(loLdcommon.gnFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25559)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnSubFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25592)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCurDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25672)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCrossdealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(218907)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnTeamleaderfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25721)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnIntroducerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25764)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25815)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								if((branchho+1)<=loLdcommon.gaSubbranchcode.Length-1)
								{
									if(loLdcommon.gaSubbranchcode[branchho+1].Trim()!=string.Empty)
									{
										lcFiltercond+=SqlText.Get(24611);
									}
									else
									{
										lcFiltercond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
					}
					else
					{
						lcBranchcond=SqlText.Get(25948)+loLdcommon.gcBranchcode+SqlText.Get(8864);
					}
				}
				if(tnEntireproduct==0)
				{
					lcProductfilter=SqlText.Get(2842434)+tcProductfilter.Replace(",",SqlText.Get(2816984))+SqlText.Get(26674);
				}
				if(tcTransactiontype==SqlText.Get(2670116))
				{
					lcTrantypevalue=SqlText.Get(3114447);
					lcTrantypecond=SqlText.Get(3118634)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(2670109))
				{
					lcTrantypevalue=SqlText.Get(457853);
					lcTrantypecond=SqlText.Get(3118634)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(2670090))
				{
					lcTrantypevalue=SqlText.Get(3114497);
					lcTrantypecond=SqlText.Get(3118634)+lcTrantypevalue+SqlText.Get(8864);
				}
				else if(tcTransactiontype==SqlText.Get(3114430))
				{
					lcSegmentvalue=SqlText.Get(3114502);
					lcTrantypecond=SqlText.Get(3118683)+lcSegmentvalue+SqlText.Get(8864);
				}

				// The second section head follows the first section's layout: alias, above-1000
				// fragment, angle columns, then the body from the switch.
				lcSqlstr+=SqlText.Get(2813332);
				lcSqlstr=lcSqlstr+SqlText.Get(2562097)+lcTradetablealias;
				if(tnAngleselection>1000)
				{
					lcSqlstr+=SqlText.Get(3118734);
				}
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(2970441);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(2970279);
					lcSqlstr+=SqlText.Get(2970599);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(2970358);
					lcSqlstr+=SqlText.Get(2970599);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(3118813);
					lcSqlstr+=SqlText.Get(2970599);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3118734)+SqlText.Get(3118892)+SqlText.Get(3118963)+SqlText.Get(3118813)+SqlText.Get(2970599);
				}
				lcSqlstr+=SqlText.Get(2817838);
				switch(tnAngleselection)
				{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 44:
					case 1002:
					case 1003:
					case 1004:
					case 1005:
					case 1044:
						lcSqlstr+=SqlText.Get(2813802)+SqlText.Get(2813829)+SqlText.Get(358558)+SqlText.Get(2813922)
							+SqlText.Get(2814126)+SqlText.Get(2814241)+SqlText.Get(2814411)+SqlText.Get(2814625)
							+SqlText.Get(2814793)+SqlText.Get(2814126)+SqlText.Get(2814241)+SqlText.Get(2814997)
							+SqlText.Get(2814625)+SqlText.Get(132685)+SqlText.Get(194834)+SqlText.Get(2815211);
						lcSqlstr+=SqlText.Get(102063)+SqlText.Get(358558)+SqlText.Get(2813922)+SqlText.Get(2814126)
							+SqlText.Get(2815314)+SqlText.Get(2814411)+SqlText.Get(2815526)+SqlText.Get(2814793)
							+SqlText.Get(2814126)+SqlText.Get(2815736)+SqlText.Get(2814997)+SqlText.Get(2815948)
							+SqlText.Get(132685)+SqlText.Get(194834)+SqlText.Get(2816158)+SqlText.Get(3119034);
						lcSqlstr+=SqlText.Get(2813802)+SqlText.Get(2813829)+SqlText.Get(358558)+SqlText.Get(2813922)
							+SqlText.Get(3119091)+SqlText.Get(2814241)+SqlText.Get(2813922)+SqlText.Get(3119259)
							+SqlText.Get(2814625)+SqlText.Get(2814793)+SqlText.Get(3119091)+SqlText.Get(2814241)
							+SqlText.Get(2814793)+SqlText.Get(3119259)+SqlText.Get(2814625)+SqlText.Get(132685)
							+SqlText.Get(194834)+SqlText.Get(3119372);
						lcSqlstr+=SqlText.Get(102063)+SqlText.Get(362706)+SqlText.Get(3119572)+SqlText.Get(3119774)
							+SqlText.Get(3119940)+SqlText.Get(3119572)+SqlText.Get(3120150)+SqlText.Get(3120261)
							+SqlText.Get(3120469)+SqlText.Get(3119774)+SqlText.Get(3120671)+SqlText.Get(3120469)
							+SqlText.Get(3120150)+SqlText.Get(3120881)+SqlText.Get(46180)+SqlText.Get(10308)
							+SqlText.Get(3121089)+SqlText.Get(3121275)+SqlText.Get(3121326)+SqlText.Get(3121355);
						lcSqlstr+=SqlText.Get(335469)+SqlText.Get(3121450)+SqlText.Get(3121656)+SqlText.Get(3121828)
							+SqlText.Get(3121450)+SqlText.Get(3122000)+SqlText.Get(3122117)+SqlText.Get(3122287)
							+SqlText.Get(3121656)+SqlText.Get(3121828)+SqlText.Get(3122287)+SqlText.Get(3122000)
							+SqlText.Get(3122117)+SqlText.Get(197955)+SqlText.Get(228555)+SqlText.Get(3122493)
							+SqlText.Get(232198);
						lcSqlstr+=SqlText.Get(335469)+SqlText.Get(3121450)+SqlText.Get(3121656)+SqlText.Get(3122697)
							+SqlText.Get(3121450)+SqlText.Get(3122000)+SqlText.Get(3122911)+SqlText.Get(3122287)
							+SqlText.Get(3121656)+SqlText.Get(3123123)+SqlText.Get(3122287)+SqlText.Get(3122000)
							+SqlText.Get(3123337)+SqlText.Get(197955)+SqlText.Get(228555)+SqlText.Get(3123549)
							+SqlText.Get(3123741);
						break;
				}
				lcSqlstr=lcSqlstr+SqlText.Get(2816306)+(lbGrpaftersum ? SqlText.Get(3118462) : "");
				// Unlike in the first section, one fragment inside tcMainstring is replaced before
				// use. A null tcMainstring therefore throws here and the catch returns null.
				lcSqlstr=lcSqlstr+SqlText.Get(2854862)+lcFincaldatefilter+lcExchange+tcMainstring.Replace(SqlText.Get(35987),SqlText.Get(2380911))+tcSubstring;
				lcSqlstr=lcSqlstr+lcBooktype+lcSettlement+lcMsfirmnumber+lcBranchcond+lcTrantypecond;
				lcSqlstr=lcSqlstr+SqlText.Get(2816528)+lcTradefieldalias+SqlText.Get(8864);
				lcSqlstr=lcSqlstr+SqlText.Get(2816643)+lcTradejoinalias+SqlText.Get(8864);
				// Order here: product field, a fixed fragment, the product filter, then a closing
				// fragment.
				lcSqlstr=lcSqlstr+SqlText.Get(2816708)+lcProductcodefield+SqlText.Get(5262);
				lcSqlstr=lcSqlstr+SqlText.Get(2978802)+lcProductfilter+SqlText.Get(3123792);
				if (lbGrpaftersum)
				{
					lcSqlstr+=SqlText.Get(3123843);
					lcSqlstr=lcSqlstr+SqlText.Get(3123942)+lcFiltercond;
				}
				// In this section the branch list is added once, after grouping, using this
				// section's own prefix.
				if (tnEntirebranch==0)
				{
					lcSqlstr=lcSqlstr+SqlText.Get(2856369)+tcBranchfilter.Replace(",",SqlText.Get(2817086))+"')";
				}
				// The closing fragments depend on the angle as in the first section, and the
				// above-1000 variants insert one more fragment.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(372966);
					lcSqlstr+=SqlText.Get(466885);
					if(tnAngleselection==1004 || tnAngleselection==1044)
					{
						lcSqlstr+=SqlText.Get(2817129);
					}
					lcSqlstr+=SqlText.Get(2817229);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(372966);
					lcSqlstr+=SqlText.Get(466934);
					lcSqlstr+=SqlText.Get(3124033);
					if(tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(2817129);
					}
					lcSqlstr+=SqlText.Get(2817229);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(372966);
					lcSqlstr+=SqlText.Get(3124078);
					lcSqlstr+=SqlText.Get(3124033);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(2817129);
					}
					lcSqlstr+=SqlText.Get(2817229);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(372966);
					lcSqlstr+=SqlText.Get(559680);
					lcSqlstr+=SqlText.Get(3124033);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(2817129);
					}
					lcSqlstr+=SqlText.Get(2817229);
					lcSqlstr+=SqlText.Get(1544471);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(618734)+SqlText.Get(2689411)+SqlText.Get(2689462)+SqlText.Get(2689509)
						+SqlText.Get(3124129)+SqlText.Get(3124176)+SqlText.Get(3124227)+SqlText.Get(1544471);
				}

				// The third section rebuilds the filters again. Its settlement exclusion leaves
				// out 5009, so angle 5009 gets a settlement filter here but not in the second
				// section.
				if (string.IsNullOrWhiteSpace(tcExchangecode)==false)
				{
					lcExchange=tnEntireexchange==0 ? SqlText.Get(2840586)+tcExchangecode.Replace(",",SqlText.Get(2885229))+"')" :"";
				}
				if (string.IsNullOrWhiteSpace(tcBooktypecode)==false)
				{
					lcBooktype=(tnEntireexchange==0 && tnEntirebooktype==0) ? SqlText.Get(2840775)+tcBooktypecode.Replace(",",SqlText.Get(2840830))+"')":"";
				}
				lcSettlement="";
				if (tnEntireexchange==0 && tnEntirebooktype==0 && tnAngleselection!=11)
				{
					if (Math.Abs(tnAngleselection)!=6 && tnAngleselection!=9 && Math.Abs(tnAngleselection)!=206)
					{
						if (tnStartsettlement==0 && tnEndSettlement==0)
						{
							lcSettlement="";
						}
						else if (tnStartsettlement==tnEndSettlement)
						{
							lcSettlement=SqlText.Get(2885286)+tnStartsettlement+SqlText.Get(5262);
						}
						else
						{
							lcSettlement=SqlText.Get(2841900)+tnStartsettlement+SqlText.Get(2841953)+tnEndSettlement+SqlText.Get(5262);
						}
					}
				}
				lcFincaldatefilter="";
				if (Convert.ToString(tdStartdate)!=string.Empty)
				{
					if (Convert.ToString(tdEnddate)!=string.Empty)
					{
						if (tdStartdate==tdEnddate)
						{
							lcFincaldatefilter=SqlText.Get(2841070)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(27717);
						}
						else
						{
							lcFincaldatefilter=SqlText.Get(2841454)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(2885337)
							+tdEnddate.ToString("dd-MMM-yyyy")+SqlText.Get(2454889);
						}
					}
				}
				lcMsfirmnumber=tnIgnorefirmnumber==0 ? SqlText.Get(2842203)+loLdcommon.gcFirmnumber+SqlText.Get(8864) : SqlText.Get(2842079)+tcFirmFilter.Replace(",",SqlText.Get(2842142))+"')";
				// Here each transaction type maps directly to a complete condition fragment
				// instead of one built around a value.
				if(tcTransactiontype==SqlText.Get(2670116))
				{
					lcTrantypecond=SqlText.Get(3124280);
				}
				else if(tcTransactiontype==SqlText.Get(2670109))
				{
					lcTrantypecond=SqlText.Get(3124345);
				}
				else if(tcTransactiontype==SqlText.Get(2670090))
				{
					lcTrantypecond=SqlText.Get(3124410);
				}
				else if(tcTransactiontype==SqlText.Get(3114430))
				{
					lcTrantypecond=SqlText.Get(3124475);
				}

				// Branch and grouping conditions are rebuilt with this section's item and
				// single-branch fragments.
				lcBranchcond=string.Empty;
				lcFiltercond=string.Empty;
				if(loLdcommon.gcBranchid.Substring(0,1)=="A" && loLdcommon.gcBranchid!="ALL")
				{
					if(loLdcommon.gnSubho==1)
					{
						if(loLdcommon.gaSubbranchho.Length<=75 || loLdcommon.gnIndividuallogin==1)
						{
							lcBranchcond=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchho.Length-1;branchho++)
							{
								lcBranchcond=lcBranchcond+SqlText.Get(2842615)+loLdcommon.gaSubbranchho[branchho]+SqlText.Get(8864);
								if((branchho+1)<=loLdcommon.gaSubbranchho.Length-1)
								{
									if(loLdcommon.gaSubbranchho[branchho+1].Trim()!=string.Empty)
									{
										lcBranchcond+=SqlText.Get(24611);
									}
									else
									{
										lcBranchcond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
						else
						{
							lcBranchcond=SqlText.Get(2979316)+SqlText.Get(24795)+loLdcommon.gcFirmnumber+SqlText.Get(24868)+loLdcommon.gcUserid+SqlText.Get(8864);
							lcBranchcond+=SqlText.Get(24929);
						}
						if(loLdcommon.gnFamilyfilter==1 || loLdcommon.gnSubFamilyfilter==1 || loLdcommon.gnDealerfilter==1 || loLdcommon.gnTeamleaderfilter==1 || loLdcommon.gnIntroducerfilter==1 || loLdcommon.gnRelationshipfilter==1 || loLdcommon.gnCurDealerfilter==1  || loLdcommon.gnCrossdealerfilter==1)
						{
							lbGrpaftersum=true;
							lcFiltercond+=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchcode.Length-1;branchho++)
							{
								if(loLdcommon.gnFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25559)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnSubFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25592)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCurDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25672)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCrossdealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(218907)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnTeamleaderfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25721)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnIntroducerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25764)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25815)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								if((branchho+1)<=loLdcommon.gaSubbranchcode.Length-1)
								{
									if(loLdcommon.gaSubbranchcode[branchho+1].Trim()!=string.Empty)
									{
										lcFiltercond+=SqlText.Get(24611);
									}
									else
									{
										lcFiltercond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
					}
					else
					{
						lcBranchcond=SqlText.Get(2842668)+loLdcommon.gcBranchcode+SqlText.Get(8864);
					}
				}
				if(tnEntireproduct==0)
				{
					lcProductfilter=SqlText.Get(2842489)+tcProductfilter.Replace(",",SqlText.Get(2842554))+SqlText.Get(26674);
				}

				// The third section head adds the alias and a fixed fragment. Its body fragments
				// are added for every angle, without an angle switch.
				lcSqlstr+=SqlText.Get(2979510);
				lcSqlstr=lcSqlstr+SqlText.Get(243083)+lcTradetablealias+SqlText.Get(5262);
				if(tnAngleselection>1000)
				{
					lcSqlstr+=SqlText.Get(3124540);
				}
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(2980160);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(2979800);
					lcSqlstr+=SqlText.Get(2979982);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(2979889);
					lcSqlstr+=SqlText.Get(2979982);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(2980071);
					lcSqlstr+=SqlText.Get(2979982);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3124627)+SqlText.Get(3124716)+SqlText.Get(3124797)+SqlText.Get(2980071)+SqlText.Get(2979982);
				}
				lcSqlstr+=SqlText.Get(2979703)+SqlText.Get(3124878)+SqlText.Get(62034)+SqlText.Get(3124999)
					+SqlText.Get(3125217)+SqlText.Get(3125324)+SqlText.Get(62279)+SqlText.Get(62322)
					+SqlText.Get(3125429)+SqlText.Get(62034)+SqlText.Get(3124999)+SqlText.Get(3125496)
					+SqlText.Get(3125324)+SqlText.Get(62279)+SqlText.Get(62322)+SqlText.Get(3125603);
				lcSqlstr+=SqlText.Get(62034)+SqlText.Get(3125670)+SqlText.Get(3125898)+SqlText.Get(3125324)
					+SqlText.Get(62279)+SqlText.Get(62322)+SqlText.Get(3126025)+SqlText.Get(62034)
					+SqlText.Get(3125670)+SqlText.Get(3126092)+SqlText.Get(3125324)+SqlText.Get(62279)
					+SqlText.Get(62322)+SqlText.Get(3126219);
				// Filters are added in this section's own order: date, exchange, book type,
				// settlement, firm, the adjusted tcMainstring, tcSubstring, branch, product and
				// transaction type. The branch list and the grouping condition come after them.
				lcSqlstr=lcSqlstr+SqlText.Get(3126284)+(lbGrpaftersum ? SqlText.Get(3118462) : "");
				lcSqlstr=lcSqlstr+SqlText.Get(1722786)+lcFincaldatefilter+lcExchange+lcBooktype+lcSettlement;
				lcSqlstr=lcSqlstr+lcMsfirmnumber+tcMainstring.Replace(SqlText.Get(35987),SqlText.Get(2865731))+tcSubstring+lcBranchcond;
				lcSqlstr=lcSqlstr+lcProductfilter+lcTrantypecond;
				if (tnEntirebranch==0)
				{
					lcSqlstr=lcSqlstr+SqlText.Get(2983596)+tcBranchfilter.Replace(",",SqlText.Get(2861106))+"')";
				}
				if (lbGrpaftersum)
				{
					lcSqlstr+=SqlText.Get(3126351);
					lcSqlstr=lcSqlstr+SqlText.Get(3126464)+lcFiltercond;
				}
				// The 4/44 family adds its above-1000 fragment before its closing, while the 5 and
				// 3 families add theirs after a shared fragment. The 2 family adds the shared
				// fragment first and then the variant fragment.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(2862662);
					if(tnAngleselection==1004 || tnAngleselection==1044)
					{
						lcSqlstr+=SqlText.Get(2862723);
					}
					lcSqlstr+=SqlText.Get(3126569);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(3126632);
					if(tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(2862723);
					}
					lcSqlstr+=SqlText.Get(3126693);
					lcSqlstr+=SqlText.Get(3126569);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(3126758);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(2862723);
					}
					lcSqlstr+=SqlText.Get(3126693);
					lcSqlstr+=SqlText.Get(3126569);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(3126821);
					lcSqlstr+=SqlText.Get(3126693);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(2862723);
					}
					lcSqlstr+=SqlText.Get(3126569);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(365716)+SqlText.Get(3126882)+SqlText.Get(3126943)+SqlText.Get(3127000)
						+SqlText.Get(3126693)+SqlText.Get(3126821)+SqlText.Get(3126569);
				}
				// This closing fragment is added for every angle, after the angle-specific
				// closing.
				lcSqlstr+=SqlText.Get(1544471);

				// The fourth section rebuilds exchange, book type, settlement, firm, branch and
				// product. It does not use lcFincaldatefilter or lcTrantypecond.
				if (string.IsNullOrWhiteSpace(tcExchangecode)==false)
				{
					lcExchange=tnEntireexchange==0 ? SqlText.Get(2739035)+tcExchangecode.Replace(",",SqlText.Get(2739110))+"')" :"";
				}
				if (string.IsNullOrWhiteSpace(tcBooktypecode)==false)
				{
					lcBooktype=(tnEntireexchange==0 && tnEntirebooktype==0) ? SqlText.Get(2739323)+tcBooktypecode.Replace(",",SqlText.Get(1103))+"')":"";
				}
				lcSettlement="";
				// The all-zero settlement case is folded into the condition, so start 0 with end 0
				// leaves the filter empty. This section has no angle exclusion.
				if(tnEntireexchange==0 && tnEntirebooktype==0 && !(tnStartsettlement==0 && tnEndSettlement==0))
				{
					if (tnStartsettlement==tnEndSettlement)
					{
						lcSettlement=SqlText.Get(2739522)+tnStartsettlement+SqlText.Get(5262);
					}
					else
					{
						lcSettlement=SqlText.Get(2925)+tnStartsettlement+SqlText.Get(2994)+tnEndSettlement+SqlText.Get(5262);
					}
				}
				lcMsfirmnumber=tnIgnorefirmnumber==0 ? SqlText.Get(2740062)+loLdcommon.gcFirmnumber+SqlText.Get(8864) : SqlText.Get(2694150)+tcFirmFilter.Replace(",",SqlText.Get(2694229))+"')";

				lcBranchcond=string.Empty;
				lcFiltercond=string.Empty;
				if(loLdcommon.gcBranchid.Substring(0,1)=="A" && loLdcommon.gcBranchid!="ALL")
				{
					if(loLdcommon.gnSubho==1)
					{
						if(loLdcommon.gaSubbranchho.Length<=75 || loLdcommon.gnIndividuallogin==1)
						{
							lcBranchcond=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchho.Length-1;branchho++)
							{
								lcBranchcond=lcBranchcond+SqlText.Get(2694910)+loLdcommon.gaSubbranchho[branchho]+SqlText.Get(8864);
								if((branchho+1)<=loLdcommon.gaSubbranchho.Length-1)
								{
									if(loLdcommon.gaSubbranchho[branchho+1].Trim()!=string.Empty)
									{
										lcBranchcond+=SqlText.Get(24611);
									}
									else
									{
										lcBranchcond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
						else
						{
							lcBranchcond=SqlText.Get(2984189)+SqlText.Get(24795)+loLdcommon.gcFirmnumber+SqlText.Get(24868)+loLdcommon.gcUserid+SqlText.Get(8864);
							lcBranchcond+=SqlText.Get(24929);
						}
						if(loLdcommon.gnFamilyfilter==1 || loLdcommon.gnSubFamilyfilter==1 || loLdcommon.gnDealerfilter==1 || loLdcommon.gnTeamleaderfilter==1 || loLdcommon.gnIntroducerfilter==1 || loLdcommon.gnRelationshipfilter==1 || loLdcommon.gnCurDealerfilter==1  || loLdcommon.gnCrossdealerfilter==1)
						{
							lbGrpaftersum=true;
							lcFiltercond+=SqlText.Get(25546);
							for(int branchho=0;branchho<=loLdcommon.gaSubbranchcode.Length-1;branchho++)
							{
								if(loLdcommon.gnFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25559)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnSubFamilyfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25592)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCurDealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25672)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnCrossdealerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25631)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(218907)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnTeamleaderfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25721)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else if(loLdcommon.gnIntroducerfilter==1)
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25764)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								else
								{
									lcFiltercond=lcFiltercond+SqlText.Get(25815)+loLdcommon.gaSubbranchcode[branchho]+SqlText.Get(8864);
								}
								if((branchho+1)<=loLdcommon.gaSubbranchcode.Length-1)
								{
									if(loLdcommon.gaSubbranchcode[branchho+1].Trim()!=string.Empty)
									{
										lcFiltercond+=SqlText.Get(24611);
									}
									else
									{
										lcFiltercond+=SqlText.Get(24620);
										break;
									}
								}
							}
						}
					}
					else
					{
						lcBranchcond=SqlText.Get(2694971)+loLdcommon.gcBranchcode+SqlText.Get(8864);
					}
				}
				if(tnEntireproduct==0)
				{
					lcProductfilter=SqlText.Get(2744403)+tcProductfilter.Replace(",",SqlText.Get(2744482))+SqlText.Get(26674);
				}

				// The fourth section head uses the same alias layout as the third section with its
				// own fragments.
				lcSqlstr+=SqlText.Get(2984391);
				lcSqlstr=lcSqlstr+SqlText.Get(243083)+lcTradetablealias+SqlText.Get(5262);
				if(tnAngleselection>1000)
				{
					lcSqlstr+=SqlText.Get(3127057);
				}
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(2984822);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(2984644);
					lcSqlstr+=SqlText.Get(2985042);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(2984751);
					lcSqlstr+=SqlText.Get(2985042);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(3127158);
					lcSqlstr+=SqlText.Get(2985042);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3127265)+SqlText.Get(3127370)+SqlText.Get(3127479)+SqlText.Get(3127158)+SqlText.Get(2985042);
				}
				lcSqlstr+=SqlText.Get(2984529);
				lcSqlstr+=SqlText.Get(2985791);
				lcSqlstr=lcSqlstr+SqlText.Get(3127576)+(lbGrpaftersum ? SqlText.Get(3118462) : "");
				// Both dates are placed directly in their own fragments, so the start and end
				// dates are each written even when they are equal.
				lcSqlstr=lcSqlstr+SqlText.Get(3127675)+tdStartdate.ToString("dd-MMM-yyyy")+SqlText.Get(2454889);
				lcSqlstr=lcSqlstr+SqlText.Get(3127788)+tdEnddate.ToString("dd-MMM-yyyy")+SqlText.Get(27717);
				lcSqlstr=lcSqlstr+lcExchange+lcBooktype+lcSettlement+lcMsfirmnumber;
				// Angles 5 and 1005 replace a different fragment inside tcMainstring than the
				// other angles. In both cases lcFiltercond follows the product filter directly,
				// and it is empty when grouping is off.
				if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr=lcSqlstr+tcMainstring.Replace(SqlText.Get(3127901),SqlText.Get(3127930))+tcSubstring+lcBranchcond+lcProductfilter+lcFiltercond;
				}
				else
				{
					lcSqlstr=lcSqlstr+tcMainstring.Replace(SqlText.Get(3127991),SqlText.Get(3128020))+tcSubstring+lcBranchcond+lcProductfilter+lcFiltercond;
				}
				if (tnEntirebranch==0)
				{
					lcSqlstr=lcSqlstr+SqlText.Get(2740383)+tcBranchfilter.Replace(",",SqlText.Get(2740454))+"')";
				}
				// With grouping on, two fixed fragments are added here instead of lcFiltercond a
				// second time.
				if (lbGrpaftersum)
				{
					lcSqlstr+=SqlText.Get(3128083);
					lcSqlstr+=SqlText.Get(3128215);
				}
				// The 4/44 family ends its closing with one fragment less than the others, and all
				// families end with the same last fragment.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(2807378);
					if(tnAngleselection==1004 || tnAngleselection==1044)
					{
						lcSqlstr+=SqlText.Get(3128342);
					}
					lcSqlstr+=SqlText.Get(2987017);
					lcSqlstr+=SqlText.Get(26674);
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(3128409);
					lcSqlstr+=SqlText.Get(2875716);
					if(tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(3128342);
					}
					lcSqlstr+=SqlText.Get(2987017);
					lcSqlstr+=SqlText.Get(26674);
				}
				else if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(3128486);
					lcSqlstr+=SqlText.Get(2875716);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(3128342);
					}
					lcSqlstr+=SqlText.Get(2987017);
					lcSqlstr+=SqlText.Get(26674);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(365716);
					lcSqlstr+=SqlText.Get(2807457);
					lcSqlstr+=SqlText.Get(2875716);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(3128342);
					}
					lcSqlstr+=SqlText.Get(2987017);
					lcSqlstr+=SqlText.Get(26674);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(365716)+SqlText.Get(2745028)+SqlText.Get(3128525)+SqlText.Get(3128610)
						+SqlText.Get(2986555)+SqlText.Get(3128683)+SqlText.Get(2986784)+SqlText.Get(26674);
				}

				// After the four sections the final part is built. Angles 3, 2 and 1 each add
				// their own fragments. Every other angle, including unsupported ones, goes to the
				// else, where only the 4, 44 and 5 families add more.
				if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(2991072);
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(3128762);
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3128998)+SqlText.Get(3129234)+SqlText.Get(3129450)+SqlText.Get(3129533)+SqlText.Get(3129769);
				}
				else
				{
					lcSqlstr+=SqlText.Get(3129985);
					// Angles 4 and 1004 get the long column list, while 44 and 1044 get only two
					// of its fragments.
					if(tnAngleselection==4 || tnAngleselection==1004)
					{
						lcSqlstr+=SqlText.Get(2994966)+SqlText.Get(2995079)+SqlText.Get(2995192)+SqlText.Get(2995301)
							+SqlText.Get(2995410)+SqlText.Get(3130229)+SqlText.Get(2995618)+SqlText.Get(2995711)
							+SqlText.Get(2995804)+SqlText.Get(2995903)+SqlText.Get(2996006)+SqlText.Get(2996103)
							+SqlText.Get(2996204)+SqlText.Get(2996315)+SqlText.Get(2996434)+SqlText.Get(2996561)
							+SqlText.Get(2996658)+SqlText.Get(2996767);
						lcSqlstr+=SqlText.Get(2996864)+SqlText.Get(2996998)+SqlText.Get(2997132)+SqlText.Get(2998876)
							+SqlText.Get(2999022)+SqlText.Get(2999168)+SqlText.Get(2999314)+SqlText.Get(2999460)
							+SqlText.Get(2999624)+SqlText.Get(2999788)+SqlText.Get(2999928)+SqlText.Get(3000068)
							+SqlText.Get(3000220)+SqlText.Get(3000372)+SqlText.Get(3000512)+SqlText.Get(3000652)
							+SqlText.Get(3000792);
					}
					else if(tnAngleselection==44 || tnAngleselection==1044)
					{
						lcSqlstr+=SqlText.Get(3130229);
						lcSqlstr+=SqlText.Get(2995618);
					}
					else if(tnAngleselection==5 || tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(3130340);
					}
				}
				// Above-1000 angles get one more fragment before the common block shared by the
				// eleven supported angles.
				if(tnAngleselection>1000)
				{
					lcSqlstr+=SqlText.Get(3130441);
				}
				switch(tnAngleselection)
				{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 44:
					case 1002:
					case 1003:
					case 1004:
					case 1005:
					case 1044:
						lcSqlstr+=SqlText.Get(3130659)+SqlText.Get(3130817)+SqlText.Get(3130912)+SqlText.Get(3131007)
							+SqlText.Get(3131098)+SqlText.Get(3131189)+SqlText.Get(3131292)+SqlText.Get(3131582)
							+SqlText.Get(3131689)+SqlText.Get(3131798)+SqlText.Get(3131907)+SqlText.Get(3132016);
						break;
				}

				// Angles 3 and 2 build the same three-part shape with different middle fragments.
				// Their variants add an extra fragment after each part.
				if(tnAngleselection==3 || tnAngleselection==1003)
				{
					lcSqlstr+=SqlText.Get(3029335)+SqlText.Get(3029382)+SqlText.Get(3132123)+SqlText.Get(3029589)+SqlText.Get(3132246);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(3132357);
					}
					lcSqlstr+=SqlText.Get(3029833)+SqlText.Get(3132468)+SqlText.Get(3030116)+SqlText.Get(3132658);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(3132830);
					}
					lcSqlstr+=SqlText.Get(3030494)+SqlText.Get(3133006)+SqlText.Get(3030823)+SqlText.Get(3133240);
					if(tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(3133450);
					}
				}
				else if(tnAngleselection==2 || tnAngleselection==1002)
				{
					lcSqlstr+=SqlText.Get(3029335)+SqlText.Get(3029382)+SqlText.Get(3133668)+SqlText.Get(3029589)+SqlText.Get(3132246);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(3132357);
					}
					lcSqlstr+=SqlText.Get(3029833)+SqlText.Get(3133787)+SqlText.Get(3030116)+SqlText.Get(3132658);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(3132830);
					}
					lcSqlstr+=SqlText.Get(3030494)+SqlText.Get(3133971)+SqlText.Get(3030823)+SqlText.Get(3133240);
					if(tnAngleselection==1002)
					{
						lcSqlstr+=SqlText.Get(3133450);
					}
				}
				else if(tnAngleselection==1)
				{
					lcSqlstr+=SqlText.Get(3029335)+SqlText.Get(3029382)+SqlText.Get(3134197)+SqlText.Get(3134316)
						+SqlText.Get(3134427)+SqlText.Get(3029589)+SqlText.Get(3132246)+SqlText.Get(3034444)
						+SqlText.Get(3029833)+SqlText.Get(3134538)+SqlText.Get(3134722)+SqlText.Get(3134894)
						+SqlText.Get(3030116)+SqlText.Get(3132658)+SqlText.Get(3034735)+SqlText.Get(3030494)
						+SqlText.Get(3135066)+SqlText.Get(3135292)+SqlText.Get(3135502)+SqlText.Get(3030823)
						+SqlText.Get(3133240)+SqlText.Get(3135712);
				}
				else
				{
					// Other angles share this three-part shape. The 5 family adds a fragment to
					// each part, and above-1000 values add another after it.
					lcSqlstr+=SqlText.Get(3029335)+SqlText.Get(3029382)+SqlText.Get(3035811)+SqlText.Get(3029589);
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3132357);
					}
					if(tnAngleselection==5 || tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(3132246);
					}
					lcSqlstr+=SqlText.Get(3029833)+SqlText.Get(3036041)+SqlText.Get(3030116);
					if(tnAngleselection==5 || tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(3132658);
					}
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3132830);
					}
					lcSqlstr+=SqlText.Get(3030494)+SqlText.Get(3036401)+SqlText.Get(3030823);
					if(tnAngleselection==5 || tnAngleselection==1005)
					{
						lcSqlstr+=SqlText.Get(3133240);
					}
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3133450);
					}
				}

				// This branch builds the final filter and trailing parts for the 4 and 44
				// families.
				if(tnAngleselection==4 || tnAngleselection==1004 || tnAngleselection==44 || tnAngleselection==1044)
				{
					lcSqlstr+=SqlText.Get(3038842)+SqlText.Get(3038925)+SqlText.Get(3039205)+SqlText.Get(1318736)
						+SqlText.Get(1318819)+SqlText.Get(1318930)+SqlText.Get(1319033)+SqlText.Get(1319152)
						+SqlText.Get(1319284)+SqlText.Get(1319401)+SqlText.Get(1319516)+SqlText.Get(1319666)
						+SqlText.Get(1319800)+SqlText.Get(1319883)+SqlText.Get(1319994)+SqlText.Get(1320093)
						+SqlText.Get(1320188)+SqlText.Get(1320305)+SqlText.Get(1320416)+SqlText.Get(1320499);
					lcSqlstr+=SqlText.Get(1320610)+SqlText.Get(1320717)+SqlText.Get(1320828)+SqlText.Get(1320955)
						+SqlText.Get(1321093)+SqlText.Get(1321204)+SqlText.Get(1321331)+SqlText.Get(1321477)
						+SqlText.Get(1321596)+SqlText.Get(1321728)+SqlText.Get(1321886)+SqlText.Get(1322001)
						+SqlText.Get(1322151)+SqlText.Get(1322321)+SqlText.Get(1322436)+SqlText.Get(1322584);
					lcSqlstr+=SqlText.Get(1322752)+SqlText.Get(1322875)+SqlText.Get(1323027)+SqlText.Get(1323207)
						+SqlText.Get(1323322)+SqlText.Get(1323474)+SqlText.Get(1323646)+SqlText.Get(1323778)
						+SqlText.Get(1323934)+SqlText.Get(1324126)+SqlText.Get(1324245)+SqlText.Get(1324403)
						+SqlText.Get(1324577)+SqlText.Get(1324696)+SqlText.Get(1324848);
					// With glEnablesecurity on, a condition tied to gcFirmnumber and gcUserid
					// opens here. A matching fragment after the zone, region and branch filters
					// closes it, so the two security checks must stay paired.
					if(loLdcommon.glEnablesecurity)
					{
						lcSqlstr+=SqlText.Get(1847412);
						lcSqlstr=lcSqlstr+SqlText.Get(1847523)+loLdcommon.gcFirmnumber+SqlText.Get(8864);
						lcSqlstr=lcSqlstr+SqlText.Get(1847610)+loLdcommon.gcUserid+SqlText.Get(8864);
						lcSqlstr+=SqlText.Get(3135938);
					}
					// tcFinalfilter is added as given, and only in this 4/44 branch, so other
					// angles leave it out.
					lcSqlstr=lcSqlstr+SqlText.Get(45497)+tcFinalfilter;
					// Zone, region and branch lists use the same comma-to-separator expansion as
					// the earlier filters. Each applies when its switch is 0, and a null list with
					// switch 0 throws.
					if(tnEntireZone==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032746)+tcZonefilter.Replace(",",SqlText.Get(2740200))+"')";
					}
					if(tnEntireregion==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032811)+tcRegionfilter.Replace(",",SqlText.Get(2740322))+"')";
					}
					if(tnEntirebranch==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3039677)+tcBranchfilter.Replace(",",SqlText.Get(3039724))+"')";
					}
					if(loLdcommon.glEnablesecurity)
					{
						lcSqlstr+=SqlText.Get(1971216);
					}
					// Two trailing parts follow, and each gets an extra fragment for above-1000
					// angles.
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(3038581);
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3136210);
					}
					lcSqlstr+=SqlText.Get(575880);
					lcSqlstr+=SqlText.Get(3044323);
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3136210);
					}
				}
				else if(tnAngleselection==5 || tnAngleselection==1005)
				{
					// The 5 family has its own opening fragments and a different branch-list
					// prefix, but handles zone and region in the same way.
					lcSqlstr+=SqlText.Get(3136406)+SqlText.Get(3038039)+SqlText.Get(3038321)+SqlText.Get(1318736)
						+SqlText.Get(3031293)+SqlText.Get(3035359)+SqlText.Get(1319033)+SqlText.Get(1319152)
						+SqlText.Get(1319284)+SqlText.Get(1319401)+SqlText.Get(1319516)+SqlText.Get(1319666);
					if(tnEntireZone==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032746)+tcZonefilter.Replace(",",SqlText.Get(2740200))+"')";
					}
					if(tnEntireregion==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032811)+tcRegionfilter.Replace(",",SqlText.Get(2740322))+"')";
					}
					if(tnEntirebranch==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3136493)+tcBranchfilter.Replace(",",SqlText.Get(3136548))+"')";
					}
					lcSqlstr+=SqlText.Get(618734);
					lcSqlstr+=SqlText.Get(3038581);
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3136210);
					}
					lcSqlstr+=SqlText.Get(575880);
					lcSqlstr+=SqlText.Get(3136597);
					if(tnAngleselection>1000)
					{
						lcSqlstr+=SqlText.Get(3136210);
					}
				}
				else if(tnAngleselection==1)
				{
					// Angle 1 places its own opening and ending fragments around the shared zone,
					// region and branch filters.
					lcSqlstr+=SqlText.Get(3136668)+SqlText.Get(3136755)+SqlText.Get(3137037)+SqlText.Get(3137289)
						+SqlText.Get(1318736)+SqlText.Get(3031293)+SqlText.Get(3035359)+SqlText.Get(1319033)
						+SqlText.Get(1319152)+SqlText.Get(1319284)+SqlText.Get(1319401)+SqlText.Get(1319516)
						+SqlText.Get(1319666);
					if(tnEntireZone==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032746)+tcZonefilter.Replace(",",SqlText.Get(2740200))+"')";
					}
					if(tnEntireregion==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032811)+tcRegionfilter.Replace(",",SqlText.Get(2740322))+"')";
					}
					if(tnEntirebranch==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3136493)+tcBranchfilter.Replace(",",SqlText.Get(3136548))+"')";
					}
					lcSqlstr+=SqlText.Get(618734)+SqlText.Get(3137535)+SqlText.Get(3137739)+SqlText.Get(618908)
						+SqlText.Get(3137927)+SqlText.Get(3138131);
					lcSqlstr+=SqlText.Get(575880)+SqlText.Get(3137535)+SqlText.Get(618908)+SqlText.Get(3138317)
						+SqlText.Get(3138505);
				}
				else if(tnAngleselection==3 || tnAngleselection==2 || tnAngleselection==1003 || tnAngleselection==1002)
				{
					// Angles 2, 3 and their variants share the filter part, and only the trailing
					// fragment differs between the 3 and 2 families.
					lcSqlstr+=SqlText.Get(1318736)+SqlText.Get(3031293)+SqlText.Get(3035359)+SqlText.Get(1319033)
						+SqlText.Get(1319152)+SqlText.Get(1319284)+SqlText.Get(1319401)+SqlText.Get(1319516)
						+SqlText.Get(1319666);
					if(tnEntireZone==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032746)+tcZonefilter.Replace(",",SqlText.Get(2740200))+"')";
					}
					if(tnEntireregion==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3032811)+tcRegionfilter.Replace(",",SqlText.Get(2740322))+"')";
					}
					if(tnEntirebranch==0)
					{
						lcSqlstr=lcSqlstr+SqlText.Get(3136493)+tcBranchfilter.Replace(",",SqlText.Get(3136548))+"')";
					}
					if(tnAngleselection==3 || tnAngleselection==1003)
					{
						lcSqlstr+=SqlText.Get(618734);
						lcSqlstr+=SqlText.Get(3034123);
						if(tnAngleselection>1000)
						{
							lcSqlstr+=SqlText.Get(3136210);
						}
						lcSqlstr+=SqlText.Get(575880);
						lcSqlstr+=SqlText.Get(3034123);
						if(tnAngleselection>1000)
						{
							lcSqlstr+=SqlText.Get(3136210);
						}
					}
					else
					{
						lcSqlstr+=SqlText.Get(618734);
						lcSqlstr+=SqlText.Get(3138505);
						if(tnAngleselection>1000)
						{
							lcSqlstr+=SqlText.Get(3136210);
						}
						lcSqlstr+=SqlText.Get(575880);
						lcSqlstr+=SqlText.Get(3138505);
						if(tnAngleselection>1000)
						{
							lcSqlstr+=SqlText.Get(3136210);
						}
					}
				}

				// The adapter is stored on loLdcommon, not in a local, so the caller can reach it
				// after the call. Fill runs on the already open gcConn and leaves it open.
				loLdcommon.moDataadapter=new OracleDataAdapter(lcSqlstr,loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(ldt);
				// On success gcErrormessage holds the row count, for example Total rows: 0 for an
				// empty result. A non-empty message does not by itself mean an error.
				loLdcommon.gcErrormessage="Total rows: "+ldt.Rows.Count.ToString();

				return ldt;
			}
			catch(Exception ex)
			{
				int lnErrline;
				lnErrline=0;
				if (Regex.IsMatch(ex.StackTrace, @"\d:line \d"))
				{
					if(Regex.Match(ex.StackTrace, @"\d:line \d").Index>0)
					{
						lnErrline=Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
					}
				}
				// The message starts with "#Error:" and names this method through reflection,
				// which tells it apart from the "Total rows" message.
				loLdcommon.gcErrormessage = "#Error: "+ex.Message+System.Environment.NewLine+"Function: "+System.Reflection.MethodBase.GetCurrentMethod().Name+", Line: "+lnErrline;
				// The connection is closed on any failure, so after a null from this path the
				// caller must reopen gcConn.
				if (loLdcommon.gcConn.State==ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				// The log entry records the stack trace, the message, the firm, the user id joined
				// to the login IP address, and the SQL text as far as it was built.
				loLdcommon.WriteToErrorLog("AldeRia (getBrokeragedetail)",ex.StackTrace,loLdcommon.gcErrormessage,loLdcommon.gcFirmnumber,loLdcommon.gcUserid+loLdcommon.gcLoginipaddress,lcSqlstr);
				return null;
			}
		}
	}
}
