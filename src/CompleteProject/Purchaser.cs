/*
 * Sets up Unity IAP with one consumable, one non-consumable and one subscription product, starts
 * purchases by product ID, restores purchases on Apple platforms, and handles the store's
 * callbacks. Start calls InitializePurchasing, which hands the product list to
 * UnityPurchasing.Initialize. The store later answers through OnInitialized or OnInitializeFailed.
 * The controller and extension provider are static, so every instance shares them, and
 * IsInitialized gates buying and restoring on both being set. ProcessPurchase grants the no-ads
 * reward: it turns ads off, adds gems, updates the button and stops the banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Null until OnInitialized runs. Because the field is static, a later Purchaser sees it
        /// already set and skips initializing again.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        /// <summary>
        /// These IDs are registered with the builder and compared ordinally in ProcessPurchase, so
        /// each must match the store's product ID exactly. The analytics call below uses its own
        /// literal rather than kProductIDNonConsumable.
        /// </summary>
        public static string kProductIDConsumable   = "consumable";
        public static string kProductIDNonConsumable = "seabounce_noads_1000";
        public static string kProductIDSubscription =  "subscription";

        /// <summary>
        /// Store-specific IDs for the subscription product, mapped below to the Apple App Store and
        /// Google Play.
        /// </summary>
        private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";
        private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original";
        void Start()
        {
            // Assigns the EncryptedPlayerPrefs key list before ProcessPurchase can read or write
            // gems. TileCell and TileManager assign the same list.
            EncryptedPlayerPrefs.keys = new string[] {
                "KEY_PLACEHOLDER_1",
                "KEY_PLACEHOLDER_2",
                "KEY_PLACEHOLDER_3",
                "KEY_PLACEHOLDER_4",
                "KEY_PLACEHOLDER_5"
            };

            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
                    { kProductNameAppleSubscription, AppleAppStore.Name },
                    { kProductNameGooglePlaySubscription, GooglePlay.Name }
                });
            // Returns before the store answers. The result arrives later through OnInitialized or
            // OnInitializeFailed on this listener.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Both references are set together in OnInitialized, so after a failed initialization
            // both stay null.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        public void BuyConsumable()
        {
            BuyProductID(kProductIDConsumable);
        }

        public void BuyNonConsumable()
        {
            BuyProductID(kProductIDNonConsumable);
        }


        public void BuySubscription(){
            BuyProductID(kProductIDSubscription);
        }

        /// <summary>
        /// Looks the product up in the controller's catalog and only starts a purchase when it
        /// exists and is available. Every failure is only logged. The outcome arrives later through
        /// ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring runs only in iPhone and macOS players. Every other platform only logs a
            // failure.
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback only logs the bool result. Restored transactions are delivered
                // through ProcessPurchase in the same way as new purchases.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result +  ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Only the no-ads product changes game state. Consumable, subscription and unrecognized
        /// IDs are only logged.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // Writes 0 under "AD" and then adds 4000 to the stored gems. For example, 250 gems
                // become 4250.
                EncryptedPlayerPrefs.SetInt("AD",0);
                Analytics.Transaction("seabounce_noads_1000", 1000, "KRW", null, null);
                
                int gem = EncryptedPlayerPrefs.GetInt("CurrentGem");
                gem += 4000;
                EncryptedPlayerPrefs.SetInt("CurrentGem",gem);

                // GameObject.Find returns null when no active object has the name, so this step
                // needs NoAdsButton and Admob to be present in the scene that is loaded.
                GameObject.Find("NoAdsButton").transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text ="Thank You!";
                GameObject.Find("Admob").GetComponent<Admob>().StopBannerAD();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Complete is returned for every product, including unrecognized ones, so the store
            // treats each purchase as finished and does not deliver it again.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
