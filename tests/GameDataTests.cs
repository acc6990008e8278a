/*
 * Checks the static tables GameData fills when the component is added, and how saved per-level
 * targets override them.
 */
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void AwakeFillsOrdersPricesTimesAndTargets()
    {
        new GameObject("GameData").AddComponent<GameData>();

        Assert.Equal(new[] { "1M", "1A", "1M,1D", "1D", "1M,1D", "1M", "1A", "1M" }, GameData.customersOrder[0]);
        Assert.Equal(26, GameData.customersOrder[19].Length);
        Assert.Equal(new float[] { 8, 6, 8, 6, 0, 0, 0, 5, 5 }, GameData.pricePerItem);
        Assert.Equal(123f, GameData.TimePerLevel[0]);
        // 153 is TimePerLevel's 123 plus 30.
        Assert.Equal(153f, GameData.TimePerLevelWith30Update[0]);
        Assert.Equal(120f, GameData.TimePerLevelPlist[0]);
        // The plist times differ by level: 120 for the first and 140 for the last.
        Assert.Equal(140f, GameData.TimePerLevelPlist[19]);
        Assert.Equal(100, GameData.levelMissionsRequirement[2, 0]);
        Assert.Equal(520, GameData.levelMissionsRequirement[19, 2]);
    }

    [Fact]
    public void SavedTimesAndTargetsOverrideTheDefaults()
    {
        PlayerPrefs.SetFloat(SharedPreferences.TargetTime[4], 90f);
        PlayerPrefs.SetInt(SharedPreferences.TargetScore[4, 1], 777);
        new GameObject("GameData").AddComponent<GameData>();

        // A saved 90 s target gives 93 here and 123 with the 30 s update, the same 3 and 30 added
        // to the defaults. The plist time and level 5 keep their defaults.
        Assert.Equal(93f, GameData.TimePerLevel[4]);
        Assert.Equal(123f, GameData.TimePerLevelWith30Update[4]);
        Assert.Equal(123f, GameData.TimePerLevel[5]);
        Assert.Equal(777, GameData.levelMissionsRequirement[4, 1]);
        Assert.Equal(140, GameData.levelMissionsRequirement[4, 0]);
        Assert.Equal(140f, GameData.TimePerLevelPlist[4]);
    }
}
