/*
 * Tracks how many times each configured in-app pack has been bought, using an Android billing
 * plugin and PlayerPrefs. Enabling the object subscribes to billing events, and Start initializes
 * billing with the public key. When billing is reported supported, requestSuccessful is set and
 * RequestProducts restores saved counts and queries the store inventory; purchases are refused
 * until then. A successful purchase increments the matching pack's count, saves it, notifies the
 * pack's callback object and plays a sound. An inventory query that returns any purchase writes a
 * marker that HasBoughtSomething reads later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackManager : SingletonScript<PackManager> {
	
	public Pack[] packs;
	
	/// <summary>
	/// Holds only the result of the last inventory query; HasBoughtSomething reads the saved
	/// preference instead.
	/// </summary>
	private bool hasBoughtSomething;
	
	public string androidPublicKey = string.Empty;
	
	public AudioCrumb purchaseCrumb;
	
	/// <summary>
	/// Stays false until billingSupportedEvent, and gates both inventory queries and purchases.
	/// </summary>
	public bool RequestSuccessful {
		get { return requestSuccessful; }
	}
	private bool requestSuccessful;

	/// <summary>
	/// Paired with OnDisable so handlers are not added twice when the object is re-enabled.
	/// </summary>
	void OnEnable() {
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
	}

	void OnDisable() {
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
	}
	
	void Start() {
		GoogleIAB.init( androidPublicKey );
	}

	public void RequestProducts() {
		for( int i = 0; i < packs.Length; i++ ) {
			// A missing key reads as 0, which leaves the serialized Count untouched; a saved 2
			// sets Count to 2.
			if( PlayerPrefs.GetInt( "PurchasedPack_" + packs[i].ProductIdentifier ) != 0 ) {
				packs[i].Count = PlayerPrefs.GetInt( "PurchasedPack_" + packs[i].ProductIdentifier );
			}
		}
		
		string[] packIdentifiers = new string[packs.Length];
		for( int i = 0; i < packs.Length; i++ ) {
			packIdentifiers[i] = packs[i].ProductIdentifier;
		}
		// Before billing is supported, only the saved counts are restored.
		if (requestSuccessful)
			GoogleIAB.queryInventory( packIdentifiers );
	}

	public void PurchasePack( string productIdentifier, int quantity ) {
		if( !requestSuccessful ) {
			return;
		}

		// The quantity argument is unused, so each call requests a single product.
		productIdentifier = productIdentifier.ToLower();
		
		print("Purchasing Pack Named: "+productIdentifier);

		GoogleIAB.purchaseProduct( productIdentifier );
	}

	/// <summary>
	/// The comparison is case-sensitive, so only formatName true lowercases the lookup; no match
	/// returns null.
	/// </summary>
	public Pack PackFromIdentifier( string productIdentifier, bool formatName=true ) {
		if( formatName == true ) {
			productIdentifier = productIdentifier.ToLower();
		}

		for( int i = 0; i < packs.Length; i++ ) {
			if( packs[i].ProductIdentifier == productIdentifier ) {
				return packs[i];
			}
		}
		
		print("No Pack Named: "+productIdentifier);
		
		return null;
	}

	void billingSupportedEvent() {
		Debug.Log( "billingSupportedEvent" );

		// Set before RequestProducts so its inventory query is not skipped.
		requestSuccessful = true;
		
		RequestProducts();
	}
	
	void billingNotSupportedEvent( string error ) {
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) {
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. " );
	}

	void purchaseSucceededEvent( GooglePurchase purchase ) {
		var productIdentifier = purchase.productId;

		print("======= purchaseSucceededEvent: "+productIdentifier);

		// Looks up productId exactly as reported, without lowercasing.
		Pack pack = PackFromIdentifier( productIdentifier, false );
		
		if( pack != null ) {
			pack.Count++;
			// Saved under the key RequestProducts reads back, so a count of 2 becomes 3 and
			// persists.
			PlayerPrefs.SetInt( "PurchasedPack_" + pack.ProductIdentifier, pack.Count );
			
			// An unassigned or destroyed callback object tests false and skips SendMessage.
			if( pack.purchaseCallbackObject ) {
				pack.purchaseCallbackObject.SendMessage( pack.purchaseMessage );
			}

			purchaseCrumb.Play();
		}
		else {
			print("No Pack Named: "+productIdentifier);
		}
		
		print("Purchased Pack Named: " + productIdentifier);
	}

	void purchaseCancelledEvent( string productId, string developerPayload ) {
		Debug.Log( "purchaseCancelledEvent: " + productId );
	}
	
	void purchaseFailedEvent( string error ) {
		Debug.Log( "purchaseFailedEvent: " + error );

		// Any error containing this text consumes every configured pack, not only the one being
		// bought.
		if( error.Contains( "7:Item Already Owned" ) ) {
			for( int i = 0; i < packs.Length; i++ ) {
				GoogleIAB.consumeProduct( packs[i].ProductIdentifier );
			}
		}
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		// The marker is written only when purchases exist and is never cleared here.
		hasBoughtSomething = purchases.Count > 0;
		if (hasBoughtSomething) {
			PlayerPrefsx.SetInt("BoughtSomething", 1208);
		}
	}
	
	void OnApplicationQuit() {
		GoogleIAB.unbindService();
	}

	/// <summary>
	/// Static and reads only the saved preference, so it works without an instance or an inventory
	/// query.
	/// </summary>
	public static bool HasBoughtSomething() {
		return PlayerPrefsx.GetInt("BoughtSomething") == 1208;
	}
}
