/**
 * 工具类    
 * 编辑器预制
 * 删除所有PlayerPrefs
 */
using UnityEngine;

/// <summary>
/// 工具类    
/// 编辑器预制
/// 删除所有PlayerPrefs  
/// </summary>

public class DeleteAllPlayerPrefs : MonoBehaviour
{
    /// <summary>
    /// Unity calls Reset when the component is first added or reset in the editor, so adding it
    /// wipes every saved PlayerPrefs key.
    /// </summary>
    private void Reset()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("清空数据")]
    public void DeleteAllData()
    {
        PlayerPrefs.DeleteAll();
    }
}
