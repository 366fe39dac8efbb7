using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Theory, InlineData(0), InlineData(1)]
    public void Level1_the_truck_reaches_the_forklift(int language)
    {
        PlayerPrefs.SetInt("language", language);
        Open(2);
        Assert.Equal(language == 1 ? "驾驶货车去拖叉车。" : "Drive The Truck To Pick The Forklift.", Scenes.gm.miniMapObj.text);
        Drive();
        Assert.False(GameObject.Find("Destination"));
        Completed(2, 2);
    }
}
