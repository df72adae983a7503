/*
 * Drives Android in-app purchases through AndroidInAppPurchaseManager and checks each purchase
 * with the game server. Plugin calls (store load, purchase, consume) go through a static queue, so
 * only one is started at a time; the callbacks that end an operation call nextOperation. Awake
 * subscribes the callbacks and queues the store load. After product details arrive, any product
 * the inventory still reports as purchased is sent to the server, and then the class is marked
 * inited. A server-approved purchase is queued for consume, and MyPurchasing blocks new purchases
 * until the consume finishes or the purchase fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.SummonRoad;

using System;

public class NativePluginBilling : MonoBehaviour
{
    private const string RESOURCES_PATH = "Prefabs/NativePluginBilling";

    private static NativePluginBilling MyInstance = null;
    private static bool MyInited = false;
    /// <summary>
    /// Set when a purchase starts and cleared when its consume finishes or when the purchase or
    /// server check fails; purchase refuses a second request while it is set.
    /// </summary>
    private static bool MyPurchasing = false;

    /// <summary>
    /// The head of the queue is the operation that is running; it stays queued until its callback
    /// calls nextOperation.
    /// </summary>
    private static Queue<Action> _operationQueue = new Queue<Action>();

    /// <summary>
    /// When no instance exists yet, this getter instantiates the prefab at RESOURCES_PATH as a side
    /// effect and still reports false for this call.
    /// </summary>
    public static bool isInstance {
        get { 
            if (MyInstance == null) {
                Instantiate(Resources.Load(RESOURCES_PATH));
                return false;
            }
            return true;
        }
    }

    public static bool isInited { get{ return NativePluginBilling.MyInited; } }

    private static void addOperation( Action action ) {
        _operationQueue.Enqueue(action);
        // A count of 1 means the queue was idle, so the new operation starts at once; otherwise it
        // waits. Example: Awake queues LoadStore and it runs. A Purchase queued before the store
        // finishes makes the count 2 and starts only when nextOperation removes LoadStore.
        if (_operationQueue.Count == 1) {
            action();
        }
    }

    /// <summary>
    /// Removes the finished head, then starts the new head if there is one; on an empty queue it
    /// does nothing.
    /// </summary>
    private static void nextOperation() {
        if (0 < _operationQueue.Count) {
            _operationQueue.Dequeue();
            if (0 < _operationQueue.Count) {
                Action action = _operationQueue.Peek();
                action();
            }
        }
    }

    public static void GetPaymentItemList( Action act = null ) {
        // The list is set to null first, so it stays null when the response holds no items.
        dataContainer.PaymentItemList = null;

        // Declared first and assigned afterwards so the delegate can refer to itself when it
        // passes get_payment_item_list to PopupError.GetHandler.
        Action get_payment_item_list = null;
        get_payment_item_list = delegate () {
            WaitIcon.Go( 0.8f );
            dataContainer.Cm.setTask
            (
                dataContainer.Con.GetPaymentItemList(
                    dataContainer.Devicetype,
                    delegate(GetPaymentItemListResponse resGetPaymentItemList) {
                        //正常に通信で来た場合
                        WaitIcon.Stop();

                        if (resGetPaymentItemList.PaymentItemList == null || resGetPaymentItemList.PaymentItemList.Count == 0) {
                            //商品情報なし
                        } else {
                            dataContainer.PaymentItemList = resGetPaymentItemList.PaymentItemList.ToArray();
                        }
                        // act runs after every successful response, even when the list came back
                        // empty.
                        if (act != null) {
                            act();
                        }
                    }, PopupError.GetHandler( get_payment_item_list ),
                    delegate() { },
                    (progress) => WaitIcon.Progress(progress))
            );
        };
        get_payment_item_list();
    }

    public static void purchase( string SKU ) {
        if (NativePluginBilling.MyInited == false) {
            new PopupMessage.Builder()
                    .setText( "ショップ準備中\nアプリ再起動をお願いいたします。" )
                    .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
            ).open();
            return;
        }
        if (NativePluginBilling.MyPurchasing == true) {
            new PopupMessage.Builder()
                    .setText( "アイテム陳列中\nアプリ再起動をお願いいたします。" )
                    .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
            ).open();
            return;
        }
        WaitIcon.Go( 0.8f );
        NativePluginBilling.MyPurchasing = true;
        //Billing Start
        NativePluginBilling.AndroidInAppPurchaseManager_queued_Purchase( SKU );
    }

    /// <summary>
    /// Handles the end of LoadStore. On success it chains into product-detail retrieval, whose
    /// callback finishes the queued operation; on failure it shows a popup and finishes the
    /// operation here. Each handler unsubscribes itself, so it fires once per subscription.
    /// </summary>
    private static void OnBillingConnected( BillingResult result ) {
        Debug.Log("NativePluginBilling - OnBillingConnected : " + result.response + " / " + result.message);

        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
            SA_Singleton< AndroidInAppPurchaseManager >.instance.RetrieveProducDetails();
        } else {
            new PopupMessage.Builder()
                .setText( "ショップの準備に失敗しました。\nPlayストアにログインし、\nアプリの再起動を行なってください。" )
                .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
            ).open();
            nextOperation();
        }
    }

    private static void OnRetriveProductsFinised( BillingResult result ) {
        Debug.Log("NativePluginBilling - OnRetriveProductsFinised : " + result.response + " / " + result.message);

        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
        if (result.isSuccess) {
            // Products the inventory still reports as purchased are sent to the server for
            // checking; the payment item list is requested first when it is not loaded.
            foreach(GooglePurchaseTemplate purchase in SA_Singleton< AndroidInAppPurchaseManager >.instance.Inventory.Purchases) {
                if (SA_Singleton< AndroidInAppPurchaseManager >.instance.Inventory.IsProductPurchased(purchase.SKU)) {
                    if (dataContainer.PaymentItemList == null) {
                        NativePluginBilling.GetPaymentItemList();
                    }
                    NativePluginBilling._PaymentAndroid(purchase);
                }
            }

            // MyInited is set only on success, so a failed retrieval leaves purchase blocked.
            NativePluginBilling.MyInited = true;
        }
        nextOperation();
    }

    /// <summary>
    /// On success the server check starts before nextOperation finishes the purchase operation; on
    /// failure the wait icon and MyPurchasing are cleared here.
    /// </summary>
    private static void OnProductPurchased( BillingResult result ) {
        Debug.Log("NativePluginBilling - OnProductPurchased : " + result.response + " / " + result.message);
        if (result.isSuccess) {
            NativePluginBilling._PaymentAndroid(result.purchase);
        } else {
            WaitIcon.Stop();
            NativePluginBilling.MyPurchasing = false;
        }
        NativePluginBilling.nextOperation();
    }

    /// <summary>
    /// Sends the SKU, order id and raw purchase JSON to the server and branches on Rescode. Codes 0
    /// and 5 queue a consume, so MyPurchasing clears later in OnProductConsumed; code 3 and any
    /// other code show a popup and clear it at once without a consume.
    /// </summary>
    private static void _PaymentAndroid( GooglePurchaseTemplate purchase ) {
        Debug.Log ("purchase.SKU = " + purchase.SKU);
        Debug.Log ("purchase.orderId = " + purchase.orderId);
        Debug.Log ("purchase.originalJson = " + purchase.originalJson);

        dataContainer.Cm.setTask(
            dataContainer.Con.PaymentAndroid(
                purchase.SKU,
                purchase.orderId,
                purchase.originalJson,
                delegate(PaymentAndroidResponse PaymentAndroidRes) {
                    //正常に通信で来た場合
                    Debug.Log ("PaymentAndroid Complete.\n");
                    Debug.Log ("Rescode : " + PaymentAndroidRes.Rescode);
                    Debug.Log ("Juel    : " + PaymentAndroidRes.Juel   );
                    dataContainer.Cm.finish();

                    switch(PaymentAndroidRes.Rescode) {
                    case 0:
                        {
                            // The price is the unit_price of the last item whose product_id
                            // matches the SKU, or 0 when none match. Example: with items A at 120
                            // and B at 480 and SKU B, the price is 480.
                            int price = 0;
                            for (int i = 0; i < dataContainer.PaymentItemList.Length; i++) {
                                if (dataContainer.PaymentItemList[i].product_id == purchase.SKU) {
                                    price = dataContainer.PaymentItemList[i].unit_price;
                                }
                            }
                            Partytrack.sendPayment(purchase.SKU, 1, "JPY", price);
                            Debug.Log("PartyTrack SendPayment:"+price);
                        }
                        NativePluginBilling.AndroidInAppPurchaseManager_queued_Consume(purchase.SKU);
                        // Runs only when the player dismisses the popup: it reloads the payment
                        // item list and then calls ShopMenu.ResetAllNode.
                        Action reload_payment_list = delegate() {
                            //購入リストの更新
                            NativePluginBilling.GetPaymentItemList(delegate(){
                                ShopMenu.ResetAllNode();
                            });
                        };

                        string text = string.Empty;
                        // juel is overwritten below, after this text is built, so the message
                        // shows the old and new counts. With 100 stored and 150 returned it shows
                        // 100→150; equal counts give the plain purchased message.
                        if (dataContainer.UserBase.juel != PaymentAndroidRes.Juel) {
                            text = "購入結果\nジュエル数" + dataContainer.UserBase.juel.ToString() + "→" + PaymentAndroidRes.Juel.ToString();
                        } else {
                            text = "購入しました。";
                        }

                        new PopupMessage.Builder()
                            .setText( text )
                            .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); reload_payment_list(); }
                            ).open();
                        dataContainer.UserBase.juel = PaymentAndroidRes.Juel;
                        break;
                    // Code 5 queues a consume with no popup and no juel update.
                    case 5:
                        NativePluginBilling.AndroidInAppPurchaseManager_queued_Consume(purchase.SKU);
                        break;
                    case 3:
                        new PopupMessage.Builder()
                            .setText( "不正なレシートと判断しました。" )
                            .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
                            ).open();
                        NativePluginBilling.MyPurchasing = false;
                        WaitIcon.Stop();
                        break;
                    default:
                        new PopupMessage.Builder()
                            .setText( "購入処理に失敗しました。" )
                            .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
                            ).open();
                        NativePluginBilling.MyPurchasing = false;
                        WaitIcon.Stop();
                        break;
                    }
                }, 
                PopupError.GetHandler(), 
                () => {},
                progress => WaitIcon.Progress(progress))
            );
    }

    /// <summary>
    /// Ends a consume operation whether it succeeded or not. A failure only adds a popup; in both
    /// cases the wait icon stops, purchases are unblocked and the queue moves on.
    /// </summary>
    private static void OnProductConsumed( BillingResult result ) {
        Debug.Log("NativePluginBilling - OnProductConsumed : " + result.response + " / " + result.message);

        if (result.isSuccess) {
            // Success
        } else {
            // Error
            new PopupMessage.Builder()
                    .setText( "Product Cousume Failed" )
                    .addButton( PopupButton.typeOk, delegate(PopupMessage x) { x.close(); }
            ).open();
        }
        WaitIcon.Stop();
        NativePluginBilling.MyPurchasing = false;
        NativePluginBilling.nextOperation();
    }

    void Awake() {
        Debug.Log ("NativePluginBilling");
        if (NativePluginBilling.MyInstance != null) {
            Destroy(gameObject);
            return;
        }
        // The static callbacks are subscribed only by the first instance, since a duplicate is
        // destroyed above before it reaches this point.
        NativePluginBilling.MyInited = false;
        DontDestroyOnLoad( this.gameObject );
        NativePluginBilling.MyInstance = this;

        //event
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        //start service
        NativePluginBilling.AndroidInAppPurchaseManager_queued_LoadStore();
    }

    /// <summary>
    /// These wrappers put each plugin call into the queue; the queued delegate captures SKU, so it
    /// runs with the right product even when it starts later.
    /// </summary>
    private static void AndroidInAppPurchaseManager_queued_LoadStore() {
        NativePluginBilling.addOperation( delegate() {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.LoadStore();
        });
    }

    private static void AndroidInAppPurchaseManager_queued_Purchase( string SKU ) {
        NativePluginBilling.addOperation( delegate() {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.Purchase(SKU);
        });
    }

    private static void AndroidInAppPurchaseManager_queued_Consume( string SKU ) {
        NativePluginBilling.addOperation( delegate() {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.Consume(SKU);
        });
    }
}
