/*
 * Base popup animation: subclasses implement On, and Off with a completion callback.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class PopupEffAni : MonoBehaviour {
    public GameObject animationTarget;

    public abstract void On();
    public abstract void Off(UnityAction offDelegate);
}
