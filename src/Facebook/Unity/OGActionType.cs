namespace Facebook.Unity
{
    /// <summary>
    /// Types of open graph actions you can perform with share dialogs and app requests.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// SEND is 0, the default value of this enum.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }
}
