/*
 * Loads the menu icons as Bitmaps from PNG resources embedded in the assembly. Each is looked up
 * by the Resources type's namespace plus its file name.
 */
using System.Drawing;

namespace TelraNor.SSMS.Properties
{
    /// <summary>
    /// The menu's icons, embedded in the assembly as PNG files beside this one.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Every read of a property decodes the resource into a new Bitmap, so a caller owns what
        /// it gets and no instance is shared. A name with no matching resource makes the
        /// constructor throw.
        /// </summary>
        internal static Bitmap data => new Bitmap(typeof(Resources), "data.png");
        internal static Bitmap mssql2 => new Bitmap(typeof(Resources), "mssql2.png");
        internal static Bitmap mysql2 => new Bitmap(typeof(Resources), "mysql2.png");
        internal static Bitmap oracle => new Bitmap(typeof(Resources), "oracle.png");
        internal static Bitmap csv => new Bitmap(typeof(Resources), "csv.png");
        internal static Bitmap xml => new Bitmap(typeof(Resources), "xml.png");
        internal static Bitmap update => new Bitmap(typeof(Resources), "update.png");
        internal static Bitmap unlock => new Bitmap(typeof(Resources), "unlock.png");
        internal static Bitmap cart => new Bitmap(typeof(Resources), "cart.png");
        internal static Bitmap suggestions => new Bitmap(typeof(Resources), "suggestions.png");
        internal static Bitmap information => new Bitmap(typeof(Resources), "information.png");
    }
}
