using System.Collections.Generic;
using UnityEngine;

public class Game_GetTherWeaper : MonoBehaviour
{
    [SerializeField]
    private WeaponBehavior[] WeaponBehaviourList;
    public static WeaponBehavior onthisWeapon;

    // Start is called before the first frame update
    private System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        foreach (WeaponBehavior ele in WeaponBehaviourList)
        {
            if (ele.gameObject.activeSelf)
            {
                onthisWeapon=ele;
            }
        }
    }
}
