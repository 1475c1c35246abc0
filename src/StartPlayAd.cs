/*
 * Empty MonoBehaviour whose Start method does nothing when the object starts.
 */
using UnityEngine;

public class StartPlayAd : MonoBehaviour
{
    void Start()
    {
    }
}
