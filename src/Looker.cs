using UnityEngine;

/// <summary>
/// Turns its object in the XY plane so that its right side faces lookObject.
/// </summary>
public class Looker : MonoBehaviour
{
	public Transform lookObject;

	private void Update()
	{
		if(lookObject == null) {
			return;
		}
		Vector3 direction = lookObject.position - transform.position;
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0, 0, angle);
	}
}
