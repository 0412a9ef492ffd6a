using UnityEngine;

/// <summary>
/// One card of the lobby's game carousel. m_title is shown when the card is selected.
/// </summary>
public class ListItem_Game : MonoBehaviour
{
    public string m_title;
}
