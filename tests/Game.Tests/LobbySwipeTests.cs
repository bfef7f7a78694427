/*
 * Checks the lobby's swipe paging with queued touches: Swipe adds a Began touch and then an Ended
 * touch at height 900, and the test reads the anchored x of the lobby's content as it slides.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LobbySwipeTests : TestGame
{
    static void Swipe(float fromX, float toX)
    {
        Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(fromX, 900) });
        Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(toX, 900) }, 1);
    }

    [Fact]
    public void A_swipe_slides_the_lobbys_buttons_one_page_in_fixed_steps_and_stops_at_550()
    {
        StartLobby();
        SwipeLobby swipe = CanvasLobbyController.instance.Lobby.GetComponent<SwipeLobby>();
        var content = swipe.LobbyContent.GetComponent<RectTransform>();
        Assert.Same(content, CanvasLobbyController.instance.CampaignButton.transform.parent);

        Swipe(100, 700);
        Engine.Frames(3);
        float x = content.anchoredPosition.x;
        // After 3 frames the content is partway there, and x is a multiple of 15, so it moves in
        // steps of 15.
        Assert.True(x > 0 && x < 550 && x % 15 == 0, $"x={x}");

        Engine.Frames(60);
        Assert.Equal(550, content.anchoredPosition.x);

        Swipe(100, 700);
        Engine.Frames(60);
        // A second right swipe at 550 leaves x clamped there.
        Assert.Equal(550, content.anchoredPosition.x);

        Swipe(700, 100);
        Engine.Frames(60);
        Swipe(700, 100);
        Engine.Frames(60);
        Assert.Equal(-550, content.anchoredPosition.x);

        // A 50-pixel swipe does not page.
        Swipe(500, 450);
        Engine.Frames(60);
        Assert.Equal(-550, content.anchoredPosition.x);
    }
}
