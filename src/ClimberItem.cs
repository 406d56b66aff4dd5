/*
 * Drives one climber shop entry. GetComponents must run first and takes the id from the eighth
 * character of the object name. SetImage ticks the entry that matches CustomSelection.idClimber.
 * Every id except 1 shows its _1 sprite when unlocked in OPEN_CLIMBER, or its _2 sprite with the
 * diamond when locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClimberItem : MonoBehaviour
{
	int idClimber;
	GameObject _tick, _diamond;
	Image _icon;

	public void GetComponents ()
	{
		_tick = transform.FindChild ("tick").gameObject;
		idClimber = int.Parse (name.Substring (7, 1));
		if (idClimber != 1) {
			_diamond = transform.FindChild ("diamond").gameObject;
		}
		_icon = transform.FindChild ("icon").GetComponent<Image> ();
	}

	public void SetImage ()
	{
		SetTick ();
		SetBuy ();
	}
	public void SetTick ()
	{
		if (idClimber == CustomSelection.idClimber) {
			_tick.SetActive (true);
		} else {
			_tick.SetActive (false);
		}
	}
	public void SetBuy ()
	{
		if (idClimber != 1) {
			if (CustomSelection.OPEN_CLIMBER [idClimber - 1]) {
				_diamond.SetActive (false);
				_icon.sprite = Resources.Load <Sprite>("Image/ClimberShop/" + idClimber + "_1");
			} else {
				_diamond.SetActive (true);
				_icon.sprite = Resources.Load <Sprite>("Image/ClimberShop/" + idClimber + "_2");
			}
		}
	}
}
