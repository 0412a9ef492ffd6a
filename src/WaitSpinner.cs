using UnityEngine;

/// <summary>
/// Shown while a request is on its way.
/// </summary>
public class WaitSpinner : MonoBehaviour
{
    public void On()
    {
        gameObject.SetActive(true);
    }

    public void Off()
    {
        gameObject.SetActive(false);
    }
}
