/*
 * Handles the gem shop's paid packs and its potion and gem labels. Awake registers the singleton
 * and finds the labels under whichever panel is present. Each BuyInappN only starts a billing
 * request with index N. The matching BuyInappN_Confirm grants the pack, through CharacterManager
 * when one exists and otherwise by incrementing the encrypted saved counts, and then refreshes the
 * labels.
 */
using UnityEngine;

public class GemTabManager : MonoBehaviour
{
    static GemTabManager instance;
    public static GemTabManager Instance { get { return instance; } }

    /// <summary>
    /// Labels that show the potion counts; they are resolved once in Awake and used by the refresh
    /// methods.
    /// </summary>
    UILabel labelHPPotion;
    UILabel labelManaPotion;

    void Awake()	//Awake -> OnEnable -> Start
    {
        instance = this;

        // Without a ShopManager, the labels are looked up under the main menu's gem shop panel,
        // which nests them one level deeper inside "GemPanel".
        if (ShopManager.Instance == null)
        {
            labelHPPotion = MainMenuManager.Instance.objGemShopPanel.transform.FindChild("GemPanel").FindChild("HPPotion").FindChild("Label").GetComponent<UILabel>();
            labelManaPotion = MainMenuManager.Instance.objGemShopPanel.transform.FindChild("GemPanel").FindChild("ManaPotion").FindChild("Label").GetComponent<UILabel>();
        }
        else
        {
			labelHPPotion = ShopManager.Instance.objGemPanel.transform.FindChild("HPPotion").FindChild("Label").GetComponent<UILabel>();
			labelManaPotion = ShopManager.Instance.objGemPanel.transform.FindChild("ManaPotion").FindChild("Label").GetComponent<UILabel>();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only starts the purchase for product index 1; no reward is granted here.
    /// </summary>
    public void BuyInapp1()
    {
        ZenviraPackBillingDemo.Instance.Billing(1);
    }

    /// <summary>
    /// Pack 1 gives 5 gems, 2 HP potions and 2 mana potions; pack 3 gives 40, 4 and 4, and pack 5
    /// gives 150, 10 and 10.
    /// </summary>
    public void BuyInapp1_Confirm()
    {
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.AddGem(5);
            CharacterManager.Instance.AddHPPotion(2);
            CharacterManager.Instance.AddManaPotion(2);
        }
        else
        {
            // Read, add and write back: with a saved gem count of 12, this stores 17.
            int value = EncryptedPlayerPrefs.GetInt("gem");
            EncryptedPlayerPrefs.SetInt("gem", value + 5);

            value = EncryptedPlayerPrefs.GetInt("hpPotion");
            EncryptedPlayerPrefs.SetInt("hpPotion", value + 2);
            
            value = EncryptedPlayerPrefs.GetInt("manaPotion");
            EncryptedPlayerPrefs.SetInt("manaPotion", value + 2);
        }

        UpdateUIAll();
    }

    public void BuyInapp2()
    {
        ZenviraPackBillingDemo.Instance.Billing(2);
    }

    /// <summary>
    /// Gem-only pack; it refreshes just the gem label, and only in the saved-prefs branch, since
    /// the potions are unchanged.
    /// </summary>
    public void BuyInapp2_Confirm()
    {
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.AddGem(30);
        }
        else
        {
            int value = EncryptedPlayerPrefs.GetInt("gem");
            EncryptedPlayerPrefs.SetInt("gem", value + 30);

            UpdateUIGem();
        }
    }

    public void BuyInapp3()
    {
        ZenviraPackBillingDemo.Instance.Billing(3);
    }

    public void BuyInapp3_Confirm()
    {
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.AddGem(40);
            CharacterManager.Instance.AddHPPotion(4);
            CharacterManager.Instance.AddManaPotion(4);
        }
        else
        {
            int value = EncryptedPlayerPrefs.GetInt("gem");
            EncryptedPlayerPrefs.SetInt("gem", value + 40);

            value = EncryptedPlayerPrefs.GetInt("hpPotion");
            EncryptedPlayerPrefs.SetInt("hpPotion", value + 4);

            value = EncryptedPlayerPrefs.GetInt("manaPotion");
            EncryptedPlayerPrefs.SetInt("manaPotion", value + 4);
        }

        UpdateUIAll();
    }

    public void BuyInapp4()
    {
        ZenviraPackBillingDemo.Instance.Billing(4);
    }

    public void BuyInapp4_Confirm()
    {
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.AddGem(100);
        }
        else
        {
            int value = EncryptedPlayerPrefs.GetInt("gem");
            EncryptedPlayerPrefs.SetInt("gem", value + 100);

            UpdateUIGem();
        }
    }

    public void BuyInapp5()
    {
        ZenviraPackBillingDemo.Instance.Billing(5);
    }

    public void BuyInapp5_Confirm()
    {
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.AddGem(150);
            CharacterManager.Instance.AddHPPotion(10);
            CharacterManager.Instance.AddManaPotion(10);
        }
        else
        {
            int value = EncryptedPlayerPrefs.GetInt("gem");
            EncryptedPlayerPrefs.SetInt("gem", value + 150);
            
            value = EncryptedPlayerPrefs.GetInt("hpPotion");
            EncryptedPlayerPrefs.SetInt("hpPotion", value + 10);
            
            value = EncryptedPlayerPrefs.GetInt("manaPotion");
            EncryptedPlayerPrefs.SetInt("manaPotion", value + 10);
        }

        UpdateUIAll();
    }


    /// <summary>
    /// Shows the live in-game count when CharacterManager exists, else the saved value; the mana
    /// version below follows the same rule.
    /// </summary>
    void UpdateUIHPPotion()
    {
        if (CharacterManager.Instance != null)
        {
            labelHPPotion.text = CharacterManager.Instance.GetHPPotion().ToString();
        }
        else
        {
            labelHPPotion.text = EncryptedPlayerPrefs.GetInt("hpPotion").ToString();
        }
    }

    void UpdateUIManaPotion()
    {
        if (CharacterManager.Instance != null)
        {
            labelManaPotion.text = CharacterManager.Instance.GetManaPotion().ToString();
        }
        else
        {
            labelManaPotion.text = EncryptedPlayerPrefs.GetInt("manaPotion").ToString();
        }
    }

    /// <summary>
    /// Always reads the saved gem count and writes it to the main menu's label, so it fits only the
    /// branch without a CharacterManager.
    /// </summary>
    void UpdateUIGem()
    {
        MainMenuManager.Instance.labelGem.text = EncryptedPlayerPrefs.GetInt("gem").ToString();
    }

    /// <summary>
    /// The gem label is refreshed only outside gameplay because UpdateUIGem reads saved prefs and
    /// writes the main menu label; the potion labels are refreshed in both cases.
    /// </summary>
    public void UpdateUIAll()
    {
        if (CharacterManager.Instance == null)
        {
            UpdateUIGem();
        }

        UpdateUIHPPotion();
        UpdateUIManaPotion();
    }
}
