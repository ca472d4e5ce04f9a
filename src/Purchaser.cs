using UnityEngine;
using System.Collections.Generic;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static List<InAppData[]> PURCHASES;

	public void StartInit () 
    {
        if (Purchaser.m_StoreController == null)
        {
            PURCHASES = new List<InAppData[]>();
            PURCHASES.Add(new InAppData[] 
            {
                new InAppData("gold.200", 0f, 200f, 0, ProductType.Consumable),
                new InAppData("gold.600", 0f, 600f, 17, ProductType.Consumable),
                new InAppData("gold.1000", 0f, 1000f, 30, ProductType.Consumable),
                new InAppData("gold.2000", 0f, 2000f, 50, ProductType.Consumable),
                new InAppData("gold.4000", 0f, 4000f, 63, ProductType.Consumable),
                new InAppData("gold.10000", 0f, 10000f, 75, ProductType.Consumable)
            });
            PURCHASES.Add(new InAppData[] 
            {
                new InAppData("money.30", 30f, 0f, 0, ProductType.Consumable),
                new InAppData("money.90", 90f, 0f, 17, ProductType.Consumable),
                new InAppData("money.150", 150f, 0f, 30, ProductType.Consumable),
                new InAppData("money.300", 300f, 0f, 50, ProductType.Consumable),
                new InAppData("money.600", 600f, 0f, 63, ProductType.Consumable),
                new InAppData("money.1500", 1500f, 0f, 75, ProductType.Consumable),
            });
            PURCHASES.Add(new InAppData[] 
            {
                new InAppData("pack.first", 20f,  150f, 0, ProductType.Consumable),
                new InAppData("pack.second", 45f, 300f, 17, ProductType.Consumable),
                new InAppData("pack.third", 75f,  500f, 30, ProductType.Consumable),
                new InAppData("pack.forth", 150f, 1000f, 50, ProductType.Consumable),
                new InAppData("pack.fifth", 300f, 2000f, 63, ProductType.Consumable),
                new InAppData("pack.sixth", 600f, 4000f, 75, ProductType.Consumable)
            });
            PURCHASES.Add(new InAppData[] 
            {
                new InAppData("offer.starter", 0f,  0f, 70, ProductType.NonConsumable),
                new InAppData("offer.100overtakes", 0f, 0f, 70, ProductType.NonConsumable),
                new InAppData("offer.2location", 0f, 0f, 70, ProductType.NonConsumable),
                new InAppData("offer.3location", 0f, 0f, 70, ProductType.NonConsumable),
                new InAppData("offer.4location", 0f, 0f, 70, ProductType.NonConsumable),
                new InAppData("offer.5location", 0f, 0f, 70, ProductType.NonConsumable)
            });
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
        for (int i = 0; i < PURCHASES.Count; i++)
        {
            for (int j = 0; j < PURCHASES[i].Length; j++)
            {
                InAppData _pd = PURCHASES[i][j];
                builder.AddProduct(_pd.ID, _pd.Type); 
            }
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public InAppData GetInAppData(EShopSection _section, int _id)
    {
        return PURCHASES[(int)_section][_id];
    }

    public string GetPriceByID(string _id)
    {
        if (m_StoreController == null || m_StoreController.products == null)
        {
            return string.Empty;
        }

        var product = m_StoreController.products.WithID(_id);
        if (product == null)
        {
            return string.Empty;
        }

        return product.metadata.localizedPriceString;
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyPurchaseN(int _type, int _id)
    {
        InAppData _pd = PURCHASES[_type][_id];
        var productId = _pd.ID;
        BuyProductID(productId);
    }

    public int[] GetProductTypeAndNumberByID(string _id)
    {
        for (int i = 0; i < PURCHASES.Count; i++)
        {
            for (int j = 0; j < PURCHASES[i].Length; j++)
            {
                if (PURCHASES[i][j].ID == _id)
                {
                    return new int[] {i, j};
                }
            }
        }

        return new int[] {-1, -1};
    }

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

        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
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


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        ShopInfo.PurchaseComplete(args.purchasedProduct.definition.id);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        
        ShopInfo.PurchaseFail();
    }
}
#endif
