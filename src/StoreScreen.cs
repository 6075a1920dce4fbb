/*
 * Slides a store panel in from above, shows its StoreManager and fades in two buttons; Hide
 * reverses all three. Awake finds the child StoreManager and the PlayButton and LevelSelectButton
 * children by name and hooks their clicks, so it must run before Show or Hide. Play hides the
 * panel itself, while level select hands off to LevelManager.current without hiding.
 */
using UnityEngine;
using Holoville.HOTween;

public class StoreScreen : MonoBehaviour {


	public StoreManager storeManager;
	private tk2dUIItem playButton;
	private tk2dUIItem levelSelectButton;
	
	void Awake () {
		
		storeManager = GetComponentInChildren<StoreManager>();
		
		playButton = transform.Find("PlayButton").GetComponent<tk2dUIItem>();
		playButton.OnClick += OnPlayClicked;
		
		levelSelectButton = transform.Find("LevelSelectButton").GetComponent<tk2dUIItem>();
		levelSelectButton.OnClick += OnLevelSelectClicked;
	}
	
	public void Show() {
		
		Debug.Log("show");
		// Starting from y = 23, the same spot Hide tweens back to, makes every Show slide down to
		// 7.49 over 0.4 s with an overshoot.
		transform.position = new Vector3(0, 23, 0);
		
		HOTween.To(transform, 0.4f, new TweenParms().Prop("position", new Vector3(0, 7.49f, 0))
			.Ease(EaseType.EaseOutBack));
			
		storeManager.Show();
		
		Utils.FadeInSprite(playButton.GetComponent<tk2dSprite>(), 0.2f, 1.0f, 0.4f);
		Utils.FadeInSprite(levelSelectButton.GetComponent<tk2dSprite>(), 0.2f, 1.0f, 0.4f);
	}
	
	public void Hide() {
		
		HOTween.To(transform, 0.4f, new TweenParms().Prop("position", new Vector3(0, 23, 0))
				.Ease(EaseType.EaseInBack));

		storeManager.Hide();
		
		Utils.FadeOutSprite(playButton.GetComponent<tk2dSprite>(), 0.3f, 0.0f, 0.0f);
		Utils.FadeOutSprite(levelSelectButton.GetComponent<tk2dSprite>(), 0.3f, 0.0f, 0.0f);
	}
	
	void OnPlayClicked() {
		
		// A relative +0.1 scale played twice as a yoyo grows the button and brings it back to its
		// starting scale over 0.2 s.
		HOTween.To(playButton.transform, 0.1f, new TweenParms()
				.Prop("localScale", new Vector3(0.1f, 0.1f, 0.0f), relative:true)
				.Loops(2, LoopType.Yoyo));
		
		Hide();
		
		SoundManager.PlayEffect("button_click", 1.0f, 0.0f, 1.0f);
		SoundManager.PlayEffect("menu_swish", 1.0f, 0.15f, 1.0f);
	}
	
	void OnLevelSelectClicked() {
		
		HOTween.To(levelSelectButton.transform, 0.1f, new TweenParms()
				.Prop("localScale", new Vector3(0.1f, 0.1f, 0.0f), relative:true)
				.Loops(2, LoopType.Yoyo));
		
		LevelManager.current.GotoLevelSelectScreen();
		
		SoundManager.PlayEffect("button_click", 1.0f, 0.0f, 1.0f);
		SoundManager.PlayEffect("menu_swish", 1.0f, 0.15f, 1.0f);
	}
}
