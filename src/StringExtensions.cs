using System.Text;

namespace TelraTia.Extensions.System
{
    /// <summary>
    /// Extension methods on strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The inverse of GameEnums.EnumToAssetName: "Elephant" gives "ELEPHANT", "DarkPurple"
        /// gives "DARK_PURPLE".
        /// </summary>
        public static string AssetNameToEnum(this string assetName)
        {
            StringBuilder enumName = new StringBuilder();
            for (int i = 0; i < assetName.Length; i++)
            {
                if (i > 0 && char.IsUpper(assetName[i]))
                {
                    enumName.Append('_');
                }
                enumName.Append(char.ToUpperInvariant(assetName[i]));
            }
            return enumName.ToString();
        }
    }
}
