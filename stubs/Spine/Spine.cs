// Plain stand-in for the Spine skeleton-animation runtime: a skeleton with skins and a setup pose,
// and an animation state that records what plays and raises its Start event. Nothing is drawn.
using System;
using UnityEngine;

namespace Spine {
	public class StartEndArgs : EventArgs {
		public int trackIndex;
		public StartEndArgs(int trackIndex) { this.trackIndex = trackIndex; }
	}

	public class Animation {
		public string name;
		public Animation(string name) { this.name = name; }
	}

	public class SkeletonData {
		/// <summary>The stand-in has every animation a caller names.</summary>
		public Animation FindAnimation(string name) { return new Animation(name); }
	}

	public class Skeleton {
		public SkeletonData data = new SkeletonData();
		public string skin;
		public void SetSkin(string name) { skin = name; }
		public void SetToSetupPose() { }
	}

	public class AnimationState {
		public event EventHandler<StartEndArgs> Start;
		public string current;

		public void SetAnimation(int trackIndex, string name, bool loop) {
			current = name;
			if (Start != null) Start(this, new StartEndArgs(trackIndex));
		}

		public void AddAnimation(int trackIndex, string name, bool loop, float delay) { }
	}
}

public class SkeletonAnimation : MonoBehaviour {
	public Spine.Skeleton skeleton;
	public Spine.AnimationState state;

	void Awake() {
		skeleton = new Spine.Skeleton();
		state = new Spine.AnimationState();
	}
}
