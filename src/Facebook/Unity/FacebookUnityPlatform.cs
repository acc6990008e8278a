/*
 * Platforms the SDK can identify, with Unknown as the zero default.
 */
namespace Facebook.Unity
{
	internal enum FacebookUnityPlatform
	{
		Unknown = 0,
		Android,
		IOS,
		WebGL,
		WebPlayer,
	}
}
