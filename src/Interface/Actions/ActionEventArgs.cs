namespace MelteRel.ApplicationBase.Interface.Actions
{
    /// <summary>
    /// Argument of an action: a value, a Cancel flag the action sets when it did not go ahead, and
    /// the state the action ended in.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public class ActionEventArgs<T> : CancelEventArgs<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEventArgs{T}"/> class.
        /// </summary>
        /// <param name="data">The value.</param>
        public ActionEventArgs(T data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the state the action ended in.
        /// </summary>
        public ActionState ActionState { get; set; }
    }
}
