using System;
using LanneVik;
using UnityEngine;

/// <summary>
/// The product data (Resources "Data/Products"): products and their categories.
/// </summary>
public class ProductsScriptable : ScriptableObject
{
    public ProductsContainer productsContainer;

    [Serializable]
    public class ProductsContainer
    {
        public Product[] products;
        public ProductCategory[] productCategories;
    }
}
