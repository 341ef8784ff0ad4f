/*
 * MonoBehaviour whose Start and StartGame methods have empty bodies.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{


    void Start()
    {

    }

    public void StartGame()
    {
    }
}
