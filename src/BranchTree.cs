/*
 * Moves a tree piece up by 128 × GameController.SPEED units per second while GameController.isRun
 * is set, and mirrors it to the right when isLeft is false. Reset places a piece at height 750 on
 * either side so it can be reused. ZoomOut starts a ten-frame shrink that ends in Destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BranchTree : MonoBehaviour
{

	public bool isLeft = true;
	float posiX = 118;
	int id = 1;
	int count = -1;

	// Use this for initialization
	void Start ()
	{
		if (tag.Equals ("Branch")) {
			if (GameController.instance != null) {
				id = GameController.instance.idButtress;
			}
			GetComponent<Image> ().sprite = Resources.Load <Sprite>("Image/GamePage/buttressBrand/" + id);
		} else {
			posiX = 65;
		}

		if (!isLeft) {
			// Mirroring shifts the piece right by twice the offset: 236 units for a Branch, 130
			// for other tags.
			transform.localPosition += new Vector3 (2 * posiX, 0, 0);
			transform.localScale = new Vector3 (-1, 1, 1);
		}

	}

	public void Reset (bool isLeft)
	{
		this.isLeft = isLeft;
		if (this.id != GameController.instance.idButtress) {
			// Only swaps the sprite when the buttress choice has changed; idButtress 1 maps to
			// sprites[0].
			GetComponent<Image> ().sprite = GameController.instance.sprites [GameController.instance.idButtress - 1];
			id = GameController.instance.idButtress;
		}
		if (!isLeft) {
			transform.localPosition = new Vector3 (118, 750);
			transform.localScale = new Vector3 (-1,1,1);
		} else {
			transform.localPosition = new Vector3 (-118, 750);
			transform.localScale = Vector3.one;
		}
	}

	public void ResetImg ()
	{
		id = GameController.instance.idButtress;
		GetComponent<Image> ().sprite = Resources.Load <Sprite>("Image/GamePage/buttressBrand/" + id);
	}

	// Update is called once per frame
	void Update ()
	{	// hien dang auto di chuyen
		if (GameController.isRun) {
			transform.localPosition += new Vector3 (0, 128 * GameController.SPEED * Time.deltaTime, 0);
			if (count > 0) {
				count--;
				if (isLeft)
					transform.localScale -= Vector3.one * 0.1f;
				else
					transform.localScale -= new Vector3(-1,1,1) * 0.1f;
				if (count == 0) {
					Destroy (gameObject);
				}
			}
		}
	}

	public void ZoomOut ()
	{
		count = 10;
	}
}
