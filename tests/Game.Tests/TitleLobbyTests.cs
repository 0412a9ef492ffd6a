/*
 * End-to-end checks of the title and lobby scenes, run through a Host whose options set server
 * answers such as maintenance, latest version, notices and starting money. Tests load scenes,
 * press buttons by text command, step the engine until a condition holds, and check panels,
 * popups, saved preferences, sounds and push handling. The proxy and the error stream are swapped
 * around the steps that need them and restored afterwards. Active reports whether a named object
 * is currently found.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class TitleLobbyTests
    {
        static bool Active(string name)
        {
            return Program.Find(name) != null;
        }

        [Fact]
        public void VersionCheckPassesOrStopsOnMaintenanceUpdateAndError()
        {
            // With default server answers, the version check shows neither the error panel nor the
            // update panel.
            using (new Host())
            {
                Host.Title();
                Assert.False(Active("Panel_Error") || Active("Panel_Update"));
            }
            using (new Host("--MaintenanceStatus", "1", "--MaintenanceMessage", "Back at five"))
            {
                // Title is loaded directly here, so the test sees what the version check shows on
                // load.
                Scenes.Register();
                Engine.LoadNow("Title");
                // A maintenance status of 1 stops at Panel_Inspect and shows the server's message.
                Assert.True(Engine.RunUntil(() => Active("Panel_Inspect"), 10));
                Assert.Equal("Back at five", Host.Text("Text_Inspect").text);
            }
            using (new Host("--LatestVersion", "10", "--UpdateUrl", "http://store.example/game"))
            {
                Scenes.Register();
                Engine.LoadNow("Title");
                // A newer latest version shows the update panel, and its button opens the given
                // URL exactly once.
                Assert.True(Engine.RunUntil(() => Active("Panel_Update"), 10));
                Assert.Equal("A new version is out. Please update.", Host.Text("Text_Update").text);
                Program.Command("UpdateManager OnClickUpdate");
                Assert.Equal("http://store.example/game", Engine.OpenedURLs.Single());
            }
            using (new Host())
            {
                IWebProxy server = HttpClient.DefaultProxy;
                // An unreachable proxy fails the version request and shows Panel_Error. Once the
                // proxy is restored, Retry passes the check and Exit requests quit.
                HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
                Scenes.Register();
                Engine.LoadNow("Title");
                Assert.True(Engine.RunUntil(() => Active("Panel_Error"), 10));
                HttpClient.DefaultProxy = server;
                Program.Command("UpdateManager OnClickRetry");
                Assert.True(Engine.RunUntil(() => !Active("Panel_VersionCheck"), 10));
                Program.Command("UpdateManager OnClickExit");
                Assert.True(Engine.QuitRequested);
            }
        }

        [Fact]
        public void LoginLoadsTheLobbyAndLogsThePushIdAndTheRegisterPanelToggles()
        {
            using (new Host())
            {
                Host.Title();
                // A phone with no push id yet answers an empty one, and the next read asks again.
                AndroidJavaObject.regId = "";
                Assert.Equal("", AndroidManager.instance.regId);
                AndroidJavaObject.regId = "stand-in-push-id";
                // Opening the register panel hides the main one, and closing it brings the main
                // panel back.
                Program.Command("TitleManager OpenRegister");
                Assert.True(Active("Panel_Register") && !Active("Panel_Main"));
                Program.Command("TitleManager CloseRegister");
                Assert.True(!Active("Panel_Register") && Active("Panel_Main"));

                // Login writes the push id to standard error. The stream is captured, then
                // restored in finally so that a failed wait does not leave it redirected.
                TextWriter error = Console.Error;
                StringWriter log = new StringWriter();
                Console.SetError(log);
                try
                {
                    Program.Command("TitleManager Login");
                    Assert.True(Engine.RunUntil(() => Active("LobbyManager"), 10));
                }
                finally
                {
                    Console.SetError(error);
                }
                Assert.Contains("fcm key : stand-in-push-id", log.ToString());
                Assert.Equal("Lobby", Engine.ActiveScene);
                // The web, Android and music managers carry over into the lobby.
                Assert.True(Active("WebProtocolManager") && Active("AndroidManager") && Active("BGMPlayer"));
            }
        }

        [Fact]
        public void NoticesPopUpUnlessSkippedTodayAndDontShowTodayIsSaved()
        {
            using (new Host("--Notices:0", "First notice", "--Notices:1", "Second notice", "--Notices:2", "Third notice"))
            {
                // Skip flags hold the day as an int in yyyyMMdd form, so setting NoticeSkip2 to
                // today hides the second notice.
                int today = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
                PlayerPrefs.SetInt("NoticeSkip2", today);
                LobbyManager lobby = Host.Lobby();
                // The remaining popups are listed with the third notice before the first, and the
                // first one's loading text is hidden.
                Assert.Equal(new[] { "Third notice", "First notice" }, lobby.m_popup_list.Select(p => p.GetComponent<Popup_Notice>().noticeText.text));
                Assert.False(lobby.m_popup_list[1].GetComponent<Popup_Notice>().loadingText.activeSelf);

                // Ticking dont-show and then closing saves today under NoticeSkip1 and leaves one
                // notice popup open.
                Program.Command("Popup_Notice(Clone) OnDontShowClick true");
                Program.Command("Popup_Notice(Clone) OnClickClose");
                Engine.Run(0.3f);
                Assert.Equal(today, PlayerPrefs.GetInt("NoticeSkip1", -1));
                Assert.Single(Engine.Objects, o => o.name == "Popup_Notice(Clone)");
            }
        }

        [Fact]
        public void EscapeClosesPopupsThenPanelsThenAsksToExitAndTheCarouselStartsEachGame()
        {
            using (new Host())
            {
                LobbyManager lobby = Host.Lobby();
                // One escape closes the notice popups and empties the lobby's popup list.
                Program.Command("key escape");
                Engine.Run(0.3f);
                Assert.Empty(lobby.m_popup_list);
                Assert.False(Active("Popup_Notice(Clone)"));

                // Escape closes the settings panel back to main. On main it asks to exit, and a
                // further escape closes that question without quitting.
                Program.Command("LobbyManager OpenSetting");
                Assert.True(Active("Panel_Setting") && !Active("Panel_Main"));
                Program.Command("key escape");
                Engine.Frame();
                Assert.True(Active("Panel_Main") && !Active("Panel_Setting"));
                Program.Command("key escape");
                Engine.Frame();
                Assert.Equal("Do you want to exit the game?", Host.Text("Popup2_Content").text);
                Program.Command("key escape");
                Engine.Run(0.3f);
                Assert.False(Active("Popup2") || Engine.QuitRequested);

                // ShowNoticePopup2 puts its text in Notice2_Text, and escape closes that popup
                // too.
                lobby.ShowNoticePopup2("Event notice");
                Assert.Equal("Event notice", Host.Text("Notice2_Text").text);
                Program.Command("key escape");
                Engine.Run(0.3f);
                Assert.False(Active("Popup_Notice2"));

                // The carousel starts on Lottery. A small scroll switches the title and user info
                // to Ladder, and after a second the list settles at position 0.
                Assert.Equal("Lottery", Host.Text("Text_GameTitle").text);
                Program.Command("scroll UI_GameList 0.1 0");
                Assert.Equal("Ladder", Host.Text("Text_GameTitle").text);
                Assert.True(Active("UserInfo_Ladder") && !Active("UserInfo_Lottery"));
                Engine.Run(1);
                Assert.Equal(0, Program.Find("UI_GameList").GetComponent<ScrollRect>().horizontalNormalizedPosition, 2);

                // Each start button loads its scene on the next frame, and LogOut goes back to
                // Title. The lobby is reloaded directly before the next button is tried.
                foreach (string[] start in new[] { new[] { "LadderStart", "Ingame" }, new[] { "LotteryStart", "lottery" }, new[] { "RacingStart", "Racing" }, new[] { "LogOut", "Title" } })
                {
                    Program.Command("LobbyManager " + start[0]);
                    Engine.Frame();
                    Assert.Equal(start[1], Engine.ActiveScene);
                    Engine.LoadNow("Lobby");
                }
            }
        }

        [Fact]
        public void TickerShowsTheScrollNoticesInTurnAndFetchesWhenOut()
        {
            using (new Host("--ScrollNotices:0", "A", "--ScrollNotices:1", "B"))
            {
                Host.Lobby();
                // Clearing the list and moving the ticker far to the left, past its end, makes it
                // run out of messages and fetch the two scroll notices.
                SERVERDATA.ScrollNotice.list.Clear();
                Text ticker = Host.Text("UI_TextScroll");
                Action passEnds = () => ticker.rectTransform.localPosition = new Vector3(-10000, 0, 0);
                passEnds();
                Assert.True(Engine.RunUntil(() => SERVERDATA.ScrollNotice.list.Count == 2, 10));
                // Each time the ticker passes its end it takes the next message, A, then B, then A
                // again, and restarts from the right.
                foreach (string expected in new[] { "A", "B", "A" })
                {
                    passEnds();
                    Engine.Frame();
                    Assert.Equal(expected, ticker.text);
                    Assert.True(ticker.rectTransform.localPosition.x > 0);
                }
            }
        }

        [Fact]
        public void DialogsRunTheirActionAndCloseWithAnEasedScale()
        {
            using (new Host())
            {
                LobbyManager lobby = Host.Lobby();
                string ran = "";
                lobby.ShowPopup1("Title", "Content", () => ran += "ok1");
                PopupEffScaleAni ani = lobby.popup1.GetComponent<PopupEffScaleAni>();
                // The scale animation is not ready when the popup first shows. After one frame the
                // scale is already between 0.5 and 1.2, and it settles at exactly 1.
                Assert.False(ani.isReady);
                Engine.Frame();
                Assert.InRange(lobby.popup1.transform.localScale.x, 0.5f, 1.2f);
                Assert.True(Engine.RunUntil(() => ani.isReady, 2));
                Assert.Equal(1f, lobby.popup1.transform.localScale.x);
                Assert.Equal(("Title", "Content"), (Host.Text("Popup1_Title").text, Host.Text("Popup1_Content").text));
                // OK runs the given action, and the popup then closes.
                Program.Command("Popup1 onOkPressed");
                Assert.Equal("ok1", ran);
                Assert.True(Engine.RunUntil(() => !Active("Popup1"), 2));

                lobby.ShowPopup2("Title", "Content", () => ran += "ok2", () => ran += "cancel2");
                Engine.Run(0.3f);
                // Cancel on Popup2 runs the cancel action, not the OK one.
                Program.Command("Popup2 onCancelPressed");
                Assert.Equal("ok1cancel2", ran);
                Assert.True(Engine.RunUntil(() => !Active("Popup2"), 2));

                // Reopened on the frame after OK, while it closes, it stays open.
                lobby.ShowPopup1("Title", "Content");
                Engine.Run(0.3f);
                Program.Command("Popup1 onOkPressed");
                Engine.Frame();
                // ErrorPopup opens the same Popup1 object, so ani follows the reopened animation.
                lobby.ErrorPopup("Again");
                Assert.True(Engine.RunUntil(() => ani.isReady, 2));
                Engine.Run(0.2f);
                Assert.True(Active("Popup1"));
            }
        }

        [Fact]
        public void EffectsFollowTheSettingAndRateLimitAndMusicStartsAfterASecond()
        {
            using (new Host())
            {
                Host.Title();
                SEPlayer se = Program.Find("SEPlayer").GetComponent<SEPlayer>();
                AudioSource source = se.GetComponent<AudioSource>();
                source.playedOneShots.Clear();
                // Seven quick BetOk plays record only six one-shots, all of them the BETTING clip,
                // so repeats of one effect are limited.
                for (int i = 0; i < 7; i++)
                    se.play((int)SFX.BetOk);
                Assert.Equal(6, source.playedOneShots.Count);
                Assert.All(source.playedOneShots, clip => Assert.Same(se.clips[SEPlayer.BETTING], clip));
                // WIN is a different clip and still plays. With SFX turned off in prefs, LOSE is
                // dropped.
                se.play(SEPlayer.WIN);
                Assert.Equal(7, source.playedOneShots.Count);
                PREF.SetSFX(false);
                se.play(SEPlayer.LOSE);
                Assert.Equal(7, source.playedOneShots.Count);

                AudioSource music = BGMPlayer.player.GetComponent<AudioSource>();
                // startMusic does not start playback at once.
                BGMPlayer.player.stopMusic();
                BGMPlayer.player.startMusic();
                Assert.False(music.isPlaying);
            }
            using (new Host())
            {
                Scenes.Register();
                Engine.LoadNow("Title");
                AudioSource music = Program.Find("BGMPlayer").GetComponent<AudioSource>();
                // After Title loads, the music is still silent at 0.8 s and starts within the next
                // second.
                Engine.Run(0.8f);
                Assert.False(music.isPlaying);
                Assert.True(Engine.RunUntil(() => music.isPlaying, 1));
                BGMPlayer.player.stopMusic();
                Assert.False(music.isPlaying);
            }
        }

        [Fact]
        public void PushMessagesPlayTheirSoundOrRefreshMyInfoAndTheKeyboardHeightIsRead()
        {
            using (new Host("--StartMoney", "7000"))
            {
                Host.Lobby();
                AudioSource source = Program.Find("SEPlayer").GetComponent<AudioSource>();
                source.playedOneShots.Clear();
                // A push of type noti plays the clip named se4.
                AndroidManager.instance.OnGCMReceive("{\"type\":\"noti\",\"title\":\"t\",\"text\":\"x\",\"ticker\":\"x\"}");
                Assert.Equal("se4", source.playedOneShots.Single().name);

                // A msgRenew push fetches my info again, so the zeroed money returns to the
                // starting 7000.
                USER.MyInfo.money = 0;
                AndroidManager.instance.OnGCMReceive("{\"type\":\"msgRenew\",\"title\":\"t\",\"text\":\"x\",\"ticker\":\"x\"}");
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 7000, 10));

                // keyboardHeight is static on AndroidJavaObject, so it is reset to 0 after the
                // read to keep later tests unaffected.
                AndroidJavaObject.keyboardHeight = 600;
                Assert.Equal(600, AndroidManager.instance.getHeight());
                AndroidJavaObject.keyboardHeight = 0;
            }
        }
    }
}
