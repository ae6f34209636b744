/*
 * Drives the turret panel opened from the main screen: the cards it shows on opening, what
 * selecting a card fills in, upgrading with and without coins, closing back to chapter select, and
 * dragging cards into chosen slots. Cards are indexed by TurretType value, so Card gives the
 * button for a type, and ShownModels lists only the active preview models. Each test starts a new
 * player through Play.ToMainScreen, with Crossbow at level 1 and no coins. Levels and coins are
 * changed through DataManager before the panel opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TurretScreenTests
{
    /// <summary>
    /// The position is only read by the drag handlers; OnDrag gets its own event to move the drag
    /// image.
    /// </summary>
    static readonly PointerEventData pointer = new PointerEventData { position = new Vector2(40, 60) };

    static TurretPanel Panel
    {
        get { return Scenes.TurretPanel; }
    }

    static TurretButton Card(TurretType type)
    {
        return Panel.TurretButtons[(int)type];
    }

    static bool Shown(Component c)
    {
        return c.gameObject.activeSelf;
    }

    static string[] ShownModels()
    {
        return Panel.TurretTransforms.Where(Shown).Select(t => t.name).ToArray();
    }

    [Fact]
    public void OpeningShowsEachCardAndPreselectsTheFirstChosenTurret()
    {
        Play.ToMainScreen();
        // Gatling is owned at level 1, so its card shows the upgradable mark, while locked Crystal
        // shows the unlockable one.
        DataManager.TurretLevelUp((int)TurretType.Gatling);
        Panel.Open();
        Assert.True(Shown(Panel));
        Assert.False(Shown(Scenes.ChapterSelect));

        TurretButton gatling = Card(TurretType.Gatling), crystal = Card(TurretType.Crystal), mortar = Card(TurretType.Mortar);
        Assert.False(Shown(gatling.Lock));
        Assert.Equal("1", gatling.Level.text);
        Assert.Equal("可升级", gatling.CanUnlock.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        // The first chosen turret, Crossbow, is preselected on opening.
        Assert.True(Shown(Card(TurretType.Crossbow).Selected));
        Assert.Equal(0, Panel.SelectedTurret);

        Assert.True(Shown(crystal.Lock));
        Assert.False(Shown(crystal.Level));
        Assert.True(Shown(crystal.CanUnlock));
        Assert.Equal("可解锁", crystal.CanUnlock.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        // Mortar, which cannot be unlocked yet, shows no mark.
        Assert.False(Shown(mortar.CanUnlock));
    }

    [Fact]
    public void SelectingACardShowsItsModelTitleDescriptionCostAndButton()
    {
        Play.ToMainScreen();
        Panel.Open();

        // A locked card shows its level 1 model and unlock cost, and the button is live because
        // the unlock is allowed.
        Card(TurretType.Crystal).OnPointerClick(pointer);
        Assert.Equal(new[] { "model_5_1" }, ShownModels());
        Assert.True(Shown(Card(TurretType.Crystal).LockSelect));
        Assert.Equal("水晶塔", Panel.Title.text);
        Assert.Equal("水晶塔，每秒伤害70", Panel.Desc.text);
        Assert.Equal("1500", Panel.Cost.text);
        Assert.True(Panel.UnlockBtn.interactable);
        Assert.Equal("解锁", Panel.UnlockBtnText.text);

        // A card that cannot be unlocked yet shows no model and a disabled button.
        Card(TurretType.Mortar).OnPointerClick(pointer);
        Assert.Empty(ShownModels());
        Assert.False(Panel.UnlockBtn.interactable);
        Assert.Equal("3关解锁", Panel.UnlockBtnText.text);

        // An owned card below its top level adds the level to the title and the next level's text
        // to the description.
        Card(TurretType.Crossbow).OnPointerClick(pointer);
        Assert.Equal("弩炮 等级1", Panel.Title.text);
        Assert.Equal("弩炮，每秒伤害20\n下一级，弩炮，每秒伤害40", Panel.Desc.text);
        Assert.Equal("升级", Panel.UnlockBtnText.text);

        // Two level-ups take Crossbow to level 3; Mortar is clicked in between so that Crossbow is
        // selected anew and its details refresh.
        DataManager.TurretLevelUp(0);
        DataManager.TurretLevelUp(0);
        Card(TurretType.Mortar).OnPointerClick(pointer);
        Card(TurretType.Crossbow).OnPointerClick(pointer);
        Assert.Equal(new[] { "model_0_3" }, ShownModels());
        Assert.Equal("弩炮，每秒伤害60", Panel.Desc.text);
        // At this level the upgrade button and cost are hidden entirely.
        Assert.False(Shown(Panel.UnlockBtn));
        Assert.False(Shown(Panel.CostTr));
    }

    [Fact]
    public void UpgradingWithEnoughCoinsRaisesTheLevelAndTakesTheCost()
    {
        Play.ToMainScreen();
        // 700 coins pay the 500 cost of level 2, leaving 200; level 2's next step costs 1000 and
        // needs chapter 3, so the button is disabled.
        DataManager.AddCoin(700);
        Panel.Open();
        Panel.OnUpgrade();

        Assert.Equal(2, DataManager.GetTurretLevel(0));
        Assert.Equal(200, DataManager.GetCoin());
        Assert.Equal("2", Card(TurretType.Crossbow).Level.text);
        Assert.Equal("弩炮 等级2", Panel.Title.text);
        Assert.Equal(new[] { "model_0_2" }, ShownModels());
        Assert.Equal("1000", Panel.Cost.text);
        Assert.Equal("3关升级", Panel.UnlockBtnText.text);
        Assert.False(Panel.UnlockBtn.interactable);
    }

    [Fact]
    public void UpgradingShortOfCoinsAsksToBuyWhichStaysUnpaidOrOpensTheShop()
    {
        Play.ToMainScreen();
        Panel.Open();
        // A new player has no coins, so the upgrade opens the buy dialog instead.
        Panel.OnUpgrade();
        Assert.True(Shown(Scenes.Dialog));
        Assert.Equal("金币不足十元购买45万金币？", Scenes.Dialog.Content.text);
        Assert.Equal("购买", Scenes.Dialog.ConfirmText.text);

        // Confirming only closes the dialog: no coins are added, no shop opens and the level stays
        // 1.
        Scenes.Dialog.OnConfirm();
        Assert.False(Shown(Scenes.Dialog));
        Assert.False(Shown(Scenes.ShopPanel));
        Assert.Equal(0, DataManager.GetCoin());
        Assert.Equal(1, DataManager.GetTurretLevel(0));

        Panel.OnUpgrade();
        // Cancelling is what opens the shop.
        Scenes.Dialog.OnCancel();
        Assert.True(Shown(Scenes.ShopPanel));
        Assert.Equal(1, DataManager.GetTurretLevel(0));
    }

    [Fact]
    public void ClosingRefreshesTheMainScreenAndShowsTheTutorialsLastStep()
    {
        Play.ToMainScreen();
        // 500 coins cover exactly one upgrade, so after closing, the main screen's first chosen
        // turret shows its level 2 icon.
        DataManager.AddCoin(500);
        Panel.Open();
        Panel.OnUpgrade();
        Panel.Close();

        Assert.False(Shown(Panel));
        Assert.True(Shown(Scenes.ChapterSelect));
        Assert.True(Shown(Panel.Bottom));
        Assert.Equal("turret_0_2", Scenes.ChapterSelect.SelectedTurrets[0].Icon.sprite.name);

        // Closing during the first play moves the tutorial to its last step and lifts the start
        // button under the arrow.
        TutorialPanel tutorial = Scenes.TutorialPanel;
        Assert.True(Shown(tutorial.Dialog));
        Assert.Contains("开始", tutorial.Hint.text);
        Assert.True(Shown(tutorial.Arrow));
        Assert.Equal(tutorial.StartLevelPos, tutorial.Arrow.localPosition);
        Assert.Same(tutorial.Container, tutorial.StartLevelBtn.parent);
    }

    [Fact]
    public void TheMainScreensTurretButtonShowsCanUnlock()
    {
        Play.ToMainScreen();
        Assert.True(Shown(Scenes.ChapterSelect.CanUnlockBadge));
        Assert.Equal("可升级", Scenes.ChapterSelect.CanUnlockText.text);

        // Level 2's next level needs chapter 3, so the first mark left is a turret to unlock.
        DataManager.TurretLevelUp(0);
        Scenes.ChapterSelect.RefreshSelectedTurrets();
        Assert.Equal("可解锁", Scenes.ChapterSelect.CanUnlockText.text);
    }

    [Fact]
    public void DraggingAnUnlockedCardOntoASlotChoosesItAndALockedCardDoesNotDrag()
    {
        Play.ToMainScreen();
        // Only an unlocked card can be dragged, so Crystal is levelled first.
        DataManager.TurretLevelUp((int)TurretType.Crystal);
        Panel.Open();
        TurretButton crystal = Card(TurretType.Crystal), mortar = Card(TurretType.Mortar);

        crystal.OnBeginDrag(pointer);
        Assert.True(Shown(Panel.DragObject));
        Assert.Equal("turret_5_1", Panel.DragObject.sprite.name);
        // The drag image follows the pointer position given to OnDrag.
        crystal.OnDrag(new PointerEventData { position = new Vector2(120, 80) });
        Assert.Equal(120, Panel.DragObject.transform.position.x);
        // The drop on slot 1 comes before the drag ends, and the chosen list becomes Crossbow then
        // Crystal, ids 0 and 5.
        Panel.SelectedTurrets[1].OnDrop(pointer);
        crystal.OnEndDrag(pointer);

        Assert.False(Shown(Panel.DragObject));
        Assert.Equal(new List<int> { 0, 5 }, DataManager.GetSelectedTurrets());
        Assert.Equal("turret_5_1", Panel.SelectedTurrets[1].Icon.sprite.name);
        Assert.True(Shown(crystal.SelectedLabel));

        // A locked card never starts a drag, so the drop on slot 2 changes nothing and that slot
        // keeps no icon.
        mortar.OnBeginDrag(pointer);
        Assert.False(Panel.IsDragging);
        Panel.SelectedTurrets[2].OnDrop(pointer);
        mortar.OnEndDrag(pointer);
        Assert.Equal(new List<int> { 0, 5 }, DataManager.GetSelectedTurrets());
        Assert.False(Panel.SelectedTurrets[2].Icon.enabled);
        Assert.False(Shown(mortar.SelectedLabel));
    }
}
