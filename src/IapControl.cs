/*
 * Bridges the game to Unity IAP. Start registers the fixed non-consumable and consumable ids, one
 * consumable per baseItemIap entry and the subscription, then initializes; OnInitialized keeps the
 * controller and extensions and clears a VIP membership the store no longer holds. BuyProductID
 * stores a single pending callback with its product id and starts the purchase, and
 * ProcessPurchase runs that callback only when the delivered id matches. Any other delivery, such
 * as one from RestorePurchases, goes to Restore, which grants owned unlocks and trash decorations
 * while restoring is set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IapControl : MonoBehaviour, IStoreListener
{
    public static IapControl Instance;

    // The store products the game sells, as GameManager, ShopDecoration and Sale0..Sale10 name them
    // (the shop's packs, baseItemIap, add theirs).
    static readonly string[] nonConsumables = { "unlockallcommon", "unlockalluncommon", "removeads", "unlockallvip", "unlockallgoldenplantnew", "buygoldmembernew", "supertrash", "greentrash" };
    static readonly string[] consumables = { "salepumpx4", "salesunx4", "saleunlockplant", "salebox100", "salegoldbox5", "saleupgradeplant", "salemonthpack", "saleofflinex5", "saleremoveads", "salevipbox", "saleloax4" };
    const string subscription = "vipmember";

    private IStoreController controller;
    private IExtensionProvider extensions;
    private Action pending;
    private string pendingId;
    // Set while an owned product is given back: BuyProductID then grants at once.
    private bool restoring;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in nonConsumables)
            builder.AddProduct(id, ProductType.NonConsumable);
        foreach (string id in consumables)
            builder.AddProduct(id, ProductType.Consumable);
        foreach (BaseItem item in GameManager.Instance.baseItemIap)
            builder.AddProduct(item.idProduct, ProductType.Consumable);
        builder.AddProduct(subscription, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    // onBought runs only once the store reports the purchase as paid.
    public void BuyProductID(string productId, Action onBought)
    {
        // While Restore runs, the grant happens at once with no store call, no spend tracking and
        // no events.
        if (restoring)
        {
            onBought();
            return;
        }
        // controller stays null until OnInitialized, so a purchase before initialization, or after
        // it failed, only shows the notice.
        Product product = controller == null ? null : controller.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            Notice("The store is not available, try again later");
            return;
        }
        if (product.definition.type == ProductType.Subscription)
            GameManager.Instance.LogEventClickSubCription(productId);
        // A second call before the store answers replaces both fields, so only the latest callback
        // can run.
        pending = onBought;
        pendingId = productId;
        controller.InitiatePurchase(product);
    }

    public void RestorePurchases()
    {
        if (extensions == null)
        {
            Notice("The store is not available, try again later");
            return;
        }
        // Each owned product comes back through ProcessPurchase.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(ok => Notice(ok ? "Purchases restored" : "Restore failed"));
    }

    public void OnInitialized(IStoreController storeController, IExtensionProvider storeExtensions)
    {
        controller = storeController;
        extensions = storeExtensions;
        // A weekly VIP that the store no longer holds has lapsed.
        GameManager gm = GameManager.Instance;
        Product sub = controller.products.WithID(subscription);
        // Only a save that believes it is subscribed is checked; a missing receipt ends the
        // membership and clears the flag.
        if (gm.dataConfig.buyVipMember && sub != null && !sub.hasReceipt)
        {
            gm.unSubWeekly();
            gm.dataConfig.buyVipMember = false;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Product product = args.purchasedProduct;
        string id = product.definition.id;
        GameManager gm = GameManager.Instance;
        // A delivery with no waiting callback falls to Restore; for a consumable such as
        // salebox100 no case matches, so nothing is granted.
        if (id == pendingId && pending != null)
        {
            Action bought = pending;
            pending = null;
            pendingId = null;
            bought();
            if (product.definition.type == ProductType.Subscription)
                gm.LogEventSubCriptionSucess();
            // Running spend in the store's localized price; the VIP event fires once on crossing
            // 15, e.g. 10 + 9.99 = 19.99 fires it, and the next purchase starting from 19.99 does
            // not.
            float before = PlayerPrefs.GetFloat("iapSpend");
            float after = before + (float)product.metadata.localizedPrice;
            PlayerPrefs.SetFloat("iapSpend", after);
            if (before < 15f && after >= 15f)
                gm.LogEventVipUser();
        }
        else
        {
            Restore(id);
        }
        // Complete is returned for every delivery, matched or not, so the store treats each one as
        // finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // With the pending purchase cleared, a later delivery of this product goes through Restore
        // instead of the callback.
        pending = null;
        pendingId = null;
        Debug.Log("IAP purchase of " + product.definition.id + " failed: " + reason);
        if (reason != PurchaseFailureReason.UserCancelled)
            Notice("Purchase failed");
    }

    // Gives back an owned product that this save does not have yet.
    private void Restore(string id)
    {
        GameManager gm = GameManager.Instance;
        DataConfig dc = gm.dataConfig;
        // While this is set, any BuyProductID call made by the grants below runs its callback at
        // once.
        restoring = true;
        switch (id)
        {
            // Each unlock is granted only when the save's flag says it is not owned yet.
            case "unlockallcommon": if (!dc.buyAllCommon) gm.unlockAllCommon(); break;
            case "unlockalluncommon": if (!dc.buyAllUncommon) gm.unlockAllUncommon(); break;
            case "removeads": if (!dc.buyFullAds) gm.buyRemoveAds(); break;
            case "unlockallvip": if (!dc.buyAllvip) gm.unlockAllVip(); break;
            case "unlockallgoldenplantnew": if (!dc.buyGolden) gm.unlockAllGolden(); break;
            case "buygoldmembernew": if (!dc.buyGoldMember) gm.buyGoldMember(); break;
            case subscription: if (!dc.buyVipMember) gm.buySubWeekly(); break;
            case "supertrash": Own("trash2"); break;
            case "greentrash": Own("trash3"); break;
        }
        restoring = false;
    }

    private void Own(string decorationId)
    {
        ListDecoration decoration = GameManager.Instance.GetDataDecoration(decorationId);
        // Only a decoration in state 0 is raised to 1; any other state is kept.
        if (decoration.unlockDecoration == 0)
            decoration.unlockDecoration = 1;
    }

    private void Notice(string text)
    {
        GameManager.Instance.uIControl.ShowNoti(GameManager.Instance.uIControl.likeSpr, text, 1);
    }
}
