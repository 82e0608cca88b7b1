namespace Model.Enum.Language
{
    /// <summary>The client information messages the PAN verification raises; their texts are not in the source (GetDescription gives none).</summary>
    public enum ClientInformation
    {
        Please_Enter_Pan_No_First
    }
}
