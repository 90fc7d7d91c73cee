/*
 * Only holds inspector fields: game-mode transforms, a selected index and a current transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameHandler : MonoBehaviour
{

    [Header("GameModes")]
    public List<Transform> Games;
    [Space(2)]
    public int WhichGame = 0;
    public Transform CurrentGame;

    void Start()
    {
    }

    void Update()
    {

    }
}
