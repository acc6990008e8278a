namespace Facebook.Unity
{
	/// <summary>
	/// Supported HTTP methods for making Graph API calls.
	/// This mirrors System.Net.Http.HttpMethod.
	/// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// GET is 0, so a default HttpMethod value means GET.
        /// </summary>
        GET,
        POST,
        DELETE,
    }
}
