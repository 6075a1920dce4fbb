/*
 * Shows and sells one store entry built from the game config. StoreManager.UpdateStore
 * instantiates the prefab and calls Init with the item's config name; from then on every display
 * and guard asks StoreManager's static helpers, which read the saved level from PlayerPrefs. A tap
 * on an unlocked, unmaxed item goes to StoreManager.PurchaseItem, which calls UpgradeSuccessful
 * and then rebuilds the whole store.
 */
using UnityEngine;
using Holoville.HOTween;
using Boomlagoon.JSON;



public class StoreItem : MonoBehaviour {
		public tk2dSprite itemImage;
		public tk2dSprite itemCurrency;
		public BasicTextLabel itemDesc;
		public BasicTextLabel itemTitle;
		public BasicTextLabel itemPrice;
		public string itemName {get; set;}

		public StoreManager storeManager;
		public tk2dUIItem buyButton;
		/// <summary>
		/// Price and currency of the next level, set by UpdateInfo and read by
		/// StoreManager.CanAfford and PurchaseItem.
		/// </summary>
		public int price;
		public string currency;
		public string itemType;

		private JSONObject itemDef;

		void Start () {
				
		}

		/// <summary>
		/// Must run before the button is used, because it sets the name that every later lookup
		/// needs and attaches the press handlers.
		/// </summary>
		public void Init (string _itemName, StoreManager _storeManager) {
				storeManager = _storeManager;
				itemName = _itemName;

				JSONObject item = StoreManager.GetItemData (itemName);
				itemType = item.GetString ("type");

				UpdateInfo ();

				buyButton.OnClick += OnItemClick;
				buyButton.OnDown += OnItemDown;
				buyButton.OnUp += OnItemUp;
		}

		private void OnItemClick () {
				Debug.Log ("item click");
				if (!StoreManager.IsMaxed (itemName) && !StoreManager.IsItemLocked (itemName)) {
						storeManager.PurchaseItem (this);
				}
		}

		private void OnItemDown () {
				if (!StoreManager.IsMaxed (itemName) && !StoreManager.IsItemLocked (itemName)) {
						// The final true makes the scale change relative: the button shrinks by
						// 0.06 on x and y while pressed.
						HOTween.To (buyButton.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (-0.06f, -0.06f, 0), true));
				}
		}

		private void OnItemUp () {
				if (!StoreManager.IsMaxed (itemName) && !StoreManager.IsItemLocked (itemName)) {
						// Returns to an absolute scale of 1, undoing the relative shrink; locked
						// or maxed items never shrank, so they are skipped.
						HOTween.To (buyButton.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)));
				}
		}

		/// <summary>
		/// Chooses among three views. A maxed item shows its current level; a locked one shows a
		/// lock with its unlock level; otherwise the next level is shown, so at saved level 2 the
		/// price and text come from level 3.
		/// </summary>
		private void UpdateInfo () {
				if (StoreManager.IsMaxed (itemName)) {
						JSONObject itemLevelData = StoreManager.GetItemLevelData (itemName, StoreManager.GetItemLevel (itemName));
						itemPrice.UpdateText ("Maxed");
						itemImage.SetSprite (itemLevelData.GetString ("storeImage"));
						itemDesc.UpdateText (itemLevelData.GetString ("storeDesc"));
						itemTitle.UpdateText (itemLevelData.GetString ("storeName"));
				} else if (StoreManager.IsItemLocked (itemName)) {
						int unlockLevel = StoreManager.GetItemUnlockLevel (itemName);
						itemImage.SetSprite ("lock");
						itemDesc.UpdateText ("Unlocks on level " + unlockLevel);
						itemTitle.UpdateText ("???");
						itemPrice.UpdateText ("LOCKED");
				} else {
						JSONObject itemLevelData = StoreManager.GetItemLevelData (itemName, StoreManager.GetItemLevel (itemName) + 1);
						if (itemLevelData != null) {
								itemImage.SetSprite (itemLevelData.GetString ("storeImage"));
								itemDesc.UpdateText (itemLevelData.GetString ("storeDesc"));
								itemTitle.UpdateText (itemLevelData.GetString ("storeName"));
								// "N0" adds digit grouping with no decimals, so 12500 shows as
								// 12,500 in a culture that groups with commas.
								itemPrice.UpdateText (itemLevelData.GetNumber ("price").ToString ("N0"));
								price = itemLevelData ["price"].Int;
								// An entry with no currency field is priced in coins.
								currency = itemLevelData.ContainsKey ("currency") ? itemLevelData.GetString ("currency") : "coins";
								if (!StoreManager.CanAfford (this)) {
										Utils.SetAlpha (buyButton.GetComponent<tk2dSprite> (), 0.5f);
										itemPrice.SetColor (new Color (0.43f, 0.16f, 0.09f, 0.82f), new Color (0.43f, 0.16f, 0.09f, 0.82f));
										itemPrice.BackText.gameObject.SetActive (false);
								}
						} else {
								// Reached when the next level has no config entry and is not an
								// in-app purchase; the labels keep their prefab text.
								Debug.Log ("Could not find data for item " + itemName + " level " + (StoreManager.GetItemLevel (itemName) + 1));
						}
		
				}
				UpdateProgress ();
		}

		public void UpdateProgress () {
				// Lights progress squares 1 to 5 up to the saved level, only for upgrades; at
				// level 3, squares 1 to 3 show.
				for (int i = 1; i <= 5; i++) {
						tk2dSprite s = transform.Find ("progressItems/square" + i).GetComponent<tk2dSprite> ();
						s.renderer.enabled = StoreManager.GetItemLevel (itemName) >= i && itemType == "upgrade";
				}
		}

		public void UpgradeSuccessful () {
				// Saves the new level first, so the square lookup and UpdateInfo below both see
				// it.
				StoreManager.SetItemLevel (itemName, StoreManager.GetItemLevel (itemName) + 1);

				// Only upgrades show progress squares; an item without levels can be bought past five.
				if (itemType == "upgrade") {
						tk2dSprite newProgressItem = transform.Find ("progressItems/square" + StoreManager.GetItemLevel (itemName)).GetComponent<tk2dSprite> ();
						// Starts from scale zero so the new square pops in to full size.
						newProgressItem.transform.localScale = Vector3.zero;
						HOTween.To (newProgressItem.transform, 0.15f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack));
				}

				UpdateInfo ();

				SoundManager.PlayEffect ("purchase");
		}
}
