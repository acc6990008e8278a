namespace Facebook.Unity
{
    /// <summary>
    /// Used as a callback when the Facebook SDK has finished initializing.
    /// </summary>
    public delegate void InitDelegate();
}
