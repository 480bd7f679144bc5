using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the game's scenes while a game is being played.
    /// </summary>
    public static bool GamePlayFlg = false;
}
