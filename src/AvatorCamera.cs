using UnityEngine;
/// <summary>
/// UI头像相机, 需要把身上的东西重做, 设置layer成UI层
/// </summary>
public class AvatorCamera : MonoBehaviour
{
	public Camera avatorCamera = null; //头像相机
}
