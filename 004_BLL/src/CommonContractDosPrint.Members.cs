using System.Data;
using Model.MainReport;

public partial class CommonContractDosPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// The trades of the contract in hand: Item42Name holds the contract number the last
        /// printed trade set (WriteLedgerRow), as the twin print's MatchesContractNumber compares.
        /// </summary>
        private bool HasContractNumber(CpmmonContractEntity entry) => entry.ContractNumber == Item42Name;

        /// <summary>The trades of the last contract printed, for its closing summary.</summary>
        private bool HasSameContractNumber(CpmmonContractEntity entry) => entry.ContractNumber == Item42Name;

        /// <summary>
        /// The contract's general information at the top of its first page: the header block that
        /// a page break writes (PrintHeader), as the twin print writes its own there.
        /// </summary>
        private void PrintGenInfo(DataTable setup, CpmmonContractEntity entry, DataSet data) => PrintHeader(setup, entry, data);
    }
}
