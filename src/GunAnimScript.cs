/*
 * Plays short recoil tweens with LeanTween. Each public call slides a gun object along its local Z
 * axis, and when that finishes a second, shorter tween moves it back toward its resting Z. Gun1
 * and Gun2 move their parent objects, and Gun4 moves this object.
 */
using UnityEngine;

public class GunAnimScript : MonoBehaviour 
{	
	public GameObject Gun1Parent,Gun2Parent;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void Gun1Call()
	{
		LeanTween.moveLocalZ(Gun1Parent,-0.0377f,.35f).setOnComplete(Gun1Done);
	}

	void Gun1Done()
	{
		LeanTween.moveLocalZ(Gun1Parent,-0.0f,.15f);
	}
	public void Gun2Call()
	{
		LeanTween.moveLocalZ(Gun2Parent,1.85f,.13f).setOnComplete(Gun2Done);
	}
	
	void Gun2Done()
	{
		LeanTween.moveLocalZ(Gun2Parent,1.9f,.15f);
	}
	public void Gun4Call()
	{
		LeanTween.moveLocalZ(gameObject,-0.07259f,.35f).setOnComplete(Gun4Done);
	}

	void Gun4Done()
	{
		LeanTween.moveLocalZ(gameObject,-0.07119f,.15f);
	}
} 
