/// <summary>
/// Reward choices for rewarded ads: GetLifes, GetGems and GetGoOn.
/// </summary>
public enum RewardedAdsType
{
	GetLifes,  
	GetGems, 
	GetGoOn,
}
