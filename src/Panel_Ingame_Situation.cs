/*
 * Shows the share of bets on odd versus even as two sliders that sum to 1. A new target value
 * starts a three-second linear animation from the value on screen, stopping any animation already
 * running. Update copies the animated value to the sliders every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel_Ingame_Situation : MonoBehaviour {


	public float s_bat_odd;
	public float s_bat_oddAnim;

	public Slider m_sliderOdd;
	public Slider m_sliderEven;
	private Coroutine situationCorutine;

	public Text text_turn;
	public Text debug_batEven;

	void Update(){
		m_sliderOdd.value = s_bat_oddAnim;
		m_sliderEven.value = 1 - s_bat_oddAnim;
	}
	
	private void BattingSituationUpdate(float oddBat){
		s_bat_odd = oddBat;		
		if (situationCorutine != null)
			StopCoroutine (situationCorutine);		
		situationCorutine = StartCoroutine(BattingSituationUpdateJob());			
	}

	private IEnumerator BattingSituationUpdateJob(){		
		// Start and distance are captured once, e.g. moving from 0.4 to 0.7 gives a distance of
		// 0.3, so after 1.5 seconds the value is 0.55.
		float viewValueSampled = s_bat_oddAnim;
		float upToGo = s_bat_odd - s_bat_oddAnim;
			
		float endTime = 3;
		float now = 0;
		while (now < endTime) {
			now += Time.deltaTime;
			float soFar = now / endTime;
			// The clamp makes the last frame land exactly on the target.
			if(soFar > 1) soFar = 1;
			s_bat_oddAnim = upToGo * soFar + viewValueSampled;
			
			yield return new WaitForEndOfFrame();
		}		
	}

	public void SetRecode(RecordInfo info){
		text_turn.text = "Now! "+string.Format(Lang.Instance.getValue("BetStatus"),info.turn);
		BattingSituationUpdate (info.batSituation);
	}

	/// <summary>
	/// The input is a percentage clamped to 0..100, e.g. "70" gives 0.7 and shows 30 for even.
	/// </summary>
	public void DebugBatSituation(InputField num){
		float oddVal = int.Parse (num.text);
		oddVal = oddVal / 100;
		if (oddVal > 1) oddVal = 1;
		else if (oddVal < 0) oddVal = 0;

		debug_batEven.text = (100 - oddVal * 100) + "";
		BattingSituationUpdate (oddVal);
	}
}
