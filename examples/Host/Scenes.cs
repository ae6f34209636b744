/*
 * Builds by hand the objects that the project's scenes would hold and wires their fields, keeping
 * the ones that the host and the tests reach in static fields. BuildSplash makes the first scene
 * and sets EngineLoop.SceneBuilder, so when the frame loop loads a level, Build makes its objects
 * on the freshly cleared scene. StartBattle later adds the battle beside Init, and BuildExport
 * stands alone. In the stub, AddComponent and SetActive wake every active object at once, so a
 * component's Awake runs before the fields set after it are wired, while objects made inactive
 * stay asleep until shown.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the project's Unity scenes: builds the objects that they hold and wires their
/// fields as they would. The start and the tests build their objects here.
/// </summary>
public static class Scenes
{
    // The Init scene: the database, the main screen, the turret screen, the battle's turret bar
    // (hidden until a battle starts) and the tutorial overlay.
    public static ChapterSelect ChapterSelect;
    public static TurretPanel TurretPanel;
    public static TurretManager TurretManager;
    public static Dialog Dialog;
    public static ShopPanel ShopPanel;
    public static TutorialPanel TutorialPanel;
    public static FightPanel FightPanel;

    // Added by StartBattle.
    public static GameManager GameManager;
    public static EnemyController Enemy;

    /// <summary>
    /// Root of all Init UI; it has no parent and is only set once BuildInit runs.
    /// </summary>
    static Transform canvas;

    /// <summary>
    /// The first scene: the splash, which loads "Init".
    /// </summary>
    public static Egame BuildSplash()
    {
        EngineLoop.SceneBuilder = Build;
        return new GameObject("Egame").AddComponent<Egame>();
    }

    /// <summary>
    /// Only "Init" builds anything, because the loop clears the old scene before calling here; any
    /// other level name leaves an empty scene.
    /// </summary>
    static void Build(string level)
    {
        if (level == "Init")
        {
            BuildInit();
        }
    }

    /// <summary>
    /// Every UI object gets a RectTransform as its transform. It is parented before SetActive, so
    /// with active false it is already hidden under its parent, and components added to it later
    /// get no Awake until it is shown.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Ui(name, parent).AddComponent<T>();
    }

    static void BuildInit()
    {
        // Made first: the host polls DatabaseManager.Instance and IsInited until the tables are
        // in, and ChapterSelect waits on the same.
        new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
        canvas = Ui("Canvas", null).transform;

        TurretManager = new GameObject("TurretManager").AddComponent<TurretManager>();
        TurretManager.SelectedSprite = new Sprite { name = "frame_selected" };
        TurretManager.NormalSprite = new Sprite { name = "frame_normal" };
        TurretManager.DisableSprite = new Sprite { name = "frame_disable" };
        // Fifteen turrets times three levels, named turret_<id>_<level>: i = 7 gives turret_2_2,
        // the index that TurretManager.GetSprite(2, 2) computes as 2 * 3 + 2 - 1.
        TurretManager.TurretSprites = Enumerable.Range(0, 45).Select(i => new Sprite { name = string.Format("turret_{0}_{1}", i / 3, i % 3 + 1) }).ToList();

        ChapterSelect = Ui<ChapterSelect>("ChapterSelect", canvas);
        ChapterSelect.SelectedTurrets = Slots(ChapterSelect.transform);
        Transform startLevelButton = Ui("StartLevelBtn", ChapterSelect.transform).transform;
        Transform bottom = Ui("Bottom", canvas).transform;
        Transform turretButton = Ui("TurretBtn", bottom).transform;
        ChapterSelect.CanUnlockBadge = Ui("CanUnlock", turretButton).transform;
        ChapterSelect.CanUnlockText = Ui<Text>("Text", ChapterSelect.CanUnlockBadge);

        // Built inactive, so its Awake and Start wait until it is shown, although ChapterSelect
        // already holds it.
        TurretPanel = Ui("TurretPanel", canvas, false).AddComponent<TurretPanel>();
        ChapterSelect.TurretPanel = TurretPanel;
        Transform panel = TurretPanel.transform;
        TurretPanel.SelectionPanel = ChapterSelect;
        TurretPanel.Settings = Ui("Settings", canvas).transform;
        TurretPanel.Help = Ui("Help", canvas).transform;
        TurretPanel.Rank = Ui("Rank", canvas).transform;
        TurretPanel.Bottom = bottom;
        Transform models = new GameObject("Models").transform;
        models.SetParent(panel);
        // One model per sprite in the same order, named by swapping the prefix, so turret_2_2
        // gives model_2_2. With default positions they all stay at the origin after SetParent.
        TurretPanel.TurretTransforms = TurretManager.TurretSprites.Select(s => new GameObject(s.name.Replace("turret", "model")).transform).ToList();
        TurretPanel.TurretTransforms.ForEach(model => model.SetParent(models));
        // Fifteen cards whose Id equals their list index, so a turret id such as
        // (int)TurretType.Crystal indexes this list directly.
        TurretPanel.TurretButtons = Enumerable.Range(0, 15).Select(id => Card(id, panel)).ToList();
        TurretPanel.SwitchSound = panel.gameObject.AddComponent<AudioSource>();
        TurretPanel.SwitchEffect = Ui("SwitchEffect", panel).transform;
        TurretPanel.Title = Ui<Text>("Title", panel);
        TurretPanel.Desc = Ui<Text>("Desc", panel);
        TurretPanel.CostTr = Ui("Cost", panel).transform;
        TurretPanel.Cost = Ui<Text>("Text", TurretPanel.CostTr);
        TurretPanel.UnlockBtn = Ui<Button>("UnlockBtn", panel);
        TurretPanel.UnlockBtnText = Ui<Text>("Text", TurretPanel.UnlockBtn.transform);
        TurretPanel.SelectedTurrets = Slots(panel);
        TurretPanel.DragObject = Ui<Image>("DragObject", panel);
        TurretPanel.DragObject.gameObject.SetActive(false);
        Transform closeButton = Ui("CloseBtn", panel).transform;

        // Dialog.Awake runs inside this AddComponent and hides the object, so its texts are added
        // to an already hidden dialog. ShopPanel below hides itself the same way.
        Dialog = Ui<Dialog>("Dialog", canvas);
        Dialog.Content = Ui<Text>("Content", Dialog.transform);
        Dialog.ConfirmText = Ui<Text>("ConfirmText", Dialog.transform);
        ShopPanel = Ui<ShopPanel>("ShopPanel", canvas);

        // Inactive until StartBattle, so FightPanel's static calls return early before a battle.
        FightPanel = Ui("FightPanel", canvas, false).AddComponent<FightPanel>();
        FightPanel.TurretIcons = Enumerable.Range(0, 4).Select(i => Icon(i, FightPanel.transform)).ToArray();
        Transform skills = Ui("Skills", FightPanel.transform).transform;

        var tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        TutorialPanel = tutorial.Panel = Ui<TutorialPanel>("TutorialPanel", canvas);
        TutorialPanel t = TutorialPanel;
        // The tutorial points at the second and third icons of the battle bar and at two skill
        // slots built under the bar's Skills object.
        t.Turret2 = FightPanel.TurretIcons[1].transform;
        t.Turret3 = FightPanel.TurretIcons[2].transform;
        t.Skill1 = Ui("Skill1", skills).transform;
        t.Skill2 = Ui("Skill2", skills).transform;
        t.TurretButton = turretButton;
        t.CrystalButton = TurretPanel.TurretButtons[(int)TurretType.Crystal].transform;
        // Drop target for the tutorial's drag: the turret screen's second slot, Index 1.
        t.SecondTurretDropArea = TurretPanel.SelectedTurrets[1].transform;
        t.TurretPanelCloseBtn = closeButton;
        t.StartLevelBtn = startLevelButton;
        t.DragTurret = TurretPanel.DragObject.transform;
        t.Skill1Pos = new Vector3(-300, -200, 0);
        t.Turret2Pos = new Vector3(300, -120, 0);
        t.Turret3Pos = new Vector3(300, -40, 0);
        t.UpgradeTurretPos = new Vector3(200, -180, 0);
        t.TurretClosePos = new Vector3(-380, 220, 0);
        t.StartLevelPos = new Vector3(0, -150, 0);
        t.Main = Ui<Image>("Main", t.transform).transform;
        t.Container = Ui("Container", t.transform).transform;
        t.Dialog = Ui("Dialog", t.transform).transform;
        t.Hint = Ui<Text>("Hint", t.Dialog);
        t.Arrow = Ui<UIFollowTarget>("Arrow", t.transform).transform;
        t.Hand = Ui<Animator>("Hand", t.transform).transform;
        t.Top = Ui("Top", t.transform).transform;
        t.Bottom = Ui("Bottom", t.transform).transform;
        // The overlay's main image, dialog, arrow and hand start hidden; Top, Bottom and Container
        // stay active.
        foreach (Transform hidden in new[] { t.Main, t.Dialog, t.Arrow, t.Hand })
        {
            hidden.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Three slots with Index 0 to 2, each with an Icon child. ChapterSelect and TurretPanel each
    /// get their own set, and both sets read DataManager's chosen list.
    /// </summary>
    static SelectedTurret[] Slots(Transform parent)
    {
        return Enumerable.Range(0, 3).Select(i =>
        {
            var slot = Ui<SelectedTurret>("SelectedTurret" + i, parent);
            slot.Index = i;
            slot.Icon = Ui<Image>("Icon", slot.transform);
            return slot;
        }).ToArray();
    }

    static TurretButton Card(int id, Transform parent)
    {
        var card = Ui<TurretButton>("Turret" + id, parent);
        Transform tr = card.transform;
        card.Id = id;
        card.Turret = Ui<Image>("Turret", tr);
        card.Normal = Ui("Normal", tr).transform;
        card.Selected = Ui("Selected", tr).transform;
        card.SelectedLabel = Ui("SelectedLabel", tr).transform;
        card.Level = Ui<Text>("Level", tr);
        card.Lock = Ui("Lock", tr).transform;
        card.LockSelect = Ui("LockSelect", tr).transform;
        card.CanUnlock = Ui("CanUnlock", tr).transform;
        Ui<Text>("Text", card.CanUnlock);
        return card;
    }

    static TurretIcon Icon(int index, Transform parent)
    {
        var icon = Ui<TurretIcon>("TurretIcon" + index, parent);
        icon.Index = index;
        icon.Icon = Ui<Image>("Icon", icon.transform);
        icon.Frame = Ui<Image>("Frame", icon.transform);
        icon.CdMask = Ui<Image>("CdMask", icon.transform);
        icon.Level = Ui<Text>("Level", icon.transform);
        return icon;
    }

    /// <summary>
    /// What the battle adds beside the Init scene: the game, its cameras, the "UISkill" pool with the
    /// double-coin effect, an enemy; the turret bar is shown.
    /// </summary>
    public static void StartBattle()
    {
        // GameManager's Awake runs here, but its Start only runs on the next frame, so
        // IsGamePlaying stays false until the host runs one.
        GameManager = new GameObject("GameManager").AddComponent<GameManager>();
        var hud = new GameObject("HudManager").AddComponent<HudManager>();
        hud.GameCamera = new GameObject("GameCamera").AddComponent<Camera>();
        hud.UICamera = new GameObject("UICamera").AddComponent<Camera>();
        // The pool's Awake files it in PoolManager.Pools under its object name, so the name must
        // be "UISkill" before AddComponent.
        new GameObject("UISkill").AddComponent<SpawnPool>();
        var skills = new GameObject("UISkillManager").AddComponent<UISkillManager>();
        skills.DoubleCoinEffect = new GameObject("DoubleCoin").transform;
        skills.DoubleCoinEffect.gameObject.SetActive(false);
        Enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        Enemy.hud = new GameObject("Hud").transform;
        Enemy.hud.SetParent(Enemy.transform);
        // Showing the bar wakes FightPanel now, and its Start resets each icon on the next frame.
        FightPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The export scene: a camera rendering into a texture, and the objects to capture.
    /// </summary>
    public static ExportTexture BuildExport(params string[] objectNames)
    {
        // The camera targets a 256 by 256 texture; the host keeps running frames until every named
        // object is inactive.
        var export = new GameObject("ExportTexture").AddComponent<ExportTexture>();
        export.renderCamera = new GameObject("RenderCamera").AddComponent<Camera>();
        export.renderCamera.targetTexture = new RenderTexture(256, 256, 24);
        export.objects = objectNames.Select(name => new GameObject(name).transform).ToArray();
        return export;
    }
}
