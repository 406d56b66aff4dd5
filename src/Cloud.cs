using UnityEngine;

public class Cloud : MonoBehaviour
{ 

	public Transform[] clouds;
	public Transform txtScore;
	int counterTime = 0, counterTime2 = 0, slowDirection, fastDirection = 0;
	float bound = 0;
	public static bool ZoomScore = false;

	void Update ()
	{
		counterTime++;
		// The direction flips every 270 frames (slowDirection) or 90 frames (fastDirection);
		// resetting after 540 frames keeps both in step.
		slowDirection= (counterTime/270)%2 == 0 ? 1 : -1;
		fastDirection = (counterTime/90)%2 == 0 ? 1 : -1;
		bound = 0.2f;
		clouds [0].localPosition += Vector3.one*bound*slowDirection;// chao 

		clouds [1].localPosition += Vector3.left*bound*fastDirection; // mac quan
		clouds [2].localPosition += Vector3.right*bound*slowDirection; // mu hong

		clouds [3].localPosition += Vector3.down*bound*fastDirection; // mu xanh
		clouds [4].localPosition += Vector3.up*bound*slowDirection; // mu huu

		clouds [5].localPosition += Vector3.one*bound*(-slowDirection);// chao ngoc
		clouds [6].localPosition += Vector3.left*bound*(-fastDirection);// mu xanh
		clouds [7].localPosition += Vector3.up*bound*(-slowDirection);// mu chao
		if (counterTime > 540) {
			counterTime = 0;
		}

		if (ZoomScore) {
			// The score grows 0.08 per frame for 10 frames, shrinks 0.04 per frame for 20, then
			// its scale is reset to 1.
			counterTime2++;
			if (counterTime2 > 10)
				txtScore.localScale -= Vector3.one * 0.04f;
			else
				txtScore.localScale += Vector3.one * 0.08f;
			if (counterTime2 > 30) {
				counterTime2 = 0;
				ZoomScore = false;
				txtScore.localScale = Vector3.one;
			}
		}
	}
}
