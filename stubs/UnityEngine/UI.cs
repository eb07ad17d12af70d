// Stand-in for the Unity engine: uGUI components (UnityEngine.UI); they hold values and raise their events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class UIBehaviour : MonoBehaviour { }

	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic {
		public float fillAmount = 1f;
	}

	public class Selectable : UIBehaviour {
		public bool interactable = true;
	}

	// The host presses a button by invoking onClick when it is active and interactable.
	public class Button : Selectable {
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Dropdown : Selectable {
		[System.Serializable] public class OptionData {
			public string text;
		}
		[System.Serializable] public class DropdownEvent : UnityEvent<int> { }
		public Text captionText;
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int current;
		public int value {
			get { return current; }
			set {
				if (value == current || options.Count == 0) return;
				current = Mathf.Clamp(value, 0, options.Count - 1);
				RefreshShownValue();
				onValueChanged.Invoke(current);
			}
		}
		// As in Unity, clearing the options puts the value back to 0 without raising onValueChanged.
		public void ClearOptions() { options.Clear(); current = 0; RefreshShownValue(); }
		void RefreshShownValue() {
			if (captionText != null) captionText.text = current < options.Count ? options[current].text ?? "" : "";
		}
	}

	public class ScrollRect : UIBehaviour { }
}
