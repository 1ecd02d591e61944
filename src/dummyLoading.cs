/*
 * As soon as this component starts, it loads the scene named GamePlay.
 */
using UnityEngine;

public class dummyLoading : MonoBehaviour {

    void Start()
    {
        Application.LoadLevel("GamePlay");
    }
}
