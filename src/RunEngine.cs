using UnityEngine;

public class RunEngine : MonoBehaviour
{
	Vector2 moveVector;
	public GameObject moveObject01;	
	Vector3 moveLocalOrigin01;
	public float amplitudes01 = 0.05f;          // 上下の振幅　調整項目
	public float moveSpeed01 = 10f;             // 上下の速度　調整項目
	float moveLapsedTime;

	public GameObject moveObject02;
	Vector3 moveLocalOrigin02;
	public float amplitudes02 = 0.05f;          // 上下の振幅　調整項目
	public float moveSpeed02 = 10f;             // 上下の速度　調整項目
		
	void Start ()
	{
        if(moveObject01)
        {
            // Read once here; every later move is an offset from this.
            moveLocalOrigin01 = moveObject01.transform.localPosition;
        }	

		if(moveObject02)
        {
            moveLocalOrigin02 = moveObject02.transform.localPosition;
        }	      	
	}
	
	void Update ()
	{
        MoveTexturUV();	
	}

	void MoveTexturUV()
	{
		moveLapsedTime += Time.deltaTime;
     
		// Truncation makes bob01 only 0 or 1, so the part jumps rather than glides; at speed 10 it
		// toggles every 0.1 s.
		int bob01 = (int)(moveLapsedTime * moveSpeed01) % 2;

        if(moveObject01)
        {
		    moveObject01.transform.localPosition = moveLocalOrigin01 + new Vector3(0, bob01 * amplitudes01, 0);      
        }

		int bob02 = (int)(moveLapsedTime * moveSpeed02) % 2;
		
		if(moveObject02)
		{
			moveObject02.transform.localPosition = moveLocalOrigin02 + new Vector3(0, bob02 * amplitudes02, 0);
		}
	}
}
