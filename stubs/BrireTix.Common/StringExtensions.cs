// Replacement for the fluid plug-in's common library (BrireTix.Common): its string extensions, written from their callers.
using System.Text;

namespace BrireTix.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Splits a camel-cased name into words: "FluidSolver2D" gives "Fluid Solver2 D".</summary>
        public static string Humanize(this string value)
        {
            StringBuilder sb = new StringBuilder(value.Length + 8);
            for (int i = 0; i < value.Length; i++)
            {
                if (i > 0 && char.IsUpper(value[i]) && (char.IsLower(value[i - 1]) || char.IsDigit(value[i - 1])))
                    sb.Append(' ');
                sb.Append(value[i]);
            }
            return sb.ToString();
        }
    }
}
