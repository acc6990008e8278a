namespace Facebook.Unity
{
    /// <summary>
    /// A pay result.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Numeric error code as a long, alongside the text Error from IResult.
        /// </summary>
        long ErrorCode { get; }
    }
}
