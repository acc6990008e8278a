/*
 * Checks that PopupHandler hides the objects listed in ObjectsToDisable while its GameObject is
 * active and shows them again once it is deactivated.
 */
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
    GameObject play, menu, popup;

    void BuildScene()
    {
        Host.Build(() =>
        {
            play = new GameObject("PlayButton");
            menu = new GameObject("MenuButton");
            popup = new GameObject("Popup");
            popup.AddComponent<PopupHandler>().ObjectsToDisable = new[] { play, menu };
            // The popup is switched off inside the build, so both buttons start visible and only
            // the later SetActive calls drive the handler.
            popup.SetActive(false);
        });
    }

    [Fact]
    public void OpenPopupHidesItsObjectsAndClosingShowsThem()
    {
        BuildScene();
        Assert.True(play.activeSelf && menu.activeSelf);

        popup.SetActive(true);
        Assert.False(play.activeSelf);
        Assert.False(menu.activeSelf);

        popup.SetActive(false);
        Assert.True(play.activeSelf && menu.activeSelf);
        Assert.Empty(Host.Exceptions);
    }
}
