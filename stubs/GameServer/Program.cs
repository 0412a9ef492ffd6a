// Stand-in for the game's REST server: every URL that the client names, with accounts, rounds,
// bets and payouts kept in memory. Rounds come from the clock and each result is fixed by its id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using delme;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

GameServer.Build(args).Run();

public static class GameServer
{
    static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
    {
        ["LadderSeconds"] = "120",
        ["RaceSeconds"] = "120",
        ["LotterySeconds"] = "300",
        ["LotteryClosed"] = "false",
        ["LatestVersion"] = "9",
        ["UpdateUrl"] = "http://game-rest.example/download",
        ["MaintenanceStatus"] = "0",
        ["MaintenanceMessage"] = "The server is under maintenance.",
        ["Notices:0"] = "Welcome! Good luck in today's rounds.",
        ["ScrollNotices:0"] = "A ladder round starts every two minutes.",
        ["ScrollNotices:1"] = "Pick two digits in the lottery and win 100 times your stake.",
        ["BankInfo"] = "Bank: Example Bank, account 000-000-000",
        ["StartMoney"] = "100000",
        ["ManagerCodes"] = "",
    };

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Configuration.Sources.Insert(0, new Microsoft.Extensions.Configuration.Memory.MemoryConfigurationSource { InitialData = Defaults });
        WebApplication app = builder.Build();
        State state = new State(app.Configuration);

        Map(app, state, "Game/check_up/get_data", false, (s, body) => new JsonObject
        {
            ["datetime"] = State.Format(s.LocalNow()), ["message"] = s.Setting("MaintenanceMessage"), ["status"] = s.Number("MaintenanceStatus"),
        });
        Map(app, state, "Game/version/last_version", false, (s, body) => new JsonObject
        {
            ["version"] = s.Number("LatestVersion"), ["url"] = s.Setting("UpdateUrl"), ["index"] = 1, ["datetime"] = State.Format(s.LocalNow()),
        });
        Map(app, state, "Adm/event/get_valid_notice", false, (s, body) => new JsonArray(s.List("Notices").Select((n, i) => (JsonNode)new JsonObject
        {
            ["idx"] = i + 1, ["notice"] = n, ["status"] = 0,
        }).ToArray()));
        Map(app, state, "Game/scroll_notice/get_notice", false, (s, body) => new JsonArray(s.List("ScrollNotices").Select((n, i) => (JsonNode)new JsonObject
        {
            ["idx"] = i + 1, ["notice"] = n, ["status"] = 0, ["date_time"] = State.Format(s.LocalNow()),
        }).ToArray()));
        Map(app, state, "Game/help/bank_info", false, (s, body) => s.Setting("BankInfo"));

        Map(app, state, "Game/user/signup", true, (s, body) => s.SignUp(body));
        Map(app, state, "Game/user/login", true, (s, body) => s.Login(body));
        Map(app, state, "Game/info/myinfo", true, (s, body) => s.Account(State.Text(body, "user_id")).Row());
        Map(app, state, "Game/user/update_info", true, (s, body) => s.UpdateInfo(body));
        Map(app, state, "Game/event/in_call_money", true, (s, body) => s.CallMoney(body, 0));
        Map(app, state, "Game/event/out_call_money", true, (s, body) => s.CallMoney(body, 1));
        Map(app, state, "Game/event/in_out_list", true, (s, body) => s.InOutList(body));
        Map(app, state, "Game/user_info/get_user_money_log", false, (s, body) => s.MoneyLog(body));

        Map(app, state, "sadari/game/time", false, (s, body) => State.Format(s.LocalNow()));
        Map(app, state, "sadari/game/sec_time", false, (s, body) => State.Now().ToString(CultureInfo.InvariantCulture));
        foreach (RoundGame game in new[] { state.Ladder, state.Race })
        {
            string root = game.Path;
            Map(app, state, root + "get_ing_game", false, (s, body) => s.Row(game, game.Running(State.Now())));
            Map(app, state, root + "get_last_result", false, (s, body) => s.Row(game, game.Last(State.Now())));
            Map(app, state, root + "get_game_result", false, (s, body) => s.GameResult(game, body));
            Map(app, state, root + "set_user_batting", true, (s, body) => s.Bet(game, body));
            Map(app, state, root + "get_batting_info", false, (s, body) => s.BetInfo(game, body));
            Map(app, state, root + "get_user_rank_info", false, (s, body) => s.Rank(game, State.Text(body, "user_id")));
        }

        app.MapGet("2DGame/info/get_stock", () => Answer(state, null, false, (s, body) => s.Stock()));
        Map(app, state, "2DGame/play/user_batting", true, (s, body) => s.LotteryBet(body));
        Map(app, state, "2DGame/info/get_batting_data", false, (s, body) => s.LotteryPicks(body));
        Map(app, state, "2DGame/info/result", false, (s, body) => s.LotteryResults(body));
        return app;
    }

    // A POST route: the body is read (and decrypted where the client encrypts it), the answer is
    // written as JSON or text (and encrypted likewise). Bad input answers 400.
    static void Map(WebApplication app, State state, string path, bool encrypted, Func<State, JsonNode, object> handler)
    {
        app.MapPost(path, async (HttpRequest request) =>
        {
            string text = await new StreamReader(request.Body).ReadToEndAsync();
            return Answer(state, text, encrypted, handler);
        });
    }

    static IResult Answer(State state, string text, bool encrypted, Func<State, JsonNode, object> handler)
    {
        try
        {
            JsonNode body = null;
            if (!string.IsNullOrWhiteSpace(text))
                body = JsonNode.Parse(encrypted ? AesBase64Wrapper.decrypt(text) : text);
            object answer;
            lock (state)
            {
                state.Settle();
                answer = handler(state, body);
            }
            if (answer is IResult)
                return (IResult)answer;
            string written = answer is JsonNode ? ((JsonNode)answer).ToJsonString() : (string)answer;
            if (encrypted && answer is JsonNode)
                written = AesBase64Wrapper.encrypt(written);
            return Results.Text(written, "text/plain");
        }
        catch (Exception e)
        {
            return Results.BadRequest(e.Message);
        }
    }
}

public class Account
{
    public string Id;
    public string Password;
    public string Nick = string.Empty;
    public string Phone = string.Empty;
    public string Email = string.Empty;
    public string BInfo = string.Empty;
    public bool Registered;
    public long Money;

    public JsonObject Row()
    {
        return new JsonObject { ["user_id"] = Id, ["nick_name"] = Nick, ["phone_nm"] = Phone, ["email"] = Email, ["b_info"] = BInfo, ["money"] = Money };
    }
}

public class Bet
{
    public int Id;
    public string User;
    public long RoundEnd;
    public string Choice;
    public long Money;
    public DateTime Placed;
    public bool Settled;
    public bool Won;
}

// A game whose rounds end at each multiple of its length; the round's id is its end over its length.
public class RoundGame
{
    public string Path;
    public int Seconds;
    public int Choices;
    public List<Bet> Bets = new List<Bet>();

    public long Running(long now) { return (now / Seconds + 1) * Seconds; }
    public long Last(long now) { return now / Seconds * Seconds; }

    public Random Seeded(long end)
    {
        return new Random(unchecked((int)(end / Seconds * 7919 + Path.Length)));
    }

    // The ladder: start side, rung count and the odd (0) or even (1) end that they lead to. The
    // race: the animals' orders in finishing place.
    public JsonObject Result(long end)
    {
        Random r = Seeded(end);
        if (Choices == 2)
        {
            int start = r.Next(2);
            int line = 3 + r.Next(2);
            return new JsonObject { ["type"] = "ladder", ["start"] = start, ["line"] = line, ["end"] = (start + line) % 2 };
        }
        int[] order = new[] { 0, 1, 2 }.OrderBy(x => r.Next()).ToArray();
        return new JsonObject { ["type"] = "race", ["start"] = 0, ["first"] = order[0], ["second"] = order[1], ["third"] = order[2] };
    }

    public string Winner(long end)
    {
        JsonObject result = Result(end);
        return (Choices == 2 ? result["end"] : result["first"]).ToString();
    }
}

public class State
{
    IConfiguration m_config;
    TimeZoneInfo m_zone;
    Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
    List<JsonObject> m_moneyLog = new List<JsonObject>();
    List<JsonObject> m_inOut = new List<JsonObject>();
    List<Bet> m_picks = new List<Bet>();
    int m_nextId = 1;

    public RoundGame Ladder;
    public RoundGame Race;
    public int LotterySeconds;

    public State(IConfiguration config)
    {
        m_config = config;
        // The server's day: UtcOffset hours from UTC, or the machine's zone.
        m_zone = Setting("UtcOffset").Length > 0 ? TimeZoneInfo.CreateCustomTimeZone("UtcOffset", TimeSpan.FromHours(Number("UtcOffset")), "UtcOffset", "UtcOffset") : TimeZoneInfo.Local;
        Ladder = new RoundGame { Path = "sadari/game/", Seconds = (int)Number("LadderSeconds"), Choices = 2 };
        Race = new RoundGame { Path = "race/game/", Seconds = (int)Number("RaceSeconds"), Choices = 3 };
        LotterySeconds = (int)Number("LotterySeconds");
    }

    public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    public DateTime LocalNow() { return TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, m_zone).DateTime; }
    public static string Format(DateTime time) { return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
    static string FormatTenths(DateTime time) { return time.ToString("yyyy-MM-dd HH:mm:ss.f", CultureInfo.InvariantCulture); }
    DateTime Local(long unix) { return TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(unix), m_zone).DateTime; }
    long Unix(DateTime local) { return new DateTimeOffset(local, m_zone.GetUtcOffset(local)).ToUnixTimeSeconds(); }

    public string Setting(string key) { return m_config[key] ?? string.Empty; }
    public long Number(string key) { return long.Parse(Setting(key), CultureInfo.InvariantCulture); }
    public IEnumerable<string> List(string key) { return m_config.GetSection(key).GetChildren().Select(c => c.Value).Where(v => !string.IsNullOrEmpty(v)); }

    // The client sends numbers bare or quoted.
    public static string Text(JsonNode body, string key)
    {
        JsonNode node = body?[key];
        if (node == null)
            throw new FormatException(key + " missing");
        return node.ToString();
    }

    public static long Long(JsonNode body, string key)
    {
        return long.Parse(Text(body, key), CultureInfo.InvariantCulture);
    }

    public Account Account(string id)
    {
        Account account;
        if (!m_accounts.TryGetValue(id, out account))
        {
            account = new Account { Id = id, Money = Number("StartMoney") };
            m_accounts[id] = account;
        }
        return account;
    }

    void Pay(Account account, long amount, string etc, int betId)
    {
        m_moneyLog.Add(new JsonObject
        {
            ["user_id"] = account.Id, ["idx"] = m_moneyLog.Count + 1, ["before_money"] = account.Money, ["add_money"] = amount,
            ["money_now"] = account.Money + amount, ["etc"] = etc, ["batting_info"] = betId, ["datetime"] = FormatTenths(LocalNow()),
        });
        account.Money += amount;
    }

    // Pays the winning bets of every round that has ended.
    public void Settle()
    {
        long now = Now();
        foreach (RoundGame game in new[] { Ladder, Race })
        {
            foreach (Bet bet in game.Bets.Where(b => !b.Settled && b.RoundEnd <= now))
            {
                bet.Settled = true;
                bet.Won = game.Winner(bet.RoundEnd) == bet.Choice;
                if (bet.Won)
                    Pay(Account(bet.User), bet.Money * game.Choices, game.Path + "win", bet.Id);
            }
        }
        foreach (Bet pick in m_picks.Where(b => !b.Settled && b.RoundEnd <= now))
        {
            pick.Settled = true;
            pick.Won = Stock(pick.RoundEnd)[2] == pick.Choice;
            if (pick.Won)
                Pay(Account(pick.User), pick.Money * 100, "2DGame/win", pick.Id);
        }
    }

    public string SignUp(JsonNode body)
    {
        string id = Text(body, "user_id");
        string password = Text(body, "password");
        if (id.Length == 0 || password.Length == 0)
            return "125";
        Account old;
        if (m_accounts.TryGetValue(id, out old) && old.Registered)
            return "121";
        string nick = Text(body, "nick_name");
        string phone = Text(body, "phone_nm");
        if (m_accounts.Values.Any(a => a.Registered && a.Nick == nick))
            return "122";
        if (m_accounts.Values.Any(a => a.Registered && a.Phone == phone))
            return "123";
        string[] codes = Setting("ManagerCodes").Split(',', StringSplitOptions.RemoveEmptyEntries);
        if (codes.Length > 0 && !codes.Contains(Text(body, "manager_code")))
            return "124";
        m_accounts[id] = new Account
        {
            Id = id, Password = password, Nick = nick, Phone = phone, Email = Text(body, "email"), BInfo = Text(body, "b_info"),
            Registered = true, Money = Number("StartMoney"),
        };
        return "100";
    }

    public object Login(JsonNode body)
    {
        Account account;
        if (!m_accounts.TryGetValue(Text(body, "user_id"), out account) || !account.Registered || account.Password != Text(body, "password"))
            return Results.StatusCode(401);
        return account.Row();
    }

    public string UpdateInfo(JsonNode body)
    {
        Account account = Account(Text(body, "user_id"));
        string phone = Text(body, "hp_num");
        if (phone.Length > 0 && m_accounts.Values.Any(a => a != account && a.Phone == phone))
            return "123";
        string newPassword = Text(body, "new_password");
        if (newPassword.Length > 0 && account.Password == Text(body, "now_password"))
            account.Password = newPassword;
        if (Text(body, "b_info").Length > 0)
            account.BInfo = Text(body, "b_info");
        if (phone.Length > 0)
            account.Phone = phone;
        return "100";
    }

    // Tag 0 is a deposit request, 1 a withdrawal, which takes the money at once.
    public object CallMoney(JsonNode body, int tag)
    {
        Account account = Account(Text(body, "user_id"));
        long money = Long(body, "money");
        if (money <= 0 || (tag == 1 && account.Money < money))
            return Results.BadRequest();
        int index = m_inOut.Count + 1;
        if (tag == 1)
            Pay(account, -money, "withdraw", index);
        m_inOut.Add(new JsonObject
        {
            ["index"] = index, ["user_id"] = account.Id, ["tag"] = tag, ["money"] = money, ["status"] = 0, ["call_date"] = Format(LocalNow()),
        });
        return "100";
    }

    static JsonArray Page(IEnumerable<JsonObject> rows, JsonNode body)
    {
        int offset = (int)Long(body, "offset");
        return new JsonArray(rows.Reverse().Skip(offset).Take(20).Select(r => r.DeepClone()).ToArray());
    }

    public JsonArray InOutList(JsonNode body)
    {
        string id = Text(body, "user_id");
        return Page(m_inOut.Where(r => r["user_id"].ToString() == id), body);
    }

    public JsonArray MoneyLog(JsonNode body)
    {
        string id = Text(body, "user_id");
        return Page(m_moneyLog.Where(r => r["user_id"].ToString() == id), body);
    }

    public JsonObject Row(RoundGame game, long end)
    {
        List<Bet> bets = game.Bets.Where(b => b.RoundEnd == end).ToList();
        long midnight = Unix(Local(end - game.Seconds).Date);
        JsonObject row = new JsonObject
        {
            ["id"] = end / game.Seconds, ["date_time"] = Format(Local(end - game.Seconds)), ["today_number"] = (end - midnight) / game.Seconds,
        };
        string[] counts = game.Choices == 2 ? new[] { "batting_left_count", "batting_right_count" } : new[] { "batting_first_count", "batting_second_count", "batting_third_count" };
        for (int i = 0; i < counts.Length; i++)
            row[counts[i]] = bets.Count(b => b.Choice == i.ToString());
        row["result"] = end <= Now() ? game.Result(end) : new JsonObject { ["type"] = "none" };
        row["result_time"] = end;
        return row;
    }

    // That date's finished rounds, newest first, 20 from offset.
    public JsonArray GameResult(RoundGame game, JsonNode body)
    {
        DateTime date = DateTime.ParseExact(Text(body, "date"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        int offset = (int)Long(body, "offset");
        long first = Unix(date);
        long end = Math.Min(game.Last(Now()), game.Last(Unix(date.AddDays(1)) - 1)) - (long)offset * game.Seconds;
        JsonArray rows = new JsonArray();
        for (int i = 0; i < 20 && end - game.Seconds >= first; i++, end -= game.Seconds)
            rows.Add(Row(game, end));
        return rows;
    }

    public object Bet(RoundGame game, JsonNode body)
    {
        Account account = Account(Text(body, "user_id"));
        long end = Long(body, "game_id");
        long money = Long(body, "batting_money");
        string choice = Long(body, "batting_result").ToString();
        long now = Now();
        if (end != game.Running(now) || end - now < 30 || money <= 0 || int.Parse(choice) >= game.Choices
            || game.Bets.Any(b => b.User == account.Id && b.RoundEnd == end && b.Choice == choice) || account.Money < money)
            return Results.BadRequest();
        Bet bet = new Bet { Id = m_nextId++, User = account.Id, RoundEnd = end, Choice = choice, Money = money, Placed = LocalNow() };
        game.Bets.Add(bet);
        Pay(account, -money, game.Path + "bet", bet.Id);
        return new JsonObject { ["id"] = bet.Id };
    }

    public JsonObject BetInfo(RoundGame game, JsonNode body)
    {
        string id = Text(body, "user_id");
        long end = Long(body, "game_id");
        Bet bet = game.Bets.LastOrDefault(b => b.User == id && b.RoundEnd == end);
        if (bet == null)
            return new JsonObject { ["id"] = -100 };
        return new JsonObject { ["id"] = bet.Id, ["game_id"] = end, ["batting_money"] = bet.Money, ["batting_result"] = int.Parse(bet.Choice) };
    }

    // Points are what the player's settled bets won less what they cost; rank orders players by it.
    public JsonObject Rank(RoundGame game, string id)
    {
        Func<string, long> points = user => game.Bets.Where(b => b.User == user && b.Settled).Sum(b => b.Won ? b.Money * (game.Choices - 1) : -b.Money);
        List<Bet> mine = game.Bets.Where(b => b.User == id && b.Settled).ToList();
        int best = 0, streak = 0;
        foreach (Bet bet in mine)
        {
            streak = bet.Won ? streak + 1 : 0;
            best = Math.Max(best, streak);
        }
        long point = points(id);
        return new JsonObject
        {
            ["batting_num"] = mine.Count, ["winning_num"] = mine.Count(b => b.Won), ["point"] = point,
            ["rank"] = game.Bets.Select(b => b.User).Distinct().Count(u => u != id && points(u) > point) + 1,
            ["win_record"] = best, ["now_win_cnt"] = streak, ["last_status"] = mine.Count > 0 && mine[mine.Count - 1].Won ? 1 : 0,
            ["last_update"] = mine.Count > 0 ? Format(mine[mine.Count - 1].Placed) : string.Empty,
        };
    }

    // A finished lottery round's set, value and number: the set's last digit, then the value's
    // digit before the point.
    string[] Stock(long end)
    {
        Random r = new Random(unchecked((int)(end / LotterySeconds * 7919)));
        string set = (1000 + r.Next(100000) / 100.0).ToString("N2", CultureInfo.InvariantCulture);
        string value = (10000 + r.Next(9000000) / 100.0).ToString("N2", CultureInfo.InvariantCulture);
        return new[] { set, value, set.Substring(set.Length - 1) + value.Substring(value.Length - 4, 1) };
    }

    long LotteryEnd(long now) { return (now / LotterySeconds + 1) * LotterySeconds; }
    bool LotteryOpen(long now) { return !bool.Parse(Setting("LotteryClosed")) && LotteryEnd(now) - now >= 30; }

    public JsonObject Stock()
    {
        long now = Now();
        long end = LotteryEnd(now);
        string[] last = Stock(end - LotterySeconds);
        bool closedBySetting = bool.Parse(Setting("LotteryClosed"));
        return new JsonObject
        {
            ["set"] = closedBySetting ? "--" : last[0], ["value"] = closedBySetting ? "--" : last[1], ["status"] = LotteryOpen(now) ? "Open" : "Close",
            ["number"] = last[2], ["game_id"] = end / LotterySeconds, ["utc_result_time"] = end, ["batting"] = LotteryOpen(now) ? 0 : 1,
        };
    }

    public object LotteryBet(JsonNode body)
    {
        Account account = Account(Text(body, "user_id"));
        long now = Now();
        long end = LotteryEnd(now);
        JsonArray battings = body["battings"].AsArray();
        List<Bet> picks = battings.Select(b => new Bet
        {
            User = account.Id, RoundEnd = end, Choice = Text(b, "batting_number"), Money = Long(b, "batting_money"), Placed = LocalNow(),
        }).ToList();
        if (Long(body, "game_id") != end / LotterySeconds || !LotteryOpen(now) || picks.Count == 0 || picks.Any(p => p.Money <= 0 || p.Choice.Length != 2)
            || account.Money < picks.Sum(p => p.Money))
            return Results.BadRequest();
        foreach (Bet pick in picks)
        {
            pick.Id = m_nextId++;
            m_picks.Add(pick);
            Pay(account, -pick.Money, "2DGame/bet " + pick.Choice, pick.Id);
        }
        return "100";
    }

    public JsonArray LotteryPicks(JsonNode body)
    {
        string id = Text(body, "user_id");
        return new JsonArray(m_picks.Where(p => p.User == id).Select(p => (JsonNode)new JsonObject
        {
            ["game_id"] = p.RoundEnd / LotterySeconds, ["batting_number"] = p.Choice, ["batting_money"] = p.Money, ["date_time"] = FormatTenths(p.Placed),
        }).ToArray());
    }

    public JsonArray LotteryResults(JsonNode body)
    {
        long end = LotteryEnd(Now()) - LotterySeconds * (1 + Long(body, "offset"));
        JsonArray rows = new JsonArray();
        for (int i = 0; i < 20; i++, end -= LotterySeconds)
            rows.Add(new JsonObject { ["result_number"] = Stock(end)[2] });
        return rows;
    }
}
