/*
 * On start, sets PlayerPrefs keys complete0 through complete19 to 1, marking those levels done.
 */
using UnityEngine;

public class UnlockAlLevel : MonoBehaviour
{
    void Start()
    {
        for (int i = 0; i < 20; i++) 
        {
            PlayerPrefs.SetInt("complete" + i, 1);
        }
    }

    void Update()
    {

    }
}
