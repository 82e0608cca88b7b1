// The fields and constructor of bllService1.cs, which stays out (LDClassLibrary.Classes.Resource,
// constants whose values no file shows); when it comes in, this piece goes.
namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        private Model.modUser CurrentUser { get; set; }
        DAL.dalLDClassLibrary dataAccess = null;

        public bllService1(Model.modUser vCurrentUser)
        {
            this.CurrentUser = vCurrentUser;

        }

        // The state ExportRowContext (bllService1.9.cs) reads, declared as its sibling contexts
        // declare theirs (ExportContext, ExportWorkerState in bllService1.10.cs): no piece holds it.
        private sealed partial class ExportRowContext
        {
            /// <summary>The result table the rows come from; optional columns are checked on it.</summary>
            public System.Data.DataTable Table;
            /// <summary>The broker account number a SELL row takes.</summary>
            public string ClientCode;
            /// <summary>The broker account number any other row takes.</summary>
            public string Note;
            /// <summary>The bank name every row takes.</summary>
            public string BankName;
            public bllService1 Owner;
        }
    }
}
