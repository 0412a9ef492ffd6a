/*
 * Shows one number chip whose text is also the value it reports. Delete plays a sound, unregisters
 * from the first AlreadyNumbers in the scene, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItem_LotteryNum : MonoBehaviour {

	public Text m_Num;

	public string num{
		get{
			return m_Num.text;
		}
	}

	public void Bind(string num){
		m_Num.text = num;
	}
	
	public void Delete(){
		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.NUMBER_DELETE);
		}
		
		FindObjectOfType<AlreadyNumbers>().Remove (this);
		Destroy (this.gameObject);
	}
}
