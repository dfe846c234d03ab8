namespace MelteRel.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    /// <typeparam name="T">Type of the carried value.</typeparam>
    public class EventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs{T}"/> class.
        /// </summary>
        /// <param name="data">The carried value.</param>
        public EventArgs(T data)
        {
            Data = data;
        }

        /// <summary>
        /// Gets the carried value.
        /// </summary>
        public T Data { get; private set; }
    }
}
