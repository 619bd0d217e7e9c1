/*
 * Stand-in for the spine-unity components the scripts use, in the global namespace as in the
 * spine-unity versions they were written for: SkeletonDataAsset, SkeletonRenderer,
 * SkeletonAnimation (plays the Inspector's AnimationName on track 0 when it wakes, and advances its
 * AnimationState each Update by the scaled frame time times timeScale) and BoneFollower (keeps its
 * object on a bone; the placeholder skeletons have only the "root" bone, at the skeleton's origin).
 */
using System;
using UnityEngine;

public class SkeletonDataAsset : UnityEngine.Object
{
	public float defaultMix;
	readonly Spine.SkeletonData m_Data;

	public SkeletonDataAsset(string name, Spine.SkeletonData data)
	{
		this.name = name;
		m_Data = data;
	}

	public Spine.SkeletonData GetSkeletonData(bool quiet) { return m_Data; }
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	[NonSerialized] public Spine.Skeleton skeleton;

	public virtual void Reset()
	{
		skeleton = skeletonDataAsset == null ? null : new Spine.Skeleton();
	}

	protected virtual void Awake() { Reset(); }
}

public class SkeletonAnimation : SkeletonRenderer
{
	[SerializeField] string _animationName;
	public bool loop;
	public float timeScale = 1f;
	[NonSerialized] public Spine.AnimationState state;

	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state == null ? null : state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (_animationName == value) return;
			_animationName = value;
			if (state == null) return;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	// Builds a new state from the data and plays the Inspector's animation on track 0.
	public override void Reset()
	{
		base.Reset();
		state = null;
		if (skeletonDataAsset == null) return;
		state = new Spine.AnimationState(new Spine.AnimationStateData(skeletonDataAsset.GetSkeletonData(false)));
		if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
	}

	protected virtual void Update()
	{
		if (state != null) state.Update(Time.deltaTime * timeScale);
	}
}

public class BoneFollower : MonoBehaviour
{
	public SkeletonRenderer skeletonRenderer;
	public string boneName;

	void LateUpdate()
	{
		if (skeletonRenderer == null || boneName != "root") return;
		transform.position = skeletonRenderer.transform.position;
	}
}
