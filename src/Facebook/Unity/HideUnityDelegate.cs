namespace Facebook.Unity
{
	/// <summary>
	/// Receives notifications when Facebook hides and shows the Unity game.
	/// </summary>
	/// <param name="isUnityShown">True - showing unity</param>
	/// <param name="isUnityShown">False - hide unity</param>
	///
	/// <seealso cref="FB.Canvas"/>
	///
	/// <example>
	/// <code>FB.HideUnity(delegate(bool isUnityShown) {});</code>
	/// </example>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
