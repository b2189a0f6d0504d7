using UnityEngine;

//MARKS THE MUSIC SOURCES, WHICH PLAY ON WHEN THE GAME PAUSES
public class Soundtracks : MonoBehaviour {
}
