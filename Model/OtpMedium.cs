namespace Model
{
    /// <summary>Where a one-time password is sent: to the mobile, by mail, or both.</summary>
    public enum OtpMedium
    {
        Mobile,
        Email,
        Both
    }
}
