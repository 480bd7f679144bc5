using UnityEngine;

public class TopSceneController : MonoBehaviour
{
    /// <summary>
    /// Set by the game's scenes while the top scene is shown.
    /// </summary>
    public static bool TopSceneFlg = false;
}
