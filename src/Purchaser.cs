/*
 * Runs the remove-ads purchase flow between several UI dialogs and an InAppPurchaseManager on the
 * same object. Awake finds the five dialogs and the price label by name, hides them and reads the
 * saved purchase flag, so it must run before any static entry point is called. Static methods let
 * other scripts start a purchase or a restore, and let purchase callbacks report success or
 * failure. Instance methods are button handlers that close dialogs. The shared
 * hasAttemptedPurchase flag decides whether results are shown to the player.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Purchaser : MonoBehaviour {

    // Constants for PlayerPrefs key 
    public const string ItemPurchased = "AchievementID";

    /// <summary>
    /// Cached copy of the encrypted saved flag, so hasBoughtGame answers without reading storage.
    /// </summary>
    static bool mBoughtGame;

    static GameObject PurchaseSuccessDialog;
    static GameObject PurchaseFailedDialog;
    static GameObject PurchaseAskDialog;
    static GameObject PurchaseUnavailableDialog;
    static GameObject PurchaseRestoreDialog;

    /// <summary>
    /// Set when the player opens the purchase or restore flow and cleared when a dialog is
    /// dismissed or cancelled. GrantItem and PurcahseFailed show their dialogs only while it is
    /// true.
    /// </summary>
    static bool hasAttemptedPurchase;


    static InAppPurchaseManager manager = null;

    public static string localizedPrice;

    static TextMeshProUGUI RemoveAdsText;

    void Awake() {
        PurchaseSuccessDialog = GameObject.Find("PurchaseSuccessful");
        PurchaseFailedDialog = GameObject.Find("PurchaseFailed");
        PurchaseAskDialog = GameObject.Find("PurchaseAsk");
        PurchaseUnavailableDialog = GameObject.Find("PurchaseNotAvailable");
        PurchaseRestoreDialog = GameObject.Find("PurchaseRestore");
        RemoveAdsText = GameObject.Find("RemoveAdsText").GetComponent<TextMeshProUGUI>();

        PurchaseSuccessDialog.SetActive(false);
        PurchaseFailedDialog.SetActive(false);
        PurchaseAskDialog.SetActive(false);
        PurchaseUnavailableDialog.SetActive(false);
        PurchaseRestoreDialog.SetActive(false);

        manager = GetComponent<InAppPurchaseManager>();

        mBoughtGame = false;
        // Only the exact value that GrantItem writes counts as bought; the default 0 or any other
        // stored number leaves mBoughtGame false.
        if (EncryptedPlayerPrefs.GetInt(ItemPurchased, 0) == 1337) {
            mBoughtGame = true;
        }
        hasAttemptedPurchase = false;
    }

    void Start() {

    }

    public static void Restore() {
        hasAttemptedPurchase = true;
        PurchaseRestoreDialog.EnableWithAnimation();
    }

    public static void RemoveAds() {
        hasAttemptedPurchase = true;

        // If the store manager has not finished initialising, the player sees the unavailable
        // dialog instead of the buy prompt.
        if (manager.IsInitialized())
            PurchaseAskDialog.EnableWithAnimation();
        else
            PurchaseUnavailableDialog.EnableWithAnimation();

        // The label is rebuilt on each tap from the localised prefix and the current
        // localizedPrice; if no price has been assigned, only the prefix and a space appear.
        RemoveAdsText.text = LocalizationManager.RemoveAllAdsFor + " " + localizedPrice;

        EventManager.Instance.TriggerEvent(new GameEventType.RemoveAdsTapped());
    }

    public static void GrantItem(bool forceSucessDialog = false) {
        // The flag is stored first, so the purchase is saved even when hasAttemptedPurchase is
        // false and no dialog or event follows.
        EncryptedPlayerPrefs.SetInt(ItemPurchased, 1337);
        mBoughtGame = true;
        // forceSucessDialog shows the success dialog even without a player-started attempt, but
        // the success event below still requires one.
        if (forceSucessDialog || hasAttemptedPurchase) {
            PurchaseSuccessDialog.EnableWithAnimation();
        }

        if(hasAttemptedPurchase)
            EventManager.Instance.TriggerEvent(new GameEventType.PurchaseSuccessful());
    }

    public static void PurcahseFailed() {
        if (hasAttemptedPurchase) {
            PurchaseFailedDialog.EnableWithAnimation();
        }
    }

    public void PurchaseSuccessDialogDismiss() {

        PurchaseSuccessDialog.DisableWithAnimation();
        hasAttemptedPurchase = false;

    }

    public void PurchaseFailedDialogDismiss() {
        PurchaseFailedDialog.DisableWithAnimation();
        hasAttemptedPurchase = false;
    }

    public void PurchaseUnavailableDialogDismiss() {
        PurchaseUnavailableDialog.DisableWithAnimation();
        hasAttemptedPurchase = false;
    }

    public void PurchaseDialogBuy() {
        PurchaseAskDialog.DisableWithAnimation();
        // Set again because the buy call may report back through GrantItem or PurcahseFailed, and
        // both of those check this flag.
        hasAttemptedPurchase = true;
        manager.BuyRemoveAds();
    }

    public void PurcahseDialogCancel() {
        PurchaseAskDialog.DisableWithAnimation();
        hasAttemptedPurchase = false;
    }

    public void PurchaseRestoreCancel() {
        PurchaseRestoreDialog.DisableWithAnimation();
        hasAttemptedPurchase = false;
    }

    public void PurcahseDialogRestore() {
        hasAttemptedPurchase = true;
        PurchaseRestoreDialog.DisableWithAnimation();

        // Like RemoveAds, a restore falls back to the unavailable dialog when the manager is not
        // initialised.
        if (manager.IsInitialized())
            manager.RestorePurchases();
        else
            PurchaseUnavailableDialog.EnableWithAnimation();
    }

    public static bool hasBoughtGame() {
        return mBoughtGame;
    }

    // Update is called once per frame
    void Update() {

    }
}
