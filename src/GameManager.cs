using UnityEngine;

/// <summary>
/// The battle. A game is playing from its start for as long as it is there.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    bool isPlaying;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        isPlaying = true;
    }

    public static bool IsGamePlaying()
    {
        if (instance == null)
        {
            return false;
        }

        return instance.isPlaying;
    }
}
