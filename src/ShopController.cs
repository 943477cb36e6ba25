/*
 * Runs a shop screen where the player spends two balances: player money, labelled DNA, and spec
 * money, labelled LVL. Money buys kit items and body forms, spec money buys stat improvements, and
 * an exchange panel converts one into the other. Each buy call opens either a confirmation panel
 * or a no-money panel, and records the pending action in the PlayerPrefs keys Shop_BuyId and
 * Shop_BuyType. confirmMenuAccept later reads those keys, applies the purchase or starts a
 * rewarded video, saves and refreshes the UI. The statusMenuKit array holds the item index being
 * browsed for each kit; the switch, change, buy and preview methods all share it, and
 * OnShopMenuShow seeds it from the equipped kit.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShopController : MonoBehaviour
{
   /// <summary>
   /// Confirmation panel. The showConfirm* methods activate it and fill it in; confirmMenuCancel
   /// and showNoMoneyMenu hide it.
   /// </summary>
   public GameObject subConfirmMenuBuy;
   public Text subConfirmHeader, subConfirmText, subConfirmCost;
   public Image subConfirmImage;
   /// <summary>
   /// Index 0 is shown for purchases paid with player money (kits, forms) and index 1 for
   /// improvements paid with spec money.
   /// </summary>
   public Sprite[] subConfirmCoins;

   [Space(5)]
   public Text txtNoMoneyNeed;
   public Image imgNoMoneyImg;

   /// <summary>
   /// Reward that adsRewardMoney grants, set by showNoMoneyMenu. In the DNA branch it is clamped to
   /// at least 150, so it never equals the LVL values: 1 (grant one level) or -1 (LVL video still
   /// on cooldown).
   /// </summary>
   private int rewardForAds;
   /// <summary>
   /// coinType of the last no-money panel shown: 0 for the DNA reward, 1 for the LVL reward.
   /// confirmMenuAccept checks it together with rewardForAds.
   /// </summary>
   private int rewardForAdsType;

   [Space(10)]
   public Text txtPlayerLevel;
   /// <summary>
   /// Every label in this array gets the same balance text, so one balance can appear on several
   /// panels at once.
   /// </summary>
   public Text[] txtPlayerMoney;
   public Text[] txtPlayerSpecMoney;

   [Space(10)]
   public Text txtImproDamage;
   public Text txtImproHealth;
   public Text txtImproSpeed;

   [Space(10)]
   public Image imgButDamage;
   public Image imgButHealth;
   public Image imgButSpeed;

   [Space(5)]
   public Sprite sprButActivePlus;
   public Sprite sprButInActivePlus;

   [Header("Exchange element")]

   public GameObject subMenuExchange;
   public GameObject subMenuNoMoney;
   public GameObject objExchLeftInActive;
   public GameObject objExchRightInActive;
   public Text txtExchLVLToDNACount;
   public Text txtExchDNAToLVLCount;
   public Text txtExchCosts;
   public Image imgExchCostsIcon;
   /// <summary>
   /// Index 0 is the spec-money icon and index 1 the money icon. updateExchMenuContent picks
   /// Exchange_Type - 1, and showNoMoneyMenu maps coinType 0 to 1 and coinType 1 to 0.
   /// </summary>
   public Sprite[] sprExchCostsIcon;

   [Header("Kit component")]
   public Image[] imgKitItem;
   public GameObject[] objKitLock;
   /// <summary>
   /// Indexed by the int value of eBackgroundView, so the sprite order must follow the enum order
   /// First, FirstAndSecond, FirstAndThird, All.
   /// </summary>
   public Sprite[] sprBackground;
   public Image imgBackground;

   /// <summary>
   /// updateKitPreview indexes this by zero-based body type 0 to 2.
   /// </summary>
   public ShopTab[] Tabs;
   /// <summary>
   /// Zero-based index of the item being browsed in each kit, at slot kitID - 1. OnShopMenuShow
   /// fills the slots from the one-based pKitBodyType, pKitBodyView, pKitSubstr and pKitCore
   /// values.
   /// </summary>
   private int[] statusMenuKit = new int[4];

   [Serializable]
   public enum eBackgroundView
   {
      First,
      FirstAndSecond,
      FirstAndThird,
      All
   }

   public int getRewardForAdsType()
   {
      return this.rewardForAdsType;
   }

   /// <summary>
   /// Clears any pending purchase id and type left in PlayerPrefs, so confirmMenuAccept cannot act
   /// on an earlier session's choice. It then hides every sub-panel and builds the previews and
   /// labels through OnShopMenuShow.
   /// </summary>
   void Start ()
   {
      PlayerPrefs.DeleteKey("Shop_BuyId");
      PlayerPrefs.DeleteKey("Shop_BuyType");
      this.subConfirmMenuBuy.SetActive(false);
      OnShopMenuShow();
      this.subMenuExchange.SetActive(false);
      this.subMenuNoMoney.SetActive(false);
      MenuInterfaceController.Link.subMenuPurchase.SetActive(false);
   }

   /// <summary>
   /// Rewrites the level, balance and improvement labels. It then sets each plus button to the
   /// inactive sprite when spec money is below that improvement's cost, and to the active sprite
   /// otherwise; the buttons themselves stay visible.
   /// </summary>
   public void updateInterfaceElement()
   {
      txtPlayerLevel.text = (""+GameLogic.LinkOnObj.plController.getPlayerLevel());

      for (int i=0; i<txtPlayerMoney.Length; i++)
      {
         txtPlayerMoney[i].text = ("" + GameLogic.LinkOnObj.plController.getPlayerMoney());
      }

      for (int i=0; i<txtPlayerSpecMoney.Length; i++)
      {
         txtPlayerSpecMoney[i].text = ("" + GameLogic.LinkOnObj.plController.getPlayerSpecMoney());
      }

      // Stored improvement levels start at 0, so the label shows the stored value plus one: a
      // stored 2 displays as 3.
      txtImproDamage.text = ("" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_DAMAGE)+1));
      txtImproHealth.text = ("" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_HEALTH)+1));
      txtImproSpeed.text = ("" + (GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_SPEED) + 1));

      imgButDamage.gameObject.SetActive(true);
      imgButHealth.gameObject.SetActive(true);
      imgButSpeed.gameObject.SetActive(true);

      if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < this.getCostImpro(GameLogic.IMPROVE_DAMAGE))
      {
         imgButDamage.sprite = this.sprButInActivePlus;
      }
      else
      {
         imgButDamage.sprite = this.sprButActivePlus;
      }

      if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < this.getCostImpro(GameLogic.IMPROVE_HEALTH))
      {
         imgButHealth.sprite = this.sprButInActivePlus;
      }
      else
      {
         imgButHealth.sprite = this.sprButActivePlus;
      }

      if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < this.getCostImpro(GameLogic.IMPROVE_SPEED))
      {
         imgButSpeed.sprite = this.sprButInActivePlus;
      }
      else
      {
         imgButSpeed.sprite = this.sprButActivePlus;
      }
      // The skin is refreshed only while getGameStatus differs from INTERFACE_GAME; the nickname
      // is refreshed in every case.
      if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME)
      {
         GameLogic.LinkOnObj.plController.updatePlayerSkin();
      }
      GameLogic.LinkOnObj.plController.updateNickName();
   }

   /// <summary>
   /// showConfirmMenu returns true only after checking affordability and opening the panel, so buy
   /// type 1 and the id are stored only for a purchase the player can pay for. Otherwise the
   /// no-money panel opens in LVL mode (coinType 1).
   /// </summary>
   public void buyImpro(int improID)
   {
      if (this.showConfirmMenu(improID))
      {
         PlayerPrefs.SetInt("Shop_BuyId", improID);
         PlayerPrefs.SetInt("Shop_BuyType", 1);
      } else
      {
         // Type 3 makes the next confirmMenuAccept treat the accept button as a watch-video
         // request. Shop_BuyId is left untouched here.
         PlayerPrefs.SetInt("Shop_BuyType", 3);
         this.showNoMoneyMenu(this.getCostImpro(improID), 1);
      }
   }

   /// <summary>
   /// The cost and affordability depend on the index currently browsed for this kit in
   /// statusMenuKit. A shortfall opens the no-money panel in DNA mode (coinType 0).
   /// </summary>
   public void buyKit(int kitID)
   {
      if (this.showConfirmWeaponMenu(kitID))
      {
         PlayerPrefs.SetInt("Shop_BuyId", kitID);
         PlayerPrefs.SetInt("Shop_BuyType", 2);
      } else
      {
         PlayerPrefs.SetInt("Shop_BuyType", 3);
         this.showNoMoneyMenu(this.getCostKit(kitID, this.statusMenuKit[kitID - 1]), 0);
      }
   }

   /// <summary>
   /// Stores buy type 4 for a body form when it is affordable; otherwise it opens the DNA no-money
   /// panel with that form's price.
   /// </summary>
   public void buyFormType(int typeID)
   {
      if (this.showConfirmBodyTypeMenu(typeID))
      {
         PlayerPrefs.SetInt("Shop_BuyId", typeID);
         PlayerPrefs.SetInt("Shop_BuyType", 4);
      } else
      {
         PlayerPrefs.SetInt("Shop_BuyType", 3);
         this.showNoMoneyMenu(this.getCostForm(typeID), 0);
      }
   }

   /// <summary>
   /// Closes the confirmation panel, opens the no-money panel and works out the video reward for
   /// the chosen currency. The panel's icon and needed-amount label follow coinType.
   /// </summary>
   private void showNoMoneyMenu(int needMoney, int coinType)
   {
      this.subConfirmMenuBuy.SetActive(false);
      this.subMenuNoMoney.SetActive(true);
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
      // Whole seconds since the Unix epoch (UTC), truncated to int. It is compared with the
      // timestamps adsRewardMoney stores.
      int unixTime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
      this.rewardForAdsType = coinType;
      if (coinType == 0)
      {
         // The cooldown is adsRewardLimitTime minutes after the last DNA video. Once it has
         // passed, the full reward is offered and the per-window counter is cleared. Example: the
         // cooldown expires, so the reward is max and the count becomes 1. The player watches, and
         // the next panel inside the window offers 500 (count 2). Every later panel in that window
         // offers 150.
         if (PlayerPrefs.GetInt("Ads_LimitUnixTime") + All_Variables.adsRewardLimitTime*60 <= unixTime)
         {
            rewardForAds = All_Variables.maxRewardForAds;
            PlayerPrefs.DeleteKey("Ads_LimitCount");
         } else
         {
            if (PlayerPrefs.GetInt("Ads_LimitCount") <= 1)
            {
               rewardForAds = 500;
            }
            else
            {
               rewardForAds = 150;
            }
         }
         // The counter grows each time the panel opens in DNA mode, whether or not a video is
         // watched.
         PlayerPrefs.SetInt("Ads_LimitCount", PlayerPrefs.GetInt("Ads_LimitCount")+1);
         // The upper clamp runs first and the lower clamp second, so if maxRewardForAds is below
         // 150 the result is still 150.
         if (rewardForAds > All_Variables.maxRewardForAds)
         {
            rewardForAds = All_Variables.maxRewardForAds;
         }
         if (rewardForAds < 150)
         {
            rewardForAds = 150;
         }
         ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(GET <color=#009000>" + rewardForAds + "</color> DNA)</size>");
         ShopInterfaceController.Link.setButPurchaseText("Purchase\n<size=15>(GET <color=#009000>5000+</color> DNA)</size>");
      }
      else
      {
         ShopInterfaceController.Link.setButPurchaseText("Purchase\n<size=15>(GET <color=#009000>5+</color> LVL)</size>");
         // The LVL video grants one level after its own cooldown, tracked by Ads_LimitUnixTimeLVL.
         // While the cooldown runs, rewardForAds is -1 and the button shows the minutes left.
         if (PlayerPrefs.GetInt("Ads_LimitUnixTimeLVL") + All_Variables.adsRewardLimitTime*60 <= unixTime)
         {
            rewardForAds = 1;
            ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(GET <color=#009000>" + rewardForAds + "</color> LVL)</size>");
         } else
         {
            rewardForAds = -1;
            // Remaining seconds are divided by 60 with integer division, so 119 seconds left shows
            // as 1 min.
            ShopInterfaceController.Link.setButWatchVideoText("Watch video\n<size=15>(not available <color=#009000>" + ((PlayerPrefs.GetInt("Ads_LimitUnixTimeLVL") + All_Variables.adsRewardLimitTime * 60) - GameLogic.LinkOnObj.getUnixTime())/60 + "</color> min)</size>");
         }
      }

      this.txtNoMoneyNeed.text = ("" + needMoney);
      this.imgNoMoneyImg.sprite = this.sprExchCostsIcon[coinType == 0 ? 1 : 0];
   }

   /// <summary>
   /// Returns false and leaves the UI untouched when spec money is below the cost. An improID that
   /// matches none of the three constants keeps the previous prompt text.
   /// </summary>
   public bool showConfirmMenu(int improID)
   {
      if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() < this.getCostImpro(improID))
         return false;

      this.subConfirmMenuBuy.SetActive(true);
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
      subConfirmHeader.text = "Cost of improvement:";
      if (improID == GameLogic.IMPROVE_DAMAGE)
      {
         subConfirmText.text = "Do you really want to improve your <color=#64B821FF>damage</color>?";
      }
      else
      {
         if (improID == GameLogic.IMPROVE_SPEED)
         {
            subConfirmText.text = "Do you really want to improve your <color=#64B821FF>speed</color>?";
         } else
         {
            if (improID == GameLogic.IMPROVE_HEALTH)
            {
               subConfirmText.text = "Do you really want to improve your max <color=#64B821FF>health</color>?";
            }
         }
      }
      this.subConfirmImage.sprite = this.subConfirmCoins[1];
      subConfirmCost.text = ("" + this.getCostImpro(improID));
      this.subConfirmImage.gameObject.SetActive(true);
      return true;
   }

   /// <summary>
   /// Every improvement id costs one unit of spec money.
   /// </summary>
   private int getCostImpro(int improID)
   {
      return 1;
   }

   /// <summary>
   /// The price is the base kit cost times the equipped one-based body type, plus 500 for each step
   /// of the browsed index above 1. Example: shopKitCost 1000, pKitBodyType 2 and index 3 give 2000
   /// + 1000 = 3000. Index 0 gives 2000 - 500 = 1500.
   /// </summary>
   private int getCostKit(int kitID, int kitType)
   {
      return All_Variables.shopKitCost*GameLogic.LinkOnObj.plController.pKitBodyType+(500 * (kitType-1));
   }

   /// <summary>
   /// The price grows linearly with the form index, so form 0 costs nothing.
   /// </summary>
   private int getCostForm(int formID)
   {
      return All_Variables.shopFormTypeCost*formID;
   }

   /// <summary>
   /// Applies the action recorded in Shop_BuyType: 1 improvement, 2 kit item, 4 body form, 3
   /// rewarded video. Completed purchases fall through to the shared tail, which plays the buy
   /// sound and drives the ad counters.
   /// </summary>
   public void confirmMenuAccept()
   {
      if (PlayerPrefs.GetInt("Shop_BuyType") == 1)
      {
         int improId = PlayerPrefs.GetInt("Shop_BuyId");
         // PlayerPrefs.GetInt returns 0 for a missing key, and confirmMenuCancel deletes
         // Shop_BuyId, so accepting after a cancel stops here without spending.
         if (improId <= 0)
            return;

         GameLogic.LinkOnObj.plController.setPlayerSpecMoney(GameLogic.LinkOnObj.plController.getPlayerSpecMoney()-this.getCostImpro(improId));
         GameLogic.LinkOnObj.plController.setPlayerImprove(improId, GameLogic.LinkOnObj.plController.getPlayerImprove(improId)+1);
         GameLogic.LinkOnObj.plController.savePlayerData();
      }
      else
      {
         if (PlayerPrefs.GetInt("Shop_BuyType") == 2)
         {
            int kitID = PlayerPrefs.GetInt("Shop_BuyId");
            // Body type whose ownership table is updated. It defaults to 0 when the key is
            // missing.
            int bodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
            if (kitID <= 0)
               return;

            if (kitID==GameLogic.KIT_BODY_TYPE)
            {
               // The item is marked as bought before changeKit runs. changeKit calls buyKit for
               // unowned items, so the reverse order would reopen the purchase prompt instead of
               // equipping the item.
               GameLogic.LinkOnObj.plController.pBoughtBodyType[this.statusMenuKit[kitID - 1]] = true;
            }
            else
            {
               if (kitID == GameLogic.KIT_BODY_VIEW)
               {
                  GameLogic.LinkOnObj.plController.pBoughtBodyView[bodyType, this.statusMenuKit[kitID - 1]] = true;
               }
               else
               {
                  if (kitID == GameLogic.KIT_SUBSTR)
                  {
                     GameLogic.LinkOnObj.plController.pBoughtSubstr[bodyType, this.statusMenuKit[kitID - 1]] = true;
                  }
                  else
                  {
                     if (kitID == GameLogic.KIT_CORE)
                     {
                        GameLogic.LinkOnObj.plController.pBoughtCore[bodyType, this.statusMenuKit[kitID - 1]] = true;
                     }
                  }
               }
            }
            // The cost is computed from the same browsed index as the ownership flag. changeKit
            // does not move statusMenuKit, so the price charged matches the one shown.
            GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney()-this.getCostKit(kitID, this.statusMenuKit[kitID-1]));
            this.changeKit(kitID);
            GameLogic.LinkOnObj.plController.savePlayerData();
            this.updateKitPreview(kitID);
         }
         else
         {
            if (PlayerPrefs.GetInt("Shop_BuyType") == 4)
            {
               int formID = PlayerPrefs.GetInt("Shop_BuyId");
               // Form 0 is a valid index, so only negative ids stop the purchase.
               if (formID < 0)
                  return;

               // Ownership is set before changeBodyTab, which equips only owned forms and
               // otherwise starts buyFormType again.
               GameLogic.LinkOnObj.plController.pBoughtBodyType[formID] = true;
               GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney()-this.getCostForm(formID));
               this.changeBodyTab(formID);
               GameLogic.LinkOnObj.plController.savePlayerData();
               this.updateKitPreview(formID);
            }
            else
            {
               if (PlayerPrefs.GetInt("Shop_BuyType") == 3)
               {
                  // Video request from the no-money panel. Every path in this branch returns
                  // before the purchase tail, so no buy sound plays and no ad counter moves.
                  int unixTime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;

                  // The LVL video is on cooldown. This returns without closing the no-money panel.
                  if (rewardForAdsType == 1 && rewardForAds == -1)
                     return;

                  // Compares the stored DNA timestamp directly with now. In the editor the reward
                  // is granted at once; on devices adsRewardMoney is handed to AdsManager as the
                  // rewarded-video callback.
                  if (PlayerPrefs.GetInt("Ads_LimitUnixTime") <= unixTime)
                  {
                     if (Application.isEditor)
                        adsRewardMoney();
                     else
                        AdsManager.Instance.ShowRewardedVideo(adsRewardMoney);
                  }
                  SoundManager.LinkOnObj.playButtonClick();
                  this.confirmMenuCancel();
                  return;
               }
            }
         }
      }
      // Reached after a completed purchase of type 1, 2 or 4, and also when Shop_BuyType holds
      // none of the four known values.
      this.confirmMenuCancel();
      SoundManager.LinkOnObj.playShopBuy();
      // Both counters grow once per pass. The recommendation panel opens when the second counter
      // is exactly 5, 10 or 15, provided the first is under 10 or Data_NoAds equals 315. Without
      // that Data_NoAds value, the tenth pass shows an interstitial and deletes the first counter,
      // so counting restarts at 1. The second counter is never reset in this method.
      PlayerPrefs.SetInt("Data_AdsBuyShowCount", PlayerPrefs.GetInt("Data_AdsBuyShowCount") + 1);
      PlayerPrefs.SetInt("Data_AdsBuyRecomGame", PlayerPrefs.GetInt("Data_AdsBuyRecomGame") + 1);
      if (PlayerPrefs.GetInt("Data_AdsBuyShowCount") < 10 || PlayerPrefs.GetInt("Data_NoAds") == 315)
      {
         if (PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 5 || PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 10 || PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 15)
         {
            MenuInterfaceController.Link.subRecommendationGame.SetActive(true);
            GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
         }
      }
      if (PlayerPrefs.GetInt("Data_NoAds")!=315 && PlayerPrefs.GetInt("Data_AdsBuyShowCount")>=10)
      {
         if (AdsManager.Instance != null)
         {
            AdsManager.Instance.ShowInterstitial();
         }
         PlayerPrefs.DeleteKey("Data_AdsBuyShowCount");
      }
   }

   /// <summary>
   /// Grants the reward prepared by showNoMoneyMenu and restarts the matching cooldown by storing
   /// the current Unix time. A value of 1 selects the LVL branch and -1 grants nothing; any other
   /// value is paid as DNA of at least 150.
   /// </summary>
   private void adsRewardMoney()
   {
      if (rewardForAds == -1)
         return;

      if (rewardForAds == 1)
      {
         AnalyticsController.Link.buttonClick("[LVL] Watched ADS");
         GameLogic.LinkOnObj.plController.addPlayerSpecMoney(rewardForAds);
         int unixTimeLVL = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
         PlayerPrefs.SetInt("Ads_LimitUnixTimeLVL", unixTimeLVL);
      }
      else
      {
         AnalyticsController.Link.buttonClick("[DNA] Watched ADS");
         if (rewardForAds < 150)
         {
            rewardForAds = 150;
         }
         GameLogic.LinkOnObj.plController.addPlayerMoney(rewardForAds);
         int unixTime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
         PlayerPrefs.SetInt("Ads_LimitUnixTime", unixTime);
      }
   }

   /// <summary>
   /// Closes every shop sub-panel, shows the monster again and refreshes the labels. Only
   /// Shop_BuyId is deleted; Shop_BuyType keeps its last value.
   /// </summary>
   public void confirmMenuCancel()
   {
      this.subMenuNoMoney.SetActive(false);
      this.subMenuExchange.SetActive(false);
      PlayerPrefs.DeleteKey("Shop_BuyId");
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);
      this.subConfirmMenuBuy.SetActive(false);
      this.updateInterfaceElement();
   }

   /// <summary>
   /// Advances the browsed index of one kit and wraps to 0 past the last item. maxCount is the
   /// number of sprites available for that kit and body. Example: with 4 items, index 3 moves to 0.
   /// </summary>
   public void switchKitUp(int kitID)
   {
      if (kitID < 1 || kitID > 6)
         return;

      int bodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
      if (bodyType < 0)
         return;

      int maxCount = 0;
      // Zero-based equipped body type. It selects the body and substr sprite sets, while core
      // counts are chosen by the Shop_BodyType preference.
      int typeBodyKit = (GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_BODY_TYPE)-1);

      if (kitID==GameLogic.KIT_BODY_TYPE)
      {
         maxCount = GameLogic.LinkOnObj.SkinController.sprBody[typeBodyKit].sprElement.Length;
      }
      else
      {
         if (kitID == GameLogic.KIT_BODY_VIEW)
         {
            maxCount = GameLogic.LinkOnObj.SkinController.sprBody[typeBodyKit].sprElement.Length;
         }
         else
         {
            if (kitID == GameLogic.KIT_SUBSTR)
            {
               maxCount = GameLogic.LinkOnObj.SkinController.sprSubstrT[typeBodyKit].sprElement.Length;
            }
            else
            {
               if (kitID == GameLogic.KIT_CORE)
               {
                  if (bodyType == 0)
                  {
                     maxCount = GameLogic.LinkOnObj.SkinController.sprForm1Core.Length;
                  }
                  else
                  {
                     if (bodyType == 1)
                     {
                        maxCount = GameLogic.LinkOnObj.SkinController.sprForm2Core.Length;
                     }
                     else
                     {
                        if (bodyType == 2)
                        {
                           maxCount = GameLogic.LinkOnObj.SkinController.sprForm3Core.Length;
                        }
                     }
                  }
               }
            }
         }
      }
      if (this.statusMenuKit[kitID-1] < (maxCount-1))
      {
         statusMenuKit[kitID - 1]++;
      } else
      {
         statusMenuKit[kitID - 1] = 0;
      }

      // An owned item is equipped as soon as it is browsed to. An unowned one is only previewed
      // with its lock shown.
      if (kitID == GameLogic.KIT_BODY_TYPE && GameLogic.LinkOnObj.plController.pBoughtBodyType[this.statusMenuKit[kitID - 1]])
      {
         this.changeKit(kitID);
      } else
      {
         if (kitID == GameLogic.KIT_BODY_VIEW && GameLogic.LinkOnObj.plController.pBoughtBodyView[bodyType, this.statusMenuKit[kitID - 1]])
         {
            this.changeKit(kitID);
         } else
         {
            if (kitID == GameLogic.KIT_SUBSTR && GameLogic.LinkOnObj.plController.pBoughtSubstr[bodyType, this.statusMenuKit[kitID - 1]])
            {
               this.changeKit(kitID);
            } else
            {
               if (kitID == GameLogic.KIT_CORE && GameLogic.LinkOnObj.plController.pBoughtCore[bodyType, this.statusMenuKit[kitID - 1]])
               {
                  this.changeKit(kitID);
               }
            }
         }
      }

      this.updateKitPreview(kitID);
   }

   /// <summary>
   /// Mirror of switchKitUp that steps backwards and wraps from 0 to maxCount - 1. If no kit branch
   /// set maxCount, the index becomes -1, and updateKitPreview then draws nothing.
   /// </summary>
   public void switchKitDown(int kitID)
   {
      if (kitID < 1 || kitID > 6)
         return;

      int bodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
      if (bodyType < 0)
         return;

      int maxCount = 0;
      int typeBodyKit = (GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1);

      if (kitID == GameLogic.KIT_BODY_TYPE)
      {
         maxCount = GameLogic.LinkOnObj.SkinController.sprBody[typeBodyKit].sprElement.Length;
      }
      else
      {
         if (kitID == GameLogic.KIT_BODY_VIEW)
         {
            maxCount = GameLogic.LinkOnObj.SkinController.sprBody[typeBodyKit].sprElement.Length;
         }
         else
         {
            if (kitID == GameLogic.KIT_SUBSTR)
            {
               maxCount = GameLogic.LinkOnObj.SkinController.sprSubstrT[typeBodyKit].sprElement.Length;
            }
            else
            {
               if (kitID == GameLogic.KIT_CORE)
               {
                  if (bodyType == 0)
                  {
                     maxCount = GameLogic.LinkOnObj.SkinController.sprForm1Core.Length;
                  }
                  else
                  {
                     if (bodyType == 1)
                     {
                        maxCount = GameLogic.LinkOnObj.SkinController.sprForm2Core.Length;
                     }
                     else
                     {
                        if (bodyType == 2)
                        {
                           maxCount = GameLogic.LinkOnObj.SkinController.sprForm3Core.Length;
                        }
                     }
                  }
               }
            }
         }
      }
      if (this.statusMenuKit[kitID - 1] > 0)
      {
         statusMenuKit[kitID - 1]--;
      }
      else
      {
         statusMenuKit[kitID - 1] = (maxCount-1);
      }

      if (kitID == GameLogic.KIT_BODY_TYPE && GameLogic.LinkOnObj.plController.pBoughtBodyType[this.statusMenuKit[kitID - 1]])
      {
         this.changeKit(kitID);
      }
      else
      {
         if (kitID == GameLogic.KIT_BODY_VIEW && GameLogic.LinkOnObj.plController.pBoughtBodyView[bodyType, this.statusMenuKit[kitID - 1]])
         {
            this.changeKit(kitID);
         }
         else
         {
            if (kitID == GameLogic.KIT_SUBSTR && GameLogic.LinkOnObj.plController.pBoughtSubstr[bodyType, this.statusMenuKit[kitID - 1]])
            {
               this.changeKit(kitID);
            }
            else
            {
               if (kitID == GameLogic.KIT_CORE && GameLogic.LinkOnObj.plController.pBoughtCore[bodyType, this.statusMenuKit[kitID - 1]])
               {
                  this.changeKit(kitID);
               }
            }
         }
      }
      this.updateKitPreview(kitID);
   }

   /// <summary>
   /// Equips the browsed item of the body view, substr or core kit when it is owned, stored
   /// one-based as index + 1. Otherwise it starts the purchase through buyKit. The skin is updated
   /// and the data saved on both paths.
   /// </summary>
   public void changeKit(int kitID)
   {
      if (kitID < 1 || kitID > 6)
         return;

      int updateID = statusMenuKit[kitID - 1];
      int bodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
      if (bodyType < 0)
         return;

      if (kitID == GameLogic.KIT_BODY_VIEW)
      {
         if (GameLogic.LinkOnObj.plController.pBoughtBodyView[bodyType, updateID])
         {
            GameLogic.LinkOnObj.plController.pKitBodyView = (updateID + 1);
         }
         else
         {
            this.buyKit(kitID);
         }
      }
      else
      {
         if (kitID == GameLogic.KIT_SUBSTR)
         {
            if (GameLogic.LinkOnObj.plController.pBoughtSubstr[bodyType, updateID])
            {
               GameLogic.LinkOnObj.plController.pKitSubstr = (updateID + 1);
            }
            else
            {
               this.buyKit(kitID);
            }
         }
         else
         {
            if (kitID == GameLogic.KIT_CORE)
            {
               if (GameLogic.LinkOnObj.plController.pBoughtCore[bodyType, updateID])
               {
                  GameLogic.LinkOnObj.plController.pKitCore = (updateID + 1);
               }
               else
               {
                  this.buyKit(kitID);
               }
            }
         }
      }

      GameLogic.LinkOnObj.plController.updatePlayerSkin();
      GameLogic.LinkOnObj.plController.savePlayerData();
   }

   /// <summary>
   /// Accepts only body forms 0 to 2. An owned form is equipped one-based, the body view, core and
   /// substr are reset to their first item, and every browse index is reset to 0 to match. An
   /// unowned form starts buyFormType instead.
   /// </summary>
   public void changeBodyTab(int tabID)
   {
      if (tabID < 0 || tabID > 2)
         return;

      if (GameLogic.LinkOnObj.plController.pBoughtBodyType[tabID])
      {
         GameLogic.LinkOnObj.plController.pKitBodyType = (tabID+1);
         GameLogic.LinkOnObj.plController.pKitBodyView = 1;
         GameLogic.LinkOnObj.plController.pKitCore = 1;
         GameLogic.LinkOnObj.plController.pKitSubstr = 1;
         // Stored before the preview loop, because updateKitPreview reads Shop_BodyType to pick
         // the sprite sets.
         PlayerPrefs.SetInt("Shop_BodyType", tabID);
         for (int i=0; i<this.statusMenuKit.Length;i++)
         {
            this.statusMenuKit[i] = 0;
         }
         for (int i=1; i<=4;i++)
         {
            this.updateKitPreview(i);
         }
      } else
      {
         this.buyFormType(tabID);
      }

      GameLogic.LinkOnObj.plController.updatePlayerSkin();
      GameLogic.LinkOnObj.plController.savePlayerData();
   }

   /// <summary>
   /// Returns false without opening the panel when player money is below the form's price;
   /// otherwise it fills in the confirmation panel and returns true.
   /// </summary>
   private bool showConfirmBodyTypeMenu(int formID)
   {
      if (GameLogic.LinkOnObj.plController.getPlayerMoney() < this.getCostForm(formID))
         return false;

      this.subConfirmMenuBuy.SetActive(true);
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
      subConfirmHeader.text = "Cost of a new form:";
      this.subConfirmText.text = "Do you really want to buy a <color=#64B821FF>new form</color>?";
      this.subConfirmImage.sprite = this.subConfirmCoins[0];
      subConfirmCost.text = ("" + this.getCostForm(formID));
      this.subConfirmImage.gameObject.SetActive(true);
      return true;
   }

   /// <summary>
   /// Same check as the form version, but priced by getCostKit at the kit's browsed index.
   /// </summary>
   private bool showConfirmWeaponMenu(int kitID)
   {
      if (GameLogic.LinkOnObj.plController.getPlayerMoney() < this.getCostKit(kitID, this.statusMenuKit[kitID-1]))
         return false;

      this.subConfirmMenuBuy.SetActive(true);
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
      subConfirmHeader.text = "Cost of a new weapon:";
      this.subConfirmText.text = "Do you really want to buy a <color=#64B821FF>new weapon</color>?";
      this.subConfirmImage.sprite = this.subConfirmCoins[0];
      subConfirmCost.text = ("" + this.getCostKit(kitID, this.statusMenuKit[kitID-1]));
      this.subConfirmImage.gameObject.SetActive(true);
      return true;
   }

   /// <summary>
   /// Redraws one kit. The body-type kit updates the three form tabs and the background; any other
   /// kit shows the sprite at its browsed index with a lock when it is not owned.
   /// </summary>
   private void updateKitPreview(int kitID)
   {
      int bodyType = PlayerPrefs.GetInt("Shop_BodyType", 0);
      if (bodyType < 0)
         return;

      if (kitID == GameLogic.KIT_BODY_TYPE)
      {
         for (int i=0;i<3;i++)
         {
            // Tab sprite rule: active for the equipped form, inactive for another owned form,
            // locked otherwise.
            if (GameLogic.LinkOnObj.plController.pKitBodyType-1==i)
            {
               Tabs[i].imgMonster.sprite = Tabs[i].sprActiveMonster;
            } else
            {
               if (GameLogic.LinkOnObj.plController.pBoughtBodyType[i])
               {
                  Tabs[i].imgMonster.sprite = Tabs[i].sprInActiveMonster;
               } else
               {
                  Tabs[i].imgMonster.sprite = Tabs[i].sprLockedMonster;
               }
            }
         }
         // The background is chosen from the owned forms. Example: forms 0 and 2 owned gives
         // FirstAndThird; forms 1 and 2 owned without form 0 falls through to First.
         if (GameLogic.LinkOnObj.plController.pBoughtBodyType[0] && GameLogic.LinkOnObj.plController.pBoughtBodyType[1] && GameLogic.LinkOnObj.plController.pBoughtBodyType[2])
         {
            this.imgBackground.sprite = this.sprBackground[(int)eBackgroundView.All];
         } else
         {
            if (GameLogic.LinkOnObj.plController.pBoughtBodyType[0] && GameLogic.LinkOnObj.plController.pBoughtBodyType[1])
            {
               this.imgBackground.sprite = this.sprBackground[(int)eBackgroundView.FirstAndSecond];
            } else
            {
               if (GameLogic.LinkOnObj.plController.pBoughtBodyType[0] && GameLogic.LinkOnObj.plController.pBoughtBodyType[2])
               {
                  this.imgBackground.sprite = this.sprBackground[(int)eBackgroundView.FirstAndThird];
               } else
               {
                  this.imgBackground.sprite = this.sprBackground[(int)eBackgroundView.First];
               }
            }
         }
      } else
      {
         bool isUnlocked = false;
         int unlockID = statusMenuKit[kitID - 1];

         // A negative index comes from switchKitDown wrapping on an empty kit, and nothing is
         // drawn for it.
         if (unlockID < 0)
            return;
         if (imgKitItem[kitID-1] == null)
            return;
         if (objKitLock[kitID-1] == null)
            return;

         if (kitID == GameLogic.KIT_BODY_VIEW)
         {
            imgKitItem[kitID - 1].sprite = GameLogic.LinkOnObj.SkinController.sprBody[bodyType].sprElement[unlockID];
            if (GameLogic.LinkOnObj.plController.pBoughtBodyView[bodyType, unlockID])
            {
               isUnlocked = true;
            } else
            {
               isUnlocked = false;
            }
         } else
         {
            if (kitID == GameLogic.KIT_SUBSTR)
            {
               imgKitItem[kitID - 1].sprite = GameLogic.LinkOnObj.SkinController.sprSubstrT[bodyType].sprElement[unlockID];
               if (GameLogic.LinkOnObj.plController.pBoughtSubstr[bodyType, unlockID])
               {
                  isUnlocked = true;
               } else
               {
                  isUnlocked = false;
               }
            } else
            {
               if (kitID == GameLogic.KIT_CORE)
               {
                  // Each body type has its own core sprite array; any body type other than 0 and 1
                  // uses the third set.
                  if (bodyType == 0)
                  {
                     imgKitItem[kitID - 1].sprite = GameLogic.LinkOnObj.SkinController.sprForm1Core[unlockID].sprCore;
                  } else
                  {
                     if (bodyType == 1)
                     {
                        imgKitItem[kitID - 1].sprite = GameLogic.LinkOnObj.SkinController.sprForm2Core[unlockID].sprCore;
                     } else
                     {
                        imgKitItem[kitID - 1].sprite = GameLogic.LinkOnObj.SkinController.sprForm3Core[unlockID].sprCore;
                     }
                  }
                  if (GameLogic.LinkOnObj.plController.pBoughtCore[bodyType, unlockID])
                  {
                     isUnlocked = true;
                  } else
                  {
                     isUnlocked = false;
                  }
               }
            }
         }
         // Owned items draw fully opaque with the lock hidden; unowned items draw at 0.8 alpha
         // with the lock shown.
         if (isUnlocked)
         {
            imgKitItem[kitID - 1].color = new Color(1f, 1f, 1f, 1f);
            objKitLock[kitID - 1].SetActive(false);
         } else
         {
            imgKitItem[kitID - 1].color = new Color(1f, 1f, 1f, 0.8f);
            objKitLock[kitID - 1].SetActive(true);
         }
      }
   }

   /// <summary>
   /// Syncs the browse indices with the equipped kit, converting one-based to zero-based.
   /// Shop_BodyType is set before the four previews, which read it, and the labels are refreshed
   /// last.
   /// </summary>
   public void OnShopMenuShow()
   {
      statusMenuKit[0] = (GameLogic.LinkOnObj.plController.pKitBodyType-1);
      statusMenuKit[1] = (GameLogic.LinkOnObj.plController.pKitBodyView-1);
      statusMenuKit[2] = (GameLogic.LinkOnObj.plController.pKitSubstr-1);
      statusMenuKit[3] = (GameLogic.LinkOnObj.plController.pKitCore-1);
      PlayerPrefs.SetInt("Shop_BodyType", GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_BODY_TYPE)-1);
      this.updateKitPreview(GameLogic.KIT_BODY_TYPE);
      this.updateKitPreview(GameLogic.KIT_BODY_VIEW);
      this.updateKitPreview(GameLogic.KIT_SUBSTR);
      this.updateKitPreview(GameLogic.KIT_CORE);
      this.updateInterfaceElement();
   }

   /// <summary>
   /// Formats seconds as zero-padded mm:ss, so 125 gives "02:05". Minutes above 99 print in full.
   /// </summary>
   private string convertSecondToTime(int seconds)
   {
      int sec = 0;
      int min = 0;

      if (seconds >= 60)
      {
         min = seconds / 60;
         sec = seconds - (min * 60);
      }
      else
      {
         sec = seconds;
         min = 0;
      }

      string txtSecond = (sec >= 10) ? ("" + sec) : "0" + sec;
      string txtMinute = (min >= 10) ? ("" + min) : "0" + min;

      return (txtMinute + ":" + txtSecond);
   }

   /// <summary>
   /// Sets the exchange direction to 1 and moves the pending amount in steps of 1000 DNA, clamped
   /// at 0. sign 0 decreases and any other value increases. Exchange_Point is shared with
   /// exchangeDNAToLVL, so switching direction keeps the current amount.
   /// </summary>
   public void exchangeLVLToDNA(int sign)
   {
      PlayerPrefs.SetInt("Exchange_Type", 1);
      if (sign == 0)
      {
         PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - 1000);
      }
      else
      {
         PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + 1000);
      }
      if (PlayerPrefs.GetInt("Exchange_Point") < 0)
      {
         PlayerPrefs.SetInt("Exchange_Point", 0);
      }
      this.updateExchMenuContent();
   }

   /// <summary>
   /// Sets the exchange direction to 2 and moves the pending amount in steps of one level, clamped
   /// at 0.
   /// </summary>
   public void exchangeDNAToLVL(int sign)
   {
      PlayerPrefs.SetInt("Exchange_Type", 2);
      if (sign == 0)
      {
         PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - 1);
      }
      else
      {
         PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + 1);
      }
      if (PlayerPrefs.GetInt("Exchange_Point") < 0)
      {
         PlayerPrefs.SetInt("Exchange_Point", 0);
      }
      this.updateExchMenuContent();
   }

   /// <summary>
   /// Type 1 charges spec money at one unit per exchLVLToDNA of DNA, rounded down: 2500 DNA at rate
   /// 1000 costs 2. Type 2 charges exchDNAToLVL money per level. Any other type costs 0.
   /// </summary>
   private int getCostExch(int type, int count)
   {
      if (type == 1)
      {
         return (count/All_Variables.exchLVLToDNA);
      }
      else
      {
         if (type == 2)
         {
            return (All_Variables.exchDNAToLVL*count);
         }
      }
      return 0;
   }

   /// <summary>
   /// Clears the pending amount and direction so the panel opens at 0 with no side selected.
   /// </summary>
   public void openExchangeMenu()
   {
      AnalyticsController.Link.buttonClick("Open Exchange Menu");
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
      this.subMenuExchange.SetActive(true);
      PlayerPrefs.DeleteKey("Exchange_Point");
      PlayerPrefs.DeleteKey("Exchange_Type");
      updateExchMenuContent();
   }

   /// <summary>
   /// Pays the cost in the source currency and credits Exchange_Point units of the target one. On a
   /// shortfall it opens the no-money panel and returns, leaving the exchange panel open under it.
   /// With no direction set, it only closes the panel.
   /// </summary>
   public void exchangeMenuAccept()
   {
      if (PlayerPrefs.GetInt("Exchange_Type") == 1)
      {
         if (GameLogic.LinkOnObj.plController.getPlayerSpecMoney() >= this.getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")))
         {
            GameLogic.LinkOnObj.plController.setPlayerSpecMoney(GameLogic.LinkOnObj.plController.getPlayerSpecMoney() - this.getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")));
            GameLogic.LinkOnObj.plController.addPlayerMoney(PlayerPrefs.GetInt("Exchange_Point"));
         } else
         {
            PlayerPrefs.SetInt("Shop_BuyType", 3);
            showNoMoneyMenu(this.getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")), 1);
            return;
         }
      }
      else
      {
         if (PlayerPrefs.GetInt("Exchange_Type") == 2)
         {
            if (GameLogic.LinkOnObj.plController.getPlayerMoney() >= this.getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")))
            {
               GameLogic.LinkOnObj.plController.setPlayerMoney(GameLogic.LinkOnObj.plController.getPlayerMoney() - this.getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")));
               GameLogic.LinkOnObj.plController.addPlayerSpecMoney(PlayerPrefs.GetInt("Exchange_Point"));
            }
            else
            {
               PlayerPrefs.SetInt("Shop_BuyType", 3);
               showNoMoneyMenu(this.getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")), 0);
               return;
            }
         }
      }
      exchangeMenuCancel();
   }

   public void exchangeMenuCancel()
   {
      GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);
      this.subMenuExchange.SetActive(false);
      PlayerPrefs.DeleteKey("Exchange_Point");
      PlayerPrefs.DeleteKey("Exchange_Type");
   }

   /// <summary>
   /// Shows the cost and the pending count for the active side, and activates the inactive overlay
   /// of the other side. A zero amount clears both overlays and hides the cost icon.
   /// </summary>
   public void updateExchMenuContent()
   {
      txtExchCosts.text = ("It costs: " + this.getCostExch(PlayerPrefs.GetInt("Exchange_Type"), PlayerPrefs.GetInt("Exchange_Point")));
      if (PlayerPrefs.GetInt("Exchange_Type") == 1)
      {
         txtExchLVLToDNACount.text = ("" + PlayerPrefs.GetInt("Exchange_Point"));
         objExchRightInActive.SetActive(true);
      }
      else
      {
         if (PlayerPrefs.GetInt("Exchange_Type") == 2)
         {
            txtExchDNAToLVLCount.text = ("" + PlayerPrefs.GetInt("Exchange_Point"));
            objExchLeftInActive.SetActive(true);
         } else
         {
            txtExchDNAToLVLCount.text = ("" + 0);
            txtExchLVLToDNACount.text = ("" + 0);
            objExchLeftInActive.SetActive(false);
            objExchRightInActive.SetActive(false);
         }
      }
      if (PlayerPrefs.GetInt("Exchange_Point")==0)
      {
         objExchLeftInActive.SetActive(false);
         objExchRightInActive.SetActive(false);
         imgExchCostsIcon.gameObject.SetActive(false);
      } else
      {
         imgExchCostsIcon.gameObject.SetActive(true);
         // Exchange_Type is 1 or 2 whenever the amount is nonzero, because only the two exchange
         // methods raise it, so the index is 0 or 1.
         imgExchCostsIcon.sprite = this.sprExchCostsIcon[(PlayerPrefs.GetInt("Exchange_Type") - 1)];
      }
   }
}
