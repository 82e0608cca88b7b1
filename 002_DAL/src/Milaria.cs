namespace BytesWorkArea
{
    // Values not in the source, written for this build: a browse shows 20 rows, as the browses beside it (dalConsolidatedScripBrokerage.DeviceDeliveryViews.cs) cap them.
    public static class Milaria
    {
        public static int BrowseRecordCount()
        {
            return 20;
        }
    }
}
