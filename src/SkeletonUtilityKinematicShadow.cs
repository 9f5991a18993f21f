/*
 * Builds a hidden physics copy of this bone hierarchy and lets it drive the animated skeleton.
 * Start clones the object, moves all joints, rigidbodies and colliders off the original so only
 * the copy simulates, and pairs each copy bone that has a Rigidbody with the original bone of the
 * same name. Each FixedUpdate moves the copy's root rigidbody to the original's pose, then copies
 * the paired bones' local poses back onto the original.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;

	Dictionary<Transform, Transform> shadowTable;
	GameObject shadowRoot;

	public bool hideShadow = true;

	void Start () {
		shadowRoot = (GameObject)Instantiate(gameObject);
		if (hideShadow)
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		if (parent == null) {
			shadowRoot.transform.parent = transform.root;
		} else {
			shadowRoot.transform.parent = parent;
		}


		shadowTable = new Dictionary<Transform, Transform>();
		// Removed from the clone so the clone does not build a shadow of its own; Destroy is
		// deferred, so it still exists for the rest of this method.
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;
		// World length of one local X unit, which is this object's X scale; joint anchors on the
		// clone are multiplied by it because the clone's local scale is reset to one.
		float distance = Vector3.Distance (transform.position, transform.TransformPoint(Vector3.right));
		shadowRoot.transform.localScale = Vector3.one;

		Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (Joint j in joints) {
			j.connectedAnchor *= distance;
		}

		// Destroy all joints, colliders, and rigidbodies from the original.
		Joint[] shadowJoints = base.GetComponentsInChildren<Joint>();
		foreach (Joint j in shadowJoints) {
			Destroy(j);
		}

		Rigidbody[] shadowRigidbodies = base.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in shadowRigidbodies) {
			Destroy(r);
		}

		Collider[] shadowColliders = base.GetComponentsInChildren<Collider>();
		foreach (Collider c in shadowColliders) {
			Destroy(c);
		}

		SkeletonUtilityBone[] shadowBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] bones = base.GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (SkeletonUtilityBone bone in bones) {
			if (bone.gameObject == gameObject)
				continue;

			foreach (SkeletonUtilityBone newBone in shadowBones) {
				if (newBone.GetComponent<Rigidbody>() == null)
					continue;

				if (newBone.boneName == bone.boneName) {
					// Add throws if two original bones with the same name match the same copy
					// bone.
					shadowTable.Add(newBone.transform, bone.transform);
					break;
				}
			}
		}

		foreach (SkeletonUtilityBone bone in shadowBones) {
			Destroy(bone);
		}
	}

	void FixedUpdate () {
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		// Apply all of the shadow rigidbody's angles and positions to your animated skel.
		foreach (KeyValuePair<Transform, Transform> pair in shadowTable) {
			pair.Value.localPosition = pair.Key.localPosition;
			pair.Value.localRotation = pair.Key.localRotation;
		}
	}
}
