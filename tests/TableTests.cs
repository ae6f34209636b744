/*
 * Checks the splash timing, the table database that DatabaseManager loads after it, and the typed
 * readers EnemyData, TurretData and TutorialBuyData that read from it. Lookups are tested for
 * present values, for missing tables, rows and columns, and for values that do not convert.
 * Console.Error is captured to see which misses are logged. Loading is counted in frames of a
 * quarter second each.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void SplashLoadsInitAfterTwoSecondsOfFrames()
    {
        EngineLoop.Clear();
        Scenes.BuildSplash();
        // Eight frames are exactly two seconds and Init is not loaded yet; it loads on the ninth
        // frame.
        Play.Frames(8);
        Assert.NotEqual("Init", Application.loadedLevelName);
        Play.Frames(1);
        Assert.Equal("Init", Application.loadedLevelName);
    }

    [Fact]
    public void AllTablesLoadAfterTheSplashAndAnswerLookups()
    {
        EngineLoop.Clear();
        Scenes.BuildSplash();
        // Nine frames reach Init, but the tables need six more frames before IsInited turns true.
        Play.Frames(9);
        DatabaseManager db = DatabaseManager.Instance;
        Assert.False(db.IsInited());
        Play.Frames(6);
        Assert.True(db.IsInited());

        foreach (string table in new[] { "skills", "turrets", "enemies", "levels", "tutorial_buy" })
        {
            Assert.NotNull(db.GetWholeTable(table));
        }
        Assert.Equal(45, db.GetWholeTable("turrets").Count);
        Assert.Equal("弩炮", db.GetRow("turrets", "0_1")["Name"]);
        // The header "Cost(int)" is read as Cost.
        Assert.Equal(500, db.GetInt("turrets", "0_2", "Cost"));
        Assert.Equal(1.5f, db.GetFloat("enemies", "1", "AttackInterval"));
        Assert.Equal("1200", db.GetString("tutorial_buy", "2", "Original"));
        // List and dictionary cells come back as object collections with whole numbers held as
        // long.
        Assert.Equal(new List<object> { 1L, 1L, 2L }, db.GetList("levels", "1", "Enemies"));
        Assert.Equal(100L, db.GetDict("levels", "1", "Reward")["Coin"]);
    }

    [Fact]
    public void MissingValuesFallBackAndValuesThatWontConvertGiveMinValue()
    {
        Play.ToMainScreen();
        DatabaseManager db = DatabaseManager.Instance;
        TextWriter stderr = System.Console.Error;
        var errors = new StringWriter();
        // One writer collects every error, so the empty check must run before any call that logs.
        System.Console.SetError(errors);

        // Misses in the number, list and dict getters give 0 or null without logging.
        Assert.Equal(0, db.GetInt("turrets", "99_1", "Cost"));
        Assert.Equal(0, db.GetFloat("missing", "1", "Atk"));
        Assert.Null(db.GetList("levels", "1", "Missing"));
        Assert.Null(db.GetDict("levels", "9", "Reward"));
        Assert.Equal(string.Empty, errors.ToString());

        // These three log an error naming the method that missed.
        Assert.Null(db.GetWholeTable("missing"));
        Assert.Null(db.GetRow("turrets", "99_1"));
        Assert.Equal(string.Empty, db.GetString("turrets", "0_1", "Missing"));
        Assert.Contains("GetWholeTable", errors.ToString());
        Assert.Contains("GetRow", errors.ToString());
        Assert.Contains("GetString", errors.ToString());

        // A present value that will not convert gives the type's MinValue and logs method, table,
        // row and column; a dictionary read as a list gives null.
        Assert.Equal(int.MinValue, db.GetInt("turrets", "0_1", "Name"));
        Assert.Equal(float.MinValue, db.GetFloat("turrets", "0_1", "Name"));
        Assert.Null(db.GetList("levels", "1", "Reward"));
        Assert.Contains("GetInt,turrets,0_1,Name", errors.ToString());
        Assert.Contains("GetList", errors.ToString());
        System.Console.SetError(stderr);
    }

    [Fact]
    public void EnemyDataReadsItsRowOrZeros()
    {
        Play.ToMainScreen();
        EnemyData boss = EnemyData.GetDataById("5");
        Assert.Equal(2000, boss.MaxHp);
        Assert.Equal(20, boss.PhysicDef);
        Assert.Equal(3, boss.Type);
        Assert.Equal(2, boss.Scale);
        Assert.True(boss.IsBoss);
        Assert.False(boss.IsSpeed);

        // An unknown id yields an object of zeros and false rather than null.
        EnemyData none = EnemyData.GetDataById("99");
        Assert.Equal(0, none.MaxHp);
        Assert.Equal(0, none.Model);
        Assert.False(none.IsBoss);
    }

    [Fact]
    public void TurretDataReadsTheTypeAndLevelRow()
    {
        Play.ToMainScreen();
        TurretData crystal = TurretData.GetDataByTypeAndLevel(TurretType.Crystal, 2);
        Assert.Equal(140, crystal.PhysicAtk);
        Assert.Equal(20, crystal.ProjectileVelocity);
        // Blank stats read 0, not the field defaults.
        Assert.Equal(0, crystal.MagicAtk);
        Assert.Equal("水晶塔", TurretData.GetName(TurretType.Crystal, 2));
        Assert.Equal("水晶塔，每秒伤害140", TurretData.GetDesc(TurretType.Crystal, 2));
        Assert.Equal(2000, TurretData.GetCost(TurretType.Crystal, 2));
        // Crystal level 3 needs chapter 3.
        Assert.Equal(3, TurretData.GetUnlockChapter(TurretType.Crystal, 3));
        Assert.Equal("140", TurretData.GetDps(TurretType.Crystal, 2));
    }

    [Fact]
    public void TutorialBuyOffersTurretsNotOwnedAndSkillsNotHad()
    {
        Play.ToMainScreen();
        Assert.False(TutorialBuyData.IsTutorialLevel(1));
        Assert.True(TutorialBuyData.IsTutorialLevel(2));
        // Owning turret 4 takes level 2 off the tutorial levels, since the offer is only for
        // turrets not owned.
        DataManager.TurretLevelUp(4);
        Assert.False(TutorialBuyData.IsTutorialLevel(2));
        Assert.Equal(4, TutorialBuyData.GetTurret(2));
        // 600 coins against an original of 1200 matches the discount of 50.
        Assert.Equal(600, TutorialBuyData.GetCoin(2));
        Assert.Equal("1200", TutorialBuyData.GetOrigin(2));
        Assert.Equal(50, TutorialBuyData.GetDiscount(2));

        Assert.True(TutorialBuyData.IsExpSkillLevel(6));
        Assert.True(TutorialBuyData.IsExpSkillLevel(19));
        Assert.False(TutorialBuyData.IsExpSkillLevel(10));
        // Marking skill 2 as already had turns off the skill offer for level 16.
        PlayerPrefs.SetInt("SkillLevel2", 1);
        Assert.False(TutorialBuyData.IsExpSkillLevel(16));
    }
}
