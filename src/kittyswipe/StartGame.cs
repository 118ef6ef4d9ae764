/*
 * Starts a GameManager3 round through OnStart, then marks the game started and swiping enabled.
 */
using UnityEngine;

namespace kittyswipe
{
    public class StartGame : MonoBehaviour
    {
        public void StartKittySwipe()
        {
            GameManager3._instance.OnStart();
            GameManager3._instance.isGameStart = true;
            GameManager3._instance.isSwipeEnabled = true;
        }
    }
}
