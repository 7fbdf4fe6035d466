/*
 * Serializable document listing packs, each with a name, an inventory item code and constant
 * names.
 */
using Evrario;

namespace DrawItServerObject
{
    [System.Serializable]
    public class WordPacks : ServerObjectDocument
    {
        public Pack[] packs;

        [System.Serializable]
        public class Pack
        {

            public string name;
            public string inventoryItemCode;
            public string[] constantNames;
        }
    }
}
