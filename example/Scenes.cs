// The engine's part of each scene: just the objects that the scene's scripts look up or bind, with
// their fields set as the scene would set them. No art: images and clips are blank.
using Helper;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Lobby", Lobby);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static PopupEffScaleAni Popup(GameObject go)
    {
        PopupEffScaleAni ani = go.AddComponent<PopupEffScaleAni>();
        ani.animationTarget = go;
        ani.OnAniLength = 0.2f;
        ani.OnAniEasing = EASING.BOUNCEOUT;
        ani.OnAniFrom = 0.5f;
        ani.OffAniLength = 0.1f;
        ani.OffAniEasing = EASING.CUBICIN;
        ani.OffAniTo = 0.5f;
        return ani;
    }

    static PopupActor Dialog(string name, GameObject canvas)
    {
        GameObject go = Make(name, canvas, false);
        Popup(go);
        PopupActor popup = go.AddComponent<PopupActor>();
        popup.m_title = Label(name + "_Title", go);
        popup.m_content = Label(name + "_Content", go);
        return popup;
    }

    // Every scene has a Canvas, an SEPlayer with its clips and the manager's two dialogs.
    static GameObject Common(MySceneManager manager)
    {
        GameObject canvas = Make("Canvas");
        GameObject se = Make("SEPlayer");
        SEPlayer player = se.AddComponent<SEPlayer>();
        player.source = se.AddComponent<AudioSource>();
        player.clips = new AudioClip[15];
        for (int i = 0; i < player.clips.Length; i++)
            player.clips[i] = new AudioClip { name = "se" + i };
        manager.popup1 = Dialog("Popup1", canvas);
        manager.popup2 = Dialog("Popup2", canvas);
        return canvas;
    }

    static void Title()
    {
        TitleManager title = Make<TitleManager>("TitleManager");
        GameObject canvas = Common(title);
        WebProtocolManager web = Make<WebProtocolManager>("WebProtocolManager");
        web.pleaseWait = Make<WaitSpinner>("WaitSpinner", web.gameObject, false);
        Make<AndroidManager>("AndroidManager");
        GameObject bgm = Make("BGMPlayer");
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<BGMPlayer>();

        title.m_panelMain = Make("Panel_Main", canvas);
        title.m_panelRegister = Make("Panel_Register", canvas, false);

        UpdateManager update = Make<UpdateManager>("UpdateManager");
        update.panel_VersionCheck = Make("Panel_VersionCheck", canvas);
        update.panel_checking = Make("Panel_Checking", update.panel_VersionCheck);
        update.panel_update = Make("Panel_Update", update.panel_VersionCheck, false);
        update.panel_error = Make("Panel_Error", update.panel_VersionCheck, false);
        update.panel_Inspect = Make("Panel_Inspect", update.panel_VersionCheck, false);
        update.Text_Inspect = Label("Text_Inspect", update.panel_Inspect);

        Panel_Title_VersionCheck texts = update.panel_VersionCheck.AddComponent<Panel_Title_VersionCheck>();
        texts.m_txtCheking = Label("Text_Checking", update.panel_checking);
        texts.m_txtUpdate = Label("Text_Update", update.panel_update);
        texts.m_btnUpdate = Label("Button_Update", update.panel_update, "Update");
        texts.m_txtError = Label("Text_Error", update.panel_error, "The server cannot be reached.");
        texts.m_btnRetry = Label("Button_Retry", update.panel_error, "Retry");
        texts.m_btnExit = Label("Button_Exit", update.panel_error, "Exit");
        texts.m_btnExit2 = Label("Button_Exit2", update.panel_Inspect, "Exit");
    }

    static void Lobby()
    {
        LobbyManager lobby = Make<LobbyManager>("LobbyManager");
        GameObject canvas = Common(lobby);
        lobby.m_panelMain = Make("Panel_Main", canvas);
        lobby.m_panelSetting = Make("Panel_Setting", canvas, false);
        lobby.m_panelGameInfo = Make("Panel_GameInfo", canvas, false);
        lobby.m_panelNotice = Make("Panel_Notice", canvas, false);
        lobby.m_panelShop = Make("Panel_Shop", canvas, false);
        lobby.m_panelBetList = Make("Panel_BetList", canvas, false);

        GameObject notice = Make("Popup_Notice");
        Popup(notice);
        Popup_Notice popup = notice.AddComponent<Popup_Notice>();
        popup.scroll = Make<ScrollRect>("Notice_Scroll", notice);
        popup.noticeText = Label("Notice_Text", popup.scroll.gameObject);
        popup.loadingText = Label("Notice_Loading", notice, "Loading...").gameObject;
        popup.noticeSkipButton = Make<Toggle>("Notice_Skip", notice);
        Engine.MakePrefab(notice);
        lobby.m_popup_notice = notice;

        GameObject notice2 = Make("Popup_Notice2", canvas, false);
        Popup(notice2);
        lobby.m_popup_notice2 = notice2.AddComponent<Popup_Notice2>();
        lobby.m_popup_notice2.scroll = Make<ScrollRect>("Notice2_Scroll", notice2);
        lobby.m_popup_notice2.m_textNotice = Label("Notice2_Text", lobby.m_popup_notice2.scroll.gameObject);

        ScrollRect carousel = Make<ScrollRect>("UI_GameList", lobby.m_panelMain);
        carousel.horizontalNormalizedPosition = 0.5f;
        UI_GameList games = carousel.gameObject.AddComponent<UI_GameList>();
        games.m_textTitle = Label("Text_GameTitle", lobby.m_panelMain);
        string[] titles = { "Ladder", "Lottery", "Racing" };
        games.screenObjects = new ListItem_Game[titles.Length];
        games.userInfo = new GameObject[titles.Length];
        for (int i = 0; i < titles.Length; i++)
        {
            games.screenObjects[i] = Make<ListItem_Game>("ListItem_Game_" + titles[i], carousel.gameObject);
            games.screenObjects[i].m_title = titles[i];
            Make<Image>("Image", games.screenObjects[i].gameObject);
            games.userInfo[i] = Make("UserInfo_" + titles[i], lobby.m_panelMain, i == 1);
        }

        GameObject range = Make("TextScrollRange", lobby.m_panelMain);
        (range.transform as RectTransform).sizeDelta = new Vector2(720, 40);
        Text ticker = Label("UI_TextScroll", range);
        ticker.fontSize = 20;
        ticker.gameObject.AddComponent<UI_TextScroll>().scrollRange = range.transform as RectTransform;
    }
}
