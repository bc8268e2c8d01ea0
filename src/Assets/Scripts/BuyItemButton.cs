/*
 * Wires a shop button to ShopController by productId. Ids starting with exp_boost go to
 * BuyExpBoost, the exact id random_pack goes to BuyRandomPack, and any other id goes to BuyItem.
 * The price label is refreshed on Start and OnEnable and is skipped while ShopController.Instance
 * is null. Each frame, Update swaps three fixed English labels under the parent for replacement
 * text.
 */
using UnityEngine;
using UnityEngine.UI;



public class BuyItemButton : MonoBehaviour
{
    public string productId;

    void Start()
    {
        if (productId.StartsWith("exp_boost"))
        {
            GetComponent<Button>().onClick.AddListener(() => ShopController.Instance.BuyExpBoost(productId));
        }
        else if (productId == "random_pack")
        {
            GetComponent<Button>().onClick.AddListener(() => ShopController.Instance.BuyRandomPack(productId));
        }
        else
        {
            GetComponent<Button>().onClick.AddListener(() => ShopController.Instance.BuyItem(productId));
        }

        UpdatePricetext();
    }

    public void Update()
    {
        // Scanning from the parent also reaches this button's siblings and the parent itself. A
        // label that has been replaced no longer matches, so later frames leave it unchanged.
        Transform[] children = transform.parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.GetComponent<Text>() != null)
            {
                if (child.GetComponent<Text>().text == "Random Item")
                {
                    child.GetComponent<Text>().text = "1组随机物品";
                }

                if (child.GetComponent<Text>().text == "+2x EXP Booster (1 DAY)")
                {
                    child.GetComponent<Text>().text = "2倍经验书(1日)";
                }

                if (child.GetComponent<Text>().text == "+5x EXP Booster (1 DAY)")
                {
                    child.GetComponent<Text>().text = "5倍经验书(1日)";
                }
            }
        }
    }

    void OnEnable()
    {
        UpdatePricetext();
    }

    void UpdatePricetext()
    {
        if (ShopController.Instance == null) return;
        int price = ShopController.Instance.GetPrice(productId);
        // The true argument lets an inactive Text child receive the price. The first Text found is
        // the one written.
        GetComponentInChildren<Text>(true).text = price.ToString();
    }
}
