namespace Facebook.Unity
{
    /// <summary>
    /// Allows control of the modality of the share dialog when using the Unity SDK.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// The sharer will decide the best mode for the user.
        /// </summary>
        /// <remarks>
        /// Usually tries in order: NATIVE, WEB, FEED
        /// </remarks>
        AUTOMATIC = 0,

        /// <summary>
        /// Facebook app will open and present the native share dialog.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Facebook will open web dialog in a browser and present the web share dialog.
        /// </summary>
        WEB,

        /// <summary>
        /// Custom in game UI will be designed for feed share. Unimplemented.
        /// </summary>
        FEED,
    }
}
