/*
 * Routes the climber's 2D trigger contacts by tag to GameController. A Branch contact is only
 * reported, while Point, Diamond and Rocket contacts are reported and then shrunk away through
 * their BranchTree.
 */
using UnityEngine;

public class ClimberScript : MonoBehaviour
{

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag.Equals ("Branch")) {
			GameController.instance.TouchBranch ();
		} else if (other.tag.Equals ("Point")) {
			GameController.instance.TouchPoint ();
			other.GetComponent<BranchTree> ().ZoomOut ();
		} else if (other.tag.Equals ("Diamond")) {
			GameController.instance.TouchDiamond ();
			other.GetComponent<BranchTree> ().ZoomOut ();
		} else if (other.tag.Equals ("Rocket")) {
			GameController.instance.TouchRocket ();
			other.GetComponent<BranchTree> ().ZoomOut ();
		}
	}
}
