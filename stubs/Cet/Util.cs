// Stand-in for the JaldeMex CET infrastructure library (JaldeMex.Cet.Infrastructure): the UI
// scale factor that the shell sets and the dialogs read.
using System.Drawing;

namespace JaldeMex.Cet.Infrastructure
{
    public static class Util
    {
        /// <summary>
        /// The DPI scale factor of the shell, 1 x 1 until the shell is scaled.
        /// </summary>
        public static SizeF Factor { get; set; } = new SizeF(1F, 1F);
    }
}
