// The engine's part of each scene: just the objects that the scene's scripts look up or bind, with
// their fields set as the scene would set them. No art: images and clips are blank.
using System.Linq;
using Helper;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is tied to the method that builds its objects. The lottery scene's key is
    /// spelled in lowercase, unlike the other four, so a load must use "lottery" as written.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Lobby", Lobby);
        Engine.RegisterScene("Ingame", Ingame);
        Engine.RegisterScene("lottery", Lottery);
        Engine.RegisterScene("Racing", Racing);
    }

    /// <summary>
    /// The parent is set before SetActive, so an object made inactive also hides its children from
    /// activeInHierarchy. Program.Find and Program.Show skip such objects until a script activates
    /// them.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component, not the object; callers reach the object through .gameObject.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The default text is empty, and Program.Show prints only texts that are not empty. A label
    /// built without text stays out of the show output until a script fills it.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets the scale animation to act on its own object. Opening runs 0.2 s from 0.5 with
    /// BOUNCEOUT, and closing runs 0.1 s to 0.5 with CUBICIN.
    /// </summary>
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

    /// <summary>
    /// The dialog starts inactive, so the first PopupActor.On finds activeSelf false and opens it
    /// with SetActive(true). Its labels take the dialog's name, for example "Popup1_Title" and
    /// "Popup1_Content".
    /// </summary>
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
        // The canvas is a root object, and every panel, dialog and tutorial in the scene builders
        // hangs from it.
        GameObject canvas = Make("Canvas");
        GameObject se = Make("SEPlayer");
        SEPlayer player = se.AddComponent<SEPlayer>();
        player.source = se.AddComponent<AudioSource>();
        // The clips are named by index, se0 through se14.
        player.clips = new AudioClip[15];
        for (int i = 0; i < player.clips.Length; i++)
            player.clips[i] = new AudioClip { name = "se" + i };
        // Both dialogs sit under the canvas and start closed. Every manager passed here is used as
        // a MySceneManager, so each scene gets its own popup1 and popup2.
        manager.popup1 = Dialog("Popup1", canvas);
        manager.popup2 = Dialog("Popup2", canvas);
        return canvas;
    }

    static void Title()
    {
        // Common runs right after the manager exists, so the canvas is ready before any panel is
        // parented to it.
        TitleManager title = Make<TitleManager>("TitleManager");
        GameObject canvas = Common(title);
        WebProtocolManager web = Make<WebProtocolManager>("WebProtocolManager");
        // The spinner is an inactive child of WebProtocolManager.
        web.pleaseWait = Make<WaitSpinner>("WaitSpinner", web.gameObject, false);
        Make<AndroidManager>("AndroidManager");
        GameObject bgm = Make("BGMPlayer");
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<BGMPlayer>();

        // Only Panel_Main starts visible; Panel_Register waits inactive.
        title.m_panelMain = Make("Panel_Main", canvas);
        title.m_panelRegister = Make("Panel_Register", canvas, false);

        UpdateManager update = Make<UpdateManager>("UpdateManager");
        // The version check panel starts showing its checking child. The update, error and inspect
        // children are inactive, so their texts stay out of show until one of them is turned on.
        update.panel_VersionCheck = Make("Panel_VersionCheck", canvas);
        update.panel_checking = Make("Panel_Checking", update.panel_VersionCheck);
        update.panel_update = Make("Panel_Update", update.panel_VersionCheck, false);
        update.panel_error = Make("Panel_Error", update.panel_VersionCheck, false);
        update.panel_Inspect = Make("Panel_Inspect", update.panel_VersionCheck, false);
        update.Text_Inspect = Label("Text_Inspect", update.panel_Inspect);

        // The button captions are plain Text labels. Once Panel_Error is active, show lists them
        // as lines such as "Button_Retry: Retry".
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
        // Of the six lobby panels, only Panel_Main starts active.
        lobby.m_panelMain = Make("Panel_Main", canvas);
        lobby.m_panelSetting = Make("Panel_Setting", canvas, false);
        lobby.m_panelGameInfo = Make("Panel_GameInfo", canvas, false);
        lobby.m_panelNotice = Make("Panel_Notice", canvas, false);
        lobby.m_panelShop = Make("Panel_Shop", canvas, false);
        lobby.m_panelBetList = Make("Panel_BetList", canvas, false);

        // Unlike Popup_Notice2, this popup has no parent and is left active. It is handed to
        // Engine.MakePrefab only after its scroll, texts and toggle are attached.
        GameObject notice = Make("Popup_Notice");
        Popup(notice);
        Popup_Notice popup = notice.AddComponent<Popup_Notice>();
        popup.scroll = Make<ScrollRect>("Notice_Scroll", notice);
        popup.noticeText = Label("Notice_Text", popup.scroll.gameObject);
        // The loading text is kept as a GameObject, not a Text, so the popup gets the whole
        // object.
        popup.loadingText = Label("Notice_Loading", notice, "Loading...").gameObject;
        popup.noticeSkipButton = Make<Toggle>("Notice_Skip", notice);
        Engine.MakePrefab(notice);
        lobby.m_popup_notice = notice;

        // The second notice popup lives under the canvas and starts inactive. Its text is parented
        // to the popup's own ScrollRect object.
        GameObject notice2 = Make("Popup_Notice2", canvas, false);
        Popup(notice2);
        lobby.m_popup_notice2 = notice2.AddComponent<Popup_Notice2>();
        lobby.m_popup_notice2.scroll = Make<ScrollRect>("Notice2_Scroll", notice2);
        lobby.m_popup_notice2.m_textNotice = Label("Notice2_Text", lobby.m_popup_notice2.scroll.gameObject);

        // The carousel starts at 0.5, halfway along its three cards.
        ScrollRect carousel = Make<ScrollRect>("UI_GameList", lobby.m_panelMain);
        carousel.horizontalNormalizedPosition = 0.5f;
        UI_GameList games = carousel.gameObject.AddComponent<UI_GameList>();
        games.m_textTitle = Label("Text_GameTitle", lobby.m_panelMain);
        // The order of titles sets the card order and the names, for example ListItem_Game_Racing
        // and UserInfo_Racing.
        string[] titles = { "Ladder", "Lottery", "Racing" };
        games.screenObjects = new ListItem_Game[titles.Length];
        games.userInfo = new GameObject[titles.Length];
        for (int i = 0; i < titles.Length; i++)
        {
            games.screenObjects[i] = Make<ListItem_Game>("ListItem_Game_" + titles[i], carousel.gameObject);
            games.screenObjects[i].m_title = titles[i];
            Make<Image>("Image", games.screenObjects[i].gameObject);
            // i == 1 makes only UserInfo_Lottery, the second card's, start active.
            games.userInfo[i] = Make("UserInfo_" + titles[i], lobby.m_panelMain, i == 1);
        }

        // The ticker's range is 720 by 40. UI_TextScroll receives that RectTransform, not the
        // label's own.
        GameObject range = Make("TextScrollRange", lobby.m_panelMain);
        (range.transform as RectTransform).sizeDelta = new Vector2(720, 40);
        Text ticker = Label("UI_TextScroll", range);
        ticker.fontSize = 20;
        ticker.gameObject.AddComponent<UI_TextScroll>().scrollRange = range.transform as RectTransform;
    }

    static Panel_Ingame_Tutorial Tutorial(GameObject canvas)
    {
        // The panel and its three pages start inactive. When the panel is activated, OnEnable
        // shows Tutorial_Page1, and NextTutorial hides the panel after Tutorial_Page3.
        Panel_Ingame_Tutorial tutorial = Make<Panel_Ingame_Tutorial>("Panel_Tutorial", canvas, false);
        tutorial.m_pages = new GameObject[3];
        for (int i = 0; i < tutorial.m_pages.Length; i++)
            tutorial.m_pages[i] = Make("Tutorial_Page" + (i + 1), tutorial.gameObject, false);
        return tutorial;
    }

    /// <summary>
    /// Puts an Image, a Button and T on one object and returns T.
    /// </summary>
    static T Button<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go.AddComponent<T>();
    }

    static Record_OddEven Marker(string name, GameObject parent)
    {
        // The marker and its four children, Left3, Left4, Right3 and Right4, all start inactive.
        Record_OddEven marker = Make<Record_OddEven>(name, parent, false);
        marker.left3 = Make("Left3", marker.gameObject, false);
        marker.left4 = Make("Left4", marker.gameObject, false);
        marker.right3 = Make("Right3", marker.gameObject, false);
        marker.right4 = Make("Right4", marker.gameObject, false);
        return marker;
    }

    // A ladder of rungs that each grow across in a quarter of a second.
    static LineGroup Ladder(string name, GameObject parent, int lines)
    {
        // Rungs are named Line0 to Line{lines-1} and stored in m_LineArray in that order. Each is
        // 250 by 10, starts at x scale 0 and has speed 2 along x.
        LineGroup group = Make<LineGroup>(name, parent);
        group.m_LineArray = new LineAnimation[lines];
        for (int i = 0; i < lines; i++)
        {
            LineAnimation line = Make<LineAnimation>("Line" + i, group.gameObject);
            (line.transform as RectTransform).sizeDelta = new Vector2(250, 10);
            line.m_initScale = new Vector3(0, 1, 1);
            line.m_speed = new Vector2(2, 0);
            group.m_LineArray[i] = line;
        }
        return group;
    }

    static void Ingame()
    {
        IngameManager manager = Make<IngameManager>("IngameManager");
        GameObject canvas = Common(manager);
        manager.m_tutorial = Tutorial(canvas);

        PlayManager play = Make<PlayManager>("PlayManager");
        play.manager = manager;
        play.m_Curtain = Make("Curtain", canvas);
        // The four ladders have 3, 4, 3 and 4 rungs, matching their names.
        play.left3 = Ladder("Ladder_Left3", canvas, 3);
        play.left4 = Ladder("Ladder_Left4", canvas, 4);
        play.right3 = Ladder("Ladder_Right3", canvas, 3);
        play.right4 = Ladder("Ladder_Right4", canvas, 4);
        play.m_panelResult = Make("Panel_Result", canvas, false);
        play.m_textResult = Label("Text_Result", play.m_panelResult);
        play.WinEff = Make("WinEff", canvas, false);
        play.LoseEff = Make("LoseEff", canvas, false);
        // The betting button's caption is its child Text_BtnBat, which starts empty.
        play.m_btnBatting = Make<Button>("Button_Batting", canvas);
        play.m_textBtnBat = Label("Text_BtnBat", play.m_btnBatting.gameObject);
        play.m_btnOdd = Button<OddEvenButton>("Button_Odd", canvas);
        play.m_btnEven = Button<OddEvenButton>("Button_Even", canvas);
        play.m_oddBat = Make("OddBat", canvas, false);
        play.m_evenBat = Make("EvenBat", canvas, false);
        play.m_textUserMoney = Label("Text_UserMoney", canvas);
        play.m_panelBetMoney = Make("Panel_BetMoney", canvas);
        // "type Input_Money 500" in Program sets this field's text. Show prints it as
        // "Input_Money: [500]".
        play.m_inputMoney = Make<InputField>("Input_Money", play.m_panelBetMoney);
        play.batText1 = Label("Text_Bat1", play.m_panelBetMoney, "500");
        play.batText2 = Label("Text_Bat2", canvas, "500");
        // The alert label is active and not empty, so show lists it as soon as the scene loads.
        play.m_textAlertMessage = Label("Text_Alert", canvas, "Betting is closed for this round.");

        play.m_timer = Make<LadderTimer>("LadderTimer", canvas);
        play.m_timer.m_timerCircleFill = Make<Image>("Image_TimerFill", play.m_timer.gameObject);
        play.m_timer.m_TimerText = Label("Text_Timer", play.m_timer.gameObject);
        play.m_timer.m_textTurnCount = Label("Text_TurnCount", play.m_timer.gameObject);

        play.m_situation = Make<Panel_Ingame_Situation>("Panel_Situation", canvas);
        play.m_situation.m_sliderOdd = Make<Slider>("Slider_Odd", play.m_situation.gameObject);
        play.m_situation.m_sliderEven = Make<Slider>("Slider_Even", play.m_situation.gameObject);
        play.m_situation.text_turn = Label("Text_Turn", play.m_situation.gameObject);
        play.m_situation.debug_batEven = Label("Text_DebugEven", play.m_situation.gameObject);

        // The record row is built at the root, with a date label, a slider and two markers, before
        // it goes to Engine.MakePrefab.
        GameObject item = Make("ListItem_Record");
        ListItem_Record record = item.AddComponent<ListItem_Record>();
        record.m_date = Label("Record_Date", item);
        record.m_batSituation = Make<Slider>("Record_Slider", item);
        record.m_odd = Marker("Record_Odd", item);
        record.m_even = Marker("Record_Even", item);
        Engine.MakePrefab(item);

        // The record panel is 720 by 480 and is given the row template as ListItem_record.
        Panel_Ingame_Record panel = Make<Panel_Ingame_Record>("Panel_Record", canvas);
        (panel.transform as RectTransform).sizeDelta = new Vector2(720, 480);
        panel.manager = manager;
        panel.ListItem_record = item;
        GameObject scroll = Make("Record_Scroll", panel.gameObject);
        ScrollRect records = scroll.AddComponent<ScrollRect>();
        // The list starts at the top, vertical position 1.
        records.verticalNormalizedPosition = 1;
        // Every onValueChanged calls BottomScroll with the ScrollRect itself; the position the
        // event passes is ignored.
        records.onValueChanged.AddListener(position => panel.BottomScroll(records));
        // New rows go under Record_Container, inside the scroll object.
        panel.m_container = Make("Record_Container", scroll).transform as RectTransform;
        panel.text_finalOdd = Label("Text_FinalOdd", panel.gameObject);
        panel.text_finalEven = Label("Text_FinalEven", panel.gameObject);
        panel.m_textDateRound = Label("Text_DateRound", panel.gameObject);
        // The close button starts inactive.
        panel.m_buttonX = Make("Button_X", panel.gameObject, false);
        play.m_panel_record = panel;
    }

    static void Lottery()
    {
        LottoryManager manager = Make<LottoryManager>("LottoryManager");
        GameObject canvas = Common(manager);
        manager.m_tutorial = Tutorial(canvas);
        // The user's name and money labels start empty.
        manager.m_userName = Label("Text_UserName", canvas);
        manager.m_userMoney = Label("Text_UserMoney", canvas);

        LotteryPlayManager play = Make<LotteryPlayManager>("LotteryPlayManager");
        play.manager = manager;
        play.textSetindex = Label("Text_SetIndex", canvas);
        play.textValue = Label("Text_Value", canvas);
        play.textStatus = Label("Text_Status", canvas);
        play.textCurrentValue = Label("Text_CurrentValue", canvas);
        play.m_timer = Make<LotteryTimer>("LotteryTimer", canvas);
        play.m_timer.m_TimerText = Label("Text_LotteryTimer", play.m_timer.gameObject);
        // Panel_List starts active and Panel_Betting inactive. Button_GoBetting is under the list
        // panel, so it can be found before betting opens.
        play.PanelList = Make("Panel_List", canvas);
        play.PanelBetting = Make("Panel_Betting", canvas, false);
        play.m_btnBetting = Make<Button>("Button_GoBetting", play.PanelList);

        // Betting rows have four labels, for date, number, money and status, and are built at the
        // root before MakePrefab.
        GameObject row = Make("Listitem_LotteryBettingFinish");
        Listitem_LotteryBettingFinish finish = row.AddComponent<Listitem_LotteryBettingFinish>();
        finish.m_date = Label("Bet_Date", row);
        finish.m_number = Label("Bet_Number", row);
        finish.m_money = Label("Bet_Money", row);
        finish.m_status = Label("Bet_Status", row);
        Engine.MakePrefab(row);
        // The betting list is given both managers, the row template and a container child to fill.
        play.m_bettingList = Make<LotteryBettingList>("LotteryBettingList", play.PanelList);
        play.m_bettingList.manager = manager;
        play.m_bettingList.playmanager = play;
        play.m_bettingList.m_listitem = row;
        play.m_bettingList.m_container = Make("BettingList_Container", play.m_bettingList.gameObject).transform as RectTransform;

        // A previous number is a bare object with only a Text component.
        GameObject previous = Make("PreviousNumber");
        previous.AddComponent<Text>();
        Engine.MakePrefab(previous);
        PreviousNumberList numbers = Make<PreviousNumberList>("PreviousNumberList", play.PanelList);
        numbers.manager = manager;
        numbers.listItem = previous;
        numbers.m_container = Make("PreviousNumber_Container", numbers.gameObject).transform as RectTransform;

        // A picked number row holds one label, LotteryNum, as m_Num.
        GameObject pick = Make("ListItem_LotteryNum");
        pick.AddComponent<ListItem_LotteryNum>().m_Num = Label("LotteryNum", pick);
        Engine.MakePrefab(pick);
        // AlreadyNumbers carries its own ScrollRect on the same object, and its rows go under
        // AlreadyNumbers_Container.
        play.m_already = Make<AlreadyNumbers>("AlreadyNumbers", play.PanelBetting);
        play.m_already.listItem = pick;
        play.m_already.scroll = play.m_already.gameObject.AddComponent<ScrollRect>();
        play.m_already.m_container = Make("AlreadyNumbers_Container", play.m_already.gameObject).transform as RectTransform;

        NumberPad pad = Make<NumberPad>("NumberPad", play.PanelBetting);
        // The pad and the gather popup (m_gather.already) share this one AlreadyNumbers.
        pad.already = play.m_already;
        pad.m_imageInput = Make("Image_Input", pad.gameObject, false);
        pad.m_textNumber = Label("Text_PadNumber", pad.gameObject);
        pad.m_textEachMoney = Label("Text_EachMoney", pad.gameObject);
        pad.m_textSumMoney = Label("Text_SumMoney", pad.gameObject);
        pad.m_textAdd = Label("Text_Add", pad.gameObject);
        // The betting popup is an inactive child of the pad. The pad keeps the popup's scale
        // animation, not the object.
        GameObject stake = Make("Popup_Betting", pad.gameObject, false);
        pad.popup_betting = Popup(stake);
        pad.m_textEachMoney2 = Label("Text_EachMoney2", stake);
        pad.m_textSumMoney2 = Label("Text_SumMoney2", stake);
        play.m_pad = pad;

        // The gather popup sits under the canvas and starts inactive.
        GameObject gather = Make("Popup_NumberGather", canvas, false);
        Popup(gather);
        manager.m_gather = gather.AddComponent<NumberGather>();
        manager.m_gather.already = play.m_already;
    }

    static void Racing()
    {
        RacingManager manager = Make<RacingManager>("RacingManager");
        GameObject canvas = Common(manager);
        manager.m_tutorial = Tutorial(canvas);

        RacingPlayManager play = Make<RacingPlayManager>("RacingPlayManager");
        play.manager = manager;
        play.m_animals = new CharacterBetting[3];
        for (int i = 0; i < play.m_animals.Length; i++)
        {
            // Animals are named Animal0 to Animal2, with order equal to the index. Each one's
            // input, buttons and complete text carry the same digit, for example Input_Money1 and
            // Button_Bet1.
            CharacterBetting animal = Make<CharacterBetting>("Animal" + i, canvas);
            animal.manager = manager;
            animal.playmanager = play;
            animal.order = i;
            animal.m_money = Make<InputField>("Input_Money" + i, animal.gameObject);
            animal.m_btnBetting = Make<Button>("Button_Bet" + i, animal.gameObject);
            animal.m_btnPlus = Make<Button>("Button_Plus" + i, animal.gameObject);
            animal.m_btnMinus = Make<Button>("Button_Minus" + i, animal.gameObject);
            animal.m_textCompleteMoney = Label("Text_Complete" + i, animal.gameObject);
            // The completed stake text starts hidden.
            animal.m_textCompleteMoney.gameObject.SetActive(false);
            play.m_animals[i] = animal;
        }
        // ToArray runs inside each pass, so the current i is used. Animal1 gets [Animal0, Animal2]
        // and every animal gets the other two.
        for (int i = 0; i < play.m_animals.Length; i++)
            play.m_animals[i].another_animal = play.m_animals.Where(a => a != play.m_animals[i]).ToArray();

        // The runner has four blank sprites, with a 0.1 s frame delay and a 0.5 s loop delay.
        CharacterAnimation run = Make<CharacterAnimation>("CharacterAnimation", canvas);
        run.image = run.gameObject.AddComponent<Image>();
        run.sprites = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        run.frameDelay = 0.1f;
        run.loopDelay = 0.5f;
    }
}
