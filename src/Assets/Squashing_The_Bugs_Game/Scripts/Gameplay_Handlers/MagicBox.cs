using UnityEngine;
using UnityEngine.UI;

public class MagicBox : MonoBehaviour {
	//LABEL OUTSIDE THE BOX, THE BOX HIDES WHEN TAKEN
	public Text scoreLabel;

	public void DisplayScore (int score)
	{
		scoreLabel.text = score.ToString ();
	}

	void AnimateBox ()
	{
		GetComponent<Animator>().enabled = true;
	}
}
