/*
 * Spins the object about one axis at a time, picked at random without repeating until all three
 * have been used. DecideRotationAxis first runs a second after Start, picks the axis and starts
 * the coroutine. The coroutine calls it again once its turn count is reached, so the cycle repeats
 * indefinitely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomFullRotation : MonoBehaviour {
	private Transform _transform;

	public float rotationSpeed = 100;
	private int axis = 1;

	private int count;

	private List<int> used = new List<int>();

	void Awake() {
		_transform = transform;
	}

	void Start() {
		Invoke("DecideRotationAxis", 1f);
	}

	void DecideRotationAxis() {
		StopCoroutine("RotateRandomAxis");
		count = 0;

		// Once all three axes are used the list is replaced, so the retry loop below always finds
		// a free axis.
		if(used.Count >= 3)
			used = new List<int>();

		// The integer Random.Range excludes its upper bound, so this gives 1, 2 or 3.
		axis = Random.Range(1, 4);

		while(used.Contains(axis)) {
			axis = Random.Range(1, 4);
		}

		used.Add(axis);
		StartCoroutine(RotateRandomAxis());
	}

	IEnumerator RotateRandomAxis() {
		float rotation = 0f;
		while(true) {
			yield return new WaitForFixedUpdate();

			if(axis == 1) {
				//X = 1
				rotation = Mathf.MoveTowardsAngle(_transform.eulerAngles.x, 180f, (rotationSpeed * Time.deltaTime));
				// Each time the stepped angle reaches 90, a count is added and 90 is subtracted.
				// Three counts end the X turn, while Y and Z use 180 and two counts.
				if(rotation >= 90f) {
					count++;
					rotation -= 90f;
				}
				if(count == 3) {
					DecideRotationAxis();
					yield break;
				}
				// Assigning full euler angles zeroes the other two axes.
				_transform.eulerAngles = new Vector3(rotation, 0f, 0f);

			}
			else if(axis == 2) {
				//Y = 2
				rotation = Mathf.MoveTowardsAngle(_transform.eulerAngles.y, 180f, (rotationSpeed * Time.deltaTime));
				if(rotation >= 180f) {
					count+=1;
					rotation -= 180f;
				}
				if(count == 2) {
					DecideRotationAxis();
					yield break;
				}
				_transform.eulerAngles = new Vector3(0f, rotation, 0f);
			}
			else if(axis == 3){
				//Z = 3
				rotation = Mathf.MoveTowardsAngle(_transform.eulerAngles.z, 180f, (rotationSpeed * Time.deltaTime));
				if(rotation >= 180f) {
					count+=1;
					rotation -= 180f;
				}
				if(count == 2) {
					DecideRotationAxis();
					yield break;
				}
				_transform.eulerAngles = new Vector3(0f, 0f, rotation);
			}
		}
	}
}
