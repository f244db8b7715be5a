/*
 * Drives the follow, rotate and bone-fitting behaviours through EngineLoop and checks their
 * transforms against worked values. Each test first calls EngineLoop.Reset. It then builds plain
 * GameObjects with the behaviour added by type, sets the behaviour's fields directly and runs
 * frames with EngineLoop.Frame, or calls the bone-fitting methods itself.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	public class BehaviourTests
	{
		static void Near(Vector3 expected, Vector3 actual)
		{
			// Checks closeness, not equality, because positions and angles come out of matrix and
			// quaternion arithmetic. A distance under 0.001 passes, and a failure message shows
			// both vectors.
			Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
		}

		[Fact]
		public void FollowPositionFollowsEachAxisByItsScale()
		{
			EngineLoop.Reset();
			Transform target = new GameObject("target").transform;
			FollowPosition follow = new GameObject("follower", typeof(FollowPosition)).GetComponent<FollowPosition>();
			follow.transform.position = new Vector3(1f, 2f, 3f);
			follow._target = target;
			follow._target_name = "target";
			follow._follow_position_scale = new Vector3(0.5f, 0f, 1f);
			// A name that no descendant carries keeps the assigned target.
			FollowPosition unnamed = new GameObject("unnamed", typeof(FollowPosition)).GetComponent<FollowPosition>();
			unnamed._target = target;
			unnamed._target_name = "hand";
			// The target moves only between the two frames, so the first frame sees it at the
			// origin and the second at (10,10,10).
			EngineLoop.Frame();
			target.position = new Vector3(10f, 10f, 10f);
			EngineLoop.Frame();
			// x halfway to target-minus-offset (11), y kept, z fully followed.
			Near(new Vector3(6f, 2f, 13f), follow.transform.position);
			// The expected value is the target's own position: this follower starts on the target
			// at the origin, and its follow scale is left unset.
			Near(new Vector3(10f, 10f, 10f), unnamed.transform.position);
		}

		[Fact]
		public void AutoRotateTurnsSteadilyPastNinetyDegrees()
		{
			EngineLoop.Reset();
			AutoRotate rotate = new GameObject("turning", typeof(AutoRotate)).GetComponent<AutoRotate>();
			rotate.Speed = new Vector3(60f, 0f, 0f);
			for (int i = 0; i < 60; i++) EngineLoop.Frame();
			// The test compares where forward points rather than Euler angles, because
			// Euler(120,0,0) is the same turn as Euler(60,180,180), and eulerAngles may report
			// either. The expected 120 degrees comes from 60 frames at 60 degrees per second.
			Near(Quaternion.Euler(120f, 0f, 0f) * Vector3.forward, rotate.transform.rotation * Vector3.forward);
		}

		[Fact]
		public void OffsetFollowKeepsWorldOffsetAndScalesAnglesByFactors()
		{
			EngineLoop.Reset();
			Transform target = new GameObject("target").transform;
			target.position = new Vector3(1f, 2f, 3f);
			target.eulerAngles = new Vector3(0f, 90f, 40f);
			OffsetFollow follow = new GameObject("follower", typeof(OffsetFollow)).GetComponent<OffsetFollow>();
			follow._target = target;
			follow._offset = new Vector3(0f, 1f, 0f);
			follow._follow_rotation = new Vector3(0f, 1f, 0.5f);
			follow._angle_offset = new Vector3(0f, 30f, 0f);
			EngineLoop.Frame();
			Near(new Vector3(1f, 3f, 3f), follow.transform.position);
			// Worked out from the setup: y = 90 × 1 − 30 = 60 and z = 40 × 0.5 = 20. Position
			// takes the offset unrotated, so (1,2,3) + (0,1,0) = (1,3,3), even though the target
			// is turned 90 degrees about y.
			Near(new Vector3(0f, 60f, 20f), follow.transform.eulerAngles);
		}

		[Fact]
		public void BoneFitCancelsAncestorScaleExceptOnAdditionalBones()
		{
			EngineLoop.Reset();
			Transform parent = new GameObject("parent").transform;
			parent.localScale = Vector3.one * 2f;
			BoneFit bone = new GameObject("bone", typeof(BoneFit)).GetComponent<BoneFit>();
			bone.transform.parent = parent;
			bone.SetScale(Vector3.one);
			// The parent's scale of 2 is cancelled: local 0.5 × 2 gives a world scale of 1, as
			// SetScale(Vector3.one) asked.
			Near(Vector3.one * 0.5f, bone.transform.localScale);
			Near(Vector3.one, bone.transform.lossyScale);

			bone._is_additional_bone = true;
			// On an additional bone, the asked scale lands in localScale as given, with no
			// division by the parent's 2.
			bone.SetScaleAdditional(new Vector3(1f, 2f, 1f));
			Near(new Vector3(1f, 2f, 1f), bone.transform.localScale);
		}

		[Fact]
		public void BoneFitOffsetSetBackToZeroPutsTheBoneBack()
		{
			EngineLoop.Reset();
			Transform parent = new GameObject("parent").transform;
			parent.localScale = Vector3.one * 2f;
			BoneFit bone = new GameObject("bone", typeof(BoneFit)).GetComponent<BoneFit>();
			bone.transform.parent = parent;
			bone.transform.localPosition = new Vector3(1f, 2f, 3f);
			bone.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
			// This frame runs after the bone's local pose is set and before any offset is applied.
			EngineLoop.Frame();
			bone.SetOffset(new Vector3(0.5f, 0f, 0f));
			// The offset adds straight onto the local position: 1 + 0.5 on x. Neither the bone's
			// 90-degree turn about z nor the parent's scale of 2 changes it.
			Near(new Vector3(1.5f, 2f, 3f), bone.transform.localPosition);
			bone.SetOffset(Vector3.zero);
			Near(new Vector3(1f, 2f, 3f), bone.transform.localPosition);
		}
	}
}
