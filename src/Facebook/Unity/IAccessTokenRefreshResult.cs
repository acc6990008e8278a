/*
 * Result of a token refresh, exposing the resulting access token.
 */
namespace Facebook.Unity
{
    public interface IAccessTokenRefreshResult : IResult
    {
		AccessToken AccessToken { get; }
    }
}
