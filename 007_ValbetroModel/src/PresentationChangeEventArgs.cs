namespace Valbetro.Model
{
    /// <summary>
    /// Immutable after construction: both fields are readonly and set only by the constructor.
    /// </summary>
    public sealed class PresentationChangeEventArgs : System.EventArgs
    {
        public readonly PresentationChangeType Type;
        public readonly Slide Slide;

        /// <summary>
        /// Parameter order is slide then type, the reverse of the field order.
        /// </summary>
        public PresentationChangeEventArgs(Slide slide, PresentationChangeType type)
        {
            Type = type;
            Slide = slide;
        }
    }
}
