namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// filter is called once for each typed character, and its result decides whether the character
    /// is accepted.
    /// </summary>
    public interface IMaskedEditBridge : IFrameworkObjectBridge
    {
        bool IsLive { get; }
        /// <summary>
        /// The flags tell the core whether the change came from losing focus or losing input.
        /// </summary>
        void notifyChanged(bool inKillFocus, bool inLostInput);
        void stepUp();
        void stepDown();
        bool filter(char inCharacter);
    }
}
