using UnityEngine;

public enum GameStates
{
    Menu,
    Game
}

public class GameController : MonoBehaviour
{
    public static GameStates currentState = GameStates.Menu;

    // The game scene plays from its start.
    void Start()
    {
        currentState = GameStates.Game;
    }
}
