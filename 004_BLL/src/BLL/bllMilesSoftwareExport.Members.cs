namespace BLL
{
    public partial class bllMilesSoftwareExport
    {
        /// <summary>The company name the export's footer carries: the signed-in user's company.</summary>
        private string FooterCompanyName
        {
            get { return currUserobj.CompanyName; }
        }
    }
}
