using UnityEngine;

public class CameraController : MonoBehaviour
{

	public GameObject mTarget;
	public Vector3 mDistance;
	public float mSpeed = 5.0f;

	// Update is called once per frame
	void Update()
	{
		this.GetComponent<Camera>().transform.LookAt(mTarget.transform.position);
		// Each frame it closes a fraction mSpeed × deltaTime of the gap to the offset point; at 5
		// and 60 fps that is about 8% per frame.
		this.GetComponent<Camera>().transform.position += mSpeed * Time.deltaTime * ((mTarget.transform.position + mDistance) - this.GetComponent<Camera>().transform.position);
	}
}
