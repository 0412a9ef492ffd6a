/*
 * Animates a popup's scale with Easer. Enabling the object runs the opening animation from
 * OnAniFrom to 1 and plays a slide sound; Off scales from 1 to OffAniTo, calls the given callback,
 * then deactivates the object. Only one animation coroutine runs at a time, because starting a new
 * one stops the last.
 */
using UnityEngine;
using System.Collections;
using Helper;
using UnityEngine.Events;

public class PopupEffScaleAni : PopupEffAni {
    public float OnAniLength;
    public Helper.EASING OnAniEasing;
    public float OnAniFrom;
    public float OffAniLength;
    public Helper.EASING OffAniEasing;
    public float OffAniTo;

    private Coroutine work;
    private bool ShouldCloseDarkScreen;

    private bool _isReady = false;
    /// <summary>
    /// True only after an opening animation has finished and while the object is active in the
    /// hierarchy; any new animation clears it first.
    /// </summary>
    public bool isReady {
        get {
            return _isReady && gameObject.activeInHierarchy;
        }
        private set {
            _isReady = value;
        }
    }

    void OnEnable() {
        On();
    }

    public override void On() {
        isReady = false;
        GameObject seplayer = GameObject.Find ("SEPlayer");
        if(seplayer != null)
            seplayer.GetComponent<SEPlayer> ().play (SEPlayer.SLIP); // play sound
        
        if(work != null)
            StopCoroutine(work);
        work = this.StartCoroutine(popupAniJob(true, null));
    }

    public override void Off(UnityAction offDelegate) {
        // Coroutines cannot start on an inactive object, so Off does nothing then, and offDelegate
        // is never called.
        if(!gameObject.activeInHierarchy)
            return;
        isReady = false;
        if(work != null)
            StopCoroutine(work);
        work = this.StartCoroutine(popupAniJob(false, offDelegate));
    }

    private IEnumerator popupAniJob(bool on, UnityAction onDone) {
        float timer = 0;
        float timeToGo = on ? OnAniLength : OffAniLength;
        float from = on ? OnAniFrom : 1f;
        float to = on ? 1f : OffAniTo;

        while(timer < timeToGo) {
            timer += Time.deltaTime;
            // Clamping the last step makes the final frame land exactly on the target scale.
            if(timer >= timeToGo)
                timer = timeToGo;
            float targetScale = Easer.getCurrent(on ? OnAniEasing : OffAniEasing, timer, from, to - from, timeToGo);
            animationTarget.transform.localScale = new Vector3(targetScale, targetScale, 1);
            yield return new WaitForEndOfFrame();
        }

        if(on)
            isReady = true;

        if(onDone != null)
            onDone();

        work = null;

        if(!on)
            gameObject.SetActive(false);
    }
}
