/*
 * Keeps a horizontal strip of number chips made from the listItem prefab. Two parallel lists hold
 * the chip components and their strings at matching indexes. AddNumber skips duplicates and only
 * appends; AddNumberForOne also resizes the container and sorts. Remove and Clear keep both lists
 * in step and recompute the width, and Sort reorders both lists and the scene children together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AlreadyNumbers : MonoBehaviour {
	public GameObject listItem;
	public RectTransform m_container;

	private List<ListItem_LotteryNum> m_lotteryList = new List<ListItem_LotteryNum>();
	private List<string> m_numberList = new List<string>();
	
	public ScrollRect scroll;

	public int Count{
		get{
			return m_lotteryList.Count;
		}
	}

	public List<string> list{
		get{
			return m_numberList;
		}
	}

	/// <summary>
	/// A duplicate is found by comparing each chip's displayed text, so adding "07" twice creates
	/// one chip. Neither Resize nor Sort runs here, so a caller adding several numbers must call
	/// them afterwards.
	/// </summary>
	public void AddNumber(string num){
		for (int i=0; i<m_lotteryList.Count; i++) {
			if(m_lotteryList[i].num.Equals(num)){
				return;
			}
		}

		GameObject go = Instantiate(listItem) ;
		
		go.transform.SetParent(m_container);
		go.transform.localScale = Vector3.one;
		
		ListItem_LotteryNum item = go.GetComponent<ListItem_LotteryNum>();
		item.Bind (num);
		m_lotteryList.Add (item);
		m_numberList.Add (num);
	}

	public void AddNumberForOne(string num){
		AddNumber (num);

		Resize ();
		
		Sort ();
	}

	/// <summary>
	/// The chip's GameObject is not destroyed here; ListItem_LotteryNum.Delete destroys itself
	/// after calling this.
	/// </summary>
	public void Remove(ListItem_LotteryNum item){
		m_numberList.Remove (item.num);
		m_lotteryList.Remove (item);
		Resize ();
	}
	
	public void Resize(){
		// Width is 80 per chip plus 10, e.g. 3 chips give 250; a horizontal position of 1 shows
		// the right end, where new chips appear.
		m_container.sizeDelta = new Vector2 (m_lotteryList.Count * 80 + 10, m_container.sizeDelta.y);
		scroll.horizontalNormalizedPosition = 1;
	}

	public void Clear(){
		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.BUTTON);
		}
		
		for (int i=0; i<m_lotteryList.Count; i++) {
			Destroy (m_lotteryList[i].gameObject);
		}
		m_lotteryList.Clear ();
		m_numberList.Clear ();
		Resize ();
	}

	/// <summary>
	/// Selection sort on the chip text, compared as strings, so "10" comes before "9".
	/// </summary>
	public void Sort(){
		for (int i=0; i<m_lotteryList.Count-1; i++) {
			int min = i;
			for (int j=i+1; j<m_lotteryList.Count; j++) {
				if(string.Compare(m_lotteryList[j].num,m_lotteryList[min].num) == -1){
				   	//0(same) , 1(this is bigger), -1(this is smaller)
					min = j;
				}
			}
			ListItem_LotteryNum temp = m_lotteryList[min];
			m_lotteryList[min] = m_lotteryList[i];
			m_lotteryList[i] = temp;
			
			// The same swap on the string list keeps both lists paired by index.
			string tempStr = m_numberList[min];
			m_numberList[min] = m_numberList[i];
			m_numberList[i] = tempStr;
		}

		
		// The sibling order drives the on-screen layout, so it is reset to match the sorted list.
		for (int i=0; i<m_lotteryList.Count; i++) {
			m_lotteryList[i].transform.SetSiblingIndex(i);
		}
	}

}
