/*
 * Shows spriteOn or spriteOff as the Image's override sprite according to a boolean flag. Awake
 * falls back to the Image on the same object when none is assigned, then sets the off state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnOffImage : MonoBehaviour {
	public Image img;
	
	public Sprite spriteOn;
	public Sprite spriteOff;

	private bool isOn;
    public bool IsOn { 
		get { return isOn; } 
		set {
			isOn = value;
			img.overrideSprite = value ? spriteOn : spriteOff;
		}
	}
	public bool IsOff {
		get { return !IsOn; }
		set { IsOn = !value; }
	}

	private void Awake () {
		if (img == null)
			img = transform.GetComponent<Image>();
		Off();
	}

	public void On () {
		IsOn = true;
	}

	public void Off () {
		IsOn = false;
	}

	public void Toggle () {
		IsOn = !IsOn;
	}
}
