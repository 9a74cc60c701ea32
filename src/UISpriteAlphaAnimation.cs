/*
 * Fades a cached UISprite's alpha from startAlpha to endAlpha over time seconds; OnEnable sets the
 * initial alpha, and Play restarts a string-named coroutine that drives the fade.
 */
using UnityEngine;
using System.Collections;

public class UISpriteAlphaAnimation : MonoBehaviour {

	public float startAlpha = 1f;
	public float endAlpha;
	public float time = 0.175f;
	public bool startVisable ;
	private UISprite  sprite;
	
	private float countTime = 0;
	
	void OnEnable()
	{
	
	if(startVisable)
		{
			Color newColor = sprite.color;
			newColor.a = startAlpha;
			sprite.color = newColor;
		}
		
		else
		{
			Color newColor = sprite.color;
			newColor.a = 0;
			sprite.color = (newColor);
		}
		
		
	}
	void Awake()
	{
		sprite = transform.GetComponent< UISprite > ();
	
	}
	
	
	public void Play()
	{
		if(sprite == null )
			return;
		Color newColor = sprite.color;
		newColor.a = startAlpha;
		sprite.color = newColor;
		// Stopping by name first keeps repeated Play calls from running two fades at once.
		StopCoroutine ("DoLoic");
		countTime = 0;
		StartCoroutine ("DoLoic");
	}
	
	
	IEnumerator DoLoic()
	{
		while (true) {
			countTime += Time.deltaTime;
			Color newColor = sprite.color;
			// Lerp clamps the ratio, so with time 0.175 alpha is halfway at 0.0875 seconds and
			// reaches endAlpha exactly.
			newColor.a = Mathf.Lerp (startAlpha, endAlpha, countTime / time);
			sprite.color = (newColor);
			yield return null;
			if (countTime / time >= 1) 
			{
				countTime = 0;
				break;
			}
		}
	}
	

}
