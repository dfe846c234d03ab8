namespace MelteRel.ApplicationBase.Interface.Util
{
    /// <summary>
    /// The display scale factors that the shell stores in JaldeMex.Cet.Infrastructure.Util.Factor.
    /// </summary>
    public static class Factor
    {
        /// <summary>
        /// Gets the horizontal scale factor.
        /// </summary>
        public static float Width
        {
            get { return JaldeMex.Cet.Infrastructure.Util.Factor.Width; }
        }

        /// <summary>
        /// Gets the vertical scale factor.
        /// </summary>
        public static float Height
        {
            get { return JaldeMex.Cet.Infrastructure.Util.Factor.Height; }
        }
    }
}
