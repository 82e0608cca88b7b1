namespace Model.Enum.Language
{
    /// <summary>The field messages the PAN verification raises; their texts are not in the source (GetDescription gives none).</summary>
    public enum Fieldmenu
    {
        Url_not_found,
        CertificatePath_Serialnumber_not_found,
        Invalid_Certificate_Password,
        Certificate_not_found
    }
}
