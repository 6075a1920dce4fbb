/*
 * Builds the store screen from the "store" section of the game config and holds the shared
 * purchase rules. Awake publishes the single instance and wires the sign and balance taps;
 * UpdateStore destroys every StoreItem, clears each category panel and instantiates one item
 * prefab per configured name. Item levels live in PlayerPrefs under the item name plus "Level",
 * and the static helpers combine them with the config to decide locked, maxed, affordable and
 * which level's data to show. A purchase deducts the balance, bumps the level through
 * StoreItem.UpgradeSuccessful and rebuilds the whole store so every item reflects the new balance.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class StoreManager : MonoBehaviour {
		public BasicTextLabel coinBalance;
		public tk2dSprite coinIcon;

		public BasicTextLabel gemBalance;
		/// <summary>
		/// Every StoreItem currently built, kept so UpdateStore can destroy them and
		/// GetAvailableItemsCount can count them.
		/// </summary>
		private List<StoreItem> items;

		private StoreCategoryButton currSelectedButton;

		public static StoreManager instance;

		void Awake () {
				items = new List<StoreItem> ();
				instance = this;

				tk2dSprite storeTitleOff = transform.Find ("Title/store_title_off").GetComponent<tk2dSprite> ();
				// The lit overlay of the sign starts invisible; BlinkSign later flashes it.
				Utils.SetAlpha (storeTitleOff, 0f);
				tk2dUIItem storeButton = transform.Find ("Title/store_title").GetComponent<tk2dUIItem> ();
				storeButton.OnClick += OnStoreSignClick;

				// Tapping the coin balance's parent adds 10000 coins.
				coinBalance.transform.parent.GetComponent<tk2dUIItem> ().OnClick += GiveMoney;
		}

		private void GiveMoney () {
				GlobalSettings.CoinBalance += 10000;
				coinBalance.UpdateText (GlobalSettings.CoinBalance.ToString ());
				UpdateStore ();
		}

		void Start () {
				UpdateStore ();
		}

		public void Show () {
				BlinkSign (3);
		}

		public void Hide () {
		}

		public void UpdateStore () {
				//Clear items
				foreach (StoreItem i in items) {
						Destroy (i.gameObject);
				}
				items.Clear ();
		
				//Generate from Configuration!!!! 
				JSONArray categories = GlobalSettings.gameConfig.GetObject ("store").GetArray ("categories");
				for (int i = 0; i < categories.Length; i++) {
						JSONObject category = categories [i].Obj;
						string categoryName = category ["name"].Str;
						// Each category name must match a child called the name plus "Items" under
						// CategoryPanels.
						tk2dUIScrollableArea storeContents = transform.Find ("CategoryPanels/" + categoryName + "Items").GetComponent<tk2dUIScrollableArea> ();
						//Clear panel of old items
						while (storeContents.ContentLayoutContainer.layoutItems.Count > 0) {
								storeContents.ContentLayoutContainer.layoutItems.Remove (storeContents.ContentLayoutContainer.layoutItems [0]);
						}
						storeContents.ContentLayoutContainer.Refresh ();
			
						//Create new items
						for (int j = 0; j < category.GetArray ("items").Length; j++) {
								tk2dUILayout itemObject = ((GameObject)Instantiate (Resources.Load ("store/store_item"))).GetComponent<tk2dUILayout> ();
								// The item is added to the layout before Init fills in its labels.
								storeContents.ContentLayoutContainer.AddLayout (itemObject, tk2dUILayoutItem.FixedSizeLayoutItem ());
								itemObject.GetComponent<StoreItem> ().Init (category.GetArray ("items") [j].Str, this);
								items.Add (itemObject.GetComponent<StoreItem> ());
						}
				}
				coinBalance.UpdateText (GlobalSettings.CoinBalance.ToString ("N0"));
		}

		public void PurchaseItem (StoreItem item) {
				if (item.currency == "coins") {
						if (item.price <= GlobalSettings.CoinBalance) {
								GlobalSettings.CoinBalance -= item.price;
								coinBalance.UpdateText (GlobalSettings.CoinBalance.ToString ());
								item.UpgradeSuccessful ();
								UpdateStore ();
						} else {
								// The guard stops repeated taps from stacking pulses; the relative
								// +0.5 scale runs 6 yoyo loops, three grow-and-shrink cycles over
								// 0.9 s.
								if (!HOTween.IsTweening (coinBalance.transform))
										HOTween.To (coinBalance.transform, 0.15f, new TweenParms ().Prop ("localScale", new Vector3 (0.5f, 0.5f, 0f), true).Loops (6, Holoville.HOTween.LoopType.Yoyo));
						}
				} else if (item.currency == "gems") {
						if (item.price <= GlobalSettings.GemBalance) {
								GlobalSettings.GemBalance -= item.price;
								gemBalance.UpdateText (GlobalSettings.GemBalance.ToString ());
								// Gem purchases also nudge the item itself with one quick relative
								// grow and shrink.
								HOTween.To (item.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (0.03f, 0.03f, 0), true).Loops (2, Holoville.HOTween.LoopType.Yoyo));
								item.UpgradeSuccessful ();
								UpdateStore ();
						} else {
								if (!HOTween.IsTweening (gemBalance.transform))
										HOTween.To (gemBalance.transform, 0.15f, new TweenParms ().Prop ("localScale", new Vector3 (0.5f, 0.5f, 0f), true).Loops (6, Holoville.HOTween.LoopType.Yoyo));
						}
				}
		}

		private void OnStoreSignClick () {
				// Wiping the save is a developers' reset, kept out of release builds.
				if (Debug.isDebugBuild)
						PlayerPrefs.DeleteAll ();
				UpdateStore ();
				BlinkSign (0.0f);
		}

		/// <summary>
		/// After addDelay seconds the overlay flashes full on, off and on 0.15 s apart, then
		/// flickers through 0.4, 0.1 and 0.3 down to 0; the sound gets the same delay so it lines
		/// up with the first flash.
		/// </summary>
		private void BlinkSign (float addDelay = 0) {
				tk2dSprite storeTitleOff = transform.Find ("Title/store_title_off").GetComponent<tk2dSprite> ();
				Sequence sequence = new Sequence ();
				sequence.AppendInterval (addDelay);
				sequence.Append (HOTween.To (storeTitleOff, 0.001f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 1f))));
				sequence.AppendInterval (0.15f);
				sequence.Append (HOTween.To (storeTitleOff, 0.001f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 0f))));
				sequence.AppendInterval (0.15f);
				sequence.Append (HOTween.To (storeTitleOff, 0.001f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 1f))));
				sequence.Append (HOTween.To (storeTitleOff, 0.03f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 0.4f))));
				sequence.Append (HOTween.To (storeTitleOff, 0.05f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 0.1f))));
				sequence.Append (HOTween.To (storeTitleOff, 0.03f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 0.3f))));
				sequence.Append (HOTween.To (storeTitleOff, 0.05f, new TweenParms ().Prop ("color", new Color (storeTitleOff.color.r, storeTitleOff.color.g, storeTitleOff.color.b, 0f))));
				sequence.Play ();

				SoundManager.PlayEffect ("neon_short", 1f, addDelay);
		}

		/// <summary>
		/// Only the previous tab is deselected here; the new tab has already run its own Select
		/// before calling this.
		/// </summary>
		public void CategoryClicked (StoreCategoryButton buttonClicked) {
				if (currSelectedButton != null) {
						currSelectedButton.Deselect ();
				}
				currSelectedButton = buttonClicked;
		}

		public static bool CanAfford (StoreItem item) {
				// && binds tighter than ||, so each currency is checked against its own balance;
				// any other currency counts as unaffordable.
				return item.currency == "coins" && item.price <= GlobalSettings.CoinBalance || item.currency == "gems" && item.price <= GlobalSettings.GemBalance;
		}

		public static JSONObject GetItemData (string itemName) {
				return GlobalSettings.gameConfig.GetObject ("store").GetObject ("items").GetObject (itemName);
		}

		public static int GetItemUnlockLevel (string itemName) {
				JSONObject item = GetItemData (itemName);
				// Items with no unlockLevel return -99, so they count as unlocked unless
				// maxLevelCompleted is below -99.
				if (item.ContainsKey ("unlockLevel"))
						return item.GetInt ("unlockLevel");	
				else
						return -99;
		}

		public static JSONObject GetItemCurrentLevelData (string itemName) {
				return GetItemLevelData (itemName, GetItemLevel (itemName));
		}

		/// <summary>
		/// Returns a level's entry only for upgrades whose "levels" object has that level number as
		/// a key; an iap item returns its whole config for any level, and anything else yields
		/// null.
		/// </summary>
		public static JSONObject GetItemLevelData (string itemName, int level = -1) {
				//Ignore the default and read saved data, unless they set by method params
				if (level == -1)
						level = GetItemLevel (itemName);
		
				JSONObject item = GetItemData (itemName);

				if (item != null) {
						if (item ["type"].Str == "upgrade" && item.GetObject ("levels").ContainsKey (level.ToString ())) {
								JSONObject levelData = item.GetObject ("levels").GetObject (level.ToString ());
								//If info about what the item is not available we steal it from the parent item object
								if (!levelData.ContainsKey ("storeName"))
										levelData ["storeName"] = item.GetString ("storeName");
								if (!levelData.ContainsKey ("storeDesc"))
										levelData ["storeDesc"] = item.GetString ("storeDesc");
								if (!levelData.ContainsKey ("storeImage"))
										levelData ["storeImage"] = item.GetString ("storeImage");
								return item.GetObject ("levels").GetObject (level.ToString ());
						} else if (item ["type"].Str == "iap") {
								return item;
						}
				}

				return null;
		}

		public static bool IsMaxed (string itemName) {
				//If the item does not have levels it by definition is not maxed
				JSONObject item = GetItemData (itemName);
				if (item == null || !item.ContainsKey ("levels")) {
						return false;
				}
				// Levels are counted from 0, so an item with 5 level keys is maxed at saved level
				// 4.
				return GetItemLevel (itemName) == GetTotalNumberOfLevels (itemName) - 1;
		}

		public static int GetTotalNumberOfLevels (string itemName) {
				// An unknown item name gives 0 levels.
				if (GlobalSettings.gameConfig.GetObject ("store").GetObject ("items").ContainsKey (itemName)) {
						return GlobalSettings.gameConfig.GetObject ("store").GetObject ("items").GetObject (itemName).GetObject ("levels").keyCount;
				} else {
						return 0;
				}
		}

		public static int GetItemLevel (string itemName) {
				// An item never bought reads as level 0.
				return PlayerPrefs.GetInt (itemName + "Level", 0);
		}

		public static void SetItemLevel (string itemName, int newLevel) {
				PlayerPrefs.SetInt (itemName + "Level", newLevel);
		}

		public static bool IsItemLocked(string itemName) {
				return GetItemUnlockLevel (itemName) > GlobalSettings.maxLevelCompleted;
		}

		public static bool IsItemPurchasable (StoreItem item) {
				return !IsItemLocked (item.itemName) && !IsMaxed (item.itemName) && CanAfford (item);
		}

		public static int GetAvailableItemsCount () {
				//Calculate how many IAPs we want to show on the store icon
				int shopCount = 0;
				// Counts only unlocked, unmaxed and affordable items, and reads the instance's
				// list, so it needs a StoreManager whose Awake has run.
				foreach (StoreItem item in instance.items) {
						if (IsItemPurchasable (item))
								shopCount++;
				}
				return shopCount;
		}
}
