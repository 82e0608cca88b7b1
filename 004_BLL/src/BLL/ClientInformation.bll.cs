/*
 * Turns rows of a DataTable into lookup and joint-holder result objects through three nested
 * mapper classes, each with one method that takes a DataRow and returns a new object. Callers set
 * a mapper's public fields first, above all Table, because every guarded read checks
 * Table.Columns.Contains before touching the row. A missing column or null value becomes an empty
 * string, zero or DefaultDate instead of an exception. The joint-holder mapper also builds masked
 * copies of PAN, email and mobile values, and calls the enclosing bllClientInformation to
 * translate the gender code.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Web;

namespace BLL
{
	public partial class bllClientInformation : BllDisposable
	{
		/// <summary>
		/// Maps one row to a getCityStateLookupSC; Table must be assigned before MapCityState is
		/// called.
		/// </summary>
		private sealed class CityStateLookupMapper
		{
			/// <summary>
			/// Used only to check which columns exist; the values themselves come from the DataRow
			/// passed in.
			/// </summary>
			public DataTable Table;

			/// <summary>
			/// The row should belong to Table, since the column check runs against Table and the
			/// read runs against dr.
			/// </summary>
			internal getCityStateLookupSC MapCityState(DataRow dr)
			{
				// Cstate is empty when the state-name column is absent or bllBase.String gives
				// null; CstateCode skips the Contains check and relies on BLLConverter.GetString
				// for a missing column.
				getCityStateLookupSC objClientInformation2 = new getCityStateLookupSC
				{
					Cstate = ((!Table.Columns.Contains(AppSchema.ClientInformation.Cstatename1Column.ColumnName)) ? string.Empty : (bllBase.String(dr[AppSchema.ClientInformation.Cstatename1Column.ColumnName], true) ?? string.Empty)),
					CstateCode = BLLConverter.GetString(dr, AppSchema.ClientInformation.CstateColumn.ColumnName)
				};
				return objClientInformation2;
			}
		}

		/// <summary>
		/// Same pattern as CityStateLookupMapper, producing a getKraCityStateLookupSC; Table must
		/// be set first.
		/// </summary>
		private sealed class KraCityStateLookupMapper
		{
			public DataTable Table;

			internal getKraCityStateLookupSC MapKraCityState(DataRow dr)
			{
				// A missing column gives null before the ?? operator, so an absent column and a
				// null value both end as an empty string; a table without the state-description
				// column yields Cdescription "".
				getKraCityStateLookupSC objClientInformation = new getKraCityStateLookupSC
				{
					Ccountry = ((Table.Columns.Contains(AppSchema.ClientInformation.CountryColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.CountryColumn.ColumnName], true) : null) ?? string.Empty,
					Cdescription = ((Table.Columns.Contains(AppSchema.ClientInformation.StatedescriptionColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.StatedescriptionColumn.ColumnName], true) : null) ?? string.Empty,
					ccountrycode = BLLConverter.GetString(dr, AppSchema.ClientInformation.CountryCodeColumn.ColumnName)
				};
				return objClientInformation;
			}
		}

		/// <summary>
		/// Maps one row to a SejointHolderDetailsSC; all four fields below are read during mapping,
		/// so set them before calling MapSejointHolderDetails.
		/// </summary>
		private sealed class SejointHolderDetailsMapper
		{
			public DataTable Table;

			/// <summary>
			/// Date placed in DtSeHolDob, DtSeHolIssueOn and DtSeHolExpiryDate when their column is
			/// absent; it may itself be null.
			/// </summary>
			public DateTime? DefaultDate;

			/// <summary>
			/// When true, MaskedSeHolPanNo and MaskedSeHolMobile carry the raw column value; the
			/// email is masked whatever this flag says.
			/// </summary>
			public bool ShowUnmasked;

			/// <summary>
			/// Needed for MapLegacyCode on the gender value; if it is null and the gender column is
			/// present, mapping throws NullReferenceException.
			/// </summary>
			public bllClientInformation ClientInfo;

			/// <summary>
			/// Each property reads its own column independently, so a table holding only some
			/// columns still maps, with the rest left at their fallbacks.
			/// </summary>
			internal SejointHolderDetailsSC MapSejointHolderDetails(DataRow dr)
			{
				// Because this is always true, each date condition below passes whenever its
				// column exists, so the date is whatever bllBase.DateTime returns,
				// DateTime.MinValue included; DefaultDate is used only when the column is missing.
				bool isNull = true;

				// Raw and masked properties read the same column: the PAN goes through
				// MaskPANNumber with 2 and 3, the mobile through MaskMobileNumber with 1 and 2,
				// the email through MaskEmailId. NSeHolPinNo falls back to 0 when its column is
				// absent, and the two family-relation fields at the end use BLLConverter.GetString
				// without a Contains check.
				SejointHolderDetailsSC objClientInformation = new SejointHolderDetailsSC
				{
					CSeHolName = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolNameColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolNameColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolRelation = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolRelation2Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolRelation2Column.ColumnName], true) : null) ?? string.Empty, 
					DtSeHolDob = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolDobColumn.ColumnName)) ? (((bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolDobColumn.ColumnName]) != DateTime.MinValue) || isNull) ? ((DateTime?)bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolDobColumn.ColumnName])) : DefaultDate) : DefaultDate, 
					CSeHolPanNo = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolPanNoColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolPanNoColumn.ColumnName], true) : null) ?? string.Empty, 
					MaskedSeHolPanNo = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolPanNoColumn.ColumnName)) ? ((ShowUnmasked) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolPanNoColumn.ColumnName], true) : (bllBase.MaskPANNumber(bllBase.String(dr[AppSchema.ClientInformation.SeHolPanNoColumn.ColumnName], true), 2, 3) ?? string.Empty)) : string.Empty,
					CSeHolPrefix = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolPrefixColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolPrefixColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolAdd1 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolAdd1Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolAdd1Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolAdd2 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolAdd2Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolAdd2Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolAdd3 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolAdd3Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolAdd3Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolEmail = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolEmailColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolEmailColumn.ColumnName], true) : null) ?? string.Empty, 
					MasekdSeHolEmail = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolEmailColumn.ColumnName)) ? (bllBase.MaskEmailId(bllBase.String(dr[AppSchema.ClientInformation.SeHolEmailColumn.ColumnName], true)) ?? string.Empty) : string.Empty, 
					CSeHolCountry = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolCountryColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolCountryColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolState = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolStateColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolStateColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolCity = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolCityColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolCityColumn.ColumnName], true) : null) ?? string.Empty, 
					NSeHolPinNo = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolPinnoColumn.ColumnName)) ? bllBase.Int32(dr[AppSchema.ClientInformation.SeHolPinnoColumn.ColumnName]) : 0, 
					CSeHolTel1 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolTel1Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolTel1Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolTel2 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolTel2Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolTel2Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolTel3 = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolTel3Column.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolTel3Column.ColumnName], true) : null) ?? string.Empty, 
					CSeHolMobile = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolMobileColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolMobileColumn.ColumnName], true) : null) ?? string.Empty, 
					MaskedSeHolMobile = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolMobileColumn.ColumnName)) ? ((ShowUnmasked) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolMobileColumn.ColumnName], true) : (bllBase.MaskMobileNumber(bllBase.String(dr[AppSchema.ClientInformation.SeHolMobileColumn.ColumnName], true), 1, 2) ?? string.Empty)) : string.Empty, 
					CSeHolFax = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolFaxColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolFaxColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolPager = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolPagerColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolPagerColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolGender = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolGenderColumn.ColumnName)) ? ClientInfo.MapLegacyCode(bllBase.String(dr[AppSchema.ClientInformation.SeHolGenderColumn.ColumnName], true)) : null) ?? string.Empty, 
					CSeHolNationality = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolNationalityColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolNationalityColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolMaritalStatus = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolMaritalStatusColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolMaritalStatusColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolPassportNo = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolPassportNoColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolPassportNoColumn.ColumnName], true) : null) ?? string.Empty, 
					CSeHolIssuePlace = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolIssuePlaceColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolIssuePlaceColumn.ColumnName], true) : null) ?? string.Empty, 
					DtSeHolIssueOn = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolIssueOnColumn.ColumnName)) ? (((bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolIssueOnColumn.ColumnName]) != DateTime.MinValue) || isNull) ? ((DateTime?)bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolIssueOnColumn.ColumnName])) : DefaultDate) : DefaultDate, 
					DtSeHolExpiryDate = (Table.Columns.Contains(AppSchema.ClientInformation.SeHolExpiryDateColumn.ColumnName)) ? (((bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolExpiryDateColumn.ColumnName]) != DateTime.MinValue) || isNull) ? ((DateTime?)bllBase.DateTime(dr[AppSchema.ClientInformation.SeHolExpiryDateColumn.ColumnName])) : DefaultDate) : DefaultDate, 
					CSeHolNationalityDesc = ((Table.Columns.Contains(AppSchema.ClientInformation.SeHolNationalityDescColumn.ColumnName)) ? bllBase.String(dr[AppSchema.ClientInformation.SeHolNationalityDescColumn.ColumnName], true) : null) ?? string.Empty, 
					cMobileFamilyrelansecholder = BLLConverter.GetString(dr, AppSchema.ClientInformation.SeHolMobileFamilyCol.ColumnName), 
					cEmailFamilyrelnsecholder = BLLConverter.GetString(dr, AppSchema.ClientInformation.SeHolEmailFamilyCol.ColumnName)
				};
				// The object is built only from dr and the mapper's fields, and no mapper field is
				// changed, so one mapper can be reused for every row of Table in turn.
				return objClientInformation;
			}
		}
	}
}
