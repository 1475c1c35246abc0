using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private bool _isDrag; // 드래그 중인가
    private bool _isMouseDown; // 마우스가 눌렸는가
    private Vector3 delta; // 마우스 마지막으로 움직인 좌표와 현재 좌표의 차이
    private Vector3 mousePos; // 마우스 현재 좌표
 
 
    // 끌기 시작할 때
    public void OnBeginDrag(PointerEventData eventData)
    {   
        StartCoroutine("PosUpdate"); // 마우스 위치를 가져오는 코루틴 시작
        _isDrag = true;
        // 마우스가 움직이지 않은 상태로 드래그를 시작하면 delta 차이가 없으므로 한 프레임 지연시켜 이를 방지한다
        StartCoroutine(OpenIsMouseDown());
    }
 
    private IEnumerator PosUpdate()
    {
        while (true)
        {
            if (_isDrag)
            {
                if (_isMouseDown) 
                {
                    // delta is the previous position minus the current one, so OnDrag subtracts it
                    // to follow the pointer.
                    delta = mousePos - Input.mousePosition;
                }
                mousePos = Input.mousePosition;
            }
 
            yield return null;
        }
    }
 
    private IEnumerator OpenIsMouseDown()
    {
        yield return 0;
        _isMouseDown = true;
    }
 
    // 끌 때
    public void OnDrag(PointerEventData eventData)
    {
        // Moves by the last sampled delta, which stays zero until two frames have been sampled.
        transform.position -= delta;
    }
 
    // 끝날 때
    public void OnEndDrag(PointerEventData eventData)
    {   
        _isDrag = false;
        _isMouseDown = false;
        delta = Vector3.zero;
        // Stopping by name works only because the coroutine was started by the same string.
        StopCoroutine("PosUpdate");
    }
  
}
