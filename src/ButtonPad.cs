/*
 * Turns four on-screen buttons into flags that other scripts poll. A pointer-down handler sets its
 * button's Pressed and Held flags and starts a coroutine that clears Pressed at the end of that
 * frame. The pointer-up handler clears Held. So Pressed reads true for a single frame and Held
 * stays true while the pointer is down. The same pad can also show or hide its buttons and sell
 * ammo for in-game cash.
 */
using System.Collections;
using UnityEngine;

public class ButtonPad : MonoBehaviour {

	public GameObject AddBulletBtn;


	bool button1Pressed;
	bool button1Held;

	bool button2Pressed;
	bool button2Held;

	bool button3Pressed;
	bool button3Held;

	bool button4Pressed;
	bool button4Held;

	public void ShowAddBulletBtn () {
		AddBulletBtn.SetActive (true);
	}

	public bool Button1Pressed { get { return button1Pressed; } }
	public bool Button1Held { get { return button1Held; } }

	public bool Button2Pressed { get { return button2Pressed; } }
	public bool Button2Held { get { return button2Held; } }

	public bool Button3Pressed { get { return button3Pressed; } }
	public bool Button3Held { get { return button3Held; } }

	public bool Button4Pressed { get { return button4Pressed; } }
	public bool Button4Held { get { return button4Held; } }


	public void Button1_OnPinterDown () {
		button1Pressed = true;
		button1Held = true;
		// Pressed is cleared at the end of this frame by ResetButton1, so scripts polling in
		// Update see it once per press.
		StartCoroutine (ResetButton1 ());
	}

	public void Button1_OnPointerUp () {
		button1Held = false;
	}

	public void Button2_OnPinterDown () {
		button2Pressed = true;
		button2Held = true;
		StartCoroutine (ResetButton2 ());

	}
	public void Button2_OnPointerUp () {
		button2Held = false;
	}

	public void Button3_OnPinterDown () {
		button3Pressed = true;
		button3Held = true;
		StartCoroutine (ResetButton3 ());
	}
	public void Button3_OnPointerUp () {
		button3Held = false;
	}

	public void Button4_OnPinterDown () {
		button4Pressed = true;
		button4Held = true;
		StartCoroutine (ResetButton4 ());
	}
	public void Button4_OnPointerUp () {
		button4Held = false;
	}

	/// <summary>
	/// btnNumber is 1-based: EnableButton(2, false) hides child index 1 of this object.
	/// </summary>
	public void EnableButton (int btnNumber, bool enable) {
		transform.GetChild (btnNumber - 1).gameObject.SetActive (enable);
	}




	// Helper Coroutines
	IEnumerator ResetButton1 () {
		yield return new WaitForEndOfFrame ();
		button1Pressed = false;
	}
	IEnumerator ResetButton2 () {
		yield return new WaitForEndOfFrame ();
		button2Pressed = false;
	}
	IEnumerator ResetButton3 () {
		yield return new WaitForEndOfFrame ();
		button3Pressed = false;
	}
	IEnumerator ResetButton4 () {
		yield return new WaitForEndOfFrame ();
		button4Pressed = false;        
    }

    public void AddButtle()
    {
        // Below 100 cash nothing happens. Otherwise 100 is spent, 20 rounds go to the current
        // weapon, this button hides and the object named GameController receives ReloadGame.
        if (Prefs.Instance.CurrentCash >= 100)
        {
            Prefs.Instance.CurrentCash -= 100;

            Game_GetTherWeaper.currentWeapon.AddButtle(20);

            AddBulletBtn.SetActive(false);

            GameObject.Find("GameController").SendMessage("ReloadGame");
        }
    }
}
