namespace MelteRel.ApplicationBase.Interface.Actions
{
    /// <summary>
    /// Cancellable event arguments that carry one value.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public class CancelEventArgs<T> : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs{T}"/> class.
        /// </summary>
        /// <param name="data">The value.</param>
        public CancelEventArgs(T data)
        {
            Data = data;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public T Data { get; private set; }
    }
}
