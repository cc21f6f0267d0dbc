/*
 * Checks single components of the base scene in isolation. The constructor starts Scene_0 for
 * every test. Each test then drives one component, either by calling it directly or by a click
 * command, and reads the engine state it changed or the text Program.Show renders.
 */
using UnityEngine;
using Xunit;

/// <summary>Issue 2: the effects of the base scene that need nothing beyond the engine.</summary>
public class EffectsTests : GameTest
{
    /// <summary>
    /// Runs after the base constructor has reset statics and started the server, so every test gets
    /// a freshly started scene.
    /// </summary>
    public EffectsTests()
    {
        Program.Start("Scene_0");
    }

    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    [Fact]
    public void DrawCircleLaysSegmentsOnTheRadiusFrom20Degrees()
    {
        Run("click Circle Set 3");
        LineRenderer line = Get<LineRenderer>("Circle");
        // Expects 36 points spaced 10 degrees apart, starting at 20 degrees, with x = r·sin and y
        // = r·cos, so angle 0 points up.
        Assert.Equal(36, line.positionCount);
        Assert.Equal(new Vector3(3f * Mathf.Sin(20f * Mathf.Deg2Rad), 3f * Mathf.Cos(20f * Mathf.Deg2Rad), 0f), line.GetPosition(0));
        Assert.Equal(new Vector3(3f * Mathf.Sin(30f * Mathf.Deg2Rad), 3f * Mathf.Cos(30f * Mathf.Deg2Rad), 0f), line.GetPosition(1));
    }

    [Fact]
    public void EnemyLiveKeepsTheFirstStartValueAsTheFullBar()
    {
        EnemyLive live = Get<EnemyLive>("EnemyBar");
        // The first call's 10 becomes the full bar and the second call's 20 is ignored, so 2 of 10
        // fills 0.20.
        live.SetValue(10f, 5f);
        live.SetValue(20f, 2f);
        Assert.Contains("Fill: fill 0.20", Program.Show());
    }

    [Fact]
    public void EffectSmoothGrowsWhenOpenAndDropsWhenClosed()
    {
        Projector projector = Get<Projector>("ThrowEffect");
        Get<EffectSmooth>("ThrowEffect").Set(true, 2f);
        Assert.True(Get<AudioSource>("OpenThrow").isPlaying);
        Run("wait 0.1");
        // The size grows at the given rate of 2 per second, so 0.1 s gives 0.2.
        Assert.Equal(0.2f, projector.orthographicSize, 3);
        Get<EffectSmooth>("ThrowEffect").Set(false, 2f);
        Run("wait 0.1");
        // Closing drops the size straight to 0 rather than shrinking it over time.
        Assert.Equal(0f, projector.orthographicSize);
    }

    [Fact]
    public void FogOfWarClearsSolidFirstThenDepthUnlessDynamic()
    {
        Camera cam = Get<Camera>("FogCamera");
        Assert.Equal(CameraClearFlags.Depth, cam.clearFlags);
        cam.clearFlags = CameraClearFlags.SolidColor;
        Get<FogOfWarMode>("FogCamera").isDynamic = true;
        Run("wait 0.1");
        // With isDynamic set, the component leaves SolidColor in place instead of switching to
        // Depth.
        Assert.Equal(CameraClearFlags.SolidColor, cam.clearFlags);
    }

    [Fact]
    public void ScrollCellIsNamedLabelledAndTinted()
    {
        Run("click Cell ScrollCellIndex 7");
        Assert.Contains("Label: \"Cell 7\"", Program.Show());
        // A cell is tinted by Rainbow of its index over 50, where Rainbow(0.25) is (0.5, 1, 0) and
        // Rainbow(1) is pure red.
        Assert.Equal(ScrollIndexCallback1.Rainbow(7 / 50f), Get<UnityEngine.UI.Image>("Cell 7").color);
        Assert.Equal(new Color(0.5f, 1f, 0f), ScrollIndexCallback1.Rainbow(0.25f));
        Assert.Equal(new Color(1f, 0f, 0f), ScrollIndexCallback1.Rainbow(1f));
    }

    [Fact]
    public void Sha1EncryptDecryptRoundTrips()
    {
        string text = "A longer text, to span several cipher blocks: 0123456789 0123456789 0123456789";
        string cipher = SHA1.Encrypt(text, "password");
        Assert.NotEqual(text, cipher);
        Assert.Equal(text, SHA1.Decrypt(cipher, "password"));
        // Empty input encrypts to empty, and a null cipher text decrypts to empty.
        Assert.Equal(string.Empty, SHA1.Encrypt(string.Empty, "password"));
        Assert.Equal(string.Empty, SHA1.Decrypt(null, "password"));
    }

    [Fact]
    public void AnimationEventsSetTheirFlagsAndPlayTheirSounds()
    {
        Run("click ScorePanel SetTotalScore", "click ScorePanel SetTotalShadow", "click ScorePanel SetInfo");
        FinishAnimationEvent events = Get<FinishAnimationEvent>("ScorePanel");
        Assert.True(events.totalScoreFinish && events.totalShadowFinish && events.infoFinish);
        Assert.True(Get<AudioSource>("ScoreEffect").isPlaying);
        Assert.True(Get<AudioSource>("RightPanel").isPlaying);
    }
}
