/*
 * Sets up Unity IAP in Start with the ids from the two lists as consumable and non-consumable
 * products, then waits for the store's asynchronous answer. OnInitialized stores the controller
 * and extension provider; only after that can GetProduct, BuyProductID and RestorePurchases act. A
 * bought product arrives in ProcessPurchase, which passes its id to onPurchaseSuccessed and marks
 * the purchase complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Omen
{
    /// <summary>
    /// The shop's store: sets up Unity IAP with the products listed here and reports each paid
    /// purchase through onPurchaseSuccessed.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        [HideInInspector]
        public static Purchaser SharedInstance = null;

        [Tooltip("金币包")]
        public List<string> ListConsumable = new List<string>();

        [Tooltip("去广告")]
        public List<string> ListNonConsumable = new List<string>();

        public Action<string> onPurchaseSuccessed;

        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;

        void Awake()
        {
            SharedInstance = this;
        }

        void Start()
        {
            // Returns early once both store references are set, so the store is not set up twice.
            if (IsInitialized())
            {
                return;
            }
            // The standard purchasing module chooses the store for the running platform. The ids
            // must match the products defined in that store.
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < ListConsumable.Count; i++)
            {
                builder.AddProduct(ListConsumable[i], ProductType.Consumable);
            }
            for (int i = 0; i < ListNonConsumable.Count; i++)
            {
                builder.AddProduct(ListNonConsumable[i], ProductType.NonConsumable);
            }
            // Initialize returns at once. The result arrives later through OnInitialized or
            // OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return storeController != null && storeExtensionProvider != null;
        }

        /// <summary>
        /// Null until the store is set up, or for an unknown id.
        /// </summary>
        public Product GetProduct(string productId)
        {
            if (!IsInitialized())
            {
                return null;
            }
            return storeController.products.WithID(productId);
        }

        public void BuyProductID(string productId)
        {
            Product product = GetProduct(productId);
            // Unknown ids and products the store marks unavailable are only logged; no failure
            // callback follows.
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("BuyProductID FAIL. Not purchasing product: " + productId);
                return;
            }
            storeController.InitiatePurchase(product);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            // Uses the Apple store extension. Its callback only reports whether the restore went
            // through.
            storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
            {
                Debug.Log("RestorePurchases continuing: " + result);
            });
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Failure is only logged, and the references stay null, so later buys and restores are
            // refused.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string productId = args.purchasedProduct.definition.id;
            Debug.Log("ProcessPurchase: PASS. Product: " + productId);
            if (onPurchaseSuccessed != null)
            {
                // Called for every product type alike, so the handler tells a coin pack from
                // remove_ads by the id.
                onPurchaseSuccessed(productId);
            }
            // Complete tells Unity IAP the purchase is finished and need not be delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // onPurchaseSuccessed is not called for a failed purchase.
            Debug.Log("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
        }
    }
}
