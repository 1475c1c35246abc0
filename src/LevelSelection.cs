using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Build index of the level being played: MainMenuNew.Game sets it, GameController.LevelComplete
    /// reads it.
    /// </summary>
    public static int selectedLvlIdx;
}
