// Stands in for the engine's in-app purchase product.
namespace UnityEngine.Purchasing
{
    /// <summary>What the store sells under an id.</summary>
    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id) { this.id = id; }
    }

    /// <summary>A store product and whether the player holds its receipt.</summary>
    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt { get; }

        public Product(string id, bool hasReceipt)
        {
            definition = new ProductDefinition(id);
            this.hasReceipt = hasReceipt;
        }
    }
}
