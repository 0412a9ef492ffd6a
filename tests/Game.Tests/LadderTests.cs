/*
 * Plays the ladder game through its scenes against Host's game server, pressing its controls with
 * Program.Command and waiting on Engine.RunUntil for timed events. The first test bets a round,
 * leaves and comes back to find the bet, then checks the draw, the record and the payout. The
 * second pages the round history and makes a page and a draw fail before they succeed. The third
 * shows each game's tutorial on a first run only. EnterLadder starts the game from the lobby and
 * returns once the round counter has text.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class LadderTests
    {
        static string Text(string name)
        {
            return Host.Text(name).text;
        }

        static PlayManager EnterLadder()
        {
            Program.Command("LobbyManager LadderStart");
            Assert.True(Engine.RunUntil(() => Program.Find("Text_TurnCount") != null && Text("Text_TurnCount").Length > 0, 10), "round");
            return Object.FindObjectOfType<PlayManager>();
        }

        [Fact]
        public void ARoundIsBetRestoredDrawnAndPaid()
        {
            using (new Host("--LadderSeconds", "35", "--StartMoney", "10000"))
            {
                Host.Lobby();
                // Turned off so that no tutorial covers the game; the last test shows it on a
                // first run.
                CFG.isLadderFirstRun = false;
                WebProtocolManager.Instance.GetMyInfo();
                // Waits for the first second of a 35-second round so the test fits before its
                // draw: a remainder of 0 leaves 35 seconds and 1 leaves 34, while 2 leaves 33 and
                // keeps waiting, for at most one round.
                Assert.True(Engine.RunUntil(() => 35 - DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 35 >= 34, 36));
                PlayManager play = EnterLadder();
                Assert.Matches(@"^\d\d/\d\d/\d{4} Round \d+$", Text("Text_TurnCount"));
                Assert.Matches("^00:3[0-9]$", Text("Text_Timer"));
                int turn = int.Parse(Text("Text_TurnCount").Split(' ').Last());

                Program.Command("type Input_Money 999999");
                Program.Command("PlayManager InputBettingMoney");
                // 999999 is cut to the 100000 maximum, and the field shows the cut value.
                Host.Ok("Popup1", "The maximum bet is 100,000.");
                Assert.Equal("100000", play.m_inputMoney.text);
                Program.Command("type Input_Money 1000");
                Program.Command("PlayManager InputBettingMoney");
                Program.Command("PlayManager OnClickPlus");
                // Plus then minus come back to the typed 1000, shown with a thousands separator.
                Program.Command("PlayManager OnClickMinus");
                Assert.Equal("1,000", Text("Text_Bat1"));
                Program.Command("PlayManager OnClickBatting");
                Host.Ok("Popup1", "Please choose odd or even.");

                // Choice 0 is odd, as the button's text Odd 1,000 shows below.
                Program.Command("PlayManager OddEvenBatting 0");
                Program.Command("PlayManager OnClickBatting");
                Host.Ok("Popup2", "Do you want to place this bet?");
                // The stake leaves at once: 10000 - 1000 = 9000, and no button lets a second bet
                // in.
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 9000, 5));
                Assert.False(play.m_btnBatting.interactable || play.m_btnOdd.GetComponent<Button>().interactable || play.m_btnEven.GetComponent<Button>().interactable);
                Assert.Equal("Odd 1,000", Text("Text_BtnBat"));

                Program.Command("key escape");
                Engine.Frame();
                Host.Ok("Popup2", "Do you want to exit the game?");
                Assert.Equal("Lobby", Engine.ActiveScene);
                play = EnterLadder();
                // Re-entering the same round brings back the placed bet and its amount in every
                // field.
                Assert.True(Engine.RunUntil(() => Text("Text_BtnBat") == "Odd 1,000", 5));
                Assert.Equal(("1000", "1,000", "1,000"), (play.m_inputMoney.text, play.batText1.text, play.batText2.text));

                Assert.True(Engine.RunUntil(() => Program.Find("Panel_Result") != null, 40));
                Match result = Regex.Match(Text("Text_Result"), "^Result : (Left|Right)(3|4)(Odd|Even)$");
                Assert.True(result.Success);
                bool won = result.Groups[3].Value == "Odd";
                Assert.Equal(won, Program.Find("WinEff") != null);
                Assert.Equal(!won, Program.Find("LoseEff") != null);
                Assert.Equal(turn, SERVERDATA.Record.list.Last().turn);
                Panel_Ingame_Record panel = Object.FindObjectOfType<Panel_Ingame_Record>();
                // The record list keeps the newest round last, while the panel shows it first.
                Assert.EndsWith("Round " + turn, panel.m_container.GetChild(0).GetComponent<ListItem_Record>().m_date.text);

                Assert.True(Engine.RunUntil(() => Program.Find("Panel_Result") == null, 10));
                // A win pays back twice the stake, 9000 + 2 × 1000 = 11000; a loss leaves 9000.
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == (won ? 11000 : 9000), 5));
                Engine.Frame();
                Assert.EndsWith("Round " + (turn + 1), Text("Text_TurnCount"));
                Assert.Equal("Bet", Text("Text_BtnBat"));
            }
        }

        [Fact]
        public void HistoryListsNewestFirstPagesAndShowsTheSplitOfTheLastTwenty()
        {
            // The server's day at noon, so that 40 rounds of it have passed.
            using (new Host("--LadderSeconds", "10", "--UtcOffset", (12 - DateTime.UtcNow.Hour).ToString()))
            {
                Host.Lobby();
                CFG.isLadderFirstRun = false;
                EnterLadder();
                Panel_Ingame_Record panel = Object.FindObjectOfType<Panel_Ingame_Record>();
                Assert.True(Engine.RunUntil(() => panel.m_container.childCount >= 20, 5));
                Func<int, int> turnAt = i => int.Parse(panel.m_container.GetChild(i).GetComponent<ListItem_Record>().m_date.text.Split(' ').Last());
                Assert.True(turnAt(0) > turnAt(1) && turnAt(1) > turnAt(19));

                Program.Command("scroll Record_Scroll 0 0");
                Assert.True(Engine.RunUntil(() => panel.m_container.childCount >= 40, 5));
                Assert.Equal(SERVERDATA.Record.list.Count, panel.m_container.childCount);
                int odd = SERVERDATA.Record.list.Skip(SERVERDATA.Record.list.Count - 20).Count(r => r.isOdd);
                // Each of the last 20 records counts 5 percent: 12 odd among them give 60% odd and
                // 40% even.
                Assert.Equal((odd * 5 + "%", 100 - odd * 5 + "%"), (Text("Text_FinalOdd"), Text("Text_FinalEven")));

                // A page and a draw that fail show the error and are asked for again.
                IWebProxy server = HttpClient.DefaultProxy;
                // Nothing answers on port 1, and each request builds a new HttpClient that takes
                // up this default proxy, so requests fail until the server's proxy is put back.
                HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
                Program.Command("scroll Record_Scroll 0 0");
                Assert.True(Engine.RunUntil(() => Program.Find("Popup1") != null, 5));
                // The round's end falls in the failing stretch too, so its draw fails and must be
                // fetched again once the proxy is back.
                Assert.True(Engine.RunUntil(() => Text("Text_Timer") == "00:00", 11));
                Engine.Run(0.5f);
                HttpClient.DefaultProxy = server;
                Host.Ok("Popup1", "Network error. Please try again.");
                Assert.True(Engine.RunUntil(() => Program.Find("Panel_Result") != null, 15));
                Program.Command("scroll Record_Scroll 0 0");
                // A third page, 60 rows in all, shows that the failed page is asked for again.
                Assert.True(Engine.RunUntil(() => panel.m_container.childCount >= 60, 5));

                Program.Command("Panel_Record ViewExpand");
                Assert.Equal(1280, (panel.transform as RectTransform).sizeDelta.y);
                Program.Command("Panel_Record ViewOriginal");
                Assert.Equal(480, (panel.transform as RectTransform).sizeDelta.y);
                Assert.Null(Program.Find("Button_X"));
            }
        }

        [Fact]
        public void TutorialsShowOnTheFirstRunOnlyAndStepThroughItsPages()
        {
            using (new Host())
            {
                Host.Lobby();
                EnterLadder();
                // Host starts with empty settings, so this is a first run.
                Assert.NotNull(Program.Find("Tutorial_Page1"));
                Program.Command("key escape");
                Engine.Frame();
                // Escape steps to the next page rather than leaving the game.
                Assert.True(Program.Find("Tutorial_Page1") == null && Program.Find("Tutorial_Page2") != null);
                Program.Command("Panel_Tutorial NextTutorial");
                Program.Command("key escape");
                Engine.Frame();
                Assert.Null(Program.Find("Panel_Tutorial"));
                // A new run: this one ends as the start ends it, and the next reads the settings file.
                Engine.End();
                Engine.Reset();
                Host.Lobby();
                EnterLadder();
                Assert.Null(Program.Find("Panel_Tutorial"));

                foreach (string[] game in new[] { new[] { "LotteryStart", PREF.isLottoryFirstRun }, new[] { "RacingStart", PREF.isRacingFirstRun } })
                {
                    Engine.LoadNow("Lobby");
                    Program.Command("LobbyManager " + game[0]);
                    Engine.Run(0.3f);
                    Assert.NotNull(Program.Find("Tutorial_Page1"));
                    // Three NextTutorial presses pass the last page of each of these tutorials and
                    // close it, after which the game's first-run key holds 1.
                    for (int i = 0; i < 3; i++)
                        Program.Command("Panel_Tutorial NextTutorial");
                    Assert.Null(Program.Find("Panel_Tutorial"));
                    Assert.Equal(1, PlayerPrefs.GetInt(game[1]));
                }
            }
        }
    }
}
