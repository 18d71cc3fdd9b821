/*
 * Adds one shared static string to the partial Lang class.
 */
namespace Terraria
{
	internal partial class Lang
	{
		/// <summary>
		/// No initializer here, so it reads null until assigned.
		/// </summary>
		public static string the;
	}
}
