using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	
	public int num;
	public Text number;
	public Image locked;
	// Use this for initialization
	void Start () {
		// Level 1 is always unlocked; any other level is locked until its "complete" flag is set,
		// which defaults to 0.
		if (num != 1 && PlayerPrefs.GetInt ("complete" + num) == 0) {
			locked.gameObject.SetActive(true);
		}
		else
		{
			locked.gameObject.SetActive(false);
		}

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
