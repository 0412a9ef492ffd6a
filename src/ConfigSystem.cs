/*
 * Holds the client's global state. CFG keeps process-wide flags, and PREF loads and saves some of
 * them through PlayerPrefs. SERVERDATA and USER each keep single shared instances: server-fed
 * lists and the signed-in user's profile. Plain data classes carry rows parsed from JSON with
 * SimpleJSON. Each service class parses a JSON array into one row per element, drops rows that
 * fail, and orders the rest with an in-place selection sort. CFG holds its declared defaults until
 * PREF.Init runs, so Init must come before any read of the values it loads.
 */
#region

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;

#endregion
// ReSharper disable once CheckNamespace

public static class CFG
{
    /// <summary>
    /// Static fields shared by every caller with no locking. Any script can read or change them at
    /// any time, and only the ones PREF.Init loads are restored from storage.
    /// </summary>
    public static bool isFacebookInitialized;
    public static bool isFacebookLogin;
    public static bool useSample;

    public static bool isDebugMode;
    public static bool isInvincible;

    public static bool isEnableGyroSensor;
    public static bool isEnableAccelSensor;

    /// <summary>
    /// These start true, so sound is on before PREF.Init runs. Init then replaces the BGM and SFX
    /// values with the stored ones, while vibrate and VR mode keep these defaults.
    /// </summary>
    public static bool isEnableBGM = true;
    public static bool isEnableSFX = true;
    public static bool isEnableVibrate = true;
    public static bool isEnableVRMode = true;

    /// <summary>
    /// Stays true unless PREF.Init finds the IsFirstRun key stored as a non-zero value.
    /// </summary>
    public static bool isFirstRun = true;

    public static bool isLadderFirstRun;
    public static bool isLottoryFirstRun;
    public static bool isRacingFirstRun;

    /// <summary>
    /// Language used until PREF.Init picks one from storage or from the device language.
    /// </summary>
    public static CountryLanguage WhereLanguage = CountryLanguage.Burmese;
}

/// <summary>
/// Maps CFG settings onto PlayerPrefs keys. Init copies stored values into CFG. Each setter writes
/// one key and calls PlayerPrefs.Save at once, so the value is written to disk right away instead
/// of waiting for application quit.
/// </summary>
public static class PREF
{
    /// <summary>
    /// These strings are the storage identity of each setting. Renaming one makes previously saved
    /// values unreachable, so they must stay exactly as spelled.
    /// </summary>
    public static readonly string IsFirstRun = "isFirstRun";
    public static readonly string IsEnableSFX = "isEnableSFX";
    public static readonly string IsEnableBGM = "isEnableBGM";
    public static readonly string WhereContury = "WhereContury";
    public static readonly string LastLoginId = "LastLoginId";
    public static readonly string isLadderFirstRun = "isLadderFirstRun";
    public static readonly string isLottoryFirstRun = "isLottoryFirstRun";
    public static readonly string isRacingFirstRun = "isRacingFirstRun";

    public static void Init()
    {
        // Stored ints act as booleans. IsFirstRun counts as first run while it is 0 or missing.
        // SFX and BGM default to 1, so a missing key means enabled.
        CFG.isFirstRun = PlayerPrefs.GetInt(IsFirstRun, 0) == 0;
        CFG.isEnableSFX = PlayerPrefs.GetInt(IsEnableSFX, 1) == 1;
        CFG.isEnableBGM = PlayerPrefs.GetInt(IsEnableBGM, 1) == 1;
        // GetInt without a default yields 0 for a missing key, so each game's first-run flag is
        // true until its key holds a non-zero value.
        CFG.isLadderFirstRun = PlayerPrefs.GetInt(isLadderFirstRun) == 0;
        CFG.isLottoryFirstRun = PlayerPrefs.GetInt(isLottoryFirstRun) == 0;
        CFG.isRacingFirstRun = PlayerPrefs.GetInt(isRacingFirstRun) == 0;

        // A stored choice wins over the device language. The stored int is cast straight to
        // CountryLanguage, so reordering the enum changes what already saved values mean.
        if (PlayerPrefs.HasKey(WhereContury))
        {
            CFG.WhereLanguage = (CountryLanguage) PlayerPrefs.GetInt(WhereContury, 1);
        }
        else
        {
            // With nothing stored, English and Korean devices get English and every other system
            // language gets Burmese. The result is not written back, so this choice is made again
            // on each Init until SetLanguage is called.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                case SystemLanguage.Korean:
                    CFG.WhereLanguage = CountryLanguage.English;
                    break;

                default:
                    CFG.WhereLanguage = CountryLanguage.Burmese;
                    break;
            }
        }
    }

    /// <summary>
    /// Updates the live flag and the stored 1 or 0 together, so CFG and PlayerPrefs agree after the
    /// call.
    /// </summary>
    public static void SetBGM(bool isEnable)
    {
        CFG.isEnableBGM = isEnable;
        PlayerPrefs.SetInt(IsEnableBGM, isEnable ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetSFX(bool isEnable)
    {
        CFG.isEnableSFX = isEnable;
        PlayerPrefs.SetInt(IsEnableSFX, isEnable ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only writes the stored value. CFG.WhereLanguage is left as it is and picks up the new
    /// language on the next PREF.Init.
    /// </summary>
    public static void SetLanguage(CountryLanguage lang)
    {
        PlayerPrefs.SetInt(WhereContury, (int) lang);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the id as a string; nothing in PREF reads this key back.
    /// </summary>
    public static void SetLastLoginId(string id)
    {
        PlayerPrefs.SetString(LastLoginId, id);
        PlayerPrefs.Save();
    }
}

public class noticeInfo
{
    public noticeInfo()
    {
    }

    public int index { get; set; }

    public string notice { get; set; }

    public int status { get; set; }
}

/// <summary>
/// One ladder-game round as built by SERVERDATA.URecordInfo.
/// </summary>
public class RecordInfo
{
    public RecordInfo()
    {
    }

    public int index { get; set; }

    public DateTime date { get; set; }

    public int turn { get; set; }

    /// <summary>
    /// Share of bets on the left side, from 0 to 1, or 0.5 when no bets were placed.
    /// </summary>
    public float batSituation { get; set; }

    /// <summary>
    /// The three result flags stay false when the round's result type is "none", so such a round
    /// reads as right, 4 lines, even.
    /// </summary>
    public bool isLeft { get; set; }

    public bool is3Line { get; set; }

    public bool isOdd { get; set; }

    public long result_time { get; set; }
}

/// <summary>
/// Row filled from one JSON object by Deserealize. The fields keep the JSON key names.
/// </summary>
public class Breakdown
{
    public int index;
    public string user_id;
    public int tag;
    public int money;
    public int status;
    public string call_date;

    public Breakdown()
    {
    }

    public void Deserealize(JSONNode text)
    {
        index = text["index"].AsInt;
        user_id = text["user_id"];
        tag = text["tag"].AsInt;
        money = text["money"].AsInt;
        status = text["status"].AsInt;
        call_date = text["call_date"];
    }

    /// <summary>
    /// Parses a JSON array into an array of the same length, keeps server order without sorting,
    /// and logs each element as it goes.
    /// </summary>
    public static Breakdown[] DeserealizeArray(string text)
    {
        JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;

        Breakdown[] result = new Breakdown[jsonArray.Count];
        for (int i = 0; i < jsonArray.Count; i++)
        {
            JSONNode o = jsonArray[i];
            Debug.Log(o);
            result[i] = new Breakdown();
            result[i].Deserealize(o);
        }

        return result;
    }
}

// # EDIT INFO
public class ChangeUserInfo
{
    public ChangeUserInfo()
    {
    }

    public string update_info { get; set; }

    public string user_id { get; set; }

    public string now_password { get; set; }

    public string new_password { get; set; }

    public string b_info { get; set; }

    public string hp_num { get; set; }
}

// # SCROLL NOTICE
public class ScrollNoticeInfo
{
    /// <summary>
    /// Number of times UScrollNotice.GetMessage has returned this notice; at 10 it leaves the
    /// queue.
    /// </summary>
    public int count;

    public ScrollNoticeInfo()
    {
    }

    public int index { get; set; }

    public string notice { get; set; }

    public int status { get; set; }

    /// <summary>
    /// Read with AsInt, so it holds whatever integer the date_time field carries.
    /// </summary>
    public int dateTime { get; set; }
}

// # Lotto BETTING INFO
public class LotteryBettingInfo
{
    public LotteryBettingInfo()
    {
    }

    /// <summary>
    /// 인덱스
    /// </summary>
    public int index { get; set; }
    /// <summary>
    /// 번호
    /// </summary>
    public string number { get; set; }
    /// <summary>
    /// 보유
    /// </summary>
    public int money { get; set; }
    /// <summary>
    /// Set by ULotteryBettingInfo. It holds the caller's status for the current game and "Close"
    /// for every other game.
    /// </summary>
    public string status { get; set; }
    /// <summary>
    /// 일자
    /// </summary>
    public DateTime date_time { get; set; }
}

public class RacingRecordInfo
{
    public RacingRecordInfo()
    {
    }

    public int index { get; set; }

    public DateTime date { get; set; }

    public int turn { get; set; }

    /// <summary>
    /// Encodes finishing places as decimal digits: hundreds for animal 0, tens for animal 1, units
    /// for animal 2, each digit being 1, 2 or 3. It is 0 when there is no result.
    /// </summary>
    public int rank { get; set; }

    /// <summary>
    /// Three bet shares in the order first, second, third. They sum to 1, or are all 0 when nobody
    /// bet.
    /// </summary>
    public float[] batSituation { get; set; }

    public long result_time { get; set; }
}

public class BetList
{
    public BetList()
    {
    }

    public int index { get; set; }

    /// <summary>
    /// 이전머니
    /// </summary>
    public int past_money { get; set; }
    /// <summary>
    /// 변경머니
    /// </summary>
    public int chage_money { get; set; }
    /// <summary>
    /// 현재머=머니
    /// </summary>
    public int current_money { get; set; }
    /// <summary>
    /// 내용
    /// </summary>
    public string etc { get; set; }
    /// <summary>
    /// 베팅금액인덱스
    /// </summary>
    public int betting_info { get; set; }
    /// <summary>
    /// 일시
    /// </summary>
    public DateTime datetime { get; set; }

    /// <summary>
    /// Maps server keys onto differently named fields: idx, before_money, add_money, money_now and
    /// batting_info feed index, past_money, chage_money, current_money and betting_info. There is
    /// no try block, so a bad datetime throws out of DeserealizeArray and no list is returned.
    /// </summary>
    public void Deserealize(JSONNode text)
    {
        index = text["idx"].AsInt;
        past_money = text["before_money"].AsInt;
        chage_money = text["add_money"].AsInt;
        current_money = text["money_now"].AsInt;
        etc = text["etc"];
        betting_info = text["batting_info"].AsInt;
        // ParseExact needs exactly one digit after the seconds' decimal point. A value with no
        // fraction or with two fraction digits throws FormatException.
        datetime = DateTime.ParseExact(text["datetime"], "yyyy-MM-dd HH:mm:ss.f", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Builds one entry per array element, then orders the entries by index, highest first.
    /// </summary>
    public static List<BetList> DeserealizeArray(string text)
    {
        JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;

        List<BetList> result = new List<BetList>();
        for (int i = 0; i < jsonArray.Count; i++)
        {
            JSONNode o = jsonArray[i];
            BetList info = new BetList();
            info.Deserealize(o);
            result.Add(info);
        }

        //SORT
        for (int i = 0; i < result.Count - 1; i++)
        {
            // Each pass picks the largest remaining index, so indexes 3, 7, 5 end as 7, 5, 3. The
            // work grows with the square of the list length.
            int min = i;
            for (int j = i + 1; j < result.Count; j++)
            {
                if (result[j].index > result[min].index)
                    min = j;
            }
            BetList swap = result[min];
            result[min] = result[i];
            result[i] = swap;
        }
        return result;
    }
}

/// <summary>
/// Process-wide store of server data. Each model is created once at type initialization and its
/// getter always returns that same instance, so every screen reads and changes the same lists.
/// </summary>
public static class SERVERDATA
{
    /// <summary>
    /// Assigned outside this class and read by LadderTimer to show the date next to the round
    /// number.
    /// </summary>
    public static DateTime ServerTime;

    #region MODEL
    private static UNoticeInfo _Notice = new UNoticeInfo();

    private static URecordInfo _Record = new URecordInfo();
    private static UScrollNotice _ScrollNotice = new UScrollNotice();
    private static ULotteryBettingInfo _LotteryBetting = new ULotteryBettingInfo();
    private static URacingRecordInfo _RacingRecord = new URacingRecordInfo();

    public static UNoticeInfo Notice
    {
        get { return _Notice; }
    }

    public static URecordInfo Record
    {
        get { return _Record; }
    }

    public static UScrollNotice ScrollNotice
    {
        get { return _ScrollNotice; }
    }

    public static ULotteryBettingInfo LotteryBetting
    {
        get { return _LotteryBetting; }
    }

    public static URacingRecordInfo RacingRecord
    {
        get { return _RacingRecord; }
    }
    #endregion

    #region SERVICE
    public class UNoticeInfo
    {
        public List<noticeInfo> list;

        /// <summary>
        /// Stores the caller's list object itself, so later changes made through either reference
        /// are seen by both.
        /// </summary>
        public void Init(List<noticeInfo> nlist)
        {
            list = nlist;
        }

        /// <summary>
        /// 메시지 파싱
        /// </summary>
        public void Deserealize(string text)
        {
            // Builds a fresh list on every call, replacing the old one, and drops entries whose
            // notice is null or empty. On any exception the list becomes null, so callers must
            // check for null before using it.
            try
            {
                // # 파싱
                SimpleJSON.JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;
                list = new List<noticeInfo>();
                foreach (JSONNode node in jsonArray)
                {
                    int index = node["idx"].AsInt;
                    JSONNode notice = node["notice"];
                    int status = node["status"].AsInt;

                    if (!string.IsNullOrEmpty(notice))
                    {
                        var info = new noticeInfo();
                        info.index = index;
                        info.notice = notice;
                        info.status = status;
                        list.Add(info);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                list = null;
            }
        }
    }

    /// <summary>
    /// Ladder round history. DeserealizeList appends parsed rounds to the existing list and
    /// re-sorts the whole list by turn. Init empties it, so call Init first when a fresh history is
    /// wanted.
    /// </summary>
    public class URecordInfo
    {
        public List<RecordInfo> list = new List<RecordInfo>();

        public void Init()
        {
            list = new List<RecordInfo>();
        }

        /// <summary>
        /// Returns null instead of throwing when any field fails, such as an unparsable date_time,
        /// and DeserealizeList then skips that round.
        /// </summary>
        private RecordInfo Deserealize(JSONNode n)
        {
            RecordInfo info = null;
            try
            {
                info = new RecordInfo();
                info.index = n["id"].AsInt;
                // DateTime.Parse follows the current culture, so the day and month order in
                // date_time is read according to the device settings.
                info.date = DateTime.Parse(n["date_time"]);
                info.turn = n["today_number"].AsInt;
                info.batSituation = GetBatSituation(n["batting_left_count"].AsInt, n["batting_right_count"].AsInt);
                string type = n["result"]["type"];
                if (!type.Equals("none"))
                {
                    info.isLeft = (n["result"]["start"].AsInt == 0); // 0 < left, 1 < right
                    info.is3Line = (n["result"]["line"].AsInt == 3); // 3 < 3 line , 4 < 4 line
                    info.isOdd = (n["result"]["end"].AsInt == 0); // 0 < odd, 1 < even
                }
                info.result_time = n["result_time"].AsLong;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                info = null;
            }

            return info;

        }

        public void DeserealizeList(string text)
        {
            JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;

            foreach (JSONNode n in jsonArray)
            {
                // Each element is turned back into JSON text and parsed again through the public
                // DeserealizeOne, which also accepts a single round on its own.
                var info = DeserealizeOne(n.ToString());
                if (info != null)
                    list.Add(info);
            }

            //SORT
            for (int i = 0; i < list.Count - 1; i++)
            {
                int min = i;
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[j].turn < list[min].turn)
                        min = j;
                }
                RecordInfo swap = list[min];
                list[min] = list[i];
                list[i] = swap;
            }
        }

        public RecordInfo DeserealizeOne(string text)
        {

            JSONNode n = SimpleJSON.JSON.Parse(text);
            return Deserealize(n);
        }

        /// <summary>
        /// Returns the first count's share of the total: 3 and 1 give 0.75. When both counts are
        /// zero it returns 0.5 instead of dividing by zero.
        /// </summary>
        private float GetBatSituation(int odd, int even)
        {
            float total = odd + even;
            if (total == 0)
                return 0.5f;

            return odd / total;
        }

        public void Add(RecordInfo info)
        {
            list.Add(info);
        }
    }

    /// <summary>
    /// Ticker queue. Deserealize adds notices, and GetMessage cycles through them one per call,
    /// dropping each notice after it has been shown 10 times.
    /// </summary>
    public class UScrollNotice
    {
        public List<ScrollNoticeInfo> list = new List<ScrollNoticeInfo>();
        private int pos = 0;

        /// <summary>
        /// Appends to the existing queue instead of replacing it. Empty notices are skipped. On a
        /// parse failure the queue is emptied, so the ticker asks again.
        /// </summary>
        public void Deserealize(string text)
        {
            try
            {
                // # 파싱
                SimpleJSON.JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;
                foreach (JSONNode node in jsonArray)
                {
                    int index = node["idx"].AsInt;
                    JSONNode notice = node["notice"];
                    int status = node["status"].AsInt;
                    int dateTime = node["date_time"].AsInt;
                    if (!string.IsNullOrEmpty(notice))
                    {
                        var info = new ScrollNoticeInfo();
                        info.index = index;
                        info.notice = notice;
                        info.status = status;
                        info.dateTime = dateTime;
                        list.Add(info);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                list = new List<ScrollNoticeInfo>();
                pos = 0;
            }
        }

        /// <summary>
        /// Returns the notice at pos and advances. On the notice's 10th showing it is removed
        /// instead, and the next notice slides into pos. With fresh A and B, calls give A, B, A, B
        /// and so on. The 10th A is removed with pos staying 0, so the next call gives B. An empty
        /// queue returns string.Empty.
        /// </summary>
        public string GetMessage()
        {
            string notice = string.Empty;

            if (list.Count > 0)
            {
                notice = list[pos].notice;
                list[pos].count++;

                if (list[pos].count >= 10)
                    list.RemoveAt(pos);
                else
                    pos++;
                // Wraps to the start when pos passes the end, including after a removal at the
                // last slot or when the list becomes empty.
                if (pos >= list.Count)
                    pos = 0;
            }

            return notice;
        }
    }

    /// <summary>
    /// The user's lottery bets. As with the record lists, DeserealizeList appends and then re-sorts
    /// everything, and Init empties the list.
    /// </summary>
    public class ULotteryBettingInfo
    {
        public List<LotteryBettingInfo> list = new List<LotteryBettingInfo>();

        public void Init()
        {
            list = new List<LotteryBettingInfo>();
        }

        /// <summary>
        /// index comes from the row's game_id, and status takes the caller's status only when that
        /// game_id equals the argument. Any parse failure returns null and the bet is skipped. That
        /// includes a date_time without exactly one fraction digit.
        /// </summary>
        private LotteryBettingInfo Deserealize(JSONNode n, int game_id, string status)
        {
            LotteryBettingInfo info = null;
            try
            {
                info = new LotteryBettingInfo();
                info.index = n["game_id"].AsInt;
                info.number = n["batting_number"];
                info.money = n["batting_money"].AsInt;
                info.date_time = DateTime.ParseExact(n["date_time"], "yyyy-MM-dd HH:mm:ss.f", System.Globalization.CultureInfo.InvariantCulture);
                info.status = (info.index == game_id ? status : "Close");
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                info = null;
            }

            return info;
        }

        public void DeserealizeList(string text, int game_id, string status)
        {
            JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;

            foreach (JSONNode n in jsonArray)
            {
                var info = DeserealizeOne(n.ToString(), game_id, status);
                if (info != null)
                    list.Add(info);
            }

            // Selection sort ascending by index, over old and new rows together.
            for (int i = 0; i < list.Count - 1; i++)
            {
                int min = i;
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[j].index < list[min].index)
                        min = j;
                }
                LotteryBettingInfo swap = list[min];
                list[min] = list[i];
                list[i] = swap;
            }
        }

        public LotteryBettingInfo DeserealizeOne(string text, int game_id, string status)
        {

            JSONNode n = SimpleJSON.JSON.Parse(text);
            return Deserealize(n, game_id, status);
        }

        public void Add(LotteryBettingInfo info)
        {
            list.Add(info);
        }
    }

    /// <summary>
    /// Racing round history, appended and sorted by turn the same way as URecordInfo.
    /// </summary>
    public class URacingRecordInfo
    {
        public List<RacingRecordInfo> list = new List<RacingRecordInfo>();

        public void Init()
        {
            list = new List<RacingRecordInfo>();
        }

        private RacingRecordInfo Deserealize(JSONNode n)
        {
            RacingRecordInfo info = null;
            try
            {
                info = new RacingRecordInfo();
                info.index = n["id"].AsInt;
                info.date = DateTime.Parse(n["date_time"]);
                info.turn = n["today_number"].AsInt;
                info.batSituation = GetBatSituation(n["batting_first_count"].AsInt, n["batting_second_count"].AsInt, n["batting_third_count"].AsInt);

                string type = n["result"]["type"];
                // rank stays 0 when the result type is "none" or when start is not 0.
                if (!type.Equals("none"))
                {
                    info.rank = 0;
                    if (n["result"]["start"].AsInt == 0)
                    {
                        // Each place number is multiplied by the finishing animal's column value.
                        // With first 2, second 0 and third 1, the sum is 1 + 2*100 + 3*10 = 231:
                        // animal 0 came second, animal 1 third and animal 2 first.
                        info.rank += animalPow(n["result"]["first"].AsInt);
                        info.rank += 2 * animalPow(n["result"]["second"].AsInt);
                        info.rank += 3 * animalPow(n["result"]["third"].AsInt);
                    }
                }
                info.result_time = n["result_time"].AsLong;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                info = null;
            }

            return info;

        }

        /// <summary>
        /// Column value for an animal id: 0 gives 100, 1 gives 10 and 2 gives 1. Any other id adds
        /// nothing to rank.
        /// </summary>
        private int animalPow(int who)
        {
            switch (who)
            {
                case 0:
                    return 100;
                case 1:
                    return 10;
                case 2:
                    return 1;
                default:
                    return 0;
            }
        }

        public void DeserealizeList(string text)
        {
            JSONArray jsonArray = SimpleJSON.JSON.Parse(text).AsArray;

            foreach (JSONNode n in jsonArray)
            {
                var info = DeserealizeOne(n.ToString());
                if (info != null)
                    list.Add(info);
            }

            //SORT
            for (int i = 0; i < list.Count - 1; i++)
            {
                int min = i;
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[j].turn < list[min].turn)
                        min = j;
                }
                RacingRecordInfo swap = list[min];
                list[min] = list[i];
                list[i] = swap;
            }
        }

        public RacingRecordInfo DeserealizeOne(string text)
        {

            JSONNode n = SimpleJSON.JSON.Parse(text);
            return Deserealize(n);
        }

        /// <summary>
        /// Returns each count's share of the total: 2, 1, 1 give 0.5, 0.25, 0.25. When all counts
        /// are zero every share is 0, unlike the ladder version, which returns 0.5.
        /// </summary>
        private float[] GetBatSituation(int first, int second, int third)
        {
            float[] set = new float[3];

            float total = first + second + third;
            if (total == 0)
            {
                for (int i = 0; i < set.Length; i++)
                {
                    set[i] = 0;
                }

                return set;
            }

            set[0] = first / total;
            set[1] = second / total;
            set[2] = third / total;
            return set;
        }

        public void Add(RacingRecordInfo info)
        {
            list.Add(info);
        }
    }
    #endregion
}

/// <summary>
/// Holds the signed-in user's profile as one shared instance; the getter always returns the same
/// object.
/// </summary>
public static class USER
{
    private static UserInfo _MyInfo = new UserInfo();

    public static UserInfo MyInfo
    {
        get { return _MyInfo; }
    }

    public class UserInfo
    {
        public string email = string.Empty;
        public string phone = string.Empty;
        public string name = string.Empty;
        public string loginId = string.Empty;
        public string loginPw = string.Empty;
        public string manager_code = string.Empty;
        public string b_info = string.Empty;

        /// <summary>
        /// A new instance starts with 10000000, but Init sets money to 0.
        /// </summary>
        public long money = 10000000;
        public int batting_num = 0;
        public int winning_num = 0;
        public int point = 0;
        public int rank = 0;
        public int win_record = 0;
        public int now_win_cnt = 0;
        public int last_status = 0;
        public string last_update;

        public int racing_batting_num = 0;
        public int racing_winning_num = 0;
        public int racing_point = 0;
        public int racing_rank = 0;
        public int racing_win_record = 0;
        public int racing_now_win_cnt = 0;
        public int racing_last_status = 0;
        public string racing_last_update;


        /// <summary>
        /// Clears the profile and both rank sets back to empty strings and zeros. manager_code and
        /// b_info keep their values.
        /// </summary>
        public void Init()
        {
            email = string.Empty;
            phone = string.Empty;
            name = string.Empty;
            loginId = string.Empty;
            loginPw = string.Empty;
            money = 0;
            batting_num = 0;
            winning_num = 0;
            point = 0;
            rank = 0;
            win_record = 0;
            now_win_cnt = 0;
            last_status = 0;
            last_update = string.Empty;
            racing_batting_num = 0;
            racing_winning_num = 0;
            racing_point = 0;
            racing_rank = 0;
            racing_win_record = 0;
            racing_now_win_cnt = 0;
            racing_last_status = 0;
            racing_last_update = string.Empty;
        }

        /// <summary>
        /// Fills the profile from one JSON object. Returns false if anything throws, and fields
        /// assigned before the failure keep their new values.
        /// </summary>
        public bool Deserealize(string text)
        {
            try
            {
                // Every literal null outside a string becomes an empty string before parsing, so
                // null fields come out as "" instead of null.
                JSONNode n = SimpleJSON.JSON.Parse(Regex.Replace(text, "\"(?:[^\"\\\\]|\\\\.)*\"|\\bnull\\b", m => m.Value == "null" ? "\"\"" : m.Value));
                loginId = n["user_id"];
                manager_code = "AAAAA";
                b_info = n["b_info"];
                money = n["money"].AsLong;
                phone = n["phone_nm"];
                name = n["nick_name"];
                email = n["email"];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the ladder ranking fields. Errors are only logged, so a failure can leave some
        /// fields updated and the rest unchanged without the caller knowing.
        /// </summary>
        public void DeserealizeRank(string text)
        {
            try
            {
                JSONNode n = SimpleJSON.JSON.Parse(text);
                batting_num = n["batting_num"].AsInt;
                winning_num = n["winning_num"].AsInt;
                point = n["point"].AsInt;
                rank = n["rank"].AsInt;
                win_record = n["win_record"].AsInt;
                now_win_cnt = n["now_win_cnt"].AsInt;
                last_status = n["last_status"].AsInt;
                last_update = n["last_update"];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }

        /// <summary>
        /// Reads the same JSON keys as DeserealizeRank into the racing_ fields, so the method the
        /// caller picks decides which game the response is stored for.
        /// </summary>
        public void DeserealizeRacingRank(string text)
        {
            try
            {
                JSONNode n = SimpleJSON.JSON.Parse(text);
                racing_batting_num = n["batting_num"].AsInt;
                racing_winning_num = n["winning_num"].AsInt;
                racing_point = n["point"].AsInt;
                racing_rank = n["rank"].AsInt;
                racing_win_record = n["win_record"].AsInt;
                racing_now_win_cnt = n["now_win_cnt"].AsInt;
                racing_last_status = n["last_status"].AsInt;
                racing_last_update = n["last_update"];
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }
}
