using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    // The state of the control-sheet mapper of bllContractRegister.Workers.cs, which no piece declares:
    // the table its rows come from, and the amount a zero reads as (none, so the field shows
    // empty), as the contract register's other mapper (bllContractRegister.BrokerDateMapper.cs) holds it.
    public partial class bllContractRegister
    {
        private sealed partial class ContractLoadState
        {
            public DataTable Table;

            public double? NullAmount;
        }

        // The list makers bllContractRegister.cs and bllContractRegister.BrokDateAndControlSheet.cs call: each hands the table's rows to the
        // mapper the pieces hold for that sheet. bllContractRegister.ReversalsAndAuction.cs held other copies that
        // mapped only the record id; these, the fullest, are the ones built, as the sheets' lists
        // and prints read every column.
        private List<ModbrokdatecompareSC> ToBrokerDateCompareList(DataTable dt)
        {
            return dt.AsEnumerable().Select(new BrokerDateState().MapBrokerCompare).ToList();
        }

        public static List<ModNBFCControlSheetSC> FillNBFCControlSC(DataTable dt)
        {
            return dt.AsEnumerable().Select(new ContractLoadState { Table = dt }.MapToSheet).ToList();
        }

        // The book type code FillBooktypeSC fills, by which the comparison screen lists the book types.
        private static string GetBookTypeName(Booktype booktype)
        {
            return booktype.Booktype1;
        }
    }
}
