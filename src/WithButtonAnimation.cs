/*
 * Makes the object pulse for as long as it exists. Da waits loadtime seconds, then iTween shrinks
 * the object to half size, and its oncomplete calls Xiao. Xiao waits a frame and doubles the
 * object back, and its oncomplete calls Da again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WithButtonAnimation : MonoBehaviour
{
    [SerializeField]float loadtime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        Da();
    }

    void Da()
    {
        StartCoroutine(BianDa());
    }

    IEnumerator BianDa()
    {
        // Every cycle waits this delay again, not only the first.
        yield return  new WaitForSeconds(loadtime);
        iTween.ScaleBy(gameObject,iTween.Hash("x",0.5,"y",0.5,"looptype",iTween.LoopType.none,"speed",0.5f,"EaseType","linear","oncomplete","Xiao","onupdatetarget",gameObject));
    }

    void Xiao()
    {
        StartCoroutine(BianXiao());
    }
    IEnumerator BianXiao()
    {
        yield return null;
        iTween.ScaleBy(gameObject,iTween.Hash("x",2f,"y",2f,"looptype",iTween.LoopType.none,"speed",0.5f,"EaseType","linear","oncomplete","Da","onupdatetarget",gameObject));
    }
}
