namespace DAL.Masters
{
    public partial class dalTerminal
    {
        // The stored procedures src/Masters/dalTerminal.UpdateDelete.cs runs: names no file gives the values
        // of, so each holds its own name.
        private const string cps_updateTerminalWiseAddition = "cps_updateTerminalWiseAddition";
        private const string cps_delterminalWiseAddition = "cps_delterminalWiseAddition";
    }
}
