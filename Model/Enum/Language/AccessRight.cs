namespace Model.Enum.Language
{
    /// <summary>The access-right messages the PAN verification raises; their texts are not in the source (GetDescription gives none).</summary>
    public enum AccessRight
    {
        User_type_name_is_a_required_field
    }
}
