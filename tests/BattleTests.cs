/*
 * Drives battle and tutorial behaviour through the scene builders and the frame loop in Play,
 * where each frame advances a quarter second. Results are checked through sprite names, active
 * flags, parents and cooldown fill. Each test starts from Play.ToMainScreen, which wipes saved
 * prefs, so any loadout is set with DataManager before ToBattle builds the battle. Cooldown and
 * despawn timings are counted in frames, four of them to a second. EngineLoop.Clear is called
 * partway through some tests to check what happens once nothing is running.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// One event with default fields, shared by every click here; no test sets its position.
    /// </summary>
    static readonly PointerEventData pointer = new PointerEventData();

    /// <summary>
    /// Builds the battle and runs one frame so the fight panel's icons and the current turret are
    /// set before any assertion reads them.
    /// </summary>
    static void ToBattle()
    {
        Scenes.StartBattle();
        Play.Frames(1);
    }

    /// <summary>
    /// Frame sprite names of the first three slots only; the fourth slot is checked separately as
    /// inactive.
    /// </summary>
    static string[] Frames(TurretIcon[] icons)
    {
        return icons.Take(3).Select(i => i.Frame.sprite.name).ToArray();
    }

    [Fact]
    public void TheFirstPlaysBarHasTheTutorialLoadout()
    {
        Play.ToMainScreen();
        ToBattle();
        TurretIcon[] icons = Scenes.FightPanel.TurretIcons;

        // On a first play the bar holds the three tutorial turrets, with the first selected and
        // the fourth slot hidden.
        Assert.Equal(new[] { "turret_1_1", "turret_4_1", "turret_13_1" }, icons.Take(3).Select(i => i.Icon.sprite.name));
        Assert.Equal(new[] { "frame_selected", "frame_normal", "frame_normal" }, Frames(icons));
        Assert.False(icons[3].gameObject.activeSelf);
        Assert.Equal((int)TurretType.Gatling, TurretManager.GetCurrentTurretId());
    }

    [Fact]
    public void ClickingAFilledSlotSwitchesTheTurretOnceTheCooldownIsOver()
    {
        Play.ToMainScreen();
        // With first play off, the saved loadout applies: slot 0 keeps turret 0 and slot 1 gets
        // the levelled Crystal, which leaves slot 2 empty.
        DataManager.SetFirstPlay(false);
        DataManager.TurretLevelUp((int)TurretType.Crystal);
        DataManager.SetSelectedTurret(1, (int)TurretType.Crystal);
        ToBattle();
        TurretIcon[] icons = Scenes.FightPanel.TurretIcons;
        // The empty third slot shows the disabled frame and no icon.
        Assert.Equal(new[] { "frame_selected", "frame_normal", "frame_disable" }, Frames(icons));
        Assert.False(icons[2].Icon.enabled);
        Assert.False(icons[3].gameObject.activeSelf);
        Assert.Equal(0, TurretManager.GetCurrentTurretId());

        icons[1].OnPointerClick(pointer);
        Assert.Equal(5, TurretManager.GetCurrentTurretId());
        Assert.Equal(new[] { "frame_normal", "frame_selected", "frame_disable" }, Frames(icons));
        // A switch puts every slot on cooldown at once, not only the clicked one.
        Assert.All(icons.Take(3), i => Assert.InRange(i.CdMask.fillAmount, 0.8f, 1f));

        // During the cooldown nothing switches.
        icons[0].OnPointerClick(pointer);
        Assert.Equal(5, TurretManager.GetCurrentTurretId());
        // Four frames are one second, so fill drops into 0.3 to 0.5; after two seconds in all it
        // reaches 0.
        Play.Frames(4);
        Assert.All(icons.Take(3), i => Assert.InRange(i.CdMask.fillAmount, 0.3f, 0.5f));
        Play.Frames(4);
        Assert.All(icons.Take(3), i => Assert.Equal(0f, i.CdMask.fillAmount));

        // Neither the turret in use nor an empty slot starts a cooldown.
        icons[1].OnPointerClick(pointer);
        icons[2].OnPointerClick(pointer);
        Assert.Equal(5, TurretManager.GetCurrentTurretId());
        Assert.True(icons[0].CdMask.fillAmount <= 0);

        icons[0].OnPointerClick(pointer);
        Assert.Equal(0, TurretManager.GetCurrentTurretId());
        // Eight frames let this switch's cooldown run out before the loop is cleared.
        Play.Frames(8);

        // Once the battle is gone, no game is playing.
        EngineLoop.Clear();
        // With the loop cleared, a click neither selects the slot nor starts a cooldown.
        icons[1].OnPointerClick(pointer);
        Assert.Equal("frame_normal", icons[1].Frame.sprite.name);
        Assert.True(icons[1].CdMask.fillAmount <= 0);
    }

    [Fact]
    public void TutorialStepsLiftTheirControlsAndResetAllPutsThemBack()
    {
        Play.ToMainScreen();
        TutorialPanel t = Scenes.TutorialPanel;
        // Every control a step can lift into the tutorial container; their parents are recorded
        // first so ResetAll can be checked against them.
        Transform[] controls = { t.Turret2, t.Turret3, t.Skill1, t.Skill2, t.TurretButton, t.CrystalButton, t.SecondTurretDropArea, t.TurretPanelCloseBtn, t.StartLevelBtn, t.DragTurret };
        Transform[] parents = controls.Select(c => c.parent).ToArray();

        t.ShowArrowAtSkill1();
        Assert.Same(t.Container, t.Skill1.parent);
        Assert.True(t.Arrow.gameObject.activeSelf);
        Assert.Equal(t.Skill1Pos, t.Arrow.localPosition);

        // The next step returns Skill1 to its own parent before lifting the close button, and
        // flips the arrow 180 degrees about x.
        t.ShowArrowAtTurretClose();
        Assert.Same(parents[2], t.Skill1.parent);
        Assert.Same(t.Container, t.TurretPanelCloseBtn.parent);
        Assert.Equal(180, t.Arrow.localRotation.eulerAngles.x);

        // Phase 2 clears that flip, hides the arrow and hands over to the animated hand.
        t.ShowHandPhase2();
        Assert.Equal(0, t.Arrow.localRotation.eulerAngles.x);
        Assert.False(t.Arrow.gameObject.activeSelf);
        Assert.Equal(2, t.Hand.GetComponent<Animator>().GetInteger("Phase"));
        Assert.All(new[] { t.CrystalButton, t.SecondTurretDropArea, t.DragTurret }, c => Assert.Same(t.Container, c.parent));

        t.ShowDialogStep81();
        Assert.Equal(new Vector3(0, -237, 0), t.Dialog.localPosition);
        Assert.Contains("出战列表", t.Hint.text);

        // The backdrop alpha is 0.05 while waiting and rises to 0.75 once the upgrade arrow shows.
        t.WaitForStep8();
        Assert.False(t.Dialog.gameObject.activeSelf);
        Assert.Equal(0.05f, t.Main.GetComponent<UnityEngine.UI.Image>().color.a);
        t.ShowArrowAtUpgradeTurret();
        Assert.Equal(0.75f, t.Main.GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Same(t.Container, t.TurretButton.parent);

        t.ResetAll();
        Assert.Equal(parents, controls.Select(c => c.parent));
    }

    [Fact]
    public void SkipEndsTheTutorial()
    {
        Play.ToMainScreen();
        TutorialPanel t = Scenes.TutorialPanel;
        Transform startParent = t.StartLevelBtn.parent;
        // The start button is lifted first so the test can check that Skip puts it back.
        t.ShowArrowAtStartLevel();
        t.Skip();

        Assert.False(DataManager.GetFirstPlay());
        Assert.False(t.gameObject.activeSelf);
        Assert.Same(startParent, t.StartLevelBtn.parent);

        // Opening and closing the turret panel after a skip must not bring the tutorial dialog
        // back, unlike the first-play close in TurretScreenTests.
        Scenes.TurretPanel.Open();
        Scenes.TurretPanel.Close();
        Assert.False(t.Dialog.gameObject.activeSelf);
    }

    [Fact]
    public void TheArrowFollowsAnEnemysHudThroughTheCamerasUntilAReferenceIsUnset()
    {
        Play.ToMainScreen();
        ToBattle();
        TutorialPanel t = Scenes.TutorialPanel;
        var follow = t.Arrow.GetComponent<UIFollowTarget>();
        // With randomX at 30, the arrow sits at the enemy's x and 30 above its y, at z 0: (100,
        // 50, 7) gives (100, 80, 0).
        follow.randomX = 30;
        Scenes.Enemy.transform.position = new Vector3(100, 50, 7);

        t.ShowArrowFllowEnemy(Scenes.Enemy);
        Play.Frames(1);
        Assert.Equal(new Vector3(100, 80, 0), t.Arrow.position);
        Scenes.Enemy.transform.position = new Vector3(-20, 10, 7);
        Play.Frames(1);
        Assert.Equal(new Vector3(-20, 40, 0), t.Arrow.position);

        // Unsetting the UI camera stops the follow, so the arrow keeps its last position.
        follow.uiCam = null;
        Scenes.Enemy.transform.position = new Vector3(0, 0, 7);
        Play.Frames(1);
        Assert.Equal(new Vector3(-20, 40, 0), t.Arrow.position);
    }

    [Fact]
    public void DoubleCoinIsSpawnedFromThePoolAndDespawnedTwoSecondsLater()
    {
        Play.ToMainScreen();
        ToBattle();
        SpawnPool pool = PoolManager.Pools["UISkill"];
        // The pool is moved off the origin so a zero local position shows the coin is placed
        // relative to the pool.
        pool.transform.position = new Vector3(5, 5, 0);

        UISkillManager.ShowDoubleCoin();
        Transform coin = pool.transform.Find("DoubleCoin(Clone)");
        Assert.True(pool.IsSpawned(coin));
        Assert.True(coin.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, coin.localPosition);
        // Seven frames are 1.75 seconds and the coin is still out; the eighth reaches two seconds
        // and despawns it.
        Play.Frames(7);
        Assert.True(pool.IsSpawned(coin));
        Play.Frames(1);
        Assert.False(pool.IsSpawned(coin));
        Assert.False(coin.gameObject.activeSelf);

        // Only what is spawned is despawned.
        Transform other = new GameObject("Other").transform;
        UISkillManager.DespawnHud(other);
        Assert.True(other.gameObject.activeSelf);

        // Scale is changed while the coin is despawned to show that a fresh spawn resets it to
        // one.
        coin.localScale = new Vector3(2, 2, 2);
        UISkillManager.ShowDoubleCoin();
        Assert.True(pool.IsSpawned(coin));
        Assert.Equal(Vector3.one, coin.localScale);

        // After the loop is cleared, DespawnHud on the spawned coin leaves it spawned.
        EngineLoop.Clear();
        UISkillManager.ShowDoubleCoin();
        UISkillManager.DespawnHud(coin);
        Assert.True(pool.IsSpawned(coin));
    }
}
