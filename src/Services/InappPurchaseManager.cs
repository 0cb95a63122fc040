using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Publish;

namespace Services
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class InappPurchaseManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Only one order is tracked; a second BuyItem before the first one's result arrives
        /// replaces it, and the earlier order never gets ReceiveResult.
        /// </summary>
        private static IAPOrder lastOrder = null;

        /// <summary>
        /// Result codes passed to IAPOrder.ReceiveResult.
        /// </summary>
        public const int purchaseSucceed = 0;
        public const int purchaseFailed = 1;

        //pack key -> product id:
        private static Dictionary<object, string> iapPackKey = new Dictionary<object, string>();
        /// <summary>
        /// Reverse of iapPackKey (product id to pack key), built at the end of InitIAPPackKey, so
        /// each product id may appear under only one pack key.
        /// </summary>
        private static Dictionary<string, object> iapPackValue = new Dictionary<string, object>();

        /// <summary>
        /// Runs before Start, so both maps are filled before the store is configured.
        /// </summary>
        private void Awake()
        {
            InitIAPPackKey();
        }

        private void Start()
        {
            InitUnityIAP();
        }

        // Product Ids. Must be an exactly match with unity store.
        private const string kProductIDGold1 = "com.pelvetro.stickman.leagueofheroes.coinpack1";
        private const string kProductIDGold2 = "com.pelvetro.stickman.leagueofheroes.coinpack2";
        private const string kProductIDGold3 = "com.pelvetro.stickman.leagueofheroes.coinpack3";
        private const string kProductIDGold4 = "com.pelvetro.stickman.leagueofheroes.coinpack4";
        private const string kProductIDGold5 = "com.pelvetro.stickman.leagueofheroes.coinpack5";
        private const string kProductIDGold6 = "com.pelvetro.stickman.leagueofheroes.coinpack6";
        private const string kProductIDGold7 = "com.pelvetro.stickman.leagueofheroes.coinpack7";

        private const string kProductIDStamina1 = "com.pelvetro.stickman.leagueofheroes.staminapack1";
        private const string kProductIDStamina2 = "com.pelvetro.stickman.leagueofheroes.staminapack2";
        private const string kProductIDStamina3 = "com.pelvetro.stickman.leagueofheroes.staminapack3";

        private const string kProductIDHero3 = "com.pelvetro.stickman.leagueofheroes.hero3";
        private const string kProductIDHero3Sale = "com.pelvetro.stickman.leagueofheroes.hero3.sale";
        private const string kProductIDHero4 = "com.pelvetro.stickman.leagueofheroes.hero4";
        private const string kProductIDHero5 = "com.pelvetro.stickman.leagueofheroes.hero5";
        private const string kProductIDHero6 = "com.pelvetro.stickman.leagueofheroes.hero6";
        private const string kProductIDHero7 = "com.pelvetro.stickman.leagueofheroes.hero7";
        private const string kProductIDHero8 = "com.pelvetro.stickman.leagueofheroes.hero8";
        private const string kProductIDHero9 = "com.pelvetro.stickman.leagueofheroes.hero9";

        public const string kProductIDSalePack1 = "com.pelvetro.stickman.leagueofheroes.salepack1";
        public const string kProductIDSalePack2 = "com.pelvetro.stickman.leagueofheroes.salepack2";
        public const string kProductIDSalePack3 = "com.pelvetro.stickman.leagueofheroes.salepack3";
        public const string kProductIDSalePack4 = "com.pelvetro.stickman.leagueofheroes.salepack4";
        public const string kProductIDSalePack5 = "com.pelvetro.stickman.leagueofheroes.salepack5";

        public const string kProductIDChipPack = "com.pelvetro.stickmanrevenge.chippack";

        private static object processingPackKey = null;
        public const string PACKGOLD1 = "PACKGOLD1";
        public const string PACKGOLD2 = "PACKGOLD2";
        public const string PACKGOLD3 = "PACKGOLD3";
        public const string PACKGOLD4 = "PACKGOLD4";
        public const string PACKGOLD5 = "PACKGOLD5";
        public const string PACKGOLD6 = "PACKGOLD6";
        public const string PACKGOLD7 = "PACKGOLD7";

        public const string PACKSTAMINA1 = "PACKSTAMINA1";
        public const string PACKSTAMINA2 = "PACKSTAMINA2";
        public const string PACKSTAMINA3 = "PACKSTAMINA3";

        public const string HERO3 = "CHARACTER3";
        public const string HERO3SALE = "CHARACTER3SALE";
        public const string HERO4 = "CHARACTER4";
        public const string HERO5 = "CHARACTER5";
        public const string HERO6 = "CHARACTER6";
        public const string HERO7 = "CHARACTER7";
        public const string HERO8 = "CHARACTER8";
        public const string HERO9 = "CHARACTER9";
        public const string CHIP_PACK = "CHIPPACK";

        /// <summary>
        /// The maps are static and filled with Add, so this must run once per process; a second run
        /// throws ArgumentException on the first key that is already present.
        /// </summary>
        private void InitIAPPackKey()
        {
            //coin
            iapPackKey.Add(PACKGOLD1, kProductIDGold1);
            iapPackKey.Add(PACKGOLD2, kProductIDGold2);
            iapPackKey.Add(PACKGOLD3, kProductIDGold3);
            iapPackKey.Add(PACKGOLD4, kProductIDGold4);
            iapPackKey.Add(PACKGOLD5, kProductIDGold5);
            iapPackKey.Add(PACKGOLD6, kProductIDGold6);
            iapPackKey.Add(PACKGOLD7, kProductIDGold7);
            
            iapPackKey.Add(PACKSTAMINA1, kProductIDStamina1);
            iapPackKey.Add(PACKSTAMINA2, kProductIDStamina2);
            iapPackKey.Add(PACKSTAMINA3, kProductIDStamina3);
            //unlock char
            iapPackKey.Add(HERO3, kProductIDHero3);
            iapPackKey.Add(HERO3SALE, kProductIDHero3Sale);
            iapPackKey.Add(HERO4, kProductIDHero4);
            iapPackKey.Add(HERO5, kProductIDHero5);
            iapPackKey.Add(HERO6, kProductIDHero6);
            iapPackKey.Add(HERO7, kProductIDHero7);
            iapPackKey.Add(HERO8, kProductIDHero8);
            iapPackKey.Add(HERO9, kProductIDHero9);
            //chip pack
            iapPackKey.Add(CHIP_PACK, kProductIDChipPack);
            
            //sale 
            iapPackKey.Add(SaleOffType.HERO6, kProductIDSalePack5);
            iapPackKey.Add(SaleOffType.HERO5, kProductIDSalePack4);
            iapPackKey.Add(SaleOffType.HERO4, kProductIDSalePack3);
            iapPackKey.Add(SaleOffType.HERO3, kProductIDSalePack2);
            iapPackKey.Add(SaleOffType.HERO2, kProductIDSalePack1);

            // Add throws if two pack keys share a product id, so every product id above must be
            // distinct.
            foreach (var item in iapPackKey)
            {
                iapPackValue.Add(item.Value, item.Key);
            }
        }

        public void InitUnityIAP()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }


        }

        public void InitializePurchasing()
        {
            // Repeat calls return early once the controller and extensions are both set.
            if (IsInitialized())
            {
                return;
            }
            // Each id here must also have a pack key in InitIAPPackKey, or BuyItem cannot reach
            // it. The type decides redelivery: consumables can be bought again, while
            // non-consumables are owned once and can come back through restore.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.AddProduct(kProductIDGold1, ProductType.Consumable);
            builder.AddProduct(kProductIDGold2, ProductType.Consumable);
            builder.AddProduct(kProductIDGold3, ProductType.Consumable);
            builder.AddProduct(kProductIDGold4, ProductType.Consumable);
            builder.AddProduct(kProductIDGold5, ProductType.Consumable);
            builder.AddProduct(kProductIDGold6, ProductType.Consumable);
            builder.AddProduct(kProductIDGold7, ProductType.Consumable);

            builder.AddProduct(kProductIDHero3, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero4, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero5, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero6, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero7, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero3Sale, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero8, ProductType.NonConsumable);
            builder.AddProduct(kProductIDHero9, ProductType.NonConsumable);


            builder.AddProduct(kProductIDSalePack1, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSalePack2, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSalePack3, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSalePack4, ProductType.NonConsumable);
            builder.AddProduct(kProductIDSalePack5, ProductType.NonConsumable);

            builder.AddProduct(kProductIDChipPack, ProductType.Consumable);

            builder.AddProduct(kProductIDStamina1, ProductType.Consumable);
            builder.AddProduct(kProductIDStamina2, ProductType.Consumable);
            builder.AddProduct(kProductIDStamina3, ProductType.Consumable);

            // Asynchronous. The result arrives in OnInitialized or OnInitializeFailed, and until
            // then IsInitialized is false.
            UnityPurchasing.Initialize(this, builder);
        }

        private static bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        
        /// <summary>
        /// The order and pack key are stored before the lookup. For an unknown key, the order stays
        /// pending and no result is sent to it.
        /// </summary>
        public static void BuyItem(object packKey, IAPOrder order = null)
        {
            lastOrder = order;
            var productID = string.Empty;
            processingPackKey = packKey;
            if (iapPackKey.TryGetValue(packKey, out productID))
            {
                BuyProductID(productID);
            }
            else
            {
                Debug.LogError("Packey doesn't exits: " + packKey);
            }
        }

        /// <summary>
        /// When the store is not initialized, or the product is missing or not purchasable, no
        /// purchase starts and neither ProcessPurchase nor OnPurchaseFailed is called for it.
        /// </summary>
        private static void BuyProductID(string productId)
        {
            Debug.Log("Show Cover");
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... stop restoring.
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Previously purchased products
                // are delivered through ProcessPurchase.
                apple.RestoreTransactions((result) =>
                {
                });
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // IsInitialized needs both of these, so they are set together here and nowhere else.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check InitializationFailureReason for more information.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Unity IAP also calls this for purchases it delivers without a BuyItem call, such as
        /// restored transactions, so lastOrder may be null here.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("ProcessPurchase Show Cover");

            bool validPurchase = true;

            // Unity IAP's validation logic is only included on these platforms.
            if (!Application.isEditor)
            {
                // Prepare the validator with the secrets we prepared in the Editor
                // obfuscation window.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
                    Application.identifier);

                try
                {
                    // On Google Play, result will have a single product enumerated in it.
                    // On Apple stores, receipts contain multiple products.
                    var result = validator.Validate(args.purchasedProduct.receipt);

                    // The Validate function throws an exception if the signature validation fails.
                    // If the code goes beyond the try-catch block, we know validation succeeded.
                }
                catch (IAPSecurityException)
                {
                    Debug.Log("Invalid receipt, not unlocking content");
                    validPurchase = false;
                }

                // Returning Complete on a rejected receipt finishes the transaction without
                // granting anything, so the store does not deliver it again.
                if (!validPurchase)
                {
                    if (lastOrder != null)
                    {
                        lastOrder.ReceiveResult(purchaseFailed);
                        lastOrder = null;
                    }

                    return PurchaseProcessingResult.Complete;
                }
            }

            // Consumables grant nothing here; the caller's order is notified and is left to give
            // the goods. Sale packs are non-consumable but match no id below, so they unlock
            // nothing here.
            switch (args.purchasedProduct.definition.type)
            {
                case ProductType.Consumable:
                    break;
                case ProductType.NonConsumable:
                    //unlock character
                    switch (args.purchasedProduct.definition.id)
                    {
                        // The character index is the hero number minus one: hero3 and its sale
                        // variant both unlock 2, and hero9 unlocks 8.
                        case kProductIDHero3:
                        case kProductIDHero3Sale:
                            GameInit.Instance.GameDataManager.UnlockCharacter(2);
                            break;
                        case kProductIDHero4:
                            GameInit.Instance.GameDataManager.UnlockCharacter(3);
                            break;
                        case kProductIDHero5:
                            GameInit.Instance.GameDataManager.UnlockCharacter(4);
                            break;
                        case kProductIDHero6:
                            GameInit.Instance.GameDataManager.UnlockCharacter(5);
                            break;
                        case kProductIDHero7:
                            GameInit.Instance.GameDataManager.UnlockCharacter(6);
                            break;
                        case kProductIDHero8:
                            GameInit.Instance.GameDataManager.UnlockCharacter(7);
                            break;
                        case kProductIDHero9:
                            GameInit.Instance.GameDataManager.UnlockCharacter(8);
                            break;
                    }

                    break;
                case ProductType.Subscription:
                    break;
                default:
                    break;
            }

            // Unlocks above happen even with no order, but the order result and analytics happen
            // only for a purchase started by BuyItem. Analytics uses processingPackKey from that
            // call, not the id in args.
            if (lastOrder != null)
            {
                lastOrder.ReceiveResult(purchaseSucceed);
                Debug.Log("On Purchase Success");
                lastOrder = null;
                AnalyticsManager.InappPurchaseSuccess(iapPackKey[processingPackKey], "IAP",
                    args.purchasedProduct.metadata.isoCurrencyCode, args.purchasedProduct.metadata.localizedPriceString);
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the
            // cloud, and when that save is delayed.
            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// The order is cleared so a later ProcessPurchase cannot report success to it.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check PurchaseFailureReason for more detail. 
            // Consider offering this product for purchase again return
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));


            if (lastOrder != null)
            {
                lastOrder.ReceiveResult(purchaseFailed);
                lastOrder = null;
            }
        }

        /// <summary>
        /// Returns "" for an unknown pack key and when the lookup throws. For example, before
        /// OnInitialized the controller is null and the resulting exception is caught.
        /// </summary>
        public static string GetLocalizePriceString(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                    return m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedPriceString;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public void ShowMetaData(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns null in the same cases where GetLocalizePriceString returns "".
        /// </summary>
        public static ProductMetadata GetProductMetadata(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                    return m_StoreController.products.WithID(iapPackKey[packName]).metadata;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else return null;
        }

        //  

        // Store controller in Unity Purchasing engine, which we use to talk to Unity Purchasing.
        private static IStoreController m_StoreController;
        // Store-specific Purchasing subsystems.
        private static IExtensionProvider m_StoreExtensionProvider;
    }
}
