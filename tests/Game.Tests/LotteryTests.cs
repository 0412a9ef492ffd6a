/*
 * Drives the lottery scene through text commands and engine stepping, against a Host started with
 * options such as round length and starting money. EnterLottery goes from the lobby into a round
 * with the first-run flag cleared and the player's info fetched, then waits until the round index
 * is drawn. Pick enters two-digit numbers and Picks reads them back. One test covers the round
 * display, closed rounds and money reloads; the other covers the pick list, the stake limits and
 * placing a bet.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class LotteryTests
    {
        static LotteryPlayManager EnterLottery()
        {
            Host.Lobby();
            // The flag is cleared before LotteryStart so the first-run state is off when the scene
            // starts.
            CFG.isLottoryFirstRun = false;
            WebProtocolManager.Instance.GetMyInfo();
            Program.Command("LobbyManager LotteryStart");
            Assert.True(Engine.RunUntil(() => Program.Find("Text_SetIndex") != null && Host.Text("Text_SetIndex").text.Length > 0, 10), "round");
            Engine.Run(0.5f);
            return Object.FindObjectOfType<LotteryPlayManager>();
        }

        // Two digits on the pad, a frame for the pad to show them, then Add.
        static void Pick(string digits)
        {
            Program.Command("NumberPad InputNumber " + digits[0]);
            Program.Command("NumberPad InputNumber " + digits[1]);
            Engine.Frame();
            Program.Command("NumberPad Add");
        }

        /// <summary>
        /// Reads the manager's pick list as stored; the assertions show it kept sorted and free of
        /// duplicates.
        /// </summary>
        static string[] Picks()
        {
            return Object.FindObjectOfType<LotteryPlayManager>().m_already.list.ToArray();
        }

        [Fact]
        public void RoundInfoHighlightsItsDigitsCountsDownAndListsPreviousNumbers()
        {
            // A 100000-second round stays open for the whole test, so status, button and timer all
            // show an open round.
            using (new Host("--LotterySeconds", "100000"))
            {
                LotteryPlayManager play = EnterLottery();
                string number = play.textCurrentValue.text;
                Assert.Matches("^[0-9]{2}$", number);
                Match set = Regex.Match(play.textSetindex.text, @"^[0-9,]+\.[0-9]<size=40><color=#FF1212>([0-9])</color></size>$");
                Match value = Regex.Match(play.textValue.text, @"^[0-9,]+<size=40><color=#FF1212>([0-9])</color></size>\.[0-9]{2}$");
                // The red-highlighted digit at the end of the set index and the highlighted digit
                // in the value, joined, must spell the current number. For example, 4 highlighted
                // in the index and 2 in the value give 42.
                Assert.Equal(number, set.Groups[1].Value + value.Groups[1].Value);
                Assert.Equal("Open", play.textStatus.text);
                Assert.True(play.m_btnBetting.interactable);
                string before = Host.Text("Text_LotteryTimer").text;
                Assert.Matches("^[0-9]{2}:[0-9]{2}:[0-9]{2}$", before);
                Engine.Run(1.1f);
                Assert.NotEqual(before, Host.Text("Text_LotteryTimer").text);

                // Twenty PreviousNumber rows are drawn, and the newest, which is the current
                // number, comes first.
                Text[] previous = Engine.Objects.Where(o => o.name == "PreviousNumber(Clone)").Select(o => o.GetComponent<Text>()).ToArray();
                Assert.Equal(20, previous.Length);
                Assert.Equal(number, previous[0].text);
            }
            using (new Host("--LotteryClosed", "true"))
            {
                LotteryPlayManager play = EnterLottery();
                Assert.Equal("--", play.textSetindex.text);
                Assert.False(play.m_btnBetting.interactable);
                Assert.Equal("--:--:--", Host.Text("Text_LotteryTimer").text);
                // With betting closed, entry raises a popup explaining why. Fetching the round
                // info again after the popup is dismissed must not raise it again.
                Host.Ok("Popup1", "Betting is not open now.\nPlease wait for the next round to bet.");
                Program.Command("LotteryPlayManager GetInfo");
                Engine.Run(0.5f);
                Assert.Null(Program.Find("Popup1"));
            }
            using (new Host("--LotterySeconds", "4", "--StartMoney", "5000"))
            {
                EnterLottery();
                // Each round's end reloads the money.
                USER.MyInfo.money = 0;
                // Zeroing the local money first proves that the 5000 came back from a fetch within
                // 20 seconds, which covers several 4-second rounds.
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 5000, 20));
            }
        }

        [Fact]
        public void PicksStakeAndBetReachTheServerAndShowInMyBets()
        {
            using (new Host("--LotterySeconds", "100000", "--StartMoney", "5000"))
            {
                LotteryPlayManager play = EnterLottery();
                // Betting with no picks is refused with a popup; GoBetting then opens number
                // entry.
                Program.Command("LotteryPlayManager OnClickBatting");
                Host.Ok("Popup1", "Please add the numbers to bet on.");
                Program.Command("LotteryPlayManager GoBetting");
                // Picking 42 twice keeps one copy, and the list stays sorted, so 07 comes first.
                foreach (string digits in new[] { "42", "07", "42" })
                    Pick(digits);
                Assert.Equal(new[] { "07", "42" }, Picks());
                Engine.Objects.Select(o => o.GetComponent<ListItem_LotteryNum>()).First(i => i != null && i.num == "07").Delete();
                Assert.Equal(new[] { "42" }, Picks());
                Program.Command("AlreadyNumbers Clear");
                Assert.Empty(Picks());
                Program.Command("LottoryManager ShowNumberGather");
                Program.Command("Popup_NumberGather Power");
                // Power fills ten numbers whose second digit is the first digit plus five,
                // wrapping at ten: 0 gives 05, 1 gives 16 and so on, up to 9 giving 94.
                Assert.Equal(new[] { "05", "16", "27", "38", "49", "50", "61", "72", "83", "94" }, Picks());
                Program.Command("key escape");
                Engine.Run(0.3f);
                Assert.Null(Program.Find("Popup_NumberGather"));
                Program.Command("AlreadyNumbers Clear");

                // SetModeChange switches the pad to stake entry in Popup_Betting, so the digits
                // now build BettingMoney.
                Program.Command("NumberPad SetModeChange");
                Assert.NotNull(Program.Find("Popup_Betting"));
                // Three zeros push the stake past the maximum, so Add clamps it to 10000 and shows
                // a popup.
                for (int i = 0; i < 3; i++)
                    Program.Command("NumberPad InputNumber 0");
                Program.Command("NumberPad Add");
                Host.Ok("Popup1", "The maximum stake is 10000.");
                Assert.Equal(10000, play.m_pad.BettingMoney);
                // Three deletes cut 10000 to 10, which is below the minimum, so Add raises it to
                // 100. A typed 5 then gives 1005, which Add accepts before closing the popup.
                for (int i = 0; i < 3; i++)
                    Program.Command("NumberPad Deleate");
                Program.Command("NumberPad Add");
                Host.Ok("Popup1", "The minimum stake is 100.");
                Program.Command("NumberPad InputNumber 5");
                Program.Command("NumberPad Add");
                Engine.Run(0.3f);
                Assert.Equal(1005, play.m_pad.BettingMoney);
                Assert.Null(Program.Find("Popup_Betting"));

                Pick("13");
                Pick("31");
                Engine.Frame();
                // Two picks at 1005 each total 2010, shown with a thousands separator.
                Assert.Equal("2,010", Host.Text("Text_SumMoney").text);
                Program.Command("LotteryPlayManager OnClickBatting");
                Assert.Equal("Do you want to place this bet?", Host.Text("Popup2_Content").text);
                Program.Command("Popup2 onOkPressed");
                // The bet counts as placed once the server lowers money by the total, 5000 − 2010
                // = 2990. The picks then clear and the stake returns to 100.
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 5000 - 2010, 5));
                Assert.Empty(Picks());
                Assert.Equal(100, play.m_pad.BettingMoney);
                Assert.NotNull(Program.Find("Panel_List"));
                // Panel_List shows each bet number as its own Bet_Number row, and every Bet_Money
                // row shows the 1005 stake.
                Assert.True(Engine.RunUntil(() => Engine.Objects.Count(o => o.name == "Bet_Number") == 2, 5));
                Assert.Equal(new[] { "13", "31" }, Engine.Objects.Where(o => o.name == "Bet_Number").Select(o => o.GetComponent<Text>().text).OrderBy(n => n));
                Assert.All(Engine.Objects.Where(o => o.name == "Bet_Money"), o => Assert.Equal("1005", o.GetComponent<Text>().text));
            }
        }
    }
}
