using UnityEngine;
using UnityEngine.UI;

public class UI_Rotate : MonoBehaviour {

	private RectTransform rect;

	[Range(-2f,2f)] public float speed = 0.1f;

	// Use this for initialization
	void Start ()
	{
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Speed is degrees per frame, so the rotation rate depends on frame rate.
		rect.Rotate(0,0,speed);
	}
}
