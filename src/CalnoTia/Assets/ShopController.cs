/*
 * Keeps the player's currency balance in PlayerPrefsX and in the on-screen counters, sells item
 * packs, experience boosts and creative mode for that currency, and talks to the Android activity.
 * Calls to Java go through UnityPlayer.currentActivity. Results come back through the public
 * string-argument methods, which update the static GG fields or add to the balance. The static
 * GGInt value decides whether WatchAd goes through the Android flow or pays out at once, and
 * whether ShopUI hides a pack. Most item purchases deduct money only after PlayerInventory.AddItem
 * reports that there is room.
 */
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.Android;
using PROJECT.General;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class ShopController : MonoBehaviour
{
    public Text[] moneyCounters;
    public PROJECT.Scripts.Interactions PlayerInventory;
    public Animator shopAnimator;
    public Animator popupCreativeMode;

    public int moneyPerVideo = 25;
    /// <summary>
    /// Assigned in Awake1, so it points at the most recently awakened ShopController.
    /// </summary>
    public static ShopController Instance;

    [FMODUnity.EventRef]
    public string FMODEvent_buy;

    int _money;
    /// <summary>
    /// Each assignment, including += and -=, saves the value under "money" and rewrites every
    /// counter, so a purchase is persisted as soon as it is charged.
    /// </summary>
    public int money
    {
        get
        {
            return _money;
        }
        set
        {
            PlayerPrefsX.SetInt("money", value);

            _money = value;



            foreach (Text moneyCounter in moneyCounters)
                moneyCounter.text = value.ToString();
        }
    }
    /// <summary>
    /// Awake1 runs first so that Instance and the static GG defaults are set before the saved
    /// balance is loaded and shown on the counters.
    /// </summary>
    void Awake()
    {
        Awake1();
        FMODUnity.RuntimeManager.CreateInstance(FMODEvent_buy);
        money = PlayerPrefsX.GetInt("money", 0);

        IAPButton.IAPButtonStoreManager.Instance.HasProductInCatalog("watter_pack");
    }

    /// <summary>
    /// Stored by androidGGinit(Action) and invoked only from GGSuccess, and only while GGIsReward
    /// is true.
    /// </summary>
    public System.Action<bool> isGG;
    public static string GGIsSuccess;
    public static string GGInt;
    public static bool GGIsReward;
    public static bool isFrist;
    /// <summary>
    /// Resets the static GG state to its defaults on every Awake: GGInt "0", GGIsSuccess "no",
    /// GGIsReward false.
    /// </summary>
    void Awake1()
    {
        Instance = this;
        GGInt = "0";
        GGIsSuccess = "no";
        GGIsReward = false;
        isFrist = true;
        Debug.Log("挂载脚本" + this.gameObject.name);

        androidAllgetInt();
    }

   public void androidAllgetInt(){
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("AllgetInt");
    }
   
    /// <summary>
    /// Asks the activity to run GGinit after storing the callback, which GGSuccess may invoke
    /// later.
    /// </summary>
    public void androidGGinit(System.Action<bool> iscall)
    {
         isGG = iscall;
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("GGinit");
    }
    /// <summary>
    /// Records msg in GGIsSuccess. It calls isGG(true) only when a rewarding flow such as SpinADS3
    /// has set GGIsReward; the parameterless androidGGinit clears that flag, so its completions are
    /// only logged.
    /// </summary>
    public void GGSuccess(string msg)
    {
        Debug.Log("点击安装成功" + msg);
        GGIsSuccess = msg;
        if (GGIsReward)
        {
            isGG(true);
        }
        else
        {
            Debug.Log("插屏不奖励");
        }
    }

    public void JifeiIDSuccess(string msg)
    {
        Debug.Log("计费取值" + msg);
    }
    public void CeshiIDSuccess(string msg)
    {
        Debug.Log("测试取值" + msg);
    }

    /// <summary>
    /// GGInt takes msg, but androidGGQZ("100") then sets it back to "0" whenever the activity's
    /// isqz returns true. For example, msg "3" followed by isqz true leaves GGInt at "0".
    /// </summary>
    public void AdsIDPaySuccess(string msg)
    {
        Debug.Log("广告取值" + msg);
        ShopController.GGInt = msg;
        Debug.Log("广告实际取值" + ShopController.GGInt);
        androidGGQZ("100");
    }
    
    public void androidGGQZ(string id)
    {
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
       bool b=activity1.Call<bool>("isqz", id);
       if(b==true){
           ShopController.GGInt = "0";
        Debug.Log("判断取值");
       }else{
            Debug.Log("默认取值");
       }
    }
    public void GGClose(string msg)
    {
        Debug.Log("点击关闭成功" + msg);
    }

    /// <summary>
    /// Called with a string argument, as the other activity callbacks are; msg is only logged.
    /// </summary>
    public void ChangeToPortrait(string msg)
    {
        Debug.Log("yemian" + msg);
        Screen.orientation= ScreenOrientation.Portrait;
    }
    public void ChangeToLandscape(string msg)
    {
        Debug.Log("yemian" + msg);
        Screen.orientation= ScreenOrientation.LandscapeLeft;
    }

 
    /// <summary>
    /// Maps four product strings to fixed amounts: pearl_1 adds 100, pearl_2 300, pearl_3 480,
    /// pearl_4 1200. Any other string adds nothing.
    /// </summary>
    public void PaySuccess(string msg){
         Debug.Log("支付成功"+msg);
         if(msg=="pearl_1"){
            money+=100;
        }
        if(msg=="pearl_2"){
            money+=300;
        }
        if(msg=="pearl_3"){
            money+=480;
        }
        if(msg=="pearl_4"){
             money+=1200;
        }
    }
     /// <summary>
     /// Applies the same amount table as PaySuccess, so the two tables must be changed together.
     /// </summary>
     public void CheckPaySuccess(string msg){
         Debug.Log("漏单成功"+msg);
          if(msg=="pearl_1"){
            money+=100;
        }
        if(msg=="pearl_2"){
            money+=300;
        }
        if(msg=="pearl_3"){
            money+=480;
        }
        if(msg=="pearl_4"){
             money+=1200;
        }
    }
    

    /// <summary>
    /// Starts the activity's initOrderQueryAward as soon as the shop is running.
    /// </summary>
    void Start()
    {
        androidQueryAward();
    }
     // 漏单接口调用
    public void androidQueryAward(){
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("initOrderQueryAward");
    }


    /// <summary>
    /// ShopUI runs every frame, so the GameObject.Find call and the child scan repeat each frame.
    /// </summary>
    void Update()
    {
        ShopUI();
    }

    /// <summary>
    /// GetComponentsInChildren also returns the root itself, so index 0 is "PearlPack (1)". Only
    /// active objects are included. Any Text reading exactly "5" becomes "10". Unless GGInt is "2"
    /// or "3", every transform named "PearlPack (1)" is scaled to zero. Nothing here restores that
    /// scale later.
    /// </summary>
    public void ShopUI(){
        GameObject pearlPack = GameObject.Find("PearlPack (1)");
        if (pearlPack != null)
        {
            Transform[] children = pearlPack.transform.GetComponentsInChildren<Transform>();
            for (System.Int32 i = 0; i < children.Length; i++)
            {
                Debug.Log("Find查找" + children[i].name + i);
                if (children[i].GetComponent<Text>() != null)
                {
                    Debug.Log("文本" + children[i].GetComponent<Text>().text);
                    if (children[i].GetComponent<Text>().text == "5")
                    {
                        children[i].GetComponent<Text>().text = "10";
                    }
                }

                if (ShopController.GGInt != "2" && ShopController.GGInt != "3")
                {
                    if (children[i].name == "PearlPack (1)")
                    {
                        children[i].localScale = Vector3.zero;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Entry point for the watch button; SpinADS3 decides the path.
    /// </summary>
    public void WatchAd() => SpinADS3();
    void Addcoins()
    {
        money += 10;
    }
    /// <summary>
    /// With GGInt "2" or "3", the 10 coins wait for GGSuccess to invoke the registered callback
    /// with true. That callback then clears GGIsReward and shows Toast1. Any other GGInt pays the
    /// 10 coins at once.
    /// </summary>
    private void SpinADS3()
    {
        if (ShopController.GGInt == "2" || ShopController.GGInt == "3")
        {
            ShopController.GGIsReward = true;
            Debug.Log("点击成功2");
            androidToast2();
            ShopController.Instance.androidGGinit((bool callback) =>

           {
               Debug.Log("点击成功1");
               // Both operands test the same bool, so this is simply callback.
               if (callback && callback == true)
               {
                   Addcoins();

                   Debug.Log("点击成功");
                   ShopController.GGIsReward = false;
                          androidToast1();
               }


           }

           );
        }
        else
        {
            Addcoins();
        }
    }
     public void androidToast2()
    {
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("Toast2");
    }
    public void androidToast1()
    {
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("Toast1");
    }
    /// <summary>
    /// Same body as the callback registered in SpinADS3.
    /// </summary>
    private void OnRewardedAdResult(bool callback)
    {
               Debug.Log("点击成功1");
               if (callback && callback==true)
               {
                   Addcoins();

                   Debug.Log("点击成功");
                   ShopController.GGIsReward = false;
                          androidToast1();
               }
    }



    /// <summary>
    /// Adds the product definition's payout quantity, truncated to int, so 2.9 adds 2.
    /// </summary>
    public void OnBoughtPack(Product product)
    {
        money += (int)(product.definition.payout.quantity);
    }

    public void OnCreativeModeUnlock()
    {
        PlayerPrefsX.SetBool("creativeMode", true);
    }
    /// <summary>
    /// Reads the flag written by OnCreativeModeUnlock; it is false until that has run.
    /// </summary>
    public static bool IsCreativeModeUnlocked()
    { 
        return PlayerPrefsX.GetBool("creativeMode", false);
    }

    /// <summary>
    /// Only "random_pack" does anything. It costs 125, and Random.Range(0, 6) picks index 0–5 of
    /// itemIds. For example, index 3 parses to item 10 and adds 50 of it. The money is deducted
    /// only if AddItem returns true.
    /// </summary>
    public void BuyRandomPack(string productId)
    {
        Debug.Log(productId);
        int price = 0;
        int index = 1;
        string[] itemIds ={ "1", "2","4","10","16","18" };

        if (productId == "random_pack")
        {
            price = 125;
            index =  UnityEngine.Random.Range(0, 6);
            Debug.Log("随机数"+index);
            if (money < price)
            {
                Debug.Log("随机珍珠不足！！！");
                return;
            }
            else
            {
             

            if (PlayerInventory.AddItem(int.Parse(itemIds[index]), 50))
            {
                money -= price;
                Debug.Log("随机购买成功！！！");
            }
            else
            {
                Debug.Log("随机背包已满！！！");
            }
            }
        }
        
    }
    /// <summary>
    /// The price is the product's first Currency payout. Random.Range(1, Count) excludes payout
    /// index 0, so with four payouts only 1, 2 or 3 can be drawn. The buy sound plays before the
    /// inventory check.
    /// </summary>
    public void BuyRandomPack1(string productId)
    {
        Debug.Log(productId);
        Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(productId);

        int productPrice = GetPrice(product);
        if (money < productPrice) return;

        FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_buy);
        int payoutIndex= UnityEngine.Random.Range(1, product.definition.payouts.Count());
        var payout = product.definition.payouts.ToArray()[payoutIndex];

        bool hasSpace = PlayerInventory.AddItem(Convert.ToInt32(payout.subtype), (int)payout.quantity);

        if (hasSpace) money -= productPrice;
    }

    /// <summary>
    /// Each product id is an independent branch. The prices repeat GetPrice(string), so both places
    /// must change together. Items added: watter_pack 35×10, fish_pack 16×10, build_pack 1×20 then
    /// 3×5, 10×20, 6×5, inventory_pack 19×1 then 13×1, 12×1, wood_pack 1×50, straw_pack 4×100,
    /// metal_pack 2×50.
    /// </summary>
    public void BuyItem(string productId)
    {
        Debug.Log(productId);
        int price = 0;
        if (productId == "watter_pack")
        {
            price = 50;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {
            if (PlayerInventory.AddItem(35, 10))
            {
                money -= price;
                Debug.Log("购买成功！！！");
            }
            else
            {
                Debug.Log("背包已满！！！");
            }
            }
            
        }
        if (productId == "fish_pack")
        {
            price = 50;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {

            if (PlayerInventory.AddItem(16, 10))
            {
                money -= price;
                Debug.Log("购买成功！！！");
            }
            else
            {
                Debug.Log("背包已满！！！");
            }
            }
            
        }
        if (productId == "build_pack")
        {
            price = 250;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {

                // For bundles, the charge follows the first item alone. The && chain stops at the
                // first AddItem that returns false, so later items are skipped while earlier ones
                // stay in the inventory.
                bool hasSpace =
                    PlayerInventory.AddItem(1, 20);

                if (hasSpace)
                {
                    money -= price;
                    if (PlayerInventory.AddItem(3, 5) && PlayerInventory.AddItem(10, 20) && PlayerInventory.AddItem(6, 5))
                    {
                        Debug.Log("购买成功！！！");
                    }
                    else
                    {
                        Debug.Log("背包已满,部分购买成功商品已被丢弃！！！");
                    }
                }
                else
                {
                    Debug.Log("背包已满！！！");
                }
            }
        }
        if (productId == "inventory_pack")
        {
            price = 250;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {
               

                bool hasSpace =
                    PlayerInventory.AddItem(19, 1);

                    if (hasSpace)
                {
                    money -= price;
                    if (PlayerInventory.AddItem(13, 1) && PlayerInventory.AddItem(12, 1))
                    {
                        Debug.Log("购买成功！！！");
                    }
                    else
                    {
                        Debug.Log("背包已满,部分购买成功商品已被丢弃！！！");
                    }
                }
                else
                {
                    Debug.Log("背包已满！！！");
                }
            }
        }
        if (productId == "wood_pack")
        {
            price = 250;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {
               
            if (PlayerInventory.AddItem(1, 50))
            {
                money -= price;
                Debug.Log("购买成功！！！");
            }
            else
            {
                Debug.Log("背包已满！！！");
            }
            }
            
        }
        if (productId == "straw_pack")
        {
            price = 200;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {

                if (PlayerInventory.AddItem(4, 100))
                {
                    money -= price;
                    Debug.Log("购买成功！！！");
                }
                else
                {
                    Debug.Log("背包已满！！！");
                }
            }
            
        }
        if (productId == "metal_pack")
        {
            price = 300;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {

                if (PlayerInventory.AddItem(2, 50))
                {
                    money -= price;
                    Debug.Log("购买成功！！！");
                }
                else
                {
                    Debug.Log("背包已满！！！");
                }
            }
        }

    }
    /// <summary>
    /// Charges a fixed 40 whatever the product is, and adds each Item payout until one does not
    /// fit. It charges only when all of them fit, but the items added before the failing one stay.
    /// </summary>
    public void BuyItem1(string productId)
    {
        Debug.Log(productId);
        Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(productId);

        int productPrice = 40;
        if (money < productPrice) return;
      

        FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_buy);

        bool hasSpace = true;

        foreach (var payout in product.definition.payouts)
            if (payout.type == PayoutType.Item)
                if (!PlayerInventory.AddItem(Convert.ToInt32(payout.subtype), (int)payout.quantity))
                {
                    hasSpace = false;
                    break;
                }
        if (hasSpace) money -= productPrice;
    }
    /// <summary>
    /// Returns 0 for any id not listed. The constants match those hard-coded in BuyItem,
    /// BuyRandomPack and BuyExpBoost.
    /// </summary>
    public int GetPrice(string productId)
    {
        int price = 0;
        if (productId == "watter_pack")
        {
            price = 50;
        }
        if (productId == "fish_pack")
        {
            price = 50;
        }
        if (productId == "build_pack")
        {
            price = 250;
        }
        if (productId == "inventory_pack")
        {
            price = 250;
        }
        if (productId == "wood_pack")
        {
            price = 250;
        }
        if (productId == "straw_pack")
        {
            price = 200;
        }
        if (productId == "metal_pack")
        {
            price = 300;
        }
        if (productId == "random_pack")
        {
            price = 125;
        }
        if (productId == "exp_boost_2")
        {
            price = 125;
        }
        if (productId == "exp_boost_5")
        {
            price = 250;
        }
        return price;
    }
    /// <summary>
    /// Returns 0 when the store manager or the product is missing; otherwise it returns the
    /// product's Currency payout.
    /// </summary>
    public int GetPrice1(string productId)
    {
        if (IAPButton.IAPButtonStoreManager.Instance == null) return 0;
        Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(productId);

        return product==null? 0: GetPrice(product);
    }
    /// <summary>
    /// Returns the first Currency payout's quantity, truncated to int, or 0 when the product has
    /// none.
    /// </summary>
    public int GetPrice(Product product)
    {
        foreach (var payout in product.definition.payouts)
            if (payout.type == PayoutType.Currency)
                return (int)payout.quantity;
        return 0;
    }
    /// <summary>
    /// Both boosts last 86400 seconds, one day. exp_boost_2 costs 125 for a multiplier of 2, and
    /// exp_boost_5 costs 250 for 5. The balance is charged before the boost is applied.
    /// </summary>
    public void BuyExpBoost(string productId)
    {
        Debug.Log(productId);
        int price = 0;
        if (productId == "exp_boost_2")
        {
            price = 125;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {
                money -= price;
                SetExpirienceMultiplayer(2, 86400);

                Debug.Log("购买成功！！！");
            }
        }
        if (productId == "exp_boost_5")
        {
            price = 250;
            if (money < price)
            {
                Debug.Log("珍珠不足！！！");
                return;
            }
            else
            {
                money -= price;
                SetExpirienceMultiplayer(5, 86400);
                Debug.Log("购买成功！！！");
            }
        }
    }
    /// <summary>
    /// Takes the multiplier from the payout quantity and the duration in seconds from the payout
    /// subtype. Convert.ToInt32 throws if the subtype is not numeric.
    /// </summary>
    public void BuyExpBoost1(string productId)
    {
        Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(productId);

        int price = GetPrice(product);
        if (money < price) return;
        money -= price;

        FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_buy);

        SetExpirienceMultiplayer((int)product.definition.payout.quantity, Convert.ToInt32(product.definition.payout.subtype));
    }

    string keyExpBoostExpired = "expBoostExpired";
    string keyExpBoostK = "expBoostK";

    /// <summary>
    /// New time is added to whichever is later, the saved expiry or now, so purchases stack. With
    /// expiry at now+100, buying 86400 gives now+86500. The new k replaces the old one for the
    /// whole remaining time.
    /// </summary>
    public void SetExpirienceMultiplayer(int k, int seconds)
    {
        int currentValue = Mathf.Max(PlayerPrefsX.GetInt(keyExpBoostExpired, 0), GetCurrentTimestamp());
        PlayerPrefsX.SetInt(keyExpBoostExpired, (currentValue + seconds));
        PlayerPrefsX.SetInt(keyExpBoostK, k);

        expK = k;
    }

    /// <summary>
    /// 0 means not loaded yet; GetExpirienceMultiplayer fills it lazily.
    /// </summary>
    int expK;

    /// <summary>
    /// Compares the saved expiry with the clock only while expK is 0. After that first call, or
    /// after SetExpirienceMultiplayer, the cached value is returned as it is.
    /// </summary>
    public int GetExpirienceMultiplayer()
    {
        if (expK == 0)
        {
            expK = 1;
            if (PlayerPrefsX.GetInt(keyExpBoostExpired, 0) > GetCurrentTimestamp())
                expK = PlayerPrefsX.GetInt(keyExpBoostK, 1);
        }
        return expK;
    }

    /// <summary>
    /// Whole seconds elapsed since the Unix epoch in UTC, truncated to int.
    /// </summary>
    int GetCurrentTimestamp()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        int timestamp = (int)(DateTime.UtcNow - epochStart).TotalSeconds;

        return timestamp;
    }


      /// <summary>
      /// Clearing GGIsReward first means a later GGSuccess only logs instead of invoking isGG.
      /// </summary>
      public void androidGGinit()
    {
        ShopController.GGIsReward = false;
        AndroidJavaClass unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
        activity1.Call("GGinit");
    }

    /// <summary>
    /// Calls androidGGinit only when the PlayerPrefs string "isCau" is "g", "wG", "a" or "wA" and
    /// GGInt is also "3".
    /// </summary>
    public void unlockGG()
   {   if( PlayerPrefs.GetString("isCau")=="g" || PlayerPrefs.GetString("isCau")=="wG" || PlayerPrefs.GetString("isCau")=="a" ||  PlayerPrefs.GetString("isCau")=="wA"){
       Debug.Log("此处解锁界面广告"); 
        if (ShopController.GGInt == "3")
        {
            androidGGinit();
        }
       }
   }

    /// <summary>
    /// Once creative mode is unlocked it goes straight to the scene switch; otherwise the popup is
    /// shown.
    /// </summary>
    public void ShowPopupUnlockCreativeMode()
    {
        Debug.Log("点击");
        if (ShopController.IsCreativeModeUnlocked())
        {
            Debug.Log("进入创造模式？");
            UnlockCreativeMode();
        }
        else
        {
            unlockGG();
            popupCreativeMode.SetTrigger("Show");
        }
    }
    

    /// <summary>
    /// An already unlocked mode switches scene without charging. Otherwise it costs 400: a short
    /// balance shows the shop, and a sufficient one is charged, with the flag saved before
    /// SwitchScene.
    /// </summary>
    public void UnlockCreativeMode()
    {
        if (ShopController.IsCreativeModeUnlocked())
        {
            SaveLoadManager.Instance.SwitchScene();

            return;
        }
        int price = 400;

        if (money < price)
            shopAnimator.SetTrigger("Show");
        else
        {
            money -= price;
            
            FMODUnity.RuntimeManager.PlayOneShot(FMODEvent_buy);

            OnCreativeModeUnlock();
            SaveLoadManager.Instance.SwitchScene();
        }
    }

    /// <summary>
    /// Credits exactly the 400 that UnlockCreativeMode charges.
    /// </summary>
    void AddCreativeModePrice()
    {
          money += 400;
    }
}
