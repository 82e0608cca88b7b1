/*
 * Builds one long query text from fixed Myy string constants and the caller's filters, runs it
 * through an OracleDataAdapter on the connection held by the ldclasslibrary object, and returns
 * the filled DataTable. Control passes through guard checks, then the branch filter fragments
 * FQrybranchho and FQrybranchfam built from that object's branch fields, then one of two head
 * sections chosen by tnIgnorePrevioustrades, then a shared tail that repeats the firm number,
 * exchange, book type, settlement, product code and branch filter several times. The caller must
 * open gcConn beforehand, and every path that finds it open closes it before returning. Each
 * failure returns null and leaves its reason in gcErrormessage; exceptions are also passed to
 * WriteToErrorLog.
 */
using System;

using System.Data;

using System.Linq;

using System.Data.Common;

using System.Diagnostics;

using System.Reflection;





using System.Text.RegularExpressions;



using System.Data.SqlClient;



using Oracle.ManagedDataAccess.Client;



using Microsoft.VisualBasic;

using Microsoft.VisualBasic.CompilerServices;



namespace sebimtf
{
	public partial class Sebimtfdetails
	{
		/// <summary>
		/// Doubles every single quote so the value can sit inside a quoted literal in the query
		/// text, so "O'Neil" becomes "O''Neil". A null argument is returned unchanged, and
		/// concatenating that null adds nothing to the text.
		/// </summary>
		private static string SqlText(string tcValue)
		{
			return tcValue == null ? tcValue : tcValue.Replace("'", "''");
		}

		/// <summary>
		/// Returns the query result, or null on any guard failure, on an empty result or on an
		/// exception, with gcErrormessage set in each case. Besides its arguments it reads the
		/// ldclasslibrary fields gcConn, gcBranchid, gcBranchcode, gnSubho, gaSubbranchho,
		/// gaSubbranchcode, gcFirmnumber and the filter flags. tnIgnorePrevioustrades equal to 0
		/// selects the first head section, and any other value selects the second, which also uses
		/// tdPreviousdate. The Sq-prefixed exchange, book type and settlement feed only one block
		/// of the tail, while the plain ones feed the others.
		/// </summary>
		public DataTable Sebimtfposition(Ldcommon.ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, System.DateTime tdTransactiondate, string tcSqExchangecode, string tcSqBooktypecode, int tnSqSettlement, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnIgnorePrevioustrades, System.DateTime tdPreviousdate)
		{
			// Declared outside the try so the catch block can pass whatever text was built before
			// the failure to WriteToErrorLog. It stays empty if the failure comes before the query
			// build starts.
			string lcStringsql = string.Empty;
			// Stays empty until Fill runs, and is returned only if Fill produced at least one row.
			DataTable loDatatable = new DataTable();
			try
			{
				// The method never opens the connection itself, so the caller must open it first.
				// This exit returns null without touching gcConn because it is not open.
				if (loLdcommon.gcConn.State != ConnectionState.Open)
				{
				   loLdcommon.gcErrormessage = (Myy.Myycaa7acdf88ff4433bbe3d51ce1e28433);
					return null;
				}
				if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
				{
					// From this check on, every early exit closes gcConn before returning null. A
					// caller that wants to retry must therefore reopen the connection, or the
					// first guard will reject the next call.
					loLdcommon.gcErrormessage = (Myy.My08c076875daa4d4c9f166837e27d9d44);
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// A product code of 0 is rejected. Any other integer, negative ones included,
				// passes and is later written into the text as its plain decimal form.
				if (tnProductcode == 0)
				{
					loLdcommon.gcErrormessage = (Myy.Myf0868db927b2445493ba20e04b498c49);
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// The trimmed product type must equal one Myy constant exactly, so the comparison
				// is case-sensitive and surrounding spaces are ignored. A null tcProducttype makes
				// Trim throw, and the catch block handles that exception.
				if (tcProducttype.Trim() != (Myy.Myb7b4bfc85d524147a44272bade328950))
				{
					loLdcommon.gcErrormessage = (Myy.My28fa3f6f6ec847f2b96543a4d28fafc7);
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// Both fragments start empty and stay empty unless the branch checks below pass.
				// They are appended to the query text as they stand, so an empty fragment adds
				// nothing where it is used.
				string FQrybranchho = string.Empty;
                string FQrybranchfam = string.Empty;
				// Filters are built only when the first character of gcBranchid matches one
				// constant and the whole id differs from another constant. Substring(0, 1) throws
				// on an empty or null gcBranchid, and that exception goes to the catch block.
				if (loLdcommon.gcBranchid.Substring(0, 1) == (Myy.My6b5ea6f385de47caaf52cc88b1a23999))
				{
					if (loLdcommon.gcBranchid != (Myy.My1d0bbea3c8bf470cbd970cf866a06208))
					{
						// When gnSubho is 1, the branch filter lists every entry of gaSubbranchho.
						// Any other value gives a single-value filter on gcBranchcode, built in
						// the else branch below. FQrybranchfam is filled only on this gnSubho
						// path.
						if (loLdcommon.gnSubho == 1)
						{
							FQrybranchho = (Myy.My46b5fe54bd3a4b529cc86b780de32961);
							// Each entry is wrapped in the opening constant and the shared
							// quote-closing constant. Looking ahead one entry, a non-blank next
							// entry adds a separator, while a blank one adds a closing fragment
							// and ends the loop. Example with {"A","B",""}: A is followed by a
							// separator, and B is followed by the closing fragment before the loop
							// stops. Entry 0 is always appended, even when blank. When the last
							// entry is non-blank, nothing is appended after it. A null next entry
							// makes Trim throw.
							for (int i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
							{
								FQrybranchho = FQrybranchho + (Myy.Myc5e8e77ca41c4590a4b689e79ffc30f7) + SqlText(loLdcommon.gaSubbranchho[i]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
								if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
								{
									if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
										FQrybranchho += (Myy.My7bc536e249be4c3b9c507459f0108bdc);
									else
									{
										FQrybranchho += (Myy.My23793d3d19ea4d8896ab89e15e1a701e);
										break;
									}
								}
							}
							// The single | evaluates all seven flag comparisons, and any flag
							// equal to 1 builds the family-style fragment. Inside the loop the
							// flags are tested in a fixed priority: family, sub-family, dealer,
							// current dealer, team leader, introducer, and otherwise the last
							// constant. If several flags are 1, the first one in that chain
							// decides the fragment for every entry.
							if (loLdcommon.gnFamilyfilter == 1 | loLdcommon.gnSubFamilyfilter == 1 | loLdcommon.gnDealerfilter == 1 | loLdcommon.gnTeamleaderfilter == 1 | loLdcommon.gnIntroducerfilter == 1 | loLdcommon.gnRelationshipfilter == 1 | loLdcommon.gnCurDealerfilter == 1)
							{
								int lnIndex = 0;
                                FQrybranchfam += (Myy.My1ecd6205f0034182900bc074bc527669);
                                lnIndex = 0;
                                // Walks gaSubbranchcode with the same lookahead and stop rule as
                                // the gaSubbranchho loop. A blank entry ends the list, and the
                                // entry before it is followed by the closing fragment.
                                while (lnIndex <= loLdcommon.gaSubbranchcode.Length - 1)
								{
									if (loLdcommon.gnFamilyfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.My527f89a411e342eca5aa489a9c220804) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else if (loLdcommon.gnSubFamilyfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.My78e1d29eb8a540a585041acd4a4a610d) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else if (loLdcommon.gnDealerfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.My23f7e13f8987483fb809d5bb3e1e7a69) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else if (loLdcommon.gnCurDealerfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.Myc24f40f8b37f4369a2ac5e19a13d31ab) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else if (loLdcommon.gnTeamleaderfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.My723b0488964541198dba20cccc5ea162) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else if (loLdcommon.gnIntroducerfilter == 1)
										FQrybranchfam = FQrybranchfam + (Myy.My091b3388fb404588a7ecd123f1584cc6) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									else
										FQrybranchfam = FQrybranchfam + (Myy.Myd205244b5b1b4b2399cdf8f03e64f64f) + SqlText(loLdcommon.gaSubbranchcode[lnIndex]) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
									// The lookahead happens before lnIndex advances, so break
									// leaves the loop right after appending the closing fragment
									// and does not process the blank entry.
									if (lnIndex + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
									{
										if (loLdcommon.gaSubbranchcode[lnIndex + 1].Trim() != string.Empty)
											FQrybranchfam += (Myy.My7bc536e249be4c3b9c507459f0108bdc);
										else
										{
											FQrybranchfam += (Myy.My23793d3d19ea4d8896ab89e15e1a701e);
											break;
										}
									}
									lnIndex++;
								}
							}
						}
						else
							FQrybranchho = (Myy.My3eda97a044cd4a3a8f3d383ce6826065) + SqlText(loLdcommon.gcBranchcode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
					}
				}
				// Only the head section depends on this flag. Value 0 filters by tdTransactiondate
				// alone. Any other value also brings in tdPreviousdate, the day before it, and a
				// second firm-number condition, and both paths then receive the same shared tail.
				if (tnIgnorePrevioustrades == 0)
				{
					lcStringsql = lcStringsql + (Myy.My5be64293b1d247d4af0c7b18b2117a60);
					lcStringsql = lcStringsql + (Myy.Myc62bb080190a480aa7d25a6bdfe3a93c);
					lcStringsql = lcStringsql + (Myy.My3e9ff8647e2341f082a5c59d240a3503);
					lcStringsql = lcStringsql + (Myy.My9caefa932db947caa0b1d02ba5b167b9);
					lcStringsql = lcStringsql + (Myy.My1ba9c69e932a4c71b5caa96ef84c51fd);
					lcStringsql = lcStringsql + (Myy.My1921c7ec23cf49c486c0215edb40dd30);
					lcStringsql = lcStringsql + (Myy.My3eb8f25c547646b282c4d0f3ebc70000);
					lcStringsql = lcStringsql + (Myy.Myb76a9b7e3ddf4cca9b36c9b01bc485bb);
					lcStringsql = lcStringsql + (Myy.My5cb43f7d160f4dcfbe9e130608c3f6ca);
					lcStringsql = lcStringsql + (Myy.My5216816024c74843963912a64bb31f4f);
					lcStringsql = lcStringsql + (Myy.My23f1b4f659e74c25bed7ab7d0fb1b424);
					lcStringsql = lcStringsql + (Myy.My1921c7ec23cf49c486c0215edb40dd30);
					lcStringsql = lcStringsql + (Myy.My3eb8f25c547646b282c4d0f3ebc70000);
					lcStringsql = lcStringsql + (Myy.My38fb5a54b59d47fe8b95ecc953d63918);
					lcStringsql = lcStringsql + (Myy.My5cb43f7d160f4dcfbe9e130608c3f6ca);
					lcStringsql = lcStringsql + (Myy.My3d7f54d9936e474da85a6cd22760d69d);
					lcStringsql = lcStringsql + (Myy.My4cd400a6c3b2435cb97cd50b2c68c676);
					lcStringsql = lcStringsql + (Myy.My9ddb81fef918414fb21c7b1bd3c76c01);
					lcStringsql = lcStringsql + (Myy.Mye09346af97ca4a1fa83e7bde98d79a4f);
					lcStringsql = lcStringsql + (Myy.My11886238);
					// The firm number is always quoted through SqlText, and this same pattern
					// recurs for every text argument in the method.
					lcStringsql = lcStringsql + (Myy.Myfb2049a36fe44dfda9488c1e33dcd5ab) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
					// Joining the array is the same as appending its parts in order. The exchange
					// code appears twice, between three constants.
					string[] laSqlparts = new string[6];
					laSqlparts[0] = lcStringsql;
					laSqlparts[1] = (Myy.My85cd65c4eba1477a8e61b8411845478c);
					laSqlparts[2] = SqlText(tcExchangecode);
					laSqlparts[3] = (Myy.My1fd9f9facc363b4374fe3b822b48fea9);
					laSqlparts[4] = SqlText(tcExchangecode);
					laSqlparts[5] = (Myy.My9ed43f06f6df4ef5af01d6d4c35d0c70);
					lcStringsql = string.Concat(laSqlparts);
					lcStringsql += (Myy.My5b51564b48144f7ab53d940b56566b82);
					// The product code goes in through ToString without SqlText and without
					// quotes. For example, 42 becomes the text 42.
					string[] laProductparts = new string[4]{lcStringsql,
				(Myy.My45a4bad56c8148c1b46ed508057e2fe3), null, null};
					laProductparts[2] = tnProductcode.ToString();
					laProductparts[3] = (Myy.My4ee0c0cee8bf4e41a995de224b94d266);
					lcStringsql = string.Concat(laProductparts);
					lcStringsql += (Myy.My32340f29694e4c07b49bccd0672a9e4c);
					lcStringsql += (Myy.My78f20a80b12749b3a9466cc4566b67bf);
					lcStringsql += (Myy.My5f2e6927d3904b84915e9a20175d8fd9);
					lcStringsql += (Myy.Myed18709ae21d433cbdb8adf635039b30);
					lcStringsql += (Myy.My56063b811e4444a983c2b23feb27b0a9);
					lcStringsql += (Myy.Myed96da6ed6ee45bd8fefad7ad640bec5);
					lcStringsql += (Myy.My47c2347f6c52497f8dd3c09d68211174);
					// FQrybranchho is appended raw. When no branch filter applied, only the
					// constant before it is added.
					lcStringsql = lcStringsql + (Myy.My17b57e9bb8ab4501a0cceb22301e8ed4) + FQrybranchho;
					// Every date in the method uses the same Myy format constant, so all date
					// literals in the query share one layout.
					lcStringsql = lcStringsql + (Myy.Myb77e190d7c254c0abb9762353795a148) + tdTransactiondate.ToString((Myy.Myd813e5bfb8f847d1bd08121cbeb4ead7)) + (Myy.My4410cee6172d4516aa57b96a402091f4);
					lcStringsql += (Myy.My49d11afa33e345b8a5a3ed5fc0ef6725);
					lcStringsql += (Myy.Myd610d8b61ba44342ab32baf4622fab1d);
					lcStringsql += (Myy.Mydf5ef2cb0a96446b9897dda73ebb26a5);
					lcStringsql += (Myy.My3a9c79ba409e4f9ba32f05003ca8b351);
					lcStringsql += (Myy.My95e89d4e33524164958b68193a4f5166);
					lcStringsql += (Myy.My24ea69cdcdb24d2b86c30ecfddc8704a);
					lcStringsql += (Myy.My51294d893f7d4373a9b02f3864c0925c);
					lcStringsql += (Myy.Mya03dd9ade9474bf5a00c5f7f22555d25);
					lcStringsql += (Myy.My3429258);
					lcStringsql += (Myy.My580111);
				}
				else
				{
					// This head takes the same firm, exchange and product inputs as the first one
					// but uses a different set of constants around them, and adds a previous-date
					// window.
					lcStringsql += (Myy.My70a4e0780e324e769e925784ff86a637);
					lcStringsql += (Myy.My8c73a08930084877919545861224bac6);
					lcStringsql += (Myy.My454e248d44324afaaadf3aa2cf5d33bd);
					lcStringsql += (Myy.My196fcd6d1427418fa73b12bb046abcb3);
					lcStringsql += (Myy.My1ba9c69e932a4c71b5caa96ef84c51fd);
					lcStringsql += (Myy.My31b3183cf2a44122a837b9757ea75423);
					lcStringsql += (Myy.My371008c843054c9f9e64884c9818ef95);
					lcStringsql += (Myy.My6f15e5b4b8b343db8ebda89e35021236);
					lcStringsql += (Myy.My221c2d60ea28422783b618f0b7c7acfc);
					lcStringsql += (Myy.My372f4b2f43d74fb7ade55e922b824ed2);
					lcStringsql += (Myy.My4cd400a6c3b2435cb97cd50b2c68c676);
					lcStringsql += (Myy.My1921c7ec23cf49c486c0215edb40dd30);
					lcStringsql += (Myy.My371008c843054c9f9e64884c9818ef95);
					lcStringsql += (Myy.My038d98341f184846aa39f832ab2c8308);
					lcStringsql += (Myy.My221c2d60ea28422783b618f0b7c7acfc);
					lcStringsql += (Myy.My5216816024c74843963912a64bb31f4f);
					lcStringsql += (Myy.My14495410);
					lcStringsql += (Myy.My9ddb81fef918414fb21c7b1bd3c76c01);
					lcStringsql += (Myy.Mye09346af97ca4a1fa83e7bde98d79a4f);
					lcStringsql += (Myy.My11886238);
					lcStringsql = lcStringsql + (Myy.Myfb2049a36fe44dfda9488c1e33dcd5ab) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
					string[] laSqlparts = new string[6];
					laSqlparts[0] = lcStringsql;
					laSqlparts[1] = (Myy.My85cd65c4eba1477a8e61b8411845478c);
					laSqlparts[2] = SqlText(tcExchangecode);
					laSqlparts[3] = (Myy.My1fd9f9facc363b4374fe3b822b48fea9);
					laSqlparts[4] = SqlText(tcExchangecode);
					laSqlparts[5] = (Myy.My9ed43f06f6df4ef5af01d6d4c35d0c70);
					lcStringsql = string.Concat(laSqlparts);
					lcStringsql += (Myy.My5b51564b48144f7ab53d940b56566b82);
					string[] laProductparts = new string[4]{lcStringsql,
				(Myy.My45a4bad56c8148c1b46ed508057e2fe3), null, null};
					laProductparts[2] = tnProductcode.ToString();
					laProductparts[3] = (Myy.My4ee0c0cee8bf4e41a995de224b94d266);
					lcStringsql = string.Concat(laProductparts);
					lcStringsql += (Myy.My32340f29694e4c07b49bccd0672a9e4c);
					lcStringsql += (Myy.My5f2e6927d3904b84915e9a20175d8fd9);
					lcStringsql += (Myy.My78f20a80b12749b3a9466cc4566b67bf);
					lcStringsql += (Myy.Myed18709ae21d433cbdb8adf635039b30);
					lcStringsql += (Myy.My56063b811e4444a983c2b23feb27b0a9);
					lcStringsql += (Myy.Myed96da6ed6ee45bd8fefad7ad640bec5);
					lcStringsql += (Myy.My47c2347f6c52497f8dd3c09d68211174);
					lcStringsql = lcStringsql + (Myy.My17b57e9bb8ab4501a0cceb22301e8ed4) + FQrybranchho;
					// The previous-date condition comes before the transaction-date condition.
					// Both are formatted the same way and closed with the same constant.
					lcStringsql = lcStringsql + (Myy.My47d219a259ea426594f7ae0dfb425396) + tdPreviousdate.ToString((Myy.Myd813e5bfb8f847d1bd08121cbeb4ead7)) + (Myy.My4410cee6172d4516aa57b96a402091f4);
					lcStringsql = lcStringsql + (Myy.Myb77e190d7c254c0abb9762353795a148) + tdTransactiondate.ToString((Myy.Myd813e5bfb8f847d1bd08121cbeb4ead7)) + (Myy.My4410cee6172d4516aa57b96a402091f4);
					lcStringsql += (Myy.My49d11afa33e345b8a5a3ed5fc0ef6725);
					lcStringsql += (Myy.Myd610d8b61ba44342ab32baf4622fab1d);
					lcStringsql += (Myy.Mydf5ef2cb0a96446b9897dda73ebb26a5);
					lcStringsql += (Myy.My3a9c79ba409e4f9ba32f05003ca8b351);
					lcStringsql += (Myy.My95e89d4e33524164958b68193a4f5166);
					lcStringsql += (Myy.My147435);
					// AddDays(-1.0) moves back one calendar day, crossing month and year ends. For
					// example, a previous date on the first of a month gives the last day of the
					// month before.
					string lcDaybeforeprevious = tdPreviousdate.AddDays(-1.0).ToString((Myy.Myd813e5bfb8f847d1bd08121cbeb4ead7));
					lcStringsql = lcStringsql + (Myy.My13054266) + lcDaybeforeprevious + (Myy.My9add2e3b44d04f11bafdbb5f7dbf2d0f);
					lcStringsql += (Myy.My14495493);
					lcStringsql += (Myy.My14495610);
					lcStringsql += (Myy.My14495723);
					lcStringsql += (Myy.My14495840);
					lcStringsql += (Myy.My14495959);
					lcStringsql += (Myy.My14496143);
					// The firm number is filtered a second time inside this head's extra section,
					// again quoted through SqlText.
					lcStringsql = lcStringsql + (Myy.My14496236) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
					lcStringsql += (Myy.My14496335);
					lcStringsql += (Myy.My414808);
					lcStringsql += (Myy.My14496440);
					lcStringsql += (Myy.My14496535);
					lcStringsql += (Myy.My14496628);
					lcStringsql += (Myy.My138728);
					lcStringsql += (Myy.My14496725);
					lcStringsql += (Myy.My14496760);
					lcStringsql += (Myy.My14496787);
					lcStringsql += (Myy.My14496931);
					lcStringsql += (Myy.My14497046);
					lcStringsql += (Myy.My14497169);
					lcStringsql += (Myy.My14497288);
					lcStringsql += (Myy.My14497403);
					lcStringsql += (Myy.My14497530);
					lcStringsql += (Myy.My14497736);
					lcStringsql += (Myy.My14497940);
					lcStringsql += (Myy.My14498140);
					lcStringsql += (Myy.My14498338);
					lcStringsql += (Myy.My14498534);
					lcStringsql += (Myy.My14498742);
					lcStringsql += (Myy.My14498934);
					lcStringsql += (Myy.My14499126);
					lcStringsql += (Myy.My14499338);
					lcStringsql += (Myy.My14499548);
					lcStringsql += (Myy.My14499754);
					lcStringsql += (Myy.My14499958);
					lcStringsql += (Myy.My14500160);
					lcStringsql += (Myy.My14500374);
					lcStringsql += (Myy.My14500572);
					lcStringsql += (Myy.My14500744);
					lcStringsql += (Myy.My138728);
				}
				// The shared tail starts here. It is appended after either head, so any change
				// below affects both values of tnIgnorePrevioustrades.
				lcStringsql += (Myy.My580138);
				lcStringsql += (Myy.My580177);
				lcStringsql += (Myy.My14500857);
				lcStringsql += (Myy.My580660);
				lcStringsql += (Myy.My580747);
				lcStringsql += (Myy.My580820);
				lcStringsql += (Myy.My580895);
				lcStringsql += (Myy.My580958);
				lcStringsql += (Myy.My581049);
				lcStringsql += (Myy.My581126);
				lcStringsql += (Myy.My581209);
				lcStringsql += (Myy.My581294);
				lcStringsql += (Myy.My581375);
				lcStringsql += (Myy.My581460);
				lcStringsql += (Myy.My581575);
				lcStringsql += (Myy.My581642);
				lcStringsql += (Myy.My581725);
				lcStringsql += (Myy.My10259);
				lcStringsql += (Myy.My581575);
				lcStringsql += (Myy.My581794);
				lcStringsql += (Myy.My581875);
				lcStringsql += (Myy.My581950);
				lcStringsql += (Myy.My14501329);
				lcStringsql += (Myy.My14501358);
				lcStringsql += (Myy.My14501447);
				lcStringsql += (Myy.My14501536);
				lcStringsql += (Myy.My14501613);
				lcStringsql += (Myy.My582547);
				lcStringsql += (Myy.My582650);
				lcStringsql += (Myy.My582777);
				lcStringsql += (Myy.My582862);
				lcStringsql += (Myy.My582947);
				lcStringsql += (Myy.My583072);
				lcStringsql += (Myy.My583195);
				lcStringsql += (Myy.My583272);
				lcStringsql += (Myy.My583406);
				lcStringsql += (Myy.My239274);
				lcStringsql += (Myy.My583477);
				lcStringsql += (Myy.My583554);
				lcStringsql += (Myy.My583631);
				lcStringsql += (Myy.My583704);
				lcStringsql += (Myy.My583739);
				lcStringsql += (Myy.My583762);
				lcStringsql += (Myy.My584202);
				lcStringsql += (Myy.My584263);
				lcStringsql += (Myy.My584328);
				lcStringsql += (Myy.My584540);
				lcStringsql += (Myy.My322692);
				lcStringsql += (Myy.My226674);
				lcStringsql += (Myy.My584623);
				lcStringsql += (Myy.My584706);
				lcStringsql += (Myy.My584781);
				lcStringsql += (Myy.My584850);
				lcStringsql += (Myy.My584935);
				lcStringsql += (Myy.My10259);
				lcStringsql += (Myy.My585032);
				lcStringsql += (Myy.My585099);
				lcStringsql += (Myy.My585176);
				lcStringsql += (Myy.My585245);
				lcStringsql += (Myy.My585328);
				lcStringsql += (Myy.My585411);
				lcStringsql += (Myy.My585452);
				lcStringsql += (Myy.My14501845);
				lcStringsql += (Myy.My14501888);
				lcStringsql += (Myy.My14501997);
				lcStringsql += (Myy.My14502104);
				lcStringsql += (Myy.My14502215);
				lcStringsql += (Myy.My14502316);
				lcStringsql += (Myy.My14502401);
				lcStringsql += (Myy.My14502533);
				lcStringsql += (Myy.My605251);
				lcStringsql += (Myy.My14502624);
				lcStringsql += (Myy.My11323702);
				lcStringsql += (Myy.My11323799);
				lcStringsql += (Myy.My14502675);
				lcStringsql += (Myy.My14502730);
				lcStringsql += (Myy.My14502837);
				lcStringsql += (Myy.My3276360);
				lcStringsql += (Myy.My11731488);
				lcStringsql += (Myy.My14502928);
				lcStringsql += (Myy.My14503013);
				// This block alone uses the Sq-prefixed arguments. It takes the firm number, then
				// the Sq exchange and Sq book type, both quoted, then tnSqSettlement as a bare
				// integer, then the plain exchange code.
				lcStringsql = lcStringsql + (Myy.My14503108) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14503189) + SqlText(tcSqExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14503266) + SqlText(tcSqBooktypecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14503339) + tnSqSettlement;
				lcStringsql = lcStringsql + (Myy.My14503410) + SqlText(tcExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql += (Myy.My14503499);
				lcStringsql += (Myy.My14503620);
				// The branch fragment and the unquoted product code repeat here, matching the
				// pattern used in the head sections.
				lcStringsql = lcStringsql + (Myy.My14503733) + FQrybranchho;
				lcStringsql = lcStringsql + (Myy.My14503822) + tnProductcode;
				lcStringsql += (Myy.My14503905);
				lcStringsql += (Myy.My3556748);
				lcStringsql += (Myy.My14503992);
				lcStringsql += (Myy.My3427981);
				lcStringsql += (Myy.My14504069);
				lcStringsql += (Myy.My14504118);
				lcStringsql += (Myy.My14504181);
				lcStringsql += (Myy.My14504296);
				lcStringsql += (Myy.My151432);
				lcStringsql += (Myy.My485493);
				lcStringsql += (Myy.My14504395);
				lcStringsql += (Myy.My14504460);
				lcStringsql += (Myy.My14504487);
				lcStringsql += (Myy.My2566455);
				lcStringsql += (Myy.My2566548);
				lcStringsql += (Myy.My11885732);
				lcStringsql += (Myy.My11885783);
				lcStringsql += (Myy.My11885886);
				lcStringsql += (Myy.My152879);
				lcStringsql += (Myy.My2571957);
				lcStringsql += (Myy.My14504544);
				lcStringsql += (Myy.My14504625);
				// This block switches to the plain exchange, book type and settlement. The same
				// four-part pattern recurs in the blocks further down.
				lcStringsql = lcStringsql + (Myy.My9281476) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504718) + SqlText(tcExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504793) + SqlText(tcBooktypecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504864) + tnSettlement;
				lcStringsql += (Myy.My14504933);
				lcStringsql += (Myy.My14505056);
				lcStringsql += (Myy.My14505175);
				lcStringsql = lcStringsql + (Myy.My14505286) + FQrybranchho;
				lcStringsql = lcStringsql + (Myy.My14505373) + tnProductcode;
				lcStringsql += (Myy.My14505454);
				lcStringsql += (Myy.My594077);
				lcStringsql += (Myy.My1251619);
				lcStringsql += (Myy.My4140375);
				lcStringsql += (Myy.My14505539);
				lcStringsql += (Myy.My14502675);
				lcStringsql += (Myy.My14502730);
				lcStringsql += (Myy.My14502837);
				lcStringsql += (Myy.My3276360);
				lcStringsql += (Myy.My11731488);
				lcStringsql += (Myy.My14505580);
				lcStringsql += (Myy.My605251);
				lcStringsql += (Myy.My14505637);
				lcStringsql += (Myy.My2566455);
				lcStringsql += (Myy.My2566548);
				lcStringsql += (Myy.My11885732);
				lcStringsql += (Myy.My11885783);
				lcStringsql += (Myy.My11885886);
				lcStringsql += (Myy.My152879);
				lcStringsql += (Myy.My2571957);
				lcStringsql += (Myy.My14504544);
				lcStringsql += (Myy.My14504625);
				// This block repeats the firm and exchange filters, but a fixed constant stands in
				// place of tcBooktypecode, and tnSettlement follows.
				lcStringsql = lcStringsql + (Myy.My9281476) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504718) + SqlText(tcExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql += (Myy.My14505696);
				lcStringsql = lcStringsql + (Myy.My14504864) + tnSettlement;
				lcStringsql += (Myy.My14504933);
				lcStringsql += (Myy.My14505056);
				lcStringsql += (Myy.My14505175);
				lcStringsql = lcStringsql + (Myy.My14505286) + FQrybranchho;
				lcStringsql = lcStringsql + (Myy.My14505373) + tnProductcode;
				lcStringsql += (Myy.My14505454);
				lcStringsql += (Myy.My594077);
				lcStringsql += (Myy.My1251619);
				lcStringsql += (Myy.My4140375);
				lcStringsql += (Myy.My14505539);
				lcStringsql += (Myy.My14502675);
				lcStringsql += (Myy.My14502730);
				lcStringsql += (Myy.My14502837);
				lcStringsql += (Myy.My3276360);
				lcStringsql += (Myy.My11731488);
				lcStringsql += (Myy.My14505580);
				lcStringsql += (Myy.My605251);
				lcStringsql += (Myy.My14505775);
				lcStringsql += (Myy.My14505826);
				lcStringsql += (Myy.My14506040);
				lcStringsql += (Myy.My14506248);
				lcStringsql += (Myy.My14506470);
				lcStringsql += (Myy.My14506543);
				lcStringsql += (Myy.My14506648);
				lcStringsql += (Myy.My14506820);
				lcStringsql += (Myy.My605251);
				lcStringsql += (Myy.My14506988);
				lcStringsql += (Myy.My6931715);
				lcStringsql += (Myy.My42294);
				lcStringsql += (Myy.My14507043);
				lcStringsql += (Myy.My14507134);
				lcStringsql += (Myy.My14507187);
				lcStringsql += (Myy.My14507292);
				lcStringsql += (Myy.My8887088);
				lcStringsql += (Myy.My4138551);
				lcStringsql += (Myy.My14507381);
				lcStringsql += (Myy.My14507134);
				lcStringsql += (Myy.My14507187);
				lcStringsql += (Myy.My14507456);
				lcStringsql += (Myy.My8887088);
				lcStringsql += (Myy.My14507569);
				lcStringsql += (Myy.My14507688);
				lcStringsql += (Myy.My14504625);
				// Two adjacent firm-and-exchange groups appear here. The first also carries the
				// book type and the settlement, closed by a constant, and the second is followed
				// by a transaction-date condition.
				lcStringsql = lcStringsql + (Myy.My14507765) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504718) + SqlText(tcExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504793) + SqlText(tcBooktypecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504864) + tnSettlement + (Myy.My6141502);
				lcStringsql = lcStringsql + (Myy.My14507848) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14504718) + SqlText(tcExchangecode) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql += (Myy.My14507929);
				// The transaction date goes in once more, this time with a different closing
				// constant from the one used in the heads.
				lcStringsql = lcStringsql + (Myy.My14508008) + tdTransactiondate.ToString((Myy.Myd813e5bfb8f847d1bd08121cbeb4ead7)) + (Myy.My90920);
				lcStringsql += (Myy.My14505056);
				lcStringsql += (Myy.My14505175);
				lcStringsql = lcStringsql + (Myy.My14505286) + FQrybranchho;
				lcStringsql = lcStringsql + (Myy.My14505373) + tnProductcode;
				lcStringsql += (Myy.My14505454);
				lcStringsql += (Myy.My594077);
				lcStringsql += (Myy.My1251619);
				lcStringsql += (Myy.My1251686);
				lcStringsql += (Myy.My14508099);
				lcStringsql += (Myy.My14505539);
				lcStringsql += (Myy.My14502675);
				lcStringsql += (Myy.My14502730);
				lcStringsql += (Myy.My14502837);
				lcStringsql += (Myy.My3276360);
				lcStringsql += (Myy.My11731488);
				lcStringsql += (Myy.My14508164);
				lcStringsql += (Myy.My605251);
				lcStringsql += (Myy.My14508221);
				lcStringsql += (Myy.My14508270);
				lcStringsql += (Myy.My14508397);
				lcStringsql += (Myy.My14508520);
				lcStringsql += (Myy.My14508641);
				lcStringsql += (Myy.My14508768);
				lcStringsql += (Myy.My594077);
				lcStringsql += (Myy.My14508877);
				lcStringsql += (Myy.My14508976);
				lcStringsql += (Myy.My9255394);
				lcStringsql += (Myy.My14509071);
				lcStringsql += (Myy.My14509363);
				lcStringsql += (Myy.My446833);
				lcStringsql += (Myy.My301544);
				lcStringsql += (Myy.My301400);
				lcStringsql += (Myy.My3954723);
				lcStringsql += (Myy.My301686);
				lcStringsql += (Myy.My1361327);
				lcStringsql += (Myy.My301836);
				lcStringsql += (Myy.My302004);
				lcStringsql += (Myy.My301919);
				lcStringsql += (Myy.My302105);
				lcStringsql += (Myy.My12130829);
				lcStringsql += (Myy.My1878123);
				lcStringsql += (Myy.My14509645);
				lcStringsql += (Myy.My14509756);
				lcStringsql += (Myy.My14509883);
				lcStringsql += (Myy.My14509988);
				lcStringsql += (Myy.My14510103);
				lcStringsql += (Myy.My14510222);
				lcStringsql += (Myy.My14510341);
				lcStringsql += (Myy.My14510372);
				lcStringsql += (Myy.My14510483);
				lcStringsql += (Myy.My14510588);
				lcStringsql += (Myy.My14510703);
				lcStringsql += (Myy.My59080);
				lcStringsql += (Myy.My11705884);
				lcStringsql += (Myy.My14510833);
				lcStringsql += (Myy.My14510954);
				lcStringsql += (Myy.My14511071);
				lcStringsql += (Myy.My14511150);
				lcStringsql += (Myy.My14511312);
				lcStringsql += (Myy.My14511468);
				lcStringsql += (Myy.My14511634);
				lcStringsql += (Myy.My14511816);
				lcStringsql += (Myy.My14511972);
				lcStringsql += (Myy.My6019095);
				lcStringsql += (Myy.My14512140);
				lcStringsql += (Myy.My14512308);
				lcStringsql += (Myy.My11799716);
				lcStringsql += (Myy.My14512472);
				lcStringsql += (Myy.My14512676);
				lcStringsql += (Myy.My14512890);
				lcStringsql += (Myy.My14513090);
				lcStringsql += (Myy.My14513294);
				lcStringsql += (Myy.My14513500);
				lcStringsql += (Myy.My14513696);
				lcStringsql += (Myy.My1214871);
				lcStringsql += (Myy.My14513826);
				lcStringsql += (Myy.My6070989);
				lcStringsql += (Myy.My13064586);
				lcStringsql += (Myy.My14513947);
				lcStringsql += (Myy.My14514135);
				lcStringsql += (Myy.My14514216);
				lcStringsql += (Myy.My14514380);
				lcStringsql += (Myy.My14514479);
				lcStringsql += (Myy.My3592389);
				lcStringsql += (Myy.My14510372);
				lcStringsql += (Myy.My14510483);
				lcStringsql += (Myy.My14510588);
				lcStringsql += (Myy.My14510703);
				lcStringsql += (Myy.My11926589);
				lcStringsql += (Myy.My11705884);
				lcStringsql += (Myy.My14510833);
				lcStringsql += (Myy.My14514609);
				lcStringsql += (Myy.My10137125);
				lcStringsql += (Myy.My14514730);
				lcStringsql += (Myy.My14514874);
				lcStringsql += (Myy.My14515012);
				lcStringsql += (Myy.My14515160);
				lcStringsql += (Myy.My14515324);
				lcStringsql += (Myy.My14515458);
				lcStringsql += (Myy.My14515604);
				lcStringsql += (Myy.My14515671);
				lcStringsql += (Myy.My14515815);
				lcStringsql += (Myy.My9242988);
				lcStringsql += (Myy.My14515955);
				lcStringsql += (Myy.My14516181);
				lcStringsql += (Myy.My14516391);
				lcStringsql += (Myy.My12311);
				lcStringsql += (Myy.My8523656);
				lcStringsql += (Myy.My394004);
				lcStringsql += (Myy.My14516601);
				lcStringsql += (Myy.My13064586);
				lcStringsql += (Myy.My14516664);
				lcStringsql += (Myy.My14516729);
				lcStringsql += (Myy.My14516776);
				lcStringsql += (Myy.My14516859);
				lcStringsql += (Myy.My14516997);
				lcStringsql += (Myy.My14517131);
				lcStringsql += (Myy.My14517216);
				lcStringsql += (Myy.My14517432);
				lcStringsql += (Myy.My14517642);
				lcStringsql += (Myy.My14517727);
				lcStringsql += (Myy.My14518001);
				lcStringsql += (Myy.My124247);
				// The firm number is used three more times near the end. FQrybranchfam is appended
				// only here, once, and stays empty unless the gnSubho family-filter path ran.
				lcStringsql = lcStringsql + (Myy.My3465593) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql = lcStringsql + (Myy.My14518267) + FQrybranchfam;
				lcStringsql += (Myy.My90052);
				lcStringsql = lcStringsql + (Myy.My3549692) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql += (Myy.My14518571);
				lcStringsql += (Myy.My14518869);
				lcStringsql = lcStringsql + (Myy.My3469953) + SqlText(loLdcommon.gcFirmnumber) + (Myy.Myddb85b1777644eebb93463b0330dd9ee);
				lcStringsql += (Myy.My14518992);
				lcStringsql += (Myy.My931431);
				lcStringsql += (Myy.My10811302);
				lcStringsql += (Myy.My14519324);
				// The adapter is stored on loLdcommon.moDataadapter, replacing any earlier one,
				// and runs the finished text on gcConn. Fill leaves a connection that was already
				// open in the open state, which is why the explicit closes below are needed.
				loLdcommon.moDataadapter = new OracleDataAdapter(lcStringsql, loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(loDatatable);
				// A query that returns no rows counts as a failure. The caller gets null and can
				// tell this case from an error only by the text in gcErrormessage.
				if (loDatatable.Rows.Count == 0)
				{
					loLdcommon.gcErrormessage = (Myy.My58882ff9734249cfb480b646f97f1a52);
					if (loLdcommon.gcConn.State == ConnectionState.Open)
						loLdcommon.gcConn.Close();
					return null;
				}
				// The success path also closes gcConn, so a second call needs the caller to reopen
				// it first.
				if (loLdcommon.gcConn.State == ConnectionState.Open)
					loLdcommon.gcConn.Close();
				return loDatatable;
			}
			catch (Exception ex)
			{
				// lnErrorLine stays 0 unless the stack trace matches a Myy pattern at an index
				// greater than 0. In that case the text starting six characters past another
				// constant marker is converted to an integer.
				int lnErrorLine = 0;
				if (Regex.IsMatch(ex.StackTrace, (Myy.My5944c348e8064300b9a5dba7c29964ea)))
				{
					if (Conversions.ToDouble(Regex.Match(ex.StackTrace, (Myy.My5944c348e8064300b9a5dba7c29964ea)).Index) > 0.0)
						lnErrorLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf((Myy.My23263), 0) + 6));
				}
				// The message joins a constant, the exception message, a newline, a constant, the
				// current method name, another constant and lnErrorLine, in that order.
				loLdcommon.gcErrormessage = (Myy.My761b726831fc4c859dc658ba07adab08) + ex.Message + Environment.NewLine + (Myy.Myabdf2b17bf514c98814f41e2e2351287) + MethodBase.GetCurrentMethod().Name + (Myy.My600ad3c849c344759687329ab82379c0) + lnErrorLine;
				// The connection is closed before logging, so the close happens even if
				// WriteToErrorLog itself fails.
				if (loLdcommon.gcConn.State == ConnectionState.Open)
					loLdcommon.gcConn.Close();
				// The log receives the method name, the stack trace, the composed message, the
				// firm number, the user id joined directly to the login IP address with no
				// separator, and the query text built so far.
				loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcStringsql);
				// An exception produces the same null return as the guard failures. Only
				// gcErrormessage and the log tell the two cases apart.
				return null;
			}
		}
	}
}
