/*
 * Keeps a player's saved progress in memory and copies each change into a key/value Record. That
 * progress covers currencies, owned and leased guns and pets, heads, per-level scores, kill
 * tallies, tutorial flags, a daily tip flag and a daily rank record. InitRole must run first:
 * RoleData.InitRoleData either parses every key from the record loaded from the path or, when
 * loading fails, builds defaults and writes all of them. After that, each DataCharacter setter
 * updates a RoleData field and writes it back under its key constant, with int arrays joined by
 * '#' and goods joined by '+' inside and '#' between entries. The record's own Save runs only
 * through RoleData.Save, which Save, SetUserName, SetRankScore, the award claim and new-profile
 * setup reach. Lease state is derived by comparing stored dates with DateTime.Now, and maxDate
 * marks a lease that never ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Front end for player data: apart from theRoleData it holds no state, and its key constants name
/// the record entries that RoleData reads and writes.
/// </summary>
public class DataCharacter
{
    //data
    public const string key_holycount = "holycount";
    public const string key_gemcount = "gemcount";
    public const string key_fightcount = "fightcount";
    public const string key_bestscore = "bestscore";
    public const string key_totalscore = "totalscore";
    public const string key_curgunindex = "curgunindex";
    public const string key_curheadindex = "curheadindex";
    public const string key_isopenmusic = "isopenmusic";
    public const string key_curpetindex = "curpetindex";
    //data heshi    goods
    public const string key_gunlevel = "curgunlevel";
    /// <summary>
    /// Same string as key_curpetindex, so the loader, which reads through this constant, and the
    /// writers, which use key_curpetindex, meet on one record entry.
    /// </summary>
    public const string key_petindex = "curpetindex";
    public const string key_ishavehead = "ishavehead";
    /// <summary>
    /// Key for the whole pet Goods array, in the same format as key_gunlevel.
    /// </summary>
    public const string key_petlevel = "petlevel";
    public const string key_killenemycount = "killenemycount";
    public const string key_killbosscount = "killbosscount";
    public const string key_curlevel = "curlevel";
    public const string key_curguidestep = "curguidestep";
    //guid
    public const string key_hasguidecard = "hasguidecard";
    public const string key_hasguideparkour = "hasguideparkour";
    public const string key_hasguidetask = "hasguidetask";
    public const string key_hasguidefight = "hasguidefight";
    public const string key_hasguidestore = "hasguidestore";
    public const string key_hasguidereborn = "hasguidereborn";
    //time
    public const string key_exittime = "key_exittime";
    //gift
    public const string key_hasboughtgift = "key_hasboughtgift";
    public const string key_hasTipBag = "key_hastipbag";

    //rank
    public const string key_username = "key_username";
    /// <summary>
    /// Holds the three award flags, ten rival ids and the record date, '#'-joined in the order
    /// SaveRankRecord writes them.
    /// </summary>
    public const string key_rank = "key_rank";
    public const string key_rankscore = "key_rankscore";

    /// <summary>
    /// Created with the object but its arrays stay null until InitRole runs, and every indexed
    /// accessor below reads those arrays.
    /// </summary>
    public RoleData theRoleData = new RoleData();

    public DataCharacter()
    {

    }

    //role
    public static DateTime maxDate = new DateTime(9999, 12, 30, 1, 1, 1);

    //init the role data from the path
    public void InitRole(string _path)
    {
        // Must run before any other member; the path goes to Record.Load inside InitRoleData.
        theRoleData.InitRoleData(_path);        
    }

    public void Save()
    {
        if (theRoleData == null)
        {
            CDebug.Log.Message("the role data is null");
        }
        // Writes the exit time into the record and then calls the record's own Save.
        theRoleData.Save();
    }

    public void BuyGift()
    {
        // Stored as an int; HasBoughtGift treats any nonzero value as bought.
        theRoleData.hasBoughtGift = 1;
        theRoleData.SaveData(theRoleData.hasBoughtGift, key_hasboughtgift);
    }

    public bool HasBoughtGift()
    {
        if (theRoleData.hasBoughtGift==0)
        {
            return false;
        }
        return true;
    }

    public int GetHolyCount()
    {
        return theRoleData.holyCount;
    }

    //holy count
    public void SetHolyCount(int value)
    {
        theRoleData.holyCount=value;
        theRoleData.SaveData(value,key_holycount);
    }

    //gem count
    public int GetGemCount()
    {
        return theRoleData.gemCount;
    }

    public void SetGemCount(int _value)
    {
        theRoleData.gemCount=_value;
        theRoleData.SaveData(_value,key_gemcount);
    }

    //gun
    public int GetGunCount()
    {
        // A gun counts as owned when its level is 0 or more; new Goods start at level -1, so in a
        // fresh profile only gun 0 counts.
        int count = 0;

        for (int i=0;i<theRoleData.gunDatas.Length;i++)
        {
            if (theRoleData.gunDatas[i].level >=0)
            {
                count++;
            }
        }

        return count;
    }

    public int GetCurrentGunIndex()
    {
        return theRoleData.currentGunIndex;
    }

    public void SetCurrentGunIndex(int _value)
    {
        theRoleData.currentGunIndex=_value;
        theRoleData.SaveData(_value, key_curgunindex);
    }

    public int GetCurrentHeadIndex()
    {
        return theRoleData.currentHeadIndex;
    }

    public void SetCurrentHeadIndex(int _value)
    {
        theRoleData.currentHeadIndex = _value;
        theRoleData.SaveData(_value, key_curheadindex);
    }

    public int GetGunLevel(int gunIndex)
    {
        if (theRoleData == null)
        {
            CDebug.Log.Message("the role data is null");
        }
        return theRoleData.gunDatas[gunIndex].level;
    }

    public int GetGunLeaseDays(int _index)
    {
        // Returns -1 for a permanent lease and 0 for an expired lease or for gun 0 with a
        // non-permanent date. For an active lease on any other gun it returns whole days left plus
        // one. Example: a downDate 2.5 days ahead gives TimeSpan.Days 2, so the result is 3.
        int result = 0;
        if (theRoleData.gunDatas[_index].downDate.CompareTo(DataCharacter.maxDate) == 0)
        {
            result = -1;
        }
        else if ((theRoleData.gunDatas[_index].IsLeased) && (_index != 0))
        {
            result=(theRoleData.gunDatas[_index].downDate-DateTime.Now).Days+1;
        }
        return result;
    }

    public void SetGunLevel(int _gunIndex,int _value)
    {
        theRoleData.gunDatas[_gunIndex].level =_value;
        // Rewrites the whole gun array, so the level and lease fields of every gun are saved
        // together.
        theRoleData.SaveGoodsData(theRoleData.gunDatas,key_gunlevel);
    }

    //head
    public int GetHeadCount()
    {
        int count = 0 ;

        // Counts entries equal to exactly 1; AchiveHead is the only method in this class that sets
        // an entry to 1.
        for (int i=0;i<theRoleData.isHaveHead.Length;i++)
        {
            if (IsHaveHead(i))
            {
                count++;
            }
        }

        return count;
    }

    public int GetFightCount()
    {
        int fightCount=0;
        fightCount= theRoleData.fightCount;
        return fightCount;
    }

    public void SetFightCount(int _fightCount)
    {
        theRoleData.fightCount=_fightCount;
        theRoleData.SaveData(_fightCount,key_fightcount);
        
    }

    public bool IsHaveHead(int headIndex)
    {
        if (theRoleData.isHaveHead[headIndex]==1)
        {
            return true;
        }
        return false;
    }

    public void AchiveHead(int _headIndex)
    {
        theRoleData.isHaveHead[_headIndex] = 1;
        // The full head array is written again after each change, as '#'-joined ints.
        theRoleData.SaveArrayData(theRoleData.isHaveHead,key_ishavehead);
    }

    public int GetRolePetCount()
    {
        int count = 0;

        for (int i=0;i<theRoleData.petDatas.Length;i++)
        {
            // Same ownership rule as guns: level 0 or above.
            if (GetPetLevel(i)>=0)
            {
                count++;
            }
        }

        return count;
    }

    public int GetCurrentPetIndex()
    {
        return theRoleData.currentPetIndex;
    }

    public void SetCurrentPetIndx(int _index)
    {
        theRoleData.currentPetIndex = _index;
        // Written under key_curpetindex; -1 means no pet, a value CheckLease also sets.
        theRoleData.SaveData(theRoleData.currentPetIndex,key_curpetindex);
    }

    public int GetPetLevel(int _petIndex)
    {
        return theRoleData.petDatas[_petIndex].level;
    }

    public int GetPetLeaseDays(int _index)
    {
        int result = 0;
        if (theRoleData.petDatas[_index].downDate.CompareTo(DataCharacter.maxDate) == 0)
        {
            result= -1;
        }
        else if ((theRoleData.petDatas[_index].IsLeased)&&(_index != 0))
        {
            // Same rule as GetGunLeaseDays: -1 for permanent, whole days left plus one for an
            // active lease on any pet but 0, otherwise 0.
            result= (theRoleData.petDatas[_index].downDate -  DateTime.Now).Days+1 ;
        }
        return result;
    }

    public void SetPetLevel(int _petIndex,int _value)
    {
        theRoleData.petDatas[_petIndex].level =_value;
        theRoleData.SaveGoodsData(theRoleData.petDatas,key_petlevel);
    }

   
    public int GetBestScore(int _level)
    {
        // _level indexes the per-level arrays, which have 8 entries in a new profile and as many
        // as the saved string holds after a load.
        return theRoleData.bestScore[_level];
    }

    public void SetBestScore(int _level,int _score)
    {
        theRoleData.bestScore[_level] = _score;
        theRoleData.SaveArrayData(theRoleData.bestScore,key_bestscore);
    }


    public int GetTotalScore(int _level)
    {
        return theRoleData.totalScore[_level];
    }

    public void SetTotalScore(int _level,int _score)
    {
        theRoleData.totalScore[_level] = _score;
        theRoleData.SaveArrayData(theRoleData.totalScore,key_totalscore);
    }

    public int GetKilledEnemyCount(int enemyIndex)
    {
        int _result=0;
        _result = theRoleData.killEnemyCount[enemyIndex];
        return _result;
    }

    public void KillOneEnemy(int enemyIndex)
    {
        // Each kill rewrites the whole tally array; ClearLevelInfos zeroes it when the level goes
        // up.
        theRoleData.killEnemyCount[enemyIndex]++;
        theRoleData.SaveArrayData(theRoleData.killEnemyCount,key_killenemycount);

    }

    public void KillEnemy(int _enemyIndex,int _count)
    {
        theRoleData.killEnemyCount[_enemyIndex] += _count;
        theRoleData.SaveArrayData(theRoleData.killEnemyCount,key_killenemycount);
    }

    public int GetKilledBossCount(int bossIndex)
    {
        int _result = 0;
        _result = theRoleData.killBossCount[bossIndex];
        return _result;
    }

    public void KillOneBoss(int bossIndex)
    {
        theRoleData.killBossCount[bossIndex]++;
        theRoleData.SaveArrayData(theRoleData.killBossCount,key_killbosscount);
    }

    public void KillBoss(int _bossIndex,int _count)
    {
        theRoleData.killBossCount[_bossIndex]+=_count;
        theRoleData.SaveArrayData(theRoleData.killBossCount,key_killbosscount);
    }

    //level
    public int GetCurrentLevel()
    {
        return theRoleData.currentLevel;
    }

    public void UpgradeLevel()
    {
        // Stops at Contant.MaxGameLevel; at the cap nothing changes, but the DataManager save
        // below still runs.
        if (theRoleData.currentLevel < Contant.MaxGameLevel)
        {
            theRoleData.currentLevel++;
            theRoleData.SaveData(theRoleData.currentLevel,key_curlevel);
            // Kill tallies and fight count are kept per level, so they restart from zero after
            // advancing.
            ClearLevelInfos();
        }

        MarsSingelton<DataManager>.Instance.SaveCharacterData();
    }

    private void ClearLevelInfos()
    {
        // Zeroes the entries in place, so the arrays keep their lengths before they are written
        // back.
        for (int i = 0; i < theRoleData.killEnemyCount.Length; i++)
        {
            theRoleData.killEnemyCount[i] = 0;
        }

        for (int i=0;i<theRoleData.killBossCount.Length;i++)
        {
            theRoleData.killBossCount[i] = 0;
        }

        theRoleData.fightCount = 0;
        theRoleData.SaveData(0,key_fightcount);
        theRoleData.SaveArrayData(theRoleData.killEnemyCount,DataCharacter.key_killenemycount);
        theRoleData.SaveArrayData(theRoleData.killBossCount,DataCharacter.key_killbosscount);


    }
    //guide
    public int GetCurrentGuideStep()
    {
        return theRoleData.currentGuideStep;
    }

    public void SetCurrentGuideStep(int _value)
    {
        theRoleData.currentGuideStep = _value;
        theRoleData.SaveData(_value,key_curguidestep);
    }

    /// <summary>
    /// The six guide properties share one pattern: true stores 1, false stores 0, the value is
    /// written at once, and the getter treats any nonzero stored value as true.
    /// </summary>
    public bool HasGuideCard
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideCard = 1;

            }
            else
            {
                theRoleData.hasGuideCard = 0;
            }

            theRoleData.SaveData(theRoleData.hasGuideCard, key_hasguidecard);
        }

        get
        {
            if (theRoleData.hasGuideCard == 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool HasGuideParkour
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideParkour = 1;

            }
            else
            {
                theRoleData.hasGuideParkour = 0;
            }
            theRoleData.SaveData(theRoleData.hasGuideParkour, key_hasguideparkour);
        }
        get
        {
            if (theRoleData.hasGuideParkour == 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool HasGuideFight
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideFight = 1;
            }
            else
            {
                theRoleData.hasGuideFight = 0;
            }
            theRoleData.SaveData(theRoleData.hasGuideFight, key_hasguidefight);
        }
        get
        {
            if (theRoleData.hasGuideFight == 0)
            {
                return false;
            }
            return true;
        }
    }


    public bool HasGuideStore
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideStore = 1;

            }
            else
            {
                theRoleData.hasGuideStore = 0;
            }

            theRoleData.SaveData(theRoleData.hasGuideStore, key_hasguidestore);
        }
        get
        {
            if (theRoleData.hasGuideStore == 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool HasGuideTask
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideTask = 1;

            }
            else
            {
                theRoleData.hasGuideTask = 0;
            }

            theRoleData.SaveData(theRoleData.hasGuideTask, key_hasguidetask);
        }
        get
        {
            if (theRoleData.hasGuideTask == 0)
            {
                return false;
            }

            return true;
        }
    }

    public bool HasGuideReborn
    {
        set
        {
            if (value)
            {
                theRoleData.hasGuideReborn = 1;

            }
            else
            {
                theRoleData.hasGuideReborn = 0;
            }

            theRoleData.SaveData(theRoleData.hasGuideReborn, key_hasguidereborn);
        }

        get
        {
            if (theRoleData.hasGuideReborn == 0)
            {
                return false;
            }
            return true;
        }
    }


    internal bool GetGunIsLeased(int _index)
    {
        // Reads the date-based IsLeased property, not the stored isLeased int, so an expired lease
        // reads false even while isLeased is still 1.
        if (theRoleData.gunDatas[_index].IsLeased)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks a gun leased from now and sets its end date. An _adddays of -1 makes the lease
    /// permanent with maxDate; any other value extends an active lease from its current end or
    /// starts a lapsed one from now. Passing false clears only the isLeased int and leaves the
    /// dates, so IsLeased can still read true until downDate passes.
    /// </summary>
    internal void SetGunIsLeased(int _index, bool _istrue,int _adddays=0)
    {
        if (_istrue)
        {
            theRoleData.gunDatas[_index].isLeased = 1;

            // beginDate is set before the IsLeased check below, so that check depends only on
            // whether downDate is still ahead.
            theRoleData.gunDatas[_index].beginDate = DateTime.Now;

            if (_adddays != -1)
            {
                DateTime tempdate = theRoleData.gunDatas[_index].downDate;

                // Example: a lease ending in 3 days plus 7 ends in 10; one that ended yesterday
                // plus 7 ends 7 days from now.
                if (theRoleData.gunDatas[_index].IsLeased)
                {
                    tempdate = tempdate.AddDays(_adddays);
                }
                else
                {
                    tempdate = DateTime.Now.AddDays(_adddays);
                }

                theRoleData.gunDatas[_index].downDate = tempdate;
            }
            else
            {
                theRoleData.gunDatas[_index].downDate = DataCharacter.maxDate;
            }
            

        }
        else
        {
            theRoleData.gunDatas[_index].isLeased = 0;
        }

        // Both branches end by rewriting the whole gun array.
        theRoleData.SaveGoodsData(theRoleData.gunDatas, key_gunlevel);
    }

    internal bool GetPetIsLeased(int _index)
    {
        if (theRoleData.petDatas[_index].IsLeased)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the gun version, the end date is always now plus _adddays: the remaining days of an
    /// active pet lease are not carried over, and no argument maps to maxDate.
    /// </summary>
    public void SetPetIsLeased(int _index, bool _istrue, int _adddays = 0)
    {
        if (_istrue)
        {
            theRoleData.petDatas[_index].isLeased = 1;
            theRoleData.petDatas[_index].beginDate = DateTime.Now;
            theRoleData.petDatas[_index].downDate =DateTime.Now.AddDays(_adddays);
        }
        else
        {
            theRoleData.petDatas[_index].isLeased = 0;
        }

        theRoleData.SaveGoodsData(theRoleData.petDatas,key_petlevel);
    }

    /// <summary>
    /// Gun 0 is the permanent starter, so an expired current gun falls back to it. A current pet
    /// index of -1 means none is equipped and is skipped; an expired pet is unequipped by setting
    /// -1. Both fallbacks go through the setters, so they are written to the record.
    /// </summary>
    public void CheckLease()
    {
        int gunIndex=theRoleData.currentGunIndex;

        if (!(theRoleData.gunDatas[gunIndex].IsLeased))
        {
            SetCurrentGunIndex(0);
        }

        if (GetCurrentPetIndex()!=-1)
        {
            if (!(GetPetIsLeased(GetCurrentPetIndex())))
            {
                SetCurrentPetIndx(-1);
            }
        }
        
    }

    public bool GetHasTipBag()
    {
        // Returns false once and true afterwards: the first call sees 0, sets and writes 1, and
        // answers false. LoadExitDate puts the flag back to 0 when the stored exit date falls on
        // another calendar day, so the false answer comes once per new day.
        if (theRoleData.hasTipBag == 0)
        {
            theRoleData.hasTipBag = 1;
            theRoleData.SaveData(1,key_hasTipBag);
            return false;
        }
        return true;
    }

    public string GetUserName()
    {
        return theRoleData.userName;
    }

    public void SetUserName(string _name)
    {
        // Unlike most setters, this one also flushes the record through RoleData.Save.
        theRoleData.userName = _name;
        theRoleData.SaveStrData(key_username,_name);
        theRoleData.Save();
    }

    public int[] GetRandIDList()
    {
        // After at least one full day since the rank record's date, new rival ids and award flags
        // are drawn and the best rank score is zeroed and written. Example: a record dated 23
        // hours ago gives Days 0, so no reset happens.
        if ((DateTime.Now-theRoleData.rankRecord.date).Days>=1)
        {
            theRoleData.ResetRankRecord();
            theRoleData.ResetBestRankScore();
            theRoleData.SaveBestRankScore();
        }
        // The result is a fresh array, so callers cannot change rankRecord.ids through it; the
        // loop reads exactly 10 entries.
        int[] ids = new int[10];

        for (int i=0;i<10;i++)
        {
            ids[i] = theRoleData.rankRecord.ids[i];
        }

        return ids;
    }

    public int GetRankScore()
    {
        return theRoleData.GetBestRankScore();
    }

    public void SetRankScore(int _score)
    {
        // RoleData keeps the higher of the new and stored score and writes it; the next call
        // writes it again before flushing.
        theRoleData.SetBestRankScore(_score);
        theRoleData.SaveBestRankScore();
        theRoleData.Save();
    }


    public void GetRankAward(int _Index)
    {
        // Already-claimed indexes, and indexes past the three flags, which IsGetRankAward reports
        // as claimed, return without any change.
        if (theRoleData.IsGetRankAward(_Index))
        {
            return;
        }

        theRoleData.GetRankAward(_Index);
    }

    public bool IsGetRankAward(int _index)
    {
        return theRoleData.IsGetRankAward(_index);
    }

    //role data
    public class RoleData
    {
        //records
        public Record characterRecord;




        /// <summary>
        /// Starts at 20 in a new profile, and the loader uses 20 when the key is missing.
        /// </summary>
        public int holyCount;

        public int gemCount;

        public int fightCount;


        //gun
        public Goods[] gunDatas;
        //pet
        public Goods[] petDatas;

        /// <summary>
        /// Per-level best and total scores, 8 entries each in a new profile.
        /// </summary>
        public int[] bestScore;
        public int[] totalScore;
        /// <summary>
        /// -1 means no pet equipped.
        /// </summary>
        public int currentPetIndex;

        //head
        public int[] isHaveHead;

        //data heshi
        public int[] killEnemyCount;
        /// <summary>
        /// Three bosses in a new profile; killEnemyCount has 18 entries.
        /// </summary>
        public int[] killBossCount;

        /// <summary>
        /// Index into gunDatas; 0 is the permanent starter gun.
        /// </summary>
        public int currentGunIndex;
        /// <summary>
        /// -1 in a new profile, while the loader uses 0 when the key is missing.
        /// </summary>
        public int currentHeadIndex;
        public int isOpenMusic;
        public int isOpenEffect;
        public int currentLevel;
        public int currentGuideStep;//当前的引导指针

        //引导
        public int hasGuideCard;
        public int hasGuideParkour;
        public int hasGuideTask;
        public int hasGuideFight;
        public int hasGuideStore;
        public int hasGuideReborn;
        //gift
        public int hasBoughtGift;
        //限免tip背包
        public int hasTipBag;
        //排行record
        public int bestRankScore;
        /// <summary>
        /// "user" in a new profile, and an empty string when the key is missing on load.
        /// </summary>
        public string userName;
        /// <summary>
        /// Null until LoadRankRecord or ResetRankRecord runs; LoadBestRankScore reads its date, so
        /// it must be set first.
        /// </summary>
        public RankRecord rankRecord;

        /// <summary>
        /// LoadExitDate sets this to the load moment. Save writes it through SaveExitDate, which
        /// raises any earlier value to the current time, so the stored exit time ends up as the
        /// moment of saving.
        /// </summary>
        public DateTime exitTime=new DateTime();

        //记录时间是否合法
        private bool isDateTimeError;

        public RoleData()
        {

        }

        /// <summary>
        /// Read-only view of characterRecord; the generic loaders and savers go through it, while
        /// the rank helpers use the field directly.
        /// </summary>
        public Record RecordCharacter
        {
            get
            {
                return this.characterRecord;
            }
        }
         

        //init the  rolerdata ,if data is exist, loaddata ,else initnewroledata
        public void InitRoleData(string _path)
        {
            // A new Record object on each call, replacing any earlier one.
            characterRecord = new Record();

            // Load's result picks the branch: parse the stored keys, or build defaults and write
            // all of them.
            if (RecordCharacter.Load(_path))
            {
                string temp = string.Empty;

                isDateTimeError = false;

                // Must run before anything reads hasTipBag: it sets that flag from the stored exit
                // day, and it is the only place in the load path that reads the flag.
                LoadExitDate(this.exitTime, DataCharacter.key_exittime);

                //goods
                temp = RecordCharacter.GetString(DataCharacter.key_gunlevel, string.Empty);
                // Splitting on '#' gives one Goods per entry, so the array length follows the
                // saved data rather than the 10 guns and 7 pets of a new profile.
                string[] temp2 = temp.Split(new char[] { '#' });
                gunDatas = new Goods[temp2.Length];

                for (int i = 0; i < temp2.Length; i++)
                {
                    gunDatas[i] = new Goods();
                    gunDatas[i].Parse(temp2[i]);
                }


                temp = RecordCharacter.GetString(DataCharacter.key_petlevel, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                petDatas = new Goods[temp2.Length];

                for (int i = 0; i < temp2.Length; i++)
                {
                    petDatas[i] = new Goods();
                    petDatas[i].Parse(temp2[i]);
                }



                //allscore and bestscore
                temp = RecordCharacter.GetString(DataCharacter.key_bestscore, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                bestScore = new int[temp2.Length];
                for (int i = 0; i < temp2.Length; i++)
                {
                    bestScore[i] = int.Parse(temp2[i]);
                }

                temp = RecordCharacter.GetString(DataCharacter.key_totalscore, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                totalScore = new int[temp2.Length];
                for (int i = 0; i < temp2.Length; i++)
                {
                    totalScore[i] = int.Parse(temp2[i]);
                }

                //cur pet
                temp = RecordCharacter.GetString(DataCharacter.key_petindex, string.Empty);
                // Read through key_petindex, the same key string that SetCurrentPetIndx writes.
                this.currentPetIndex = int.Parse(temp);

                //head
                temp = RecordCharacter.GetString(DataCharacter.key_ishavehead, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                isHaveHead = new int[temp2.Length];

                for (int i = 0; i < temp2.Length; i++)
                {
                    isHaveHead[i] = int.Parse(temp2[i]);
                }

                //data heshi
                temp = RecordCharacter.GetString(DataCharacter.key_killenemycount, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                killEnemyCount = new int[temp2.Length];
                for (int i = 0; i < temp2.Length; i++)
                {
                    killEnemyCount[i] = int.Parse(temp2[i]);
                }


                temp = RecordCharacter.GetString(DataCharacter.key_killbosscount, string.Empty);
                temp2 = temp.Split(new char[] { '#' });
                killBossCount = new int[temp2.Length];

                for (int i = 0; i < temp2.Length; i++)
                {
                    killBossCount[i] = int.Parse(temp2[i]);
                }

                //data
                this.holyCount = LoadData(key_holycount, 20);
                this.gemCount = LoadData(key_gemcount, 0);
                this.fightCount = LoadData(key_fightcount, 0);

                this.currentGunIndex = LoadData(DataCharacter.key_curgunindex, 0);
                this.currentHeadIndex = LoadData(DataCharacter.key_curheadindex, 0);

                this.currentLevel = LoadData(DataCharacter.key_curlevel, 0);
                this.currentGuideStep = LoadData(DataCharacter.key_curguidestep, 0);




                //guid
                this.hasGuideCard = LoadData(DataCharacter.key_hasguidecard, 0);
                this.hasGuideParkour = LoadData(DataCharacter.key_hasguideparkour, 0);
                this.hasGuideTask = LoadData(DataCharacter.key_hasguidetask, 0);
                this.hasGuideFight = LoadData(DataCharacter.key_hasguidefight, 0);
                this.hasGuideStore = LoadData(DataCharacter.key_hasguidestore, 0);
                this.hasGuideReborn = LoadData(DataCharacter.key_hasguidereborn, 0);
                //gift
                this.hasBoughtGift = LoadData(DataCharacter.key_hasboughtgift, 0);


                this.userName = LoadStrData(DataCharacter.key_username, string.Empty);

                // Rank record first, because LoadBestRankScore compares its date with now.
                LoadRankRecord();
                LoadBestRankScore();
            }
            //if the data is not exist ,initahead
            else
            {
                InitNewRoleData(_path);
            }

        }

        //init the new role data
        private void InitNewRoleData(string _path)
        {
            //inittemproledata
            InitTempRoleData();


            //exittime
            SaveExitDate(exitTime,key_exittime);
            //goods
            SaveGoodsData(this.gunDatas,DataCharacter.key_gunlevel);
            // Every key is written, so the next InitRoleData finds text for each array and goods
            // entry it parses.
            SaveGoodsData(this.petDatas,DataCharacter.key_petlevel);


            //arraydata
            SaveArrayData(this.bestScore, DataCharacter.key_bestscore);
            SaveArrayData(this.totalScore, DataCharacter.key_totalscore);
            SaveArrayData(this.isHaveHead, DataCharacter.key_ishavehead);
            SaveArrayData(this.killEnemyCount, DataCharacter.key_killenemycount);
            SaveArrayData(this.killBossCount, DataCharacter.key_killbosscount);


            //pet
            SaveData(this.currentPetIndex, DataCharacter.key_curpetindex);




            //data
            SaveData(this.holyCount, key_holycount);
            SaveData(this.gemCount, key_gemcount);
            SaveData(this.fightCount, key_fightcount);

            SaveData(this.currentGunIndex, DataCharacter.key_curgunindex);
            SaveData(this.currentHeadIndex, DataCharacter.key_curheadindex);

            SaveData(this.currentLevel, DataCharacter.key_curlevel);
            SaveData(this.currentGuideStep, DataCharacter.key_curguidestep);

            //guide
            SaveData(this.hasGuideCard, DataCharacter.key_hasguidecard);
            SaveData(this.hasGuideParkour, DataCharacter.key_hasguideparkour);
            SaveData(this.hasGuideTask, DataCharacter.key_hasguidetask);
            SaveData(this.hasGuideFight, DataCharacter.key_hasguidefight);
            SaveData(this.hasGuideStore, DataCharacter.key_hasguidestore);
            SaveData(this.hasGuideReborn, DataCharacter.key_hasguidereborn);
            SaveData(this.hasBoughtGift, DataCharacter.key_hasboughtgift);
            SaveData(this.hasTipBag, DataCharacter.key_hasTipBag);

            SaveStrData(key_username,userName);
            SaveRankRecord();
            SaveBestRankScore();
            // One flush for all the writes above; it also stores the exit time.
            Save();
        }

        //goodsdata
        private void LoadGoodsData(Goods[] _goods, string _key)
        {
            string result = string.Empty;


            result = RecordCharacter.GetString(_key, string.Empty);

            if (result != string.Empty)
            {
                string[] temp = result.Split(new char[] { '#' });
                _goods = new Goods[temp.Length];
                for (int i = 0; i < temp.Length; i++)
                {
                    _goods[i] = new Goods();
                    _goods[i].Parse(temp[i]);
                }
            }
            else
            {
                _goods[0] = new Goods();
                CDebug.Log.Message(_goods[0].ToString());
                _goods[0].isLeased = 1;
                _goods[0].level = 0;
                _goods[0].beginDate = DateTime.MinValue;
                //用最大值表示永久
                _goods[0].downDate = DataCharacter.maxDate;
                CDebug.Log.Message(_goods[0].ToString() + "  " + DateTime.Now);

                for (int i = 1; i < _goods.Length; i++)
                {
                    _goods[i] = new Goods();
                }
            }

        }

        public void SaveGoodsData(Goods[] _goods, string _key)
        {
            string temp = string.Empty;

            for (int i = 0; i < _goods.Length; i++)
            {
                temp += _goods[i].ToString() + "#";
            }
            // Drops the final '#' left by the loop; two goods give "a#b", and DateTime.ToString
            // text inside each entry is read back with DateTime.Parse.
            temp = temp.Remove(temp.Length - 1);

            RecordCharacter.SetString(_key, temp);
        }

        //array data
        private void LoadArrayData(int[] datas, string _key)
        {
            string result = string.Empty;

            result = RecordCharacter.GetString(_key, string.Empty);
            if (result != string.Empty)
            {
                string[] temp = result.Split(new char[] { '#' });
                for (int i = 0; i < datas.Length; i++)
                {
                    datas[i] = int.Parse(temp[i]);
                }
            }
            else
            {
                //default use the data

            }
        }

        /// <summary>
        /// Example: {0, 5, 12} becomes "0#5#12", which InitRoleData splits on '#' and parses back
        /// into ints.
        /// </summary>
        public void SaveArrayData(int[] datas, string _key)
        {
            string temp = string.Empty;

            for (int i = 0; i < datas.Length; i++)
            {
                temp += datas[i].ToString() + "#";
            }
            temp = temp.Remove(temp.Length - 1);

            RecordCharacter.SetString(_key, temp);
        }

        //data
        private int LoadData(string _key, int _defaultvaule = 0)
        {
            int result = Int32.MinValue;

            result = RecordCharacter.GetInt(_key, _defaultvaule);

            return result;
        }

        public void SaveData(int data, string _key)
        {
            RecordCharacter.SetInt(_key, data);
        }

        //strdata
        private string LoadStrData(string _key, string _defaultValue = "")
        {
            string result = string.Empty;


            result = RecordCharacter.GetString(_key, _defaultValue);

            return result;
        }

        public void SaveStrData(string _key, string _data)
        {
            RecordCharacter.SetString(_key, _data);
        }

        //exitdate
        private void LoadExitDate(DateTime _time, string _key)
        {
            // A missing key falls back to the current time's text, which counts as today, so the
            // stored tip flag is read.
            string temp = RecordCharacter.GetString(_key, DateTime.Now.ToString());

            _time = DateTime.Parse(temp);

            // Only the calendar day matters. For example, an exit at 23:59 and a load at 00:01 the
            // next day differ in Day, so hasTipBag resets to 0 and GetHasTipBag answers false
            // once.
            if (DateTime.Now.Year != _time.Year || DateTime.Now.Month != _time.Month || DateTime.Now.Day != _time.Day)
            {
                this.hasTipBag = 0;
            }
            else
            {
                this.hasTipBag = LoadData(DataCharacter.key_hasTipBag, 0);
            }

            // The in-memory exit time becomes the load moment; Save later writes the save time in
            // its place.
            this.exitTime = DateTime.Now;

            if (_time.CompareTo(DateTime.Now) < 0)
            {
                isDateTimeError = true;
            }
        }

        public void SaveExitDate(DateTime _time, string _key)
        {
            // Earlier times are raised to now, so a default DateTime or the load-time value is
            // stored as the save moment; a future time is kept as it is.
            if (_time.CompareTo(DateTime.Now) < 0)
            {
                _time = DateTime.Now;
            }

            RecordCharacter.SetString(_key, _time.ToString());
        }

        //init temp role data
        private void InitTempRoleData()
        {
            //data
            this.holyCount = 20;
            this.gemCount = 0;
            this.fightCount = 0;


            this.currentGunIndex = 0;
            this.currentHeadIndex = -1;
            this.bestScore = new int[8];

            this.currentLevel = 0;
            this.currentGuideStep = 0;


            //guide
            this.hasGuideCard = 0;
            this.hasGuideFight = 0;
            this.hasGuideParkour = 0;
            this.hasGuideStore = 0;
            this.hasGuideTask = 0;
            this.hasGuideReborn = 0;

            //gift
            this.hasBoughtGift = 0;
            // Starts at 1, so a new profile gets no false answer from GetHasTipBag on its first
            // day.
            this.hasTipBag = 1;

            this.userName = "user";

            //arrd
            for (int i = 0; i < this.bestScore.Length; i++)
            {
                this.bestScore[i] = 0;
            }



            totalScore = new int[8];
            for (int i = 0; i < this.totalScore.Length; i++)
            {
                this.totalScore[i] = 0;
            }


            //goods
            gunDatas = new Goods[10];
            for (int i = 0; i < gunDatas.Length; i++)
            {
                gunDatas[i] = new Goods();
            }

            // Gun 0 is owned from the start with a permanent lease. The other nine keep the Goods
            // defaults, level -1 and an end date in year 1, so they count as neither owned nor
            // leased.
            gunDatas[0].isLeased = 1;
            gunDatas[0].level = 0;
            gunDatas[0].beginDate = DateTime.MinValue;
            //用最大值表示永久
            gunDatas[0].downDate =DataCharacter.maxDate;
            

            //head
            isHaveHead = new int[9];
            for (int i = 0; i < isHaveHead.Length; i++)
            {
                isHaveHead[i] = 0;
            }

            //pet
            petDatas = new Goods[7];
            for (int i = 0; i < petDatas.Length; i++)
            {
                petDatas[i] = new Goods();
            }

            // Pet 0 is owned and permanent like gun 0, but currentPetIndex is set to -1 below, so
            // no pet is equipped at the start.
            petDatas[0].isLeased = 1;
            petDatas[0].level = 0;
            //用最大值表示永久
            petDatas[0].downDate = DataCharacter.maxDate;

            currentPetIndex = -1;

            //data heshi
            killEnemyCount = new int[18];
            for (int i = 0; i < this.killEnemyCount.Length; i++)
            {
                killEnemyCount[i] = 0;
            }

            killBossCount = new int[3];
            for (int i=0;i<killBossCount.Length;i++)
            {
                killBossCount[i] = 0;
            }


            // On a fresh record the rank key is absent, so this goes through ResetRankRecord. It
            // runs before LoadBestRankScore, which reads the rank date.
            LoadRankRecord();
            LoadBestRankScore();
        }



        public void Save()
        {
            if (RecordCharacter == null)
            {
                CDebug.Log.Message("character record is null");
            }
            //save exitdate
            SaveExitDate(this.exitTime, DataCharacter.key_exittime);

            RecordCharacter.Save();



        }


        internal void ResetRankRecord()
        {
            rankRecord = new RankRecord();
            rankRecord.ids = new int[10];
            for (int i = 0; i < 10; i++)
            {
                // Random.Range with int bounds excludes the maximum, so id i lies in 10i to 10i+8;
                // for example, i = 3 gives 30 to 38.
                rankRecord.ids[i] = UnityEngine.Random.Range(i * 10, i * 10 + 9);
            }

            rankRecord.date = DateTime.Now;
            rankRecord.isGetAward=new int[3];
            for (int i = 0; i < 3;i++)
            {
                rankRecord.isGetAward[i] = 0;
            }

            SaveRankRecord();
        }

        private void SaveRankRecord()
        {
            // Layout is three flags, then the ids, then the date, all '#'-joined, giving 14 items
            // for ten ids; LoadRankRecord depends on this order.
            string result = String.Empty;

            for (int i = 0; i < rankRecord.isGetAward.Length; i++)
            {
                result += rankRecord.isGetAward[i].ToString() + "#";
            }

            for (int i = 0; i < rankRecord.ids.Length; i++)
            {
                result += rankRecord.ids[i].ToString() + "#";
            }

            result += rankRecord.date.ToString();

            characterRecord.SetString(DataCharacter.key_rank, result);
        }

        private void LoadRankRecord()
        {

            // A missing key, as on a new record, goes to ResetRankRecord, which also writes the
            // key.
            if (characterRecord.Contains(DataCharacter.key_rank))
            {
                rankRecord = new RankRecord();
                rankRecord.ids = new int[10];
                string temp = characterRecord.GetString(DataCharacter.key_rank, String.Empty);
                string[] items = temp.Split(new char[] { '#' });

                rankRecord.isGetAward = new int[3];
                // The first three items are the award flags.
                for (int i = 0; i < 3; i++)
                {
                    rankRecord.isGetAward[i] = int.Parse(items[i]);
                }

                // Items from 3 up to the second-to-last are ids; with 14 items that is indexes 3
                // to 12, filling ids[0] to ids[9].
                for (int i = 3; i < items.Length - 1; i++)
                {
                    rankRecord.ids[i - 3] = int.Parse(items[i]);
                }

                // The last item is the date text written by SaveRankRecord.
                rankRecord.date = DateTime.Parse(items[items.Length - 1]);
            }
            else
            {
                ResetRankRecord();
            }

        }

        public void ResetBestRankScore()
        {
            bestRankScore = 0;
        }


        public void SaveBestRankScore()
        {
            characterRecord.SetInt(key_rankscore, bestRankScore);
        }

        private void LoadBestRankScore()
        {

            // Days counts whole days, so a score from a record dated 47 hours ago (Days 1) is
            // kept, and 48 hours or more zeroes it. GetRandIDList resets at Days >= 1, so its ids
            // are redrawn sooner.
            if ((DateTime.Now - rankRecord.date).Days <= 1)
            {

               
                CDebug.Log.Message(1);
                if (characterRecord.Contains(key_rankscore))
                {
                    CDebug.Log.Message(2);
                    bestRankScore = characterRecord.GetInt(key_rankscore, 0);
                }
            }
            else
            {
                CDebug.Log.Message(3);
                ResetBestRankScore();
            }
        }

        public int GetBestRankScore()
        {
            return bestRankScore;
        }

        public void SetBestRankScore(int _score)
        {
            CDebug.Log.Message(_score+" / "+bestRankScore);
            // Keeps the maximum: 90 against a stored 120 leaves 120, while 150 replaces it.
            bestRankScore = _score > bestRankScore ? _score : bestRankScore;

            CDebug.Log.Message(_score + " / " + bestRankScore);

            // Only sets the value in the record; callers flush with Save.
            SaveBestRankScore();
        }

        public void GetRankAward(int _index)
        {
            // A flag already at 1 is left alone, so a second claim writes and saves nothing.
            if (rankRecord.isGetAward[_index]==0)
            {
                rankRecord.isGetAward[_index] = 1;
                SaveRankRecord();
                Save();
            }
        }

        public bool IsGetRankAward(int _index)
        {
            // Indexes past the three flags read as claimed, which makes DataCharacter.GetRankAward
            // return early for them.
            if (_index>=rankRecord.isGetAward.Length)
            {
                return true;
            }
            if (rankRecord.isGetAward[_index]==0)
            {
                return false;
            }
            return true;
        }



        //goods
        public class Goods
        {
            /// <summary>
            /// Written by SetGunIsLeased, SetPetIsLeased and ChargeState and saved with the goods,
            /// but lease tests go through IsLeased, which looks only at the dates.
            /// </summary>
            public int isLeased;

            /// <summary>
            /// -1 means not owned; the counting methods treat 0 and above as owned.
            /// </summary>
            public int level;

            public DateTime beginDate;

            /// <summary>
            /// End of the lease: maxDate means permanent, and the year-1 default of a new Goods
            /// means never leased.
            /// </summary>
            public DateTime downDate;

            public Goods()
            {
                this.isLeased = 0;
                this.level = -1;
                this.downDate = new DateTime(1, 1, 1, 0, 0, 0);
            }

            /// <summary>
            /// 租赁增加时间
            /// </summary>
            /// <param name="_dayCount">时间天数</param>
            public void Lease(int _dayCount)
            {
                // Extends from the current end while it has not passed, otherwise starts from now;
                // 5 days added to a lease ending in 2 days leaves 7 days.
                if (downDate.CompareTo(DateTime.Now) >= 0)
                {
                    downDate = downDate.AddDays(_dayCount);
                }
                else
                {
                    downDate = DateTime.Now.AddDays(_dayCount);
                }
            }

            /// <summary>
            /// 是否已经租赁
            /// </summary>
            public bool IsLeased
            {
                get
                {
                    // Leased means the current time lies between beginDate and downDate, both ends
                    // included; the isLeased int plays no part.
                    if (this.downDate.CompareTo(DateTime.Now) < 0 || beginDate.CompareTo(DateTime.Now) > 0)
                    {
                        return false;
                    }
                    return true;

                }

            }
            /// <summary>
            /// 更新状态
            /// </summary>
            public void ChargeState()
            {
                // Expired goods get downDate MinValue and isLeased 0; active ones are left
                // unchanged.
                if (this.downDate.CompareTo(DateTime.Now) < 0)
                {
                    this.downDate = DateTime.MinValue;
                    this.isLeased = 0;
                }
            }

            public int GetRemainDays()
            {
                int _result = 0;

                // TotalDays is truncated toward zero: 2.7 days gives 2, and half a day past the
                // end gives 0.
                _result = (int)(this.downDate - DateTime.Now).TotalDays;

                return _result;
            }



            public string ToString()
            {
                string result = string.Empty;

                // Fields are joined by '+' in the order Parse reads them; SaveGoodsData then joins
                // whole entries with '#'.
                result = this.isLeased.ToString() + "+" + this.level.ToString() + "+" + this.beginDate.ToString() + "+" +this.downDate.ToString();
                return result;
            }

            public void Parse(string _str)
            {
                // Expects at least four '+'-separated fields in ToString's order: flag, level,
                // begin date, end date.
                string[] temp = _str.Split(new char[] { '+' });

                this.isLeased = int.Parse(temp[0]);
                this.level = int.Parse(temp[1]);
                this.beginDate = DateTime.Parse(temp[2]);
                this.downDate = DateTime.Parse(temp[3]);
            }

        }

        //排行记录
        public class RankRecord
        {
            /// <summary>
            /// Ten rival ids; after a reset, block i holds a value from 10i to 10i+8.
            /// </summary>
            public int[] ids;
            /// <summary>
            /// When the ids were drawn; GetRandIDList redraws them after one full day, and
            /// LoadBestRankScore drops the saved score after two.
            /// </summary>
            public DateTime date;

            /// <summary>
            /// Three claim flags, 0 for unclaimed and 1 for claimed.
            /// </summary>
            public int[] isGetAward;
        }

    }
}
