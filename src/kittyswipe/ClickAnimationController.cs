using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace kittyswipe
{
    /// <summary>
    /// This is a class for Click animations.
    /// </summary>
    public class ClickAnimationController : MonoBehaviour, IPointerUpHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler, IPointerEnterHandler
    {
        Button btnClick;
        Button.ButtonClickedEvent btnClickEvent;
        Animator animButton;
        EventTrigger eventTrigger;
        /// <summary>
        /// Static, so every instance shares one flag: a click on any button changes what another
        /// button shows on pointer exit.
        /// </summary>
        public static bool isFired;

        void Start()
        {
            btnClick = gameObject.GetComponent<Button>();
            btnClickEvent = btnClick.onClick;
            // The button's own listeners are moved into btnClickEvent and onClick is replaced with
            // an empty event, so a plain click no longer runs them; OnClickListenerButton replays
            // them.
            btnClick.onClick = new Button.ButtonClickedEvent();
            // Animator must be on the same object, otherwise the SetTrigger calls throw.
            animButton = gameObject.GetComponent<Animator>();
            StartCoroutine(AddEventTrigger());
        }

        void Update()
        {

        }

        void UnityActionEvent()
        {
            btnClickEvent.Invoke();
        }

        /// <summary>
        /// Invokes the button's original click event through its onClick.
        /// </summary>
        public void OnClickListenerButton()
        {
            // Adds the relay for one invoke only and removes it right after, so repeated calls do
            // not pile up listeners.
            btnClick.onClick.AddListener(UnityActionEvent);
            btnClick.onClick.Invoke();
            btnClick.onClick.RemoveListener(UnityActionEvent);
        }

        /// <summary>
        /// Plays the button sound effect.
        /// </summary>
        public void ClickButtonSFX()
        {
            if (Audio.audioControlInstance != null)
            {
                Audio.audioControlInstance.PlaySFX("button");
            }
        }

        /// <summary>
        /// Triggered when pointer goes down. Sets isFired to false and set pointer to null.
        /// </summary>
        /// <param name="eventData">Allows you to work with events.</param>
        public void OnPointerDown(PointerEventData eventData)
        {
            isFired = false;
            // Clearing pointerEnter changes what the event system treats as the hovered object for
            // this pointer.
            eventData.pointerEnter = null;
        }

        /// <summary>
        /// Called when pointer enters the object. Set pointer to null.
        /// </summary>
        /// <param name="eventData">Allows you to work with events.</param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            eventData.pointerEnter = null;
        }

        /// <summary>
        /// Triggered when the object is clicked. Sets isFired to true.
        /// </summary>
        /// <param name="eventData">Allows you to work with events.</param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // The click keeps the highlighted state and records that the press completed.
            animButton.SetTrigger("Highlighted");
            isFired = true;
            eventData.pointerEnter = null;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        /// <summary>
        ///  Called when pointer exits the object.
        /// </summary>
        /// <param name="eventData">Allows you to work with events</param>
        public void OnPointerExit(PointerEventData eventData)
        {
            // A completed click stays highlighted after exit; otherwise the button returns to
            // normal.
            if (isFired)
            {
                animButton.SetTrigger("Highlighted");
            }
            else
            {
                animButton.SetTrigger("Normal");
            }
        }

        IEnumerator AddEventTrigger()
        {
            eventTrigger = gameObject.AddComponent<EventTrigger>();
            // The trigger is added at once; the yield only ends the coroutine one frame later.
            yield return null;
        }
    }
}
