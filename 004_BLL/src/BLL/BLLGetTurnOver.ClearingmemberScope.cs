/*
 * Converts one row of the scope's SourceTable into a ClientBiFurcationSC object, so a turnover
 * result table can be handed on as typed records. Every field is filled on its own by first
 * checking whether SourceTable has the matching column and only then reading that column from the
 * row. A missing text column gives null and a missing numeric column gives 0. As a result, one
 * mapper serves source tables that carry only some of the columns. The bllBase helpers do all
 * value conversion, and the mapping depends on SourceTable being set before any row is passed in.
 */
using System;
using System.Linq;
using System.Data;
using Model;
namespace BLL
{
	public partial class BLLGetTurnOver : BllDisposable
	{
		private sealed partial class ClearingmemberTurnOverScope
		{
			/// <summary>
			/// Builds the record for a single row and touches nothing else. Column presence is
			/// checked against SourceTable, not against the row's own Table, while the value is
			/// read through the row's name indexer. The row must therefore have every column that
			/// SourceTable has, since a DataRow indexer throws when asked for a column name it
			/// lacks. Rows taken from SourceTable.Rows meet this rule. Each call makes a new
			/// object, so the method can be used in a Select over the table's rows.
			/// </summary>
			internal ClientBiFurcationSC ToClientBiFurcation(DataRow item)
			{
				// Text columns go through bllBase.String with a second argument of true, and
				// number columns go through bllBase.Double. Several property names differ from
				// their source columns: OOWNCODE reads OWNCODE, NDELVOL reads DELIVERY, NTOTALVOL
				// reads TOTALVOLUMEBROK, NJOBVOL reads DAYTRADING, and the three rank fields are
				// read as doubles. For example, if SourceTable lacks a DELIVERY column, NDELVOL is
				// set to 0, which cannot be told apart from a real zero delivery volume. Each
				// property is set only once in the initializer, so adding a field means adding one
				// more check-and-read line of the same shape.
				return new ClientBiFurcationSC
				{
					OOWNCODE = SourceTable.Columns.Contains("OWNCODE")==true? bllBase.String(item["OWNCODE"], true):null,
					CLIENTNAME = SourceTable.Columns.Contains("CLIENTNAME") == true ? bllBase.String(item["CLIENTNAME"], true) : null,
					CEXCHLEVEL = SourceTable.Columns.Contains("CEXCHLEVEL") == true ? bllBase.String(item["CEXCHLEVEL"], true) : null,
					CBRANCHCODE = SourceTable.Columns.Contains("CBRANCHCODE") == true ? bllBase.String(item["CBRANCHCODE"], true) : null,
					CFAMILYCODE = SourceTable.Columns.Contains("CFAMILYCODE") == true ? bllBase.String(item["CFAMILYCODE"], true) : null,
					CSUBGROUPCODE = SourceTable.Columns.Contains("CSUBGROUPCODE") == true ? bllBase.String(item["CSUBGROUPCODE"], true) : null,
					CTERMINALCODE = SourceTable.Columns.Contains("CTERMINALCODE") == true ? bllBase.String(item["CTERMINALCODE"], true) : null,
					CSUBFAMILY = SourceTable.Columns.Contains("CSUBFAMILY") == true ? bllBase.String(item["CSUBFAMILY"], true) : null,
					CDEALERCODE = SourceTable.Columns.Contains("CDEALERCODE") == true ? bllBase.String(item["CDEALERCODE"], true) : null,
					CTEAMLEADERCODE = SourceTable.Columns.Contains("CTEAMLEADERCODE") == true ? bllBase.String(item["CTEAMLEADERCODE"], true) : null,
					CINTRODUCERCODE = SourceTable.Columns.Contains("CINTRODUCERCODE") == true ? bllBase.String(item["CINTRODUCERCODE"], true) : null,
					CRELATIONSHIPCODE = SourceTable.Columns.Contains("CRELATIONSHIPCODE") == true ? bllBase.String(item["CRELATIONSHIPCODE"], true) : null,
					NDELVOL = SourceTable.Columns.Contains("DELIVERY") == true ? bllBase.Double(item["DELIVERY"]) : 0,
					NTOTALVOL = SourceTable.Columns.Contains("TOTALVOLUMEBROK") == true ? bllBase.Double(item["TOTALVOLUMEBROK"]) : 0,
					NBROKERAGE = SourceTable.Columns.Contains("BROKERAGE") == true ? bllBase.Double(item["BROKERAGE"]) : 0,
					NDELBROK= SourceTable.Columns.Contains("DELIVERYBROK") == true ? bllBase.Double(item["DELIVERYBROK"]) : 0,
					NJOBVOL= SourceTable.Columns.Contains("DAYTRADING") == true ? bllBase.Double(item["DAYTRADING"]) : 0,
					NFUTVOL= SourceTable.Columns.Contains("FUTUREVOLUME") == true ? bllBase.Double(item["FUTUREVOLUME"]) : 0,
					NOPTVOL= SourceTable.Columns.Contains("OPTIONVOLUME") == true ? bllBase.Double(item["OPTIONVOLUME"]) : 0,
					NCURFUTVOL= SourceTable.Columns.Contains("CURFUTVOL") == true ? bllBase.Double(item["CURFUTVOL"]) : 0,
					NCUROPTVOL= SourceTable.Columns.Contains("CUROPTVOL") == true ? bllBase.Double(item["CUROPTVOL"]) : 0,
					NCURFUTBROK= SourceTable.Columns.Contains("CURFUTBROK") == true ? bllBase.Double(item["CURFUTBROK"]) : 0,
					NCUROPTBROK= SourceTable.Columns.Contains("CUROPTBROK") == true ? bllBase.Double(item["CUROPTBROK"]) : 0,
					NFUTBROK= SourceTable.Columns.Contains("FUTUREBROK") == true ? bllBase.Double(item["FUTUREBROK"]) : 0,
					NOPTBROK= SourceTable.Columns.Contains("OPTIONBROK") == true ? bllBase.Double(item["OPTIONBROK"]) : 0,
					NJOBBROK= SourceTable.Columns.Contains("JOBBROK") == true ? bllBase.Double(item["JOBBROK"]) : 0,
					NCURFUTNETBROK= SourceTable.Columns.Contains("CURFUTNETBROK") == true ? bllBase.Double(item["CURFUTNETBROK"]) : 0,
					NCUROPTNETBROK= SourceTable.Columns.Contains("CUROPTNETBROK") == true ? bllBase.Double(item["CUROPTNETBROK"]) : 0,
					NFUTNETBROK= SourceTable.Columns.Contains("FUTURENETBROK") == true ? bllBase.Double(item["FUTURENETBROK"]) : 0,
					NOPTNETBROK= SourceTable.Columns.Contains("OPTIONNETBROK") == true ? bllBase.Double(item["OPTIONNETBROK"]) : 0,
					NJOBNETBROK= SourceTable.Columns.Contains("JOBNETBROK") == true ? bllBase.Double(item["JOBNETBROK"]) : 0,
					NDELNETBROK= SourceTable.Columns.Contains("DELNETBROK") == true ? bllBase.Double(item["DELNETBROK"]) : 0,
					NJOBPER= SourceTable.Columns.Contains("JOBPER") == true ? bllBase.Double(item["JOBPER"]) : 0,
					NDELPER= SourceTable.Columns.Contains("DELPER") == true ? bllBase.Double(item["DELPER"]) : 0,
					NFUTPER= SourceTable.Columns.Contains("FUTPER") == true ? bllBase.Double(item["FUTPER"]) : 0,
					NOPTPER= SourceTable.Columns.Contains("OPTPER") == true ? bllBase.Double(item["OPTPER"]) : 0,
					NTOTPER= SourceTable.Columns.Contains("TOTPER") == true ? bllBase.Double(item["TOTPER"]) : 0,
					NCURFUTPER= SourceTable.Columns.Contains("CURFUTPER") == true ? bllBase.Double(item["CURFUTPER"]) : 0,
					NCUROPTPER= SourceTable.Columns.Contains("CUROPTPER") == true ? bllBase.Double(item["CUROPTPER"]) : 0,
					NINCLBROK= SourceTable.Columns.Contains("INCLBROK") == true ? bllBase.Double(item["INCLBROK"]) : 0,
					NREFUND= SourceTable.Columns.Contains("REFUND") == true ? bllBase.Double(item["REFUND"]) : 0,
					NJOBREFUND= SourceTable.Columns.Contains("JOBREFUND") == true ? bllBase.Double(item["JOBREFUND"]) : 0,
					NDELREFUND= SourceTable.Columns.Contains("DELREFUND") == true ? bllBase.Double(item["DELREFUND"]) : 0,
					NFUTREFUND= SourceTable.Columns.Contains("FUTREFUND") == true ? bllBase.Double(item["FUTREFUND"]) : 0,
					NOPTREFUND= SourceTable.Columns.Contains("OPTREFUND") == true ? bllBase.Double(item["OPTREFUND"]) : 0,
					NCURFUTREFUND= SourceTable.Columns.Contains("CURFUTREFUND") == true ? bllBase.Double(item["CURFUTREFUND"]) : 0,
					NCUROPTREFUND= SourceTable.Columns.Contains("CUROPTREFUND") == true ? bllBase.Double(item["CUROPTREFUND"]) : 0,
					NNETBROKERAGE= SourceTable.Columns.Contains("NETBROKERAGE") == true ? bllBase.Double(item["NETBROKERAGE"]) : 0,
					nGrossBrokrank= SourceTable.Columns.Contains("NGROSSBROKRANK") == true ? bllBase.Double(item["NGROSSBROKRANK"]) : 0,
					nNetBrokrank= SourceTable.Columns.Contains("NNETBROKRANK") == true ? bllBase.Double(item["NNETBROKRANK"]) : 0,
					nTurnrank= SourceTable.Columns.Contains("NTURNRANK") == true ? bllBase.Double(item["NTURNRANK"]) : 0,
					CROCODE = SourceTable.Columns.Contains("CROCODE") == true ? bllBase.String(item["CROCODE"], true) : null,
					CZOCODE = SourceTable.Columns.Contains("CZOCODE") == true ? bllBase.String(item["CZOCODE"], true) : null,
					CRONAME = SourceTable.Columns.Contains("CRONAME") == true ? bllBase.String(item["CRONAME"], true) : null,
					CZONAME = SourceTable.Columns.Contains("CZONAME") == true ? bllBase.String(item["CZONAME"], true) : null,
					CBRANCHNAME = SourceTable.Columns.Contains("CBRANCHNAME") == true ? bllBase.String(item["CBRANCHNAME"], true) : null,
					NNETJOBPER= SourceTable.Columns.Contains("NETJOBPER") == true ? bllBase.Double(item["NETJOBPER"]) : 0,
					NNETDELPER= SourceTable.Columns.Contains("NETDELPER") == true ? bllBase.Double(item["NETDELPER"]) : 0,
					NNETFUTPER= SourceTable.Columns.Contains("NETFUTPER") == true ? bllBase.Double(item["NETFUTPER"]) : 0,
					NNETOPTPER= SourceTable.Columns.Contains("NETOPTPER") == true ? bllBase.Double(item["NETOPTPER"]) : 0,
					NNETTOTPER= SourceTable.Columns.Contains("NETTOTPER") == true ? bllBase.Double(item["NETTOTPER"]) : 0,
					NNETCURFUTPER= SourceTable.Columns.Contains("NETCURFUTPER") == true ? bllBase.Double(item["NETCURFUTPER"]) : 0,
					NNETCUROPTPER= SourceTable.Columns.Contains("NETCUROPTPER") == true ? bllBase.Double(item["NETCUROPTPER"]) : 0
				};
			}
		}
	}
}
