namespace BLL
{
    // Values not in the source, written for this build: device types are distinct numbers in declaration order, and each one's description is its own name.
    public enum enmDeviceType
    {
        EOBoth = 1,
        EDDel = 2,
    }

    public static class enmDeviceTypeDescriptions
    {
        public static string Description(this enmDeviceType tnDevice)
        {
            return tnDevice.ToString();
        }
    }
}
