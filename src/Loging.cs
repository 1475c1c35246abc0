/*
 * Empty MonoBehaviour: Start and Update are both present and do nothing.
 */
using UnityEngine;

public class Loging : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
