/*
 * Starts a GameManager4 round through OnStart, then marks the game started and swiping enabled.
 */
using UnityEngine;

namespace kittyswipe
{
    public class StartGame1 : MonoBehaviour
    {
        public void StartKittySwipe()
        {
            GameManager4._instance.OnStart();
            GameManager4._instance.isGameStart = true;
            GameManager4._instance.isSwipeEnabled = true;
        }
    }
}
