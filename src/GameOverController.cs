using UnityEngine;

public class GameOverController : MonoBehaviour
{
	// Game overs since the game started.
	public static int counter = 0;
}
