/*
 * Drives the idle-shop and battle screens from GameData and ItemDatabase: coin and diamond
 * counters, the single "buy item" offer, the turbo timer, floating income numbers, bullet icons,
 * warnings and result panels. Start builds the shop rows and picks the first offer. Update then
 * re-checks the buy and turbo buttons every frame against the current coins and diamonds.
 * shownItemLevel links the offer picked by ItemPriceCheck or ChooseRandomItem to the price shown
 * and to the shop row bought in OnBuyButtonClicked. Other systems call the public methods through
 * the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [SerializeField] private Button buyItemButton;
    [SerializeField] private Image buyItemImage;
    [SerializeField] private Text buyItemPrice;
    [SerializeField] private Transform itemShopPanel;
    [SerializeField] private GameObject itemShopUIBase;
    [SerializeField] private GameObject insuccificientGold;
    [SerializeField] private Text turboTimer_UI;
    [SerializeField] private GameObject turboIcon_normal;
    [SerializeField] private GameObject turboIcon_turbo;
    [SerializeField] private GameObject OfflineIncome;
    [SerializeField] private Text incomePerSecond;
    [SerializeField] private GameObject noviceGuide;
    [SerializeField] private Button BuyturboButton;

    [SerializeField] private Text coinUI;
    [SerializeField] private Text diamondUI;
    [SerializeField] private Text incomeEffectText;
    [SerializeField] private Transform incomeEffectParent;
    [SerializeField] private float textFadeSpeed;
    [SerializeField] private float textMoveSpeed;

    [SerializeField] private Transform bulletUI;
    [SerializeField] private Transform bulletUI_empty;
    [SerializeField] private Image boss_UI;
    [SerializeField] private GameObject gameFailPanel;
    [SerializeField] private Text stageLevelUI;
    [SerializeField] private Image warningUI;
    [SerializeField] private Image playerHeadUI;
    [SerializeField] private Image enemyHeadUI;
    [SerializeField] private Image boss_background;

    [SerializeField] private Text levelText;
    [SerializeField] private Text HitRate;
    [SerializeField] private Text goldReward;
    [SerializeField] private GameObject tips;




    /// <summary>
    /// Level of the item currently offered; set only by ItemPriceCheck and the ChooseRandomItem
    /// overloads.
    /// </summary>
    private int shownItemLevel;

    /// <summary>
    /// A duplicate removes its whole GameObject. DontDestroyOnLoad runs in both branches.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The offer is picked before the shop rows exist, so only the offer's sprite and price are
        // set here; the rows are needed later by OnBuyButtonClicked.
        NoviceCheck();
        ItemPriceCheck();
        SetItemShop();
        diamondUI.text = ItemDatabase.instance.ConvertNumber(GameData.Instance.diamonds);
        // The offline-income window opens only for a positive amount; collecting it is left to
        // GetOfflineIncome.
        if (GameData.Instance.offlineEarnings > 0)
        {
            OfflineIncome.transform.Find("Window/Panel/reward/receiveText").GetComponent<Text>().text = ItemDatabase.instance.ConvertNumber(GameData.Instance.offlineEarnings);
            OfflineIncome.SetActive(true);
        }
        
    }

    /// <summary>
    /// A value of 0 destroys the guide object outright; any other value shows it.
    /// </summary>
    public void NoviceCheck()
    {
        if (GameData.Instance.isNoviceGuide == 0)
        {
            Destroy(noviceGuide);
        }
        else
        {
            noviceGuide.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the whole offline amount to coins, refreshes the coin text and closes the window.
    /// </summary>
    public void GetOfflineIncome()
    {
        GameData.Instance.coins = GameData.Instance.coins + GameData.Instance.offlineEarnings;
        UpdateIncomeUI();
        OfflineIncome.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Reddish price and a disabled button when the offer costs more than the coins held or the
        // inventory is full; pale price and an enabled button otherwise.
        if (ItemDatabase.instance.CalculateItemPrice(shownItemLevel) > GameData.Instance.coins || ItemDatabase.instance.IsInventoryFull())
        {
            buyItemButton.interactable = false;
            buyItemPrice.color = new Color32(255, 75, 23, 255);

        }
        else
        {
            buyItemButton.interactable = true;
            buyItemPrice.color = new Color32(240, 253, 195, 255);
        }

        buyItemPrice.text = ItemDatabase.instance.ConvertNumber(ItemDatabase.instance.CalculateItemPrice(shownItemLevel));
        // Income per second is total income divided by incomeFrequency, times turboMultiplier;
        // with total 100, frequency 2 and multiplier 2 it shows "+100/s".
        incomePerSecond.text = string.Format("+{0}/s",ItemDatabase.instance.ConvertNumber((IncomeSystem.instance.GetTotalIncome()/ GameData.Instance.incomeFrequency) * GameData.Instance.turboMultiplier));

        // Below 10 diamonds the turbo button is disabled; at 10 or more it is enabled again.
        if (GameData.Instance.diamonds < 10)
        {
            BuyturboButton.interactable = false;
        }
        else
        {
            BuyturboButton.interactable = true;
        }
    }

    /// <summary>
    /// Searches from 4 levels below the current gun down to 8 below for the first level priced
    /// under twice the level beneath it. At gun level 12 it tests 8, 7, 6, 5; if none qualifies, i
    /// ends at 4 and a random level from 4 to 8 is offered.
    /// </summary>
    void ItemPriceCheck()
    {
        int highLevel = GameData.Instance.currentGunLevel -4;
        int lowLevel = GameData.Instance.currentGunLevel - 8;

        if (highLevel < 1)
        {
            highLevel = 1;
        }
        if ( lowLevel < 1)
        {
            lowLevel = 1;
        }

        int i;
        for (i = highLevel; i > lowLevel; i--) {
            // i stays above lowLevel, which is at least 1, so i-1 is never below 1.
            if(ItemDatabase.instance.CalculateItemPrice(i) < ItemDatabase.instance.CalculateItemPrice(i-1) * 2)
            {
                shownItemLevel = i;
                DisplayItem(i);
                break;
            }
        }

        // i equals lowLevel only when no level matched or the loop never ran. At gun level 5 or
        // lower both bounds are 1, so level 1 is always offered.
        if (i == lowLevel)
        {
            ChooseRandomItem(GameData.Instance.currentGunLevel - 8, GameData.Instance.currentGunLevel - 4);
        }

    }

    private void DisplayItem(int itemLevel)
    {
        buyItemImage.sprite = ItemDatabase.instance.GetItemImage(itemLevel);
        buyItemPrice.text = ItemDatabase.instance.ConvertNumber(ItemDatabase.instance.CalculateItemPrice(itemLevel));
    }

    public void OnShopClicked()
    {
        FacebookManager.Instance.OnLogAppEvent("点击商店", 0);
    }

    public void OnTurboClicked()
    {
        FacebookManager.Instance.OnLogAppEvent("点击turbo", 0);
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so this picks from 1 to one below
    /// the highest level.
    /// </summary>
    public void ChooseRandomItem()
    {
        shownItemLevel = Random.Range(1, ItemDatabase.instance.GetHighestLevel());
        DisplayItem(shownItemLevel);
    }

    public void ChooseRandomItem(int min, int max)
    {
        if (min <1)
        {
            min = 1;
        }
        if (max < 1)
        {
            max = 1;
        }

        if(max > ItemDatabase.instance.GetHighestLevel())
        {
            max = ItemDatabase.instance.GetHighestLevel();
        }
        // Adding 1 makes max inclusive, since the int Random.Range excludes its upper bound.
        shownItemLevel = Random.Range(min, max+1);
        DisplayItem(shownItemLevel);
    }

    public void OnBuyButtonClicked()
    {
        // Relies on the panel child at index shownItemLevel being that level's row. The level shown
        // is bought, and the offer is chosen afresh for the next purchase.
        ItemShopUI tempUI = itemShopPanel.GetChild(shownItemLevel).GetComponent<ItemShopUI>();
        tempUI.OnButtonClicked();
        ItemPriceCheck();
        if(GameData.Instance.isNoviceGuide == 1)
            NoviceGuide.Instance.SetStep();

        // Repeats the Update check at once, so the button matches the new offer's price in the
        // same frame.
        if (ItemDatabase.instance.CalculateItemPrice(shownItemLevel) > GameData.Instance.coins || ItemDatabase.instance.IsInventoryFull())
        {
            buyItemButton.interactable = false;
            buyItemPrice.color = new Color32(255, 75, 23, 255);

        }
        else
        {
            buyItemButton.interactable = true;
            buyItemPrice.color = new Color32(240, 253, 195, 255);
        }

    }

    public void ShowTurboUI()
    {
        turboIcon_normal.SetActive(true);
        turboIcon_turbo.SetActive(false);
    }

    /// <summary>
    /// Rounds up to whole seconds and shows mm:ss; 125.3 seconds becomes 126 and reads "02:06".
    /// </summary>
    public void DisplayTurboTime(float seconds)
    {
        int currentTime = Mathf.CeilToInt(seconds);
        // While turbo runs, its icon replaces the normal one.
        turboIcon_normal.SetActive(false);
        turboIcon_turbo.SetActive(true);
        turboTimer_UI.text = (currentTime / 60).ToString("00") + ":" + (currentTime % 60).ToString("00");
    }

    public void UpdateIncomeUI()
    {
        coinUI.text = ItemDatabase.instance.ConvertNumber(GameData.Instance.coins);
    }

    public void UpdateDiamondUI()
    {
        diamondUI.text = ItemDatabase.instance.ConvertNumber(GameData.Instance.diamonds);
    }

    public void ShowIncomeEffectUI(Transform slotTransform , float income)
    {
        StartCoroutine(IncomeEffect(slotTransform,income));
    }

    /// <summary>
    /// Spawns a copy of the template text at the slot, then each frame moves it up by textMoveSpeed
    /// per second and lowers alpha by textFadeSpeed per second. From alpha 1 with fade speed 2, it
    /// is destroyed after about half a second. textColor is a struct copy, so it is written back
    /// each frame.
    /// </summary>
    IEnumerator IncomeEffect(Transform slotTransform , float income)
    {
        GameObject textEffect = Instantiate(incomeEffectText.gameObject , slotTransform.position , slotTransform.rotation, incomeEffectParent);
        Text text = textEffect.GetComponent<Text>();
        text.text = "+" + ItemDatabase.instance.ConvertNumber(income);

        Color textColor = text.color;

        while (text.color.a > 0)
        {
            text.transform.position += new Vector3(0, Time.deltaTime * textMoveSpeed, 0);

            textColor.a -= Time.deltaTime * textFadeSpeed;
            text.color = textColor;
            yield return null;

        }
        Destroy(textEffect);

    }

    /// <summary>
    /// Adds one row for each level from 1 to the highest. ItemDataDictionary must hold every one of
    /// those keys. Each row grows the panel by 230 plus the layout's spacing.
    /// </summary>
    void SetItemShop()
    {
        RectTransform rect = itemShopPanel.GetComponent<RectTransform>();
        float space = itemShopPanel.GetComponent<VerticalLayoutGroup>().spacing;
        for (int i = 1; i < ItemDatabase.instance.GetHighestLevel()+1; ++i)
        {
            GameObject shopUI = Instantiate(itemShopUIBase, itemShopPanel);
            shopUI.SetActive(true);
            Item tempItem = GameData.Instance.ItemDataDictionary[i];
            shopUI.GetComponent<ItemShopUI>().SetItemInShop(tempItem.icon, i, tempItem.name, tempItem.price);
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y + 230 + space);
        }

        // Moves the panel down by half its final height.
        rect.position = new Vector3(rect.position.x, -rect.sizeDelta.y / 2, rect.position.z);
    }

    public void ShowStageLevel(int level)
    {
        stageLevelUI.text = "STAGE "+ level;
    }


    /// <summary>
    /// Needs at least bulletCount children in both rows; it turns on their layout groups and the
    /// first bulletCount icons of each.
    /// </summary>
    public void InitBulletUI(int bulletCount)
    {
        bulletUI.GetComponent<HorizontalLayoutGroup>().enabled = true;
        bulletUI_empty.GetComponent<HorizontalLayoutGroup>().enabled = true;

        for (int i=0; i< bulletCount; i++)
        {
            bulletUI.GetChild(i).gameObject.SetActive(true);
            bulletUI_empty.GetChild(i).gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// The layout group is switched off first so the remaining icons keep their places. The icon at
    /// index bulletCount is hidden, so a count of 4 hides the fifth icon, and the empty row stays
    /// visible behind it.
    /// </summary>
    public void UpdateBulletUI(int bulletCount)
    {
        bulletUI.GetComponent<HorizontalLayoutGroup>().enabled = false;
        bulletUI.GetChild(bulletCount).gameObject.SetActive(false);
    }

    public void ShowWarningEffect()
    {
        StartCoroutine(WarningUIEffect(true));
    }

    public void HideWarningEffect()
    {
        StartCoroutine(WarningUIEffect(false, 0.5f));
    }

    /// <summary>
    /// Hiding waits 0.5 seconds before disabling the image; the flash animation is replayed in both
    /// cases.
    /// </summary>
    IEnumerator WarningUIEffect(bool isActive, float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);
        warningUI.enabled = isActive;
        warningUI.GetComponent<Animator>().Play("warning_Flash");
    }

    public void ShowFailPanel(bool active)
    {
        gameFailPanel.SetActive(active);
    }

    public void SetResults(bool win ,int stagelevel, float hit, float reward )
    {
        gameFailPanel.SetActive(false);

        if (win)
        {
            levelText.text = "LEVEL " +stagelevel+ "\nCOMPLETED";
            tips.SetActive(false);
        }
        else
        {
            levelText.text = "LEVEL " + stagelevel +"\nFail" + "\n\nUpgrade your gun!";
            tips.SetActive(true);
        }
            

        // hit is a fraction: 0.8567 becomes 85.67 and shows "HIT RATE: 85.67%".
        HitRate.text = "HIT RATE: "  +System.Math.Round(hit * 100 , 2) +"%";
        goldReward.text = ItemDatabase.instance.ConvertNumber(reward);
    }

    public void ShowBossUI(bool active)
    {
        boss_UI.enabled = active;
        boss_background.enabled = active;
    }

    public void ChangeEnemyHead(Sprite sprite)
    {
        enemyHeadUI.sprite = sprite;
    }

    /// <summary>
    /// Advances the guide when it is active, then hides the level-up panel owned by WeaponSystem.
    /// </summary>
    public void onClose()
    {
        if (GameData.Instance.isNoviceGuide == 1)
            NoviceGuide.Instance.SetStep();

        WeaponSystem.instance.levelUp.SetActive(false);
    }
}
