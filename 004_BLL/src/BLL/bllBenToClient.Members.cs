using DAL;
namespace BLL
{
    // The user and constructor every piece of bllBenToClient uses and no piece declares, and the
    // report export that the contexts of bllBenToClient.MappersAndWorkers.cs call.
    public partial class bllBenToClient
    {
        public bllBenToClient(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// The disable-control flag getDefaultSetting stamps into the saved setting of Option:
        /// "True" when the user has no edit right on Option (the role check leaves its edit slot
        /// set), so the screen shows the saved setting with its controls disabled; else "False".
        /// </summary>
        private string DisableControl(string Option)
        {
            string[] roles = new dalLDClassLibrary(this.CurrUserObj).RolesCheck("", Option, "");
            return (!string.IsNullOrEmpty(roles[1])).ToString();
        }

        /// <summary>
        /// The report export the background save and export contexts of bllBenToClient.MappersAndWorkers.cs run:
        /// writes the data set, with its schema, to the download folder as reportName.xml, as the
        /// screen's other exports write theirs (XmlFileWriter). No file shows what the mode and the
        /// two further numbers its callers pass (always 0) select, so the file is the same for each.
        /// </summary>
        private void ExportDataSet(System.Data.DataSet dataSet, string reportName, int mode, int firstOption, int secondOption)
        {
            XmlFileWriter.DataSetToXml(dataSet, reportName);
        }
}
}
