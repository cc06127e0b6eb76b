/*
 * Plays a timed guide animation once enabled: the right flash slides and fades out, then the left
 * flash fades in, slides and fades out, and finally the object destroys itself and closes the
 * guide dialog.
 */
using UnityEngine;

public class GuideStar3 : MonoBehaviour {

	public GameObject flashR; 
	
	public GameObject flashL;

	void OnEnable()
	{
		TweenPosition.Begin(flashR, 1.5F, new Vector3(250F, -66.0F, 0F));
		
		// Each step is chained through Invoke by its method name as a string, so renaming a step
		// method silently breaks the chain.
		Invoke("step1", 1.5f);
	}
	
	
	public void step1()
	{
		TweenAlpha.Begin(flashR, 0.5F, 0F);	
		
		Invoke("step2", 0.8f);
	}
	
	
	public void step2()
	{
		TweenAlpha.Begin(flashL, 0.5F, 1F);	
		
		Invoke("step3", 0.5f);
	}
	
	public void step3()
	{
		TweenPosition.Begin(flashL, 1.5f, new Vector3 (-250f, -66f, 0F));	
		
		Invoke("step4", 1.5f);
	}
	
	public void step4()
	{
		TweenAlpha.Begin(flashL, 0.5F, 0F);	
		
		Invoke("step5", 1f);
	}

	public void step5()
	{
		Destroy(gameObject);

		BeginnersGuide.CloseDialog();
	}
}
