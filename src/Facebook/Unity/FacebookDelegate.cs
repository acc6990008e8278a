namespace Facebook.Unity
{
    /// <summary>
    /// Used by generic facebook methods as their callback.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
