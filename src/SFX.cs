/// <summary>
/// Named sound effects, each the number of SEPlayer's clip.
/// </summary>
public enum SFX
{
    BtnSound = SEPlayer.BUTTON,
    Notice = SEPlayer.POPUP,
    Noti = SEPlayer.MESSAGE,
    BetOk = SEPlayer.BETTING,
    NumPadInput = SEPlayer.NUMBER_CLICK,
    NumPadAdd = SEPlayer.NUMBER_ADD,
}
