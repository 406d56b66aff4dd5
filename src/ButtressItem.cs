/*
 * Drives one buttress shop entry from its object name. GetComponents must run first: it reads the
 * id from the ninth character of the name and finds the tick, diamond and icon children. SetImage
 * then ticks the entry that matches CustomSelection.idButtress. For ids above 1 it shows either
 * the unlocked icon or a locked icon with the diamond.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtressItem : MonoBehaviour
{
	int idButtress;
	GameObject _tick, _diamond;
	Image _icon;

	public void GetComponents ()
	{
		_tick = transform.FindChild ("tick").gameObject;
		idButtress = int.Parse (name.Substring (8, 1));
		if (idButtress > 1) {
			_diamond = transform.FindChild ("diamond").gameObject;
		}
		if (idButtress != 0) {
			_icon = transform.FindChild ("icon").GetComponent<Image> ();
		}
	}

	public void SetImage ()
	{
		SetTick ();
		SetBuy ();
	}

	public void SetTick ()
	{
		if (idButtress == CustomSelection.idButtress) {
			_tick.SetActive (true);
		} else {
			_tick.SetActive (false);
		}
	}

	public void SetBuy ()
	{
		if (idButtress > 1) {
			if (CustomSelection.OPEN_BUTTRESS [idButtress - 1]) {
				_diamond.SetActive (false);
				_icon.sprite = Resources.Load <Sprite>("Image/ButtressShop/" + idButtress);
			} else {
				_diamond.SetActive (true);
				_icon.sprite = Resources.Load <Sprite>("Image/ButtressShop/" + 0);
			}
		}
	}
}
