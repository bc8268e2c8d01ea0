// Stand-in for UnityEngine.Purchasing (Unity IAP, Codeless IAPButton): the store answers "not paid".
// Its catalog holds only the products a test puts in IAPButton.IAPButtonStoreManager.Instance.catalog;
// nothing is ever bought here (a test that wants a purchase calls the game's own handler, e.g. ShopController.OnBoughtPack).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PayoutType { Currency, Item }

    public class PayoutDefinition
    {
        public PayoutDefinition(PayoutType type, string subtype, double quantity)
        {
            this.type = type;
            this.subtype = subtype;
            this.quantity = quantity;
        }

        public PayoutType type { get; }
        public string subtype { get; }
        public double quantity { get; }
    }

    public class ProductDefinition
    {
        List<PayoutDefinition> payoutList;

        public ProductDefinition(string id, params PayoutDefinition[] payouts)
        {
            this.id = id;
            payoutList = new List<PayoutDefinition>(payouts);
        }

        public string id { get; }
        public IEnumerable<PayoutDefinition> payouts { get { return payoutList; } }
        public PayoutDefinition payout { get { return payoutList.Count > 0 ? payoutList[0] : null; } }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        public class IAPButtonStoreManager
        {
            public static IAPButtonStoreManager Instance { get; } = new IAPButtonStoreManager();

            public List<Product> catalog = new List<Product>();

            public Product GetProduct(string productID)
            {
                return catalog.Find(p => p.definition.id == productID);
            }

            public bool HasProductInCatalog(string productID) { return GetProduct(productID) != null; }
        }
    }
}
