/*
 * Checks two arena behaviours through the Game driver. After three seconds the camera holds a
 * fixed offset from the worm, and a helper bought in the store has moved toward the player while
 * facing it. The spawn platform is still shown at 0.3 s of forward movement but is inactive once
 * the worm has driven off it. Both tests start a fresh launch, so neither depends on the other.
 */
using UnityEngine;
using Xunit;

// Camera and followers, spawn platform.
public class FollowTests
{
    [Fact]
    public void CameraSettlesBehindAndAboveAndAFollowerClosesIn()
    {
        // With StoreHelperWorm saved at 1, an object tagged HelperM is present in the arena to
        // measure against.
        Game.Arena(() => PlayerPrefs.SetFloat("StoreHelperWorm", 1));
        Transform camera = Game.Find<SmoothFollow>().transform;
        Transform helper = GameObject.FindWithTag("HelperM").transform;
        float gap = Vector3.Distance(helper.position, Game.Player.transform.position);
        Game.Run(3);
        Vector3 player = Game.Player.transform.position;
        Assert.Equal(player.y + 5, camera.position.y, 1);
        Assert.Equal(player.z - 10, camera.position.z, 1);
        Assert.Equal(player.x, camera.position.x, 1);
        // Over three seconds the helper is expected to close about three units. For example, a
        // starting gap of 8 must end between 4.9 and 5.1.
        Assert.InRange(Vector3.Distance(helper.position, player), gap - 3.1f, gap - 2.9f);
        // Stepping one unit along helper.forward must bring the point at least 0.99 closer to the
        // player, so the helper faces almost straight at the worm.
        Assert.InRange(Vector3.Distance(helper.position + helper.forward, player), 0, Vector3.Distance(helper.position, player) - 0.99f);
    }

    [Fact]
    public void SpawnPlatformHidesOnceThePlayerHasLeftIt()
    {
        Game.Arena();
        GameObject platform = Game.Find<SpawnPlatform>().transform.parent.gameObject;
        Input.SetAxis("Vertical", 1);
        Game.Run(0.3f);
        Assert.True(platform.activeSelf);
        Game.Run(0.5f);
        // The axis is released before the assertion so that no held input leaks into the next
        // test.
        Input.SetAxis("Vertical", 0);
        Assert.False(platform.activeSelf);
    }
}
