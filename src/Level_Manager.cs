using UnityEngine;

/// <summary>
/// Holds the level's detached implements and its fade screen, and ends the level.
/// </summary>
public class Level_Manager : MonoBehaviour
{
    public static Level_Manager instance;

    // Detached implements in MachineType order from Plaining_Machine: index = value - 2.
    public GameObject[] playerTools;
    public GameObject fadeScreen;

    void Awake()
    {
        instance = this;
    }

    public void FadeOut()
    {
        fadeScreen.SetActive(true);
        Invoke("HideFadeScreen", 1f);
    }

    void HideFadeScreen()
    {
        fadeScreen.SetActive(false);
    }

    /// <summary>
    /// Pauses play, which also stops Default_Script's objective check, and reports the result.
    /// </summary>
    public void LevelEnd(int reward, bool isComplete, int index)
    {
        Time.timeScale = 0;
        Debug.Log((isComplete ? "Level complete" : "Level failed") + ", reward " + reward, this);
    }
}
