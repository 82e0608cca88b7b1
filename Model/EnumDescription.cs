using System.ComponentModel;

namespace Model
{
    /// <summary>The message text of a Model.Enum.Language value: its Description attribute, else the empty string.</summary>
    public static class EnumDescription
    {
        public static string GetDescription(this System.Enum vValue)
        {
            System.Reflection.FieldInfo loField = vValue.GetType().GetField(vValue.ToString());
            DescriptionAttribute loDescription = loField == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(loField, typeof(DescriptionAttribute));
            return loDescription == null ? string.Empty : loDescription.Description;
        }
    }
}
