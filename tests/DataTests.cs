using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets._Scripts.GameBase.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// The claim test reads the output writer inherited from World to find the exception that was
/// logged instead of thrown.
/// </summary>
public class DataTests : World
{
    /// <summary>Rows "a|b|c" as the XML loaders give them: one DataModel a row.</summary>
    static List<DataModel> Rows(params string[] rows)
    {
        // Each string is split on '|' into one row's datas, so "101|100|20|0|5|3" gives six
        // fields; a call with no rows gives an empty list, which Tables uses for the tables a test
        // does not need.
        return rows.Select(r => new DataModel { datas = r.Split('|') }).ToList();
    }

    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields declared on the runtime type are found; for any other
        // name GetField returns null and the SetValue call throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// DataManager as InitAllData leaves it for slot 0. LoadSettings' encrypted reads stop at DataEncryption, so what
    /// they would hand on is set here (settings as DataModel lists, the slot's achievement path), and the manager's
    /// own InitDataBySettings builds the tables and the role record, up to OnInitEnd.
    /// </summary>
    static DataManager Tables(params ValueTuple<string, List<DataModel>>[] settings)
    {
        DataManager data = DataManager.Instance;
        // Every table first gets a list, so InitDataBySettings has one for each table: empty for
        // all but the enemy table, whose single row for enemy 101 is the one the config test
        // queries.
        foreach (string table in new[] { "enemy", "boss", "pet", "head", "gun", "mapset", "fightLevel", "card", "achievement", "rank" })
            Set(data, table + "Setting", table == "enemy" ? Rows("101|100|20|0|5|3") : Rows());
        // Tables a test passes overwrite those defaults by name, so ("card", rows) replaces
        // cardSetting.
        foreach (ValueTuple<string, List<DataModel>> s in settings) Set(data, s.Item1 + "Setting", s.Item2);
        // Points the achievement state file at slot 0's record under the record folder, which the
        // states are read from and saved to.
        Set(data, "achievementStateDataPath", Contant.RecordPath + "/" + XMLPath.ACHIEVEMENT_RECORDS[0]);
        bool ended = false;
        // The flag only turns true when the coroutine reaches its end, so the Assert below fails
        // if the tables are not built within Engine.Run(3).
        data.OnInitEnd = () => ended = true;
        // InitDataBySettings is private and returns an IEnumerator, so it is fetched by reflection
        // and started as a coroutine on the manager itself.
        data.StartCoroutine((IEnumerator)typeof(DataManager).GetMethod("InitDataBySettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, null));
        Engine.Run(3);
        Assert.True(ended);
        return data;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A button: an object with the collider that a tap finds.</summary>
    static GameObject Button(GameObject parent, string name) { return Child(parent, name).AddComponent<BoxCollider>().gameObject; }

    /// <summary>A scene object: fields set before Awake, as the scene holds them.</summary>
    static T Scene<T>(Action<T> fields) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        fields(c);
        // If the fields callback throws, the object stays inactive and the component never wakes.
        go.SetActive(true);
        return c;
    }

    /// <summary>The scene's audio object, which GameManager.Start and the buttons play through.</summary>
    public DataTests()
    {
        // xUnit builds a new test class instance for each test, so every test gets this audio
        // object; music and effects share one AudioSource on it.
        Scene<AudioManager>(a => a.sfxSource = a.musicSource = a.gameObject.AddComponent<AudioSource>());
    }

    [Fact]
    public void NameEntryRefusesBannedWordsSpacesAndLongNames()
    {
        bool continued = false;
        CUserInput input = Scene<CUserInput>(u =>
        {
            u.btnContinue = Button(u.gameObject, "Continue");
            u.btnExit = Button(u.gameObject, "Exit");
            u.errorGo = Child(u.gameObject, "Error");
            u.lbInput = Child(u.gameObject, "Input").AddComponent<UILabel>();
            u.lbError = u.errorGo.AddComponent<UILabel>();
            u.twScale = u.gameObject.AddComponent<TweenScale>();
            u.uiInput = u.lbInput.gameObject.AddComponent<UIInput>();
        });
        Engine.Run(1);
        input.Init(1);
        input.OnContinue = () => continued = true;

        // Each pair is a typed name and the error text it must produce: a banned word, a name with
        // a space, nine Latin letters and five Chinese characters, the last two both refused as
        // too long.
        foreach (string[] refused in new[] { new[] { "xgmx", CUserInput.error_warning }, new[] { "a b", CUserInput.error_space },
            new[] { "abcdefghi", CUserInput.error_lengthmax }, new[] { "名字长五个", CUserInput.error_lengthmax } })
        {
            input.lbInput.text = refused[0];
            // A refused name has to show the error object with the matching text, and OnContinue
            // must never run, which the check after the loop confirms.
            UICamera.Click(input.btnContinue);
            Assert.True(input.errorGo.activeSelf);
            Assert.Equal(refused[1], input.lbError.text);
        }
        Assert.False(continued);

        input.lbInput.text = "名字ab";
        UICamera.Click(input.btnContinue);
        Engine.RunSeconds(0.3f);
        Assert.True(continued);
        Assert.False(input.errorGo.activeSelf || input.gameObject.activeSelf);
        Assert.Equal("名字ab", GameManager.Instance.globalData.UsernameTwo);
        Assert.Equal("名字ab", GameManager.Instance.globalData.CurID);
    }

    [Fact]
    public void ConfigTablesAreBuiltFromDataModelListsAndPlainXml()
    {
        // Each boss element becomes one DataModel whose datas are its child values in order, as
        // the check on the second row shows; the file is written to persistentDataPath but read
        // through Contant.ConfigPath, so the test relies on the two naming the same folder.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "bosses.xml"),
            "<root><boss><a>500</a><b>50</b><c>30</c><d>2</d></boss><boss><a>900</a><b>90</b><c>60</c><d>4</d></boss></root>");
        XMLParser parser = new XMLParser();
        List<DataModel> bosses = parser.LoadConfigXML("bosses");
        Assert.Equal(new[] { "900", "90", "60", "4" }, parser.LoadXML(Contant.ConfigPath + "/bosses.xml")[1].datas);
        // A config with no file gives null rather than an empty list or an exception.
        Assert.Null(parser.LoadConfigXML("absent"));
        // Both encrypted readers throw, whether given a resource path or a file path.
        Assert.Throws<NotSupportedException>(() => parser.LoadXMLEncryptFromResources("Configs/error_string"));
        Assert.Throws<NotSupportedException>(() => parser.LoadXMLEncrypt(Contant.ConfigPath + "/bosses.xml"));

        // One gun row: seven level fields from 10+0 to 16+6, seven from 0+0 to 600+6, then
        // 2|1+1|2+2|10+3; the asserts below read 16 and 6 at level 6 and 300 at level 3 from it.
        string gun = string.Join("|", Enumerable.Range(0, 7).Select(l => (10 + l) + "+" + l)) + "|"
            + string.Join("|", Enumerable.Range(0, 7).Select(l => (100 * l) + "+" + l)) + "|2|1+1|2+2|10+3";
        DataManager data = Tables(("boss", bosses), ("gun", Rows(gun)),
            ("pet", Rows("1002|0+0|100+8|0+0|0+0|0+0|20|3|5|2|1")), ("head", Rows("1101|300+30|5|2")),
            ("mapset", Rows("0|1+2,3|5,5|4|7+8")), ("fightLevel", Rows("0|101,102|NULL|3,0")),
            ("achievement", Rows("1|0|101|2|0|50", "2|1|302|900|1|5")));

        Assert.Equal(180, data.GetEnemyHealth(101, 9));
        Assert.Equal(3, data.GetEnemyHolyCount(101));
        Assert.Equal(1080, data.GetBosshealth(1, 2));
        Assert.Equal(2, data.GetBossGemCount(0));
        Assert.Equal(16, data.GetGunDemage(0, 6));
        Assert.Equal(6, data.GetGunSecondDemage(0, 6));
        Assert.Equal(300, data.GetGunHolyCost(0, 3));
        Assert.Equal(480, data.GetGunLeaseCost(0).holycount[3]);
        Assert.Equal(8, data.GetPetCD(1002, 4));
        Assert.Equal(200, data.GetPetHolyCost(1002, 2));
        Assert.Equal(30, data.GetHeadGemCost(1101));
        // The row's second field holds the comma-separated groups 1+2 and 3, and the test accepts
        // either group, so it does not fix which one is returned.
        Assert.Contains(string.Join(",", data.GetMapList(0)), new[] { "1,2", "3" });
        Assert.Equal(new[] { 7, 8 }, data.GetEndMapList(0));
        // There is no mapset row 1, and a missing map list comes back as null.
        Assert.Null(data.GetMapList(1));
        Assert.Equal(101, data.GetOneFightEnemyID(0));
        // Achievement 2's row has 1 in its second field and 302 in its third, which is what the
        // level list and the target lookup return; the state of a new achievement is UNCOMPLETE.
        Assert.Equal(new[] { 2 }, data.GetLevelAchievementIDList(1));
        Assert.Equal(302, data.GetTargetIDByAchievementID(2));
        Assert.Equal(ACHIEVEMENT_STATE.UNCOMPLETE, data.GetAchievementState(2));

        // DataTask is built on its own, without DataManager; both task rows end up in a single
        // list, and task 2's 10 and 20 can only come from the table row 1|10|C20, with the letter
        // before 20 dropped.
        DataTask tasks = new DataTask();
        tasks.InitTaskInfo(Rows("1|101,0,0,1,2", "2|102,1,1,0,0"));
        tasks.InitTaskTable(Rows("0|5|50*", "1|10|C20"));
        Assert.Equal(new[] { 1, 2 }, tasks.taskLists.Single());
        Assert.Equal(10, tasks.GetTargetCountByTaskID(2));
        Assert.Equal(1, tasks.GetAwardTypeByTaskID(1));
        Assert.Equal(20, tasks.GetAwardCountByTaskID(2));
    }

    [Fact]
    public void RoleRecordIsSavedLoadedAgainAndDeletedWithItsSlot()
    {
        DataCharacter role = new DataCharacter();
        role.InitRole(XMLPath.ROLE_RECORDS[0]);
        // The record file is named by the MD5 of the slot's record name, and InitRole must have
        // created it at once.
        string file = Application.persistentDataPath + "/" + StringUtils.ToMD5(XMLPath.ROLE_RECORDS[0]);
        Assert.True(File.Exists(file));
        role.SetHolyCount(120);
        role.SetPetIsLeased(1, true, 3);
        role.AchiveHead(2);
        role.SetUserName("Tom");

        // A second reader of the same slot sees each value set above without any separate save
        // call, so every setter has already written the file.
        DataCharacter again = new DataCharacter();
        again.InitRole(XMLPath.ROLE_RECORDS[0]);
        Assert.Equal(120, again.GetHolyCount());
        Assert.Equal(3, again.GetPetLeaseDays(1));
        Assert.True(again.IsHaveHead(2));
        Assert.Equal("Tom", again.GetUserName());

        string achievements = Contant.RecordPath + "/" + XMLPath.ACHIEVEMENT_RECORDS[0];
        // An empty achievement file is made first so that DeleteData(0) is shown to remove it
        // along with the role file.
        File.WriteAllText(achievements, "");
        DataManager.Instance.DeleteData(0);
        Assert.False(File.Exists(file) || File.Exists(achievements));
    }

    static CGridTask TaskGrid()
    {
        Transform[] digits = Enumerable.Range(0, 10).Select(i => new GameObject("Digit" + i).transform).ToArray();
        GameObject row = new GameObject("TaskItem");
        CItemTask item = row.AddComponent<CItemTask>();
        item.killIcon = Child(row, "Kill");
        item.doingIcon = Child(row, "Doing");
        item.finishIcon = Child(row, "Finish");
        item.completeIcon = Child(row, "Complete");
        item.guideGo = Child(row, "Guide");
        item.pointMain = Child(row, "Main").transform;
        item.pointAward = Child(row, "Award").transform;
        item.progressSprite = Child(row, "Progress").AddComponent<UISprite>();
        item.btnFinish = Button(row, "BtnFinish").AddComponent<CBtnFinishTask>();
        item.btnFinish.tweenWidh = item.btnFinish.gameObject.AddComponent<TweenWidth>();
        CUINumber[] numbers = Enumerable.Range(0, 4).Select(i => Child(row, "Number" + i).AddComponent<CUINumber>()).ToArray();
        foreach (CUINumber n in numbers)
        {
            n.m_Numbers = digits;
            n.m_numberType = CUINumber.NumberType.Display;
        }
        item.awardNum = numbers[0];
        item.targetCountNum = numbers[1];
        item.currentCountNum = numbers[2];
        item.currentCountNumR = numbers[3];
        return Scene<CGridTask>(g =>
        {
            g.uiGrid = g.gameObject.AddComponent<UIGrid>();
            g.tempItem = row.transform;
            g.btnClose = Button(g.gameObject, "Close").AddComponent<CBtnClostTask>();
            // Only enemy 101 gets a target icon, matching the target of the achievement row the
            // claim test uses, and there is a single award icon.
            g.targetInfos = new[] { new CGridTask.TargetInfo { targetID = 101, targetIcon = new GameObject("Icon101").transform } };
            g.awardIcons = new[] { new GameObject("HolyIcon").transform };
        });
    }

    [Fact]
    public void KillsCompleteTheAchievementAndTheTaskRowClaimsItUpToSavingTheStates()
    {
        // Achievement 1 targets enemy 101, and its row holds the 2 kills and 50 holy that the
        // checks below bear out.
        DataManager data = Tables(("achievement", Rows("1|0|101|2|0|50")));
        GameManager.Instance.InitGameConfigSetting();
        GameRecord.Instance.InitOneGameData();
        GameRecord.Instance.KillOneEnemy(101);
        Assert.Equal(ACHIEVEMENT_STATE.UNCOMPLETE, data.GetAchievementState(1));
        // the second kill completes it; saving the states stops at DataEncryption, before the popup
        Assert.Throws<NotSupportedException>(() => GameRecord.Instance.KillOneEnemy(101));
        // The throw comes after the state is already AWARD, so the state changes before the save
        // is tried.
        Assert.Equal(ACHIEVEMENT_STATE.AWARD, data.GetAchievementState(1));
        Assert.True(GameManager.Instance.gameAchievement.IsHasUnEndedTask());

        CGridTask grid = TaskGrid();
        grid.Init();
        Engine.Run(4);
        // Single fails unless the grid made exactly one row, here the one for the completed
        // achievement.
        CItemTask row = grid.items.Single().itemController;
        Assert.True(row.finishIcon.activeSelf && !row.doingIcon.activeSelf);
        Assert.Equal(1f, row.progressSprite.fillAmount);
        int holy = data.RoleHolyCount;
        // The click adds the 50 holy and moves the state to UNAWARD; the save's
        // NotSupportedException does not reach the test but ends up in the logged output checked
        // below.
        UICamera.Click(row.btnFinish.gameObject);
        Assert.Equal(holy + 50, data.RoleHolyCount);
        Assert.True(row.completeIcon.activeSelf);
        Assert.Equal(ACHIEVEMENT_STATE.UNAWARD, data.GetAchievementState(1));
        Assert.Contains("Exception: NotSupportedException: DataEncryption.Encrypt", output.ToString());
        // the role's level up follows the save, so it is not reached
        Assert.Equal(0, data.GetRoleMaxLevel());
    }

    [Fact]
    public void RankViewListsTenRivalsAndThePlayerByScore()
    {
        // A hundred rival rows, rival0 to rival99, with scores 0 to 990 in steps of ten.
        DataManager data = Tables(("rank", Rows(Enumerable.Range(0, 100).Select(i => "rival" + i + "|" + i * 10).ToArray())));
        GameManager.Instance.globalData.CurID = "Tom";
        data.BestRankScore = 485;
        // The later, lower score does not replace 485, which is what the view shows below, so only
        // a higher best score is kept.
        data.BestRankScore = 100;
        CRankView view = Scene<CRankView>(v =>
        {
            v.userDetials = Enumerable.Range(0, 10).Select(i => new CRankView.UserDetial
            {
                lbID = Child(v.gameObject, "ID" + i).AddComponent<UILabel>(),
                lbScore = Child(v.gameObject, "Score" + i).AddComponent<UILabel>()
            }).ToArray();
            v.twScale = v.gameObject.AddComponent<TweenScale>();
            v.btnExit = Button(v.gameObject, "Exit");
            v.loadingGo = Child(v.gameObject, "Loading");
            v.loadingAnim = v.loadingGo.AddComponent<Animator>();
        });
        view.OpenView();
        Engine.RunSeconds(3.5f);

        // rival i of the day is drawn from rows 10i..10i+8, so 485 lies between the fifth and sixth best
        int[] scores = view.userDetials.Select(u => int.Parse(u.lbScore.text)).ToArray();
        // Scores must come out in descending order; the player's entry sits at index 5, the sixth
        // place that GetMyRankSort reports as 6.
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        Assert.Equal("Tom", view.userDetials[5].lbID.text);
        Assert.Equal(485, scores[5]);
        Assert.Equal(6, data.GetMyRankSort());
        Assert.False(view.loadingGo.activeSelf);
    }

    [Fact]
    public void CheckIsLeaseDropsExpiredLeasesAndLeasesExtendOnlyWhileRunning()
    {
        DataManager data = Tables();
        data.SetRoleGunIsLeased(1, true, 3);
        // A second lease on the same gun adds its days, so 3 and 7 make the 10 checked below.
        data.SetRoleGunIsLeased(1, true, 7);
        data.RoleCurrentGunIndex = 1;
        data.CheckIsLease();
        Assert.Equal(1, data.GetCurrentGunIndex());
        Assert.Equal(10, data.GetRoleGunLeaseDays(1));
        // Gun 0, never leased here, reports -1.
        Assert.Equal(-1, data.GetRoleGunLeaseDays(0));

        // leases that ran out a day or two ago
        data.SetRoleGunIsLeased(2, true, -2);
        data.RoleCurrentGunIndex = 2;
        data.SetRolePetIsLeased(1, true, -1);
        data.SetRolePetIndex(1);
        data.CheckIsLease();
        // With both leases expired, the gun choice falls back to 0, the pet choice to -1, and the
        // gun's lease days read 0 rather than a negative count.
        Assert.Equal(0, data.GetCurrentGunIndex());
        Assert.Equal(-1, data.GetRoleSelectPetIndex());
        Assert.Equal(0, data.GetRoleGunLeaseDays(2));
        // A new lease on the expired gun starts again at 7 instead of adding to what is left of
        // the old one.
        data.SetRoleGunIsLeased(2, true, 7);
        Assert.Equal(7, data.GetRoleGunLeaseDays(2));
    }

    [Fact]
    public void GunAndPetLevelsStopAtFiveAndTheRoleLevelAtTheLastLevel()
    {
        DataManager data = Tables();
        data.SetGunLevel(1, 4);
        // From level 4, two upgrades still end at 5, and a pet already at 5 stays there.
        data.UpgradeGunLevel(1);
        data.UpgradeGunLevel(1);
        data.SetPetLevel(1, 5);
        data.UpgradePetLevel(1);
        Assert.Equal(5, data.GetRoleGunLevel(1));
        Assert.Equal(5, data.GetRolePetLevel(1));

        data.KillEnemy(0, 3);
        data.UpgradeRolelevel();
        // A single upgrade gives role level 1, and afterwards the kill count of enemy 0 reads 0.
        Assert.Equal(1, data.GetRoleMaxLevel());
        Assert.Equal(0, data.GetKilledEnemyCount(0));
        for (int i = 0; i < 10; i++) data.UpgradeRolelevel();
        Assert.Equal(Contant.MaxGameLevel, data.GetRoleMaxLevel());
    }

    [Fact]
    public void CardPacksLeadWithTheirColourAndPayEachCard()
    {
        // one card a tier: green pays 10 holy, pink 1 gem, black upgrades gun 1
        DataManager data = Tables(("card", Rows("0|10|1|0|0", "1|1|0|1|0", "4|1|0|0|1")));
        int holy = data.RoleHolyCount;
        data.InitOnePackage(CardColor.GREEN);
        Assert.Equal(new[] { 0, 0, 0 }, data.GetCardColor());
        // A green pack holds three green cards, each paying 10 holy, so holy grows by 30.
        Assert.Equal(holy + 30, data.RoleHolyCount);

        int gems = 0, guns = 0;
        // Twenty packs of each colour: the first card always has the pack's colour, and the others
        // any colour from green up to it.
        foreach (int colour in new[] { CardColor.PINK, CardColor.BLACK })
        {
            for (int n = 0; n < 20; n++)
            {
                data.InitOnePackage(colour);
                int[] colours = data.GetCardColor();
                Assert.Equal(colour, colours[0]);
                Assert.All(colours, c => Assert.InRange(c, CardColor.GREEN, colour));
                // Card types must match the colours one to one, except that type 4 is compared as
                // CardColor.BLACK.
                Assert.Equal(colours, data.GetCardTypes().Select(t => t == 4 ? CardColor.BLACK : t));
                gems += colours.Count(c => c == CardColor.PINK);
                guns += colours.Count(c => c == CardColor.BLACK);
            }
        }
        // Every pink card drawn must have added exactly one gem, and gun 1's level is checked
        // against the black cards drawn, capped at 5.
        Assert.Equal(gems, data.RoleGemCount);
        Assert.Equal(Math.Min(guns - 1, 5), data.GetRoleGunLevel(1));
    }
}
