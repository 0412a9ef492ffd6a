/*
 * Checks the account, money and rank calls of WebProtocolManager against the game server that Host
 * starts, one Host with its own settings per test. A test fills USER.MyInfo with what a call
 * reads, lets Host.Request run frames until the (success, text) answer arrives, and compares that
 * answer or parses it with the game's Deserealize methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AccountTests
    {
        static WebProtocolManager Client()
        {
            GameObject go = new GameObject("WebProtocolManager");
            go.AddComponent<AndroidManager>();
            WebProtocolManager web = go.AddComponent<WebProtocolManager>();
            Engine.Frame();
            return web;
        }

        /// <summary>
        /// SignUp reads the account from USER.MyInfo, so every field is set each time; the default
        /// code AAAAA matches the --ManagerCodes of the first test.
        /// </summary>
        static (bool, string) SignUp(WebProtocolManager web, string id, string nick, string phone, string code = "AAAAA")
        {
            USER.MyInfo.loginId = id;
            USER.MyInfo.loginPw = "secret";
            USER.MyInfo.name = nick;
            USER.MyInfo.phone = phone;
            USER.MyInfo.manager_code = code;
            return Host.Request(web.SignUp);
        }

        [Fact]
        public void SignUpAnswersEachCodeAndLogInNeedsTheRightPassword()
        {
            using (new Host("--ManagerCodes", "AAAAA"))
            {
                WebProtocolManager web = Client();
                Assert.Equal((true, "Registration is complete."), SignUp(web, "mina", "Mina", "0911"));
                // Each failing case below differs from a valid sign-up in one field only, so its
                // answer names that field; an empty id gives the general failure.
                Assert.Equal((false, "This ID is already in use."), SignUp(web, "mina", "Other", "0922"));
                Assert.Equal((false, "This nickname is already in use."), SignUp(web, "zaw", "Mina", "0922"));
                Assert.Equal((false, "This phone number is already registered."), SignUp(web, "zaw", "Zaw", "0911"));
                Assert.Equal((false, "The manager code does not match."), SignUp(web, "zaw", "Zaw", "0922", "BBBBB"));
                Assert.Equal((false, "Sign-up failed."), SignUp(web, "", "Zaw", "0922"));

                // Init clears the fields, so the name, phone and money checked below come from the
                // login's row; with no --StartMoney set, a new account holds 100000.
                USER.MyInfo.Init();
                USER.MyInfo.loginId = "mina";
                USER.MyInfo.loginPw = "wrong";
                Assert.Equal((false, "Login failed."), Host.Request(web.Login));
                USER.MyInfo.loginPw = "secret";
                (bool ok, string row) = Host.Request(web.Login);
                Assert.True(ok && USER.MyInfo.Deserealize(row));
                Assert.Equal(("Mina", "0911", 100000L), (USER.MyInfo.name, USER.MyInfo.phone, USER.MyInfo.money));
                // The sign-up also leaves loginId nulla and the password secret in USER.MyInfo for
                // the next login; an id and nickname that begin with null must read back as text.
                SignUp(web, "nulla", "nullah", "0955");
                (ok, row) = Host.Request(web.Login);
                Assert.True(ok && USER.MyInfo.Deserealize(row));
                Assert.Equal(("nulla", "nullah"), (USER.MyInfo.loginId, USER.MyInfo.name));
            }
        }

        [Fact]
        public void MoneyCallsAndTheirListsReadBack()
        {
            using (new Host("--StartMoney", "50000", "--BankInfo", "Bank A 123"))
            {
                WebProtocolManager web = Client();
                Assert.Equal((true, "Bank A 123"), Host.Request(web.HelpBankInfo));
                USER.MyInfo.loginId = "guest1";
                // guest1 never signs up, yet its money reads back as the --StartMoney of 50000.
                web.GetMyInfo();
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 50000, 10));

                USER.MyInfo.loginId = "other";
                USER.MyInfo.phone = "0933";
                SignUp(web, "other", "Other", "0933");
                USER.MyInfo.loginId = "guest1";
                // The phone 0933 was just registered by the other account, so this edit is refused
                // and the one with 0944 passes.
                ChangeUserInfo change = new ChangeUserInfo { update_info = "1", user_id = "guest1", now_password = "", new_password = "", b_info = "", hp_num = "0933" };
                Assert.Equal((false, "This phone number is already registered."), Host.Request(d => web.EditInfo(d, change)));
                change.hp_num = "0944";
                Assert.Equal((true, "100"), Host.Request(d => web.EditInfo(d, change)));

                Assert.True(Host.Request(d => web.CallDeposit(d, "3000", "Mina Bank A")).Item1);
                Assert.True(Host.Request(d => web.CallWithdraw(d, "2000")).Item1);
                Assert.Equal((false, "The withdrawal is not possible, for one of these reasons:\n - the phone number or account number differs\n - the amount is more than your money\n - an input error"),
                    Host.Request(d => web.CallWithdraw(d, "999999")));
                // Only the 2000 withdrawal moves money, 50000 - 2000 = 48000: the 3000 deposit
                // changes none, and 999999 is more than the money held.
                Assert.True(Engine.RunUntil(() => USER.MyInfo.money == 48000, 10));

                Breakdown[] inOut = Breakdown.DeserealizeArray(Host.Request(d => web.BreakdownList(d, 0)).Item2);
                // Newest first: the withdrawal, tag 1, is listed ahead of the earlier deposit, tag
                // 0; the refused withdrawal is not listed.
                Assert.Equal(new[] { (1, 2000), (0, 3000) }, Array.ConvertAll(inOut, b => (b.tag, b.money)));
                List<BetList> log = BetList.DeserealizeArray(Host.Request(d => web.BetList(d, 0)).Item2);
                Assert.Single(log);
                Assert.Equal((50000, -2000, 48000), (log[0].past_money, log[0].chage_money, log[0].current_money));
            }
        }

        [Fact]
        public void RanksAndRaceResultsReadBack()
        {
            using (new Host("--RaceSeconds", "60", "--LadderSeconds", "60"))
            {
                WebProtocolManager web = Client();
                USER.MyInfo.loginId = "guest2";
                USER.MyInfo.DeserealizeRank(Host.Request(web.GetRank).Item2);
                // guest2 has placed no bets and is still given rank 1.
                Assert.Equal((0, 1), (USER.MyInfo.batting_num, USER.MyInfo.rank));
                USER.MyInfo.DeserealizeRacingRank(Host.Request(web.GetRacingRank).Item2);
                Assert.Equal((0, 1), (USER.MyInfo.racing_batting_num, USER.MyInfo.racing_rank));

                SERVERDATA.RacingRecord.Init();
                SERVERDATA.RacingRecord.DeserealizeList(Host.Request(d => web.GetRacingGameResult(d, 0, DateTime.Now.AddSeconds(-60))).Item2);
                RacingRecordInfo last = SERVERDATA.RacingRecord.list[SERVERDATA.RacingRecord.list.Count - 1];
                RacingRecordInfo again = SERVERDATA.RacingRecord.DeserealizeOne(Host.Request(web.GetRacingLastResult).Item2);
                Assert.Equal((last.result_time, last.rank), (again.result_time, again.rank));
                // The rank is three digits holding 1, 2 and 3 in one of their six orders.
                Assert.Contains(last.rank, new[] { 123, 132, 213, 231, 312, 321 });
            }
        }
    }
}
