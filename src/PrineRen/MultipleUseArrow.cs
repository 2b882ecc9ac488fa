/*
 * Drives an arrow-shaped attachment whose mode is set by the local X angle of laddersight. Within
 * a degree of 0 both indicators are off. Between 25 and 65 tlight is shown, and the unmounted arrow
 * explodes once it has passed 45 speed and then slowed below 40. Within a degree of 90 knots is
 * shown and the rope logic runs. Leaving the mount frees the rope and starts a throw, FVRUpdate
 * hangs a fake rope straight down before the throw, LateUpdate wraps the rope around obstacles
 * each frame in flight, and OnCollisionEnter with static Environment geometry lands it.
 * ClearRopeLengths resets all rope state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FistVR;
namespace PrineRen
{
	public class MultipleUseArrow : MuzzleBrake
	{
		/// <summary>
		/// Prefabs copied once each at the arrow's position and rotation by Explode.
		/// </summary>
		public GameObject[] SpawnOnDestruction;
		public GameObject main;
		public GameObject laddersight;
		/// <summary>
		/// Set every frame while mounted and cleared only on landing, so FVRUpdate can read a null
		/// curMount with this still true as leaving the mount.
		/// </summary>
		public bool isMounted = false;
		public bool isGrap;
		public bool m_hasExploded = false;
		public bool isHEact = false;
		public GameObject tlight;
		public GameObject knots;
		public GameObject RopeLengthPrefab;

		public Transform RopePoint;

		public GameObject BundledRope;

		public GameObject FakeKnot;

		public GameObject FakeRopeLength;

		public bool m_isRopeFree;

		public bool m_hasBeenThrown;

		public bool m_hasLanded;

		/// <summary>
		/// Rope anchors in order: the ground point recorded at release, each wrap point found by
		/// LateUpdate, and RopePoint's position on landing.
		/// </summary>
		public List<Vector3> finalRopePoints = new List<Vector3>();

		/// <summary>
		/// Spawned rope segments, newest last; each new segment's grab point is linked to the
		/// previous segment's, and ClearRopeLengths destroys them all.
		/// </summary>
		public List<GameObject> m_ropeLengths = new List<GameObject>();

		/// <summary>
		/// The far end of the rope being laid: first the ground point below the arrow, then the
		/// latest wrap point, then RopePoint once landed.
		/// </summary>
		public Vector3 currentRopePoint;

		public LayerMask LM_Grapple;

		public RaycastHit m_hit;

		public bool IsRopeFree
		{
			get
			{
				return m_isRopeFree;
			}
		}

		public void Update()
		{
			if (curMount == null)
			{
				// Arms explosive mode. Example: a shot at 50 sets isHEact, and when speed later
				// falls to 38 Explode runs; a throw that never passes 45 never arms.
				if (this.RootRigidbody.velocity.magnitude > 45f && tlight.activeInHierarchy)
				{
					isHEact = true;
				}
				if (isHEact)
					if (this.RootRigidbody.velocity.magnitude < 40f)
					{
					Explode();
                    }
            }



			// While mounted, rope mode frees the rope and any other mode clears all segments;
			// resetting m_hasBeenThrown means a throw starts only after leaving the mount.
			if (curMount != null)
			{
				isMounted = true;
				if (knots.activeInHierarchy)
				{
					m_isRopeFree = true;
				}
				if (!knots.activeInHierarchy)
				{
					ClearRopeLengths();
					m_isRopeFree = false;
				}
				m_hasBeenThrown = false;
			}
			// Angles between 1 and 25, between 65 and 89, or from 91 to 359 match no branch, so
			// the previous mode stays in place.
			if (laddersight.transform.localEulerAngles.x < 1 || laddersight.transform.localEulerAngles.x > 359)
			{
				isGrap = false;
				knots.SetActive(false);
				tlight.SetActive(false);
			}
			if (laddersight.transform.localEulerAngles.x > 25)
				if (laddersight.transform.localEulerAngles.x < 65)
				{
				isGrap = true;
				knots.SetActive(false);
				tlight.SetActive(true);
			}
			if (Mathf.Abs(laddersight.transform.localEulerAngles.x - 90) < 1)
			{
				isGrap = false;
				knots.SetActive(true);
				tlight.SetActive(false);
			}

		}
		/// <summary>
		/// Grabbing retracts any laid rope and undoes the kinematic freeze set on landing.
		/// </summary>
		public override void BeginInteraction(FVRViveHand hand)
		{
			m_isRopeFree = false;
			ClearRopeLengths();
			base.RootRigidbody.isKinematic = false;
			base.BeginInteraction(hand);
		}

		public override void EndInteractionIntoInventorySlot(FVRViveHand hand, FVRQuickBeltSlot slot)
		{
			m_isRopeFree = false;
			ClearRopeLengths();
			base.EndInteractionIntoInventorySlot(hand, slot);
		}

		public override void EndInteraction(FVRViveHand hand)
		{
			base.EndInteraction(hand);
			FakeRopeLength.SetActive(false);
			// Releasing a freed rope starts a throw, with the current hanging-rope ground point as
			// the first anchor.
			if (m_isRopeFree)
			{
				m_hasBeenThrown = true;
				m_hasLanded = false;
				finalRopePoints.Add(currentRopePoint);
			}
		}

		/// <summary>
		/// Shows the bundled rope again and empties anchors and segments; with no segments only the
		/// flags and anchors are reset.
		/// </summary>
		public void ClearRopeLengths()
		{
			BundledRope.SetActive(true);
			FakeKnot.SetActive(false);
			m_hasBeenThrown = false;
			m_hasLanded = false;
			finalRopePoints.Clear();
			if (m_ropeLengths.Count > 0)
			{
				for (int i = m_ropeLengths.Count - 1; i >= 0; i--)
				{
					UnityEngine.Object.Destroy(m_ropeLengths[i]);
				}
				m_ropeLengths.Clear();
			}
		}

		public void FreeRope()
		{
			m_isRopeFree = true;
			BundledRope.SetActive(false);
			FakeKnot.SetActive(true);
		}

		public override void FVRUpdate()
		{
			base.FVRUpdate();
			// This keeps firing every frame after leaving the mount until landing clears
			// isMounted.
			if (curMount == null && isMounted)
			{
				m_isRopeFree = true;
				m_hasBeenThrown = true;
			}

			if (Mathf.Abs(laddersight.transform.localEulerAngles.x - 90) < 1)
			{
				// Before a throw the fake rope hangs down from RopePoint and is scaled on Z to the
				// hit distance, e.g. 3.2 for ground 3.2 below, or 200 when nothing is hit within
				// 200.
				if (IsRopeFree && !m_hasBeenThrown)
				{
					FakeRopeLength.SetActive(true);
					FakeRopeLength.transform.rotation = Quaternion.LookRotation(-Vector3.up, base.transform.up);
					if (Physics.Raycast(RopePoint.position, -Vector3.up, out m_hit, 200f, LM_Grapple))
					{
						FakeRopeLength.transform.localScale = new Vector3(1f, 1f, m_hit.distance);
						currentRopePoint = m_hit.point;
					}
					else
					{
						FakeRopeLength.transform.localScale = new Vector3(1f, 1f, 200f);
						currentRopePoint = FakeRopeLength.transform.position + -Vector3.up * 200f;
					}
				}
				// Debug lines between consecutive anchors, shown only in the Scene view.
				for (int i = 0; i < finalRopePoints.Count; i++)
				{
					if (i < finalRopePoints.Count - 1)
					{
						Debug.DrawLine(finalRopePoints[i], finalRopePoints[i + 1], Color.yellow);
					}
				}
			}
		}

		public void LateUpdate()
		{
			if (Mathf.Abs(laddersight.transform.localEulerAngles.x - 90) < 1)
			{
				// In flight, cast from the arrow back to the latest anchor; any obstacle in
				// between becomes a new anchor.
				if (IsRopeFree && m_hasBeenThrown && !m_hasLanded)
				{
					Vector3 ropeStart = RopePoint.position;
					Vector3 toAnchor = currentRopePoint - ropeStart;
					if (Physics.Raycast(ropeStart, toAnchor.normalized, out m_hit, toAnchor.magnitude, LM_Grapple))
					{
						// The wrap point sits 0.025 off the surface along its normal, so later
						// casts toward it do not stop on that same surface.
						Vector3 wrapPoint = m_hit.point + m_hit.normal * 0.025f;
						Vector3 segment = wrapPoint - currentRopePoint;
						// The segment starts at the new anchor, faces the previous one and is
						// scaled on Z to the distance between them.
						GameObject ropeLength = UnityEngine.Object.Instantiate(RopeLengthPrefab, wrapPoint, Quaternion.LookRotation(-segment, Vector3.up));
						ropeLength.transform.localScale = new Vector3(1f, 1f, segment.magnitude);
						FVRHandGrabPoint previousGrabPoint = null;
						if (m_ropeLengths.Count > 0)
						{
							previousGrabPoint = m_ropeLengths[m_ropeLengths.Count - 1].GetComponent<FVRHandGrabPoint>();
						}
						FVRHandGrabPoint grabPoint = ropeLength.GetComponent<FVRHandGrabPoint>();
						m_ropeLengths.Add(ropeLength);
						// Chains grab points both ways: the previous segment's base points to this
						// one and this one's end points back.
						if (previousGrabPoint != null && grabPoint != null)
						{
							previousGrabPoint.ConnectedGrabPoint_Base = grabPoint;
							grabPoint.ConnectedGrabPoint_End = previousGrabPoint;
						}
						FakeRopeLength.SetActive(false);
						finalRopePoints.Add(wrapPoint);
						currentRopePoint = wrapPoint;
					}
					else
					{
						// With no obstacle, the fake rope stretches from the arrow to the latest
						// anchor.
						FakeRopeLength.transform.rotation = Quaternion.LookRotation(toAnchor, Vector3.up);
						FakeRopeLength.transform.localScale = new Vector3(1f, 1f, toAnchor.magnitude);
						FakeRopeLength.SetActive(true);
					}
				}
			}
		}


		public void Explode()
		{
			// Guards against spawning the prefabs twice if this is called again before Destroy
			// takes effect at the end of the frame.
			if (m_hasExploded)
			{
				return;
			}
			m_hasExploded = true;
			for (int i = 0; i < SpawnOnDestruction.Length; i++)
			{
				UnityEngine.Object.Instantiate(SpawnOnDestruction[i], transform.position, transform.rotation);
			}

			UnityEngine.Object.Destroy(gameObject);
		}

		public override void OnCollisionEnter(Collision col)
		{
			base.OnCollisionEnter(col);
			if (Mathf.Abs(laddersight.transform.localEulerAngles.x - 90) < 1)
			{
				// Landing needs rope mode, a thrown rope that has not landed, and a hit on an
				// object with no rigidbody on the Environment layer.
				if (IsRopeFree && m_hasBeenThrown && !m_hasLanded && col.rigidbody == null && col.transform.gameObject.layer == LayerMask.NameToLayer("Environment"))
				{
					m_hasLanded = true;
					isMounted = false;
					// Freezing the body holds the rope end in place until BeginInteraction
					// releases it.
					base.RootRigidbody.isKinematic = true;
					Vector3 segment = RopePoint.position - currentRopePoint;
					// The last segment runs from RopePoint to the latest anchor, and RopePoint
					// then becomes the final anchor.
					GameObject ropeLength = UnityEngine.Object.Instantiate(RopeLengthPrefab, RopePoint.position, Quaternion.LookRotation(-segment, Vector3.up));
					ropeLength.transform.localScale = new Vector3(1f, 1f, segment.magnitude);
					FVRHandGrabPoint previousGrabPoint = null;
					if (m_ropeLengths.Count > 0)
					{
						previousGrabPoint = m_ropeLengths[m_ropeLengths.Count - 1].GetComponent<FVRHandGrabPoint>();
					}
					FVRHandGrabPoint grabPoint = ropeLength.GetComponent<FVRHandGrabPoint>();
					m_ropeLengths.Add(ropeLength);
					if (previousGrabPoint != null && grabPoint != null)
					{
						previousGrabPoint.ConnectedGrabPoint_Base = grabPoint;
						grabPoint.ConnectedGrabPoint_End = previousGrabPoint;
					}
					currentRopePoint = RopePoint.position;
					finalRopePoints.Add(currentRopePoint);
					FakeRopeLength.SetActive(false);
				}
			}
		}


	}

	
}
