/*
 * Holds audio sources assigned in the inspector, one per sound cue plus three arrays of crowd
 * sounds; it has no methods.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

	public AudioSource fail;
	public AudioSource hold;
	public AudioSource release;

	public AudioSource roll1;
	public AudioSource roll2;
	public AudioSource roll3and4;
	public AudioSource roll5and6;

	public AudioSource yatzy;
	public AudioSource bonus;
	public AudioSource max;

	public AudioSource win1;
	public AudioSource win2;
	public AudioSource cross;
	public AudioSource newGame;

	public AudioSource[] crowdCat1;
	public AudioSource[] crowdCat2;
	public AudioSource[] crowdCat3;
}
