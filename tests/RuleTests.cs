/*
 * Checks single game rules in isolation: the medal-time table and best-time saving in GameStat,
 * the page that the menu opens on, the tilt at which trucks stop, the lens effect's material
 * lifetime, and player and button feel taken from Example transcripts. Several tests write
 * engine-wide state, such as PlayerPrefs, SceneManager.Builder and
 * SystemInfo.supportsImageEffects, which later engine runs in the process also read.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The rules the jobs rest on. Tests that run the engine in this process are in this one class, so they run one at a time.</summary>
public class RuleTests
{
    [Fact]
    public void MedalTimes_BoundsTableEndBestAndFasterKept()
    {
        // Level 1 limits are 10 for gold, 10.5 for silver and 11 for bronze, and these limits
        // count as reached: 11.01 earns nothing.
        Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { 10f, 10.5f, 11f, 11.01f }.Select(t => GameStat.GetMedalID(1, t)));
        Assert.Equal(13.5f, GameStat.GetSilverTime(36), 3);
        Assert.Equal(34f, GameStat.GetBronzeTime(40));
        // Level 41 is past the table: it gets no medal and a 999.999 gold time.
        Assert.Equal(0, GameStat.GetMedalID(41, 1));
        Assert.Equal(999.999f, GameStat.GetGoldTime(41));
        // A level with no saved time reports 999999 as its best.
        Assert.Equal(999999, GameStat.GetBestTime(7));
        GameStat.SaveTime(7, 20);
        // The slower 25 does not replace 20, but 15 does.
        GameStat.SaveTime(7, 25);
        Assert.Equal(20, GameStat.GetBestTime(7));
        GameStat.SaveTime(7, 15);
        Assert.Equal(15, GameStat.GetBestTime(7));
    }

    [Fact]
    public void Menu_OpensOnTheHighestUnlockedPage_NeverOnThePreview()
    {
        // Sets the unlock count, loads the menu and collects the active level buttons in dump
        // order.
        LevelButton[] OpenMenu(int unlocked)
        {
            PlayerPrefs.SetInt("UnlockedLevel", unlocked);
            SceneManager.LoadScene("Menu");
            return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<LevelButton>()).Where(b => b != null).ToArray();
        }
        // LoadScene builds scenes through this hook, so it must be set before OpenMenu.
        SceneManager.Builder = Scenes.Build;
        var buttons = OpenMenu(12);
        // With 12 unlocked the menu opens on the 11–15 page. Levels 11 and 12 can be played, and
        // only 11, below the unlock, shows its cleared icons.
        Assert.Equal(new[] { 11, 12, 13, 14, 15 }, buttons.Select(b => b.LevelID));
        Assert.Equal(new[] { true, true, false, false, false }, buttons.Select(b => b.ButtonMain.interactable));
        Assert.Equal(new[] { true, false, false, false, false }, buttons.Select(b => b.IconArea.activeSelf));

        // With every level unlocked it opens on the last level page, 36–40, and not on the preview
        // page.
        buttons = OpenMenu(41);
        Assert.Equal(new[] { 36, 37, 38, 39, 40 }, buttons.Select(b => b.LevelID));
        Assert.All(buttons, b => Assert.True(b.IconArea.activeSelf));
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Preview" && g.activeInHierarchy);
    }

    [Fact]
    public void Truck_StopsDrivingOnceTiltedOver()
    {
        // The truck is built inactive so the Rigidbody and tilt exist before it is enabled. With
        // gravity off, driving is the only thing that can move it.
        Truck Make(float tilt)
        {
            var go = new GameObject("Truck");
            go.SetActive(false);
            go.AddComponent<Rigidbody>().useGravity = false;
            go.transform.Rotate(0, 0, tilt);
            var truck = go.AddComponent<Truck>();
            go.SetActive(true);
            return truck;
        }
        // 75° still drives and 80° does not, so the cutoff lies between them.
        Truck upright = Make(75), over = Make(80);
        for (int i = 0; i < 120; i++) Engine.Frame();
        Assert.True(upright.transform.position.z > 5);
        Assert.Equal(0, over.transform.position.z);
        Assert.Equal(0, over.Moved.z);
    }

    [Fact]
    public void Lens_DrawsThroughItsHiddenMaterial_OffWithoutImageEffects()
    {
        // curMaterial is private, so it is read by reflection.
        var material = typeof(LensCAAndDistortion).GetField("curMaterial", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var lens = new GameObject("Lens", typeof(Camera), typeof(LensCAAndDistortion)).GetComponent<LensCAAndDistortion>();
        lens.LensShader = new Shader();
        var plain = new GameObject("Plain", typeof(Camera), typeof(LensCAAndDistortion)).GetComponent<LensCAAndDistortion>();
        Engine.Frame();
        var made = (Material)material.GetValue(lens)!;
        Assert.Same(lens.LensShader, made.shader);
        Assert.Equal(HideFlags.HideAndDontSave, made.hideFlags);
        // The lens with no shader never creates a material.
        Assert.Null(material.GetValue(plain));
        lens.enabled = false;
        // Disabling the effect destroys its material, so the object compares as false.
        Assert.False(made);

        // The flag is global, so it is restored straight after the frame in which the new effect
        // sees it off and disables itself.
        SystemInfo.supportsImageEffects = false;
        var off = new GameObject("Off", typeof(Camera), typeof(LensCAAndDistortion)).GetComponent<LensCAAndDistortion>();
        Engine.Frame();
        SystemInfo.supportsImageEffects = true;
        Assert.False(off.enabled);
    }

    [Fact]
    public void Player_JumpsOnlyWithinTheWindow_LandSoundThrottled_CarriedByTheTruck()
    {
        var output = Example.Play("click LVL. 1", "frames 130", "show Runner", "frames 12", "show Runner", "hit Head", "frames 12", "show Runner",
            "frames 12", "key Space 2", "show Runner", "hit Truck", "key Space 2", "show Runner");
        var z = Example.Values(output, "Runner (").Select(p => p[2]).ToArray();
        var velocity = Example.Values(output, "velocity=");
        // Forward progress over the second 12 frames exceeds the first by more than 2 units.
        Assert.True(z[2] - z[1] - (z[1] - z[0]) > 2);
        // Space pressed outside the jump window leaves the runner falling faster than 12.
        Assert.True(velocity[3][1] < -12);
        // After landing on a truck the jump is accepted.
        Assert.True(velocity[4][1] > -7);
        Assert.Equal(2, Example.Count(output, "Sound Land"));
    }

    [Fact]
    public void SmartButton_HeldStrafesAndFades_ReleasedFadesBack()
    {
        var output = Example.Play("click LVL. 1", "frames 10", "show Runner", "press Left", "frames 30", "show Runner", "show Left", "release Left", "frames 30", "show Left");
        var x = Example.Values(output, "Runner (").Select(p => p[0]).ToArray();
        // Holding Left for 30 frames moves the runner 3.5 units toward −x.
        Assert.Equal(-3.5f, x[1] - x[0], 1);
        Assert.Contains("IsHeld=True} Image{vertexCount=4 color=RGBA(0.500, 0.500, 0.500, 1.000)}", output);
        // After release the tint fades back to white.
        Assert.Contains("IsHeld=False} Image{vertexCount=4 color=RGBA(1.000, 1.000, 1.000, 1.000)}", output[output.LastIndexOf("Left (")..]);
    }
}
