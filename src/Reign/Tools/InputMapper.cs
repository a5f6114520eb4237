using UnityEngine;
using UnityEngine.UI;
namespace Reign.Tools
{
	/// <summary>
	/// Quick script to print out the input being pressed. Helps to work out what key is what.
	/// Useful for setting up your xinput controller, for example, or for finding out which keys cause what input event.
	/// </summary>
	public class InputMapper : MonoBehaviour
	{
		public Text InputText;

		void Update()
		{
			// Only axes Axis1 to Axis20 at magnitude 0.5 or more are shown; a later match this
			// frame overwrites the text.
			for (int i = 0; i != 20; i++) {
				float axisValue = Input.GetAxis ("Axis" + (i + 1));
				if (Mathf.Abs (axisValue) >= 0.5f) {
					InputText.text = string.Format ("Axis {0} of value {1}", i + 1, axisValue);
				}
			}

			// Every code from 0 to 429 is cast to KeyCode and polled.
			for (int i = 0; i != 430; i++) {
				if (Input.GetKeyDown ((KeyCode)i)) {
					InputText.text = string.Format ("Key/Button pressed {0}", (KeyCode)i);
				}
			}
		}
	}
}
