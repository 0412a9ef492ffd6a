/*
 * Loads past draw results once at start and adds one listItem per entry under the container,
 * showing its result_number. The container width is set to 100 per item, e.g. 12 results give
 * 1200, keeping its height; a failed request shows an error popup instead.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class PreviousNumberList : MonoBehaviour
{
    public LottoryManager manager;
    public GameObject listItem;
    public RectTransform m_container;

    void Start()
    {
        WebProtocolManager.Instance.GetLotteryBeforeNumber((success, text) =>
        {
            if (success)
            {
                JSONArray json = JSONNode.Parse(text).AsArray;
                for (int i = 0; i < json.Count; i++)
                {
                    var obj = GameObject.Instantiate(listItem);
                    obj.transform.SetParent(m_container);
                    // SetParent keeps world scale by default, so local scale is reset to one.
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<Text>().text = json[i]["result_number"];
                }
                m_container.sizeDelta = new Vector2(json.Count * 100, m_container.sizeDelta.y);
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });
    }
}
