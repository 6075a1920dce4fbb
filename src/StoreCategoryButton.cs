/*
 * Drives one store category tab: tapping an unselected tab slides the shared panel strip sideways
 * to this tab's panel, flickers this tab's highlight on and plays two sounds. Select also reports
 * to StoreManager.instance, which tells the previously selected tab to dim its highlight. Only the
 * tab with targetPanel 0 starts selected, and its Start reaches StoreManager.instance, so the
 * manager's Awake must already have run.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class StoreCategoryButton : MonoBehaviour {
		public tk2dSprite offImage;
		public tk2dSprite onImage;
		public GameObject categoryPanels;

		/// <summary>
		/// Blocks repeat taps on the tab that is already showing, so the slide and sounds only play
		/// when the tab changes.
		/// </summary>
		private bool isSelected;
		public int targetPanel;

		void Start () {
				if (targetPanel > 0)
						Deselect ();
				else
						Select ();
		}

		void OnMouseDown () {
				if (!isSelected) {
						// Panels sit 14 units apart, so targetPanel 2 moves the strip to x = -28;
						// EaseOutBack overshoots slightly before settling.
						HOTween.To (categoryPanels.transform, 0.4f, new TweenParms ().Prop ("localPosition", new Vector3 (-14f * targetPanel, 0, 0)).Ease(EaseType.EaseOutBack));
						Select ();

						//This fixes up our buy buttons after changing panels
						tk2dUIScrollableArea[] scrollables = categoryPanels.GetComponentsInChildren<tk2dUIScrollableArea> ();
						for (int i = 0; i < scrollables.Length; i++) {
								scrollables [i].ContentLayoutContainer.Refresh ();
						}

						//Whoosh and TV-on sound effect
						SoundManager.PlayEffect ("menu_swish");
						SoundManager.PlayEffect ("neon_short");
				}
		}

		/// <summary>
		/// Fades only the highlight sprite's alpha through 0.2 and 0.3 down to 0 over 0.16 s,
		/// keeping its RGB, for a neon switch-off flicker.
		/// </summary>
		public void Deselect () {
				isSelected = false;
				Sequence s = new Sequence ();
				s.Append (HOTween.To (onImage, 0.08f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.2f))));
				s.Append (HOTween.To (onImage, 0.03f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.3f))));
				s.Append (HOTween.To (onImage, 0.05f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0f))));
				s.Play ();
		}

		/// <summary>
		/// Flickers the highlight alpha up through 0.8, 0.6, 0.9 and 0.7 to 1 over 0.24 s, then
		/// lets the manager deselect the previous tab.
		/// </summary>
		public void Select () {
				isSelected = true;
				Sequence s = new Sequence ();
				s.Append (HOTween.To (onImage, 0.08f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.8f))));
				s.Append (HOTween.To (onImage, 0.03f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.6f))));
				s.Append (HOTween.To (onImage, 0.05f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.9f))));
				s.Append (HOTween.To (onImage, 0.03f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 0.7f))));
				s.Append (HOTween.To (onImage, 0.05f, new TweenParms ().Prop ("color", new Color (onImage.color.r, onImage.color.g, onImage.color.b, 1f))));
				s.Play ();

				StoreManager.instance.CategoryClicked (this);
		}
}
