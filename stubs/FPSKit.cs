// Stand-in for the FPS kit that the level scripts use: only the members that GameController,
// ButtonPad and Game_GetTherWeaper reach, doing the work they stand for.
using System;
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float HitPoints = 100;
	public FPSWalker FPSWalkerComponent;
	public InputControl InputComponent;
	public PlayerWeapons PlayerWeaponsComponent;
}

public class FPSWalker : MonoBehaviour
{
	public bool sprintActive;
}

// Reads the on-screen ButtonPad: Button1 held fires, Button2 pressed reloads, Button3 held sprints.
public class InputControl : MonoBehaviour
{
	public ButtonPad pad;
	public bool fireHold { get { return pad.Button1Held; } }
	public bool reloadPress { get { return pad.Button2Pressed; } }
	public bool sprintHold { get { return pad.Button3Held; } }
}

public class PlayerWeapons : MonoBehaviour
{
	public GameObject[] weaponOrder;

	// Activates that weapon alone.
	public IEnumerator SelectWeapon (int weapon, bool instant, bool silent)
	{
		for (int i = 0; i < weaponOrder.Length; i++)
			weaponOrder [i].SetActive (i == weapon);
		yield break;
	}
}

public class WeaponBehavior : MonoBehaviour
{
	public FPSPlayer player;
	public int bulletsPerClip, bulletsToReload, damage, weaponNumber;
	public float shotSpread;
	public float fireRate = 0.1f;
	int bulletsLeft, ammo;
	float shotTimer;

	// Both write GameController's figures whenever they change.
	public int BulletsLeft {
		get { return bulletsLeft; }
		set { bulletsLeft = GameController.bulletsLeft = value; }
	}

	public int Ammo {
		get { return ammo; }
		set { ammo = GameController.ammoLeft = value; }
	}

	public void AddButtle (int bullets)
	{
		Ammo += bullets;
	}

	void Update ()
	{
		if (Time.timeScale == 0)
			return;
		if ((BulletsLeft <= 0 && Ammo > 0) || player.InputComponent.reloadPress) {
			int bullets = Math.Min (Math.Min (bulletsToReload, bulletsPerClip - BulletsLeft), Ammo);
			BulletsLeft += bullets;
			Ammo -= bullets;
		}
		shotTimer -= Time.deltaTime;
		if (player.InputComponent.fireHold && BulletsLeft > 0 && shotTimer <= 0) {
			shotTimer = fireRate;
			BulletsLeft--;
			foreach (AI enemy in FindObjectsOfType<AI> ()) {
				if (enemy.hitPoints > 0) {
					enemy.ApplyDamage (damage);
					break;
				}
			}
		}
	}
}

public class AI : MonoBehaviour
{
	public float hitPoints = 100;
	public float attackDamage = 2;
	public float attackRate = 1;
	public FPSPlayer target;
	public event EventHandler Died;
	float attackTimer;

	// Raises Died once when the hit points run out; the enemy is then gone.
	public void ApplyDamage (float amount)
	{
		if (hitPoints <= 0)
			return;
		hitPoints -= amount;
		if (hitPoints <= 0) {
			if (Died != null)
				Died (this, EventArgs.Empty);
			Destroy (gameObject);
		}
	}

	void Update ()
	{
		attackTimer += Time.deltaTime;
		if (attackTimer >= attackRate) {
			attackTimer -= attackRate;
			target.HitPoints -= attackDamage;
		}
	}
}
