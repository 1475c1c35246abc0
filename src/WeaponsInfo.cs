using UnityEngine;

[CreateAssetMenu(fileName = "WeaponsInfo", menuName = "Weapons/WeaponsInfo", order = 2)]
public class WeaponsInfo : ScriptableObject {

	// Holds all the weapons
	public Weapon[] weapons;

	// returns the index of a certain weapon
	public int IndexOf(Weapon weapon){
		for (int i = 0; i < weapons.Length; i++) {
			// Compares references, so only the exact asset in the array matches. Returns -1 when
			// absent or null.
			if (weapons[i] == weapon)
				return i;
		}
		return -1;
	}


	// Returns the weapon with best damage
	public Weapon BestDamageWeapon {
		get {
			// An empty array returns null from all four getters.
			if (weapons.Length == 0)
				return null;

			Weapon bestDamageWeap = weapons [0];

			for (int i = 1; i < weapons.Length; i++) {
				// Strict comparison keeps the earliest weapon on ties: damages 10, 30, 30 return
				// index 1.
				if (weapons [i].damage > bestDamageWeap.damage)
					bestDamageWeap = weapons [i];
			}

			return bestDamageWeap;
		}
	}

	// Returns the weapon with the most ammo
	public Weapon BestAmmoWeapon {
		get {
			if (weapons.Length == 0)
				return null;

			Weapon bestAmmoWeap = weapons [0];

			for (int i = 1; i < weapons.Length; i++) {
				if (weapons [i].ammo > bestAmmoWeap.ammo)
					bestAmmoWeap = weapons [i];
			}

			return bestAmmoWeap;
		}
	}

	// Returns the weapon with the biggest magazine size
	public Weapon BestMagazineWeapon {
		get {
			if (weapons.Length == 0)
				return null;

			Weapon bestMagazineWeap = weapons [0];

			for (int i = 1; i < weapons.Length; i++) {
				if (weapons [i].magazineSize > bestMagazineWeap.magazineSize)
					bestMagazineWeap = weapons [i];
			}

			return bestMagazineWeap;
		}
	}

	// Returns the weapon with the best accuracy
	public Weapon BestAccuracyWeapon {
		get {
			if (weapons.Length == 0)
				return null;

			Weapon bestAccuracyWeap = weapons [0];

			for (int i = 1; i < weapons.Length; i++) {
				// Reversed comparison, because less inaccuracy means better accuracy.
				if (weapons [i].inaccuracy < bestAccuracyWeap.inaccuracy)
					bestAccuracyWeap = weapons [i];
			}

			return bestAccuracyWeap;
		}
	}

}
