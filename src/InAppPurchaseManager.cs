using UnityEngine;
using Billing;

/// <summary>
/// Talks to the store for the one product, remove-ads, and hands results to Purchaser: the price
/// for its label, a bought or restored item to GrantItem, anything else to PurcahseFailed.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour {

	const string REMOVE_ADS_PRODUCT_ID = "remove_ads";

	bool initialized;

	void Start() {
		Store.Initialize(REMOVE_ADS_PRODUCT_ID, OnInitialized);
	}

	void OnInitialized(string localizedPrice) {
		Purchaser.localizedPrice = localizedPrice;
		initialized = true;
	}

	public bool IsInitialized() {
		return initialized;
	}

	public void BuyRemoveAds() {
		Store.Purchase(REMOVE_ADS_PRODUCT_ID, OnPurchaseFinished);
	}

	void OnPurchaseFinished(bool success) {
		if (success) {
			Purchaser.GrantItem();
		} else {
			Purchaser.PurcahseFailed();
		}
	}

	public void RestorePurchases() {
		Store.Restore(OnRestoreFinished);
	}

	void OnRestoreFinished(string[] ownedProductIds) {
		// A restore that does not find the product counts as a failure.
		if (System.Array.IndexOf(ownedProductIds, REMOVE_ADS_PRODUCT_ID) >= 0) {
			Purchaser.GrantItem();
		} else {
			Purchaser.PurcahseFailed();
		}
	}
}
