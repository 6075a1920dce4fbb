/*
 * Drives one world's card on the world-select screen. Each frame, Update sets parallax offsets for
 * three layers from the scroll position and moves a sun along an arc. A tap, meaning a release
 * close to its press point, zooms the card and drops the level-select box in, and disables
 * scrolling. Escape or the box's button reverses this. The zoomedToLevelSelect flag keeps both
 * transitions from running twice.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class WorldItem : MonoBehaviour {
	/// <summary>
	/// World-space press point, set in OnDown and compared in OnRelease.
	/// </summary>
	private Vector3 clickOrigin;
	private Transform frontLayer;
	private Transform backLayer;
	private Transform midLayer;
	private Transform sun;
	public int worldNumber;
	public WorldSelectScreen worldSelect;
	public LevelSelectBox levelSelect;
	public bool zoomedToLevelSelect;
	public float sunAngle = -3.3f;
	public float sunRadius = 6.8f;

	// Use this for initialization
	void Start () {
		frontLayer = transform.FindChild("frontLayer");
		backLayer = transform.FindChild("backLayer");
		midLayer = transform.FindChild("midLayer");
		sun = transform.FindChild("backLayer/sun");
		zoomedToLevelSelect = false;
		// The level-select box's button returns to the world view.
		levelSelect.transform.FindChild("InnerContainer/BasicButton").GetComponent<tk2dUIItem>().OnClick += ShowWorldSelectContainer;
	}

	// touch down
	public void OnDown(){
		clickOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	// touch up
	public void OnRelease(){
		Vector3 upWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// A move shorter than 0.2 world units counts as a tap, so drags that scroll the list do
		// not open the level select.
		if((upWorldPos - clickOrigin).magnitude < 0.2f){
			ShowLevelSelectContainer();
		}
	}
	
	// Update is called once per frame
	public void Update () {
		float xPos = worldSelect.scrollable.contentContainer.transform.localPosition.x;
		// The scroll x is clamped to -2..2 and then mapped to 0..1. For example, 0 gives 0.5 and 2
		// gives 1.
		xPos = Mathf.Clamp(xPos,-2,2);
		float xParallaxOffset = (xPos+2)/4;
		if(frontLayer != null) {
			frontLayer.localPosition = new Vector3(Mathf.Lerp(-0.9f,0.9f,xParallaxOffset),0,0);
			// Scale grows toward the ends of the range: 0.5 gives 1.0, while 0 or 1 gives 1.1.
			float frontScale = 1 + Mathf.Abs(xParallaxOffset - 0.5f)*2 * 0.1f;
			frontLayer.localScale = new Vector3(frontScale,frontScale,1);
		}
		
		if(midLayer != null) {
			// The mid layer shifts less than the front layer and more than the back layer, which
			// gives the parallax depth.
			midLayer.localPosition = new Vector3(Mathf.Lerp(-0.7f,0.7f,xParallaxOffset),0,0);
		}
		
		if(backLayer != null) {
			backLayer.localPosition = new Vector3(Mathf.Lerp(-0.3f,0.3f,xParallaxOffset),0,0);
		}
		
		if(sun != null) {
			// The angle is in radians and drops by a fixed step each frame, so its speed depends
			// on frame rate. Below -6 it wraps back to -3.2.
			sunAngle -= 0.0005f;
			if(sunAngle < -6) {
				sunAngle = -3.2f;
			}
			// The sun moves on a circle of radius sunRadius centred at (0,-5) in backLayer space.
			sun.transform.localPosition = new Vector3(sunRadius*Mathf.Cos(sunAngle),-5+sunRadius*Mathf.Sin(sunAngle),0);
		}
		
		// Escape leaves the zoomed view only while zoomed in.
		if(Input.GetKeyDown(KeyCode.Escape) && zoomedToLevelSelect) {
			ShowWorldSelectContainer();
		}
	}

	public void ShowLevelSelectContainer(){
		// The guard keeps repeated taps from restarting the zoom or scaling it again.
		if(!zoomedToLevelSelect) {
			SoundManager.PlayEffect("menu_swish",1,0,1);
			zoomedToLevelSelect = true;
			levelSelect.Init(worldNumber);
			worldSelect.DisableScroll();

			// hide world items, after any return still under way
			HOTween.Complete(transform);
			HOTween.To(transform,0.6f,new TweenParms().Prop("localRotation", new Vector3(0,0,10)).Ease(EaseType.EaseOutQuint));
			// Both props are relative: scale gains 1.75 and position rises 1.42. The return tween
			// in ShowWorldSelectContainer moves the position back down 1.42 and sets scale
			// absolutely to 1.
			HOTween.To(transform,0.5f,new TweenParms().Prop("localScale",new Vector3(1.75f,1.75f,0),true).Prop("localPosition",new Vector3(0,1.42f,0),true).Ease(EaseType.EaseOutQuart));
			
			// show this level soon
			levelSelect.transform.localPosition = new Vector3(0,21.7f,0);
			// The box starts off-screen at y 21.7 and drops to 7.47 after 0.2 s, overshooting
			// slightly before it settles.
			HOTween.To(levelSelect.transform,0.4f,new TweenParms().Prop("localPosition",new Vector3(0,7.47f,0)).Ease(EaseType.EaseOutBack).Delay(0.2f));

			levelSelect.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-0.2f));
			// The sway and the drift below loop forever. They stop only when
			// ShowWorldSelectContainer kills the box's tweens.
			HOTween.To(levelSelect.transform,2.1f,new TweenParms().Prop("localRotation",new Vector3(0,0,0.5f),true).Ease(EaseType.EaseInOutSine).Loops(-1,LoopType.YoyoInverse).Delay(0.6f));

			// scoot them box
			HOTween.To(levelSelect.transform,2.1f,new TweenParms().Prop("localPosition",new Vector3(0.2f,0,0),true).Ease(EaseType.EaseInOutSine).Loops(-1,LoopType.YoyoInverse).Delay(0.6f));
		}
	}

	/// <summary>
	/// This reverses ShowLevelSelectContainer. It runs only while zoomed, so an extra call does not
	/// move the card down another 1.42.
	/// </summary>
	public void ShowWorldSelectContainer(){
		if(zoomedToLevelSelect) {

			SoundManager.PlayEffect("button_click",1,0,1);
			SoundManager.PlayEffect("menu_swish",1,0.1f,1);

			//move the box away
			HOTween.Kill(levelSelect.transform);
			// A zoom still under way ends first, so the relative return lands where it started.
			HOTween.Complete(transform);

			// show world items
			HOTween.To(transform,0.6f,new TweenParms().Prop("localRotation", new Vector3(0,0,0)).Ease(EaseType.EaseInQuint));
			// Scale is set absolutely to 1, while position moves relatively by -1.42 to undo the
			// zoom's +1.42.
			HOTween.To(transform,0.6f,new TweenParms().Prop("localScale",new Vector3(1f,1f,1)).Prop("localPosition",new Vector3(0,-1.42f,0),true).Ease(EaseType.EaseInQuart));

			// show this level soon
			HOTween.To(levelSelect.transform,0.4f,new TweenParms().Prop("localPosition",new Vector3(0,21.7f,0)).Ease(EaseType.EaseInBack));
		
			// Scrolling is re-enabled and the flag is cleared, which allows the next tap to zoom
			// in again.
			worldSelect.EnableScroll();
			zoomedToLevelSelect = false;
		}
	}

	private void PushBox () {
		// Pushes the level-select box's Rigidbody2D to the right with a force of 700.
		levelSelect.rigidbody2D.AddForce(new Vector2(700,0));
	}
}
