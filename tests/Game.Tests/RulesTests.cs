/*
 * Unit checks of parsing and helpers that need no running scene. They cover server record lists
 * for ladder, racing and lottery; notices; bet and breakdown histories; the JSON library's output;
 * the AES wrapper; saved preferences; the encoded int; and easing curves. Each test feeds JSON or
 * values in directly and checks the derived fields, including how rows with bad dates or missing
 * fields are dropped, defaulted or rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using delme;
using Helper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        [Fact]
        public void LadderRecordsParseWithAndWithoutResultAndSortByTurn()
        {
            // Init resets the shared record list so that rows from elsewhere do not count.
            SERVERDATA.Record.Init();
            SERVERDATA.Record.DeserealizeList(
                "[{\"id\":7,\"date_time\":\"2026-12-14 10:02:00\",\"today_number\":302,\"batting_left_count\":30,\"batting_right_count\":10," +
                "\"result\":{\"type\":\"ladder\",\"start\":1,\"line\":3,\"end\":0},\"result_time\":1797242520}," +
                "{\"id\":6,\"date_time\":\"2026-12-14 10:00:00\",\"today_number\":301,\"batting_left_count\":0,\"batting_right_count\":0," +
                "\"result\":{\"type\":\"ladder\",\"start\":0,\"line\":4,\"end\":1},\"result_time\":1797242400}]");
            List<RecordInfo> list = SERVERDATA.Record.list;
            // Rows arrive newest first and are stored in ascending turn order, taken from
            // today_number.
            Assert.Equal(new[] { 301, 302 }, new[] { list[0].turn, list[1].turn });
            Assert.True(list[0].isLeft && !list[0].is3Line && !list[0].isOdd);
            Assert.True(!list[1].isLeft && list[1].is3Line && list[1].isOdd);
            // batSituation is left over left plus right. Counts of 0 and 0 give an even 0.5, while
            // 30 and 10 give 30 / 40 = 0.75.
            Assert.Equal(0.5f, list[0].batSituation);
            Assert.Equal(0.75f, list[1].batSituation);
            Assert.Equal(1797242520L, list[1].result_time);

            RecordInfo running = SERVERDATA.Record.DeserealizeOne(
                "{\"id\":8,\"date_time\":\"2026-12-14 10:04:00\",\"today_number\":303,\"batting_left_count\":1,\"batting_right_count\":3,\"result\":{\"type\":\"none\"},\"result_time\":1797242640}");
            // A result of type none sets none of the flags, and counts of 1 and 3 still give 1 / 4
            // = 0.25.
            Assert.False(running.isLeft || running.is3Line || running.isOdd);
            Assert.Equal(0.25f, running.batSituation);
            // A date that does not parse makes DeserealizeOne return null. DeserealizeList leaves
            // the two earlier rows in the list.
            Assert.Null(SERVERDATA.Record.DeserealizeOne("{\"id\":9,\"date_time\":\"not a date\"}"));
            SERVERDATA.Record.DeserealizeList("[{\"id\":9,\"date_time\":\"not a date\"}]");
            Assert.Equal(2, SERVERDATA.Record.list.Count);
        }

        [Fact]
        public void RacingRecordPacksEachAnimalsPlace()
        {
            RacingRecordInfo info = SERVERDATA.RacingRecord.DeserealizeOne(
                "{\"id\":3,\"date_time\":\"2026-12-14 10:00:00\",\"today_number\":5,\"batting_first_count\":2,\"batting_second_count\":1,\"batting_third_count\":1," +
                "\"result\":{\"type\":\"race\",\"start\":0,\"first\":1,\"second\":0,\"third\":2},\"result_time\":100}");
            // rank holds each animal's place as one digit, in animal order. Animal 0 came second,
            // animal 1 first and animal 2 third, which gives 2, 1, 3, so 213.
            Assert.Equal(213, info.rank);
            // Each share is that animal's count over the total of 4: 2/4, 1/4 and 1/4.
            Assert.Equal(new[] { 0.5f, 0.25f, 0.25f }, info.batSituation);
            RacingRecordInfo none = SERVERDATA.RacingRecord.DeserealizeOne(
                "{\"id\":4,\"date_time\":\"2026-12-14 10:00:00\",\"batting_first_count\":0,\"batting_second_count\":0,\"batting_third_count\":0,\"result\":{\"type\":\"none\"}}");
            // With no result and all counts zero, rank is 0 and every share is 0.
            Assert.Equal(0, none.rank);
            Assert.Equal(new[] { 0f, 0f, 0f }, none.batSituation);
            SERVERDATA.RacingRecord.Init();
            // The row with a bad date is dropped and the other row is kept, with its index taken
            // from id.
            SERVERDATA.RacingRecord.DeserealizeList("[{\"id\":5,\"date_time\":\"not a date\"},{\"id\":4,\"date_time\":\"2026-12-14 10:00:00\",\"result\":{\"type\":\"none\"}}]");
            Assert.Equal(4, SERVERDATA.RacingRecord.list.Single().index);
        }

        [Fact]
        public void LotteryBetsTakeTheRoundsStatusAndSkipARowWhoseDateDoesNotParse()
        {
            SERVERDATA.LotteryBetting.Init();
            // The round id and status are passed in. Only the round-5 row, whose date carries a
            // fraction, comes back, and it holds that status.
            SERVERDATA.LotteryBetting.DeserealizeList(
                "[{\"game_id\":5,\"batting_number\":\"42\",\"batting_money\":100,\"date_time\":\"2026-12-14 10:00:00.0\"}," +
                "{\"game_id\":4,\"batting_number\":\"07\",\"batting_money\":100,\"date_time\":\"2026-12-14 09:00:00\"}]", 5, "Open");
            LotteryBettingInfo bet = SERVERDATA.LotteryBetting.list.Single();
            Assert.Equal(("42", "Open"), (bet.number, bet.status));
        }

        [Fact]
        public void NoticesSkipEmptyTextAndScrollNoticesCycleUntilShownTenTimes()
        {
            // The notice with empty text is left out, and input that is not JSON leaves list null.
            SERVERDATA.Notice.Deserealize("[{\"idx\":1,\"notice\":\"hello\",\"status\":1},{\"idx\":2,\"notice\":\"\",\"status\":0}]");
            Assert.Single(SERVERDATA.Notice.list);
            Assert.Equal("hello", SERVERDATA.Notice.list[0].notice);
            SERVERDATA.Notice.Deserealize("not json");
            Assert.Null(SERVERDATA.Notice.list);

            SERVERDATA.UScrollNotice scroll = new SERVERDATA.UScrollNotice();
            // GetMessage cycles through the scroll notices in order, and each is shown ten times.
            // So 21 calls give a and b alternating twenty times, then an empty string.
            scroll.Deserealize("[{\"idx\":1,\"notice\":\"a\",\"status\":0,\"date_time\":0},{\"idx\":2,\"notice\":\"b\",\"status\":0,\"date_time\":0}]");
            List<string> shown = new List<string>();
            for (int i = 0; i < 21; i++)
                shown.Add(scroll.GetMessage());
            Assert.Equal("a", shown[0]);
            Assert.Equal("b", shown[1]);
            Assert.Equal(10, shown.FindAll(s => s == "a").Count);
            Assert.Equal(string.Empty, shown[20]);
            // Bad JSON empties the ticker, and a fresh list starts again from its first notice.
            scroll.Deserealize("not json");
            Assert.Equal(string.Empty, scroll.GetMessage());
            scroll.Deserealize("[{\"idx\":3,\"notice\":\"c\",\"status\":0,\"date_time\":0}]");
            Assert.Equal("c", scroll.GetMessage());
        }

        [Fact]
        public void BetListIsNewestFirstAndNeedsOneFractionDigit()
        {
            List<BetList> list = BetList.DeserealizeArray(
                "[{\"idx\":1,\"before_money\":100,\"add_money\":-50,\"money_now\":50,\"etc\":\"bet\",\"batting_info\":3,\"datetime\":\"2026-12-14 10:00:00.0\"}," +
                "{\"idx\":3,\"before_money\":50,\"add_money\":100,\"money_now\":150,\"etc\":\"win\",\"batting_info\":3,\"datetime\":\"2026-12-14 10:02:00.5\"}," +
                "{\"idx\":2,\"before_money\":0,\"add_money\":100,\"money_now\":100,\"etc\":\"in\",\"batting_info\":0,\"datetime\":\"2026-12-14 09:00:00.0\"}]");
            // Rows are sorted by idx with the newest first, and add_money lands in chage_money.
            Assert.Equal(new[] { 3, 2, 1 }, list.ConvertAll(b => b.index).ToArray());
            // The fraction .5 becomes 500 milliseconds.
            Assert.Equal(new DateTime(2026, 12, 14, 10, 2, 0, 500), list[0].datetime);
            Assert.Equal(-50, list[2].chage_money);
            // A datetime without the fractional digit throws FormatException; the row is not
            // skipped.
            Assert.Throws<FormatException>(() => BetList.DeserealizeArray("[{\"idx\":1,\"datetime\":\"2026-12-14 10:00:00\"}]"));
        }

        [Fact]
        public void BreakdownRowsKeepServerOrderAndDefaultMissingFields()
        {
            // Rows keep the server's order and are not sorted by index.
            Breakdown[] rows = Breakdown.DeserealizeArray(
                "[{\"index\":5,\"user_id\":\"u\",\"tag\":1,\"money\":3000,\"status\":0,\"call_date\":\"2026-12-14 10:00:00\"},{\"index\":4}]");
            Assert.Equal(5, rows[0].index);
            Assert.Equal(1, rows[0].tag);
            Assert.Equal(3000, rows[0].money);
            // Fields missing from a row default to 0 or null.
            Assert.Equal(0, rows[1].money);
            Assert.Null(rows[1].user_id);
            Assert.Empty(Breakdown.DeserealizeArray("[]"));
        }

        [Fact]
        public void RequestJsonQuotesEveryValueSoTheClientsReplacementsApply()
        {
            SimpleJSON.JSONNode node = new SimpleJSON.JSONClass();
            node["user_id"] = "a\"b";
            // Setting AsLong stores the number as text, so the output quotes it as "500".
            node["batting_money"].AsLong = 500;
            SimpleJSON.JSONArray array = new SimpleJSON.JSONArray();
            array.Add(node);
            string text = array.ToString();
            Assert.Contains("\"batting_money\":\"500\"", text);
            // Parsing back restores the escaped quote and reads the quoted number as an int. A
            // missing key compares equal to null.
            SimpleJSON.JSONNode back = SimpleJSON.JSON.Parse(text)[0];
            Assert.Equal("a\"b", (string)back["user_id"]);
            Assert.Equal(500, back["batting_money"].AsInt);
            Assert.True(back["missing"] == null);
        }

        [Fact]
        public void AesWrapperRoundTripsThroughBase64()
        {
            // The cipher must differ from the plain text, be valid Base64 (FromBase64String throws
            // otherwise) and decrypt back to the same text, non-ASCII characters included.
            string cipher = AesBase64Wrapper.encrypt("{\"user_id\":\"버마\"}");
            Assert.NotEqual("{\"user_id\":\"버마\"}", cipher);
            Convert.FromBase64String(cipher);
            Assert.Equal("{\"user_id\":\"버마\"}", AesBase64Wrapper.decrypt(cipher));
        }

        [Fact]
        public void PrefSettersAreReadBackByInit()
        {
            PlayerPrefs.DeleteAll();
            PREF.SetSFX(false);
            PREF.SetBGM(false);
            PREF.SetLanguage(CountryLanguage.English);
            PREF.SetLastLoginId("tester");
            // CFG is set opposite to the saved values, so the asserts prove that Init overwrote
            // them from PlayerPrefs.
            CFG.isEnableSFX = true;
            CFG.isEnableBGM = true;
            CFG.WhereLanguage = CountryLanguage.Burmese;
            PREF.Init();
            Assert.False(CFG.isEnableSFX);
            Assert.False(CFG.isEnableBGM);
            Assert.Equal(CountryLanguage.English, CFG.WhereLanguage);
            // No first-run flag was saved after DeleteAll, so all three read back as true.
            Assert.True(CFG.isLadderFirstRun && CFG.isLottoryFirstRun && CFG.isRacingFirstRun);
            Assert.Equal("tester", PlayerPrefs.GetString(PREF.LastLoginId));
            PlayerPrefs.DeleteAll();
        }

        [Fact]
        public void SIntKeepsItsValueEncoded()
        {
            SInt value = new SInt();
            // A fresh SInt's encoded field equals 0x55555555 rather than 0.
            Assert.Equal(0x55555555, value.getEncoded());
            value.set(-12345);
            // The stored form differs from the value, and get or decode recovers it.
            Assert.NotEqual(-12345, value.getEncoded());
            Assert.Equal(-12345, value.get());
            // add works on the decoded value: -12345 + 2147483647 = 2147471302.
            value.add(int.MaxValue);
            Assert.Equal(unchecked(-12345 + int.MaxValue), value.get());
            Assert.Equal(77, SInt.decode(SInt.encode(77)));
        }

        [Fact]
        public void EaserCurvesHitTheirKnownPoints()
        {
            // The arguments are the curve, the time, a start of 0, 10 and a duration of 1. Halfway
            // through, linear, cubic and quint all reach 5, while cubic out reaches 10 × (1 −
            // 0.5³) = 8.75.
            Assert.Equal(5f, Easer.getCurrent(EASING.LINEAR, 0.5f, 0, 10, 1), 4);
            Assert.Equal(5f, Easer.getCurrent(EASING.CUBIC, 0.5f, 0, 10, 1), 4);
            Assert.Equal(8.75f, Easer.getCurrent(EASING.CUBICOUT, 0.5f, 0, 10, 1), 4);
            Assert.Equal(5f, Easer.getCurrent(EASING.QUINT, 0.5f, 0, 10, 1), 4);
            // Elastic out overshoots to about 1.03 at 0.8. Bounce out is exactly 0.75 at t =
            // 1.5/2.75, the low point of its second arc.
            Assert.Equal(1.03f, Easer.getCurrent(EASING.ELASTICOUT, 0.8f, 0, 1, 1), 2);
            Assert.Equal(0.75f, Easer.getCurrent(EASING.BOUNCEOUT, 1.5f / 2.75f, 0, 1, 1), 4);
            // At time 2, past the duration of 1, every curve holds the end value of 10.
            foreach (EASING e in Enum.GetValues(typeof(EASING)))
                Assert.Equal(10f, Easer.getCurrent(e, 2, 0, 10, 1), 3);
            // x and y move halfway, to 5 and 10, while z comes back as the end z of 3.
            Vector3 p = Easer.getCurrentPosition(new Vector3(0, 0, 0), new Vector3(10, 20, 3), EASING.LINEAR, 0.5f, 1);
            Assert.Equal(new[] { 5f, 10f, 3f }, new[] { p.x, p.y, p.z });
        }
    }
}
