/*
 * Drives the racing scene through text commands. It checks one animal's stake limits, how a
 * pending bet locks the other animals until the server answers, and how placed bets are shown
 * after leaving and re-entering. EnterRacing starts the race from the lobby and waits until the
 * play manager holds the current race record. A second run with 20-second races and an unreachable
 * proxy covers a network failure and a bet the server refuses.
 */
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class RacingTests
    {
        static RacingPlayManager EnterRacing()
        {
            Program.Command("LobbyManager RacingStart");
            // Both checks are needed, because the manager can exist before its record has been
            // set.
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<RacingPlayManager>() != null && Object.FindObjectOfType<RacingPlayManager>().record != null, 10), "race");
            Engine.Run(0.3f);
            return Object.FindObjectOfType<RacingPlayManager>();
        }

        [Fact]
        public void AnAnimalsStakeClampsIsBetAndIsShownAgainOnReturn()
        {
            using (new Host("--RaceSeconds", "100000", "--StartMoney", "1500"))
            {
                Host.Lobby();
                CFG.isRacingFirstRun = false;
                WebProtocolManager.Instance.GetMyInfo();
                RacingPlayManager play = EnterRacing();
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // Races end on the next multiple of RaceSeconds after now. With now at 1234567 and
                // 100000-second races, result_time is (12 + 1) × 100000 = 1300000.
                Assert.Equal((now / 100000 + 1) * 100000, play.record.result_time);
                CharacterBetting animal = play.m_animals[1];

                // Minus from the starting stake is refused with the 500 minimum-bet popup.
                Program.Command("Animal1 OnClickMinus");
                Host.Ok("Popup1", "The minimum bet is 500.");
                // One Plus step from 99950 passes 100000, so the stake is clamped to the maximum.
                // Non-numeric text such as fast falls back to the 500 minimum.
                Program.Command("type Input_Money1 99950");
                Program.Command("Animal1 InputBettingMoney");
                Program.Command("Animal1 OnClickPlus");
                Host.Ok("Popup1", "The maximum bet is 100,000.");
                Assert.Equal("100000", animal.m_money.text);
                Program.Command("type Input_Money1 fast");
                Program.Command("Animal1 InputBettingMoney");
                Host.Ok("Popup1", "The minimum bet is 500.");
                Assert.Equal("500", animal.m_money.text);

                // A 2000 stake is more than the 1500 balance, so the bet is refused.
                Program.Command("type Input_Money1 2000");
                Program.Command("Animal1 InputBettingMoney");
                Program.Command("Animal1 OnClickBatting");
                Host.Ok("Popup1", "Not enough money. Bets start from 500.");

                Program.Command("type Input_Money1 700");
                Program.Command("Animal1 InputBettingMoney");
                Program.Command("Animal1 OnClickBatting");
                Program.Command("Popup2 onOkPressed");
                // While the 700 bet is pending, the other animals' buttons stay disabled. The
                // server's answer drops money from 1500 to 800 and enables them again.
                Assert.True(animal.betFinish);
                Assert.False(play.m_animals[0].m_btnBetting.interactable || play.m_animals[2].m_btnBetting.interactable);
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 800, 5));
                Assert.True(play.m_animals[0].m_btnBetting.interactable && play.m_animals[2].m_btnBetting.interactable);
                Assert.Equal("700", Host.Text("Text_Complete1").text);
                // Animal 0 bets its default 500 stake, which leaves 300.
                Program.Command("Animal0 OnClickBatting");
                Program.Command("Popup2 onOkPressed");
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 300, 5));
                Assert.Equal("500", Host.Text("Text_Complete0").text);

                // Escape asks to exit, and OK goes back to the lobby.
                Program.Command("key escape");
                Engine.Frame();
                Host.Ok("Popup2", "Do you want to exit the game?");
                Assert.Equal("Lobby", Engine.ActiveScene);
                play = EnterRacing();
                // After re-entry, animal 0 shows its 500 bet with its input and button removed,
                // while animal 1 has no doBetting flag and no Text_Complete1.
                Assert.Equal("500", Host.Text("Text_Complete0").text);
                Assert.True(play.m_animals[0].doBetting && !play.m_animals[1].doBetting);
                Assert.True(Program.Find("Input_Money0") == null && Program.Find("Button_Bet0") == null && Program.Find("Text_Complete1") == null);

                // The runner sprite changes within a second, so the animation plays.
                Image image = Object.FindObjectOfType<CharacterAnimation>().image;
                Sprite first = image.sprite;
                Assert.True(Engine.RunUntil(() => image.sprite != first, 1));
            }
            using (new Host("--RaceSeconds", "20"))
            {
                Host.Lobby();
                CFG.isRacingFirstRun = false;
                // Routing HttpClient through an unreachable proxy makes the race request fail. The
                // original proxy is restored before the error is dismissed so later requests
                // succeed.
                IWebProxy server = HttpClient.DefaultProxy;
                HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
                Program.Command("LobbyManager RacingStart");
                Assert.True(Engine.RunUntil(() => Program.Find("Popup1") != null, 10));
                HttpClient.DefaultProxy = server;
                Host.Ok("Popup1", "Network error. Please try again.");

                // Bets close 30 s before a race ends, so the server refuses this one.
                Engine.LoadNow("Lobby");
                WebProtocolManager.Instance.GetMyInfo();
                RacingPlayManager play = EnterRacing();
                // Animal 1 sends its default stake. After the refusal popup it is not marked
                // finished, and the other buttons are usable again.
                Program.Command("Animal1 OnClickBatting");
                Program.Command("Popup2 onOkPressed");
                Assert.True(Engine.RunUntil(() => Program.Find("Popup1") != null, 5));
                Host.Ok("Popup1", "RacingBatting Fail");
                Assert.False(play.m_animals[1].betFinish);
                Assert.True(play.m_animals[0].m_btnBetting.interactable && play.m_animals[2].m_btnBetting.interactable);
            }
        }
    }
}
