/*
 * After a one-second delay, scans the serialized weapon list and stores the last active weapon in
 * a static field for other code to read; if none is active, the field keeps its old value.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_GetTherWeaper : MonoBehaviour
{
    [SerializeField]
    private WeaponBehavior[] WeaponBehaviourList;
    public static WeaponBehavior currentWeapon;

    // Start is called before the first frame update
    private System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        foreach (WeaponBehavior weapon in WeaponBehaviourList)
        {
            if (weapon.gameObject.activeSelf)
            {
                currentWeapon=weapon;
            }
        }
    }
}
