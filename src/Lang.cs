using System.Collections.Generic;
using System;
using System.Xml;

using UnityEngine;

/// <summary>
/// Keys for localized interface text. Each constant's value must equal a "key" attribute in the XML
/// tables; the value is what gets looked up, not the constant name.
/// </summary>
public class Lang
{
	// map info.
	public const string Error = "Error";
	public const string Notification = "Notification";
	public const string Success = "Success";
	public const string Fail = "Fail";
	public const string Done = "Done";
	public const string OK = "OK";
	public const string Cancel = "Cancel";
	public const string Yes = "Yes";
	public const string No = "No";
	public const string Close = "Close";
	public const string Submit = "Submit";
	public const string Reply = "Reply";
	public const string Send = "Send";
	public const string Delete = "Delete";
	public const string VersionCheck = "VersionCheck";
	public const string NewVersion = "NewVersion";
	public const string CreateID = "CreateID";
	public const string Register = "Register";
	public const string RegisterFrom = "RegisterFrom";
	public const string UserID = "UserID";
	public const string Password = "Password";
	public const string ConfirmPassword = "ConfirmPassword";
	public const string Name = "Name";
	/// <summary>
	/// The value differs from the name here: the table row must use "E-Mail" with a hyphen.
	/// </summary>
	public const string EMail = "E-Mail";
	public const string Phone = "Phone";
	public const string FillBlank = "FillBlank";
	public const string IDShort = "IDShort";
	public const string IDLong = "IDLong";
	/// <summary>
	/// Lookups are case-sensitive, so "E-mailShort" here and "E-MailShort" below are two separate
	/// table keys, and each needs its own row.
	/// </summary>
	public const string EmailShort = "E-mailShort";
	public const string NameShort = "NameShort";
	public const string NameLong = "NameLong";
	public const string PasswordShort = "PasswordShort";
	public const string CheckPassword = "CheckPassword";
	public const string EMailShort = "E-MailShort";
	public const string PhoneShort = "PhoneShort";
	public const string IDDuplicate = "IDDuplicate";
	public const string NameDuplicate = "NameDuplicate";
	public const string EMailDuplicate = "E-MailDuplicate";
	public const string PhoneDuplicate = "PhoneDuplicate";
	public const string FacebookDuplicate = "FacebookDuplicate";
	public const string Registered = "Registered";
	public const string SignUp = "SignUp";
	public const string PasswordDuplicate = "PasswordDuplicate";
	public const string SignIn = "SignIn";
	public const string CheckIDPassword = "CheckIDPassword";
	public const string IncorrectIDPassword = "IncorrectIDPassword";
	public const string PleaseWait = "PleaseWait";
	public const string Betting = "Betting";			// 베팅
	public const string BankMoney = "BankMoney";		// 금고 잔고
	public const string Limit = "Limit";
	public const string Enter = "Enter";
	public const string JackpotBroad1 = "JackpotBroad1";		// 1등 잭팟 당첨
	public const string JackpotBroad2 = "JackpotBroad2";		// 2등 잭팟 당첨
	public const string NewMsg = "NewMsg";
	public const string NewGiftMsg = "NewGiftMsg";
	public const string NewFriendMsg = "NewFriendMsg";
	public const string Invite1 = "Invite1";
	public const string Invite2 = "Invite2";
	public const string Ads1 = "Ads1";
	public const string Ads2 = "Ads2";
	public const string QuitGame = "QuitGame";
	public const string MyInfo = "MyInfo";
	public const string Messages = "Messages";
	public const string NoMessage = "NoMessage";
	public const string DelMessage = "DelMessage";
	public const string UserInfo = "UserInfo";
	public const string AskFriend = "AskFriend";		// 친구요청
	public const string SendMessage = "SendMessage";
	public const string SendGift = "SendGift";
	public const string FriendsList = "FriendsList";	// 친구목록
	public const string FriendAdd = "FriendAdd";		// 친구추가
	public const string Accept = "Accept";
	public const string Refuse = "Refuse";
	public const string SearchUser = "SearchUser";
	public const string Inputkeyword = "Inputkeyword";
	public const string keyword5Letters = "keyword5Letters";
	public const string RequestSent = "RequestSent";
	public const string EnterText = "EnterText";
	public const string Congratulation = "Congratulation";
	public const string Spin = "Spin";
	public const string NeedTicket = "NeedTicket";
	public const string Option = "Option";
	public const string SignOut = "SignOut";
	public const string Sound = "Sound";
	public const string Push = "Push";
	public const string Language = "Language";
	public const string Version = "Version";
	public const string Shop = "Shop";
	public const string Purchase = "Purchase";
	public const string Buy = "Buy";
	public const string InputMessage = "InputMessage";
	public const string MessageLong = "MessageLong";
	public const string InputCoin = "InputCoin";
	public const string NetworkError = "NetworkError";
	public const string RegisterError = "RegisterError";
	public const string NoMapping = "NoMapping";
	public const string NotEnoughCoins = "NotEnoughCoins";
	public const string NotEnoughCoins30 = "NotEnoughCoins30";
	public const string NotEnoughStars = "NotEnoughStars";
	public const string Connecting = "Connecting";
	public const string Entering = "Entering";
	public const string ConnectionFailed = "ConnectionFailed";
	public const string Retry = "Retry";
	public const string Disconnected = "Disconnected";
	public const string ExitGame = "ExitGame";
	public const string BtnInviteFriend = "BtnInviteFriend";
	public const string BtnExitGame = "BtnExitGame";
	public const string NoFriends = "NoFriends";
	public const string RoomBlocked = "RoomBlocked";
	public const string RoomFull = "RoomFull";
	public const string RoomNotExist = "RoomNotExist";
	public const string RoomGameNotEnd = "RoomGameNotEnd";
	public const string RoomJustError = "RoomJustError";
	public const string WaitingPlayers = "WaitingPlayers";
	public const string WaitingRound = "WaitingRound";
	public const string WaitingChoice = "WaitingChoice";
	public const string FirstRound = "FirstRound";
	public const string SecondRound = "SecondRound";
	public const string ThirdRound = "ThirdRound"; // 여자 승
	public const string NewRound = "NewRound"; // new round start
	public const string GetDealer = "GetDealer"; // 벤더액
	public const string DealerWin1 = "DealerWin1"; // 따당 주장
	public const string DealerWin2 = "DealerWin2";
	public const string NetNotGood = "NetNotGood";
	public const string ValueNotValid = "ValueNotValid";
	public const string FBLoginInfo = "FBLoginInfo";
	public const string ManagerCode = "ManagerCode";
	public const string BInfo = "BInfo";
	public const string InputLetterOrNumber = "InputLetterOrNumber";	// 영문자 또는 숫자만 입력 가능
	public const string PasswordLong = "PasswordLong";		// 비밀번호 두자리 이상
	/// <summary>
	/// The value uses a lowercase "m", matching EmailShort rather than EMailShort.
	/// </summary>
	public const string EmailLong = "E-mailLong";			// 이메일 2자 이상
	public const string PhoneLong = "PhoneLong";			// 연락처 2자 이상
	public const string BInfoShort = "BInfoShort";			// 이름 또는 계좌번호 2자 이상 필수
	public const string BInfoLong = "BInfoLong";			// 이름 50자 이내
	public const string PrivateRoom = "PrivateRoom"; 	// 비밀방
	public const string Create = "Create"; 	// 만들기
	public const string level = "level"; 	// 레벨
	public const string Next = "Next";
	public const string EditInfo = "EditInfo";		// "정보수정"
	public const string Edit = "Edit";		// "정보수정"
	public const string Help = "Help";		// "도움말"
	public const string InOutList = "InOutList";		// "입출금 내역"
	public const string Deposit = "Deposit";		// "입금"
	public const string Withdraw = "Withdraw";		// "출금"
	public const string Info = "Info";		// "정보"
	public const string DepositAsk = "DepositAsk";		// "입금을 요청하시겠습니까?"
	public const string WithdrawAsk = "WithdrawAsk";		// "출금을 요청하시겠습니까?"
	public const string DepositError = "DepositError";		// "입금액에 이상이 있습니다. 다시 입력해주세요. "
	public const string WithdrawError = "WithdrawError";		// "다음과 같은 이유로 출금이 불가능합니다.\n - 핸드폰 번호, 계좌번호가 다를 경우\n - 소지금보다 많은 액수일 경우\n - 입력 오류"
	public const string BreakdownError = "BreakdownError";		// 서버 장애인 경우
	public const string InputInfo = "InputInfo";		// "입력 에러, 핸드폰 번호 및 계좌번호 입력해 주십시요."
	public const string Request = "Request";		// "요청"
	public const string Check = "Check";		// "확인"
	public const string Consent = "Consent";		// "동의"
	public const string On = "On";		// "On"
	public const string Off = "Off";		// "Off"
	public const string TimeOut = "TimeOut";		// "시간 초과"
	public const string WaitSeconds = "WaitSeconds";		// "20초 기다리기"
	public const string MyInfoFail = "MyInfoFail";		// "나의 정보 불러오기 실패"
	public const string AfterRetry = "AfterRetry";		// "잠시 후에 다시 시도 하도록"
	public const string Inspection = "Inspection";		// "점검으로 인한 서비스 종료"
	public const string ExitNow = "ExitNow";		// "종료가 되니 플레이를 중지하고 저장을 하십시요."
	public const string Coin = "Coin";			// "코인"
	public const string ShowToday = "ShowToday";			// "오늘 날짜 규칙 닫기"
	public const string InputTableBet = "InputTableBet";			// "테이블을 입력하세요(0-9)"
	public const string RoomPassword = "RoomPassword";			// "비밀방은 비밀번호 입력이 필수 사항 입니다."
	public const string Notice = "Notice";			// "공지사항"
	public const string InOut = "InOut";			// "입출금"
	public const string All = "All";			// "전체"
	public const string RoomID = "RoomID";			// "방아이디"
	public const string EXIT = "EXIT";			// "종료"
	public const string Min = "Min";
	public const string Max = "Max";
	public const string LostAllMoney = "LostAllMoney";	// "소지금이 부족합니다. 50 K 부터 베팅해주세요."
	public const string InputDeposit = "InputDeposit";	// "입금액을 입력해 주세요."
	public const string DepositName = "DepositName";	// "예금주명"
	public const string AllMoney = "AllMoney";	// "전액"
	public const string InputWithdraw = "InputWithdraw";	// "출금액을 입력해 주세요."
	public const string InputPassword = "InputPassword";	// "비밀번호를 입력해 주세요."
	public const string Catch = "Catch";	// "캐치"
	public const string OpenAll = "OpenAll";	// "모두오픈"
	public const string Draw = "Draw";	// "승패가 없는 승부 생각"
	public const string NotExist = "NotExist";	// "아이디가 존재하지 않음"
	public const string IDOrPasswordFail = "IDOrPasswordFail";	// "아이디 및 비밀번호가 맞지 않음"
	public const string Nickname = "Nickname";	// "닉네임"
	public const string NoMatchManagerCode = "NoMatchManagerCode";	// "지정코드 에러"
	public const string NicknameDuplicate = "NicknameDuplicate";	// "닉네임 중복"
	public const string LoginFail = "LoginFail";	// "로그인 실패"
	public const string WaitForGame = "WaitForGame";	// "게임대기"
	public const string DealerAuto = "DealerAuto";	// "자동으로 배팅"
	public const string SignUpFail = "SignUpFail";	// "회원가입 실패"
	public const string NowPwFail = "NowPwFail";	// "현재 비밀번호 실패"
	public const string NowPwMatch = "NowPwMatch";	// "현재 비밀번호 불일치"
	public const string NewPwFail = "NewPwFail";	// "새로운 비밀번호 실패"
	public const string NowPw = "NowPw";	// "현재 비밀번호"
	public const string NewPw = "NewPw";	// "새로운 비밀번호"
	public const string PhoneMatchFail = "PhoneMatchFail";	// "핸드폰번호 불일치"
	public const string BIfnoMatchFail = "BIfnoMatchFail";	// "계좌정보 불일치"
	public const string AllUserDealerFail = "AllUserDealerFail";	// "모든 유저가 딜러를 할수 없음"
	public const string MinWithdraw = "MinWithdraw";	// "출금액 부족"
	public const string RegisterCheckMessage = "RegisterCheckMessage";	// 회원정보를 확인 후 승인요청을 해주십시요
	public const string Ladder = "Ladder";	// 사다리
	public const string ComingSoon = "ComingSoon";	// 준비중
	public const string Voucher = "Voucher";	// 바우쳐
	public const string WinRate = "WinRate";	// "승률"
	public const string Score = "Score";	// "점수"
	public const string WinLose = "WinLose";	// "승패"
	public const string BestWin = "BestWin";	// "최고 연승"
	public const string Rule = "Rule";	// "규칙"
	public const string Win = "Win";	// "승리"
	public const string Lose = "Lose";	// "패배"
	public const string Start = "Start";	// "START"
	public const string Rank = "Rank";	// "순위"
	public const string Money = "Money";	// "돈"
	public const string Left = "Left";	// 좌
	public const string Right = "Right";	// 우
	public const string Odd = "Odd";	// "홀"
	public const string Even = "Even";	// "짝"
	public const string Date = "Date";	// "날짜"
	public const string Round = "Round";	// "회차"
	public const string Round2 = "Round2";	// "회차"
	public const string BetRate = "BetRate";	// "배팅 비율"
	public const string Average = "Average";	// "배당 비율"
	public const string BetStatus = "BetStatus";	// "배팅 현황"
	public const string Result = "Result";	// "결과"
	public const string SelectBet = "SelectBet";	// "베팅할 No.를 선택해 주세요"
	public const string SelectOddEven = "SelectOddEven";	// "베팅할 홀 짝을 선택해 주세요"
	public const string BetAlert = "BetAlert";	// "베팅할 종목을 먼저, 그 다음 호수를 선택 해주세요.(아래 행의 좌측 홀 또는 우측 짝수를 터치해도 됩니다.)"
	public const string BetAlert2 = "BetAlert2";	// "베팅하고 계신 종목은 홀수입니다.\n짝수를 베팅 준비 하시겠습니까?\n(선택하여 진행시 같은 열의 짝수번만 베팅 가능합니다.)"
	public const string PreviousResults = "PreviousResults";	// "이전결과"
	public const string BettingList = "BettingList";	// "베팅 내역"
	public const string Number = "Number";	// "번호"
	public const string OpenMoneyBet = "OpenMoneyBet";	// "오픈금액 베팅"
	public const string EachBetMoney = "EachBetMoney";	// "개별 베팅 금액"
	public const string AllBetMoney = "AllBetMoney";	// "전체 베팅 금액"
	public const string Add = "Add";	// "추가"
	public const string AddGroup = "AddGroup";	// "선택한 묶음 한번에 추가 베팅 하시겠습니까?"
	public const string AlreadyAddNo = "AlreadyAddNo";	// "이미 추가한 번호 입니다."
	public const string NotEnoughMoney = "NotEnoughMoney";	// "소지금액이 부족합니다. 추가 할 수 없습니다."
	public const string BettingComplete = "BettingComplete";	// "베팅 준비 완료"
	public const string BettingDistribution = "BettingDistribution";	// "분산 베팅 완료"
	public const string Clear = "Clear";	// "지우기"
	public const string MinNum = "MinNum";	// "최소 선택 개수는 3개 입니다."
	public const string MaxNum = "MaxNum";	// "최대 선택 개수는 5개 입니다."
	public const string Min1000 = "Min1000";	// "오픈금액 베팅 최소 금액 1,000 입니다."
	public const string Max10000 = "Max10000";	// "오픈금액 베팅 최대 금액 10,000 입니다."
	public const string InputBet = "InputBet";	// "베팅 금액을 입력해 주세요"
	public const string InputNum = "InputNum";	// "오픈금액 베팅 금액을 입력해 주세요"
	public const string CantBetTime = "CantBetTime";	// "베팅 가능 시간이 아닙니다.\r\n다음 시간을 기다려 베팅 해주세요."

	/// <summary>
	/// Single shared table, created on first access to Instance and replaced only after Dispose.
	/// </summary>
	private static Lang s_instance;
	private Dictionary<string, string> localizing = new Dictionary<string, string>();
	/// <summary>
	/// Resources paths are relative to a Resources folder and given without the file extension.
	/// </summary>
	private static string EglishPath = "XML/Localizing_Eng";
	private static string BurmesePath = "XML/Localizing_Bur";
	private static string ThaiPath = "XML/Localizing_Tha";
	/// <summary>
	/// A fresh instance holds no text. ReadTable must run before getValue returns anything but the
	/// key itself.
	/// </summary>
	public static Lang Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new Lang();
            return s_instance;
        }
    }
	/// <summary>
	/// Starts on the English table. A CFG.WhereLanguage value the switch does not match keeps the
	/// path already set, which is English on the first call.
	/// </summary>
	string xmlPath = EglishPath;

    /// <summary>
    /// Rebuilds the table from the bundled XML for the current language. It can be called again
    /// after a language change.
    /// </summary>
    public void ReadTable()
    {
		switch (CFG.WhereLanguage) {
		case CountryLanguage.English : 
			xmlPath = EglishPath;
			break;
		case CountryLanguage.Burmese :
			xmlPath = BurmesePath;
			break;
		}
		// Cleared before loading so entries from the previous language never survive. If loading
		// fails part way, only the rows read before the failure remain.
		this.localizing.Clear();
		try
		{
			// Resources.Load returns null when no asset exists at the path. Reading textXml.text
			// then throws, and the catch below handles it.
			TextAsset textXml = (TextAsset)UnityEngine.Resources.Load(xmlPath, typeof(TextAsset));
		 	Debug.Log ("textXml : " + textXml);
			XmlDocument doc = new XmlDocument();
			// With no resolver, DTDs or external entities named in the text are not fetched while
			// parsing.
			doc.XmlResolver = null;
            doc.LoadXml(textXml.text);
			
            // The path is relative to the document, so the root element must be Table with Message
            // children. Any other layout yields zero nodes and an empty table, with no error.
            XmlNodeList message_nodes = doc.SelectNodes("Table/Message");
			for(int i=0; i<message_nodes.Count; ++i)
			{
				XmlNode nodeMessage = message_nodes.Item(i);
				XmlAttributeCollection attrsMessage = nodeMessage.Attributes;
				// If a Message lacks a key or value attribute, GetNamedItem returns null and
				// reading Value throws. Messages after it are not loaded.
				string keyMessage = attrsMessage.GetNamedItem("key").Value;
				Debug.Log(keyMessage);
				string contMessage = attrsMessage.GetNamedItem("value").Value;
				// Add throws on a repeated key, so a duplicate row stops loading there. Earlier
				// rows are kept and later ones are dropped.
				this.localizing.Add(keyMessage, contMessage);
			}
		}
		catch(Exception e)
		{
			// Failures are only logged. Callers get no signal and keep using whatever was loaded.
			UnityEngine.Debug.LogError (e.ToString());
		}
    }

    /// <summary>
    /// Returns the localized text, or the key itself when absent, so a missing row shows the key on
    /// screen instead of an empty label. A null key makes TryGetValue throw.
    /// </summary>
    public string getValue(string key)
    {
		string value = string.Empty;

        if (this.localizing.TryGetValue(key, out value))
        {
            return value;

        }

        UnityEngine.Debug.LogError ("Not exist key : " + key);
        return key;
    }

    /// <summary>
    /// Clears the table and drops the shared instance, so the next Instance access builds a new
    /// empty one. The class does not implement IDisposable, so nothing calls this automatically.
    /// </summary>
    public void Dispose()
    {
        this.localizing.Clear();
        s_instance = null;
    }
}
