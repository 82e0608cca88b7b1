using System.Collections.Generic;

namespace Model
{
    /// <summary>The client master's merge of a client's depository rows, as the client search by code calls it.</summary>
    public static class ClientMasterModel
    {
        /// <summary>Adds the depository row to the client's list (a new list when it has none) and returns the list.</summary>
        public static List<ModADMDpIdDepository> fnCompVardet(ModADMDpIdDepository vDepository, List<ModADMDpIdDepository> vList)
        {
            List<ModADMDpIdDepository> list = vList ?? new List<ModADMDpIdDepository>();
            list.Add(vDepository);
            return list;
        }
    }
}
