/*
 * Pushes the attached rigidbody with W, A, S and D while no assigned cutscene is playing, scaling
 * the force by frame time.
 */
using UnityEngine;
using JaltaVan;

public class BasicCharacterControls : MonoBehaviour 
{
	public USSequencer cutscene = null;
	public float strength = 10.0f;
	
	// Update is called once per frame
	void Update () 
	{		
		if(cutscene && cutscene.IsPlaying)
			return;
		
		
		float frameStrength = strength * Time.deltaTime;
		
		// W pushes along negative local X and S along positive; A and D push along local Z.
		if(Input.GetKey(KeyCode.W))	
			rigidbody.AddRelativeForce(-frameStrength, 0, 0);
		
		if(Input.GetKey(KeyCode.S))	
			rigidbody.AddRelativeForce(frameStrength, 0, 0);	
			
		if(Input.GetKey(KeyCode.A))	
			rigidbody.AddRelativeForce(0, 0, -frameStrength);
		
		if(Input.GetKey(KeyCode.D))	
			rigidbody.AddRelativeForce(0, 0, frameStrength);		
	}
}
