/*
 * Builds a getGroupMasterSC from one group master row, using the scope's Table to decide which
 * columns are present before reading each one. Text fields pass through bllBase.String and fall
 * back to an empty string, one count field falls back to zero, and a freeze flag is turned into a
 * bool. Most column names come from getGroupMasterKeys. Two names are written inline, so renaming
 * a key there does not affect those two fields.
 */
using System;
using Model;
using System.Data;

namespace BLL
{
	public partial class bllClientInformation : BllDisposable
	{
		private sealed partial class DataTableScope
		{
			/// <summary>
			/// This maps one row of the group master result into a getGroupMasterSC. It tolerates
			/// result sets that carry only some of the columns, because each field is read only
			/// when Table.Columns contains its key. The presence check is made against the scope's
			/// Table, not row.Table. So row must come from that same table, or from one with the
			/// same columns; otherwise a column Table has but the row's table lacks would make the
			/// indexer throw. The twenty referrer code and name pairs are read independently. A
			/// table may carry, for example, Referredcode3 without Referredname3, and that name
			/// then stays empty while the code is filled. The method only reads the row and never
			/// writes back to it. Values are passed through bllBase.String with its second argument
			/// set to true, the same way for every text column, so any trimming or conversion that
			/// helper applies is uniform across all fields.
			/// </summary>
			internal getGroupMasterSC MapGroupMaster(DataRow row)
			{
				// Familyname reads the literal column cFamilyName, and CReferredBy reads the
				// literal CReferredBy. NoofDirectors becomes 0 when its column is absent.
				// MaskedPartnersUid stays empty when the UID is empty or shorter than 12
				// characters; otherwise it keeps characters 0 to 1, pads to eight with '*', and
				// appends characters 8 to 11. For example, 123456789012 becomes 12******9012, and
				// any characters past the twelfth are dropped. nFreezeaccount is true only when
				// BLLConverter.GetInt16 returns exactly 1, so a stored 2 or 0 both map to false.
				return new getGroupMasterSC
				{
					Familycode = (Table.Columns.Contains(getGroupMasterKeys.Familycode) ? (bllBase.String(row[getGroupMasterKeys.Familycode], true) ?? string.Empty) : string.Empty),
					Familyname = (Table.Columns.Contains("cFamilyName") ? (bllBase.String(row["cFamilyName"], true) ?? string.Empty) : string.Empty),
					CSubFamilycode = (Table.Columns.Contains(getGroupMasterKeys.CSubFamilycode) ? (bllBase.String(row[getGroupMasterKeys.CSubFamilycode], true) ?? string.Empty) : string.Empty),
					CSubFamilyname = (Table.Columns.Contains(getGroupMasterKeys.CSubFamilyname) ? (bllBase.String(row[getGroupMasterKeys.CSubFamilyname], true) ?? string.Empty) : string.Empty),
					CDealercode = (Table.Columns.Contains(getGroupMasterKeys.CDealercode) ? (bllBase.String(row[getGroupMasterKeys.CDealercode], true) ?? string.Empty) : string.Empty),
					CDealername = (Table.Columns.Contains(getGroupMasterKeys.CDealername) ? (bllBase.String(row[getGroupMasterKeys.CDealername], true) ?? string.Empty) : string.Empty),
					CTeamleadercode = (Table.Columns.Contains(getGroupMasterKeys.CTeamleadercode) ? (bllBase.String(row[getGroupMasterKeys.CTeamleadercode], true) ?? string.Empty) : string.Empty),
					CTeamleadername = (Table.Columns.Contains(getGroupMasterKeys.CTeamleadername) ? (bllBase.String(row[getGroupMasterKeys.CTeamleadername], true) ?? string.Empty) : string.Empty),
					CIntroducercode = (Table.Columns.Contains(getGroupMasterKeys.CIntroducercode) ? (bllBase.String(row[getGroupMasterKeys.CIntroducercode], true) ?? string.Empty) : string.Empty),
					CIntroducername = (Table.Columns.Contains(getGroupMasterKeys.CIntroducername) ? (bllBase.String(row[getGroupMasterKeys.CIntroducername], true) ?? string.Empty) : string.Empty),
					CRelationshipcode = (Table.Columns.Contains(getGroupMasterKeys.CRelationshipcode) ? (bllBase.String(row[getGroupMasterKeys.CRelationshipcode], true) ?? string.Empty) : string.Empty),
					CRelationshipname = (Table.Columns.Contains(getGroupMasterKeys.CRelationshipname) ? (bllBase.String(row[getGroupMasterKeys.CRelationshipname], true) ?? string.Empty) : string.Empty),
					Cidproofcode = (Table.Columns.Contains(getGroupMasterKeys.Cidproofcode) ? (bllBase.String(row[getGroupMasterKeys.Cidproofcode], true) ?? string.Empty) : string.Empty),
					Cidproofname = (Table.Columns.Contains(getGroupMasterKeys.Cidproofname) ? (bllBase.String(row[getGroupMasterKeys.Cidproofname], true) ?? string.Empty) : string.Empty),
					CPoacategorycode = (Table.Columns.Contains(getGroupMasterKeys.CPoacategorycode) ? (bllBase.String(row[getGroupMasterKeys.CPoacategorycode], true) ?? string.Empty) : string.Empty),
					CPoacategoryname = (Table.Columns.Contains(getGroupMasterKeys.CPoacategoryname) ? (bllBase.String(row[getGroupMasterKeys.CPoacategoryname], true) ?? string.Empty) : string.Empty),
					CInvestorcode = (Table.Columns.Contains(getGroupMasterKeys.CInvestorcode) ? (bllBase.String(row[getGroupMasterKeys.CInvestorcode], true) ?? string.Empty) : string.Empty),
					CInvestorname = (Table.Columns.Contains(getGroupMasterKeys.CInvestorname) ? (bllBase.String(row[getGroupMasterKeys.CInvestorname], true) ?? string.Empty) : string.Empty),
					CurDealercode = (Table.Columns.Contains(getGroupMasterKeys.CurDealercode) ? (bllBase.String(row[getGroupMasterKeys.CurDealercode], true) ?? string.Empty) : string.Empty),
					CurDealername = (Table.Columns.Contains(getGroupMasterKeys.CurDealername) ? (bllBase.String(row[getGroupMasterKeys.CurDealername], true) ?? string.Empty) : string.Empty),
					CReferredBy = (Table.Columns.Contains("CReferredBy") ? (bllBase.String(row["CReferredBy"], true) ?? string.Empty) : string.Empty),
					NoofDirectors = (Table.Columns.Contains(getGroupMasterKeys.NoofDirectors) ? bllBase.Int32(row[getGroupMasterKeys.NoofDirectors]) : 0),
					PartnersUid = (Table.Columns.Contains(getGroupMasterKeys.PartnersUid) ? (bllBase.String(row[getGroupMasterKeys.PartnersUid], true) ?? string.Empty) : string.Empty),
					MaskedPartnersUid = ((!Table.Columns.Contains(getGroupMasterKeys.PartnersUid)) ? string.Empty : ((string.IsNullOrEmpty(bllBase.String(row[getGroupMasterKeys.PartnersUid], true)) || bllBase.String(row[getGroupMasterKeys.PartnersUid], true).Length < 12) ? string.Empty : (bllBase.String(row[getGroupMasterKeys.PartnersUid], true).Substring(0, 2).PadRight(8, '*') + bllBase.String(row[getGroupMasterKeys.PartnersUid], true).Substring(8, 4)))),
					Referredcode1 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode1) ? (bllBase.String(row[getGroupMasterKeys.Referredcode1], true) ?? string.Empty) : string.Empty),
					Referredcode2 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode2) ? (bllBase.String(row[getGroupMasterKeys.Referredcode2], true) ?? string.Empty) : string.Empty),
					Referredcode3 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode3) ? (bllBase.String(row[getGroupMasterKeys.Referredcode3], true) ?? string.Empty) : string.Empty),
					Referredcode4 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode4) ? (bllBase.String(row[getGroupMasterKeys.Referredcode4], true) ?? string.Empty) : string.Empty),
					Referredcode5 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode5) ? (bllBase.String(row[getGroupMasterKeys.Referredcode5], true) ?? string.Empty) : string.Empty),
					Referredcode6 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode6) ? (bllBase.String(row[getGroupMasterKeys.Referredcode6], true) ?? string.Empty) : string.Empty),
					Referredcode7 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode7) ? (bllBase.String(row[getGroupMasterKeys.Referredcode7], true) ?? string.Empty) : string.Empty),
					Referredcode8 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode8) ? (bllBase.String(row[getGroupMasterKeys.Referredcode8], true) ?? string.Empty) : string.Empty),
					Referredcode9 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode9) ? (bllBase.String(row[getGroupMasterKeys.Referredcode9], true) ?? string.Empty) : string.Empty),
					Referredcode10 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode10) ? (bllBase.String(row[getGroupMasterKeys.Referredcode10], true) ?? string.Empty) : string.Empty),
					Referredcode11 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode11) ? (bllBase.String(row[getGroupMasterKeys.Referredcode11], true) ?? string.Empty) : string.Empty),
					Referredcode12 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode12) ? (bllBase.String(row[getGroupMasterKeys.Referredcode12], true) ?? string.Empty) : string.Empty),
					Referredcode13 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode13) ? (bllBase.String(row[getGroupMasterKeys.Referredcode13], true) ?? string.Empty) : string.Empty),
					Referredcode14 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode14) ? (bllBase.String(row[getGroupMasterKeys.Referredcode14], true) ?? string.Empty) : string.Empty),
					Referredcode15 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode15) ? (bllBase.String(row[getGroupMasterKeys.Referredcode15], true) ?? string.Empty) : string.Empty),
					Referredcode16 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode16) ? (bllBase.String(row[getGroupMasterKeys.Referredcode16], true) ?? string.Empty) : string.Empty),
					Referredcode17 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode17) ? (bllBase.String(row[getGroupMasterKeys.Referredcode17], true) ?? string.Empty) : string.Empty),
					Referredcode18 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode18) ? (bllBase.String(row[getGroupMasterKeys.Referredcode18], true) ?? string.Empty) : string.Empty),
					Referredcode19 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode19) ? (bllBase.String(row[getGroupMasterKeys.Referredcode19], true) ?? string.Empty) : string.Empty),
					Referredcode20 = (Table.Columns.Contains(getGroupMasterKeys.Referredcode20) ? (bllBase.String(row[getGroupMasterKeys.Referredcode20], true) ?? string.Empty) : string.Empty),
					Referredname1 = (Table.Columns.Contains(getGroupMasterKeys.Referredname1) ? (bllBase.String(row[getGroupMasterKeys.Referredname1], true) ?? string.Empty) : string.Empty),
					Referredname2 = (Table.Columns.Contains(getGroupMasterKeys.Referredname2) ? (bllBase.String(row[getGroupMasterKeys.Referredname2], true) ?? string.Empty) : string.Empty),
					Referredname3 = (Table.Columns.Contains(getGroupMasterKeys.Referredname3) ? (bllBase.String(row[getGroupMasterKeys.Referredname3], true) ?? string.Empty) : string.Empty),
					Referredname4 = (Table.Columns.Contains(getGroupMasterKeys.Referredname4) ? (bllBase.String(row[getGroupMasterKeys.Referredname4], true) ?? string.Empty) : string.Empty),
					Referredname5 = (Table.Columns.Contains(getGroupMasterKeys.Referredname5) ? (bllBase.String(row[getGroupMasterKeys.Referredname5], true) ?? string.Empty) : string.Empty),
					Referredname6 = (Table.Columns.Contains(getGroupMasterKeys.Referredname6) ? (bllBase.String(row[getGroupMasterKeys.Referredname6], true) ?? string.Empty) : string.Empty),
					Referredname7 = (Table.Columns.Contains(getGroupMasterKeys.Referredname7) ? (bllBase.String(row[getGroupMasterKeys.Referredname7], true) ?? string.Empty) : string.Empty),
					Referredname8 = (Table.Columns.Contains(getGroupMasterKeys.Referredname8) ? (bllBase.String(row[getGroupMasterKeys.Referredname8], true) ?? string.Empty) : string.Empty),
					Referredname9 = (Table.Columns.Contains(getGroupMasterKeys.Referredname9) ? (bllBase.String(row[getGroupMasterKeys.Referredname9], true) ?? string.Empty) : string.Empty),
					Referredname10 = (Table.Columns.Contains(getGroupMasterKeys.Referredname10) ? (bllBase.String(row[getGroupMasterKeys.Referredname10], true) ?? string.Empty) : string.Empty),
					Referredname11 = (Table.Columns.Contains(getGroupMasterKeys.Referredname11) ? (bllBase.String(row[getGroupMasterKeys.Referredname11], true) ?? string.Empty) : string.Empty),
					Referredname12 = (Table.Columns.Contains(getGroupMasterKeys.Referredname12) ? (bllBase.String(row[getGroupMasterKeys.Referredname12], true) ?? string.Empty) : string.Empty),
					Referredname13 = (Table.Columns.Contains(getGroupMasterKeys.Referredname13) ? (bllBase.String(row[getGroupMasterKeys.Referredname13], true) ?? string.Empty) : string.Empty),
					Referredname14 = (Table.Columns.Contains(getGroupMasterKeys.Referredname14) ? (bllBase.String(row[getGroupMasterKeys.Referredname14], true) ?? string.Empty) : string.Empty),
					Referredname15 = (Table.Columns.Contains(getGroupMasterKeys.Referredname15) ? (bllBase.String(row[getGroupMasterKeys.Referredname15], true) ?? string.Empty) : string.Empty),
					Referredname16 = (Table.Columns.Contains(getGroupMasterKeys.Referredname16) ? (bllBase.String(row[getGroupMasterKeys.Referredname16], true) ?? string.Empty) : string.Empty),
					Referredname17 = (Table.Columns.Contains(getGroupMasterKeys.Referredname17) ? (bllBase.String(row[getGroupMasterKeys.Referredname17], true) ?? string.Empty) : string.Empty),
					Referredname18 = (Table.Columns.Contains(getGroupMasterKeys.Referredname18) ? (bllBase.String(row[getGroupMasterKeys.Referredname18], true) ?? string.Empty) : string.Empty),
					Referredname19 = (Table.Columns.Contains(getGroupMasterKeys.Referredname19) ? (bllBase.String(row[getGroupMasterKeys.Referredname19], true) ?? string.Empty) : string.Empty),
					Referredname20 = (Table.Columns.Contains(getGroupMasterKeys.Referredname20) ? (bllBase.String(row[getGroupMasterKeys.Referredname20], true) ?? string.Empty) : string.Empty),
					CRealFamilycode = (Table.Columns.Contains(getGroupMasterKeys.CRealFamilycode) ? (bllBase.String(row[getGroupMasterKeys.CRealFamilycode], true) ?? string.Empty) : string.Empty),
					CRealFamilyname = (Table.Columns.Contains(getGroupMasterKeys.CRealFamilyname) ? (bllBase.String(row[getGroupMasterKeys.CRealFamilyname], true) ?? string.Empty) : string.Empty),
					nFreezeaccount = ((BLLConverter.GetInt16(row, getGroupMasterKeys.nFreezeaccount) == 1) ? 1 : 0) != 0
				};
			}
		}
	}
}
