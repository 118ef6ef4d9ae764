/*
 * Each time this object is enabled, it shows one loading tip picked at random from EventManager's
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	public class LoadingPageTips : MonoBehaviour {
		public Text tipsTxt;

		void OnEnable(){
			int index = Random.Range (0, EventManager.instance.loadingTips.Length);
			tipsTxt.text = EventManager.instance.loadingTips [index];
		}
	}
}
