using UnityEngine;

//MARKS THE GAMEPLAY CANVAS
public class CanvasElements : MonoBehaviour {
}
