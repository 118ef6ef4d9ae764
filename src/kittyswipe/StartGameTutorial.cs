/*
 * Starts a tutorial round through GameManagerTutorial.OnStart and marks the game started; swiping
 * stays as it was.
 */
using UnityEngine;

namespace  kittyswipe
{
    public class StartGameTutorial : MonoBehaviour
    {
        public void StartKittySwipe()
        {
            GameManagerTutorial._instance.OnStart();
            GameManagerTutorial._instance.isGameStart = true;
        }
    }
}
