using UnityEngine;

/// <summary>
/// Marks a unit model or its shadow, so hits under the finger can be told apart from the map.
/// </summary>
public class GameModel : MonoBehaviour
{
}
