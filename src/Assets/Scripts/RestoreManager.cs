/*
 * Restores earlier in-app purchases on Apple platforms, but only while the saved "restored" flag
 * is "0"; otherwise it shows the restoreTwise popup. The request goes through the store's Apple
 * extension. OnTransactionsRestored then stops the indicator, reports success to MenuGame and
 * saves data.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class RestoreManager : MonoBehaviour {
    // Connecting the instance
    public static RestoreManager Instance { get; private set; }
    public void RestoreTransactions() {
        AudioManager.Instance.playGeneric();
		if (SavingManager.getDecData(0, "restored") == "0") {
            // The indicator started here is stopped on both paths, either by the callback or by
            // the unsupported-platform branch.
            MenuGame.Instance.setupEventRestoreIndicator();
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.tvOS) {
                // Begin the process of restoring previously bought products.
                var apple = IAPButton.IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<IAppleExtensions> ();
                apple.RestoreTransactions(OnTransactionsRestored);    
            } else {
                Debug.LogWarning(Application.platform.ToString() + " is not a supported platform for restoring");
                MenuGame.Instance.stopPurchaseIndicator();
            }
        } else {
            InfoPopup.Instance.showInfo("restoreTwise");
        }
    }

    void OnTransactionsRestored(bool success) {
        Debug.Log("Transactions restored " + success);
        AudioManager.Instance.playBuySmth();
        MenuGame.Instance.stopPurchaseIndicator();
        // The result is passed on unchanged, and data is saved whether or not the restore
        // succeeded.
        MenuGame.Instance.restoreCompleted(success);
        SavingManager.saveData();
    }
}
