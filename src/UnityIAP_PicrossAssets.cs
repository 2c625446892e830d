/*
 * Registers three consumable star packs and one non-consumable ad removal with Unity IAP, each
 * under the same identifier for Apple and Google, and keeps itself as a persistent singleton. The
 * controller delivered to OnInitialized is what purchaseItem and hasBoughtAd use. ProcessPurchase
 * applies each reward to PlayerInfo and then refreshes any scene objects it finds.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAP_PicrossAssets : MonoBehaviour, IStoreListener
{
	
	// Product identifiers for all products capable of being purchased: 
	// "convenience" general identifiers for use with Purchasing, and their store-specific identifier 

	public const string NO_ADDS_PRODUCT_ID = "com.calralor.logicart.no_ads";
	public const string MAGIC_STARS_3_PRODUCT_ID = "com.calralor.logicart.stars_3";
	public const string MAGIC_STARS_10_PRODUCT_ID = "com.calralor.logicart.stars_10";
	public const string MAGIC_STARS_25_PRODUCT_ID = "com.calralor.logicart.stars_25";

	/// <summary>
	/// Set true at the start of each ProcessPurchase and cleared only by the three star packs. The
	/// UI refresh block therefore runs for star purchases but not for ad removal or an unknown id.
	/// </summary>
	private bool m_PurchaseInProgress;
	
	//An IAP controller
	private IStoreController controller;
	private IExtensionProvider extensions;
	
	
	private static UnityIAP_PicrossAssets _instance;

	/// <summary>
	/// Stays null until Awake has run on an instance.
	/// </summary>
	public static UnityIAP_PicrossAssets instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		//NOTE - Consumable / non consumable
		builder.AddProduct(MAGIC_STARS_3_PRODUCT_ID, ProductType.Consumable, new IDs {
				
				{MAGIC_STARS_3_PRODUCT_ID, AppleAppStore.Name},
				
				{MAGIC_STARS_3_PRODUCT_ID, GooglePlay.Name},
			});
		builder.AddProduct(MAGIC_STARS_10_PRODUCT_ID, ProductType.Consumable, new IDs {
				
				{MAGIC_STARS_10_PRODUCT_ID, AppleAppStore.Name},
				
				{MAGIC_STARS_10_PRODUCT_ID, GooglePlay.Name},
			});
		builder.AddProduct(MAGIC_STARS_25_PRODUCT_ID, ProductType.Consumable, new IDs {
				
				{MAGIC_STARS_25_PRODUCT_ID, AppleAppStore.Name},
				
				{MAGIC_STARS_25_PRODUCT_ID, GooglePlay.Name},
			});


		builder.AddProduct(NO_ADDS_PRODUCT_ID, ProductType.NonConsumable, new IDs {
				
				{NO_ADDS_PRODUCT_ID, AppleAppStore.Name},
				
				{NO_ADDS_PRODUCT_ID, GooglePlay.Name},
			});





		
		// Initialization finishes asynchronously and reports back through OnInitialized or
		// OnInitializeFailed. All products must be added to the builder before this call.
		UnityPurchasing.Initialize (this, builder);
		
		_instance = this;
		DontDestroyOnLoad(this.gameObject);
	}


	/// <summary>
	/// Until this callback arrives, controller is null, and hasBoughtAd returns false.
	/// </summary>
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		// Callback if cannot connect to the Apple/Google store, etc...
		Debug.Log ("Billing failed to initialize!");
		// Failure reasons not handled here get only the generic log lines.
		switch(error) {
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			Debug.Log("No products available for purchase!");
			break;
		}
		Debug.Log(error);
	}
	
	
	public bool hasBoughtAd() {
		if (controller != null && controller.products != null) {
			// hasReceipt tells whether the store holds a receipt for the non-consumable ad
			// removal.
			return controller.products.WithID(NO_ADDS_PRODUCT_ID).hasReceipt;
		}
		return false;
	}


	/// <summary>
	/// Returning Complete tells Unity IAP that delivery is finished, so the store does not deliver
	/// the purchase again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		m_PurchaseInProgress = true;
		if (e.purchasedProduct.definition.id == NO_ADDS_PRODUCT_ID){
			PlayerInfo.Instance.disableAds();
			//Because NO ADD
			HUDMenu menu = (HUDMenu) FindObjectOfType(typeof(HUDMenu));
			if (menu != null ) {
				menu.removeAdJustBought();
			}

		}


		else if (e.purchasedProduct.definition.id == MAGIC_STARS_3_PRODUCT_ID){
			PlayerInfo.Instance.addMagicPaintBrush(3);
			m_PurchaseInProgress = false;
		}

		else if (e.purchasedProduct.definition.id == MAGIC_STARS_10_PRODUCT_ID){
			PlayerInfo.Instance.addMagicPaintBrush(10);
			m_PurchaseInProgress = false;

		}
		else if (e.purchasedProduct.definition.id == MAGIC_STARS_25_PRODUCT_ID){
			PlayerInfo.Instance.addMagicPaintBrush(25);
			m_PurchaseInProgress = false;

		}
		// Refreshes the star count label and its plus display, closes any popup and unpauses the
		// game, skipping each object that is not in the scene.
		if (!m_PurchaseInProgress) {
			BtMagic m = (BtMagic) FindObjectOfType(typeof(BtMagic));
			if (m != null ) {
				m.label.text = PlayerInfo.Instance.getMagicPaintBrushNumber().ToString();
				m.updatePlusDisplay();
			}
			PopupManager pop = (PopupManager) FindObjectOfType(typeof(PopupManager));
			if( pop != null) {
				pop.closePopup();

			}
			Game game = (Game) FindObjectOfType(typeof(Game));
			if(game != null) {
				game.setPause(false);
			}
		}
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
	{
		Debug.Log("Purchase failed: " + i.definition.id);
		Debug.Log(i + " " + p);
	}
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}


	/// <summary>
	/// itemID is passed straight to the store and must match one of the registered product
	/// identifiers.
	/// </summary>
	public void purchaseItem(string itemID) {
		controller.InitiatePurchase(itemID);
	}
}
