// Stand-in for UnityEngine.UI: the controls the game's scripts use. There is no screen, so a Text
// prints what it is given, with the name of its object.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {

	public class Image : Component {
		public Color color = new Color(1, 1, 1);
		public float fillAmount = 1;
	}

	public class RawImage : Component {
		public Texture texture;
	}

	public class Text : Component {
		string _text;
		public Color color = new Color(0, 0, 0);
		public string text {
			get { return _text; }
			set {
				_text = value;
				Console.WriteLine("[" + gameObject.name + "] " + value);
			}
		}
	}

	public class Button : Component {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Component {
		bool _isOn;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn {
			get { return _isOn; }
			set {
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Component {
		float _value;
		public float minValue;
		public float maxValue = 1;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return _value; }
			set {
				float v = Math.Clamp(value, minValue, maxValue);
				if (v == _value) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
