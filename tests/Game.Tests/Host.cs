extern alias server;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    // Starts the game's server stand-in on a loopback port, points the client's requests at it
    // and gives every test a fresh engine, settings and language table.
    public class Host : IDisposable
    {
        WebApplication m_server;

        public Host(params string[] settings)
        {
            m_server = server::GameServer.Build(new[] { "--urls", "http://127.0.0.1:0" }.Concat(settings).ToArray());
            m_server.StartAsync().Wait();
            HttpClient.DefaultProxy = new WebProxy(m_server.Urls.First());
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            PREF.SetLanguage(CountryLanguage.English);
            USER.MyInfo.Init();
            SERVERDATA.Record.Init();
            SERVERDATA.RacingRecord.Init();
            SERVERDATA.ScrollNotice.list.Clear();
            // The ticker's place in the queue, as a new run starts it.
            typeof(SERVERDATA.UScrollNotice).GetField("pos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SERVERDATA.ScrollNotice, 0);
            PREF.Init();
            Lang.Instance.ReadTable();
        }

        // Loads the title screen as the start does and waits for the version check to pass.
        public static void Title()
        {
            Scenes.Register();
            Engine.LoadNow("Title");
            Assert.True(Engine.RunUntil(() => Program.Find("UpdateManager") != null && Program.Find("Panel_VersionCheck") == null, 10), "version check");
        }

        public static LobbyManager Lobby()
        {
            Title();
            Program.Command("TitleManager Login");
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<LobbyManager>() != null, 10), "lobby");
            Engine.Run(0.8f);
            return Object.FindObjectOfType<LobbyManager>();
        }

        public static Text Text(string name)
        {
            return Program.Find(name).GetComponent<Text>();
        }

        // Checks the dialog's text, presses its OK and lets it close.
        public static void Ok(string popup, string expected)
        {
            Assert.Equal(expected, Text(popup + "_Content").text);
            Program.Command(popup + " onOkPressed");
            Engine.Run(0.2f);
        }

        // Runs frames until the request's answer arrives.
        public static (bool, string) Request(Action<WebProtocolManager.ResultDelegate> send)
        {
            (bool, string)? answer = null;
            send((success, text) => answer = (success, text));
            Assert.True(Engine.RunUntil(() => answer != null, 10), "no answer");
            return answer.Value;
        }

        public void Dispose()
        {
            Engine.Reset();
            m_server.StopAsync().Wait();
            PlayerPrefs.DeleteAll();
        }
    }
}
