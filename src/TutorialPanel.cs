/*
 * Draws the tutorial's guides: dialog hints, an arrow and an animated hand. Start caches the
 * original parent of each element that can be highlighted. Each Show method first calls ResetAll
 * to put them all back, then reparents the element it points at under Container. The arrow either
 * follows an enemy through UIFollowTarget or sits at a fixed local position with Target cleared.
 * Start must run before any Show or ResetAll call, since those rely on the cached parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    public Transform Turret2, Turret3, Skill1, Skill2, TurretButton, CrystalButton, SecondTurretDropArea, TurretPanelCloseBtn, StartLevelBtn, DragTurret;
    public Vector3 Skill1Pos, Turret2Pos, Turret3Pos, UpgradeTurretPos, TurretClosePos, StartLevelPos;

    public Transform Dialog;
    public Text Hint;

    public Transform Container;
    public Transform Arrow, Hand;
    public Transform Main, Top, Bottom;

    /// <summary>
    /// These are the original parents from Start, used by ResetAll to undo the reparenting under
    /// Container.
    /// </summary>
    private Transform Turret2Parent, Turret3Parent, Skill1Parent, Skill2Parent, TurretButtonParent, CrystalButtonParent, SecondTurretDropAreaParent, TurretPanelCloseBtnParent, StartLevelBtnParent, DragTurretParent;

    void Start()
    {
        Turret2Parent = Turret2.parent;
        Turret3Parent = Turret3.parent;
        Skill1Parent = Skill1.parent;
        Skill2Parent = Skill2.parent;
        TurretButtonParent = TurretButton.parent;
        CrystalButtonParent = CrystalButton.parent;
        SecondTurretDropAreaParent = SecondTurretDropArea.parent;
        TurretPanelCloseBtnParent = TurretPanelCloseBtn.parent;
        StartLevelBtnParent = StartLevelBtn.parent;
        DragTurretParent = DragTurret.parent;
    }

    public void ShowArrowFllowEnemy(EnemyController ec)
    {
        ResetAll();

        Arrow.gameObject.SetActive(true);
        // Setting Target makes UIFollowTarget move the arrow in each LateUpdate, using the game
        // and UI cameras from HudManager.
        Arrow.GetComponent<UIFollowTarget>().Target = ec.hud;
        Arrow.GetComponent<UIFollowTarget>().gameCam = HudManager.Instance.GameCamera;
        Arrow.GetComponent<UIFollowTarget>().uiCam = HudManager.Instance.UICamera;
    }

    public void HideArrow()
    {
        // Only hides the arrow. Its Target and position are kept until the next Show call sets
        // them.
        Arrow.gameObject.SetActive(false);
    }

    public void ShowArrowAtSkill1()
    {
        ResetAll();
        Skill1.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        // With Target null, UIFollowTarget leaves the arrow alone, so the fixed localPosition
        // below stays put.
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = Skill1Pos;
    }

    public void ShowArrowAtTurret2()
    {
        ResetAll();
        Turret2.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = Turret2Pos;
    }

    public void ShowHandPhase1()
    {
        ResetAll();

        // ResetAll does not touch the arrow, so it is hidden here explicitly.
        HideArrow();

        Skill2.SetParent(Container);

        Hand.gameObject.SetActive(true);
        // The Animator's Phase parameter picks the hand's sequence: 1 here, 2 in ShowHandPhase2.
        Hand.GetComponent<Animator>().SetInteger("Phase", 1);
    }

    public void ShowArrowAtTurret3()
    {
        ResetAll();

        Turret3.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = Turret3Pos;
    }

    /// <summary>
    /// Hides the guides without calling ResetAll, so any reparented elements stay under Container.
    /// It also nearly clears the Main overlay to alpha 0.05.
    /// </summary>
    public void WaitForStep8()
    {
        Dialog.gameObject.SetActive(false);
        Arrow.gameObject.SetActive(false);
        Hand.gameObject.SetActive(false);
        Main.gameObject.SetActive(true);
        Main.GetComponent<Image>().color = new Color(0, 0, 0, 0.05F);
    }

    public void ShowArrowAtUpgradeTurret()
    {
        ResetAll();

        // Restores the Main overlay to alpha 0.75 after WaitForStep8 lowered it.
        Main.GetComponent<Image>().color = new Color(0, 0, 0, 0.75F);

        TurretButton.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = UpgradeTurretPos;
    }

    public void ShowHandPhase2()
    {
        ResetAll();

        CrystalButton.SetParent(Container);
        SecondTurretDropArea.SetParent(Container);
        // Three elements are lifted at once here: the crystal button, the drop area and the
        // dragged turret image.
        DragTurret.SetParent(Container);

        HideArrow();

        Hand.gameObject.SetActive(true);
        Hand.GetComponent<Animator>().SetInteger("Phase", 2);
    }

    public void ShowArrowAtTurretClose()
    {
        ResetAll();

        TurretPanelCloseBtn.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = TurretClosePos;
        // Flipped 180 degrees about X. ResetAll returns the rotation to zero on the next step.
        Arrow.localRotation = Quaternion.Euler(180, 0, 0);
    }

    public void ShowArrowAtStartLevel()
    {
        ResetAll();

        StartLevelBtn.SetParent(Container);

        Arrow.gameObject.SetActive(true);
        Arrow.GetComponent<UIFollowTarget>().Target = null;
        Arrow.localPosition = StartLevelPos;
    }

    public void ShowDialogStep0()
    {
        // Dialog steps 0 to 6 sit at y 195, while steps 81, 9 and 10 sit lower at y -237.
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        // The hint text uses rich-text color tags, so the Text component needs rich text enabled.
        Hint.text = "点击敌人进行攻击，按定可进行连射。\n出现一个<color=red>红色</color>敌人，使用<color=red>红色</color>炮塔进行攻击";
    }

    public void ShowDialogStep1()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "点击施放技能。\n技能分<color=red>点击</color>和<color=blue>拖动</color>两种施放方式，注意看技能右上角的角标";
    }

    public void ShowDialogStep2()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "出现一个<color=blue>蓝色</color>敌人，使用<color=blue>蓝色</color>炮塔进行攻击";
    }

    public void ShowDialogStep3()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "您现在使用的炮塔的<color=blue>蓝魔火箭炮</color>，自带追踪功能，按定屏幕任意地方开火，就可消灭敌人";
    }

    public void ShowDialogStep4()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "好，现在来尝试施放<color=blue>拖动技能</color>。\n把技能从技能框拖到敌人脸上释放";
    }

    public void ShowDialogStep5()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "出现一个<color=green>绿色</color>敌人，使用<color=green>绿色</color>炮塔进行攻击";
    }

    public void ShowDialogStep6()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "注意当前的炮塔是<color=red>激光类</color>，需要<color=red>手指按定</color>进行攻击！";
    }

    public void ShowDialogStep8()
    {
        Dialog.localPosition = new Vector3(0, 195, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "工欲善其事必先利其器，点击<color=red>炮塔</color>按钮，进去装备界面。";
    }

    public void ShowDialogStep81()
    {
        Dialog.localPosition = new Vector3(0f, -237, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "拖动新的炮塔到左方的出战列表，就可以在战斗中使用新的武器";
    }

    public void ShowDialogStep9()
    {
        Dialog.localPosition = new Vector3(0f, -237, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "很好，让我们回到主界面，准备迎击敌人！";
    }

    public void ShowDialogStep10()
    {
        Dialog.localPosition = new Vector3(0f, -237, 0);
        Dialog.gameObject.SetActive(true);
        Hint.text = "万事俱备，主人请点击<color=red>开始</color>按钮出战，迎击敌人！";
    }

    public void ResetAll()
    {
        Hand.gameObject.SetActive(false);
        // Clears the flip set by ShowArrowAtTurretClose.
        Arrow.localRotation = Quaternion.Euler(0, 0, 0);

        // Each element goes back to the parent cached in Start, undoing every Show method's
        // reparenting.
        Turret2.SetParent(Turret2Parent);
        Turret3.SetParent(Turret3Parent);
        Skill1.SetParent(Skill1Parent);
        Skill2.SetParent(Skill2Parent);
        TurretButton.SetParent(TurretButtonParent);
        CrystalButton.SetParent(CrystalButtonParent);
        SecondTurretDropArea.SetParent(SecondTurretDropAreaParent);
        TurretPanelCloseBtn.SetParent(TurretPanelCloseBtnParent);
        StartLevelBtn.SetParent(StartLevelBtnParent);
        DragTurret.SetParent(DragTurretParent);
    }

    public void Skip()
    {
        // Skipping is left entirely to TutorialManager.
        TutorialManager.Skip();
    }
}
